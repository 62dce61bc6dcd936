using Client.UI;

namespace Client.GameMain
{
    /// <summary>
    /// The home screen.
    /// </summary>
    internal class GameStateLogin : GameStateBase
    {
        public override void OnEnter()
        {
            // Going home leaves the board behind.
            DlgScene.singleton.SetVisible(false);
            DlgTop.singleton.SetVisible(false);
            DlgBackGround.singleton.SetVisible(false);
            DlgLogin.singleton.SetVisible(true);
        }

        public override void OnLeave()
        {
            DlgLogin.singleton.SetVisible(false);
        }
    }
}
