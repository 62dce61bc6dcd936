using System;

namespace Common
{
    /// <summary>
    /// Cube coordinate of a board cell: m_nX + m_nY + m_nU = 0.
    /// U is constant along a horizontal row.
    /// </summary>
    public class CVector3
    {
        public int m_nX;
        public int m_nY;
        public int m_nU;

        /// <summary>
        /// The "unset" position.
        /// </summary>
        public static readonly CVector3 MaxValue = new CVector3(int.MaxValue, int.MaxValue, int.MaxValue);

        public CVector3()
        {
        }

        /// <summary>
        /// Row (U) first, then column (X); Y follows from the sum.
        /// </summary>
        public CVector3(int nU, int nX)
        {
            m_nU = nU;
            m_nX = nX;
            m_nY = -nU - nX;
        }

        public CVector3(int nX, int nY, int nU)
        {
            m_nX = nX;
            m_nY = nY;
            m_nU = nU;
        }

        public CVector3(CVector3 other)
        {
            CopyFrom(other);
        }

        public void CopyFrom(CVector3 other)
        {
            m_nX = other.m_nX;
            m_nY = other.m_nY;
            m_nU = other.m_nU;
        }

        public bool IsValid()
        {
            return m_nX != int.MaxValue && m_nX + m_nY + m_nU == 0;
        }

        public static uint CalDistance(CVector3 a, CVector3 b)
        {
            return (uint)((Math.Abs(a.m_nX - b.m_nX) + Math.Abs(a.m_nY - b.m_nY) + Math.Abs(a.m_nU - b.m_nU)) / 2);
        }

        public override bool Equals(object obj)
        {
            CVector3 other = obj as CVector3;
            return null != other && other.m_nX == m_nX && other.m_nY == m_nY && other.m_nU == m_nU;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_nX, m_nY, m_nU);
        }

        public override string ToString()
        {
            return string.Format("({0},{1},{2})", m_nX, m_nY, m_nU);
        }
    }
}
