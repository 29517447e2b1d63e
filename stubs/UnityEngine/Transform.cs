// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of an object, and its place in the hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPositionValue = Vector3.zero;
        [NonSerialized] internal Quaternion localRotationValue = Quaternion.identity;
        [NonSerialized] internal Vector3 localScaleValue = Vector3.one;

        protected Transform()
        {
        }

        /// <summary>The parent (null at the scene root); setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        /// <summary>Same as SetParent(parent, true).</summary>
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this transform under a new parent (null: the scene root), keeping its world pose when
        /// worldPositionStays is true and its local values otherwise. Activation changes send
        /// OnEnable/OnDisable.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTransform))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("A transform cannot be made a child of itself or of its descendants.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            Attach(parent);
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Scene.RefreshTree(gameObject);
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Scene.roots.Remove(this);
            }
            parentTransform = null;
        }

        /// <summary>Links under a parent without any pose or activation work.</summary>
        internal void Attach(Transform parent)
        {
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                Scene.roots.Add(this);
            }
        }

        internal void DetachForDestroy()
        {
            Detach();
        }

        /// <summary>Takes the place of another transform of the same object (Transform replaced by RectTransform).</summary>
        internal void TakeOver(Transform old)
        {
            localPositionValue = old.localPositionValue;
            localRotationValue = old.localRotationValue;
            localScaleValue = old.localScaleValue;
            parentTransform = old.parentTransform;
            List<Transform> siblings = parentTransform != null ? parentTransform.children : Scene.roots;
            int index = siblings.IndexOf(old);
            if (index >= 0)
            {
                siblings[index] = this;
            }
            children.AddRange(old.children);
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            old.children.Clear();
        }

        /// <summary>Number of children.</summary>
        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>The child at the given index.</summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>A child by name, or a descendant by path "a/b/c"; null when absent.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        private List<Transform> Siblings
        {
            get { return parentTransform != null ? parentTransform.children : Scene.roots; }
        }

        /// <summary>Index among the parent's children (or among the scene roots).</summary>
        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        /// <summary>Moves this transform to the given index among its siblings.</summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>Moves this transform first among its siblings.</summary>
        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        /// <summary>Moves this transform last among its siblings.</summary>
        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value.Normalized(); }
        }

        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get { return parentTransform != null ? parentTransform.TransformPoint(localPositionValue) : localPositionValue; }
            set { localPositionValue = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get { return parentTransform != null ? parentTransform.rotation * localRotationValue : localRotationValue; }
            set { localRotationValue = (parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value).Normalized(); }
        }

        /// <summary>World rotation as Euler angles in degrees (0..360).</summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Local rotation as Euler angles in degrees (0..360).</summary>
        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        /// <summary>World scale (product of the local scales up the hierarchy).</summary>
        public Vector3 lossyScale
        {
            get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScaleValue) : localScaleValue; }
        }

        /// <summary>The local +Z axis in world space.</summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>The local +X axis in world space.</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>The local +Y axis in world space.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>Local point to world point (scale, rotation, translation up the hierarchy).</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentTransform != null ? parentTransform.TransformPoint(p) : p;
        }

        /// <summary>World point to local point.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform != null ? parentTransform.InverseTransformPoint(point) : point;
            p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(Divide(p.x, localScaleValue.x), Divide(p.y, localScaleValue.y), Divide(p.z, localScaleValue.z));
        }

        /// <summary>Local direction to world direction (rotation only).</summary>
        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>World direction to local direction (rotation only).</summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        /// <summary>Rotates by Euler angles (degrees) about the local axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            localRotationValue = (localRotationValue * Quaternion.Euler(eulers)).Normalized();
        }

        /// <summary>Rotates about a world axis through a world point, moving the position too.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Turns the forward axis toward a world point, with world up as the up hint.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        /// <summary>Turns the forward axis toward a world point.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        /// <summary>Turns the forward axis toward another transform.</summary>
        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }
    }

    /// <summary>
    /// The Transform of a UI element. Anchors, pivot, size and anchored position are plain state;
    /// <see cref="rect"/> is computed from them and the parent's rect.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 anchoredPositionValue;
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        /// <summary>Position of the pivot relative to the anchors.</summary>
        public Vector2 anchoredPosition
        {
            get { return anchoredPositionValue; }
            set { anchoredPositionValue = value; }
        }

        /// <summary>Size added to the distance between the anchors.</summary>
        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        /// <summary>Lower-left anchor, normalised in the parent's rect.</summary>
        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        /// <summary>Upper-right anchor, normalised in the parent's rect.</summary>
        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        /// <summary>Normalised point the rect rotates and scales about.</summary>
        public Vector2 pivot
        {
            get { return pivotValue; }
            set { pivotValue = value; }
        }

        private RectTransform()
        {
        }

        /// <summary>The rect in local space: size from the anchors and sizeDelta, origin from the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = Vector2.zero;
                RectTransform parentRect = parentTransform as RectTransform;
                if (parentRect != null)
                {
                    parentSize = parentRect.rect.size;
                }
                else if (parentTransform == null)
                {
                    parentSize = new Vector2(Screen.width, Screen.height);
                }
                Vector2 size = Vector2.Scale(parentSize, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
