/*
 * Wraps one pooled hexagon object of a given level. It instantiates that level's prefab, places it
 * under the map hexagon root and drives its Spine animations for merge, drag, idle, game over and
 * creation. It also carries a bomblet type and direction. UpdateBombletAni turns that pair into an
 * eye animation name and up to three arrows, which are borrowed from HexagonGizmoManager and
 * parented to this item. ReturnGizmoToPool hands those gizmos back; HexagonItemPool calls it when
 * it issues or takes back an item. HexagonItemPool.Init must have loaded the prefabs first, or the
 * constructor leaves the item without a game object.
 */
using System.Collections;
using UnityEngine;
using UnityAssetEx.Export;
using Common;
using Effect;

namespace Client.Scene
{
	internal class HexagonItem
	{
		public int Level{ get{ return m_nLevel; } }
		public Transform TransformCached{ get { return m_transformCached; } }
		public GameObject GameObjectCached {get {return m_gameObjectCached;}}
		public GameObject GameObjectSelected{get{return m_gameObjectSelected;}}
		public GameObject GameObjectHighlight = null;
		
		public EnumBombletType BombletType { get{ return m_BombletType; } set{ m_BombletType = value; } }
		public EnumBombletDir BombletDir { get { return m_BombletDir; } set { m_BombletDir = value; } }
		/// <summary>
		/// Set by PlayIdleAni to the style it picked at random, then used to build the eye's idle
		/// animation name.
		/// </summary>
		public uint IdleAniStyle { get{ return m_unIdleAniStyle; }private set { m_unIdleAniStyle = value; } }

		private int m_nLevel = 1;
		/// <summary>
		/// The looping eye animation last applied by InitGizmo. DelayBackEyeWaitAnim switches the
		/// eye back to it after a one-off idle clip.
		/// </summary>
		private string m_strEyeName = "wait1";
		private GameObject m_gameObjectSelected = null;
		private Transform m_transformCached = null;
		private GameObject m_gameObjectCached = null;
		private SpineAnimBaseBehaviour m_animBehaviour = null;
		private SpineAnimBaseBehaviour m_animEyeBehaviour = null;

		private EnumBombletType m_BombletType = EnumBombletType.eBombletType_Undefined;
		private EnumBombletDir m_BombletDir = EnumBombletDir.eBombletDir_Undefined;

		/// <summary>
		/// Gizmos borrowed from HexagonGizmoManager. Each field is null while unused, and the
		/// matching Return method puts the object back and clears the field.
		/// </summary>
		private GameObject m_gameObjectBombletEye = null;
		private GameObject m_gameObjectBombletArrow01 = null;
		private GameObject m_gameObjectBombletArrow02 = null;
		private GameObject m_gameObjectBombletArrow03 = null;
		private uint m_unIdleAniStyle = (uint)GameMain.IdleAniStyle.AniStyle_Undefined;

		public HexagonItem(int nLevel)
		{
			m_nLevel = nLevel;
			int nForeLevel = nLevel;
            // Levels outside 1–7 borrow the nearest prefab. For example, level 9 uses the level-7
            // prefab, while Level still reports 9 and the pool files the item under 9.
            nForeLevel = Mathf.Clamp(nForeLevel, 1, 7);
			Object foreObject = HexagonItemPool.GetPrefabHexagon(nForeLevel);
			// Returns early and leaves the cached game object and transform null. SetActive checks
			// for that case.
			if(foreObject == null)
			{
				return;
			}

			m_gameObjectCached = Object.Instantiate(foreObject, Vector3.zero, Quaternion.identity) as GameObject;
			m_transformCached = m_gameObjectCached.transform;

			m_transformCached.parent = UnityGameEntry.Instance.MapHexagonRoot;
			m_transformCached.localScale = Vector3.one;
			m_transformCached.localPosition = Vector3.zero;

			// The body animation component is taken from the prefab's child named guodong. Every
			// method that plays body clips checks this field for null first.
			m_animBehaviour = m_transformCached.Find ("guodong").gameObject.GetComponent<SpineAnimBaseBehaviour>();

			// The selection sprite is found by child name and starts hidden. CreateHexagonItem
			// hides it again each time the item is reused.
			m_gameObjectSelected = m_transformCached.Find("SpriteSelected").gameObject;
			if (null != m_gameObjectSelected) {
				m_gameObjectSelected.SetActive (false);
			} else {
				XLog.Log.Error ("null == SpriteSelected");
			}
		}

