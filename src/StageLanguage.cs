/*
 * Localises UI texts. Each entry keeps per-language strings (or, for animated numbers, a prefix
 * and suffix), indexed by the InGameLanguage value, plus per-language font-size multipliers. Awake
 * turns the multipliers into fixed sizes from each element's authored font size, then picks a
 * language from the system language. Any Chinese variant maps to Chinese, and everything else maps
 * to English. SwitchTo applies the font, the text and the size for the chosen language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageLanguage : MonoBehaviour {

    [System.Serializable]
    public struct LanguageUI {
        [SerializeField]
        private string EditorLabel;
        public Text UI;
        public string[] Text;
        public float[] FontSizeMuti;

        [HideInInspector] public int[] FixedFontSize;

    }
    [System.Serializable]
    public struct LanguageLerpUI {
        public LerpNumber UI;
        public string[] PreFixs;
        public string[] SufFixs;
        public float[] FontSizeMuti;

        [HideInInspector] public int[] FixedFontSize;
    }

    public enum InGameLanguage {
        English = 0,
        Chinese,
    }

    [SerializeField] private Font DefaultFont = null;
    [SerializeField] public Font[] TheFonts = null;

    [SerializeField] private LanguageUI[] UI = null;
    [SerializeField] private LanguageLerpUI[] LerpUI = null;



    void Awake() {
        for (int i = 0; i < UI.Length; i++) {
            // Sizes are computed once from the authored size, so switching back and forth doesn't
            // compound them. Example: 30 × 1.2 gives 36, truncated to an int.
            UI[i].FixedFontSize = new int[UI[i].FontSizeMuti.Length];
            for (int j = 0; j < UI[i].FixedFontSize.Length; j++) {
                UI[i].FixedFontSize[j] = (int)(UI[i].UI.fontSize * UI[i].FontSizeMuti[j]);
            }
        }
        for (int i = 0; i < LerpUI.Length; i++) {
            LerpUI[i].FixedFontSize = new int[LerpUI[i].FontSizeMuti.Length];
            for (int j = 0; j < LerpUI[i].FixedFontSize.Length; j++) {
                LerpUI[i].FixedFontSize[j] = (int)(LerpUI[i].UI.TheText.fontSize * LerpUI[i].FontSizeMuti[j]);
            }
        }

        switch (Application.systemLanguage) {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                SwitchTo(InGameLanguage.Chinese);
                break;

            case SystemLanguage.English:
            default:
                SwitchTo(InGameLanguage.English);
                break;
        }

    }
    
    public void SwitchTo(InGameLanguage l) {
        int lid = (int)l;

        // Falls back to DefaultFont when the language has no font slot or its slot is empty.
        Font f = lid < TheFonts.Length && TheFonts[lid] ? TheFonts[lid] : DefaultFont;
        f = f ? f : DefaultFont;

        for (int i = 0; i < UI.Length; i++) {
            // Elements with no Text component, or no string for this language, are left unchanged.
            if (UI[i].UI && lid < UI[i].Text.Length) {
                UI[i].UI.font = f;
                // '#' in authored strings stands for a line break.
                UI[i].UI.text = UI[i].Text[lid].Replace('#', '\n');
                UI[i].UI.fontSize = UI[i].FixedFontSize[lid];
            }
        }
        for (int i = 0; i < LerpUI.Length; i++) {
            if (LerpUI[i].UI && lid < LerpUI[i].PreFixs.Length && lid < LerpUI[i].SufFixs.Length) {
                LerpUI[i].UI.TheText.font = f;
                LerpUI[i].UI.PreFix = LerpUI[i].PreFixs[lid];
                LerpUI[i].UI.Suffix = LerpUI[i].SufFixs[lid];
                LerpUI[i].UI.TheText.fontSize = LerpUI[i].FixedFontSize[lid];
            }
        }
    }





}
