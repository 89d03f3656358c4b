// Stand-in for the Unity engine's physics (UnityEngine): axis-aligned colliders and a body that moves by
// its velocity under gravity, rests on the top faces of solid boxes and reports the contacts it begins.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal List<Collider> contacts = new List<Collider>();
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract Vector3 half { get; }

        internal bool Touches(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position, h = half + other.half;
            return Math.Abs(a.x - b.x) <= h.x + 1e-3f && Math.Abs(a.y - b.y) <= h.y + 1e-3f && Math.Abs(a.z - b.z) <= h.z + 1e-3f;
        }
    }

    // The box of its object's position and scale.
    public class BoxCollider : Collider
    {
        internal override Vector3 half => transform.localScale * 0.5f;
    }

    // Its radius is half its object's x scale.
    public class SphereCollider : Collider
    {
        internal override Vector3 half => new Vector3(1f, 1f, 1f) * (transform.localScale.x * 0.5f);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // Casts straight down, the one way the game casts: the nearest box whose top lies below the
        // origin, within its x and z extent.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            // Only box colliders are hit here and the direction argument is ignored, unlike Unity,
            // which hits sphere colliders too and casts along the direction given.
            foreach (BoxCollider box in Colliders().OfType<BoxCollider>())
            {
                Vector3 centre = box.transform.position, half = box.half;
                float top = centre.y + half.y;
                if (top < origin.y && Math.Abs(origin.x - centre.x) <= half.x && Math.Abs(origin.z - centre.z) <= half.z
                    && (hit.collider == null || top > hit.point.y))
                {
                    hit = new RaycastHit { point = new Vector3(origin.x, top, origin.z), collider = box };
                }
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> colliders = Colliders();
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                Vector3 from = body.transform.position;
                body.velocity.y -= 9.81f * dt;
                body.transform.position = from + body.velocity * dt;
                Collider own = body.GetComponent<Collider>();
                if (own == null)
                {
                    continue;
                }
                Vector3 at = body.transform.position, h = own.half;
                foreach (Collider box in colliders.Where(c => c is BoxCollider && !c.isTrigger && c != own))
                {
                    Vector3 centre = box.transform.position, boxHalf = box.half;
                    float top = centre.y + boxHalf.y;
                    if (from.y - h.y >= top - 1e-4f && at.y - h.y < top
                        && Math.Abs(at.x - centre.x) < h.x + boxHalf.x && Math.Abs(at.z - centre.z) < h.z + boxHalf.z)
                    {
                        body.transform.position = new Vector3(at.x, top + h.y, at.z);
                        body.velocity.y = 0f;
                    }
                }

                List<Collider> touching = colliders.Where(c => c != own && own.Touches(c)).ToList();
                // Only enter messages are sent here, and a trigger's own object gets none, unlike
                // Unity, which also sends Stay and Exit messages and sends OnTriggerEnter to the
                // trigger's object as well.
                foreach (Collider other in touching.Except(body.contacts))
                {
                    if (other.isTrigger)
                    {
                        Engine.Message(body.gameObject, "OnTriggerEnter", other);
                    }
                    else
                    {
                        Engine.Message(body.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                        Engine.Message(other.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject });
                    }
                }
                body.contacts = touching;
            }
        }

        static List<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
        }
    }
}
