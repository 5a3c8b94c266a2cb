// Stand-in for Unity's Transform and RectTransform (local values are the truth, world values go through the parent chain), written for this project (plays Unity's part on .NET).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp = new Vector3(0, 0, 0), ls = new Vector3(1, 1, 1);
        Quaternion lr = Quaternion.identity;

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentField == null ? lp : parentField.TransformPoint(lp);
            set => lp = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? lr : parentField.rotation * lr;
            set => lr = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField == null ? ls : Mul(parentField.lossyScale, ls);

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => lr.eulerAngles;
            set => lr = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Mul(ls, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            if (parentField != null) v = parentField.InverseTransformVector(v);
            return Div(Quaternion.Inverse(lr) * v, ls);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            lr = lr * q;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public Transform parent { get => parentField; set => SetParent(value); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentField)) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            if (p != null)
            {
                p.children.Add(this);
                if (!gameObject.asset)
                    foreach (var g in gameObject.Tree()) g.scene = p.gameObject.scene;
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) GameObject.Refresh(gameObject);
        }

        internal void CopyFrom(Transform o)
        {
            (lp, lr, ls, parentField, children) = (o.lp, o.lr, o.ls, o.parentField, o.children);
            foreach (var c in children) c.parentField = this;
            if (parentField != null) parentField.children[parentField.children.IndexOf(o)] = this;
            o.children = new List<Transform>();
            o.parentField = null;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == n)) == null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Unity works this out from the anchors and the pivot, which this stub lacks, so it is
        /// computed as if both anchors meet and the pivot is centred: a position of (10, 0) and a
        /// size of (100, 100) give (60, 50). Setting it moves the centre by half the change, so the
        /// opposite corner stays put.
        /// </summary>
        public Vector2 offsetMax
        {
            get => new Vector2(localPosition.x + sizeDelta.x / 2, localPosition.y + sizeDelta.y / 2);
            set
            {
                float dx = value.x - offsetMax.x, dy = value.y - offsetMax.y;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                anchoredPosition = new Vector2(anchoredPosition.x + dx / 2, anchoredPosition.y + dy / 2);
            }
        }

        /// <summary>
        /// The rect is always centred on the transform's origin, as in Unity only when the pivot is
        /// (0.5, 0.5): a size of (100, 100) gives x and y of -50.
        /// </summary>
        public Rect rect
        {
            get
            {
                var r = new Rect();
                r.Set(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
                return r;
            }
        }
    }
}
