// Stand-in for Unity's 2D physics, written for this project and kept plain: gravity and velocity,
// solid colliders pushed apart along the shortest axis, collision messages. No rotation, friction
// or bounce; a circle collides as its bounding square. Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        internal bool sleeping;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public RigidbodyConstraints2D constraints { get; set; }
        /// <summary>
        /// Moved only by its scripts: no gravity; it neither pushes nor is pushed, it only touches.
        /// </summary>
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            sleeping = false;
            velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime / mass, velocity.y + force.y * Time.fixedDeltaTime / mass);
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 halfSize { get { return new Vector2(0, 0); } }

        /// <summary>
        /// The world box: scaled by the object's own scale, mirrored when it faces left.
        /// </summary>
        internal void bounds(out float minX, out float minY, out float maxX, out float maxY)
        {
            // Only the object's localScale is used, so a parent's scale does not change the box,
            // unlike Unity, which uses the world scale.
            Vector3 s = transform.localScale;
            float ox = offset.x * Math.Abs(s.x);
            if (Math.Abs(transform.eulerAngles.y - 180) < 1) ox = -ox;
            Vector3 p = transform.position;
            float cx = p.x + ox, cy = p.y + offset.y * Math.Abs(s.y);
            float hx = halfSize.x * Math.Abs(s.x), hy = halfSize.y * Math.Abs(s.y);
            minX = cx - hx;
            maxX = cx + hx;
            minY = cy - hy;
            maxY = cy + hy;
        }

        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2 halfSize { get { return new Vector2(size.x / 2, size.y / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 halfSize { get { return new Vector2(radius, radius); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        private const float touch = 0.01f;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        internal static void clear()
        {
            touching.Clear();
            ignored.Clear();
        }

        /// <summary>
        /// The project's layer collision matrix: colliders on these two layers pass through each
        /// other.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((layer1, layer2));
                ignored.Add((layer2, layer1));
            }
            else
            {
                ignored.Remove((layer1, layer2));
                ignored.Remove((layer2, layer1));
            }
        }

        private static bool ignores(Collider2D a, Collider2D b)
        {
            return ignored.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        private static List<Collider2D> colliders(bool solidOnly)
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled && !col.destroyed && (!solidOnly || !col.isTrigger)) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>
        /// How far a must move along each axis to leave b (0 when they only touch), and the side
        /// of b that a is on (sx, sy: 1 or -1).
        /// </summary>
        private static bool overlap(Collider2D a, Collider2D b, float margin, out float dx, out float dy, out int sx, out int sy)
        {
            float aMinX, aMinY, aMaxX, aMaxY, bMinX, bMinY, bMaxX, bMaxY;
            a.bounds(out aMinX, out aMinY, out aMaxX, out aMaxY);
            b.bounds(out bMinX, out bMinY, out bMaxX, out bMaxY);
            float ox = Math.Min(aMaxX, bMaxX) - Math.Max(aMinX, bMinX);
            float oy = Math.Min(aMaxY, bMaxY) - Math.Max(aMinY, bMinY);
            sx = aMinX + aMaxX >= bMinX + bMaxX ? 1 : -1;
            sy = aMinY + aMaxY >= bMinY + bMaxY ? 1 : -1;
            dx = sx * Math.Max(ox, 0);
            dy = sy * Math.Max(oy, 0);
            return ox > -margin && oy > -margin && (ox > 0 || oy > 0);
        }

        internal static void step(float dt)
        {
            foreach (GameObject go in PlayerLoop.objects.ToList())
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb == null || rb.sleeping || rb.isKinematic || !go.activeInHierarchy) continue;
                Vector2 v = rb.velocity;
                // Gravity is fixed at 9.81 downward. That matches the default of Unity's
                // Physics2D.gravity, which this stub gives no way to change.
                v.y -= 9.81f * rb.gravityScale * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                rb.velocity = v;
                go.transform.position += new Vector3(v.x * dt, v.y * dt, 0);
            }

            // Trigger colliders are left out, so step sends no OnTriggerEnter2D, Stay or Exit
            // messages, which Unity would.
            List<Collider2D> solid = colliders(true);
            // Bodies push first and static colliders last, so a body pressed down stays on the floor.
            List<Collider2D> pushers = solid.OrderBy(c => c.body == null).ToList();
            foreach (Collider2D a in solid)
            {
                Rigidbody2D rb = a.body;
                if (rb == null || rb.isKinematic) continue;
                bool freezeX = (rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
                bool freezeY = (rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
                foreach (Collider2D b in pushers)
                {
                    float dx, dy;
                    int sx, sy;
                    if (b.body == rb || (b.body != null && b.body.isKinematic) || ignores(a, b) || !overlap(a, b, 0, out dx, out dy, out sx, out sy)) continue;
                    Vector2 v = rb.velocity;
                    if (Math.Abs(dx) < Math.Abs(dy) ? freezeX : freezeY) continue;
                    if (Math.Abs(dx) < Math.Abs(dy))
                    {
                        // The whole overlap is moved onto a alone, whatever the masses; Unity
                        // shares the push between two dynamic bodies by mass.
                        rb.transform.position += new Vector3(dx, 0, 0);
                        if (v.x * dx < 0) v.x = 0;
                    }
                    else
                    {
                        rb.transform.position += new Vector3(0, dy, 0);
                        if (v.y * dy < 0) v.y = 0;
                    }
                    rb.velocity = v;
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var normals = new Dictionary<(Collider2D, Collider2D), Vector2>();
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    Collider2D a = solid[i], b = solid[j];
                    Rigidbody2D ra = a.body, rbody = b.body;
                    float dx, dy;
                    int sx, sy;
                    // A kinematic body touching a static collider or another kinematic body still
                    // gets messages here, while Unity by default reports kinematic contacts only
                    // with dynamic bodies.
                    if ((ra == null && rbody == null) || ra == rbody || ignores(a, b) || !overlap(a, b, touch, out dx, out dy, out sx, out sy)) continue;
                    var key = (a, b);
                    now.Add(key);
                    normals[key] = Math.Abs(dx) < Math.Abs(dy) ? new Vector2(sx, 0) : new Vector2(0, sy);
                }
            }
            foreach (var key in now)
            {
                string message = touching.Contains(key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                Vector2 n = normals[key];
                notify(key.Item1, key.Item2, message, n);
                notify(key.Item2, key.Item1, message, new Vector2(-n.x, -n.y));
            }
            foreach (var key in touching)
            {
                if (now.Contains(key)) continue;
                // Exit carries one contact with a zero normal, where Unity's exit collision has no
                // contacts.
                notify(key.Item1, key.Item2, "OnCollisionExit2D", new Vector2(0, 0));
                notify(key.Item2, key.Item1, "OnCollisionExit2D", new Vector2(0, 0));
            }
            touching = now;
        }

        /// <summary>
        /// Sends the message to the behaviours of self's object, and of its body's object if that
        /// is another one; the normal points from other to self.
        /// </summary>
        private static void notify(Collider2D self, Collider2D other, string message, Vector2 normal)
        {
            if (self.destroyed || other.destroyed) return;
            var coll = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D rb = self.body;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToList())
                {
                    // Only started, enabled behaviours receive the message, while Unity also sends
                    // collision messages to disabled ones.
                    if (c is MonoBehaviour m && m.started && !m.destroyed && m.enabled) PlayerLoop.send(m, message, coll);
                }
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in colliders(false))
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float minX, minY, maxX, maxY;
                c.bounds(out minX, out minY, out maxX, out maxY);
                float nx = Math.Max(minX, Math.Min(point.x, maxX)) - point.x;
                float ny = Math.Max(minY, Math.Min(point.y, maxY)) - point.y;
                if (nx * nx + ny * ny <= radius * radius) return c;
            }
            return null;
        }
    }
}
