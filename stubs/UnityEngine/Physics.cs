// Stand-in for the Unity engine: 2D physics with axis-aligned boxes, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Collider2D : Behaviour {
        public bool isTrigger;

        /// <summary>
        /// The Rigidbody2D on this object or the nearest parent, if any.
        /// </summary>
        internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// Size and offset times the object's world scale, centred on its world position.
        /// </summary>
        internal void Bounds(Vector3 position, out Vector2 min, out Vector2 max) {
            Vector3 scale = transform.lossyScale;
            Vector2 centre = new Vector2(position.x + offset.x * Math.Abs(scale.x), position.y + offset.y * Math.Abs(scale.y));
            Vector2 half = new Vector2(size.x * Math.Abs(scale.x) / 2, size.y * Math.Abs(scale.y) / 2);
            min = new Vector2(centre.x - half.x, centre.y - half.y);
            max = new Vector2(centre.x + half.x, centre.y + half.y);
        }

        internal bool Overlaps(BoxCollider2D other, Vector3 position) {
            Bounds(position, out Vector2 a0, out Vector2 a1);
            other.Bounds(other.transform.position, out Vector2 b0, out Vector2 b1);
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;

        [NonSerialized]
        Vector2 force;

        /// <summary>
        /// Added up and applied in the next physics step.
        /// </summary>
        public void AddForce(Vector2 f) {
            force = force + f;
        }

        /// <summary>
        /// No gravity is applied in this stub, unlike Unity, where each physics step pulls a
        /// dynamic Rigidbody2D by Physics2D.gravity times its gravityScale, which is 1 by default.
        /// </summary>
        internal void Integrate(float dt) {
            velocity = (velocity + force * (dt / mass)) * (1f / (1f + drag * dt));
            force = new Vector2(0, 0);
        }
    }

    public class Collision2D {
        public Collider2D collider;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D {
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders() {
            return Engine.Live<BoxCollider2D>().Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// Moves each body axis by axis, refusing a move that makes its solid collider overlap
        /// another solid one, then sends the collision and trigger messages.
        /// </summary>
        internal static void Step() {
            float dt = Time.deltaTime;
            List<BoxCollider2D> colliders = Colliders();
            List<BoxCollider2D> solids = colliders.Where(c => !c.isTrigger).ToList();
            var touchingNow = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>()) {
                body.Integrate(dt);
                List<BoxCollider2D> own = solids.Where(c => c.body == body).ToList();
                for (int axis = 0; axis < 2; axis++) {
                    Vector3 from = body.transform.position, to = from;
                    if (axis == 0) {
                        to.x += body.velocity.x * dt;
                    } else {
                        to.y += body.velocity.y * dt;
                    }
                    Vector3 shift = to - from;
                    var blocked = own.SelectMany(c => solids.Where(o => o.body != body && !c.Overlaps(o, c.transform.position) && c.Overlaps(o, c.transform.position + shift)).Select(o => (c, o))).ToList();
                    if (blocked.Count == 0) {
                        body.transform.position = to;
                    } else {
                        body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                        touchingNow.UnionWith(blocked);
                    }
                }
            }
            // This stub sends only OnCollisionEnter2D, and only when a move is refused. Unity also
            // sends OnCollisionStay2D and OnCollisionExit2D, and it reports contacts whether or
            // not a body is moving.
            foreach (var (a, b) in touchingNow.Where(p => !touching.Contains(p))) {
                Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
            }
            touching = touchingNow;

            var overlappingNow = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = a.body, bb = b.body;
                    if ((a.isTrigger || b.isTrigger) && (ba != null || bb != null) && ba != bb && a.Overlaps(b, a.transform.position)) {
                        overlappingNow.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in overlappingNow) {
                string message = overlapping.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Engine.SendMessage(a.gameObject, message, b);
                Engine.SendMessage(b.gameObject, message, a);
            }
            foreach (var (a, b) in overlapping.Where(p => !overlappingNow.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed)) {
                Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
            }
            overlapping = overlappingNow;
        }

        /// <summary>
        /// The nearest solid collider that the ray enters, passing over any that holds the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = direction * (1f / length);
            RaycastHit2D nearest = new RaycastHit2D();
            // Triggers are skipped in this stub. In Unity, Physics2D.queriesHitTriggers is true by
            // default, so a ray hits triggers too.
            foreach (BoxCollider2D c in Colliders().Where(c => !c.isTrigger)) {
                c.Bounds(c.transform.position, out Vector2 min, out Vector2 max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 2; axis++) {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(v) < 1e-6f) {
                        if (o < lo || o > hi) {
                            exit = float.NegativeInfinity;
                        }
                    } else {
                        float t0 = (lo - o) / v, t1 = (hi - o) / v;
                        enter = Math.Max(enter, Math.Min(t0, t1));
                        exit = Math.Min(exit, Math.Max(t0, t1));
                    }
                }
                // The test enter > 0 passes over a box that holds the origin. Unity, by default
                // through Physics2D.queriesStartInColliders, reports that collider at distance
                // zero.
                if (enter > 0 && enter <= exit && (!nearest || enter < nearest.distance)) {
                    nearest = new RaycastHit2D { collider = c, distance = enter };
                }
            }
            return nearest;
        }
    }
}
