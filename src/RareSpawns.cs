/*
 * Recolours food, tools and creatures at rare but repeatable odds by hooking the game's
 * constructors, palette, sprite and colour routines. Most hooks let the game's method run, then
 * save UnityEngine.Random's global state, reseed it with the object's ID.RandomSeed, draw rolls in
 * a fixed order, compare them with chances read from ModConfig, and overwrite colours before
 * putting the saved state back. Because the seed depends only on the ID, every hook on the same
 * object sees the same sequence on every call, so a shiny result survives into ApplyPalette and
 * DrawSprites. Rolls are matched by position across hooks: in most creature hooks the first value
 * is the colour roll, the second the aberration roll and the third, where used, the legendary
 * roll, so a new draw inserted early in one hook changes what its partner hooks decide. Legendary
 * hue cycling lives in DrawSprites hooks, and the vulture mask hooks pass their seed through the
 * vultureSeeds table.
 */
using System;
using BepInEx.Logging;
using Menu.Remix.MixedUI;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using Mono.Cecil.Cil;
using MoreSlugcats;
using System.Runtime.CompilerServices;

namespace SelraTor
{
    /// <summary>
    /// Static hook bodies only: each public method takes an orig delegate plus the hooked method's
    /// arguments (MonoMod On-hook form), a Func orig for the mouse colour members, or an ILContext
    /// for the vulture grub manipulator. The only stored state is the vultureSeeds table.
    /// </summary>
    public class RareSpawns
    {
        /// <summary>
        /// Runs after orig, so its colour wins over the game's. While the food flags are on, every
        /// fruit that passes the optional mod gate gets a colour: either a random HSL one or one
        /// from a narrow hue band (0.62 to 0.68) at full saturation. Both are blended toward the
        /// palette's black by self.darkness, where 0 leaves the colour untouched and 1 gives pure
        /// black.
        /// </summary>
        public static void BlueFruitApplyPaletteHook(On.DangleFruit.orig_ApplyPalette orig, DangleFruit self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }


            // Seeding from the ID makes every value drawn below a function of that ID alone, so
            // the same fruit gets the same colour each time its palette is applied. The saved
            // state must be written back on every exit, including the early return below, or the
            // game's own stream would continue from the fruit's seed.
            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            // With the "thefriend" mod reported active, only fruit whose first draw is 0.2 or less
            // go on; the rest keep orig's colour. This draw also pushes the colour roll to the
            // second position. Example: with ColorfulChance 0.1, about 0.2 × 0.1 = 2% of fruit get
            // a random colour and about 18% get the banded one.
            if (ZenveMex.IsModActive("thefriend") && UnityEngine.Random.value > 0.2f)
            {
                UnityEngine.Random.state = state;
                return;
            }

            float colorRoll = UnityEngine.Random.value;

