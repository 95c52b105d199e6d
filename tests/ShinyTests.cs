/*
 * Checks that dangle fruit colour is recoloured only when shiny food is on, and that three
 * creatures' graphics keep specific sprite colours when made shiny. Options are set through
 * Host.Set in using blocks, so each setting holds only inside its block. Every test builds a Game
 * and paints through the game's own ApplyPalette. Paint also asserts that Unity's random state is
 * unchanged across the call, and Shine returns the sprite leaser so creature tests can read
 * individual sprites.
 */
using System;
using SelraTor;
using UnityEngine;
using Xunit;

public class ShinyTests
{
    /// <summary>
    /// InitiateSprites runs first so the leaser has sprites for ApplyPalette to colour. The state
    /// is seeded at 4242 just before the palette step, so repeat paints start alike.
    /// </summary>
    private static Color Paint(Game game, DangleFruit fruit)
    {
        var rCam = new RoomCamera(game.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(fruit, rCam);
        fruit.InitiateSprites(sLeaser, rCam);
        var palette = new RoomPalette { blackColor = Color.black };
        UnityEngine.Random.InitState(4242);
        UnityEngine.Random.State before = UnityEngine.Random.state;
        fruit.ApplyPalette(sLeaser, rCam, palette);
        Assert.Equal(before, UnityEngine.Random.state);
        return fruit.color;
    }

    /// <summary>
    /// The fruit colour expected whenever shiny food does not apply.
    /// </summary>
    private static readonly Color GameBlue = new Color(0f, 0f, 1f);

    [Fact]
    public void DangleFruitAtChanceOneIsRecolouredTheSameWayForTheSameId()
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.rareCreatures, true))
        using (Host.Set(ModConfig.shinyFood, true))
        using (Host.Set(ModConfig.shinyColorfulChance, 1f))
        {
            var game = new Game();
            for (int id = 1; id < 8; id++)
            {
                // A new fruit is built from the same item id both times, so equality shows the
                // colour is derived from the id and not from the object.
                Color first = Paint(game, new DangleFruit(game.Item(id)));
                Assert.NotEqual(GameBlue, first);
                Assert.Equal(first, Paint(game, new DangleFruit(game.Item(id))));
            }
        }
    }

    [Fact]
    public void DangleFruitAtChanceZeroStaysInTheBlueBand()
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.rareCreatures, true))
        using (Host.Set(ModConfig.shinyFood, true))
        using (Host.Set(ModConfig.shinyColorfulChance, 0f))
        {
            var game = new Game();
            for (int id = 1; id < 8; id++)
            {
                Color c = Paint(game, new DangleFruit(game.Item(id)));
                Vector3 hsl = RWCustom.Custom.RGB2HSL(c);
                // At chance zero the fruit may vary but must stay blue: hue between 0.619 and
                // 0.681 (about 223 to 245 degrees) and lightness close to 0.5.
                Assert.InRange(hsl.x, 0.619f, 0.681f);
                Assert.InRange(hsl.z, 0.479f, 0.521f);
            }
        }
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void DangleFruitKeepsTheGamesColourWhenShinyOrFoodIsOff(bool master, bool food)
    {
        _ = Host.Plugin;
        using (Host.Set(ModConfig.rareCreatures, master))
        using (Host.Set(ModConfig.shinyFood, food))
        using (Host.Set(ModConfig.shinyColorfulChance, 1f))
        {
            var game = new Game();
            // Either switch off is enough to keep pure blue even at colourful chance 1.
            Assert.Equal(GameBlue, Paint(game, new DangleFruit(game.Item(3))));
        }
    }

    private static readonly RoomPalette Dusk = new RoomPalette { blackColor = new Color(0.1f, 0.1f, 0.1f), skyColor = new Color(0.5f, 0.6f, 0.9f), fogColor = Color.gray };

    /// <summary>
    /// The camera is built outside the option blocks, but the leaser and ApplyPalette run inside
    /// them. The master switch, creature toggle and the named chance are all on only for this step.
    /// </summary>
    private static RoomCamera.SpriteLeaser Shine(Game game, GraphicsModule graphics, string chanceKind)
    {
        var rCam = new RoomCamera(game.game, 0);
        using (Host.Set(ModConfig.rareCreatures, true))
        using (Host.Set(ModConfig.shinyCreatures, true))
        using (Host.Set(chanceKind == "albino" ? ModConfig.shinyAlbinoChance : ModConfig.shinyColorfulChance, 1f))
        {
            var sLeaser = new RoomCamera.SpriteLeaser(graphics, rCam);
            graphics.ApplyPalette(sLeaser, rCam, Dusk);
            return sLeaser;
        }
    }

    [Fact]
    public void AVoidedCentipedeKeepsGoldSecondarySegments()
    {
        var game = new Game();
        var centipede = new Centipede(game.Creature(new CreatureTemplate.Type("Centipede"), 5), game.world);
        // A voided centipede is painted at colourful chance 1; its secondary segments must still
        // be gold lerped 40% toward the graphics' blackColor.
        centipede.abstractCreature.voided = true;
        var graphics = new CentipedeGraphics(centipede);
        RoomCamera.SpriteLeaser sLeaser = Shine(game, graphics, "colorful");
        Color gold = Color.Lerp(RainWorld.SaturatedGold, graphics.blackColor, 0.4f);
        for (int i = 0; i < graphics.totalSecondarySegments; i++) Assert.Equal(gold, sLeaser.sprites[graphics.SecondarySegmentSprite(i)].color);
    }

    [Fact]
    public void AnAlbinoEggBugsEggsFadeToItsPaleBody()
    {
        var game = new Game();
        var bug = new EggBug(game.Creature(new CreatureTemplate.Type("EggBug"), 6), game.world);
        // Darkness 1 and albino chance 1: blackColor must move off the Dusk palette's black, and
        // every egg colour must match that new pale body colour.
        var graphics = new EggBugGraphics(bug) { darkness = 1f };
        Shine(game, graphics, "albino");
        Assert.NotEqual(Dusk.blackColor, graphics.blackColor);
        Assert.All(graphics.eggColors, c => Assert.Equal(graphics.blackColor, c));
    }

    [Fact]
    public void AShinyJetFishRecoloursBothEyeSprites()
    {
        var game = new Game();
        var fish = new JetFish(game.Creature(new CreatureTemplate.Type("JetFish"), 8), game.world);
        Futile.atlasManager.AddElement("JetFishFlipper0", new Vector2(20f, 30f));
        var graphics = new JetFishGraphics(fish);
        RoomCamera.SpriteLeaser sLeaser = Shine(game, graphics, "albino");
        // The expected eye colour lies 87% of the way from the Dusk black to white.
        Color pale = Color.Lerp(Dusk.blackColor, Color.white, 0.87f);
        // Both eyes are checked, and for each eye both sprite indices, 0 and 1.
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(pale, sLeaser.sprites[graphics.EyeSprite(i, 0)].color);
            Assert.Equal(pale, sLeaser.sprites[graphics.EyeSprite(i, 1)].color);
        }
    }
}
