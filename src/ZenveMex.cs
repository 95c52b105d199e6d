using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using System.Security.Permissions;
using System.Security;
using BepInEx;
using MoreSlugcats;
using Menu;
using RWCustom;
using MonoMod.RuntimeDetour;

/*
 * Miscellaneous methods for long term use
 */

namespace SelraTor
{
    public class ZenveMex
    {
        /* Logs a message to the log file if DebugMode is enabled */
        public static void LogMessage(string message)
        {
            if (Main.DebugMode)
            {
                Main.LogSource.LogMessage(message);
            }
        }

        /* Logs an info to the log file if DebugMode is enabled */
        public static void LogInfo(string message)
        {
            if (Main.DebugMode)
            {
                Main.LogSource.LogInfo(message);
            }
        }

        /* Logs a warning to the log file if DebugMode is enabled */
        public static void LogWarning(string message)
        {
            if (Main.DebugMode)
            {
                Main.LogSource.LogWarning(message);
            }
        }

        /* Logs an error to the log file if DebugMode is enabled */
        public static void LogError(string message)
        {
            if (Main.DebugMode)
            {
                Main.LogSource.LogError(message);
            }
        }

        /* Returns whether the specified mod is active */
        public static bool IsModActive(string modId)
        {
            for (int i = 0; i < ModManager.ActiveMods.Count; i++)
            {
                if (ModManager.ActiveMods[i].id == modId)
                {
                    return true;
                }
            }
            return false;
        }

        /* Returns the slugcat palette type as an item */
        public static int SlugcatWorldType(SlugcatStats.Name slugcat)
        {
            string[] lines;
            if (File.Exists(AssetManager.ResolveFilePath("util/slugcats.txt")))
            {
                lines = File.ReadAllLines(AssetManager.ResolveFilePath("util/slugcats.txt"));
            }
            else
            {
                lines = null;
            }
            if (lines != null)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    // Each line is read as "name : palette"; only the text before the first " : "
                    // is compared with the slugcat's value.
                    if (Regex.Split(lines[i], " : ")[0] == slugcat?.value)
                    {
                        string result = Regex.Split(lines[i], " : ")[1];
                        // Unknown palette names map to 1, "NoPalette" to -1, and 0 means the file
                        // is missing or has no line for this slugcat.
                        switch (result)
                        {
                            case "NoPalette":
                                return -1;
                            case "Downpour":
                                return 2;
                            case "Flurry":
                                return 3;
                            case "Past":
                                return 4;
                            case "Nocturnal":
                                return 5;
                            default:
                                return 1;
                        }
                    }
                }
            }
            // Reached when the file does not exist or no line matches the slugcat.
            return 0;
        }

        /* Returns whether the given creature is the modded target creature */
        public static bool IsModdedCreature(CreatureTemplate.Type type, string targetName)
        {
            if (type.value == targetName)
            {
                return true;
            }
            return false;
        }

        /* Returns whether an array is full */
        public static bool IsArrayFull(Spear[] array)
        {
            // An empty array counts as full, since there is no null slot to find.
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == null)
                {
                    return false;
                }
            }
            return true;
        }

        /* Returns whether an array is empty */
        public static bool IsArrayEmpty(Spear[] array)
        {
            // An empty array also counts as empty, so a zero-length array is both full and empty.
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /* Returns the index of the next filled space in an array */
        public static int GetNextFilledIndex(Spear[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    return i;
                }
            }
            // -1 means every slot is null; callers must check emptiness first before indexing with
            // the result.
            return -1;
        }

        /* Returns the index of the next empty space in an array */
        public static int GetNextEmptyIndex(Spear[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == null)
                {
                    return i;
                }
            }
            // -1 means no slot is null; callers must check fullness first before indexing with the
            // result.
            return -1;
        }

        /* Returns the index of the last filled space in an array */
        public static int GetLastFilledIndex(Spear[] array)
        {
            // Scans the whole array so the highest non-null index wins, e.g. slots {A, null, B}
            // give 2.
            int index = -1;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    index = i;
                }
            }
            return index;
        }
        
        /// <summary>
        /// Moves the caller's vector by addX and addY.
        /// </summary>
        public static void IncrementVectorXY(ref Vector2 vector, float addX, float addY)
        {
            vector.x += addX;
            vector.y += addY;
        }
    }
}
