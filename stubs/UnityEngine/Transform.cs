// Stand-in for UnityEngine.Transform: hierarchy, local and world position/rotation/scale,
// directions, Rotate, LookAt, Transform*/InverseTransform*, siblings.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local pose and parent link, and works out world position, rotation
    /// and scale by walking up the parent chain on every read, so no world-space value is stored.
    /// </summary>
    public class Transform : Component
    {
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        // ---- hierarchy ----
        public Transform parent { get => m_parent; set => gameObject.ChangeActivity(() => SetParentRaw(value, true)); }

        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform a = p; a != null; a = a.m_parent)
                if (a == this) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            m_localScale = p == null ? scale : Divide(scale, p.lossyScale);
        }

        internal void SetLocalRaw(Vector3 pos, Quaternion rot, Vector3 scale) { m_localPosition = pos; m_localRotation = rot; m_localScale = scale; }

        // Takes the place of another Transform on the same GameObject (RectTransform replacing Transform).
        internal void TakeOver(Transform old)
        {
            SetLocalRaw(old.m_localPosition, old.m_localRotation, old.m_localScale);
            m_parent = old.m_parent;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            m_children.AddRange(old.m_children);
            foreach (Transform c in m_children) c.m_parent = this;
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        /// <summary>Index among the parent's children; a root object answers 0 (roots are not ordered here).</summary>
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place and the call does nothing in this stub, unlike Unity,
            // which reorders root objects within their scene.
            if (m_parent == null) return;
            List<Transform> s = m_parent.m_children;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // ---- local and world pose ----
        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value.normalized; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(m_localRotation) * (v - m_localPosition), m_localScale);
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 r = m_localRotation * Vector3.Scale(m_localScale, v);
            return m_parent == null ? r : m_parent.TransformVector(r);
        }

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        // ---- movement ----
        /// <summary>Turns about the transform's own axes.</summary>
        public void Rotate(Vector3 eulers) => localRotation = m_localRotation * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
