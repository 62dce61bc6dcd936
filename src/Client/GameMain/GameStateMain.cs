using Client.Common;
using Client.Logic;
using Client.Scene;
using Client.UI;
using norleTia;

namespace Client.GameMain
{
    /// <summary>
    /// A game in progress: shows the game screens and lays the board for the current mode.
    /// </summary>
    internal class GameStateMain : GameStateBase
    {
        public override void OnEnter()
        {
            // The level map and its bars give way to the game.
            DlgStepLimitLevel.singleton.SetVisible(false);
            DlgStart.singleton.SetVisible(false);
            DlgBackGround.singleton.SetVisible(true);
            DlgScene.singleton.SetVisible(true);
            DlgController.singleton.SetVisible(true);
            // DlgTop hands over to DlgStepLimitGame in step-limit mode.
            DlgTop.singleton.SetVisible(true);
            // An earlier round or the tutorial hid the drop area when it ended; the tutorial also
            // shows its target where a classic game shows the best score, and hides the pause button.
            DlgController.singleton.uiBehaviour.m_Group_Mask.SetVisible(true);
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                DlgTop.singleton.uiBehaviour.m_Label_BestScore.SetVisible(true);
                DlgTop.singleton.uiBehaviour.m_AnimationTarget.SetVisible(false);
                DlgTop.singleton.uiBehaviour.m_Button_Pause.SetVisible(true);
                UserOptions.Singleton.IsLastGameOver = false;
            }

            PlayerRole.singleton.Reset();
            SceneManager.singleton.Clear();
            SceneManager.singleton.SetData(GameLogicManager.singleton.GameMode);
            SceneManager.singleton.Init();
            HexagonSet.singleton.Spawn(true);
        }

        public override void Update()
        {
            SceneManager.singleton.Update();
        }

        public override void OnLeave()
        {
            DlgController.singleton.SetVisible(false);
        }
    }
}
