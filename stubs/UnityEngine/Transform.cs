// Stand-in for Unity's Transform: hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_listChildren = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Product of the scales up the hierarchy (rotation ignored).
        public Vector3 lossyScale
        {
            // Unity's lossyScale also takes parent rotations into account, so the two differ once
            // a rotated parent has a non-uniform scale.
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(m_parent, null) ? point : m_parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Divide(p.x, m_localScale.x), Divide(p.y, m_localScale.y), Divide(p.z, m_localScale.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // Setting the parent keeps the world position, rotation and scale, as in Unity.
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool bWasLive = Lifecycle.IsLive(m_gameObject);

            if (ReferenceEquals(m_parent, null))
            {
                Lifecycle.Roots.Remove(m_gameObject);
            }
            else
            {
                m_parent.m_listChildren.Remove(this);
            }
            m_parent = parent;
            if (ReferenceEquals(parent, null))
            {
                if (!m_gameObject.m_bAsset)
                {
                    Lifecycle.Roots.Add(m_gameObject);
                }
            }
            else
            {
                parent.m_listChildren.Add(this);
                Lifecycle.SetAsset(m_gameObject, parent.m_gameObject.m_bAsset);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
                m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Lifecycle.OnLiveChanged(m_gameObject, bWasLive);
        }

        public Transform root
        {
            get { return ReferenceEquals(m_parent, null) ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_listChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_listChildren[index];
        }

        // A child by name or a path "a/b" below this transform; inactive children are found too.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_listChildren)
                {
                    if (child.m_gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (ReferenceEquals(next, null))
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            if (ReferenceEquals(m_parent, null))
            {
                return m_gameObject.m_bAsset ? 0 : Lifecycle.Roots.IndexOf(m_gameObject);
            }
            return m_parent.m_listChildren.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(m_parent, null))
            {
                if (!m_gameObject.m_bAsset)
                {
                    Lifecycle.Roots.Remove(m_gameObject);
                    Lifecycle.Roots.Insert(System.Math.Clamp(index, 0, Lifecycle.Roots.Count), m_gameObject);
                }
                return;
            }
            m_parent.m_listChildren.Remove(this);
            m_parent.m_listChildren.Insert(System.Math.Clamp(index, 0, m_parent.m_listChildren.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // The loop runs over a copy of the children taken at this call, so reparenting or
            // reordering during the loop does not change it, whereas Unity's enumerator reads the
            // live children by index.
            return new List<Transform>(m_listChildren).GetEnumerator();
        }
    }
}
