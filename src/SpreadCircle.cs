/*
 * A short-lived ring effect: it follows its Target, grows its circle by SpreadSpeed per second,
 * fades it toward transparent and destroys itself after SpreadDurition seconds. An attached
 * particle system is played on Start and has its scale and start speed grown with the circle's
 * size.
 */
using UnityEngine;
using MoenenGames.Shape;

public class SpreadCircle : MonoBehaviour {

    [SerializeField] float SpreadDurition = 0.2f;
    [SerializeField] float SpreadSpeed = 1;
    [SerializeField] float ParticleSpeedMuti = 3;

    [HideInInspector]public ParticleSystem Particle;
    [HideInInspector]public Transform Target;
    public Circle TheCircle;

    void Start() {
        // A delayed Destroy only schedules removal, so Update keeps running until then.
        Destroy(gameObject, SpreadDurition);
        if (Particle) { Particle.Play(); }
    }

    void Update() {
        if (Target) { transform.position = Target.position + Vector3.forward * 0.01f; }
        TheCircle.Size += SpreadSpeed * Time.deltaTime;
        if (Particle) {
            ParticleSystem.MainModule main = Particle.main;
            // With ParticleSpeedMuti 3, a circle of size 0.5 gives particles a start speed of 1.5.
            main.startSpeedMultiplier = TheCircle.Size * ParticleSpeedMuti;
            Particle.transform.localScale = Vector3.one * TheCircle.Size;
        }
        Color aimColor = TheCircle.BaseColor;
        aimColor.a = 0;
        // A factor of 10 × deltaTime removes about a sixth of the remaining alpha per frame at 60
        // fps.
        TheCircle.BaseColor = Color.Lerp(TheCircle.BaseColor, aimColor, Time.deltaTime * 10);
    }
}
