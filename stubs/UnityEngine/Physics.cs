/*
 * Stand-in for the Unity engine (not Unity): 2D triggers only. Each frame every pair of enabled
 * colliders on active objects that starts to overlap calls OnTriggerEnter2D(other) on the
 * MonoBehaviours of both objects, once per contact. No rigidbodies, no forces.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D() { all.Add(this); }

        /// <summary>
        /// Only the object's position: Unity also adds the collider's offset and scales and rotates
        /// the shape with the transform, none of which this stub does.
        /// </summary>
        internal Vector2 Center { get { return transform.position; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Step()
        {
            Collider2D.all.RemoveAll(c => c.destroyed);
            contacts.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
            ignored.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
            List<Collider2D> live = Collider2D.all.FindAll(c => c.isEnabled && Engine.Live(c.gameObject));
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    (Collider2D, Collider2D) pair = (live[i], live[j]);
                    if (live[i].gameObject == live[j].gameObject || ignored.Contains(pair)) continue;
                    if (!Overlap(live[i], live[j])) contacts.Remove(pair);
                    else if (contacts.Add(pair)) entered.Add(pair);
                }
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        // An object that was destroyed or deactivated by an earlier call of this step gets no more.
        static void Send(Collider2D to, Collider2D other)
        {
            if (Gone(to) || Gone(other)) return;
            // Only enabled MonoBehaviours are called here, while Unity sends trigger messages to
            // disabled ones too.
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour b && b.isEnabled) Engine.CallIfDefined(b, "OnTriggerEnter2D", other);
        }

        static bool Gone(Collider2D c)
        {
            return !Engine.Live(c.gameObject) || Engine.destroyQueue.Exists(d => d.Item1 == c.gameObject && d.Item2 <= Time.time);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) return Overlap(b, a);
            Vector2 ca = a.Center, cb = b.Center;
            if (a is CircleCollider2D circle)
            {
                if (b is CircleCollider2D other)
                {
                    float reach = circle.radius + other.radius;
                    return (ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) < reach * reach;
                }
                BoxCollider2D box = (BoxCollider2D)b;
                float nearX = Mathf.Clamp(ca.x, cb.x - box.size.x / 2, cb.x + box.size.x / 2);
                float nearY = Mathf.Clamp(ca.y, cb.y - box.size.y / 2, cb.y + box.size.y / 2);
                return (ca.x - nearX) * (ca.x - nearX) + (ca.y - nearY) * (ca.y - nearY) < circle.radius * circle.radius;
            }
            BoxCollider2D boxA = (BoxCollider2D)a, boxB = (BoxCollider2D)b;
            return System.Math.Abs(ca.x - cb.x) < (boxA.size.x + boxB.size.x) / 2 && System.Math.Abs(ca.y - cb.y) < (boxA.size.y + boxB.size.y) / 2;
        }
    }
}
