// Stand-in for UnityEngine (the Unity engine): Transform and RectTransform (2D: rotation about z and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which composes full 3D rotations, this stub's world rotation is only the sum
    /// of the local z angles up the parent chain, and world position and scale are derived through
    /// that same chain.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localEuler, scale = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            localPos = t.localPos; localEuler = t.localEuler; scale = t.scale;
            parentTf = t.parentTf;
            if (parentTf != null) parentTf.children[parentTf.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            foreach (Transform c in children) c.parentTf = this;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => Quaternion.Euler(localEuler).eulerAngles; set => localEuler = value; }
        public Quaternion localRotation { get => Quaternion.Euler(localEuler); set => localEuler = value.euler; }
        float worldAngle => localEuler.z + (parentTf == null ? 0 : parentTf.worldAngle);
        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, worldAngle);
            set => localEuler = new Vector3(localEuler.x, localEuler.y, value.euler.z - (parentTf == null ? 0 : parentTf.worldAngle));
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTf == null ? scale : Vector3.Scale(parentTf.lossyScale, scale);

        public Vector3 position
        {
            get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
            set => localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Euler(0, 0, -worldAngle) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 euler) => localEuler += euler;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 d) => position += d;

        public Transform parent { get => parentTf; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, euler = eulerAngles, lossy = lossyScale;
            bool wasActive = go.activeInHierarchy;
            parentTf?.children.Remove(this);
            parentTf = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = Quaternion.Euler(euler);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(ps.x == 0 ? 0 : lossy.x / ps.x, ps.y == 0 ? 0 : lossy.y / ps.y, ps.z == 0 ? 0 : lossy.z / ps.z);
            }
            if (!wasActive && go.activeInHierarchy) Host.Activated(go);
        }
        public Transform root => parentTf == null ? this : parentTf.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentTf == null ? 0 : parentTf.children.IndexOf(this);
        /// <summary>
        /// Matches only a direct child's exact name in this stub, unlike Unity, which also takes a
        /// slash-separated path down to a deeper descendant.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Reads and writes localPosition's x and y in this stub, unlike Unity, which measures the
        /// anchored position from the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
