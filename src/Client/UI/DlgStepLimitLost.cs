/*
 * Runs the dialog shown when a step-limited level is lost. On show, it decides whether to reveal
 * an extra lost panel, hides the video and share buttons, and blocks taps for one second with a
 * coroutine. After three losses in a row it may queue an ad, and it then shows the level number.
 * The registered buttons retry the level, return to the level map, start classic mode or slide the
 * bottom panel. Retry and the back-to-map path each set several other dialog singletons'
 * visibility in a fixed order.
 */
using System.Collections;
using System;
using Client.Ad;
using Client.Common;
using Client.Data;
using Client.GameMain;
using Client.Logic;
using Client.Logic.GameMode;
using Client.UI.UICommon;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using Common;
using UnityEngine;

namespace Client.UI
{
    public class DlgStepLimitLost : DlgBase<DlgStepLimitLost, DlgStepLimitLostBehaviour>
    {
        /// <summary>
        /// Incremented by ShowButtons each time the dialog is shown after it is prepared.
        /// </summary>
        int m_nGameCount = 0;
        /// <summary>
        /// Tracks which bottom animation last played; it starts as up, so the first toggle plays
        /// "BottomDown".
        /// </summary>
        bool m_bBottomUp = true;

        public override string fileName
        {
            get
            {
                return "DlgStepLimitLost";
            }
        }

        public override uint Type
        {
            get
            {
                return (uint)EnumDlgType.eDlgType_GameOver;
            }
        }

        public override int layer
        {
            get
            {
                // Fixed draw layer for this dialog within the dialog system.
                return -3;
            }
        }

        public override void Init()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            Debug.Log("---------------------DlgStepLimitLost---------------------");
            // The lost-panel check runs first, so the loss counter and panel visibility are
            // settled before the buttons and refresh are applied.
            checkShowClassicModeTip();
            ShowButtons();
            Refresh();
            // Keeps the transparent lock sprite enabled for one second, so taps made as the dialog
            // appears do not reach its buttons.
            uiBehaviour.StartCoroutine(DelayEnableTouch(1.0f));
         
            // The consecutive-loss counter is reset once it reaches three, whether or not an ad
            // can play. For example, on the third straight loss the ad is queued for one second
            // later if allowed, and the count starts again from zero.
            if (GameModeStepLimit.Singleton.LevelLostContinously >= 3)
            {
                if (AdManager.singleton.CanPlayAd(AdType.DuringAdventure))
                    uiBehaviour.StartCoroutine(DelayShowDuringAdventureAd(1.0f));
                GameModeStepLimit.Singleton.LevelLostContinously = 0;
            }
            uiBehaviour.m_LabelLevelNum.SetText(GameModeStepLimit.Singleton.CurrentLevel.ToString());
        }

        void ShowButtons()
        {
            // Before the dialog is prepared, nothing changes and the game count is not
            // incremented.
            if (!Prepared) return;

            uiBehaviour.m_Button_Video.SetVisible(false);

            m_nGameCount++;
            uiBehaviour.m_Button_Share.SetVisible(false);
        }
#region Coroutine
        IEnumerator DelayEnableTouch(float seconds)
        {
            // The lock sprite is enabled before the wait and disabled after it, so input is
            // blocked only for the given number of seconds.
            uiBehaviour.m_SpriteTransparentLock.SetEnable(true);
            yield return new WaitForSeconds(seconds);
            uiBehaviour.m_SpriteTransparentLock.SetEnable(false);
        }
        
