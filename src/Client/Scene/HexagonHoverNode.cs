/*
 * Wraps one hover behaviour with a hex position and a level, and places it under the map hexagon
 * root. Setting Pos updates the stored position and moves the behaviour. Setting Level also passes
 * the new value on to the behaviour.
 */
using UnityEngine;
using Client.GameMain;
using Common;

namespace Client.Scene
{
	class HexagonHoverNode
	{
		private HexagonHoverBehaviour m_hexagonHoverBehaviour = null;
        private int m_nLevel;
        /// <summary>
        /// Starts at CVector3.MaxValue. It is updated through CopyFrom rather than replaced, and
        /// each update is followed by UpdatePos.
        /// </summary>
        private CVector3 m_pos = new CVector3(CVector3.MaxValue);

        public CVector3 Pos
        {
            get { return m_pos; }
            set { m_pos.CopyFrom(value); UpdatePos(); }
        }

		public HexagonHoverNode(int nLevel, CVector3 hexPos, HexagonHoverBehaviour behaviour)
		{
            m_nLevel = nLevel;
			m_hexagonHoverBehaviour = behaviour;
			// Resets the local transform under the root so that UpdatePos supplies the only
			// offset.
			m_hexagonHoverBehaviour.TransformCached.parent = UnityGameEntry.Instance.MapHexagonRoot;
			m_hexagonHoverBehaviour.TransformCached.localPosition = Vector3.zero;
			m_hexagonHoverBehaviour.TransformCached.localEulerAngles = Vector3.zero;
			m_hexagonHoverBehaviour.TransformCached.localScale = Vector3.one;
			
			m_hexagonHoverBehaviour.Level = m_nLevel;
			m_pos.CopyFrom(hexPos);
			UpdatePos();

		}

        public int Level
        {
            set { m_nLevel = value; m_hexagonHoverBehaviour.Level = m_nLevel; }
            get { return m_nLevel; }
        }

		public HexagonHoverBehaviour hexagonHoverBehaviour
		{
			get{return m_hexagonHoverBehaviour;}
		}

		private void UpdatePos()
		{
			Vector3 v3 = Hexagon.GetHex3DPos(m_pos, Space.Self);
			// Sets a fixed local z of 5 on every hover marker, replacing the z that GetHex3DPos
			// returned.
			v3.z = 5;
			m_hexagonHoverBehaviour.TransformCached.localPosition = v3;
		}
	}
}
