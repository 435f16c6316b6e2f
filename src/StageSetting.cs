/*
 * Switches the stage between a light and a dark color scheme and stores the choice in PlayerPrefs
 * as 1 or 0. The background takes the mode color and every listed number and tip text takes the
 * other one, so text contrasts with the background. Awake reapplies the stored choice at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSetting : MonoBehaviour {
    [Header("Component")]
    [SerializeField]
    private Image BG = null;
    [SerializeField]
    private LerpNumber[] Texts = null;
    [SerializeField]
    private Text[] Tips = null;

    [Header("Setting")]
    [SerializeField]
    private Color DayTimeWhite;
    [SerializeField]
    private Color NightTimeBlack;

    /// <summary>
    /// Stays null until first read, then caches the stored setting so later reads skip PlayerPrefs.
    /// </summary>
    private bool? nighttimeMode = null;

    public bool NighttimeMode {
        get {
            if (nighttimeMode == null)
                nighttimeMode = PlayerPrefs.GetInt("StageSetting.NighttimeMode", 0) == 1;
            return nighttimeMode.Value;
        }
    }

    public Color CurrentModColor { get { return NighttimeMode ? NightTimeBlack : DayTimeWhite; } }
    public Color AltCurrentModColor { get { return !NighttimeMode ? NightTimeBlack : DayTimeWhite; } }

    void Awake() {
        SetNighttimeMode(NighttimeMode);
    }

    public void SetNighttimeMode(bool night) {
        nighttimeMode = night;

        // pref setting
        PlayerPrefs.SetInt("StageSetting.NighttimeMode", night ? 1 : 0);

        if (BG)
            BG.color = CurrentModColor;

        Color c = AltCurrentModColor;

        for (int i = 0; i < Texts.Length; ++i) {
            Texts[i].AimColor = c;
        }

        for (int i = 0; i < Tips.Length; ++i) {
            Tips[i].color = c;
        }
        c.a = 0.0f;
    }

    public void SwitchNightTimeMode() {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Ssst, 1f);
        SetNighttimeMode(!NighttimeMode);
    }
}
