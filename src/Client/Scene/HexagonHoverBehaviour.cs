using UnityEngine;

namespace Client.Scene
{
    /// <summary>
    /// The hover ghost shown on a board cell while a piece is dragged over it. The prefab has one
    /// child per tile level, "Level1" to "Level7"; only the child of the current level is shown.
    /// </summary>
    public class HexagonHoverBehaviour : MonoBehaviour
    {
        // Ghost art exists for levels 1 to 7, as for the tiles.
        private const int m_nMaxLevel = 7;

        private Transform m_transformCached = null;
        private GameObject m_gameObjectCached = null;
        private int m_nLevel = 0;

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

        public int Level
        {
            set
            {
                m_nLevel = Mathf.Clamp(value, 1, m_nMaxLevel);
                for (int i = 1; i <= m_nMaxLevel; ++i)
                {
                    Transform transLevel = TransformCached.Find("Level" + i);
                    if (null != transLevel)
                    {
                        transLevel.gameObject.SetActive(i == m_nLevel);
                    }
                }
            }
        }
    }
}
