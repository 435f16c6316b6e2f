/*
 * Shows the images one at a time in order, then none for a pause, and repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopingIcon : MonoBehaviour {
    [SerializeField] Image[] IMGs;
    float CurrentProgress;
    [SerializeField] float LoopSpeed = 0.3f;
    [SerializeField] float StopGap = 0.3f;
    
    void Update () {
        for (int i = 0; i < IMGs.Length; i++) IMGs[i].enabled = ((int)(CurrentProgress * IMGs.Length) == i);
        // Progress wraps at 1 + StopGap; above 1 the index reaches the array length so no image is
        // enabled. At speed 0.3 a cycle lasts 1.3 / 0.3 ≈ 4.3 s.
        CurrentProgress = (CurrentProgress + Time.deltaTime * LoopSpeed) % (1 + StopGap);
    }
}
