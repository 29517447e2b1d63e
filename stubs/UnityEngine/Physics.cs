// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of colliders; only box colliders take part in ray casts here.</summary>
    public class Collider : Component
    {
        private bool enabledValue = true;

        /// <summary>A disabled collider is ignored by ray casts.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        /// <summary>World-space axis-aligned box around the collider.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>Distance along the ray to the first hit; false when missed.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    /// <summary>An oriented box (center and size in local space, under the object's transform).</summary>
    public class BoxCollider : Collider
    {
        private Vector3 centerValue = Vector3.zero;
        private Vector3 sizeValue = Vector3.one;

        public Vector3 center
        {
            get { return centerValue; }
            set { centerValue = value; }
        }

        public Vector3 size
        {
            get { return sizeValue; }
            set { sizeValue = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 h = sizeValue * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(centerValue), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = centerValue + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        /// <summary>
        /// Slab test in the box's local space; a sphere cast widens the box by the radius on each
        /// axis (a box with square edges rather than rounded ones). A ray starting inside the box
        /// does not hit it; a sphere starting inside hits at distance 0.
        /// </summary>
        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance)
        {
            distance = 0f;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin) - centerValue;
            Vector3 d = t.InverseTransformPoint(origin + direction) - t.InverseTransformPoint(origin);
            Vector3 scale = t.lossyScale;
            Vector3 h = sizeValue * 0.5f;
            if (radius > 0f)
            {
                h += new Vector3(Widen(radius, scale.x), Widen(radius, scale.y), Widen(radius, scale.z));
            }
            float[] oa = { o.x, o.y, o.z };
            float[] da = { d.x, d.y, d.z };
            float[] ha = { h.x, h.y, h.z };
            double tEnter = double.NegativeInfinity, tExit = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-12)
                {
                    if (oa[i] < -ha[i] || oa[i] > ha[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (-ha[i] - oa[i]) / da[i];
                double t2 = (ha[i] - oa[i]) / da[i];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            if (tExit < 0)
            {
                return false;
            }
            if (tEnter < 0)
            {
                // The cast starts inside the box: a ray misses it, a sphere touches it at once.
                return radius > 0f;
            }
            distance = (float)tEnter;
            return true;
        }

        private static float Widen(float radius, float scale)
        {
            return scale == 0f ? 0f : radius / Math.Abs(scale);
        }
    }

    /// <summary>What a ray cast hit.</summary>
    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal Vector3 hitPoint;
        internal float hitDistance;

        public Collider collider
        {
            get { return hitCollider; }
        }

        public Vector3 point
        {
            get { return hitPoint; }
            set { hitPoint = value; }
        }

        public float distance
        {
            get { return hitDistance; }
            set { hitDistance = value; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }
    }

    /// <summary>
    /// Ray and sphere casts against the enabled BoxColliders of active scene objects, filtered by
    /// layer mask and maximum distance.
    /// </summary>
    public static class Physics
    {
        /// <summary>Every layer except "Ignore Raycast" (layer 2).</summary>
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        /// <summary>The nearest hit along the ray within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(ray, 0f, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        /// <summary>Every hit along the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(new Ray(origin, direction), 0f, maxDistance, layerMask).ToArray();
        }

        /// <summary>Every collider a sphere of the given radius touches moving along the ray, nearest first.</summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, radius, maxDistance, layerMask).ToArray();
        }

        private static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 direction = ray.direction;
            if (direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            foreach (Collider c in Scene.colliders.ToArray())
            {
                if (!c || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (c.Cast(ray.origin, direction, radius, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { hitCollider = c, hitDistance = distance, hitPoint = ray.origin + direction * distance });
                }
            }
            hits.Sort((a, b) => a.hitDistance.CompareTo(b.hitDistance));
            return hits;
        }
    }

    /// <summary>A set of layers as a bit mask, and the table of layer names.</summary>
    public struct LayerMask
    {
        private static readonly string[] names = BuildNames();

        private int mask;

        private static string[] BuildNames()
        {
            string[] table = new string[32];
            table[0] = "Default";
            table[1] = "TransparentFX";
            table[2] = "Ignore Raycast";
            table[4] = "Water";
            table[5] = "UI";
            table[8] = "Cells";
            table[9] = "Walls";
            table[10] = "Roads";
            table[11] = "Traffic";
            table[12] = "Pathfinder";
            table[13] = "Grid";
            return table;
        }

        /// <summary>The bit mask.</summary>
        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }

        /// <summary>The layer index of a name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }

        /// <summary>The name of a layer index, or "".</summary>
        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        }

        /// <summary>The mask of the named layers (unknown names add nothing).</summary>
        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