        IEnumerator DelayShowDuringAdventureAd(float seconds)
        {
            // The delay lets the lost dialog appear before the ad covers it.
            yield return new WaitForSeconds(seconds);
            AdManager.singleton.PlayDuringAdventureAd();
        }
#endregion
        void checkShowClassicModeTip()
        {

            // Hidden first, so the panel appears only when at least one of the three checks below
            // matches on this loss.
            uiBehaviour.m_Group_DlgLost.SetVisible(false);

            // Counts step-limit losses across shows; the check below resets it to zero.
            PlayerRole.singleton.StepLimitLostNum =PlayerRole.singleton.StepLimitLostNum+1;

             Debug.Log("DlgStepLimitLost->checkShowClassicModeTip() StepLimitLostNum is " + PlayerRole.singleton.StepLimitLostNum);

             // Gold spent this game is the gold held at game start minus current gold. For
             // example, starting with 1200 and ending with 600 gives 600, which is 500 or more and
             // shows the panel.
             int  expendGold=DlgController.singleton.gameStartGold-(int)PlayerRole.singleton.Gold;

             Debug.Log("DlgStepLimitLost->checkShowClassicModeTip() expendGold is  "+expendGold);

             Debug.Log("DlgStepLimitLost->checkShowClassicModeTip() CurrentEnergy is  " + EnergyManager.singleton.CurrentEnergy);

            if (expendGold >=500)
            {
                uiBehaviour.m_Group_DlgLost.SetVisible(true);
            }

            // Because the count is reset here, the panel is forced on every third loss: the 3rd,
            // the 6th and so on.
            if(PlayerRole.singleton.StepLimitLostNum >=3)
            {
                PlayerRole.singleton.StepLimitLostNum = 0;
                 uiBehaviour.m_Group_DlgLost.SetVisible(true);
            }
            // Low energy, two or less, also shows the panel.
            if (EnergyManager.singleton.CurrentEnergy <=2)
            {
                uiBehaviour.m_Group_DlgLost.SetVisible(true);
            }


        }
        public override void Update()
        {
            base.Update();
            // On Android the back key first closes an open tip dialog, and otherwise leaves to the
            // level map, once per press.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                if (DlgTip.singleton.IsVisible())
                {
                    DlgTip.singleton.SetVisible(false);
                }
                else
                    BackMap();
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Video.RegisterClickEventHandler(OnButtonVideoClick);
            uiBehaviour.m_Button_Share.RegisterClickEventHandler(OnButtonShareClick);
            uiBehaviour.m_ButtonRetry.RegisterClickEventHandler(OnButtonRetryClick);
            uiBehaviour.m_ButtonClose.RegisterClickEventHandler(OnButtonCloseClick);
            uiBehaviour.m_ButtonClassic.RegisterClickEventHandler(OnButtonClassicClick);
            uiBehaviour.m_ButtonGameMode.RegisterClickEventHandler(OnButtonGameModeClick);
        }

        /// <summary>
        /// Restarts the level in the same way as the retry button, but without updating the daily
        /// retry count.
        /// </summary>
        internal void OnWatchOverAd()
        {
            RetryGame();
        }

        private bool OnButtonGameModeClick(IXUIButton iXUIButton)
        {
            // With no Animation component the click returns false and the up/down state is left
            // unchanged.
            Animation animation = uiBehaviour.m_AnimationBottom.CachedGameObject.GetComponent<Animation>();
            if (animation == null)
            {
                return false;
            }

            // The state flips before playing, so each click plays the opposite animation from the
            // previous click.
            m_bBottomUp = !m_bBottomUp;
            if (m_bBottomUp)
            {
                animation.Play("BottomUp");
            }
            else
            {
                animation.Play("BottomDown");
            }

            return true;
        }

        private bool OnButtonClassicClick(IXUIButton iXUIButton)
        {
            GameLogicManager.singleton.StartMode(EnumGameModeType.EnumGameMode_Classic);
            return true;
        }

        private bool OnButtonRetryClick(IXUIButton iXUIButton)
        {
            // The stored date is compared with today's short date string, whose format follows the
            // current culture. On the first retry of a new day the counter is cleared and the date
            // is stored, so that retry records 1.
            if (PlayerPrefs.GetString("LastRetryDate", "") != DateTime.Now.ToShortDateString().ToString())
            {
                PlayerPrefs.SetInt("RetryTimesToday", 0);
                PlayerPrefs.SetString("LastRetryDate", DateTime.Now.ToShortDateString().ToString());
            }
            PlayerPrefs.SetInt("RetryTimesToday", PlayerPrefs.GetInt("RetryTimesToday", 0) + 1);
            RetryGame();
            return true;
        }

        private bool OnButtonCloseClick(IXUIButton iXUIButton)
        {
            BackMap();
            return true;
        }

        /// <summary>
        /// Returns to the level map: it hides the game and background, shows the start and level
        /// dialogs, and restores the background music. It hides itself last.
        /// </summary>
        void BackMap()
        {
            DlgStepLimitGame.singleton.SetVisible(false);
            DlgBackGround.singleton.SetVisible(false);
            // Clearing this flag keeps the start dialog from acting as if step-limit mode was
            // entered from login.
            DlgStart.singleton.isGoToStepLimitFromLogin = false;
            DlgStart.singleton.SetVisible(true);
            DlgStepLimitLevel.singleton.SetVisible(true);
            AudioManager.singleton.PlayMusic(Data.ConfigMgr.singleton.Music_BGM);
            SetVisible(false);
        }

