using Client.Common;
using Client.Logic;
using Client.UI;
using Common;
using norleTia;

namespace Client.GameMain
{
    /// <summary>
    /// The player's wallet and the score of the running game.
    /// </summary>
    public class PlayerRole : Singleton<PlayerRole>
    {
        uint m_unScore = 0;//当前得分
        uint m_unGold = 0;//蜂蜜币
        int m_nStepLimitLostNum = 0;//关卡连续失败次数

        public uint Score
        {
            get { return m_unScore; }
        }

        /// <summary>
        /// Kept by UserOptions, so it is not touched by Reset. The dialogs on screen that show
        /// gold follow it.
        /// </summary>
        public uint Gold
        {
            get { return m_unGold; }
            set
            {
                m_unGold = value;
                if (DlgLogin.singleton.IsVisible())
                {
                    DlgLogin.singleton.Refresh();
                }
                if (DlgStart.singleton.IsVisible())
                {
                    DlgStart.singleton.Refresh();
                }
                if (DlgTop.singleton.IsVisible())
                {
                    DlgTop.singleton.ForceRefresh();
                }
                if (DlgStepLimitGame.singleton.IsVisible())
                {
                    DlgStepLimitGame.singleton.RefreshGold();
                }
            }
        }

        /// <summary>
        /// Step-limit losses in a row; DlgStepLimitLost counts it and clears it at 3.
        /// </summary>
        public int StepLimitLostNum
        {
            get { return m_nStepLimitLostNum; }
            set { m_nStepLimitLostNum = value; }
        }

        /// <summary>
        /// A score above the best one is the new record, except in the step-limit levels, whose
        /// score runs on from level to level.
        /// </summary>
        public void AddScore(uint score)
        {
            m_unScore += score;
            if (m_unScore > UserOptions.Singleton.BestScore
                && GameLogicManager.singleton.GameMode != EnumGameModeType.EnumGameMode_SetpLimit)
            {
                UserOptions.Singleton.BestScore = m_unScore;
            }
        }

        /// <summary>
        /// A new game starts at score 0.
        /// </summary>
        public void Reset()
        {
            m_unScore = 0;
        }
    }
}
