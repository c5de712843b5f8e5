// Stand-in for the Unity engine: Transform and RectTransform. Every object carries a RectTransform (UI and scene
// alike), so GetComponent<RectTransform>() always finds one. Find takes slash paths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // This stub leaves a root object where it is, unlike Unity, which reorders it among
            // the scene's root objects.
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Insert(Mathf.Clamp(index, 0, parentValue.children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) => this == p || (parentValue != null && parentValue.IsChildOf(p));

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActiveChanged(gameObject, nowActive);
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentValue == null ? m_LocalPosition : parentValue.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? m_LocalRotation : parentValue.rotation * m_LocalRotation;
            set => m_LocalRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentValue == null ? m_LocalScale : Vector3.Scale(parentValue.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformVector(Vector3 v) => rotation * Vector3.Scale(lossyScale, v);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            var s = lossyScale;
            v = Quaternion.Inverse(rotation) * v;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        /// <summary>
        /// This stub leaves the rotation unchanged, unlike Unity, whose LookAt turns the object to
        /// face the target.
        /// </summary>
        public void LookAt(Transform target) { }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants())
                    yield return d;
        }

        internal T FindInChildren<T>(bool includeInactive)
        {
            foreach (var t in SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal T[] FindAllInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var t in SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) continue;
                list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        internal T FindInParent<T>()
        {
            for (var t = this; t != null; t = t.parentValue)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public enum Space { World, Self }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
        public Vector3 anchoredPosition3D { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set { var d = value - offsetMin; m_SizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set { var d = value - offsetMax; m_SizeDelta += d; anchoredPosition += Vector2.Scale(d, m_Pivot); }
        }
        /// <summary>
        /// This stub builds the rect from sizeDelta alone, unlike Unity, which adds the parent's
        /// size times the anchor spread, so it matches Unity only where anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) m_SizeDelta.x = size; else m_SizeDelta.y = size;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // This stub ignores the inset and leaves anchors and position as they are, unlike
            // Unity, which also anchors the rect to that parent edge and places it at the inset.
            if (edge == Edge.Left || edge == Edge.Right) m_SizeDelta.x = size; else m_SizeDelta.y = size;
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }
}
