// Stand-in for the Unity engine (namespace UnityEngine), not the engine: 2D colliders, point
// raycasts and a plain gravity that lets bodies fall straight down and rest on what is under them.
// No rolling, bouncing, rotation or joints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { value = bits }; }
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) { return !(hit.transform is null); }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool holds(Vector2 p);

        // The height at which a circle of radius r above this collider, at x, rests on it; NaN
        // where the two do not meet side to side.
        internal abstract float restHeight(float x, float r);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool holds(Vector2 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }

        internal override float restHeight(float x, float r)
        {
            Vector3 c = transform.position;
            float dx = Math.Abs(x - c.x) - size.x / 2;
            if (dx >= r)
                return float.NaN;
            float top = c.y + size.y / 2;
            return dx <= 0 ? top + r : top + (float)Math.Sqrt(r * r - dx * dx);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool holds(Vector2 p)
        {
            Vector3 c = transform.position;
            float dx = p.x - c.x, dy = p.y - c.y;
            return dx * dx + dy * dy <= radius * radius;
        }

        internal override float restHeight(float x, float r)
        {
            Vector3 c = transform.position;
            float dx = Math.Abs(x - c.x), reach = r + radius;
            return dx >= reach ? float.NaN : c.y + (float)Math.Sqrt(reach * reach - dx * dx);
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public bool fixedAngle;
        internal float fall;
        internal bool asleep;

        // True once the body did not move in the last physics step.
        public bool IsSleeping() { return asleep; }
    }

    public class SliderJoint2D : Behaviour
    {
        public Vector2 connectedAnchor;
        public bool enableCollision;
        public float angle;
    }

    public static class Physics2D
    {
        const float gravity = 9.81f;
        internal static readonly HashSet<int> ignored = new HashSet<int>();

        // As the editor's collision matrix: bodies on these two layers pass through each other.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        static bool collide(int layer1, int layer2)
        {
            return !ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        static List<Collider2D> colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject g in Engine.scene())
                foreach (Component c in g.components)
                    if (c is Collider2D col && col.enabled)
                        list.Add(col);
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, -1);
        }

        // Only the point test that the scripts cast (a zero direction): the front collider (the
        // smallest z) on a layer in the mask that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D best = null;
            foreach (Collider2D c in colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.holds(origin) &&
                    (best is null || c.transform.position.z < best.transform.position.z))
                    best = c;
            return new RaycastHit2D { transform = best is null ? null : best.transform };
        }

        // One step of gravity: each body that is not kinematic and has an enabled circle falls
        // until it would overlap a collider under it, lowest bodies first.
        internal static void step()
        {
            List<Collider2D> all = colliders();
            var bodies = new List<CircleCollider2D>();
            foreach (GameObject g in Engine.scene())
            {
                Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                CircleCollider2D circle = g.GetComponent<CircleCollider2D>();
                if (rb is null)
                    continue;
                rb.asleep = true;
                if (!rb.isKinematic && !(circle is null) && circle.enabled)
                    bodies.Add(circle);
                else
                    rb.fall = 0;
            }
            bodies.Sort((p, q) => p.transform.position.y.CompareTo(q.transform.position.y));

            foreach (CircleCollider2D circle in bodies)
            {
                Rigidbody2D rb = circle.GetComponent<Rigidbody2D>();
                Vector3 p = circle.transform.position;
                rb.fall += gravity * Time.deltaTime;
                float y = p.y - rb.fall * Time.deltaTime;
                foreach (Collider2D other in all)
                {
                    if (other == circle || other.transform.position.y >= p.y || !collide(circle.gameObject.layer, other.gameObject.layer))
                        continue;
                    float rest = other.restHeight(p.x, circle.radius);
                    if (!float.IsNaN(rest) && rest > y)
                    {
                        y = Math.Min(rest, p.y);
                        rb.fall = 0;
                    }
                }
                rb.asleep = p.y - y < 0.00001f;
                circle.transform.position = new Vector3(p.x, y, p.z);
            }
        }
    }
}
