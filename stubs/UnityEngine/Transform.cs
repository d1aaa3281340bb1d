// Stand-in for the Unity engine's Transform and RectTransform: hierarchy, sibling order and a plain TRS chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRot : parentT.rotation * localRot; }
            set { localRot = (parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value).normalized; }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// The chain scales by lossyScale and then rotates, while Unity multiplies the full
        /// matrices, so the results differ where a parent with non-uniform scale has a child
        /// rotated against it.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p) => Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = localRot * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                axis = TransformDirection(axis);
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentT is not null)
                    t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own descendant " + p.name);
                return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = p == null ? scale : Divide(scale, p.lossyScale);
            }
            go.Refresh(true);
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentT)
                if (t == p)
                    return true;
            return false;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public int GetSiblingIndex() => parentT is null ? Engine.RootIndex(this) : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity reorders root objects within
            // their scene.
            if (parentT is null)
                return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Unity turns a Transform into a RectTransform when one is added.
        internal RectTransform ReplaceWithRect()
        {
            var rt = new RectTransform { localPos = localPos, localRot = localRot, localScl = localScl, parentT = parentT, children = children };
            if (parentT is not null)
                parentT.children[parentT.children.IndexOf(this)] = rt;
            foreach (var c in children)
                c.parentT = rt;
            go.components.Remove(this);
            destroyed = true;
            go.Attach(rt);
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This stub reads and writes anchoredPosition as the local x and y whatever the anchors
        /// are, while Unity measures it from the anchor reference point, so the two agree only when
        /// that point lies on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get
            {
                var parentSize = parentT is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
                var w = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
                var h = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
