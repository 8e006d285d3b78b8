// Stand-in for the Unity engine (not Unity itself): plain 2D physics with box-shaped colliders.
// Dynamic bodies fall by gravity and are stopped by solid colliders that have no body; kinematic
// bodies move by their velocity alone. Contacts start OnCollisionEnter2D and OnTriggerEnter2D,
// and a trigger's overlap sends OnTriggerStay2D on every frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal bool Active => enabled && gameObject.activeInHierarchy;
        internal float Left => transform.position.x + offset.x - size.x / 2;
        internal float Right => transform.position.x + offset.x + size.x / 2;
        internal float Bottom => transform.position.y + offset.y - size.y / 2;
        internal float Top => transform.position.y + offset.y + size.y / 2;

        // Overlapping or touching, within Unity's default contact offset.
        internal bool Touches(Collider2D other) => Left <= other.Right + Physics2D.contactOffset && Right >= other.Left - Physics2D.contactOffset
            && Bottom <= other.Top + Physics2D.contactOffset && Top >= other.Bottom - Physics2D.contactOffset;

        internal bool Overlaps(Collider2D other) => Left < other.Right - 1e-4f && Right > other.Left + 1e-4f && Bottom < other.Top - 1e-4f && Top > other.Bottom + 1e-4f;

        public bool IsTouchingLayers(int layerMask)
        {
            var body = attachedRigidbody;
            return Active && Physics2D.Colliders().Any(other => other != this && (body == null || other.attachedRigidbody != body)
                && (layerMask & (1 << other.gameObject.layer)) != 0 && Touches(other));
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    /// <summary>
    /// This stub gives circle colliders the same box bounds as every other collider, built from
    /// size and offset, while Unity's CircleCollider2D has a radius and a round shape.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// This stub adds a name it does not know as a new layer and returns its new index, while
        /// Unity returns -1 for a layer name that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    static class Physics2D
    {
        /// <summary>
        /// Gravity is a fixed downward constant here, with no per-body gravity scale, while Unity's
        /// Physics2D.gravity is a vector that can be set.
        /// </summary>
        internal const float gravity = -9.81f;
        internal const float contactOffset = 0.01f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.Active);

        /// <summary>
        /// This stub sends only OnCollisionEnter2D, OnTriggerEnter2D and OnTriggerStay2D, while
        /// Unity also sends OnCollisionStay2D, OnCollisionExit2D and OnTriggerExit2D.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var colliders = Colliders().ToList();
            var solids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                if (body.isKinematic)
                {
                    body.transform.position += body.velocity * dt;
                    continue;
                }
                body.velocity.y += gravity * dt;
                var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                Move(body, own, solids, body.velocity.x * dt, true);
                Move(body, own, solids, body.velocity.y * dt, false);
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => c.attachedRigidbody != null))
            {
                var bodyA = a.attachedRigidbody;
                foreach (var b in colliders)
                {
                    var bodyB = b.attachedRigidbody;
                    if (bodyB == bodyA || (bodyB != null && touching.Contains((b, a))) || !a.Touches(b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    var started = !contacts.Contains((a, b)) && !contacts.Contains((b, a));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (started)
                        {
                            Send(a, b, "OnTriggerEnter2D");
                        }
                        Send(a, b, "OnTriggerStay2D");
                    }
                    else if (started)
                    {
                        Send(a, b, "OnCollisionEnter2D");
                    }
                }
            }
            contacts = touching;
        }

        // Moves a body along one axis and pushes it back out of the solid colliders it went into.
        static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solids, float distance, bool horizontal)
        {
            body.transform.position += horizontal ? new Vector3(distance, 0, 0) : new Vector3(0, distance, 0);
            float push = 0;
            foreach (var mine in own)
            {
                foreach (var solid in solids.Where(mine.Overlaps))
                {
                    var back = horizontal ? (distance > 0 ? solid.Left - mine.Right : solid.Right - mine.Left)
                        : (distance > 0 ? solid.Bottom - mine.Top : solid.Top - mine.Bottom);
                    push = Math.Abs(back) > Math.Abs(push) ? back : push;
                }
            }
            if (push != 0)
            {
                body.transform.position += horizontal ? new Vector3(push, 0, 0) : new Vector3(0, push, 0);
                if (horizontal)
                {
                    body.velocity.x = 0;
                }
                else
                {
                    body.velocity.y = 0;
                }
            }
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        // To the collider's object and to its body's object, unless either is already destroyed.
        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            var receivers = new[] { to.gameObject, to.attachedRigidbody?.gameObject }.Where(o => o != null).Distinct();
            foreach (var receiver in receivers.ToList())
            {
                if (!receiver.destroyed && !other.gameObject.destroyed)
                {
                    var argument = message == "OnCollisionEnter2D" ? new Collision2D { collider = other } : (object)other;
                    receiver.transform.SendMessage(message, argument);
                }
            }
        }
    }
}
