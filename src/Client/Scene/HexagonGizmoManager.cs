/*
 * Keeps one shared highlight object and two reusable pools, one of eye objects and one of arrow
 * objects, all placed under the gizmo root. Init builds them once: it loads each prefab by its
 * resource path, creates three eyes and six arrows, hides them and queues them. Hex items take
 * gizmos with the Get methods and hand them back with the Return methods. When a queue is empty, a
 * new copy is made from the stored prefab, or null is returned if that prefab failed to load. Init
 * must run before the Get methods can hand out pooled or new objects.
 */
using Common;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityAssetEx.Export;

namespace Client.Scene
{
    /// <summary>
    /// 管理Hexagon表现线框，eye，arrow等.
    /// </summary>
	class HexagonGizmoManager : Singleton<HexagonGizmoManager>
	{
		/// <summary>
		/// Number of arrows made up front. A hex item holds at most three arrows, so this covers
		/// two fully armed items before new copies have to be instantiated.
		/// </summary>
		const int N_ARROW_INITIAL_NUMBER = 6;
		/// <summary>
		/// Number of eyes made up front. A hex item holds at most one eye, so the fourth request
		/// that arrives while none are returned instantiates a new eye.
		/// </summary>
		const int N_EYE_INITIAL_NUMBER = 3;

		private GameObject m_gameObjectHexagonHighlight = null;
		private Queue<GameObject> m_queueGameObjectEye = new Queue<GameObject>();
		private Queue<GameObject> m_queueGameObjectArrow = new Queue<GameObject>();
		private Object m_prefabEye = null;
		private Object m_prefabArrow = null;

		/// <summary>
		/// Guards Init so that a second call neither loads the prefabs again nor adds more objects
		/// to the queues.
		/// </summary>
		private bool m_bHaveInited = false;

		public void Init()
		{
			if (m_bHaveInited)
				return;
			else
				m_bHaveInited = true;

			//初始化高亮预置体
			InitHighlight();
			//初始化Eye
			InitEye();
			//初始化Arrow
			InitArrow();
		}

        private void InitHighlight()
        {
            Object highlightPrefab = ResourceManager.singleton.Load("Scene/HexagonGizmo/Highlight");
            if (highlightPrefab != null)
            {
                // The highlight is created once and hidden. GameObjectHexagonHighlight returns it,
                // and it stays null if the load fails.
                m_gameObjectHexagonHighlight = Object.Instantiate(highlightPrefab) as GameObject;
                m_gameObjectHexagonHighlight.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
                m_gameObjectHexagonHighlight.SetActive(false);
            }
            else
            {
                Debug.LogError("Scene/HexagonGizmo/Highlight is null");
            }
        }

		private void InitEye()
		{
			// The prefab is kept so that GetEyeFromPool can make extra eyes once the queue runs
			// dry. It stays null if the load fails.
			m_prefabEye = UnityAssetEx.Export.ResourceManager.singleton.Load("Scene/HexagonGizmo/Eye");
			if (m_prefabEye == null) {
				Debug.LogError("Scene/HexagonGizmo/Eye is null");
			}
			else {
				for (int i = 0; i < N_EYE_INITIAL_NUMBER; ++ i ) {
					GameObject gameObjectEye = Object.Instantiate(m_prefabEye) as GameObject;
					// Pooled eyes stay hidden until a hex item takes one and activates it.
					gameObjectEye.SetActive (false);
					gameObjectEye.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
					m_queueGameObjectEye.Enqueue (gameObjectEye);					
				}
			}
		}

		private void InitArrow()
		{
			m_prefabArrow = UnityAssetEx.Export.ResourceManager.singleton.Load("Scene/HexagonGizmo/Arrow");
			if (m_prefabArrow == null) {
				Debug.LogError("Scene/HexagonGizmo/Arrow is null");
			}
			else {
				for (int i = 0; i < N_ARROW_INITIAL_NUMBER; ++ i ) {
					GameObject gameObjectArrow = Object.Instantiate(m_prefabArrow) as GameObject;
					gameObjectArrow.SetActive(false);
					gameObjectArrow.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
					m_queueGameObjectArrow.Enqueue(gameObjectArrow);
				}
			}
		}

		/// <summary>
		/// Returns a queued, hidden eye when there is one. Otherwise it returns a new instance that
		/// has no parent, or null if the prefab never loaded, which includes any call before Init.
		/// The caller sets the parent, position and active state.
		/// </summary>
		public GameObject GetEyeFromPool()
		{
			if (m_queueGameObjectEye.Count > 0) {
				return m_queueGameObjectEye.Dequeue();
			}
			else {
				if (m_prefabEye == null) {
					return null;
				}
				else {
					return Object.Instantiate(m_prefabEye) as GameObject;
				}
			}
		}

		/// <summary>
		/// Re-parents the eye under the gizmo root and queues it, but leaves its active state
		/// alone, so callers hide it first, as HexagonItem does. A null argument is ignored.
		/// </summary>
		public void ReturnEyeToPool(GameObject gameObjectEye)
		{
			if (gameObjectEye == null) {
				return;
			}
			gameObjectEye.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
			m_queueGameObjectEye.Enqueue (gameObjectEye);
		}	

		/// <summary>
		/// Works the same way as GetEyeFromPool, using the arrow queue and the arrow prefab.
		/// </summary>
		public GameObject GetArrowFromPool()
		{
			if (m_queueGameObjectArrow.Count > 0) {
				return m_queueGameObjectArrow.Dequeue();
			}
			else {
				if (m_prefabArrow == null) {
					return null;
				}
				else {
					return Object.Instantiate(m_prefabArrow) as GameObject;
				}
			}
		}

		/// <summary>
		/// Re-parents and queues the arrow without changing its active state. A null argument is
		/// ignored.
		/// </summary>
		public void ReturnArrowToPool(GameObject gameObjectArrow)
		{
			if (gameObjectArrow == null) {
				return;
			}
			gameObjectArrow.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
			m_queueGameObjectArrow.Enqueue (gameObjectArrow);
		}
       
        /// <summary>
        /// Null until Init has run, and stays null if the highlight prefab failed to load.
        /// </summary>
        public GameObject GameObjectHexagonHighlight
        {
            get{ return m_gameObjectHexagonHighlight; }
        }

	}
}
