/*
 * Runs the end-of-round screen. Each time it is shown, it awards gold derived from the score,
 * counts the score up on a label and picks a reward multiplier from configured score thresholds.
 * It also decides which of the share, restart, close and multiple-reward buttons appear. Button
 * handlers and the two ad-completion callbacks lead home, to the adventure screen or into a new
 * round, and each first removes step-one tutorial guidance. State kept across calls covers the
 * restart-button layout cached in Init, the gold and multiplier set in OnShow for the multiple-ad
 * payout, and the score used when sharing.
 */
using Client.Ad;
using Client.Common;
using Client.Data;
using Client.GameMain;
using Client.Logic;
using Game;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using System.Collections;
using UnityEngine;

namespace Client.UI
{
    public class DlgGameOver : UICommon.DlgBase<DlgGameOver, DlgGameOverBehaviour>
    {
        private int m_nGameCount = 0;
        /// <summary>
        /// Tracks which bottom animation played last; it starts true, so the first game-mode click
        /// plays BottomDown.
        /// </summary>
        private bool m_bBottomUp = true;
        /// <summary>
        /// Final round score captured by TweenLabelScore and passed to the share list, so sharing
        /// carries the whole score even while the label is still counting up.
        /// </summary>
        private uint totalScore;

        /// <summary>
        /// Prefab layout cached in Init and restored whenever the multiple-reward button is hidden,
        /// undoing the mirrored position that ShowWatchAdButton(true) applies.
        /// </summary>
        private Vector3 m_restartButtonOriginPosition;
        private Vector3 m_restartButtonOriginScale;

        //翻倍
        private int m_multiple = 2;
        /// <summary>
        /// Gold earned this round, read again by OnWatchOverClassicMultipleAd to compute the bonus
        /// after the ad.
        /// </summary>
        private int m_getGold = 0;

        public override string fileName
        {
            get { return "DlgGameOver"; }
        }

        public override uint Type
        {
            get
            {
                return (uint)UICommon.EnumDlgType.eDlgType_GameOver;
            }
        }

        public override int layer
        {
            get { return -3; }
        }

        /// <summary>
        /// Must run before any ShowWatchAdButton call so the cached position and scale are the
        /// original layout rather than the mirrored one.
        /// </summary>
        public override void Init()
        {
            m_restartButtonOriginPosition = uiBehaviour.m_Button_Restart.CachedTransform.localPosition;
            m_restartButtonOriginScale = uiBehaviour.m_Button_Restart.CachedTransform.localScale;
        }

        public override void Reset()
        {

        }

