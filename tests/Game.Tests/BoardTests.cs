using Xunit;

namespace Game.Tests
{
    public class BoardTests
    {
        const string ClassicStart = "wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\n";

        /// <summary>
        /// A pair is dropped only where both its tiles find a free board cell.
        /// </summary>
        [Fact]
        public void PairGoesOnTwoFreeCellsOnly()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                string[] screens = run.Run(ClassicStart + @"place 0 0
wait 2
screen
place 0 0
wait 1
screen
place 3 -3
wait 1
screen
place 0 -3
wait 2
screen
").Split("--\n");
                Assert.Contains("board: 0,-1 L2; 0,0 L1\npiece: L1 L2", screens[0]);
                // Over an occupied cell, and half off the board, the piece goes back to the hand.
                Assert.Contains("board: 0,-1 L2; 0,0 L1\npiece: L1 L2", screens[1]);
                Assert.Contains("board: 0,-1 L2; 0,0 L1\npiece: L1 L2", screens[2]);
                Assert.Contains("board: 0,-1 L2; 0,-3 L1; 0,0 L1; 1,-3 L2\n", screens[3]);
            }
        }
    }
}
