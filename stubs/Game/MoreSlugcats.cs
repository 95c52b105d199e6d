// Stand-in for the game's MoreSlugcats namespace (the DLC's classes): its enums, the MMF remix options, and the
// DLC items, creatures and graphics the mod hooks. Plain bodies.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public static class DLCSharedEnums
{
    public static class CreatureTemplateType
    {
        public static readonly CreatureTemplate.Type SpitLizard = new CreatureTemplate.Type("SpitLizard", true);
        public static readonly CreatureTemplate.Type EelLizard = new CreatureTemplate.Type("EelLizard", true);
        public static readonly CreatureTemplate.Type ZoopLizard = new CreatureTemplate.Type("ZoopLizard", true);
    }

    public static class RoomRainDangerType
    {
        public static readonly RoomRain.DangerType Blizzard = new RoomRain.DangerType("Blizzard", true);
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public class SlugcatStatsName
        {
            public static readonly SlugcatStats.Name Rivulet = new SlugcatStats.Name("Rivulet", true);
            public static readonly SlugcatStats.Name Artificer = new SlugcatStats.Name("Artificer", true);
            public static readonly SlugcatStats.Name Saint = new SlugcatStats.Name("Saint", true);
            public static readonly SlugcatStats.Name Spear = new SlugcatStats.Name("Spear", true);
            public static readonly SlugcatStats.Name Gourmand = new SlugcatStats.Name("Gourmand", true);
            public static readonly SlugcatStats.Name Slugpup = new SlugcatStats.Name("Slugpup", true);
            public static readonly SlugcatStats.Name Sofanthiel = new SlugcatStats.Name("Inv", true);
        }

        public class CreatureTemplateType
        {
            public static readonly CreatureTemplate.Type TrainLizard = new CreatureTemplate.Type("TrainLizard", true);
            public static readonly CreatureTemplate.Type SlugNPC = new CreatureTemplate.Type("SlugNPC", true);
        }
    }

    public static class MMF
    {
        public static Configurable<bool> cfgMonkBreathTime = new Configurable<bool>(null, "cfgMonkBreathTime", false, null);
        public static Configurable<bool> cfgUpwardsSpearThrow = new Configurable<bool>(null, "cfgUpwardsSpearThrow", false, null);
        public static Configurable<bool> cfgOldTongue = new Configurable<bool>(null, "cfgOldTongue", false, null);
        public static Configurable<bool> cfgClimbingGrip = new Configurable<bool>(null, "cfgClimbingGrip", false, null);
    }

    public class FireEgg : PlayerCarryableItem
    {
        public Creature thrownBy;
        public int activeCounter;

        public FireEgg(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
        {
        }
    }

    public class JokeRifle : Weapon
    {
        public JokeRifle(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
        {
        }
    }

    public class ElectricSpear : Spear
    {
        public Color electricColor;

        public ElectricSpear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
        {
            On.MoreSlugcats.ElectricSpear.ctor_Chain((self, apo, w) => { self.electricColor = new Color(0.3f, 0.7f, 1f); })(this, abstractPhysicalObject, world);
        }

        public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) =>
            On.MoreSlugcats.ElectricSpear.InitiateSprites_Chain((self, s, r) =>
            {
                s.sprites = new FSprite[5];
                for (int i = 0; i < s.sprites.Length; i++) s.sprites[i] = new FSprite("pixel");
            })(this, sLeaser, rCam);

        public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
            On.MoreSlugcats.ElectricSpear.DrawSprites_Chain((self, s, r, t, c) =>
            {
                for (int i = 1; i < s.sprites.Length; i++) s.sprites[i].color = self.electricColor;
            })(this, sLeaser, rCam, timeStacker, camPos);
    }

    public class DandelionPeach : DrawnItem
    {
        public Color color;
        public float darkness;

        public DandelionPeach(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
        {
        }

        public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            sLeaser.sprites = new[] { new FSprite("pixel"), new FSprite("pixel"), new FSprite("pixel") };
        }

        public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
            On.MoreSlugcats.DandelionPeach.ApplyPalette_Chain((self, s, r, p) =>
            {
                self.color = new Color(0.95f, 0.9f, 0.8f);
                foreach (FSprite sprite in s.sprites) sprite.color = self.color;
            })(this, sLeaser, rCam, palette);
    }

    public class GooieDuck : DrawnItem
    {
        public Color CoreColor;
        public Color HuskColor;

        public GooieDuck(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
        {
        }

        public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
            On.MoreSlugcats.GooieDuck.ApplyPalette_Chain((self, s, r, p) =>
            {
                self.CoreColor = new Color(1f, 0.5f, 0.2f);
                self.HuskColor = new Color(0.4f, 0.6f, 0.2f);
            })(this, sLeaser, rCam, palette);
    }

    public class LillyPuck : PlayerCarryableItem
    {
        public Color flowerColor;

        public LillyPuck(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
        {
            On.MoreSlugcats.LillyPuck.ctor_Chain((self, apo, w) => { self.flowerColor = new Color(0.9f, 0.9f, 1f); })(this, abstractPhysicalObject, world);
        }
    }

    public class VultureMaskGraphics : GraphicsModule
    {
        public HSLColor ColorA;
        public HSLColor ColorB;
        public bool King;

        public VultureMaskGraphics(PhysicalObject attached, int firstSprite) : base(attached, false)
        {
        }

        /// <summary>
        /// This stub ignores the seed and always sets the same two colours; in the game the seed
        /// drives a random pick, so different masks get different colours.
        /// </summary>
        public void GenerateColor(int colorSeed) => On.MoreSlugcats.VultureMaskGraphics.GenerateColor_Chain((self, seed) =>
        {
            self.ColorA = new HSLColor(0.1f, 0.5f, 0.7f);
            self.ColorB = new HSLColor(0.6f, 0.5f, 0.5f);
        })(this, colorSeed);

        /// <summary>
        /// DrawSprites does nothing in this stub apart from the hook chain; in the game this method
        /// draws the mask's sprites.
        /// </summary>
        public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
            On.MoreSlugcats.VultureMaskGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);
    }

    public class Yeek : Creature
    {
        public float GroupLeaderPotential;

        public Yeek(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
        {
        }
    }

    public class YeekGraphics : GraphicsModule
    {
        public Color featherColor;
        public Color furColor;
        public Color tailHighlightColor;
        public Color HeadfurColor;
        public Color beakColor;
        public Color trueEyeColor;
        public int plumageGraphic;
        public List<YeekFeather> bodyFeathers = new List<YeekFeather>();

        public YeekGraphics(PhysicalObject ow) : base(ow, false)
        {
        }

        public Yeek myYeek => owner as Yeek;

        public void CreateCosmeticAppearance() => On.MoreSlugcats.YeekGraphics.CreateCosmeticAppearance_Chain(self =>
        {
            self.featherColor = new Color(0.8f, 0.8f, 0.8f);
            self.furColor = new Color(0.9f, 0.9f, 0.9f);
            self.tailHighlightColor = self.featherColor;
        })(this);

        public class YeekFeather
        {
            public float featherScaler = 1f;

            public YeekFeather(Vector2 pos, YeekGraphics owner, int index, int total)
            {
            }
        }
    }

    public class Inspector : Creature
    {
        public int ownerIterator = -1;

        public Inspector(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
        {
        }

        public override void InitiateGraphicsModule() => On.MoreSlugcats.Inspector.InitiateGraphicsModule_Chain(self =>
        {
            // This stub gives the Inspector a plain GraphicsModule; in the game the Inspector gets
            // its own graphics class that draws its body.
            self.graphicsModule = new GraphicsModule(self, false);
        })(this);
    }

    public class StowawayBugState : HealthState
    {
        public int digestionTimeStart = -1;
        public int digestionLength;

        public StowawayBugState(AbstractCreature creature) : base(creature)
        {
        }

        public bool AwakeThisCycle(int cycle) => On.MoreSlugcats.StowawayBugState.AwakeThisCycle_Chain((self, c) => self.digestionTimeStart >= 0 && c - self.digestionTimeStart < 2)(this, cycle);
    }
}
