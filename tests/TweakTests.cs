// Tweaks-tab jobs that act on the player, the save and the room (JOBS.md 3-5, 7, 9-18, 30, 34), each run
// through the hooks the plug-in attached at start, then the rules those jobs rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoreSlugcats;
using SelraTor;
using UnityEngine;
using Xunit;

public class TweakTests
{
    private static readonly SlugcatStats.Name Saint = MoreSlugcatsEnums.SlugcatStatsName.Saint;
    private static readonly SlugcatStats.Name Artificer = MoreSlugcatsEnums.SlugcatStatsName.Artificer;

    /// <summary>
    /// With the multiplier at 1, the default slugcat's value of 0.6 shows unchanged. The player is
    /// built inside the using block because its stats are fixed when it is created.
    /// </summary>
    [Fact]
    public void DeepBreathingSetsLungCapacityOnNewPlayer()
    {
        var game = new Game();
        using (Host.Set(ModConfig.doubleBreath, true))
        using (Host.Set(ModConfig.breathMultiplier, 1f))
            Assert.Equal(0.6f, game.Player().slugcatStats.lungsFac, 4);
        using (Host.Set(ModConfig.doubleBreath, false))
            Assert.Equal(1f, game.Player().slugcatStats.lungsFac, 4);
    }

    [Theory]
    [InlineData("Yellow", false, 0.8f)]
    [InlineData("Yellow", true, 1f)]
    [InlineData("Rivulet", false, 0.1f)]
    [InlineData("Slugpup", false, 0.4f)]
    public void DeepBreathingUsesPerSlugcatValueDividedByMultiplier(string slugcat, bool mmfMonkBreath, float baseLungs)
    {
        // One game serves all rows; each player is made only after the options are set.
        var game = new Game();
        using (Host.Set(ModConfig.doubleBreath, true))
        using (Host.Set(ModConfig.breathMultiplier, 2f))
        using (Host.Set(MMF.cfgMonkBreathTime, mmfMonkBreath))
        {
            Player player = game.Player(new SlugcatStats.Name(slugcat));
            // With MMF's monk breath on, Yellow gets 1 whatever the multiplier. Otherwise the base
            // is divided, so Rivulet's 0.1 becomes 0.05.
            Assert.Equal(mmfMonkBreath ? 1f : baseLungs / 2f, player.slugcatStats.lungsFac, 4);
        }
    }

    [Fact]
    public void NoMoreBatgrabStopsAutoGrab()
    {
        // No Game is built here, so Host.Plugin is read to have the hooks in place before the
        // static stat method is called.
        _ = Host.Plugin;
        using (Host.Set(ModConfig.noBatflyGrab, true))
            Assert.False(SlugcatStats.AutoGrabBatflys(SlugcatStats.Name.White));
        using (Host.Set(ModConfig.noBatflyGrab, false))
            Assert.True(SlugcatStats.AutoGrabBatflys(SlugcatStats.Name.White));
    }

    [Fact]
    public void BackSpearForAllGivesNewPlayerASpearSlot()
    {
        var game = new Game();
        using (Host.Set(ModConfig.backSpearForAll, true))
            Assert.NotNull(game.Player().spearOnBack);
        using (Host.Set(ModConfig.backSpearForAll, false))
            Assert.Null(game.Player().spearOnBack);
    }

    [Fact]
    public void ChadGourmandClimbsFaster()
    {
        var game = new Game();
        var gourmand = MoreSlugcatsEnums.SlugcatStatsName.Gourmand;
        using (Host.Set(ModConfig.chadGourmand, true))
        {
            Player player = game.Player(gourmand);
            Assert.Equal(0.98f, player.slugcatStats.poleClimbSpeedFac);
            Assert.Equal(0.98f, player.slugcatStats.corridorClimbSpeedFac);
        }
        using (Host.Set(ModConfig.chadGourmand, false))
            Assert.Equal(1f, game.Player(gourmand).slugcatStats.poleClimbSpeedFac);
    }