        protected override void OnShow()
        {
            base.OnShow();
            Debug.Log("--------------------DlgGameOver---------------------  " + DlgController.singleton.gameStartGold+"  "+PlayerRole.singleton.Gold);
            ShowButtons();
            Refresh();

            //格式:Score,Time
            string data = string.Format("{0},{1}", PlayerRole.singleton.Score, GameLogicManager.singleton.GetDurationTime());
            // The new-record flag is read and then cleared, so the badge appears only on the
            // showing that directly follows the record.
            bool bNewRecored = UserOptions.Singleton.NewRecored;
            uiBehaviour.m_SpriteNewRecored.CachedGameObject.SetActive(bNewRecored);
            UserOptions.Singleton.NewRecored = false;

            //设置奖励
            int countParameter;
            // Gold is the score divided by the configured parameter with integer division: score
            // 250 with parameter 100 yields 2. It is added to the player's gold before the label
            // shows it.
            bool found = int.TryParse(DataConfigManager.Instance.GetDataById("OutputGoldCountParameter").Value, out countParameter);
            if (found)
                m_getGold = (int)PlayerRole.singleton.Score / countParameter;
            else
                Debug.LogError("OutputGoldCountParameter is not aviable");
            PlayerRole.singleton.Gold += (uint)m_getGold;
            uiBehaviour.m_Label_GetGold.SetText(m_getGold.ToString());

            // The multiplier becomes 2 plus the index of the first threshold above the score, or
            // Count + 2 when the score reaches every threshold. With thresholds [100, 500], score
            // 300 passes 100 and stops at 500, giving ×3. Score 600 gives ×4, and an empty list
            // gives ×2.
            if (GameLogicManager.singleton.GameMode != EnumGameModeType.EnumGameMode_SetpLimit && AdManager.singleton.CanPlayAd(AdType.ClassicMultiple))
            {
                uint score = PlayerRole.singleton.Score;
                m_multiple = 2;
                for (; m_multiple < ConfigMgr.singleton.ClassicMultipleRange.Count + 2; m_multiple++)
                {
                    if (score < ConfigMgr.singleton.ClassicMultipleRange[m_multiple - 2])
                    {
                        break;
                    }
                }
                uiBehaviour.m_LabelMultipleText.SetText("×" + m_multiple);
                ShowWatchAdButton(true);
            }
            else
            {
                ShowWatchAdButton(false);

            }
            //label动画
            uiBehaviour.StartCoroutine(TweenLabelScore());
            // The preference reads 1 when it has never been set, so the step-limit tutorial is
            // prepared only after the first finished classic round.
            if (PlayerPrefs.GetInt("IsFirstClassicRoundOver", 1) != 0)
            {
                TutorialManager.singleton.SetStepLimitTutorialStepOne();
                PlayerPrefs.SetInt("IsFirstClassicRoundOver", 0);
            }

            if (GameLogicManager.singleton.GameMode != EnumGameModeType.EnumGameMode_SetpLimit && AdManager.singleton.CanPlayAd(AdType.DuringAdventure))
            {
                // Run as a coroutine on the behaviour, so the ad plays one second after the screen
                // opens without blocking OnShow.
                uiBehaviour.StartCoroutine(DelayShowDuringAdventureAd(1.0f));
            }
        }

        //小屏广告
        IEnumerator DelayShowDuringAdventureAd(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            AdManager.singleton.PlayDuringAdventureAd();
        }

        private void ShowButtons()
        {
            // Returns early until Prepared is true, leaving button visibility and the game count
            // unchanged.
            if (!Prepared) return;
            uiBehaviour.m_Button_Video.SetVisible(false);
            m_nGameCount++;

            // When share and ads are not allowed, or it is not the first login of the day, the
            // main share button's animation is stopped and the button is hidden a frame later. The
            // secondary share button is shown only in the second of those cases. On the first
            // login of the day, the main share button stays visible.
            if (!TimeUtility.CanShowShareAndAd())
            {
                uiBehaviour.m_Button_Share2.SetVisible(false);
                uiBehaviour.m_Button_Share.CachedGameObject.GetComponent<Animation>().enabled = false;
                uiBehaviour.StartCoroutine(HideShare());
            }
            else
                if (UserOptions.Singleton.IsFirstLoginEveryDay() == false)
            {
                uiBehaviour.m_Button_Share2.SetVisible(true);
                uiBehaviour.m_Button_Share.CachedGameObject.GetComponent<Animation>().enabled = false;
                uiBehaviour.StartCoroutine(HideShare());
            }
            else
            {
                uiBehaviour.m_Button_Share2.SetVisible(false);
                uiBehaviour.m_Button_Share.SetVisible(true);
            }
        }

        private IEnumerator HideShare()
        {
            yield return 1; //delay one frame so the animation component becomes deactive
            uiBehaviour.m_Button_Share.CachedGameObject.SetActive(false);
        }

