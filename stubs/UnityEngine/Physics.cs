// Stand-in for the Unity engine's physics queries: colliders, Physics.Raycast, RaycastHit, LayerMask.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // Distance along the ray to the surface, or false; the ray's origin inside gives no hit (as in Unity).
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 point)
        {
            distance = 0f;
            point = Vector3.zero;
            // Colliders that do not override this are never hit by Physics.Raycast in this stub,
            // while Unity also hits box, capsule, mesh and other colliders.
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        // World-space sphere: radius times the largest scale axis, as Unity does.
        internal override bool Intersect(Ray ray, out float distance, out Vector3 point)
        {
            distance = 0f;
            point = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));

            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = Vector3.Dot(oc, oc) - r * r;
            if (cc <= 0f)
                return false;
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
                return false;
            distance = t;
            point = ray.GetPoint(t);
            return true;
        }
    }

    /// <summary>
    /// Only the hit collider is kept here, and it is reachable only through its transform; Unity's
    /// RaycastHit also gives the point, normal, distance and collider.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        // The nearest hit among enabled colliders of active objects whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.colliders)
            {
                if (c.m_Destroyed || !c.enabled || !c.gameObject.IsLive)
                    continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (!c.Intersect(ray, out float d, out Vector3 p) || d > maxDistance || d >= best)
                    continue;
                best = d;
                found = true;
                hitInfo.m_Collider = c;
            }
            return found;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }
}
