// The host's part, and no more: make the game stand-in, list mod/ as an active mod, load the plug-in as BepInEx
// does, call OnModsInit, open the registered options menu and print its tabs and controls.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using Menu.Remix;
using Menu.Remix.MixedUI;

string dir = AppContext.BaseDirectory;
while (!File.Exists(Path.Combine(dir, "mod", "modinfo.json"))) dir = Path.GetDirectoryName(dir);
string modFolder = Path.Combine(dir, "mod");
string modID = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(modFolder, "modinfo.json")), "\"id\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value;

RainWorld rainWorld = new RainWorld();
ModManager.ActiveMods.Add(new ModManager.Mod { id = modID, path = modFolder });

Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "EmeraldsFeatures.dll"));
Type pluginType = assembly.GetTypes().Single(t => t.GetCustomAttribute<BepInPlugin>() != null);
BaseUnityPlugin plugin = (BaseUnityPlugin)Activator.CreateInstance(pluginType);
pluginType.GetMethod("OnEnable").Invoke(plugin, null);

rainWorld.OnModsInit();

OptionInterface menu = MachineConnector.GetRegisteredOI(modID);
menu.Initialize();
foreach (OpTab tab in menu.Tabs)
{
    Console.WriteLine("[" + tab.name + "]");
    foreach (UIelement item in tab.items)
    {
        string label = item is OpLabel opLabel ? opLabel.text : "";
        string key = item is UIconfig config ? config.cfgEntry?.key : "";
        Console.WriteLine("  " + item.GetType().Name + (label != "" ? " \"" + label + "\"" : "") + (key != "" ? " -> " + key : ""));
    }
}
