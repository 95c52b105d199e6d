// Stand-in for the game's world classes (global namespace): game and sessions, overworld, world, regions,
// rooms and their settings, cameras, palettes, the rain cycle, saves and slugcat stats. Plain bodies.
using System;
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class RainWorldGame
{
    public RainWorld rainWorld;
    public World world;
    public GameSession session;
    public RoomCamera[] cameras = new RoomCamera[0];
    public List<AbstractCreature> Players = new List<AbstractCreature>();
    public SlugcatStats.Timeline TimelinePoint = SlugcatStats.Timeline.White;
    public OverWorld overWorld;
    private int nextID;

    public RainWorldGame(RainWorld rainWorld, GameSession session = null)
    {
        this.rainWorld = rainWorld;
        this.session = session;
        if (session != null) session.game = this;
    }

    public bool IsArenaSession => session is ArenaGameSession;
    public bool IsStorySession => session is StoryGameSession;
    public StoryGameSession GetStorySession => session as StoryGameSession;
    public ArenaGameSession GetArenaGameSession => session as ArenaGameSession;
    public SlugcatStats.Name StoryCharacter => GetStorySession?.saveStateNumber;
    public EntityID GetNewID(int spawner) => new EntityID(spawner, ++nextID);
    public EntityID GetNewID() => GetNewID(-1);
}

public class GameSession
{
    public RainWorldGame game;
    public float difficulty;
    public CreatureCommunities creatureCommunities;
    public List<AbstractCreature> Players => game?.Players;
}

public class StoryGameSession : GameSession
{
    public SaveState saveState;
    public SlugcatStats.Name saveStateNumber;

    public StoryGameSession(SlugcatStats.Name saveStateNumber, SaveState saveState)
    {
        this.saveStateNumber = saveStateNumber;
        this.saveState = saveState;
    }

    /// <summary>Seeds Random from the save's seed and cycle number, plus the given offset.</summary>
    public void SetRandomSeedToCycleSeed(int add)
    {
        UnityEngine.Random.InitState(saveState.seed + saveState.cycleNumber * 1000 + add);
    }
}

public class ArenaGameSession : GameSession
{
    public ArenaSetup.GameTypeSetup GameTypeSetup = new ArenaSetup.GameTypeSetup();
}

public class ArenaSetup
{
    public class GameTypeSetup
    {
        public bool levelItems = true;
    }
}

public class OverWorld
{
    public RainWorldGame game;
    public World activeWorld;

    public OverWorld(RainWorldGame game)
    {
        this.game = game;
    }

    public void WorldLoaded(bool warpUsed) => On.OverWorld.WorldLoaded_Chain((self, w) => { })(this, warpUsed);
}

public class Region
{
    public string name;
    public RegionParams regionParams = new RegionParams();

    public class RegionParams
    {
        public Color? kelpColor;
    }

    public Region(string name)
    {
        this.name = name;
    }
}

public class World
{
    public RainWorldGame game;
    public Region region;
    public string name;
    public RainCycle rainCycle;
    public List<AbstractRoom> abstractRooms = new List<AbstractRoom>();

    public World(RainWorldGame game, Region region)
    {
        this.game = game;
        this.region = region;
        name = region?.name;
    }

    public AbstractRoom GetAbstractRoom(int index) => abstractRooms.Find(r => r.index == index);
    public AbstractRoom GetAbstractRoom(string name) => abstractRooms.Find(r => r.name == name);
}

public class RainCycle
{
    public World world;
    public int cycleLength;
    public int timer;
    public int preTimer;
    public int maxPreTimer;
    public int sunDownStartTime;
    public int dayNightCounter;

    public RainCycle(World world, float minutes)
    {
        On.RainCycle.ctor_Chain((self, w, m) =>
        {
            self.world = w;
            self.cycleLength = (int)(m * 60f * 40f);
        })(this, world, minutes);
    }

    public float CycleStartUp => Mathf.InverseLerp(0f, 2400f, timer);
    public float CycleProgression => cycleLength > 0 ? Mathf.InverseLerp(0f, cycleLength, timer) : 0f;
    public int TimeUntilRain => cycleLength - timer;
}

