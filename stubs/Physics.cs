// A stand-in for the Unity engine: plain 2D physics. Bodies move by their velocity, with no gravity
// and no bounce; every collider is a circle; a new overlap sends OnTriggerEnter2D or
// OnCollisionEnter2D to the scripts of both objects, and a trigger overlap that ends, or whose
// other side goes away, sends OnTriggerExit2D to those still there.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, angularDrag = 0.05f, mass = 1f;

        /// <summary>Force acts for one step; an impulse at once; both divided by the mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
    }

    /// <summary>A circle: radius (the stand-in's own) times the object's larger scale.</summary>
    public sealed class Collider2D : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * System.MathF.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal bool Overlaps(Vector2 centre, float r) => ((Vector2)transform.position - centre).magnitude < worldRadius + r;
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Object.FindObjectsOfType<Collider2D>().ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => c.Overlaps(point, radius)).ToArray();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity * dt, Vector3.forward) * body.transform.rotation;
                body.angularVelocity *= 1f / (1f + dt * body.angularDrag);
            }
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (Related(a.transform, b.transform) || Related(b.transform, a.transform)) continue;
                    if (!a.Overlaps(b.transform.position, b.worldRadius)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            var ended = touching.Where(pair => !now.Contains(pair)).ToList();
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in ended)
                if (a.isTrigger || b.isTrigger)
                {
                    if (!Gone(a)) Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
                    if (!Gone(b)) Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
                }
            foreach (var (a, b) in began)
            {
                if (Gone(a) || Gone(b)) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }

        /// <summary>The same object, or one is the other's ancestor.</summary>
        static bool Related(Transform a, Transform b) => a == b || (b.parent != null && Related(a, b.parent));

        static bool Gone(Collider2D c) => c.destroyed || c.gameObject.dying || !c.gameObject.activeInHierarchy;
    }
}
