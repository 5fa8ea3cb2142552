// Stand-in for Unity: plain 2D physics, just enough for the scripts' callbacks. Dynamic bodies
// fall and move, are pushed out of solid boxes, and contacts send the collision and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;

        public float linearVelocityX { get => linearVelocity.x; set => linearVelocity.x = value; }
        public float linearVelocityY { get => linearVelocity.y; set => linearVelocity.y = value; }

        /// <summary>
        /// Velocity changes by the force alone, with no division by mass as in Unity, so every body
        /// acts as if its mass were 1.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box centre and size ignore the transform's rotation and scale, which Unity applies
        /// to the collider shape.
        /// </summary>
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    /// <summary>
    /// Only the other GameObject is carried; Unity's Collision2D also reports contacts, relative
    /// velocity and the colliders involved.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Boxes() => Host.All<BoxCollider2D>().Where(b => b.enabled).ToList();
        static bool Dynamic(BoxCollider2D box) => box.GetComponent<Rigidbody2D>()?.bodyType == RigidbodyType2D.Dynamic;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                float near = 0, far = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float c = axis == 0 ? box.center.x : box.center.y, half = (axis == 0 ? box.size.x : box.size.y) / 2;
                    if (d == 0)
                    {
                        if (o < c - half || o > c + half)
                            far = -1;
                        continue;
                    }
                    float t1 = (c - half - o) / d, t2 = (c + half - o) / d;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit2D { collider = box, distance = near };
            }
            return hit;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var boxes = Boxes();
            foreach (var own in boxes.Where(Dynamic))
            {
                var rb = own.GetComponent<Rigidbody2D>();
                rb.linearVelocity += gravity * (rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.linearVelocity * dt);
                foreach (var other in boxes.Where(b => !b.isTrigger && !own.isTrigger && b.gameObject != own.gameObject))
                {
                    var gap = own.center - other.center;
                    float px = (own.size.x + other.size.x) / 2 - Mathf.Abs(gap.x);
                    float py = (own.size.y + other.size.y) / 2 - Mathf.Abs(gap.y);
                    if (px <= 0 || py <= 0)
                        continue;
                    if (px < py)
                    {
                        rb.transform.position += new Vector3(gap.x > 0 ? px : -px, 0, 0);
                        if (rb.linearVelocityX * gap.x < 0)
                            rb.linearVelocityX = 0;
                    }
                    else
                    {
                        rb.transform.position += new Vector3(0, gap.y > 0 ? py : -py, 0);
                        if (rb.linearVelocityY * gap.y < 0)
                            rb.linearVelocityY = 0;
                    }
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !Dynamic(a) && !Dynamic(b))
                        continue;
                    // Solid boxes touch within a small margin; triggers must overlap.
                    float margin = a.isTrigger || b.isTrigger ? 0 : 0.01f;
                    var gap = a.center - b.center;
                    if (Mathf.Abs(gap.x) < (a.size.x + b.size.x) / 2 + margin && Mathf.Abs(gap.y) < (a.size.y + b.size.y) / 2 + margin)
                        now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList())
                Notify(pair, "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null).ToList())
                Notify(pair, "Exit");
            contacts = now;
        }

        static void Notify((BoxCollider2D a, BoxCollider2D b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Host.SendAll(pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
                Host.SendAll(pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
            }
            else
            {
                Host.SendAll(pair.a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = pair.b.gameObject });
                Host.SendAll(pair.b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = pair.a.gameObject });
            }
        }
    }
}
