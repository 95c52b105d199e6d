// Stand-in for the game's creature graphics modules (global namespace): each keeps its owner and its sprites;
// InitiateSprites makes plain sprites and ApplyPalette gives them the palette's black, as plain bodies.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class GraphicsModule : IDrawable
{
    public PhysicalObject owner;
    /// <summary>
    /// Sixty plain sprite slots are made for every creature in this stub, while the game's modules
    /// each make their own number and kinds of sprites.
    /// </summary>
    public int spriteCount = 60;

    public GraphicsModule(PhysicalObject owner, bool internalContainers)
    {
        this.owner = owner;
    }

    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[spriteCount];
        for (int i = 0; i < sLeaser.sprites.Length; i++) sLeaser.sprites[i] = new FSprite("pixel");
    }

    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
    }

    /// <summary>
    /// Every sprite gets the palette's black here, and the creature modules below do the same in
    /// their palette steps, while the game's modules give body, eyes and markings their own
    /// colours.
    /// </summary>
    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) => Paint(sLeaser, palette);

    protected static void Paint(RoomCamera.SpriteLeaser sLeaser, RoomPalette palette)
    {
        foreach (FSprite sprite in sLeaser.sprites) if (sprite != null) sprite.color = palette.blackColor;
    }

    public virtual void Update()
    {
    }
}

public class PlayerGraphics : GraphicsModule
{
    public Vector2[,] drawPositions = new Vector2[2, 2];
    public BodyPart head = new BodyPart();
    public BodyPart[] hands = { new BodyPart(), new BodyPart() };

    public void LookAtObject(PhysicalObject obj)
    {
    }

    public void ThrowObject(int grasp, PhysicalObject obj)
    {
    }

    public Player player => owner as Player;

    public PlayerGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.PlayerGraphics.DrawSprites_Chain((self, s, r, t, c) =>
        {
            // The only drawing this stub does is set the horizontal scale of sprites 0 and 1: 0.85
            // for the Spear slugcat and 1 for any other. Unlike the game's drawing code, it moves,
            // rotates and colours no sprite.
            float width = self.player.SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Spear ? 0.85f : 1f;
            s.sprites[0].scaleX = width;
            s.sprites[1].scaleX = width;
        })(this, sLeaser, rCam, timeStacker, camPos);
}

public class LizardGraphics : GraphicsModule
{
    public RoomPalette palette;
    public Color ivarBodyColor;
    public Color whiteCamoColor;
    public float whiteCamoColorAmount;
    public bool debugVisualization;
    public bool everySecondDraw;
    public int whiteFlicker;
    public int flicker;
    public float flickerColor;
    public float headColorSetter;
    public float blink;
    public float lastBlink;
    public float voiceVisualization;
    public float lastVoiceVisualization;
    public float voiceVisualizationIntensity;
    public float lastVoiceVisualizationIntensity;
    public int SpriteHeadStart = 4;
    public List<LizardCosmetic> cosmetics = new List<LizardCosmetic>();

    public Color HeadColor2 => lizard.effectColor;

    /// <summary>
    /// Ignores timeStacker and always gives the lizard's effect colour, while the game's head
    /// colour blends toward it with blinking and turns white while flickering.
    /// </summary>
    public Color HeadColor(float timeStacker) => On.LizardGraphics.HeadColor_Chain((self, t) => self.HeadColor2)(this, timeStacker);
    /// <summary>
    /// Gives the palette's black whatever f is, while the game's body colour depends on the kind of
    /// lizard and its camouflage.
    /// </summary>
    public Color DynamicBodyColor(float f) => On.LizardGraphics.DynamicBodyColor_Chain((self, x) => self.palette.blackColor)(this, f);

    public void ColorBody(RoomCamera.SpriteLeaser sLeaser, Color col)
    {
        for (int i = 0; i < SpriteHeadStart; i++) sLeaser.sprites[i].color = col;
    }

    public Lizard lizard => owner as Lizard;

