/*
 * Builds the hexagon piece the player places next. A piece is one hexagon or a pair, and each
 * hexagon gets a random level. Spawn returns the current piece to the pool and asks SceneManager
 * for free space and for the directions a pair can take. With no free space, Classic and Tutorial
 * modes end the game. Without the preview, the piece is built straight under the base transform.
 * With it, a coroutine moves the staged preview piece into play and then stages the next one. A
 * pair whose two levels match gets the shared highlight object.
 */
using Client.Data;
using Client.Scene;
using Client.UI;
using Common;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Client.UI.UICommon;

namespace Client.Logic
{
    /// <summary>
    /// Holds the live piece in m_listHexagon and the staged piece in m_listPreview, each with its
    /// own pair direction.
    /// </summary>
    class HexagonSet : Singleton<HexagonSet>
    {
        public List<HexagonItem> ListHexagon { get { return m_listHexagon; } }
        public EnumHexagonDirection EHexagonDirection { get { return m_eHexagonDirection; } set { m_eHexagonDirection = value; } }
        /// <summary>
        /// Reset to false whenever a new live piece is set up; set and read from outside this
        /// class.
        /// </summary>
        public bool IsDirectReverse { get { return m_bIsDirectReverse; } set { m_bIsDirectReverse = value; } }

        private bool m_bIsDirectReverse = false;
        private bool m_bUsePreview = false;

        private List<HexagonItem> m_listPreview = new List<HexagonItem>();
        private List<HexagonItem> m_listHexagon = new List<HexagonItem>();
        /// <summary>
        /// Pair direction of the staged preview piece; PushItem copies it into m_eHexagonDirection
        /// when the piece moves into play.
        /// </summary>
        private EnumHexagonDirection m_ePreviewDirection = EnumHexagonDirection.eHexagonDir_0;
        private EnumHexagonDirection m_eHexagonDirection = EnumHexagonDirection.eHexagonDir_0;

		/// <summary>
		/// Read by SpawnTwoNoPreview by direction: index 0 for eHexagonDir_120, index 1 for
		/// eHexagonDir_240, and index 2 for any other direction. A value of 2 for the chosen
		/// direction shows the clear-one item tip.
		/// </summary>
		public int[] EqualCounts = new int[3];
        /// <summary>
        /// Returns the live items to the pool first, so the old piece is gone before the new one is
        /// made; first also empties the preview.
        /// </summary>
        public void Spawn(bool first = false)
        {
            Clear();

			if (first)
				ClearPreview();

            List<EnumHexagonDirection> listEHexagonDir;
            // SpawnTwo and SpawnTwoNoPreview pick the pair's direction from the list filled here.
            bool hasEmptySpace = Singleton<SceneManager>.singleton.CheckEmptySpace(out listEHexagonDir);
            if (!hasEmptySpace)
            {
                // game over
                if(GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Classic)
                {
                    // Only Classic and Tutorial modes finish the game here; other modes take no
                    // action when the board is full.
                    GameLogicManager.singleton.Finish();
                    ClientMain.singleton.ChangeGameState(Client.Common.EnumGameState.gs_gameend);
                }
                else if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Tutorial)
                {
                    GameLogicManager.singleton.Finish();                    
                    ClientMain.singleton.ChangeGameState(Client.Common.EnumGameState.gs_gameend);
                }
            }

            // When nothing is staged yet, a preview piece is made first so PushItem has something
            // to push. Clearing the list afterwards gives SpawnItem a count of 0 inside PushItem,
            // so the next staged piece is always a single hexagon.
            if ((first || m_listPreview.Count == 0) && m_bUsePreview)
            {
				Debug.Log ("HexagonSet->Spawn() (first || m_listPreview.Count == 0) && m_bUsePreview)");
                SpawnItem(listEHexagonDir);
                listEHexagonDir.Clear();
            }

