// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A camera looking along its transform's +Z axis, with a perspective (field of view) or
    /// orthographic (half-height) projection onto a screen of Screen.width x Screen.height pixels.
    /// Screen points have x and y in pixels from the lower left and z as the distance along the
    /// camera's forward axis.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float NearClipPlane = 0.3f;

        private float fieldOfViewValue = 60f;
        private bool orthographicValue;
        private float orthographicSizeValue = 5f;

        /// <summary>The first enabled camera of an active object tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera fallback = null;
                foreach (Camera c in Scene.cameras)
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    if (fallback == null)
                    {
                        fallback = c;
                    }
                }
                return fallback;
            }
        }

        /// <summary>The layers drawn, as a bit mask (all by default).</summary>
        public int cullingMask { get; set; } = -1;

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return fieldOfViewValue; }
            set { fieldOfViewValue = value; }
        }

        public bool orthographic
        {
            get { return orthographicValue; }
            set { orthographicValue = value; }
        }

        /// <summary>Half the view height in world units (orthographic).</summary>
        public float orthographicSize
        {
            get { return orthographicSizeValue; }
            set { orthographicSizeValue = value; }
        }

        /// <summary>Screen width divided by height.</summary>
        public float aspect
        {
            get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        }

        /// <summary>Half width and height of the view at the given depth (perspective) or at any depth (orthographic).</summary>
        private Vector2 HalfExtents(float depth)
        {
            float halfHeight = orthographicValue ? orthographicSizeValue : depth * (float)Math.Tan(fieldOfViewValue * Math.PI / 360.0);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        private Vector3 ToCamera(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private Vector3 FromCamera(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        /// <summary>World point to viewport point (0..1 across the view, z = depth).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCamera(position);
            Vector2 half = HalfExtents(local.z);
            float vx = half.x == 0f ? 0.5f : 0.5f + 0.5f * local.x / half.x;
            float vy = half.y == 0f ? 0.5f : 0.5f + 0.5f * local.y / half.y;
            return new Vector3(vx, vy, local.z);
        }

        /// <summary>World point to screen point (pixels, z = depth).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>Viewport point (z = depth) to world point.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            return FromCamera(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }

        /// <summary>Screen point (pixels, z = depth) to world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Screen.width == 0 ? 1f : Screen.width;
            float h = Screen.height == 0 ? 1f : Screen.height;
            return ViewportToWorldPoint(new Vector3(position.x / w, position.y / h, position.z));
        }

        /// <summary>The ray from the near plane through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
            if (orthographicValue)
            {
                return new Ray(near, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }
}