            // A ColorfulChance of 0 turns the random branch off, because Random.value is never
            // below 0.
            if (colorRoll < ColorfulChance)
            {
                // C# evaluates arguments left to right, so the three further draws land in a fixed
                // order: hue, saturation, then lightness through Lerp(0.4, 0.6, value). Example: a
                // third draw of 0.5 gives lightness 0.5.
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), palette.blackColor, self.darkness);
            }
            else
            {
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.620f, 0.680f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.48f, 0.52f, UnityEngine.Random.value)), palette.blackColor, self.darkness);
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Same scheme as the dangle fruit hook without the mod gate, using hue band 0.58 to 0.65.
        /// Darkening comes from the camera: PaletteDarkness is mapped onto 0 to 0.5, so a darkness
        /// of 0.6 moves the colour 0.3 of the way to black.
        /// </summary>
        public static void BubbleFruitApplyPaletteHook(On.WaterNut.orig_ApplyPalette orig, WaterNut self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Lerp(0f, 0.5f, rCam.PaletteDarkness()));
            }
            else
            {
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.58f, 0.65f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.48f, 0.52f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Lerp(0f, 0.5f, rCam.PaletteDarkness()));
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Uses the same rolls and ranges as BubbleFruitApplyPaletteHook but writes the result to
        /// sprite 1 instead of a colour field. Since both seed from abstractPhysicalObject.ID, an
        /// object with a given ID draws identical values in either hook.
        /// </summary>
        public static void PoppedBubbleFruitApplyPaletteHook(On.SwollenWaterNut.orig_ApplyPalette orig, SwollenWaterNut self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                sLeaser.sprites[1].color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Lerp(0f, 0.5f, rCam.PaletteDarkness()));
            }
            else
            {
                sLeaser.sprites[1].color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.58f, 0.65f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.48f, 0.52f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Lerp(0f, 0.5f, rCam.PaletteDarkness()));
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// The mod gate here lets fruit through when the first draw is 0.4 or less. Darkening uses
        /// darkness squared, so 0.5 darkness blends only 0.25 toward black. Sprite 0 takes the
        /// colour and sprite 2 sits 30% of the way from it to sprite 1's current colour, so sprite
        /// 1 must already be coloured by orig when this runs.
        /// </summary>
        public static void DandelionPeachApplyPaletteHook(On.MoreSlugcats.DandelionPeach.orig_ApplyPalette orig, MoreSlugcats.DandelionPeach self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            if (ZenveMex.IsModActive("thefriend") && UnityEngine.Random.value > 0.4f)
            {
                UnityEngine.Random.state = state;
                return;
            }

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.66f, 0.86f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Pow(self.darkness, 2f));
                sLeaser.sprites[0].color = self.color;
                sLeaser.sprites[2].color = UnityEngine.Color.Lerp(self.color, sLeaser.sprites[1].color, 0.3f);
            }
            else
            {
                self.color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.52f, 0.60f, UnityEngine.Random.value), 0.84f, UnityEngine.Mathf.Lerp(0.74f, 0.78f, UnityEngine.Random.value)), palette.blackColor, UnityEngine.Mathf.Pow(self.darkness, 2f));
                sLeaser.sprites[0].color = self.color;
                sLeaser.sprites[2].color = UnityEngine.Color.Lerp(self.color, sLeaser.sprites[1].color, 0.3f);
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Core and husk are chosen separately from one colour roll: the core goes random below
        /// ColorfulChance and the husk below VeryColorfulChance. Example: ColorfulChance 0.1,
        /// VeryColorfulChance 0.02 and a roll of 0.05 give a random core and a banded husk. The mod
        /// gate passes 90% of ducks.
        /// </summary>
        public static void GooieDuckApplyPaletteHook(On.MoreSlugcats.GooieDuck.orig_ApplyPalette orig, MoreSlugcats.GooieDuck self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            if (ZenveMex.IsModActive("thefriend") && UnityEngine.Random.value > 0.9f)
            {
                UnityEngine.Random.state = state;
                return;
            }

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.CoreColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.48f, 0.68f, UnityEngine.Random.value)).rgb;
            }
            else
            {
                self.CoreColor = new HSLColor(UnityEngine.Mathf.Lerp(0.48f, 0.54f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.54f, 0.58f, UnityEngine.Random.value), 0.58f).rgb;
            }

            // The husk draws come after the core's, and the core branch takes three values when
            // random but two when banded, so which values the husk reads depends on the core
            // branch taken.
            if (colorRoll < VeryColorfulChance)
            {
                self.HuskColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.12f, 0.22f, UnityEngine.Random.value)).rgb;
            }
            else
            {
                self.HuskColor = new HSLColor(UnityEngine.Mathf.Lerp(0.13f, 0.16f, UnityEngine.Random.value), 0.45f, UnityEngine.Mathf.Lerp(0.12f, 0.14f, UnityEngine.Random.value)).rgb;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Hooks the constructor, so the flower colour is set once at creation. The seed is read
        /// from self.abstractPhysicalObject after orig has filled it in. With the mod gate only 5%
        /// of pucks go on, and only the colourful branch writes flowerColor; the others keep the
        /// constructor's colour.
        /// </summary>
        public static void LillyPuckConstructorHook(On.MoreSlugcats.LillyPuck.orig_ctor orig, MoreSlugcats.LillyPuck self, AbstractPhysicalObject abstractPhysicalObject, World world)
        {
            orig.Invoke(self, abstractPhysicalObject, world);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            if (ZenveMex.IsModActive("thefriend") && UnityEngine.Random.value > 0.05f)
            {
                UnityEngine.Random.state = state;
                return;
            }

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.flowerColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)).rgb;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Picks a jellyfish hue (random, or a band from 0.8 to 0.88 at saturation 0.34) from the
        /// seeded sequence, then builds body, highlight and tentacle-tip colours from it and from
        /// the room palette, and writes them to the sprites after orig.
        /// </summary>
        public static void JellyfishApplyPaletteHook(On.JellyFish.orig_ApplyPalette orig, JellyFish self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            HSLColor hslColor;

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                hslColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.34f, 0.68f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
            }
            else
            {
                hslColor = new HSLColor(UnityEngine.Mathf.Lerp(0.8f, 0.88f, UnityEngine.Random.value), 0.34f, UnityEngine.Mathf.Lerp(0.45f, 0.5f, UnityEngine.Random.value));
            }
            // Restored before the colours are built, so the Random.value calls in the electric
            // flash below come from the game's own stream and vary from frame to frame instead of
            // repeating the seeded values.
            UnityEngine.Random.state = state;
            // The body is 30% of the way from fog to the hue colour, then darkened by
            // PaletteDarkness squared: a darkness of 0.5 blends 0.25 toward black. The highlight
            // is that body colour halfway to white, darkened the same way.
            UnityEngine.Color bodyColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.fogColor, hslColor.rgb, 0.3f), palette.blackColor, UnityEngine.Mathf.Pow(rCam.PaletteDarkness(), 2f));
            UnityEngine.Color highlightColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(bodyColor, UnityEngine.Color.white, 0.5f), palette.blackColor, UnityEngine.Mathf.Pow(rCam.PaletteDarkness(), 2f));
            UnityEngine.Color tentacleTipColor = UnityEngine.Color.Lerp(hslColor.rgb, palette.blackColor, rCam.PaletteDarkness());
            // While electricCounter is above 5, each colour is pushed a random amount toward
            // white, giving a flash.
            if (self.electricCounter > 5)
            {
                bodyColor = UnityEngine.Color.Lerp(bodyColor, UnityEngine.Color.white, UnityEngine.Random.value);
                highlightColor = UnityEngine.Color.Lerp(highlightColor, UnityEngine.Color.white, UnityEngine.Random.value);
                tentacleTipColor = UnityEngine.Color.Lerp(tentacleTipColor, UnityEngine.Color.white, UnityEngine.Random.value);
            }
            self.color = bodyColor;
            sLeaser.sprites[self.BodySprite(0)].color = highlightColor;
            // Adds up to 0.2 grey, faded by 1 − darkness⁴; at darkness 0.5 that factor is 0.9375,
            // so nearly all of the lift remains.
            sLeaser.sprites[self.HighLightSprite].color = highlightColor + new UnityEngine.Color(0.2f, 0.2f, 0.2f) * (1f - UnityEngine.Mathf.Pow(rCam.PaletteDarkness(), 4f));
            // Each tentacle vertex blends from body colour at the base to tip colour at the end by
            // j / (count − 1). Example: with 5 vertices, vertex 2 is exactly halfway.
            for (int i = 0; i < self.tentacles.Length; i++)
            {
                for (int j = 0; j < (sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors.Length; j++)
                {
                    (sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors[j] = UnityEngine.Color.Lerp(bodyColor, tentacleTipColor, (float)j / ((sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors.Length - 1));
                }
            }
        }

        /// <summary>
        /// Only self.hue is written, and only for colourful rolls; everything else is left as orig
        /// set it.
        /// </summary>
        public static void MushroomApplyPaletteHook(On.Mushroom.orig_ApplyPalette orig, Mushroom self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.hue = UnityEngine.Random.value;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Runs every frame after orig. Reseeding each time makes the lump colours identical from
        /// frame to frame instead of flickering, and plants that miss the roll are left as orig
        /// drew them.
        /// </summary>
        public static void FirecrackerPlantDrawSpritesHook(On.FirecrackerPlant.orig_DrawSprites orig, FirecrackerPlant self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            // A plant that misses the roll keeps the game's lump colours.
            UnityEngine.Color color = UnityEngine.Color.red;

            float colorRoll = UnityEngine.Random.value;
            // Drawing this second value moves the HSL draws to the third to fifth positions;
            // removing it would change every shiny plant's colours.
            float firecrackerChance = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                float colorH = UnityEngine.Random.value;
                float colorS = UnityEngine.Random.value;
                float colorV = UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value);
                // The explosion colour shares hue and saturation but is 0.15 lighter; lightness
                // stays at most 0.6 + 0.15 = 0.75.
                self.explodeColor = new HSLColor(colorH, colorS, colorV + 0.15f).rgb;
                color = new HSLColor(colorH, colorS, colorV).rgb;
                // The per-lump blend amounts come from the plant's seeded sequence, so they are
                // the same every frame.
                for (int i = 0; i < self.lumps.Length; i++)
                {
                    sLeaser.sprites[self.LumpSprite(i, 1)].color = UnityEngine.Color.Lerp(self.explodeColor, color, UnityEngine.Mathf.Lerp(0.25f, 0.75f, UnityEngine.Random.value));
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Two tiers share one roll: below VeryColorfulChance the flower gets a random hue,
        /// otherwise below ColorfulChance a fixed pale HSL colour, otherwise orig's colour stays.
        /// </summary>
        public static void KarmaFlowerApplyPaletteHook(On.KarmaFlower.orig_ApplyPalette orig, KarmaFlower self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            // The very colourful test comes first, so a roll below both chances never reaches the
            // fixed-colour branch. If VeryColorfulChance is at least ColorfulChance, the fixed
            // colour cannot occur.
            if (colorRoll < VeryColorfulChance)
            {
                self.color = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.43f, 0.53f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.26f, 0.46f, UnityEngine.Random.value)).rgb;
            }
            else if (colorRoll < ColorfulChance)
            {
                self.color = new HSLColor(0.55f, 0.1f, 0.97f).rgb;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Changes colours before calling orig, so the frame orig draws already shows them. The
        /// second seeded value is the one compared with LegendaryChance;
        /// ExplosiveSpearApplyPaletteHook draws the same position as legendaryRoll.
        /// </summary>
        public static void ExplosiveSpearDrawSpritesHook(On.ExplosiveSpear.orig_DrawSprites orig, ExplosiveSpear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float uselessWorldGenRandomCall = UnityEngine.Random.value;
            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < LegendaryChance)
            {
                // Round-trips the current redColor through HSL and adds 0.001 to its hue, so the
                // shift builds up call by call; about 1000 calls make a full turn of the hue
                // circle. The explosion colour follows at 4% toward white.
                UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(self.redColor);
                HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f);
                self.redColor = hslColor.rgb;
                self.explodeColor = UnityEngine.Color.Lerp(hslColor.rgb, UnityEngine.Color.white, 0.04f);
            }
            UnityEngine.Random.state = state;
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
        }

        /// <summary>
        /// Colourful spears get a random hue at full saturation with lightness 0.2 to 1, darkened
        /// by 0.1 + 0.8 × palette.darkness; at darkness 0.25 that is a 0.3 blend toward black.
        /// Other spears keep orig's colours.
        /// </summary>
        public static void ExplosiveSpearApplyPaletteHook(On.ExplosiveSpear.orig_ApplyPalette orig, ExplosiveSpear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.redColor = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, 1f, UnityEngine.Mathf.Lerp(0.2f, 1f, UnityEngine.Random.value)), palette.blackColor, 0.1f + 0.8f * palette.darkness);
                self.explodeColor = UnityEngine.Color.Lerp(self.redColor, UnityEngine.Color.white, 0.04f);
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Seeds from the constructor argument rather than self, since it is the same object the
        /// constructor was given. While the tool flags are on, every electric spear is recoloured:
        /// colourful ones get any hue, the rest a hue from 0.55 to 0.70, both at saturation 0.8 to
        /// 1 and lightness 0.3 to 0.6. The two leading draws mirror the roll positions of the
        /// DrawSprites hook.
        /// </summary>
        public static void ElectricSpearConstructorHook(On.MoreSlugcats.ElectricSpear.orig_ctor orig, MoreSlugcats.ElectricSpear self, AbstractPhysicalObject abstractPhysicalObject, World world)
        {
            orig.Invoke(self, abstractPhysicalObject, world);
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                return;
            }

            int seed = abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                self.electricColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0.8f, 1f), UnityEngine.Random.Range(0.3f, 0.6f));
            }
            else
            {
                self.electricColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.Range(0.55f, 0.70f), UnityEngine.Random.Range(0.8f, 1f), UnityEngine.Random.Range(0.3f, 0.6f));
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Runs after orig, unlike the explosive spear hook, so the shifted electricColor is what
        /// the next call starts from. The second seeded value is compared with LegendaryChance.
        /// </summary>
        public static void ElectricSpearDrawSpritesHook(On.MoreSlugcats.ElectricSpear.orig_DrawSprites orig, MoreSlugcats.ElectricSpear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                return;
            }

            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float uselessWorldGenRandomCall = UnityEngine.Random.value;
            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < LegendaryChance)
            {
                UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(self.electricColor);
                HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f);
                self.electricColor = hslColor.rgb;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Has no flag check: it always runs orig with the global generator seeded by the spear's
        /// ID, so any Random draws orig makes while building sprites repeat for every spear with
        /// that seed. The game's state is restored afterwards.
        /// </summary>
        public static void ElectricSpearInitiateSpritesHook(On.MoreSlugcats.ElectricSpear.orig_InitiateSprites orig, MoreSlugcats.ElectricSpear self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            int seed = self.abstractPhysicalObject.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            orig.Invoke(self, sLeaser, rCam);
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Seeds from the colorSeed argument rather than an object ID. Colourful masks get new
        /// ColorA and ColorB; masks passing the legendary roll have their seed recorded in
        /// vultureSeeds so VultureMaskDrawSpritesHook can repeat the decision.
        /// </summary>
        public static void VultureMaskGraphicsColorHook(On.MoreSlugcats.VultureMaskGraphics.orig_GenerateColor orig, MoreSlugcats.VultureMaskGraphics self, int colorSeed)
        {
            orig.Invoke(self, colorSeed);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(colorSeed);

            float colorRoll = UnityEngine.Random.value;
            // Taken to keep the third value aligned with legendaryRoll, which is read in the same
            // position by the vulture hooks.
            float abberationRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                if (self.King)
                {
                    // Kings pick ColorB first and offset ColorA's hue by up to ±0.5 from it;
                    // others do the reverse. Lightness uses the product of two draws, which leans
                    // low: 0.5 × 0.5 = 0.25 gives Lerp(0.45, 1, 0.25) = 0.5875.
                    self.ColorB = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.45f, 1f, UnityEngine.Random.value * UnityEngine.Random.value));
                    self.ColorA = new HSLColor(self.ColorB.hue + UnityEngine.Mathf.Lerp(-0.5f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.8f, UnityEngine.Random.value));
                }
                else
                {
                    self.ColorA = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.8f, UnityEngine.Random.value));
                    self.ColorB = new HSLColor(self.ColorA.hue + UnityEngine.Mathf.Lerp(-0.5f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.45f, 1f, UnityEngine.Random.value * UnityEngine.Random.value));
                }
            }
            if (legendaryRoll < LegendaryChance)
            {
                int[] seeds;
                // ConditionalWeakTable.Add throws when the key already exists, hence the
                // TryGetValue check first. The seed is kept in a one-element array so an existing
                // entry can be updated in place.
                if (!vultureSeeds.TryGetValue(self, out seeds))
                {
                    int[] newSeed = new int[1];
                    newSeed[0] = colorSeed;
                    vultureSeeds.Add(self, newSeed);
                }
                else
                {
                    seeds[0] = colorSeed;
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Only masks with a recorded seed are touched. Reseeding with that seed and reading the
        /// third value reproduces the legendaryRoll GenerateColor compared, so the check below
        /// repeats its result. Hues then creep by 0.001 per call: ColorA always, ColorB too for
        /// kings.
        /// </summary>
        public static void VultureMaskDrawSpritesHook(On.MoreSlugcats.VultureMaskGraphics.orig_DrawSprites orig, MoreSlugcats.VultureMaskGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures || !vultureSeeds.TryGetValue(self, out int[] seeds))
            {
                return;
            }

            int seed = seeds[0];
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float uselessWorldGenRandomCall = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (legendaryRoll < LegendaryChance)
            {
                if (self.King)
                {
                    // Each colour is read into a local, its hue advanced with wrap-around, and
                    // written back through the member.
                    HSLColor cB = self.ColorB;
                    cB.hue = WrappedIncrement(cB.hue, 0.001f);
                    self.ColorB = cB;
                }
                HSLColor cA = self.ColorA;
                cA.hue = WrappedIncrement(cA.hue, 0.001f);
                self.ColorA = cA;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// The first seeded value is compared directly with AlbinoChance. Sprites 0 to 2 get the
        /// pale body colour and sprite 3 a red darkened 30% toward black.
        /// </summary>
        public static void BatFlyApplyPaletteHook(On.FlyGraphics.orig_ApplyPalette orig, FlyGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.fly.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float abberationRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Pale colour used across this file: black blended toward white by 0.86 −
                    // darkness / 1.8, then 21% toward the sky colour. Example: darkness 0.5 gives
                    // 0.86 − 0.278 ≈ 0.58 toward white.
                    sLeaser.sprites[i].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                }
                sLeaser.sprites[3].color = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Every grub's mesh colour is replaced while the food flags are on. Colourful grubs get a
        /// random hue, others a hue from 0.14 to 0.2; the shared recipe is explained below.
        /// </summary>
        public static void VultureGrubApplyPaletteHook(On.VultureGrubGraphics.orig_ApplyPalette orig, VultureGrubGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.worm.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance)
            {
                // The hue colour is blended from fog by Lerp(0.4, 0.3, deadColor), so 0.4 when
                // alive and 0.3 when fully dead, then toward black by Lerp(darkness², 1, 0.5 ×
                // deadColor). Example: darkness 0.4 and deadColor 1 give Lerp(0.16, 1, 0.5) =
                // 0.58.
                sLeaser.sprites[self.MeshSprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.fogColor, RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), UnityEngine.Mathf.Lerp(0.4f, 0.3f, self.deadColor)), palette.blackColor, UnityEngine.Mathf.Lerp(UnityEngine.Mathf.Pow(palette.darkness, 2f), 1f, 0.5f * self.deadColor));
            }
            else
            {
                sLeaser.sprites[self.MeshSprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.fogColor, RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.140f, 0.2f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.96f, 1f, UnityEngine.Random.value), 0.5f), UnityEngine.Mathf.Lerp(0.4f, 0.3f, self.deadColor)), palette.blackColor, UnityEngine.Mathf.Lerp(UnityEngine.Mathf.Pow(palette.darkness, 2f), 1f, 0.5f * self.deadColor));
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Replaces a constant laser colour inside the hooked method with a per-grub colour
        /// computed by the delegate below.
        /// </summary>
        public static void VultureGrubGraphicsUpdateILHook(ILContext context)
        {
            ILCursor c = new ILCursor(context);
            // Matches the instructions that load the graphics object twice, read laserColor and
            // construct a Color from (1, 0.9, 0). MonoMod's GotoNext throws when no match exists,
            // so the manipulation fails outright if the method's IL has a different shape.
            c.GotoNext(
                x => x.MatchLdarg(0),
                x => x.MatchLdarg(0),
                x => x.MatchLdfld<VultureGrubGraphics>("laserColor"),
                x => x.MatchLdcR4(1f),
                x => x.MatchLdcR4(0.9f),
                x => x.MatchLdcR4(0f),
                x => x.MatchNewobj<UnityEngine.Color>()
            );
            // Steps past the two ldarg.0 and the ldfld, leaving the cursor on the first float
            // constant.
            c.Index += 3;
            // Removes the three constants and the newobj; the loaded object and laserColor stay on
            // the stack.
            c.RemoveRange(4);
            // The delegate takes the graphics object and pushes a Color where the constructed one
            // was, so the stack shape after this point is the same as before.
            c.Emit(OpCodes.Ldarg_0);
            c.EmitDelegate<Func<VultureGrubGraphics, UnityEngine.Color>>(delegate (VultureGrubGraphics self)
            {
                // With the flags off the delegate returns the same (1, 0.9, 0) colour the removed
                // constants built, so the method behaves as before.
                if (!Main.RareCreatures || !Main.SpawnShinyFood)
                {
                    return new UnityEngine.Color(1f, 0.9f, 0f);
                }

                // This runs each time the hooked code reaches the patch, so the reseed and restore
                // happen on every call.
                var seed = self.worm.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                // Skips five values so the laser hue comes from a position past those
                // VultureGrubApplyPaletteHook uses for the body colour.
                OffsetRandom(5);

                // The threshold is half of ColorfulChance: with 0.1, only rolls below 0.05 get a
                // random laser hue.
                if (colorRoll < UnityEngine.Mathf.Lerp(0f, ColorfulChance, 0.5f))
                {
                    UnityEngine.Color returned = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, 1f, 0.5f);
                    UnityEngine.Random.state = state;
                    return returned;
                }
                else
                {
                    UnityEngine.Color returned = new UnityEngine.Color(1f, 0.9f, 0f);
                    UnityEngine.Random.state = state;
                    return returned;
                }
            });
        }

        /// <summary>
        /// Constructor hook, so the colours are set once per Hazer. Colourful and aberration rolls
        /// are drawn in the usual first and second positions, and the camo colours are reset to the
        /// new skin colour so the body does not show the old skin.
        /// </summary>
        public static void HazerGraphicsConstructorHook(On.HazerGraphics.orig_ctor orig, HazerGraphics self, PhysicalObject ow)
        {
            orig.Invoke(self, ow);
            if (!Main.RareCreatures || !Main.SpawnShinyFood)
            {
                return;
            }

            int seed = self.bug.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                if (abberationRoll < AlbinoChance)
                {
                    self.skinColor = new HSLColor(0f, 0f, 1f);

                    // A Hazer that is both albino and colourful gets a random second colour
                    // halfway to light grey; an albino alone gets the grey itself.
                    self.secondColor = colorRoll < ColorfulChance ? HSLColor.Lerp(new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.1f, 0.8f, UnityEngine.Random.value)), new HSLColor(0f, 0f, 0.85f), 0.5f) : new HSLColor(0f, 0f, 0.85f);
                    self.eyeColor = HSLColor.Lerp(new HSLColor(0f, 1f, 0.5f), new HSLColor(0f, 0f, 0f), 0.3f);
                }
                else if (colorRoll < ColorfulChance)
                {
                    self.skinColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.5f, 0.7f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.6f, 0.8f, UnityEngine.Random.value));
                    self.secondColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(self.skinColor.saturation, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.1f, self.skinColor.lightness, UnityEngine.Random.value));
                    // Eye colour changes only below VeryColorfulChance; otherwise orig's eye
                    // colour is kept.
                    if (colorRoll < VeryColorfulChance)
                    {
                        self.eyeColor = new HSLColor(UnityEngine.Random.value, 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                    }
                }
                self.camoColor = self.skinColor.rgb;
                self.camoPickupColor = self.camoColor;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Thresholds are pushed 5% of the way toward 1, raising the odds for this creature.
        /// Example: ColorfulChance 0.01 becomes 0.01 + 0.99 × 0.05 = 0.0595.
        /// </summary>
        public static void GrappleWormApplyPaletteHook(On.TubeWormGraphics.orig_ApplyPalette orig, TubeWormGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyTools)
            {
                return;
            }

            int seed = self.worm.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.05f) || abberationRoll < UnityEngine.Mathf.Lerp(AlbinoChance, 1f, 0.05f))
            {
                if (abberationRoll < UnityEngine.Mathf.Lerp(AlbinoChance, 1f, 0.05f))
                {
                    // The aberration branch sets sprite 0 to a purple-to-red band, but a colourful
                    // roll below overwrites sprite 0 with a random colour, so only sprite 1 stays
                    // from here when both apply.
                    sLeaser.sprites[1].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                    sLeaser.sprites[0].color = RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.820f, 0.980f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.9f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.15f, 0.3f, UnityEngine.Random.value));
                }

                if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.05f))
                {
                    sLeaser.sprites[0].color = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.4f, 0.9f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.15f, 0.85f, UnityEngine.Random.value));
                }

                // The tentacle hue is drawn once and shared by sprites 3 and 4 and the sprite 2
                // mesh, so they match.
                if (colorRoll < UnityEngine.Mathf.Lerp(VeryColorfulChance, 1f, 0.05f))
                {
                    float tentacleColor = UnityEngine.Random.value;
                    for (int i = 3; i < 5; i++)
                    {
                        sLeaser.sprites[i].color = UnityEngine.Color.Lerp(palette.fogColor, RWCustom.Custom.HSL2RGB(tentacleColor, 1f, 0.865f), 0.7f);
                    }
                    for (int i = 0; i < (sLeaser.sprites[2] as TriangleMesh).verticeColors.Length; i++)
                    {
                        // m traces a half sine along the mesh: 0 at both ends and 1 in the middle
                        // vertex. The middle therefore shifts hue by up to 0.05 and uses the
                        // lightest shade.
                        float m = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Sin((float)i / ((sLeaser.sprites[2] as TriangleMesh).verticeColors.Length - 1) * UnityEngine.Mathf.PI), 0f, 1f);
                        (sLeaser.sprites[2] as TriangleMesh).verticeColors[i] = UnityEngine.Color.Lerp(palette.fogColor, RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(tentacleColor, tentacleColor + 0.05f, m), 1f, UnityEngine.Mathf.Lerp(0.75f, 0.9f, UnityEngine.Mathf.Pow(m, 0.15f))), 0.7f);
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Rewrites the mouse's iVars colour after orig generates it. MouseGraphics reads that
        /// colour in the three colour hooks below, which is why they repeat the same two rolls.
        /// </summary>
        public static void LanternMouseIVarHook(On.LanternMouse.orig_GenerateIVars orig, LanternMouse self)
        {
            orig.Invoke(self);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                float hue = self.iVars.color.hue;

                // Albino hue is a coin flip between 0.8 to 0.9 and a wrapped 0.95 to 1.1 band.
                // Example: t = 0.5 gives 1.025, which wraps to 0.025.
                if (abberationRoll < AlbinoChance)
                {
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        hue = UnityEngine.Mathf.Lerp(0.8f, 0.9f, UnityEngine.Random.value);
                    }
                    else
                    {
                        hue = WrappedLerp(0.95f, 1.1f, UnityEngine.Random.value);
                    }
                }
                // Colourful overrides the albino hue; when both rolls pass, the hue is random but
                // the albino saturation and lightness ranges still apply.
                if (colorRoll < ColorfulChance)
                {
                    hue = UnityEngine.Random.value;
                }

                // Albino mice get saturation 0.1 to 0.6 and lightness 0.05 to 0.4. Colourful mice
                // get saturation 0.75 to 1, with lightness 0.5 to 1 below VeryColorfulChance and
                // 0.65 to 1 otherwise.
                self.iVars.color = abberationRoll < AlbinoChance ? new HSLColor(hue, UnityEngine.Mathf.Lerp(0.1f, 0.6f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.05f, 0.4f, UnityEngine.Random.value)) : new HSLColor(hue, UnityEngine.Mathf.Lerp(0.75f, 1f, UnityEngine.Random.value), colorRoll < VeryColorfulChance ? UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value) : UnityEngine.Mathf.Lerp(0.65f, 1f, UnityEngine.Random.value));
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Rebuilds the body colour from the iVars colour set by LanternMouseIVarHook, whenever the
        /// mouse passed either roll; other mice use orig. The seeded values serve only to repeat
        /// that decision.
        /// </summary>
        public static UnityEngine.Color LanternMouseBodyColorHook(Func<MouseGraphics, UnityEngine.Color> orig, MouseGraphics self)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return orig(self);
            }

            int seed = self.mouse.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                float x = self.mouse.iVars.color.hue;
                float y = self.mouse.iVars.color.saturation;
                float z = self.mouse.iVars.color.lightness;
                HSLColor hslColor;
                if (abberationRoll < AlbinoChance)
                {
                    // Albino mice brighten when flickering and fade toward near-white; others
                    // darken toward near-black. Flicker lowers saturation by a third of its value
                    // here against a sixth... more exactly, y / 1.5 against y / 3.
                    hslColor = new HSLColor(x, y - self.flicker * (y / 1.5f), z + self.flicker * 0.3f);
                    if (self.charging > 0f)
                    {
                        hslColor = HSLColor.Lerp(hslColor, new HSLColor(x, 0.05f, 0.9f), self.charging);
                    }
                    // A draining battery blends toward the target by 1 − Battery: at Battery 0.25
                    // the colour is 75% of the way there.
                    if (self.Battery < 1f)
                    {
                        hslColor = HSLColor.Lerp(hslColor, new HSLColor(x, 0f, 0.9f), 1f - self.Battery);
                    }
                }
                else
                {
                    hslColor = new HSLColor(x, y - self.flicker * (y / 3f), z + self.flicker * (z / 1.8f));
                    if (self.charging > 0f)
                    {
                        hslColor = HSLColor.Lerp(hslColor, new HSLColor(x, 0.05f, 0.1f), self.charging);
                    }
                    if (self.Battery < 1f)
                    {
                        hslColor = HSLColor.Lerp(hslColor, new HSLColor(x, 0f, 0.1f), 1f - self.Battery);
                    }
                }
                UnityEngine.Random.state = state;
                // Lit rooms darken the result by litRoom × 0.6 toward the graphics' black colour.
                return UnityEngine.Color.Lerp(hslColor.rgb, self.blackColor, self.litRoom * 0.6f);
            }
            else
            {
                UnityEngine.Random.state = state;
                return orig(self);
            }
        }

        /// <summary>
        /// Same gate as the body hook. The accent hue is random only below VeryColorfulChance;
        /// otherwise it keeps the iVars hue, at a third of its saturation and half of its
        /// lightness.
        /// </summary>
        public static UnityEngine.Color LanternMouseAccentColorHook(Func<MouseGraphics, UnityEngine.Color> orig, MouseGraphics self)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return orig(self);
            }

            int seed = self.mouse.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                // Skips nine values so the accent hue comes from a position past all those
                // LanternMouseIVarHook can draw (at most seven).
                OffsetRandom(9);
                float x = colorRoll < VeryColorfulChance ? UnityEngine.Random.value : self.mouse.iVars.color.hue;
                float y = self.mouse.iVars.color.saturation / 3f;
                float z = self.mouse.iVars.color.lightness / 2f;
                // Restored straight after the last seeded draw; nothing below reads Random.
                UnityEngine.Random.state = state;
                HSLColor hslColor = new HSLColor(x, y, z * (1f - self.flicker));
                if (self.charging > 0f)
                {
                    // Charging blends in two stages: toward a dark colour over 0 to 0.3, then
                    // toward a mid-lightness colour over 0.3 to 1.
                    hslColor = HSLColor.Lerp(hslColor, new HSLColor(self.mouse.iVars.color.hue, UnityEngine.Mathf.Clamp(self.charging, 0f, 1f), 0f), UnityEngine.Mathf.InverseLerp(0f, 0.3f, self.charging));
                    if (self.charging > 0.3f)
                    {
                        hslColor = HSLColor.Lerp(hslColor, new HSLColor(self.mouse.iVars.color.hue, UnityEngine.Mathf.Clamp(self.charging, 0f, 1f), 0.5f), UnityEngine.Mathf.InverseLerp(0.3f, 1f, self.charging));
                    }
                }
                if (self.Battery < 1f)
                {
                    hslColor = HSLColor.Lerp(hslColor, new HSLColor(self.mouse.iVars.color.hue, 0.6f, 0.08f), 1f - self.Battery);
                }
                return UnityEngine.Color.Lerp(hslColor.rgb, self.blackColor, self.litRoom * 0.7f);
            }
            else
            {
                UnityEngine.Random.state = state;
                return orig(self);
            }
        }

        /// <summary>
        /// Only albino mice are changed: red eyes that fade to white as charging rises from 0 to
        /// 0.25. Example: charging 0.125 gives a colour halfway between red and white.
        /// </summary>
        public static UnityEngine.Color LanternMouseEyeColorHook(Func<MouseGraphics, UnityEngine.Color> orig, MouseGraphics self)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return orig(self);
            }

            int seed = self.mouse.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance)
            {
                UnityEngine.Random.state = state;
                if (self.charging == 0f)
                {
                    return UnityEngine.Color.red;
                }
                return UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.white, UnityEngine.Mathf.InverseLerp(0f, 0.25f, self.charging));
            }
            else
            {
                UnityEngine.Random.state = state;
                return orig(self);
            }
        }

        /// <summary>
        /// Three mutually exclusive recolours, chosen in order: very colourful (random body, eye
        /// and detail colours), albino (pale body, red eyes), then plain colourful, which rerolls
        /// the hue and rebuilds the colours from self.lightness and cosBools. The result is then
        /// pushed to all sprites.
        /// </summary>
        public static void NoodleFlyApplyPaletteHook(On.NeedleWormGraphics.orig_ApplyPalette orig, NeedleWormGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.worm.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                // Very colourful is tested before albino, so a noodlefly passing both rolls gets
                // the random colours, not the albino ones.
                if (colorRoll < VeryColorfulChance)
                {
                    self.bodyColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.66f, 1f, UnityEngine.Random.value), UnityEngine.Random.value);
                    self.highLightColor = UnityEngine.Color.Lerp(self.bodyColor, RWCustom.Custom.HSL2RGB(WrappedLerp(0.95f, 1.050f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value)), UnityEngine.Mathf.Lerp(0.025f, 0.25f, UnityEngine.Random.value));
                    self.eyeColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.66f, 1f, UnityEngine.Random.value), UnityEngine.Random.value);
                    self.detailsColor = UnityEngine.Color.Lerp(self.eyeColor, UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0f, 0.9f, UnityEngine.Random.value));
                }
                else if (abberationRoll < AlbinoChance)
                {
                    self.bodyColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                    self.highLightColor = UnityEngine.Color.Lerp(self.bodyColor, RWCustom.Custom.HSL2RGB(WrappedLerp(0.95f, 1.050f, UnityEngine.Random.value), 1f, 0.5f), UnityEngine.Mathf.Lerp(0.010f, 0.1f, UnityEngine.Random.value));
                    self.eyeColor = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                    self.detailsColor = UnityEngine.Color.Lerp(self.eyeColor, UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0f, 0.9f, UnityEngine.Random.value));
                }
                else
                {
                    self.hue = UnityEngine.Random.value;
                    float hue = self.hue;
                    self.bodyColor = RWCustom.Custom.HSL2RGB(hue, RWCustom.Custom.LerpMap(self.lightness, 0.5f, 1f, 0.9f, 0.5f), UnityEngine.Mathf.Lerp(0.1f, 0.8f, UnityEngine.Mathf.Pow(self.lightness, 2f)));
                    self.highLightColor = RWCustom.Custom.HSL2RGB(hue, RWCustom.Custom.LerpMap(self.lightness, 0.5f, 1f, 0.5f, 1f), UnityEngine.Mathf.Lerp(0.2f, 1f, self.lightness));
                    // The detail hue moves by up to 0.5 as lightness rises from 0.5 to 0.6;
                    // lightness 0.55 adds 0.25.
                    hue += UnityEngine.Mathf.InverseLerp(0.5f, 0.6f, self.lightness) * 0.5f;
                    if (self.cosBools[2])
                    {
                        self.eyeColor = RWCustom.Custom.HSL2RGB(hue + 0.5f - self.hueDiv, 1f, UnityEngine.Mathf.Lerp(0.7f, 0.3f, UnityEngine.Mathf.Pow(self.lightness, 1.5f)));
                        self.detailsColor = RWCustom.Custom.HSL2RGB(hue + 0.5f + self.hueDiv, 0.8f, 0.4f);
                    }
                    else
                    {
                        self.eyeColor = RWCustom.Custom.HSL2RGB(hue + 0.5f, 1f, UnityEngine.Mathf.Lerp(0.7f, 0.3f, UnityEngine.Mathf.Pow(self.lightness, 1.5f)));
                        if (self.cosBools[3])
                        {
                            self.detailsColor = RWCustom.Custom.HSL2RGB(hue + 0.5f, 1f, 0.5f);
                        }
                        else
                        {
                            self.detailsColor = RWCustom.Custom.HSL2RGB(hue, 1f, 0.5f);
                        }
                    }
                    // Dark noodleflies are pulled toward black, light ones toward fog and white;
                    // exactly 0.5 lightness is left as computed.
                    if (self.lightness < 0.5f)
                    {
                        self.bodyColor = UnityEngine.Color.Lerp(self.bodyColor, palette.blackColor, UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(0.5f, 0f, self.lightness), 0.5f));
                        self.highLightColor = UnityEngine.Color.Lerp(self.highLightColor, UnityEngine.Color.Lerp(palette.blackColor, palette.fogColor, 0.4f), UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(0.5f, 0f, self.lightness), 2f));
                    }
                    else if (self.lightness > 0.5f)
                    {
                        self.bodyColor = UnityEngine.Color.Lerp(self.bodyColor, palette.fogColor, UnityEngine.Mathf.InverseLerp(0.5f, 1f, self.lightness) * 0.2f);
                        self.highLightColor = UnityEngine.Color.Lerp(self.bodyColor, UnityEngine.Color.white, UnityEngine.Mathf.InverseLerp(0.5f, 1f, self.lightness));
                    }

                }
                // Every sprite gets the body colour first; the loops below then override the eyes,
                // meshes and wings.
                for (int i = 0; i < sLeaser.sprites.Length; i++)
                {
                    sLeaser.sprites[i].color = self.bodyColor;
                }
                for (int j = 0; j < 2; j++)
                {
                    sLeaser.sprites[self.EyeSprite(j)].color = self.eyeColor;
                }
                for (int k = 0; k < (sLeaser.sprites[self.HighLightMesh] as TriangleMesh).verticeColors.Length; k++)
                {
                    // The highlight weight is sin(pos^0.4 × π), which is 0 at both ends and peaks
                    // at pos = 0.5^2.5 ≈ 0.18, near the front of the mesh.
                    float highlightPos = UnityEngine.Mathf.InverseLerp(0f, (sLeaser.sprites[self.HighLightMesh] as TriangleMesh).verticeColors.Length - 1, k);
                    (sLeaser.sprites[self.HighLightMesh] as TriangleMesh).verticeColors[k] = UnityEngine.Color.Lerp(self.bodyColor, self.highLightColor, UnityEngine.Mathf.Sin(UnityEngine.Mathf.Pow(highlightPos, 0.4f) * UnityEngine.Mathf.PI));
                }
                // Small noodleflies skip the body mesh gradient.
                if (!self.small)
                {
                    for (int l = 0; l < (sLeaser.sprites[self.BodyMesh] as TriangleMesh).verticeColors.Length; l++)
                    {
                        // Past 30% along the body, colour blends toward the detail colour,
                        // squared. cosBools[0] chooses a gradient that darkens toward the tail at
                        // full strength, or a flat black-blended detail colour at 0.6 strength.
                        float bodyPos = UnityEngine.Mathf.InverseLerp(0f, (sLeaser.sprites[self.BodyMesh] as TriangleMesh).verticeColors.Length - 1, l);
                        (sLeaser.sprites[self.BodyMesh] as TriangleMesh).verticeColors[l] = UnityEngine.Color.Lerp(self.bodyColor, UnityEngine.Color.Lerp(self.detailsColor, palette.blackColor, self.cosBools[0] ? UnityEngine.Mathf.Pow(bodyPos, 2f) * 0.85f : 1f), UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(0.3f, 1f, bodyPos), 2f) * (self.cosBools[0] ? 1f : 0.6f));
                    }
                }
                for (int m = 0; m < self.wings.GetLength(0); m++)
                {
                    for (int n = 0; n < self.wings.GetLength(1); n++)
                    {
                        (sLeaser.sprites[self.WingSprite(m, n)] as CustomFSprite).verticeColors[2] = UnityEngine.Color.Lerp(palette.fogColor, self.detailsColor, 0.5f);
                        (sLeaser.sprites[self.WingSprite(m, n)] as CustomFSprite).verticeColors[3] = UnityEngine.Color.Lerp(palette.fogColor, self.detailsColor, 0.5f);
                        (sLeaser.sprites[self.WingSprite(m, n)] as CustomFSprite).verticeColors[0] = UnityEngine.Color.Lerp(self.cosBools[1] ? self.eyeColor : palette.fogColor, UnityEngine.Color.white, self.cosBools[1] ? 0.35f : 0.5f);
                        (sLeaser.sprites[self.WingSprite(m, n)] as CustomFSprite).verticeColors[1] = UnityEngine.Color.Lerp(self.cosBools[1] ? self.eyeColor : palette.fogColor, UnityEngine.Color.white, self.cosBools[1] ? 0.35f : 0.5f);
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Replaces all egg bug colours for shiny bugs after orig. Albino bugs get a hue near their
        /// type's band, a pale black and red eyes; colourful bugs a random hue; the egg colours are
        /// regenerated from the resulting hue.
        /// </summary>
        public static void EggBugApplyPaletteHook(On.EggBugGraphics.orig_ApplyPalette orig, EggBugGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.bug.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;     
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                RoomPalette nativePalette = palette;
                UnityEngine.Color foreColor = palette.blackColor;
                UnityEngine.Color antennaColor = palette.blackColor;

                if (abberationRoll < AlbinoChance)
                {
                    // Fire bugs and ordinary egg bugs use different albino hue bands and different
                    // hue offsets for the fore and antenna colours.
                    self.bug.hue = WrappedLerp(self.bug.FireBug ? 0.4f : 0.3f, self.bug.FireBug ? 0.65f : 0.55f, UnityEngine.Random.value);
                    foreColor = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(self.bug.hue + (self.bug.FireBug ? (EggBugGraphics.HUE_OFF) : 1.5f)), 1f, 0.66f);
                    antennaColor = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(self.bug.hue + (self.bug.FireBug ? EggBugGraphics.HUE_OFF2 : 1f)), 1f, 0.66f);
                    self.blackColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);                
                    // This copy of the palette struct gets the pale black, and the egg colours below
                    // are built from it.
                    nativePalette.blackColor = self.blackColor;
                }

                // Colourful overrides the albino hue and accent colours, but the pale black stays,
                // so a bug passing both rolls is pale with random accents.
                if (colorRoll < ColorfulChance)
                {
                    self.bug.hue = UnityEngine.Random.value;
                    foreColor = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(self.bug.hue + (self.bug.FireBug ? (EggBugGraphics.HUE_OFF) : 1.5f)), 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                    antennaColor = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(self.bug.hue + (self.bug.FireBug ? EggBugGraphics.HUE_OFF2 : 1f)), 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                }

                for (int i = 0; i < sLeaser.sprites.Length; i++)
                {
                    sLeaser.sprites[i].color = self.blackColor;
                }  
                if (self.bug.FireBug)
                {
                    // The game's egg colour functions are given the copy with the pale black, so
                    // albino eggs are built against it while the original palette stays unchanged.
                    self.eggColors = EggBugGraphics.FireEggColors(nativePalette, self.bug.hue, self.darkness);
                }
                else
                {
                    self.eggColors = EggBugGraphics.EggColors(nativePalette, self.bug.hue, self.darkness);
                }

                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            // Fire bugs use egg colour 1 for every egg; ordinary bugs use colour k
                            // for each of the three eggs.
                            sLeaser.sprites[self.BackEggSprite(i, j, k)].color = self.eggColors[self.bug.FireBug ? 1 : k];
                            sLeaser.sprites[self.FrontEggSprite(i, j, k)].color = self.eggColors[self.bug.FireBug ? 1 : k];
                            if (self.bug.FireBug)
                            {
                                sLeaser.sprites[self.BackSpearSprite(i, j)].color = self.blackColor;
                                sLeaser.sprites[self.FrontSpearSprite(i, j)].color = foreColor;
                            }
                        }
                    }
                }

                for (int i = 0; i < 2; i++)
                {
                    if (abberationRoll < AlbinoChance)
                    {
                        sLeaser.sprites[self.EyeSprite(i)].color = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                    }
                    else
                    {
                        sLeaser.sprites[self.EyeSprite(i)].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.fogColor, foreColor, 0.5f), self.blackColor, UnityEngine.Mathf.InverseLerp(0.75f, 1f, self.darkness));
                    }
                }

                // The antenna tip is at most 20% of the way from black to the antenna colour,
                // shrinking as darkness rises; darkness 1 leaves it black.
                self.antennaTipColor = UnityEngine.Color.Lerp(self.blackColor, antennaColor, 0.2f * UnityEngine.Mathf.Pow(1f - self.darkness, 0.2f));
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < (sLeaser.sprites[self.AntennaSprite(i)] as TriangleMesh).verticeColors.Length; j++)
                    {
                        (sLeaser.sprites[self.AntennaSprite(i)] as TriangleMesh).verticeColors[j] = UnityEngine.Color.Lerp(self.blackColor, self.antennaTipColor, (float)j / ((sLeaser.sprites[self.AntennaSprite(i)] as TriangleMesh).verticeColors.Length - 1));
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Sets iVars.color before calling orig so orig builds every sprite colour from the new
        /// hue; the change stays in iVars after the call. Albino squidcadas then get several
        /// sprites recoloured on top of orig's result.
        /// </summary>
        public static void SquidcadaApplyPaletteHook(On.CicadaGraphics.orig_ApplyPalette orig, CicadaGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                orig.Invoke(self, sLeaser, rCam, palette);
            }
            else
            {
                int seed = self.cicada.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;

                if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
                {
                    // The albino hue is set first and a colourful roll then overwrites it, so
                    // both-roll squidcadas use the random hue.
                    if (abberationRoll < AlbinoChance)
                    {                   
                        self.cicada.iVars.color = new HSLColor(UnityEngine.Mathf.Lerp(0.65f, 0.85f, UnityEngine.Random.value), 1f, 0.5f);                     
                    }

                    if (colorRoll < ColorfulChance)
                    {
                        self.cicada.iVars.color = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                    }

                    orig.Invoke(self, sLeaser, rCam, palette);

                    if (abberationRoll < AlbinoChance)
                    {
                        self.eyeColor = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                        UnityEngine.Color tentacleColor;
                        // The two genders are coloured in opposite ways: one stays dark with a
                        // faint highlight, the other turns pale with a darkened red second eye.
                        if (self.cicada.gender)
                        {
                            sLeaser.sprites[self.BodySprite].color = palette.blackColor;
                            sLeaser.sprites[self.HeadSprite].color = palette.blackColor;
                            tentacleColor = palette.blackColor;
                            sLeaser.sprites[self.HighlightSprite].color = UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.14f);
                            sLeaser.sprites[self.EyesASprite].color = self.eyeColor;
                            sLeaser.sprites[self.EyesBSprite].color = palette.blackColor;
                        }
                        else
                        {
                            sLeaser.sprites[self.BodySprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                            sLeaser.sprites[self.HeadSprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                            tentacleColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                            sLeaser.sprites[self.HighlightSprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f), UnityEngine.Color.black, 0.14f);
                            sLeaser.sprites[self.EyesASprite].color = self.eyeColor;
                            sLeaser.sprites[self.EyesBSprite].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f), UnityEngine.Color.black, 0.7f);
                        }

                        for (int i = 0; i < 2; i++)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                sLeaser.sprites[self.TentacleSprite(i, j)].color = tentacleColor;
                            }
                        }
                    }
                }
                else
                {
                    orig.Invoke(self, sLeaser, rCam, palette);
                }
                UnityEngine.Random.state = state;
            }
        }

        /// <summary>
        /// The first seeded value is compared with AlbinoChance; passing snails get the pale colour
        /// on sprites 0 to 3.
        /// </summary>
        public static void SnailApplyPaletteHook(On.SnailGraphics.orig_ApplyPalette orig, SnailGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            { 
                return; 
            }

            int seed = self.snail.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < AlbinoChance)
            {
                for (int i = 0; i < 4; i++)
                {
                    sLeaser.sprites[i].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// For shiny fish this replaces orig entirely and builds the sprite array itself; other
        /// fish use orig. The whisker and tentacle meshes are built with customColor so
        /// JetFishApplyPaletteHook can write their vertex colours, and every index it writes must
        /// exist here.
        /// </summary>
        public static void JetFishInitiateSpritesHook(On.JetFishGraphics.orig_InitiateSprites orig, JetFishGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                orig.Invoke(self, sLeaser, rCam);
            }
            else
            {
                int seed = self.fish.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);
                //this doesn't act exactly like the game but it's close enough, because the random state won't update in the time in between when things are initialized and applypalette is called

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;

                if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
                {
                    // Replaces any existing array with TotalSprites entries, so every slot
                    // assigned below must match the indices the graphics class reports.
                    sLeaser.sprites = new FSprite[self.TotalSprites];
                    sLeaser.sprites[self.BodySprite] = new FSprite("pixel", true);
                    sLeaser.sprites[self.BodySprite].scale = UnityEngine.Mathf.Lerp(0.8f, 1f, self.fish.iVars.fatness);
                    sLeaser.sprites[self.BehindEyeSprite] = new FSprite("JetFishEyeA", true);
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < self.fish.iVars.whiskers; j++)
                        {
                            sLeaser.sprites[self.WhiskerSprite(i, j)] = TriangleMesh.MakeLongMesh(4, pointyTip: true, customColor: true);
                        }
                    }
                    for (int k = 0; k < 2; k++)
                    {
                        sLeaser.sprites[self.TentacleSprite(k)] = TriangleMesh.MakeLongMesh(self.tails.GetLength(1), pointyTip: true, customColor: true);
                        sLeaser.sprites[self.FlipperSprite(k)] = new FSprite("JetFishFlipper" + self.fish.iVars.flipper, true);
                        // The flipper width and anchor are read from the atlas element for the
                        // fish's flipper variant, so the flipper joins the body at that variant's
                        // connection point.
                        self.flipperGraphWidth = Futile.atlasManager.GetElementWithName("JetFishFlipper" + self.fish.iVars.flipper).sourcePixelSize.x;
                        sLeaser.sprites[self.FlipperSprite(k)].anchorX = 0f;
                        sLeaser.sprites[self.FlipperSprite(k)].anchorY = JetFishGraphics.flipperGraphConPointHeights[(int)self.fish.iVars.flipper] / Futile.atlasManager.GetElementWithName("JetFishFlipper" + self.fish.iVars.flipper).sourcePixelSize.y;
                        for (int l = 0; l < 2; l++)
                        {
                            sLeaser.sprites[self.EyeSprite(k, l)] = new FSprite("JetFishEye" + ((l == 0) ? "A" : "B"), true);
                        }
                    }
                    // Adds the new sprites to their containers; without this they are never drawn.
                    self.AddToContainer(sLeaser, rCam, null);
                    if (self.DEBUGLABELS != null && self.DEBUGLABELS.Length != 0)
                    {
                        DebugLabel[] debugLabels = self.DEBUGLABELS;
                        for (int k = 0; k < debugLabels.Length; k++)
                        {
                            rCam.ReturnFContainer("HUD").AddChild(debugLabels[k].label);
                        }
                    }
                }
                else
                {
                    orig.Invoke(self, sLeaser, rCam);
                }
                UnityEngine.Random.state = state;
            }
        }

        /// <summary>
        /// Rewrites tentacle, whisker, eye and flipper colours for fish passing either roll. The
        /// third seeded value, rng, decides whether tips take the accent colour (below 0.75) or
        /// stay the body colour.
        /// </summary>
        public static void JetFishApplyPaletteHook(On.JetFishGraphics.orig_ApplyPalette orig, JetFishGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.fish.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                UnityEngine.Color bodyColor = palette.blackColor;
                UnityEngine.Color tipColor = bodyColor;
                UnityEngine.Color shinyColor = RWCustom.Custom.HSL2RGB(0.83f, 1f, 0.5f);
                float rng = UnityEngine.Random.value;

                // Fish already albino in the game are treated as albino too.
                if (abberationRoll < AlbinoChance || self.Albino)
                {
                    bodyColor = UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.87f);
                    tipColor = rng < 0.75f ? UnityEngine.Color.red : bodyColor;
                    sLeaser.sprites[self.BodySprite].color = bodyColor;
                }

                if (colorRoll < ColorfulChance)
                {
                    shinyColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                    // Colourful overrides the albino tip colour with the random shiny colour,
                    // keeping the same 0.75 split.
                    tipColor = rng < 0.75f ? shinyColor : bodyColor;
                }

                // The eye colour in iVars is red for albinos and the shiny colour otherwise,
                // including the fixed magenta default when only the aberration roll passed.
                self.fish.iVars.eyeColor = (abberationRoll < AlbinoChance || self.Albino) ? UnityEngine.Color.red : shinyColor;

                for (int i = 0; i < 2; i++)
                {
                    // Tentacle gradients start at vertex 3; earlier vertices stay body colour.
                    // Example with 11 vertices: vertex 7 gives ((7 − 3) / 7)² × 0.5 ≈ 0.16 toward
                    // the tip colour.
                    for (int j = 0; j < (sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors.Length; j++)
                    {
                        (sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors[j] = UnityEngine.Color.Lerp(bodyColor, tipColor, UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(3f, (sLeaser.sprites[self.TentacleSprite(i)] as TriangleMesh).verticeColors.Length - 1, j), 2f) * 0.5f);
                    }
                    sLeaser.sprites[self.EyeSprite(i, 0)].color = bodyColor;
                    sLeaser.sprites[self.EyeSprite(i, 1)].color = bodyColor;
                    sLeaser.sprites[self.FlipperSprite(i)].color = bodyColor;
                    for (int k = 0; k < self.fish.iVars.whiskers; k++)
                    {
                        for (int l = 0; l < (sLeaser.sprites[self.WhiskerSprite(i, k)] as TriangleMesh).verticeColors.Length; l++)
                        {
                            (sLeaser.sprites[self.WhiskerSprite(i, k)] as TriangleMesh).verticeColors[l] = UnityEngine.Color.Lerp(bodyColor, tipColor, UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(3f, (sLeaser.sprites[self.WhiskerSprite(i, k)] as TriangleMesh).verticeColors.Length - 1, l), 0.5f) * 0.65f);
                        }
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// For shiny yeeks this replaces CreateCosmeticAppearance entirely: it builds feather, fur,
        /// head fur, beak, eye and tail colours from a key hue plus personality, then adds body
        /// feathers. Other yeeks use orig.
        /// </summary>
        public static void YeekCreateAppearanceHook(On.MoreSlugcats.YeekGraphics.orig_CreateCosmeticAppearance orig, MoreSlugcats.YeekGraphics self)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                orig.Invoke(self);
            }
            else
            {
                int seed = self.myYeek.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;

                if ((colorRoll < ColorfulChance || colorRoll < VeryColorfulChance) || (abberationRoll < AlbinoChance))
                {                 
                    float groupLeaderPotential = self.myYeek.GroupLeaderPotential;
                    AbstractCreature.Personality personality = self.myYeek.abstractCreature.personality;
                    bool albino = abberationRoll < AlbinoChance;
                    float featherColorKey;
                    float featherColorS;
                    float featherColorV;
                    // Very colourful takes the first branch even when it is also below
                    // ColorfulChance. Yeeks reaching here through the aberration roll alone use
                    // the fixed key 0.07, 0.65, 0.33.
                    if (colorRoll < VeryColorfulChance)
                    {
                        featherColorKey = UnityEngine.Random.value;
                        featherColorS = UnityEngine.Random.value;
                        featherColorV = UnityEngine.Random.value;
                        self.featherColor = RWCustom.Custom.HSL2RGB(featherColorKey, UnityEngine.Random.value * groupLeaderPotential, UnityEngine.Random.value);
                    } 
                    else if (colorRoll < ColorfulChance)
                    {
                        featherColorKey = UnityEngine.Random.value;
                        featherColorS = UnityEngine.Mathf.Lerp(0.5f, 0.8f, UnityEngine.Random.value);
                        featherColorV = UnityEngine.Mathf.Lerp(0.22f, 0.44f, UnityEngine.Random.value);
                        self.featherColor = RWCustom.Custom.HSL2RGB(featherColorKey, UnityEngine.Mathf.Lerp(0.4f, 1f, UnityEngine.Random.value) * groupLeaderPotential, UnityEngine.Mathf.Lerp(0.33f, 0.66f, UnityEngine.Random.value));
                    }
                    else
                    {
                        featherColorKey = 0.07f;
                        featherColorS = 0.65f;
                        featherColorV = 0.33f;
                        self.featherColor = new UnityEngine.Color((1f - groupLeaderPotential) * UnityEngine.Random.Range(0.4f, 0.9f), UnityEngine.Mathf.Clamp(UnityEngine.Random.value * groupLeaderPotential, 0f, 1f), UnityEngine.Mathf.Clamp(groupLeaderPotential, 0f, 1f));
                    }

                    // Albinos shift the key hue back by 0.1 with wrap-around, dull saturation
                    // slightly, and push the feathers toward black for nervous yeeks or white for
                    // brave ones.
                    if (albino)
                    {
                        featherColorKey = WrapValue(featherColorKey - 0.1f);
                        featherColorS *= 0.95f;
                        featherColorV = UnityEngine.Mathf.Clamp(featherColorV * 1.05f, 0f, 1f);
                        self.featherColor = UnityEngine.Color.Lerp(self.featherColor, personality.nervous > personality.bravery ? UnityEngine.Color.black : UnityEngine.Color.white, groupLeaderPotential * UnityEngine.Random.Range(0.4f, 0.6f));
                    }

                    UnityEngine.Color furTint = RWCustom.Custom.HSL2RGB(featherColorKey, featherColorS, featherColorV);
                    UnityEngine.Color tailHighlight = RWCustom.Custom.HSL2RGB(WrapValue(featherColorKey - 0.03f), UnityEngine.Mathf.Clamp(featherColorS * 1.5f, 0f, 1f), UnityEngine.Mathf.Clamp(featherColorV * 1.3f, 0f, 1f));
                    UnityEngine.Color headfurTint = RWCustom.Custom.HSL2RGB(WrapValue(featherColorKey - 0.07f), UnityEngine.Mathf.Clamp(featherColorS * 0.5f, 0f, 1f), UnityEngine.Mathf.Clamp(featherColorV * 0.68f, 0f, 1f));
                    UnityEngine.Color beakTint = RWCustom.Custom.HSL2RGB(featherColorKey, UnityEngine.Mathf.Clamp(featherColorS * 0.85f, 0f, 1f), UnityEngine.Mathf.Clamp(featherColorV * 1.74f, 0f, 1f));

                    self.furColor = UnityEngine.Color.Lerp(self.featherColor, furTint, 0.33f + personality.energy * 0.25f);
                    self.tailHighlightColor = tailHighlight;
                    UnityEngine.Color furBase = UnityEngine.Color.Lerp(self.featherColor, new UnityEngine.Color(0.38f, 0.37f, 0.35f), 0.33f + personality.aggression * 0.25f);
                    if (personality.nervous > personality.bravery)
                    {
                        furBase = UnityEngine.Color.Lerp(furBase, albino ? UnityEngine.Color.black : UnityEngine.Color.white, personality.nervous * 0.5f);
                    }
                    else
                    {
                        furBase = UnityEngine.Color.Lerp(furBase, albino ? UnityEngine.Color.white : UnityEngine.Color.black, personality.bravery * 0.5f);
                    }
                    self.furColor = UnityEngine.Color.Lerp(furBase, self.furColor, personality.sympathy);
                    if (albino)
                    {
                        self.furColor = UnityEngine.Color.Lerp(self.furColor, personality.nervous > personality.bravery ? UnityEngine.Color.black : UnityEngine.Color.white, UnityEngine.Random.Range(0.3f, 0.75f));
                    }
                    else
                    {
                        self.furColor = UnityEngine.Color.Lerp(self.furColor, UnityEngine.Color.white, UnityEngine.Random.Range(0.3f, 0.75f));
                    }
                    self.HeadfurColor = UnityEngine.Color.Lerp(self.furColor + new UnityEngine.Color(0.1f, 0.1f, 0.1f), self.furColor + headfurTint, personality.bravery);
                    self.HeadfurColor = UnityEngine.Color.Lerp(self.furColor, self.HeadfurColor, personality.dominance);
                    self.beakColor = UnityEngine.Color.Lerp(self.furColor, beakTint, 0.6f + personality.dominance / 3f);
                    self.featherColor = self.tailHighlightColor;
                    self.trueEyeColor = albino ? UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f) : self.featherColor;
                    self.plumageGraphic = 2;
                    // Draws until the value is neither 1 nor 2; Random.Range with ints excludes
                    // its upper bound, so the result is one of 0, 3, 4, 5 or 6.
                    while (self.plumageGraphic == 2 || self.plumageGraphic == 1)
                    {
                        self.plumageGraphic = UnityEngine.Random.Range(0, 7);
                    }
                    float featherScale = UnityEngine.Random.Range(0.5f, UnityEngine.Mathf.Clamp(groupLeaderPotential, 0.6f, 1.2f));
                    // Range(3, 5) with ints gives 3 or 4 feathers.
                    int featherCount = UnityEngine.Random.Range(3, 5);
                    for (int i = featherCount; i > 0; i--)
                    {
                        MoreSlugcats.YeekGraphics.YeekFeather item = new MoreSlugcats.YeekGraphics.YeekFeather(self.myYeek.bodyChunks[0].pos, self, i, featherCount);
                        item.featherScaler = featherScale * 2f;
                        self.bodyFeathers.Add(item);
                    }
                }
                else
                {
                    orig.Invoke(self);
                }
                UnityEngine.Random.state = state;
            }
        }
        
        /// <summary>
        /// Runs every frame after orig and, for albino worms, sets sprites 0 and 3 to bright red
        /// when angry and darkened red otherwise. The first seeded value is the aberration roll.
        /// </summary>
        public static void GarbageWormDrawSpritesHook(On.GarbageWormGraphics.orig_DrawSprites orig, GarbageWormGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.worm.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            float abberationRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance)
            {
                sLeaser.sprites[0].color = self.worm.AI.showAsAngry ? UnityEngine.Color.red : UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                sLeaser.sprites[3].color = self.worm.AI.showAsAngry ? UnityEngine.Color.red : UnityEngine.Color.Lerp(UnityEngine.Color.red , UnityEngine.Color.black, 0.3f);
            }

            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Uses the same first-position roll as the DrawSprites hook, so the same worms get the
        /// pale colour on sprites 1 and 2.
        /// </summary>
        public static void GarbageWormApplyPaletteHook(On.GarbageWormGraphics.orig_ApplyPalette orig, GarbageWormGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.worm.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            float abberationRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance)
            {
                sLeaser.sprites[1].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                sLeaser.sprites[2].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Thresholds are raised 10% of the way toward 1. Example: AlbinoChance 0.01 becomes 0.109.
        /// Shiny deer get body, antler and dangler colours rewritten here and their legs recoloured
        /// via ReColorLegs.
        /// </summary>
        public static void RainDeerApplyPaletteHook(On.DeerGraphics.orig_ApplyPalette orig, DeerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.deer.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.1f) || abberationRoll < UnityEngine.Mathf.Lerp(AlbinoChance, 1f, 0.1f))
            {
                UnityEngine.Color eyeColor = new UnityEngine.Color(1f, 0.7f, 0.0f);
                if (abberationRoll < UnityEngine.Mathf.Lerp(AlbinoChance, 1f, 0.1f))
                {
                    self.bodyColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                    eyeColor = UnityEngine.Color.red;
                }
                if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.1f))
                {
                    eyeColor = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value));
                }

                for (int i = 0; i < 5; i++)
                {
                    sLeaser.sprites[self.BodySprite(i)].color = self.bodyColor;
                }
                self.ReColorLegs(sLeaser, rCam, palette);
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < self.antlers.parts.Length; k++)
                    {
                        sLeaser.sprites[self.FirstAntlerSprite + j * self.antlers.parts.Length + k].color = self.bodyColor;
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    // Albino deer get red eyes darkened 30% and 80%; others take eyeColor and body
                    // colour.
                    if (abberationRoll < UnityEngine.Mathf.Lerp(AlbinoChance, 1f, 0.1f))
                    {
                        sLeaser.sprites[self.EyeSprite(j, 0)].color = UnityEngine.Color.Lerp(eyeColor, UnityEngine.Color.black, 0.3f);
                        sLeaser.sprites[self.EyeSprite(j, 1)].color = UnityEngine.Color.Lerp(eyeColor, UnityEngine.Color.black, 0.8f);
                    }
                    else
                    {
                        sLeaser.sprites[self.EyeSprite(j, 0)].color = eyeColor;
                        sLeaser.sprites[self.EyeSprite(j, 1)].color = self.bodyColor;
                    }
                }
                for (int j = 0; j < self.danglers.Length; j++)
                {
                    sLeaser.sprites[self.FirstDanglerSprite + j].color = self.bodyColor;
                }
            }
            else
            {
                // While the flags are on, non-shiny deer still get their eye hue from the seeded
                // sequence, so each deer's eye colour is fixed by its ID.
                for (int j = 0; j < 2; j++)
                {
                    sLeaser.sprites[self.EyeSprite(j, 0)].color = RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.1f, 0.16f, UnityEngine.Random.value), 1f, 0.5f);
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Runs every frame after orig. Shiny pole plants colour their decorated leaves; the leaf
        /// colour itself is recomputed from the same look-like-a-pole blend the plant uses.
        /// </summary>
        public static void PolePlantDrawSpritesHook(On.PoleMimicGraphics.orig_DrawSprites orig, PoleMimicGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.pole.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            float colorRoll = UnityEngine.Random.value;

            if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.05f))
            {
                UnityEngine.Color leafColor = UnityEngine.Color.Lerp(self.blackColor, self.mimicColor, UnityEngine.Mathf.Lerp(self.lastLookLikeAPole, self.lookLikeAPole, timeStacker));
                HSLColor hslColor = new HSLColor(UnityEngine.Random.value, 1f, UnityEngine.Mathf.Lerp(0.4f, 0.5f, UnityEngine.Random.value));
                for (int i = 0; i < self.leafPairs; i++)
                {
                    // Very colourful plants reroll the hue for every leaf pair; other shiny plants
                    // share one hue.
                    if (colorRoll < VeryColorfulChance)
                    {
                        hslColor = new HSLColor(UnityEngine.Random.value, 1f, UnityEngine.Mathf.Lerp(0.4f, 0.5f, UnityEngine.Random.value));
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        sLeaser.sprites[self.LeafSprite(i, j)].color = leafColor;
                        if (i < self.decoratedLeafPairs)
                        {
                            // The decoration fades into the leaf over the second half of the
                            // decorated pairs. Example with 6 decorated pairs: pair 4 gives ((4 −
                            // 3) / 3)^0.6 ≈ 0.52 toward the leaf colour, and pairs below 3 keep
                            // the full hue.
                            sLeaser.sprites[self.LeafDecorationSprite(i, j)].color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(hslColor.hue, hslColor.saturation, hslColor.lightness), leafColor, UnityEngine.Mathf.Pow(UnityEngine.Mathf.InverseLerp(self.decoratedLeafPairs / 2, self.decoratedLeafPairs, i), 0.6f));
                        }
                    }
                }
            }

            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// With the flags on this replaces orig for every plant, not only shiny ones. Shiny plants
        /// get a hue gradient between two random hues; the others use the region's kelp colour if
        /// set, or one of two fixed gradients chosen by the camera's palette numbers.
        /// </summary>
        public static void KelpApplyPaletteHook(On.TentaclePlantGraphics.orig_ApplyPalette orig, TentaclePlantGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                orig.Invoke(self, sLeaser, rCam, palette);
            }
            else
            {
                int seed = self.plant.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;

                float startHue = UnityEngine.Random.value;
                float endHue = UnityEngine.Random.value;
                sLeaser.sprites[0].color = palette.blackColor;
                for (int j = 0; j < self.danglers.Length; j++)
                {
                    UnityEngine.Color color;
                    if (colorRoll < UnityEngine.Mathf.Lerp(ColorfulChance, 1f, 0.05f))
                    {
                        // Each dangler's hue runs from startHue to endHue by its property value to
                        // the power 1.6, and its lightness rises from 0 to 0.5 with the same
                        // property.
                        color = RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(startHue, endHue, UnityEngine.Mathf.Pow(self.danglerProps[j, 0], 1.6f)), 1f, UnityEngine.Mathf.Lerp(0f, 0.5f, self.danglerProps[j, 0]));
                    }
                    else if (rCam.room != null && rCam.room.world.region != null && rCam.room.world.region.regionParams.kelpColor.HasValue)
                    {
                        color = rCam.room.world.region.regionParams.kelpColor.Value;
                    }
                    else if (!(rCam.paletteA != 13 && rCam.paletteA != 113 && rCam.paletteB != 13) || rCam.paletteB == 113)
                    {
                        color = RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.6f, 0.3f, UnityEngine.Mathf.Pow(self.danglerProps[j, 0], 1.6f)), UnityEngine.Mathf.Lerp(1f, 0.35f, self.danglerProps[j, 0]), UnityEngine.Mathf.Lerp(0.05f, 0.35f, self.danglerProps[j, 0]));
                    }
                    else
                    {
                        color = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(UnityEngine.Mathf.Lerp(0.9f, 1.02f, UnityEngine.Mathf.Pow(self.danglerProps[j, 0], 1.6f))), 1f, UnityEngine.Mathf.Lerp(0f, 0.5f, self.danglerProps[j, 0]));
                    }
                    // Every dangler is then darkened by the room's darkness at the plant's root
                    // position.
                    sLeaser.sprites[j + 1].color = UnityEngine.Color.Lerp(color, palette.blackColor, rCam.room.Darkness(self.plant.rootPos));
                }
                UnityEngine.Random.state = state;
            }
        }

        /// <summary>
        /// Sets the lizard's effect colour once, in the constructor, and makes albino lizards pale.
        /// Eel, zoop and train lizards always enter the branch because GetLizardColor's fallback
        /// bands cover them.
        /// </summary>
        public static void LizardGraphicsConstructorHook(On.LizardGraphics.orig_ctor orig, LizardGraphics self, PhysicalObject ow)
        {
            orig.Invoke(self, ow);
            if (!Main.RareCreatures || !Main.SpawnShinyLizards)
            {
                return;
            }

            int seed = self.lizard.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float uselessWorldGenRandomCall = UnityEngine.Random.value; //Eel Lizards (and Zoops, why not) call Random.value once in order to pick their spawned color in world gen, move rng sequence forward to account for that

            CreatureTemplate.Type lizardType = self.lizard.Template.type;

            if ((colorRoll < ColorfulChance || abberationRoll < AlbinoChance) || (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard || lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard || lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard))
            {
                if (abberationRoll < AlbinoChance)
                {
                    // White, spit and zoop lizards take the palette black into ivarBodyColor; the
                    // rest have their copy of the palette's black made pale.
                    if (lizardType == CreatureTemplate.Type.WhiteLizard || lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard || lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                    {
                        self.ivarBodyColor = self.palette.blackColor; //initial vars aren't affected by palette magic, Spit and Zoop Lizards use a newer method
                    }
                    else
                    {
                        self.palette.blackColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(self.palette.blackColor, UnityEngine.Color.white, 0.86f - self.palette.darkness / 1.8f), self.palette.skyColor, 0.21f);
                    }
                }

                if (lizardType == CreatureTemplate.Type.WhiteLizard)
                {
                    // Albino white lizards use the palette black as their effect colour; others
                    // keep their standard colour.
                    self.lizard.effectColor = abberationRoll < AlbinoChance ? self.palette.blackColor : self.lizard.lizardParams.standardColor;
                }
                else if (lizardType == CreatureTemplate.Type.BlackLizard)
                {
                    self.lizard.effectColor = self.palette.blackColor;
                }
                else
                {
                    // The three flags select GetLizardColor's tier in priority order: very
                    // colourful, then colourful with albino, albino, and colourful.
                    self.lizard.effectColor = GetLizardColor(lizardType, colorRoll < ColorfulChance, abberationRoll < AlbinoChance, colorRoll < VeryColorfulChance);
                    if (lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard && colorRoll < VeryColorfulChance && abberationRoll >= AlbinoChance)
                    {
                        // Very colourful spit lizards that are not albino also get a random light
                        // body colour from a new draw.
                        self.ivarBodyColor = new HSLColor(UnityEngine.Random.value, UnityEngine.Random.Range(0.3f, 0.9f), UnityEngine.Random.Range(0.7f, 1f)).rgb;
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Hue-cycles cyan lizards whose third seeded value is below LegendaryChance, the position
        /// the constructor hook skips for world generation.
        /// </summary>
        public static void LizardDrawSpritesHook(On.LizardGraphics.orig_DrawSprites orig, LizardGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyLizards)
            {
                return;
            }

            int seed = self.lizard.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);
            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float cyanLizardColorRoll = UnityEngine.Random.value;

            if (cyanLizardColorRoll < LegendaryChance && self.lizard.Template.type == CreatureTemplate.Type.CyanLizard)
            {
                UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(self.lizard.effectColor);
                HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f);
                self.lizard.effectColor = hslColor.rgb;
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Repeats the albino colouring with the palette passed in, since orig has just reset the
        /// colours. Salamanders and lizards in debug view are skipped.
        /// </summary>
        public static void LizardApplyPaletteHook(On.LizardGraphics.orig_ApplyPalette orig, LizardGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyLizards)
            {
                return;
            }

            int seed = self.lizard.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float cyanLizardColorRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance && !self.debugVisualization && self.lizard.Template.type != CreatureTemplate.Type.Salamander)
            {
                if (self.lizard.Template.type == CreatureTemplate.Type.WhiteLizard || self.lizard.Template.type == DLCSharedEnums.CreatureTemplateType.SpitLizard || self.lizard.Template.type == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    self.ivarBodyColor = palette.blackColor; //initial vars aren't affected by palette magic, Spit and Zoop Lizards use a newer method
                    self.palette.blackColor = palette.blackColor;
                }
                else
                {
                    self.palette.blackColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                }

                self.ColorBody(sLeaser, self.palette.blackColor);
                // Head sprite 4 turns dark red for all albinos except black lizards, which get the
                // pale colour.
                sLeaser.sprites[self.SpriteHeadStart + 4].color = self.lizard.Template.type != CreatureTemplate.Type.BlackLizard ? UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f) : UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);

                // Cosmetics are reapplied with the modified palette so they take the pale black.
                for (int i = 0; i < self.cosmetics.Count; i++)
                {
                    self.cosmetics[i].ApplyPalette(sLeaser, rCam, self.palette);
                }

                if (self.lizard.Template.type == CreatureTemplate.Type.CyanLizard)
                {
                    sLeaser.sprites[self.SpriteHeadStart].color = self.palette.blackColor;
                    sLeaser.sprites[self.SpriteHeadStart + 3].color = self.palette.blackColor;
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Only albino white lizards get a changed head colour: the same blink, flicker and voice
        /// blend as the body, but starting from black blended toward the camo colour instead of
        /// orig's result.
        /// </summary>
        public static UnityEngine.Color LizardHeadColorHook(On.LizardGraphics.orig_HeadColor orig, LizardGraphics self, float timeStacker)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyLizards)
            {
                return orig(self, timeStacker);
            }

            if (self.lizard.Template.type == CreatureTemplate.Type.WhiteLizard)
            {
                int seed = self.lizard.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;
                float uselessWorldGenRandomCall = UnityEngine.Random.value;

                if (abberationRoll < AlbinoChance)
                {
                    if (self.whiteFlicker > 0 && (self.whiteFlicker > 15 || self.everySecondDraw))
                    {
                        UnityEngine.Random.state = state;
                        return UnityEngine.Color.white;
                    }
                    // Blink drives the blend through a sine. Blink phase 0.25 gives sin = 1, so
                    // (0.5 + 0.5)^n = 1 and the blend is 0 (camo colour); phase 0.75 gives sin =
                    // −1, base 0 and blend 1 (HeadColor2).
                    float headColorBlend = 1f - UnityEngine.Mathf.Pow(0.5f + 0.5f * UnityEngine.Mathf.Sin(UnityEngine.Mathf.Lerp(self.lastBlink, self.blink, timeStacker) * 2f * UnityEngine.Mathf.PI), 1.5f + self.lizard.AI.excitement * 1.5f);
                    if (self.headColorSetter != 0f)
                    {
                        headColorBlend = UnityEngine.Mathf.Lerp(headColorBlend, (self.headColorSetter > 0f) ? 1f : 0f, UnityEngine.Mathf.Abs(self.headColorSetter));
                    }
                    if (self.flicker > 10)
                    {
                        headColorBlend = self.flickerColor;
                    }

                    headColorBlend = UnityEngine.Mathf.Lerp(headColorBlend, UnityEngine.Mathf.Pow(UnityEngine.Mathf.Max(0f, UnityEngine.Mathf.Lerp(self.lastVoiceVisualization, self.voiceVisualization, timeStacker)), 0.75f), UnityEngine.Mathf.Lerp(self.lastVoiceVisualizationIntensity, self.voiceVisualizationIntensity, timeStacker));
                    UnityEngine.Color returned = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(UnityEngine.Color.black, self.whiteCamoColor, self.whiteCamoColorAmount), self.HeadColor2, headColorBlend);

                    UnityEngine.Random.state = state;
                    return returned;
                }
                UnityEngine.Random.state = state;
            }
            return orig(self, timeStacker);
        }
        
        /// <summary>
        /// For albino white lizards the body colour is black blended toward the camo colour by
        /// whiteCamoColorAmount: amount 0 gives black, 1 the full camo colour.
        /// </summary>
        public static UnityEngine.Color LizardDynamicColorHook(On.LizardGraphics.orig_DynamicBodyColor orig, LizardGraphics self, float f)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyLizards)
            {
                return orig(self, f);
            }

            if (self.lizard.Template.type == CreatureTemplate.Type.WhiteLizard)
            {
                int seed = self.lizard.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;
                float uselessWorldGenRandomCall = UnityEngine.Random.value;

                if (abberationRoll < AlbinoChance)
                {
                    UnityEngine.Color returned = UnityEngine.Color.Lerp(UnityEngine.Color.black, self.whiteCamoColor, self.whiteCamoColorAmount);
                    UnityEngine.Random.state = state;
                    return returned;
                }
                UnityEngine.Random.state = state;
            }

            return orig(self, f);
        }

        /// <summary>
        /// Redraws the wings of shiny centiwings and aqua centipedes every frame, overwriting the
        /// wing vertices orig placed. The hue is 0.03 for albinos and random for colourful ones.
        /// </summary>
        public static void CentipedeDrawSpritesHook(On.CentipedeGraphics.orig_DrawSprites orig, CentipedeGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.centipede.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if ((colorRoll < ColorfulChance || abberationRoll < AlbinoChance) && (self.centipede.Centiwing || self.centipede.AquaCenti))
            {
                // Skips five values so the wing hue comes from past the hue and saturation draws
                // of CentipedeApplyPaletteHook, keeping wings independent of the body hue.
                OffsetRandom(5);
                float wingHue = 0f;
                if (abberationRoll < AlbinoChance)
                {
                    wingHue = 0.03f;
                }
                if (colorRoll < ColorfulChance)
                {
                    wingHue = UnityEngine.Random.value;
                }

                //From base game CentipedeGraphics but copied the wing part and added a bit to it
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < self.wingPairs; k++)
                    {
                        UnityEngine.Vector2 direction;
                        if (k == 0)
                        {
                            direction = RWCustom.Custom.DirVec(self.ChunkDrawPos(0, timeStacker), self.ChunkDrawPos(1, timeStacker));
                        }
                        else
                        {
                            direction = RWCustom.Custom.DirVec(self.ChunkDrawPos(k - 1, timeStacker), self.ChunkDrawPos(k, timeStacker));
                        }
                        UnityEngine.Vector2 perpendicular = RWCustom.Custom.PerpendicularVector(direction);
                        UnityEngine.Vector2 rotation = self.RotatAtChunk(k, timeStacker);
                        UnityEngine.Vector2 wingPos = self.WingPos(j, k, direction, perpendicular, rotation, timeStacker);
                        UnityEngine.Vector2 wingRoot = self.ChunkDrawPos(k, timeStacker) + self.centipede.bodyChunks[k].rad * ((j == 0) ? (-1f) : 1f) * perpendicular * rotation.y;
                        UnityEngine.Vector2 normalized = RWCustom.Custom.DegToVec(RWCustom.Custom.AimFromOneVectorToAnother(wingPos, wingRoot) + RWCustom.Custom.VecToDeg(rotation));
                        // glint peaks when a wing faces 45 degrees, scaled by how well the
                        // rotation lines up with the body direction.
                        float glint = UnityEngine.Mathf.InverseLerp(0.85f, 1f, UnityEngine.Vector2.Dot(normalized, RWCustom.Custom.DegToVec(45f))) * UnityEngine.Mathf.Abs(UnityEngine.Vector2.Dot(RWCustom.Custom.DegToVec(45f + RWCustom.Custom.VecToDeg(rotation)), direction));
                        UnityEngine.Vector2 normalized2 = RWCustom.Custom.DegToVec(RWCustom.Custom.AimFromOneVectorToAnother(wingRoot, wingPos) + RWCustom.Custom.VecToDeg(rotation));
                        float glintB = UnityEngine.Mathf.InverseLerp(0.85f, 1f, UnityEngine.Vector2.Dot(normalized2, RWCustom.Custom.DegToVec(45f))) * UnityEngine.Mathf.Abs(UnityEngine.Vector2.Dot(RWCustom.Custom.DegToVec(45f + RWCustom.Custom.VecToDeg(rotation)), -direction));
                        glint = UnityEngine.Mathf.Pow(UnityEngine.Mathf.Max(glint, glintB), 0.5f);
                        float wingWidth = 2f;
                        if (self.centipede.AquaCenti)
                        {
                            wingWidth = 5f;
                        }
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).MoveVertice(1, wingPos + direction * wingWidth - camPos);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).MoveVertice(0, wingPos - direction * wingWidth - camPos);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).MoveVertice(2, wingRoot + direction * wingWidth - camPos);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).MoveVertice(3, wingRoot - direction * wingWidth - camPos);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).verticeColors[0] = RWCustom.Custom.HSL2RGB(wingHue - 0.4f * UnityEngine.Mathf.Pow(glint, 2f), 1f, 0.5f + 0.5f * glint, 0.5f + 0.5f * glint);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).verticeColors[1] = RWCustom.Custom.HSL2RGB(wingHue - 0.4f * UnityEngine.Mathf.Pow(glint, 2f), 1f, 0.5f + 0.5f * glint, 0.5f + 0.5f * glint);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).verticeColors[2] = UnityEngine.Color.Lerp(new UnityEngine.Color(self.blackColor.r, self.blackColor.g, self.blackColor.b), UnityEngine.Color.white, 0.5f * glint);
                        (sLeaser.sprites[self.WingSprite(j, k)] as CustomFSprite).verticeColors[3] = UnityEngine.Color.Lerp(new UnityEngine.Color(self.blackColor.r, self.blackColor.g, self.blackColor.b), UnityEngine.Color.white, 0.5f * glint);
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Recolours shiny centipedes after orig: albinos get a type-specific hue, random
        /// saturation and a pale body, colourful ones a random hue and saturation, and then all
        /// sprites, secondary segments and leg tips are rewritten.
        /// </summary>
        public static void CentipedeApplyPaletteHook(On.CentipedeGraphics.orig_ApplyPalette orig, CentipedeGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.centipede.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                if (abberationRoll < AlbinoChance)
                {
                    if (self.centipede.Centiwing)
                    {
                        self.hue = UnityEngine.Mathf.Lerp(0.22f, 0.32f, UnityEngine.Random.value);
                    }
                    else if (self.centipede.AquaCenti)
                    {
                        self.hue = UnityEngine.Mathf.Lerp(0.56f, 0.66f, UnityEngine.Random.value);
                    }
                    else if (self.centipede.Red)
                    {
                        self.hue = UnityEngine.Mathf.Lerp(0.92f, 0.95f, UnityEngine.Random.value);
                    }
                    else
                    {
                        self.hue = WrappedLerp(0.97f, 1.04f, UnityEngine.Random.value);
                    }
                    self.saturation = UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value);
                    self.blackColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                }

                if (colorRoll < ColorfulChance)
                {
                    self.hue = UnityEngine.Random.value;
                    self.saturation = UnityEngine.Random.value;
                }

                for (int i = 0; i < sLeaser.sprites.Length; i++)
                {
                    sLeaser.sprites[i].color = self.blackColor;
                }
                // Secondary segments darken toward black by 0.4 to 1 with darkness.
                for (int i = 0; i < self.totalSecondarySegments; i++)
                {
                    // Voided centipedes keep gold secondary segments; the others take the hue colour.
                    if (self.centipede.abstractCreature.IsVoided())
                    {
                        sLeaser.sprites[self.SecondarySegmentSprite(i)].color = UnityEngine.Color.Lerp(RainWorld.SaturatedGold, self.blackColor, UnityEngine.Mathf.Lerp(0.4f, 1f, self.darkness));
                    }
                    else sLeaser.sprites[self.SecondarySegmentSprite(i)].color = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(self.hue, 1f, 0.2f), self.blackColor, UnityEngine.Mathf.Lerp(0.4f, 1f, self.darkness));
                }
                for (int i = 0; i < self.owner.bodyChunks.Length; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        (sLeaser.sprites[self.LegSprite(i, j, 1)] as VertexColorSprite).verticeColors[0] = self.SecondaryShellColor;
                        (sLeaser.sprites[self.LegSprite(i, j, 1)] as VertexColorSprite).verticeColors[1] = self.SecondaryShellColor;
                        (sLeaser.sprites[self.LegSprite(i, j, 1)] as VertexColorSprite).verticeColors[2] = self.blackColor;
                        (sLeaser.sprites[self.LegSprite(i, j, 1)] as VertexColorSprite).verticeColors[3] = self.blackColor;
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// For shiny dropwigs this replaces orig and sets body, shine and camo colours itself, then
        /// calls RefreshColor to push them to the sprites. The very colourful branch gives a random
        /// shine and tints the body 10% toward it.
        /// </summary>
        public static void DropwigApplyPaletteHook(On.DropBugGraphics.orig_ApplyPalette orig, DropBugGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                orig.Invoke(self, sLeaser, rCam, palette);
            }
            else
            {
                int seed = self.bug.abstractCreature.ID.RandomSeed;
                UnityEngine.Random.State state = UnityEngine.Random.state;
                UnityEngine.Random.InitState(seed);

                float colorRoll = UnityEngine.Random.value;
                float abberationRoll = UnityEngine.Random.value;

                if (colorRoll < ColorfulChance || colorRoll < VeryColorfulChance || abberationRoll < AlbinoChance)
                {
                    UnityEngine.Color bodyColor = palette.blackColor;
                    // The default shine is built from the current hue before the branches below
                    // may change it, so albino-only dropwigs keep their old hue in the shine.
                    UnityEngine.Color shineColor = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(self.hue, 0.55f, 0.65f), palette.fogColor, 0.25f + 0.75f * UnityEngine.Mathf.InverseLerp(0.5f, 1f, self.darkness));
                    if (abberationRoll < AlbinoChance)
                    {
                        self.hue = 0.74f + (1f - RWCustom.Custom.ClampedRandomVariation(0.5f, 0.5f, 0.3f) * 2f) * 0.2f;
                        bodyColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                    }
                    if (colorRoll < VeryColorfulChance)
                    {
                        self.hue = UnityEngine.Random.value;
                        shineColor = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(self.hue, UnityEngine.Mathf.Lerp(0.35f, 0.75f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.9f, UnityEngine.Random.value)), palette.fogColor, 0.25f + 0.75f * UnityEngine.Mathf.InverseLerp(0.5f, 1f, self.darkness));
                        bodyColor = UnityEngine.Color.Lerp(bodyColor, shineColor, 0.1f);
                    }
                    else if (colorRoll < ColorfulChance)
                    {
                        self.hue = UnityEngine.Random.value;
                        shineColor = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(self.hue, UnityEngine.Mathf.Lerp(0.45f, 0.65f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.55f, 0.75f, UnityEngine.Random.value)), palette.fogColor, 0.25f + 0.75f * UnityEngine.Mathf.InverseLerp(0.5f, 1f, self.darkness));
                    }
                    self.blackColor = bodyColor;
                    self.shineColor = shineColor;
                    self.camoColor = UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.Lerp(palette.texture.GetPixel(4, 3), palette.fogColor, palette.fogAmount * 0.13333334f), 0.5f);
                    self.RefreshColor(0f, sLeaser);
                }
                else
                {
                    orig.Invoke(self, sLeaser, rCam, palette);
                }
                UnityEngine.Random.state = state;
            }
        }

        /// <summary>
        /// Shiny spiders get a new body and accent colour after orig. A third seeded value gives
        /// about a one-in-three chance of glowing legs.
        /// </summary>
        public static void BigSpiderApplyPaletteHook(On.BigSpiderGraphics.orig_ApplyPalette orig, BigSpiderGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.bug.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || colorRoll < VeryColorfulChance || abberationRoll < AlbinoChance)
            {
                bool showGlow = UnityEngine.Random.value < 0.33f; 
                UnityEngine.Color bodyColor = palette.blackColor;
                UnityEngine.Color accentColor = self.bug.yellowCol;

                if (abberationRoll < AlbinoChance)
                {
                    bodyColor = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                    if (self.Spitter)
                    {
                        accentColor = UnityEngine.Color.Lerp(new UnityEngine.Color(1f, 0f, 0.32f), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                    else if (self.Mother)
                    {
                        accentColor = UnityEngine.Color.Lerp(new UnityEngine.Color(0.38f, 1f, 0f), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                    else
                    {
                        accentColor = UnityEngine.Color.Lerp(new UnityEngine.Color(1f, 0.7f, 0.3f), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                }

                if (colorRoll < VeryColorfulChance)
                {
                    // Very colourful overrides the albino accent with a random colour.
                    accentColor = UnityEngine.Color.Lerp(RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.2f, 0.8f, UnityEngine.Random.value)), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                }
                else if (colorRoll < ColorfulChance)
                {
                    if (self.Spitter)
                    {
                        accentColor = UnityEngine.Color.Lerp(abberationRoll < AlbinoChance ? RWCustom.Custom.HSL2RGB(WrappedLerp(0.79f, 1.09f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.55f, 0.75f, UnityEngine.Random.value)) : RWCustom.Custom.HSL2RGB(WrappedLerp(0.85f, 1.15f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                    else if (self.Mother)
                    {
                        accentColor = UnityEngine.Color.Lerp(abberationRoll < AlbinoChance ? RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.12f, 0.42f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.55f, 0.75f, UnityEngine.Random.value)) : RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.18f, 0.48f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.4f, 0.6f, UnityEngine.Random.value)), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                    else
                    {
                        accentColor = UnityEngine.Color.Lerp(abberationRoll < AlbinoChance ? RWCustom.Custom.HSL2RGB(WrappedLerp(0.91f, 1.21f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.6f, 0.8f, UnityEngine.Random.value)) : RWCustom.Custom.HSL2RGB(WrappedLerp(0.97f, 1.27f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.55f, 0.75f, UnityEngine.Random.value)), RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value), UnityEngine.Random.value * 0.2f);
                    }
                }
                float scaleStrength;
                // Winterized spiders in MSC use a palette pixel as their base, the accent without
                // fog, and full scale strength; others fade scales with darkness.
                if (ModManager.MSC && (self.owner as Creature).abstractCreature.Winterized)
                {
                    self.blackColor = UnityEngine.Color.Lerp(palette.texture.GetPixel(16, 2), bodyColor, UnityEngine.Mathf.Min(0.4f, palette.darkness));
                    self.yellowCol = accentColor;
                    scaleStrength = 1f;
                }
                else
                {
                    self.blackColor = bodyColor;
                    self.yellowCol = UnityEngine.Color.Lerp(accentColor, palette.fogColor, 0.2f);
                    scaleStrength = 1f - self.darkness;
                }
                self.bug.yellowCol = accentColor;
                for (int i = 0; i < sLeaser.sprites.Length; i++)
                {
                    sLeaser.sprites[i].color = self.blackColor;
                }
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        (sLeaser.sprites[self.MandibleSprite(i, 1)] as CustomFSprite).verticeColors[j] = self.blackColor;
                    }
                    if (showGlow)
                    {
                        for (int k = 0; k < self.legs.GetLength(1); k++)
                        {
                            float range = UnityEngine.Mathf.Lerp(0f, 0.3f, UnityEngine.Random.value);
                            sLeaser.sprites[self.LegSprite(i, k, 1)].color = UnityEngine.Color.Lerp(bodyColor, accentColor, range / 2f);
                            sLeaser.sprites[self.LegSprite(i, k, 2)].color = UnityEngine.Color.Lerp(bodyColor, accentColor, range);
                        }
                    }
                }
                for (int i = 0; i < self.scales.Length; i++)
                {
                    for (int j = 0; j < self.scales[i].GetLength(0); j++)
                    {
                        // The scale gradient averages position along the row with a ramp over the
                        // first five scales. Example: 10 scales, j = 3 gives (0.333 + 0.6) / 2 ≈
                        // 0.47.
                        float scaleGradient = (UnityEngine.Mathf.InverseLerp(0f, self.scales[i].GetLength(0) - 1, j) + UnityEngine.Mathf.InverseLerp(0f, 5f, j)) / 2f;
                        sLeaser.sprites[self.FirstScaleSprite + (int)self.scales[i][j, 3].x].color = UnityEngine.Color.Lerp(self.blackColor, self.yellowCol, scaleGradient * UnityEngine.Mathf.Lerp(0.3f, 0.9f, self.scaleSpecs[i, 0].x) * scaleStrength);
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Albino birds get every sprite pale except the eye trail, which turns dark red; colourful
        /// birds get a random eye colour on the trail.
        /// </summary>
        public static void MirosBirdApplyPaletteHook(On.MirosBirdGraphics.orig_ApplyPalette orig, MirosBirdGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.bird.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (colorRoll < ColorfulChance || abberationRoll < AlbinoChance)
            {
                if (abberationRoll < AlbinoChance)
                {
                    self.eyeCol = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                    for (int i = 0; i < sLeaser.sprites.Length; i++)
                    {
                        if (i == self.EyeTrailSprite)
                        {
                            sLeaser.sprites[i].color = self.eyeCol;
                        }
                        else
                        {
                            sLeaser.sprites[i].color = UnityEngine.Color.Lerp(UnityEngine.Color.Lerp(palette.blackColor, UnityEngine.Color.white, 0.86f - palette.darkness / 1.8f), palette.skyColor, 0.21f);
                        }
                    }
                }

                if (colorRoll < ColorfulChance)
                {
                    self.eyeCol = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, 1f, 0.5f);
                    sLeaser.sprites[self.EyeTrailSprite].color = self.eyeCol;
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Sets the albino flag and new colours once, in the constructor, from the same three rolls
        /// VultureDrawSpritesHook reads. Miros birds keep their albino eye colour even when
        /// colourful.
        /// </summary>
        public static void VultureGraphicsConstructorHook(On.VultureGraphics.orig_ctor orig, VultureGraphics self, Vulture ow)
        {
            orig.Invoke(self, ow);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.vulture.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (abberationRoll < AlbinoChance)
            {
                self.albino = true;
                if (self.IsMiros)
                {
                    self.eyeCol = UnityEngine.Color.Lerp(UnityEngine.Color.red, UnityEngine.Color.black, 0.3f);
                }
            }

            if (colorRoll < ColorfulChance)
            {
                if (self.vulture.IsMiros) //from vulture code, pretty polluted but does the job
                {
                    self.ColorA = new HSLColor(UnityEngine.Random.value, 1f, RWCustom.Custom.ClampedRandomVariation(0.5f, 0.15f, 0.1f));
                    self.ColorB = new HSLColor(self.ColorA.hue + UnityEngine.Mathf.Lerp(-0.5f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.45f, 1f, UnityEngine.Random.value * UnityEngine.Random.value));
                    if (!self.albino)
                    {
                        self.eyeCol = RWCustom.Custom.HSL2RGB(UnityEngine.Random.value, 1f, 0.5f);
                    }
                }
                else if (self.vulture.IsKing)
                {
                    self.ColorB = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.45f, 1f, UnityEngine.Random.value * UnityEngine.Random.value));
                    self.ColorA = new HSLColor(self.ColorB.hue + UnityEngine.Mathf.Lerp(-0.5f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.8f, UnityEngine.Random.value));
                }
                else
                {
                    self.ColorA = new HSLColor(UnityEngine.Random.value, UnityEngine.Mathf.Lerp(0.5f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.4f, 0.8f, UnityEngine.Random.value));
                    self.ColorB = new HSLColor(self.ColorA.hue + UnityEngine.Mathf.Lerp(-0.5f, 0.5f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.8f, 1f, UnityEngine.Random.value), UnityEngine.Mathf.Lerp(0.45f, 1f, UnityEngine.Random.value * UnityEngine.Random.value));
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Hue-cycles ColorA, ColorB for kings, and the eye colour of non-albino miros birds,
        /// whenever the third seeded value is below LegendaryChance.
        /// </summary>
        public static void VultureDrawSpritesHook(On.VultureGraphics.orig_DrawSprites orig, VultureGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures)
            {
                return;
            }

            int seed = self.vulture.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;
            float legendaryRoll = UnityEngine.Random.value;

            if (legendaryRoll < LegendaryChance)
            {
                if (self.vulture.IsKing) //from vulture code, pretty polluted but does the job
                {
                    HSLColor cB = self.ColorB;
                    cB.hue = WrappedIncrement(cB.hue, 0.001f);
                    self.ColorB = cB;
                }
                HSLColor cA = self.ColorA;
                cA.hue = WrappedIncrement(cA.hue, 0.001f);
                self.ColorA = cA;

                if (self.vulture.IsMiros && abberationRoll >= AlbinoChance)
                {
                    UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(self.eyeCol);
                    HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                    hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f);
                    self.eyeCol = hslColor.rgb;
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Only Sofanthiel-class players are changed. Their threshold is ten times ColorfulChance,
        /// clamped to 1: 0.05 gives 0.5.
        /// </summary>
        public static void SlugcatNPCStatsConstructorHook(On.Player.NPCStats.orig_ctor orig, Player.NPCStats self, Player player)
        {
            orig.Invoke(self, player);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures || player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Sofanthiel)
            {
                return;
            }

            int seed = player.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float colorFixRoll = UnityEngine.Random.value;

            if (colorRoll < UnityEngine.Mathf.Clamp01(ColorfulChance * 10))
            {
                self.H = UnityEngine.Random.value;
                self.S = UnityEngine.Random.value;
                self.L = UnityEngine.Random.value;
                // Mid lightness (0.33 to 0.66) picks Dark by coin flip; otherwise Dark is true at
                // or below 0.33.
                if (self.L > 0.33f && self.L < 0.66f)
                {
                    self.Dark = UnityEngine.Random.value < 0.5f;
                }
                else
                {
                    self.Dark = self.L <= 0.33f;
                }
            }
            UnityEngine.Random.state = state;
        }

        /// <summary>
        /// Hue-cycles NPC slugcats after orig whose second seeded value is below ten times
        /// LegendaryChance, clamped to 1. The step per call is 0.001 + 0.009 × energy, so energy
        /// 0.5 gives 0.0055.
        /// </summary>
        public static void PlayerDrawSpritesHook(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!Main.RareCreatures || !Main.SpawnShinyCreatures || !self.player.isNPC)
            {
                return;
            }

            int seed = self.player.abstractCreature.ID.RandomSeed;
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(seed);

            float colorRoll = UnityEngine.Random.value;
            float abberationRoll = UnityEngine.Random.value;

            if (abberationRoll < UnityEngine.Mathf.Clamp01(LegendaryChance * 10))
            {
                bool doFancyBandana = false;
                
                float bandanaRoll = UnityEngine.Random.value;
                if (bandanaRoll < 0.25f)
                {
                    doFancyBandana = true;
                }
                
                for (int i = 0; i < sLeaser.sprites.Length; i++)
                {
                    // Sprite 9 is skipped by the general cycle; a fourth draw below 0.25 instead
                    // colours it from sprite 8 with a hue shifted 0.4 to 0.6.
                    if (i != 9)
                    {
                        UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(sLeaser.sprites[i].color);
                        HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                        hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f + 0.009f * self.player.abstractCreature.personality.energy);
                        sLeaser.sprites[i].color = hslColor.rgb;
                    }
                    else if (i == 9 & doFancyBandana) //bandana
                    {
                        UnityEngine.Vector3 hsl = RWCustom.Custom.RGB2HSL(sLeaser.sprites[i - 1].color); //neckband
                        HSLColor hslColor = new HSLColor(hsl.x, hsl.y, hsl.z);
                        hslColor.hue = WrapValue(hslColor.hue + UnityEngine.Mathf.Lerp(0.40f, 0.60f, UnityEngine.Random.value));
                        hslColor.hue = WrappedIncrement(hslColor.hue, 0.001f + 0.009f * self.player.abstractCreature.personality.energy);

                        hslColor.saturation = UnityEngine.Mathf.Lerp(0.1f, 1f, UnityEngine.Random.value);
                        // Dark NPCs lose up to 0.3 lightness by aggression on this sprite, others
                        // gain up to 0.3 by sympathy.
                        hslColor.lightness += self.player.npcStats.Dark ? -UnityEngine.Mathf.Lerp(0.00f, 0.3f, self.player.abstractCreature.personality.aggression) : UnityEngine.Mathf.Lerp(0.00f, 0.3f, self.player.abstractCreature.personality.sympathy);
                        sLeaser.sprites[i].color = hslColor.rgb;
                    }
                }
            }
            UnityEngine.Random.state = state;
        }

        #region Helper Methods

        //Config variables
        private static float ColorfulChance
        {
            get
            {
                // The chance properties read ModConfig on every access; nothing is cached here.
                return ModConfig.shinyColorfulChance.Value;
            }
        }

        private static float VeryColorfulChance
        {
            get
            {
                return ModConfig.shinyVeryColorfulChance.Value;
            }
        }

        private static float AlbinoChance
        {
            get
            {
                return ModConfig.shinyAlbinoChance.Value;
            }
        }

        private static float LegendaryChance
        {
            get
            {
                return ModConfig.shinyLegendaryChance.Value;
            }
        }

        //Shinier Lizard colours
        private static UnityEngine.Color GetLizardColor(CreatureTemplate.Type lizardType, bool colorful, bool albino, bool veryColorful)
        {
            // Returns a colour for a lizard type in the first tier whose flag is set, checked in
            // order: very colourful, colourful with albino, albino, colourful, then a fallback
            // covering only eel, zoop and train lizards. Each returned colour uses two draws from
            // the seeded sequence.
            if (veryColorful)
            {
                if (lizardType == CreatureTemplate.Type.GreenLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.PinkLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.BlueLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.YellowLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.Salamander)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.25f, 0.55f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.CyanLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.RedLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 0.55f, UnityEngine.Mathf.Lerp(0.19f, 0.91f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.23f, 0.43f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 0.68f, UnityEngine.Mathf.Lerp(0.74f, 0.94f, UnityEngine.Random.value));
                }
                if (lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.12f, 0.54f, UnityEngine.Random.value));
                }
            }
            else if (colorful && albino)
            {
                if (lizardType == CreatureTemplate.Type.GreenLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.02f, 0.42f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.PinkLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.57f, 0.97f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.BlueLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.49f, 0.85f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.YellowLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.85f, 1.15f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.Salamander)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.25f, 0.55f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.CyanLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.4f, 0.78f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.RedLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.98f, 1.22f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.87f, 1.13f, UnityEngine.Random.value), 0.55f, UnityEngine.Mathf.Lerp(0.19f, 0.91f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.18f, 0.5f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.23f, 0.43f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.8f, 1.3f, UnityEngine.Random.value), 0.68f, UnityEngine.Mathf.Lerp(0.74f, 0.94f, UnityEngine.Random.value));
                }
                if (lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.96f, 1.1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.32f, 0.44f, UnityEngine.Random.value));
                }
            }
            else if (albino)
            {
                if (lizardType == CreatureTemplate.Type.GreenLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.17f, 0.37f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.PinkLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.92f, 1.12f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.BlueLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.64f, 0.8f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.YellowLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.95f, 1.05f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.Salamander)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.85f, 1.15f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.25f, 0.55f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.CyanLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.55f, 0.63f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.RedLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.03f, 0.07f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.02f, 0.08f, UnityEngine.Random.value), 0.55f, UnityEngine.Mathf.Lerp(0.19f, 0.91f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.33f, 0.45f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.23f, 0.43f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 0.1f, UnityEngine.Random.value), 0.68f, UnityEngine.Mathf.Lerp(0.74f, 0.94f, UnityEngine.Random.value));
                }
                if (lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.88f, 0.96f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.32f, 0.44f, UnityEngine.Random.value));
                }
            }
            else if (colorful)
            {
                if (lizardType == CreatureTemplate.Type.GreenLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.12f, 0.52f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.PinkLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.67f, 1.07f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.BlueLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.39f, 0.75f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.YellowLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.95f, 1.25f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.Salamander)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0f, 1f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.25f, 0.55f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.CyanLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.3f, 0.68f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == CreatureTemplate.Type.RedLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.88f, 1.12f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.35f, 0.65f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.SpitLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.97f, 1.23f, UnityEngine.Random.value), 0.55f, UnityEngine.Mathf.Lerp(0.19f, 0.91f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.28f, 0.6f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.23f, 0.43f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.7f, 1.2f, UnityEngine.Random.value), 0.68f, UnityEngine.Mathf.Lerp(0.74f, 0.94f, UnityEngine.Random.value));
                }
                if (lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard)
                {
                    return RWCustom.Custom.HSL2RGB(WrappedLerp(0.76f, 1.04f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.12f, 0.24f, UnityEngine.Random.value));
                }
            }
            else
            {
                if (lizardType == DLCSharedEnums.CreatureTemplateType.EelLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.38f, 0.5f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.23f, 0.43f, UnityEngine.Random.value));
                }
                if (lizardType == DLCSharedEnums.CreatureTemplateType.ZoopLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.9f, 1f, UnityEngine.Random.value), 0.68f, UnityEngine.Mathf.Lerp(0.74f, 0.94f, UnityEngine.Random.value));
                }
                if (lizardType == MoreSlugcatsEnums.CreatureTemplateType.TrainLizard)
                {
                    return RWCustom.Custom.HSL2RGB(UnityEngine.Mathf.Lerp(0.82f, 0.94f, UnityEngine.Random.value), 1f, UnityEngine.Mathf.Lerp(0.12f, 0.24f, UnityEngine.Random.value));
                }
            }
            // Types without a band in the chosen tier get white.
            return UnityEngine.Color.white;
        }

        /// <summary>
        /// Wraps only once: 1.2 becomes 0.2 and −0.1 becomes 0.9, while exactly 1 is kept as 1.
        /// </summary>
        static private float WrapValue(float value) //floats have a max value of 1, not 255
        {
            if (value > 1f)
            {
                return value - 1f;
            }
            else if (value < 0f)
            {
                return value + 1f;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Wraps into [0, 1): 0.9995 + 0.001 = 1.0005 becomes 0.0005.
        /// </summary>
        static private float WrappedIncrement(float value, float increment)
        {
            float f = value + increment;
            return f - UnityEngine.Mathf.Floor(f);
        }

        /// <summary>
        /// Mathf.Lerp clamps t to [0, 1], then the result is wrapped: Lerp(0.95, 1.1, 0.5) = 1.025
        /// becomes 0.025.
        /// </summary>
        static private float WrappedLerp(float a, float b, float t)
        {
            float f = UnityEngine.Mathf.Lerp(a, b, t);
            return f - UnityEngine.Mathf.Floor(f);
        }

        /// <summary>
        /// Draws and discards values to move the seeded sequence forward by a fixed count.
        /// </summary>
        static private void OffsetRandom(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                float unused = UnityEngine.Random.value;
            }
        }

        static private void DebugRareRoll(string name, int seed, float value1, float value2 = -1f, float value3 = -1f)
        {
            if (value3 >= 0f)
            {
            }
            else if (value2 >= 0f)
            {
                return;
            }
        }

        #endregion
        /// <summary>
        /// Keys are held weakly, so a mask's entry disappears once the mask is collected.
        /// </summary>
        private static System.Runtime.CompilerServices.ConditionalWeakTable<MoreSlugcats.VultureMaskGraphics, int[]> vultureSeeds = new System.Runtime.CompilerServices.ConditionalWeakTable<MoreSlugcats.VultureMaskGraphics, int[]>();
    }
}
