/*
 * Spawns a wave of ring-shaped enemies as children of this transform, after clearing the previous
 * wave. SpawnEnemy picks a count and a total area, shares the area out with a linear size spread,
 * and builds each enemy in SpawnNewShape. Each enemy carries a ring shape, a gravity-free
 * Rigidbody2D, a centre-gravity component, a matching collider and collision effects.
 * DespawnAllEnemy removes every child, optionally leaving a particle burst at each one.
 */
using System;
using UnityEngine;

public class StageEnemy : MonoBehaviour {

    [Header("Component")]
    [SerializeField] private PhysicsMaterial2D EnemyPhysicMat = null;
    [SerializeField] private Transform EnemyParticle = null;
    [SerializeField] private Transform EnemyCollisionParticle = null;
    [SerializeField] private Material EnemyFXMat = null;
    [SerializeField] private Transform EnemySpreadCircle = null;
    public float CurrentTotalArea;

    [Header("Setting")]
    [SerializeField] private Vector2 EnemyAimPivot = Vector2.zero;
    [SerializeField] private float EnemySpeedMuti = 12;
    [SerializeField] private float EnemySizeRandom = .5f;
    [SerializeField] private float SpreadCircleAlpha = 1f;

    public void SpawnEnemy(Color color, Vector2 initPos, int muti = -1) {

        float meanArea = 4;
        float range = 2;
        // Any non-positive count is replaced by a random integer from 2 to 11.
        muti = muti > 0 ? muti : UnityEngine.Random.Range(2, 12);
        // The total area is random in [2, 6], but is at least π/4 per circle, the area of a
        // radius-0.5 circle: 10 circles need at least about 7.85.
        CurrentTotalArea = Mathf.Max(UnityEngine.Random.Range(meanArea - range, meanArea + range), Mathf.PI * .25f * muti);

        float areaPerCircle = CurrentTotalArea / muti;// S=nπr^2

        DespawnAllEnemy(false);
        // This is orthographicSize × aspect × 2, the view's world width.
        float camH = Camera.main.orthographicSize * Camera.main.aspect * 2;
        Vector4 st = Stage.Main.TheShop.CurrentTexST;

        for (int i = 0; i < muti; i++) {
            // The offset runs linearly from +EnemySizeRandom for the first circle to
            // −EnemySizeRandom for the last, summing to zero. Example: area 6, 3 circles, spread
            // 0.5 gives areas 2.5, 2 and 1.5.
            float offset = muti <= 1 ? 0 : EnemySizeRandom * 2 * (muti - 1 - i) / (muti - 1) - EnemySizeRandom;
            float size = Mathf.Sqrt((areaPerCircle + offset) / Mathf.PI);

            // The first enemy sits at initPos at rest; the others start within half the view
            // width, with random velocities.
            SpawnNewShape(i == 0 ? initPos : UnityEngine.Random.insideUnitCircle * camH * .5f,
                i == 0 ? Vector2.zero : UnityEngine.Random.insideUnitCircle * camH,
                color,
                size,
                .02f,
                Stage.Main.TheShop.CurrentTexture,
                StageShop.CurrentTexScale,
                st);
        }

        // Alpha goes to 0.5 and is then lerped 60% toward white, ending at 0.8.
        color.a = .5f;
        EnemyFXMat.SetColor(MoenenGames.Shape.Shape.ColorID, Color.Lerp(color, Color.white, .6f));
    }
    public void DespawnAllEnemy(bool addParticle = false) {
        int max = transform.childCount;
        for (int i = 0; i < max; i++) {
            // Child 0 is taken every pass because DestroyImmediate removes it at once; the count
            // is read before the loop.
            Transform child = transform.GetChild(0);
            if (addParticle) {
                AddEnemyParticle(child.position, child.GetComponent<MoenenGames.Shape.Shape>().Size);
            }

            DestroyImmediate(child.gameObject, false);
        }
    }
    public void AddEnemyParticle(Vector3 pos, float size) {

        Transform spawned = Instantiate(EnemyParticle.gameObject).transform;
        spawned.position = pos;

        ParticleSystem particle = spawned.GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = particle.main;
        main.startSize = size;
        // Larger enemies give bigger, faster particle bursts.
        main.startSpeedMultiplier *= size;
        particle.Play();

        // The burst object lives long enough for its last particle to finish.
        Destroy(spawned.gameObject, main.duration + main.startLifetimeMultiplier);
    }


    private void SpawnNewShape(Vector2 position, Vector2 speed, Color color, float size, float smooth, Texture2D texture, float textureScale, Vector4 st) {

        Transform spawned = new GameObject("Enemy", typeof(MoenenGames.Shape.Ring), typeof(Rigidbody2D), typeof(CenterGravity), typeof(CircleCollider2D), typeof(EnemyCollisionFX)).transform;
        spawned.SetParent(transform);
        spawned.position = position;
        spawned.localScale = Vector3.one;
        spawned.rotation = Quaternion.identity;

        MoenenGames.Shape.Ring ring = spawned.GetComponent<MoenenGames.Shape.Ring>();
        ring.BaseColor = color;
        ring.Size = size;
        ring.Smooth = smooth;
        ring.Gradient = 0;
        ring.MainTex = texture;
        ring.MainTex_ST = Vector4.one;
        ring.TexScale = textureScale;
        ring.OrderInLayer = -1;
        ring.MainTex_ST = st;
        ring.Thickness = .5f;

        Rigidbody2D r2d = spawned.GetComponent<Rigidbody2D>();
        r2d.gravityScale = 0;
        r2d.drag = 1f;
        r2d.angularVelocity = UnityEngine.Random.Range(-10f, 10f);
        r2d.velocity = speed;
        r2d.freezeRotation = true;

        CenterGravity cg = spawned.GetComponent<CenterGravity>();
        cg.AimPivot = EnemyAimPivot;
        cg.ForceMuti = EnemySpeedMuti;

        CircleCollider2D cc2d = spawned.GetComponent<CircleCollider2D>();
        // The collider radius equals the ring size, so collisions match what is drawn.
        cc2d.radius = size;
        cc2d.isTrigger = false;
        cc2d.sharedMaterial = EnemyPhysicMat;

        EnemyCollisionFX ecfx = spawned.GetComponent<EnemyCollisionFX>();
        ecfx.Spread = EnemySpreadCircle;
        ecfx.Size = size;
        color.a = SpreadCircleAlpha;
        ecfx.BaseColor = color;
        ecfx.Particle = EnemyCollisionParticle.GetComponent<ParticleSystem>();

        Transform particle = Instantiate(EnemyParticle.gameObject).transform;
        particle.SetParent(spawned);
        // The small z offset keeps the particle just behind the ring.
        particle.localPosition = Vector3.forward * .01f;
        particle.rotation = Quaternion.identity;
        particle.localScale = Vector3.one;
    }


}
