// Stand-in for the Unity engine: top-down 2D physics without gravity. Bodies move by their velocity;
// overlapping colliders make contacts, and two solid ones are put back where they were.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal float angularVelocity;

        // Mass is 1, so an impulse adds the force to the velocity.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        public void AddTorque(float torque) => angularVelocity += torque;

        public void Sleep()
        {
            velocity = Vector2.zero;
            angularVelocity = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate()
        {
            List<Component> live = Engine.Live();
            var before = new Dictionary<Rigidbody2D, Vector3>();
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>())
            {
                before[body] = body.transform.position;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var messages = new List<(GameObject to, string message, object arg)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (a.gameObject == b.gameObject || (bodyA == null && bodyB == null) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool isNew = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (isNew) messages.AddRange(new[] { (a.gameObject, "OnTriggerEnter2D", (object)b), (b.gameObject, "OnTriggerEnter2D", a) });
                        continue;
                    }
                    if (bodyA != null) bodyA.transform.position = before[bodyA];
                    if (bodyB != null) bodyB.transform.position = before[bodyB];
                    if (isNew) messages.AddRange(new[] { (a.gameObject, "OnCollisionEnter2D", (object)new Collision2D(b.gameObject)), (b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject)) });
                }
            foreach (var (a, b) in contacts.Except(now))
                if (a.isTrigger || b.isTrigger)
                    messages.AddRange(new[] { (a.gameObject, "OnTriggerExit2D", (object)b), (b.gameObject, "OnTriggerExit2D", a) });
            contacts = now;
            foreach (var (to, message, arg) in messages) Engine.SendAll(to, message, arg);
        }

        // Boxes and circles around their objects' positions; touching edges do not overlap.
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D) (a, b) = (b, a);
            Vector2 d = b.transform.position - a.transform.position;
            if (a is CircleCollider2D circleA) return d.magnitude < circleA.radius + ((CircleCollider2D)b).radius;
            Vector2 half = ((BoxCollider2D)a).size * 0.5f;
            if (b is BoxCollider2D box) return System.Math.Abs(d.x) < half.x + box.size.x / 2 && System.Math.Abs(d.y) < half.y + box.size.y / 2;
            Vector2 closest = new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
            return (d - closest).magnitude < ((CircleCollider2D)b).radius;
        }
    }
}
