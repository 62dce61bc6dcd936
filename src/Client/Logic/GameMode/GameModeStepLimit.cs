/*
 * Runs a level mode where the player must reach a target score within a fixed number of steps.
 * Init restores saved progress once. LoadLevelData selects a level and resets score and steps.
 * PlayLoadedLevel spends one energy and starts play. After each step or merge display,
 * CheckGameOver decides the result: a win goes through OnGameWin and FinishLevel, and a loss goes
 * through OnGameLost, which may offer extra steps for gold or an ad before OnGameOver closes the
 * level. The m_bCurrentOver flag ensures a level ends only once until extra steps reopen it, and
 * progress is kept in PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using Client.UI.UICommon;
using Game;
using Client.UI;
using norleTia;
using Client.Scene;
using Client.Common;
using Common;
using Client.GameMain;
using System.Collections.Generic;
using norleTia.Platform;
using Client.Data;
using Client.Ad;
using Game.Data;
using norleTia.Audio;
namespace Client.Logic.GameMode
{
    /// <summary>
    /// Reached through the lazily created Singleton; its level state lives in instance fields that
    /// persist between levels and are reset in PlayLoadedLevel and ResetCurrentLevel.
    /// </summary>
    class GameModeStepLimit : GameModeBase
    {
        /// <summary>
        /// Created on the first read of Singleton and then reused for the rest of the run.
        /// </summary>
        static GameModeStepLimit s_instance = null;
        DataSteplimitlevel m_dataSteplimitlevelCurrent = null;

        int m_nCurrentLevel = 0;//当前玩家正在玩的关卡
        int  m_nCurrentLevelNeedScore = 0;//当前关卡需要的分数
        int m_nCurrentLevelMaxStep = 0;//当前关卡的最大步数
        /// <summary>
        /// This is the frontier level, the first one not yet cleared. LoadLevelData and
        /// PlayLoadedLevel refuse any level above it, and FinishLevel advances it only when that
        /// exact level is won.
        /// </summary>
        int m_nNextLevel = 1;//下一关
        /// <summary>
        /// Buying steps or watching the ad lowers this by 5, so it can move back below the maximum
        /// after reaching it.
        /// </summary>
        int m_nStepCount = 0;//已用步数
        int m_nLastStayLevel = 0;//上次最后停留的关卡数
        /// <summary>
        /// Holds a tier from 0 to 3 as returned by CheckRewardInLevel, and only rises during a
        /// level.
        /// </summary>
        int m_currentReward = 0;//当前关卡已经拿到的奖励等级

        bool m_bHaveMoved = false;//是否已经操作步骤
        bool m_bHaveInited = false;//是否已经初始化过
        bool m_bCurrentWin = false;//判断当前关卡是否胜利
        bool m_bCurrentOver = false;//进行所有验证判断,判断游戏是否已经结束
        /// <summary>
        /// After a step reaches the target, OnEachStepFinish declares the win only if that step
        /// left the score unchanged. Example: last score 90, target 100, a step brings it to 120;
        /// since 90 differs from 120 the win waits, and OnMergeShowComplete or a later step ends
        /// it.
        /// </summary>
        uint m_nLastStepScore = 0;//用于处理 Combo情况下的胜利判定
        /// <summary>
        /// Written by CheckGameOver. OnGameLost reads it to end at once when the board is full
        /// instead of offering extra steps. PlayLoadedLevel resets it to false.
        /// </summary>
        bool m_bHasEmptyPlace = true;//是否有了空位可以摆放
        public static GameModeStepLimit Singleton
        {
            get
            {
                if(s_instance == null)
                    s_instance = new GameModeStepLimit();
                return s_instance;
            }
        }

        public int CurrentLevel
        {
            get
            {
                return m_nCurrentLevel;
            }
        }
        public int LastStayLevel
        {
            get
            {
                return m_nLastStayLevel;
            }
        }
        public int NextLevel
        {
            get
            {
                return m_nNextLevel;
            }
        }
        public bool HaveMoved
        {
            get
            {
                return m_bHaveMoved;
            }
        }
        public int CurrentLevelNeedScore
        {
            get
            {
                return m_nCurrentLevelNeedScore;
            }
        }
        public bool CurrentWin
        {
            get
            {
                return m_bCurrentWin;
            }
        }
        /// <summary>
        /// 主关卡数据
        /// </summary>
        public DataSteplimitlevel DataSteplimitlevelCurrent
        {
            get
            {
                return m_dataSteplimitlevelCurrent;
            }
        }
        /// <summary>
        /// 下一个主关卡数据
        /// </summary>
        public DataSteplimitlevel DataSteplimitlevelNext
        {
            get
            {
                return DataSteplimitlevelManager.Instance.GetDataByLevel(m_nNextLevel);
            }
        }
        public int CurrentReward
        {
            get
            {
                return m_currentReward;
            }
        }
        /// <summary>
        /// Clamped at zero. Example: max 20 and 17 used gives 3; a count above the max gives 0.
        /// </summary>
        public int RemainStepCount
        {
            get { return m_nCurrentLevelMaxStep - m_nStepCount > 0 ? m_nCurrentLevelMaxStep - m_nStepCount : 0; }
        }
        /// <summary>
        /// Both counts are reset per level in PlayLoadedLevel. BuyStepCount also rises when an ad
        /// is watched, so ads raise the next gold price and count toward the limit of three in
        /// OnGameLost.
        /// </summary>
        int m_buyStepCount = 0;
        int m_watchAdCount = 0;
        public int BuyStepCount
        {
            get
            {
                return m_buyStepCount;
            }
            set
            {
                m_buyStepCount = value;
            }
        }
        public int WatchAdCount
        {
            get
            {
                return m_watchAdCount;
            }
            set
            {
                m_watchAdCount = value;
            }
        }
        /// <summary>
        /// These streak counters are only incremented in OnGameOver. Nothing in this class resets
        /// them; that is left to whatever uses the setters.
        /// </summary>
        int m_levelPassedContinously = 0;
        int m_levelLostContinously = 0;
        public int LevelPassedContinously
        {
            get
            {
                return m_levelPassedContinously;
            }
            set
            {
                m_levelPassedContinously = value;
            }
        }
        public int LevelLostContinously
        {
            get
            {
                return m_levelLostContinously;
            }
            set
            {
                m_levelLostContinously = value;
            }
        }
        /// <summary>
        /// The step count is cleared on every call. Saved progress is read only on the first call,
        /// with NextLevel defaulting to 1 and the current and last-stay levels defaulting to 0. The
        /// target score and step limit are not set here; LoadLevelData sets them.
        /// </summary>
        public override void Init()
        {
            base.Init();
            m_nStepCount = 0;

            if (m_bHaveInited)
                return;
            m_bHaveInited = true;

            m_nNextLevel = PlayerPrefs.GetInt("NextLevel", 1);
            DlgStepLimitLevel.singleton.NextLevel = m_nNextLevel;

            // The key spelling must match the one written in LoadLevelData, or the saved level
            // will not be found.
            m_nCurrentLevel = PlayerPrefs.GetInt("Curentlevel", 0);
            m_nLastStayLevel = PlayerPrefs.GetInt("LastStaylevel", 0);

            m_dataSteplimitlevelCurrent = DataSteplimitlevelManager.Instance.GetDataByLevel(m_nCurrentLevel);
        }
        /// <summary>
        /// Keeps the already loaded level data and target, and resets only the step budget before
        /// starting again. PlayLoadedLevel spends another unit of energy.
        /// </summary>
        public override void ReStart()
        {
            base.ReStart();
            ResetCurrentLevel();
            PlayLoadedLevel();
        }

        public override void OnEachStepFinish()
        {
            base.OnEachStepFinish();
            m_nStepCount++;
            if (!m_bHaveMoved)
            {
                m_bHaveMoved = true;
            }
            // Item effects are hidden only when the board has more than 5 empty areas and the
            // player is not in trouble, meaning 5 or fewer steps left with progress under 0.75.
            // Example: 8 empty areas, 4 steps left and progress 0.5 gives trouble, so the effects
            // are shown.
            if (SceneManager.singleton.GetAllSpaceArea().Count > 5&&!(RemainStepCount<=5&& DlgStepLimitGame.singleton.uiBehaviour.m_ProgressScore.Value <0.75f))
            {
                DlgController.singleton.SetllItemsEffectActive(false);
            }
            else
            {
                DlgController.singleton.SetllItemsEffectActive(true);
            }
            // Fires only on the step that leaves exactly 5 steps, with progress under 0.75. The
            // PlayerPrefs flag defaults to 1 and is cleared to 0, so this tutorial appears once
            // per install.
            if (RemainStepCount==5 && DlgStepLimitGame.singleton.uiBehaviour.m_ProgressScore.Value < 0.75f && PlayerPrefs.GetInt("IsFirstNearStepLimitLost",1) == 1)
            {
                TutorialManager.singleton.SetStepLimitTutorialStepFour();
                PlayerPrefs.SetInt("IsFirstNearStepLimitLost", 0);
            }
            // The step count and effect updates above still run after the level ended; only the
            // end checks are skipped, so the level is not ended twice.
            if (m_bCurrentOver)
                return;
            
            if (CheckGameOver())
            {
                // The mask is hidden and pausing is blocked while the end plays out. BuyStep and
                // OnWatchOverAddStepAd restore both when play resumes.
                DlgController.singleton.uiBehaviour.m_Group_Mask.SetVisible(false);
                //播放动画时不允许暂停
                DlgStepLimitGame.singleton.CanPause = false;
                if (!m_bCurrentWin)
                {
                    // The flag is set before OnGameLost so that a later step or merge cannot
                    // trigger a second loss while the buy-step dialog is open. Buying steps clears
                    // it again.
                    m_bCurrentOver = true;
                    OnGameLost();
                }
                else
                {
                    // A step that raised the score may still be mid-combo, so the win is deferred
                    // until the score stops changing.
                    if (m_nLastStepScore == PlayerRole.singleton.Score)
                    {
                        m_bCurrentOver = true;
                        OnGameWin();
                    }
                }
            }
            // Recorded after the check so the next step compares against this step's final score.
            m_nLastStepScore = PlayerRole.singleton.Score;
        }

        public void OnMergeShowComplete()
        {
            // Reward tiers only ever rise within a level, so each threshold triggers its animation
            // and payout at most once. m_currentReward is preset in PlayLoadedLevel, so tiers
            // already met at start are not granted again.
            int rewardLevel = CheckRewardInLevel();
            if (m_currentReward < rewardLevel)
            {
                m_currentReward = rewardLevel;
                GetRewardInLevel(rewardLevel);
            }

            // Unlike OnEachStepFinish, this path ends a win without waiting for the score to
            // settle. This is where a win deferred by a combo gets declared.
            if (m_bCurrentOver)
                return;

            if (CheckGameOver())
            {
                m_bCurrentOver = true;
                if (m_bCurrentWin)
                {
                    OnGameWin();
                }
                else
                {
                    OnGameLost();
                }
            }
        }

        /// <summary>
        /// Returns the highest tier whose threshold the current score meets. A threshold of 0 or
        /// less disables its tier. Example: Reward1=100, Reward2=200, Reward3=0 and score 250 gives
        /// 2. The current level data must already be loaded.
        /// </summary>
        private int CheckRewardInLevel()
        {
            if (PlayerRole.singleton.Score >= m_dataSteplimitlevelCurrent.Reward3 && m_dataSteplimitlevelCurrent.Reward3>0)
            {
                return 3;
            }
            else if (PlayerRole.singleton.Score >= m_dataSteplimitlevelCurrent.Reward2 && m_dataSteplimitlevelCurrent.Reward2 > 0)
            {
                return 2;
            }
            else if (PlayerRole.singleton.Score >= m_dataSteplimitlevelCurrent.Reward1 && m_dataSteplimitlevelCurrent.Reward1 > 0)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// The coroutine picks the gift icon from m_currentReward, so that field must be set before
        /// this call, as OnMergeShowComplete does.
        /// </summary>
        public void GetRewardInLevel(int rewardLevel)
        {
            UnityGameEntry.Instance.StartCoroutine(RewardSignScaleAni());
        }

        /// <summary>
        /// Waits one frame, scales the icon up over 0.05 s, scales it back over 0.2 s, and only
        /// then grants the reward, so the payout lands about 0.25 s after the tier is reached.
        /// </summary>
        IEnumerator RewardSignScaleAni()
        {
            GameObject obj = null;
            switch (m_currentReward)
            {
                case 1:
                    obj = DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftOne.CachedTransform.Find("SpriteGift").gameObject;
                    break;
                case 2:
                    obj = DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftTwo.CachedTransform.Find("SpriteGift").gameObject;
                    break;
                case 3:
                    obj = DlgStepLimitGame.singleton.uiBehaviour.m_ButtonGiftThree.CachedTransform.Find("SpriteGift").gameObject;
                    break;
                default:
                    Debug.LogError("m_currentReward is illegal");
                    break;
            }
            yield return new WaitForEndOfFrame();
            UIManager.singleton.BeginTweenScale(obj, 0.05f, new Vector3(100.0f, 80.0f, 1.0f));

            yield return new WaitForSeconds(0.05f);
            UIManager.singleton.BeginTweenScale(obj, 0.2f, new Vector3(20.0f, 16.0f, 1.0f));

            yield return new WaitForSeconds(0.2f);
            GetReward();
        }

        /// <summary>
        /// The level's weights are summed into cumulative thresholds and one random draw picks the
        /// reward. Example: Gold=10, ClearOne=5, ChangeColor=5, SwitchPos=0 and BombOne=10 give
        /// thresholds 10, 15, 20, 20 and 30. A draw of 12 falls in [10,15) and grants the clear
        /// item.
        /// </summary>
        private void GetReward()
        {
            int goldRatio = m_dataSteplimitlevelCurrent.Gold;
            int clearRatio = m_dataSteplimitlevelCurrent.ClearOne + goldRatio;
            int colorRatio = m_dataSteplimitlevelCurrent.ChangeColor + clearRatio;
            int posRatio = m_dataSteplimitlevelCurrent.SwitchPos + colorRatio;
            int bombRatio = m_dataSteplimitlevelCurrent.BombOne + posRatio;
            int bomb2Ratio = m_dataSteplimitlevelCurrent.BombTwo + bombRatio;
            int bomb3Ratio = m_dataSteplimitlevelCurrent.BombThree + bomb2Ratio;

            // When every weight is zero there is no reward to draw.
            if (bomb3Ratio == 0)
                return;
            int r = 0;
            // On an empty board the draw range stops at posRatio, which leaves the bomb rewards
            // out. Unity's int Random.Range excludes the upper bound.
            if (SceneManager.singleton.IsEmpty())
            {
                r = Random.Range(0, posRatio);
            }
            else
            {
                r = Random.Range(0, bomb3Ratio);
            }
            if (r < goldRatio)
            {
                // GoldRange is read as "low;high" with both ends inclusive, which is why high+1 is
                // passed to the exclusive Random.Range. With fewer than two parts no gold is
                // given, and a non-numeric part makes int.Parse throw.
                string goldNumber = m_dataSteplimitlevelCurrent.GoldRange;
                string[] s = goldNumber.Split(';');
                if (s.Length < 2)
                {
                    return;
                }
                int low = int.Parse(s[0]);
                int high = int.Parse(s[1]);
                int var = Random.Range(low, high + 1);
                PlayerRole.singleton.Gold += (uint)var;
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardGoldAniPlay());

            }
            else if (r < clearRatio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardItemAniPlay(EnumItemType.ItemClear));
            }
            else if (r < colorRatio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardItemAniPlay(EnumItemType.ItemChangeColor));
            }
            else if (r < posRatio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardItemAniPlay(EnumItemType.ItemSwitchPosition));
            }
            else if (r < bombRatio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardBombletAniPlay(1));
            }
            else if (r < bomb2Ratio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardBombletAniPlay(2));
            }
            else if (r < bomb3Ratio)
            {
                UnityGameEntry.Instance.StartCoroutine(MergeShowController.singleton.RewardBombletAniPlay(3));
            }
        }


        /// <summary>
        /// Checks run in this order: already over, target score reached, board full, steps used up.
        /// Because the score check comes first, reaching the target on the last step counts as a
        /// win. As side effects it writes m_bCurrentWin and m_bHasEmptyPlace, which the callers
        /// then read.
        /// </summary>
        public bool CheckGameOver()
        {
            if (m_bCurrentOver)
                return true;
            m_bCurrentWin = CheckFinishCurrentLevel((int)PlayerRole.singleton.Score);
            if (m_bCurrentWin)
                return true;
            List<EnumHexagonDirection> singleH;
            m_bHasEmptyPlace = SceneManager.singleton.CheckEmptySpace(out singleH);// 有空区域为Ture,没有未false
            if (!m_bHasEmptyPlace)
                return true; //没有空区域时，game over

            // Compares the raw count and not the clamped RemainStepCount, so the level is lost
            // once the count reaches the maximum.
            bool bRet = m_nStepCount >= m_nCurrentLevelMaxStep;
            if (bRet)
                return true;// 步数用完
            
            return false;
        }
        /// <summary>
        /// 游戏胜利
        /// </summary>
        private void OnGameWin()
        {
            // Shared teardown and state change run first. The bonus flag below must be reset
            // before FinishLevel, because FinishLevel increments m_nNextLevel and the equality
            // test would then fail.
            OnGameOver(true);
            if (m_nCurrentLevel == m_nNextLevel)
            {
                // Cleared only when the won level is the frontier level. GetCurrentLevelBonus sets
                // it back to 1.
                PlayerPrefs.SetInt("Level" + m_nCurrentLevel + "HaveGottenBonus", 0);
            }
            FinishLevel(m_nCurrentLevel);
            // The leftover-step bonus is added after the level reward gold, and the save happens
            // after both.
            uint score=AddScoerWithStep();
            PlayerRole.singleton.AddScore(score);
            GameSaveMgr.Singleton.SaveData(true,false);
            StatisticEvent.singleton.FinishLevel("StepLimitLevel" + m_nCurrentLevel.ToString());
            // The end-of-mission analytics event uses b_value "2" for a win; the loss event in
            // OnGameOver uses "3".
            Dictionary<string, object> dic1 = new Dictionary<string, object>();
            dic1.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
            dic1.Add("server_id", "YOUR_SERVER_ID");
            dic1.Add("level", "1");
            dic1.Add("mission_id", "t_" + m_nCurrentLevel);
            dic1.Add("b_value", "2");
            dic1.Add("duration", "120");
            dic1.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
            dic1.Add("op_id", PlatformConfig.singleton.Opid);
            PluginToolWrapper.singleton.BA("missionEnd", dic1);
        }

        /// <summary>
        /// Remaining steps are multiplied by a factor that grows with the count: 2 up to 10, 3 up
        /// to 20, 4 up to 30, 5 up to 40, and 6 above that. Examples: 10 gives 20, 15 gives 45, 41
        /// gives 246, and 0 gives 0.
        /// </summary>
        uint AddScoerWithStep()
        {
            uint stepreward = (uint)RemainStepCount;
            if (stepreward<=10)
            {
                return stepreward * 2;
            }
            else if (stepreward <= 20)
            {
                return stepreward * 3;
            }
            else if (stepreward <= 30)
            {
                return stepreward * 4;
            }
            else if (stepreward <= 40)
            {
                return stepreward * 5;
            }
            else
            {
                return stepreward * 6;
            }
        }

        /// <summary>
        /// 游戏失败
        /// </summary>
        void OnGameLost()
        {
            // A full board ends the level at once. Otherwise extra steps are offered unless three
            // purchases or ads have already been used in this level.
            if (m_bHasEmptyPlace)
            {
                if (BuyStepCount >= 3)
                {
                    OnGameOver(false);
                }
                else
                {
                    uint buyStepGold = CalculateBuyStepGold();
                    if (PlayerRole.singleton.Gold < buyStepGold)
                    {
                        UnityGameEntry.Instance.StartCoroutine(CreatBuyStepDlg(false));
                    }
                    else
                    {
                        UnityGameEntry.Instance.StartCoroutine(CreatBuyStepDlg(true));
                    }
                }
            }else
            {
                OnGameOver(false);
            }
        }

        /// <summary>
        /// Waits at least 0.5 s, then keeps polling every 0.5 s until the merge animation stops, so
        /// the dialog does not cover it. It builds a title, a text line, and either one gold button
        /// or a gold button plus an ad button, depending on whether the add-step ad can play. The
        /// Russian layouts use different offset arguments.
        /// </summary>
        IEnumerator CreatBuyStepDlg(bool isEnoughGold)
        {
            do
            {
                yield return new WaitForSeconds(0.5f);
            } while (MergeShowController.singleton.IsMergeShowing);//等待动画执行完

            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Title, new Vector2(0, 135), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("StepOverTitle"), new Color(255.0f / 255.0f, 220.0f / 255.0f, 102.0f / 255.0f), new Vector2(50f, 50f)));
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Text, new Vector2(0, 65), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("StepOverTipCommon"), new Color32(227, 100, 136, 255), new Vector2(30f, 30f)));
            if (!AdManager.singleton.CanPlayAd(AdType.AddStep))
            {
                if (UserOptions.Singleton.Language == SystemLanguage.Russian)
                {
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button, new Vector2(0, -65), new DlgTip.LabelInfo(CalculateBuyStepGold().ToString() + "  " + MultiLanguageMgr.GetText("StepOverAdd5Step"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("gold"), null, BuyStep, -80, 20);
                }
                else
                {
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button, new Vector2(0, -65), new DlgTip.LabelInfo(CalculateBuyStepGold().ToString() + "  " + MultiLanguageMgr.GetText("StepOverAdd5Step"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("gold"), null, BuyStep, -90, 30);
                }
            }
            else
            {
                if (UserOptions.Singleton.Language == SystemLanguage.Russian)
                {
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_L, new Vector3(-125, -65), new DlgTip.LabelInfo(CalculateBuyStepGold().ToString() + "  " + MultiLanguageMgr.GetText("StepOverAdd5Step"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("gold"), null, BuyStep, -80, 30);
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_R, new Vector3(125, -65), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("GetWithAd"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("icon_Video"), null, AdManager.singleton.PlayAddStepAd, -80, 30);
                }
                else
                {
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_L, new Vector3(-125, -65), new DlgTip.LabelInfo(CalculateBuyStepGold().ToString() + "  " + MultiLanguageMgr.GetText("StepOverAdd5Step"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("gold", new Vector2(40, 40)), null, BuyStep, -90, 30);
                    DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_R, new Vector3(125, -65), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("GetWithAd"), Color.white, new Vector2(30f, 30f)), new DlgTip.SpriteInfo("icon_Video", new Vector2(50f, 50f)), null, AdManager.singleton.PlayAddStepAd, -90, 30);
                }
            }
            // Closing the dialog without buying counts as losing the level.
            DlgTip.singleton.SetCloseButtonEvent(OnGameOverlose);
        }
        /// <summary>
        /// Mirrors BuyStep without spending gold. Subtracting 5 from the used count gives 5 more
        /// steps: max 20 with 20 used becomes 15 used and 5 remaining.
        /// </summary>
        internal void OnWatchOverAddStepAd()
        {
            m_nStepCount -= 5;
            m_bCurrentOver = false;
            BuyStepCount += 1;
            WatchAdCount += 1;
            DlgController.singleton.uiBehaviour.m_Group_Mask.SetVisible(true);
            DlgStepLimitGame.singleton.CanPause = true;

            // The effect flies from the dialog button to the step label in 0.4 s, and
            // WaitRefreshStepCount waits the same 0.4 s so the number changes as the effect
            // arrives.
            Vector3 startPos = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
            Vector3 endPos = DlgStepLimitGame.singleton.uiBehaviour.m_Label_StepCount.CachedTransform.position;
            EffectPoolManager.singleton.PlayTweenEffect("lztuowei", startPos, endPos, 0.4f, Vector3.one, Vector3.one);
            UnityGameEntry.Instance.StartCoroutine(WaitRefreshStepCount());
        }

        internal void OnWatchOverDuringAdventureAd()
        {
        }

        /// <summary>
        /// Parameterless overload used as the dialog button callback; if gold is short, it opens
        /// the gold purchase dialog.
        /// </summary>
        void BuyStep()
        {
            BuyStep(false);
        }
        /// <summary>
        /// The price is computed before BuyStepCount is incremented. With hasToShop set, a
        /// shortfall ends the level as a loss instead of opening the gold dialog.
        /// </summary>
        public void BuyStep(bool hasToShop)
        {
            uint needGold = CalculateBuyStepGold();
            if (PlayerRole.singleton.Gold < needGold)
            {
                if (hasToShop)
                {
                    OnGameOver(false);
                }
                else
                {
                    DlgBuyGold.singleton.SetVisible(true);
                }
                return;
            }
            PlayerRole.singleton.Gold -= needGold;
            DlgStepLimitGame.singleton.RefreshGold();
            StatisticEvent.singleton.UseItem("AddStep", 1, needGold);
            m_nStepCount -= 5;
            m_bCurrentOver = false;
            BuyStepCount += 1;
            DlgController.singleton.uiBehaviour.m_Group_Mask.SetVisible(true);
            DlgStepLimitGame.singleton.CanPause = true;

            Vector3 startPos = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
            Vector3 endPos = DlgStepLimitGame.singleton.uiBehaviour.m_Label_StepCount.CachedTransform.position;
            EffectPoolManager.singleton.PlayTweenEffect("lztuowei", startPos, endPos, 0.4f, Vector3.one, Vector3.one);
            UnityGameEntry.Instance.StartCoroutine(WaitRefreshStepCount());
        }
        /// <summary>
        /// Price is a*(BuyStepCount+1)+b, with a and b read from config. Example: a=20 and b=10
        /// give 30, then 50, then 70 for successive purchases. If either value fails to parse, it
        /// logs an error and returns 0.
        /// </summary>
        uint CalculateBuyStepGold()
        {
            int a = 0;
            int b = 0;
            if (int.TryParse(DataConfigManager.Instance.GetDataById("BuyStepInGoldIntA").Value, out a) && int.TryParse(DataConfigManager.Instance.GetDataById("BuyStepInGoldIntB").Value, out b))
                return (uint)(a * (BuyStepCount + 1) + b);
            Debug.LogError("when call CalculateBuyStepGold(), Get the a and b Faied");
            return 0;
        }
        /// <summary>
        /// The 0.4 s delay matches the duration of the step tween effect.
        /// </summary>
        IEnumerator WaitRefreshStepCount()
        {
            yield return new WaitForSeconds(0.4f);
            DlgStepLimitGame.singleton.RefreshStep();
        }
        void OnGameOverlose()
        {
            OnGameOver(false);
        }
        /// <summary>
        /// The win argument selects the analytics and streak counter, while the music and sound
        /// below depend on m_bCurrentOver and m_bCurrentWin. Each call clears the saved last-stay
        /// level and switches the game state to the end state.
        /// </summary>
        void OnGameOver(bool win=false)
        {
            if (!win)
            {
                StatisticEvent.singleton.FailLevel("StepLimitLevel" + m_nCurrentLevel.ToString());
                Dictionary<string, object> dic1 = new Dictionary<string, object>();
                dic1.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                dic1.Add("server_id", "YOUR_SERVER_ID");
                dic1.Add("level", "1");
                dic1.Add("mission_id", "t_" + m_nCurrentLevel);
                dic1.Add("b_value", "3");
                dic1.Add("duration", "120");
                dic1.Add("cause", "");
                dic1.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                dic1.Add("op_id", PlatformConfig.singleton.Opid);
                PluginToolWrapper.singleton.BA("missionEnd", dic1);
                m_levelLostContinously++;
            }else
            {
                m_levelPassedContinously++;
            }
            DlgController.singleton.StopPlayGarbageAnimation();
            DlgController.singleton.SetllItemsEffectActive(false);
            GameLogicManager.singleton.Finish();
            DlgController.singleton.uiBehaviour.m_Group_Mask.CachedGameObject.SetActive(false);
            m_nLastStayLevel = 0;
            PlayerPrefs.SetInt("LastStaylevel", m_nLastStayLevel);
            ClientMain.singleton.ChangeGameState(EnumGameState.gs_gameend);
            // In the second key, level+1 is added as integers before the string is joined, so
            // level 4 writes "4IsOver" and "5IsOver".
            PlayerPrefs.SetInt(m_nCurrentLevel + "IsOver", 1);
            PlayerPrefs.SetInt(m_nCurrentLevel + 1 + "IsOver", 1);
            if(m_bCurrentOver)
            {
                AudioManager.singleton.FadeToBgMusic(0.5f, 0.1f);
                if (m_bCurrentWin)
                    AudioManager.singleton.Play("event_game_win");
                else AudioManager.singleton.Play("event_game_lose");
            }
            
        }
        /// <summary>
        /// 判断当前的分数是否满足得分条件
        /// </summary>
        /// <param name="nScore"></param>
        /// <returns></returns>
        public bool CheckFinishCurrentLevel(int nScore)
        {
            return nScore >= m_nCurrentLevelNeedScore;
        }
        /// <summary>
        /// 加载关卡数据（仅仅去加载，并不直接开始）
        /// </summary>
        /// <param name="nLevelNumber"></param>
        public void LoadLevelData(int nLevelNumber)
        {
            if (nLevelNumber > m_nNextLevel || nLevelNumber > DataSteplimitlevelManager.Instance.Count)
            {
                return;
            }
            SceneManager.singleton.Clear();

            m_nCurrentLevel = nLevelNumber;
            PlayerPrefs.SetInt("Curentlevel", nLevelNumber);

            m_dataSteplimitlevelCurrent = DataSteplimitlevelManager.Instance.GetDataByLevel(m_nCurrentLevel);
            m_nCurrentLevelNeedScore = m_dataSteplimitlevelCurrent.Target;

            PlayerRole.singleton.Reset();

            ResetCurrentLevel();
        }

        /// <summary>
        /// 开始玩已加载的关卡
        /// </summary>
        public void PlayLoadedLevel()
        {
            if (m_nCurrentLevel > m_nNextLevel || m_nCurrentLevel > DataSteplimitlevelManager.Instance.Count)
            {
                return;
            }

            // Without energy the level does not start; the mode screens are hidden and the level
            // select, start and buy-energy dialogs are shown instead.
            if (!EnergyManager.singleton.ReduseEnergy(1))
            {
                DlgStepLimitGame.singleton.SetVisible(false);
                DlgStepLimitVictory.singleton.SetVisible(false);
                DlgStepLimitLost.singleton.SetVisible(false);
                DlgStepLimitLevel.singleton.SetVisible(true);
                DlgStart.singleton.SetVisible(true);
                DlgBuyEnergy.singleton.SetVisible(true);
                DlgStart.singleton.isGoToStepLimitFromLogin = true;
            }
            else
            {
                GameLogicManager.singleton.StartMode(EnumGameModeType.EnumGameMode_SetpLimit);
                m_nLastStayLevel = m_nCurrentLevel;
                PlayerPrefs.SetInt("LastStaylevel", m_nCurrentLevel);
                PlayerPrefs.SetInt(m_nCurrentLevel + "IsOver", 0);
                // Taken from the current score so that tiers already met at start are not granted
                // again during play.
                m_currentReward = CheckRewardInLevel();
                m_bHaveMoved = false;
                m_bCurrentWin = false;
                m_bCurrentOver = false;
                // Bought and watched extra steps are counted per level.
                m_buyStepCount = 0;
                m_watchAdCount = 0;
                // Stays false until the first CheckGameOver call writes the real board state.
                m_bHasEmptyPlace = false;
                m_nLastStepScore = PlayerRole.singleton.Score;
                StatisticEvent.singleton.StartLevel("StepLimitLevel" + m_nCurrentLevel.ToString());
            }
        }
        /// <summary>
        /// 重置当前关卡
        /// </summary>
        private void ResetCurrentLevel()
        {
            GameSaveMgr.Singleton.RefreshStepLimitData(false);
            m_nCurrentLevelMaxStep = m_dataSteplimitlevelCurrent.Step;
            m_nStepCount = 0;
        }
        /// <summary>
        /// 获得当前关卡的奖励
        /// </summary>
        public void GetCurrentLevelBonus()
        {
            Dictionary<int,int> rewardItems= GetCurrentLevelBonusNumber();
            int itemColor = (int)EnumItemType.ItemChangeColor;
            if (rewardItems.ContainsKey(itemColor))
            {
                ItemManager.singleton.AddItemNumber(itemColor, rewardItems[itemColor]);
            }
            int itemClear = (int)EnumItemType.ItemClear;
            if (rewardItems.ContainsKey(itemClear))
            {
                ItemManager.singleton.AddItemNumber(itemClear, rewardItems[itemClear]);
            }
            int itemPos = (int)EnumItemType.ItemSwitchPosition;
            if (rewardItems.ContainsKey(itemPos))
            {
                ItemManager.singleton.AddItemNumber(itemPos, rewardItems[itemPos]);
            }
            PlayerPrefs.SetInt("Level" + m_nCurrentLevel + "HaveGottenBonus", 1);
        }
        /// <summary>
        /// Parses RewardItems in the form "{id;num}{id;num}". Example: "{3;2}{5;1}" splits on '}'
        /// into "{3;2}", "{5;1}" and "", and after trimming '{' yields 3→2 and 5→1. Pieces that do
        /// not split into exactly two parts are skipped. A repeated id makes Dictionary.Add throw,
        /// and a non-numeric part makes int.Parse throw.
        /// </summary>
        public Dictionary<int,int> GetCurrentLevelBonusNumber()
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            string rewardItems = DataSteplimitlevelCurrent.RewardItems;
            string[] s = rewardItems.Split('}');
            for (int i = 0; i < s.Length; i++)
            {
                string dt = s[i].Trim(new char[] { '{' });
                string[] item = dt.Split(';');
                if (item.Length == 2)
                {
                    int field = int.Parse(item[0]);
                    int num = int.Parse(item[1]);
                    dic.Add(field, num);

                }
                else
                {
                    continue;
                }
            }  
            return dic;
        }
        /// <summary>
        /// 完成当前关卡
        /// </summary>
        /// <param name="nLevelNumber"></param>
        private void FinishLevel(int nLevelNumber)
        {
            // Only winning the frontier level advances progress; replaying an earlier level leaves
            // it unchanged but still pays that level's RewardGold.
            if (nLevelNumber == m_nNextLevel)
            {
                m_nNextLevel++;
                PlayerPrefs.SetInt("NextLevel", m_nNextLevel);
                DlgStepLimitLevel.singleton.NextLevel = m_nNextLevel;

            }
            DataSteplimitlevel levelCurrentData = DataSteplimitlevelManager.Instance.GetDataByLevel(nLevelNumber);
            int nGold = levelCurrentData.RewardGold;
            PlayerRole.singleton.Gold += (uint)nGold;
             // The victory sub-group is shown only when gold is at most 200 after the reward and
             // either the IsUseItem flag is 1 or the saved maxGold is at least 200.
             if (PlayerPrefs.GetInt("IsUseItem", 0) == 1 || PlayerPrefs.GetInt("maxGold", 0) >= 200)
            {
                if (PlayerRole.singleton.Gold <= 200)
                {
                    DlgStepLimitVictory.singleton.uiBehaviour.m_Group_DlgVictory.SetVisible(true);
                }
            }
        }

        /// <summary>
        /// Classifies a level against the frontier. Example with NextLevel 5: level 3 is History, 5
        /// is Current and 7 is Future.
        /// </summary>
        public EnumLevelState GetLevelState(int nLevelNumber)
        {
            if (nLevelNumber < m_nNextLevel)
            {
                return EnumLevelState.History;
            }
            else if (nLevelNumber == m_nNextLevel)
            {
                return EnumLevelState.Current;
            }
            else
            {
                return EnumLevelState.Future;
            }
        }
    }
}
