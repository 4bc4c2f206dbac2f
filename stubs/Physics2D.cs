// Stand-in for Unity's 2D physics (UnityEngine): bodies that move by velocity, axis-aligned boxes,
// overlap queries. No collision response; the trigger messages are sent by Host's frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;

        public Vector2 position { get => transform.position; set => transform.position = value; }

        /// <summary>
        /// Sets the position at once, while Unity moves the body there during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Extent => Vector2.zero;
        internal Vector2 Center => (Vector2)transform.position + offset;
        internal bool HasBody => GetComponentInParent<Rigidbody2D>() != null;

        internal bool Overlaps(Vector2 center, Vector2 extent)
        {
            Vector2 distance = Center - center, reach = (Extent + extent) * 0.5f;
            return Mathf.Abs(distance.x) < reach.x && Mathf.Abs(distance.y) < reach.y;
        }

        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Host.Find<Collider2D>().Where(c => c != this && c.enabled && Overlaps(c.Center, c.Extent) &&
                (!contactFilter.useLayerMask || (contactFilter.layerMask & 1 << c.gameObject.layer) != 0)));
            return results.Count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box ignores the transform's scale, which in Unity scales the collider.
        /// </summary>
        internal override Vector2 Extent => size;
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }
    }
}
