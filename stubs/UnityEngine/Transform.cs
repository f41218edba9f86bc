// Stand-in for Unity's UnityEngine.Transform and UnityEngine.RectTransform: the hierarchy (parent, children,
// Find, sibling order), local and world position/rotation/scale, Translate/Rotate, and the RectTransform
// anchors, pivot, sizeDelta and anchoredPosition (relative to the parent's rect).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRef;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] private Vector3 localPositionValue;
        [NonSerialized] private Quaternion localRotationValue = Quaternion.identity;
        [NonSerialized] private Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }

                if (next == null) return null;
                current = next;
            }

            return current;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentRef)
            {
                if (ReferenceEquals(t, parent)) return true;
            }

            return false;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentRef)) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make a transform a child of itself or of its own children.");
                return;
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }

            EngineHost.RefreshActivation(gameObject);
        }

        internal void AttachTo(Transform parent)
        {
            if (parentRef != null) parentRef.children.Remove(this);
            parentRef = parent;
            if (parent != null) parent.children.Add(this);
        }

        internal void ReplaceWith(Transform other)
        {
            CopyLocalTo(other);
            other.parentRef = parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = other;
            other.children = children;
            foreach (Transform child in children)
            {
                child.parentRef = other;
            }

            children = new List<Transform>();
            parentRef = null;
        }

        internal virtual void CopyLocalTo(Transform other)
        {
            other.localPositionValue = localPositionValue;
            other.localRotationValue = localRotationValue;
            other.localScaleValue = localScaleValue;
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
            set { localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
            set { localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentRef == null ? p : parentRef.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentRef == null ? point : parentRef.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { pivotValue = value; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDeltaValue + Vector2.Scale(anchorMaxValue - anchorMinValue, ParentSize());
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        private Vector2 ParentSize()
        {
            var parentRect = parentRef as RectTransform;
            return parentRect == null ? Vector2.zero : parentRect.rect.size;
        }

        private Vector2 AnchorReference()
        {
            var parentRect = parentRef as RectTransform;
            if (parentRect == null) return Vector2.zero;
            Vector2 anchor = new Vector2(
                Mathf.LerpUnclamped(anchorMinValue.x, anchorMaxValue.x, pivotValue.x),
                Mathf.LerpUnclamped(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
            return Vector2.Scale(anchor - parentRect.pivotValue, parentRect.rect.size);
        }

        internal override void CopyLocalTo(Transform other)
        {
            base.CopyLocalTo(other);
            if (other is RectTransform r)
            {
                r.anchorMinValue = anchorMinValue;
                r.anchorMaxValue = anchorMaxValue;
                r.pivotValue = pivotValue;
                r.sizeDeltaValue = sizeDeltaValue;
            }
        }
    }
}