		/// <summary>
		/// Shows or hides the whole hex object, including any attached eye and arrows, because they
		/// are its children. Does nothing if no prefab was found.
		/// </summary>
		public void SetActive(bool bActive)
		{
			if( m_gameObjectCached != null )
			{
				m_gameObjectCached.SetActive(bActive);
			}
		}

		/// <summary>
		/// Maps bomblet type and direction to an eye animation and to the arrows that should show.
		/// Small shows one arrow, Middle shows two with wait4, Big shows all three with wait5, and
		/// Undefined returns every gizmo. Example: Middle at Angle60 plays wait4 with arrows 1 and
		/// 3 and returns arrow 2.
		/// </summary>
		public void UpdateBombletAni()
		{
			switch ( BombletType ) {
			case EnumBombletType.eBombletType_Small:
				switch (BombletDir)
				{
				case EnumBombletDir.eBombletDir_Angle0:
					InitGizmo("wait1", true, false, false);
					break;
				case EnumBombletDir.eBombletDir_Angle60:
					InitGizmo("wait3", false, true, false);
					break;
				case EnumBombletDir.eBombletDir_Angle120:
					InitGizmo("wait2", false, false, true);
					break;
				// A defined type with an undefined direction only logs an error and leaves the
				// current gizmos as they are.
				default:
					XLog.Log.Error("when call the setBombType,the BombDir is null");
					break;
				}
				break;
			case EnumBombletType.eBombletType_Middle:
				switch (BombletDir)
				{
				case EnumBombletDir.eBombletDir_Angle0:
					InitGizmo("wait4", false, true, true);
					break;
				case EnumBombletDir.eBombletDir_Angle60:
					InitGizmo("wait4", true, false, true);
					break;
				case EnumBombletDir.eBombletDir_Angle120:
					InitGizmo("wait4", true, true, false);
					break;
				default:
					XLog.Log.Error("when call the setBombType,the BombDir is null");
					break;
				}
				break;
			case EnumBombletType.eBombletTyp_Big:
				InitGizmo("wait5", true, true, true);
				break;
			case EnumBombletType.eBombletType_Undefined:
				ReturnGizmoToPool ();
				break;
			default:
				break;
			}
		}

        /// <summary>
        /// 到达相邻的同等的hex时动画
        /// </summary>
        public void PlayMergeAni()
        {
            // Plays the merge clip once on the body, with no looping.
            if (null != m_animBehaviour) {
                m_animBehaviour.SetAnim("Merge_Ani", false, 0);
            }
        }

		/// <summary>
		/// Plays the body game-over clip, optionally looping. When a bomblet is set, it also plays
		/// an eye clip named GameOver_Ani followed by the type's integer value, but only while the
		/// eye is active in the hierarchy.
		/// </summary>
		public void PlayGameOverAni(bool loop = false)
		{
			if (null != m_animBehaviour) {
				m_animBehaviour.SetAnim("GameOver_Ani", loop, 0);

				if (BombletType != EnumBombletType.eBombletType_Undefined)
				{
					string strAnimName= string.Format("GameOver_Ani{0}", ((int)BombletType).ToString ());
					if (m_animEyeBehaviour != null && m_gameObjectBombletEye.activeInHierarchy)
					{
						m_animEyeBehaviour.SetAnim(strAnimName, loop, 0);
					}
				}
			}
		}

        /// <summary>
        /// 节点创建时的动画
        /// </summary>
        public void ResetAnim()
        {
            if (null != m_animBehaviour) {
                // Restarts the body animation through the behaviour's ResetAnim; it does not
                // change the eye or the arrows.
                m_animBehaviour.ResetAnim();
            }
        }

