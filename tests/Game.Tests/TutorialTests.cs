using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// The scripted steps: a single tile into the middle, the tips tapped away, the piece
        /// turned and dropped into the combo, then the last tips.
        /// </summary>
        const string ScriptedSteps = @"wait 1
place 0 0
wait 3
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
click DlgController/Anchor_Bottom/Group_Mask
wait 2
place 1 -2
wait 3
screen
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 2
";

        [Fact]
        public void TutorialPlayedToItsEndLeadsHome()
        {
            using (PlayerRun run = new PlayerRun())
            {
                string[] screens = run.Run(ScriptedSteps + ClassicTests.FillBoard(3) + "wait 8\nscreen\n"
                    + "click DlgGameOver/Popup/Button_Close\nwait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nplace 0 0\nwait 2\nscreen\n").Split("--\n");
                // The turned pair chains both merges into a 3 with a bomblet.
                Assert.Contains("board: 1,-1 L3 eBombletType_Small\n", screens[0]);
                Assert.Contains("Label_Score: 210\n", screens[0]);
                Assert.Contains("[DlgGameOver]", screens[1]);
                Assert.Contains("LabelTargetNum: [FFDC66]Target[-] 500\n", screens[1]);
                // The classic game that follows takes drops and shows the best score.
                Assert.Contains("board: 0,0 L1; 0,1 L1\n", screens[2]);
                Assert.Contains("Label_BestScore: [FFDC66]Best[-] 510\n", screens[2]);
                Assert.DoesNotContain("Target", screens[2]);
                string home = run.Run("wait 1\nscreen\n");
                Assert.Contains("[DlgLogin]", home);
                Assert.DoesNotContain("[DlgTutorial]", home);
            }
        }
    }
}
