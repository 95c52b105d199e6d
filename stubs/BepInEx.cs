// Stand-in for BepInEx (the plug-in loader): the [BepInPlugin] attribute, BaseUnityPlugin with its Logger, and a console log source.
using System;
using System.Reflection;
using BepInEx.Logging;

namespace BepInEx
{
    // Marks the class the loader creates; the host finds it by this attribute.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }
    }

    // The plug-in base class. Nothing in the mod uses MonoBehaviour members, so it derives from nothing.
    public abstract class BaseUnityPlugin
    {
        public ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            BepInPlugin attribute = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(attribute != null ? attribute.Name : GetType().Name);
        }
    }
}

namespace BepInEx.Logging
{
    // A named log source; every message goes to the console as "[Level:Source] message".
    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public void LogInfo(object data) => Write("Info", data);
        public void LogWarning(object data) => Write("Warning", data);
        public void LogError(object data) => Write("Error", data);
        public void LogDebug(object data) => Write("Debug", data);
        public void LogMessage(object data) => Write("Message", data);

        private void Write(string level, object data)
        {
            Console.WriteLine("[" + level + ":" + SourceName + "] " + data);
        }
    }
}

namespace BepInEx.Bootstrap
{
    // The mod imports this namespace but calls nothing in it; the host loads the plug-in itself.
    public static class Chainloader
    {
    }
}
