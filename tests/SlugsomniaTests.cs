/*
 * Exercises the Slugsomnia rolls by building a RainCycle on a test Game and reading the mod's
 * private statics through reflection. The constructor sets a quiet baseline where every chance is
 * 0, and each test raises only the options it checks. Weather codes used throughout are 1 rain, 2
 * snow, 3 heat, 4 thunder, 5 fog and 6 hail. Later tests call Room.Loaded and Room.NowViewed with
 * a weather code already set, and the IL-hook tests run each hook on a small Cecil method, then
 * check the rewritten instructions and call the delegate it emitted. The overslept, weatherType,
 * realityDistorted and needRefresh statics outlive a test, so Dispose clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using SelraTor;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for every test and disposes it afterwards, so the constructor's
/// options and the Dispose cleanup wrap each test on its own.
/// </summary>
public class SlugsomniaTests : OptionScope
{
    /// <summary>
    /// The field is looked up once; the property below unboxes it on every read, so it shows
    /// whatever the most recent RainCycle construction left.
    /// </summary>
    private static readonly FieldInfo OversleptField = typeof(Slugsomnia).GetField("overslept", BindingFlags.NonPublic | BindingFlags.Static);
    private static bool Overslept => (bool)OversleptField.GetValue(null);

    public SlugsomniaTests()
    {
        // Reading Host.Plugin first gets the plug-in started, so its hooks are attached before any
        // cycle is built.
        _ = Host.Plugin;
        Set(ModConfig.randomDayNight, true);
        // With a grace period of 6, the tests use cycle 10 and up to get real rolls, and the grace
        // case below uses cycle 5 to stay plain.
        Set(ModConfig.gracePeriod, 6f);
        // All three chances start at 0, so no oversleep, weather or rare roll happens unless a
        // test raises them.
        Set(ModConfig.nightChance, 0f);
        Set(ModConfig.rainChance, 0f);
        Set(ModConfig.snowChance, 0f);
        Set(ModConfig.wakeTime, "dusk");
        Set(ModConfig.prefWeather, "random");
    }

    public override void Dispose()
    {
        base.Dispose();
        new Game(); // option off: a plain cycle resets the statics
        // A pending camera refresh from an overslept cycle would otherwise fire in the next test's
        // first NowViewed.
        typeof(Slugsomnia).GetField("needRefresh", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    private static RainCycle Cycle(Game game, bool glow = true)
    {
        // theGlow is written before the RainCycle is built because the rolls happen inside the
        // RainCycle constructor.
        game.save.theGlow = glow;
        return new RainCycle(game.world, 10f);
    }

    // --- RainCycle constructor ---

    [Theory]
    [InlineData("afternoon", 1460)]
    [InlineData("evening", 1750)]
    [InlineData("sunset", 1845)]
    [InlineData("dusk", 1940)]
    [InlineData("twilight", 2290)]
    [InlineData("night", 2540)]
    public void OversleepingAtChanceOneStartsAtTheWakeTimesCounter(string wake, int counter)
    {
        Set(ModConfig.nightChance, 1f);
        Set(ModConfig.wakeTime, wake);
        RainCycle cycle = Cycle(new Game());
        Assert.True(Overslept);
        // Each named wake time gives a fixed counter, from 1460 for afternoon up to 2540 for
        // night; the random test checks that same span.
        Assert.Equal(counter, cycle.dayNightCounter);
        // The sun-down start must fall between a third and two thirds of the cycle length,
        // truncated to whole frames.
        Assert.InRange(cycle.sunDownStartTime, (int)(cycle.cycleLength * 0.33f), (int)(cycle.cycleLength * 0.66f));
        Assert.Equal(0, Slugsomnia.weatherType);
        Assert.False(Slugsomnia.realityDistorted);
    }

    [Fact]
    public void RandomWakeTimeLiesBetweenAfternoonAndNight()
    {
        Set(ModConfig.nightChance, 1f);
        Set(ModConfig.wakeTime, "random");
        // Successive cycle numbers change the roll seed, so thirty cycles sample many different
        // random wake times.
        for (int c = 10; c < 40; c++)
        {
            RainCycle cycle = Cycle(new Game(cycle: c));
            Assert.True(Overslept);
            Assert.InRange(cycle.dayNightCounter, 1460, 2540);
        }
    }

    [Fact]
    public void NightChanceZeroNeverOversleeps()
    {
        // The wake time is set to night so that any stray oversleep would show up as a counter of
        // 2540 instead of 0.
        Set(ModConfig.wakeTime, "night");
        for (int c = 10; c < 30; c++)
        {
            RainCycle cycle = Cycle(new Game(cycle: c));
            Assert.False(Overslept);
            Assert.Equal(0, cycle.dayNightCounter);
        }
    }

    [Theory]
    [InlineData("rain", null, 1)]
    [InlineData("snow", null, 2)]
    [InlineData("heat", null, 3)]
    [InlineData("thunder", null, 4)]
    [InlineData("foggy", null, 5)]
    [InlineData("hail", null, 6)]
    [InlineData("rain", "Downpour", 0)]
    [InlineData("heat", "Flurry", 0)]
    [InlineData("hail", "Downpour", 6)]
    [InlineData("hail", "Flurry", 0)]
    [InlineData("foggy", "Flurry", 5)]
    public void PreferredWeatherIsUsedWhenTheWorldTypeAllowsIt(string pref, string worldType, int expected)
    {
        // Only the line for the session's slugcat, White here, decides the world type; the Red
        // line must be skipped. From these rows, Downpour rules out rain and Flurry rules out heat
        // and hail. When the preferred weather is not allowed, the result is 0, with no fallback
        // to another type.
        if (worldType != null) WriteFile("util/slugcats.txt", "Red : Past", "White : " + worldType);
        Set(ModConfig.rainChance, 1f);
        Set(ModConfig.prefWeather, pref);
        Cycle(new Game());
        Assert.Equal(expected, Slugsomnia.weatherType);
        Assert.False(Slugsomnia.realityDistorted);
    }

    [Theory]
    [InlineData(null, 0f, true, 1)]
    [InlineData("Flurry", 0f, true, 2)]
    [InlineData(null, 0f, false, 0)]
    [InlineData("Flurry", 1f, false, 2)] // only rain/snow/heat/hail on: none allowed in Flurry
    public void CommonRandomWeatherIsRainOrFlurrySnow(string worldType, float rare, bool rainOn, int expected)
    {
        // Flurry makes the common weather snow even with rain disabled (second and fourth rows).
        // With no world type and rain off, nothing is picked. snowChance is passed as the
        // rare-roll chance.
        if (worldType != null) WriteFile("util/slugcats.txt", "White : " + worldType);
        Set(ModConfig.rainChance, 1f);
        Set(ModConfig.snowChance, rare);
        Set(ModConfig.rainEnabled, rainOn);
        Set(ModConfig.stormEnabled, false);
        Set(ModConfig.fogEnabled, false);
        Set(ModConfig.distortionEnabled, false);
        if (rare > 0f) Set(ModConfig.hailEnabled, true);
        Cycle(new Game());
        Assert.Equal(expected, Slugsomnia.weatherType);
    }

    [Fact]
    public void RareRandomWeatherPicksOnlyEnabledAllowedTypes()
    {
        WriteFile("util/slugcats.txt", "White : Downpour");
        Set(ModConfig.rainChance, 1f);
        Set(ModConfig.snowChance, 1f);
        Set(ModConfig.distortionEnabled, false);
        Set(ModConfig.fogEnabled, false);
        var seen = new HashSet<int>();
        // Fifty seeds must produce both 4 and 6 and nothing else, because set equality fails on a
        // missing value as well as an extra one.
        for (int c = 10; c < 60; c++)
        {
            Cycle(new Game(cycle: c));
            seen.Add(Slugsomnia.weatherType);
        }
        Assert.Equal(new HashSet<int> { 4, 6 }, seen); // Downpour blocks snow and heat; fog off; rain never rare
    }

    [Theory]
    [InlineData("distortion", false, 0f, true)]
    [InlineData("random", true, 1f, true)]
    [InlineData("random", false, 1f, false)]
    [InlineData("random", true, 0f, false)]
    public void DistortionComesFromThePreferenceOrTheRareRoll(string pref, bool enabled, float rare, bool distorted)
    {
        Set(ModConfig.prefWeather, pref);
        Set(ModConfig.distortionEnabled, enabled);
        Set(ModConfig.snowChance, rare);
        bool any = false;
        // The loop stops at the first distorted cycle. rainChance stays at the baseline 0, so in
        // the second row the rare roll alone must produce the distortion.
        for (int c = 10; c < 60 && !any; c++)
        {
            Cycle(new Game(cycle: c));
            any = Slugsomnia.realityDistorted;
            // The distortion preference forces distortion on every cycle, even with
            // distortionEnabled false.
            if (pref == "distortion") Assert.True(any);
        }
        Assert.Equal(distorted, any);
    }

    [Fact]
    public void SameCycleSeedGivesSameRollsAndRandomStateIsRestored()
    {
        Set(ModConfig.nightChance, 0.5f);
        Set(ModConfig.rainChance, 0.5f);
        Set(ModConfig.snowChance, 0.5f);
        Set(ModConfig.wakeTime, "random");
        var first = new List<(bool, int, int, bool)>();
        for (int pass = 0; pass < 2; pass++)
        {
            for (int c = 10; c < 30; c++)
            {
                var game = new Game(cycle: c);
                // The global seed differs between the two passes, yet the rolls must match. This
                // shows the rolls come from the cycle number, and the state check shows the
                // constructor puts Unity's global random state back.
                UnityEngine.Random.InitState(777 + c + pass);
                UnityEngine.Random.State before = UnityEngine.Random.state;
                RainCycle cycle = Cycle(game);
                Assert.Equal(before, UnityEngine.Random.state);
                var roll = (Overslept, cycle.dayNightCounter, Slugsomnia.weatherType, Slugsomnia.realityDistorted);
                if (pass == 0) first.Add(roll);
                else Assert.Equal(first[c - 10], roll);
            }
        }
        // With 0.5 chances over twenty cycles, both outcomes must appear, so the matching above is
        // not just all-false against all-false.
        Assert.Contains(first, r => r.Item1);
        Assert.Contains(first, r => !r.Item1);
    }

    [Theory]
    [InlineData("arena")]
    [InlineData("grace")]
    [InlineData("off")]
    public void ArenaGracePeriodAndOptionOffLeaveTheCyclePlain(string why)
    {
        Set(ModConfig.nightChance, 1f);
        Set(ModConfig.rainChance, 1f);
        Set(ModConfig.prefWeather, "distortion");
        Cycle(new Game());
        // The first cycle shows these same options do oversleep and distort on an ordinary cycle.
        // That makes the cleared flags afterwards the work of the arena session, the grace period
        // or the switched-off option.
        Assert.True(Overslept && Slugsomnia.realityDistorted); // these options do roll past the grace period
        var game = new Game(cycle: why == "grace" ? 5 : 10);
        if (why == "arena") game.game.session = new ArenaGameSession();
        if (why == "off") Set(ModConfig.randomDayNight, false);
        game.save.theGlow = true;
        RainCycle cycle = new RainCycle(game.world, 10f);
        Assert.False(Overslept);
        Assert.Equal(0, Slugsomnia.weatherType);
        Assert.False(Slugsomnia.realityDistorted);
        // The plain cycle also resets the flags the previous cycle left set, which is what Dispose
        // relies on.
        Assert.Equal(0, cycle.dayNightCounter);
    }

    [Fact]
    public void ASafariCycleRollsFromTheSafariSeedAndItsRoomsLoadAndView()
    {
        Set(ModConfig.nightChance, 1f);
        Set(ModConfig.rainChance, 1f);
        Set(ModConfig.prefWeather, "rain");
        Set(ModConfig.wakeTime, "random");
        // Safari mode runs an arena session with safariMode set on the shared RainWorld. The
        // finally block resets it so later tests get story behaviour.
        WriteFile("util/slugcats.txt", "White : Downpour"); // no line matches when there is no story session
        var game = new Game();
        game.game.session = new ArenaGameSession { game = game.game };
        Host.RainWorld.safariMode = true;
        try
        {
            RainCycle cycle = new RainCycle(game.world, 10f);
            // The expected rolls are replayed by seeding with the private safariSeed and drawing
            // values in the order the constructor draws them.
            UnityEngine.Random.InitState((int)typeof(Slugsomnia).GetField("safariSeed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            // Without glow the threshold is 1 / 2.5 = 0.4, so oversleeping is not certain even at
            // nightChance 1. For example, a first draw of 0.3 oversleeps.
            bool overslept = UnityEngine.Random.value < 1f / 2.5f; // no story save, so no glow
            _ = UnityEngine.Random.value;
            _ = UnityEngine.Random.value;
            Assert.Equal(overslept, Overslept);
            if (overslept)
            {
                _ = UnityEngine.Random.value;
                // After skipping one value, the next draw picks the counter. A draw of 0.5 gives
                // Lerp(1460, 2540, 0.5) = 1460 + 0.5 × 1080 = 2000.
                Assert.Equal((int)Mathf.Lerp(1460, 2540, UnityEngine.Random.value), cycle.dayNightCounter);
            }
            // The rain preference holds because no world-type line applies outside a story
            // session. Loading and viewing the room afterwards must complete without throwing.
            Assert.Equal(1, Slugsomnia.weatherType);
            game.room.Loaded();
            game.game.cameras = new[] { new RoomCamera(game.game, 0) { room = game.room } };
            game.room.NowViewed();
        }
        finally
        {
            Host.RainWorld.safariMode = false;
        }
    }

    // --- Room.Loaded ---

    private Room SettingsRoom(Game game, float rain, string danger)
    {
        // The file says the danger type while the in-memory DangerType stays Rain. The snow tests
        // show the hook follows the file: a file saying None leaves the room alone.
        game.room.roomSettings.filePath = WriteFile("SU_A01_settings.txt", "Palette: 1", "DangerType: " + danger);
        game.room.roomSettings.RainIntensity = rain;
        game.room.roomSettings.DangerType = RoomRain.DangerType.Rain;
        return game.room;
    }

    /// <summary>
    /// Flood rooms end at 0.4 whether they start at 0.8 or 0.4. FloodAndRain ends at 0.72, nine
    /// tenths of 0.8. A plain Rain room keeps 0.8, and every row becomes a Blizzard.
    /// </summary>
    [Theory]
    [InlineData(0.8f, "Flood", 0.4f)]
    [InlineData(0.4f, "Flood", 0.4f)]
    [InlineData(0.8f, "FloodAndRain", 0.72f)]
    [InlineData(0.8f, "Rain", 0.8f)]
    public void SnowTurnsTheRoomsRainIntoABlizzard(float rain, string danger, float expected)
    {
        var game = new Game();
        Room room = SettingsRoom(game, rain, danger);
        Slugsomnia.weatherType = 2;
        room.Loaded();
        // The final argument compares to four decimal places.
        Assert.Equal(expected, room.roomSettings.RainIntensity, 4);
        Assert.Equal(DLCSharedEnums.RoomRainDangerType.Blizzard, room.roomSettings.DangerType);
    }

    [Theory]
    [InlineData("None", false)]
    [InlineData("Flood", true)]
    public void SnowLeavesDryRoomsAndSheltersAlone(string danger, bool shelter)
    {
        var game = new Game();
        Room room = SettingsRoom(game, 0.8f, danger);
        room.abstractRoom.shelter = shelter;
        Slugsomnia.weatherType = 2;
        room.Loaded();
        Assert.Equal(0.8f, room.roomSettings.RainIntensity, 4);
        Assert.Equal(RoomRain.DangerType.Rain, room.roomSettings.DangerType);
    }

    [Fact]
    public void HeatThinsRainAndGrowsInsects()
    {
        var game = new Game();
        Room room = SettingsRoom(game, 0.8f, "Flood");
        var s = room.roomSettings;
        s.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Flies, 0.4f));
        s.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Moth, 0.9f));
        s.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Fog, 0.4f));
        Slugsomnia.weatherType = 3;
        room.Loaded();
        // Heat halves the rain from 0.8 to 0.4 and raises the flies from 0.4 to 0.6. Moths start
        // at 0.9 but stop at 1 rather than going past it. Fog is left as is, and the danger type
        // does not become Blizzard.
        Assert.Equal(0.4f, s.RainIntensity, 4);
        Assert.Equal(0.6f, s.effects[0].amount, 4);
        Assert.Equal(1f, s.effects[1].amount, 4);
        Assert.Equal(0.4f, s.effects[2].amount, 4);
        Assert.Equal(RoomRain.DangerType.Rain, s.DangerType);
    }

    // --- Fog and music ---

    [Theory]
    [InlineData(5, 0.5f)]
    [InlineData(4, 1f)]
    public void FogHalvesVisualScore(int weather, float expected)
    {
        var game = new Game();
        var ai = new ArtificialIntelligence(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        Slugsomnia.weatherType = weather;
        // At the origin with zero distance, the unhooked score is 1 (thunder row), so fog's 0.5 is
        // an exact halving.
        Assert.Equal(expected, ai.VisualScore(Vector2.zero, 0f), 4);
    }

    /// <summary>
    /// With the override on, the drone volume is raised to at least 0.3, or 0.2 in shelters, and
    /// never lowered. Gates, and the override off, keep the room's own value.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, 0.1f, 0.3f)]
    [InlineData(true, true, false, 0.1f, 0.2f)]
    [InlineData(true, true, false, 0.25f, 0.25f)]
    [InlineData(true, false, true, 0.1f, 0.1f)]
    [InlineData(true, false, false, 0.5f, 0.5f)]
    [InlineData(false, false, false, 0.1f, 0.1f)]
    public void MusicOverrideRaisesTheDroneFloor(bool music, bool shelter, bool gate, float drone, float expected)
    {
        Set(ModConfig.musicOverride, music);
        var game = new Game();
        game.room.abstractRoom.shelter = shelter;
        game.room.abstractRoom.gate = gate;
        game.room.roomSettings.BkgDroneVolume = drone;
        game.room.NowViewed();
        Assert.Equal(expected, game.room.roomSettings.BkgDroneVolume, 4);
    }

    [Fact]
    public void AnOversleptCycleRefreshesTheFirstCameraOnceWhenARoomIsViewed()
    {
        Set(ModConfig.nightChance, 1f);
        var game = new Game();
        Cycle(game);
        game.game.cameras = new[] { new RoomCamera(game.game, 0) };
        // The first NowViewed after an overslept cycle flags camera 0. The second does not flag it
        // again, because the static request is used up once.
        game.room.NowViewed();
        Assert.True(game.game.cameras[0].dayNightNeedsRefresh);
        game.game.cameras[0].dayNightNeedsRefresh = false;
        game.room.NowViewed();
        Assert.False(game.game.cameras[0].dayNightNeedsRefresh);
    }

    [Fact]
    public void ARegionFileWithoutTheRoomOrMainLineLeavesThePalettesAndTheRoomLoads()
    {
        Set(ModConfig.nightChance, 1f);
        // The region file only names another room and has no main line. The palette therefore
        // stays 7, while a DayNight effect above 0 shows the room still got its night setup.
        WriteFile("world/SU/slugsomnia.txt", "SU_OTHER : 1, 2, 3");
        var game = new Game();
        Cycle(game);
        game.game.cameras = new[] { new RoomCamera(game.game, 0) };
        game.room.roomSettings.Palette = 7;
        game.room.NowViewed();
        Assert.Equal(7, game.room.roomSettings.Palette);
        Assert.True(game.room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) > 0f);
    }

    [Fact]
    public void IncrementVectorXYMovesTheCallersVector()
    {
        Vector2 position = new Vector2(200f, 100f);
        // Vector2 is a struct, so the shift from (200, 100) to (250, 125) reaches the caller only
        // through the ref parameter.
        ZenveMex.IncrementVectorXY(ref position, 50f, 25f);
        Assert.Equal(new Vector2(250f, 125f), position);
    }

    // --- IL hooks ---

    private static readonly MethodReference RoomGetter = new MethodReference("get_room", Cil.Type<Room>(), Cil.Type<RoomCamera>()) { HasThis = true };

    [Theory]
    [InlineData(true, 0, 0f)]
    [InlineData(false, 3, 0f)]
    [InlineData(false, 0, 1f)]
    public void RainbowHookHidesTheRainbowWhenOversleptOrWeather(bool overslept, int weather, float expected)
    {
        MethodDefinition method = Cil.Method();
        ILProcessor il = method.Body.GetILProcessor();
        // Only the constant 0.75 set among nops matters here. After the hook, just ldarg.0, an
        // emitted delegate call, pop and ret remain, so the constant has been swapped for a
        // per-rainbow computation.
        for (int i = 0; i < 5; i++) il.Emit(OpCodes.Nop);
        il.Emit(OpCodes.Ldc_R4, 0.75f);
        for (int i = 0; i < 7; i++) il.Emit(OpCodes.Nop);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
        ILContext ctx = Cil.Run(method, Slugsomnia.RainbowUpdateILHook);
        var instrs = method.Body.Instructions;
        Assert.Equal(4, instrs.Count);
        Assert.Equal(OpCodes.Ldarg_0, instrs[0].OpCode);
        Assert.Equal(OpCodes.Pop, instrs[2].OpCode);

        var game = new Game();
        game.world.rainCycle.timer = 1200; // halfway through start-up: brightness 1
        var rainbow = new Rainbow();
        game.room.AddObject(rainbow);
        OversleptField.SetValue(null, overslept);
        Slugsomnia.weatherType = weather;
        // The instruction at index 1 is the emitted delegate call. The test takes the delegate out
        // and calls it directly on a live rainbow.
        var brightness = (Func<Rainbow, float>)ctx.GetDelegate(instrs[1]);
        // The lower slack of 0.1 lets an unhidden rainbow pass with brightness a little under 1. A
        // hidden rainbow may only come in at 0 or just above it.
        Assert.InRange(brightness(rainbow), expected - 0.1f, expected + 0.001f);
    }

    [Fact]
    public void CreatureInDenHookMovesDenTimeTo2300()
    {
        MethodDefinition method = Cil.Method();
        ILProcessor il = method.Body.GetILProcessor();
        il.Emit(OpCodes.Ldnull);
        // Only the rewritten list is checked and the method is never run. The hook must leave the
        // count at seven and turn the 600 that follows the dayNightCounter conversion into 2300.
        il.Emit(OpCodes.Ldfld, Cil.Field<RainCycle>("dayNightCounter"));
        il.Emit(OpCodes.Conv_R4);
        il.Emit(OpCodes.Ldc_R4, 600f);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
        Cil.Run(method, Slugsomnia.CreatureInDenUpdateILHook);
        var instrs = method.Body.Instructions;
        Assert.Equal(7, instrs.Count);
        Assert.Equal(OpCodes.Conv_R4, instrs[2].OpCode);
        Assert.True(instrs[3].MatchLdcR4(2300f));
    }

    [Theory]
    [InlineData(true, 0, true)]
    [InlineData(false, 0, false)]
    [InlineData(false, 24000, true)]
    public void RoomDayNightHookStartsNightWhenOversleptOrCycleOver(bool overslept, int timer, bool night)
    {
        MethodDefinition method = Cil.Method();
        ILProcessor il = method.Body.GetILProcessor();
        // The ret is created first so the bge can branch to it, and it is appended last.
        Instruction end = il.Create(OpCodes.Ret);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, RoomGetter);
        il.Emit(OpCodes.Ldfld, Cil.Field<Room>("world"));
        il.Emit(OpCodes.Ldfld, Cil.Field<World>("rainCycle"));
        il.Emit(OpCodes.Ldfld, Cil.Field<RainCycle>("timer"));
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, RoomGetter);
        il.Emit(OpCodes.Ldfld, Cil.Field<Room>("world"));
        il.Emit(OpCodes.Ldfld, Cil.Field<World>("rainCycle"));
        il.Emit(OpCodes.Ldfld, Cil.Field<RainCycle>("cycleLength"));
        il.Emit(OpCodes.Bge, end);
        il.Emit(OpCodes.Nop);
        il.Append(end);
        // The hook turns the timer-against-cycleLength comparison into a delegate that takes the
        // camera. Its brtrue keeps the same target the bge had.
        ILContext ctx = Cil.Run(method, Slugsomnia.RoomDayNightUpdateILHook);
        var instrs = method.Body.Instructions;
        Assert.Equal(5, instrs.Count);
        Assert.Equal(OpCodes.Ldarg_0, instrs[0].OpCode);
        Assert.Equal(OpCodes.Brtrue, instrs[2].OpCode);
        Assert.Same(end, instrs[2].Operand);

        var game = new Game();
        var cam = new RoomCamera(game.game, 0);
        cam.room = game.room;
        game.world.rainCycle.timer = timer;
        OversleptField.SetValue(null, overslept);
        var check = (Func<RoomCamera, bool>)ctx.GetDelegate(instrs[1]);
        // Night starts either when overslept or when the timer reaches the cycle length; the 24000
        // timer covers the second case.
        Assert.Equal(night, check(cam));
    }
}
