using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// View half of a dialog, added to the dialog's root object. Subclasses bind their widgets in
    /// Init through GetUIObject.
    /// </summary>
    public class DlgBehaviourBase : MonoBehaviour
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

        public virtual void Init()
        {
            m_transformCached = transform;
            m_gameObjectCached = gameObject;
        }

        /// <summary>
        /// The widget at the '/'-separated path below the dialog root, or null.
        /// </summary>
        public IXUIObject GetUIObject(string strPath)
        {
            Transform trans = CachedTransform.Find(strPath);
            if (null == trans)
            {
                return null;
            }
            return trans.GetComponent<XUIObjectBase>();
        }
    }
}