public struct EntityID
{
    public int spawner;
    public int number;
    public int altSeed;

    public EntityID(int spawner, int number)
    {
        this.spawner = spawner;
        this.number = number;
        altSeed = -1;
    }

    public int RandomSeed => altSeed > -1 ? altSeed : number;
}

public struct WorldCoordinate
{
    public int room;
    public int x;
    public int y;
    public int abstractNode;

    public WorldCoordinate(int room, int x, int y, int abstractNode)
    {
        this.room = room;
        this.x = x;
        this.y = y;
        this.abstractNode = abstractNode;
    }

    public IntVector2 Tile => new IntVector2(x, y);
}

public class AbstractRoom
{
    public string name;
    public int index;
    public World world;
    public Room realizedRoom;
    public bool firstTimeRealized = true;
    public bool shelter;
    public bool gate;
    public List<AbstractWorldEntity> entities = new List<AbstractWorldEntity>();
    public List<AbstractCreature> creatures = new List<AbstractCreature>();

    public AbstractRoom(string name, int index, World world)
    {
        this.name = name;
        this.index = index;
        this.world = world;
        world?.abstractRooms.Add(this);
    }

    public void AddEntity(AbstractWorldEntity ent)
    {
        entities.Add(ent);
        if (ent is AbstractCreature crit) creatures.Add(crit);
    }
}

public class Room
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
    public RoomSettings roomSettings;
    public Tile[,] Tiles;
    public Vector2[] cameraPositions = new Vector2[] { Vector2.zero };
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
    public List<PhysicalObject>[] physicalObjects = new List<PhysicalObject>[] { new List<PhysicalObject>(), new List<PhysicalObject>(), new List<PhysicalObject>() };
    public Water waterObject;
    public float gravity = 1f;
    public List<RoomCamera.SpriteLeaser> drawables = new List<RoomCamera.SpriteLeaser>();

    public Room(RainWorldGame game, World world, AbstractRoom abstractRoom, int width = 48, int height = 35)
    {
        this.game = game;
        this.world = world;
        this.abstractRoom = abstractRoom;
        if (abstractRoom != null) abstractRoom.realizedRoom = this;
        // Every tile starts as Air, so the room has no walls until a caller sets Terrain on tiles.
        // The game's Room builds its tiles from the level's geometry file instead.
        Tiles = new Tile[width, height];
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                Tiles[x, y] = new Tile(x, y, Tile.TerrainType.Air);
    }

    public Lightning lightning;

    public int TileWidth => Tiles.GetLength(0);
    public float PixelWidth => TileWidth * 20f;
    public float PixelHeight => TileHeight * 20f;

    public float Darkness(Vector2 pos) => game?.cameras.Length > 0 ? game.cameras[0].currentPalette.darkness : 0f;
    public int TileHeight => Tiles.GetLength(1);

    public Tile GetTile(int x, int y)
    {
        if (x < 0 || y < 0 || x >= TileWidth || y >= TileHeight) return new Tile(x, y, Tile.TerrainType.Solid);
        return Tiles[x, y];
    }

    public Tile GetTile(IntVector2 pos) => GetTile(pos.x, pos.y);
    public Tile GetTile(Vector2 pos) => GetTile(GetTilePosition(pos));
    public IntVector2 GetTilePosition(Vector2 pos) => new IntVector2((int)(pos.x / 20f), (int)(pos.y / 20f));
    public Vector2 MiddleOfTile(IntVector2 pos) => new Vector2(10f + pos.x * 20f, 10f + pos.y * 20f);
    public IntVector2 RandomTile() => new IntVector2(UnityEngine.Random.Range(0, TileWidth), UnityEngine.Random.Range(0, TileHeight));

    /// <summary>
    /// The stub's default body only sets firstTimeRealized to false. The game's Loaded also builds
    /// the room's effects and placed objects when a room is realized.
    /// </summary>
    public void Loaded() => On.Room.Loaded_Chain(self => { self.abstractRoom.firstTimeRealized = false; })(this);
    public void NowViewed() => On.Room.NowViewed_Chain(self => { })(this);

    public void AddObject(UpdatableAndDeletable obj)
    {
        updateList.Add(obj);
        obj.room = this;
    }

    public void RemoveObject(UpdatableAndDeletable obj) => updateList.Remove(obj);

    public List<SoundID> soundsPlayed = new List<SoundID>();
    /// <summary>
    /// Every PlaySound overload here only appends the id to soundsPlayed and ignores position,
    /// chunk, loop, volume and pitch. The game actually plays the sound.
    /// </summary>
    public void PlaySound(SoundID soundId, BodyChunk chunk) => soundsPlayed.Add(soundId);
    public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch) => soundsPlayed.Add(soundId);
    public void PlaySound(SoundID soundId, Vector2 pos) => soundsPlayed.Add(soundId);
    public void PlaySound(SoundID soundId, Vector2 pos, float vol, float pitch) => soundsPlayed.Add(soundId);

    public class Tile
    {
        public int X;
        public int Y;
        public TerrainType Terrain;

        public Tile(int x, int y, TerrainType terrain)
        {
            X = x;
            Y = y;
            Terrain = terrain;
        }

        public bool Solid => Terrain == TerrainType.Solid;

        public enum TerrainType
        {
            Air,
            Solid,
            Slope,
            Floor,
            ShortcutEntrance
        }
    }
}

