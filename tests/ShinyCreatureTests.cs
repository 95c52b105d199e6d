// Job 36 "Shiny Spawns": a tool, a lizard, a creature and the mouse getters, the firecracker lumps, plus the vulture grub IL hook.
using System;
using System.Collections.Generic;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using SelraTor;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the shiny recolouring of spears, green lizards, cicadas, lantern mice, firecracker plants
/// and vulture grub lasers. Each painter helper builds one object for a given entity id, runs the
/// game's palette or getter code, and returns the colour it produced. Tests then compare that
/// colour with the game's own colour, or with a second paint of the same id.
/// </summary>
public class ShinyCreatureTests : OptionScope
{
    /// <summary>
    /// One fixed palette serves every paint so the colours can be compared. Its blackColor doubles
    /// as the plain colour expected from lizard heads and cicada eyes.
    /// </summary>
    private static readonly RoomPalette Palette = new RoomPalette { blackColor = new Color(0.1f, 0.1f, 0.1f), skyColor = new Color(0.5f, 0.6f, 0.7f), fogColor = new Color(0.3f, 0.3f, 0.3f) };

    public ShinyCreatureTests()
    {
        // The value is discarded; the property is read only so that the host is touched before any
        // option is set.
        _ = Host.Plugin;
        // The master switch and every kind toggle start on while every chance starts at zero, so a
        // test makes anything shiny only by raising a chance.
        Set(ModConfig.rareCreatures, true);
        Set(ModConfig.shinyFood, true);
        Set(ModConfig.shinyTools, true);
        Set(ModConfig.shinyLizards, true);
        Set(ModConfig.shinyCreatures, true);
        Set(ModConfig.shinyColorfulChance, 0f);
        Set(ModConfig.shinyVeryColorfulChance, 0f);
        Set(ModConfig.shinyAlbinoChance, 0f);
        Set(ModConfig.shinyLegendaryChance, 0f);
    }


    /// <summary>Runs an action between a seeded random state and a check that it was put back.</summary>
    private static T KeepingRandom<T>(Func<T> paint)
    {
        // Seeding 4242 before every paint lets two paints of the same id start from the same
        // state, so equal results show the colour comes from the id and not from leftover
        // randomness.
        UnityEngine.Random.InitState(4242);
        UnityEngine.Random.State before = UnityEngine.Random.state;
        T result = paint();
        // The recolouring must leave Unity's global random state exactly as it found it; a paint
        // that consumed draws would fail here.
        Assert.Equal(before, UnityEngine.Random.state);
        return result;
    }

    // --- the three kinds: colour painted by ApplyPalette for entity `id` ---

