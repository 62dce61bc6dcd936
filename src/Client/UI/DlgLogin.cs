/*
 * Runs the main menu dialog. On show it syncs the mute checkbox and the gold label from
 * AudioManager and PlayerRole, and picks the challenge-lock state from a PlayerPrefs flag. It also
 * starts a looping tip coroutine and credits any pending gold saved in PlayerPrefs. Handlers
 * registered in RegisterEvent start the classic or tutorial mode, open the step-limit flow, the
 * gold shop or the CD-key screen, or build a language picker on DlgTip. m_bIsDeletingRecord gates
 * both Update's back-key handling and the two mode entry buttons.
 */
using Client.Ad;
using Client.Common;
using Client.Data;
using Client.GameMain;
using Client.Logic;
using Client.Scene;
using Client.UI.UICommon;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using Game.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Effect;

namespace Client.UI
{
    public class DlgLogin : UI.UICommon.DlgBase<DlgLogin, DlgLoginBehaviour>
    {
        /// <summary>
        /// While true, Update skips the back-key check, and both mode entry buttons return true
        /// without starting or hiding anything.
        /// </summary>
        bool m_bIsDeletingRecord = false;
        private TimeSpan m_ShowTimeSpan = new TimeSpan(0, 0, 5);
        private DateTime m_RecordTime;
        private SpineAnimBaseBehaviour m_SpanAni = null;
        /// <summary>
        /// Time.time captured in OnShow; Update ignores Escape until more than 0.5 s have passed
        /// since then.
        /// </summary>
        private float m_fShowTime = 0f;
        /// <summary>
        /// Handle of the running tip loop, kept so ShowClassicModeTip can stop it before starting
        /// another.
        /// </summary>
        private Coroutine m_showClassicModeTipCoroutine = null;

        public override string fileName
        {
            get { return "DlgLogin"; }
        }

        public override int layer
        {
            get { return 3; }
        }

        public override void Init()
        {
            base.Init();
            m_SpanAni = uiBehaviour.m_Ani_ChallengeIdle.CachedTransform.GetComponent<SpineAnimBaseBehaviour>();
            // Fills the gold label and mute checkbox right after base.Init, before any OnShow has
            // run.
            OnRefresh();

            Dictionary<string, object> CharactorInfo = new Dictionary<string, object>
            {   {"role_id",PluginToolWrapper.singleton.GetDeviceID()},             //角色id 
                {"osdk_user_id",PluginToolWrapper.singleton.GetDeviceID()},  // 用户uid
                {"opgame_id","222"},//游戏编码
                {"server_id","1347310001"},  //游戏区服
                {"role_type","1"},//角色类型
                {"role_name",""},//角色名字
                {"role_career","0"},//角色的职业
                {"level","1"},      //等级
                {"role_vip","1"},     //VIP等级
                {"role_unionid",""}, //所在的帮派
                {"op_id",Game.Data.PlatformConfig.singleton.Opid}, //运营商分配的OP编码
                {"role_regtime",UserOptions.Singleton.FirstLoginTime},  //创建角色的时间
                {"role_paid","0"},      //玩家充值了多少钱
                {"role_energy",UserOptions.Singleton.EnergyCount},      //玩家体力
                {"role_exp","0"}, //角色经验
                {"diamond","0"}, //钻石
                {"blackdiamond","0"},//黑钻
                {"money",PlayerRole.singleton.Gold},       //角色游戏币
                };
        }