public class Water : UpdatableAndDeletable
{
    public bool WaterIsLethal;
}

public class RoomSettings
{
    public string name;
    public string filePath;
    public RoomSettings parent;
    public float RainIntensity;
    public RoomRain.DangerType DangerType = RoomRain.DangerType.Rain;
    public List<RoomEffect> effects = new List<RoomEffect>();
    public List<PlacedObject> placedObjects = new List<PlacedObject>();
    public int Palette;
    public FadePalette fadePalette;
    public float BkgDroneVolume;
    public float Clouds;
    public float CeilingDrips;
    public float Grime;
    public bool wetTerrain;
    public float RandomItemDensity;
    public float RandomItemSpearChance;
    public int EffectColorA = -1;
    public int EffectColorB = -1;
    public RainWorldGame game;

    public RoomSettings(Room room, string name, Region region, bool template, bool firstTemplate, SlugcatStats.Timeline timelinePoint, RainWorldGame game)
    {
        // The stub reads no settings file. It stores the name and game, and for a non-template it
        // builds a template parent in the same way. The game's RoomSettings loads its effects,
        // palette and placed objects from the room's settings files.
        On.RoomSettings.ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame_Chain((self, r, n, reg, t, f, tl, g) =>
        {
            self.name = n;
            self.game = g;
            if (!t) self.parent = new RoomSettings(r, n, reg, true, false, tl, g);
        })(this, room, name, region, template, firstTemplate, timelinePoint, game);
    }

    public float GetEffectAmount(RoomEffect.Type type)
    {
        foreach (RoomEffect effect in effects)
            if (effect.type == type) return effect.amount;
        return 0f;
    }

    public RoomEffect GetEffect(RoomEffect.Type type) => effects.Find(e => e.type == type);

    public class FadePalette
    {
        public int palette;
        public float[] fades;

        public FadePalette(int palette, int camPositions)
        {
            this.palette = palette;
            fades = new float[camPositions];
        }
    }

    public class RoomEffect
    {
        public Type type;
        public float amount;
        public bool inherited;
        public Vector2 panelPosition;

        public RoomEffect(Type type, float amount, bool inherited = false)
        {
            this.type = type;
            this.amount = amount;
            this.inherited = inherited;
        }

