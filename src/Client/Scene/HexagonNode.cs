/*
 * Represents one occupied hex: its level, its hex position, the HexagonItem that draws it and an
 * optional bomblet. The constructor attaches and places the item, and for levels 3 to 6 applies
 * the given bomblet type and direction. SetBombType chooses the type from the merge round and
 * picks a random direction. Both values are mirrored into the item, and its gizmos are refreshed.
 * The getters log an error if the node and the item no longer agree. CreatBombletItem must run
 * before BombletItemTrigger, and nodes compare by level alone.
 */
using System;
using UnityEngine;
using Utility.Export;
using Common;

namespace Client.Scene
{
    class HexagonNode : IComparable<HexagonNode>
    {
        /// <summary>
        /// Set only in the constructor; there is no setter, so the node stays at one hex.
        /// </summary>
        private CVector3 m_pos = new CVector3(CVector3.MaxValue);

        public CVector3 Pos
        {
            get { return m_pos; }
        }

		public int Level{get{return m_nLevel;}}
		/// <summary>
		/// The setter writes both the node field and the item, so the two stay equal. The getter
		/// logs an error if anything else has changed the item's value.
		/// </summary>
		public EnumBombletType BombletType
        {
            get
            {
				if( m_BombletType != m_hexagonItem.BombletType )
					XLog.Log.Error("m_BombletType != m_hexagonItem.BombletType:    BombletType = " + m_BombletType + "   m_hexagonItem.BombletType = " + m_hexagonItem.BombletType);
                return m_BombletType; 
            }
            private set 
            {
				m_BombletType = value;
				m_hexagonItem.BombletType = value;
            }
        }
        public EnumBombletDir BombletDir
        {
            get 
            {
				if(m_BombletDir != m_hexagonItem.BombletDir)
					XLog.Log.Error( "m_BombletDir != m_hexagonItem.BombletDir  m_BombletDir=" + m_BombletDir + "    m_hexagonItem.BombletDir"+ m_hexagonItem.BombletDir);

				return m_BombletDir; 
            }
            private set 
            {
                m_BombletDir = value;
				m_hexagonItem.BombletDir = value;
            }
        }

		public HexagonItem hexagonItem
		{
			get{ return m_hexagonItem; }
		}

		public BombletItem BombletItem
		{
			get{ return m_BombletItem; }
		}

        private EnumBombletType m_BombletType = EnumBombletType.eBombletType_Undefined;
        private EnumBombletDir m_BombletDir = EnumBombletDir.eBombletDir_Undefined;

		private HexagonItem m_hexagonItem = null;
        private BombletItem m_BombletItem = null;
        private int m_nLevel;
		private IXLog m_log = XLog.GetLog<HexagonNode>();

        public HexagonNode(int nLevel, CVector3 hexPos, HexagonItem hexItem, 
                           EnumBombletType bombType = EnumBombletType.eBombletType_Undefined, 
                           EnumBombletDir bombDir = EnumBombletDir.eBombletDir_Undefined)
        {
            m_nLevel = nLevel;

			m_hexagonItem = hexItem;
			// A pooled item may still carry an old transform, so its parent, rotation and scale
			// are reset before it is positioned.
			m_hexagonItem.TransformCached.parent = UnityGameEntry.Instance.MapHexagonRoot;
			
			m_hexagonItem.TransformCached.localPosition = Vector3.zero;
			m_hexagonItem.TransformCached.localEulerAngles = Vector3.zero;
			m_hexagonItem.TransformCached.localScale = Vector3.one;
			
			m_pos.CopyFrom(hexPos);
			UpdatePos();
			
			// Only levels 3–6 carry bomblets. For other levels the node stays Undefined, and no
			// gizmo update runs here.
			if( m_nLevel >= 3 && m_nLevel < 7 )
			{
				BombletType = bombType;
				BombletDir = bombDir;
				m_hexagonItem.UpdateBombletAni();
			}
        }

