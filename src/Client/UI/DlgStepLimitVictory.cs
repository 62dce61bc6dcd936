/*
 * Runs the victory dialog shown after a step-limit level is won. OnShow fills it in: it sets up
 * the share buttons, rolls a random reward multiplier from the level's weight string, shows or
 * hides the multiple-reward ad button, counts the score up, briefly blocks touches and may queue
 * an interstitial ad. m_multiple is shared between that roll, the delayed "×N" label and
 * OnWatchOverAdventureMultipleAd, which pays the extra gold. The next-button position and scale
 * cached in Init let ShowWatchAdButton put the button back after moving it beside the ad button.
 */
using System;
using UnityEngine;
using System.Collections;
using Client.Logic;
using Client.Logic.GameMode;
using Client.GameMain;
using Client.Data;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using Client.Ad;

namespace Client.UI
{
    public class DlgStepLimitVictory : UI.UICommon.DlgBase<DlgStepLimitVictory, DlgStepLimitVictoryBehaviour>
    {
        /// <summary>
        /// Incremented once for each ShowButtons call that gets past the Prepared check.
        /// </summary>
        private int m_nGameCount = 0;
        /// <summary>
        /// Starts true, so the first game-mode click plays "BottomDown".
        /// </summary>
        private bool m_bBottomUp = true;
        /// <summary>
        /// Reward multiplier picked in OnShow. The weight at index i gives multiplier i + 2, so the
        /// smallest possible value is 2.
        /// </summary>
        private uint m_multiple = 2;

        Vector3 m_nextButtonOriginPosition;
        Vector3 m_nextButtonOriginScale;

        public override string fileName
        {
            get
            {
                return "DlgStepLimitVictory";
            }
        }

        public override uint Type
        {
            get
            {

                return (uint)UICommon.EnumDlgType.eDlgType_GameOver;
            }
        }

        /// <summary>
        /// Draw layer for this dialog, fixed at -3.
        /// </summary>
        public override int layer
        {
            get
            {
                return -3;
            }
        }

        /// <summary>
        /// Caches the next button's layout so ShowWatchAdButton(false) can restore it after an
        /// earlier show moved it. This must run before any OnShow.
        /// </summary>
        public override void Init()
        {
            m_nextButtonOriginPosition = uiBehaviour.m_ButtonNext.CachedTransform.localPosition;
            m_nextButtonOriginScale = uiBehaviour.m_ButtonNext.CachedTransform.localScale;
        }

        public override void Reset()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();

            Debug.Log("------------------DlgStepLimitVictory-------------------");
            // Order matters here. The tip group, the share buttons and the refresh are all set up
            // before the ad branch below repositions the next button.
            checkShowClassicModeTip();
            ShowButtons();
            Refresh();

            uiBehaviour.m_SpriteQuestClear.CachedGameObject.SetActive(true);

            // The multiplier is only rolled when the multiple-reward ad can play. Otherwise
            // m_multiple keeps its value from the last roll, or 2 on the first show.
            if (Ad.AdManager.singleton.CanPlayAd(AdType.AdventureMultiple))
            {
                string str = GameModeStepLimit.Singleton.DataSteplimitlevelCurrent.MultipleRewards;

                string[] splitedStringArray;
                float probabilitySum = 0.0f,
                    randomDecide;
                float accumulated;
                float[] probability;

                // The weight string is colon-separated and each part must parse as an integer, or
                // int.Parse throws. An empty string splits into one empty part, which also throws.
                splitedStringArray = str.Split(':');
                probabilitySum = 0.0f;
                probability = new float[splitedStringArray.Length];

                for (int i = 0; i < splitedStringArray.Length; i++)
                {
                    probability[i] = int.Parse(splitedStringArray[i]);
                    probabilitySum += probability[i];
                }

                // Weighted pick: the cumulative share of the weights is compared against a uniform
                // value in [0,1]. Example: "3:1" gives a sum of 4. A roll of 0.5 stops at 3/4 =
                // 0.75 with m_multiple = 2. A roll of 0.9 passes 0.75, then stops at 4/4 = 1.0
                // with m_multiple = 3.
                randomDecide = UnityEngine.Random.value;
                accumulated = 0.0f;
                m_multiple = 2;
                for (; m_multiple < splitedStringArray.Length + 2; ++m_multiple)
                {
                    accumulated += probability[m_multiple - 2];

                    if (randomDecide <= accumulated / probabilitySum)
                    {
                        break;
                    }
                }

                ShowWatchAdButton(true);
            }
            else
            {
                ShowWatchAdButton(false);
            }

