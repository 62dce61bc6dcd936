using System.Collections.Generic;
using Common;

namespace Client.Scene
{
    /// <summary>
    /// The board shape: every cube cell within 3 of the centre (37 cells), kept as [x][y] -> cell.
    /// </summary>
    class HexagonManager : Singleton<HexagonManager>
    {
        // Board radius in cells from the centre.
        private const int m_nRadius = 3;

        // Cube steps to the six neighbours, as (x, y, u).
        private static readonly int[,] s_arrNearBy = new int[,]
        {
            { 1, -1, 0 }, { 1, 0, -1 }, { 0, 1, -1 }, { -1, 1, 0 }, { -1, 0, 1 }, { 0, -1, 1 }
        };

        private Dictionary<int, Dictionary<int, CVector3>> m_dicAllMapHexPos = new Dictionary<int, Dictionary<int, CVector3>>();

        public Dictionary<int, Dictionary<int, CVector3>> DicAllMapHexPos
        {
            get { return m_dicAllMapHexPos; }
        }

        public void Init()
        {
            m_dicAllMapHexPos.Clear();
            for (int nX = -m_nRadius; nX <= m_nRadius; ++nX)
            {
                Dictionary<int, CVector3> dicY = new Dictionary<int, CVector3>();
                for (int nY = -m_nRadius; nY <= m_nRadius; ++nY)
                {
                    int nU = -nX - nY;
                    if (nU < -m_nRadius || nU > m_nRadius)
                    {
                        continue;
                    }
                    dicY.Add(nY, new CVector3(nX, nY, nU));
                }
                m_dicAllMapHexPos.Add(nX, dicY);
            }
        }

        /// <summary>
        /// True when the position is a cell of the board (all three coordinates must match).
        /// </summary>
        public bool IsExistHexPos(CVector3 hexPos)
        {
            if (null == hexPos)
            {
                return false;
            }
            Dictionary<int, CVector3> dicY = null;
            CVector3 cell = null;
            if (!m_dicAllMapHexPos.TryGetValue(hexPos.m_nX, out dicY) || !dicY.TryGetValue(hexPos.m_nY, out cell))
            {
                return false;
            }
            return cell.Equals(hexPos);
        }

        /// <summary>
        /// The board cells next to the position (up to six), as the board's own cell objects.
        /// </summary>
        public List<CVector3> GetNearByHexPos(CVector3 hexPos)
        {
            List<CVector3> listHexPos = new List<CVector3>(6);
            for (int i = 0; i < s_arrNearBy.GetLength(0); ++i)
            {
                int nX = hexPos.m_nX + s_arrNearBy[i, 0];
                int nY = hexPos.m_nY + s_arrNearBy[i, 1];
                Dictionary<int, CVector3> dicY = null;
                CVector3 cell = null;
                if (m_dicAllMapHexPos.TryGetValue(nX, out dicY) && dicY.TryGetValue(nY, out cell))
                {
                    listHexPos.Add(cell);
                }
            }
            return listHexPos;
        }
    }
}
