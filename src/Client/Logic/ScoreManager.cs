/*
 * Keeps the score for one round. Merges add to TempScore through CalculateScoreByMergeRound, and
 * AddTempScore then banks it into the history list, the player's score and the total before
 * zeroing it. Bomb scoring only returns a value, which the caller uses. Static tables give the
 * multipliers by merge count, merge round and bomb count. ClearScoreList resets everything for a
 * new round.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Common;
using Client.GameMain;
using Client.Scene;

namespace Client.Logic
{
    class ScoreManager : Singleton<ScoreManager>
    {
        uint m_unTempScore = 0;//当前得分
        uint m_unMergeRound = 0;//最大连接次数
        uint m_unTotalScore = 0;//总得分，不包括connect_1* Level + 炸弹得分
        uint m_unBombTimes = 0;//炸弹次数
        Utility.Export.IXLog m_ixLog = XLog.GetLog<ScoreManager>();
        /// <summary>
        /// One entry per AddTempScore call; GetRoundScore only checks whether it is empty.
        /// </summary>
        List<uint /*score*/> m_list_score = new List<uint>();

        public uint MergeRound
        {
            get { return m_unMergeRound; }
            set { m_unMergeRound = value; }
        }
        public uint TempScore
        {
            get { return m_unTempScore; }
            set { m_unTempScore = value; }
        }
        public uint TotalScore
        {
            get { return m_unTotalScore; }
        }
        public uint BombTimes
        {
            get { return m_unBombTimes; }
            set { m_unBombTimes = value; }
        }

        /// <summary>
        /// Must follow a score calculation. Otherwise TempScore is 0 and only an empty entry is
        /// added.
        /// </summary>
        public void AddTempScore()
        {
            m_list_score.Add(m_unTempScore);
            Singleton<PlayerRole>.singleton.AddScore(m_unTempScore);
            m_unTotalScore += m_unTempScore;
            m_unTempScore = 0;            
        }

        public void ClearScoreList()
        {
            m_list_score.Clear();
            m_unMergeRound = 0;
            m_unTempScore = 0;
            m_unTotalScore = 0;
            m_unBombTimes = 0;
        }

        /// <summary>
        /// Returns false until a score has been banked this round. After that it gives the running
        /// total, not the last entry.
        /// </summary>
        public bool GetRoundScore(out uint score)
        {
            score = 0;
            if (m_list_score.Count == 0)
                return false;
            score = m_unTotalScore;//返回总得分
            return true;            
        }

        /// <summary>
        /// 用于银行爆炸  calculate the score by Merge Round
        /// </summary>
        /// <param name="listMergedHexNode">List merged hex node.</param>
        public void CalculateScoreByMergeRound(List<HexagonNode> listMergedHexNode)
        {
            // Each node's score is multiplied by its 1-based position in the list. Levels
            // [1,1,1,2] give 10+10+10+(15×2) = 60.
            for (int i = 0; i < listMergedHexNode.Count; i++)
            {
                m_unTempScore += GetScoreByLevel((uint)listMergedHexNode[i].Level) * GetMultipleByMergeCount((uint)(i + 1));
            }
            // The multiplier also applies to any TempScore left unbanked from before. With
            // MergeRound 2 the 60 above becomes 120. At MergeRound 0 the table returns 0, which
            // sets TempScore to 0.
            m_unTempScore *= GetMultipleByMergeRound(m_unMergeRound);
        }

        /// <summary>
        /// 用于炸弹爆炸  注意 乘以炸弹个数 计算9个level5的节点，次数为 9 x 6
        /// Calculates the score by bomb times.
        /// </summary>
        /// <returns>The score by bomb times.</returns>
        /// <param name="listNode">List node.</param>
        public uint CalculateScoreByBombTimes(List<HexagonNode> listNode)
        {
            uint score = 0;
            // The multiplier comes from the stored BombTimes, not from the list. Two bombs and
            // three level-5 nodes give 30×3×3 = 270. At zero bombs the table returns 0.
            uint mulriple = GetMultipleByBombTimes(m_unBombTimes);//额外加的倍数
            for (int i = 0; i < listNode.Count; i++)
            {
                score += GetScoreByLevel((uint)listNode[i].Level) * mulriple;
            }
            return score;
        }

        public static uint GetScoreByLevel(uint level)
        {
            // Level 1 scores 10 and level 5 scores 30.
            return level * 5 + 5;
        }

        /// <summary>
        ///  echo 合并  注意与前面的节点的分数 相乘
        /// </summary>
        /// <returns>The multiple by merge count.</returns>
        /// <param name="MergeCount">Merge count.</param>
        public static uint GetMultipleByMergeCount(uint MergeCount)
        {
            // Positions past 8 are capped at 20. Position 0 logs and gives 0.
            if (MergeCount > 8)
                return 20;//最大200%
            switch (MergeCount)
            {
                case 1: return 1;//echo 合并后的，每一个节点分数，相乘
                case 2: return 1;
                case 3: return 1;
                case 4: return 2;
                case 5: return 3;
                case 6: return 5;
                case 7: return 8;
                case 8: return 12;
                default: Debug.Log("Call ScoreManger.GetMultipleByMergeCount(MergeCount) is wrong"); break;
            }
            return 0;
        }

        /// <summary>
        /// 合并后的总score 的次数 
        /// </summary>
        /// <returns>The multiple by merge round.</returns>
        /// <param name="MergeRound">Merge round.</param>
        public static uint GetMultipleByMergeRound(uint MergeRound)
        {
            // Rounds of 7 or more are capped at 20. Round 0 logs and gives 0.
            if (MergeRound >= 7)
                return 20;//最大200%
            switch (MergeRound)
            {
                case 1: return 1; //总 score 乘以1
                case 2: return 2;//总 score 乘以2
                case 3: return 3;
                case 4: return 5;
                case 5: return 8;
                case 6: return 12;
                default: Debug.Log("Call ScoreManger.GetMultipleByMergeRound(MergeRound) is wrong"); break;
            }
            return 0;
        }

        /// <summary>
        ///  炸弹爆炸次数 注意与前面的节点的分数 相乘
        /// </summary>
        /// <returns>The multiple by bomb times.</returns>
        /// <param name="BombCount">Bomb count.</param>
        public static uint GetMultipleByBombTimes(uint BombCount)
        {
            // Bomb counts of 7 or more are capped at 20. A count of 0 logs and gives 0.
            if (BombCount >= 7)
                return 20;//最大200%
            switch (BombCount)
            {
                case 1: return 2;
                case 2: return 3;
                case 3: return 5;
                case 4: return 8;
                case 5: return 12;
                case 6: return 16;
                default: Debug.Log("Call ScoreManger.GetMultipleByBombTimes(BombTimes) is wrong"); break;
            }
            return 0;
        }
    }
}