            // Gold stays 0 unless the current mode is step-limit and the level was won. The label
            // then shows 0.
            uint rewardGold = 0;
            if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_SetpLimit)
            {
                if (GameModeStepLimit.Singleton.CurrentWin)
                {
                    rewardGold = (uint)GameModeStepLimit.Singleton.DataSteplimitlevelCurrent.RewardGold;
                }
            }

            uiBehaviour.m_Label_GetGold.SetText(rewardGold.ToString());

            // Both coroutines run on the behaviour's MonoBehaviour, so they only advance while
            // that object is active.
            uiBehaviour.StartCoroutine(TweenLabelScore());

            uiBehaviour.StartCoroutine(DelayEnableTouch(1.5f));

            // After two or more consecutive passes, an interstitial is queued for when the touch
            // lock lifts, 1.5 s in both cases. The streak counter is reset whether or not an ad
            // could play.
            if (GameModeStepLimit.Singleton.LevelPassedContinously >= 2)
            {
                if (AdManager.singleton.CanPlayAd(AdType.DuringAdventure))
                    uiBehaviour.StartCoroutine(DelayShowDuringAdventureAd(1.5f));

                GameModeStepLimit.Singleton.LevelPassedContinously = 0;
            }

            uiBehaviour.m_LabelLevelNum.SetText(MultiLanguageMgr.GetText("Level") + " " + GameModeStepLimit.Singleton.CurrentLevel.ToString());
        }

        /// <summary>
        /// Decides which share button appears. If sharing and ads are not allowed right now, both
        /// are hidden. If today's share count is above 5, the plain Share2 button replaces the
        /// animated one.
        /// </summary>
        private void ShowButtons()
        {
            if (!Prepared)
                return;

            uiBehaviour.m_Button_Video.SetVisible(false);

            // 增加分享按钮的出现次数
            ++m_nGameCount;

            if (!Common.TimeUtility.CanShowShareAndAd())
            {
                uiBehaviour.m_Button_Share2.SetVisible(false);
                uiBehaviour.m_Button_Share.CachedGameObject.GetComponent<Animation>().enabled = false;
                uiBehaviour.StartCoroutine(HideShare());
                return;
            }

            // 每天分享过上限5次后，就永久不出了
            int shareCount = 0;
            // The key is built from today's short date string, so each calendar day reads its own
            // counter and a new day starts from 0.
            if (PlayerPrefs.HasKey(DateTime.Now.ToShortDateString().ToString() + "shaer"))
            {
                shareCount = PlayerPrefs.GetInt(DateTime.Now.ToShortDateString().ToString() + "shaer");
            }
            if (shareCount > 5)
            {
                uiBehaviour.m_Button_Share.CachedGameObject.GetComponent<Animation>().enabled = false;
                uiBehaviour.StartCoroutine(HideShare());
                uiBehaviour.m_Button_Share2.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_Button_Share2.SetVisible(false);

                uiBehaviour.m_Button_Share.SetVisible(true);
            }
        }

        /// <summary>
        /// Waits one frame, because yielding a plain object resumes next frame. The share button is
        /// deactivated after that, not immediately.
        /// </summary>
        private System.Collections.IEnumerator HideShare()
        {
            yield return 1;
            uiBehaviour.m_Button_Share.CachedGameObject.SetActive(false);
        }

        private System.Collections.IEnumerator HideShareReward()
        {
            yield return 1;
            uiBehaviour.m_SpriteBg.CachedGameObject.SetActive(false);
            uiBehaviour.m_LabelAdd.CachedGameObject.SetActive(false);
            uiBehaviour.m_SpriteGold.CachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Next is always made visible. With the ad button shown, Next is mirrored across x = 0
        /// from it, keeping its y and scale. Example: ad button at (-120, -300) puts Next at (120,
        /// -300). Without it, Next goes back to the layout cached in Init.
        /// </summary>
        private void ShowWatchAdButton(bool shouldShow)
        {
            uiBehaviour.m_ButtonNext.SetVisible(true);

            if (shouldShow)
            {
                uiBehaviour.m_ButtonMultipleRewards.SetVisible(true);
                uiBehaviour.m_Group_MultipleText.SetVisible(false);

                // The "×N" text appears 0.75 s later and reads m_multiple, which OnShow has
                // already set before calling here.
                uiBehaviour.StartCoroutine(DelayShowMultipleText());

                float x = -uiBehaviour.m_ButtonMultipleRewards.CachedTransform.localPosition.x;
                float y = uiBehaviour.m_ButtonMultipleRewards.CachedTransform.localPosition.y;
                uiBehaviour.m_ButtonNext.CachedTransform.localPosition = new Vector3(x, y);
                uiBehaviour.m_ButtonNext.CachedTransform.localScale = uiBehaviour.m_ButtonMultipleRewards.CachedTransform.localScale;
            }
            else
            {
                uiBehaviour.m_ButtonMultipleRewards.SetVisible(false);
                uiBehaviour.m_ButtonNext.CachedTransform.localPosition = m_nextButtonOriginPosition;
                uiBehaviour.m_ButtonNext.CachedTransform.localScale = m_nextButtonOriginScale;
            }
        }

        /// <summary>
        /// Counts the score label up from 0 to the player's score in 51 steps, i = 0..50, about
        /// 0.01 s apart. Example: a total of 1234 shows 617 at i = 25. The last step uses the exact
        /// total so float rounding cannot leave it short.
        /// </summary>
        private IEnumerator TweenLabelScore()
        {
            int i = 0;
            uint score = 0;
            uint totalScore = PlayerRole.singleton.Score;

            while (i <= 50)
            {
                score = (i == 50) ? totalScore : (uint)(totalScore * i / 50.0f);

                uiBehaviour.m_Label_Score.SetText(score.ToString());

                yield return new WaitForSeconds(0.01f);

                ++i;
            }
        }

        /// <summary>
        /// Enables the transparent lock sprite for the given seconds, then disables it again.
        /// </summary>
        private IEnumerator DelayEnableTouch(float seconds)
        {
            uiBehaviour.m_SpriteTransparentLock.SetEnable(true);

            yield return new WaitForSeconds(seconds);

            uiBehaviour.m_SpriteTransparentLock.SetEnable(false);
        }

        private IEnumerator DelayShowMultipleText()
        {
            yield return new WaitForSeconds(0.75f);

            uiBehaviour.m_LabelMultipleText.SetText("×" + m_multiple);
            uiBehaviour.m_Group_MultipleText.SetVisible(true);
        }

        private IEnumerator DelayShowDuringAdventureAd(float seconds)
        {
            yield return new WaitForSeconds(seconds);

            AdManager.singleton.PlayDuringAdventureAd();
        }

        /// <summary>
        /// Pays for a watched multiple-reward ad. The ad button is hidden first so the bonus can't
        /// be claimed again from this showing. The extra is RewardGold × (m_multiple − 1), on top
        /// of the one-times reward shown in the label. Example: 50 gold at ×3 adds 100.
        /// </summary>
        internal void OnWatchOverAdventureMultipleAd()
        {
            ShowWatchAdButton(false);

            uint extraGold = (uint)GameModeStepLimit.Singleton.DataSteplimitlevelCurrent.RewardGold * (m_multiple - 1);

            PlayerRole.singleton.Gold += extraGold;

            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default,
           MultiLanguageMgr.GetText("MultipleRewards"),
           string.Format(MultiLanguageMgr.GetText("ExtraRewards"), extraGold),
           null);
        }

        /// <summary>
        /// Shows the classic-mode tip group if at least 500 gold was spent since the game started
        /// or energy is 2 or less. Example: starting with 1200 and now holding 600 gives expendGold
        /// = 600, so the tip is shown. A gain in gold makes expendGold negative.
        /// </summary>
        private void checkShowClassicModeTip()
        {
            uiBehaviour.m_Group_DlgVictory.SetVisible(false);
            int expendGold = DlgController.singleton.gameStartGold - (int)PlayerRole.singleton.Gold;
         
            Debug.Log("m_Group_DlgVictory->checkShowClassicModeTip() expendGold is  " + expendGold);
            Debug.Log("m_Group_DlgVictory->checkShowClassicModeTip() CurrentEnergy is  " + EnergyManager.singleton.CurrentEnergy);
            

            if (expendGold >= 500)
                uiBehaviour.m_Group_DlgVictory.SetVisible(true);

            if (EnergyManager.singleton.CurrentEnergy <= 2)
                uiBehaviour.m_Group_DlgVictory.SetVisible(true);
        }

        public override void Update()
        {
            base.Update();

            if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            {

            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
        }

        /// <summary>
        /// Share and Share2 use the same handler, so both count and open the share list the same
        /// way.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonCloseClick);
            uiBehaviour.m_Button_Video.RegisterClickEventHandler(OnButtonVideoClick);
            uiBehaviour.m_Button_Share.RegisterClickEventHandler(OnButtonShareClick);
            uiBehaviour.m_Button_Share2.RegisterClickEventHandler(OnButtonShareClick);
            uiBehaviour.m_ButtonMultipleRewards.RegisterClickEventHandler(OnButtonMultipleRewardsClick);
            uiBehaviour.m_ButtonNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_ButtonClassic.RegisterClickEventHandler(OnButtonClassicClick);
            uiBehaviour.m_ButtonGameMode.RegisterClickEventHandler(OnButtonGameModeClick);
        }



        /// <summary>
        /// Leaves the whole game flow: the dialog is hidden, the state returns to login and the
        /// scene manager is cleared.
        /// </summary>
        private bool OnButtonCloseClick(UI.UICommon.IXUIButton iXUIButton)
        {
            SetVisible(false);
            ClientMain.singleton.ChangeGameState(Client.Common.EnumGameState.gs_login);
            
            global::Common.Singleton<Client.Scene.SceneManager>.singleton.Clear();
            return true;
        }


        /// <summary>
        /// Toggles the bottom panel between its up and down animations. It returns false without
        /// flipping m_bBottomUp if the panel has no Animation component.
        /// </summary>
        private bool OnButtonGameModeClick(UI.UICommon.IXUIButton iXUIButton)
        {
            Animation anime = uiBehaviour.m_AnimationBottom.CachedGameObject.GetComponent<Animation>();
            if (anime == null)
            {
                return false;
            }
            m_bBottomUp = !m_bBottomUp;
            if (m_bBottomUp)
            {
                anime.Play("BottomUp");
            }
            else
            {
                anime.Play("BottomDown");
            }
            return true;
        }

        private bool OnButtonClassicClick(UI.UICommon.IXUIButton iXUIButton)
        {
            GameLogicManager.singleton.StartMode(Client.Common.EnumGameModeType.EnumGameMode_Classic);
            return true;
        }

        private bool OnButtonMultipleRewardsClick(UI.UICommon.IXUIButton iXUIButton)
        {
            AdManager.singleton.PlayAdventureMultipleAd();

            return true;
        }

        /// <summary>
        /// A level divisible by 5 that is also the newest reached level (NextLevel − 1) returns to
        /// the level map. Example: level 10 with NextLevel 11 goes to the map, while replaying
        /// level 10 with NextLevel 15 loads level 11 directly. On the map path,
        /// isGoToStepLimitFromLogin is true only when energy is 0.
        /// </summary>
        private bool OnButtonNextClick(UI.UICommon.IXUIButton iXUIButton)
        {
            int currentLevel = GameModeStepLimit.Singleton.CurrentLevel;
            if (((currentLevel % 5) == 0) && currentLevel == GameModeStepLimit.Singleton.NextLevel - 1)
            {
                DlgStepLimitGame.singleton.SetVisible(false);
                DlgBackGround.singleton.SetVisible(false);
                DlgStart.singleton.SetVisible(true);
                DlgStepLimitLevel.singleton.SetVisible(true);

                if (EnergyManager.singleton.CurrentEnergy != 0)
                    DlgStart.singleton.isGoToStepLimitFromLogin = false;
                else
                    DlgStart.singleton.isGoToStepLimitFromLogin = true;
            }
            else
            {
                GameModeStepLimit.Singleton.LoadLevelData(currentLevel + 1);
                GameModeStepLimit.Singleton.PlayLoadedLevel();
            }
            SetVisible(false);
            return true;
        }


        private bool OnButtonVideoClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default,
               null,
               MultiLanguageMgr.GetText("NotYetOpen"),
               null);
            return true;
        }

        /// <summary>
        /// Increments the share statistic, opens the share platform list and logs the "ClickShare"
        /// event.
        /// </summary>
        private bool OnButtonShareClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            StatisticEvent.singleton.m_nClickShareCount++;

            PluginToolWrapper.singleton.ShowSharePlatformList(false);
            PluginToolWrapper.singleton.UmengEvent("ClickShare");
            return true;
        }

        private bool OnButtonInviteClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.ShowFaceBookInvite();
            return true;
        }

        private bool OnButtonAppraiseClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default,
               null,
               MultiLanguageMgr.GetText("NotYetOpen"),
               null);
            return true;
        }

        private bool OnButtonPointClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            PluginToolWrapper.singleton.AppraiseFaceBook();
            return true;
        }

        /// <summary>
        /// 回到地图界面
        /// </summary>
        private void BackMap()
        {
            DlgStepLimitGame.singleton.SetVisible(false);
            DlgStepLimitLevel.singleton.SetVisible(true);

            DlgStart.singleton.isGoToStepLimitFromLogin = false;
            DlgStart.singleton.SetVisible(true);
            SetVisible(false);
        }

        /// <summary>
        /// Returns to login and hides the top and pause dialogs with this one. It also clears the
        /// first-start flag so later restarts are not reported as first-round restarts.
        /// </summary>
        private bool OnButtonHomeClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            ClientMain.singleton.ChangeGameState(Client.Common.EnumGameState.gs_login);

            SetVisible(false);
            DlgTop.singleton.SetVisible(false);
            DlgPause.singleton.SetVisible(false);

            UserOptions.Singleton.IsFirstStartGame = false;
            return true;
        }


        /// <summary>
        /// In classic mode this restarts the same mode and sends the replay and round-timer
        /// analytics, with extra new-user events on the first day. It then clears the new-record
        /// and last-game-over flags. Any other mode returns to the level map instead.
        /// </summary>
        private bool OnButtonReStartClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Classic)
            {
                SetVisible(false);
                DlgPause.singleton.SetVisible(false);
                GameLogicManager.singleton.StartMode(GameLogicManager.singleton.GameMode);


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

                PluginToolWrapper.singleton.UmengEventBegin("RoundTime");
                PluginToolWrapper.singleton.EventStream_Level_started(2, "roundtime");
                if (UserOptions.Singleton.IsFirstDay)
                {
                    PluginToolWrapper.singleton.UmengEventBegin("NewUserRoundTime");
                    PluginToolWrapper.singleton.EventStream_Level_started(2, "newuserroundtime");
                }

                UserOptions.Singleton.NewRecored = false;
                UserOptions.Singleton.IsLastGameOver = false;
            }
            else
            {
                SetVisible(false);
                DlgTop.singleton.SetVisible(false);
                DlgController.singleton.SetVisible(false);
                DlgBackGround.singleton.SetVisible(false);
                // 全局设置当前是否点击开始游戏从登陆界面
                DlgStart.singleton.isGoToStepLimitFromLogin = false;
                DlgStart.singleton.SetVisible(true);
                DlgStepLimitLevel.singleton.SetVisible(true);
            }

            return true;
        }

        /// <summary>
        /// A checked box means muted.
        /// </summary>
        private bool OnCheckboxSoundCheck(Client.UI.UICommon.IXUICheckBox uiCheckbox)
        {
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;

            return true;
        }

        private bool OnButtonGameCenterClick(Client.UI.UICommon.IXUIButton uiButton)
        {
            GameCenterManager.GetInstance().ShowLeaderboard();

            return true;
        }
    }
}
