/*
 * Checks that enabling attunement makes SpawnGhost accept 0 as its fourth argument, while 2 there
 * or a lowered second argument still blocks spawning.
 */
using SelraTor;
using Xunit;

public class WorldTweakTests
{
    [Fact]
    public void AttunementTreatsAnEchoNeverActivatedAsActivatedButKeepsTheKarmaRequirement()
    {
        _ = Host.Plugin;
        GhostWorldPresence.GhostID echo = GhostWorldPresence.GhostID.SI;
        // Baseline: 0 blocks spawning, 1 allows it.
        Assert.False(GhostWorldPresence.SpawnGhost(echo, 4, 4, 0, false));
        Assert.True(GhostWorldPresence.SpawnGhost(echo, 4, 4, 1, false));
        using (Host.Set(ModConfig.attunement, true))
        {
            Assert.True(GhostWorldPresence.SpawnGhost(echo, 4, 4, 0, false));
            Assert.False(GhostWorldPresence.SpawnGhost(echo, 1, 4, 0, false));
            // 2 still fails with attunement on.
            Assert.False(GhostWorldPresence.SpawnGhost(echo, 4, 4, 2, false));
        }
    }
}