    [Fact]
    public void ResilientSaintLowersBiteMultiplier()
    {
        var game = new Game(Saint);
        bool msc = ModManager.MSC;
        ModManager.MSC = true;
        try
        {
            Player saint = game.Player();
            using (Host.Set(ModConfig.resilientSaint, true))
                Assert.Equal(0.75f, saint.DeathByBiteMultiplier());
            using (Host.Set(ModConfig.resilientSaint, false))
                Assert.Equal(10f, saint.DeathByBiteMultiplier());
        }
        finally { ModManager.MSC = msc; }
    }

    [Fact]
    public void WinterCoatMakesPlayerColdImmuneBeforeRain()
    {
        var game = new Game();
        game.world.rainCycle.timer = 100;
        Player player = game.Player();
        // Timer 100 puts rain more than 1800 frames away, the window this option needs.
        Assert.True(game.world.rainCycle.TimeUntilRain > 1800);
        using (Host.Set(ModConfig.winterCoat, true))
        {
            player.HypothermiaUpdate();
            Assert.True(player.abstractCreature.HypothermiaImmune);
        }
        // The flag set in the first half is cleared so the second half can show that nothing sets
        // it again.
        player.abstractCreature.HypothermiaImmune = false;
        using (Host.Set(ModConfig.winterCoat, false))
        {
            player.HypothermiaUpdate();
            Assert.False(player.abstractCreature.HypothermiaImmune);
        }
    }

    [Fact]
    public void DeadlySpearsMultipliesPlayerBite()
    {
        var game = new Game();
        Player player = game.Player();
        using (Host.Set(ModConfig.biteDamage, 2.5f))
        {
            using (Host.Set(ModConfig.doubleDamage, true))
                Assert.Equal(2.5f, DamageDealt(game, player.mainBodyChunk, Creature.DamageType.Bite), 4);
            using (Host.Set(ModConfig.doubleDamage, false))
                Assert.Equal(1f, DamageDealt(game, player.mainBodyChunk, Creature.DamageType.Bite), 4);
        }
    }

    /// <summary>
    /// Each row gives damage from a base of 1. Player spears count 2×, player rocks 5×, and a
    /// scavenger's spear, a lizard's bite and a null source stay at 1.
    /// </summary>
    public static IEnumerable<object[]> DamageSources() => new[]
    {
        new object[] { "player spear", 2f },
        new object[] { "player rock", 5f },
        new object[] { "scavenger spear", 1f },
        new object[] { "lizard bite", 1f },
        new object[] { "no source", 1f },
    };