        /// <summary>
        /// Switches the client back to the login game state and hides the game and pause dialogs.
        /// </summary>
        void BackHome()
        {
            SetVisible(false);
            ClientMain.singleton.ChangeGameState(EnumGameState.gs_login);
            DlgStepLimitGame.singleton.SetVisible(false);
            DlgPause.singleton.SetVisible(false);
        }

        /// <summary>
        /// Brings the game dialogs back first, then spawns the hexagon set with true, resets the
        /// controller and restarts the game logic, in that order.
        /// </summary>
        void RetryGame()
        {
            SetVisible(false);
            DlgScene.singleton.SetVisible(true);
            DlgTop.singleton.SetVisible(true);
            DlgController.singleton.SetVisible(true);
            HexagonSet.singleton.Spawn(true);
            DlgController.singleton.Reset();
            GameLogicManager.singleton.ReStart();
        }

        private bool OnButtonVideoClick(IXUIButton uiButton)
        {
            return true;
        }

        private bool OnButtonShareClick(IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.ShowSharePlatformList(false, 0);
            PluginToolWrapper.singleton.UmengEvent("ClickShare");
            return true;
        }

        private bool OnButtonInviteClick(IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.ShowFaceBookInvite();
            return true;
        }

        private bool OnButtonAppraiseClick(IXUIButton uiButton)
        {
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("NotYetOpen"));
            return true;
        }

        private bool OnButtonPointClick(IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.AppraiseFaceBook();
            return true;
        }

        private bool OnButtonHomeClick(IXUIButton uiButton)
        {
            BackHome();
            return true;
        }

        /// <summary>
        /// In classic mode this restarts the same mode and sends analytics events. Any other mode
        /// returns to the level map like BackMap, but without changing the music.
        /// </summary>
        private bool OnButtonReStartClick(IXUIButton uiButton)
        {
            SetVisible(false);
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                DlgPause.singleton.SetVisible(false);
                GameLogicManager.singleton.StartMode(GameLogicManager.singleton.GameMode);
                // The first-start event is sent only once, because the flag is cleared right after
                // it is reported.
                if (UserOptions.Singleton.IsFirstStartGame)
                {
                    PluginToolWrapper.singleton.UmengEvent("RestartWhenFirstRoundFinish");
                    PluginToolWrapper.singleton.EventStream_Level_played(2, "restartwhenfirstroundfinish");
                    UserOptions.Singleton.IsFirstStartGame = false;
                }

                PluginToolWrapper.singleton.UmengEvent("PlayClassic");
                if (UserOptions.Singleton.IsFirstDay)
                {
                    PluginToolWrapper.singleton.UmengEvent("NewUserPlayClassic");
                    PluginToolWrapper.singleton.EventStream_Level_played(2, "newuserplayclassic");
                }

                // Starts timed events for the new round, with a separate timer for first-day
                // users.
                PluginToolWrapper.singleton.UmengEventBegin("RoundTime");
                PluginToolWrapper.singleton.EventStream_Level_started(2, "roundtime");
                if (UserOptions.Singleton.IsFirstDay)
                {
                    PluginToolWrapper.singleton.UmengEventBegin("NewUserRoundTime");
                    PluginToolWrapper.singleton.EventStream_Level_started(2, "newuserroundtime");
                }

                // Clears the new-record and last-game-over flags so the restarted round begins
                // from a clean state.
                UserOptions.Singleton.NewRecored = false;
                UserOptions.Singleton.IsLastGameOver = false;
            }
            else
            {
                SetVisible(false);
                DlgTop.singleton.SetVisible(false);
                DlgController.singleton.SetVisible(false);
                DlgBackGround.singleton.SetVisible(false);
                DlgStart.singleton.isGoToStepLimitFromLogin = false;
                DlgStart.singleton.SetVisible(true);
                DlgStepLimitLevel.singleton.SetVisible(true);
            }
            
            return true;
        }

        private bool OnCheckboxSoundCheck(IXUICheckBox uiCheckbox)
        {
            // Mute follows the checkbox, so a checked box silences audio.
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            return true;
        }

        private bool OnButtonGameCenterClick(IXUIButton uiButton)
        {
            GameCenterManager.GetInstance().ShowLeaderboard();
            return true;
        }
    }
}
