/*
 * Keeps the board's placed hexagon nodes in a two-level dictionary keyed by X and then Y, and
 * applies the merge, bomb and bomblet rules to them. Placing nodes through AddHexagon stores them
 * and then runs CheckMergeHexagonsMain. That method flood-fills each source node's connected
 * same-level group, and any group of three or more collapses into one node of the next level. Each
 * merge is scored through ScoreManager, queued for display on MergeShowController, and then merged
 * again for chains. A node above level 7 becomes a bomb that clears lines and neighbours, and
 * destroyed nodes carrying bomblets set off further waves. Other members load saved boards, play
 * idle animations, answer empty-space queries, swap nodes for the switch tool through the shared
 * m_nodeToolUsed field, and group free cells into regions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using UnityEngine;
using Common;
using Utility.Export;
using Client.Common;
using Client.GameMain;
using Client.UI;
using Client.Logic;
using Client.Platform;
using norleTia;

namespace Client.Scene
{
    /// <summary>
    /// Singleton that owns m_dicAllNodes, and every placement, removal and lookup below goes
    /// through it. The U coordinate is never used as a key, so a stored node is identified by its X
    /// and Y alone.
    /// </summary>
    class SceneManager : Singleton<SceneManager>, IDisposable
    {
        /// <summary>
        /// Stores the given nodes on the board and then runs merge detection over the whole list. A
        /// null list is logged and returns before m_bMerged is reset. Otherwise m_bMerged is
        /// cleared here, so Merged reports whether this placement, chains included, produced a
        /// merge.
        /// </summary>
        public void AddHexagon(List<HexagonNode> hexagons)
        {
            if (null == hexagons)
            {
                m_log.Error("AddHexagon:  the parameter List<HexagonNode> hexagons is null");
                return;
            }

            // Becomes true when any node in the list still had an active highlight object. That
            // flag makes CheckMergeHexagonsMain skip sorting and merge every group into the first
            // listed node's position.
            bool bSameLevelNode = false;

            m_bMerged = false;
            for (int i = 0; i < hexagons.Count; i++)
            {
                HexagonNode hexagonNode = hexagons[i];

                hexagonNode.hexagonItem.OnDragRelease();  // 关闭方向光
                
                Dictionary<int, HexagonNode> dicYNodes = null;
                GameObject gmHexLight = hexagonNode.hexagonItem.GameObjectHighlight;
                if (null != gmHexLight) // 同层相加要设置为非激活状态并归还UnityGameEntry.Instance.HexagonGizmoRoot子节点下
                {
                    // Only an active highlight counts. It is hidden, reparented back under
                    // HexagonGizmoRoot and unlinked from the item before the node is stored, so
                    // the item no longer refers to it.
                    if (gmHexLight.activeSelf)
                    {
                        gmHexLight.SetActive(false);
                        gmHexLight.transform.parent = UnityGameEntry.Instance.HexagonGizmoRoot;
                        bSameLevelNode = true;
                        hexagonNode.hexagonItem.GameObjectHighlight = null;
                    }
                }
                // When the X/Y is already occupied, the error is logged and the node already
                // stored there is kept, so the first node at a position wins.
                if (m_dicAllNodes.TryGetValue(hexagonNode.Pos.m_nX, out dicYNodes))
                {
                    if (!dicYNodes.ContainsKey(hexagonNode.Pos.m_nY))
                    {
                        dicYNodes.Add(hexagonNode.Pos.m_nY, hexagonNode);
                    }
                    else
                    {
                        m_log.Error(string.Format("AddHexagon  ：dicYNodes.ContainsKey(hexagonNode.Pos.m_nY) == true:{0}", hexagonNode.Pos.ToString()));
                    }

                }
                else
                {
                    // First node in this X column: create the inner Y dictionary and attach it
                    // under X.
                    dicYNodes = new Dictionary<int, HexagonNode>();
                    dicYNodes[hexagonNode.Pos.m_nY] = hexagonNode;
                    m_dicAllNodes[hexagonNode.Pos.m_nX] = dicYNodes;
                }
            }

            // Merge checking starts only after every node in the list is stored, so nodes placed
            // together can join one group.
            CheckMergeHexagonsMain(hexagons, bSameLevelNode);
        }

        /// <summary>
        /// 检测合并主方法
        /// </summary>
        /// <param name="listSrcNode"> 源节点集,此集内的节点在未来被移除,注明如果同层相加则 List<HexagonNode> listSrcNode =Add() 后的hexagons</param>
        /// <param name="bSameLevelNode"> 是否是同层相加或者和切换道具相关(影响List内Node存在。</param>

        private void CheckMergeHexagonsMain(List<HexagonNode> listSrcNode, bool bSameLevelNode = false)
        {
            // A null list is logged and returns before the animation Play and the combo statistics
            // below.
            if (null == listSrcNode)
            {
                m_log.Error("CheckMergeHexagonsMain():    List<HexagonNode> listSrcNode is null");
                return ;
            }
            //两个方法 ：
            //1、源节点集合层同级   new List<HexagonNode>(listSrcNode);后面循环使用listCheckNode[0]作为合成节点
            //2、源节点集合层不同级 优先找出层级最高的合成节点，从大到小排序
            if(!bSameLevelNode) listSrcNode.Sort();

            // IsExistHexagonNode tests by position, so a source node whose cell was cleared by an
            // earlier merge in this loop is skipped.
            for (int i = 0; i < listSrcNode.Count; i++)
            {
                HexagonNode node = listSrcNode[i];
                if (IsExistHexagonNode(node))
                {
                    // In the same-level case every group found merges into listSrcNode[0]'s
                    // position, not into the position of the node that started the search.
                    if (bSameLevelNode) CheckMergeHexagonSingle(node, listSrcNode[0]);
                    else CheckMergeHexagonSingle(node);
                }
            }
            // Play is called once, after all merges for this call, chained ones included, have
            // been queued on MergeShowController.
            MergeShowController.singleton.Play();

            // MergeRound is raised once per merge by CheckMergeHexagonSingle. The buckets record a
            // value of 2, 3, or 4 and above, and a value of 0 or 1 records nothing.
            if (ScoreManager.singleton.MergeRound == 2)   //两连击
                UmengRecord.singleton.ContinuousMergeTwice++;

            else if (ScoreManager.singleton.MergeRound == 3)   //三连击
                UmengRecord.singleton.ContinuousMergeThrice++;

            else if (ScoreManager.singleton.MergeRound >= 4)   //四连击及以上
                UmengRecord.singleton.ContinuousMergeQuarticMore++;

        }
        /// <summary>
        /// 检测合并几个小方法
        /// </summary>
        /// <param name="srcNode"> 源节点</param>
        /// <param name="mergeNode"> 相同层级节点</param>
        private void CheckMergeHexagonSingle(HexagonNode srcNode, HexagonNode mergeNode = null)
        {
            // srcNode must still occupy its cell. The log text says null, but the test is whether
            // its X/Y is present in the dictionary.
            if (!IsExistHexagonNode(srcNode))
            {
                m_log.Error("CheckMergeHexagonSingle():     srcNode is null");
                return;
            }

            // Level and position are read before anything is removed. The new node is built from
            // level + 1 at srcNode's position, unless mergeNode supplies another position.
            int level = srcNode.Level;
            CVector3 newNodePos = srcNode.Pos;
            List<HexagonNode> ListMergeNode = new List<HexagonNode>();
            // 广度优先搜索
            Queue<HexagonNode> queue = new Queue<HexagonNode>();
            queue.Enqueue(srcNode);
            // Breadth-first flood fill. Each dequeued node is collected, and each of its
            // same-level neighbours at distance 1 is queued unless it is already collected or
            // queued. The result is the connected same-level region around srcNode. For example, a
            // level-2 source touching one level-2 node that touches another yields three nodes.
            // Each step scans the whole board.
            while (queue.Count > 0)
            {
                HexagonNode cur = queue.Dequeue();
                ListMergeNode.Add(cur);
                List<HexagonNode> hexagons = GetSameNearByHexagonNodes(cur);
                for (int i = 0; i < hexagons.Count; i++)
                {
                    HexagonNode node = hexagons[i];
                    if (!ListMergeNode.Contains(node) && !queue.Contains(node))
                    {
                        queue.Enqueue(node);
                    }
                }
            }

            // 如果相邻的同级节点数大于等于3，那么将这些方块合成上一级别的方块
            if (ListMergeNode.Count >= 3)
            {
                // A group of 3 level-2 nodes yields one level-3 node. A group of 2 does nothing
                // and leaves m_bMerged as it was.
                m_bMerged = true;

                if (null != mergeNode) newNodePos = mergeNode.Pos;
                // The pool item decides the new node's Level through hexItem.Level, and the node
                // starts with no bomblet type.
                HexagonItem hexItem = HexagonItemPool.CreateHexagonItem(level + 1);
                HexagonNode newNode = new HexagonNode(hexItem.Level, newNodePos, hexItem, EnumBombletType.eBombletType_Undefined);

                // The round counter is raised before SetBombType, so the new node is given this
                // merge's round number cast to ushort. For example, the third merge of a chain
                // passes 3.
                ScoreManager.singleton.MergeRound += 1;
                newNode.SetBombType((ushort)ScoreManager.singleton.MergeRound);
                newNode.SetActive(false);
                // The group is scored from ListMergeNode while its nodes still exist, and
                // AddTempScore then applies the temporary score.
                ScoreManager.singleton.CalculateScoreByMergeRound(ListMergeNode);

                //更新积分对应的碎片数目  步数累积新分数towerstar
                
                ScoreManager.singleton.AddTempScore();


                // 先创建表现,再从字典中将待合并节点移除
                MergeShowController.singleton.DoMerge(ListMergeNode, newNode);

                // Removing the group empties the source cell, which is part of the group. That
                // lets AddNodeSimple store the new node at the same position without a duplicate
                // error.
                Remove(ListMergeNode);

                // AddNodeSimple is used rather than AddHexagon so that no nested merge pass starts
                // here. The chain continues through the recursive call at the end instead.
                List<HexagonNode> ListNewNode = new List<HexagonNode>();
                ListNewNode.Add(newNode);
                AddNodeSimple(ListNewNode);
 
                // At level 8 and above the new node is a bomb. HandleBomb may already have removed
                // it, because its own cell lies on every line through its position, so its removal
                // is guarded by IsExistHexagonNode. Dropping it from ListNewNode ends the chain.
                if (newNode.Level > 7)
                {
                    HandleBomb(newNode, ListMergeNode);
                    if (IsExistHexagonNode(ListNewNode[0])) Remove(ListNewNode);
                    ListNewNode.Remove(newNode);
                }
                //处理可能存在的炸弹
                if (IsContainBomblet(ListMergeNode))
                {
                    HandleBomblet(ListMergeNode, ListNewNode);
                }
                //统计合成个数
                if (ListMergeNode.Count == 3)
                    UmengRecord.singleton.ThreeMergeOne++;   //一次性合成3个
                else if (ListMergeNode.Count == 4)
                    UmengRecord.singleton.FourMergeOne++;  //一次性合成4个
                else if (ListMergeNode.Count == 5)
                    UmengRecord.singleton.FiveMergeOne++;  //一次性合成5个
                else if (ListMergeNode.Count == 6)
                    UmengRecord.singleton.SixMergeOne++;  //一次性合成6个
                else if (ListMergeNode.Count >= 7)
                    UmengRecord.singleton.SevenMoreMergeOne++;  //一次性合成7个及以上
                // An empty list means the new node was a bomb or was destroyed by a bomblet, so
                // there is nothing left to chain.
                if (ListNewNode.Count == 0) return;
                else if (ListNewNode.Count != 1) m_log.Error("ListNewHexagon not has only one element ");

                //连击
                CheckMergeHexagonSingle(ListNewNode[0]);
            }
        }
        #region Handle Bomb方法
        /// <summary>
        /// 处理炸弹  
        /// </summary>
        /// <param name="resultNode">此Node一定是第八层的Node</param>
        /// <param name="listMergeNode">是从第七层合并而来的，存储着七层的对象,结尾传入为合成后的(此Node为第八层资源池Node)列表）</param>
        private void HandleBomb(HexagonNode resultNode, List<HexagonNode> listMergeNode)
        {
            // Only a level-8 bomb built from at least three merged nodes is handled. Otherwise the
            // call logs and returns without destroying or scoring anything.
            if (resultNode.Level != 8)
            {
                m_log.Error("HandleBomb:   resultNode.level is not 8   ");
                return;
            }
            if (listMergeNode.Count < 3)
            {
                m_log.Error("HandleBomb:   List<HexagonNode> listMergeNode.count<3   ");
                return;
            }

            // listFirstDestroyNode holds only the bomb, destroyList will hold the line or lines
            // picked by GetBombDirection, and listExtraDestroyNode will hold the nodes around the
            // bomb.
            List<HexagonNode> listFirstDestroyNode = new List<HexagonNode>();
            List<HexagonNode> listExtraDestroyNode = new List<HexagonNode>();

            listFirstDestroyNode.Add(resultNode);

            List<HexagonNode> destroyList = new List<HexagonNode>();
            //将7级Node放入destroyList中并移除
            int direction = 0;
            // A line blast needs more than three merged nodes. With exactly three, destroyList
            // stays empty and direction stays 0. For example, four level-7 nodes sharing mostly
            // the bomb's X give direction 2, and every node with that X is removed.
            if (listMergeNode.Count > 3)
            {
                direction = GetBombDirection(listMergeNode, resultNode.Pos, out destroyList);
                Remove(destroyList);
            }


            #region 如果最终合成的Node（8级node，即listFirstDestroyNode）相邻节点里  有8级及8级以上Node则销毁其周边的所有Node方块
           
            // The loop runs over the single bomb node. Neighbours are gathered after the line
            // removal, so cells already cleared are not found again, and the destroyList test
            // keeps each node in only one list.
            for (int i = 0; i < listFirstDestroyNode.Count; i++)
            {
                HexagonNode node = listFirstDestroyNode[i];
                if (node.Level > 7)
                {
                    List<HexagonNode> listNearByNode = GetNearByHexagonNodes(node);

                    foreach (HexagonNode nearByNode in listNearByNode)
                    {
                        if (!listExtraDestroyNode.Contains(nearByNode) && !destroyList.Contains(nearByNode))
                        {
                            listExtraDestroyNode.Add(nearByNode);
                        }
                    }
                }
            }
            // 将第二轮炸掉的所有Node从m_Dic中移除
            if (listExtraDestroyNode.Count > 0) Remove(listExtraDestroyNode);
            
            #endregion

            // The presentation receives all three lists and the direction: -1 for all three lines,
            // 1 to 3 for one line, and 0 for none. It is called after the board is already
            // updated.
            MergeShowController.singleton.DoDestroy(listExtraDestroyNode, listFirstDestroyNode, destroyList,direction);
            #region 计算分数
            // BombTimes is raised first, so both CalculateScoreByBombTimes calls see the new
            // count. The bomb node itself is not scored here.
            ScoreManager.singleton.BombTimes += 1;
            ScoreManager.singleton.TempScore += ScoreManager.singleton.CalculateScoreByBombTimes(listExtraDestroyNode);
            ScoreManager.singleton.TempScore += ScoreManager.singleton.CalculateScoreByBombTimes(destroyList);
            //更新积分对应的碎片数目  步数累积新分数towerstar
           
            ScoreManager.singleton.AddTempScore();

            // 重新计算友盟5星(炸弹)
            if (listMergeNode.Count == 3)
                UmengRecord.singleton.ThreeStarMerge++;   //五星炸弹-3个
            else if (listMergeNode.Count == 4)
                UmengRecord.singleton.FourStarMerge++;    //五星炸弹-4个
            else if (listMergeNode.Count >= 5)
                UmengRecord.singleton.FiveStarMoreMerge++;    //五星炸弹-5个及5个以上
            #endregion 

            #region 处理子炸弹问题
            //检查是否有子炸弹并爆炸
            List<HexagonNode> combine = new List<HexagonNode>();
            // Any node destroyed by the bomb may carry a bomblet and is set off here. The merged
            // level-7 nodes are checked afterwards by CheckMergeHexagonSingle.
            combine.AddRange(listExtraDestroyNode);
            combine.AddRange(destroyList);
            HandleBomblet(combine);
            #endregion

        }
        /// <summary>
        /// 检测子炸弹爆炸范围的集合
        /// </summary>
        /// <param name="listMergeNode">进行遍历的Node列表</param>
        public void HandleBomblet(List<HexagonNode> listMergeNode, List<HexagonNode> listNewNode = null)
        {
            //遍历检查炸弹
            if (!IsContainBomblet(listMergeNode)) return;
            // 将listMergeNode中含有子炸弹的Node挑出来 
            Dictionary<HexagonNode, List<HexagonNode>> dicBombletNode = CheckBombletDestroyHexagon(listMergeNode);

            // Returns at once when no node in the list has a bomblet type. destroyList collects
            // the union of all blast areas with duplicates dropped, so a cell hit by two bomblets
            // is removed and scored once.
            List<HexagonNode> destroyList = new List<HexagonNode>();
            if (dicBombletNode.Count != 0)
            {
                //创建子炸弹脉冲表现，父节点(销毁节点--钱数等)
                foreach (HexagonNode hexagonNode in dicBombletNode.Keys)
                {
                    // Each triggering node creates its bomblet item before the blast areas are
                    // removed.
                    hexagonNode.CreatBombletItem();
                }

                // Blast areas were built from nodes still on the board. In the calls from
                // CheckMergeHexagonSingle and HandleBomb, the triggering nodes were removed
                // beforehand, so only surviving cells are destroyed here.
                foreach (List<HexagonNode> listNode in dicBombletNode.Values)
                {
                    // 将第二轮炸掉的所有Node从m_Dic中移除
                    for (int i = 0; i < listNode.Count; i++)
                    {
                        if (!destroyList.Contains(listNode[i]))
                        {
                            destroyList.Add(listNode[i]);
                            if (!IsExistHexagonNode(listNode[i])) m_log.Error(" List<HexagonNode> listNode in dicBombletNode.Values  one Node is not in m_Dic");
                        }
                        // A destroyed node that is also a freshly merged node is dropped from
                        // listNewNode, so CheckMergeHexagonSingle does not chain from it.
                        if (null != listNewNode)
                        {
                            if (listNewNode.Contains(listNode[i])) listNewNode.Remove(listNode[i]);
                        }
                    }
                }

                //删除子炸弹附属的方块
                Remove(destroyList);
                #region  计算分数

                // Each bomblet wave counts as one more BombTimes step before its destroyed cells
                // are scored.
                ScoreManager.singleton.BombTimes += 1;
                ScoreManager.singleton.TempScore += ScoreManager.singleton.CalculateScoreByBombTimes(destroyList);
                //更新积分对应的碎片数目  步数累积新分数towerstar
             
                ScoreManager.singleton.AddTempScore();
                #endregion


                MergeShowController.singleton.DoBomblet(dicBombletNode);
                List<HexagonNode> combine = new List<HexagonNode>();
                combine.AddRange(destroyList);
                // Destroyed cells that carry bomblets start the next wave recursively. Each wave
                // takes only cells still on the board and then removes them, so the waves stop.
                if (IsContainBomblet(combine))
                    HandleBomblet(combine, listNewNode);

            }
        }

        #endregion 

        #region Add Remove方法
        /// <summary>
        /// 简单添加方块至m_Dic
        /// </summary>
        /// <param name="hexagons">方块</param>
        private void AddNodeSimple(List<HexagonNode> hexagons)
        {
            // Same storage steps as AddHexagon, but with no highlight handling and no merge check.
            // A duplicate X/Y is logged and the node already stored there is kept.
            for (int i = 0; i < hexagons.Count; i++)
            {
                HexagonNode hexagonNode = hexagons[i];

                Dictionary<int, HexagonNode> dicYNodes = null;
                if (m_dicAllNodes.TryGetValue(hexagonNode.Pos.m_nX, out dicYNodes))
                {
                    if (!dicYNodes.ContainsKey(hexagonNode.Pos.m_nY))
                    {
                        dicYNodes.Add(hexagonNode.Pos.m_nY, hexagonNode);
                    }
                    else
                    {
                        m_log.Error(string.Format("AddNodeSimple:     dicYNodes.ContainsKey(hexagonNode.Pos.m_nY) == true:{0}", hexagonNode.Pos.ToString()));
                    }

                }
                else
                {
                    dicYNodes = new Dictionary<int, HexagonNode>();
                    dicYNodes[hexagonNode.Pos.m_nY] = hexagonNode;
                    m_dicAllNodes[hexagonNode.Pos.m_nX] = dicYNodes;
                }
            }
        }
        /// <summary>
        /// 获取含子炸弹的方块及其爆炸范围内的方块
        /// </summary>
        /// <returns></returns>
        private Dictionary<HexagonNode, List<HexagonNode>> CheckBombletDestroyHexagon(List<HexagonNode> listMergeNode)
        {
            // Maps each node with a bomblet type to its blast area. Dictionary.Add throws if the
            // same node appears twice in listMergeNode.
            Dictionary<HexagonNode, List<HexagonNode>> dicBombletNode = new Dictionary<HexagonNode, List<HexagonNode>>();
            foreach (HexagonNode node in listMergeNode)
            {
                if (node.BombletType != EnumBombletType.eBombletType_Undefined)
                {
                    List<HexagonNode> listDestroyNode = GetBombletNode(node);
                    dicBombletNode.Add(node, listDestroyNode);
                }
            }
            return dicBombletNode;
        }
        private List<HexagonNode> GetBombletNode(HexagonNode hexNode)
        {
            // Returns null for Undefined, and the callers here pass only bomblet nodes. Small and
            // Middle keep the neighbours at distance 1 that share one or two chosen coordinates
            // with the node, and Big keeps every neighbour.
            if (hexNode.BombletType == EnumBombletType.eBombletType_Undefined) return null;
            List<HexagonNode> listCurNode = new List<HexagonNode>();
            CVector3 curPos = hexNode.Pos;

            switch (hexNode.BombletType)
            {
                case EnumBombletType.eBombletType_Small:

                    switch (hexNode.BombletDir)
                    {
                        // Small bomblet, one line each: Angle0 keeps U fixed, Angle60 keeps Y, and
                        // Angle120 keeps X.
                        case EnumBombletDir.eBombletDir_Angle0:  //0  U不变

                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nU == curPos.m_nU && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);

                                }
                            }

                            break;
                        case EnumBombletDir.eBombletDir_Angle60:  //60   Y不变
                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nY == curPos.m_nY && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                }
                            }

                            break;
                        case EnumBombletDir.eBombletDir_Angle120: //120  X不变
                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nX == curPos.m_nX && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                }
                            }
                            break;
                        // An unknown direction logs and falls through with an empty list, so that
                        // bomblet destroys nothing.
                        default:
                            m_log.Error("GetBombletNode: BombletDir is not Undefined ");
                            break;
                    }
                    break;

                // Middle bomblet, two lines each: Angle0 uses Y and X, Angle60 uses U and X, and
                // Angle120 uses Y and U. The else-if stops a cell that matches both tests from
                // being added twice.
                case EnumBombletType.eBombletType_Middle:
                    switch (hexNode.BombletDir)
                    {
                        case EnumBombletDir.eBombletDir_Angle0:

                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nY == curPos.m_nY && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                    else if (node.Pos.m_nX == curPos.m_nX && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                }
                            }
                            break;
                        case EnumBombletDir.eBombletDir_Angle60:

                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nU == curPos.m_nU && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                    else if (node.Pos.m_nX == curPos.m_nX && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                }
                            }
                            break;

                        case EnumBombletDir.eBombletDir_Angle120:

                            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                            {
                                foreach (HexagonNode node in dicYNodes.Values)
                                {
                                    if (node.Pos.m_nY == curPos.m_nY && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                    else if (node.Pos.m_nU == curPos.m_nU && CVector3.CalDistance(node.Pos, curPos) == 1) listCurNode.Add(node);
                                }
                            }
                            break;
                        default:
                            m_log.Error("GetBombletNode: BombletDir is not Undefined ");
                            break;
                    }
                    break;
                // Big bomblet takes every neighbour at distance 1, whatever its level.
                case EnumBombletType.eBombletTyp_Big:

                    listCurNode = GetNearByHexagonNodes(hexNode);
                    break;
                default:
                    m_log.Error("GetBombletNode: BombletType is not Undefined ");
                    break;
            }
            return listCurNode;
        }
        private bool IsContainBomblet(List<HexagonNode> listCheckNode)
        {
            // Null or empty lists report no bomblet. Otherwise the result is true on the first
            // node whose BombletType is not Undefined.
            if (null == listCheckNode || listCheckNode.Count == 0) return false;
            for (int i = 0; i < listCheckNode.Count; i++)
            {
                if (listCheckNode[i].BombletType != EnumBombletType.eBombletType_Undefined) return true;
            }
            return false;
        }
        /// <summary>
        /// 移除方块
        /// </summary>
        /// <param name="hexagons">方块</param>
        public void Remove(List<HexagonNode> hexagons)
        {
            // Removal is keyed by X/Y, so whatever node now sits at each position is dropped, and
            // positions not found are logged and skipped. Emptied inner Y dictionaries stay in
            // place, which is why IsEmpty and CanPlaceHexagon look at the inner dictionaries.
            if (null == hexagons)
            {
                return;
            }

            for (int i = 0; i < hexagons.Count; i++)
            {
                HexagonNode hexagonNode = hexagons[i];

                Dictionary<int, HexagonNode> dicYNodes = null;
                if (m_dicAllNodes.TryGetValue(hexagonNode.Pos.m_nX, out dicYNodes))
                {
                    if (dicYNodes.ContainsKey(hexagonNode.Pos.m_nY))
                    {
                        // If the cleared cell held the tool-selected node, the selection is
                        // cleared too, so OnSwitch never moves a node that is no longer on the
                        // board.
                        if (null != m_nodeToolUsed && m_nodeToolUsed.Equals(hexagonNode))
                            m_nodeToolUsed = null;
                        dicYNodes.Remove(hexagonNode.Pos.m_nY);

                    }
                    else
                    {
                        m_log.Error(string.Format("Remove:   dicYNodes.ContainsKey(hexagonNode.Pos.m_nY) == false:{0}", hexagonNode.Pos.ToString()));
                    }
                }
                else
                {
                    m_log.Error(string.Format("Remove:  dicAllNodes.TryGetValue(hexagonNode.Pos.m_nX, out dicYNodes) == false:{0}", hexagonNode.Pos.ToString()));
                }
            }
        }
        #endregion 

        #region 获取方块（同级，不同级，随机）方法
        /// <summary>
        /// 获取与方块相邻的并且等级相同的方块集
        /// </summary>
        /// <param name="srcNode">方块</param>
        /// <returns></returns>
        private List<HexagonNode> GetSameNearByHexagonNodes(HexagonNode srcNode)
        {
            // Scans the whole board for cells at distance 1 with the same Level. The order follows
            // dictionary enumeration, not direction.
            List<HexagonNode> hexagons = new List<HexagonNode>();
            CVector3 curPos = srcNode.Pos;

            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
            {
                foreach (HexagonNode node in dicYNodes.Values)
                {
                    if (CVector3.CalDistance(curPos, node.Pos) == 1
                         && srcNode.Level == node.Level)
                    {
                        hexagons.Add(node);
                    }
                }
            }
            return hexagons;
        }

        /// <summary>
        /// 获取方块周围的方块集（不考察层级）
        /// </summary>
        /// <param name="srcNode">方块</param>
        /// <returns></returns>
        private List<HexagonNode> GetNearByHexagonNodes(HexagonNode srcNode)
        {
            // Same scan as GetSameNearByHexagonNodes without the level test. It serves Big
            // bomblets and the blast around a bomb.
            List<HexagonNode> hexagons = new List<HexagonNode>();
            CVector3 curPos = srcNode.Pos;

            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
            {
                foreach (HexagonNode node in dicYNodes.Values)
                {
                    if ( CVector3.CalDistance(curPos, node.Pos) == 1)
                    {
                        hexagons.Add(node);
                    }
                }
            }
            return hexagons;
        }
        
        
        #region 炸弹获取方向方法集
        private int GetBombDirection(List<HexagonNode> allList, CVector3 resultPos, out List<HexagonNode> finalList)
        {
            // Only the level-7 nodes of the merged group count. Three or fewer give direction 0
            // and an empty finalList. Five or more give -1, which takes all three lines through
            // resultPos.
            List<HexagonNode> listLevelSeven = new List<HexagonNode>();
            foreach (HexagonNode node in allList)
            {
                if (node.Level == 7)
                {
                    listLevelSeven.Add(node);
                }
            }
            finalList = new List<HexagonNode>();
            if (listLevelSeven.Count <= 3)
                return 0;
            int direction = 0;
            if (listLevelSeven.Count >= 5)
                direction = -1;//-1辐射 //1-6代碰一面方向 必须是第7层才能用超过3个的合（其实一定是7层，3层的合不是炸弹）
            else
            {
                // For exactly four level-7 nodes, each node adds one to the count of every
                // coordinate it shares with resultPos.
                int countX = 0;
                int countY = 0;
                int countU = 0;

                foreach (HexagonNode node in listLevelSeven)
                {
                    if (node.Pos.m_nX == resultPos.m_nX) countX += 1;
                    if (node.Pos.m_nY == resultPos.m_nY) countY += 1;
                    if (node.Pos.m_nU == resultPos.m_nU) countU += 1;
                }


                // The axis with a strict maximum wins: X gives 2, Y gives 3, U gives 1. On a tie,
                // the first equal pair tested picks at random between its two axes. For example,
                // X=2, Y=2, U=0 gives 2 or 3, and an odd Random.Range(0, 100) result picks the
                // first option.
                if (countX > countY && countX > countU) direction = 2;
                else if (countY > countX && countY > countU) direction = 3;
                else if (countU > countX && countU > countY) direction = 1;
                else if (countX == countY)
                {
                    //方向优先级随机
                    direction = UnityEngine.Random.Range(0, 100) % 2 == 1 ? 2 : 3;
                }
                else if (countX == countU)
                {
                    //方向优先级随机
                    direction = UnityEngine.Random.Range(0, 100) % 2 == 1 ? 2 : 1;
                }
                else if (countY == countU)
                {
                    //方向优先级随机
                    direction = UnityEngine.Random.Range(0, 100) % 2 == 1 ? 3 : 1;
                }
            }

            // The lines are built from the board as it stands, so the bomb node, which matches
            // resultPos on every coordinate, is in finalList too.
            finalList.AddRange(GetDirectionNode(direction, resultPos));
            return direction;
        }
        /// <summary>
        /// 获取方向集合
        /// </summary>
        /// <param name="direction">方向</param>
        /// <param name="resultPos">（炸弹合成节点的坐标）</param>
        /// <returns></returns>
        private List<HexagonNode> GetDirectionNode(int direction, CVector3 resultPos)
        {
            // Direction -1 matches U, X or Y. The else-if chain adds each node at most once, and
            // direction 0 matches nothing.
            List<HexagonNode> allList = GetAllHexagonNodes();
            List<HexagonNode> finalList = new List<HexagonNode>();
            foreach (HexagonNode node in allList)
            {
                if ((direction == 1 || direction == -1) && node.Pos.m_nU == resultPos.m_nU)//u坐标相等 ,向左
                    finalList.Add(node);
                else if ((direction == 2 || direction == -1) && node.Pos.m_nX == resultPos.m_nX)// x坐标相等 ，向右
                    finalList.Add(node);
                else if ((direction == 3 || direction == -1) && node.Pos.m_nY == resultPos.m_nY)// y坐标相等 ，向上
                    finalList.Add(node);
            }
            return finalList;
        }
        #endregion
        /// <summary>
        /// True when no inner dictionary holds a node. Inner dictionaries emptied by Remove stay as
        /// keys, so the outer count alone would not tell.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (KeyValuePair<int, Dictionary<int, HexagonNode>> pair in m_dicAllNodes)
            {
                if (pair.Value.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取场景中随机的方块
        /// </summary>
        /// <returns>方块</returns>
        public HexagonNode GetRandomNode()
        {
            // An empty board has no tile to pick and gives null.
            List<HexagonNode> allList = GetAllHexagonNodes();
            if (allList.Count == 0)
                return null;
            // Random.Range with int arguments excludes the upper bound, so the index always falls
            // within the list.
            int nIndex = UnityEngine.Random.Range(0, allList.Count);
            return allList[nIndex];
        }

        #endregion 

        #region 定时任务(Idle动画)
        /// <summary>
        /// Starts the idle timer that Update measures its 15-second interval from.
        /// </summary>
        public void Init()
        {
            m_fLastIdleTime = UnityEngine.Time.time;
        }

        /// <summary>
        /// Every 15 seconds of game time, unless DlgController reports all nodes selected, plays
        /// the idle animation on three randomly picked items. The same item can be picked more than
        /// once.
        /// </summary>
        public void Update()
        {
            if(UI.DlgController.singleton.HasSetAllNodeSelected)
                return;

            // The timer resets only when an interval fires. Time spent in the early return above
            // still counts, so the animations can fire on the first frame after it ends.
            if (UnityEngine.Time.time - m_fLastIdleTime > 15f)
            {
                m_fLastIdleTime = UnityEngine.Time.time;
                List<HexagonItem> lists = new List<HexagonItem>();
                foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
                {
                    foreach (HexagonNode node in dicYNodes.Values)
                    {
                        lists.Add(node.hexagonItem);
                    }
                }
                if (lists.Count > 0)
                {
                    int nRand = UnityEngine.Random.Range(0, lists.Count);
                    lists[nRand].PlayIdleAni();
                    nRand = UnityEngine.Random.Range(0, lists.Count);
                    lists[nRand].PlayIdleAni();
                    nRand = UnityEngine.Random.Range(0, lists.Count);
                    lists[nRand].PlayIdleAni();
                }
            }
        }
        #endregion 
        /// <summary>
        /// 清除场景
        /// </summary>
        public void Clear()
        {
            // Every item goes back to HexagonItemPool before the dictionary is dropped. The tool
            // selection is cleared so it cannot refer to a deleted node.
            m_nodeToolUsed = null;
            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
            {
                foreach (HexagonNode node in dicYNodes.Values)
                {
                    HexagonItemPool.DeleteHexagonItem(node.hexagonItem);
                }
            }

            m_dicAllNodes.Clear();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="gameMode">游戏模式</param>
        public void SetData(EnumGameModeType gameMode)
        {
           
            // Classic mode resumes the saved classic board only when it is non-empty and
            // UserOptions Step is above 0. Step-limit mode loads its saved list whenever it is not
            // null, even if empty. Each load adds the saved score to PlayerRole before the nodes
            // are placed.
            List<GameSaveMgr.NodeInfo> list = new List<GameSaveMgr.NodeInfo>();
            if (gameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                list = GameSaveMgr.Singleton.ListClassicData;

                // 先需要判断是不是需要引导,非引导数据下才执行相应操作
                if (null != list && list.Count > 0 && UserOptions.Singleton.Step > 0)
                {
                    PlayerRole.singleton.AddScore((uint)GameSaveMgr.Singleton.Score);
                    SetMapData(list);
                    // The launch save is resumed once; later classic games start empty.
                    list.Clear();
                }

            }else if (gameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                list = GameSaveMgr.Singleton.ListStepLimitData;
                if (null != list)
                {
                    PlayerRole.singleton.AddScore((uint)GameSaveMgr.Singleton.Score);
                    SetMapData(list);
                }
            }

            if (gameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                DlgTop.singleton.ForceRefresh();
            }
            else if (gameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                DlgStepLimitGame.singleton.ForceRefresh();
            }
        }

        /// <summary>
        /// 设置引导关卡数据
        /// </summary>
        /// <param name="datalist">数据</param>
        public void SetGuideData(List<GameSaveMgr.NodeInfo> datalist)
        {
           
            if (null != datalist)
                SetMapData(datalist);
        }

        /// <summary>
        /// Turns saved entries into nodes through HexagonItemPool and places them with AddHexagon,
        /// so a loaded board runs merge checks like a normal placement. Entries whose level is
        /// outside 1 to 7 are skipped.
        /// </summary>
        public void SetMapData(List<GameSaveMgr.NodeInfo> datalist)
        {
            List<HexagonNode> hexagons = new List<HexagonNode>();
            foreach (GameSaveMgr.NodeInfo info in datalist)
            {
                //这些应该是会出现意外的情况
                if (info.level_ > 7 || info.level_ <= 0) continue; 
                // Saved x, y and u are used as given, and the bomblet type and direction are
                // restored from the entry.
                CVector3 pos = new CVector3(info.x_, info.y_, info.u_);
                HexagonItem hexagonItem = HexagonItemPool.CreateHexagonItem(info.level_);
                HexagonNode node = new HexagonNode(hexagonItem.Level, pos, hexagonItem, info.bombType_,info.bombDir_);
                hexagons.Add(node);
            }
            AddHexagon(hexagons);
        }

        /// <summary>
        /// 读取勋章时，获取场景中最大等级的方块
        /// </summary>
        /// <returns>方块</returns>
        public int GetMaxLevel()
        {
            // Starts at 1, so an empty board, or one holding only level-1 nodes, reports 1.
            int nLevel = 1;
            foreach (Dictionary<int, HexagonNode> dicYNodes in m_dicAllNodes.Values)
            {
                foreach (HexagonNode node in dicYNodes.Values)
                {
                    if (node.Level > nLevel)
                    {
                        nLevel = node.Level;
                    }
                }
            }
            return nLevel;
        }

        #region 检测是否可以放置方块
        /// <summary>
        /// 检测池子里是否有此地图Pos
        /// </summary>
        /// <param name="hexPos"></param>
        /// <returns></returns>
        public bool IsExistHexPos(CVector3 hexPos)
        {
            // Asks HexagonManager whether the map contains this cell, regardless of whether a node
            // occupies it.
            return HexagonManager.singleton.IsExistHexPos(hexPos);
        }
        /// <summary>
        /// Checks whether the node's X/Y is occupied, not which node is there. It is true whenever
        /// any node is stored at that position.
        /// </summary>
        public bool IsExistHexagonNode(HexagonNode hexNode)
        {
            if (!m_dicAllNodes.ContainsKey(hexNode.Pos.m_nX)) return false;
            else if (!m_dicAllNodes[hexNode.Pos.m_nX].ContainsKey(hexNode.Pos.m_nY)) return false;
            else return true;
        }
        /// <summary>
        /// A cell is placeable when it is non-null, valid, on the map, and has no node stored at
        /// its X/Y. An X key holding an empty inner dictionary still counts as free.
        /// </summary>
        public bool CanPlaceHexagon(CVector3 hexPos)
        {
            if (null == hexPos || !hexPos.IsValid() ||  !IsExistHexPos(hexPos))
            {
                return false;
            }
            else if (!m_dicAllNodes.ContainsKey(hexPos.m_nX))
            {
                return true;
            }
            else
            {
                if (m_dicAllNodes[hexPos.m_nX].ContainsKey(hexPos.m_nY))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion

        #region 切换道具相关方法
        /// <summary>
        /// Selects the hexagon node, return the hexagon node selected
        /// </summary>
        /// <returns>The hexagon node.</returns>
        /// <param name="hexPos">Hex position.</param>

        public HexagonNode SetToolHexagonNode(CVector3 hexPos)
        {

            // The previous selection is dropped first, so an invalid or empty cell leaves
            // m_nodeToolUsed null and returns null. OnSwitch then treats that target as empty
            // space.
            m_nodeToolUsed = null;
            if (null == hexPos || !hexPos.IsValid() || !IsExistHexPos(hexPos) ) return m_nodeToolUsed;
            
            if (m_dicAllNodes.ContainsKey(hexPos.m_nX) && m_dicAllNodes[hexPos.m_nX].ContainsKey(hexPos.m_nY)) m_nodeToolUsed = m_dicAllNodes[hexPos.m_nX][hexPos.m_nY];

            return m_nodeToolUsed;
        }
        /// <summary>
        /// 检查空白区域并获取对应空白三个方向
        /// </summary>
        /// <param name="listEHexagonDir">检查列表</param>
        /// <returns></returns>
        public bool CheckEmptySpace(out List<EnumHexagonDirection> listEHexagonDir)
        {
            bool bEmpty = false;
            bool bEqualX = false;
            bool bEqualY = false;
            bool bEqualU = false;

            // HexagonSet.EqualCounts is shared output, with one slot each for X, Y and U. It is
            // zeroed here and then counted up.
            HexagonSet.singleton.EqualCounts[0] = 0;
            HexagonSet.singleton.EqualCounts[1] = 0;
            HexagonSet.singleton.EqualCounts[2] = 0;

            listEHexagonDir = new List<EnumHexagonDirection>();

            Dictionary<int,Dictionary<int,CVector3>> dicAllMapHexPos = HexagonManager.singleton.DicAllMapHexPos;
            foreach(Dictionary<int,CVector3> dicY in dicAllMapHexPos.Values)
            {
                foreach(CVector3 hexPos in dicY.Values)
                {
                    // For every free cell, each free neighbour adds one to the count of every
                    // coordinate the two share. Pairs are seen from both cells, so one free pair
                    // sharing X adds 2 to EqualCounts[0].
                    if(!CanPlaceHexagon(hexPos)) continue;
                    bEmpty = true;
                    //判断空白区是否有一个xyu方向可以合并
                    List<CVector3> listHexPos = HexagonManager.singleton.GetNearByHexPos(hexPos);
                    foreach(CVector3 vec in listHexPos)
                    {
                        if(!CanPlaceHexagon(vec)) continue;
                         if (hexPos.m_nX == vec.m_nX) 
                        {
                            bEqualX = true;
                            HexagonSet.singleton.EqualCounts[0]++;
                        }
                        if (hexPos.m_nY == vec.m_nY)
                        {
                            bEqualY = true;
                            HexagonSet.singleton.EqualCounts[1]++;
                        }
                        if (hexPos.m_nU == vec.m_nU)
                        {
                            bEqualU = true;
                            HexagonSet.singleton.EqualCounts[2]++;
                        } 
                    }
                }
            }
            Debug.Log("SceneManager->CheckEmptySpace() bXNum:" + HexagonSet.singleton.EqualCounts[0]);
            Debug.Log("SceneManager->CheckEmptySpace() bYNum:" + HexagonSet.singleton.EqualCounts[1]);
            Debug.Log("SceneManager->CheckEmptySpace() bUNum:" + HexagonSet.singleton.EqualCounts[2]);
            // Directions are added in the order 120, 240, 0 for X, Y, U. The list stays empty when
            // no two free cells are neighbours, even while bEmpty is true.
            if (bEqualX) //X轴对应的值未120
            {
                listEHexagonDir.Add(EnumHexagonDirection.eHexagonDir_120);
            }
            if (bEqualY) //Y轴对应的值未240
            {
                listEHexagonDir.Add(EnumHexagonDirection.eHexagonDir_240);
            }
            if (bEqualU) //U轴对应的值未0
            {
                listEHexagonDir.Add(EnumHexagonDirection.eHexagonDir_0);
            }


            return bEmpty;
        }
        /// <summary>
        /// Counts the placeable cells over the whole map and returns true only when there is
        /// exactly one.
        /// </summary>
        public bool isOnlyOneEmptySpace()
        {
            bool isEmpty = false;
            int count = 0;
            Dictionary<int, Dictionary<int, CVector3>> dicAllMapHexPos = HexagonManager.singleton.DicAllMapHexPos;
            foreach (Dictionary<int, CVector3> dicY in dicAllMapHexPos.Values)
            {
                foreach (CVector3 hexPos in dicY.Values)
                {
                    if (CanPlaceHexagon(hexPos))
                    {
                        count++;
                    }

                }
            }
            if (count == 1) isEmpty = true;
            return isEmpty;
        }
        /// <summary>
        /// Moves oldNode to newPos. With a tool-selected node, the two swap cells. Without one,
        /// oldNode leaves its cell and is stored at newPos. Either way, merge checks run after a
        /// 0.2-second wait.
        /// </summary>
        public void OnSwitch(HexagonNode oldNode,CVector3 newPos)
        {
            if (null == oldNode) return;
            

            //如果存在选中的点
            if (null != m_nodeToolUsed)
            {
                // Order matters: the selected node copies oldNode's position before oldNode's Pos
                // is overwritten with newPos, and each is then stored under its new X/Y.
                m_nodeToolUsed.Pos.CopyFrom(oldNode.Pos);
                m_dicAllNodes[oldNode.Pos.m_nX][oldNode.Pos.m_nY] = m_nodeToolUsed;
                oldNode.Pos.CopyFrom(newPos);
                m_dicAllNodes[newPos.m_nX][newPos.m_nY] = oldNode;
            }
            else//空白区域
            {
                List<HexagonNode> hexagonNodes = new List<HexagonNode>();
                hexagonNodes.Add(oldNode);
                // Remove looks up oldNode's current position, so the node is unlinked before its
                // Pos changes at the end of this branch.
                Remove(hexagonNodes);
                if (m_dicAllNodes.ContainsKey(newPos.m_nX))
                {
                    m_dicAllNodes[newPos.m_nX][newPos.m_nY] = oldNode;
                }
                else
                {
                    Dictionary<int, HexagonNode> dicY = new Dictionary<int, HexagonNode>();
                    dicY[newPos.m_nY] = oldNode;
                    m_dicAllNodes[newPos.m_nX] = dicY;
                }
                oldNode.Pos.CopyFrom(newPos);
            }
            // Clears ScoreManager's score list before the delayed merge checks run.
            ScoreManager.singleton.ClearScoreList();
            // The coroutine runs on UnityGameEntry's MonoBehaviour. m_nodeToolUsed is passed now,
            // so clearing the field later does not change which node is checked.
            UnityGameEntry.Instance.StartCoroutine(SwithWaitMergeShow(oldNode,m_nodeToolUsed));
        }
        /// <summary>
        /// Flattens the board into a new list, so changing the list does not change the board.
        /// </summary>
        public List<HexagonNode> GetAllHexagonNodes()
        {
            List<HexagonNode> allHexagons = new List<HexagonNode>();
            foreach(Dictionary<int,HexagonNode> dicYNodes in m_dicAllNodes.Values)
            {
                allHexagons.AddRange(dicYNodes.Values.ToList());
            }
            return allHexagons;
        }
        /// <summary>
        /// Merge checks for the moved node run first, then for the swapped node if there was one.
        /// Each CheckMergeHexagonsMain call plays its own animation and updates the combo
        /// statistics separately.
        /// </summary>
        private IEnumerator SwithWaitMergeShow(HexagonNode oldNode,HexagonNode nodeToolUsed)
        {
            yield return new WaitForSeconds(0.2f);

            List<HexagonNode> hexNodes = new List<HexagonNode>();
            hexNodes.Add(oldNode);
            CheckMergeHexagonsMain(hexNodes);
            if (null != nodeToolUsed) 
            {
                List<HexagonNode> node = new List<HexagonNode>();
                node.Add(nodeToolUsed);
                CheckMergeHexagonsMain(node); 
            }

        }

        /// <summary>
        /// 重置工具切换节点
        /// </summary>
        public void ResetToolUseNode()
        {
            m_nodeToolUsed = null;
        }
        #endregion


        #region IDispose
        /// <summary>
        /// Standard dispose pattern. The only effect is setting m_bDisposed, and repeated calls
        /// return at once.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected void Dispose(bool disposing)
        {
            if (m_bDisposed)
            {
                return;
            }
            if (disposing)
            {
                
            }

            m_bDisposed = true;

        }
        #endregion 

        #region 成就彩蛋寻光
        /// <summary>
        /// 获取无序相邻空格区域组（区域用列表保存）
        /// </summary>
        /// <returns></returns>
        public List<List<CVector3>> GetAllSpaceArea()
        {
            // Groups free cells into connected regions by breadth-first search over
            // HexagonManager's neighbours. hashSet marks the cells already visited, and it and
            // queue.Contains rely on CVector3 equality to recognise a cell seen before.
            List<List<CVector3>> result = new List<List<CVector3>>();
            HashSet<CVector3> hashSet = new HashSet<CVector3>();

            Dictionary<int, Dictionary<int, CVector3>> dicAllMapHexPos = HexagonManager.singleton.DicAllMapHexPos;
            foreach (Dictionary<int, CVector3> dicY in dicAllMapHexPos.Values)
            {
                foreach (CVector3 hexPos in dicY.Values)
                {
                    if (!CanPlaceHexagon(hexPos) || hashSet.Contains(hexPos) ) continue;
                    List<CVector3> listEmpty = new List<CVector3>();
                    Queue<CVector3> queue = new Queue<CVector3>();
                    queue.Enqueue(hexPos);
                    while (queue.Count > 0)
                    {
                        CVector3 cur = queue.Dequeue();
                        listEmpty.Add(cur);
                        hashSet.Add(cur);
                        List<CVector3> hexagons = HexagonManager.singleton.GetNearByHexPos(cur);
                        for (int i = 0; i < hexagons.Count; i++)
                        {
                            CVector3 node = hexagons[i];
                            if (CanPlaceHexagon(node) && !hashSet.Contains(node) && !queue.Contains(node))
                            {
                                queue.Enqueue(node);
                            }
                        }
                    }
                    result.Add(listEmpty);
                }
            }
            return result;
          
        }
        #endregion 
        /// <summary>
        /// True once any merge has happened since AddHexagon last reset it. Merges started by
        /// OnSwitch set it without resetting it first.
        /// </summary>
        public bool Merged
        {
            get { return m_bMerged; }
        }

        /// <summary>
        /// Node chosen by SetToolHexagonNode. It becomes null after ResetToolUseNode, Clear,
        /// removal of its cell, or an invalid pick.
        /// </summary>
        public HexagonNode NodeToolUsed
        {
            get { return m_nodeToolUsed; }
        }


        private bool m_bMerged = false;

        /// <summary>
        /// Board storage, outer key X and inner key Y, with U kept only in each node's Pos. Inner
        /// dictionaries are dropped only by Clear.
        /// </summary>
        private Dictionary<int, Dictionary<int, HexagonNode>> m_dicAllNodes = new Dictionary<int, Dictionary<int, HexagonNode>>();
        private bool m_bDisposed = false;

        /// <summary>
        /// Game time of the last idle animation batch, set by Init and by Update.
        /// </summary>
        private float m_fLastIdleTime = 0f;

        private IXLog m_log = XLog.GetLog<SceneManager>();

        /// <summary>
        /// Node at the switch tool's target cell, set by SetToolHexagonNode and used by OnSwitch as
        /// the swap partner.
        /// </summary>
        private HexagonNode m_nodeToolUsed = null;
    }
}