            if (m_bUsePreview)
            {
                Debug.Log("HexagonSet->Spawn() m_bUsePreview is true!");
                // The push runs as a coroutine on UnityGameEntry.Instance because it waits a frame
                // before moving the items.
                UnityGameEntry.Instance.StartCoroutine(PushItem(listEHexagonDir));
            }
            else
            {
				Debug.Log("HexagonSet->Spawn() listEHexagonDir Count is " + listEHexagonDir.Count);
                SpawnItem(listEHexagonDir);
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so half_rand is 0 to 9. A single
        /// hexagon comes 1 time in 10, or every time when no direction fits a pair. The list is
        /// never empty when a pair is chosen, which keeps the index in SpawnTwo valid.
        /// </summary>
        void SpawnItem(List<EnumHexagonDirection> listEHexagonDir)
        {
            int half_rand = UnityEngine.Random.Range(0, 10);
            if (half_rand == 0 || listEHexagonDir.Count == 0)
            {
                if (m_bUsePreview)
                    SpawnOne();
                else
                    SpawnOneNoPreview();
            }
            else
            {
                if (m_bUsePreview)
                    SpawnTwo(listEHexagonDir);
                else
                    SpawnTwoNoPreview(listEHexagonDir);
            }
        }

        /// <summary>
        /// Stages one hexagon at half scale at the centre of the preview transform, replacing
        /// whatever the preview list held.
        /// </summary>
        void SpawnOne()
        {
            int level = RandomLevel();

            if (m_listPreview == null)
                m_listPreview = new List<HexagonItem>();
            else
                m_listPreview.Clear();

            HexagonItem item = HexagonItemPool.CreateHexagonItem(level);

            item.TransformCached.parent = DlgController.singleton.PreviewTrans;
            item.TransformCached.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            item.TransformCached.localPosition = Vector3.zero;
            m_listPreview.Add(item);
        }

        /// <summary>
        /// In an unfinished tutorial that asks for a scripted respawn, the tutorial supplies the
        /// piece and its direction. Otherwise one random hexagon is placed full size at the origin
        /// of the base transform.
        /// </summary>
        void SpawnOneNoPreview()
        {
            if (!TutorialManager.singleton.IsTutorialFinished
                && GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Tutorial
                && TutorialManager.singleton.NeedConfigRespawn)
            {
                m_listHexagon = TutorialManager.singleton.GetTutorialSpawn(out m_eHexagonDirection);
                m_bIsDirectReverse = false;
                CheckAndProcessSameValue();
            }
            else
            {
                int level = RandomLevel();

                m_listHexagon = new List<HexagonItem>();

                HexagonItem item = HexagonItemPool.CreateHexagonItem(level);

                item.TransformCached.parent = DlgController.singleton.BaseTrans;
                item.TransformCached.localPosition = Vector3.zero;
                item.TransformCached.localScale = Vector3.one;
                m_listHexagon.Add(item); //m_listHexagon中只有一个元素

                // When only one empty cell is left, the clear-one tip is shown with that item's
                // gold price and the player's remaining count.
                if (SceneManager.singleton.isOnlyOneEmptySpace())
                {
                    int itemId = (int)Client.Common.EnumItemType.ItemClear;
                    int itemGold = ItemManager.singleton.GetItemInfo(itemId).dataItem.Gold;
                    int itemNum = ItemManager.singleton.GetItemInfo(itemId).number;
                    DlgController.singleton.showClearOneTipNum++;
                    DlgController.singleton.showTip(DlgController.singleton.uiBehaviour.m_ItemClearOneTip, itemGold, itemNum, itemId);
                }
            }
        }

        /// <summary>
        /// Picks a random direction from the list and stages two random hexagons at half scale in
        /// the preview, placed around its centre by GetPosByDirection.
        /// </summary>
        void SpawnTwo(List<EnumHexagonDirection> listEHexagonDir)
        {
            int rand_dir = UnityEngine.Random.Range(0, listEHexagonDir.Count);
            m_ePreviewDirection = listEHexagonDir[rand_dir];

            if (m_listPreview == null)
                m_listPreview = new List<HexagonItem>();
            else
                m_listPreview.Clear();

            int level1 = RandomLevel();
            HexagonItem item1 = HexagonItemPool.CreateHexagonItem(level1);
            item1.TransformCached.parent = DlgController.singleton.PreviewTrans;
            item1.TransformCached.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            m_listPreview.Add(item1);

            int level2 = RandomLevel();
            HexagonItem item2 = HexagonItemPool.CreateHexagonItem(level2);
            item2.TransformCached.parent = DlgController.singleton.PreviewTrans;
            item2.TransformCached.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            m_listPreview.Add(item2);

            Vector3 v1, v2;
            GetPosByDirection(m_ePreviewDirection, out v1, out v2, 0.5f);

            item1.TransformCached.localPosition = v1;
            item2.TransformCached.localPosition = v2;
        }

        /// <summary>
        /// Same tutorial branch as SpawnOneNoPreview. Otherwise builds a random pair at full scale
        /// with a random allowed direction.
        /// </summary>
        void SpawnTwoNoPreview(List<EnumHexagonDirection> listEHexagonDir)
        {
            if (!TutorialManager.singleton.IsTutorialFinished
                && GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Tutorial
                && TutorialManager.singleton.NeedConfigRespawn)
            {
                m_listHexagon = TutorialManager.singleton.GetTutorialSpawn(out m_eHexagonDirection);
                m_bIsDirectReverse = false;
                CheckAndProcessSameValue();
            }
            else
            {
                int rand_dir = UnityEngine.Random.Range(0, listEHexagonDir.Count);
                m_eHexagonDirection = listEHexagonDir[rand_dir];

                int level1 = RandomLevel();
                int level2 = RandomLevel();

                m_listHexagon = new List<HexagonItem>();

                HexagonItem item1 = HexagonItemPool.CreateHexagonItem(level1);
                item1.TransformCached.parent = DlgController.singleton.BaseTrans;
                item1.TransformCached.localScale = Vector3.one;
                m_listHexagon.Add(item1);

                HexagonItem item2 = HexagonItemPool.CreateHexagonItem(level2);
                item2.TransformCached.parent = DlgController.singleton.BaseTrans;
                item2.TransformCached.localScale = Vector3.one;
                m_listHexagon.Add(item2);

                float scale = 1f;
                int maxEqualCount = EqualCounts[2];
                // Both items sit the same distance from the origin, on opposite sides. With the
                // default direction they are at -0.5 and +0.5 HexagonDistance on x. For
                // eHexagonDir_120, item1 is at (0.25 distance, -0.75 side length) and item2 at the
                // mirror point. For eHexagonDir_240 the y signs are swapped.
                Vector3 v1 = new Vector3(Hexagon.HexagonDistance * -0.5f * scale, 0, 0);
                Vector3 v2 = new Vector3(Hexagon.HexagonDistance * 0.5f * scale, 0, 0);
                if (m_eHexagonDirection == EnumHexagonDirection.eHexagonDir_120)
                {
                    maxEqualCount = EqualCounts[0];
                    v1 = new Vector3(Hexagon.HexagonDistance * 0.25f * scale, Hexagon.HexagonSideLength * -0.75f * scale, 0);
                    v2 = new Vector3(Hexagon.HexagonDistance * -0.25f * scale, Hexagon.HexagonSideLength * 0.75f * scale, 0);
                }
                else if (m_eHexagonDirection == EnumHexagonDirection.eHexagonDir_240)
                {
                    maxEqualCount = EqualCounts[1];
                    v1 = new Vector3(Hexagon.HexagonDistance * 0.25f * scale, Hexagon.HexagonSideLength * 0.75f * scale, 0);
                    v2 = new Vector3(Hexagon.HexagonDistance * -0.25f * scale, Hexagon.HexagonSideLength * -0.75f * scale, 0);
                }

                if (maxEqualCount == 2)
                {
                    int itemId = (int)Client.Common.EnumItemType.ItemClear;
                    int itemGold = ItemManager.singleton.GetItemInfo(itemId).dataItem.Gold;
                    int itemNum = ItemManager.singleton.GetItemInfo(itemId).number;
                    DlgController.singleton.showClearOneTipNum++;
                    DlgController.singleton.showTip(DlgController.singleton.uiBehaviour.m_ItemClearOneTip, itemGold, itemNum, itemId);
                }

                item1.TransformCached.localPosition = v1;
                item2.TransformCached.localPosition = v2;
                m_bIsDirectReverse = false;
                // Runs after both items exist, so the level comparison sees the final pair.
                CheckAndProcessSameValue();
            }
        }

		/// <summary>
		/// 从预览区推进游戏区
		/// </summary>
		/// <returns>The item.</returns>
		IEnumerator PushItem(List<EnumHexagonDirection> listEHexagonDir)
        {
            // Moves the staged piece into play. The preview list still points at the same items
            // until SpawnItem at the end clears it.
            if (m_listHexagon == null)
                m_listHexagon = new List<HexagonItem>();
            else
                m_listHexagon.Clear();

			//transfer item transform parent from PreviewParent to BasePanel
            m_listHexagon.AddRange(m_listPreview);
            m_eHexagonDirection = m_ePreviewDirection;
			// Waits until the end of the frame before the items are reparented and tweened.
			yield return new WaitForEndOfFrame();

            foreach (var item in m_listHexagon)
            {
                item.TransformCached.parent = DlgController.singleton.BaseTrans;
                // Reparenting keeps each item's local values, so its world position is set back to
                // the preview's position. The tweens below then start from where the preview was
                // drawn.
                item.TransformCached.position = DlgController.singleton.PreviewTrans.position;
            }

            if (m_listHexagon.Count == 1)
            {
				// Tweens the item to full scale and to the origin in 0.2 seconds.
				UIManager.singleton.BeginTweenScale(m_listHexagon[0].GameObjectCached, 0.2f, Vector3.one);
				UIManager.singleton.BeginTweenPosition(m_listHexagon[0].GameObjectCached, 0.2f, Vector3.zero);
			}
            else if (m_listHexagon.Count >= 2)
            {
                Vector3 pos1;
                Vector3 pos2;
                // The pair's full-scale positions come from the direction copied from the preview.
                GetPosByDirection(m_eHexagonDirection, out pos1, out pos2);

				UIManager.singleton.BeginTweenScale(m_listHexagon[0].GameObjectCached, 0.2f, Vector3.one);
				UIManager.singleton.BeginTweenScale(m_listHexagon[1].GameObjectCached, 0.2f, Vector3.one);
				UIManager.singleton.BeginTweenPosition(m_listHexagon[0].GameObjectCached, 0.2f, pos1);
				UIManager.singleton.BeginTweenPosition(m_listHexagon[1].GameObjectCached, 0.2f, pos2);
            }
            m_bIsDirectReverse = false;
            // Stages the next preview piece after the current one has moved into play.
            SpawnItem(listEHexagonDir);
        }

        /// <summary>
        /// Gives a pair's two local positions, mirrored about the origin. scale shrinks both
        /// offsets; the preview passes 0.5 and full-size pieces use the default 1.
        /// </summary>
        void GetPosByDirection(EnumHexagonDirection dir, out Vector3 pos1, out Vector3 pos2, float scale = 1f)
        {
            float cScale = 1f;
            pos1 = new Vector3(Hexagon.HexagonDistance * -0.5f * cScale * scale, 0, 0);
            pos2 = new Vector3(Hexagon.HexagonDistance * 0.5f * cScale * scale, 0, 0);
            if (dir == EnumHexagonDirection.eHexagonDir_120)
            {
                pos1 = new Vector3(Hexagon.HexagonDistance * 0.25f * cScale * scale, Hexagon.HexagonSideLength * -0.75f * cScale * scale, 0);
                pos2 = new Vector3(Hexagon.HexagonDistance * -0.25f * cScale * scale, Hexagon.HexagonSideLength * 0.75f * cScale * scale, 0);
            }
            else if (dir == EnumHexagonDirection.eHexagonDir_240)
            {
                pos1 = new Vector3(Hexagon.HexagonDistance * 0.25f * cScale * scale, Hexagon.HexagonSideLength * 0.75f * cScale * scale, 0);
                pos2 = new Vector3(Hexagon.HexagonDistance * -0.25f * cScale * scale, Hexagon.HexagonSideLength * -0.75f * cScale * scale, 0);
            }
        }

        /// <summary>
        /// Picks a level from 1 up to the board's highest level, where that bound is clamped to the
        /// range 2 to 6. A maximum of 4 gives levels 1 to 4, a maximum of 0 or 1 gives 1 to 2, and
        /// 9 gives 1 to 6.
        /// </summary>
        int RandomLevel()
        {
            // get max level in the map, and random show a hexagon with level(1, max level)
            int max_l = SceneManager.singleton.GetMaxLevel();
            int len = Mathf.Clamp(max_l, 2, 6);
            int level = UnityEngine.Random.Range(1, len + 1);

            // At board level 7, configured weights replace the uniform pick. With weights
            // [40,30,30], a roll of 55 passes 40 and stops at 70, giving level 2. If the weights
            // add up to less than 100 and the roll is higher, the uniform level stays.
            if (max_l == 7)
            {
                int rand_t = UnityEngine.Random.Range(0, 100);
                int sum_t = 0;
                for (int i = 0; i < ConfigMgr.singleton.MaxLevelHexProbability.Count; i++)
                {
                    sum_t += ConfigMgr.singleton.MaxLevelHexProbability[i];
                    if (rand_t < sum_t)
                    {
                        level = i + 1;
                        break;
                    }
                }
            }

            return level;
        }

        /// <summary>
        /// One highlight object is shared. It is hidden first, then attached to the first item with
        /// its local transform reset, but only when the first two items have equal levels.
        /// </summary>
        void CheckAndProcessSameValue()
        {
            GameObject goHighlight = HexagonGizmoManager.singleton.GameObjectHexagonHighlight;
            if (null != goHighlight)
            {
                goHighlight.SetActive(false);
                if (m_listHexagon != null && m_listHexagon.Count >= 2 && m_listHexagon[0].Level == m_listHexagon[1].Level)
                {
                    goHighlight.transform.parent = m_listHexagon[0].TransformCached;
                    goHighlight.transform.localPosition = Vector3.zero;
                    goHighlight.transform.localEulerAngles = Vector3.zero;
                    goHighlight.transform.localScale = Vector3.one;
                    goHighlight.SetActive(true);

                    // The item keeps a reference to the highlight that is now its child.
                    m_listHexagon[0].GameObjectHighlight = goHighlight;
                }
            }
        }

        /// <summary>
        /// Returns each live item to HexagonItemPool before dropping the references.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_listHexagon.Count; i++)
            {
                HexagonItemPool.DeleteHexagonItem(m_listHexagon[i]);
            }
            m_listHexagon.Clear();
        }

        /// <summary>
        /// Does nothing when the preview is off, because the preview list is then left empty.
        /// </summary>
        public void ClearPreview()
        {
            if (!m_bUsePreview)
                return;

            for (int i = 0; i < m_listPreview.Count; i++)
            {
                HexagonItemPool.DeleteHexagonItem(m_listPreview[i]);
            }
            m_listPreview.Clear();
        }
    }
}
