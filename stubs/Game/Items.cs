// Stand-in for the game's items (global namespace): weapons, spears, rocks, fruit, plants and the other
// carryable objects the mod recolours or hooks. Plain bodies: each sprite gets a plain colour from the palette.
using System;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class PlayerCarryableItem : PhysicalObject
{
    public int forbiddenToPlayer;

    public PlayerCarryableItem(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 5f, 0.1f) };
    }

    public void Forbid()
    {
        forbiddenToPlayer = 10;
    }
}

public class Weapon : PlayerCarryableItem
{
    public Mode mode = Mode.Free;
    public Creature thrownBy;
    public Vector2? setRotation;
    public float rotationSpeed;
    public int floorBounceFrames;
    public int changeDirCounter;
    public Vector2 rotation;

    public Weapon(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
    {
    }

    public virtual bool HeavyWeapon => false;

    public virtual void ChangeMode(Mode newMode)
    {
        mode = newMode;
    }

    public virtual void Thrown(Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
    {
        this.thrownBy = thrownBy;
        firstChunk.MoveFromOutsideMyUpdate(eu, thrownPos);
        firstChunk.vel = throwDir.ToVector2() * 40f * frc;
        ChangeMode(Mode.Thrown);
    }

    /// <summary>
    /// ChangeOverlap has an empty body in this stub, so the weapon's sprites never change drawing
    /// layer; in the game this call moves the weapon's sprites between containers so that it draws
    /// in front of or behind other objects.
    /// </summary>
    public void ChangeOverlap(bool newOverlap)
    {
    }

    public class Mode : ExtEnum<Mode>
    {
        public Mode(string value, bool register = false) : base(value, register) { }
        public static readonly Mode Carried = new Mode("Carried", true);
        public static readonly Mode Free = new Mode("Free", true);
        public static readonly Mode Thrown = new Mode("Thrown", true);
        public static readonly Mode StuckInCreature = new Mode("StuckInCreature", true);
        public static readonly Mode StuckInWall = new Mode("StuckInWall", true);
        public static readonly Mode OnBack = new Mode("OnBack", true);
    }
}

public class Spear : Weapon, IDrawable
{
    public BodyChunk stuckInChunk;
    public bool bugSpear;
    public bool alwaysStickInWalls;

    public Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
    {
    }

    public AbstractSpear abstractSpear => abstractPhysicalObject as AbstractSpear;
    public override bool HeavyWeapon => true;

    public override void Update(bool eu) => On.Spear.Update_Chain((self, e) => { })(this, eu);

    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new[] { new FSprite("SmallSpear") };
    }

    /// <summary>
    /// Spear.DrawSprites has an empty body in this stub, so the spear sprite is never moved or
    /// rotated after InitiateSprites; in the game this runs every frame and places and turns the
    /// sprite to follow the spear.
    /// </summary>
    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
    }

    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
        sLeaser.sprites[0].color = palette.blackColor;
    }
}

public class ExplosiveSpear : Spear
{
    public Color redColor = new Color(1f, 0f, 0f);
    public Color explodeColor = new Color(1f, 0.4f, 0.3f);

    public ExplosiveSpear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
    {
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.ExplosiveSpear.DrawSprites_Chain((self, s, r, t, c) => { })(this, sLeaser, rCam, timeStacker, camPos);

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.ExplosiveSpear.ApplyPalette_Chain((self, s, r, p) =>
        {
            foreach (FSprite sprite in s.sprites) sprite.color = p.blackColor;
        })(this, sLeaser, rCam, palette);
}

public class Rock : Weapon
{
    public Rock(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
    {
    }
}

public class ScavengerBomb : Weapon
{
    public bool doNotTumbleAtLowSpeed;
    public int throwModeFrames;

    public ScavengerBomb(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world)
    {
    }
}

public class TubeWorm : Creature
{
    public TubeWorm(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }

    /// <summary>
    /// Use has an empty body in this stub; in the game this call shoots the worm's tongue.
    /// </summary>
    public void Use()
    {
    }
}

/// <summary>Stand-in base of the drawn items below: two plain sprites, nothing drawn per frame.</summary>
public abstract class DrawnItem : PlayerCarryableItem, IDrawable
{
    public DrawnItem(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new[] { new FSprite("Circle20"), new FSprite("Circle20") };
    }