    [Theory]
    [MemberData(nameof(DamageSources))]
    public void DeadlySpearsMultipliesOnlyPlayerSpearRockAndBite(string source, float expected)
    {
        var game = new Game();
        Player player = game.Player();
        Spear spear = game.Spear();
        var rock = new Rock(game.Item(), game.world);
        var lizard = new Lizard(game.Creature(CreatureTemplate.Type.GreenLizard), game.world);
        var scav = new Scavenger(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        (BodyChunk chunk, Creature.DamageType type) hit = source switch
        {
            "player bite" => (player.mainBodyChunk, Creature.DamageType.Bite),
            "player spear" => (Thrown(spear, player), Creature.DamageType.Stab),
            "player rock" => (Thrown(rock, player), Creature.DamageType.Blunt),
            "scavenger spear" => (Thrown(spear, scav), Creature.DamageType.Stab),
            "lizard bite" => (lizard.firstChunk, Creature.DamageType.Bite),
            _ => (null, Creature.DamageType.Stab),
        };
        // The bite factor of 3 is set so the lizard-bite row shows it is not applied to non-player
        // bites.
        using (Host.Set(ModConfig.doubleDamage, true))
        using (Host.Set(ModConfig.biteDamage, 3f))
        using (Host.Set(ModConfig.spearDamage, 2f))
        using (Host.Set(ModConfig.rockDamage, 5f))
            Assert.Equal(expected, DamageDealt(game, hit.chunk, hit.type), 4);
    }

    [Fact]
    public void DeadlySpearsAppliesOnceToLizards()
    {
        var game = new Game();
        Spear spear = game.Spear();
        Thrown(spear, game.Player());
        var lizard = new Lizard(game.Creature(CreatureTemplate.Type.GreenLizard), game.world);
        ((HealthState)lizard.State).health = 10f;
        using (Host.Set(ModConfig.doubleDamage, true))
        using (Host.Set(ModConfig.spearDamage, 2f))
            lizard.Violence(spear.firstChunk, null, lizard.firstChunk, default, Creature.DamageType.Stab, 1f, 0f);
        // Health 8 means the factor 2 counted exactly once on the lizard. Counting it twice would
        // give 4 damage and leave 6.
        Assert.Equal(8f, ((HealthState)lizard.State).health, 4);
    }

    /// <summary>
    /// Violence sees the weapon's first chunk as its source, and thrownBy marks who threw it.
    /// </summary>
    private static BodyChunk Thrown(Weapon weapon, Creature by)
    {
        weapon.thrownBy = by;
        return weapon.firstChunk;
    }

    private static float DamageDealt(Game game, BodyChunk source, Creature.DamageType type)
    {
        // Each call makes a fresh scavenger with one chunk and 10 health. That chunk is passed as
        // the hit chunk, and the health lost is returned: a 2× spear leaves 8 and returns 2.
        var target = new Creature(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        target.bodyChunks = new[] { new BodyChunk(target, 0, default, 5f, 1f) };
        ((HealthState)target.State).health = 10f;
        target.Violence(source, null, target.firstChunk, default, type, 1f, 0f);
        return 10f - ((HealthState)target.State).health;
    }

    [Fact]
    public void AntacidCoatingBouncesPlayerOffAcid()
    {
        // The bounce counter, refill counter and cooldown are statics on PlayerTweaks, so they are
        // reset before, between and after the checks.
        ResetAcid();
        try
        {
            var game = new Game();
            Player player = AcidPlayer(game);
            using (Host.Set(ModConfig.acidResist, true))
            {
                player.Update(true);
                Assert.True(player.abstractCreature.lavaImmune);
                // A bounce makes the player immune to the acid for that frame, stuns it for 15
                // frames and sets an upward speed of 40.
                Assert.Equal(15, player.stun);
                Assert.Equal(40f, player.mainBodyChunk.vel.y, 3);
            }
            ResetAcid();
            Player other = AcidPlayer(game);
            using (Host.Set(ModConfig.acidResist, false))
            {
                other.Update(true);
                Assert.False(other.abstractCreature.lavaImmune);
                Assert.Equal(0, other.stun);
            }
        }
        finally { ResetAcid(); }
    }

    [Fact]
    public void AntacidCountsBouncesWithCooldownThenRefills()
    {
        ResetAcid();
        try
        {
            var game = new Game();
            Player player = AcidPlayer(game);
            using (Host.Set(ModConfig.acidResist, true))
            using (Host.Set(ModConfig.acidBounces, 2f))
            {
                // It is reset again inside the using block because ResetAcid reads
                // acidBounces.Value, which is 2 only from here on.
                ResetAcid();
                Dip(player, 1);
                Assert.Equal(1, AcidField("acidBounces"));
                Dip(player, 0);
                // After leaving the acid, dipping again within the 90-frame cooldown spends no
                // bounce.
                Dip(player, 1); // within the 90-frame cooldown: no bounce spent
                Assert.Equal(1, AcidField("acidBounces"));
                for (int i = 0; i < 100; i++) Dip(player, 0);
                Dip(player, 1);
                // After 100 frames out of the acid, the cooldown has passed and the last bounce is
                // spent.
                Assert.Equal(0, AcidField("acidBounces"));
                Dip(player, 1);
                Assert.False(player.abstractCreature.lavaImmune); // out of bounces: the acid acts
                // Three hundred frames out of the acid refill the counter to the option's 2.
                for (int i = 0; i < 300; i++) Dip(player, 0);
                Assert.Equal(2, AcidField("acidBounces"));
                Dip(player, 1);
                Assert.Equal(1, AcidField("acidBounces"));
                // Death refills the counter on the next frame instead of after the wait.
                player.Die();
                Dip(player, 0);
                Assert.Equal(2, AcidField("acidBounces"));
            }
        }
        finally { ResetAcid(); }
    }

    private static Player AcidPlayer(Game game)
    {
        // A lethal water object with half submersion puts the player in acid on its first Update.
        game.room.waterObject = new Water { WaterIsLethal = true };
        Player player = game.Player();
        player.Submersion = 0.5f;
        return player;
    }

    private static void Dip(Player player, float submersion)
    {
        // Clearing stun keeps the 15-frame stun from a bounce out of the next frame.
        player.Submersion = submersion;
        player.stun = 0;
        player.Update(true);
    }

    private static int AcidField(string name) =>
        (int)typeof(PlayerTweaks).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    private static void ResetAcid()
    {
        typeof(PlayerTweaks).GetField("acidBounces", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (int)ModConfig.acidBounces.Value);
        typeof(PlayerTweaks).GetField("acidResetCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(PlayerTweaks).GetField("bounceCooldown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
    }

    [Fact]
    public void GlowySlugStartsWithGlow()
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.startWithLight, true))
            Assert.True(new SaveState(SlugcatStats.Name.White, new PlayerProgression()).theGlow);
        using (Host.Set(ModConfig.startWithLight, false))
            Assert.False(new SaveState(SlugcatStats.Name.White, new PlayerProgression()).theGlow);
    }

