using UnityEngine;

namespace Effect
{
    /// <summary>
    /// Stand-in for a Spine skeleton animation component: it keeps the name of the animation set
    /// on it and draws nothing.
    /// </summary>
    public class SpineAnimBaseBehaviour : MonoBehaviour
    {
        private Transform m_transformCached = null;
        private GameObject m_gameObjectCached = null;
        private string m_strAnimName = null;

        public Transform TransformCached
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

        public GameObject GameObjectCached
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

        // Name of the animation playing, or null after ResetAnim.
        public string AnimName
        {
            get { return m_strAnimName; }
        }

        // Loop and track only matter for drawing, which the stand-in does not do.
        public void SetAnim(string strAnimName, bool bLoop, int nTrack = 0)
        {
            m_strAnimName = strAnimName;
        }

        // Back to the setup pose: no animation playing.
        public void ResetAnim()
        {
            m_strAnimName = null;
        }
    }
}
