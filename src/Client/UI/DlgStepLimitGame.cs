/*
 * Drives the step-limited game HUD: level, target score, gold, current score with a progress bar,
 * remaining steps, and up to three reward-gift markers placed along that bar. OnShow reads the
 * level and target from GameModeStepLimit, derives the level's starting score from the previous
 * level's data, positions the gifts, and then refreshes every label. OnRefresh, also reachable
 * through ForceRefresh, rereads gold, score and steps, so callers can keep the HUD current after
 * each move. Coroutines started on UnityGameEntry animate a step count-up, a pulse once five or
 * fewer steps remain, and a level-start sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.GameMain;
using Client.UI.UICommon;
using Client.Logic.GameMode;
using Client.Scene;
using Client.Logic;
using Client.Data;
using Game;
using norleTia;


namespace Client.UI
{

    public class DlgStepLimitGame : DlgBase<DlgStepLimitGame, DlgStepLimitGameBehaviour>
    {
        public override string fileName
        {
            get { return "DlgStepLimitGame"; }
        }

        public override int layer
        {
            get { return 0; }
        }

        public bool CanPause
        {
            get { return m_bCanPause; }
            set { m_bCanPause = value; }
        }

        /// <summary>
        /// Gift x positions span this width centred on zero: a gift at the starting score sits at
        /// -139.5 and one at the target sits at +139.5.
        /// </summary>
        private const float REWARD_LOCATION_RANGE = 279;  //进度条宽度

        /// <summary>
        /// Score the progress bar starts from, so the bar and gift placement cover only this
        /// level's span, not the total score.
        /// </summary>
        private int m_nOrignScore = 0;                    //当前关卡起始积分     
        private int m_nTargetScore = 0;                   //当前关卡目标积分
        private uint m_uTmpScore;                         //记录上一次的积分，以便判断是否要播放升分动画
        /// <summary>
        /// Rest scale of the step label; every tween scales relative to it and restores it
        /// afterwards.
        /// </summary>
        private Vector3 m_orignLabelStepScale = Vector3.zero;       //Step Label的初始大小
        private int m_nCurrentLevel = 0;                  //当前关卡
        private bool m_bInitialized = false;             //是否已经初始化了一次
        /// <summary>
        /// Stays false until TweenStep finishes, so RefreshStep does not overwrite the count-up or
        /// start the pulse before then.
        /// </summary>
        private bool m_bHaveTweenedStep = false;         //是否表演过步数动画了
        private bool m_bCanPause = true;                 //是否允许暂停

        protected override void OnShow()
        {
            base.OnShow();

            // Captured only once, on the first show, so a later show cannot record a scale left
            // behind by an unfinished pulse.
            if (!m_bInitialized)
            {
                m_orignLabelStepScale = uiBehaviour.m_Label_StepCount.CachedTransform.localScale;
                m_bInitialized = true;
            }

            m_nCurrentLevel = GameModeStepLimit.Singleton.CurrentLevel;
            m_nTargetScore = GameModeStepLimit.Singleton.CurrentLevelNeedScore;

            // Level 1 starts from zero; later levels start at the previous level's target, e.g. a
            // previous target of 1000 and a target of 3000 give a 2000-point bar.
            if (m_nCurrentLevel >= 2)
            {
                m_nOrignScore = DataSteplimitlevelManager.Instance.GetDataByLevel(m_nCurrentLevel - 1).Target;
            }
            else
            {
                m_nOrignScore = 0;
            }

            // Must run after the starting and target scores above are set, because gift positions
            // are computed from both.
            SetRewardLocation();

            uiBehaviour.m_LabelLevelNum.SetText("[FFDC66]" + MultiLanguageMgr.GetText("Level", null) + " [-] " + m_nCurrentLevel);
            uiBehaviour.m_LabelTargetNum.SetText("[FFDC66]" + MultiLanguageMgr.GetText(1021, null) + " [-] " + m_nTargetScore);

            ForceRefresh();

            // The stored flag makes this tutorial step run only on the first show where the flag
            // is still 0.
            if (PlayerPrefs.GetInt("IsFirstShowStepLimitGame", 0) == 0)
            {
                PlayerPrefs.SetInt("IsFirstShowStepLimitGame", 1);
                TutorialManager.singleton.SetStepLimitTutorialStepThree();
            }

            m_bHaveTweenedStep = false;
            m_bCanPause = true;

            uiBehaviour.m_SpriteGo.SetVisible(false);
            uiBehaviour.m_SpriteJelly.SetVisible(false);
            // Shows the saved step count first, then TweenStep counts it toward the game mode's
            // current count.
            uiBehaviour.m_Label_StepCount.SetText(GameSaveMgr.Singleton.RemainStepCount.ToString());
            UnityGameEntry.Instance.StartCoroutine(TweenStep(GameSaveMgr.Singleton.RemainStepCount, GameModeStepLimit.Singleton.RemainStepCount));

            Debug.Log(GameModeStepLimit.Singleton.RemainStepCount + "   " + GameSaveMgr.Singleton.RemainStepCount);
        }

        public void ForceRefresh()
        {
            OnRefresh();
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            RefreshGold();
            RefreshScore();
            RefreshStep();
        }

        public void RefreshStep()
        {
            // While this game state is active the first update is skipped; once the count-up has
            // finished, the block below still writes the label.
            if (GameStateManager.singleton.EGameState != Client.Common.EnumGameState.BombBreakBlockAndDropFill)
            {
                uiBehaviour.m_Label_StepCount.SetText(GameModeStepLimit.Singleton.RemainStepCount.ToString());
            }

            if (m_bHaveTweenedStep)
            {
                int nStepCount = GameModeStepLimit.Singleton.RemainStepCount;
                uiBehaviour.m_Label_StepCount.SetText(nStepCount.ToString());
                // Each refresh with five or fewer steps starts another pulse coroutine, so close
                // refreshes can overlap on the label scale.
                if (nStepCount <= 5)
                {
                    UnityGameEntry.Instance.StartCoroutine(TweenTheLastFiveStep());
                }
            }

        }

        public void RefreshScore()
        {
            m_uTmpScore = PlayerRole.singleton.Score;
            string strShow = uiBehaviour.m_Label_Score.GetText();
            string strBase = m_uTmpScore.ToString();
            // The score animation plays only when the new score differs from the text already
            // shown.
            if (false == strBase.Equals(strShow))
            {
                Animation anim = uiBehaviour.m_Label_Score.CachedGameObject.GetComponent<Animation>();
                anim.Play("ScoreTweet");
            }

            uiBehaviour.m_Label_Score.SetText(
                m_uTmpScore.ToString()
                );
            // uint minus int is computed as long, so the second test can really be negative. With
            // a starting score of 1000, a target of 3000 and a score of 1500, the bar is set to
            // 500 / 2000 = 0.25; a zero span leaves the bar unchanged.
            if (GameModeStepLimit.Singleton.CurrentLevelNeedScore - m_nOrignScore > 0 && (m_uTmpScore - m_nOrignScore >= 0))
            {
                uiBehaviour.m_ProgressScore.Value = (float)(m_uTmpScore - m_nOrignScore) / (float)(GameModeStepLimit.Singleton.CurrentLevelNeedScore - m_nOrignScore);
            }
        }

        public void RefreshGold()
        {
            uiBehaviour.m_Label_Gold.SetText(PlayerRole.singleton.Gold.ToString());
        }

        /// <summary>
        /// 表演步数消失动画
        /// </summary>
        /// <returns></returns>
        private IEnumerator TweenStep(int beginStep, int endStep)
        {
            // The colour depends on the current remaining steps, not on endStep.
            if (GameModeStepLimit.Singleton.RemainStepCount <= 5)
                uiBehaviour.m_Label_StepCount.Color = new Color(233, 000, 000, 1);
            else
                uiBehaviour.m_Label_StepCount.Color = Color.white;
            uiBehaviour.m_Label_StepCount.CachedTransform.localScale = m_orignLabelStepScale;
            // Counts upward one value every 0.02 s; when beginStep exceeds endStep no value is
            // shown, yet the flag below is still set.
            for (int i = beginStep; i <= endStep; ++i)
            {
                yield return new WaitForSeconds(0.02f);
                uiBehaviour.m_Label_StepCount.SetText(i.ToString());
            }
            m_bHaveTweenedStep = true;

            uiBehaviour.m_Label_StepCount.CachedTransform.localScale = m_orignLabelStepScale;
        }

        private IEnumerator TweenTheLastFiveStep()
        {
            uiBehaviour.m_Label_StepCount.Color = new Color(233, 000, 000, 1);
            // Grows from 1.00x to 1.45x in ten 0.01 s steps, holds for 0.1 s, then shrinks from
            // 1.50x to 1.05x before snapping back to the rest scale.
            for (int i = 0; i < 10; i++)
            {
                uiBehaviour.m_Label_StepCount.CachedTransform.localScale = m_orignLabelStepScale * (1f + i * 0.05f);
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < 10; i++)
            {
                uiBehaviour.m_Label_StepCount.CachedTransform.localScale = m_orignLabelStepScale * (1.5f - i * 0.05f);
                yield return new WaitForSeconds(0.01f);
            }
            uiBehaviour.m_Label_StepCount.CachedTransform.localScale = m_orignLabelStepScale;
        }

        /// <summary>
        /// 播放开始关卡动画
        /// </summary>
        public void PlayStartLevelAnimation()
        {
            UnityGameEntry.Instance.StartCoroutine(TweenStartLevel());
        }
        /// <summary>
        /// Timeline of about 1.6 s: hide Go and Jelly, show the start item and Jelly after 0.1 s,
        /// show Go after 0.8 s, play the start effect at the origin after 0.9 s, and hide the start
        /// item after 1.6 s.
        /// </summary>
        private IEnumerator TweenStartLevel()
        {
            uiBehaviour.m_SpriteGo.SetVisible(false);
            uiBehaviour.m_SpriteJelly.SetVisible(false);
            yield return new WaitForSeconds(0.1f);
            uiBehaviour.m_ItemStart.SetVisible(true);
            uiBehaviour.m_SpriteJelly.SetVisible(true);

            yield return new WaitForSeconds(0.7f);
            uiBehaviour.m_SpriteGo.SetVisible(true);
            yield return new WaitForSeconds(0.1f);

            EffectPoolManager.singleton.PlayEffect("start_effect", Vector3.zero);
            yield return new WaitForSeconds(0.7f);
            uiBehaviour.m_ItemStart.SetVisible(false);
        }


        /// <summary>
        /// 设置礼包位置
        /// </summary>
        private void SetRewardLocation()
        {
            DataSteplimitlevel DataSteplimitlevelCurrent = GameModeStepLimit.Singleton.DataSteplimitlevelCurrent;
            int ReawrdOne = DataSteplimitlevelCurrent.Reward1;
            int RewardTwo = DataSteplimitlevelCurrent.Reward2;
            int RewardThree = DataSteplimitlevelCurrent.Reward3;
            float tmpLocation = 0;
            // A zero or negative span returns before any gift is shown or hidden, so the buttons
            // keep whatever state they already had.
            if (m_nTargetScore - m_nOrignScore <= 0)
                return;
            if (ReawrdOne > 0)     //设置第一个礼包位置
            {
                // A reward threshold of 2000 between a starting score of 1000 and a target of 3000
                // gives 0.5, so x = 0.5 * 279 - 139.5 = 0, the bar's centre; only x changes, and y
                // and z are kept.
                float tmpPercentOne = (float)(ReawrdOne - m_nOrignScore) / (float)(m_nTargetScore - m_nOrignScore);
                tmpLocation = tmpPercentOne * REWARD_LOCATION_RANGE - REWARD_LOCATION_RANGE / 2;
                Vector3 location = uiBehaviour.m_ButtonGiftOne.CachedTransform.localPosition;
                uiBehaviour.m_ButtonGiftOne.CachedTransform.localPosition = new Vector3(tmpLocation, location.y, location.z);
                uiBehaviour.m_ButtonGiftOne.CachedGameObject.SetActive(true);
            }
            else
            {
                uiBehaviour.m_ButtonGiftOne.CachedGameObject.SetActive(false);
            }
            if (RewardTwo > 0)   //设置第二个礼包位置
            {
                float tmpPercentTwo = (float)(RewardTwo - m_nOrignScore) / (float)(m_nTargetScore - m_nOrignScore);
                tmpLocation = tmpPercentTwo * REWARD_LOCATION_RANGE - REWARD_LOCATION_RANGE / 2;
                Vector3 location = uiBehaviour.m_ButtonGiftTwo.CachedTransform.localPosition;
                uiBehaviour.m_ButtonGiftTwo.CachedTransform.localPosition = new Vector3(tmpLocation, location.y, location.z);                                                                            
                uiBehaviour.m_ButtonGiftTwo.CachedGameObject.SetActive(true);
            }
            else
            {
                uiBehaviour.m_ButtonGiftTwo.CachedGameObject.SetActive(false);
            }
            if (RewardThree > 0)    //设置第三个礼包位置
            {
                float tmpPercentThree = (float)(RewardThree - m_nOrignScore) / (float)(m_nTargetScore - m_nOrignScore);
                tmpLocation = tmpPercentThree * REWARD_LOCATION_RANGE - REWARD_LOCATION_RANGE / 2;
                Vector3 location = uiBehaviour.m_ButtonGiftThree.CachedTransform.localPosition;
                uiBehaviour.m_ButtonGiftThree.CachedTransform.localPosition = new Vector3(tmpLocation, location.y, location.z);
                uiBehaviour.m_ButtonGiftThree.CachedGameObject.SetActive(true);
            }
            else
            {
                uiBehaviour.m_ButtonGiftThree.CachedGameObject.SetActive(false);
            }
        }


        #region 界面事件定义

        public override void RegisterEvent()
        {
            // Both pause buttons share one handler, so the CanPause gate applies to each.
            uiBehaviour.m_Button_Pause.RegisterClickEventHandler(OnButtonPauseClick);
            uiBehaviour.m_Button_Pause_Rect.RegisterClickEventHandler(OnButtonPauseClick);
        }

        private bool OnButtonPauseClick(IXUIButton uiButton)
        {
            // OnShow resets this to true, so blocking pause through CanPause lasts only until the
            // dialog is shown again.
            if (!m_bCanPause)
                return false;
            DlgPause.singleton.SetVisible(true);
            return true;
        }

        #endregion

    }
}
