// Stand-in for Unity's UnityEngine.Transform and UnityEngine.RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRef;
        internal List<Transform> children = new List<Transform>();
        private Quaternion localRotationValue = Quaternion.identity;

        internal Transform()
        {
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

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentRef)) return;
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
            other.localPosition = localPosition;
            other.localRotationValue = localRotationValue;
            other.localScale = localScale;
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
            set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
            set { localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied component by component and rotation is ignored, unlike Unity's
            // lossyScale, which accounts for rotated parents.
            get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotationValue * Vector3.Scale(localScale, point);
            return parentRef == null ? p : parentRef.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentRef == null ? point : parentRef.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotationValue) * (p - localPosition), localScale);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Anchors and pivots stay at the centre, so the anchored position is the local one.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyLocalTo(Transform other)
        {
            base.CopyLocalTo(other);
            if (other is RectTransform r)
            {
                r.sizeDelta = sizeDelta;
            }
        }
    }
}
