/*
 * Checks hooks the plug-in registers on game methods by calling those methods on built objects: a
 * popcorn plant hit by a thrown spear, a rot bulb nibbling a player, and the palette applied to
 * snail and big-spider graphics. Static game flags changed for a test are put back in finally.
 */
using MoreSlugcats;
using SelraTor;
using UnityEngine;
using Xunit;

public class RegisteredHookTests
{
    [Fact]
    public void SpearmastersSpearDoesNotOpenAPopcornPlantButAnotherSlugcatsDoes()
    {
        var game = new Game();
        // DLCShared is static, so its old value is kept and restored even when an assert fails.
        bool dlc = ModManager.DLCShared;
        ModManager.DLCShared = true;
        try
        {
            // Spearmaster's thrown spear must leave the cob closed and White's must open it; a new
            // cob, spear and player are built each round, so the first result cannot carry into
            // the second.
            foreach ((SlugcatStats.Name name, bool opens) in new[] { (MoreSlugcatsEnums.SlugcatStatsName.Spear, false), (SlugcatStats.Name.White, true) })
            {
                var cob = new SeedCob(game.Item());
                game.room.AddObject(cob);
                Spear spear = game.Spear();
                spear.thrownBy = game.Player(name);
                // A speed of 30 along x makes the spear a moving hit.
                spear.firstChunk.vel = new Vector2(30f, 0f);
                cob.HitByWeapon(spear);
                Assert.Equal(opens, cob.open);
            }
        }
        finally
        {
            ModManager.DLCShared = dlc;
        }
    }

    [Fact]
    public void RotproofStopsARotBulbNibblingAPlayer()
    {
        var game = new Game();
        Player player = game.Player();
        var rot = new DaddyCorruption();
        var bulb = new DaddyCorruption.Bulb(rot);
        using (Host.Set(ModConfig.rotProof, true))
        {
            // With the option on, the nibble call counts nothing; after the scope closes, the same
            // call adds one.
            rot.BulbNibbleAtChunk(bulb, player.firstChunk);
            Assert.Equal(0, rot.nibbles);
        }
        rot.BulbNibbleAtChunk(bulb, player.firstChunk);
        Assert.Equal(1, rot.nibbles);
    }

    private static Color[] Palette(GraphicsModule graphics, Room room)
    {
        // Builds a camera and sprite leaser for the graphics, applies a palette whose black is
        // (0.1, 0.1, 0.1), and returns every sprite's colour.
        var rCam = new RoomCamera(room.game, 0);
        var sLeaser = new RoomCamera.SpriteLeaser(graphics, rCam);
        graphics.ApplyPalette(sLeaser, rCam, new RoomPalette { blackColor = new Color(0.1f, 0.1f, 0.1f), skyColor = new Color(0.5f, 0.6f, 0.9f), fogColor = Color.gray });
        return System.Array.ConvertAll(sLeaser.sprites, s => s.color);
    }

    [Fact]
    public void SnailAndBigSpiderGetShinyColoursAtChanceOneAndKeepTheGamesAtZero()
    {
        var game = new Game();
        var snail = new Snail(game.Creature(new CreatureTemplate.Type("Snail"), 3), game.world);
        var spider = new BigSpider(game.Creature(new CreatureTemplate.Type("BigSpider"), 4), game.world);
        // This is the palette's black colour; sprite 0 showing it means no shiny colour was
        // applied.
        Color gameColor = new Color(0.1f, 0.1f, 0.1f);
        using (Host.Set(ModConfig.rareCreatures, true))
        using (Host.Set(ModConfig.shinyCreatures, true))
        {
            // With both options on but before the chance is raised, sprite 0 keeps the game's
            // colour for both creatures.
            Assert.Equal(gameColor, Palette(new SnailGraphics(snail), game.room)[0]);
            Assert.Equal(gameColor, Palette(new BigSpiderGraphics(spider), game.room)[0]);
            // A chance of 1 makes both creatures shiny, changing the colour of sprite 0.
            using (Host.Set(ModConfig.shinyAlbinoChance, 1f))
            {
                Assert.NotEqual(gameColor, Palette(new SnailGraphics(snail), game.room)[0]);
                Assert.NotEqual(gameColor, Palette(new BigSpiderGraphics(spider), game.room)[0]);
            }
        }
    }
}
