/*
 * Shows an image, keeps it opaque for WaitTime seconds, fades it out over DisapperTime, then
 * destroys itself. Until it is gone, the welcome animation is held off every frame; it is turned
 * on in the frame of destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelfDisappear : MonoBehaviour {
    public float WaitTime;
    public float EditorWaitTime;
    public float DisapperTime;

    Image IMG;

    float StartTime = -1;

    void Start() {
        StartTime = Time.time;
        IMG = GetComponent<Image>();
        IMG.enabled = true;
    }

    void Update() {
        if (Time.time > StartTime + WaitTime + DisapperTime) {
            Stage.Main.TheWelcome.SetAniActive(true);
            Destroy(gameObject);
        } else {
            Stage.Main.TheWelcome.SetAniActive(false);
            if (Time.time > StartTime + WaitTime) {
                // Alpha is (end time - now) / DisapperTime; with start 0, WaitTime 1 and
                // DisapperTime 2, at time 2 it is 0.5.
                IMG.color = new Color(1, 1, 1, Mathf.Clamp01((StartTime + WaitTime + DisapperTime) / DisapperTime - Time.time / DisapperTime));
            }
        }
    }
}
