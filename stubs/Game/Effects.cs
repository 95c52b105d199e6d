// Stand-in for the game's visual effects and background views (global namespace): smoke, sparks, snow,
// lightning, cold rooms, distortion effects, the above-clouds and rooftop views and the rainbow. Plain bodies.
using RWCustom;
using UnityEngine;

public struct HSLColor
{
    public float hue;
    public float saturation;
    public float lightness;

    public HSLColor(float hue, float saturation, float lightness)
    {
        this.hue = hue;
        this.saturation = saturation;
        this.lightness = lightness;
    }

    public Color rgb => Custom.HSL2RGB(hue, saturation, lightness);

    public static HSLColor Lerp(HSLColor a, HSLColor b, float t) =>
        new HSLColor(Mathf.Lerp(a.hue, b.hue, t), Mathf.Lerp(a.saturation, b.saturation, t), Mathf.Lerp(a.lightness, b.lightness, t));
}

/// <summary>
/// Holds only a position and velocity here and draws nothing, while the game's cosmetic sprites
/// also keep their last position and draw themselves.
/// </summary>
public class CosmeticSprite : UpdatableAndDeletable
{
    public Vector2 pos;
    public Vector2 vel;
}

public class Smoke
{
    public class Smolder : CosmeticSprite
    {
        public Smolder(Room room, Vector2 pos, BodyChunk chunk, object attachTo)
        {
            this.pos = pos;
        }
    }
}

public class Explosion
{
    public class ExplosionSmoke : CosmeticSprite
    {
        public ExplosionSmoke(Vector2 pos, Vector2 vel, float lifeTime)
        {
            this.pos = pos;
            this.vel = vel;
        }
    }
}

public class Spark : CosmeticSprite
{
    public Spark(Vector2 pos, Vector2 vel, Color color, LizardGraphics lizard, int standardLifeTime, int exceptionalLifeTime)
    {
        this.pos = pos;
        this.vel = vel;
    }
}

public class ExplosionSpikes : CosmeticSprite
{
    public ExplosionSpikes(Room room, Vector2 pos, int spikes, float innerRad, float lifeTime, float width, float length, Color color)
    {
        this.pos = pos;
    }
}

public class ColdRoom : UpdatableAndDeletable
{
    public ColdRoom(Room room)
    {
        this.room = room;
    }
}

public class SnowSource : UpdatableAndDeletable
{
    public Vector2 pos;
    public float rad;
    public float intensity;
    public float noisiness;
    public PlacedObject.SnowSourceData.Shape shape;

    public SnowSource(Vector2 pos)
    {
        this.pos = pos;
    }
}

public class Lightning : UpdatableAndDeletable
{
    public float intensity;
    public bool bkgOnly;

    public Lightning(Room room, float intensity, bool bkgOnly)
    {
        this.room = room;
        this.intensity = intensity;
        this.bkgOnly = bkgOnly;
    }
}

public class GreenSparks : UpdatableAndDeletable
{
    public float amount;

    public GreenSparks(Room room, float amount)
    {
        this.room = room;
        this.amount = amount;
    }
}

public class ElectricDeath : UpdatableAndDeletable
{
    public RoomSettings.RoomEffect effect;

    public ElectricDeath(RoomSettings.RoomEffect effect, Room room)
    {
        this.effect = effect;
        this.room = room;
    }
}

public class BackgroundScene : UpdatableAndDeletable
{
}

public class AboveCloudsView : BackgroundScene
{
}

public class RoofTopView : BackgroundScene
{
    public class DustpuffSpawner : UpdatableAndDeletable
    {
    }
}

public class Rainbow : UpdatableAndDeletable
{
}
