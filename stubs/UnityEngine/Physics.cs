// Stand-in for the 2D physics of the Unity engine (UnityEngine), which can't be had here: box
// colliders, line casts against them and trigger overlaps. Rigidbody2D only keeps its values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            // No rotation enters the box, so it stays axis-aligned, unlike Unity's, which turns
            // with its transform.
            Vector3 scale = transform.LossyScale;
            Vector3 center = transform.position + Vector3.Scale(scale, offset);
            float halfX = Math.Abs(size.x * scale.x) / 2f, halfY = Math.Abs(size.y * scale.y) / 2f;
            min = new Vector2(center.x - halfX, center.y - halfY);
            max = new Vector2(center.x + halfX, center.y + halfY);
        }
    }

    public sealed class Rigidbody2D : Component
    {
        /// <summary>
        /// The defaults are kinematic with no gravity, unlike Unity, where a new Rigidbody2D is
        /// dynamic with a gravity scale of 1.
        /// </summary>
        public bool isKinematic = true;
        public float gravityScale;
        public Vector2 velocity;
        public Vector2 force;
        public float torque;
        public void AddForce(Vector2 add) { force = new Vector2(force.x + add.x, force.y + add.y); }
        public void AddTorque(float add) { torque += add; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The enabled box colliders of active scene objects, on the layers of the mask.</summary>
        internal static IEnumerable<BoxCollider2D> Boxes(int layerMask)
        {
            foreach (GameObject go in Engine.Objects(true))
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is BoxCollider2D box && box.enabled) yield return box;
        }

        /// <summary>The nearest collider that the segment touches; one that holds the start is hit at once.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue, bestDistance = float.MaxValue;
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                box.Bounds(out Vector2 min, out Vector2 max);
                float tIn = 0f, tOut = 1f;
                Vector2 normal = new Vector2();
                if (!Slab(start.x, end.x, min.x, max.x, ref tIn, ref tOut, ref normal, true)
                    || !Slab(start.y, end.y, min.y, max.y, ref tIn, ref tOut, ref normal, false))
                    continue;
                // Ties (both holding the start) go to the collider whose centre is nearest.
                float dx = (min.x + max.x) / 2f - start.x, dy = (min.y + max.y) / 2f - start.y;
                float distance = dx * dx + dy * dy;
                if (tIn < bestT - 1e-6f || (Math.Abs(tIn - bestT) <= 1e-6f && distance < bestDistance))
                {
                    bestT = tIn;
                    bestDistance = distance;
                    best = new RaycastHit2D { collider = box, normal = normal, point = new Vector2(start.x + (end.x - start.x) * tIn, start.y + (end.y - start.y) * tIn) };
                }
            }
            return best;
        }

        static bool Slab(float from, float to, float min, float max, ref float tIn, ref float tOut, ref Vector2 normal, bool isX)
        {
            float d = to - from;
            if (Math.Abs(d) < 1e-9f) return from >= min && from <= max;
            float t1 = (min - from) / d, t2 = (max - from) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > tIn)
            {
                tIn = t1;
                float sign = d > 0 ? -1f : 1f;
                normal = isX ? new Vector2(sign, 0f) : new Vector2(0f, sign);
            }
            tOut = Math.Min(tOut, t2);
            return tIn <= tOut;
        }
    }
}