    /// <summary>
    /// DrawSprites has an empty body here, so none of the items built on DrawnItem ever move their
    /// sprites; in the game each item's DrawSprites places its sprites every frame.
    /// </summary>
    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
    }

    public abstract void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
}

public class DangleFruit : DrawnItem
{
    public Color color;
    public float darkness;

    public DangleFruit(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new[] { new FSprite("DangleFruit0A"), new FSprite("DangleFruit0B") };
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.DangleFruit.ApplyPalette_Chain((self, s, r, p) =>
        {
            self.color = Color.Lerp(new Color(0f, 0f, 1f), p.blackColor, self.darkness);
        })(this, sLeaser, rCam, palette);
}

public class WaterNut : DrawnItem
{
    public Color color;

    public WaterNut(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.WaterNut.ApplyPalette_Chain((self, s, r, p) =>
        {
            self.color = new Color(0f, 0.4f, 1f);
        })(this, sLeaser, rCam, palette);
}

public class SwollenWaterNut : DrawnItem
{
    public SwollenWaterNut(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.SwollenWaterNut.ApplyPalette_Chain((self, s, r, p) =>
        {
            foreach (FSprite sprite in s.sprites) sprite.color = new Color(0f, 0.4f, 1f);
        })(this, sLeaser, rCam, palette);
}

public class Mushroom : DrawnItem
{
    public float hue = 0.1f;

    public Mushroom(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.Mushroom.ApplyPalette_Chain((self, s, r, p) =>
        {
            foreach (FSprite sprite in s.sprites) sprite.color = Custom.HSL2RGB(self.hue, 1f, 0.9f);
        })(this, sLeaser, rCam, palette);
}

public class KarmaFlower : DrawnItem
{
    public Color color = new Color(1f, 0.8f, 0.3f);

    public KarmaFlower(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.KarmaFlower.ApplyPalette_Chain((self, s, r, p) =>
        {
            foreach (FSprite sprite in s.sprites) sprite.color = self.color;
        })(this, sLeaser, rCam, palette);
}

public class JellyFish : DrawnItem
{
    public Color color;
    public int electricCounter;
    public Vector2[][] tentacles = { new Vector2[4], new Vector2[4] };
    public int HighLightSprite = 1;

    public int BodySprite(int part) => part == 0 ? 0 : 2;
    public int TentacleSprite(int i) => 3 + i;

    public JellyFish(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[] { new FSprite("Circle20"), new FSprite("Circle20"), new FSprite("Circle20"), TriangleMesh.MakeLongMesh(4, false, true), TriangleMesh.MakeLongMesh(4, false, true) };
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) =>
        On.JellyFish.ApplyPalette_Chain((self, s, r, p) =>
        {
            self.color = new Color(0.8f, 1f, 1f);
            foreach (FSprite sprite in s.sprites) sprite.color = self.color;
        })(this, sLeaser, rCam, palette);
}

public class FirecrackerPlant : PlayerCarryableItem, IDrawable
{
    public Color explodeColor = new Color(1f, 0f, 0f);
    public Vector2[] lumps = new Vector2[3];

    public int LumpSprite(int lump, int part) => 1 + lump * 2 + part;

    public FirecrackerPlant(AbstractPhysicalObject abstractPhysicalObject, Room room) : base(abstractPhysicalObject)
    {
    }

    public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[7];
        for (int i = 0; i < sLeaser.sprites.Length; i++) sLeaser.sprites[i] = new FSprite("Circle20");
    }

    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) =>
        On.FirecrackerPlant.DrawSprites_Chain((self, s, r, t, c) =>
        {
            foreach (FSprite sprite in s.sprites) sprite.color = self.explodeColor;
        })(this, sLeaser, rCam, timeStacker, camPos);

    public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }
}

public class SeedCob : PhysicalObject
{
    public float freezingCounter;
    public bool open;
    public int utilityFoodsSpawned;

    public SeedCob(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject)
    {
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 10f, 1f) };
    }

    public override void HitByWeapon(Weapon weapon) => On.SeedCob.HitByWeapon_Chain((self, w) => { if (w is Spear) self.Open(); })(this, weapon);

    public void Open()
    {
        open = true;
    }

    public void spawnUtilityFoods()
    {
        utilityFoodsSpawned++;
    }
}