        void ShowWatchAdButton(bool shouldShow)
        {
            // Step-limit mode hides restart, close and multiple-reward buttons whatever shouldShow
            // says.
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                uiBehaviour.m_Button_Restart.SetVisible(false);
                uiBehaviour.m_Button_Close.SetVisible(false);
                uiBehaviour.m_Button_MultipleRewards.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_Button_Restart.SetVisible(true);
                uiBehaviour.m_Button_Close.SetVisible(true);
                if (shouldShow)
                {
                    uiBehaviour.m_Button_MultipleRewards.SetVisible(true);
                    uiBehaviour.m_Group_MultipleText.SetVisible(false);
                    // The multiplier text group appears 0.75 seconds after its button, via
                    // DelayShowMultipleText.
                    uiBehaviour.StartCoroutine(DelayShowMultipleText());

                    //设置重玩按钮位置
                    float x = -uiBehaviour.m_Button_MultipleRewards.CachedTransform.localPosition.x;
                    // The restart button mirrors the reward button across the vertical axis. A
                    // reward button at (200, -300) puts restart at (-200, -300), with z set to 0
                    // and the reward button's scale copied.
                    float y = uiBehaviour.m_Button_MultipleRewards.CachedTransform.localPosition.y;
                    uiBehaviour.m_Button_Restart.CachedTransform.localPosition = new Vector3(x, y);

                    //设置缩放
                    uiBehaviour.m_Button_Restart.CachedTransform.localScale = uiBehaviour.m_Button_MultipleRewards.CachedTransform.localScale;
                }
                else
                {
                    uiBehaviour.m_Button_MultipleRewards.SetVisible(false);

                    // Restores the layout cached in Init, so toggling the reward button off never
                    // leaves restart in the mirrored spot.
                    uiBehaviour.m_Button_Restart.CachedTransform.localPosition = m_restartButtonOriginPosition;
                    uiBehaviour.m_Button_Restart.CachedTransform.localScale = m_restartButtonOriginScale;
                }
            }
        }

