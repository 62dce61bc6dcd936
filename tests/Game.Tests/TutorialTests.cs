using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// The scripted steps: a single tile into the middle, tips tapped once they have typed out
        /// (and one while it is typing), the piece turned and dropped into the combo, the bomblet
        /// merged, then the last tips.
        /// </summary>
        const string ScriptedSteps = @"wait 1
place 0 0
wait 4
click DlgTutorial/Mask
wait 4
screen
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 1
click DlgController/Anchor_Bottom/Group_Mask
wait 2
place 1 -2
wait 3
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 1
screen
place 0 1
wait 3.5
click DlgTutorial/Mask
wait 2.5
screen
click DlgTutorial/Mask
wait 2
";

        [Fact]
        public void TutorialResumedAtItsSecondStepShowsItsTile()
        {
            using (PlayerRun run = new PlayerRun())
            {
                System.IO.Directory.CreateDirectory(run.DataDir);
                System.IO.File.WriteAllText(System.IO.Path.Combine(run.DataDir, "playerprefs.txt"), "i\tTutorialStep\t2\n");
                Assert.Contains("board: 0,0 L2\n", run.Run("wait 1\nscreen\n"));
            }
        }

        [Fact]
        public void TutorialPlayedToItsEndLeadsHome()
        {
            using (PlayerRun run = new PlayerRun())
            {
                string[] screens = run.Run(ScriptedSteps + ClassicTests.FillBoard(3) + "wait 8\nscreen\n"
                    + "click DlgGameOver/Popup/Button_Close\nwait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nplace 0 0\nwait 2\nscreen\n"
                    + "click DlgTop/Anchor_TopRight/Button_Pause\nwait 1\nscreen\n").Split("--\n");
                // A tip tapped after it has typed out is followed by the next tip in full.
                Assert.Contains("LabelTip: A merged tile can merge again with its neighbours. That makes a combo!\n", screens[0]);
                // The turned pair chains both merges into a 3 with a bomblet.
                Assert.Contains("1,-1 L3 eBombletType_Small;", screens[1]);
                Assert.Contains("Label_Score: 210\n", screens[1]);
                Assert.Contains("LabelTip: Now reach the target score on your own. Good luck!\n", screens[2]);
                Assert.Contains("[DlgGameOver]", screens[3]);
                Assert.Contains("LabelTargetNum: [FFDC66]Target[-] 500\n", screens[3]);
                // The classic game that follows takes drops and shows the best score.
                Assert.Contains("board: -1,0 L2; 0,0 L2\n", screens[4]);
                Assert.Contains("Label_BestScore: [FFDC66]Best[-] 535\n", screens[4]);
                Assert.DoesNotContain("Target", screens[4]);
                // Its pause button, hidden by the tutorial's last round, opens the pause menu.
                Assert.Contains("[DlgPause]", screens[5]);
                string home = run.Run("wait 1\nscreen\n");
                Assert.Contains("[DlgLogin]", home);
                Assert.DoesNotContain("[DlgTutorial]", home);
            }
        }
    }
}