        protected override void OnShow()
        {
            base.OnShow();
            uiBehaviour.m_CheckBox_Sound.bChecked = AudioManager.singleton.IsMuted;

            // The flag defaults to 1 when it was never stored, so the challenge lock and text 1025
            // show until IsFirstClassicRoundOver is written as 0.
            if (PlayerPrefs.GetInt("IsFirstClassicRoundOver", 1) == 0)
            {
                uiBehaviour.m_Group_ChallengeLock.SetVisible(false);
                uiBehaviour.m_Lab_DlgContent.SetText(MultiLanguageMgr.GetText(1024));
            }
            else
            {
                uiBehaviour.m_Group_ChallengeLock.SetVisible(true);
                uiBehaviour.m_Lab_DlgContent.SetText(MultiLanguageMgr.GetText(1025));
            }
            // Hides the shared background dialog while this screen is up.
            DlgBase<DlgBackGround, DlgBackGroundBehaviour>.singleton.SetVisible(false);
            m_RecordTime = DateTime.Now - m_ShowTimeSpan;
            m_fShowTime = Time.time;

            uiBehaviour.m_LabelGold.SetText(PlayerRole.singleton.Gold.ToString());

            // Restarts the tip loop on every show; ShowClassicModeTip stops the previous coroutine
            // first, so repeated shows never stack loops.
            ShowClassicModeTip();

            // The integer stored under payOrderId is treated as a gold amount: a stored 300 raises
            // Gold by 300 and the tip shows the BuyHoneyGoldLabel text followed by 300. Deleting
            // the key afterwards makes the credit happen once rather than on every show.
            if (PlayerPrefs.HasKey("payOrderId"))
            {
                int addGold = PlayerPrefs.GetInt("payOrderId");
                PlayerRole.singleton.Gold += (uint)addGold;
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, MultiLanguageMgr.GetText("GetIt"), MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + addGold);
                PlayerPrefs.DeleteKey("payOrderId");
            }
            
        }

