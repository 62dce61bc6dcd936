/*
 * Checks how the app starts. With no saved prefs it opens the tutorial with a fixed first board.
 * After the tutorial, the home screen can switch language and sound, and Escape asks to quit. The
 * second test reads the options file after the process exits, so the sound choice must be saved on
 * quit.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartOpensTheTutorial()
        {
            // AfterTutorial is not called, so no prefs file exists and the run is a first start.
            using (PlayerRun run = new PlayerRun())
            {
                string screen = run.Run("wait 1\nscreen\n");
                Assert.Contains("[DlgTutorial]", screen);
                Assert.Contains("[DlgController]", screen);
                Assert.DoesNotContain("[DlgLogin]", screen);
                // The tutorial board holds two L1 tiles and hands the player an L1 piece.
                Assert.Contains("board: -1,1 L1; 1,-1 L1", screen);
                Assert.Contains("piece: L1", screen);
                Assert.Contains("UmengEvent FirstStart", run.ReadData("player.log"));
                // The day of this first login is stored for the daily share reset.
                Assert.Contains("IsFirstLoginEveryDay", run.ReadData("playerprefs.txt"));
            }
        }

        [Fact]
        public void HomeScreenSwitchesLanguageAndSoundAndExitsSaved()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // The dumps come at: the home screen, after the left language choice, after the
                // right language choice, and the quit prompt after Escape. Confirming the prompt
                // ends the process, so the final "screen" prints nothing.
                string screen = run.Run(@"wait 1
screen
click DlgLogin/AnchorBottom/AnimationBottom/ButtonLanguage
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup_L
wait 1
screen
click DlgLogin/AnchorBottom/AnimationBottom/ButtonLanguage
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup_R
wait 1
screen
click DlgLogin/AnchorTopRight/AnimationTop/CheckBox_Sound
key escape
screen
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup
wait 1
screen
");
                string[] screens = screen.Split("--\n");
                Assert.Contains("[DlgLogin]", screens[0]);
                // With no saved wallet, the gold starts at 0.
                Assert.Contains("LabelGold: 0", screens[0]);
                Assert.Contains("Play Classic to earn Honey Gold!", screens[0]);
                // The left choice shows the same hint line in Chinese, and the right choice
                // restores the English line.
                Assert.Contains("玩经典模式赚取蜂蜜币！", screens[1]);
                Assert.Contains("Play Classic to earn Honey Gold!", screens[2]);
                Assert.Contains("Do you really want to quit the game?", screens[3]);
                // The confirmation quits: nothing after it is printed, and the options are saved.
                Assert.Equal(5, screens.Length);
                // The sound toggle made before Escape is written as mutesound 1.
                Assert.Contains("id=\"mutesound\"\nvalue=\"1\"", run.ReadData("config/user/useroptionscfg.xml"));
            }
        }
    }
}