    private static Color PaintSpear(Game game, int id) => KeepingRandom(() =>
    {
        // The entity id is the only thing that varies between calls, so it is what any per-object
        // colour can be seeded from.
        var spear = new ExplosiveSpear(new AbstractSpear(game.world, null, new WorldCoordinate(0, 5, 1, -1), new EntityID(-1, id), true), game.world);
        var rCam = new RoomCamera(game.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(spear, rCam);
        spear.ApplyPalette(sLeaser, rCam, Palette);
        return spear.redColor;
    });

    private static Color PaintLizard(Game game, int id) => KeepingRandom(() =>
    {
        var lizard = new Lizard(game.Creature(CreatureTemplate.Type.GreenLizard, id), game.world);
        var graphics = new LizardGraphics(lizard);
        var rCam = new RoomCamera(game.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(graphics, rCam);
        graphics.ApplyPalette(sLeaser, rCam, Palette);
        // Only one head sprite is read; with chance zero it is expected to equal the palette's
        // blackColor.
        return sLeaser.sprites[graphics.SpriteHeadStart + 4].color;
    });

    private static Color PaintCicada(Game game, int id) => KeepingRandom(() =>
    {
        var cicada = new Cicada(game.Creature(CreatureTemplate.Type.Scavenger, id), game.world);
        var graphics = new CicadaGraphics(cicada);
        var rCam = new RoomCamera(game.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(graphics, rCam);
        graphics.ApplyPalette(sLeaser, rCam, Palette);
        return sLeaser.sprites[graphics.EyesASprite].color;
    });

    /// <summary>
    /// Any kind other than "tool" or "lizard" falls through to the cicada painter, so the
    /// "creature" rows test cicadas.
    /// </summary>
    private static Func<Game, int, Color> Painter(string kind) =>
        kind == "tool" ? PaintSpear : kind == "lizard" ? PaintLizard : PaintCicada;

    private static readonly Color GameRed = new Color(1f, 0f, 0f);

    /// <summary>
    /// Plain colour per kind: a spear's redColor stays pure red, while lizard heads and cicada eyes
    /// keep the palette's blackColor.
    /// </summary>
    private static Color GameColour(string kind) => kind == "tool" ? GameRed : Palette.blackColor;

    private void ChanceOne(string kind)
    {
        // Tools are made shiny through the colourful chance, lizards and creatures through the
        // albino chance.
        if (kind == "tool") Set(ModConfig.shinyColorfulChance, 1f);
        else Set(ModConfig.shinyAlbinoChance, 1f);
    }

    private static Configurable<bool> Toggle(string kind) =>
        kind == "tool" ? ModConfig.shinyTools : kind == "lizard" ? ModConfig.shinyLizards : ModConfig.shinyCreatures;

    [Theory]
    [InlineData("tool")]
    [InlineData("lizard")]
    [InlineData("creature")]
    public void AtChanceOneTheColourDiffersAndRepeatsForTheSameId(string kind)
    {
        ChanceOne(kind);
        var game = new Game();
        // Ids 1 to 5: each must move away from the game's colour, and painting the same id again
        // must give an identical colour.
        for (int id = 1; id < 6; id++)
        {
            Color first = Painter(kind)(game, id);
            Assert.NotEqual(GameColour(kind), first);
            Assert.Equal(first, Painter(kind)(game, id));
        }
    }

    [Fact]
    public void ColourfulSpearsDifferBetweenIds()
    {
        ChanceOne("tool");
        var game = new Game();
        var seen = new HashSet<Color>();
        // Five ids go into a set; a count above one shows colourful spears do not all share one
        // colour.
        for (int id = 1; id < 6; id++) seen.Add(PaintSpear(game, id));
        Assert.True(seen.Count > 1);
    }

    [Theory]
    [InlineData("tool")]
    [InlineData("lizard")]
    [InlineData("creature")]
    public void AtChanceZeroTheGamesColourStays(string kind)
    {
        var game = new Game();
        // With the constructor's zero chances every id from 1 to 5 keeps the game's colour.
        for (int id = 1; id < 6; id++) Assert.Equal(GameColour(kind), Painter(kind)(game, id));
    }

    [Theory]
    [InlineData("tool")]
    [InlineData("lizard")]
    [InlineData("creature")]
    public void EachToggleGatesOnlyItsOwnKind(string kind)
    {
        // Both chances go to 1, so whichever chance a kind uses is certain to fire.
        Set(ModConfig.shinyColorfulChance, 1f);
        Set(ModConfig.shinyAlbinoChance, 1f);
        var game = new Game();
        // Inside the using block only this kind's toggle is off, and the kind must stay plain.
        using (Host.Set(Toggle(kind), false))
            Assert.Equal(GameColour(kind), Painter(kind)(game, 3));
        // After the block the other two toggles are turned off with Set; the kind must now be
        // shiny, which shows its colour follows its own toggle and no other.
        foreach (string other in new[] { "tool", "lizard", "creature" })
            if (other != kind) Set(Toggle(other), false);
        Assert.NotEqual(GameColour(kind), Painter(kind)(game, 3));
    }

    [Fact]
    public void MasterSwitchOffKeepsEveryKindPlain()
    {
        Set(ModConfig.shinyColorfulChance, 1f);
        Set(ModConfig.shinyAlbinoChance, 1f);
        // With the master switch off, certain chances and all toggles on still leave every kind
        // plain.
        Set(ModConfig.rareCreatures, false);
        var game = new Game();
        foreach (string kind in new[] { "tool", "lizard", "creature" })
            Assert.Equal(GameColour(kind), Painter(kind)(game, 3));
    }

    /// <summary>
    /// Draws one frame at timeStacker 1 with a zero camera position and collects the colour of
    /// every lump sprite. The random state is checked around the draw so per-frame drawing cannot
    /// consume draws.
    /// </summary>
    private static Color[] DrawLumps(Game game, FirecrackerPlant plant)
    {
        var rCam = new RoomCamera(game.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(plant, rCam);
        UnityEngine.Random.State before = UnityEngine.Random.state;
        plant.DrawSprites(sLeaser, rCam, 1f, Vector2.zero);
        Assert.Equal(before, UnityEngine.Random.state);
        var colours = new Color[plant.lumps.Length];
        for (int i = 0; i < colours.Length; i++) colours[i] = sLeaser.sprites[plant.LumpSprite(i, 1)].color;
        return colours;
    }

    [Theory]
    [InlineData(1f)]
    [InlineData(0f)]
    public void FirecrackerLumpsKeepOneColourEveryFrameAndPlainPlantsKeepTheGames(float chance)
    {
        Set(ModConfig.shinyColorfulChance, chance);
        var game = new Game();
        // Blue marks the plant's own explode colour; plain lumps must show it and shiny lumps must
        // not.
        var plant = new FirecrackerPlant(game.Item(4), game.room) { explodeColor = Color.blue };
        // Seeded once only: DrawLumps proves the state is untouched, so the second draw starts
        // from the same state as the first.
        UnityEngine.Random.InitState(4242);
        Color[] first = DrawLumps(game, plant);
        // Two frames drawn in a row must give equal lump colours, so a shiny plant does not
        // flicker.
        Assert.Equal(first, DrawLumps(game, plant));
        if (chance == 0f) Assert.All(first, c => Assert.Equal(Color.blue, c));
        else Assert.DoesNotContain(Color.blue, first);
    }

    // --- Lantern mouse getters (new Hook on the property getters) ---

    private static readonly HSLColor MouseHsl = new HSLColor(0.3f, 0.8f, 0.5f);

    private static (Color body, Color decal, Color eyes) MouseColours(Game game, int id) => KeepingRandom(() =>
    {
        var mouse = new LanternMouse(game.Creature(CreatureTemplate.Type.Scavenger, id), game.world);
        // The mouse gets a fixed HSL colour, a fully lit room and a black blackColor, so the three
        // getters have known inputs.
        mouse.iVars.color = MouseHsl;
        var graphics = new MouseGraphics(mouse) { litRoom = 1f, blackColor = Color.black };
        return (graphics.BodyColor, graphics.DecalColor, graphics.EyesColor);
    });

    private static readonly Color PlainBody = MouseHsl.rgb;
    /// <summary>
    /// The plain decal sits halfway between the mouse colour and black.
    /// </summary>
    private static readonly Color PlainDecal = Color.Lerp(MouseHsl.rgb, Color.black, 0.5f);

    [Fact]
    public void ShinyMouseGettersGiveTheirOwnColoursTheSameForTheSameId()
    {
        // All three chances are 1, so the mouse is colourful, very colourful and albino at once.
        Set(ModConfig.shinyColorfulChance, 1f);
        Set(ModConfig.shinyVeryColorfulChance, 1f);
        Set(ModConfig.shinyAlbinoChance, 1f);
        var game = new Game();
        for (int id = 1; id < 5; id++)
        {
            var first = MouseColours(game, id);
            Assert.Equal(Color.Lerp(MouseHsl.rgb, Color.black, 0.6f), first.body); // lit room darkens the shiny body
            Assert.NotEqual(PlainDecal, first.decal);
            Assert.Equal(Color.red, first.eyes); // albino: red eyes while not charging
            // Tuple equality compares body, decal and eyes together for the repeat paint of the
            // same id.
            Assert.Equal(first, MouseColours(game, id));
        }
    }

    [Theory]
    [InlineData(false, true, 1f)]
    [InlineData(true, false, 1f)]
    [InlineData(true, true, 0f)]
    public void PlainMouseGettersRunTheGamesBodies(bool master, bool creatures, float chance)
    {
        Set(ModConfig.rareCreatures, master);
        Set(ModConfig.shinyCreatures, creatures);
        Set(ModConfig.shinyColorfulChance, chance);
        Set(ModConfig.shinyVeryColorfulChance, chance);
        Set(ModConfig.shinyAlbinoChance, chance);
        var (body, decal, eyes) = MouseColours(new Game(), 2);
        Assert.Equal(PlainBody, body);
        Assert.Equal(PlainDecal, decal);
        Assert.Equal(Color.black, eyes);
    }

    // --- Vulture grub laser IL hook ---

    private static readonly Color GameLaser = new Color(1f, 0.9f, 0f);

    /// <summary>
    /// Builds a method that loads this.laserColor onto the stack under this, then builds the
    /// constant Color(1, 0.9, 0) and pops it, and runs the grub IL hook over it. Nine instructions
    /// go in and seven must come out: the three float loads and newobj give way to ldarg.0 at index
    /// 3 and a delegate call at index 4, with the pop still at index 5.
    /// </summary>
    private static Func<VultureGrubGraphics, Color> GrubLaser()
    {
        MethodDefinition method = Cil.Method();
        ILProcessor il = method.Body.GetILProcessor();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, Cil.Field<VultureGrubGraphics>("laserColor"));
        il.Emit(OpCodes.Ldc_R4, 1f);
        il.Emit(OpCodes.Ldc_R4, 0.9f);
        il.Emit(OpCodes.Ldc_R4, 0f);
        il.Emit(OpCodes.Newobj, Cil.Module.ImportReference(typeof(Color).GetConstructor(new[] { typeof(float), typeof(float), typeof(float) })));
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
        ILContext ctx = Cil.Run(method, RareSpawns.VultureGrubGraphicsUpdateILHook);
        var instrs = method.Body.Instructions;
        Assert.Equal(7, instrs.Count);
        Assert.True(instrs[2].MatchLdfld<VultureGrubGraphics>("laserColor"));
        Assert.Equal(OpCodes.Ldarg_0, instrs[3].OpCode);
        Assert.Equal(OpCodes.Pop, instrs[5].OpCode);
        Assert.DoesNotContain(instrs, i => i.OpCode == OpCodes.Newobj || i.OpCode == OpCodes.Ldc_R4);
        // The delegate emitted at index 4 is pulled out and returned, so tests can call the laser
        // colour logic directly on a grub's graphics.
        return (Func<VultureGrubGraphics, Color>)ctx.GetDelegate(instrs[4]);
    }

    /// <summary>
    /// The entity id given here is the only per-grub input the laser colour can depend on.
    /// </summary>
    private static VultureGrubGraphics Grub(Game game, int id) =>
        new VultureGrubGraphics(new VultureGrub(game.Creature(CreatureTemplate.Type.Scavenger, id), game.world));

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void GrubLaserKeepsTheGamesConstantWhenShinyOrFoodIsOff(bool master, bool food)
    {
        Set(ModConfig.rareCreatures, master);
        Set(ModConfig.shinyFood, food);
        Set(ModConfig.shinyColorfulChance, 1f);
        Func<VultureGrubGraphics, Color> laser = GrubLaser();
        var game = new Game();
        // With master or food off, ids 1 to 9 must all keep the game's constant laser colour.
        for (int id = 1; id < 10; id++) Assert.Equal(GameLaser, laser(Grub(game, id)));
    }

    [Fact]
    public void GrubLaserIsSeededPerGrubWhenOn()
    {
        Set(ModConfig.shinyColorfulChance, 1f);
        Func<VultureGrubGraphics, Color> laser = GrubLaser();
        var game = new Game();
        int coloured = 0;
        for (int id = 1; id < 30; id++)
        {
            // The first call runs inside KeepingRandom to prove the random state is kept; the
            // second call must give the same colour for that id.
            Color first = KeepingRandom(() => laser(Grub(game, id)));
            Assert.Equal(first, laser(Grub(game, id)));
            if (first == GameLaser) continue;
            coloured++;
            // RGB2HSL puts saturation in y and lightness in z, so recoloured lasers must be fully
            // saturated at mid lightness.
            Vector3 hsl = RWCustom.Custom.RGB2HSL(first);
            Assert.InRange(hsl.y, 0.99f, 1.01f);
            Assert.InRange(hsl.z, 0.49f, 0.51f);
        }
        Assert.InRange(coloured, 1, 28); // half the colourful chance: some grubs, not all
    }
}
