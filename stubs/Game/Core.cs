// Stand-in for the game's core classes (global namespace): extensible enums, the game and its sessions, world,
// regions, rooms, cameras, palettes, saves, slugcat stats and the asset and mod managers. Plain bodies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class ExtEnumBase
{
    public string value;
    public int index = -1;
    public int Index => index;
    public override string ToString() => value;
}

/// <summary>A named value; registered values get an index in the order they are made.</summary>
public class ExtEnum<T> : ExtEnumBase where T : ExtEnum<T>
{
    public static readonly List<T> values = new List<T>();

    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
        if (register)
        {
            index = values.Count;
            values.Add((T)this);
        }
        else index = values.FirstOrDefault(v => v.value == value)?.index ?? -1;
    }

    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => ReferenceEquals(a, b) || (a is not null && b is not null && a.value == b.value);
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
    public override bool Equals(object obj) => obj is ExtEnum<T> e && e.value == value;
    public override int GetHashCode() => value?.GetHashCode() ?? 0;
}

public class RainWorld
{
    public static Color SaturatedGold = new Color(1f, 0.85f, 0.3f);
    public bool safariMode;
    public bool ExpeditionMode;
    public Dictionary<string, FShader> Shaders = new Dictionary<string, FShader>();
    public void OnModsInit() => On.RainWorld.OnModsInit_Chain(self => { })(this);
}

public static class ModManager
{
    public static bool MSC, MMF, DLCShared, Expedition, Watcher;
    public static List<Mod> ActiveMods = new List<Mod>();

    public class Mod
    {
        public string id;
        public string path;
    }
}

public static class AssetManager
{
    /// <summary>The path under the last active mod that has the file, else under the game's folder.</summary>
    public static string ResolveFilePath(string path)
    {
        for (int i = ModManager.ActiveMods.Count - 1; i >= 0; i--)
        {
            string modPath = Path.Combine(ModManager.ActiveMods[i].path, path);
            if (File.Exists(modPath)) return modPath;
        }
        return Path.Combine(GameFolder, path);
    }

    public static string GameFolder = Path.Combine(Path.GetTempPath(), "game");

    public static void SafeWWWLoadTexture(ref Texture2D texture, string url, bool clampWrapMode, bool crispPixels)
    {
    }
}