        public void PlayIdleAni()
        {
            if (null != m_animBehaviour)
            {
				// The int overload of Random.Range excludes its upper bound, so nRandom is 0, 1 or
				// 2 with equal chance. A value of 0 keeps Idle01 and style 01.
				int nRandom = Random.Range(0, 3);
				string strIdleAni = "Idle01_Ani";
				m_unIdleAniStyle = (uint)GameMain.IdleAniStyle.AniStyle_01;

				if(nRandom == 1)
				{
					strIdleAni = "Idle02_Ani";
					IdleAniStyle = (uint)GameMain.IdleAniStyle.AniStyle_02;
				}
				else if(nRandom == 2)
				{
					strIdleAni = "Idle03_Ani";
					IdleAniStyle = (uint)GameMain.IdleAniStyle.AniStyle_03;
				}

                m_animBehaviour.SetAnim(strIdleAni, false, 0);

				if(BombletType != EnumBombletType.eBombletType_Undefined)
				{
					// Builds the name from Idle0, the stored style value, _Ani and the bomblet
					// type's integer value, so the eye's idle clip matches the body's.
					string strAnimName= string.Format("Idle0{0}_Ani{1}", IdleAniStyle.ToString(), ((int)BombletType).ToString ());
					if (m_animEyeBehaviour != null && m_gameObjectBombletEye.activeInHierarchy)
					{
						m_animEyeBehaviour.SetAnim(strAnimName, false, 0);

                        // After the one-off idle clip, a coroutine on the game entry switches the
                        // eye back to its looping wait animation one second later.
                        UnityGameEntry.Instance.StartCoroutine(DelayBackEyeWaitAnim());
					}
				}
            }
        }

        private IEnumerator DelayBackEyeWaitAnim()
        {
            // Waits one second of scaled time, then checks again, because the eye may have been
            // returned to the pool in the meantime, which clears m_animEyeBehaviour.
            yield return new WaitForSeconds(1.0f);
            if (m_animEyeBehaviour != null && m_gameObjectBombletEye.activeInHierarchy)
            {
                m_animEyeBehaviour.SetAnim(m_strEyeName, true, 0);
            }
        }

        /// <summary>
        /// 当拖拽hex时动画
        /// </summary>
        public void OnDrag()
        {
            if (null != m_animBehaviour) {
                // Plays the drag clip once on the body.
                m_animBehaviour.SetAnim("Drag_Ani", false, 0);
            }
        }

        /// <summary>
        /// 当拖拽松开时动画
        /// </summary>
        public void OnDragRelease()
        {
            if (null != m_animBehaviour) {
                // Plays the drag-release clip once on the body.
                m_animBehaviour.SetAnim("DragRelease_Ani", false, 0);
            }
        }

		//初始化Gizmo
		private void InitGizmo(string strEyeAnimName, bool bArrow1, bool bArrow2, bool bArrow3)
		{
			// The eye is taken first, and its animation name is stored for DelayBackEyeWaitAnim.
			// For each arrow slot, a true flag borrows an arrow and starts its clip, and a false
			// flag hands back whatever that slot holds. Slots 1, 2 and 3 use the clips JT, JT3 and
			// JT2.
			InitEye (strEyeAnimName);
			m_strEyeName = strEyeAnimName;

			//初始化3个箭头
			if (bArrow1) {
				m_gameObjectBombletArrow01 = GetInitedArrow ("JT");
			} else {
				ReturnArrow1ToPool ();
			}

			if (bArrow2) {
				m_gameObjectBombletArrow02 = GetInitedArrow ("JT3");
			} 
			else {
				ReturnArrow2ToPool ();
			}

			if (bArrow3) {
				m_gameObjectBombletArrow03 = GetInitedArrow ("JT2");
			} 
			else {
				ReturnArrow3ToPool ();
			}
		}

