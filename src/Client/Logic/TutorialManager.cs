/*
 * Runs a scripted first-round tutorial and a separate four-part tutorial for a timed mode by
 * placing fixed hexagon layouts, typing tip text letter by letter, animating a hand pointer and
 * playing a spine animation beside the tip. The first-round step is an integer kept in PlayerPrefs
 * under "TutorialStep": Init reads it and StartTutorial builds the board for that step, while the
 * public StepOneToTwo, StepTwoToThree, StepThreeToFour and StepFourToFive move it forward. Within
 * a step, TipSequence records which tip is showing. When the TweenTipLabel coroutine finishes
 * typing and waits two seconds, OnTweenTipFinish reads step and sequence to choose the next
 * action. OnMaskClick takes the same routes early, or first completes the text. InitController
 * must have cached the dialog objects before any of this runs, and FinishTutorial ends the flow by
 * storing step 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Scene;
using Client.Common;
using Client.UI.UICommon;
using Client.GameMain;
using Client.Logic;
using Client.Data;
using Client.UI;
using Common;
using norleTia;
using norleTia.Audio;
using Effect;
using Game;

namespace Client.Logic
{
    /// <summary>
    /// Singleton holding all tutorial state; most reference fields are filled once by
    /// InitController from the tutorial dialog and are only shown, hidden or moved afterwards.
    /// </summary>
    class TutorialManager : Singleton<TutorialManager>
    {
        #region 成员字段

        /// <summary>
        /// IsTutorialFinished needs a step above this value; FinishTutorial stores 100, which
        /// passes, while the live steps 1 to 5 never do.
        /// </summary>
        private const int FINISHED_TUTORIAL_STEP = 10;
        IXUILabel m_labelTip = null;
        GameObject m_goTip = null;
        Transform m_transformHandTarge = null;
        GameObject m_goHand = null;
        /// <summary>
        /// Live step: 1 to 5 during the first round, 100 after FinishTutorial. CheckTargetPosition,
        /// GetTutorialSpawn, PlayHandAnim and the tip routing all branch on it; write it through
        /// TutorialStep so the stored copy stays in step.
        /// </summary>
        int m_nTutorialStep = 1; // 1,2,3,4,5
        /// <summary>
        /// Starts true; GetTutorialSpawn clears it on the first spawn at step 5, and
        /// NeedConfigRespawn exposes it to callers.
        /// </summary>
        bool m_bNeedConfigRespawn = true;
        /// <summary>
        /// Set by InitController so its caching runs once; the timed-mode setters test it so they
        /// work even when Init returned early.
        /// </summary>
        bool m_bHaveInitedController = false;
        /// <summary>
        /// This class only ever sets it to true, half a second after OnFinishChangedDirection.
        /// </summary>
        public bool delayForSafety = false;
        /// <summary>
        /// Score goal parsed from config in InitController; OnMergeShowComplete and
        /// OnEachStepFinish compare the player's score against it, and TweenFinish prints it in the
        /// top bar.
        /// </summary>
        int m_nTutorialTarget = 0;
        Animation m_animationHand = null;
        GameObject m_goTap = null;
        GameObject m_goMask = null;
        /// <summary>
        /// Host for the tip-typing coroutines. Calling StopAllCoroutines on it cancels typing and
        /// the pending two-second advance, but not the hand, speak or finish coroutines, which run
        /// on UnityGameEntry.
        /// </summary>
        MonoBehaviour m_dlgTutorial = null;
        /// <summary>
        /// Hand rest position captured at init; PlayHandAnim snaps the hand back here after each
        /// tween, and timed step one keeps its x and z.
        /// </summary>
        Vector3 m_handOrignPosition = Vector3.zero;
        /// <summary>
        /// Starting scale of the tip character, restored after TweenFinish shrinks it to zero and
        /// again by each timed-mode setter.
        /// </summary>
        Vector3 m_tipGoblinScale = Vector3.zero;
        /// <summary>
        /// Handle to the pending PlaySpeakAnim so a newer animation can cancel the older switch
        /// back to the looping "mv1".
        /// </summary>
        IEnumerator m_enumeratorSpeak = null;

        /// <summary>
        /// Timed step one moves the tip and hand to these local Y values; timed steps two to four
        /// put the tip back at m_tipOrignPosition.
        /// </summary>
        private const int STEP_LIMIT_STEP_ONE_TIP_YPOSITION = -370;
        private const int STEP_LIMIT_STEP_ONE_HAND_YPOSITION = 56;
        Vector3 m_tipOrignPosition = Vector3.zero;
        GameObject m_goComet1 = null;
        GameObject m_goComet2 = null;
        /// <summary>
        /// StepOneToTwo reparents and moves this transform to work out comet tween destinations,
        /// and leaves it at the character's world position afterwards.
        /// </summary>
        Transform m_transformCometTarge = null;
        SpineAnimBaseBehaviour m_animBehaviourFlower = null;
        /// <summary>
        /// Timed-mode part, 0 until a SetStepLimitTutorialStep method runs and 1 to 4 after;
        /// OnTweenStepLimitTipFinish and OnMaskClick read it, and nothing here sets it back to 0.
        /// </summary>
        int m_nStepLimtTutuorialStep = 0; // 引导时间步段1，引导时间步段2 , 引导时间步段3,引导时间步段4

        #endregion

        #region 接口

        /// <summary>
        /// Loads the stored step and, unless the tutorial counts as finished, starts the round-time
        /// statistic and caches the dialog objects.
        /// </summary>
        public void Init()
        {

            // 如果不再第一局，1-5的引导步骤和巫师引导不用
            if (PlayerPrefs.GetInt("IsFirstClassicRoundOver", 1) != 0)
            {
                // With the first-round flag nonzero (the default 1 when the key is absent), a
                // stored step above 5 is reset to 1. A stored 100 from an earlier FinishTutorial
                // therefore replays the tutorial from step one while that flag stays nonzero.
                if (PlayerPrefs.GetInt("TutorialStep", 1) > 5)
                {
                    PlayerPrefs.SetInt("TutorialStep", 1);
                }
            }
            m_nTutorialStep = PlayerPrefs.GetInt("TutorialStep", 1);

            // Example: stored step 100 with flag 0 returns here, so InitController is skipped; the
            // timed-mode setters call it themselves if needed.
            if (IsTutorialFinished == true) return; // 引导进行完毕

            // Timed statistic named "FirstRoundTime"; this class holds no matching end call.
            Singleton<StatisticEvent>.singleton.EventStart("FirstRoundTime");

            // 初始化控制器
            InitController();
        }

        /// <summary>
        /// Loads the tutorial dialog, caches its child objects together with their starting
        /// position and scale, parses the score target and fetches the tip strings. The guard flag
        /// makes repeated calls return at once.
        /// </summary>
        private void InitController()
        {
            if (m_bHaveInitedController == true)
                return;

            // Set before the caching below, so a second call returns even if the first one stopped
            // partway.
            m_bHaveInitedController = true;
            DlgTutorial.singleton.Load();
            m_goHand = DlgTutorial.singleton.uiBehaviour.m_Hand.CachedGameObject;
            m_animationHand = m_goHand.GetComponent<Animation>();
            m_goTap = DlgTutorial.singleton.uiBehaviour.m_Tap.CachedGameObject;
            m_dlgTutorial = DlgTutorial.singleton.uiBehaviour;
            m_goTip = DlgTutorial.singleton.uiBehaviour.m_ItemTip.CachedGameObject;
            m_labelTip = DlgTutorial.singleton.uiBehaviour.m_LabelTip;
            m_goMask = DlgTutorial.singleton.uiBehaviour.m_Mask.CachedGameObject;
            // Both rest positions are read here, before any tutorial method moves the hand or tip,
            // so later resets return them to their layout positions.
            m_handOrignPosition = m_goHand.transform.localPosition;
            m_tipOrignPosition = m_goTip.transform.localPosition;

            m_transformHandTarge = DlgTutorial.singleton.uiBehaviour.m_HandTempPosition.CachedTransform;
            // The spine behaviour is looked up by the child name "Yindao" under the tip item; the
            // Find result is used without a check.
            m_animBehaviourFlower = DlgTutorial.singleton.uiBehaviour.m_ItemTip.CachedTransform.Find("Yindao").GetComponent<SpineAnimBaseBehaviour>();
            m_goComet1 = DlgTutorial.singleton.uiBehaviour.m_Comet1.CachedGameObject;
            m_goComet2 = DlgTutorial.singleton.uiBehaviour.m_Comet2.CachedGameObject;
            // Saved so TweenFinish and the timed-mode setters can undo the zero-scale shrink.
            m_tipGoblinScale = m_animBehaviourFlower.TransformCached.localScale;
            m_transformCometTarge = DlgTutorial.singleton.uiBehaviour.m_CometTargetPosition.CachedTransform;

            // int.Parse throws a FormatException if the config value is not a plain integer,
            // stopping the rest of the caching.
            m_nTutorialTarget = int.Parse(DataConfigManager.Instance.GetDataById("TutorialTarget").Value);

            // Text ids 1001 to 1004 fill tips one to four, 1005 fills tip eight and 1006 to 1008
            // fill tips five to seven.
            StrTipOne = MultiLanguageMgr.GetText(1001);
            StrTipTwo = MultiLanguageMgr.GetText(1002);
            StrTipThree = MultiLanguageMgr.GetText(1003);
            StrTipFour = MultiLanguageMgr.GetText(1004);
            StrTipEight = MultiLanguageMgr.GetText(1005);

            StrTipFive = MultiLanguageMgr.GetText(1006);
            StrTipSix = MultiLanguageMgr.GetText(1007);
            StrTipSeven = MultiLanguageMgr.GetText(1008);


            // Tips nine to twelve (ids 1009 to 1012) are the four timed-mode tips.
            StrTipNine = MultiLanguageMgr.GetText(1009);
            StrTipTen = MultiLanguageMgr.GetText(1010);
            StrTipEleven = MultiLanguageMgr.GetText(1011);
            StrTipTwelve = MultiLanguageMgr.GetText(1012);
        }


        /// <summary>
        /// Builds the board and UI for the stored step, so a session resumed at step 3 starts
        /// straight in the step-three layout; any other step, such as 100, does nothing.
        /// </summary>
        public void StartTutorial()
        {
            switch (m_nTutorialStep)
            {
                case 1:
                    SetTutorialOneEnvironment();
                    break;
                case 2:
                    SetTutorialTwoEnvironment();
                    break;
                case 3:
                    SetTutorialThreeEnvironment();
                    break;
                case 4:
                    SetTutorialFourEnvironment();
                    break;
                case 5:
                    SetTutorialFiveEnvironment();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 设置巫师的动画
        /// </summary>
        /// <param name="strAnimName"></param>
        private void PlayAnimFlower(string strAnimName, bool bLoop, int trackIndex = 0)
        {
            // Cancels the previous delayed switch so it cannot cut the new clip short after less
            // than two seconds.
            if (m_enumeratorSpeak != null)
            {
                UnityGameEntry.Instance.StopCoroutine(m_enumeratorSpeak);
            }
            m_animBehaviourFlower.SetAnim(strAnimName, bLoop, trackIndex);
            // After the one-shot clip starts, PlaySpeakAnim switches back to the looping "mv1" two
            // seconds later.
            m_enumeratorSpeak = PlaySpeakAnim();
            UnityGameEntry.Instance.StartCoroutine(m_enumeratorSpeak);
        }


        /// <summary>
        /// 巫师每一步需要做的事情
        /// </summary>
        private IEnumerator PlaySpeakAnim()
        {
            // A fixed two seconds, regardless of the clip's real length.
            yield return new WaitForSeconds(2.0f);
            m_animBehaviourFlower.SetAnim("mv1", true);
        }


        /// <summary>
        /// 设置巫师的动画
        /// </summary>
        private void PlayIdleAnim()
        {
            // Unlike PlayAnimFlower it clears the handle, so nothing remains pending after the
            // loop starts.
            m_animBehaviourFlower.ResetAnim();
            if (m_enumeratorSpeak != null)
            {
                UnityGameEntry.Instance.StopCoroutine(m_enumeratorSpeak);
                m_enumeratorSpeak = null;
            }
            m_animBehaviourFlower.SetAnim("mv1", true);
        }


        /// <summary>
        /// 设置新手引导第一步环境
        /// </summary>
        private void SetTutorialOneEnvironment()
        {
            // Step one hides the top bar and the item and respawn controls, so only the board and
            // the piece to drag remain.
            DlgTop.singleton.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(false);
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan01");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(247,83,1);

            // Two value-1 hexagons at (0,-1) and (0,1); CheckTargetPosition at step one accepts
            // only X 0 with U 0.
            List<HexagonNode> list = new List<HexagonNode>();
            HexagonNode hexagonNode = new HexagonNode(1, new CVector3(0, -1), HexagonItemPool.CreateHexagonItem(1));
            HexagonNode hexagonNode2 = new HexagonNode(1, new CVector3(0, 1), HexagonItemPool.CreateHexagonItem(1));
            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            DlgTutorial.singleton.SetVisible(true);
            m_goHand.SetActive(true);
            // Unity keeps the world position when the parent changes, so the target is placed 65
            // units above the dialog root and then reparented to the bottom anchor with that world
            // point kept, giving a local position relative to the anchor.
            m_transformHandTarge.parent = DlgTutorial.singleton.uiBehaviour.CachedTransform;
            m_transformHandTarge.localPosition = new Vector3(0, 65,0);
            m_transformHandTarge.parent = DlgTutorial.singleton.uiBehaviour.m_Anchor_Bottom.CachedTransform;
            // The hand loop keeps running while the step is 1 or 4 and ends by itself once
            // StepOneToTwo stores 2.
            UnityGameEntry.Instance.StartCoroutine(PlayHandAnim(m_transformHandTarge.localPosition));
     
            SceneManager.singleton.AddHexagon(list);
        }


        /// <summary>
        /// 完成六边形的播放时，要做的事情
        /// </summary>
        public void OnMergeShowComplete()
        {
            // Uses greater-or-equal: with a target of 300, a score of exactly 300 ends the game.
            // The mask group and pause button are hidden before the state changes to game end.
            if (PlayerRole.singleton.Score >= m_nTutorialTarget)
            {
                GameLogicManager.singleton.Finish();
                DlgController.singleton.uiBehaviour.m_Group_Mask.CachedGameObject.SetActive(false);
                DlgTop.singleton.uiBehaviour.m_Button_Pause.SetVisible(false);
                ClientMain.singleton.ChangeGameState(EnumGameState.gs_gameend);
            }
        }

        /// <summary>
        /// 每一小步做完时都回调
        /// </summary>
        public void OnEachStepFinish()
        {            
            // Same threshold as OnMergeShowComplete, but only logs statistics on a first start and
            // hides the mask group; it does not end the game.
            if (PlayerRole.singleton.Score >= m_nTutorialTarget)
            {
                if (UserOptions.Singleton.IsFirstStartGame)
                {
                    // -1 is passed where the other events below send a count or score.
                    Singleton<StatisticEvent>.singleton.Event("CountAccountImageInNew", null, -1);
                    Singleton<StatisticEvent>.singleton.Event("CountAverageExplosionInNew", null, BombletItem.s_nBombletCount);
                    Singleton<StatisticEvent>.singleton.Event("CountAverageScoreInNew", null, (int)PlayerRole.singleton.Score);
                    Singleton<StatisticEvent>.singleton.Event("CountAverageUseGarbageProInNewTimes", null, DlgController.singleton.ReSpawnCount);
                }
                DlgController.singleton.uiBehaviour.m_Group_Mask.CachedGameObject.SetActive(false);
            }
        }


        private void SetTutorialTwoEnvironment()
        {
            // Steps two to four each add 30 and step five adds 210 when set up, so the score
            // depends on the step this session starts at.
            PlayerRole.singleton.AddScore(30);
            SetDlgTopInStepTwoToFive();
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(false);

            // Bottom anchor stays hidden until TweenTipThree or StepThreeToFour shows it again.
            DlgController.singleton.uiBehaviour.m_Anchor_Bottom.SetVisible(false);
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan01");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(247, 83, 1);

            List<HexagonNode> list = new List<HexagonNode>();

            HexagonNode hexagonNode = new HexagonNode(2, new CVector3(0, 0), HexagonItemPool.CreateHexagonItem(2));
            list.Add(hexagonNode);
            DlgTutorial.singleton.SetVisible(true);
            m_goTip.SetActive(true);
            m_labelTip.SetText("");
            HaveShownTip = false;
            // When typing ends and two seconds pass, OnTweenTipFinish sees step 2 and calls
            // StepTwoToThree.
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipOne));
            PlayAnimFlower("mv10", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goMask.SetActive(true);
            m_goHand.SetActive(false);
            SceneManager.singleton.AddHexagon(list);

        }


        private void SetTutorialThreeEnvironment()
        {
            PlayerRole.singleton.AddScore(30);
            // Sequence 2 makes the end of tip two lead to TweenTipThree rather than straight to
            // step four.
            TipSequence = 2;
            SetDlgTopInStepTwoToFive();
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(false);

            DlgController.singleton.uiBehaviour.m_Anchor_Bottom.SetVisible(false);

            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan02");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(247, 232, 1);

            List<HexagonNode> list = new List<HexagonNode>();
            // Same layout StepTwoToThree adds, plus a value-2 hexagon at (0,0).
            HexagonNode hexagonNode = new HexagonNode(2, new CVector3(1, -1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode2 = new HexagonNode(2, new CVector3(0, 0), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode3 = new HexagonNode(1, new CVector3(-1, 1), HexagonItemPool.CreateHexagonItem(1));
            HexagonNode hexagonNode4 = new HexagonNode(1, new CVector3(-1, 0), HexagonItemPool.CreateHexagonItem(1));
            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            list.Add(hexagonNode3);
            list.Add(hexagonNode4);
            DlgTutorial.singleton.SetVisible(true);
            m_goTip.SetActive(true);
            m_labelTip.SetText("");
            m_goHand.SetActive(false);
            m_goMask.SetActive(true);

            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipTwo));
            PlayAnimFlower("mv8", false);
            AudioManager.singleton.Play("event_guide_language");
            SceneManager.singleton.AddHexagon(list);

        }


        private void SetTutorialFourEnvironment()
        {
            PlayerRole.singleton.AddScore(30);
            // Rotation is not yet done at this step, so the flag is cleared until
            // OnFinishChangedDirection sets it.
            HaveChangedDirection = false;
            TipSequence = 3;
            SetDlgTopInStepTwoToFive();
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(false);
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan02");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(247, 232, 1);

            List<HexagonNode> list = new List<HexagonNode>();
            HexagonNode hexagonNode = new HexagonNode(2, new CVector3(1, -1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode2 = new HexagonNode(2, new CVector3(0, 0), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode3 = new HexagonNode(1, new CVector3(-1, 1), HexagonItemPool.CreateHexagonItem(1));
            HexagonNode hexagonNode4 = new HexagonNode(1, new CVector3(-1, 0), HexagonItemPool.CreateHexagonItem(1));
            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            list.Add(hexagonNode3);
            list.Add(hexagonNode4);
            DlgTutorial.singleton.SetVisible(true);
            m_goTip.SetActive(true);
            m_labelTip.SetText("");
            m_goHand.SetActive(true);
            m_goMask.SetActive(false);
            // The text is set directly with no typing coroutine, so OnTweenTipFinish is never
            // reached from here and HaveShownTip keeps its earlier value.
            m_labelTip.SetText(StrTipThree);
            PlayAnimFlower("mv2", false);
            AudioManager.singleton.Play("event_guide_language");
            // Tap marker and hand animation prompt the player to rotate the piece.
            m_goTap.SetActive(true);
            if (m_animationHand != null)
            {
                m_animationHand.Play();
            }
            SceneManager.singleton.AddHexagon(list);
        }


        private void SetTutorialFiveEnvironment()
        {
            // Sequence 5 makes a tap that arrives before HaveShownTip is set complete tip five.
            PlayerRole.singleton.AddScore(210);
            TipSequence = 5;
            SetDlgTopInStepTwoToFive();
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(false);
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan03");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(419, 381, 1);

            List<HexagonNode> list = new List<HexagonNode>();
            HexagonNode hexagonNode = new HexagonNode(3, new CVector3(-2, 1), HexagonItemPool.CreateHexagonItem(3));
            HexagonNode hexagonNode2 = new HexagonNode(2, new CVector3(0, -2), HexagonItemPool.CreateHexagonItem(2));
            // This hexagon carries a small bomblet at angle 0; StepFiveNext builds the same board
            // without it.
            HexagonNode hexagonNode3 = new HexagonNode(3, new CVector3(0, 1), HexagonItemPool.CreateHexagonItem(3), EnumBombletType.eBombletType_Small, EnumBombletDir.eBombletDir_Angle0);
            HexagonNode hexagonNode4 = new HexagonNode(1, new CVector3(0, 2), HexagonItemPool.CreateHexagonItem(1));

            HexagonNode hexagonNode5 = new HexagonNode(2, new CVector3(-1, -1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode6 = new HexagonNode(2, new CVector3(1, 1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode7 = new HexagonNode(1, new CVector3(-1, 2), HexagonItemPool.CreateHexagonItem(1));


            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            list.Add(hexagonNode3);
            list.Add(hexagonNode4);

            list.Add(hexagonNode5);
            list.Add(hexagonNode6);
            list.Add(hexagonNode7);

            DlgTutorial.singleton.SetVisible(true);
            m_goTip.SetActive(true);
            m_labelTip.SetText("");
            m_goHand.SetActive(false);
            // Tip eight is set directly with no typing, so nothing advances automatically from
            // this setup.
            m_labelTip.SetText(StrTipEight);
            PlayAnimFlower("mv11", false);
            AudioManager.singleton.Play("event_guide_language");

            SceneManager.singleton.AddHexagon(list);
        }




        /// <summary>
        /// Moves from step 4 to step 5 and types tip four; when it ends, OnTweenTipFinish (sequence
        /// 4) calls StepFiveNext.
        /// </summary>
        public void StepFourToFive()
        {
            // Each Step...To... method returns if the target step is already stored, so a repeated
            // trigger adds no events or coroutines.
            if (m_nTutorialStep == 5) return;
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("CountStep3", null, -1);
            }

            // Storing 5 also ends any PlayHandAnim loop after its current wait, since that loop
            // runs only at steps 1 and 4.
            TutorialStep = 5;
            TipSequence = 4;
            m_goHand.SetActive(false);
            m_goMask.SetActive(true);
            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipFour));
            PlayAnimFlower("mv9", false);
            AudioManager.singleton.Play("event_guide_language");
        }


        /// <summary>
        /// Moves from step 3 to step 4 and brings back the hand, tap marker and bottom controls for
        /// rotating the piece.
        /// </summary>
        public void StepThreeToFour()
        {
            if (m_nTutorialStep == 4) return;
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("CountStep2_1", null, -1);
            }
            HaveChangedDirection = false;
            TutorialStep = 4;
            m_goMask.SetActive(false);
            m_goHand.SetActive(true);
            m_goTap.SetActive(true);
            if (m_animationHand != null)
            {
                m_animationHand.Play();
            }
            DlgController.singleton.uiBehaviour.m_Anchor_Bottom.SetVisible(true);
        }


        /// <summary>
        /// Runs after the piece is rotated: it stops the hand's own animation, fixes its scale and
        /// starts the drag hint toward the drop spot.
        /// </summary>
        public void OnFinishChangedDirection()
        {
            HaveChangedDirection = true;
            // Called without the null check the other Play calls use.
            m_animationHand.Stop();
            m_goHand.transform.localScale = new Vector3(156, 164, 1);
            m_goTap.SetActive(false);


            m_transformHandTarge.parent = DlgTutorial.singleton.uiBehaviour.CachedTransform;
            // Same reparent trick as step one: the hint point is 56 across and 105 up from the
            // dialog root, expressed under the bottom anchor.
            m_transformHandTarge.localPosition = new Vector3(56, 105, 0);
            m_transformHandTarge.parent = DlgTutorial.singleton.uiBehaviour.m_Anchor_Bottom.CachedTransform;
            // Both coroutines run on UnityGameEntry, so EndSpeaking does not stop them; the hand
            // loop lasts while the step stays 4.
            UnityGameEntry.Instance.StartCoroutine(PlayHandAnim(m_transformHandTarge.localPosition));
            UnityGameEntry.Instance.StartCoroutine(DelayForSafeOpearation());
        }

        /// <summary>
        /// Sets delayForSafety half a second after the rotation hint starts.
        /// </summary>
        IEnumerator DelayForSafeOpearation()
        {
            yield return new WaitForSeconds(0.5f);
            delayForSafety = true;
        }

        /// <summary>
        /// Moves from step 1 to step 2: it hides the hand, types tip one, shows the top bar and
        /// plays the comet effects.
        /// </summary>
        public void StepOneToTwo()
        {
            if (m_nTutorialStep == 2) return;
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("Countstep1", null, -1);
            }
            TutorialStep = 2;
            m_goHand.SetActive(false);
            m_goTip.SetActive(true);
            m_labelTip.SetText("");

            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipOne));
            PlayAnimFlower("mv10", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goMask.SetActive(true);
            DlgController.singleton.uiBehaviour.m_Anchor_Bottom.SetVisible(false);


            // 播放火焰的运动
            Vector3 vector3Start = m_animBehaviourFlower.transform.position;

            // Two "BombletBomb" effects play, one at the character and one at the comet target's
            // world position.
            EffectPoolManager.singleton.PlayEffect("BombletBomb",vector3Start, new Vector3());
            EffectPoolManager.singleton.PlayEffect("BombletBomb",m_transformCometTarge.position, new Vector3());

            m_goComet2.SetActive(true);
            // Reparenting keeps the world position, so the target's local position now gives its
            // point in dialog-root space, which becomes comet two's tween destination.
            m_transformCometTarge.parent = m_dlgTutorial.transform;
            UIManager.singleton.BeginTweenPosition(m_goComet2, 0.1f, m_transformCometTarge.localPosition);

            m_goComet1.SetActive(true);
            // The target is then moved onto the character, so comet one's destination is the
            // character's point in that same space; the target stays there afterwards.
            m_transformCometTarge.position = vector3Start;
            UIManager.singleton.BeginTweenPosition(m_goComet1, 0.1f, m_transformCometTarge.localPosition);

            SetDlgTopInStepTwoToFive();
        }


        /// <summary>
        /// Shows only the top anchor of the top bar; corners, best score and target number stay
        /// hidden until TweenFinish restores them.
        /// </summary>
        public void SetDlgTopInStepTwoToFive()
        {
            DlgTop.singleton.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_Anchor_Top.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_Anchor_TopLeft.SetVisible(false);
            DlgTop.singleton.uiBehaviour.m_Anchor_TopRight.SetVisible(false);
            DlgTop.singleton.uiBehaviour.m_Label_BestScore.SetVisible(false);
            DlgTop.singleton.uiBehaviour.m_LabelTargetNum.SetVisible(false);
        }


        /// <summary>
        /// Moves from step 2 to step 3: it switches to the taller board, adds three hexagons and
        /// types tip two.
        /// </summary>
        public void StepTwoToThree()
        {
            if (m_nTutorialStep == 3) return;
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("Countstep2", null, -1);
            }
            TutorialStep = 3;
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan02");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(247, 232, 1);

            // 对局面上的内容进行清理刷新

            List<HexagonNode> list = new List<HexagonNode>();
            HexagonNode hexagonNode = new HexagonNode(2, new CVector3(1, -1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode2 = new HexagonNode(1, new CVector3(-1, 1), HexagonItemPool.CreateHexagonItem(1));
            HexagonNode hexagonNode3 = new HexagonNode(1, new CVector3(-1, 0), HexagonItemPool.CreateHexagonItem(1));
            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            list.Add(hexagonNode3);
            SceneManager.singleton.AddHexagon(list);
            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipTwo));
            PlayAnimFlower("mv8", false);
            AudioManager.singleton.Play("event_guide_language");
            // Set after StartCoroutine, which is safe because the coroutine pauses at its first
            // wait, so the value is in place before OnTweenTipFinish reads it.
            TipSequence = 2;
        }


        /// <summary>
        /// Repeats a hint: it tweens the hand to the destination over 0.6 s, waits 1.5 s and snaps
        /// it back. The step is checked before each pass, so a change of step ends the loop at the
        /// next check.
        /// </summary>
        IEnumerator PlayHandAnim(Vector3 destination)
        {
            while (m_nTutorialStep == 1 || m_nTutorialStep == 4)
            {
                UIManager.singleton.BeginTweenPosition(m_goHand, 0.6f, destination);
                yield return new WaitForSeconds(1.5f);
                m_goHand.transform.localPosition = m_handOrignPosition;
            }
        }


        /// <summary>
        /// Tells whether a drop cell is allowed at this step. Step 1 allows only X 0 with U 0, and
        /// steps 2 to 4 allow X 1 with U -1 or 0. Y is checked only at step 5, and every other step
        /// returns false.
        /// </summary>
        public bool CheckTargetPosition(CVector3 hexagonPosition)
        {
            int nX = hexagonPosition.m_nX;
            int nY = hexagonPosition.m_nY;
            int nU = hexagonPosition.m_nU;

            switch (m_nTutorialStep)
            {
                case 1:
                    {
                        return nX == 0 && nU == 0;
                    }
                case 2:
                    {
                        return (nX == 1 && nU == -1) || (nX == 1 && nU == 0);
                    }
                case 3:
                    {
                        return (nX == 1 && nU == -1) || (nX == 1 && nU == 0);
                    }
                case 4:
                    {
                        return (nX == 1 && nU == -1) || (nX == 1 && nU == 0);
                    }
                case 5:
                    {
                        // Step 5 allows any cell with every coordinate between -2 and 2 that
                        // SceneManager can place on; a coordinate of 3 or -3 fails before
                        // CanPlaceHexagon is called.
                        return ((Mathf.Abs(nU) < 3) && (Mathf.Abs(nY) < 3)
                            && (Mathf.Abs(nX) < 3) && SceneManager.singleton.CanPlaceHexagon(hexagonPosition));
                    }
                default:
                    return false;
            }
        }


        /// <summary>
        /// Follows a good drop in step five: it logs the first-explosion event, shows the full
        /// hexagon board and types tip five; sequence 5 then leads to TweenTipSeven.
        /// </summary>
        public void StepFiveNextNextGood()
        {
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("CountFirstExplosion", null, -1);
            }
            TipSequence = 5;
            m_goMask.SetActive(true);
            m_goTip.SetActive(true);
            HaveShownTip = false;
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/liujiaoxing");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(591, 530, 1);
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipFive));

            PlayAnimFlower("mv10", false);
            AudioManager.singleton.Play("event_guide_language");
        }

        /// <summary>
        /// The bad-drop counterpart: sequence 6 with tip six and clip "mv6", and no statistic; it
        /// also leads to TweenTipSeven.
        /// </summary>
        public void StepFiveNextNextBad()
        {
            m_goMask.SetActive(true);
            m_goTip.SetActive(true);
            TipSequence = 6;
            HaveShownTip = false;
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/liujiaoxing");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(591, 530, 1);
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipSix));
            PlayAnimFlower("mv6", false);
            AudioManager.singleton.Play("event_guide_language");
        }


        public bool NeedCheckTarget()
        {
            // True for steps 1 to 5 (and any value below 1); false after FinishTutorial stores
            // 100.
            return m_nTutorialStep <= 5;
        }


        /// <summary>
        /// Creates the next piece or pair for the current step, parents them under the controller
        /// base at unit scale and lays them out with SetPosition.
        /// </summary>
        public List<HexagonItem> GetTutorialSpawn(out EnumHexagonDirection eHexagonDirection)
        {
            List<HexagonItem> cHexagonItemList = new List<HexagonItem>(2);
            HexagonItem cHexagonItem = null, cHexagonItem2 = null;

            // The out value is set before the switch so it is always assigned; each case then
            // overwrites it.
            eHexagonDirection = EnumHexagonDirection.eHexagonDir_0;

            switch (m_nTutorialStep)
            {
                // Step 1 spawns one value-1 piece, steps 2 to 4 a value-2/value-1 pair at 120
                // degrees, and step 5 and any other step a value-2/value-3 pair at 0 degrees.
                case 1:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(1);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_0;
                    }
                    break;
                case 2:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(2);
                        cHexagonItem2 = HexagonItemPool.CreateHexagonItem(1);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_120;
                    }
                    break;
                case 3:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(2);
                        cHexagonItem2 = HexagonItemPool.CreateHexagonItem(1);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_120;

                    }
                    break;
                case 4:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(2);
                        cHexagonItem2 = HexagonItemPool.CreateHexagonItem(1);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_120;
                    }
                    break;
                case 5:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(2);
                        cHexagonItem2 = HexagonItemPool.CreateHexagonItem(3);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_0;
                        // Only step 5 clears the flag; the default branch spawns the same pair but
                        // leaves it unchanged.
                        m_bNeedConfigRespawn = false;
                    }
                    break;
                default:
                    {
                        cHexagonItem = HexagonItemPool.CreateHexagonItem(2);
                        cHexagonItem2 = HexagonItemPool.CreateHexagonItem(3);
                        eHexagonDirection = EnumHexagonDirection.eHexagonDir_0;
                    }
                    break;
            }

            // Returns null only when the pool gave no item for either slot.
            if (cHexagonItem == null && cHexagonItem2 == null)
            {
                return null;
            }

            cHexagonItem.TransformCached.parent = DlgController.singleton.BaseTrans;
            cHexagonItem.TransformCached.localScale = Vector3.one;
            cHexagonItemList.Add(cHexagonItem);
            if (cHexagonItem2 != null)
            {
                cHexagonItem2.TransformCached.parent = DlgController.singleton.BaseTrans;
                cHexagonItem2.TransformCached.localScale = Vector3.one;
                cHexagonItemList.Add(cHexagonItem2);
            }
           
            SetPosition(cHexagonItemList, eHexagonDirection);

            return cHexagonItemList;
        }


        /// <summary>
        /// Lays out one item at the origin and two items as a pair according to direction; other
        /// counts are left where they are.
        /// </summary>
        private void SetPosition(List<HexagonItem> listHexagonItem, EnumHexagonDirection eHexagonDirection)
        {
            if (listHexagonItem.Count == 1)
            {
                listHexagonItem[0].TransformCached.localPosition = Vector3.zero;
            }
            else if (listHexagonItem.Count == 2)
            {
                // Multiplies every offset below, so changing it scales the pair's spacing.
                float fScale = 1 ;
                // Default and 0 degrees: side by side, each half a HexagonDistance from the
                // centre.
                Vector3 v3NodeLocalPosition1 = new Vector3(Hexagon.HexagonDistance * -0.5f * fScale, 0, 0);
                Vector3 v3NodeLocalPosition2 = new Vector3(Hexagon.HexagonDistance * 0.5f * fScale, 0, 0);

                if (eHexagonDirection == EnumHexagonDirection.eHexagonDir_120)
                {
                    // At 120 degrees the first item sits a quarter distance right and 0.75 side
                    // lengths down, the second mirrored up and left; 240 degrees flips the
                    // vertical signs.
                    v3NodeLocalPosition1 = new Vector3(Hexagon.HexagonDistance * 0.25f * fScale, Hexagon.HexagonSideLength * -0.75f * fScale, 0);
                    v3NodeLocalPosition2 = new Vector3(Hexagon.HexagonDistance * -0.25f * fScale, Hexagon.HexagonSideLength * 0.75f * fScale, 0);
                }
                else if (eHexagonDirection == EnumHexagonDirection.eHexagonDir_240)
                {
                    v3NodeLocalPosition1 = new Vector3(Hexagon.HexagonDistance * 0.25f * fScale, Hexagon.HexagonSideLength * 0.75f * fScale, 0);
                    v3NodeLocalPosition2 = new Vector3(Hexagon.HexagonDistance * -0.25f * fScale, Hexagon.HexagonSideLength * -0.75f * fScale, 0);
                }
                listHexagonItem[0].TransformCached.localPosition = v3NodeLocalPosition1;
                listHexagonItem[1].TransformCached.localPosition = v3NodeLocalPosition2;
            }
        }


        /// <summary>
        /// Ends the first-round tutorial by storing step 100, logging once, starting the closing
        /// animation and switching to the full board texture.
        /// </summary>
        public void FinishTutorial()
        {
            // 防止重复吸入
            if (TutorialStep == 100) return;

            // Can be reached twice: a tap during tip seven schedules DelayFinish, and a second tap
            // after the text shows calls this directly. The check above makes the later call
            // return.
            TutorialStep = 100;

            if (UserOptions.Singleton.IsFirstStartGame)
            {
                Singleton<StatisticEvent>.singleton.Event("CountFirstMatchImage", null, -1);
            }
            // Runs on UnityGameEntry, so a later StopAllCoroutines on the dialog cannot stop it.
            UnityGameEntry.Instance.StartCoroutine(TweenFinish());
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/liujiaoxing");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(591, 530, 1);
        }


        /// <summary>
        /// Shrinks the character to zero, then after 0.1 s restores its scale, brings back the full
        /// top bar and target label, hides the dialog and shows the controls again.
        /// </summary>
        IEnumerator TweenFinish()
        {
            UIManager.singleton.BeginTweenScale(m_animBehaviourFlower.GameObjectCached, 0.05f, Vector3.zero);

            yield return new WaitForSeconds(0.1f);
            // Restored while the dialog is being hidden, so a later timed-mode tip shows the
            // character at normal size.
            m_animBehaviourFlower.TransformCached.localScale = m_tipGoblinScale;
            DlgTop.singleton.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_Anchor_Top.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_Anchor_TopLeft.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_Anchor_TopRight.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_AnimationTarget.SetVisible(true);
            DlgTop.singleton.uiBehaviour.m_LabelTargetNum.SetVisible(true);
            // The bracketed codes are label colour markup around the localised prefix; the target
            // number follows in the default colour.
            DlgTop.singleton.uiBehaviour.m_LabelTargetNum.SetText("[FFDC66]" + MultiLanguageMgr.GetText(1021)+"[-] " + m_nTutorialTarget);

            DlgTutorial.singleton.SetVisible(false);
            DlgController.singleton.uiBehaviour.m_Items.SetVisible(true);
            DlgController.singleton.uiBehaviour.m_Button_ReSpawn.SetVisible(true);
        }


        /// <summary>
        /// Typewriter coroutine: i runs from 0 to the length inclusive, so a 20-character tip takes
        /// 21 waits and the last shows the whole string. Each wait lasts at least one frame.
        /// </summary>
        public IEnumerator TweenTipLabel(string strTip)
        {
            HaveShownTip = false;
            for (int i = 0; i <= strTip.Length; ++i)
            {
                yield return new WaitForSeconds(0.01f);
                m_labelTip.SetText(strTip.Substring(0, i));
            }
            // From here the text is complete; a tap now advances at once instead of completing the
            // text.
            HaveShownTip = true;
            yield return new WaitForSeconds(2.0f);
            // Both handlers run whichever mode is active; each tests its own step, so the timed
            // handler does nothing while its step is 0.
            OnTweenTipFinish();

            OnTweenStepLimitTipFinish();

        }


        /// <summary>
        /// Routes the end of a typed tip: step 2 goes to step three; step 3 runs tip three, then
        /// step four; step 5 runs tip four, tip eight and its close, tips five or six, then tip
        /// seven and FinishTutorial. Step 4 tips are not typed and have no route.
        /// </summary>
        void OnTweenTipFinish()
        {
            if (m_nTutorialStep == 2)
            {
                StepTwoToThree();
            }
            else if (m_nTutorialStep == 3)
            {
                if (TipSequence == 2)
                {
                    TweenTipThree();
                }
                else if (TipSequence == 3)
                {
                    StepThreeToFour();
                }
            }
            else if (m_nTutorialStep == 5)
            {
                if (TipSequence == 4)
                {
                    StepFiveNext();
               }
                else if (TipSequence == 8)
                {
                    OnFinishTweenTipEight();
                }
                else if (TipSequence == 5 || TipSequence == 6)
                {
                    TweenTipSeven();
                }
                else if (TipSequence == 7)
                {
                    FinishTutorial();
                }
            }
        }


        /// <summary>
        /// Hides the mask and tip and sets sequence 5, so the board is playable until a drop calls
        /// StepFiveNextNextGood or Bad.
        /// </summary>
        public void OnFinishTweenTipEight()
        {
            m_goMask.SetActive(false);
            m_goTip.SetActive(false);
            TipSequence = 5;
        }


        /// <summary>
        /// Types tip eight with sequence 8; when it ends, OnTweenTipFinish closes it through
        /// OnFinishTweenTipEight.
        /// </summary>
        public void TweenTipEight()
        {
            TipSequence = 8;
            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipEight));
            PlayAnimFlower("mv11", false);
            AudioManager.singleton.Play("event_guide_language");
        }


        /// <summary>
        /// Reports whether the step-five spawn has happened; callers may also set it.
        /// </summary>
        public bool NeedConfigRespawn
        {
            get
            {
                return m_bNeedConfigRespawn;
            }
            set
            {
                m_bNeedConfigRespawn = value;
            }
        }


        /// <summary>
        /// Last first-round tip; sequence 7 makes the end of its typing or a later tap call
        /// FinishTutorial.
        /// </summary>
        public void TweenTipSeven()
        {
            TipSequence = 7;
            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipSeven));
            PlayAnimFlower("mv1", false);
            AudioManager.singleton.Play("event_guide_language");
        }


        /// <summary>
        /// Reached after tip four: it rebuilds the step-five board without the bomblet hexagon and
        /// then types tip eight.
        /// </summary>
        public void StepFiveNext()
        {
            // TweenTipEight sets sequence 8 again; this early assignment only matters to code that
            // reads it before that call.
            TipSequence = 8;
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.SetTexture("UI/DlgScene/t_qipan03");
            DlgScene.singleton.uiBehaviour.m_Texture_qipan.CachedTransform.localScale = new Vector3(419, 381, 1);
            List<HexagonNode> list = new List<HexagonNode>();
            HexagonNode hexagonNode = new HexagonNode(3, new CVector3(-2, 1), HexagonItemPool.CreateHexagonItem(3));
            HexagonNode hexagonNode2 = new HexagonNode(2, new CVector3(0, -2), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode3 = new HexagonNode(1, new CVector3(0, 2), HexagonItemPool.CreateHexagonItem(1));
            HexagonNode hexagonNode4 = new HexagonNode(2, new CVector3(-1, -1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode5 = new HexagonNode(2, new CVector3(1, 1), HexagonItemPool.CreateHexagonItem(2));
            HexagonNode hexagonNode6 = new HexagonNode(1, new CVector3(-1, 2), HexagonItemPool.CreateHexagonItem(1));
            list.Add(hexagonNode);
            list.Add(hexagonNode2);
            list.Add(hexagonNode3);
            list.Add(hexagonNode4);
            list.Add(hexagonNode5);
            list.Add(hexagonNode6);
            SceneManager.singleton.AddHexagon(list);
            TweenTipEight();
        }


        /// <summary>
        /// Second tip of step three: sequence 3 makes its end lead to StepThreeToFour, and the
        /// bottom controls are shown while it types.
        /// </summary>
        public void TweenTipThree()
        {
            TipSequence = 3;
            HaveShownTip = false;
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipThree));
            PlayAnimFlower("mv2", false);
            AudioManager.singleton.Play("event_guide_language");
            DlgController.singleton.uiBehaviour.m_Anchor_Bottom.SetVisible(true);
        }


        public void SetTipLabelText(string strTip)
        {
            m_labelTip.SetText(strTip);
        }


        #endregion

        #region 属性

        /// <summary>
        /// Every set writes the field and PlayerPrefs and fires "FirstRoundGuideStep_" plus the
        /// value, for example "FirstRoundGuideStep_100" from FinishTutorial.
        /// </summary>
        public int TutorialStep
        {
            get { return m_nTutorialStep; }
            set
            {
                m_nTutorialStep = value;
                PlayerPrefs.SetInt("TutorialStep", value);
                Singleton<StatisticEvent>.singleton.Event("FirstRoundGuideStep_" + value);
            }
        }

       
        /// <summary>
        /// 引导是否完毕
        /// </summary>
        public bool IsTutorialFinished
        {
            // Needs both a step above 10 and the first-round flag at 0. With the key absent the
            // flag reads 1, so even step 100 counts as not finished.
            get {
              return m_nTutorialStep > FINISHED_TUTORIAL_STEP && PlayerPrefs.GetInt("IsFirstClassicRoundOver",1)==0 ;
            }
        }

        
        /// <summary>
        /// True once the whole tip is on the label, whether typing reached the end or EndSpeaking
        /// filled it in.
        /// </summary>
        public bool HaveShownTip {get; set;}


        /// <summary>
        /// Which tip of the current step is showing (values 2 to 8 are used); OnTweenTipFinish and
        /// OnMaskClick branch on it.
        /// </summary>
        public int TipSequence { get; set;}


        public string StrTipOne { get; set; }


        public string StrTipTwo { get; set; }


        public string StrTipThree { get; set; }


        public string StrTipFour { get; set; }


        public string StrTipFive { get; set; }


        public string StrTipSix { get; set; }


        public string StrTipSeven { get; set; }


        public string StrTipEight { get; set; }


        /// <summary>
        /// Cleared by both step-four setups and set by OnFinishChangedDirection; this class never
        /// reads it.
        /// </summary>
        public bool HaveChangedDirection { get; set; }


        /// <summary>
        /// 设置完美菇限时挑战新手模式第一步
        /// </summary>
        public void SetStepLimitTutorialStepOne()
        {
            // Initialising here lets the timed tutorial run even when Init returned early because
            // the first-round tutorial is finished.
            if (!m_bHaveInitedController) {
                InitController();
            }

            m_nStepLimtTutuorialStep = 1;


            // Only the Y coordinate is overridden; timed steps two to four move the tip back to
            // its saved position.
            m_goTip.transform.localPosition = new Vector3(m_tipOrignPosition.x, STEP_LIMIT_STEP_ONE_TIP_YPOSITION, m_tipOrignPosition.z);


            DlgTutorial.singleton.SetVisible(true);
            m_animBehaviourFlower.TransformCached.localScale = m_tipGoblinScale;
            // OnTweenStepLimitTipFinish does nothing for part 1, so the dialog stays open until
            // OnMaskClick hides it.
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipNine));
            PlayAnimFlower("mv9", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goTip.SetActive(true);
            m_goMask.SetActive(false);
            m_goHand.SetActive(true);

            m_goHand.transform.localPosition = new Vector3(m_handOrignPosition.x, STEP_LIMIT_STEP_ONE_HAND_YPOSITION, m_handOrignPosition.z);
            if (m_animationHand != null)
            {
                m_animationHand.Play();
            }
        }



        /// <summary>
        /// 设置完美菇限时挑战新手模式第二步
        /// </summary>
        public void SetStepLimitTutorialStepTwo()
        {
            if (!m_bHaveInitedController)
            {
                InitController();
            }

            m_nStepLimtTutuorialStep = 2;
            // Undoes the lowered tip position that timed step one may have set.
            m_goTip.transform.localPosition = m_tipOrignPosition;

            DlgTutorial.singleton.SetVisible(true);
            // Part 2 closes itself two seconds after typing ends, through
            // OnTweenStepLimitTipFinish.
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipTen));
            m_animBehaviourFlower.TransformCached.localScale = m_tipGoblinScale;
            PlayAnimFlower("mv1", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goTip.SetActive(true);
            m_goMask.SetActive(true);
        }


        /// <summary>
        /// 设置完美菇限时挑战新手模式第三步
        /// </summary>
        public void SetStepLimitTutorialStepThree()
        {
            if (!m_bHaveInitedController)
            {
                InitController();
            }

            m_nStepLimtTutuorialStep = 3;

            m_goTip.transform.localPosition = m_tipOrignPosition;

            DlgTutorial.singleton.SetVisible(true);
            // Part 3 closes the same way as part 2.
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipEleven));
            m_animBehaviourFlower.TransformCached.localScale = m_tipGoblinScale;
            PlayAnimFlower("mv9", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goTip.SetActive(true);
            m_goMask.SetActive(true);
        }


        /// <summary>
        /// 设置完美菇限时挑战新手模式第四步
        /// </summary>
        public void SetStepLimitTutorialStepFour()
        {
            if (!m_bHaveInitedController)
            {
                InitController();
            }

            m_nStepLimtTutuorialStep = 4;
            m_goTip.transform.localPosition = m_tipOrignPosition;
            DlgTutorial.singleton.SetVisible(true);
            m_dlgTutorial.StartCoroutine(TweenTipLabel(StrTipTwelve));

            m_goTip.SetActive(true);

            m_animBehaviourFlower.TransformCached.localScale = m_tipGoblinScale;
            PlayAnimFlower("mv5", false);
            AudioManager.singleton.Play("event_guide_language");
            m_goMask.SetActive(true);

            // The garbage animation loops until OnTweenStepLimitTipFinish stops it for part 4,
            // after the timer or a tap.
            DlgController.singleton.LoopPlaybackGarbageAnimation();
        }


        /// <summary>
        /// 限时挑战模式新手指引在play的时候结束时调用
        /// </summary>
        public void OnTweenStepLimitTipFinish()
        {
            // Part 1 keeps the dialog open; parts 2 and 3 hide it; part 4 hides it and stops the
            // garbage animation. Parts 0 or above 4 do nothing.
            switch (m_nStepLimtTutuorialStep)
            {
                case 1:
                    break;
                case 2:
                    {
                        DlgTutorial.singleton.SetVisible(false);
                    }
                    break;
                case 3:
                    {
                        DlgTutorial.singleton.SetVisible(false);
                    }
                    break;
                case 4:
                    {
                        DlgTutorial.singleton.SetVisible(false);
                        DlgController.singleton.StopPlayGarbageAnimation();
                    }
                    break;
            }
        }





        /// <summary>
        /// Handles a tap on the mask: while a tip is typing it fills in the text at once, and after
        /// that it takes the same route OnTweenTipFinish would.
        /// </summary>
        public void OnMaskClick()
        {
            // A tap on a shown tip moves on now, so the tip's own move 2 s later is dropped, as
            // EndSpeaking does. Tip eight is left to close itself, since a tap does not close it.
            if (HaveShownTip && !(TutorialStep == 5 && TipSequence == 8))
            {
                m_dlgTutorial.StopAllCoroutines();
            }
            if (TutorialStep == 2)
            {
                if (!HaveShownTip)
                {
                    // EndSpeaking cancels the typing and its pending advance, so only another tap
                    // moves this tip on.
                    EndSpeaking(StrTipOne);
                }
                else
                {
                    // Same move to step three the timer would make two seconds later.
                    StepTwoToThree();
                }
            
            }
            else if (TutorialStep == 3)
            {
                if (!HaveShownTip)
                {
                    if (TipSequence == 2)
                    {
                        EndSpeaking(StrTipTwo);
                    }
                    else if (TipSequence == 3)
                    {
                        EndSpeaking(StrTipThree);
                    }
                   
                }
                else
                {
                    if (TipSequence == 2)
                    {
                        TweenTipThree();
                    }
                    else if (TipSequence == 3)
                    {
                        StepThreeToFour();
                    }
                }
            }
            else if (TutorialStep == 5)
            {
                if (!HaveShownTip)
                {
                    if (TipSequence == 4)
                    {
                        EndSpeaking(StrTipFour);
                    }
                    else if (TipSequence == 8)
                    {
                        // For tip eight a tap both completes and closes the tip in one go.
                        EndSpeaking(StrTipEight);
                        OnFinishTweenTipEight();
                    }
                    else if (TipSequence == 5)
                    {
                        EndSpeaking(StrTipFive);
                    }
                    else if (TipSequence == 6)
                    {
                        EndSpeaking(StrTipSix);
                    }
                    else if (TipSequence == 7)
                    {
                        EndSpeaking(StrTipSeven);
                        // Typing is cancelled, so no timer would finish the tutorial; DelayFinish
                        // does it two seconds later unless a second tap gets there first.
                        UnityGameEntry.Instance.StartCoroutine(DelayFinish());
                    }
                }
                else
                {
                    if (TipSequence == 4)
                    {
                        // Same routes as OnTweenTipFinish for sequences 4, 5, 6 and 7; sequence 8
                        // has none here because it closes as soon as its text shows.
                        StepFiveNext();
                    }
                    else if (TipSequence == 5 || TipSequence == 6)
                    {
                        TweenTipSeven();
                    }
                    else if (TipSequence == 7)
                    {
                        FinishTutorial();
                    }
                }
            }
            else if (StepLimtTutuorialStep == 1)
            {
                if (!HaveShownTip)
                {
                    EndSpeaking(StrTipNine);
                }
                else
                {
                    // Part 1 has no automatic close, so this tap is the only thing that hides its
                    // dialog.
                    DlgTutorial.singleton.SetVisible(false);
                }
            }
            else if (StepLimtTutuorialStep == 2)
            {
                if (!HaveShownTip)
                {
                    EndSpeaking(StrTipTen);
                }
                else
                {
                    OnTweenStepLimitTipFinish();
                }
            }
            else if (StepLimtTutuorialStep == 3)
            {
                if (!HaveShownTip)
                {
                    EndSpeaking(StrTipEleven);
                }
                else
                {
                    OnTweenStepLimitTipFinish();
                }
            }
            else if (StepLimtTutuorialStep == 4)
            {
                if (!HaveShownTip)
                {
                    EndSpeaking(StrTipTwelve);
                }
                else
                {
                    OnTweenStepLimitTipFinish();
                }
            }
        }


        /// <summary>
        /// Runs on UnityGameEntry so it survives the dialog's StopAllCoroutines; FinishTutorial's
        /// check covers overlap with a direct call.
        /// </summary>
        IEnumerator DelayFinish()
        {
            yield return new WaitForSeconds(2.0f);
            FinishTutorial();
        }


        /// <summary>
        /// Cancels every coroutine on the dialog behaviour, including the typing and its two-second
        /// advance, then shows the full text; a later tap is needed to move on.
        /// </summary>
        void EndSpeaking(string StrTip)
        {
            m_dlgTutorial.StopAllCoroutines();
            m_labelTip.SetText(StrTip);
            HaveShownTip = true;
        }
        #endregion

        #region 关于限时挑战新手引导属性

        public string StrTipNine { get; set; }


        public string StrTipTen { get; set; }


        public string StrTipEleven { get; set; }


        public string StrTipTwelve { get; set; }


        /// <summary>
        /// Read-only; only the four SetStepLimitTutorialStep methods change the value.
        /// </summary>
        public int StepLimtTutuorialStep
        {
            get { return m_nStepLimtTutuorialStep;}
        }

        #endregion

        /// <summary>
        /// Hands both bang-guide calls straight to the tutorial dialog; this class keeps no state
        /// for them.
        /// </summary>
        internal void InitBangGuide()
        {
            DlgTutorial.singleton.InitBangGuide();
        }

        internal void StartBangGuide()
        {
            DlgTutorial.singleton.StartBangGuide();
        }
    }
}