        public class Type : ExtEnum<Type>
        {
            public Type(string value, bool register = false) : base(value, register) { }
            public static readonly Type AboveCloudsView = new Type("AboveCloudsView", true);
            public static readonly Type Ant = new Type("Ant", true);
            public static readonly Type Beetle = new Type("Beetle", true);
            public static readonly Type Bloom = new Type("Bloom", true);
            public static readonly Type BrokenZeroG = new Type("BrokenZeroG", true);
            public static readonly Type BulletRain = new Type("BulletRain", true);
            public static readonly Type Coldness = new Type("Coldness", true);
            public static readonly Type Darkness = new Type("Darkness", true);
            public static readonly Type DayNight = new Type("DayNight", true);
            public static readonly Type Desaturation = new Type("Desaturation", true);
            public static readonly Type ElectricDeath = new Type("ElectricDeath", true);
            public static readonly Type ExtraLoudThunder = new Type("ExtraLoudThunder", true);
            public static readonly Type FairyParticles = new Type("FairyParticles", true);
            public static readonly Type FireFlies = new Type("FireFlies", true);
            public static readonly Type Flies = new Type("Flies", true);
            public static readonly Type Fog = new Type("Fog", true);
            public static readonly Type GreenSparks = new Type("GreenSparks", true);
            public static readonly Type HeatWave = new Type("HeatWave", true);
            public static readonly Type Hue = new Type("Hue", true);
            public static readonly Type LightBurn = new Type("LightBurn", true);
            public static readonly Type LightRain = new Type("LightRain", true);
            public static readonly Type Lightning = new Type("Lightning", true);
            public static readonly Type Moth = new Type("Moth", true);
            public static readonly Type RedSwarmer = new Type("RedSwarmer", true);
            public static readonly Type RockFlea = new Type("RockFlea", true);
            public static readonly Type RoofTopView = new Type("RoofTopView", true);
            public static readonly Type SkyAndLightBloom = new Type("SkyAndLightBloom", true);
            public static readonly Type SkyBloom = new Type("SkyBloom", true);
            public static readonly Type TinyDragonFly = new Type("TinyDragonFly", true);
            public static readonly Type VoidMelt = new Type("VoidMelt", true);
            public static readonly Type Wasp = new Type("Wasp", true);
            public static readonly Type ZeroG = new Type("ZeroG", true);
        }
    }
}

public class RoomRain : UpdatableAndDeletable
{
    public class DangerType : ExtEnum<DangerType>
    {
        public DangerType(string value, bool register = false) : base(value, register) { }
        public static readonly DangerType Rain = new DangerType("Rain", true);
        public static readonly DangerType Flood = new DangerType("Flood", true);
        public static readonly DangerType FloodAndRain = new DangerType("FloodAndRain", true);
        public static readonly DangerType None = new DangerType("None", true);
        public static readonly DangerType Thunder = new DangerType("Thunder", true);
        public static readonly DangerType AerieBlizzard = new DangerType("AerieBlizzard", true);
    }
}

public class PlacedObject
{
    public Type type;
    public Data data;
    public Vector2 pos;
    public bool active = true;

    public PlacedObject(Type type, Data data)
    {
        this.type = type;
        this.data = data;
    }

    public class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
        public static readonly Type DayNightSettings = new Type("DayNightSettings", true);
        public static readonly Type FairyParticleSettings = new Type("FairyParticleSettings", true);
        public static readonly Type InsectGroup = new Type("InsectGroup", true);
        public static readonly Type SnowSource = new Type("SnowSource", true);
    }

    public abstract class Data
    {
        public PlacedObject owner;

        public Data(PlacedObject owner)
        {
            this.owner = owner;
        }
    }

    public class DayNightData : Data
    {
        public int duskPalette = 23;
        public int nightPalette = 10;

        public DayNightData(PlacedObject owner) : base(owner)
        {
        }
    }

    public class InsectGroupData : Data
    {
        public float density = 0.5f;

        public InsectGroupData(PlacedObject owner) : base(owner)
        {
        }
    }

    public class SnowSourceData : Data
    {
        public Vector2 handlePos;
        public float intensity;
        public float noisiness;

        public SnowSourceData(PlacedObject owner) : base(owner)
        {
        }

        public float Rad => handlePos.magnitude;

        public enum Shape
        {
            None,
            Radial,
            Strip
        }
    }

    public class FairyParticleData : Data
    {
        public SpriteType spriteType;
        public float colorHmin;
        public float colorHmax;
        public float colorSmin;
        public float colorSmax;
        public float colorLmin;
        public float colorLmax;
        public float rotationRate;

        public FairyParticleData(PlacedObject owner) : base(owner)
        {
        }

        public enum SpriteType
        {
            Pixel,
            Circle,
            Bubble,
            Bubble_Thin,
            Star,
            Star_Thin,
            Star_Thick,
            Glyph,
            AncientGlyph,
            Leaf,
            Dandelion
        }
    }
}

