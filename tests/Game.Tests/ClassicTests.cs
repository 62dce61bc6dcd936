/*
 * Tests the classic mode through PlayerRun: three drops that make one merge, and a game played
 * until the board fills and ends. FillBoard turns a number of sweeps into placement commands.
 * AdventureTests and SaveTests reuse it to fill a board.
 */
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class ClassicTests
    {
        const string ClassicStart = "wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\n";

        [Fact]
        public void FourTouchingTilesMergeIntoTheNextLevel()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // Drops at 0,0, then 1,-1, then 1,0, with one dump before the drops and one after.
                string screen = run.Run(ClassicStart + "screen\nplace 0 0\nwait 2\nplace 1 -1\nwait 2\nplace 1 0\nwait 3\nscreen\n");
                string[] screens = screen.Split("--\n");
                Assert.Contains("Label_Score: 0\n", screens[0]);
                // Before any drop the board is empty, and with the default seed 1 the first piece
                // is an L1 L2 pair.
                Assert.Contains("board: \npiece: L1 L2", screens[0]);
                // The pair of 1s joins the two 1s on the board; the new 2 lands where it was dropped.
                Assert.Contains("board: 0,-1 L2; 1,0 L2; 2,-1 L2\n", screens[1]);
                // A single merge scores 50, and because it is the first score it also sets the
                // best score.
                Assert.Contains("Label_Score: 50\n", screens[1]);
                Assert.Contains("Label_BestScore: [FFDC66]Best[-] 50\n", screens[1]);
            }
        }

        /// <summary>
        /// Tries every cell in turn until the board is full and the game ends.
        /// </summary>
        internal static string FillBoard(int rounds)
        {
            // Writes rounds × 37 placements. Dropping on an occupied cell only returns the piece
            // to the hand, so repeated sweeps keep trying cells until none is free.
            StringBuilder sb = new StringBuilder();
            for (int r = 0; r < rounds; r++)
            {
                for (int x = -3; x <= 3; x++)
                {
                    for (int y = -3; y <= 3; y++)
                    {
                        // Keeps the cells with |x+y| ≤ 3. Of the 49 (x,y) pairs in -3..3, twelve
                        // fail this test (x+y equal to 4, 5 or 6, or to -4, -5 or -6), which
                        // leaves the 37 cells of the radius-3 board.
                        if (System.Math.Abs(x + y) <= 3)
                        {
                            sb.Append("place " + x + " " + y + "\nwait 0.3\n");
                        }
                    }
                }
            }
            return sb.ToString();
        }

        [Fact]
        public void FullBoardEndsTheGameWithScoreGoldAndRecord()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // Forty sweeps make 1480 placements, and wait 8 gives the game-over dialog time to
                // appear before the dump.
                string screen = run.Run(ClassicStart + FillBoard(40) + "wait 8\nscreen\nclick DlgGameOver/Popup/Button_Close\nwait 1\nscreen\n");
                // Checks only the output from the first game-over dump onward. If the dialog never
                // appears, IndexOf returns -1 and Substring throws, which fails the test.
                string result = screen.Substring(screen.IndexOf("[DlgGameOver]"));
                Assert.Contains("Label_Score: 4115\n", result);
                // One gold for every 100 points.
                Assert.Contains("Label_GetGold: 41\n", result);
                Assert.Contains("SpriteNewRecored\n", result);
                Assert.Contains("[DlgLogin]", result);
                // After the dialog closes, the home screen shows the 41 gold that was earned.
                Assert.Contains("LabelGold: 41\n", result);
            }
        }
    }
}
