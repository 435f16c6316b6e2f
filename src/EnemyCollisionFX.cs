/*
 * On a 2D collision while Alive, spawns a spread-circle effect that follows this object plus a
 * particle system parented under it. Spawns are rate-limited to one per FXTimeGap seconds.
 */
using UnityEngine;

public class EnemyCollisionFX : MonoBehaviour {

    public bool Alive;

    public Transform Spread;
    public Color BaseColor;
    public ParticleSystem Particle;

    public float Size = 1;
    float FXTimeGap = 0.2f;

    /// <summary>
    /// Starts at float.MinValue so the first collision always passes the gap check.
    /// </summary>
    float LastCollisionTime = float.MinValue;

    void OnCollisionEnter2D(Collision2D coll) {
        if (!Alive || Time.time < LastCollisionTime + FXTimeGap) return;

        //Create a Circle Spread FX
        Transform ss = Instantiate(Spread.gameObject).transform;
        ss.position = transform.position + Vector3.forward * 0.01f;
        ss.rotation = Quaternion.identity;
        ss.localScale = Vector3.one;

        // The spread prefab must carry a SpreadCircle; its circle takes this enemy's size and
        // color and tracks this transform.
        SpreadCircle SC = ss.GetComponent<SpreadCircle>();
        SC.TheCircle.Size = Size;
        SC.TheCircle.BaseColor = BaseColor;
        SC.Target = transform;

        //Create a Batch Fading Circle Particle
        Transform pp = Instantiate(Particle.gameObject).transform;
        pp.SetParent(ss);
        pp.localPosition = Vector3.forward * 0.01f;
        pp.localScale = Vector3.one;
        pp.localRotation = Quaternion.identity;

        ParticleSystem ps = pp.GetComponent<ParticleSystem>();
        // Assigned in the same frame as Instantiate, so it is set before SpreadCircle.Start runs
        // and plays it.
        SC.Particle = ps;

        LastCollisionTime = Time.time;
    }

}
