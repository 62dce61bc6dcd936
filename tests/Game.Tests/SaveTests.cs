/*
 * Checks that state survives between separate player processes that share one DataDir. Whatever a
 * later run shows can only come from files an earlier run wrote. Each test writes or plays its
 * starting state, then starts a new run to see what loads. Later runs pass different seeds, which
 * changes the pieces drawn.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        [Fact]
        public void ClassicBoardAndScoreComeBackAfterQuitOnce()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // Repeats the merge from ClassicTests, then "quit" closes the player so it writes
                // its save.
                string before = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nplace 0 0\nwait 2\nplace 1 -1\nwait 2\nplace 1 0\nwait 3\nscreen\nquit\n");
                Assert.Contains("board: 0,-1 L2; 1,0 L2; 2,-1 L2\n", before);
                // The resumed game played to its end; the next classic game starts empty and is saved.
                string[] after = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nscreen\n" + ClassicTests.FillBoard(40)
                    + "wait 8\nclick DlgGameOver/Popup/Button_Close\nwait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nscreen\nplace 0 0\nwait 2\nquit\n", 2).Split("--\n");
                // Both the resumed score and the resumed board match what the first run left.
                Assert.Contains("Label_Score: 50\n", after[0]);
                Assert.Contains("board: 0,-1 L2; 1,0 L2; 2,-1 L2\n", after[0]);
                // The game started after the game over begins with no score and no tiles.
                Assert.Contains("Label_Score: 0\n", after[1]);
                Assert.Contains("board: \n", after[1]);
                string next = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nscreen\n", 3);
                // The one drop from the previous run comes back: an L1 at 0,0 with its partner L2
                // at -1,1.
                Assert.Contains("board: -1,1 L2; 0,0 L1\n", next);
            }
        }

        [Fact]
        public void SavedRowWithAMissingValueIsLeftOut()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // Builds a saved classic game by hand. islastgameover is 0, so the game is
                // resumed, and the second Row has no BombDir attribute.
                File.AppendAllText(Path.Combine(run.DataDir, "playerprefs.txt"), "i\tClassicStep\t3\n");
                run.WithOptions("<element id=\"islastgameover\" value=\"0\"/>");
                File.WriteAllText(Path.Combine(run.DataDir, "config", "user", "userclassicdata.xml"), "<root>\n<Map score=\"20\" remainstepcount=\"0\">\n"
                    + "<Row X=\"0\" Y=\"-1\" U=\"1\" Level=\"2\" BombType=\"0\" BombDir=\"0\"/>\n<Row X=\"1\" Y=\"0\" U=\"-1\" Level=\"3\" BombType=\"1\"/>\n</Map>\n</root>\n");
                string screen = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_ClassicEntry\nwait 1\nscreen\n");
                // The score loads from the Map element, and only the Row with every attribute
                // reaches the board.
                Assert.Contains("Label_Score: 20\n", screen);
                Assert.Contains("board: 0,-1 L2\n", screen);
            }
        }

        [Fact]
        public void GoldAndSoundAreKeptAfterRestart()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // This run takes the free ad gold (100), closes the tip and the shop, toggles
                // sound, then quits so the options are written.
                run.Run(@"wait 1
click DlgLogin/Button_Entry/Button_WatchAd
wait 1
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree
wait 1
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_Close
click DlgLogin/AnchorTopRight/AnimationTop/CheckBox_Sound
quit
");
                // Unity tells a starting app it has the focus; that keeps the saved sound choice.
                string after = run.Run("wait 1\nfocus true\nscreen\nquit\n");
                // Both the gold and the sound setting come back in the new process. The options
                // file stores mutesound as 1.
                Assert.Contains("LabelGold: 100\n", after);
                Assert.Contains("CheckBox_Sound [x]\n", after);
                Assert.Contains("id=\"mutesound\"\nvalue=\"1\"", run.ReadData("config/user/useroptionscfg.xml"));
            }
        }
    }
}
