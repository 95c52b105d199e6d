// Stand-in for the IL namespace that MonoMod's HookGen generates from the game: each event keeps the
// manipulators added to it (HookChain, keyed by the method's name); the stand-in does not rewrite its own methods.
using MonoMod.Cil;
using MonoMod.RuntimeDetour;

namespace IL
{
    public static class AboveCloudsView
    {
        /// <summary>
        /// Adding a manipulator here only stores it, so it never runs and one that would throw
        /// fails silently. MonoMod's generated IL event applies the manipulator to the game method
        /// as soon as it is added, so its errors surface at the +=.
        /// </summary>
        public static event ILContext.Manipulator Update { add => HookChain.Add("IL.AboveCloudsView.Update", value); remove => HookChain.Remove("IL.AboveCloudsView.Update", value); }
    }
    public static class AbstractCreature
    {
        public static event ILContext.Manipulator InDenUpdate { add => HookChain.Add("IL.AbstractCreature.InDenUpdate", value); remove => HookChain.Remove("IL.AbstractCreature.InDenUpdate", value); }
    }
    public static class Player
    {
        public static event ILContext.Manipulator ThrowObject { add => HookChain.Add("IL.Player.ThrowObject", value); remove => HookChain.Remove("IL.Player.ThrowObject", value); }
    }
    public static class Rainbow
    {
        public static event ILContext.Manipulator Update { add => HookChain.Add("IL.Rainbow.Update", value); remove => HookChain.Remove("IL.Rainbow.Update", value); }
    }
    public static class RoofTopView
    {
        public static event ILContext.Manipulator Update { add => HookChain.Add("IL.RoofTopView.Update", value); remove => HookChain.Remove("IL.RoofTopView.Update", value); }
    }
    public static class RoomCamera
    {
        public static event ILContext.Manipulator UpdateDayNightPalette { add => HookChain.Add("IL.RoomCamera.UpdateDayNightPalette", value); remove => HookChain.Remove("IL.RoomCamera.UpdateDayNightPalette", value); }
    }
    public static class ScavengerAI
    {
        public static event ILContext.Manipulator PlayerRelationship { add => HookChain.Add("IL.ScavengerAI.PlayerRelationship", value); remove => HookChain.Remove("IL.ScavengerAI.PlayerRelationship", value); }
        public static class CommunicationModule
        {
            public static event ILContext.Manipulator EvaluateCommunicationDemand { add => HookChain.Add("IL.ScavengerAI.CommunicationModule.EvaluateCommunicationDemand", value); remove => HookChain.Remove("IL.ScavengerAI.CommunicationModule.EvaluateCommunicationDemand", value); }
        }
    }
    public static class VultureGrubGraphics
    {
        public static event ILContext.Manipulator Update { add => HookChain.Add("IL.VultureGrubGraphics.Update", value); remove => HookChain.Remove("IL.VultureGrubGraphics.Update", value); }
    }
}

namespace IL.Watcher
{
    public static class WarpPoint
    {
        public static event ILContext.Manipulator Update { add => HookChain.Add("IL.Watcher.WarpPoint.Update", value); remove => HookChain.Remove("IL.Watcher.WarpPoint.Update", value); }
    }
}
