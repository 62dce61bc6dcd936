/*
 * Builds the step-limit level map dialog: each showing hides its start and target animations,
 * stops leftover coroutines and checks whether the level just cleared, when it is a multiple of
 * five, still has an unopened gift stored in PlayerPrefs. SetLevelProgress then styles each level
 * item by the state GameModeStepLimit reports, attaches the target bubble to the current level,
 * and starts delayed animations. ShowPuddings may add one bonus item on a spawn point, and a tap
 * on it leads through an ad or straight to OnWatchOverMapInteractionAd, which grants energy or
 * gold after a tween. The dialog keeps m_nextlevel, read by OnShow, ShowPuddings and
 * DelayShowGift, and m_bNeedOpenGift, which blocks level taps. It also keeps one shared gift
 * object and the list of spawned puddings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Ad;
using Client.Common;
using Client.Data;
using Effect;
using Client.GameMain;
using Client.Holiday;
using Client.Logic;
using Client.Logic.GameMode;
using Client.Scene;
using Client.UI.UICommon;
using Common;
using norleTia;
using UnityAssetEx.Export;

namespace Client.UI
{
    public class DlgStepLimitLevel: DlgBase<DlgStepLimitLevel, DlgStepLimitLevelBehaviour>
    {
        #region override UIDlg

        public override string fileName { get { return "DlgStepLimitLevel"; } }

        public override int layer { get { return 3; } }

        /// <summary>
        /// Runs on every showing. Hiding the animation widgets and stopping coroutines comes first,
        /// so nothing left from an earlier showing re-shows them after SetLevelProgress starts
        /// fresh coroutines.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            uiBehaviour.m_mapstart.SetVisible(false);
            uiBehaviour.m_mapkaishi.SetVisible(false);
            uiBehaviour.m_maptarget.SetVisible(false);
            uiBehaviour.m_ItemTarget.SetVisible(false);
            uiBehaviour.StopAllCoroutines();

            // This is the level just cleared. For example, m_nextlevel 11 gives 10, a multiple of
            // five, so its bonus key is checked; m_nextlevel 1 gives 0, which is skipped.
            int nLevel = m_nextlevel - 1;
            if (nLevel > 0 && nLevel % 5 == 0)
            {
                // The key is the cleared level's, as the win stores it. The default of 1 counts a
                // missing key as already collected, so only an explicit stored 0 opens a gift.
                if (PlayerPrefs.GetInt("Level" + nLevel + "HaveGottenBonus" , 1) ==0)
                {
                    // Nothing in this dialog sets it back to false; only the NeedOpenGift setter
                    // writes it otherwise. While it is true, OnButtonLevelClick ignores every
                    // level tap.
                    m_bNeedOpenGift = true;
                }
            }

            // Runs before ShowPuddings; ShowPuddings only uses m_nextlevel and the spawn-point
            // list, so the two are independent apart from this order.
            SetLevelProgress(m_nextlevel);
            // A missing key reads as 0, so the very first showing counts as first. The flag is
            // written before the tutorial step, so the step fires only once per stored
            // preferences.
            if (PlayerPrefs.GetInt("IsFirstShowStepLimitLevel", 0) == 0)
            {
                PlayerPrefs.SetInt("IsFirstShowStepLimitLevel", 1);
                TutorialManager.singleton.SetStepLimitTutorialStepTwo();
            }
            ShowPuddings();
        }
        /// <summary>
        /// Each time the dialog is made visible it also shows the bottom animation that belongs to
        /// DlgStart; hiding does not touch it.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                DlgStart.singleton.uiBehaviour.m_AnimationBottom.SetVisible(true);
            }
        }
        #endregion


        #region Event Handle
        /// <summary>
        /// Show map start animation after a short delay
        /// </summary>
        private IEnumerator DelayShowMapStart()
        {
            // Both language variants are hidden first, so after the 1.5 s wait only the one picked
            // by the language check is shown.
            uiBehaviour.m_mapkaishi.SetVisible(false);
            uiBehaviour.m_mapstart.SetVisible(false);
            yield return new WaitForSeconds(1.5f);
            // Chinese uses the m_mapkaishi widget and every other language uses m_mapstart. Both
            // play the same "mapstart" clip once.
            if (norleTia.UserOptions.Singleton.Language == SystemLanguage.Chinese)
            {
                var animMapKaishi = uiBehaviour.m_mapkaishi.CachedGameObject.GetComponent<SpineAnimBaseBehaviour>();
                uiBehaviour.m_mapkaishi.SetVisible(true);
                // The widget is made visible even when the dialog root was deactivated during the
                // wait; only the animation reset and play are skipped then.
                if (animMapKaishi != null && uiBehaviour.CachedGameObject.activeSelf)
                {
                    animMapKaishi.ResetAnim();
                    animMapKaishi.SetAnim("mapstart", false);
                }
            }
            else
            {
                var animMapStart = uiBehaviour.m_mapstart.CachedGameObject.GetComponent<SpineAnimBaseBehaviour>();
                uiBehaviour.m_mapstart.SetVisible(true);
                if (animMapStart != null && uiBehaviour.CachedGameObject.activeSelf)
                {
                    animMapStart.ResetAnim();
                    animMapStart.SetAnim("mapstart", false);
                }
            }
        }
        /// <summary>
        /// Show map target animation after a short delay
        /// </summary>
        private IEnumerator DelayShowMapTarget()
        {
            // The target item is hidden, the bubble animation plays after 0.5 s, and the item
            // appears 0.5 s later, so the item shows about 1 s after the start.
            uiBehaviour.m_ItemTarget.SetVisible(false);
            yield return new WaitForSeconds(0.5f);
            var animMapTarget = uiBehaviour.m_maptarget.CachedGameObject.GetComponent<SpineAnimBaseBehaviour>();
            uiBehaviour.m_maptarget.SetVisible(true);
            if (animMapTarget != null)
            {
                animMapTarget.ResetAnim();
                animMapTarget.SetAnim("maptarget", false);
            }
            yield return new WaitForSeconds(0.5f);
            uiBehaviour.m_ItemTarget.SetVisible(true);
        }
        /// <summary>
        /// The limit applies to the level item's local x. For example, x = 100 puts the bubble on
        /// the right with positive offsets, while x = 200 puts it on the left, mirrored by a 180°
        /// turn about y.
        /// </summary>
        private bool IsTargetRight(Vector3 postion)
        {
            return postion.x <= 170f;
        }
        /// <summary>
        /// 读取关卡设置关卡模块的显示内容
        /// </summary>
        public void SetLevelProgress(int nNextLevel)
        {
            // The sprite names and scales depend on the holiday. Thanksgiving uses pumpkin
            // sprites, a current scale of 70 instead of 73, and a level label moved 2 units down;
            // vSprBgNormal is the same in both cases.
            string sprBgNor;
            string sprBgCurrent;
            string sprBgSelect;
            Vector3 vSprBgCurrent;
            Vector3 vLabelLevelNum;
            Vector3 vSprBgNormal;
            string sprGift;
            //感恩节设置
            if (HolidayManager.GetHoliday() == HolidayType.Thanksgiving)
            {
                //当前
                sprBgNor = "levelicon_pumpkin_01";
                sprBgCurrent = "levelicon_pumpkin_02";
                sprBgSelect = "levelicon_pumpkin_03";
                vSprBgCurrent = new Vector3(70.0f, 70.0f, 1.0f);
                vLabelLevelNum = new Vector3(0, -2, 0);
                vSprBgNormal = new Vector3(93.0f, 85.0f, 1.0f);
                sprGift = "guolan";
            }
            else
            {
                sprBgNor = "levelicon_01";
                sprBgCurrent = "levelicon_02";
                sprBgSelect = "levelicon_03";
                vSprBgCurrent = new Vector3(73.0f, 73.0f, 1.0f);
                vLabelLevelNum = new Vector3(0, 0, 0);
                vSprBgNormal = new Vector3(93.0f, 85.0f, 1.0f);
                sprGift = "gift";
            }




            IXUIList uiList = uiBehaviour.m_LevelList;
            for (int i = 0; i < uiList.Count; ++i)
            {
                IXUIListItem uiItem = uiList.GetItemByIndex(i);
                IXUILabel labelLevelNum = uiItem.GetUIObject("LabelLevelNum") as IXUILabel;
                IXUISprite sprBg = uiItem.GetUIObject("SpriteBg") as IXUISprite;
                if (labelLevelNum == null || sprBg == null)
                {
                    Debug.LogError("Missing some component");
                    continue;
                }

                // The level number comes from the item's sibling index in the hierarchy, not from
                // i. For example, sibling index 0 gives level 1, and OnButtonLevelClick derives
                // the same number from the button's parent.
                int nLevel = uiItem.CachedTransform.GetSiblingIndex() + 1;
                labelLevelNum.SetText(nLevel.ToString());

                EnumLevelState levelState = GameModeStepLimit.Singleton.GetLevelState(nLevel);
                // Only level 1 looks for a ButtonTip. It is shown, wired to the level click
                // handler and paired with the map-start animation only while level 1 is the
                // current level.
                if (nLevel == 1)
                {
                    var buttonTip = uiItem.GetUIObject("ButtonTip") as IXUIButton;
                    if (buttonTip != null)
                    {
                        var bVisible = levelState == EnumLevelState.Current;
                        buttonTip.SetVisible(bVisible);
                        if (bVisible)
                        {
                            buttonTip.RegisterClickEventHandler(OnButtonLevelClick);
                            // Play normal background animation
                            uiBehaviour.StartCoroutine(DelayShowMapStart());
                        }
                    }
                }

                // History items that are multiples of five with a stored 0 bonus flag lose their
                // number and background and run the gift sequence; every other History item shows
                // the selected sprite.
                switch (levelState)
                {
                    case EnumLevelState.History:
                        if (nLevel % 5 == 0)
                        {
                            if (PlayerPrefs.GetInt("Level" + nLevel + "HaveGottenBonus", 1) == 0)
                            {
                                labelLevelNum.SetText("");
                                sprBg.SetVisible(false);
                                // SetGift runs inside this coroutine only after a 0.5 s wait, so
                                // the synchronous Hide calls made later in this same loop cannot
                                // undo the NeedOpen placement.
                                uiBehaviour.StartCoroutine(DelayShowGift(nLevel, uiItem.CachedTransform, DlgStepLimitLevel.GiftState.NeedOpen));
                            }
                            else
                            {
                                sprBg.SetVisible(true);
                                sprBg.CachedTransform.localScale = vSprBgCurrent;
                                labelLevelNum.CachedTransform.localPosition = vLabelLevelNum;

                                sprBg.SetSprite(sprBgSelect);
                                // There is a single shared gift object, so Hide deactivates it
                                // wherever it is parented. If it does not exist yet, this call
                                // also creates it.
                                SetGift(nLevel, uiItem.CachedTransform, DlgStepLimitLevel.GiftState.Hide);
                            }
                        }
                        else
                        {
                            sprBg.SetVisible(true);
                            sprBg.CachedTransform.localScale = vSprBgCurrent;
                            labelLevelNum.CachedTransform.localPosition = vLabelLevelNum;
                            sprBg.SetSprite(sprBgSelect);
                        }
                        break;
                    // A current level that is a multiple of five shows the gift sprite at the
                    // normal scale with no number; any other current level shows sprBgNor. The
                    // target bubble and item are then reparented under this item.
                    case EnumLevelState.Current:
                        if (nLevel % 5 == 0)
                        {
                            sprBg.SetVisible(true);
                            labelLevelNum.SetText("");
                            sprBg.SetSprite(sprGift);
                            sprBg.CachedTransform.localScale = vSprBgNormal;
                        }
                        else
                        {
                            sprBg.SetVisible(true);
                            sprBg.CachedTransform.localScale = vSprBgCurrent;
                            labelLevelNum.CachedTransform.localPosition = vLabelLevelNum;
                            sprBg.SetSprite(sprBgNor);
                        }

                        uiBehaviour.m_LabelTargetNum.SetText(GameModeStepLimit.Singleton.DataSteplimitlevelNext.Target.ToString());

                        uiBehaviour.m_maptarget.CachedTransform.parent = uiItem.CachedTransform;

                        uiBehaviour.m_maptarget.CachedTransform.localPosition = new Vector3(28.0f, 18.0f, -6.0f);


                        uiBehaviour.m_ItemTarget.CachedTransform.parent = uiItem.CachedTransform;
                        // The right-hand layout uses positive x offsets. The left-hand layout
                        // negates them and turns the bubble 180° about y, so it faces inward.
                        if (IsTargetRight(uiItem.CachedTransform.localPosition))
                        {
                            uiBehaviour.m_ItemTarget.CachedTransform.localPosition = new Vector3(69.0f, 20f, 0.0f);
                            uiBehaviour.m_maptarget.CachedTransform.localPosition = new Vector3(28.0f, 18.0f, -6f);
                            uiBehaviour.m_maptarget.CachedTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                            uiBehaviour.m_SpriteTarget_ZH.CachedTransform.localPosition = new Vector3(-13.0f, 0.0f, 0.0f);
                            uiBehaviour.m_LabelTargetNum.CachedTransform.localPosition = new Vector3(0.0f, -14.0f, -5.0f);
                            uiBehaviour.m_SpriteTargetSelect.CachedTransform.localPosition = new Vector3(40, 15.5f, -250);
                        }
                        else
                        {
                            uiBehaviour.m_ItemTarget.CachedTransform.localPosition = new Vector3(-69.0f, 20f, 0.0f);
                            uiBehaviour.m_maptarget.CachedTransform.localPosition = new Vector3(-28.0f, 18.0f, -6f);
                            uiBehaviour.m_maptarget.CachedTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                            uiBehaviour.m_SpriteTarget_ZH.CachedTransform.localPosition = new Vector3(13.0f, 0.0f, 0.0f);
                            // The label moves left by 15 units per character of the target text.
                            // For example, "25" gives x = -30 and "100" gives x = -45, so longer
                            // numbers stay clear of the mirrored bubble.
                            uiBehaviour.m_LabelTargetNum.CachedTransform.localPosition = new Vector3(uiBehaviour.m_LabelTargetNum.GetText().Length * -15, -14.0f, -5.0f);
                            uiBehaviour.m_SpriteTargetSelect.CachedTransform.localPosition = new Vector3(-40, 15.5f, -250);
                        }
                        uiBehaviour.m_maptarget.CachedTransform.localScale = new Vector3(100, 100, 1);
                        // Give animation to map target
                        uiBehaviour.StartCoroutine(DelayShowMapTarget());
                        break;
                    // A future level that is a multiple of five shows the gift sprite. Any other
                    // future level uses sprBgCurrent, while the current level above uses sprBgNor.
                    case EnumLevelState.Future :
                        if (nLevel % 5 == 0)
                        {
                            sprBg.SetVisible(true);
                            labelLevelNum.SetText("");
                            sprBg.SetSprite(sprGift);
                            sprBg.CachedTransform.localScale = vSprBgNormal;
                        }
                        else
                        {
                            sprBg.SetVisible(true);
                            sprBg.CachedTransform.localScale = vSprBgCurrent;
                            labelLevelNum.CachedTransform.localPosition = vLabelLevelNum;
                            sprBg.SetSprite(sprBgCurrent);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Pudding objects from an earlier call are destroyed first, so repeated showings never
        /// stack them. The ad check comes after that, so when no ad can play the map ends up with
        /// no puddings.
        /// </summary>
        public void ShowPuddings()
        {
            if (m_puddings.Count > 0)
            {
                foreach (var item in m_puddings)
                {
                    UnityEngine.Object.Destroy(item);
                }
                m_puddings.Clear();
            }

            if (!AdManager.singleton.CanPlayAd(AdType.MapInteraction))
                return;

            IXUIList uiList = uiBehaviour.m_SpawnPointList;

            // Random.Range with int bounds excludes the maximum. Levels up to 10 pick index 0–2,
            // up to 20 pick 3–5, up to 35 pick 6–9 and up to 50 pick 10–13, so the last band needs
            // at least 14 spawn points. Levels above 50 log an error and spawn nothing.
            bool[] displaysPudding = new bool[uiList.Count];
            string[] puddings;
            var puddingScale = new Vector3(0.6f, 0.6f, 1f);
            if (m_nextlevel <= 10)
            {
                displaysPudding[UnityEngine.Random.Range(0, 3)] = true;
                puddings = new[] { "PuddingYellow", "PuddingBlue" };
            }
            else if (m_nextlevel <= 20)
            {
                displaysPudding[UnityEngine.Random.Range(3, 6)] = true;
                puddings = new[] { "PuddingYellow", "PuddingBlue" };
            }
            else if (m_nextlevel <= 35)
            {
                displaysPudding[UnityEngine.Random.Range(6, 10)] = true;
                puddings = new[] { "PuddingYellow", "PuddingBlue", "PuddingRed" };
            }
            else if (m_nextlevel <= 50)
            {
                displaysPudding[UnityEngine.Random.Range(10, 14)] = true;
                puddings = new[] { "PuddingYellow", "PuddingBlue", "PuddingRed" };
            }
            else
            {
                Debug.LogError("Level error in show puddings");
                return;
            }
            // Thanksgiving replaces every colour with the turkey prefab and raises the scale to
            // 20, whatever the level band.
            if (HolidayManager.GetHoliday() == HolidayType.Thanksgiving)
            {
                puddings = new[] { "Turkey" };
                puddingScale = new Vector3(20f, 20f, 1f);
            }

            // Only one flag in displaysPudding is ever set, so each call spawns at most one
            // pudding.
            for (int i = 0; i < uiList.Count; i++)
            {
                if (!displaysPudding[i])
                    continue;
                IXUIListItem uiItem = uiList.GetItemByIndex(i);
                var rand = puddings[UnityEngine.Random.Range(0, puddings.Length)];
                string resourceName = "Prefab/" + rand;
                GameObject obj = Resources.Load(resourceName) as GameObject;
                GameObject pudding = UnityEngine.Object.Instantiate(obj);
                // Instantiate adds a "(Clone)" suffix to the name; renaming gives the object the
                // plain prefab name.
                pudding.name =  rand;
                pudding.transform.parent = uiItem.CachedTransform;
                pudding.transform.localPosition = new Vector3(0, 0, -5f);
                pudding.transform.localScale = puddingScale;
                m_puddings.Add(pudding);

                uiItem.Reload();
                pudding.SetActive(true);
                IXUIButton button = uiItem.GetUIObject("Button") as IXUIButton;
                button.RegisterClickEventHandler(OnButtonPuddingClick);


                IXUIGroup rolebox = uiItem.GetUIObject("Rolebox") as IXUIGroup;
                // The role box starts hidden and appears after the 3 s delay in DelayShowRolebox.
                rolebox.SetVisible(false);
                uiBehaviour.StartCoroutine(DelayShowRolebox(rolebox));

                // The choice is rolled only when energy is below the maximum, with a 50% stamina
                // chance in the ad build and 30% otherwise. At full energy the previous value is
                // kept, and OnWatchOverMapInteractionAd forces gold in that case.
                if (EnergyManager.singleton.CurrentEnergy < EnergyManager.singleton.MaxEnergy)
                {
                    if (AdManager.IS_AD_VERSION)
                        m_isStamina = UnityEngine.Random.Range(0f, 1f) < 0.5f;
                    else
                        m_isStamina = UnityEngine.Random.Range(0f, 1f) < 0.3f;
                }

                IXUISprite Sprite_logo = uiItem.GetUIObject("Sprite_logo") as IXUISprite;
                IXUILabel Label_count = uiItem.GetUIObject("Label_count") as IXUILabel;

                // "× 1" and "× 100" match the amounts DelayAddEnergy and DelayAddGold grant, so
                // the label shows the reward that m_isStamina later selects.
                Sprite_logo.SetSprite(m_isStamina ? "stamina" : "gold");
                Label_count.SetText(m_isStamina ? "× 1" : "× 100");
            }
        }

        private IEnumerator DelayShowRolebox(IXUIGroup rolebox)
        {
            yield return new WaitForSeconds(3.0f);
            rolebox.SetVisible(true);
        }

        /// <summary>
        /// 关卡里有宝箱的时候在关卡下播放一个摇动的宝箱特效
        /// </summary>
        IEnumerator DelayShowGift(int nLevelNumber, Transform transLevel , GiftState giftState)
        {
            // The gift shakes in a loop (mv2) after 0.5 s and bursts (mv3) 1 s later. The data of
            // the cleared level, m_nextlevel - 1, is then loaded so that DlgStart can list its
            // gifts.
            yield return new WaitForSeconds(0.5f);
            SetGift(nLevelNumber, transLevel, DlgStepLimitLevel.GiftState.NeedOpen);

          
            yield return new WaitForSeconds(1.0f);
            SetGift(nLevelNumber, transLevel, DlgStepLimitLevel.GiftState.Explode);


            GameModeStepLimit.Singleton.LoadLevelData(m_nextlevel - 1);

            DlgStart.singleton.LoadLevelInfo(m_nextlevel - 1);
            DlgStart.singleton.ShowGiftList();
        }
        #endregion
        #region Private Template method
        
        /// <summary>
        /// Every level item's ButtonLevel gets the shared click handler. An item without one is
        /// logged with its parent and item names and skipped.
        /// </summary>
        public override void RegisterEvent()
        {
            IXUIList uiList = uiBehaviour.m_LevelList;
            for (int i = 0; i < uiList.Count; ++i)
            {
                IXUIListItem uiItem = uiList.GetItemByIndex(i);
                IXUIButton buttonLevel = uiItem.GetUIObject("ButtonLevel") as IXUIButton;
                if (buttonLevel == null)
                {
                    Debug.LogError(uiItem.CachedTransform.parent.name + " " + uiItem.CachedTransform.name + "is null");
                    continue;
                }

                buttonLevel.RegisterClickEventHandler(OnButtonLevelClick);
            }
        }
        #endregion
        #region BUTTON Event method
        /// <summary>
        /// The DlgStart flag is set before either early return, so it holds even for ignored taps.
        /// Every path returns true.
        /// </summary>
        bool OnButtonLevelClick(IXUIObject uiObject)
        {
            DlgStart.singleton.isGoToStepLimitFromLogin = true;

            if (m_bNeedOpenGift)
            {
                return true;
            }
            int nLevel = uiObject.CachedTransform.parent.GetSiblingIndex() + 1;
            // Only levels up to NextLevel can be opened. For example, with NextLevel 7 a tap on 8
            // does nothing, while a tap on 7 or any lower level loads it.
            if (nLevel > GameModeStepLimit.Singleton.NextLevel)
            {
                return true;
            }

            //Enter current step limit model
            GameModeStepLimit.Singleton.LoadLevelData(nLevel);
            // Level 1 starts play directly only when the save list exists and is empty; a null
            // list, like any other level, goes to DlgStart's level info panel.
            if (nLevel == 1 && GameSaveMgr.Singleton.ListStepLimitData != null && GameSaveMgr.Singleton.ListStepLimitData.Count == 0)
            {
                GameModeStepLimit.Singleton.PlayLoadedLevel();
            }
            else
            {
                DlgStart.singleton.LoadLevelInfo(nLevel);
                DlgStart.singleton.ShowLoadedLevelInfo();
            }

            return true;
        }

        /// <summary>
        /// This value is chosen when a pudding is shown and read later when the reward is granted,
        /// so the label and the payout agree.
        /// </summary>
        private bool m_isStamina = false;
        /// <summary>
        /// With an ad available, a confirm dialog starts the ad. A build without ads grants the
        /// reward at once. An ad build that cannot play an ad only shows a message. In every case
        /// the puddings are destroyed afterwards, so each pudding can be used once per showing.
        /// </summary>
        bool OnButtonPuddingClick(IXUIObject uiObject)
        {
            if (AdManager.singleton.CanPlayAd(AdType.MapInteraction))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default,
                                     null,
                                     MultiLanguageMgr.GetText("MapGift"),
                                     () =>
                                     {
                                         DlgTip.singleton.SetVisible(false);
                                         AdManager.singleton.PlayMapInteractionAd();
                                     });
            }
            else if (!AdManager.IS_AD_VERSION) 
            {
                OnWatchOverMapInteractionAd();
            }
            else
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default,
                                           null,
                                           MultiLanguageMgr.GetText("CannotPlayAd"),
                                           null);
            }

            foreach (var item in m_puddings)
                UnityEngine.Object.Destroy(item);
            m_puddings.Clear();

            return true;
        }

        /// <summary>
        /// Full energy forces gold, because energy cannot be added there. The dialogs use the
        /// NoClose style, so they end through their confirm button, and that button is what starts
        /// the tween and the delayed grant.
        /// </summary>
        internal void OnWatchOverMapInteractionAd()
        {
            if (EnergyManager.singleton.CurrentEnergy == EnergyManager.singleton.MaxEnergy)
                m_isStamina = false;
            if (m_isStamina)
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose,
                                           MultiLanguageMgr.GetText("Bonus"),
                                           MultiLanguageMgr.GetText("GetStamina"),
                                           () =>
                                           {
                                               DlgTip.singleton.SetVisible(false);
                                               var from = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
                                               var to = DlgStart.singleton.uiBehaviour.m_Label_EnergyCount.CachedTransform.position;
                                               EffectPoolManager.singleton.PlayTweenEffect("lztuowei", from, to, 0.4f, Vector3.one, Vector3.one);
                                               // The grant runs on UnityGameEntry rather than on
                                               // this dialog's behaviour, so the StopAllCoroutines
                                               // call in OnShow cannot cancel it.
                                               UnityGameEntry.Instance.StartCoroutine(DelayAddEnergy());
                                           });
            }
            else
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose,
                                           MultiLanguageMgr.GetText("Bonus"),
                                           MultiLanguageMgr.GetText("GetHoneyGold"),
                                           () =>
                                           {
                                               DlgTip.singleton.SetVisible(false);
                                               var from = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
                                               var to = DlgStart.singleton.uiBehaviour.m_LabelGold.CachedTransform.position;
                                               EffectPoolManager.singleton.PlayTweenEffect("lztuowei", from, to, 0.4f, Vector3.one, Vector3.one);
                                               UnityGameEntry.Instance.StartCoroutine(DelayAddGold());
                                           });
            }
        }

        IEnumerator DelayAddEnergy()
        {
            // The 0.4 s wait matches the 0.4 s tween duration, so the count changes as the effect
            // arrives at the label.
            yield return new WaitForSeconds(0.4f);
            EnergyManager.singleton.AddEnergy(1);
        }

        IEnumerator DelayAddGold()
        {
            yield return new WaitForSeconds(0.4f);
            // The 100 gold matches the "× 100" label set in ShowPuddings, and DlgStart's
            // classic-mode tip is shown right after it.
            PlayerRole.singleton.Gold += 100;
            DlgStart.singleton.showClassicModeTipByAd();
        }

        #endregion
        /// <summary>
        /// 在关卡界面关卡下显示一个gift礼盒,包含骨骼动画
        /// </summary>
        public void SetGift(int nLevelNumber, Transform transLevel, GiftState giftState)
        {
            string strEffectName="gift";
            if (HolidayManager.GetHoliday() == HolidayType.Thanksgiving)
            {
                strEffectName="guolan";
            }

            if (m_gameObjectGift == null)
            {
				var obj = ResourceManager.singleton.Load("Prefab/" + strEffectName);
                if (obj != null)
                {
                    m_gameObjectGift = UnityEngine.Object.Instantiate(obj) as GameObject;
                }
            }

            if (m_gameObjectGift == null)
                return;
            switch (giftState)
            {
                case DlgStepLimitLevel.GiftState.NeedOpen:
                    if (transLevel == null)
                    {
                        return;
                    }

                    // The gift is moved under the given level, scaled to 50 and placed 27 units
                    // below the level's centre, then the mv2 clip loops.
                    m_gameObjectGift.SetActive(true);
                    m_gameObjectGift.transform.parent = transLevel;
                    m_gameObjectGift.transform.localScale = new Vector3(50, 50, 1);
                    m_gameObjectGift.transform.localPosition = new Vector3(0, -27, -2);

                    if (m_gameObjectGift.GetComponent<global::Effect.SpineAnimBaseBehaviour>() != null)
                    {
                        m_gameObjectGift.GetComponent<global::Effect.SpineAnimBaseBehaviour>().SetAnim("mv2", true, 0);
                    }

                    break;
                case DlgStepLimitLevel.GiftState.Explode:
                    // The burst plays wherever the gift was last placed; no parent or position is
                    // changed here.
                    if (m_gameObjectGift.GetComponent<global::Effect.SpineAnimBaseBehaviour>() != null)
                    {
                        m_gameObjectGift.GetComponent<global::Effect.SpineAnimBaseBehaviour>().SetAnim("mv3", false, 0);
                    }
                    break;
                case DlgStepLimitLevel.GiftState.Hide:
                    if (m_gameObjectGift != null)
                    {
                        m_gameObjectGift.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// This value has no range check. A value above 50 makes ShowPuddings log an error and
        /// spawn nothing, and 1 or less skips the gift check in OnShow.
        /// </summary>
        public int NextLevel
        {
            get
            {
                return m_nextlevel;
            }
            set
            {
                m_nextlevel = value;
            }
        }

        public bool NeedOpenGift
        {
            get
            {
                return m_bNeedOpenGift;
            }
            set
            {
                m_bNeedOpenGift = value;
            }
        }
        /// <summary>
        /// Created lazily in SetGift. It persists across showings and is never destroyed in this
        /// dialog.
        /// </summary>
        private GameObject m_gameObjectGift = null;

        private int m_nextlevel = 1;
        private bool m_bNeedOpenGift = false;
        /// <summary>
        /// Holds the spawned puddings so ShowPuddings and OnButtonPuddingClick can destroy them.
        /// </summary>
        List<GameObject> m_puddings = new List<GameObject>();

        public enum GiftState
        {
            NeedOpen,
            Explode,
            Hide,
        }
    }
}
