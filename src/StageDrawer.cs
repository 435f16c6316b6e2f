/*
 * Lets the player draw a circle by dragging, with the touch start point and the current touch
 * point as the two ends of its diameter. On touch begin, the player circle and the two end dots
 * are reset to the touch point. While the finger moves, they follow it, and a diameter bar and
 * label are shown between the dots. On release, the level gets the circle if it is large enough;
 * otherwise a "Too Small" tip appears. The Available flag gates all three touch callbacks, so a
 * touch that is ignored at its start is ignored to its end.
 */
using UnityEngine;

public class StageDrawer : StageTouch {

    [Header("Setting")]
    [SerializeField] private Color PlayerCircleColor;
    [SerializeField] private Color DotColor;

    [Header("Component")]
    [SerializeField] private LerpShape PlayerCircle = null;
    [SerializeField] private LerpShape BlackDot = null;
    [SerializeField] private LerpShape WhiteDot = null;
    [SerializeField] private Transform Diameter = null;
    [SerializeField] private Transform TooSmallTip = null;
    [SerializeField] private Material DotMaterial = null;
    [SerializeField] private TextMesh DiameterLabelA = null;
    [SerializeField] private TextMesh DiameterLabelB = null;


    private const float DOT_MAX_RADIUS = 0.4f;
    private const float MIN_MOVE_DISTANCE = 0.6f;

    private bool Available = false;


    private Color mainCircleColor;
    /// <summary>
    /// Assigning through this property also pushes the colour into the shop's two FX materials, so
    /// they stay in step with the circle colour.
    /// </summary>
    public Color MainCircleColor {
        get { return mainCircleColor; }
        set {
            mainCircleColor = value;
            Stage.Main.TheShop.TheFXMaterial.SetColor(MoenenGames.Shape.Shape.ColorID, value);
            Stage.Main.TheShop.TheWelcomeFXMaterial.SetColor(MoenenGames.Shape.Shape.ColorID, value);
        }
    }
    public StageLevel TheLevel { get { return Stage.Main.TheLevel; } }
    public Vector2 PlayerPosition { get { return PlayerCircle.transform.position; } }
    public LerpShape ThePlayerCircle { get { return PlayerCircle; } }
    public Transform DiameterHolder { get { return Diameter.parent; } }

    
    void Awake() {

        MainCircleColor = Stage.Main.TheLevel.RandomCircleColor;
        DotMaterial.SetColor(MoenenGames.Shape.Shape.ColorID, PlayerCircleColor);

        PlayerCircle.TheShape.Gradient = 0;
        BlackDot.TheShape.Gradient = 0;
        WhiteDot.TheShape.Gradient = 0;
    }

    void Start() {

        // All three shapes start collapsed at the current touch point, so the first lerp grows out
        // of it rather than from their scene position.
        PlayerCircle.Init(TouchingPosition);
        BlackDot.Init(TouchingPosition);
        WhiteDot.Init(TouchingPosition);
    }

    void OnEnable() {
        // If a touch is already in progress when the drawer is enabled, drawing stays blocked;
        // that touch's end only re-arms the flag.
        Available = !SystemTouching;
    }
    void OnDisable() {
        Available = false;
    }

