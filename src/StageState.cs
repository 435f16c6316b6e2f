/*
 * A named, serializable group of components and UI panels that a Stage switches as one: Enter
 * enables every component and shows every panel, Exit disables and hides them. The bool conversion
 * lets code write if (state) to test for non-null.
 */
using UnityEngine;

[System.Serializable]
public class StageState {

    [SerializeField] string stateName;
    public string StateName {
        get {
            return stateName;
        }
    }
    
    [SerializeField] MonoBehaviour[] Components;
    [SerializeField] StageUI[] UI;

    public virtual void Enter() {
        for (int i = 0; i < Components.Length; i++) {
            Components[i].enabled = true;
        }
        for (int i = 0; i < UI.Length; i++) {
            UI[i].Show();
        }
    }

    public virtual void Exit() {
        for (int i = 0; i < Components.Length; i++) {
            Components[i].enabled = false;
        }
        for (int i = 0; i < UI.Length; i++) {
            UI[i].Hide();
        }
    }

/// <summary>
/// Only a null check; a plain class has no destroyed state as UnityEngine objects do.
/// </summary>
public static implicit operator bool(StageState state) {
        return state != null;
    }

}
