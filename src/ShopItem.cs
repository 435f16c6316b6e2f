using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {

    [Header("Setting")]
    [SerializeField] Texture2D texture;//The reference raw texture
    [Header("Component")]
    [SerializeField] Transform priceHolder;
    [SerializeField] Transform usingMark;
    [SerializeField] Text priceNumber;

    [SerializeField] int price = 10;

    /// <summary>
    /// Stays -1 until SetID binds the item.
    /// </summary>
    int itemID = -1;

    Color PriceGreen = Color.white;
    Color PriceRed = Color.white;

    /// <summary>
    /// The reference raw texture of this item.
    /// </summary>
    public Texture2D Texture {
        get { return texture; }
    }
    /// <summary>
    /// The price number of this item.
    /// </summary>
    public int Price {
        get { return price; }
    }

    StageShop TheShop {
        get { return Stage.Main.TheShop; }
    }

    /// <summary>
    /// Set this item's ID manually.(Use this interface to bind color texture and this item)
    /// </summary>
    /// <param name="id"></param>
    public void SetID(int id) {
        itemID = id;
    }

    public void ClickByUGUI() {
        // The shop decides between buying and switching; only this item's UI is refreshed
        // afterwards.
        TheShop.TryBuyOrSwitchToItem(itemID);
        FreshUI();
    }

    public void FreshUI() {
        // A price of zero or less shows no number.
        priceNumber.text = Price > 0 ? Price.ToString() : string.Empty;
        // Red when the coins fall short of the price.
        priceNumber.color = TheShop.Coin >= Price ? PriceGreen : PriceRed;
        SetUsingMarkActive(TheShop.UsingID == itemID);
        // The price tag hides once the item is purchased.
        priceHolder.gameObject.SetActive(!TheShop.Purchased(itemID));
    }

    public void SetUsingMarkActive(bool active) {
        usingMark.gameObject.SetActive(active);
    }
}