public struct RoomPalette
{
    public Color blackColor;
    public Color fogColor;
    public Color skyColor;
    public float fogAmount;
    public float darkness;
    public Texture2D texture;
}

public class RoomCamera
{
    public RainWorldGame game;
    public int cameraNumber;
    public Room room;
    public int currentCameraPosition;
    public RoomPalette currentPalette;
    public bool dayNightNeedsRefresh;
    public float effect_dayNight;
    public int paletteA;
    public int paletteB = -1;
    public Texture2D paletteTexture;
    public Texture2D fadeTexA;
    public Texture2D fadeTexB;
    public Vector2 fadeCoord;
    public Texture2D ghostFadeTex;
    public Texture2D rotFadeTex;
    public float ghostMode;
    public float rotMode;
    public float mushroomMode;
    public RippleData rippleData;
    public FSprite fullScreenEffect;
    public FSprite levelGraphic;
    public float lightBloomAlpha;
    public RoomSettings.RoomEffect.Type lightBloomAlphaEffect;

    public float PaletteDarkness() => currentPalette.darkness;
    /// <summary>
    /// Each call gives a new FContainer that is attached to nothing, whatever layerName is. The
    /// game returns the camera's existing container for that named layer, so sprites added here are
    /// never drawn.
    /// </summary>
    public FContainer ReturnFContainer(string layerName) => new FContainer();

    /// <summary>
    /// The stub only stores the palette number and loads no texture. The game loads that palette
    /// and applies it to the camera.
    /// </summary>
    public void ChangeMainPalette(int palette)
    {
        paletteA = palette;
    }

    /// <summary>
    /// The blend argument is ignored here, and only the two palette numbers are stored. The game
    /// fades between the two palettes by that amount.
    /// </summary>
    public void ChangeBothPalettes(int palA, int palB, float blend)
    {
        paletteA = palA;
        paletteB = palB;
    }

    /// <summary>
    /// This body and the one below are empty, so no texture changes. The game writes the effect
    /// colours into the palette textures.
    /// </summary>
    public void ApplyEffectColorsToAllPaletteTextures(int color1, int color2)
    {
    }

    public void ApplyEffectColorsToPaletteTexture(ref Texture2D texture, int color1, int color2)
    {
    }

    /// <summary>
    /// The body is empty, so the fade texture never reaches the palette texture. The game mixes it
    /// in by fade.
    /// </summary>
    public void ApplyFadeTexToPalleteTexture(Texture2D fadeTex, float fade, float darkness, bool a, bool b)
    {
    }

    /// <summary>
    /// The body is empty, so neither currentPalette nor any shader changes. The game applies the
    /// loaded palette to the room's graphics.
    /// </summary>
    public void ApplyPalette()
    {
    }

    /// <summary>
    /// shaderName is ignored, and the effect is a plain white sprite with no shader. The game gives
    /// the full-screen sprite the shader named by shaderName.
    /// </summary>
    public void SetUpFullScreenEffect(string shaderName)
    {
        fullScreenEffect = new FSprite("Futile_White");
    }

    public class RippleData
    {
        public Texture2D fadeTex;
        public Texture2D gameplayFadeTex;
        public Texture2D paletteTexture;
        public Texture2D gameplayPaletteTexture;

        public void LoadPalette()
        {
        }

        public void LoadGameplayPalette()
        {
        }

        public void ApplyPalette()
        {
        }

        public void ApplyGameplayPalette()
        {
        }
    }

    public RoomCamera(RainWorldGame game, int cameraNumber)
    {
        On.RoomCamera.ctor_Chain((self, g, n) =>
        {
            self.game = g;
            self.cameraNumber = n;
        })(this, game, cameraNumber);
    }

    public void ChangeRoom(Room newRoom, int cameraPosition) => On.RoomCamera.ChangeRoom_Chain((self, r, p) =>
    {
        self.room = r;
        self.currentCameraPosition = p;
    })(this, newRoom, cameraPosition);

