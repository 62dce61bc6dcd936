/*
 * Checks the paid board tools in classic mode. Destroy opens the clear-one tool, and tapcell taps
 * a board cell through the full-screen tool overlay. The tests follow gold and tool prices: a use
 * is charged only when a tile is removed, the next price doubles until a restart, and use is
 * refused when gold is short.
 */
using Xunit;

namespace Game.Tests
{
    public class ToolTests
    {
        /// <summary>
        /// With seed 1, this single drop leaves L2 at 0,-1 and L1 at 0,0.
        /// </summary>
        const string ClassicWithOneDrop = "wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nplace 0 0\nwait 2\n";
        const string Destroy = "click DlgController/AnchorBottomLeft/Items/Button_Destroy\nwait 1\n";

        [Fact]
        public void ClearOneRemovesTheTappedTileForGoldUntilRestart()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithGold(500))
            {
                // First makes the same merge as ClassicTests, which leaves three L2 tiles, then
                // clears the one at 0,-1.
                string[] screens = run.Run(ClassicWithOneDrop + "place 1 -1\nwait 2\nplace 1 0\nwait 3\n" + Destroy + @"tapcell DlgController/FullScreen_ItemUse 0 -1
wait 2
screen
click DlgTop/Anchor_TopRight/Button_Pause
click DlgPause/Anchor_Middle/Button_restart
wait 1
screen
click DlgTop/Anchor_TopRight/Button_Pause
click DlgPause/Anchor_Middle/Button_Home
wait 1
screen
").Split("--\n");
                // The tile at 0,-1 is gone, and the merge score of 50 is unchanged by the clear.
                Assert.Contains("board: 1,0 L2; 2,-1 L2\n", screens[0]);
                Assert.Contains("Label_Score: 50\n", screens[0]);
                // The next use of the same tool costs twice as much.
                Assert.Contains("LabelClearOneGoldNeed: 100\n", screens[0]);
                Assert.Contains("LabelChangeColorGoldNeed: 50\n", screens[0]);
                Assert.Contains("Label_Gold: 450\n", screens[0]);
                // A restart shows the new game's score and prices.
                Assert.Contains("board: \n", screens[1]);
                Assert.Contains("Label_Score: 0\n", screens[1]);
                Assert.Contains("LabelClearOneGoldNeed: 50\n", screens[1]);
                Assert.Contains("LabelGold: 450\n", screens[2]);
            }
        }

        [Fact]
        public void ClearOneOnAnEmptyCellWaitsForATile()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithGold(500))
            {
                // Presses the switch tool and taps 0,-1, then opens the clear-one tool and taps
                // the empty cell 1,1. The first dump shows the result of those taps; the second
                // follows a tap on the L1 at 0,0.
                string[] screens = run.Run(ClassicWithOneDrop + "click DlgController/AnchorBottomLeft/Items/Button_Switch\nwait 1\n"
                    + "tapcell DlgController/FullScreen_ItemUse 0 -1\nwait 1\n" + Destroy + @"tapcell DlgController/FullScreen_ItemUse 1 1
wait 2
screen
tapcell DlgController/FullScreen_ItemUse 0 0
wait 2
screen
").Split("--\n");
                // Nothing has changed yet and no gold was taken, because the tapped cell 1,1 is
                // empty.
                Assert.Contains("board: 0,-1 L2; 0,0 L1\n", screens[0]);
                Assert.Contains("Label_Gold: 500\n", screens[0]);
                // The tool, still waiting, removes the L1 at 0,0 and charges 50: 500 → 450.
                Assert.Contains("board: 0,-1 L2\n", screens[1]);
                Assert.Contains("Label_Gold: 450\n", screens[1]);
                // The tap on an empty cell must not log an exception.
                Assert.DoesNotContain("Exception", run.ReadData("player.log"));
            }
        }

        [Fact]
        public void ToolIsRefusedWhenGoldIsShort()
        {
            // Starts with 10 gold, less than the 50 a first use costs.
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithGold(10))
            {
                string[] screens = run.Run(ClassicWithOneDrop + Destroy + @"screen
tapcell DlgController/FullScreen_ItemUse 0 0
wait 2
screen
").Split("--\n");
                // Opening the tool with too little gold shows the shortage tip at once.
                Assert.Contains("Not enough Honey Gold", screens[0]);
                // A tap on 0,0 afterwards leaves the tile there and all 10 gold in place.
                Assert.Contains("board: 0,-1 L2; 0,0 L1\n", screens[1]);
                Assert.Contains("Label_Gold: 10\n", screens[1]);
            }
        }
    }
}