        public override void Update()
        {
            base.Update();
            if (m_bIsDeletingRecord)
            {
                return;
            }

            // Unity reports the Android back button as Escape. A press within 0.5 s of OnShow is
            // ignored; otherwise a confirm tip appears whose callback quits the application.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                if (Time.time - m_fShowTime > 0.5f)
                {
                    DlgTip.singleton.ShowUIDlg(
                        DlgTip.EnumDlgInitStyle.eDlgInit_Default,
                        null,
                        MultiLanguageMgr.GetText("ConfirmExit"),
                        () => { Application.Quit(); });
                }
            }
        }

        /// <summary>
        /// Sets the watch-ad button's icons, label and clickability from AdManager's LoginFreeGold
        /// state. When an ad can play, it shows Free and the attention mark. Otherwise the lock
        /// shows, and the label reads HoldOn at the daily limit, Free once the cooldown is over, or
        /// a countdown. Only the countdown branch disables the BoxCollider.
        /// </summary>
        private void UpdateAllButtons()
        {
            if (AdManager.singleton.CanPlayAd(AdType.LoginFreeGold))
            {
                uiBehaviour.m_Sprite_GoldLock.SetVisible(false);
                uiBehaviour.m_Sprite_GoldAttention.SetVisible(true);
                uiBehaviour.m_Label_Name.SetText(MultiLanguageMgr.GetText("Free"));

                uiBehaviour.m_Button_WatchAd.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                uiBehaviour.m_Sprite_GoldLock.SetVisible(true);
                uiBehaviour.m_Sprite_GoldAttention.SetVisible(false);
                if (AdManager.singleton.IsOverMaxWatchAdTimesToday(AdType.LoginFreeGold))
                {
                    uiBehaviour.m_Label_Name.SetText(MultiLanguageMgr.GetText("HoldOn"));
                    uiBehaviour.m_Button_WatchAd.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                }
                else if (AdManager.singleton.IsOverCooldown(AdType.LoginFreeGold))
                {
                    uiBehaviour.m_Label_Name.SetText(MultiLanguageMgr.GetText("Free"));
                    uiBehaviour.m_Button_WatchAd.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    TimeSpan tp = AdManager.singleton.GetRemainingCooldownTime(AdType.LoginFreeGold);
                    // Uses the Minutes and Seconds components of the remaining time, e.g. 125 s
                    // remaining formats as 02:05.
                    string textContent = String.Format("{0:00}:{1:00}", tp.Minutes, tp.Seconds);
                    uiBehaviour.m_Label_Name.SetText(textContent);
                    uiBehaviour.m_Button_WatchAd.CachedGameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Stopping the stored coroutine first keeps at most one tip loop running on uiBehaviour.
        /// </summary>
        public void ShowClassicModeTip()
        {
            if(m_showClassicModeTipCoroutine != null)
                uiBehaviour.StopCoroutine(m_showClassicModeTipCoroutine);
            m_showClassicModeTipCoroutine = uiBehaviour.StartCoroutine(ShowClassicModeTipFrequently());
        }

        /// <summary>
        /// Endless 7-second cycle: the tip group is visible for 5 s, then hidden for 2 s. It ends
        /// only when the coroutine is stopped.
        /// </summary>
        private IEnumerator ShowClassicModeTipFrequently()
        {
            while (true)
            {
                uiBehaviour.m_Group_Dlg.SetVisible(true);
                yield return new WaitForSeconds(5.0f);
                uiBehaviour.m_Group_Dlg.SetVisible(false);
                yield return new WaitForSeconds(2.0f);
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            uiBehaviour.m_LabelGold.SetText(PlayerRole.singleton.Gold.ToString());
            uiBehaviour.m_CheckBox_Sound.bChecked = AudioManager.singleton.IsMuted;
        }

        public override void RegisterEvent()
        {
            // The watch-ad button opens the gold shop through OnButtonGoldClick rather than
            // playing an ad itself.
            uiBehaviour.m_Button_WatchAd.RegisterClickEventHandler(OnButtonGoldClick);
            uiBehaviour.m_Button_ClassicEntry.RegisterClickEventHandler(OnButtonClassicEntry);
            uiBehaviour.m_Button_StepLimitEntry.RegisterClickEventHandler(OnButtonStepLimitEntry);
            uiBehaviour.m_CheckBox_Sound.RegisterOnCheckEventHandler(OnCheckboxSoundCheck);
            uiBehaviour.m_ButtonLanguage.RegisterClickEventHandler(OnButtonLanguageClick);
            uiBehaviour.m_ButtonCDKey.RegisterClickEventHandler(OnButtonCDKeyClick);
        }

        /// <summary>
        /// Runs when the login free-gold ad has been watched. It notifies DlgStart, then shows a
        /// non-closable bonus tip. The tip's confirm callback hides the tip, flies an effect from
        /// the tip's button to the gold label over 0.4 s and starts DelayAddGold.
        /// </summary>
        internal void OnWatchOverLoginFreeGoldAd()
        {
            DlgStart.singleton.showClassicModeTipByAd();
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose,
                    MultiLanguageMgr.GetText("Bonus"),
                    MultiLanguageMgr.GetText("GetHoneyGold"),
                    () =>
                    {
                        DlgTip.singleton.SetVisible(false);
                        Vector3 startPos = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
                        Vector3 destPoint = uiBehaviour.m_LabelGold.CachedTransform.position;
                        EffectPoolManager.singleton.PlayTweenEffect("lztuowei", startPos, destPoint, 0.4f, Vector3.one, Vector3.one);
                        // Hosted on UnityGameEntry.Instance rather than this dialog's behaviour,
                        // so the delayed credit does not depend on this dialog's object.
                        UnityGameEntry.Instance.StartCoroutine(DelayAddGold());

                    });
        }

        /// <summary>
        /// Waits the same 0.4 s as the tween, so the 100 gold is added when the effect reaches the
        /// gold label.
        /// </summary>
        IEnumerator DelayAddGold()
        {
            yield return new WaitForSeconds(0.4f);
            PlayerRole.singleton.Gold += 100u;
        }

        bool OnButtonGoldClick(IXUIButton uiButton)
        {
            DlgBuyGold.singleton.SetVisible(true);
            Debug.LogError("================OnButtonGoldClick================");
            return true;
        }

        private bool OnButtonClassicEntry(IXUIButton button)
        {
            superEnterGame();
            if (m_bIsDeletingRecord)
            {
                return true;
            }
            // Until the tutorial is finished, this button starts the tutorial mode instead of
            // classic; either way the dialog hides itself after starting the mode.
            if (!TutorialManager.singleton.IsTutorialFinished)
            {
                GameLogicManager.singleton.StartMode(EnumGameModeType.EnumGameMode_Tutorial);
            }
            else
            {
                GameLogicManager.singleton.StartMode(EnumGameModeType.EnumGameMode_Classic);
             }
            SetVisible(false);
            return true;
        }

        /// <summary>
        /// Hides this dialog and shows the step-limit level dialog, then DlgStart.
        /// isGoToStepLimitFromLogin is set before DlgStart.SetVisible(true) is called.
        /// </summary>
        bool OnButtonStepLimitEntry(IXUIButton button)
        {
            superEnterGame();
            if (m_bIsDeletingRecord)
            {
                return true;
            }
            SetVisible(false);
            DlgStepLimitLevel.singleton.SetVisible(true);
            DlgStart.singleton.isGoToStepLimitFromLogin = true;
            DlgStart.singleton.SetVisible(true);
            return true;
        }

        private void superCreateRole()
        {
            if (!UserOptions.Singleton.IsFirstStartGame)
            {
            }
            else
            {

                Dictionary<string, object> dictionary = new Dictionary<string, object>()
            {
                { "roleId",PluginToolWrapper.singleton.GetDeviceID()},
                { "roleName", ""},
                { "roleLevel", "1"},
                { "vip", "1"},
                { "serverId", "1347310001"},
                { "serverName", ""},
                { "opSid", "2102"}
            };
            }

        }

        private void superEnterGame()
        {
        }


        /// <summary>
        /// Checked means muted, matching how OnShow and OnRefresh set bChecked from IsMuted.
        /// </summary>
        bool OnCheckboxSoundCheck(IXUICheckBox uiCheckbox)
        {
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            return true;
        }

        bool OnButtonCDKeyClick(IXUIButton iXUIButton){
            PluginToolWrapper.singleton.BA("OpenCDKey");
            return true;
        }

        /// <summary>
        /// Builds a two-button picker on DlgTip: a title, a prompt, then Chinese on the left and
        /// English on the right. The button for the current language gets its collider disabled and
        /// the disabled sprite, so with Chinese active only English is clickable. Choosing sets
        /// UserOptions.Language, then hides and re-shows this dialog so OnShow runs again under the
        /// new language.
        /// </summary>
        bool OnButtonLanguageClick(IXUIButton iXUIButton)
        {
    
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Title, new Vector2(0,135));
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Text, new Vector2(0,65), new DlgTip.LabelInfo(MultiLanguageMgr.GetText("PleaseChooseLanguage"),new Color32(227,100,136,255),new Vector2(30,30)));
            bool isCnMark = UserOptions.Singleton.Language == SystemLanguage.Chinese;
            DlgTip.singleton.uiBehaviour.m_Button_EnumGroup_L.CachedGameObject.GetComponent<BoxCollider>().enabled = !isCnMark;
            DlgTip.singleton.uiBehaviour.m_Button_EnumGroup_R.CachedGameObject.GetComponent<BoxCollider>().enabled = isCnMark;
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_L, new Vector3(-125,-65), new DlgTip.LabelInfo("中文",Color.white,new Vector2(30,30)),null,isCnMark?"btn_language_disabled":"btn_language",() => {
                UserOptions.Singleton.Language = SystemLanguage.Chinese;
                SetVisible(false);
                SetVisible(true);
            });
            DlgTip.singleton.CreatUI(DlgTip.EnumUIStyle.eUIStyle_Button_R, new Vector3(125,-65), new DlgTip.LabelInfo("English",Color.white,new Vector2(30,30)),null,isCnMark?"btn_language":"btn_language_disabled",() => {
                UserOptions.Singleton.Language = SystemLanguage.English;
                SetVisible(false);
                SetVisible(true);
            });
            return true;
        }
    }
}
