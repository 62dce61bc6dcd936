/*
 * Queues board animations for merges, bomb blasts and bomblet triggers on a hex board, then plays
 * them in order inside a Unity coroutine. Callers record events with DoMerge, DoDestroy and
 * DoBomblet, which only append to a shared pending list. Play snapshots and clears that list and
 * starts DelayPlay. DelayPlay waits until no other show is running, animates each entry by its
 * type tag, and then shows a score popup and a graded tip. The IsMergeShowing flag is the shared
 * state that keeps shows from overlapping; the three reward coroutines also hold it while gifts
 * fly from the step-limit dialog's gift buttons. When a queued batch ends, MergeShowComplete
 * notifies the current game mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Common;
using Client.Data;
using Client.Effect;
using Client.Logic;
using Client.Logic.GameMode;
using Client.Scene;
using Client.UI;
using Client.UI.UICommon;
using Common;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using UnityEngine;
using Utility.Export;
using Object = UnityEngine.Object;

namespace Client.GameMain
{
    /// <summary>
    /// One shared instance holds the pending queue, the running flag and the last score position,
    /// so every caller in the game feeds the same show sequence.
    /// </summary>
    internal class MergeShowController : Singleton<MergeShowController>
    {
        /// <summary>
        /// Pending entries, kept in the order they were recorded. Play copies and clears this list,
        /// so new events can queue while an earlier batch is still animating.
        /// </summary>
        private readonly List<ShowData> m_listMergeShowData = new List<ShowData>();

        /// <summary>
        /// World position of the most recent merge result. DelayPlay overwrites it on every merge
        /// and later places the score popup there, so with several merges the popup appears at the
        /// last one. A batch with no merge reuses whatever position is already stored here.
        /// </summary>
        private Vector3 m_ScoreLocation = new Vector3();
        private readonly IXLog m_log = XLog.GetLog<MergeShowController>();
        /// <summary>
        /// True while any show or reward animation runs. DelayPlay polls it every 0.05 s before
        /// starting, which keeps batches from playing over each other.
        /// </summary>
        private bool m_bMergeShowing = false;
        /// <summary>
        /// Counts the merges played so far in the current batch. Play resets it, and DelayPlay uses
        /// it to add a 0.1 s gap before every merge after the first.
        /// </summary>
        private uint m_unMergeCount = 0;

        #region 消除数据

        /// <summary>
        /// Tag that DelayPlay compares to pick the animation branch and the subclass to cast each
        /// entry to.
        /// </summary>
        private enum EnumShowType
        {
            eShowType_Undefined = 0,
            eShowType_Merge = 1	,
            eShowType_Bomb,
            eShowType_Bomblet,
        }

        /// <summary>
        /// Base entry. Its tag reads Undefined, so an instance of this base class matches none of
        /// DelayPlay's branches and is passed over.
        /// </summary>
        private class ShowData
        {
            public virtual EnumShowType EShowType
            {
                get { return EnumShowType.eShowType_Undefined; }
            }
        }

        private class MergeShowData : ShowData
        {
            /// <summary>
            /// The group of tiles that merge together. DelayPlay reads element 0 to choose the
            /// merge sound, so the list must hold at least one node.
            /// </summary>
            public List<HexagonNode> listHexagonNode = null;

            /// <summary>
            /// Cell the group collapses into. It is hidden while the tiles slide in and revealed
            /// once the merge animation ends.
            /// </summary>
            public HexagonNode hexNodeResult = null;

            public override EnumShowType EShowType
            {
                get { return EnumShowType.eShowType_Merge; }
            }
        }

        private class BombShowData : ShowData
        {
            /// <summary>
            /// Tiles cleared by the blast. Each one below level 7 gets a JellyBomb effect, and all
            /// of them are returned to the item pool.
            /// </summary>
            public List<HexagonNode> listHexagonNode = null;
            /// <summary>
            /// Bomb cells. Each plays an explosion, and the position of the last one in the list
            /// becomes the origin for the line effects.
            /// </summary>
            public List<HexagonNode> listCenterHexNode;
            /// <summary>
            /// Tiles cleared along straight lines from the blast origin. When this is null, no line
            /// effects or line clears are played.
            /// </summary>
            public List<HexagonNode> listDelayNode;
            /// <summary>
            /// DelayPlay gives two values special handling. With 0 it waits one extra frame. With
            /// -1 it plays all three line effects and the line sound, whatever the delay nodes are.
            /// </summary>
            public int Direction = 0;

            public override EnumShowType EShowType
            {
                get { return EnumShowType.eShowType_Bomb; }
            }
        }

        private class BombletShowData : ShowData
        {
            /// <summary>
            /// Maps each bomblet node to the nodes it destroys. DoBomblet replaces this default
            /// dictionary with the caller's own.
            /// </summary>
            public Dictionary<HexagonNode, List<HexagonNode>> dicBombletNode = new Dictionary<HexagonNode, List<HexagonNode>>();
            public override EnumShowType EShowType
            {
                get { return EnumShowType.eShowType_Bomblet; }
            }
        }

        #endregion

        public void Play()
        {
            // With nothing queued, no coroutine starts and the running flag is left untouched.
            if (m_listMergeShowData.Count == 0)
            {
                return;
            }
            m_unMergeCount = 0;
            // The coroutine works on a copy, so clearing the queue right afterwards does not empty
            // the batch being played.
            var tmpMergeShowDatas = new List<ShowData>(m_listMergeShowData);
            // StartCoroutine runs on the game entry object, which hosts the coroutine. DelayPlay
            // runs synchronously up to its first yield before this call returns.
            UnityGameEntry.Instance.StartCoroutine(DelayPlay(tmpMergeShowDatas));
            m_listMergeShowData.Clear();
        }

        private IEnumerator DelayPlay(List<ShowData> listShowData)
        {
            // Waits for any earlier show or reward animation to clear the flag, checking every
            // 0.05 s.
            while (IsMergeShowing)
            {
                yield return new WaitForSeconds(0.05f);
            }

            IsMergeShowing = true;
            // The total score is read once, before any animation. That value feeds both the popup
            // and the tip grade at the end of the batch.
            UInt32 totalScore = ScoreManager.singleton.TotalScore;
            for (int i = 0; i < listShowData.Count; i++)
            {
                ShowData showData = listShowData[i];
                if (m_unMergeCount > 0 && showData.EShowType == EnumShowType.eShowType_Merge)
                    yield return new WaitForSeconds(0.1f);//从第二次连合开始, 每次都延迟0.1秒
                if (showData.EShowType == EnumShowType.eShowType_Merge)
                {
                    Debug.Log("showData.EShowType is " + EnumShowType.eShowType_Merge);

                    ++m_unMergeCount;

                    MergeShowData mergeShowData = showData as MergeShowData;
                    HexagonNode hexNodeResult = mergeShowData.hexNodeResult;
                    List<HexagonNode> listHexagonNode = mergeShowData.listHexagonNode;

                    // The result cell is hidden so the incoming tiles do not overlap it until the
                    // final reveal.
                    hexNodeResult.SetActive(false);
                    

                    List<HexagonNode> listNeedDelete = new List<HexagonNode>();                    

                    // Tiles three cells from the result take one step toward it and are hidden
                    // 0.05 s later; the distance-2 pass repeats this, so the group ripples inward.
                    // Example: a tile at distance 3 tweens over 0.05 s to the neighbour that
                    // GetNextHex finds at distance 2.
                    for (int nIndex = 0; nIndex < listHexagonNode.Count; nIndex++)
                    {
                        HexagonNode hexagonNode = listHexagonNode[nIndex];
                        if (CVector3.CalDistance(hexagonNode.Pos, hexNodeResult.Pos) == 3)
                        {
                            // 先找下一个移动到的位置
                            HexagonNode hexNext = GetNextHex(hexagonNode, listHexagonNode, hexNodeResult);

                            // A tile carrying a bomblet shows its bomblet item as it moves. A
                            // bomblet type with no item only logs an error.
                            if (hexagonNode.BombletType != EnumBombletType.eBombletType_Undefined)
                            {
                                //处理小型炸弹
                                if (hexagonNode.BombletItem != null)
                                {
                                    hexagonNode.BombletItem.SetActive(true);
                                }
                                else
                                {
                                    m_log.Error("HexagonNode has no BombletItem,and his BombletType is not eBombletType_Undefined");
                                }
                            }

                            // Local-space position of the next cell, which is the target handed to
                            // the tween of this tile's item.
                            Vector3 pos = Hexagon.GetHex3DPos(hexNext.Pos, Space.Self);
                            UIManager.singleton.BeginTweenPosition(hexagonNode.hexagonItem.GameObjectCached,
                                                                   0.05f,
                                                                   pos);

                            // Collected so the tile can be hidden once its short tween has had
                            // time to finish.
                            listNeedDelete.Add(hexagonNode);
                        }
                    }

                    if (listNeedDelete.Count > 0)
                    {
                        // The 0.05 s wait matches the tween length and happens only when at least
                        // one tile moved.
                        yield return new WaitForSeconds(0.05f);

                        for (int nIndex = 0; nIndex < listNeedDelete.Count; nIndex++)
                        {
                            listNeedDelete[nIndex].SetActive(false);
                        }

                        listNeedDelete.Clear();
                    }

                    // Second ring: tiles two cells out step toward the result and are hidden in
                    // the same way as the first ring.
                    for (int nIndex = 0; nIndex < listHexagonNode.Count; nIndex++)
                    {
                        HexagonNode hexagonNode = listHexagonNode[nIndex];
                        if (CVector3.CalDistance(hexagonNode.Pos, hexNodeResult.Pos) == 2)
                        {
                            // 先找下一个移动到的位置
                            HexagonNode hexNext = GetNextHex(hexagonNode, listHexagonNode, hexNodeResult);

                            if (hexagonNode.BombletType != EnumBombletType.eBombletType_Undefined)
                            {
                                //处理小型炸弹
                                if (hexagonNode.BombletItem != null)
                                {
                                    hexagonNode.BombletItem.SetActive(true);
                                }
                                else
                                {
                                    m_log.Error("HexagonNode has no BombletItem,and his BombletType is not eBombletType_Undefined");
                                }
                            }

                            Vector3 pos = Hexagon.GetHex3DPos(hexNext.Pos, Space.Self);
                            UIManager.singleton.BeginTweenPosition(hexagonNode.hexagonItem.GameObjectCached,
                                                                   0.05f,
                                                                   pos);

                            listNeedDelete.Add(hexagonNode);
                        }
                    }

                    if (listNeedDelete.Count > 0)
                    {
                        yield return new WaitForSeconds(0.05f);

                        for (int nIndex = 0; nIndex < listNeedDelete.Count; nIndex++)
                        {
                            listNeedDelete[nIndex].SetActive(false);  
                        }

                        listNeedDelete.Clear();
                    }

                    // 播放合并声音
                    HexagonNode tmpNode = listHexagonNode[0];
                    // The sound depends on the level of the first node. Levels 1 and 4 share
                    // Merge101, 2 and 5 share Merge102, and 3 and 6 share Merge103; any other
                    // level plays no sound. Example: level 5 plays Merge102.
                    if (tmpNode.Level == 1 || tmpNode.Level == 4)
                    {
                        Singleton<AudioManager>.singleton.Play(
                            Singleton<ConfigMgr>.singleton.Music_Merge101);
                    }
                    else if (tmpNode.Level == 2 || tmpNode.Level == 5)
                    {
                        Singleton<AudioManager>.singleton.Play(
                            Singleton<ConfigMgr>.singleton.Music_Merge102);
                    }
                    else if (tmpNode.Level == 3 || tmpNode.Level == 6)
                    {
                        Singleton<AudioManager>.singleton.Play(
                            Singleton<ConfigMgr>.singleton.Music_Merge103);
                    }
                    

                    // Adjacent tiles slide straight into the result cell. The tile already sitting
                    // on the result cell (distance 0) is only collected and later plays the merge
                    // animation.
                    for (int nIndex = 0; nIndex < listHexagonNode.Count; nIndex++)
                    {
                        HexagonNode hexagonNode = listHexagonNode[nIndex];
                        if (CVector3.CalDistance(hexagonNode.Pos, hexNodeResult.Pos) == 1)
                        {

                            if (hexagonNode.BombletType != EnumBombletType.eBombletType_Undefined)
                            {
                                //处理小型炸弹
                                if (hexagonNode.BombletItem != null)
                                {
                                    hexagonNode.BombletItem.SetActive(true);
                                }
                                else
                                {
                                    m_log.Error("HexagonNode has no BombletItem,and his BombletType is not eBombletType_Undefined");
                                }
                            }

                            Vector3 pos = Hexagon.GetHex3DPos(hexNodeResult.Pos, Space.Self);
                            UIManager.singleton.BeginTweenPosition(hexagonNode.hexagonItem.GameObjectCached,
                                                                   0.05f,
                                                                   pos);

                            listNeedDelete.Add(hexagonNode);
                        }
                        else if (CVector3.CalDistance(hexagonNode.Pos, hexNodeResult.Pos) == 0)
                        {
                            listNeedDelete.Add(hexagonNode);
                        }
                    }

                    // World-space position, unlike the local positions used for the tweens. It is
                    // used for the effect and is stored for the score popup.
                    Vector3 realPos = Hexagon.GetHex3DPos(hexNodeResult.Pos, Space.World);
                    m_ScoreLocation = realPos;
                    // The effect name is built from the level; for example, level 3 gives
                    // "Merge03". A result above level 7 plays no effect.
                    if (hexNodeResult.Level <= 7)
                    {
                        EffectPoolManager.singleton.PlayEffect("Merge0" + hexNodeResult.Level, realPos, new Vector3());
                    }                 

                    // Gives the adjacent tiles' 0.05 s slides time to finish before they are
                    // hidden.
                    yield return new WaitForSeconds(0.1f);

                    HexagonNode lastItem = null;
                    CVector3 resultPos = hexNodeResult.Pos;
                    // Every collected tile is hidden except the one on the result cell, which is
                    // kept as lastItem to play the merge animation.
                    for (int nIndex = 0; nIndex < listNeedDelete.Count; nIndex++)
                    {
                        CVector3 pos = listNeedDelete[nIndex].Pos;
                        if (CVector3.CalDistance(pos, resultPos) == 0)
                            lastItem = listNeedDelete[nIndex];
                        else
                            listNeedDelete[nIndex].SetActive(false);
                    }
                    //播放消除效果
                    lastItem.hexagonItem.ResetAnim();
                    lastItem.hexagonItem.PlayMergeAni();//消除        

                    // The 0.3 s wait lets the merge animation play. That tile is then hidden and
                    // the result cell shown with its animation reset.
                    yield return new WaitForSeconds(0.3f);

                    lastItem.hexagonItem.ResetAnim();
                    lastItem.SetActive(false);
                    listNeedDelete.Clear();

                    hexNodeResult.SetActive(true);
                    hexNodeResult.hexagonItem.ResetAnim();

                    // Once the result is visible, every node in the merged group gives its item
                    // back to the pool.
                    foreach (var hexNode in listHexagonNode)
                    {
                        HexagonItemPool.DeleteHexagonItem(hexNode.hexagonItem);
                    }

                    // The first time a level-7 result appears before the bang guide has run, the
                    // guide is set up and the result plays its game-over animation twice, 0.5 s
                    // apart. The guide then starts and is marked done so it never repeats. The
                    // analytics event is sent only during the very first game.
                    if (UserOptions.Singleton.BangGuide == false && hexNodeResult.Level == 7)
                    {
                        //引爆引导
                        TutorialManager.singleton.InitBangGuide();

                        yield return new WaitForSeconds(0.1f);
                        hexNodeResult.hexagonItem.PlayGameOverAni(false);
                        yield return new WaitForSeconds(0.5f);
                        hexNodeResult.hexagonItem.PlayGameOverAni(false);
                        yield return new WaitForSeconds(0.5f);

                        TutorialManager.singleton.StartBangGuide();
                        UserOptions.Singleton.BangGuide = true;

                        if (UserOptions.Singleton.IsFirstStartGame)
                        {
                            PluginToolWrapper.singleton.UmengEvent("FirstRoundGuildBoom");
                        }
                    }
                    lastItem = null;
                }
                else if (showData.EShowType == EnumShowType.eShowType_Bomb)
                {
                    Debug.Log("showData.EShowType is " + EnumShowType.eShowType_Bomb);
                    BombShowData bombShowData = showData as BombShowData;
                    List<HexagonNode> listCenterHexNode = bombShowData.listCenterHexNode;
                    List<HexagonNode> listNeedDestroyHexNode = bombShowData.listHexagonNode;

                    // Ends up holding the position of the last centre node. If the centre list is
                    // empty, it stays at (0,0,0).
                    CVector3 resultPos = new CVector3(0, 0, 0);

                    // Each centre plays the explosion effect and sound in the same frame. All
                    // centres are then pooled in the second loop.
                    for (int nIndex = 0; nIndex < listCenterHexNode.Count; nIndex++)
                    {
                        HexagonNode hexNode = listCenterHexNode[nIndex];

                        Vector3 realPos = Hexagon.GetHex3DPos(hexNode.Pos, Space.World);
                        resultPos.CopyFrom(hexNode.Pos);
                        EffectPoolManager.singleton.PlayEffect("BombEffect01", realPos, new Vector3());
                        Singleton<AudioManager>.singleton.Play("element_bomb_explode");
                    }
                    for (int nIndex = 0; nIndex < listCenterHexNode.Count; nIndex++)
                    {
                        HexagonNode hexNode = listCenterHexNode[nIndex];
                        HexagonItemPool.DeleteHexagonItem(hexNode.hexagonItem);
                    }


                    // Waits until the end of the frame, so the explosions start before the cleared
                    // tiles show their effects.
                    yield return new WaitForEndOfFrame();

                    for (int nIndex = 0; nIndex < listNeedDestroyHexNode.Count; nIndex++)
                    {
                        HexagonNode hexNode =
                            listNeedDestroyHexNode[nIndex];

                        // Level-7 tiles get no JellyBomb effect but are still returned to the pool
                        // in the next loop.
                        if (hexNode.Level < 7)
                        {
                            Vector3 realPos = Hexagon.GetHex3DPos(hexNode.Pos, Space.World);
                            EffectPoolManager.singleton.PlayEffect("JellyBomb", realPos, new Vector3());
                        }
                    }

                    for (int nIndex = 0; nIndex < listNeedDestroyHexNode.Count; nIndex++)
                    {
                        HexagonNode hexNode =
                            listNeedDestroyHexNode[nIndex];
                        HexagonItemPool.DeleteHexagonItem(hexNode.hexagonItem);
                    }

                    yield return new WaitForEndOfFrame();

                    if (bombShowData.Direction == 0)
                    {
                        // A Direction of 0 only adds one extra frame of delay. The line handling
                        // below still runs.
                        yield return null;
                    }
                    Vector3 centPos = Hexagon.GetHex3DPos(resultPos, Space.World);
                    if (bombShowData.listDelayNode != null)
                    {
                        var lineX = false;
                        var lineY = false;
                        var lineU = false;
                        // Each delayed node is tagged with the first cube coordinate it shares
                        // with the origin, checked in the order X, Y, U. This marks which of the
                        // three lines through the origin carry tiles to clear.
                        foreach (var node in bombShowData.listDelayNode)
                        {
                            if (node.Pos.m_nX == resultPos.m_nX)
                            {
                                lineX = true;
                            }
                            else if (node.Pos.m_nY == resultPos.m_nY)
                            {
                                lineY = true;
                            }
                            else if (node.Pos.m_nU == resultPos.m_nU)
                            {
                                lineU = true;
                            }
                        }

                        // Each flagged line plays a BombLine effect at the origin, rotated 120°,
                        // 240° or 0° for X, Y and U.
                        if (lineX || bombShowData.Direction == -1)
                            EffectPoolManager.singleton.PlayEffect("BombLine", centPos, new Vector3(0, 0, 120.0f));
                        if (lineY || bombShowData.Direction == -1)
                            EffectPoolManager.singleton.PlayEffect("BombLine", centPos, new Vector3(0, 0, 240.0f));
                        if (lineU || bombShowData.Direction == -1)
                            EffectPoolManager.singleton.PlayEffect("BombLine", centPos, new Vector3());
                        if (lineX | lineY | lineU || bombShowData.Direction == -1)
                        {
                            Singleton<AudioManager>.singleton.Play("element_bomb_line");
                        }
                        // Steps 1 to 6 cells outward in both directions along each flagged line
                        // and clears any delayed node found exactly there. Every step runs in this
                        // one frame, with no delay between steps. Example: with lineX at step 2,
                        // the two cells checked keep m_nX, with m_nY +2 and m_nU −2, and the
                        // reverse.
                        for (int nIndex = 1;nIndex < 7; nIndex++)
                        {
                            if (lineX)
                            {
                                CVector3 posX1; CVector3 posX2;
                                GetLinePosX(nIndex, resultPos, out posX1, out posX2);
                                foreach (var node in bombShowData.listDelayNode)
                                {
                                    if (node.Pos.Equals(posX1)) HandleLineNode(node, posX1);
                                    if (node.Pos.Equals(posX2)) HandleLineNode(node, posX2);
                                }
                            }
                            if (lineY)
                            {
                                CVector3 posY1; CVector3 posY2;
                                GetLinePosY(nIndex, resultPos, out posY1, out posY2);
                                foreach (var node in bombShowData.listDelayNode)
                                {
                                    if (node.Pos.Equals(posY1)) HandleLineNode(node, posY1);
                                    if (node.Pos.Equals(posY2)) HandleLineNode(node, posY2);
                                }
                            }
                            if (lineU)
                            {
                                CVector3 posU1; CVector3 posU2;
                                GetLinePosU(nIndex, resultPos, out posU1, out posU2);
                                foreach (var node in bombShowData.listDelayNode)
                                {
                                    if (node.Pos.Equals(posU1)) HandleLineNode(node, posU1);
                                    if (node.Pos.Equals(posU2)) HandleLineNode(node, posU2);
                                }
                            }
                        }
                    }
                }
                else if (showData.EShowType == EnumShowType.eShowType_Bomblet)
                {
                    Debug.Log("showData.EShowType is  " + EnumShowType.eShowType_Bomblet);
                    BombletShowData bombletShowData = showData as BombletShowData;
                    // Each bomblet node triggers with its own list of nodes to destroy. An empty
                    // dictionary does nothing.
                    if (bombletShowData.dicBombletNode.Count != 0)
                    {
                        foreach (HexagonNode hexNode in bombletShowData.dicBombletNode.Keys)
                        {
                            List<HexagonNode> listDestroyNode = new List<HexagonNode>();
                            bombletShowData.dicBombletNode.TryGetValue(hexNode, out listDestroyNode);
                            hexNode.BombletItemTrigger(listDestroyNode);
                        }
                    }
                }
            }

            if (listShowData.Count > 0)
            {
                yield return new WaitForEndOfFrame();

                #region 播放单词效果,好棒,超，疯狂，天啊,魔法

                // The score popup runs in its own coroutine and is skipped when the captured total
                // is zero.
                if (totalScore != 0)
                {
                    UnityGameEntry.Instance.StartCoroutine(ShowScore(totalScore,m_ScoreLocation)); 
                }

                yield return new WaitForSeconds(0.5f);
                // The tip appears 0.5 s after the popup starts, at the scene dialog's merge
                // anchor, and is graded by the same total.
                ShowMergeTips(DlgScene.singleton.m_MergeTransform.position, totalScore);

                #endregion
            }

            // The game mode is notified before the flag clears. A batch waiting in the polling
            // loop can start only after this point.
            MergeShowComplete();
            m_bMergeShowing = false;
        }
        /// <summary>
        /// 奖励小型炸弹的动画演示
        /// </summary>
        /// <param name="level">炸弹等级</param>
        public IEnumerator RewardBombletAniPlay(UInt16 level)
        {
            Debug.Log("MergeShowController->RewardBombletAniPlay()");
            // The flag stays set for the whole sequence. If there is no random node, the error is
            // logged, the flag is cleared and the coroutine ends.
            this.m_bMergeShowing = true;
            HexagonNode item = SceneManager.singleton.GetRandomNode();
            if (item == null)
            {
                m_log.Error("ScenceManager.GetRandomNode() can't return a HexagonNode;");
                this.m_bMergeShowing = false;
                yield break;
            }

            List<HexagonNode> listItem = new List<HexagonNode>();
            listItem.Add(item);
            // The chosen cell is removed from the scene before the trail animation plays toward
            // it.
            SceneManager.singleton.Remove(listItem);

            Vector3 BeginPos = Vector3.zero;
            // The trail starts at the gift button that matches CurrentReward 1 to 3. Any other
            // value logs an error and starts from the origin.
            switch (GameModeStepLimit.Singleton.CurrentReward)
            {
                //需要更新当前的奖励到炸弹的动画播放使用1
                case 1:
                    BeginPos =
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftOne.CachedTransform.position;
                    break;
                case 2:
                    BeginPos =
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftTwo.CachedTransform.position;
                    break;
                case 3:
                    BeginPos =
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftThree.CachedTransform.position;
                    break;
                default:
                    m_log.Error(
                        "when call MerShowController:RewardPlay(),GameModeStepLimit.Singleton.CurrentReward is not 1,2,3");
                    break;
            }

            Vector3 EndPos = item.hexagonItem.TransformCached.position;

            // The trail effect flies from the gift button to the chosen cell over 0.5 s, which is
            // matched by the wait below.
            EffectPoolManager.singleton.PlayTweenEffect("lztuowei", BeginPos, EndPos, 0.5f, Vector3.one, Vector3.one);
            

            //透明偏差:0.5 ~ 0 秒,不透明: 0.5 ~ 1秒.
            yield return new WaitForSeconds(0.5f);

            // A temporary level-3 node at the same cell, with bomb type level + 1, is passed to
            // HandleBomblet after the score list is cleared. Example: level 2 sets bomb type 3.
            // The temporary node is then hidden and its bomblet item shown, and both items go back
            // to the pool.
            HexagonItem tempItem = HexagonItemPool.CreateHexagonItem(3);
            HexagonNode tempNode = new HexagonNode(3, item.Pos, tempItem, EnumBombletType.eBombletType_Undefined, EnumBombletDir.eBombletDir_Undefined);
            tempNode.SetBombType((ushort)(level + 1));
            List<HexagonNode> listTemp = new List<HexagonNode>();
            listTemp.Add(tempNode);    
            item.SetActive(false);
            ScoreManager.singleton.ClearScoreList();
            SceneManager.singleton.HandleBomblet(listTemp, null);
            tempNode.SetActive(false);
            tempNode.BombletItem.SetActive(true);
            HexagonItemPool.DeleteHexagonItem(tempNode.hexagonItem);
            HexagonItemPool.DeleteHexagonItem(item.hexagonItem);
            
            yield return new WaitForSeconds(0.05f);

            // The flag is still true here, so the DelayPlay that Play starts stops in its polling
            // loop. Clearing the flag on the next line lets it go on at its next 0.05 s check.
            Play();

            this.m_bMergeShowing = false;
        }

        public IEnumerator RewardItemAniPlay(EnumItemType itemTool)
        {
            // Flies a trail from the current gift button to the toolbar button for the item, then
            // adds one of that item. The flag is held throughout.
            this.m_bMergeShowing = true;
            Vector3 BeginPos = Vector3.zero;
            switch (GameModeStepLimit.Singleton.CurrentReward)
            {
                    //需要更新当前的奖励到道具的动画播放使用1
                case 1:
                    BeginPos=
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftOne.CachedTransform.position;
                    break;
                case 2:
                    BeginPos=
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftTwo.CachedTransform.position;
                    break;
                case 3:
                    BeginPos=
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftThree.CachedTransform.position;
                    break;
                default:
                    m_log.Error(
                        "when call MerShowController:RewardPlay(),GameModeStepLimit.Singleton.CurrentReward is not 1,2,3");
                    break;
            }
            Vector3 EndPos = Vector3.zero;

            // Item types other than the three listed leave the end point at the origin.
            switch (itemTool)
            {
                case EnumItemType.ItemChangeColor:
                    EndPos =
                        Client.UI.UICommon.DlgBase<DlgController, DlgControllerBehaviour>.singleton.uiBehaviour.m_Button_ChgClr.CachedTransform.position;
                    break;
                case EnumItemType.ItemClear:
                    EndPos =
                        Client.UI.UICommon.DlgBase<DlgController, DlgControllerBehaviour>.singleton.uiBehaviour.m_Button_Destroy.CachedTransform.position;
                        break;
                case EnumItemType.ItemSwitchPosition:
                    EndPos =
                        Client.UI.UICommon.DlgBase<DlgController, DlgControllerBehaviour>.singleton.uiBehaviour.m_Button_Switch.CachedTransform.position;
                        break;
            }

            #region 播放粒子效果

            string effectName = "lztuowei";
            // The effect is taken straight from the pool so it can be moved and scaled by tweens.
            // If the pool has none, only an error is logged and no item is added.
            GameObject particlObj = EffectPoolManager.singleton.GetEffectFromPool(effectName);
            //粒子偏差:0 ~ 0.5 秒
            if (particlObj != null)
            {
                particlObj.SetActive(true);
                particlObj.transform.position = BeginPos;

                // Waits until the end of the frame after placing the effect, before the tweens
                // start.
                yield return new WaitForEndOfFrame();

                UIManager.singleton.BeginTweenPosition(particlObj, 0.5f, EndPos);
                // The trail moves and grows to five times its size over 0.5 s, matching the wait
                // that follows.
                UIManager.singleton.BeginTweenScale(particlObj, 0.5f, new Vector3(5, 5, 5));

                yield return new WaitForSeconds(0.5f);
                particlObj.SetActive(false);
                // The effect goes back to the pool before the item is granted. The item count
                // changes only on this path.
                EffectPoolManager.singleton.ReturnEffectToPool(particlObj, effectName);
                //没有偏移也不要回收，偏差0.5，播放停止，回收
                ItemManager.singleton.AddItemNumber((int)itemTool, 1);
            }
            else
            {
                Debug.LogError("Effect/lztuowei is null!");
            }
            #endregion
            this.m_bMergeShowing = false;
        }
        /// <summary>
        /// 播放奖励金币的动画效果
        /// </summary>
        public IEnumerator RewardGoldAniPlay()
        {
            this.m_bMergeShowing = true;
            Vector3 BeginPos = Vector3.zero;
            switch (GameModeStepLimit.Singleton.CurrentReward)
            {
                //需要更新当前的奖励到金币的动画播放使用1
                case 1:
                    BeginPos =
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftOne.CachedTransform.position;
                    break;
                case 2:
                    BeginPos=
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftTwo.CachedTransform.position;
                    break;
                case 3:
                    BeginPos=
                        DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftThree.CachedTransform.position;
                    break;
                default:
                    m_log.Error(
                        "when call MerShowController:RewardPlay(),GameModeStepLimit.Singleton.CurrentReward is not 1,2,3");
                    break;
            }
            //由于挂在背包上，所以金币的层级比ui的层级高，设置初始位置得时候需要将z轴的深度减1,以将粒子放置到ui之上。
            BeginPos = BeginPos + new Vector3(0, 0, -1);
            #region 播放粒子效果

            string effectName = "Gold";
            GameObject particlObj = EffectPoolManager.singleton.GetEffectFromPool(effectName);
            //粒子偏差:0 ~ 0.5 秒
            if (particlObj != null)
            {
                particlObj.SetActive(true);
                particlObj.transform.position = BeginPos;
                // The gold starts tiny at 0.01 scale. Over 0.3 s it rises 0.08 units and grows to
                // 0.08.
                particlObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                Vector3 EndPos = BeginPos + new Vector3(0, 0.08f, 0);
                yield return new WaitForEndOfFrame();

                UIManager.singleton.BeginTweenPosition(particlObj, 0.3f, EndPos);
                UIManager.singleton.BeginTweenScale(particlObj, 0.3f, new Vector3(0.08f, 0.08f, 0.08f));

                // Holds the risen coin for the rest of the 0.8 s. It then flies for 0.2 s to a
                // point 0.1 units above the gold label.
                yield return new WaitForSeconds(0.8f);
                EndPos = DlgStepLimitGame.singleton.uiBehaviour.m_Label_Gold.CachedTransform.position + new Vector3(0, 0.1f, 0);
                UIManager.singleton.BeginTweenPosition(particlObj, 0.2f, EndPos);
                yield return new WaitForSeconds(0.2f);
                particlObj.SetActive(false);
                EffectPoolManager.singleton.ReturnEffectToPool(particlObj, effectName);

                // The gold label refreshes only after the effect is pooled. A missing effect skips
                // the refresh.
                DlgStepLimitGame.singleton.RefreshGold();
            }
            else
            {
                Debug.LogError("Effect/Gold is null!");
            }
            #endregion
            this.m_bMergeShowing = false;
        }

        /// <summary>
        /// DelayPlay polls this to wait and clears it when done. Reward coroutines set and clear it
        /// around their own animations.
        /// </summary>
        public bool IsMergeShowing
        {
            get { return m_bMergeShowing; }
            set { m_bMergeShowing = value; }
        }

        /// <summary>
        /// Only records the merge; nothing animates until Play. The lists are stored as given, not
        /// copied.
        /// </summary>
        public void DoMerge(List<HexagonNode> listHexagonNode, HexagonNode hexNodeResult)
        {
            MergeShowData showData = new MergeShowData();
            showData.listHexagonNode = listHexagonNode;
            showData.hexNodeResult = hexNodeResult;
            m_listMergeShowData.Add(showData);
        }

        /// <summary>
        /// Records a bomb entry with its cleared, centre and delayed tiles and its direction value,
        /// which DelayPlay reads later.
        /// </summary>
        public void DoDestroy(List<HexagonNode> listNeedDestroyHexNode, List<HexagonNode> listCenterHexNode,
                              List<HexagonNode> listDelayNode, int direction)
        {
            BombShowData showData = new BombShowData();
            showData.listHexagonNode = listNeedDestroyHexNode;
            showData.listCenterHexNode = listCenterHexNode;
            showData.listDelayNode = listDelayNode;
            showData.Direction = direction;
            m_listMergeShowData.Add(showData);
        }

        /// <summary>
        /// Records a bomblet entry. The caller's dictionary replaces the default one.
        /// </summary>
        public void DoBomblet(Dictionary<HexagonNode, List<HexagonNode> > _dicBombletNode)
        {
            BombletShowData showData = new BombletShowData();
            showData.dicBombletNode = _dicBombletNode;
            m_listMergeShowData.Add(showData);
        }

        private void MergeShowComplete()
        {
            // Only the step-limit and tutorial modes get a completion callback. Other modes get
            // nothing.
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                GameModeStepLimit.Singleton.OnMergeShowComplete();
            }

            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Tutorial)
            {
                TutorialManager.singleton.OnMergeShowComplete();
            }
        }

        private void ShowMergeTips(Vector3 worldPos, uint score)
        {
            // Starts at the Max sentinel, which means no tip.
            MergeTipsManager.MergeTipsType type = MergeTipsManager.MergeTipsType.eMergeType_Max;

            // Score bands: 50–104 Cool, 105–174 Great, 175–249 Wdf, 250–349 Ftt, 350–449
            // Marvellous, 450–599 Awsome, and 600 or more Holy. Below 50 nothing is shown.
            // Example: 180 picks Wdf.
            if (score >= 50 && score <= 104)
                type = MergeTipsManager.MergeTipsType.eMergeType_Cool;
            else if (score >= 105 && score <= 174)
                type = MergeTipsManager.MergeTipsType.eMergeTye_Great;
            else if (score >= 175 && score <= 249)
                type = MergeTipsManager.MergeTipsType.eMergeType_Wdf;
            else if (score >= 250 && score <= 349)
                type = MergeTipsManager.MergeTipsType.eMergeType_Ftt;
            else if (score >= 350 && score <= 449)
                type = MergeTipsManager.MergeTipsType.eMergeType_Marvellous;
            else if (score >= 450 && score <= 599)
                type = MergeTipsManager.MergeTipsType.eMergeType_Awsome;
            else if (score >= 600)
                type = MergeTipsManager.MergeTipsType.eMergeType_Holy;

            // The tip and its sound play only when a band matched.
            if (type != MergeTipsManager.MergeTipsType.eMergeType_Max)
            {
                MergeTipsManager.singleton.ShowInPos(type, worldPos);
                Singleton<AudioManager>.singleton.Play("event_letter_play");
            }
        }

        private IEnumerator ShowScore(UInt32 totalScore, Vector3 showPos)
        {
            // Waits until the end of the frame before showing the added score at the merge
            // position. After one more frame it refreshes whichever score dialogs are visible.
            yield return new WaitForEndOfFrame();

            DlgController.singleton.ShowAddScore(totalScore, showPos);

            yield return new WaitForEndOfFrame();

            if (DlgTop.singleton.IsVisible())
            {
                DlgTop.singleton.ForceRefresh();
            }

            if (DlgStepLimitGame.singleton.IsVisible())
            {
                DlgStepLimitGame.singleton.RefreshScore();
            }
        }

        /// <summary>
        /// 处理位移
        /// </summary>
        private void HandleLineNode(HexagonNode node, CVector3 pos)
        {
            // Levels below 7 play the "Merge0" + level effect at the line position. The item is
            // pooled either way. The caller passes a position equal to the node's own.
            if (node.Level < 7)
            {
                Vector3 realPos = global::Common.Hexagon.GetHex3DPos(pos, Space.World);
                EffectPoolManager.singleton.PlayEffect("Merge0" + node.Level, realPos, new Vector3());
            }
            HexagonItemPool.DeleteHexagonItem(node.hexagonItem);
        }
        /// <summary>
        /// 获取横向的位置用于爆炸传播特效
        /// </summary>
        private void GetLinePosX(int index, CVector3 resultPos, out CVector3 pos1, out CVector3 pos2)
        {
            // Keeps X, adds index to Y and takes it from U, then mirrors this for the second cell.
            // The two cells lie index steps either side of the centre on its constant-X line.
            // Example: index 1 from X=2, Y=−1, U=−1 gives (2,0,−2) and (2,−2,0).
            pos1 = new CVector3();
            pos1.CopyFrom(resultPos);
            pos1.m_nY += index;
            pos1.m_nU -= index;
            pos2 = new CVector3();
            pos2.CopyFrom(resultPos);
            pos2.m_nY -= index;
            pos2.m_nU += index;
        }

        private void GetLinePosY(int index, CVector3 resultPos, out CVector3 pos1, out CVector3 pos2)
        {
            // Same pattern along the constant-Y line: X and U shift by index in opposite
            // directions.
            pos1 = new CVector3();
            pos1.CopyFrom(resultPos);
            pos1.m_nX += index;
            pos1.m_nU -= index;
            pos2 = new CVector3();
            pos2.CopyFrom(resultPos);
            pos2.m_nX -= index;
            pos2.m_nU += index;
        }

        private void GetLinePosU(int index, CVector3 resultPos, out CVector3 pos1, out CVector3 pos2)
        {
            // Same pattern along the constant-U line: X and Y shift by index in opposite
            // directions.
            pos1 = new CVector3();
            pos1.CopyFrom(resultPos);
            pos1.m_nX += index;
            pos1.m_nY -= index;
            pos2 = new CVector3();
            pos2.CopyFrom(resultPos);
            pos2.m_nX -= index;
            pos2.m_nY += index;
        }

        public static HexagonNode GetNextHex(HexagonNode hexSrc, List<HexagonNode> listHexNode,HexagonNode hexTarget)
        {
            HexagonNode resultHex = hexSrc;

            // Distance from the source to the target. A candidate must be strictly closer than
            // this.
            UInt32 unDisCurrent = CVector3.CalDistance(hexSrc.Pos, hexTarget.Pos);

            // Returns the first node in list order that is adjacent to the source and closer to
            // the target. If none qualifies, it returns the source itself, so the tween targets
            // the tile's own cell. Example: a source at distance 3 picks the first neighbour in
            // the list at distance 2.
            for (int nIndex = 0; nIndex < listHexNode.Count; nIndex++)
            {
                HexagonNode tmpNode = listHexNode[nIndex];
                if (CVector3.CalDistance(hexSrc.Pos, tmpNode.Pos) == 1
                    && CVector3.CalDistance(tmpNode.Pos, hexTarget.Pos) < unDisCurrent)
                {
                    resultHex = tmpNode;
                    break;
                }
            }

            return resultHex;
        }
    }
}
