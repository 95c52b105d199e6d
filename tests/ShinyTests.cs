using System;
using SelraTor;
using UnityEngine;
using Xunit;

public class ShinyTests
{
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
            Assert.Equal(GameBlue, Paint(game, new DangleFruit(game.Item(3))));
        }
    }
}
