/*
 * Turns mouse button 0 into begin, touching and end callbacks for subclasses, checked once per
 * Update, with the pointer converted to world space every frame.
 */
using UnityEngine;

public class StageTouch : MonoBehaviour {

    protected Vector2 TouchBeginPosition;
    protected Vector2 TouchingPosition;

    /// <summary>
    /// Holds last frame's state: a press gives one OnTouchBegin and no OnTouching on that frame.
    /// </summary>
    bool Touching;

    protected bool SystemTouching {
        get { return Input.GetMouseButton(0); }
    }

    protected virtual void Update() {
        TouchingPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (SystemTouching && !Touching) {
            Touching = true;
            TouchBeginPosition = TouchingPosition;
            OnTouchBegin();
        } else if (SystemTouching) {
            OnTouching();
        } else if (Touching) {
            Touching = false;
            OnTouchEnd();
        }
    }

    protected virtual void OnTouchBegin() {
    }

    protected virtual void OnTouching() {
    }

    protected virtual void OnTouchEnd() {
    }
}
