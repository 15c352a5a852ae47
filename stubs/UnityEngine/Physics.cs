// Stand-in for UnityEngine: Collider and BoxCollider, with the trigger contacts of a frame (axis-aligned boxes, no physics).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static HashSet<long> touching = new HashSet<long>();

        public bool isTrigger { get; set; }

        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x < bMax.x && bMin.x < aMax.x
                && aMin.y < bMax.y && bMin.y < aMax.y
                && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        // When two active colliders, one of them a trigger, start to overlap, both objects get
        // OnTriggerEnter(other).
        internal static void RunContacts()
        {
            List<Collider> live = new List<Collider>();
            List<Vector3> mins = new List<Vector3>();
            List<Vector3> maxs = new List<Vector3>();
            foreach (Collider c in Engine.colliders)
            {
                Vector3 min, max;
                if (!c.isDestroyed && c.gameObject.activeInHierarchy && c.Bounds(out min, out max))
                {
                    live.Add(c);
                    mins.Add(min);
                    maxs.Add(max);
                }
            }

            HashSet<long> now = new HashSet<long>();
            List<Collider> entered = new List<Collider>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    // Unlike Unity, no Rigidbody is needed for a trigger contact, and only
                    // OnTriggerEnter is sent; Stay and Exit are never raised.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                        continue;
                    long key = ((long)a.id << 32) | (uint)b.id;
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add(a);
                        entered.Add(b);
                    }
                }
            }
            touching = now;

            for (int i = 0; i < entered.Count; i += 2)
            {
                Collider a = entered[i];
                Collider b = entered[i + 1];
                if (a != null && b != null)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
        }

        internal static void ClearContacts()
        {
            touching = new HashSet<long>();
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        // The world box by position and lossy scale; rotation is left out.
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position;
            // The box is centred on the transform's position; Unity's BoxCollider also offsets it
            // by a center property, which this stub lacks.
            Vector3 half = Vector3.Scale(scale, size) * 0.5f;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            min = middle - half;
            max = middle + half;
            return true;
        }
    }
}
