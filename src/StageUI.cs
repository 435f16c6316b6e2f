/*
 * Slides a UI panel between a hidden and a shown layout stored as RectTransform offsets. Show
 * activates the object and moves it toward ShowPosition; Hide moves it toward HidePosition and
 * deactivates it on arrival. Update advances CurrentAmount by deltaTime / Duration toward 1 when
 * showing or 0 when hiding, maps it through Curve and interpolates the offsets, snapping to the
 * exact layout and stopping at the end. Static panels skip the animation: Show only activates them
 * and Hide deactivates them at once.
 */
using UnityEngine;

public class StageUI : MonoBehaviour {

    /// <summary>
    /// Snapshot of a RectTransform's offsets; SetFrom records them and SetTo applies them.
    /// </summary>
    [System.Serializable]
    public struct RectTransformData {
        public Vector2 OffsetMin;
        public Vector2 OffsetMax;
        public void SetFrom(RectTransform rt) {
            OffsetMin = rt.offsetMin;
            OffsetMax = rt.offsetMax;
        }

        public void SetTo(RectTransform rt) {
            rt.offsetMin = OffsetMin;
            rt.offsetMax = OffsetMax;
        }
    }

    [SerializeField] AnimationCurve Curve;

    RectTransform rectTransform;

    [SerializeField] bool IsStatic = true;

    [SerializeField] bool ShowByDefault = true;
    bool Showing;
    float CurrentAmount;
    [SerializeField] float Duration = 0.4f;
    /// <summary>
    /// True at start so the first Update snaps a non-static panel to its default layout,
    /// deactivating it if hidden by default.
    /// </summary>
    bool Moving = true;
    public RectTransformData HidePosition = new RectTransformData();
    public RectTransformData ShowPosition = new RectTransformData();

    /// <summary>
    /// Editor Reset gives a default ease-in-out curve from 0 to 1.
    /// </summary>
    protected virtual void Reset() {
        Curve = AnimationCurve.EaseInOut(0,0,1,1);
    }
    protected virtual void Awake() {
        Showing = ShowByDefault;
        CurrentAmount = ShowByDefault ? 1 : 0;
        rectTransform = this.transform as RectTransform;
    }
    protected virtual void Update() {
        if (IsStatic || !Moving) { return; }
        // When hiding, the curve is sampled at 1 - CurrentAmount and the result flipped, so a hide
        // plays the curve from its start instead of the show in reverse.
        float val = Curve.Evaluate(Showing ? CurrentAmount : 1 - CurrentAmount);
        rectTransform.offsetMin = Vector2.LerpUnclamped(HidePosition.OffsetMin, ShowPosition.OffsetMin, Showing ? val : 1 - val);
        rectTransform.offsetMax = Vector2.LerpUnclamped(HidePosition.OffsetMax, ShowPosition.OffsetMax, Showing ? val : 1 - val);
        // At Duration 0.4 and 60 fps each frame adds about 0.042, so a full slide takes about 24
        // frames.
        CurrentAmount += (Showing ? 1 : -1) * (Time.deltaTime / Duration);
        if (Showing) {
            if (CurrentAmount >= 1) {
                rectTransform.offsetMin = ShowPosition.OffsetMin;
                rectTransform.offsetMax = ShowPosition.OffsetMax;
                CurrentAmount = 1;
                Moving = false;
            }
        } else {
            if (CurrentAmount <= 0) {
                rectTransform.offsetMin = HidePosition.OffsetMin;
                rectTransform.offsetMax = HidePosition.OffsetMax;
                CurrentAmount = 0;
                // Deactivating stops Update; Show reactivates the object before moving it.
                Active(false);
                Moving = false;
            }
        }
        
    }

    public void Show() {
        Moving = true;
        Showing = true;
        // Activation comes after the flags so the first Update already slides toward the shown
        // layout.
        Active(true);
    }

    public void Hide() {
        Moving = true;
        Showing = false;
        // Non-static panels stay active until the slide ends and Update deactivates them.
        if (IsStatic) { Active(false); }
    }

    void Active(bool a) {
        gameObject.SetActive(a);
    }

}
