// Stand-in for Prime31's CharacterController2D, which can't be had here: a small replacement of
// our own. move() slides the object's box, axis by axis, up to the first solid (non-trigger) box
// collider on the platformMask layers.
using System;
using UnityEngine;

namespace Prime31
{
    public class CharacterController2D : MonoBehaviour
    {
        const float Contact = 1e-4f;
        public LayerMask platformMask = 1;
        [NonSerialized] public bool ignoreOneWayPlatformsThisFrame;
        [NonSerialized] public Vector3 velocity;
        public bool isGrounded { get; private set; }

        /// <summary>
        /// This stub never raises these three events, whereas Prime31's controller raises them on
        /// collisions and on trigger enters and exits.
        /// </summary>
        public event Action<RaycastHit2D> onControllerCollidedEvent;
        public event Action<Collider2D> onTriggerEnterEvent;
        public event Action<Collider2D> onTriggerExitEvent;

        public void move(Vector3 deltaMovement)
        {
            // A removed controller moves nothing.
            if (destroyed) return;
            BoxCollider2D own = GetComponent<BoxCollider2D>();
            own.Bounds(out Vector2 min, out Vector2 max);
            float dx = deltaMovement.x, dy = deltaMovement.y;
            foreach (BoxCollider2D solid in Physics2D.Boxes(platformMask))
            {
                if (solid.isTrigger || solid == own) continue;
                solid.Bounds(out Vector2 sMin, out Vector2 sMax);
                if (min.y >= sMax.y - Contact || max.y <= sMin.y + Contact) continue;
                if (dx > 0f && sMin.x >= max.x - Contact) dx = Math.Min(dx, sMin.x - max.x);
                else if (dx < 0f && sMax.x <= min.x + Contact) dx = Math.Max(dx, sMax.x - min.x);
            }
            min.x += dx; max.x += dx;
            bool grounded = false;
            foreach (BoxCollider2D solid in Physics2D.Boxes(platformMask))
            {
                if (solid.isTrigger || solid == own) continue;
                solid.Bounds(out Vector2 sMin, out Vector2 sMax);
                if (min.x >= sMax.x - Contact || max.x <= sMin.x + Contact) continue;
                if (dy <= 0f && sMax.y <= min.y + Contact && sMax.y - min.y >= dy - Contact)
                {
                    dy = Math.Max(dy, sMax.y - min.y);
                    grounded = true;
                }
                else if (dy > 0f && sMin.y >= max.y - Contact) dy = Math.Min(dy, sMin.y - max.y);
            }
            isGrounded = grounded;
            transform.position = transform.position + new Vector3(dx, dy);
            // The flag is only cleared here, and no one-way platforms are handled.
            ignoreOneWayPlatformsThisFrame = false;
            if (Time.deltaTime > 0f) velocity = new Vector3(dx, dy) / Time.deltaTime;
        }
    }
}
