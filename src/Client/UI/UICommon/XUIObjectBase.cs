using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Base of the widget components. A widget reacts to touch messages only while it is active
    /// in the hierarchy and its BoxCollider, if it has one, is enabled.
    /// </summary>
    public abstract class XUIObjectBase : MonoBehaviour, IXUIObject
    {
        private Transform m_transformCached = null;
        private GameObject m_gameObjectCached = null;

        public Transform CachedTransform
        {
            get
            {
                if (null == m_transformCached)
                {
                    m_transformCached = transform;
                }
                return m_transformCached;
            }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (null == m_gameObjectCached)
                {
                    m_gameObjectCached = gameObject;
                }
                return m_gameObjectCached;
            }
        }

        public virtual void SetVisible(bool bVisible)
        {
            CachedGameObject.SetActive(bVisible);
        }

        public virtual bool IsVisible()
        {
            return CachedGameObject.activeSelf;
        }

        protected bool IsInteractive()
        {
            if (!CachedGameObject.activeInHierarchy)
            {
                return false;
            }
            BoxCollider collider = CachedGameObject.GetComponent<BoxCollider>();
            return null == collider || collider.enabled;
        }
    }
}