    /// <summary>
    /// Both default bodies are empty, so unless a hook is set up, neither the fade palette nor the
    /// day-night palette is blended into the camera's palette, unlike in the game.
    /// </summary>
    public void ApplyFade() => On.RoomCamera.ApplyFade_Chain(self => { })(this);
    public void UpdateDayNightPalette() => On.RoomCamera.UpdateDayNightPalette_Chain(self => { })(this);

    public class SpriteLeaser
    {
        public FSprite[] sprites;
        public IDrawable drawableObject;
        public bool deleteMeNextFrame;

        public SpriteLeaser(IDrawable obj, RoomCamera rCam)
        {
            drawableObject = obj;
            obj?.InitiateSprites(this, rCam);
        }
    }
}

public interface IDrawable
{
    void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
    void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
}

public class SaveState
{
    public SlugcatStats.Name saveStateNumber;
    public PlayerProgression progression;
    public DeathPersistentSaveData deathPersistentSaveData;
    public bool theGlow;
    public int cycleNumber;
    public int seed;
    public List<KeyValuePair<IconSymbol.IconSymbolData, int>> kills;

    public SaveState(SlugcatStats.Name saveStateNumber, PlayerProgression progression)
    {
        On.SaveState.ctor_Chain((self, n, p) =>
        {
            self.saveStateNumber = n;
            self.progression = p;
            self.deathPersistentSaveData = new DeathPersistentSaveData(n);
        })(this, saveStateNumber, progression);
    }
}

public class DeathPersistentSaveData
{
    public int karma;
    public int karmaCap;
    public bool theMark;
    public bool altEnding;
    public WinState winState = new WinState();

    public DeathPersistentSaveData(SlugcatStats.Name slugcat)
    {
        On.DeathPersistentSaveData.ctor_Chain((self, s) =>
        {
            self.karmaCap = 4;
            self.karma = 0;
        })(this, slugcat);
    }
}

public class PlayerProgression
{
}

public class IconSymbol
{
    public struct IconSymbolData
    {
    }
}

public class SlugcatStats
{
    public Name name;
    public bool malnourished;
    public float lungsFac = 1f;
    public float poleClimbSpeedFac = 1f;
    public float corridorClimbSpeedFac = 1f;
    public int throwingSkill = 1;

    public SlugcatStats(Name slugcat, bool malnourished)
    {
        name = slugcat;
        this.malnourished = malnourished;
    }

    public static bool AutoGrabBatflys(Name slugcatNum) => On.SlugcatStats.AutoGrabBatflys_Chain(n => true)(slugcatNum);
    public static int SlugcatStartingKarma(Name slugcatNum) => On.SlugcatStats.SlugcatStartingKarma_Chain(n => 0)(slugcatNum);
    public static float SpearSpawnExplosiveRandomChance(Timeline index) => On.SlugcatStats.SpearSpawnExplosiveRandomChance_Timeline_Chain(t => 0.012f)(index);
    public static float SpearSpawnElectricRandomChance(Timeline index) => On.SlugcatStats.SpearSpawnElectricRandomChance_Timeline_Chain(t => 0f)(index);
    public static float SpearSpawnModifier(Timeline index, float originalSpearChance) => originalSpearChance;

    public class Name : ExtEnum<Name>
    {
        public Name(string value, bool register = false) : base(value, register) { }
        public static readonly Name White = new Name("White", true);
        public static readonly Name Yellow = new Name("Yellow", true);
        public static readonly Name Red = new Name("Red", true);
        public static readonly Name Night = new Name("Night", true);
    }

    public class Timeline : ExtEnum<Timeline>
    {
        public Timeline(string value, bool register = false) : base(value, register) { }
        public static readonly Timeline White = new Timeline("White", true);
        public static readonly Timeline Yellow = new Timeline("Yellow", true);
        public static readonly Timeline Red = new Timeline("Red", true);
    }
}

public class WinState
{
    /// <summary>Earned passages and whether each is consumed.</summary>
    public List<EndgameTracker> endgameTrackers = new List<EndgameTracker>();