    public LizardGraphics(PhysicalObject ow) : base(ow, false)
    {
        On.LizardGraphics.ctor_Chain((self, o) => { })(this, ow);
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.LizardGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.LizardGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class VultureGraphics : GraphicsModule
{
    public HSLColor ColorA;
    public HSLColor ColorB;
    public Color eyeCol;
    public bool albino;

    public bool IsMiros => vulture.IsMiros;

    public Vulture vulture => owner as Vulture;

    public VultureGraphics(Vulture ow) : base(ow, false)
    {
        On.VultureGraphics.ctor_Chain((self, o) => { })(this, ow);
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.VultureGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);
}

public class MouseGraphics : GraphicsModule
{
    public float charging;
    public float flicker;
    public float litRoom;
    public Color blackColor;

    /// <summary>
    /// Fixed at full charge in this stub, while the game's value comes from the mouse's state.
    /// </summary>
    public float Battery => 1f;
    public Color BodyColor => HookChain.Run<System.Func<MouseGraphics, Color>>(typeof(MouseGraphics).GetProperty(nameof(BodyColor)).GetGetMethod(), self => self.mouse.iVars.color.rgb)(this);
    public Color DecalColor => HookChain.Run<System.Func<MouseGraphics, Color>>(typeof(MouseGraphics).GetProperty(nameof(DecalColor)).GetGetMethod(), self => Color.Lerp(self.mouse.iVars.color.rgb, self.blackColor, 0.5f))(this);
    public Color EyesColor => HookChain.Run<System.Func<MouseGraphics, Color>>(typeof(MouseGraphics).GetProperty(nameof(EyesColor)).GetGetMethod(), self => self.blackColor)(this);

    public LanternMouse mouse => owner as LanternMouse;

    public MouseGraphics(PhysicalObject ow) : base(ow, false)
    {
    }
}

public class JetFishGraphics : GraphicsModule
{
    public static float[] flipperGraphConPointHeights = { 10f, 12f, 14f };
    public float flipperGraphWidth;
    public Vector2[,] tails = new Vector2[2, 6];
    public DebugLabel[] DEBUGLABELS;
    public bool Albino;
    public int BodySprite = 0;
    public int BehindEyeSprite = 1;
    public int TotalSprites = 20;

    public int WhiskerSprite(int side, int pair) => 2 + side * 2 + pair;
    public int TentacleSprite(int side) => 6 + side;
    public int FlipperSprite(int side) => 8 + side;
    public int EyeSprite(int side, int part) => 10 + side * 2 + part;

    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
    {
    }

    public JetFish fish => owner as JetFish;

    public JetFishGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) =>
        On.JetFishGraphics.InitiateSprites_Chain((self, s, r) => self.BaseInitiateSprites(s, r))(this, sLeaser, rCam);

    private void BaseInitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => base.InitiateSprites(sLeaser, rCam);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.JetFishGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class GarbageWormGraphics : GraphicsModule
{
    public GarbageWorm worm => owner as GarbageWorm;

    public GarbageWormGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.GarbageWormGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.GarbageWormGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class CentipedeGraphics : GraphicsModule
{
    public Color blackColor;
    public float darkness;
    public float hue;
    public float saturation;
    public int wingPairs;
    public int totalSecondarySegments = 4;

    public Color SecondaryShellColor => Custom.HSL2RGB(hue, saturation, 0.3f);
    public int SecondarySegmentSprite(int i) => 1 + i;
    public int LegSprite(int chunk, int side, int part) => 5 + (chunk * 2 + side) * 2 + part;
    public int WingSprite(int side, int pair) => 21 + side * 2 + pair;
    /// <summary>
    /// Gives the chunk's current position and never uses timeStacker, while the game blends the
    /// last and current positions by timeStacker. Drawings here therefore do not smooth between
    /// frames.
    /// </summary>
    public Vector2 ChunkDrawPos(int chunk, float timeStacker) => owner.bodyChunks[chunk].pos;
    /// <summary>
    /// Always points straight up in this stub, whatever way the chunk actually faces.
    /// </summary>
    public Vector2 RotatAtChunk(int chunk, float timeStacker) => new Vector2(0f, 1f);
    /// <summary>
    /// Gives the first body chunk's position for every wing and ignores all the other arguments.
    /// </summary>
    public Vector2 WingPos(int side, int pair, Vector2 dir, Vector2 perp, Vector2 rot, float timeStacker) => owner.bodyChunks[0].pos;

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        base.InitiateSprites(sLeaser, rCam);
        for (int chunk = 0; chunk < owner.bodyChunks.Length; chunk++)
            for (int side = 0; side < 2; side++) sLeaser.sprites[LegSprite(chunk, side, 1)] = new VertexColorSprite("pixel");
    }

    public Centipede centipede => owner as Centipede;

    public CentipedeGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.CentipedeGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.CentipedeGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class VultureGrubGraphics : GraphicsModule
{
    public Color laserColor;
    public float deadColor;
    public int MeshSprite = 0;

    public VultureGrub worm => owner as VultureGrub;

    public VultureGrubGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.VultureGrubGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class TubeWormGraphics : GraphicsModule
{
    public TubeWorm worm => owner as TubeWorm;

    public TubeWormGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.TubeWormGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class TentaclePlantGraphics : GraphicsModule
{
    public float[,] danglerProps = new float[3, 2];
    public int[] danglers = new int[3];

    public TentaclePlant plant => owner as TentaclePlant;

    public TentaclePlantGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.TentaclePlantGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class SnailGraphics : GraphicsModule
{
    public Snail snail => owner as Snail;

    public SnailGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.SnailGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class PoleMimicGraphics : GraphicsModule
{
    public Color blackColor;
    public Color mimicColor;
    public float lookLikeAPole;
    public float lastLookLikeAPole;
    public int leafPairs = 3;
    public int decoratedLeafPairs = 1;

    public PoleMimic pole => owner as PoleMimic;
    public int LeafSprite(int pair, int side) => 1 + pair * 2 + side;
    public int LeafDecorationSprite(int pair, int side) => 7 + pair * 2 + side;

    public PoleMimicGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.PoleMimicGraphics.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);
}

public class NeedleWormGraphics : GraphicsModule
{
    public Color bodyColor;
    public Color eyeColor;
    public Color highLightColor;
    public Color detailsColor;
    public float hue;
    public float hueDiv;
    public float lightness;
    public bool small;
    public bool[] cosBools = new bool[4];
    public Vector2[,] wings = new Vector2[2, 2];
    public int BodyMesh = 0;
    public int HighLightMesh = 1;

    public NeedleWorm worm => owner as NeedleWorm;
    public int EyeSprite(int i) => 2 + i;
    public int WingSprite(int side, int wing) => 4 + side * 2 + wing;

    public NeedleWormGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.NeedleWormGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class MirosBirdGraphics : GraphicsModule
{
    public Color eyeCol;
    public int EyeTrailSprite = 1;

    public MirosBird bird => owner as MirosBird;

    public MirosBirdGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.MirosBirdGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class HazerGraphics : GraphicsModule
{
    public HSLColor skinColor;
    public HSLColor secondColor;
    public HSLColor eyeColor;
    public Color camoColor;
    public Color camoPickupColor;

    public Hazer bug => owner as Hazer;

    public HazerGraphics(PhysicalObject ow) : base(ow, false)
    {
        On.HazerGraphics.ctor_Chain((self, o) => { })(this, ow);
    }
}

public class FlyGraphics : GraphicsModule
{
    public Fly fly => owner as Fly;

    public FlyGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.FlyGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class EggBugGraphics : GraphicsModule
{
    public const float HUE_OFF = 0.1f;
    public const float HUE_OFF2 = 0.2f;
    public Color blackColor;
    public Color antennaTipColor;
    public float darkness;
    public Color[] eggColors;

    public EggBug bug => owner as EggBug;
    public int BackEggSprite(int side, int row, int egg) => 1 + (side * 3 + row) * 3 + egg;
    public int FrontEggSprite(int side, int row, int egg) => 19 + (side * 3 + row) * 3 + egg;
    public int BackSpearSprite(int side, int spear) => 37 + side * 2 + spear;
    public int FrontSpearSprite(int side, int spear) => 41 + side * 2 + spear;
    public int EyeSprite(int i) => 45 + i;
    public int AntennaSprite(int i) => 47 + i;

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        base.InitiateSprites(sLeaser, rCam);
        for (int i = 0; i < 2; i++) sLeaser.sprites[AntennaSprite(i)] = TriangleMesh.MakeLongMesh(4, true, true);
    }

    /// <summary>Egg colours from the hue: a light egg, a mid egg and a dark egg, fading to the palette's black with darkness.</summary>
    public static Color[] EggColors(RoomPalette palette, float hue, float darkness)
    {
        Color[] colors = new Color[3];
        for (int i = 0; i < 3; i++) colors[i] = Color.Lerp(Custom.HSL2RGB(hue, 1f, 0.7f - 0.15f * i), palette.blackColor, darkness);
        return colors;
    }

    public static Color[] FireEggColors(RoomPalette palette, float hue, float darkness)
    {
        Color[] colors = new Color[2];
        for (int i = 0; i < 2; i++) colors[i] = Color.Lerp(Custom.HSL2RGB(Custom.Decimal(hue + HUE_OFF), 1f, 0.5f - 0.1f * i), palette.blackColor, darkness);
        return colors;
    }

    public EggBugGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.EggBugGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class DropBugGraphics : GraphicsModule
{
    public Color blackColor;
    public Color camoColor;
    public Color shineColor;
    public float darkness;
    public float hue;

    public DropBug bug => owner as DropBug;

    public void RefreshColor(float camo, RoomCamera.SpriteLeaser sLeaser)
    {
        foreach (FSprite sprite in sLeaser.sprites) sprite.color = Color.Lerp(blackColor, camoColor, camo);
    }

    public DropBugGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.DropBugGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class DeerGraphics : GraphicsModule
{
    public Color bodyColor;
    public Antlers antlers = new Antlers();
    public int[] danglers = new int[2];
    public int FirstAntlerSprite = 10;
    public int FirstDanglerSprite = 20;

    public Deer deer => owner as Deer;
    public int BodySprite(int i) => i;
    public int EyeSprite(int side, int part) => 24 + side * 2 + part;

    public void ReColorLegs(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }

    public class Antlers
    {
        public int[] parts = new int[4];
    }

    public DeerGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.DeerGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class CicadaGraphics : GraphicsModule
{
    public Color eyeColor;
    public int BodySprite = 0;
    public int HeadSprite = 1;
    public int HighlightSprite = 2;
    public int EyesASprite = 3;
    public int EyesBSprite = 4;

    public Cicada cicada => owner as Cicada;
    public int TentacleSprite(int side, int i) => 5 + side * 2 + i;

    public CicadaGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.CicadaGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class BigSpiderGraphics : GraphicsModule
{
    public Color blackColor;
    public Color yellowCol;
    public float darkness;
    public Vector2[][,] scales = { new Vector2[3, 4], new Vector2[3, 4] };
    public Vector2[,] scaleSpecs = new Vector2[2, 1];
    public int[,] legs = new int[2, 4];
    public int FirstScaleSprite = 30;

    public BigSpider bug => owner as BigSpider;

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        base.InitiateSprites(sLeaser, rCam);
        for (int side = 0; side < 2; side++) sLeaser.sprites[MandibleSprite(side, 1)] = new CustomFSprite("pixel");
    }
    public bool Spitter => bug.Template.type.value == "SpitterSpider";
    public bool Mother => bug.Template.type.value == "MotherSpider";
    public int MandibleSprite(int side, int part) => 1 + side * 2 + part;
    public int LegSprite(int side, int leg, int part) => 5 + (side * 4 + leg) * 3 + part;

    public BigSpiderGraphics(PhysicalObject ow) : base(ow, false)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.BigSpiderGraphics.ApplyPalette_Chain((self, s, r, p) => Paint(s, p))(this, sLeaser, rCam, palette);
}

public class BodyPart
{
    public Vector2 pos;
    public Vector2 lastPos;
    public Vector2 vel;
}

public class LizardCosmetic
{
    public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }
}

public class DebugLabel
{
    public FLabel label;
}
