/*
 * Checks the board geometry in the test process itself, without the player. It covers the step
 * distance between cube-coordinate cells, the CVector3 constructors, and mapping between cells and
 * world positions both ways. It also covers the radius-3 board that HexagonManager builds. The
 * tests that use the static HexagonManager.singleton call Init first, and the assembly setting
 * runs tests one at a time.
 */
using Client.Scene;
using Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The board geometry every placement, merge and tool rests on.
    /// </summary>
    public class HexagonTests
    {
        [Fact]
        public void DistanceCountsStepsBetweenCells()
        {
            // The expected distances are 0 for the same cell and 1 for an adjacent cell. Opposite
            // corners, which differ by 6 in two coordinates, are 6 apart.
            Assert.Equal(0u, CVector3.CalDistance(new CVector3(1, -1, 0), new CVector3(1, -1, 0)));
            Assert.Equal(1u, CVector3.CalDistance(new CVector3(0, 0, 0), new CVector3(1, 0, -1)));
            Assert.Equal(3u, CVector3.CalDistance(new CVector3(-3, 0, 3), new CVector3(0, 0, 0)));
            Assert.Equal(6u, CVector3.CalDistance(new CVector3(-3, 0, 3), new CVector3(3, 0, -3)));
        }

        [Fact]
        public void TwoArgumentCellsLieOnOneRow()
        {
            // The tutorial's first cells (0,-1) and (0,1) must share a horizontal row.
            CVector3 a = new CVector3(0, -1);
            // The two-argument constructor must still produce coordinates that sum to zero.
            CVector3 b = new CVector3(0, 1);
            Assert.Equal(0, a.m_nX + a.m_nY + a.m_nU);
            Assert.Equal(a.m_nU, b.m_nU);
            // Cells with the same m_nU have the same height; the comparison is to 3 decimal
            // places.
            Assert.Equal(Hexagon.GetHex3DPos(a).y, Hexagon.GetHex3DPos(b).y, 3);
            // The two-argument form (0,1) equals the three-argument (1,-1,0), so its two arguments
            // are not simply the first two of the three.
            Assert.Equal(new CVector3(1, -1, 0), new CVector3(0, 1));
        }

        [Fact]
        public void NeighboursAreOneHexagonDistanceApart()
        {
            HexagonManager.singleton.Init();
            CVector3 centre = new CVector3(0, 0, 0);
            var neighbours = HexagonManager.singleton.GetNearByHexPos(centre);
            // An inner cell has six neighbours. Each is one step away and exactly HexagonDistance
            // away in world space.
            Assert.Equal(6, neighbours.Count);
            foreach (CVector3 n in neighbours)
            {
                Assert.Equal(1u, CVector3.CalDistance(centre, n));
                float d = Vector3.Distance(Hexagon.GetHex3DPos(centre), Hexagon.GetHex3DPos(n));
                Assert.Equal(Hexagon.HexagonDistance, d, 3);
            }
            // A corner cell of the radius-3 board has three neighbours on the board.
            Assert.Equal(3, HexagonManager.singleton.GetNearByHexPos(new CVector3(3, 0, -3)).Count);
            // A cell 4 steps out lies past the edge of the radius-3 board.
            Assert.False(HexagonManager.singleton.IsExistHexPos(new CVector3(4, -4, 0)));
        }

        [Fact]
        public void EveryCellMapsToItsPositionAndBack()
        {
            HexagonManager.singleton.Init();
            int cells = 0;
            foreach (var column in HexagonManager.singleton.DicAllMapHexPos.Values)
            {
                foreach (CVector3 cell in column.Values)
                {
                    Vector3 pos = Hexagon.GetHex3DPos(cell);
                    // A point off the centre, still inside the cell, finds the same cell.
                    Vector2 near = new Vector2(pos.x + Hexagon.HexagonSideLength * 0.4f, pos.y - Hexagon.HexagonSideLength * 0.3f);
                    Assert.True(Hexagon.GetHexIndexByPos(near, out int nU, out int nX));
                    // GetHexIndexByPos returns nU and nX in the two-argument constructor's order.
                    Assert.Equal(cell, new CVector3(nU, nX));
                    cells++;
                }
            }
            // The board holds 1 + 6 + 12 + 18 = 37 cells.
            Assert.Equal(37, cells);
        }
    }
}
