/*
 * Covers the gold shop and energy, starting from saved state that WithGold and WithOptions write
 * before the run. The energy tests compare the countdown label with refills counted from a closing
 * time taken from the real clock, so one regex allows the few seconds a run takes. The Shop
 * fragment opens DlgBuyGold from the home screen.
 */
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// The home screen's Button_WatchAd opens the gold shop.
        /// </summary>
        const string Shop = "wait 1\nclick DlgLogin/Button_Entry/Button_WatchAd\nwait 1\n";

        [Fact]
        public void EnergyIsBoughtWithGold()
        {
            // Starts with 100 gold, which pays for one energy refill.
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithGold(100))
            {
                // Opening level 1 spends one energy, and the pause menu leads back to the map. The
                // dumps follow, in order: the level screen, the purchase of energy with gold, and
                // the home screen.
                string[] screens = run.Run(@"wait 1
click DlgLogin/Button_Entry/Button_StepLimitEntry
wait 2
click DlgTutorial/Mask
wait 1
click DlgTutorial/Mask
wait 1
click DlgStepLimitLevel/Map/LevelList/Level1/ButtonLevel
wait 2
click DlgStepLimitGame/Anchor_TopRight/Button_Pause
wait 1
click DlgPause/Anchor_Middle/Button_Map
wait 1
click DlgLogin/Button_Entry/Button_StepLimitEntry
wait 2
screen
click DlgStart/AnchorTopLeft/AnimationTop/Button_AddEnergy
wait 1
click DlgBuyEnergy/Anchor_BuyEnergy/Button_BuyEnergy
wait 2
screen
click DlgStart/AnchorBottom/AnimationBottom/ButtonHome
wait 1
screen
").Split("--\n");
                Assert.Contains("Label_EnergyCount: 9\n", screens[0]);
                // One point is missing, so the 6-minute refill countdown has just begun at 05:59.
                Assert.Contains("Label_Time: 05:59\n", screens[0]);
                // Buying refills energy to 10 and costs 50 gold: 100 → 50. With energy full, the
                // countdown reads Full.
                Assert.Contains("Label_EnergyCount: 10\n", screens[1]);
                Assert.Contains("Label_Time: Full\n", screens[1]);
                Assert.Contains("LabelGold: 50\n", screens[1]);
                // The home screen shows the same reduced gold.
                Assert.Contains("LabelGold: 50\n", screens[2]);
            }
        }

        [Fact]
        public void EnergyRefillsForTheTimeTheGameWasClosed()
        {
            // Five points left 20 minutes ago: three 6-minute refills, 4 minutes into the next.
            string closedAt = System.DateTime.Now.AddMinutes(-20).ToString("yyyy-MM-dd HH:mm:ss");
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithOptions(
                "<element id=\"energycount\" value=\"5\"/>\n<element id=\"lastrecordtime\" value=\"" + closedAt + "\"/>"))
            {
                string screen = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_StepLimitEntry\nwait 1\nscreen\n");
                // 20 minutes cover three 6-minute refills (18 minutes), so 5 + 3 = 8. That leaves
                // 2 minutes into the fourth, so about 4:00 remains, less the seconds the run
                // takes; hence the pattern 03:4x, 03:5x or 04:00.
                Assert.Contains("Label_EnergyCount: 8\n", screen);
                Assert.Matches("Label_Time: 0(3:[45]|4:00)", screen);
            }
            // One point short, 8 minutes ago: the refill fills it, and no countdown runs.
            closedAt = System.DateTime.Now.AddMinutes(-8).ToString("yyyy-MM-dd HH:mm:ss");
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithOptions(
                "<element id=\"energycount\" value=\"9\"/>\n<element id=\"lastrecordtime\" value=\"" + closedAt + "\"/>"))
            {
                string screen = run.Run("wait 1\nclick DlgLogin/Button_Entry/Button_StepLimitEntry\nwait 1\nscreen\n");
                // 9 + 1 reaches the cap of 10, so the label shows Full instead of a time.
                Assert.Contains("Label_EnergyCount: 10\n", screen);
                Assert.Contains("Label_Time: Full\n", screen);
            }
        }

        [Fact]
        public void UnpaidPackAddsNoGold()
        {
            // Starts with 30 gold, so any change to the gold shows clearly.
            using (PlayerRun run = new PlayerRun().AfterTutorial().WithGold(30))
            {
                // Taps the $4.99 pack. The failure tip appears in the second dump, and after the
                // tip and shop are closed the classic top bar is dumped.
                string[] screens = run.Run(Shop + @"screen
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_Buy3/Button_Price3
wait 1
screen
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_Close
click DlgLogin/Button_Entry/Button_ClassicEntry
wait 1
screen
").Split("--\n");
                Assert.Contains("Label_Price3: $4.99\n", screens[0]);
                Assert.Contains("Label_Title3: Honey Gold x600\n", screens[0]);
                Assert.Contains("The purchase failed.", screens[1]);
                // The failed payment leaves the saved 30 gold unchanged.
                Assert.Contains("Anchor_TopLeft/Label_Gold: 30\n", screens[2]);
                // The player's log must contain this marker from the payment call.
                Assert.Contains("BA any_pay", run.ReadData("player.log"));
            }
        }

        [Fact]
        public void FreeGoldAdGivesHundredGoldOncePerCooldown()
        {
            using (PlayerRun run = new PlayerRun().AfterTutorial())
            {
                // Takes the free gold once and then tries again at once. Each tip is closed before
                // the next tap, and the last two dumps show the home screen and the classic top
                // bar.
                string[] screens = run.Run(Shop + @"screen
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree
wait 1
screen
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree
wait 1
screen
click DlgTip/AnchorMiddle/AnimationMiddle/Button_EnumGroup
click DlgBuyGold/Anchor_BuyGold/ButtonGrid/Button_Close
wait 1
screen
click DlgLogin/Button_Entry/Button_ClassicEntry
wait 1
screen
").Split("--\n");
                // The daily count drops by one for the successful watch: 10/10 → 9/10.
                Assert.Contains("Label_WatchTimes: Left today: 10/10\n", screens[0]);
                Assert.Contains("You got 100 Honey Gold!", screens[1]);
                Assert.Contains("Label_WatchTimes: Left today: 9/10\n", screens[1]);
                // A second try inside the cool-down is turned away.
                Assert.Contains("Label_Countdown: 03:00\n", screens[2]);
                Assert.DoesNotContain("You got 100 Honey Gold!", screens[2]);
                // The home screen shows the new gold at once.
                Assert.Contains("LabelGold: 100\n", screens[3]);
                // The classic game's top bar also shows the 100 gold.
                Assert.Contains("Anchor_TopLeft/Label_Gold: 100\n", screens[4]);
            }
        }
    }
}
