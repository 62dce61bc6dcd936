using UnityEngine;

namespace Common
{
    /// <summary>
    /// Pointy-top hexagon geometry of the board under UnityGameEntry.MapHexagonRoot.
    /// Horizontal neighbours are HexagonDistance apart, diagonal ones (0.5 D, 1.5 S) apart.
    /// The up-left neighbour keeps X (the pieces' 120 degree direction), the up-right one keeps Y
    /// (240 degrees), as SceneManager.CheckEmptySpace pairs them.
    /// </summary>
    public static class Hexagon
    {
        public static readonly float HexagonSideLength = 48.5f;
        public static readonly float HexagonDistance = HexagonSideLength * Mathf.Sqrt(3f);

        public static Vector3 GetHex3DPos(CVector3 pos, Space space = Space.Self)
        {
            // U grows upwards row by row, X to the left.
            Vector3 local = new Vector3(-HexagonDistance * (pos.m_nX + pos.m_nU * 0.5f), 1.5f * HexagonSideLength * pos.m_nU, 0);
            if (Space.World == space && null != UnityGameEntry.Instance && null != UnityGameEntry.Instance.MapHexagonRoot)
            {
                return UnityGameEntry.Instance.MapHexagonRoot.TransformPoint(local);
            }
            return local;
        }

        /// <summary>
        /// The cell under a world position, as the two arguments of CVector3(nU, nX).
        /// </summary>
        public static bool GetHexIndexByPos(Vector2 worldPos, out int nU, out int nX)
        {
            Vector3 local = worldPos;
            if (null != UnityGameEntry.Instance && null != UnityGameEntry.Instance.MapHexagonRoot)
            {
                local = UnityGameEntry.Instance.MapHexagonRoot.InverseTransformPoint(worldPos);
            }
            float u = local.y / (1.5f * HexagonSideLength);
            float x = -local.x / HexagonDistance - u * 0.5f;
            float y = -x - u;
            // Cube rounding: the axis with the largest rounding error is derived from the others.
            int rx = Mathf.RoundToInt(x);
            int ry = Mathf.RoundToInt(y);
            int ru = Mathf.RoundToInt(u);
            float dx = Mathf.Abs(rx - x);
            float dy = Mathf.Abs(ry - y);
            float du = Mathf.Abs(ru - u);
            if (dx > dy && dx > du)
            {
                rx = -ry - ru;
            }
            else if (du >= dy)
            {
                ru = -rx - ry;
            }
            nU = ru;
            nX = rx;
            return true;
        }
    }
}
