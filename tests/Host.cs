// Test helpers: start the mod once as the host does, set options as the menu does, and build stand-in game objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using SelraTor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The static constructor runs once, before the first use of any member. Every test that reads
/// Host.Plugin or builds a Game therefore shares the same enabled plug-in and RainWorld.
/// </summary>
public static class Host
{
    /// <summary>
    /// One RainWorld is shared by every Game, and OnModsInit is called on it once in the static
    /// constructor.
    /// </summary>
    public static readonly RainWorld RainWorld = new RainWorld();
    public static readonly Main Plugin;
    public static readonly string ModFolder;

    static Host()
    {
        // Walks up from the test binary folder until it finds a folder holding mod/modinfo.json;
        // that mod folder becomes ModFolder.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "mod", "modinfo.json"))) dir = Path.GetDirectoryName(dir);
        ModFolder = Path.Combine(dir, "mod");
        // The mod is registered under Main.modID with that path, so it is among the active mods
        // before OnEnable runs.
        ModManager.ActiveMods.Add(new ModManager.Mod { id = Main.modID, path = ModFolder });
        // Single requires exactly one type in the plug-in assembly carrying BepInPlugin; finding
        // zero or several throws and fails every test at start. The created instance must be
        // castable to Main.
        Type pluginType = typeof(Main).Assembly.GetTypes().Single(t => t.GetCustomAttributes(typeof(BepInPlugin), false).Length > 0);
        Plugin = (Main)Activator.CreateInstance(pluginType);
        // OnEnable runs first, so anything it sets up is in place when OnModsInit runs.
        Plugin.OnEnable();
        RainWorld.OnModsInit();
    }

    /// <summary>Sets an option's Value as the menu does; disposing puts the old value back.</summary>
    public static IDisposable Set<T>(Configurable<T> option, T value)
    {
        // The old value is read before the change and captured by the restore action. Nested using
        // blocks therefore unwind in reverse order and leave the first value in place.
        T old = option.Value;
        option.Value = value;
        return new Restore(() => option.Value = old);
    }

    /// <summary>
    /// Runs its action on every Dispose call and keeps no flag, so disposing it twice writes the
    /// old value twice.
    /// </summary>
    private sealed class Restore : IDisposable
    {
        private readonly Action undo;
        public Restore(Action undo) => this.undo = undo;
        public void Dispose() => undo();
    }
}

/// <summary>A test class's scope: options set through Set, and data files written through WriteFile into a
/// temporary mod listed last (so it wins over mod/), are undone on Dispose; WriteFile gives the path.</summary>
public class OptionScope : IDisposable
{
    /// <summary>
    /// Holds the restorers in the order the options were set; Dispose walks them backwards.
    /// </summary>
    private readonly List<IDisposable> options = new List<IDisposable>();
    /// <summary>
    /// Stays null until the first WriteFile, which sets it together with extraMod.
    /// </summary>
    private string modDir;
    private ModManager.Mod extraMod;

    protected void Set<T>(Configurable<T> option, T value) => options.Add(Host.Set(option, value));

    /// <summary>
    /// The first call creates a temp folder named with a GUID in N form (no hyphens) and appends it
    /// as an active mod; later calls reuse that folder. relPath may hold subfolders, which are
    /// created, and an existing file is overwritten.
    /// </summary>
    protected string WriteFile(string relPath, params string[] lines)
    {
        if (modDir == null)
        {
            modDir = Path.Combine(Path.GetTempPath(), "testmod" + Guid.NewGuid().ToString("N"));
            extraMod = new ModManager.Mod { id = "testmod", path = modDir };
            ModManager.ActiveMods.Add(extraMod);
        }
        string path = Path.Combine(modDir, relPath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines);
        return path;
    }

    public virtual void Dispose()
    {
        // Walking backwards means an option set twice in one scope ends up with the value it had
        // before the first Set.
        for (int i = options.Count - 1; i >= 0; i--) options[i].Dispose();
        // The mod is removed from the active list before its folder is deleted with all of its
        // contents.
        if (extraMod != null) ModManager.ActiveMods.Remove(extraMod);
        if (modDir != null) Directory.Delete(modDir, true);
    }
}

/// <summary>A story game with one region and one room.</summary>
public class Game
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
    public Room room;
    public SaveState save;

    /// <summary>
    /// Builds a story session for the given slugcat, or White when it is null, with the fixed seed
    /// 1234. It then adds one world in the named region with a rain cycle, and one room whose
    /// bottom tile row is solid.
    /// </summary>
    public Game(SlugcatStats.Name slugcat = null, string region = "SU", int cycle = 10)
    {
        // Touching Host.Plugin first makes sure the plug-in is enabled before any game object is
        // built.
        _ = Host.Plugin;
        slugcat ??= SlugcatStats.Name.White;
        save = new SaveState(slugcat, new PlayerProgression()) { cycleNumber = cycle, seed = 1234 };
        game = new RainWorldGame(Host.RainWorld, new StoryGameSession(slugcat, save));
        world = new World(game, new Region(region));
        game.world = world;
        world.rainCycle = new RainCycle(world, 10f);
        // The room is named from the region, for example SU_A01 with the default region.
        abstractRoom = new AbstractRoom(region + "_A01", 0, world);
        room = new Room(game, world, abstractRoom);
        room.roomSettings = new RoomSettings(room, abstractRoom.name, world.region, false, false, SlugcatStats.Timeline.White, game);
        // The tile row at y = 0 is made solid across the whole room width, giving objects a floor.
        for (int x = 0; x < room.TileWidth; x++) room.Tiles[x, 0].Terrain = Room.Tile.TerrainType.Solid;
    }

    /// <summary>
    /// Creature, Item and Spear share this counter. Ids handed out without an explicit value start
    /// at 1 and rise within this Game.
    /// </summary>
    private int ids;

    /// <summary>
    /// A non-negative id is used as given, so two creatures built with the same id share an entity
    /// id number. A negative id takes the next counter value. Each call makes a new
    /// CreatureTemplate of the type.
    /// </summary>
    public AbstractCreature Creature(CreatureTemplate.Type type, int id = -1) =>
        new AbstractCreature(world, new CreatureTemplate(type), null, new WorldCoordinate(0, 5, 1, -1), new EntityID(-1, id >= 0 ? id : ++ids));

    /// <summary>
    /// Adds the player to both the room and game.Players. A null name falls back to the session's
    /// story character.
    /// </summary>
    public Player Player(SlugcatStats.Name name = null, int playerNumber = 0, int id = -1)
    {
        AbstractCreature crit = Creature(CreatureTemplate.Type.Slugcat, id);
        crit.state = new PlayerState(crit, playerNumber, name ?? game.StoryCharacter, false);
        Player player = new Player(crit, world);
        room.AddObject(player);
        game.Players.Add(crit);
        return player;
    }

    public AbstractPhysicalObject Item(int id = -1) =>
        new AbstractPhysicalObject(world, AbstractPhysicalObject.AbstractObjectType.Rock, null, new WorldCoordinate(0, 5, 1, -1), new EntityID(-1, id >= 0 ? id : ++ids));

    public Spear Spear(int id = -1)
    {
        var abstractSpear = new AbstractSpear(world, null, new WorldCoordinate(0, 5, 1, -1), new EntityID(-1, id >= 0 ? id : ++ids), false);
        Spear spear = new Spear(abstractSpear, world);
        room.AddObject(spear);
        return spear;
    }
}