        /// <summary>
        /// 根据当前的Merger轮数分配BombType
        /// </summary>
		public void SetBombType(ushort MergeRound)
		{
			// Merge round 1 gives no bomblet, round 2 Small, round 3 Middle, and round 4 or above
			// Big. Round 0 only logs an error and keeps the previous type. Example: a level-4 node
			// at round 3 becomes Middle and then takes one of three directions.
			if (Level >= 3 && Level < 7)
			{
				if (MergeRound == 1)
					BombletType = EnumBombletType.eBombletType_Undefined;
				else if(MergeRound == 2)
					BombletType = EnumBombletType.eBombletType_Small;
				else if(MergeRound == 3)
					BombletType = EnumBombletType.eBombletType_Middle;
				else if(MergeRound >= 4)
					BombletType = EnumBombletType.eBombletTyp_Big;
				else  //bombMergeTimes <1 时
					XLog.Log.Error("MergeRound value is illogical,MergeRound == " + MergeRound);

				if( BombletType != EnumBombletType.eBombletType_Undefined )
				{
	                // Each of the three directions is equally likely, because the upper bound of
	                // the int Random.Range is excluded.
	                switch (UnityEngine.Random.Range(0, 3))
					{
					case 0:
						BombletDir = EnumBombletDir.eBombletDir_Angle0;
						break;
					case 1:
						BombletDir = EnumBombletDir.eBombletDir_Angle60;
						break;
					case 2:
						BombletDir = EnumBombletDir.eBombletDir_Angle120;
	                    break;
	                default:
	                    XLog.Log.Error("SetBombType.random is not 0,1,2");
	                    break;
	                }
				}
				else
					BombletDir = EnumBombletDir.eBombletDir_Undefined;
			}
			else
			{
				// Levels outside 3–6 always end up with no bomblet, whatever the round.
				BombletType = EnumBombletType.eBombletType_Undefined;
				BombletDir = EnumBombletDir.eBombletDir_Undefined;
			}

			// Runs in every branch, so clearing a bomblet also returns the item's eye and arrows.
			m_hexagonItem.UpdateBombletAni();
		}

        public void CreatBombletItem()
        {
            // The BombletItem is built from the current Pos, BombletType and BombletDir and starts
            // hidden.
            m_BombletItem = new BombletItem(Pos, BombletType, BombletDir);

            //初始化未激活状态
            this.BombletItem.SetActive(false);
        }

        public void SetActive(bool bActive)
        {
            if (m_hexagonItem != null)
            {
                m_hexagonItem.SetActive(bActive);
            }

            // Birth sounds play only when the node is shown, not when it is hidden.
            if (!bActive)
                return;

            // Each defined bomblet size plays its own birth sound.
            if (BombletType != EnumBombletType.eBombletType_Undefined)
            {
                switch (BombletType)
                {
                case EnumBombletType.eBombletType_Small:
                    Singleton<norleTia.Audio.AudioManager>.singleton.Play("element_bomblet01_birth");
                    break;
                case EnumBombletType.eBombletType_Middle:
                    Singleton<norleTia.Audio.AudioManager>.singleton.Play("element_bomblet02_birth");
                    break;
                case EnumBombletType.eBombletTyp_Big:
                    Singleton<norleTia.Audio.AudioManager>.singleton.Play("element_bomblet03_birth");
                    break;
                default:
                    XLog.Log.Error(string.Format("null == BombletStyle/fbbb{0}", (int)BombletType));
                    break;
                }
            }
        }

		public void BombletItemTrigger(System.Collections.Generic.List<HexagonNode>  listNode)
		{
			// Without a prior CreatBombletItem this only logs an error. Otherwise the bomblet's
			// trigger animation runs as a coroutine on the game entry.
			if (m_BombletItem == null) {
				m_log.Error ("HexagonNode has no BombletItem,but call the BombletItemMergeAndClear()");
			}
			else
				UnityGameEntry.Instance.StartCoroutine(m_BombletItem.PlayTriggerAni(listNode));
		}

        private void UpdatePos()
        {
			// Unlike the hover marker, the z from GetHex3DPos is kept as it is.
			Vector3 v3 = Hexagon.GetHex3DPos(m_pos, Space.Self);
			m_hexagonItem.TransformCached.localPosition = v3;
        }

        public int CompareTo(HexagonNode other)
        {
			// Orders by level only, so two nodes of equal level compare as 0 whatever their
			// positions, and a sort ranks nodes in ascending level.
			if (Level > other.Level)
                return 1;
            else if (Level == other.Level)
                return 0;
            else
                return -1;
        }
    }
}