    protected override void OnTouchBegin() {

        if (!Available) { return; }

        TouchBeginPosition = TouchingPosition;


        // Begin and current points are equal here, so the radius is always zero and the circle
        // starts from nothing.
        float radius = Vector2.Distance(TouchBeginPosition, TouchingPosition) * .5f;

        PlayerCircle.Init(TouchingPosition);
        PlayerCircle.LerpTo((TouchBeginPosition + TouchingPosition) * .5f, radius, PlayerCircleColor);

        // Dots are 30% of the circle radius, capped at 0.4: a radius of 1 gives 0.3, and a radius
        // of 2 gives 0.4 rather than 0.6.
        float dotRadius = Mathf.Min(radius * .3f, DOT_MAX_RADIUS);
        BlackDot.Init(TouchingPosition);
        BlackDot.LerpTo(TouchBeginPosition, dotRadius, DotColor);
        WhiteDot.Init(TouchingPosition);
        WhiteDot.LerpTo(TouchingPosition, dotRadius, DotColor);

        Diameter.gameObject.SetActive(true);
        DiameterHolder.gameObject.SetActive(true);
        SetDiameterPosition(BlackDot.transform.position, WhiteDot.transform.position, dotRadius);

    }
    protected override void OnTouching() {
        if (!Available) { return; }

        float radius = Vector2.Distance(TouchBeginPosition, TouchingPosition) * .5f;
        Color playerCircleColor = PlayerCircleColor;
        // Below the minimum the circle is fully transparent; above it, alpha eases from the
        // current target alpha toward the configured one, fading it in.
        if (radius > MIN_MOVE_DISTANCE) {
            playerCircleColor.a = Mathf.Lerp(PlayerCircle.AimColor.a, PlayerCircleColor.a, Time.deltaTime * 2.5f);
        } else {
            playerCircleColor.a = 0;
        }
        PlayerCircle.LerpTo((TouchBeginPosition + TouchingPosition) * .5f, radius, playerCircleColor);

        float dotRadius = Mathf.Min(radius * .3f, DOT_MAX_RADIUS);
        BlackDot.LerpTo(TouchBeginPosition, dotRadius, DotColor);
        WhiteDot.LerpTo(TouchingPosition, dotRadius, DotColor);
        SetDiameterPosition(BlackDot.transform.position, WhiteDot.transform.position, dotRadius);

    }
    protected override void OnTouchEnd() {

        // A touch that began while unavailable ends here without drawing, and arms the drawer for
        // the next touch.
        if (!Available) {
            Available = true;
            return;
        }

        float radius = Vector2.Distance(TouchBeginPosition, TouchingPosition) * .5f;
        // A radius above 0.6 means the drag was longer than 1.2 world units.
        if (radius > MIN_MOVE_DISTANCE) {
            Stage.Main.TheLevel.DrawCircle((TouchBeginPosition + TouchingPosition) * .5f, radius);
        } else {
            Stage.Main.TheTip.SpawnTip("Too Small", (TouchBeginPosition + TouchingPosition) * .5f);
        }

        // Dots shrink to zero and the bar is hidden; the drawn circle itself is left to the level.
        BlackDot.LerpTo(TouchBeginPosition, 0, DotColor);
        WhiteDot.LerpTo(TouchingPosition, 0, DotColor);
        Diameter.gameObject.SetActive(false);
        DiameterHolder.gameObject.SetActive(false);
        SetDiameterPosition(BlackDot.transform.position, WhiteDot.transform.position, 0);

        Available = true;
    }


    /// <summary>
    /// Even when set to false, the next OnTouchEnd sets the flag back to true.
    /// </summary>
    public void SetAvailable(bool a) {
        Available = a;
    }


    /// <summary>
    /// Centres the bar holder between the dots and aims it from A to B, with world forward as up.
    /// The bar's y scale eases toward the gap between the dot edges, while the label shows the full
    /// distance. Example: distance 2 and dotR 0.4 give a target of 1.2 and a character size of
    /// 0.0288, which is capped at 0.08.
    /// </summary>
    private void SetDiameterPosition(Vector3 posA, Vector3 posB, float dotR) {
        float posDistance = Vector3.Distance(posA, posB);
        Vector3 centerPos = (posA + posB) * .5f;
        // Equal points would give a zero look direction, so identity is used instead.
        Quaternion rot = posA == posB ? Quaternion.identity : Quaternion.LookRotation(posB - posA, Vector3.forward);
        Vector3 scale = Diameter.localScale;
        // At 60 fps the factor is about 1, so the scale nearly snaps to its target.
        scale.y = Mathf.Lerp(scale.y, posDistance - dotR * 2, Time.deltaTime * 60);

        DiameterHolder.position = centerPos;
        DiameterHolder.rotation = rot;
        Diameter.localScale = scale;

        string s = "Φ = " + posDistance.ToString("0.0");
        DiameterLabelA.text = s;
        DiameterLabelB.text = s;
        DiameterLabelA.characterSize = Mathf.Min(.024f * scale.y, .08f);
        DiameterLabelB.characterSize = Mathf.Min(.024f * scale.y, .08f);
    }



}
