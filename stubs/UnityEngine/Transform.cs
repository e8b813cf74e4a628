// Stand-in for UnityEngine.Transform and RectTransform: the object tree and stored poses with
// simple math (world = parent position + parent scale * local; rotation only adds angles, it
// does not turn positions). Every GameObject here carries a RectTransform. No layout engine.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = Wrap(value);
        }

        private static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        private static float Wrap(float a) => ((a % 360f) + 360f) % 360f;

        public Vector3 eulerAngles
        {
            get => parent == null ? euler : Wrap(parent.eulerAngles + euler);
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public Quaternion localRotation
        {
            get => Quaternion.Euler(euler.x, euler.y, euler.z);
            set => localEulerAngles = value.eulerAngles;
        }

        public Quaternion rotation
        {
            get { Vector3 e = eulerAngles; return Quaternion.Euler(e.x, e.y, e.z); }
            set => eulerAngles = value.eulerAngles;
        }

        /// <summary>
        /// In Unity, lossyScale is public; here it is internal, so code outside this assembly
        /// cannot read it.
        /// </summary>
        internal Vector3 lossyScale => parent == null ? localScale : Mul(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 point) => position + Mul(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point) => Div(point - position, lossyScale);

        private static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        private static Vector3 Div(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform) || ReferenceEquals(p, this)) return;
            Vector3 pos = position, scale = lossyScale, angles = eulerAngles;
            bool wasActive = gameObject.activeInHierarchy;
            Siblings.Remove(Entry);
            parentTransform = p;
            Siblings.Add(Entry);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
                eulerAngles = angles;
            }
            World.ActiveChanged(gameObject, wasActive);
        }

        /// <summary>The list this transform sits in: its parent's children, or the scene roots.</summary>
        private System.Collections.IList Siblings
            => parentTransform != null ? (System.Collections.IList)parentTransform.children
                : gameObject.live ? World.Roots : new List<GameObject>();

        private object Entry => parentTransform != null ? this : (object)gameObject;

        internal void Detach()
        {
            Siblings.Remove(Entry);
            parentTransform = null;
        }

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => Siblings.IndexOf(Entry);

        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            list.Remove(Entry);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), Entry);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Finds a descendant by a '/' path, inactive ones included. On a placeholder the
        /// missing children are made blank.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null)
                {
                    if (!t.gameObject.placeholder) return null;
                    next = Placeholders.Child(t.gameObject, part).transform;
                }
                t = next;
            }
            return t;
        }

        /// <summary>Copies the stored pose (not the tree) from another transform.</summary>
        internal virtual void CopyPose(Transform from)
        {
            localPosition = from.localPosition;
            localScale = from.localScale;
            euler = from.euler;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>Kept equal to the local position (anchors are not applied).</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(sizeDelta, pivot);
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Mul(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Mul(sizeDelta, pivot);
            }
        }

        private static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        /// <summary>The local rectangle: sizeDelta placed around the pivot.</summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        /// <summary>World corners from the bottom-left, clockwise.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y;
            float x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
            corners[0] = TransformPoint(new Vector3(x0, y0, 0));
            corners[1] = TransformPoint(new Vector3(x0, y1, 0));
            corners[2] = TransformPoint(new Vector3(x1, y1, 0));
            corners[3] = TransformPoint(new Vector3(x1, y0, 0));
        }

        internal override void CopyPose(Transform from)
        {
            base.CopyPose(from);
            if (from is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
