/*
 * Shows a number that eases toward AimNumber each frame, formatted with Precision between PreFix
 * and Suffix. Setting a new AimNumber flashes the text to LightColor and pops its scale to
 * ScaleMuti; Update then eases color back to AimColor, or to clear while hidden, and scale back to
 * one. AimColor maps the target number linearly between two colors across AimValueA to AimValueB.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LerpNumber : MonoBehaviour {

    Text theText;
    public Text TheText {
        get {
            if (!theText) theText = GetComponent<Text>();
            return theText;
        }
    }

    float aimNumber;
    public float AimNumber {
        get { return aimNumber; }
        set {
            // Assigning the same value does nothing, so callers can set it every frame without
            // retriggering the flash.
            if(aimNumber != value) {
                aimNumber = value;
                TheText.color = LightColor;
                Blink();
            }
        }
    }

    [SerializeField] Color AimColorA = Color.white;
    [SerializeField] Color AimColorB = Color.white;
    [SerializeField] float AimValueA;
    [SerializeField] float AimValueB = 1;

    public Color AimColor {
        get {
            if (AimValueA == AimValueB) { return AimColorA; }
            // e.g. A = 0, B = 10 and a target of 5 gives the midpoint color; values outside the
            // range clamp to the end colors. The equality check above avoids dividing by zero.
            return Color.Lerp(AimColorA, AimColorB,Mathf.Clamp01((aimNumber - AimValueA) / (AimValueB - AimValueA)));
        }
        set {
            // Setting both ends makes the color independent of the number.
            AimColorA = AimColorB = value;
        }
    }
    [SerializeField] public Color LightColor = Color.white;

    float currentNumber;

    [SerializeField] float ScaleMuti = 1;

    [SerializeField] float LerpRate = 5;
    [SerializeField] float ColorLerpRate = 5;

    /// <summary>
    /// Format string for float.ToString; "0" shows 3.7 as "4".
    /// </summary>
    [SerializeField] string Precision = "0";
    public string PreFix = string.Empty;
    public string Suffix = string.Empty;

    bool Showing = true;

    void Update () {
        // A rate of zero or less gives a factor of 1, snapping instantly.
        TheText.color = Color.Lerp(TheText.color, Showing ? AimColor : Color.clear, ColorLerpRate > 0 ? Time.deltaTime * ColorLerpRate : 1);
        currentNumber = Mathf.Lerp(currentNumber, AimNumber, LerpRate > 0 ? Time.deltaTime * LerpRate: 1);
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * LerpRate);
        TheText.text = PreFix + currentNumber.ToString(Precision) + Suffix;
    }

    public void Show() {
        Showing = true;
    }
    public void Hide() {
        Showing = false;
    }

    public void Blink() {
        transform.localScale = Vector3.one * ScaleMuti;
    }
}
