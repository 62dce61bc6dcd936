/*
 * Shows hover markers over hex positions using a list of hover nodes that only grows. ShowHover
 * tops the list up to the number of positions given. It then places and shows one marker per
 * position, up to the hexagon count in HexagonSet, and hides every marker past the position count.
 * ShowTheFirstHover and ShowTheSecondHover drive slots 0 and 1 directly. Clear hides all markers
 * without removing any, so later calls reuse the same behaviours.
 */
using System.Collections.Generic;
using Common;
using Client.GameMain;
using Client.Logic;

namespace Client.Scene
{
	internal class HexagonHoverManager : Singleton<HexagonHoverManager>
	{

		/// <summary>
		/// Grows but never shrinks. Index i holds the marker for the i-th position passed to
		/// ShowHover.
		/// </summary>
		private List<HexagonHoverNode> m_listHexHoverNode = new List<HexagonHoverNode> ();

		public void ShowHover(List<CVector3> listHexPos)
		{
            while (m_listHexHoverNode.Count < listHexPos.Count)
            {
                // New nodes start at level 1 and at CVector3.MaxValue; the loop below sets their
                // level and position.
                HexagonHoverNode item = new HexagonHoverNode(1, CVector3.MaxValue, HexagonHoverPool.CreateNewHexagonHoverBehaviour());
                m_listHexHoverNode.Add (item);
            }

            // Takes the smaller of the position count and the HexagonSet hexagon count, because
            // each marker copies its level from the hexagon at the same index. Example: with 4
            // positions and 3 hexagons, markers 0–2 are placed and shown, and marker 3 is neither
            // shown nor hidden by this call.
            int totalSize = listHexPos.Count > Singleton<HexagonSet>.singleton.ListHexagon.Count ? Singleton<HexagonSet>.singleton.ListHexagon.Count : listHexPos.Count;
			for(int i = 0; i < totalSize; i++)
            {
                HexagonItem hexItem = Singleton<HexagonSet> .singleton.ListHexagon[i];
                HexagonHoverNode hoverNode = m_listHexHoverNode[i];
				hoverNode.Level = hexItem.Level;
				hoverNode.Pos = listHexPos[i];
				hoverNode.hexagonHoverBehaviour.GameObjectCached.SetActive(true);
			}

			// Starts at the position count, not at totalSize, so only markers beyond the requested
			// positions are hidden.
			for(int i = listHexPos.Count; i < m_listHexHoverNode.Count; i++)
			{
				HexagonHoverNode hoverNode = m_listHexHoverNode[i];
				hoverNode.hexagonHoverBehaviour.GameObjectCached.SetActive(false);
			}
		}

		public void ShowTheFirstHover(HexagonNode hexagonNode)
		{
            // Slot 0 is created on first use. After that it is reused with the node's level and
            // position and made visible.
            if (m_listHexHoverNode.Count < 1)
            {
                HexagonHoverNode item = new HexagonHoverNode(hexagonNode.Level, hexagonNode.Pos, HexagonHoverPool.CreateNewHexagonHoverBehaviour());
                m_listHexHoverNode.Add(item);
                item.hexagonHoverBehaviour.GameObjectCached.SetActive(true);
            }
            else
            {
                HexagonHoverNode hoverNode = m_listHexHoverNode[0];
                hoverNode.Level = hexagonNode.Level;
                hoverNode.Pos = hexagonNode.Pos;
                hoverNode.hexagonHoverBehaviour.GameObjectCached.SetActive(true);
            }
		}

		public void ShowTheSecondHover(HexagonNode hexagonNode, CVector3 pos)
		{
            // If the list is empty, slot 0 is first filled with the same level and position, but
            // it is not activated here. Only slot 1 is shown.
            if (m_listHexHoverNode.Count < 1)
            {
                m_listHexHoverNode.Add(new HexagonHoverNode(hexagonNode.Level, pos, HexagonHoverPool.CreateNewHexagonHoverBehaviour()));
            }
            if (m_listHexHoverNode.Count < 2)
            {
                HexagonHoverNode item = new HexagonHoverNode(hexagonNode.Level, pos, HexagonHoverPool.CreateNewHexagonHoverBehaviour());
                m_listHexHoverNode.Add(item);
                item.hexagonHoverBehaviour.GameObjectCached.SetActive(true);
            }
            else
            {
                HexagonHoverNode hoverNode = m_listHexHoverNode[1];
                hoverNode.Level = hexagonNode.Level;
                hoverNode.Pos = pos;
                hoverNode.hexagonHoverBehaviour.GameObjectCached.SetActive(true);
            }
		}

		/// <summary>
		/// Hides every marker but keeps them all in the list for reuse.
		/// </summary>
		public void Clear()
		{
			for(int i = 0; i < m_listHexHoverNode.Count; i++)
			{
				HexagonHoverNode hoverNode = m_listHexHoverNode[i];
				hoverNode.hexagonHoverBehaviour.GameObjectCached.SetActive(false);
			}
		}
	}
}
