// Job 35 "Slugsomnia": Room.NowViewed (night lighting, region palettes, blacklists, weather, distortion)
// and the AboveCloudsView / RoofTopView IL hooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using SelraTor;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests what Room.NowViewed does to a room under Slugsomnia's cycle rolls, and the IL hooks of the
/// two sky scenes. A test sets a roll and may write files under world/, then View builds a game,
/// applies the roll and views the room once. Slugsomnia's private statics are written by
/// reflection, and Dispose puts them back.
/// </summary>
public class SlugsomniaRoomTests : OptionScope
{
    /// <summary>
    /// Both fields are private statics of Slugsomnia, reached by reflection so tests can set and
    /// read them.
    /// </summary>
    private static readonly FieldInfo OversleptField = typeof(Slugsomnia).GetField("overslept", BindingFlags.NonPublic | BindingFlags.Static);
    private static readonly FieldInfo NeedRefreshField = typeof(Slugsomnia).GetField("needRefresh", BindingFlags.NonPublic | BindingFlags.Static);
    private static readonly string[] ShaderNames = { "Bloom", "LevelHeat" };
    private readonly List<string> addedShaders = new List<string>();

    public SlugsomniaRoomTests()
    {
        _ = Host.Plugin;
        // Random day and night is on while snow chance is 0 and music override is off. The
        // placeholder Bloom and LevelHeat shaders are added only when missing, and the names are
        // recorded.
        Set(ModConfig.randomDayNight, true);
        Set(ModConfig.snowChance, 0f);
        Set(ModConfig.musicOverride, false);
        foreach (string name in ShaderNames)
            if (!Host.RainWorld.Shaders.ContainsKey(name))
            {
                Host.RainWorld.Shaders[name] = new FShader(name);
                addedShaders.Add(name);
            }
    }

    public override void Dispose()
    {
        // Reset overslept, needRefresh, weather and distortion so no roll leaks into the next
        // test. Only the shaders this instance added are removed, so shaders that were already
        // there stay.
        OversleptField.SetValue(null, false);
        NeedRefreshField.SetValue(null, false);
        Slugsomnia.weatherType = 0;
        Slugsomnia.realityDistorted = false;
        foreach (string name in addedShaders) Host.RainWorld.Shaders.Remove(name);
        base.Dispose();
    }

    /// <summary>
    /// Holds the roll that View writes into Slugsomnia's statics after the game is built.
    /// </summary>
    private (bool overslept, int weather, bool distorted) roll;

    /// <summary>The cycle's rolls; View sets them after the game's RainCycle has rolled its own.</summary>
    private void Roll(bool overslept, int weather = 0, bool distorted = false) => roll = (overslept, weather, distorted);

    /// <summary>A rainy room (intensity 0.8, danger Rain, palette 5) with one camera, viewed once.</summary>
    private Game View(Action<Room> prepare = null)
    {
        // needRefresh is read before the Game is built and written back after it. The roll's own
        // values are also written only after construction, so building the game cannot overwrite
        // them.
        bool refresh = (bool)NeedRefreshField.GetValue(null);
        var game = new Game();
        OversleptField.SetValue(null, roll.overslept);
        Slugsomnia.weatherType = roll.weather;
        Slugsomnia.realityDistorted = roll.distorted;
        NeedRefreshField.SetValue(null, refresh);
        // The camera gets a level sprite so weather such as the heat wave has a levelGraphic to
        // set a shader and alpha on.
        var cam = new RoomCamera(game.game, 0) { room = game.room, levelGraphic = new FSprite("Futile_White") };
        game.game.cameras = new[] { cam };
        RoomSettings s = game.room.roomSettings;
        s.parent = new RoomSettings(game.room, "parent", game.world.region, true, false, SlugcatStats.Timeline.White, game.game) { DangerType = RoomRain.DangerType.Rain };
        s.RainIntensity = 0.8f;
        s.Palette = 5;
        prepare?.Invoke(game.room);
        // Seed 99 before viewing, then require the state unchanged, so NowViewed's rolls leave the
        // global random state alone.
        UnityEngine.Random.InitState(99);
        UnityEngine.Random.State before = UnityEngine.Random.state;
        game.room.NowViewed();
        Assert.Equal(before, UnityEngine.Random.state);
        return game;
    }

    /// <summary>
    /// Single throws on zero or several matches, so every use also asserts exactly one
    /// DayNightSettings object.
    /// </summary>
    private static PlacedObject.DayNightData DayNight(Room room) =>
        (PlacedObject.DayNightData)room.roomSettings.placedObjects.Single(p => p.type == PlacedObject.Type.DayNightSettings).data;

    // --- night lighting and region palettes ---

