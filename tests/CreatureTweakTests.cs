// Creature jobs (JOBS.md 6, 22-29) run through the hooks the plug-in attached at start, then the rules
// Stowaway Energizer and Breakable Barnacles rest on.
using System.Linq;
using MoreSlugcats;
using SelraTor;
using UnityEngine;
using Watcher;
using Xunit;

public class CreatureTweakTests
{
    private static readonly CreatureTemplate.Type Bug = new CreatureTemplate.Type("StowawayBug");

    [Fact]
    public void SlugCharismaRaisesEveryOpinionUpToCap()
    {
        var game = new Game();
        // Shyness starts at 0.05 so the test can see it driven to zero with the option on and left
        // alone with it off.
        var communities = new CreatureCommunities(game.game.session) { scavengerShyness = 0.05f };
        using (Host.Set(ModConfig.repGain, 0.08f))
        using (Host.Set(ModConfig.repCap, 0.25f))
        {
            using (Host.Set(ModConfig.monkRep, true))
            {
                // Four ticks at a gain of 0.08 add up to 0.32, more than the cap of 0.25, so
                // reading exactly 0.25 afterwards shows the clamp at work; three ticks would stop
                // at 0.24.
                communities.CycleTick(6, SlugcatStats.Name.White);
                communities.CycleTick(7, SlugcatStats.Name.White);
                communities.CycleTick(8, SlugcatStats.Name.White);
                communities.CycleTick(9, SlugcatStats.Name.White);
            }
            // Every community, region and player slot of the opinion array is checked, to four
            // decimal places.
            Assert.All(communities.playerOpinions.Cast<float>(), o => Assert.Equal(0.25f, o, 4));
            Assert.Equal(0f, communities.scavengerShyness, 4);

            // A second communities object starts from zero opinions, so one tick with the option
            // off must leave both the opinions and the shyness as built.
            var untouched = new CreatureCommunities(game.game.session) { scavengerShyness = 0.05f };
            using (Host.Set(ModConfig.monkRep, false))
                untouched.CycleTick(6, SlugcatStats.Name.White);
            Assert.All(untouched.playerOpinions.Cast<float>(), o => Assert.Equal(0f, o));
            Assert.Equal(0.05f, untouched.scavengerShyness);
        }
    }

    /// <summary>
    /// Cicadas at -1 are lifted to 0.2 and JetFish at -1 to 0, while a JetFish opinion that is
    /// already positive comes back unchanged.
    /// </summary>
    [Theory]
    [InlineData("Cicadas", -1f, 0.2f)]
    [InlineData("JetFish", -1f, 0f)]
    [InlineData("JetFish", 0.5f, 0.5f)]
    public void SlugCharismaKeepsCicadasJetFishAndWormsFromDislikingThePlayer(string community, float opinion, float expected)
    {
        var game = new Game();
        var id = new CreatureCommunities.CommunityID(community);
        var communities = new CreatureCommunities(game.game.session);
        // The first index is the community's Index minus one; the asserts below show that
        // LikeOfPlayer with region -1 and player 0 reads this slot.
        communities.playerOpinions[id.Index - 1, 0, 0] = opinion;
        // Before monkRep is set, the stored value comes back as written, so any difference in the
        // next read comes from the option.
        Assert.Equal(opinion, communities.LikeOfPlayer(id, -1, 0));
        using (Host.Set(ModConfig.monkRep, true))
            Assert.Equal(expected, communities.LikeOfPlayer(id, -1, 0), 4);
    }

    [Fact]
    public void SlugCharismaWorksOutScavengersInAnArtificerSave()
    {
        var game = new Game(MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Artificer);
        var communities = new CreatureCommunities(game.game.session);
        CreatureCommunities.CommunityID scavengers = CreatureCommunities.CommunityID.Scavengers;
        communities.playerOpinions[scavengers.Index - 1, 0, 0] = -0.5f;
        // ModManager.MSC is static game state, so its old value is kept and put back in finally
        // even if an assert throws.
        bool msc = ModManager.MSC;
        ModManager.MSC = true;
        try
        {
            // Difficulty 1 is set on the session before the read. The expected value is derived
            // with ExponentMap from the stored -0.5 over the range -1 to 1 with exponent 1.2, not
            // written as a literal.
            game.game.session.difficulty = 1f;
            using (Host.Set(ModConfig.monkRep, true))
                Assert.Equal(RWCustom.Custom.ExponentMap(-0.5f, -1f, 1f, 1.2f), communities.LikeOfPlayer(scavengers, -1, 0), 4);
            // Outside the option scope, the stored -0.5 is returned untouched.
            Assert.Equal(-0.5f, communities.LikeOfPlayer(scavengers, -1, 0));
        }
        finally
        {
            ModManager.MSC = msc;
        }
    }