    /// <summary>The first earned passage not yet consumed, or null.</summary>
    public EndgameTracker GetNextEndGame() => endgameTrackers.Find(t => t.GoalFullfilled && !t.consumed);

    /// <summary>Marks the first earned, unconsumed passage consumed and returns its id.</summary>
    public EndgameID ConsumeEndGame() => On.WinState.ConsumeEndGame_Chain(self =>
    {
        EndgameTracker tracker = self.GetNextEndGame();
        if (tracker == null) return null;
        tracker.consumed = true;
        return tracker.ID;
    })(this);

    public class EndgameTracker
    {
        public EndgameID ID;
        public bool GoalFullfilled;
        public bool consumed;

        public EndgameTracker(EndgameID id, bool goalFullfilled)
        {
            ID = id;
            GoalFullfilled = goalFullfilled;
        }
    }

    public class EndgameID : ExtEnum<EndgameID>
    {
        public EndgameID(string value, bool register = false) : base(value, register) { }
        public static readonly EndgameID Survivor = new EndgameID("Survivor", true);
        public static readonly EndgameID Hunter = new EndgameID("Hunter", true);
        public static readonly EndgameID Saint = new EndgameID("Saint", true);
        public static readonly EndgameID Traveller = new EndgameID("Traveller", true);
        public static readonly EndgameID Chieftain = new EndgameID("Chieftain", true);
        public static readonly EndgameID Monk = new EndgameID("Monk", true);
        public static readonly EndgameID Outlaw = new EndgameID("Outlaw", true);
        public static readonly EndgameID DragonSlayer = new EndgameID("DragonSlayer", true);
        public static readonly EndgameID Scholar = new EndgameID("Scholar", true);
        public static readonly EndgameID Friend = new EndgameID("Friend", true);
    }
}

public class SoundID : ExtEnum<SoundID>
{
    public SoundID(string value, bool register = false) : base(value, register) { }
    public static readonly SoundID Firecracker_Burn = new SoundID("Firecracker_Burn", true);
    public static readonly SoundID Slugcat_Throw_Puffball = new SoundID("Slugcat_Throw_Puffball", true);
    public static readonly SoundID Slugcat_Stash_Spear_On_Back = new SoundID("Slugcat_Stash_Spear_On_Back", true);
    public static readonly SoundID Slugcat_Rocket_Jump = new SoundID("Slugcat_Rocket_Jump", true);
    public static readonly SoundID Slugcat_Pick_Up_Spear = new SoundID("Slugcat_Pick_Up_Spear", true);
    public static readonly SoundID Slugcat_Belly_Slide_Init = new SoundID("Slugcat_Belly_Slide_Init", true);
}

public class WorldLoader
{
    public World world;

    public bool OverseerSpawnConditions(SlugcatStats.Name character) => On.WorldLoader.OverseerSpawnConditions_Chain((self, c) => true)(this, character);
}

public class GhostWorldPresence
{
    /// <summary>An echo spawns once activated (encounter state 1; 0 is never activated, 2 already met) with karma 5 or more, or as Hunter.</summary>
    public static bool SpawnGhost(GhostID ghostID, int karma, int karmaCap, int ghostPreviouslyEncountered, bool playingAsRed) =>
        On.GhostWorldPresence.SpawnGhost_Chain((id, k, cap, enc, red) => id != null && id != GhostID.NoGhost && enc == 1 && (k >= 4 || red))(ghostID, karma, karmaCap, ghostPreviouslyEncountered, playingAsRed);

    public class GhostID : ExtEnum<GhostID>
    {
        public GhostID(string value, bool register = false) : base(value, register) { }
        public static readonly GhostID NoGhost = new GhostID("NoGhost", true);
        public static readonly GhostID CC = new GhostID("CC", true);
        public static readonly GhostID SI = new GhostID("SI", true);
        public static readonly GhostID LF = new GhostID("LF", true);
        public static readonly GhostID SH = new GhostID("SH", true);
        public static readonly GhostID UW = new GhostID("UW", true);
        public static readonly GhostID SB = new GhostID("SB", true);
    }
}
