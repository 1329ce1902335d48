// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children, sibling
// order, Find) and positions stored as given. World position is the parent's world position plus the
// local position; no rotation or scale maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        /// <summary>
        /// Rotation is only the local rotation: the parents' rotations are not composed, as they
        /// are in Unity.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (IsNull(p)) p = null;
            Vector3 world = position;
            bool wasActive = go.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RootOrder.Remove(go);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Engine.RootOrder.Add(go);
            // With worldPositionStays only the position is kept. Rotation and scale stay local,
            // unlike Unity, which keeps world rotation and scale as well.
            if (worldPositionStays) position = world;
            if (wasActive != go.activeInHierarchy) Engine.ActivityChanged(go, !wasActive);
        }

        public Transform GetChild(int index)
        {
            while (go.placeholder && children.Count <= index) Engine.Placeholder("Child" + children.Count, go);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>The child at that path; on a placeholder, a missing child is created.</summary>
        public Transform Find(string path)
        {
            Transform found = FindExisting(path);
            if (found != null || !go.placeholder) return found;
            Transform t = this;
            foreach (string part in path.Split('/'))
                t = t.children.FirstOrDefault(c => c.name == part) ?? Engine.Placeholder(part, t.go).transform;
            return t;
        }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        private List<Transform> Siblings() { return parentTransform != null ? parentTransform.children : null; }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) { Engine.RootOrder.Remove(go); Engine.RootOrder.Insert(System.Math.Max(0, System.Math.Min(index, Engine.RootOrder.Count)), go); return; }
            List<Transform> s = Siblings();
            s.Remove(this);
            s.Insert(System.Math.Max(0, System.Math.Min(index, s.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
