// Stand-in for UnityEngine.Transform and RectTransform: the object tree with local and world position,
// rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        /// <summary>Moves this object under parent; worldPositionStays keeps its world pose, as
        /// assigning parent does.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was && !gameObject.activeInHierarchy) Engine.Sleep(gameObject);
            else Engine.Wake(gameObject);
        }

        internal Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

        /// <summary>
        /// Private here, though Unity exposes lossyScale publicly.
        /// </summary>
        Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Moves along the object's own axes, as Space.Self does.</summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException instead of Unity's
        /// out-of-bounds error.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        internal Transform FindChild(string name)
        {
            foreach (Transform c in children)
                if (c.gameObject.name == name && !c.destroyed) return c;
            return null;
        }

        /// <summary>A child by name, inactive ones too, or a path such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.FindChild(part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// Always centred on the object, as if the pivot were in the middle; Unity places the rect
        /// by the actual pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
