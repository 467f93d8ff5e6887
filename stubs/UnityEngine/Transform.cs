// Part of the plain stand-in for the Unity engine: Transform and RectTransform (position, rotation and scale in a hierarchy).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0 }

    /// <summary>
    /// Local position, rotation and scale under a parent. World values are the parent's
    /// TransformPoint of the local ones: position = parent.TransformPoint(localPosition).
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;
        [NotCloned] internal Transform parentField;
        [NotCloned] internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        /// <summary>Takes the place of another transform (a GameObject's Transform turning into a RectTransform).</summary>
        internal void CopyFrom(Transform old)
        {
            localPositionField = old.localPositionField;
            localRotationField = old.localRotationField;
            localScaleField = old.localScaleField;
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c.parentField = this;
        }

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>With worldPositionStays the world position, rotation and scale are kept; otherwise the local ones.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            if (ReferenceEquals(p, parentField)) return;
            for (Transform t = p; t != null; t = t.parentField)
                if (ReferenceEquals(t, this)) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = go.activeInHierarchy;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (go.activeInHierarchy != was) Engine.ActivationChanged(go);
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // ---- local ----

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }

        // ---- world ----

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = (parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value).Valid;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? q : parentField.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentField == null ? p : parentField.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRotationField) * (q - localPositionField), localScaleField);
        }

        // ---- moving ----

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Rotates about the world axes (Space.World, the only space the game passes).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => rotation = Quaternion.Euler(xAngle, yAngle, zAngle) * rotation;
    }

    /// <summary>The transform of a UI element: a size (sizeDelta); anchoredPosition sets the local x and y; pivot and anchors are kept only.</summary>
    public sealed class RectTransform : Transform
    {
        Vector2 sizeDeltaField = new Vector2(100, 100);

        internal RectTransform() { }

        public Vector2 sizeDelta { get => sizeDeltaField; set => sizeDeltaField = value; }
        public Vector2 pivot { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }

        public Vector2 anchoredPosition
        {
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(0, 0, sizeDeltaField.x, sizeDeltaField.y);
    }
}
