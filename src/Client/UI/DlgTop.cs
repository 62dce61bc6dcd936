/*
 * Shows the in-game score, best score, gold and remaining step count, and opens the pause dialog.
 * The score and best values shown are local copies: OnRefresh reloads them from the player and the
 * saved options, while OnAddRefresh raises them by an increment between reloads. UIRefresh
 * compares the new score text with the label to decide whether to play the score and best-score
 * animations. In step-limit mode, SetVisible shows or hides the step-limit dialog instead of this
 * one.
 */
namespace Client.UI
{
    using Client;
    using Client.Common;
    using Client.Data;
    using Client.GameMain;
    using Client.Logic;
    using Client.Logic.GameMode;
    using Client.UI.UICommon;
    using norleTia;
    using System;
    using UnityEngine;

    public class DlgTop : DlgBase<DlgTop, DlgTopBehaviour>
    {
        /// <summary>
        /// Gates the pause button through the CanPause property. OnShow sets it back to true.
        /// </summary>
        private bool m_bCanPause = true;
        /// <summary>
        /// Display copies of the score and best. OnAddRefresh changes them without touching the
        /// player's stored score, and OnRefresh overwrites them.
        /// </summary>
        private uint m_uTmpScore;
        private uint m_uTmpBest;

        /// <summary>
        /// Calls OnRefresh directly, which reloads the score and best and redraws the labels.
        /// </summary>
        public void ForceRefresh()
        {
            this.OnRefresh();
        }

        public override void Init()
        {
        }

        private bool OnButtonPauseClick(IXUIButton uiButton)
        {
            // When pausing is disabled the click is reported as unhandled and the pause dialog
            // stays closed.
            if (!this.m_bCanPause)
            {
                return false;
            }
            // During the first game session, the first pause press sends the time since start and
            // the current score as statistics. The stored flag defaults to 1, so the events are
            // sent only while it is unset, and it is then set to 0 so they do not repeat.
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                if (PlayerPrefs.GetInt("IsFirstClickPause", 1) == 1)
                {
                    global::Common.Singleton<StatisticEvent>.singleton.Event("TimeFirstStopGame", null, (int) Time.time);
                    global::Common.Singleton<StatisticEvent>.singleton.Event("CountAverageScoreInNew", null, (int) global::Common.Singleton<PlayerRole>.singleton.Score);
                }
                PlayerPrefs.SetInt("IsFirstClickPause", 0);
            }
            DlgBase<DlgPause, DlgPauseBehaviour>.singleton.SetVisible(true);
            return true;
        }

        /// <summary>
        /// Example: with a score of 90 and a best of 100, adding 20 gives a score of 110. The best
        /// becomes 110 as well, and UIRefresh then plays both animations.
        /// </summary>
        public void OnAddRefresh(uint add)
        {
            this.m_uTmpScore += add;
            this.m_uTmpBest = (this.m_uTmpBest < this.m_uTmpScore) ? this.m_uTmpScore : this.m_uTmpBest;
            this.UIRefresh();
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            this.m_uTmpScore = global::Common.Singleton<PlayerRole>.singleton.Score;
            this.m_uTmpBest = UserOptions.Singleton.BestScore;
            this.UIRefresh();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The refresh runs before pausing is re-enabled. Together they reset the display and
            // the pause gate each time the dialog is shown.
            this.Refresh();
            this.m_bCanPause = true;
        }

        public override void RegisterEvent()
        {
            base.uiBehaviour.m_Button_Pause.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonPauseClick));
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// In step-limit mode the call is passed to DlgStepLimitGame, so this dialog's own
        /// visibility stays unchanged.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            if (global::Common.Singleton<GameLogicManager>.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                DlgBase<DlgStepLimitGame, DlgStepLimitGameBehaviour>.singleton.SetVisible(bIsVisible);
            }
            else
            {
                base.SetVisible(bIsVisible);
            }
        }

        private void UIRefresh()
        {
            string text = base.uiBehaviour.m_Label_Score.GetText();
            string strScore = this.m_uTmpScore.ToString();
            string strBest = this.m_uTmpBest.ToString();
            // The score animation plays only when the text changes. When the score equals the
            // best, it has just reached or passed the record, so the best-score animation plays
            // too.
            if (!strScore.Equals(text))
            {
                Animation component = base.uiBehaviour.m_Label_Score.CachedGameObject.GetComponent<Animation>();
                component.Play("ScoreTweet");
                if (strBest.Equals(strScore))
                {
                    component = base.uiBehaviour.m_Label_BestScore.CachedGameObject.GetComponent<Animation>();
                    component.Play("BestTweet");
                }
            }
            // The remaining step count is only redrawn while the game is not in the ProcceedStep
            // state.
            if (global::Common.Singleton<GameStateManager>.singleton.EGameState != EnumGameState.ProcceedStep)
            {
                base.uiBehaviour.m_Label_StepCount.SetText(GameModeStepLimit.Singleton.RemainStepCount.ToString());
            }
            base.uiBehaviour.m_Label_Score.SetText(strScore);
            base.uiBehaviour.m_Label_BestScore.SetText("[FFDC66]" + MultiLanguageMgr.GetText("Best") + "[-] " + strBest);
            // Gold is read from the player on every refresh and is not cached.
            base.uiBehaviour.m_Label_Gold.SetText(global::Common.Singleton<PlayerRole>.singleton.Gold.ToString());
        }

        public override string fileName
        {
            get
            {
                return "DlgTop";
            }
        }

        public override int layer
        {
            get
            {
                return -1;
            }
        }

        public bool CanPause
        {
            get
            {
                return this.m_bCanPause;
            }
            set
            {
                this.m_bCanPause = value;
            }
        }
    }
}
