/*
 * Pulls the rigidbody toward AimPivot every physics step with a force proportional to its distance
 * from it, like a spring scaled by ForceMuti.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CenterGravity : MonoBehaviour {

    Rigidbody2D rig;
    public Vector2 AimPivot = Vector2.zero;
    public float ForceMuti = 1;
    Rigidbody2D Rig {
        get {
            if (!rig) rig = GetComponent<Rigidbody2D>();
            return rig;
        }
    }
    void FixedUpdate() {
        // Example: at (3, 0) with pivot (0, 0) and ForceMuti 2, the force is (-6, 0).
        Rig.AddForce((AimPivot - (Vector2)transform.position) * ForceMuti);
    }
}
