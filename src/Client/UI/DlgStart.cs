/*
 * Runs the start screen of the step-limit mode. It shows gold, energy with its refill timer, and
 * ad markers, and it offers a level panel with score progress, a preview of the saved board and a
 * gift panel for the level's item rewards. LoadLevelInfo fills the progress bar, then calls
 * SetPreviewScene to redraw the board from GameSaveMgr's saved nodes and
 * SetCurrentLevelBonusNumber to lay out the reward items. A claim runs GetBonus and then the
 * ShowGiftDisappear coroutine, with m_bShowingGiftDispear acting as a lock on going home, the back
 * key and repeat claims until the animation ends. On show with zero energy it prompts for Classic
 * mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Client;
using Client.Common;
using Client.Data;
using Client.Logic.GameMode;
using Client.UI.UICommon;
using Client.Scene;
using Client.Logic;
using Client.GameMain;
using Client.Ad;
using Common;
using norleTia;
using norleTia.Audio;
using Client.UI;

namespace Client.UI
{
    public class DlgStart : DlgBase<DlgStart, DlgStartBehaviour>
    {
        public override string fileName { get { return "DlgStart"; } }
        public override int layer { get { return -5; } }
        public override uint Type { get { return (uint)EnumDlgType.eDlgType_Login; } }

        public override void Init()
        {
            // Fills the gold label and sound checkbox once at init; OnShow and OnRefresh repeat
            // the same two writes later.
            OnRefresh();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The checkbox mirrors the mute flag, so checked means muted; OnCheckboxSoundCheck
            // writes it back with the same meaning.
            uiBehaviour.m_CheckBox_Sound.bChecked = AudioManager.singleton.IsMuted;
            uiBehaviour.m_LabelGold.SetText(PlayerRole.singleton.Gold.ToString());
            // Runs after the labels are set, on every showing, so the Classic mode prompt is
            // checked each time the screen comes back.
            checkShowClassicModeTip();
        }

        //step by step通关返回时调用经典模式提示  step by step通关返回后由于金币数为0 弹出提示看视频获得金币提示
        private void checkShowClassicModeTip()
        {
            // The tip group is hidden before deciding, so it only reappears if the blinking loop
            // is started below.
            uiBehaviour.m_Group_DlgStart.SetVisible(false);
            Debug.Log("DlgStart->checkShowClassicModeTip() CurrentEnergy is  " + EnergyManager.singleton.CurrentEnergy);
            Debug.Log("DlgStart->checkShowClassicModeTip() isGoToStepLimitFromLogin is  " + isGoToStepLimitFromLogin);
            // Only an energy count of exactly zero prompts; with any energy left the screen shows
            // no prompt at all.
            if (EnergyManager.singleton.CurrentEnergy == 0 )
            {
                if (isGoToStepLimitFromLogin)   //step by step 预览界面点击 经典模式弹出的提示
                {
                    ShowClassicModeTip();   //提示看视频获得能量
                }
                else
                {
                    // The no-close style leaves the player two choices; only the second callback
                    // does anything, hiding the tip dialog and starting Classic mode, while the
                    // first is null.
                    DlgTip.singleton.ShowUIDlg2(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose,
                    MultiLanguageMgr.GetText(1204, null), //提示标题
                    MultiLanguageMgr.GetText(1205, null),  //直接通关游戏会丢失通关奖励，确定要结束当前游戏吗？
                    MultiLanguageMgr.GetText(1206, null),
                    MultiLanguageMgr.GetText("GO", null),
                    null, () =>
                    {
                        DlgTip.singleton.SetVisible(false);
                        GameLogicManager.singleton.StartMode(Client.Common.EnumGameModeType.EnumGameMode_Classic);
                    });
                }
            }
        }

        public void showClassicModeTipByAd()  //step by step界面返回能量解锁的通关能量后或者Login页面记录一次视频后点击经典模式弹出的提示
        {
            // Both checks must pass. Example: IsUseItem 0, maxGold 250, energy 3, gold 150 starts
            // the tip; the same values with gold 201 or energy 0 do nothing.
            if (PlayerPrefs.GetInt("IsUseItem", 0) == 1 || PlayerPrefs.GetInt("maxGold", 0) >= 200)  //使用大转盘的道具 
            {
                if (EnergyManager.singleton.CurrentEnergy > 0 && PlayerRole.singleton.Gold <= 200)
                    ShowClassicModeTip();
            }
        }

        public void ShowClassicModeTip()  //经典模式的按钮点击弹出提示的时候
        {
            // Stopping the previous loop first keeps a single blink loop running, so repeated
            // calls don't stack coroutines that toggle the same group out of step.
            if (m_showClassicModeTipCoroutine != null)
                uiBehaviour.StopCoroutine(m_showClassicModeTipCoroutine);
            m_showClassicModeTipCoroutine = uiBehaviour.StartCoroutine(ShowClassicModeTipFrequently());
        }

        IEnumerator ShowClassicModeTipFrequently()
        {
            // Endless seven-second cycle on uiBehaviour: visible for 5 seconds, hidden for 2,
            // until the stored handle is stopped.
            while (true)
            {
                uiBehaviour.m_Group_DlgStart.SetVisible(true);
                yield return new WaitForSeconds(5.0f);
                uiBehaviour.m_Group_DlgStart.SetVisible(false);
                yield return new WaitForSeconds(2.0f);
            }
        }

        public override void Update()
        {
            base.Update();
            // EnergyManager is ticked from here each frame, so the energy count and TimeLeft
            // labels below read values updated in the same frame.
            EnergyManager.singleton.Update();
            uiBehaviour.m_Label_EnergyCount.SetText(EnergyManager.singleton.CurrentEnergy.ToString());
            uiBehaviour.m_Label_Time.SetText(EnergyManager.singleton.TimeLeft);
            // The add-energy button is shown only while energy is below MaxEnergy.
            uiBehaviour.m_Button_AddEnergy.SetVisible(EnergyManager.singleton.CurrentEnergy < EnergyManager.singleton.MaxEnergy);
            // The two purchase markers need an ad ready and the daily watch cap not yet reached;
            // the home marker below checks only that its ad can play.
            bool btn1attention = AdManager.singleton.CanPlayAd(AdType.BuyEnergy) && !AdManager.singleton.IsOverMaxWatchAdTimesToday(AdType.BuyEnergy);
            bool btn2attention = AdManager.singleton.CanPlayAd(AdType.BuyHoneyGold) && !AdManager.singleton.IsOverMaxWatchAdTimesToday(AdType.BuyHoneyGold);
            bool homeattention = (AdManager.singleton.CanPlayAd(AdType.LoginFreeGold));
            uiBehaviour.m_Sprite_AttentionLeft.SetVisible(btn1attention);
            uiBehaviour.m_Sprite_AttentionRight.SetVisible(btn2attention);
            uiBehaviour.m_Sprite_HomeAttention.SetVisible(homeattention);
            if (Time.time - m_fLastIdleTime > 5.0f && !m_bOnEnterGame)
            {
                m_fLastIdleTime = Time.time;
            }
            // One back press closes one layer. The order closes the topmost popup first and blocks
            // leaving while results, gift animation or the level panels are open.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                if (DlgTip.singleton.IsVisible())
                    DlgTip.singleton.SetVisible(false);
                else if (DlgBuyEnergy.singleton.IsVisible())
                    DlgBuyEnergy.singleton.SetVisible(false);
                else if (DlgStepLimitVictory.singleton.IsVisible() || DlgStepLimitLost.singleton.IsVisible())
                    return;
                else if (this.m_bShowingGiftDispear)
                    return;
                else if (this.uiBehaviour.m_AnimationMiddle.IsVisible() || this.uiBehaviour.m_AnimationBonus.IsVisible())
                    return;
                else
                {
                    // Same steps as BackHome; the gift-animation check it does is already covered
                    // by the branch above.
                    this.SetVisible(false);
                    DlgStepLimitLevel.singleton.SetVisible(false);
                    DlgLogin.singleton.SetVisible(true);
                }
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            uiBehaviour.m_LabelGold.SetText(PlayerRole.singleton.Gold.ToString());
            uiBehaviour.m_CheckBox_Sound.bChecked = AudioManager.singleton.IsMuted;
        }

        private void BackHome()
        {
            // While the reward animation runs, going home is refused so ShowGiftDisappear can
            // finish and clear the lock.
            if (m_bShowingGiftDispear)
                return;
            SetVisible(false);
            DlgStepLimitLevel.singleton.SetVisible(false);
            DlgLogin.singleton.SetVisible(true);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ButtonLanguage.RegisterClickEventHandler(OnButtonLanguageClick);
            uiBehaviour.m_ButtonHome.RegisterClickEventHandler(OnButtonHomeClick);
            uiBehaviour.m_CheckBox_Sound.RegisterOnCheckEventHandler(OnCheckboxSoundCheck);
            uiBehaviour.m_ButtonMask.RegisterClickEventHandler(OnButtonMaskClick);
            uiBehaviour.m_ButtonStepLimitPlay.RegisterClickEventHandler(OnButtonStepLimitPlayClick);
            uiBehaviour.m_ButtonLevelInfoClose.RegisterClickEventHandler(OnButtonCloseClick);
            uiBehaviour.m_ButtonGift.RegisterClickEventHandler(OnButtonGiftClick);
            uiBehaviour.m_ButtonGetBonus.RegisterClickEventHandler(OnButtonGetBonusClick);
            uiBehaviour.m_ButtonBonusClose.RegisterClickEventHandler(OnButtonBonusCloseClick);
            uiBehaviour.m_Button_AddEnergy.RegisterClickEventHandler(OnButtonAddEnergyClick);
            uiBehaviour.m_ButtonAddGold.RegisterClickEventHandler(OnButtonAddGoldClick);
        }

        bool OnButtonLanguageClick(IXUIButton iXUIButton)
        {
            // Builds the language chooser inside DlgTip: a title, a prompt label and two buttons
            // at x = -125 and +125.
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Title, new Vector2(0.0f, 135f));
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Text, new Vector2(0.0f, 65f), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("PleaseChooseLanguage"), new Color32(227, 100, 136, 255), new Vector2(30, 30)));

            // True when the current language is Chinese. The Chinese button's collider is then
            // turned off, so only the other language can be picked.
            bool isChinese = UserOptions.Singleton.Language == SystemLanguage.Chinese;
            DlgTip.singleton.uiBehaviour.m_Button_EnumGroup_L.CachedGameObject.GetComponent<BoxCollider>().enabled = !isChinese;
            DlgTip.singleton.uiBehaviour.m_Button_EnumGroup_R.CachedGameObject.GetComponent<BoxCollider>().enabled = isChinese;
            // The current language's label is grey with the disabled sprite, and the other one is
            // white, matching the colliders set above.
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_L, new Vector3(-125f, -65f), new DlgTip.LabelInfo("中文", isChinese ? Color.grey : Color.white, new Vector2(30, 30)), null, isChinese ? "btn_language_disabled" : "btn_language", () =>
            {
                UserOptions.Singleton.Language = SystemLanguage.Chinese;
                SetVisible(false);
                // Hiding then showing again runs the SetVisible reset of the sub-panels after the
                // language changes.
                SetVisible(true);
            });
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_R, new Vector3(125f, -65f), new DlgTip.LabelInfo("English", isChinese ? Color.white : Color.grey, new Vector2(30, 30)), null, isChinese ? "btn_language" : "btn_language_disabled", () =>
            {
                UserOptions.Singleton.Language = SystemLanguage.English;
                SetVisible(false);
                SetVisible(true);
            });
            return true;
        }

        bool OnButtonBonusCloseClick(IXUIButton iXUIButton)
        {
            // While the claim button is live, closing the gift panel claims the reward instead, so
            // an unclaimed bonus is not skipped by closing.
            if (this.uiBehaviour.m_ButtonGetBonus.CachedGameObject.activeInHierarchy)
            {
                this.GetBonus();
                return true;
            }
            // With nothing to claim, closing returns to the level panel and redraws the board
            // preview.
            this.uiBehaviour.m_AnimationBonus.CachedGameObject.SetActive(false);
            this.uiBehaviour.m_AnimationMiddle.SetVisible(true);
            this.uiBehaviour.m_ItemGifts.SetVisible(false);
            this.SetPreviewScene();
            return true;
        }

        bool OnButtonGetBonusClick(IXUIButton iXUIButton)
        {
            this.GetBonus();
            return true;
        }

        private void GetBonus()
        {
            // The lock makes a second tap during the 0.55-second animation a no-op, so
            // GetCurrentLevelBonus runs once per claim.
            if (this.m_bShowingGiftDispear)
                return;
            this.m_bShowingGiftDispear = true;
            this.uiBehaviour.m_AnimationMiddle.SetVisible(false);
            GameModeStepLimit.Singleton.GetCurrentLevelBonus();
            this.uiBehaviour.m_AnimationBonus.SetVisible(false);
            // Clears the level panel's pending-gift flag so it does not ask to open this gift
            // again.
            DlgStepLimitLevel.singleton.NeedOpenGift = false;
            for (int i = 0; i < this.m_listGameObjectBonus.Count; i++)
            {
                if (!this.m_listGameObjectBonus[i].gameObject.activeInHierarchy)
                    continue;
                Vector3 temp = this.m_listGameObjectBonus[i].transform.localPosition;
                // Each active reward icon moves 150 units up over 0.2 seconds; ShowGiftDisappear's
                // first wait matches this length.
                UIManager.singleton.BeginTweenPosition(this.m_listGameObjectBonus[i], 0.2f, new Vector3(temp.x, temp.y + 150.0f, temp.z));
            }
            // Runs on UnityGameEntry.Instance rather than uiBehaviour, so hiding this dialog's
            // objects does not cut the sequence short and leave the lock set.
            UnityGameEntry.Instance.StartCoroutine(this.ShowGiftDisappear());
        }

        IEnumerator ShowGiftDisappear()
        {
            // Timeline: 0.2 s rise, then a 0.2 s shrink to zero within a 0.25 s wait, unlock,
            // progress update and mask hide, then 0.1 s later the gifts are hidden.
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < this.m_listGameObjectBonus.Count; i++)
            {
                if (!this.m_listGameObjectBonus[i].gameObject.activeInHierarchy)
                    continue;
                UIManager.singleton.BeginTweenScale(this.m_listGameObjectBonus[i], 0.2f, Vector3.zero);
            }
            yield return new WaitForSeconds(0.25f);
            this.m_bShowingGiftDispear = false;
            // The level panel's progress is moved to NextLevel after the claim is done.
            DlgStepLimitLevel.singleton.SetLevelProgress(GameModeStepLimit.Singleton.NextLevel);
            this.uiBehaviour.m_ButtonMask.SetVisible(false);
            yield return new WaitForSeconds(0.1f);
            this.uiBehaviour.m_ItemGifts.SetVisible(false);
            // Scales are put back to one because the shrink left them at zero, which would make
            // the icons invisible the next time the panel opens.
            for (int i = 0; i < this.m_listGameObjectBonus.Count; i++)
                this.m_listGameObjectBonus[i].transform.localScale = Vector3.one;
        }

        private void SetCurrentLevelBonusNumber(out bool isBonusEmpty)
        {
            // The dictionary is keyed by item type as int; a type with no entry counts as zero and
            // its item is hidden.
            Dictionary<int, int> bonusNumbers = GameModeStepLimit.Singleton.GetCurrentLevelBonusNumber();
            int changeColorNumber = 0, switchPositionNumber = 0, clearOneNumber = 0;
            if (bonusNumbers.ContainsKey((int)EnumItemType.ItemChangeColor))
                changeColorNumber = bonusNumbers[(int)EnumItemType.ItemChangeColor];
            if (bonusNumbers.ContainsKey((int)EnumItemType.ItemClear))
                clearOneNumber = bonusNumbers[(int)EnumItemType.ItemClear];
            if (bonusNumbers.ContainsKey((int)EnumItemType.ItemSwitchPosition))
                switchPositionNumber = bonusNumbers[(int)EnumItemType.ItemSwitchPosition];

            // Counts the item kinds with a nonzero amount; the layout switch below uses this count
            // to place the icons.
            int visibleNumber = 0;
            if (changeColorNumber == 0)
                this.uiBehaviour.m_ItemChangeColor.SetVisible(false);
            else
            {
                visibleNumber++;
                this.uiBehaviour.m_ItemChangeColor.SetVisible(true);
                this.uiBehaviour.m_LabelChangeColorNumber.SetText("x" + changeColorNumber.ToString());
            }
            if (clearOneNumber == 0)
                this.uiBehaviour.m_ItemClearOne.SetVisible(false);
            else
            {
                visibleNumber++;
                this.uiBehaviour.m_ItemClearOne.SetVisible(true);
                this.uiBehaviour.m_LabelClearOneNumber.SetText("x" + clearOneNumber.ToString());
            }
            if (switchPositionNumber == 0)
                this.uiBehaviour.m_ItemSwichPosition.SetVisible(false);
            else
            {
                visibleNumber++;
                this.uiBehaviour.m_ItemSwichPosition.SetVisible(true);
                this.uiBehaviour.m_LabelSwitchPositionNumber.SetText("x" + switchPositionNumber.ToString());
            }
            if (this.m_listGameObjectBonus != null)
                this.m_listGameObjectBonus.Clear();
            // The list is rebuilt from m_ItemGifts' children on every call, so GetBonus and
            // ShowGiftDisappear work on the same objects laid out here.
            for (int i = 0; i < this.uiBehaviour.m_ItemGifts.CachedTransform.childCount; i++)
                this.m_listGameObjectBonus.Add(this.uiBehaviour.m_ItemGifts.CachedTransform.GetChild(i).gameObject);
            for (int i = 0; i < this.m_listGameObjectBonus.Count; i++)
            {
                if (!this.m_listGameObjectBonus[i].activeSelf)
                    continue;
                this.m_listGameObjectBonus[i].transform.localScale = Vector3.one;
                // Positions are picked by child index, so the layout depends on the child order
                // under m_ItemGifts. A count of 1 centres the single icon, and any other count
                // leaves positions untouched.
                switch (visibleNumber)
                {
                    case 1:
                        this.m_listGameObjectBonus[i].transform.localPosition = Vector3.zero;
                        break;
                    case 2:
                        // With two icons, the first active child goes to x = -100 and the other to
                        // +100. Example: children 1 and 2 active puts child 1 on the left, because
                        // child 0 is inactive.
                        if (i == 0 || (i == 1 && !this.m_listGameObjectBonus[0].activeSelf))
                            this.m_listGameObjectBonus[i].transform.localPosition = new Vector3(-100.0f, 0.0f, 0.0f);
                        else
                            this.m_listGameObjectBonus[i].transform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
                        break;
                    case 3:
                        // With three icons, child i goes to x = 160·i − 160, giving -160, 0 and
                        // 160.
                        this.m_listGameObjectBonus[i].transform.localPosition = new Vector3(160 * i - 160, 0.0f, 0.0f);
                        break;
                    default:
                        break;
                }
            }
            // True only when all three amounts are zero; LoadLevelInfo hides the gift button then.
            isBonusEmpty = changeColorNumber == 0 && clearOneNumber == 0 && switchPositionNumber == 0;
        }

        bool OnButtonGiftClick(IXUIButton iXUIButton)
        {
            ShowGiftList();
            return true;
        }

        public void ShowGiftList()
        {
            this.uiBehaviour.m_AnimationBonus.CachedGameObject.SetActive(true);
            this.uiBehaviour.m_AnimationMiddle.SetVisible(false);
            this.uiBehaviour.m_ItemGifts.SetVisible(true);
            // The key is built from the current level, for example "Level5HaveGottenBonus". A
            // missing key defaults to 1, and only a stored value other than 1 shows the claim
            // button.
            if (PlayerPrefs.GetInt("Level" + GameModeStepLimit.Singleton.CurrentLevel + "HaveGottenBonus", 1) == 1)
            {
                this.uiBehaviour.m_ButtonGetBonus.SetVisible(false);

                // When the current level is not below NextLevel it has not been passed yet, so
                // that tip is shown instead of the already-claimed one.
                if (GameModeStepLimit.Singleton.CurrentLevel >= GameModeStepLimit.Singleton.NextLevel)
                {
                    this.uiBehaviour.m_LabelGetBonusTips.SetVisible(true);
                    this.uiBehaviour.m_LabelGetBonusTips.SetText(MultiLanguageMgr.GetText("HaveNoPass"));
                }
                else
                {
                    this.uiBehaviour.m_LabelGetBonusTips.SetVisible(true);
                    this.uiBehaviour.m_LabelGetBonusTips.SetText(MultiLanguageMgr.GetText("HaveGottenGift"));
                }
            }
            else
            {
                this.uiBehaviour.m_ButtonGetBonus.SetVisible(true);
                this.uiBehaviour.m_LabelGetBonusTips.SetVisible(false);
            }
        }

        bool OnButtonCloseClick(IXUIButton iXUIButton)
        {
            this.uiBehaviour.m_AnimationMiddle.CachedGameObject.SetActive(false);
            this.uiBehaviour.m_ButtonMask.CachedGameObject.SetActive(false);
            return false;
        }

        bool OnButtonStepLimitPlayClick(IXUIButton iXUIButton)
        {
            GameModeStepLimit.Singleton.PlayLoadedLevel();
            return true;
        }

        bool OnButtonHomeClick(IXUIButton iXUIButton)
        {
            BackHome();
            return true;
        }

        bool OnButtonMaskClick(IXUIButton iXUIButton)
        {
            // Order matters: a pending claim is taken first, taps during the reward animation are
            // swallowed, and only then do the panels close.
            if (this.uiBehaviour.m_ButtonGetBonus.CachedGameObject.activeInHierarchy)
            {
                this.GetBonus();
                return true;
            }

            if (this.m_bShowingGiftDispear)
                return true;

            // If the bottom panel is up it plays "BottomDown"; without an Animation component the
            // handler returns false and leaves every panel open.
            if (this.m_bBottomUp)
            {
                Animation kAnimationComponent = this.uiBehaviour.m_AnimationBottom.CachedGameObject.GetComponent<Animation>();
                if (kAnimationComponent == null)
                    return false;
                kAnimationComponent.Play("BottomDown");
                this.m_bBottomUp = false;
            }
            this.SetBottomButtonVisible(false);
            this.uiBehaviour.m_AnimationBonus.SetVisible(false);
            this.uiBehaviour.m_AnimationMiddle.SetVisible(false);
            this.uiBehaviour.m_ItemGifts.SetVisible(false);
            this.uiBehaviour.m_ButtonMask.CachedGameObject.SetActive(false);
            return true;
        }

        private void SetBottomButtonVisible(bool bVisible)
        {
            // The mask is changed only while the level panel's object is inactive; with level info
            // open it stays as it is.
            if (!this.uiBehaviour.m_AnimationMiddle.CachedGameObject.activeSelf)
                this.uiBehaviour.m_ButtonMask.CachedGameObject.SetActive(bVisible);
        }

        public void ShowInStepLimitOver()
        {
            // SetVisible(true) turns the bottom panel on, so the hide must come after it to take
            // effect.
            this.SetVisible(true);
            this.uiBehaviour.m_AnimationBottom.SetVisible(false);
        }

        public override void SetVisible(bool bIsVisible)
        {
            // Each showing resets the sub-panels: level info, bonus, mask and gifts hidden, bottom
            // panel shown.
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                this.uiBehaviour.m_AnimationMiddle.SetVisible(false);
                this.uiBehaviour.m_AnimationBonus.SetVisible(false);
                this.uiBehaviour.m_ButtonMask.SetVisible(false);
                this.uiBehaviour.m_ItemGifts.SetVisible(false);
                this.uiBehaviour.m_AnimationBottom.SetVisible(true);
            }
        }

        bool OnButtonAddEnergyClick(IXUIButton uibutton)
        {
            DlgBuyEnergy.singleton.SetVisible(true);
            return true;
        }

        bool OnButtonAddGoldClick(IXUIButton iXUIButton)
        {
            DlgBuyGold.singleton.SetVisible(true);
            return true;
        }

        public void ShowLoadedLevelInfo()
        {
            this.uiBehaviour.m_AnimationMiddle.CachedGameObject.SetActive(true);
        }

        public void LoadLevelInfo(int nLevelNumber)
        {
            this.m_nLevelNumber = nLevelNumber;
            // A level beyond NextLevel is remembered in m_nLevelNumber but leaves the panel as it
            // was.
            if (this.m_nLevelNumber > GameModeStepLimit.Singleton.NextLevel)
                return;
            this.uiBehaviour.m_LabelLevelNum.SetText(MultiLanguageMgr.GetText("Level") + " " + this.m_nLevelNumber.ToString());
            this.uiBehaviour.m_LabelPlay.SetText(MultiLanguageMgr.GetText(1028));
            int nCurrentScore = GameSaveMgr.Singleton.Score;
            int nTargetScore = GameModeStepLimit.Singleton.CurrentLevelNeedScore;
            int nLowScore = 0;

            // The bar starts at the previous level's target score; level 1 has no previous level
            // and starts at 0.
            if (nLevelNumber >= 2)
            {
                nLowScore = Game.DataSteplimitlevelManager.Instance.GetDataByLevel(nLevelNumber - 1).Target;
            }

            // Scores above the target are capped, so the bar and marker never go past the right
            // end.
            if (nCurrentScore > nTargetScore)
                nCurrentScore = nTargetScore;

            this.uiBehaviour.m_LabelTargetNum.SetText("[FFDC66]" + MultiLanguageMgr.GetText(1021) + "[-] " + GameModeStepLimit.Singleton.CurrentLevelNeedScore.ToString());
            this.uiBehaviour.m_LabelProgressTarget.SetText(nTargetScore.ToString());
            this.uiBehaviour.m_LabelProgressOrign.SetText(nLowScore.ToString());
            // Example: low 1000, target 3000, score 2000 gives (2000−1000)/(3000−1000) = 0.5.
            float fPercent = (float)(nCurrentScore - nLowScore) / (nTargetScore - nLowScore);
            this.uiBehaviour.m_ProgressScore.Value = fPercent;

            // The fill sprite is hidden within 3% of either end of the bar.
            this.uiBehaviour.m_SpriteBar.SetVisible(fPercent > 0.03f && fPercent < 0.97f);

            this.uiBehaviour.m_Chessboard.SetVisible(true);
            this.SetPreviewScene();
            // The mask is turned on with the level panel, so a tap outside reaches
            // OnButtonMaskClick.
            this.uiBehaviour.m_ButtonMask.CachedGameObject.SetActive(true);
            Vector3 temp = this.uiBehaviour.m_ItemCurrent.CachedTransform.localPosition;
            // Maps the fraction onto a 400-unit bar centred at 0: 0 gives -200, 0.5 gives 0 and 1
            // gives +200.
            float fCurrentProgressPosX = PROGRESS_LENGTH * fPercent - 200;
            this.uiBehaviour.m_ItemCurrent.CachedTransform.localPosition = new Vector3(fCurrentProgressPosX, temp.y, temp.z);
            this.uiBehaviour.m_LabelProgressCurrent.SetText(nCurrentScore.ToString());
            this.uiBehaviour.m_AnimationBonus.CachedGameObject.SetActive(false);
            bool bBonusEmpty = true;
            // Lays out the reward icons and refills m_listGameObjectBonus before the gift button's
            // visibility is set from the result.
            this.SetCurrentLevelBonusNumber(out bBonusEmpty);
            this.uiBehaviour.m_ButtonGift.SetVisible(!bBonusEmpty);
        }

        bool OnCheckboxSoundCheck(Client.UI.UICommon.IXUICheckBox uiCheckbox)
        {
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            return true;
        }

        public void SetPreviewScene()
        {
            List<GameSaveMgr.NodeInfo> listStepLimitData = GameSaveMgr.Singleton.ListStepLimitData;
            // Every cell is hidden first, so only cells in the saved data show and none are left
            // over from an earlier preview.
            for (int i = 0; i < this.uiBehaviour.m_AllItemJelly.CachedTransform.childCount; ++i)
            {
                Transform child = this.uiBehaviour.m_AllItemJelly.CachedTransform.GetChild(i);
                child.gameObject.SetActive(false);
            }
            for (int i = 0; i < listStepLimitData.Count; ++i)
            {
                // Cells whose index falls outside the child count are skipped rather than throwing
                // in GetChild.
                int siblingIndex = GetSiblingIndex(listStepLimitData[i].x_, listStepLimitData[i].u_);
                if (siblingIndex < 0 || (siblingIndex + 1) > this.uiBehaviour.m_AllItemJelly.CachedTransform.childCount)
                    continue;
                Transform child = this.uiBehaviour.m_AllItemJelly.CachedTransform.GetChild(siblingIndex);
                if (child == null)
                    continue;
                IXUIListItem childTemp = child.GetComponent<IXUIListItem>();
                if (childTemp == null)
                    continue;
                child.gameObject.SetActive(true);
                IXUISprite sprite = childTemp.GetUIObject("SpriteJelly") as IXUISprite;
                IXUISprite spriteEye = childTemp.GetUIObject("SpriteEye") as IXUISprite;
                // Each cell needs at least five children; children 2, 3 and 4 are the small eyes.
                GameObject littleEyeRightUp = child.GetChild(2).gameObject;
                GameObject littleEyeDown = child.GetChild(3).gameObject;
                GameObject littleEyeLeftUp = child.GetChild(4).gameObject;
                sprite.SetSprite("guodong" + listStepLimitData[i].level_);
                // Types above Undefined show the eye sprite chosen by the type's int value; other
                // types hide the eye and all small eyes.
                if (listStepLimitData[i].bombType_ > EnumBombletType.eBombletType_Undefined)
                {
                    spriteEye.SetVisible(true);
                    spriteEye.SetSprite("eye" + ((int)listStepLimitData[i].bombType_));
                    // A small bomb lights one small eye by direction (0 right-up, 60 down, 120
                    // left-up). A middle bomb lights the two others, and other directions light
                    // none.
                    if (listStepLimitData[i].bombType_ == EnumBombletType.eBombletType_Small)
                    {
                        if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle0)
                        {
                            littleEyeRightUp.SetActive(true);
                            littleEyeDown.SetActive(false);
                            littleEyeLeftUp.SetActive(false);
                        }
                        else if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle60)
                        {
                            littleEyeRightUp.SetActive(false);
                            littleEyeDown.SetActive(true);
                            littleEyeLeftUp.SetActive(false);
                        }
                        else if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle120)
                        {
                            littleEyeRightUp.SetActive(false);
                            littleEyeDown.SetActive(false);
                            littleEyeLeftUp.SetActive(true);
                        }
                        else
                        {
                            littleEyeRightUp.SetActive(false);
                            littleEyeDown.SetActive(false);
                            littleEyeLeftUp.SetActive(false);
                        }
                    }
                    else if (listStepLimitData[i].bombType_ == EnumBombletType.eBombletType_Middle)
                    {
                        if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle0)
                        {
                            littleEyeRightUp.SetActive(false);
                            littleEyeDown.SetActive(true);
                            littleEyeLeftUp.SetActive(true);
                        }
                        else if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle60)
                        {
                            littleEyeRightUp.SetActive(true);
                            littleEyeDown.SetActive(false);
                            littleEyeLeftUp.SetActive(true);
                        }
                        else if (listStepLimitData[i].bombDir_ == EnumBombletDir.eBombletDir_Angle120)
                        {
                            littleEyeRightUp.SetActive(true);
                            littleEyeDown.SetActive(true);
                            littleEyeLeftUp.SetActive(false);
                        }
                        else
                        {
                            littleEyeRightUp.SetActive(false);
                            littleEyeDown.SetActive(false);
                            littleEyeLeftUp.SetActive(false);
                        }
                    }
                    else if (listStepLimitData[i].bombType_ == EnumBombletType.eBombletTyp_Big)//大眼睛炸弹
                    {
                        littleEyeRightUp.SetActive(true);
                        littleEyeDown.SetActive(true);
                        littleEyeLeftUp.SetActive(true);
                    }
                }
                else
                {
                    spriteEye.SetVisible(false);
                    littleEyeRightUp.SetActive(false);
                    littleEyeDown.SetActive(false);
                    littleEyeLeftUp.SetActive(false);
                }
            }
        }

        int GetSiblingIndex(int x, int u)
        {
            // Turns a board coordinate into a child index by adding a per-row start offset to x:
            // rows -3 to 3 start at 0, 5, 11, 18, 25, 31 and 36. Example: u = -1, x = 3 gives 14.
            if (u == -3)
                return x;
            else if (u == -2)
                return x + 5;
            else if (u == -1)
                return x + 11;
            else if (u == 0)
                return x + 18;
            else if (u == 1)
                return x + 25;
            else if (u == 2)
                return x + 31;
            else if (u == 3)
                return x + 36;
            // Any u outside -3 to 3 maps to index 0, so that node is drawn in the first cell.
            return 0;
        }

        /// <summary>
        /// Reward icon objects, refilled by SetCurrentLevelBonusNumber and then moved, shrunk and
        /// restored by GetBonus and ShowGiftDisappear.
        /// </summary>
        private List<GameObject> m_listGameObjectBonus = new List<GameObject>();
        private float m_fLastIdleTime = 0.0f;
        private bool m_bOnEnterGame = false;
        private bool m_bBottomUp = false;
        private int m_nLevelNumber = 0;
        /// <summary>
        /// Lock set by GetBonus and cleared by ShowGiftDisappear; while set, the home button, back
        /// key, mask and repeat claims do nothing.
        /// </summary>
        private bool m_bShowingGiftDispear = false;
        /// <summary>
        /// Handle of the running blink loop, kept so ShowClassicModeTip can stop it before starting
        /// another.
        /// </summary>
        private Coroutine m_showClassicModeTipCoroutine = null;
        /// <summary>
        /// Width of the score bar in local units; LoadLevelInfo pairs it with a -200 offset to
        /// centre the marker's range.
        /// </summary>
        private const int PROGRESS_LENGTH = 400;
        /// <summary>
        /// Chooses the blinking tip over the Classic mode dialog when checkShowClassicModeTip finds
        /// energy at zero.
        /// </summary>
        public bool isGoToStepLimitFromLogin = false; //由login进入通关模式
    }
}
