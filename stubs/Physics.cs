// Stand-in for the Unity engine's API: plain 2D physics with axis-aligned boxes. Bodies fall, move by
// their velocity, land on solid colliders and are pushed out of their sides; nothing rotates or bounces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D
    {
        None,
        Interpolate
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1;
        public RigidbodyInterpolation2D interpolation;

        public float linearVelocityX
        {
            get => linearVelocity.x;
            set => linearVelocity.x = value;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box of its size times the object's scale, centred on the object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half => new Vector2(size.x * System.MathF.Abs(transform.localScale.x), size.y * System.MathF.Abs(transform.localScale.y)) * 0.5f;

        /// <summary>
        /// Whether this box, centred at a point, overlaps the box from min to max, widened by slack.
        /// </summary>
        internal bool Overlaps(Vector2 at, Vector2 min, Vector2 max, float slack) =>
            at.x - Half.x < max.x + slack && min.x < at.x + Half.x + slack && at.y - Half.y < max.y + slack && min.y < at.y + Half.y + slack;

        internal bool Overlaps(Vector2 at, BoxCollider2D other, float slack)
        {
            Vector2 center = other.transform.position;
            return Overlaps(at, new Vector2(center.x - other.Half.x, center.y - other.Half.y), center + other.Half, slack);
        }

        internal void Send(string message, BoxCollider2D other)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                behaviour.Send(message, message == "OnTriggerEnter2D" ? other : new Collision2D { gameObject = other.gameObject });
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders() => Engine.Live<BoxCollider2D>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Every enabled collider that the box touches on its way from origin along direction.
        /// </summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            Vector2 end = origin + direction * distance;
            Vector2 min = new Vector2(System.MathF.Min(origin.x, end.x) - size.x / 2, System.MathF.Min(origin.y, end.y) - size.y / 2);
            Vector2 max = new Vector2(System.MathF.Max(origin.x, end.x) + size.x / 2, System.MathF.Max(origin.y, end.y) + size.y / 2);
            // The angle is ignored, and the sweep is tested as one box from start to end. Hits
            // carry only the collider, whereas Unity's also carry point and distance.
            return Colliders().Where(c => c.Overlaps(c.transform.position, min, max, 0)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.linearVelocity += new Vector2(0, gravity * body.gravityScale * dt);
                Vector2 from = body.transform.position;
                Vector2 to = from + body.linearVelocity * dt;
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && !box.isTrigger)
                {
                    foreach (BoxCollider2D solid in Colliders().Where(c => c != box && !c.isTrigger))
                    {
                        Vector2 center = solid.transform.position;
                        if (body.linearVelocity.y <= 0 && box.Overlaps(to, solid, 0) && center.y + solid.Half.y <= from.y - box.Half.y + 0.01f)
                        {
                            to.y = center.y + solid.Half.y + box.Half.y;
                            body.linearVelocity.y = 0;
                        }
                        else if (box.Overlaps(to, solid, -0.01f))
                        {
                            // Pushed out sideways, to the side that the body is on.
                            to.x = center.x + (to.x < center.x ? -1 : 1) * (solid.Half.x + box.Half.x);
                            body.linearVelocityX = 0;
                        }
                    }
                }
                body.transform.position = new Vector3(to.x, to.y, body.transform.position.z);
            }

            List<BoxCollider2D> colliders = Colliders();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !a.Overlaps(a.transform.position, b, 0.01f))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        // Only enter messages are sent. Unity also sends Stay and Exit messages,
                        // but here a pair that parts simply drops out of the touching set.
                        string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                        a.Send(message, b);
                        b.Send(message, a);
                    }
                }
            }
            touching = now;
        }
    }
}
