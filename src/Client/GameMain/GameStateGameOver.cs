using Client.Common;
using Client.Logic;
using Client.Logic.GameMode;
using Client.UI;

namespace Client.GameMain
{
    /// <summary>
    /// The end of a round: the result dialog of the mode over the finished board.
    /// </summary>
    internal class GameStateGameOver : GameStateBase
    {
        public override void OnEnter()
        {
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                if (GameModeStepLimit.Singleton.CurrentWin)
                {
                    DlgStepLimitVictory.singleton.SetVisible(true);
                }
                else
                {
                    DlgStepLimitLost.singleton.SetVisible(true);
                }
            }
            else
            {
                DlgGameOver.singleton.SetVisible(true);
            }
        }

        public override void OnLeave()
        {
            // The round's top bar goes too, so the next round shows its own level and target.
            DlgStepLimitGame.singleton.SetVisible(false);
            DlgTop.singleton.SetVisible(false);
            DlgGameOver.singleton.SetVisible(false);
            DlgStepLimitVictory.singleton.SetVisible(false);
            DlgStepLimitLost.singleton.SetVisible(false);
        }
    }
}
