/*
 * Drives a background that reacts to vertical dragging. While a touch is held, a white overlay's
 * alpha rises with drag distance and a looping panel scrolls faster, slower or backwards with
 * vertical drag; on release both targets return to defaults. The touch callbacks only set targets,
 * and Update eases the current color and speed toward them and slides the loop panel, wrapping its
 * offset every LoopLength units.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpBG : StageTouch {

    [SerializeField] Image Pannel;
    [SerializeField] RectTransform LoopPannel;
    Color AimColor;
    float AimLoopSpeed;

    public float LoopSpeed;
    float LoopLength;

    [SerializeField] float LerpRate = 20;
    [SerializeField] float DeltaRate = 0.2f;
    [SerializeField] float ColorDeltaRate = 0.02f;
    [SerializeField] float DefaultLoopSpeed = 100;
    [SerializeField] float LoopSpeedDeltaRate = 4;

    float PixelsPerUnit = 1;

    RectTransform rectTransform {
        get {
            return (RectTransform)transform;
        }
    }

    void Awake() {
        Pannel.color = AimColor = new Color(1, 1, 1, 0);
        LoopSpeed = AimLoopSpeed = DefaultLoopSpeed;
        // Pixels per world unit: screen height over the orthographic view height, e.g. 1080 px
        // with size 5 gives 108.
        PixelsPerUnit = Camera.main.pixelHeight / (Camera.main.orthographicSize * 2);
        // The panel's bottom inset magnitude is taken as one loop period.
        LoopLength = Mathf.Abs(LoopPannel.offsetMin.y);
    }

    protected override void Update() {
        base.Update();

        Pannel.color = Color.Lerp(Pannel.color, AimColor, Time.deltaTime * LerpRate);
        LoopSpeed = Mathf.Lerp(LoopSpeed, AimLoopSpeed, Time.deltaTime * LerpRate);
        // Repeat wraps the advanced offset into [0, LoopLength) and subtracting LoopLength keeps
        // it in [-LoopLength, 0); e.g. length 200, offset -10, step 30 gives Repeat(20, 200) - 200
        // = -180.
        LoopPannel.offsetMin = new Vector2(0, Mathf.Repeat(LoopPannel.offsetMin.y + LoopSpeed * Time.deltaTime, LoopLength) - LoopLength);
        // offsetMax follows offsetMin by LoopLength so the panel keeps its size while it slides.
        LoopPannel.offsetMax = new Vector2(0, LoopPannel.offsetMin.y + LoopLength);
    }

    protected override void OnTouching() {
        Vector2 delta = (TouchingPosition - TouchBeginPosition) * DeltaRate * PixelsPerUnit;
        // Only vertical drag counts, so both alpha and speed depend on y alone.
        delta.x = 0;
        AimColor = new Color(1, 1, 1, ColorDeltaRate * delta.magnitude);
        // Dragging up speeds scrolling; a downward drag beyond DefaultLoopSpeed /
        // LoopSpeedDeltaRate reverses it.
        AimLoopSpeed = DefaultLoopSpeed + delta.y * LoopSpeedDeltaRate;

    }
    protected override void OnTouchEnd() {
        AimColor = new Color(1, 1, 1, 0);
        AimLoopSpeed = DefaultLoopSpeed;
    }




}