    [Theory]
    [InlineData("SU_B02 : 50, 51, 52|SU_A01 : 30, 31, 32", 30, 31, 32)]
    [InlineData("SU_A01 : 30, 31, 32|MAIN : 40, 41, 42", 40, 41, 42)] // searched from the bottom
    [InlineData("MAIN : 40, 41, 42|SU_A01 : 30, 31, 32", 30, 31, 32)]
    [InlineData(null, 5, 9108, 9900)] // no region file: room palette kept, fallback dusk and night
    public void OversleptRoomGetsNightLightingAndTheRegionsPalettes(string file, int main, int dusk, int night)
    {
        // Each line reads "ROOM : main, dusk, night", and MAIN matches any room. Row one: only
        // SU_A01 matches, giving 30, 31, 32. Row three: both match and the later SU_A01 line wins.
        if (file != null) WriteFile("world/SU/slugsomnia.txt", file.Split('|'));
        Roll(true);
        // needRefresh starts true; after viewing it must be cleared and passed on as the camera's
        // dayNightNeedsRefresh.
        NeedRefreshField.SetValue(null, true);
        Game game = View();
        RoomSettings s = game.room.roomSettings;
        Assert.Equal(0.96f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight), 4);
        Assert.Equal(dusk, DayNight(game.room).duskPalette);
        Assert.Equal(night, DayNight(game.room).nightPalette);
        // The region's main palette replaces the room palette and its fade palette, and becomes
        // the camera's paletteA.
        Assert.Equal(main, s.Palette);
        Assert.Equal(main, s.fadePalette.palette);
        Assert.Equal(main, game.game.cameras[0].paletteA);
        Assert.True(game.game.cameras[0].dayNightNeedsRefresh);
        Assert.False((bool)NeedRefreshField.GetValue(null));
        // A room that had no night lighting gets clouds 0.875 and grime 0.1 with it.
        Assert.Equal(0.875f, s.Clouds, 4);
        Assert.Equal(0.1f, s.Grime, 4);
    }

    [Fact]
    public void ExistingNightLightingIsRaisedAndRepaletted()
    {
        WriteFile("world/SU/slugsomnia.txt", "MAIN : 30, 31, 32");
        Roll(true);
        Game game = View(prepare: room =>
        {
            // The room already has DayNight at 0.4, a DayNightSettings object and clouds 0.2.
            // Viewing must not add a second effect, but raises the amount to 0.96 and replaces
            // both palettes.
            room.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.DayNight, 0.4f));
            room.roomSettings.placedObjects.Add(new PlacedObject(PlacedObject.Type.DayNightSettings, new PlacedObject.DayNightData(null)));
            room.roomSettings.Clouds = 0.2f;
        });
        RoomSettings s = game.room.roomSettings;
        Assert.Single(s.effects, e => e.type == RoomSettings.RoomEffect.Type.DayNight);
        Assert.Equal(0.96f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight), 4);
        Assert.Equal(31, DayNight(game.room).duskPalette);
        Assert.Equal(32, DayNight(game.room).nightPalette);
        Assert.Equal(0.2f, s.Clouds, 4); // rooms that had night lighting keep their cloud cover
    }

    [Theory]
    [InlineData("palette_blacklist.txt", "SU_A01", false)]
    [InlineData("region_blacklist.txt", "SU", false)]
    [InlineData("palette_blacklist.txt", "SU_B02", true)]
    [InlineData("region_blacklist.txt", "SL", true)]
    public void PaletteAndRegionBlacklistsKeepTheRoomsDaylight(string list, string entry, bool night)
    {
        WriteFile("world/SU/slugsomnia.txt", "MAIN : 30, 31, 32");
        // The list holds an unrelated line plus the entry; a matching room name or region name
        // keeps daylight, and a non-matching one still gets night.
        WriteFile("world/slugsomnia/" + list, "XX_Z99", entry);
        Roll(true);
        Game game = View();
        RoomSettings s = game.room.roomSettings;
        Assert.Equal(night, s.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) > 0f);
        Assert.Equal(night, s.placedObjects.Any(p => p.type == PlacedObject.Type.DayNightSettings));
        Assert.Equal(night ? 30 : 5, s.Palette);
        // A blacklisted room keeps palette 5 while the camera's paletteA stays 0.
        Assert.Equal(night ? 30 : 0, game.game.cameras[0].paletteA);
    }

    [Fact]
    public void DisabledWeatherRegionKeepsNightLightingButGetsNoRain()
    {
        WriteFile("world/slugsomnia/disable_weather.txt", "SU");
        // Overslept with rain weather in a region listed in disable_weather.txt: night lighting is
        // added but there is no light rain and no wet terrain.
        Roll(true, weather: 1);
        Game game = View();
        RoomSettings s = game.room.roomSettings;
        Assert.True(s.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) > 0f);
        Assert.Equal(0f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain));
        Assert.False(s.wetTerrain);
    }

    [Fact]
    public void PlainCycleLeavesTheRoomAlone()
    {
        // Neither overslept nor weather nor distortion: no effects, no placed objects, palette 5
        // kept.
        Roll(false);
        Game game = View();
        Assert.Empty(game.room.roomSettings.effects);
        Assert.Empty(game.room.roomSettings.placedObjects);
        Assert.Equal(5, game.room.roomSettings.Palette);
    }

    // --- weather ---

    [Theory]
    [InlineData(1, "LightRain", 0.3f, 0.7f, 31)]
    [InlineData(2, "Coldness", 1f, 1f, 32)]
    [InlineData(3, "HeatWave", 0.06f, 0.38f, 33)]
    [InlineData(4, "GreenSparks", 0.3f, 1f, 31)]
    [InlineData(5, "Fog", 0.5f, 1f, 30)]
    [InlineData(6, "BulletRain", 0.01f, 0.06f, 32)]
    public void EachWeatherAddsItsEffectAndWeatherPalette(int weather, string effect, float min, float max, int palette)
    {
        // Each row gives a weather number, the effect it must add, the range that effect's amount
        // must fall in, and the palette expected on both the room and the camera.
        WriteFile("world/SU/slugsomnia.txt", "MAIN : 30, 31, 32");
        Roll(false, weather);
        Game game = View();
        Room room = game.room;
        RoomSettings s = room.roomSettings;
        // The effect type is looked up by name through the static field on RoomEffect.Type.
        var type = (RoomSettings.RoomEffect.Type)typeof(RoomSettings.RoomEffect.Type).GetField(effect).GetValue(null);
        Assert.Single(s.effects, e => e.type == type);
        Assert.InRange(s.GetEffectAmount(type), min - 0.0001f, max + 0.0001f);
        Assert.Equal(palette, s.Palette);
        Assert.Equal(palette, game.game.cameras[0].paletteA);
        // Weather without oversleeping adds no night lighting.
        Assert.Equal(0f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight));
        switch (weather)
        {
            case 1:
                Assert.True(s.wetTerrain);
                Assert.Equal(1f, s.Clouds, 4);
                break;
            case 2:
                Assert.Contains(room.updateList, o => o is ColdRoom);
                Assert.Contains(room.updateList, o => o is SnowSource);
                Assert.Contains(s.placedObjects, p => p.type == PlacedObject.Type.SnowSource);
                Assert.False(s.wetTerrain);
                break;
            case 3:
                Assert.Same(Host.RainWorld.Shaders["LevelHeat"], game.game.cameras[0].levelGraphic.shader);
                // The level graphic's alpha is half the heat-wave amount; an amount of 0.3 gives
                // 0.15.
                Assert.Equal(s.GetEffectAmount(type) / 2f, game.game.cameras[0].levelGraphic.alpha, 4);
                break;
            case 4:
                Assert.NotNull(room.lightning);
                Assert.Contains(room.updateList, o => o is GreenSparks);
                Assert.Contains(room.updateList, o => o is ElectricDeath);
                Assert.Equal(0.95f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.ExtraLoudThunder), 4);
                break;
            case 5:
                // Fog adds darkness at 0.33 of its own amount; fog at 0.6 gives 0.198.
                Assert.Equal(s.GetEffectAmount(type) * 0.33f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness), 4);
                Assert.Equal(0.9f, s.Clouds, 4);
                break;
            case 6:
                Assert.Equal(0.01f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.Coldness), 4);
                Assert.Contains(room.updateList, o => o is SnowSource);
                Assert.True(s.wetTerrain);
                break;
        }
    }

    [Fact]
    public void WeatherValuesRepeatForTheSameRoomAndCycle()
    {
        // Two separate games viewed with the same roll and the same seed must give the same rain
        // amount.
        Roll(false, 1);
        float first = View().room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain);
        float second = View().room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain);
        Assert.Equal(first, second);
    }

    [Fact]
    public void WeatherBlacklistedRoomGetsNoRainEffect()
    {
        // A weather-blacklisted room loses only the light-rain effect and keeps wet terrain.
        WriteFile("world/slugsomnia/weather_blacklist.txt", "SU_A01");
        Roll(false, 1);
        Game game = View();
        Assert.Equal(0f, game.room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain));
        Assert.True(game.room.roomSettings.wetTerrain); // the rest of the rain weather still applies
    }

    // --- distortion ---

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DistortionAddsHueDesaturationBloomAndParticles(bool shelter)
    {
        Roll(false, distorted: true);
        // A shelter gets everything but the fairy particles, which need both the effect and the
        // settings object.
        Game game = View(prepare: room => room.abstractRoom.shelter = shelter);
        RoomSettings s = game.room.roomSettings;
        RoomCamera cam = game.game.cameras[0];
        Assert.InRange(s.GetEffectAmount(RoomSettings.RoomEffect.Type.Hue), 0.05f, 0.95f);
        Assert.Equal(0.5f, s.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation), 4);
        float bloom = s.GetEffectAmount(RoomSettings.RoomEffect.Type.Bloom);
        Assert.InRange(bloom, 0.05f, 0.25f);
        Assert.Same(Host.RainWorld.Shaders["Bloom"], cam.fullScreenEffect.shader);
        Assert.Equal(bloom, cam.lightBloomAlpha, 4);
        Assert.Equal(RoomSettings.RoomEffect.Type.Bloom, cam.lightBloomAlphaEffect);
        Assert.Equal(!shelter, s.GetEffectAmount(RoomSettings.RoomEffect.Type.FairyParticles) > 0f);
        Assert.Equal(!shelter, s.placedObjects.Any(p => p.type == PlacedObject.Type.FairyParticleSettings));
        if (!shelter)
        {
            var fairy = (PlacedObject.FairyParticleData)s.placedObjects.Single(p => p.type == PlacedObject.Type.FairyParticleSettings).data;
            // The particle hue span is exactly 0.1 wide.
            Assert.Equal(fairy.colorHmin + 0.1f, fairy.colorHmax, 4);
        }
        // A second view with the same roll must repeat the hue amount.
        Assert.Equal(s.GetEffectAmount(RoomSettings.RoomEffect.Type.Hue),
            View().room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Hue));
    }

    // --- IL hooks of the sky scenes ---

    [Theory]
    [InlineData("clouds", true, 0, true)]
    [InlineData("clouds", false, 0, false)]
    [InlineData("clouds", false, 24000, true)]
    [InlineData("rooftop", true, 0, true)]
    [InlineData("rooftop", false, 0, false)]
    [InlineData("rooftop", false, 24000, true)]
    public void SkySceneHooksStartNightWhenOversleptOrCycleOver(string scene, bool overslept, int timer, bool night)
    {
        // Builds the scene update's check: load this.room.world.rainCycle.timer and cycleLength
        // the same way, and branch with blt to the final ret past a nop. That is thirteen
        // instructions, and the hook must leave five: ldarg.0, a delegate at index 1, brtrue to
        // the same ret, the nop and the ret.
        MethodDefinition method = Cil.Method();
        ILProcessor il = method.Body.GetILProcessor();
        Instruction end = il.Create(OpCodes.Ret);
        FieldReference[] loads = { Cil.Field<UpdatableAndDeletable>("room"), Cil.Field<Room>("world"), Cil.Field<World>("rainCycle") };
        il.Emit(OpCodes.Ldarg_0);
        foreach (FieldReference f in loads) il.Emit(OpCodes.Ldfld, f);
        il.Emit(OpCodes.Ldfld, Cil.Field<RainCycle>("timer"));
        il.Emit(OpCodes.Ldarg_0);
        foreach (FieldReference f in loads) il.Emit(OpCodes.Ldfld, f);
        il.Emit(OpCodes.Ldfld, Cil.Field<RainCycle>("cycleLength"));
        il.Emit(OpCodes.Blt, end);
        il.Emit(OpCodes.Nop);
        il.Append(end);
        ILContext ctx = Cil.Run(method, scene == "clouds" ? Slugsomnia.AboveCloudsViewUpdateILHook : Slugsomnia.RoofTopViewUpdateILHook);
        var instrs = method.Body.Instructions;
        Assert.Equal(5, instrs.Count);
        Assert.Equal(OpCodes.Ldarg_0, instrs[0].OpCode);
        Assert.Equal(OpCodes.Brtrue, instrs[2].OpCode);
        Assert.Same(end, instrs[2].Operand);
        Assert.Equal(OpCodes.Nop, instrs[3].OpCode);

        // Per the rows, timer 24000 counts as past the cycle's end for the game's rain cycle,
        // while timer 0 does not.
        var game = new Game();
        game.world.rainCycle.timer = timer;
        OversleptField.SetValue(null, overslept);
        // The delegate emitted at index 1 is taken out and invoked directly on a view.
        Delegate check = ctx.GetDelegate(instrs[1]);
        BackgroundScene view = scene == "clouds" ? new AboveCloudsView() : new RoofTopView();
        // The view is added to the room first, so the delegate's room, world and rain cycle chain
        // reaches this game's cycle.
        game.room.AddObject(view);
        Assert.Equal(night, (bool)check.DynamicInvoke(view));
        if (scene == "clouds") Assert.IsType<Func<AboveCloudsView, bool>>(check);
        else Assert.IsType<Func<RoofTopView, bool>>(check);
    }
}
