/*
 * Tests two cosmetic options by drawing a player's sprites once. One test compares Spearmaster's
 * body width against the White slugcat's, with thickSpearmaster off and then on. The other builds
 * a Sofanthiel slug NPC with the rare and shiny chances forced to 1, then checks its hue and
 * sprite colour, and that drawing leaves Random.state unchanged.
 */
using MoreSlugcats;
using SelraTor;
using UnityEngine;
using Xunit;

public class CosmeticTests
{
    private static (PlayerGraphics, RoomCamera.SpriteLeaser, RoomCamera) Draw(Player player)
    {
        var graphics = new PlayerGraphics(player);
        var rCam = new RoomCamera(player.room.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(graphics, rCam);
        // Every sprite is painted red first, so a sprite that is still red after DrawSprites was
        // never recoloured.
        foreach (FSprite sprite in sLeaser.sprites) sprite.color = new Color(1f, 0f, 0f);
        graphics.DrawSprites(sLeaser, rCam, 1f, Vector2.zero);
        return (graphics, sLeaser, rCam);
    }

    [Fact]
    public void ThickSpearmasterDrawsSpearmasterAtTheOtherSlugcatsWidth()
    {
        var game = new Game(MoreSlugcatsEnums.SlugcatStatsName.Spear);
        Player spearmaster = game.Player();
        // Without the option, Spearmaster's first sprite is narrower than the White slugcat's.
        Assert.True(Draw(spearmaster).Item2.sprites[0].scaleX < Draw(game.Player(SlugcatStats.Name.White)).Item2.sprites[0].scaleX);
        using (Host.Set(ModConfig.thickSpearmaster, true))
        {
            var (_, sLeaser, _) = Draw(spearmaster);
            Assert.Equal(Draw(game.Player(SlugcatStats.Name.White)).Item2.sprites[0].scaleX, sLeaser.sprites[0].scaleX);
            Assert.Equal(1f, sLeaser.sprites[1].scaleX);
        }
    }

    [Fact]
    public void LegendaryNpcSlugcatsCycleTheirHueAndSofanthielNpcsGetRandomColours()
    {
        var game = new Game();
        AbstractCreature crit = game.Creature(MoreSlugcatsEnums.CreatureTemplateType.SlugNPC, 7);
        crit.state = new PlayerState(crit, 1, MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel, false);
        using (Host.Set(ModConfig.rareCreatures, true))
        using (Host.Set(ModConfig.shinyCreatures, true))
        using (Host.Set(ModConfig.shinyLegendaryChance, 1f))
        using (Host.Set(ModConfig.shinyColorfulChance, 1f))
        {
            var npc = new Player(crit, game.world);
            game.room.AddObject(npc);
            Assert.NotEqual(0.5f, npc.npcStats.H);
            // Drawing must not consume numbers from the shared Random sequence, so the state saved
            // before is compared with the state after.
            Random.State before = Random.state;
            var (_, sLeaser, _) = Draw(npc);
            Assert.Equal(before, Random.state);
            Assert.NotEqual(new Color(1f, 0f, 0f), sLeaser.sprites[0].color);
        }
        // Outside the using blocks, the same creature keeps the default hue 0.5 and its sprites
        // stay red.
        var plain = new Player(crit, game.world);
        game.room.AddObject(plain);
        Assert.Equal(0.5f, plain.npcStats.H);
        Assert.Equal(new Color(1f, 0f, 0f), Draw(plain).Item2.sprites[0].color);
    }
}