    [Fact]
    public void LeechRepellentDropsPlayerPrey()
    {
        var game = new Game();
        Player player = game.Player();
        var leech = new Leech(game.Creature(new CreatureTemplate.Type("Leech")), game.world);
        // The player is set as prey directly. One Update(true) with the option on must clear it,
        // and with the option off must keep the same object.
        leech.huntPrey = player;
        using (Host.Set(ModConfig.leechRepellent, true))
            leech.Update(true);
        Assert.Null(leech.huntPrey);
        leech.huntPrey = player;
        using (Host.Set(ModConfig.leechRepellent, false))
            leech.Update(true);
        Assert.Same(player, leech.huntPrey);
    }

    [Fact]
    public void RespectfulWormsGrabPlayerSpearsOnlyWhenAngry()
    {
        var game = new Game();
        Player player = game.Player();
        // The scavenger serves only as a non-player interest for the last check.
        var scav = new Scavenger(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        AbstractCreature wormCrit = game.Creature(new CreatureTemplate.Type("GarbageWorm"));
        var worm = new GarbageWorm(wormCrit, game.world);
        var ai = new GarbageWormAI(wormCrit, game.world);
        using (Host.Set(ModConfig.respectfulWorms, true))
        {
            // The worm is not angry at the player, so the AI update must switch spear grabbing
            // off.
            Assert.False(WormGrabs(ai, worm, player));
            // Once the player is in angryAt, grabbing stays on.
            ai.angryAt.Add(player);
            Assert.True(WormGrabs(ai, worm, player));
            ai.angryAt.Clear();
            worm.grabSpears = false;
            // With a scavenger as the interest and grabbing starting off, the update turns it on,
            // so the option leaves non-player interests alone.
            Assert.True(WormGrabs(ai, worm, scav, false));
        }
        // With the option off, a player interest keeps grabbing on even though angryAt is empty.
        using (Host.Set(ModConfig.respectfulWorms, false))
            Assert.True(WormGrabs(ai, worm, player));
    }

    /// <summary>
    /// Sets grabSpears to the given start value, points the AI at the interest through a new
    /// tracker representation, runs one AI update and returns the flag it left. Each call therefore
    /// stands on its own.
    /// </summary>
    private static bool WormGrabs(GarbageWormAI ai, GarbageWorm worm, Creature interest, bool before = true)
    {
        worm.grabSpears = before;
        ai.currentInterest = new GarbageWormAI.CreatureInterest(new Tracker.CreatureRepresentation(interest.abstractCreature));
        ai.Update();
        return worm.grabSpears;
    }

    [Fact]
    public void WormgrassImmunityOnNewPlayer()
    {
        var game = new Game();
        // A new player is built inside each scope, so each assert sees the option value in force
        // when that player was made.
        using (Host.Set(ModConfig.grassImmunity, true))
            Assert.True(game.Player().Template.wormGrassImmune);
        using (Host.Set(ModConfig.grassImmunity, false))
            Assert.False(game.Player().Template.wormGrassImmune);
    }

    [Fact]
    public void RotproofLetsGoOfPlayers()
    {
        var game = new Game();
        Player player = game.Player();
        // The bulb, the eaten record and the little leg each hold the player. With the option on,
        // one update of each must drop the hold and record no nibble.
        var rot = new DaddyCorruption();
        var bulb = new DaddyCorruption.Bulb(rot) { eatChunk = player.mainBodyChunk };
        var eaten = new DaddyCorruption.EatenCreature(player);
        var leg = new DaddyCorruption.LittleLeg { grabChunk = player.mainBodyChunk };
        using (Host.Set(ModConfig.rotProof, true))
        {
            bulb.Update();
            eaten.Update();
            leg.Update(true);
        }
        Assert.Equal(0, rot.nibbles);
        Assert.Null(bulb.eatChunk);
        Assert.Null(eaten.creature);
        Assert.Null(leg.grabChunk);

        bulb.eatChunk = player.mainBodyChunk;
        eaten.creature = player;
        using (Host.Set(ModConfig.rotProof, false))
        {
            bulb.Update();
            eaten.Update();
        }
        // With the option off, the bulb nibbles once and the eaten creature's progression reaches
        // 0.01 after a single update; the leg is not rechecked here.
        Assert.Equal(1, rot.nibbles);
        Assert.Equal(0.01f, eaten.progression, 4);
    }

    [Fact]
    public void StowawayEnergizerWakesAboutHalfOfBugCycles()
    {
        var game = new Game();
        int awake = 0, awakeOff = 0;
        // Twenty entity ids times twenty cycles gives 400 checks. The band of 140 to 260 awake is
        // 35 to 65 percent, a range around half.
        for (int id = 1000; id <= 20000; id += 1000)
        {
            for (int cycle = 10; cycle < 30; cycle++)
            {
                // A new state is built for every check so nothing carries between calls, and the
                // same id and cycle are tried with the option on and off.
                using (Host.Set(ModConfig.stowAwake, true))
                    if (Stowaway(game, id).AwakeThisCycle(cycle)) awake++;
                using (Host.Set(ModConfig.stowAwake, false))
                    if (Stowaway(game, id).AwakeThisCycle(cycle)) awakeOff++;
            }
        }
        Assert.InRange(awake, 140, 260);
        // With the option off, no bug wakes in any of the 400 checks.
        Assert.Equal(0, awakeOff);
    }

    [Fact]
    public void StowawayEnergizerRepeatsPerBugAndCycleAndRestoresRandom()
    {
        var game = new Game();
        using (Host.Set(ModConfig.stowAwake, true))
        {
            for (int cycle = 10; cycle < 40; cycle++)
            {
                // Unity's Random gets a different seed each cycle, so a result that followed the
                // global generator would show up as a mismatch.
                Random.InitState(99 + cycle);
                Random.State before = Random.state;
                StowawayBugState first = Stowaway(game, 7);
                bool result = first.AwakeThisCycle(cycle);
                // Random.state must match its value before the call, so the check draws its
                // numbers without moving the game's generator.
                Assert.Equal(before, Random.state);
                // A second state for the same id must agree on both the awake result and the
                // digestion length.
                StowawayBugState second = Stowaway(game, 7);
                Assert.Equal(result, second.AwakeThisCycle(cycle));
                Assert.Equal(first.digestionLength, second.digestionLength);
                // When the bug is awake, its digestion length falls between 100 and 5999.
                if (result) Assert.InRange(first.digestionLength, 100, 5999);
            }
        }
    }

    private static StowawayBugState Stowaway(Game game, int id) => new StowawayBugState(game.Creature(Bug, id));

    [Fact]
    public void BreakableBarnaclesBreakAfterBluntThrows()
    {
        var game = new Game();
        Player player = game.Player();
        // This barnacle has the fixed id 3. The off case uses a second barnacle, because this one
        // may already have lost its shell.
        Barnacle barnacle = NewBarnacle(game, 3);
        using (Host.Set(ModConfig.breakableBarnacles, true))
        {
            // With the option on, thrown blunt hits must break the shell within one to four hits.
            int hits = HitsToBreak(barnacle, Thrown(game, player), Creature.DamageType.Blunt);
            Assert.InRange(hits, 1, 4);
        }
        Barnacle other = NewBarnacle(game, 3);
        using (Host.Set(ModConfig.breakableBarnacles, false))
            Assert.Equal(-1, HitsToBreak(other, Thrown(game, player), Creature.DamageType.Blunt));
    }

    [Fact]
    public void BarnacleShellStrengthFixedPerBarnacleAndCountsOnlyBluntThrows()
    {
        var game = new Game();
        Player player = game.Player();
        var scav = new Scavenger(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        using (Host.Set(ModConfig.breakableBarnacles, true))
        {
            // Thirty barnacles with ids 1 to 30 each break within one to four blunt hits, and at
            // least two of the counts differ, so shell strength varies between barnacles.
            var counts = Enumerable.Range(1, 30).Select(id => HitsToBreak(NewBarnacle(game, id), Thrown(game, player), Creature.DamageType.Blunt)).ToList();
            Assert.All(counts, c => Assert.InRange(c, 1, 4));
            Assert.True(counts.Distinct().Count() > 1);
            for (int id = 1; id <= 30; id++)
            {
                // Random is reseeded before each rebuild and its state checked afterwards, which
                // shows that building a barnacle draws nothing from the global generator.
                Random.InitState(5);
                Random.State before = Random.state;
                Barnacle again = NewBarnacle(game, id);
                Assert.Equal(before, Random.state);
                // The rebuilt barnacle with the same id needs the same number of hits even though
                // a scavenger throws this time, so strength follows the id, not the thrower.
                Assert.Equal(counts[id - 1], HitsToBreak(again, Thrown(game, scav), Creature.DamageType.Blunt));
            }
            // A stab, a rock with no thrower, and the player's own body chunk as the source must
            // each leave the shell on after six hits.
            Assert.Equal(-1, HitsToBreak(NewBarnacle(game, 4), Thrown(game, player), Creature.DamageType.Stab));
            Assert.Equal(-1, HitsToBreak(NewBarnacle(game, 4), Thrown(game, null), Creature.DamageType.Blunt));
            Assert.Equal(-1, HitsToBreak(NewBarnacle(game, 4), player.mainBodyChunk, Creature.DamageType.Blunt));
        }
    }

    /// <summary>
    /// The caller supplies the entity id, which is what makes shell strength repeatable between
    /// builds.
    /// </summary>
    private static Barnacle NewBarnacle(Game game, int id) => new Barnacle(game.Creature(new CreatureTemplate.Type("Barnacle"), id), game.world);

    /// <summary>
    /// Builds a rock credited to the given thrower, or to no one when null; its first chunk becomes
    /// the source of the hit.
    /// </summary>
    private static BodyChunk Thrown(Game game, Creature by) => new Rock(game.Item(), game.world) { thrownBy = by }.firstChunk;

    /// <summary>Hits until the shell breaks (at most 6), or -1 if it never does.</summary>
    private static int HitsToBreak(Barnacle barnacle, BodyChunk source, Creature.DamageType type)
    {
        for (int hit = 1; hit <= 6; hit++)
        {
            // Each hit deals 0.1 damage with no stun, no appendage and a default direction,
            // against the barnacle's first chunk; only the source and the damage type vary between
            // calls.
            barnacle.Violence(source, null, barnacle.firstChunk, default, type, 0.1f, 0f);
            if (!barnacle.hasShell) return hit;
        }
        return -1;
    }

    [Fact]
    public void BravePupsCannotPickUpPlayers()
    {
        var game = new Game();
        // The pup is made with the Slugpup name, and the other player is an ordinary one in the
        // same room.
        Player pup = game.Player(MoreSlugcatsEnums.SlugcatStatsName.Slugpup);
        Player other = game.Player();
        using (Host.Set(ModConfig.bravePups, true))
            Assert.False(pup.CanIPickThisUp(other));
        using (Host.Set(ModConfig.bravePups, false))
            Assert.True(pup.CanIPickThisUp(other));
    }

    [Fact]
    public void AntiSpywareStopsOverseerSpawns()
    {
        // Reading Host.Plugin runs Host's static constructor, so the plug-in is enabled before the
        // WorldLoader is built.
        _ = Host.Plugin;
        using (Host.Set(ModConfig.noGuidance, true))
            Assert.False(new WorldLoader().OverseerSpawnConditions(SlugcatStats.Name.White));
        using (Host.Set(ModConfig.noGuidance, false))
            Assert.True(new WorldLoader().OverseerSpawnConditions(SlugcatStats.Name.White));
    }
}
