/*
 * Handles the pause menu over a running round. OnShow sets the mute checkbox from AudioManager and
 * chooses the visible buttons from GameLogicManager's mode: step-limit shows the map button,
 * tutorial shows only resume, and other modes show restart and home. Home and map share one
 * handler that returns to the login state and clears the scene. Restart hides the pause, respawns
 * the board and resets the controller and game logic, then refreshes the HUD. It records analytics
 * before clearing per-round UserOptions state.
 */
using Client.Common;
using Client.Data;
using Client.GameMain;
using Client.Logic;
using Client.Logic.GameMode;
using Client.Scene;
using Client.UI.UICommon;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI
{
    public class DlgPause : UI.UICommon.DlgBase<DlgPause, DlgPauseBehaviour>
    {
        public override string fileName
        {
            get { return "DlgPause"; }
        }

        public override int layer
        {
            get { return -3; }
        }

        protected override void OnShow()
        {
            base.OnShow();
            uiBehaviour.m_Checkbox_Sound.bChecked = AudioManager.singleton.IsMuted;
            if( GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit){
                uiBehaviour.m_Button_restart.SetVisible(false);
                uiBehaviour.m_Button_Map.SetVisible(true);
                uiBehaviour.m_Button_Home.SetVisible(false);
                uiBehaviour.m_Checkbox_Sound.SetVisible(true);
            }else if( GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Tutorial){
                // In tutorial mode restart, map, home and sound are all hidden, so m_Button_Play
                // is the only way out of the pause.
                uiBehaviour.m_Button_restart.SetVisible(false);
                uiBehaviour.m_Button_Map.SetVisible(false);
                uiBehaviour.m_Button_Home.SetVisible(false);
                uiBehaviour.m_Checkbox_Sound.SetVisible(false);
            }else{
                uiBehaviour.m_Button_restart.SetVisible(true);
                uiBehaviour.m_Button_Map.SetVisible(false);
                uiBehaviour.m_Button_Home.SetVisible(true);
                uiBehaviour.m_Checkbox_Sound.SetVisible(true);
            }
        }


        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Home.RegisterClickEventHandler(OnButtonHomeClick);
            uiBehaviour.m_Button_Play.RegisterClickEventHandler(OnButtonPlayClick);
            uiBehaviour.m_Button_restart.RegisterClickEventHandler(OnButtonRestartClick);
            // The map button reuses OnButtonHomeClick, so in step-limit mode it also leaves to the
            // login state.
            uiBehaviour.m_Button_Map.RegisterClickEventHandler(OnButtonHomeClick);
            uiBehaviour.m_Checkbox_Sound.RegisterOnCheckEventHandler(OnCheckboxSoundCheck);
        }

        bool OnButtonHomeClick(IXUIButton uiButton)
        {
            SetVisible(false);
            ClientMain.singleton.ChangeGameState(EnumGameState.gs_login);
            Client.Scene.SceneManager.singleton.Clear();
            //「过程统计」
            PluginToolWrapper.singleton.UmengEvent("PressHomeButtonInPause");
            PluginToolWrapper.singleton.EventStream_ButtonClicked("presshomebuttoninpause","");

            // Only after a step-limit round where the player has moved, and only when DlgStart is
            // already visible with its add-energy button hidden, is SetVisible(true) called on
            // DlgStart again.
            if(GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit && GameModeStepLimit.Singleton.HaveMoved)
            {
                if (DlgStart.singleton.IsVisible() && !DlgStart.singleton.uiBehaviour.m_Button_AddEnergy.IsVisible())
                    DlgStart.singleton.SetVisible(true);
            }
            return true;
        }

        bool OnButtonPlayClick(IXUIButton uiButton)
        {
            SetVisible(false);
            return true;
        }

        bool OnButtonRestartClick(IXUIButton uiButton)
        {
            // The board is respawned and the controller and game logic reset before temporary
            // items are cleared and DlgTop and DlgController are refreshed, so the HUD shows the
            // reset values.
            SetVisible(false);
            DlgScene.singleton.SetVisible(true);
            DlgTop.singleton.SetVisible(true);
            DlgController.singleton.SetVisible(true);
            HexagonSet.singleton.Spawn(true);
            DlgController.singleton.Reset();
            GameLogicManager.singleton.ReStart();
            DlgController.singleton.ClearAllTempItemInfo();
            // The score and the tool prices were reset above.
            DlgTop.singleton.ForceRefresh();
            DlgController.singleton.Refresh();
            // This first-game check runs before IsFirstStartGame is cleared further down, so only
            // the first restart reports FirstRoundTime and GetScoreInNew.
            if(UserOptions.Singleton.IsFirstStartGame){
                PluginToolWrapper.singleton.UmengEventEnd("FirstRoundTime");
                PluginToolWrapper.singleton.EventStream_Level_played(2,"firstroundtime");
            }
            //「统计重启数」
            PluginToolWrapper.singleton.UmengEvent("PressRestartButtonInPause");
            //「过程统计」
            PluginToolWrapper.singleton.EventStream_ButtonClicked("pressrestartbuttoninpause","");
            //「统计局数 与 每局游戏结束的时间」
            PluginToolWrapper.singleton.UmengEvent("PlayClassic");
            // Ending RoundTime and then beginning it closes the abandoned round's timer and starts
            // timing the new round. The NewUserRoundTime pair below does the same for first-day
            // users.
            PluginToolWrapper.singleton.UmengEventEnd("RoundTime");
            PluginToolWrapper.singleton.EventStream_Level_played(2,"roundtime");
            PluginToolWrapper.singleton.UmengEventBegin("RoundTime");
            PluginToolWrapper.singleton.EventStream_Level_started(2,"roundtime");
            if(UserOptions.Singleton.IsFirstDay){
                PluginToolWrapper.singleton.UmengEvent("NewUserPlayClassic");
                PluginToolWrapper.singleton.EventStream_Level_played(2,"newuserplayclassic");
                PluginToolWrapper.singleton.UmengEventEnd("NewUserRoundTime");
                PluginToolWrapper.singleton.EventStream_Level_played(2,"newuserroundtime");
                PluginToolWrapper.singleton.UmengEventBegin("NewUserRoundTime");
                PluginToolWrapper.singleton.EventStream_Level_started(2,"newuserroundtime");
            }
            //「游戏失败次数及失败关卡」
            Dictionary<string, string> stepDictionary = new Dictionary<string, string>();
            // Step is reported here and in GetScoreInNew before it is zeroed below, so these
            // events carry the step count of the abandoned round.
            stepDictionary.Add("Step", UserOptions.Singleton.Step.ToString());
            PluginToolWrapper.singleton.UmengEvent("UnfinishGame",stepDictionary);
            if(UserOptions.Singleton.IsFirstStartGame){
                Dictionary<string, string> gettingScore = new Dictionary<string, string>();
                gettingScore.Add("Score", PlayerRole.singleton.Score.ToString());
                gettingScore.Add("Step", UserOptions.Singleton.Step.ToString());
                PluginToolWrapper.singleton.UmengEvent("GetScoreInNew",gettingScore);
                UserOptions.Singleton.IsFirstStartGame = false;
            }
            //「游戏失败或者中途退出游戏,就重置这个步数」
            UserOptions.Singleton.Step = 0;
            UserOptions.Singleton.NewRecored = false;
            UserOptions.Singleton.IsLastGameOver = false;
            return true;
        }

        bool OnCheckboxSoundCheck(IXUICheckBox uiCheckbox)
        {
            // Checked means muted, since OnShow sets the checkbox from IsMuted; each toggle also
            // sends two analytics events.
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            PluginToolWrapper.singleton.UmengEvent("PressSoundButtonInPause");
            //「过程统计」
            PluginToolWrapper.singleton.EventStream_ButtonClicked("presssoundbuttoninpause","");
            return true;
        }
    }
}
