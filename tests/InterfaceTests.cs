/*
 * Exercises the plug-in's interface hooks through game objects: the HUD rain meter's fade, whether
 * the sleep screen offers the passage button for a given slugcat, and which endgame ConsumeEndGame
 * returns and whether it marks that endgame consumed. Each test compares the result with an option
 * set against the result after the option scope closes.
 */
using System.Linq;
using SelraTor;
using Xunit;

public class InterfaceTests
{
    [Fact]
    public void AlwaysShowTimerKeepsTheCycleTimerShown()
    {
        _ = Host.Plugin;
        // Fade starts full. With the option on, one Update must leave it at 1; after the scope
        // closes, it drops below 1.
        var meter = new HUD.RainMeter(new HUD.HUD()) { fade = 1f };
        using (Host.Set(ModConfig.alwaysShowTimer, true))
        {
            meter.Update();
            Assert.Equal(1f, meter.fade);
        }
        meter.Update();
        Assert.True(meter.fade < 1f);
    }

    private static Menu.SleepAndDeathScreen SleepScreen(SlugcatStats.Name slugcat)
    {
        // Each call builds a new save and screen, so each assert reads the button as it is created
        // under the current option value.
        var save = new SaveState(slugcat, new PlayerProgression());
        save.deathPersistentSaveData.winState.endgameTrackers.Add(new WinState.EndgameTracker(WinState.EndgameID.Traveller, true));
        var screen = new Menu.SleepAndDeathScreen();
        screen.GetDataFromGame(new Menu.KarmaLadderScreen.SleepDeathScreenDataPackage(save));
        return screen;
    }

    [Theory]
    [InlineData("Red")]
    [InlineData("Saint")]
    public void UnrestrictedPassageOffersThePassageToHunterAndSaint(string slugcat)
    {
        _ = Host.Plugin;
        SlugcatStats.Name name = slugcat == "Red" ? SlugcatStats.Name.Red : MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint;
        // Hunter and Saint get no button by default but get one with the option on, while White's
        // screen has one after the option is restored.
        Assert.Null(SleepScreen(name).passageButton);
        using (Host.Set(ModConfig.unrestrictedPassage, true))
        {
            Assert.NotNull(SleepScreen(name).passageButton);
        }
        Assert.NotNull(SleepScreen(SlugcatStats.Name.White).passageButton);
    }

    [Fact]
    public void UnlimitedPassageConsumesNoneAndPicksAnEarnedPassage()
    {
        _ = Host.Plugin;
        var winState = new WinState();
        winState.endgameTrackers.Add(new WinState.EndgameTracker(WinState.EndgameID.Traveller, true));
        winState.endgameTrackers.Add(new WinState.EndgameTracker(WinState.EndgameID.Monk, false));
        winState.endgameTrackers.Add(new WinState.EndgameTracker(WinState.EndgameID.Scholar, true));
        using (Host.Set(ModConfig.unlimitedPassage, true))
        {
            // Each of twenty calls returns one of the two trackers built with true, never Monk,
            // and none of them is marked consumed.
            for (int i = 0; i < 20; i++)
            {
                WinState.EndgameID id = winState.ConsumeEndGame();
                Assert.True(id == WinState.EndgameID.Traveller || id == WinState.EndgameID.Scholar);
            }
            Assert.DoesNotContain(winState.endgameTrackers, t => t.consumed);
        }
        // With the option off, the first call returns Traveller, the first tracker, and marks it
        // consumed.
        Assert.Equal(WinState.EndgameID.Traveller, winState.ConsumeEndGame());
        Assert.True(winState.endgameTrackers[0].consumed);
    }
}