    [Fact]
    public void EnlightenedSlugStartsWithMark()
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.startWithMark, true))
            Assert.True(new SaveState(SlugcatStats.Name.White, new PlayerProgression()).deathPersistentSaveData.theMark);
        using (Host.Set(ModConfig.startWithMark, false))
            Assert.False(new SaveState(SlugcatStats.Name.White, new PlayerProgression()).deathPersistentSaveData.theMark);
    }

    [Fact]
    public void KarmicBalanceSetsCapStartingKarmaAndFlower()
    {
        var game = new Game(SlugcatStats.Name.Red);
        Player hunter = game.Player();
        using (Host.Set(ModConfig.karmaOverride, 7))
        {
            using (Host.Set(ModConfig.karmicBalance, true))
            {
                // With karmaOverride 7, the karma cap and the starting karma both become 7. The
                // flower check uses a Hunter, the game's slugcat. With the option off, the game's
                // 4, 0 and false come back.
                Assert.Equal(7, new SaveState(SlugcatStats.Name.White, new PlayerProgression()).deathPersistentSaveData.karmaCap);
                Assert.Equal(7, SlugcatStats.SlugcatStartingKarma(SlugcatStats.Name.White));
                Assert.True(hunter.PlaceKarmaFlower);
            }
            using (Host.Set(ModConfig.karmicBalance, false))
            {
                Assert.Equal(4, new SaveState(SlugcatStats.Name.White, new PlayerProgression()).deathPersistentSaveData.karmaCap);
                Assert.Equal(0, SlugcatStats.SlugcatStartingKarma(SlugcatStats.Name.White));
                Assert.False(hunter.PlaceKarmaFlower);
            }
        }
    }

    [Theory]
    [InlineData("White", false, 2)]
    [InlineData("Saint", false, 4)]
    [InlineData("Artificer", false, 4)]
    [InlineData("Artificer", true, 2)]
    public void KarmicBalanceAtDefaultFourRaisesOnlySaintAndArtificer(string slugcat, bool altEnding, int expectedCap)
    {
        _ = Host.Plugin;
        // The game's own save gives cap 2 (and the alt ending) before the mod's handler sees it.
        On.SaveState.hook_ctor game = (orig, self, n, p) =>
        {
            orig(self, n, p);
            self.deathPersistentSaveData.karmaCap = 2;
            self.deathPersistentSaveData.altEnding = altEnding;
        };
        // Inserting at index 0 makes this handler the innermost one in the chain. The finally
        // block takes it out again so other SaveState tests see only the mod.
        InsertInnermost(typeof(On.SaveState.hook_ctor), game);
        try
        {
            using (Host.Set(ModConfig.karmicBalance, true))
            using (Host.Set(ModConfig.karmaOverride, 4))
            {
                var save = new SaveState(new SlugcatStats.Name(slugcat), new PlayerProgression());
                // At the default 4, a cap of 2 is raised only for Saint and for Artificer without
                // the alt ending; White keeps 2.
                Assert.Equal(expectedCap, save.deathPersistentSaveData.karmaCap);
            }
        }
        finally { RemoveHandler(typeof(On.SaveState.hook_ctor), game); }
    }

    /// <summary>
    /// HookChain is not public, so it is found by name in MonoMod's RuntimeDetour assembly.
    /// </summary>
    private static readonly Type HookChainType = typeof(MonoMod.RuntimeDetour.Hook).Assembly.GetType("MonoMod.RuntimeDetour.HookChain");

    /// <summary>
    /// The indexer throws when no handler exists for the key, so the plug-in must already have
    /// attached its handler.
    /// </summary>
    private static List<Delegate> Handlers(object key) =>
        ((Dictionary<object, List<Delegate>>)HookChainType.GetField("handlers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[key];

    /// <summary>
    /// The static built dictionary is cleared after every change to a handler list; the karma-cap
    /// test needs the inserted handler to take effect.
    /// </summary>
    private static void ClearBuilt() =>
        ((System.Collections.IDictionary)HookChainType.GetField("built", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();

    private static void InsertInnermost(object key, Delegate handler)
    {
        Handlers(key).Insert(0, handler);
        ClearBuilt();
    }

    private static void RemoveHandler(object key, Delegate handler)
    {
        Handlers(key).Remove(handler);
        ClearBuilt();
    }

    [Fact]
    public void SpecialSpearSpawnsAddSpearsOnGround()
    {
        using (Host.Set(ModConfig.spearSpawnMultiplier, 10f))
        using (Host.Set(ModConfig.explosiveChance, 1f))
        {
            Game game = SpearRoom();
            using (Host.Set(ModConfig.specialSpearSpawns, true))
                game.room.Loaded();
            var spears = game.abstractRoom.entities.OfType<AbstractSpear>().ToList();
            Assert.NotEmpty(spears);
            // Every spawned spear is explosive at y 1. The room for the second half is a new one
            // because Loaded had already added spears to the first.
            Assert.All(spears, s => Assert.True(s.explosive && s.pos.y == 1));

            game = SpearRoom();
            using (Host.Set(ModConfig.specialSpearSpawns, false))
                game.room.Loaded();
            Assert.Empty(game.abstractRoom.entities);
        }
    }

    [Fact]
    public void SpecialSpearSpawnsSetGameSpecialSpearChances()
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.explosiveChance, 0.5f))
        using (Host.Set(ModConfig.electricChance, 0.14f))
        {
            // The options are read on the game's own scale: explosive / 10, electric / 1.4.
            using (Host.Set(ModConfig.specialSpearSpawns, true))
            {
                // 0.5 / 10 gives 0.05 and 0.14 / 1.4 gives 0.1. With the option off, the game's
                // own 0.012 comes back.
                Assert.Equal(0.05f, SlugcatStats.SpearSpawnExplosiveRandomChance(SlugcatStats.Timeline.White), 4);
                Assert.Equal(0.1f, SlugcatStats.SpearSpawnElectricRandomChance(SlugcatStats.Timeline.White), 4);
            }
            using (Host.Set(ModConfig.specialSpearSpawns, false))
                Assert.Equal(0.012f, SlugcatStats.SpearSpawnExplosiveRandomChance(SlugcatStats.Timeline.White), 4);
        }
    }

    private static Game SpearRoom()
    {
        var game = new Game();
        // Full item density and spear chance mean any spawn in the room comes from the spear
        // option.
        game.room.roomSettings.RandomItemDensity = 1f;
        game.room.roomSettings.RandomItemSpearChance = 1f;
        return game;
    }

    [Fact]
    public void SimpleflipsJumpsOnKeyDown()
    {
        var game = new Game();
        Player player = game.Player();
        KeyCode key = ModConfig.player1BackflipButton.Value;
        try
        {
            using (Host.Set(ModConfig.simpleBackflip, true))
            {
                Standing(player);
                Input.SetKey(key, true);
                player.Update(true);
                Assert.Equal(1, player.jumps);
            }
            // The key-state arrays are static, so they are cleared before the option-off half.
            ResetFlipKeys();
            using (Host.Set(ModConfig.simpleBackflip, false))
            {
                Standing(player);
                player.Update(true);
                // The count stays at 1, meaning the still-held key adds no jump with the option
                // off.
                Assert.Equal(1, player.jumps);
            }
        }
        finally
        {
            Input.SetKey(key, false);
            ResetFlipKeys();
        }
    }

    [Fact]
    public void SimpleflipsActsOnlyOnKeyDownFrameAndSlidesInAir()
    {
        var game = new Game();
        Player player = game.Player();
        KeyCode key = ModConfig.player1BackflipButton.Value;
        ResetFlipKeys();
        try
        {
            using (Host.Set(ModConfig.simpleBackflip, true))
            {
                Input.SetKey(key, true);
                Standing(player);
                player.Update(true);
                Standing(player);
                player.Update(true); // key still held: no second jump
                Assert.Equal(1, player.jumps);

                Input.SetKey(key, false);
                // One frame with the key up lets the next press count as a new key-down.
                player.Update(true);
                player.standing = false;
                player.input[0].downDiagonal = player.flipDirection;
                player.canJump = 5;
                Input.SetKey(key, true);
                player.Update(true);
                // A key-down while airborne, holding the flip diagonal with jump frames left,
                // starts a belly slide instead of a jump.
                Assert.Equal(Player.AnimationIndex.BellySlide, player.animation);
                Assert.Equal(1, player.jumps);
            }
        }
        finally
        {
            Input.SetKey(key, false);
            ResetFlipKeys();
        }
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public void SimpleflipsPupsLocked(bool locked, int expectedJumps)
    {
        var game = new Game();
        Player pup = game.Player();
        pup.playerState.isPup = true;
        KeyCode key = ModConfig.player1BackflipButton.Value;
        ResetFlipKeys();
        try
        {
            using (Host.Set(ModConfig.simpleBackflip, true))
            using (Host.Set(ModConfig.flipsPupLock, locked))
            {
                Input.SetKey(key, true);
                Standing(pup);
                pup.Update(true);
                // The pup lock stops the flip for pups: 0 jumps when locked, 1 when not.
                Assert.Equal(expectedJumps, pup.jumps);
            }
        }
        finally
        {
            Input.SetKey(key, false);
            ResetFlipKeys();
        }
    }

    private static void Standing(Player player)
    {
        // Standing with five jump frames and no animation is the grounded state a key-down flip
        // needs.
        player.standing = true;
        player.canJump = 5;
        player.animation = Player.AnimationIndex.None;
    }

    private static void ResetFlipKeys()
    {
        // Both arrays are cleared in place so no key-held flag from an earlier test blocks a
        // key-down.
        Array.Clear(PlayerTweaks.jumpInitialized);
        Array.Clear(PlayerTweaks.jumpInput);
    }

    [Fact]
    public void InfinitePoisonRefillsStuckSpear()
    {
        var game = new Game();
        Spear spear = game.Spear();
        var target = new Creature(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        target.bodyChunks = new[] { new BodyChunk(target, 0, default, 5f, 1f) };
        spear.mode = Weapon.Mode.StuckInCreature;
        spear.stuckInChunk = target.firstChunk;
        spear.abstractSpear.poison = 0.5f;
        using (Host.Set(ModConfig.infinitePoison, true))
            spear.Update(true);
        // One Update of a stuck spear adds 1/280 of poison, from 0.5 to about 0.50357. With the
        // option off, a second Update leaves that value unchanged.
        Assert.Equal(0.5f + 1f / 280f, spear.abstractSpear.poison, 5);
        using (Host.Set(ModConfig.infinitePoison, false))
            spear.Update(true);
        Assert.Equal(0.5f + 1f / 280f, spear.abstractSpear.poison, 5);
    }
}
