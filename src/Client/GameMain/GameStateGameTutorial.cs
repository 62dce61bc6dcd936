using Client.Logic;

namespace Client.GameMain
{
    /// <summary>
    /// The first-play tutorial: a game with the scripted steps on top.
    /// </summary>
    internal class GameStateGameTutorial : GameStateMain
    {
        public override void OnEnter()
        {
            base.OnEnter();
            TutorialManager.singleton.StartTutorial();
        }
    }
}
