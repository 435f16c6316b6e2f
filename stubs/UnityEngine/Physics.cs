// Stand-in for Unity's 2D physics, plain: a Rigidbody2D integrates its forces, velocity and drag each step;
// two CircleCollider2D on bodies that begin to overlap send OnCollisionEnter2D to both. No bounce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class PhysicsMaterial2D : Object { }

    public class Collision2D { }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float drag, angularVelocity, gravityScale = 1;
        public bool freezeRotation;
        Vector2 force;

        public void AddForce(Vector2 f) { force += f; }

        /// <summary>
        /// No gravity is applied: unlike Unity, this stub never reads gravityScale or
        /// angularVelocity.
        /// </summary>
        internal void Step(float dt) {
            velocity = (velocity + force * dt) / (1 + drag * dt);
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class CircleCollider2D : Component {
        public float radius = .5f;
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public static class Physics2D {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Step(float dt) {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);
            CircleCollider2D[] circles = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < circles.Length; i++) {
                for (int j = i + 1; j < circles.Length; j++) {
                    if (Vector2.Distance(circles[i].transform.position, circles[j].transform.position) < circles[i].radius + circles[j].radius) {
                        now.Add((circles[i], circles[j]));
                    }
                }
            }
            // isTrigger is ignored here; Unity sends OnTriggerEnter2D, not OnCollisionEnter2D,
            // when a trigger is involved.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray()) {
                foreach (Component c in pair.Item1.gameObject.parts.Concat(pair.Item2.gameObject.parts).ToArray()) {
                    if (c is MonoBehaviour) Engine.Send(c, "OnCollisionEnter2D", new Collision2D());
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
