/*
 * Pins both anchors at a clamped 0–1 height on the parent's left edge, placing the element there;
 * x is ignored.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour {
    public void Scroll(Vector2 pos) {
        pos.y = Mathf.Clamp01(pos.y);
        ((RectTransform)transform).anchorMin = new Vector2(0, pos.y);
        ((RectTransform)transform).anchorMax = new Vector2(0, pos.y);
        ((RectTransform)transform).anchoredPosition = Vector2.zero;
    }
}
