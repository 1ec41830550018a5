// Stand-in for UnityEngine's 2D physics: Rigidbody2D moves by its velocity; circle and box colliders
// that start to touch get OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D, and a moving
// body bounces off. SpringJoint2D and LineRenderer are only held as data.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each step moves every active Rigidbody2D by its velocity, then tests collider pairs where at
    /// least one has a body. It keeps the pairs that touch, so a contact sends its message only on
    /// the step it begins.
    /// </summary>
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only velocity moves a body here; no gravity acts, unlike Unity, where a dynamic body
        /// falls by default.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class SpringJoint2D : Component
    {
        public float frequency;
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// There is no third argument as in Unity, so a pair of layers can be ignored but never
        /// restored.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        static List<T> Active<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>The collider under a world point nearest the camera, for the mouse.</summary>
        internal static GameObject Under(Vector3 point) => Active<Collider2D>()
            .Where(c => Overlap(c, point, 0, out _)).OrderBy(c => c.transform.position.z).FirstOrDefault()?.gameObject;

        internal static void Step(float dt)
        {
            foreach (var rb in Active<Rigidbody2D>()) rb.transform.position += (Vector3)rb.velocity * dt;
            var cols = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (!Touch(a, b, out var normal)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerEnter2D", b);
                        Message(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        // The velocity is mirrored with no loss and the shapes are not pushed
                        // apart, whereas Unity with no physics material gives no bounce and
                        // separates them.
                        Bounce(a, normal);
                        Bounce(b, -normal);
                        Message(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Message(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            touching = now;
        }

        static void Message(Collider2D c, string message, object arg) =>
            Engine.Send(c.gameObject.components.OfType<MonoBehaviour>().ToList(), message, arg);

        static void Bounce(Collider2D c, Vector3 normal)
        {
            var rb = c.GetComponent<Rigidbody2D>();
            if (rb == null) return;
            float d = Vector3.Dot(rb.velocity, normal);
            if (d < 0) rb.velocity = (Vector3)rb.velocity - normal * (2 * d);
        }

        static float Radius(CircleCollider2D c)
        {
            var s = c.transform.lossyScale;
            return c.radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
        }

        static Vector3 Half(BoxCollider2D b) => Vector3.Scale(b.size, b.transform.lossyScale) / 2;

        /// <summary>Whether a circle of radius r at point touches c, and the normal from c towards the point.</summary>
        static bool Overlap(Collider2D c, Vector3 point, float r, out Vector3 normal)
        {
            Vector3 center = c.transform.position, d = point - center;
            d.z = 0;
            if (c is CircleCollider2D circle)
            {
                normal = d.magnitude > 1e-5f ? d.normalized : new Vector3(0, 1);
                return d.magnitude <= Radius(circle) + r;
            }
            var h = Half((BoxCollider2D)c);
            float px = System.Math.Abs(d.x) - h.x, py = System.Math.Abs(d.y) - h.y;
            var outside = new Vector3(System.Math.Max(px, 0) * System.Math.Sign(d.x), System.Math.Max(py, 0) * System.Math.Sign(d.y));
            if (outside.magnitude > 1e-5f) normal = outside.normalized;
            else normal = px > py ? new Vector3(System.Math.Sign(d.x), 0) : new Vector3(0, System.Math.Sign(d.y));
            return outside.magnitude <= r;
        }

        /// <summary>Whether a and b touch, and the normal from b towards a.</summary>
        static bool Touch(Collider2D a, Collider2D b, out Vector3 normal)
        {
            if (a is CircleCollider2D ca) return Overlap(b, a.transform.position, Radius(ca), out normal);
            if (b is CircleCollider2D cb)
            {
                bool t = Overlap(a, b.transform.position, Radius(cb), out normal);
                normal = -normal;
                return t;
            }
            var d = a.transform.position - b.transform.position;
            Vector3 ha = Half((BoxCollider2D)a), hb = Half((BoxCollider2D)b);
            normal = System.Math.Abs(d.x) > System.Math.Abs(d.y) ? new Vector3(System.Math.Sign(d.x), 0) : new Vector3(0, System.Math.Sign(d.y));
            return System.Math.Abs(d.x) <= ha.x + hb.x && System.Math.Abs(d.y) <= ha.y + hb.y;
        }
    }
}
