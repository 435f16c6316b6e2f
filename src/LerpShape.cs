/*
 * Eases a shape's color, size and position toward target values each frame at LerpRate. Start
 * resets it to an invisible, zero-size shape at the origin; callers then use LerpTo to animate
 * toward a target, JumpTo to set target and current values together, or JumpRadiusTo to snap only
 * the size.
 */
using UnityEngine;
using MoenenGames.Shape;

[RequireComponent(typeof(Shape))]
public class LerpShape : MonoBehaviour {

    Shape theShape;

    public Shape TheShape {
        get {
            if (!theShape) theShape = GetComponent<Shape>();
            return theShape;
        }
    }

    public Color BaseColor {
        get {
            return TheShape.BaseColor;
        }
        set {
            TheShape.BaseColor = value;
        }
    }
    public float Size {
        get {
            return TheShape.Size;
        }
        set {
            TheShape.Size = value;
        }
    }

    [HideInInspector]public float AimRadius;

    public float LerpRate = 20;

    [HideInInspector]public Vector2 AimPosition = Vector2.zero;
    [HideInInspector]public Color AimColor = Color.white;

    /// <summary>
    /// AimColor with zero alpha, so fading in or out keeps the hue.
    /// </summary>
    public Color ClearColor {
        get {
            Color result = AimColor;
            result.a = 0;
            return result;
        }
    }

    void Start() {
        Init(Vector2.zero);
    }

    void Update () {

        BaseColor = Color.Lerp(BaseColor, AimColor, Time.deltaTime * LerpRate);
        Size = Mathf.Lerp(Size, AimRadius, Time.deltaTime * LerpRate);
        // AimPosition converts to a Vector3 with z = 0, so z is also pulled toward zero.
        transform.position = Vector3.Lerp(transform.position, AimPosition, Time.deltaTime * LerpRate);
	}

    public void Init(Vector2 pos) {
        Size = 0;
        AimRadius = 0;
        // Both read ClearColor from the current AimColor, so the hue survives and only alpha drops
        // to zero.
        BaseColor = ClearColor;
        AimColor = ClearColor;
        transform.position = pos;
        AimPosition = pos;
    }

    public void LerpTo(Vector2 pos, float radius, Color color) {
        AimPosition = pos;
        AimRadius = radius;
        AimColor = color;
    }

    public void JumpTo(Vector2 pos, float radius, Color color) {
        // Setting the targets first keeps Update from easing away from the jumped-to values.
        LerpTo(pos, radius, color);
        transform.position = pos;
        Size = radius;
        BaseColor = color;
    }

    public void JumpRadiusTo(float radius) {
        AimRadius = radius;
        Size = radius;
    }
}
