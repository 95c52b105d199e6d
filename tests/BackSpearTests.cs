/*
 * Tests stashing spears on a player's back by holding pick-up. With origTrioOverhaul on, three
 * spears go into the TrioOverhaul slot table and come back newest first. Without it, a second
 * stash draws the first spear back into another hand.
 */
using System.Linq;
using SelraTor;
using Xunit;

public class BackSpearTests
{
    // Holds pick-up until the hold completes, then lets go for a frame so interaction unlocks.
    private static void CompleteHold(Player player)
    {
        player.input[0].pckp = true;
        for (int i = 0; i < 22; i++) player.Update(true);
        player.input[0].pckp = false;
        player.Update(true);
    }

    [Fact]
    public void TrioOverhaulStashesThreeSpearsAndDrawsThemLastInFirstOut()
    {
        var game = new Game();
        Player player = game.Player();
        Spear[] spears = { game.Spear(), game.Spear(), game.Spear() };
        using (Host.Set(ModConfig.origTrioOverhaul, true))
        {
            player.spearOnBack = new Player.SpearOnBack(player);
            foreach (Spear spear in spears)
            {
                player.SlugcatGrab(spear, 0);
                CompleteHold(player);
            }
            Assert.True(TrioOverhaul.spearsTable.TryGetValue(player.spearOnBack, out Spear[] slots));
            Assert.Equal(spears, slots);
            Assert.All(player.grasps, g => Assert.Null(g));
            Assert.All(spears, s => Assert.Equal(Weapon.Mode.OnBack, s.mode));

            // With empty hands, a completed hold draws the most recently stashed spear, spears[2],
            // and empties its slot.
            CompleteHold(player);
            Assert.Same(spears[2], player.grasps[0].grabbed);
            player.ReleaseGrasp(0);
            CompleteHold(player);
            Assert.Same(spears[1], player.grasps[0].grabbed);
            // After two draws only the first spear is left, still in slot 0.
            Assert.Equal(new[] { spears[0], null, null }, slots);
        }
    }

    [Fact]
    public void WithoutTrioOverhaulTheBackHoldsOneSpear()
    {
        var game = new Game();
        Player player = game.Player();
        Spear first = game.Spear(), second = game.Spear();
        player.spearOnBack = new Player.SpearOnBack(player);
        player.SlugcatGrab(first, 0);
        CompleteHold(player);
        Assert.Same(first, player.spearOnBack.spear);
        player.SlugcatGrab(second, 0);
        CompleteHold(player);
        // Holding with a spear already on the back takes it out instead of stashing the new one,
        // leaving second in grasp 0 and first in grasp 1.
        Assert.Null(player.spearOnBack.spear);
        Assert.Equal(new PhysicalObject[] { second, first }, player.grasps.Select(g => g.grabbed));
    }
}