		//初始化眼睛
		private void InitEye(string strEyeAnimName)
		{
			// Gets null only if the eye prefab failed to load; in that case no eye is attached and
			// the eye fields are left as they were.
			GameObject gameObjectEye = Singleton<HexagonGizmoManager>.singleton.GetEyeFromPool ();
			if (gameObjectEye != null) {
				// Parents the eye to this hex at zero offset and unit scale, so it moves and hides
				// with the hex.
				gameObjectEye.transform.parent = m_transformCached;
				gameObjectEye.transform.localPosition = Vector3.zero;
				gameObjectEye.transform.localScale = Vector3.one;
				gameObjectEye.SetActive (true);

				//初始化眼睛动画
				if (gameObjectEye.transform.childCount > 0) {
					Transform trChildEye = gameObjectEye.transform.GetChild (0);
					if (trChildEye != null) {
						m_animEyeBehaviour = trChildEye.GetComponent<SpineAnimBaseBehaviour> ();
						if (m_animEyeBehaviour != null && trChildEye.gameObject.activeInHierarchy) {
							m_animEyeBehaviour.ResetAnim ();
							m_animEyeBehaviour.SetAnim (strEyeAnimName, true, 0);
						}
					}
				}

				// Stored so that ReturnEyeToPool and the idle and game-over checks can find this
				// eye later.
				m_gameObjectBombletEye = gameObjectEye;
			}
		}

		//返回初始化后的Arrow
		private GameObject GetInitedArrow(string strAnimName)
		{
			GameObject gameObjectArrow = Singleton<HexagonGizmoManager>.singleton.GetArrowFromPool();
			if (gameObjectArrow != null) {
				// Parents the arrow to this hex the same way as the eye. Its first child, if
				// active, is reset and set to loop the given clip.
				gameObjectArrow.transform.parent = m_transformCached;
				gameObjectArrow.transform.localPosition = Vector3.zero;
				gameObjectArrow.transform.localScale = Vector3.one;
				gameObjectArrow.SetActive (true);
				
				//初始化箭头动画
				if (gameObjectArrow.transform.childCount > 0) {
					Transform trChildArrow = gameObjectArrow.transform.GetChild (0);
					if (trChildArrow != null) {
						SpineAnimBaseBehaviour animBehaviour = trChildArrow.GetComponent<SpineAnimBaseBehaviour>();
						if (animBehaviour != null && trChildArrow.gameObject.activeInHierarchy)  {
							animBehaviour.ResetAnim ();
							animBehaviour.SetAnim (strAnimName, true, 0);
						}
					}
				}
			}
			return gameObjectArrow;
		}

		//返回初始化眼睛到管理器
		private void ReturnEyeToPool()
		{
			// Hides the eye before handing it back, since the manager's return leaves the active
			// state alone. Clears both references so later animation calls skip the eye.
			if (m_gameObjectBombletEye != null) {
				m_gameObjectBombletEye.SetActive (false);
				Singleton<HexagonGizmoManager>.singleton.ReturnEyeToPool (m_gameObjectBombletEye);
				m_gameObjectBombletEye = null;
				m_animEyeBehaviour = null;
			}
		}

		private void ReturnArrow1ToPool()
		{
			// Each arrow slot is returned on its own, so UpdateBombletAni can drop one arrow while
			// keeping the others.
			if (m_gameObjectBombletArrow01 != null) {
				m_gameObjectBombletArrow01.SetActive (false);
				Singleton<HexagonGizmoManager>.singleton.ReturnArrowToPool (m_gameObjectBombletArrow01);
				m_gameObjectBombletArrow01 = null;
			}
		}

		private void ReturnArrow2ToPool()
		{
			if (m_gameObjectBombletArrow02 != null) {
				m_gameObjectBombletArrow02.SetActive (false);
				Singleton<HexagonGizmoManager>.singleton.ReturnArrowToPool (m_gameObjectBombletArrow02);
				m_gameObjectBombletArrow02 = null;
			}
		}

		private void ReturnArrow3ToPool()
		{
			if (m_gameObjectBombletArrow03 != null) {
				m_gameObjectBombletArrow03.SetActive (false);
				Singleton<HexagonGizmoManager>.singleton.ReturnArrowToPool (m_gameObjectBombletArrow03);
				m_gameObjectBombletArrow03 = null;
			}
		}

		public void ReturnGizmoToPool()
		{
			// Slots that are already empty are skipped, so the pool can call this every time an
			// item is issued or taken back.
			ReturnEyeToPool ();
			ReturnArrow1ToPool ();
			ReturnArrow2ToPool ();
			ReturnArrow3ToPool ();
		}
	}
}
