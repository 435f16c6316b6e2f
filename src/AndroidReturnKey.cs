/*
 * Each frame, an Escape press (Android's back key) invokes the assigned button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidReturnKey : MonoBehaviour {

    [SerializeField] Button Btn;

    void Update() {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) {
            Btn.onClick.Invoke();
        }
    }
}
