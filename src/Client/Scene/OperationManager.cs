using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Common;
using Client.Logic;
using Client.UI;

namespace Client.Scene
{
    /// <summary>
    /// Placement of the dragged piece: finds the board cell under each of its tiles, keeps them
    /// in ListHexagonPos (tile i on cell i) only when the whole piece can be dropped there, and
    /// shows the hover ghosts on those cells.
    /// </summary>
    class OperationManager : Singleton<OperationManager>
    {
        private List<CVector3> m_listHexagonPos = new List<CVector3>();

        /// <summary>
        /// Cells of the current drop, one per tile in HexagonSet order; empty when the drop is not
        /// valid.
        /// </summary>
        public List<CVector3> ListHexagonPos
        {
            get { return m_listHexagonPos; }
        }

        /// <summary>
        /// worldPos is the new world position of the piece's base (DlgController.BaseTrans).
        /// </summary>
        public void OnDrag(Vector3 worldPos)
        {
            m_listHexagonPos.Clear();

            List<HexagonItem> listItem = HexagonSet.singleton.ListHexagon;
            Transform transBase = DlgController.singleton.BaseTrans;
            bool bCheckTarget = GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Tutorial
                && TutorialManager.singleton.NeedCheckTarget();

            List<CVector3> listPos = new List<CVector3>();
            bool bValid = listItem.Count > 0 && null != transBase;
            for (int i = 0; bValid && i < listItem.Count; ++i)
            {
                // The tile keeps its offset from the base, including the pair's current rotation.
                Vector3 tilePos = worldPos + (listItem[i].TransformCached.position - transBase.position);
                int nU = 0;
                int nX = 0;
                if (!Hexagon.GetHexIndexByPos(new Vector2(tilePos.x, tilePos.y), out nU, out nX))
                {
                    bValid = false;
                    break;
                }

                CVector3 pos = new CVector3(nU, nX);
                // Every tile needs a free board cell. In the tutorial the last tile must also lie on
                // one of the step's cells: the scripted piece's partner goes beside them.
                if (!SceneManager.singleton.CanPlaceHexagon(pos)
                    || (bCheckTarget && i == listItem.Count - 1 && !TutorialManager.singleton.CheckTargetPosition(pos)))
                {
                    bValid = false;
                    break;
                }
                listPos.Add(pos);
            }

            if (bValid)
            {
                m_listHexagonPos.AddRange(listPos);
            }

            // An empty list hides every ghost.
            HexagonHoverManager.singleton.ShowHover(m_listHexagonPos);
        }

        /// <summary>
        /// Called after the drop has been handled: forgets the cells and hides the ghosts.
        /// </summary>
        public void OnDragRelease()
        {
            m_listHexagonPos.Clear();
            HexagonHoverManager.singleton.Clear();
        }
    }
}
