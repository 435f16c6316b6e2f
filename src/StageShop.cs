/*
 * Keeps the player's coin balance and which shop items are owned, saves both through
 * ObscuredPrefs, and supplies the texture of the item in use. Awake collects one ShopItem per
 * child of ItemContent, so an item's ID is its child index, then marks items 0 and 1 as owned and
 * loads the purchase flags of the rest. TryBuyOrSwitchToItem tries SwitchItemTo first and falls
 * back to BuyItem, which charges the price, records the purchase and usually switches to the new
 * item. ID 0 works as a random slot: while it is in use, CurrentTexture picks an owned item at
 * random. Awake must run before the other members are used, since it builds items and
 * ItemsPurchased.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageShop : MonoBehaviour
{
    /// <summary>
    /// CurrentTexture的block的缩放
    /// </summary>
    public const float CurrentTexScale = 1f;

    [Header("Component")]
    [SerializeField]
    private LerpNumber CoinNumber;

    [SerializeField]
    private Transform ItemContent;

    private ShopItem[] items;

    /// <summary>
    /// Indexed by item ID and sized to match items.
    /// </summary>
    private ObscuredBool[] ItemsPurchased; //商品是否已购买
    /// <summary>
    /// Owned IDs other than 0, used as the pool for random picks. Awake seeds it with 1, so it is
    /// never empty.
    /// </summary>
    private List<int> PurchasedIDs = new List<int>();

    /// <summary>
    /// The value -1 means not loaded yet. The Coin getter reads the saved value on first use.
    /// </summary>
    private ObscuredInt coin = -1;
    public ObscuredInt Coin {
        get {
            if (coin < 0) {
                // A negative saved value is clamped to 0, so the load runs at most once.
                coin = Mathf.Max(0, ObscuredPrefs.GetInt("StageShop.Coin", 0));
            }
            return Mathf.Max(0, (int)coin);
        }
        set
        {
            // Clamps to zero and refreshes the display, then writes and saves the balance at once.
            // For example, setting 3 - 5 stores 0.
            coin = Mathf.Max(0, (int)value);
            CoinNumber.AimNumber = coin;
            ObscuredPrefs.SetInt("StageShop.Coin", coin);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Default of 1, which Awake replaces with the saved ID.
    /// </summary>
    private ObscuredInt usingItemID = 1;
    public Texture2D CurrentTexture {
        get {
            if (usingItemID == 0) {
                // Integer Random.Range excludes its upper bound, so with 3 owned items the index
                // is 0, 1 or 2. Each read can return a different texture.
                return items[PurchasedIDs[Random.Range(0, PurchasedIDs.Count) % PurchasedIDs.Count]].Texture;
            } else {
                return items[usingItemID].Texture;
            }
        }
    }
    public Vector4 CurrentTexST {
        get {
            // Returns (1,1,1,1) whatever item is in use.
            return Vector4.one;
        }
    }
    public int UsingID {
        get {
            return usingItemID;
        }
    }

    [SerializeField]
    private Material FXMaterial;
    public Material TheFXMaterial
    {
        get{
            return FXMaterial;
        }
    }

    [SerializeField]
    private Material WelcomeFXMaterial;
    public Material TheWelcomeFXMaterial
    {
        get{
            return WelcomeFXMaterial;
        }
    }

    void Awake()
    {
        // Reading Coin here triggers the lazy load, so the display starts at the saved balance.
        CoinNumber.AimNumber = Coin;
        usingItemID = ObscuredPrefs.GetInt("StageShop.usingItemID", 1);

        // Child order under ItemContent defines the IDs, and every child needs a ShopItem.
        int childCount = ItemContent.childCount;
        items = new ShopItem[childCount];
        for (int i = 0; i < childCount; i++) {
            items[i] = ItemContent.GetChild(i).GetComponent<ShopItem>();
        }

        ItemsPurchased = new ObscuredBool[items.Length];
        // This needs at least two children. Items 0 and 1 are owned without any saved flag, but
        // only 1 joins the random pool.
        ItemsPurchased[0] = true;
        ItemsPurchased[1] = true;
        PurchasedIDs.Add(1);
        for (int i = 2; i < ItemsPurchased.Length; i++) {
            // Uses the same key format that BuyItem writes.
            ItemsPurchased[i] = ObscuredPrefs.GetBool(string.Format("StageShop.ItemsPurchased[{0}]", i.ToString()), false);
            if (ItemsPurchased[i]) {
                PurchasedIDs.Add(i);
            }
        }

        // Each item is given its index as its ID and then redraws.
        for (int i = 0; i < items.Length; i++) {
            items[i].SetID(i);
            items[i].FreshUI();
        }
    }

    void OnEnable()
    {
        // Redraws every time the shop is shown, so purchases and the using mark stay current.
        for (int i = 0; i < items.Length; i++) {
            items[i].FreshUI();
        }
    }

    public void AddCoin(int num)
    {
        // The setter clamps a negative result to 0 and saves it.
        Coin += num;
        CoinNumber.AimNumber = Coin;
    }

    /// <summary>
    /// 购买或换装
    /// </summary>
    public void TryBuyOrSwitchToItem(int id)
    {
        // An owned item is only switched to. A purchase is attempted only when switching fails,
        // and a failed purchase changes nothing.
        if (!SwitchItemTo(id)) {
            BuyItem(id);
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="id">商品ID</param>
    /// <returns>true：购买成功</returns>
    public bool BuyItem(int id)
    {
        int price = ItemPrice(id);
        // Owned items are never charged twice. ID 0 always counts as owned, so it can never be
        // bought.
        if (Coin >= price && !Purchased(id)) {
            // The flag is saved before the in-memory state and the coin deduction.
            ObscuredPrefs.SetBool(string.Format("StageShop.ItemsPurchased[{0}]", id.ToString()), true);
            ObscuredPrefs.Save();
            ItemsPurchased[id] = true;
            if (id > 0) {
                PurchasedIDs.Add(id);
            }
            Coin -= price;
            // While the random slot is in use, the new item only joins the pool and a sound plays.
            // Otherwise SwitchItemTo makes it current and plays the sound.
            if (UsingID != 0) {
                SwitchItemTo(id);
            } else {
                // 购买成功
                Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Ssst);
            }

            // Every item redraws, not just the one that was bought.
            for (int i = 0; i < items.Length; i++) {
                items[i].FreshUI();
            }

            return true;
        } else
            return false;
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <returns>true：换装成功</returns>
    public bool SwitchItemTo(int id)
    {
        if (Purchased(id)) {
            // The old mark is cleared before the new one is set, so switching to the current ID
            // leaves its mark on.
            items[usingItemID].SetUsingMarkActive(false);
            items[id].SetUsingMarkActive(true);

            usingItemID = id;
            ObscuredPrefs.SetInt("StageShop.usingItemID", id);
            Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Ssst);
            return true;
        } else
            return false;
    }

    public bool Purchased(int id)
    {
        // ID 0, the random slot, always counts as owned.
        if (id == 0) {
            return true;
        } else {
            // Other IDs read the flags loaded in Awake. An ID outside the array throws
            // IndexOutOfRangeException.
            return ItemsPurchased[id];
        }
    }

    /// <summary>
    /// 提供单个商品的样图（用于ShopItem加载）
    /// </summary>
    /// <param name="id">该商品的ID</param>
    public Texture2D ItemTexture(int id)
    {
        return items[id].Texture;
    }

    public int ItemPrice(int id)
    {
        return items[id].Price;
    } 
}
