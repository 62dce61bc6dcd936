/*
 * Drives the step-limit level mode end to end through PlayerRun. Each test builds one command
 * script from shared pieces: OpenMap reaches the level map past the tutorial masks, GuideInLevel
 * clicks through the in-level guide, and Drops or ClassicTests.FillBoard supply placements. It
 * runs the script once and splits the output on "--\n", so screens[k] is the dump printed by the
 * k-th "screen" command. The second test appends a NextLevel row to the saved prefs before the
 * run, so level 10 can be opened on the map.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class AdventureTests
    {
        /// <summary>
        /// Enters the step-limit mode from the home screen, then taps the tutorial mask twice; each
        /// wait gives the next dialog time to open before the following click.
        /// </summary>
        const string OpenMap = "wait 1\nclick DlgLogin/Button_Entry/Button_StepLimitEntry\nwait 2\nclick DlgTutorial/Mask\nwait 1\nclick DlgTutorial/Mask\nwait 1\n";
        const string GuideInLevel = "wait 2\nclick DlgTutorial/Mask\nwait 1\nclick DlgTutorial/Mask\nwait 1\n";

        /// <summary>
        /// Drops given as "x,y" cells, "w" for a longer wait while a gift plays.
        /// </summary>
        static string Drops(string cells)
        {
            // Builds the command text one token at a time, so the drops play in the order given.
            StringBuilder sb = new StringBuilder();
            foreach (string cell in cells.Split(' '))
            {
                // The token "w" adds only "wait 1"; any other token "a,b" becomes "place a b" plus
                // a half-second wait. For example, "w -3,0" gives "wait 1\nplace -3 0\nwait
                // 0.5\n".
                sb.Append(cell == "w" ? "wait 1\n" : "place " + cell.Replace(',', ' ') + "\nwait 0.5\n");
            }
            return sb.ToString();
        }

        [Fact]
        public void FirstLevelWonOpensTheSecond()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // The dumps are, in order: level 1 at its start, the victory dialog after
                // FillBoard(3) sweeps every cell three times and wait 8 lets the win play, the map
                // after closing it and re-entering, and level 2 after one drop at 0,0.
                string screen = run.Run(OpenMap + "click DlgStepLimitLevel/Map/LevelList/Level1/ButtonLevel\n" + GuideInLevel
                    + "screen\n" + ClassicTests.FillBoard(3)
                    + "wait 8\nscreen\nclick DlgStepLimitVictory/Popup/Button_Close\nwait 1\nclick DlgLogin/Button_Entry/Button_StepLimitEntry\nwait 3\nscreen\n"
                    + "click DlgStepLimitLevel/Map/LevelList/Level2/ButtonLevel\nwait 2\nclick DlgStart/AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay\nwait 3\nplace 0 0\nwait 2\nscreen\n");
                string[] screens = screen.Split("--\n");
                // Level 1 opens with 20 steps and a target of 150.
                Assert.Contains("Label_StepCount: 20\n", screens[0]);
                Assert.Contains("LevelTarget/LabelTargetNum: [FFDC66]Target [-] 150\n", screens[0]);
                Assert.Contains("[DlgStepLimitVictory]", screens[1]);
                // The gold from the win also shows on the map screen checked below.
                Assert.Contains("Label_GetGold: 10\n", screens[1]);
                // Playing the level took one energy.
                Assert.Contains("Label_EnergyCount: 9\n", screens[2]);
                Assert.Contains("LabelGold: 10\n", screens[2]);
                // After the win, levels 1, 2 and 3 each show a different icon sprite.
                Assert.Contains("Level1/SpriteBg (levelicon_03)", screens[2]);
                Assert.Contains("Level2/SpriteBg (levelicon_01)", screens[2]);
                Assert.Contains("Level3/SpriteBg (levelicon_02)", screens[2]);
                // The next level takes drops.
                Assert.Contains("Label_StepCount: 19\n", screens[3]);
            }
        }

        [Fact]
        public void LevelLostWhenStepsRunOutAndMoreAreRefused()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // A player who has reached level 10 with no board saved from level 9.
                File.AppendAllText(Path.Combine(run.DataDir, "playerprefs.txt"), "i\tNextLevel\t10\n");
                // Opens level 10 through the DlgStart play button, then plays a fixed drop list
                // whose "w" tokens add extra waits while a gift plays. The first dump comes after
                // the steps run out; the second comes after the tip is closed with Button_Close.
                string screen = run.Run(OpenMap + "click DlgStepLimitLevel/Map/LevelList/Level10/ButtonLevel\nwait 2\n"
                    + "click DlgStart/AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay\n" + GuideInLevel
                    + Drops("w -3,0 -3,1 -3,2 -3,3 -2,-1 -3,3 -2,2 0,-3 0,0 0,3 1,-3 0,3 3,-1 1,2 -1,3 2,1 -3,1 -1,3 w 0,0 -3,2 -3,1 -1,-2 3,-3 -3,2 -2,0 -2,3 -1,-1 3,0 3,-3 0,-1 3,-3 3,0 -2,3 2,-1 1,-1 3,0 3,-3 -2,3 -1,1 w -3,2 0,0 -2,3 0,1 w w -3,3 0,0 0,2 0,3 1,1 3,-3 2,-2 3,0 2,0 -2,1 1,-2 1,-1 -2,2 -1,0 0,3 1,0 -2,0 -1,1 -1,2 0,1")
                    + "screen\nclick DlgTip/AnchorMiddle/AnimationMiddle/Button_Close\nwait 3\nscreen\n");
                string[] screens = screen.Split("--\n");
                Assert.Contains("Out of steps!", screens[0]);
                // The out-of-steps tip offers its extra-steps option labelled 50 and "+5 steps".
                Assert.Contains("Button_EnumLabel_L: 50  +5 steps\n", screens[0]);
                Assert.Contains("Label_StepCount: 0\n", screens[0]);
                // Closing the tip without taking the offer leaves the lost dialog showing, with
                // the tip gone.
                Assert.Contains("[DlgStepLimitLost]", screens[1]);
                Assert.DoesNotContain("[DlgTip]", screens[1]);
            }
        }
    }
}