        IEnumerator TweenLabelScore()
        {
            int i = 0;
            uint score = 0;
            totalScore = PlayerRole.singleton.Score;
            // Counts up in 51 steps of about 0.01 seconds each, with step i showing totalScore * i
            // / 50; a score of 1000 shows 500 at i = 25. The last step writes totalScore directly,
            // so float rounding cannot leave the label short.
            while (i <= 50)
            {
                score = i == 50 ? totalScore : (uint)(totalScore * i / 50f);
                uiBehaviour.m_Label_Score.SetText(score.ToString());
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }

        IEnumerator DelayShowMultipleText()
        {
            yield return new WaitForSeconds(0.75f);
            uiBehaviour.m_Group_MultipleText.SetVisible(true);
        }

        public override void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // GetKeyDown is true only on the frame the key goes down, so one press acts once.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // An open tip is closed first; only a press made with no tip showing returns
                    // home.
                    if (DlgTip.singleton.IsVisible())
                    {
                        DlgTip.singleton.SetVisible(false);
                    }
                    else
                        BackHome();
                }
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonCloseClick);
            uiBehaviour.m_Button_MultipleRewards.RegisterClickEventHandler(OnButtonWatchAdClick);
            uiBehaviour.m_Button_Restart.RegisterClickEventHandler(OnButtonRestartClick);
            uiBehaviour.m_Button_Video.RegisterClickEventHandler(OnButtonVideoClick);
            uiBehaviour.m_Button_Share.RegisterClickEventHandler(OnButtonShareClick);
            uiBehaviour.m_Button_Share2.RegisterClickEventHandler(OnButtonShareClick);
            uiBehaviour.m_ButtonGameMode.RegisterClickEventHandler(OnButtonGameModeClick);
            uiBehaviour.m_ButtonAdventure.RegisterClickEventHandler(OnButtonAdventureClick);
        }

        /// <summary>
        /// Adds the remaining (multiple − 1) shares of the round's gold on top of the base already
        /// granted in OnShow: 2 gold at ×3 adds 4, for 6 in all. Hiding the watch-ad button also
        /// restores the restart button's original layout.
        /// </summary>
        internal void OnWatchOverClassicMultipleAd()
        {
            ShowWatchAdButton(false);
            uint diff = (uint)(m_getGold * (m_multiple - 1));
            PlayerRole.singleton.Gold += diff;
            DlgTip.singleton.ShowUIDlg(UI.DlgTip.EnumDlgInitStyle.eDlgInit_Default, MultiLanguageMgr.GetText("MultipleRewards"), string.Format(MultiLanguageMgr.GetText("ExtraRewards"), diff), null);
        }

        internal void OnWatchOverClassicRestartAd()
        {
            RestartGame();
        }

        #region 按钮事件

        bool OnButtonCloseClick(UICommon.IXUIButton iXUIButton)
        {
            BackHome();
            return true;
        }

        bool OnButtonAdventureClick(UICommon.IXUIButton iXUIButton)
        {
            // The first-press statistic fires only while IsFirstStartGame holds and the stored
            // preference still reads 1; setting it to 0 keeps it from firing again on later
            // rounds.
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                if (PlayerPrefs.GetInt("IsFirstClickAdventure", 1) == 1)
                {
                    global::Common.Singleton<StatisticEvent>.singleton.Event("CountFirstPressAdventureButtonInOver", null, (int)Time.time);
                    PlayerPrefs.SetInt("IsFirstClickAdventure", 0);
                }
            }
            global::Common.Singleton<StatisticEvent>.singleton.Event("AdventureWhenFinish");
            SetVisible(false);

            //取消新手引导
            if (TutorialManager.singleton.StepLimtTutuorialStep == 1)//先移除新手引导
            {
                DlgTutorial.singleton.SetVisible(false);
            }

            // Unlike BackHome, the game state is not changed here; the start and step-limit level
            // dialogs are shown over the current state.
            AudioManager.singleton.PlayMusic(ConfigMgr.singleton.Music_BGM);
            DlgTop.singleton.SetVisible(false);
            DlgBackGround.singleton.SetVisible(false);
            DlgStart.singleton.SetVisible(true);
            DlgStepLimitLevel.singleton.SetVisible(true);
            global::Common.Singleton<StatisticEvent>.singleton.Event("PressAdventureInClassicOver");
            return true;
        }

        bool OnButtonGameModeClick(UICommon.IXUIButton iXUIButton)
        {
            // Returns false without toggling when the object has no Animation component, so
            // m_bBottomUp stays matched to the last animation actually played.
            Animation anim = uiBehaviour.m_AnimationBottom.CachedGameObject.GetComponent<Animation>();
            if (anim == null)
            {
                return false;
            }
            m_bBottomUp = !m_bBottomUp;
            if(m_bBottomUp)
            {
                anim.Play("BottomUp");
            }
            else
            {
                anim.Play("BottomDown");
            }
            return true;
        }

        /// <summary>
        /// Hides the pause dialog and restarts in the current mode. During the first session it
        /// also starts round-time tracking and the first-play events, and clears the new-record and
        /// last-game-over flags.
        /// </summary>
        void RestartGame()
        {
            //取消新手引导
            if (TutorialManager.singleton.StepLimtTutuorialStep == 1)//先移除新手引导
            {
                DlgTutorial.singleton.SetVisible(false);
            }
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                if (PlayerPrefs.GetInt("IsFirstClickReStart", 1) == 1)
                {
                    global::Common.Singleton<StatisticEvent>.singleton.Event("CountFirstPressRestartButtonInPause");
                    PlayerPrefs.SetInt("IsFirstClickReStart", 0);
                }
            }
            DlgPause.singleton.SetVisible(false);
            GameLogicManager.singleton.StartMode(GameLogicManager.singleton.GameMode);

            if (UserOptions.Singleton.IsFirstStartGame)
            {
                PluginToolWrapper.singleton.UmengEvent("PlayClassic");//first start paly
                if (UserOptions.Singleton.IsFirstDay)
                {
                    PluginToolWrapper.singleton.UmengEvent("NewUserPlayClassic");//first start paly
                    PluginToolWrapper.singleton.EventStream_Level_played(2, "newuserplayclassic");
                }

                PluginToolWrapper.singleton.UmengEventBegin("RoundTime");
                PluginToolWrapper.singleton.EventStream_Level_started(2, "roundtime");
                if (UserOptions.Singleton.IsFirstDay)
                {
                    PluginToolWrapper.singleton.UmengEventBegin("NewUserRoundTime");
                }

                UserOptions.Singleton.NewRecored = false;
                UserOptions.Singleton.IsLastGameOver = false;
            }
        }

        bool OnButtonVideoClick(UICommon.IXUIButton uiButton)
        {
            DlgTip.singleton.ShowUIDlg(UI.DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("NotYetOpen"));
            return true;
        }

        bool OnButtonShareClick(UICommon.IXUIButton uiButton)
        {
            global::Common.Singleton<StatisticEvent>.singleton.m_nClickShareCount++;
            if (TutorialManager.singleton.StepLimtTutuorialStep == 1)//先移除新手引导
            {
                DlgTutorial.singleton.SetVisible(false);
            }

            // Passes totalScore, the full round score captured by TweenLabelScore, rather than
            // whatever the counting label currently shows.
            PluginToolWrapper.singleton.ShowSharePlatformList(true, totalScore);
            PluginToolWrapper.singleton.UmengEvent("ClickShare");
            PluginToolWrapper.singleton.EventStream_ButtonClicked("click_share", "");
            return true;
        }

        bool OnButtonInviteClick(UICommon.IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.ShowFaceBookInvite();
            return true;
        }

        bool OnButtonAppraiseClick(UICommon.IXUIButton uiButton)
        {
            DlgTip.singleton.ShowUIDlg(UI.DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("NotYetOpen"));
            return true;
        }

        bool OnButtonPointClick(UICommon.IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.AppraiseFaceBook();
            return true;
        }

        bool OnButtonHomeClick(UICommon.IXUIButton uiButton)
        {
            BackHome();
            return true;
        }

        void BackHome()
        {
            //取消新手引导
            if (TutorialManager.singleton.StepLimtTutuorialStep == 1)//先移除新手引导
            {
                DlgTutorial.singleton.SetVisible(false);
            }
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                if (PlayerPrefs.GetInt("IsFirstClickBackHome", 1) == 1)
                {
                    global::Common.Singleton<StatisticEvent>.singleton.Event("CountFirstPressHomeButtonInPause");
                    PlayerPrefs.SetInt("IsFirstClickBackHome", 0);
                }
            }
            AudioManager.singleton.PlayMusic(ConfigMgr.singleton.Music_BGM);
            ClientMain.singleton.ChangeGameState(EnumGameState.gs_login);
            DlgTop.singleton.SetVisible(false);
            DlgBackGround.singleton.SetVisible(false);
            DlgPause.singleton.SetVisible(false);
            // Clearing the flag here ends the first-session statistics in this class, including
            // those in RestartGame, after the first return home.
            UserOptions.Singleton.IsFirstStartGame = false;
            SetVisible(false);
        }

        bool OnButtonWatchAdClick(UICommon.IXUIButton uiButton)
        {
            AdManager.singleton.PlayClassicMultipleAd();
            return true;
        }

        bool OnButtonRestartClick(UICommon.IXUIButton uiButton)
        {
            // When the restart ad is allowed, only the ad starts here; otherwise the round
            // restarts at once. OnWatchOverClassicRestartAd runs the same RestartGame.
            if (AdManager.singleton.CanPlayAd(AdType.ClassicRestart))
            {
                AdManager.singleton.PlayClassicRestartAd(); 
            }
            else
            {
                RestartGame();
            }
            return true;
        }

        bool OnCheckboxSoundCheck(UICommon.IXUICheckBox uiCheckbox)
        {
            // Mute follows the checkbox directly: checked means muted.
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            return true;
        }

        private bool OnButtonGameCenterClick(UICommon.IXUIButton uiButton)
        {
            GameCenterManager.GetInstance().ShowLeaderboard();
            return true;
        }

        #endregion
    }
}
