/*
 * Each frame, sets the shape's size to the breathing curve sampled at the current game time.
 */
using UnityEngine;
using MoenenGames.Shape;

public class BreathingShap : MonoBehaviour {

    [SerializeField]AnimationCurve BreathCurve;
    [SerializeField]Shape TheShape;

    void Update() {
        TheShape.Size = BreathCurve.Evaluate(Time.time);
    }
}
