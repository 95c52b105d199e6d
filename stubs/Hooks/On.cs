// Stand-in for the On namespace that MonoMod's HookGen generates from the game: one orig/hook delegate pair and
// one event for each game method the mod hooks. Each event keeps its handlers in HookChain; the stand-in method
// runs them through its M_Chain (last added first, down to its plain body).
using MonoMod.RuntimeDetour;

namespace On
{
    public static class ArtificialIntelligence
    {
        public delegate float orig_VisualScore(global::ArtificialIntelligence self, UnityEngine.Vector2 lookAtPoint, float bonus);
        public delegate float hook_VisualScore(orig_VisualScore orig, global::ArtificialIntelligence self, UnityEngine.Vector2 lookAtPoint, float bonus);
        /// <summary>
        /// In MonoMod, adding to a generated On event installs a detour at once, and the handler
        /// then runs on every call of the game method from any caller. Here the handler is only
        /// recorded. It runs only when code invokes the delegate that the matching _Chain method
        /// returns.
        /// </summary>
        public static event hook_VisualScore VisualScore { add => HookChain.Add(typeof(hook_VisualScore), value); remove => HookChain.Remove(typeof(hook_VisualScore), value); }
        /// <summary>
        /// The _Chain methods have no counterpart in MonoMod's generated On classes, which hold
        /// only the orig and hook delegates and the event. When no handler is registered for this
        /// event, a _Chain method hands back the body passed in unchanged.
        /// </summary>
        internal static orig_VisualScore VisualScore_Chain(orig_VisualScore body) => HookChain.Run(typeof(hook_VisualScore), body);
    }
    public static class BigSpiderGraphics
    {
        public delegate void orig_ApplyPalette(global::BigSpiderGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::BigSpiderGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class CentipedeGraphics
    {
        public delegate void orig_ApplyPalette(global::CentipedeGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::CentipedeGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
        public delegate void orig_DrawSprites(global::CentipedeGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::CentipedeGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class CicadaGraphics
    {
        public delegate void orig_ApplyPalette(global::CicadaGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::CicadaGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class Creature
    {
        public delegate void orig_HypothermiaUpdate(global::Creature self);
        public delegate void hook_HypothermiaUpdate(orig_HypothermiaUpdate orig, global::Creature self);
        public static event hook_HypothermiaUpdate HypothermiaUpdate { add => HookChain.Add(typeof(hook_HypothermiaUpdate), value); remove => HookChain.Remove(typeof(hook_HypothermiaUpdate), value); }
        internal static orig_HypothermiaUpdate HypothermiaUpdate_Chain(orig_HypothermiaUpdate body) => HookChain.Run(typeof(hook_HypothermiaUpdate), body);
        public delegate void orig_Update(global::Creature self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Creature self, bool eu);
        public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
        internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
        public delegate void orig_Violence(global::Creature self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public delegate void hook_Violence(orig_Violence orig, global::Creature self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public static event hook_Violence Violence { add => HookChain.Add(typeof(hook_Violence), value); remove => HookChain.Remove(typeof(hook_Violence), value); }
        internal static orig_Violence Violence_Chain(orig_Violence body) => HookChain.Run(typeof(hook_Violence), body);
    }
    public static class CreatureCommunities
    {
        public delegate void orig_CycleTick(global::CreatureCommunities self, int cycle, global::SlugcatStats.Name saveStateNumber);
        public delegate void hook_CycleTick(orig_CycleTick orig, global::CreatureCommunities self, int cycle, global::SlugcatStats.Name saveStateNumber);
        public static event hook_CycleTick CycleTick { add => HookChain.Add(typeof(hook_CycleTick), value); remove => HookChain.Remove(typeof(hook_CycleTick), value); }
        internal static orig_CycleTick CycleTick_Chain(orig_CycleTick body) => HookChain.Run(typeof(hook_CycleTick), body);
        public delegate float orig_LikeOfPlayer(global::CreatureCommunities self, global::CreatureCommunities.CommunityID commID, int region, int playerNumber);
        public delegate float hook_LikeOfPlayer(orig_LikeOfPlayer orig, global::CreatureCommunities self, global::CreatureCommunities.CommunityID commID, int region, int playerNumber);
        public static event hook_LikeOfPlayer LikeOfPlayer { add => HookChain.Add(typeof(hook_LikeOfPlayer), value); remove => HookChain.Remove(typeof(hook_LikeOfPlayer), value); }
        internal static orig_LikeOfPlayer LikeOfPlayer_Chain(orig_LikeOfPlayer body) => HookChain.Run(typeof(hook_LikeOfPlayer), body);
    }
    public static class DaddyCorruption
    {
        public delegate void orig_BulbNibbleAtChunk(global::DaddyCorruption self, global::DaddyCorruption.Bulb bulb, global::BodyChunk chunk);
        public delegate void hook_BulbNibbleAtChunk(orig_BulbNibbleAtChunk orig, global::DaddyCorruption self, global::DaddyCorruption.Bulb bulb, global::BodyChunk chunk);
        public static event hook_BulbNibbleAtChunk BulbNibbleAtChunk { add => HookChain.Add(typeof(hook_BulbNibbleAtChunk), value); remove => HookChain.Remove(typeof(hook_BulbNibbleAtChunk), value); }
        internal static orig_BulbNibbleAtChunk BulbNibbleAtChunk_Chain(orig_BulbNibbleAtChunk body) => HookChain.Run(typeof(hook_BulbNibbleAtChunk), body);
        public static class Bulb
        {
            public delegate void orig_Update(global::DaddyCorruption.Bulb self);
            public delegate void hook_Update(orig_Update orig, global::DaddyCorruption.Bulb self);
            public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
            internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
        }
        public static class EatenCreature
        {
            public delegate void orig_Update(global::DaddyCorruption.EatenCreature self);
            public delegate void hook_Update(orig_Update orig, global::DaddyCorruption.EatenCreature self);
            public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
            internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
        }
        public static class LittleLeg
        {
            public delegate void orig_Update(global::DaddyCorruption.LittleLeg self, bool eu);
            public delegate void hook_Update(orig_Update orig, global::DaddyCorruption.LittleLeg self, bool eu);
            public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
            internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
        }
    }
    public static class DangleFruit
    {
        public delegate void orig_ApplyPalette(global::DangleFruit self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::DangleFruit self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class DeathPersistentSaveData
    {
        public delegate void orig_ctor(global::DeathPersistentSaveData self, global::SlugcatStats.Name slugcat);
        public delegate void hook_ctor(orig_ctor orig, global::DeathPersistentSaveData self, global::SlugcatStats.Name slugcat);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class DeerGraphics
    {
        public delegate void orig_ApplyPalette(global::DeerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::DeerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class DropBugGraphics
    {
        public delegate void orig_ApplyPalette(global::DropBugGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::DropBugGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class EggBugGraphics
    {
        public delegate void orig_ApplyPalette(global::EggBugGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::EggBugGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class ExplosiveSpear
    {
        public delegate void orig_ApplyPalette(global::ExplosiveSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::ExplosiveSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
        public delegate void orig_DrawSprites(global::ExplosiveSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::ExplosiveSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class FirecrackerPlant
    {
        public delegate void orig_DrawSprites(global::FirecrackerPlant self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::FirecrackerPlant self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class FlyGraphics
    {
        public delegate void orig_ApplyPalette(global::FlyGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::FlyGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class GarbageWormAI
    {
        public delegate void orig_Update(global::GarbageWormAI self);
        public delegate void hook_Update(orig_Update orig, global::GarbageWormAI self);
        public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
        internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
    }
    public static class GarbageWormGraphics
    {
        public delegate void orig_ApplyPalette(global::GarbageWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::GarbageWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
        public delegate void orig_DrawSprites(global::GarbageWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::GarbageWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class GhostWorldPresence
    {
        public delegate bool orig_SpawnGhost(global::GhostWorldPresence.GhostID ghostID, int karma, int karmaCap, int ghostPreviouslyEncountered, bool playingAsRed);
        public delegate bool hook_SpawnGhost(orig_SpawnGhost orig, global::GhostWorldPresence.GhostID ghostID, int karma, int karmaCap, int ghostPreviouslyEncountered, bool playingAsRed);
        public static event hook_SpawnGhost SpawnGhost { add => HookChain.Add(typeof(hook_SpawnGhost), value); remove => HookChain.Remove(typeof(hook_SpawnGhost), value); }
        internal static orig_SpawnGhost SpawnGhost_Chain(orig_SpawnGhost body) => HookChain.Run(typeof(hook_SpawnGhost), body);
    }
    public static class HazerGraphics
    {
        public delegate void orig_ctor(global::HazerGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::HazerGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class JellyFish
    {
        public delegate void orig_ApplyPalette(global::JellyFish self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::JellyFish self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class JetFishGraphics
    {
        public delegate void orig_ApplyPalette(global::JetFishGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::JetFishGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
        public delegate void orig_InitiateSprites(global::JetFishGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::JetFishGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites { add => HookChain.Add(typeof(hook_InitiateSprites), value); remove => HookChain.Remove(typeof(hook_InitiateSprites), value); }
        internal static orig_InitiateSprites InitiateSprites_Chain(orig_InitiateSprites body) => HookChain.Run(typeof(hook_InitiateSprites), body);
    }
    public static class KarmaFlower
    {
        public delegate void orig_ApplyPalette(global::KarmaFlower self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::KarmaFlower self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class LanternMouse
    {
        public delegate void orig_GenerateIVars(global::LanternMouse self);
        public delegate void hook_GenerateIVars(orig_GenerateIVars orig, global::LanternMouse self);
        public static event hook_GenerateIVars GenerateIVars { add => HookChain.Add(typeof(hook_GenerateIVars), value); remove => HookChain.Remove(typeof(hook_GenerateIVars), value); }
        internal static orig_GenerateIVars GenerateIVars_Chain(orig_GenerateIVars body) => HookChain.Run(typeof(hook_GenerateIVars), body);
    }
    public static class Leech
    {
        public delegate void orig_Update(global::Leech self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Leech self, bool eu);
        public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
        internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
    }
    public static class Lizard
    {
        public delegate void orig_Violence(global::Lizard self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public delegate void hook_Violence(orig_Violence orig, global::Lizard self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public static event hook_Violence Violence { add => HookChain.Add(typeof(hook_Violence), value); remove => HookChain.Remove(typeof(hook_Violence), value); }
        internal static orig_Violence Violence_Chain(orig_Violence body) => HookChain.Run(typeof(hook_Violence), body);
    }
    public static class LizardGraphics
    {
        public delegate void orig_ApplyPalette(global::LizardGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::LizardGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
        public delegate void orig_DrawSprites(global::LizardGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::LizardGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
        public delegate UnityEngine.Color orig_DynamicBodyColor(global::LizardGraphics self, float f);
        public delegate UnityEngine.Color hook_DynamicBodyColor(orig_DynamicBodyColor orig, global::LizardGraphics self, float f);
        public static event hook_DynamicBodyColor DynamicBodyColor { add => HookChain.Add(typeof(hook_DynamicBodyColor), value); remove => HookChain.Remove(typeof(hook_DynamicBodyColor), value); }
        internal static orig_DynamicBodyColor DynamicBodyColor_Chain(orig_DynamicBodyColor body) => HookChain.Run(typeof(hook_DynamicBodyColor), body);
        public delegate UnityEngine.Color orig_HeadColor(global::LizardGraphics self, float timeStacker);
        public delegate UnityEngine.Color hook_HeadColor(orig_HeadColor orig, global::LizardGraphics self, float timeStacker);
        public static event hook_HeadColor HeadColor { add => HookChain.Add(typeof(hook_HeadColor), value); remove => HookChain.Remove(typeof(hook_HeadColor), value); }
        internal static orig_HeadColor HeadColor_Chain(orig_HeadColor body) => HookChain.Run(typeof(hook_HeadColor), body);
        public delegate void orig_ctor(global::LizardGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::LizardGraphics self, global::PhysicalObject ow);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class MirosBirdGraphics
    {
        public delegate void orig_ApplyPalette(global::MirosBirdGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::MirosBirdGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class Mushroom
    {
        public delegate void orig_ApplyPalette(global::Mushroom self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::Mushroom self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class NeedleWormGraphics
    {
        public delegate void orig_ApplyPalette(global::NeedleWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::NeedleWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class OverWorld
    {
        public delegate void orig_WorldLoaded(global::OverWorld self, bool warpUsed);
        public delegate void hook_WorldLoaded(orig_WorldLoaded orig, global::OverWorld self, bool warpUsed);
        public static event hook_WorldLoaded WorldLoaded { add => HookChain.Add(typeof(hook_WorldLoaded), value); remove => HookChain.Remove(typeof(hook_WorldLoaded), value); }
        internal static orig_WorldLoaded WorldLoaded_Chain(orig_WorldLoaded body) => HookChain.Run(typeof(hook_WorldLoaded), body);
    }
    public static class Player
    {
        public delegate bool orig_CanIPickThisUp(global::Player self, global::PhysicalObject obj);
        public delegate bool hook_CanIPickThisUp(orig_CanIPickThisUp orig, global::Player self, global::PhysicalObject obj);
        public static event hook_CanIPickThisUp CanIPickThisUp { add => HookChain.Add(typeof(hook_CanIPickThisUp), value); remove => HookChain.Remove(typeof(hook_CanIPickThisUp), value); }
        internal static orig_CanIPickThisUp CanIPickThisUp_Chain(orig_CanIPickThisUp body) => HookChain.Run(typeof(hook_CanIPickThisUp), body);
        public delegate float orig_DeathByBiteMultiplier(global::Player self);
        public delegate float hook_DeathByBiteMultiplier(orig_DeathByBiteMultiplier orig, global::Player self);
        public static event hook_DeathByBiteMultiplier DeathByBiteMultiplier { add => HookChain.Add(typeof(hook_DeathByBiteMultiplier), value); remove => HookChain.Remove(typeof(hook_DeathByBiteMultiplier), value); }
        internal static orig_DeathByBiteMultiplier DeathByBiteMultiplier_Chain(orig_DeathByBiteMultiplier body) => HookChain.Run(typeof(hook_DeathByBiteMultiplier), body);
        public delegate void orig_MovementUpdate(global::Player self, bool eu);
        public delegate void hook_MovementUpdate(orig_MovementUpdate orig, global::Player self, bool eu);
        public static event hook_MovementUpdate MovementUpdate { add => HookChain.Add(typeof(hook_MovementUpdate), value); remove => HookChain.Remove(typeof(hook_MovementUpdate), value); }
        internal static orig_MovementUpdate MovementUpdate_Chain(orig_MovementUpdate body) => HookChain.Run(typeof(hook_MovementUpdate), body);
        public delegate void orig_ThrowObject(global::Player self, int grasp, bool eu);
        public delegate void hook_ThrowObject(orig_ThrowObject orig, global::Player self, int grasp, bool eu);
        public static event hook_ThrowObject ThrowObject { add => HookChain.Add(typeof(hook_ThrowObject), value); remove => HookChain.Remove(typeof(hook_ThrowObject), value); }
        internal static orig_ThrowObject ThrowObject_Chain(orig_ThrowObject body) => HookChain.Run(typeof(hook_ThrowObject), body);
        public delegate void orig_ctor(global::Player self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Player self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
        public static class NPCStats
        {
            public delegate void orig_ctor(global::Player.NPCStats self, global::Player player);
            public delegate void hook_ctor(orig_ctor orig, global::Player.NPCStats self, global::Player player);
            public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
            internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
        }
        public static class SpearOnBack
        {
            public delegate void orig_GraphicsModuleUpdated(global::Player.SpearOnBack self, bool actuallyViewed, bool eu);
            public delegate void hook_GraphicsModuleUpdated(orig_GraphicsModuleUpdated orig, global::Player.SpearOnBack self, bool actuallyViewed, bool eu);
            public static event hook_GraphicsModuleUpdated GraphicsModuleUpdated { add => HookChain.Add(typeof(hook_GraphicsModuleUpdated), value); remove => HookChain.Remove(typeof(hook_GraphicsModuleUpdated), value); }
            internal static orig_GraphicsModuleUpdated GraphicsModuleUpdated_Chain(orig_GraphicsModuleUpdated body) => HookChain.Run(typeof(hook_GraphicsModuleUpdated), body);
            public delegate void orig_SpearToBack(global::Player.SpearOnBack self, global::Spear spear);
            public delegate void hook_SpearToBack(orig_SpearToBack orig, global::Player.SpearOnBack self, global::Spear spear);
            public static event hook_SpearToBack SpearToBack { add => HookChain.Add(typeof(hook_SpearToBack), value); remove => HookChain.Remove(typeof(hook_SpearToBack), value); }
            internal static orig_SpearToBack SpearToBack_Chain(orig_SpearToBack body) => HookChain.Run(typeof(hook_SpearToBack), body);
            public delegate void orig_SpearToHand(global::Player.SpearOnBack self, bool eu);
            public delegate void hook_SpearToHand(orig_SpearToHand orig, global::Player.SpearOnBack self, bool eu);
            public static event hook_SpearToHand SpearToHand { add => HookChain.Add(typeof(hook_SpearToHand), value); remove => HookChain.Remove(typeof(hook_SpearToHand), value); }
            internal static orig_SpearToHand SpearToHand_Chain(orig_SpearToHand body) => HookChain.Run(typeof(hook_SpearToHand), body);
            public delegate void orig_Update(global::Player.SpearOnBack self, bool eu);
            public delegate void hook_Update(orig_Update orig, global::Player.SpearOnBack self, bool eu);
            public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
            internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
            public delegate void orig_ctor(global::Player.SpearOnBack self, global::Player owner);
            public delegate void hook_ctor(orig_ctor orig, global::Player.SpearOnBack self, global::Player owner);
            public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
            internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
        }
    }
    public static class PlayerGraphics
    {
        public delegate void orig_DrawSprites(global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class PoleMimicGraphics
    {
        public delegate void orig_DrawSprites(global::PoleMimicGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PoleMimicGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
    }
    public static class RainCycle
    {
        public delegate void orig_ctor(global::RainCycle self, global::World world, float minutes);
        public delegate void hook_ctor(orig_ctor orig, global::RainCycle self, global::World world, float minutes);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit { add => HookChain.Add(typeof(hook_OnModsInit), value); remove => HookChain.Remove(typeof(hook_OnModsInit), value); }
        internal static orig_OnModsInit OnModsInit_Chain(orig_OnModsInit body) => HookChain.Run(typeof(hook_OnModsInit), body);
    }
    public static class Room
    {
        public delegate void orig_Loaded(global::Room self);
        public delegate void hook_Loaded(orig_Loaded orig, global::Room self);
        public static event hook_Loaded Loaded { add => HookChain.Add(typeof(hook_Loaded), value); remove => HookChain.Remove(typeof(hook_Loaded), value); }
        internal static orig_Loaded Loaded_Chain(orig_Loaded body) => HookChain.Run(typeof(hook_Loaded), body);
        public delegate void orig_NowViewed(global::Room self);
        public delegate void hook_NowViewed(orig_NowViewed orig, global::Room self);
        public static event hook_NowViewed NowViewed { add => HookChain.Add(typeof(hook_NowViewed), value); remove => HookChain.Remove(typeof(hook_NowViewed), value); }
        internal static orig_NowViewed NowViewed_Chain(orig_NowViewed body) => HookChain.Run(typeof(hook_NowViewed), body);
    }
    public static class RoomCamera
    {
        public delegate void orig_ApplyFade(global::RoomCamera self);
        public delegate void hook_ApplyFade(orig_ApplyFade orig, global::RoomCamera self);
        public static event hook_ApplyFade ApplyFade { add => HookChain.Add(typeof(hook_ApplyFade), value); remove => HookChain.Remove(typeof(hook_ApplyFade), value); }
        internal static orig_ApplyFade ApplyFade_Chain(orig_ApplyFade body) => HookChain.Run(typeof(hook_ApplyFade), body);
        public delegate void orig_ChangeRoom(global::RoomCamera self, global::Room newRoom, int cameraPosition);
        public delegate void hook_ChangeRoom(orig_ChangeRoom orig, global::RoomCamera self, global::Room newRoom, int cameraPosition);
        public static event hook_ChangeRoom ChangeRoom { add => HookChain.Add(typeof(hook_ChangeRoom), value); remove => HookChain.Remove(typeof(hook_ChangeRoom), value); }
        internal static orig_ChangeRoom ChangeRoom_Chain(orig_ChangeRoom body) => HookChain.Run(typeof(hook_ChangeRoom), body);
        public delegate void orig_UpdateDayNightPalette(global::RoomCamera self);
        public delegate void hook_UpdateDayNightPalette(orig_UpdateDayNightPalette orig, global::RoomCamera self);
        public static event hook_UpdateDayNightPalette UpdateDayNightPalette { add => HookChain.Add(typeof(hook_UpdateDayNightPalette), value); remove => HookChain.Remove(typeof(hook_UpdateDayNightPalette), value); }
        internal static orig_UpdateDayNightPalette UpdateDayNightPalette_Chain(orig_UpdateDayNightPalette body) => HookChain.Run(typeof(hook_UpdateDayNightPalette), body);
        public delegate void orig_ctor(global::RoomCamera self, global::RainWorldGame game, int cameraNumber);
        public delegate void hook_ctor(orig_ctor orig, global::RoomCamera self, global::RainWorldGame game, int cameraNumber);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class RoomSettings
    {
        public delegate void orig_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame(global::RoomSettings self, global::Room room, string name, global::Region region, bool template, bool firstTemplate, global::SlugcatStats.Timeline timelinePoint, global::RainWorldGame game);
        public delegate void hook_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame(orig_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame orig, global::RoomSettings self, global::Room room, string name, global::Region region, bool template, bool firstTemplate, global::SlugcatStats.Timeline timelinePoint, global::RainWorldGame game);
        public static event hook_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame { add => HookChain.Add(typeof(hook_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame), value); remove => HookChain.Remove(typeof(hook_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame), value); }
        internal static orig_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame_Chain(orig_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame body) => HookChain.Run(typeof(hook_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame), body);
    }
    public static class SaveState
    {
        public delegate void orig_ctor(global::SaveState self, global::SlugcatStats.Name saveStateNumber, global::PlayerProgression progression);
        public delegate void hook_ctor(orig_ctor orig, global::SaveState self, global::SlugcatStats.Name saveStateNumber, global::PlayerProgression progression);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class ScavengerAI
    {
        public delegate global::CreatureTemplate.Relationship orig_PlayerRelationship(global::ScavengerAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public delegate global::CreatureTemplate.Relationship hook_PlayerRelationship(orig_PlayerRelationship orig, global::ScavengerAI self, global::RelationshipTracker.DynamicRelationship dRelation);
        public static event hook_PlayerRelationship PlayerRelationship { add => HookChain.Add(typeof(hook_PlayerRelationship), value); remove => HookChain.Remove(typeof(hook_PlayerRelationship), value); }
        internal static orig_PlayerRelationship PlayerRelationship_Chain(orig_PlayerRelationship body) => HookChain.Run(typeof(hook_PlayerRelationship), body);
    }
    public static class SeedCob
    {
        public delegate void orig_HitByWeapon(global::SeedCob self, global::Weapon weapon);
        public delegate void hook_HitByWeapon(orig_HitByWeapon orig, global::SeedCob self, global::Weapon weapon);
        public static event hook_HitByWeapon HitByWeapon { add => HookChain.Add(typeof(hook_HitByWeapon), value); remove => HookChain.Remove(typeof(hook_HitByWeapon), value); }
        internal static orig_HitByWeapon HitByWeapon_Chain(orig_HitByWeapon body) => HookChain.Run(typeof(hook_HitByWeapon), body);
    }
    public static class SlugcatStats
    {
        public delegate bool orig_AutoGrabBatflys(global::SlugcatStats.Name slugcatNum);
        public delegate bool hook_AutoGrabBatflys(orig_AutoGrabBatflys orig, global::SlugcatStats.Name slugcatNum);
        public static event hook_AutoGrabBatflys AutoGrabBatflys { add => HookChain.Add(typeof(hook_AutoGrabBatflys), value); remove => HookChain.Remove(typeof(hook_AutoGrabBatflys), value); }
        internal static orig_AutoGrabBatflys AutoGrabBatflys_Chain(orig_AutoGrabBatflys body) => HookChain.Run(typeof(hook_AutoGrabBatflys), body);
        public delegate int orig_SlugcatStartingKarma(global::SlugcatStats.Name slugcatNum);
        public delegate int hook_SlugcatStartingKarma(orig_SlugcatStartingKarma orig, global::SlugcatStats.Name slugcatNum);
        public static event hook_SlugcatStartingKarma SlugcatStartingKarma { add => HookChain.Add(typeof(hook_SlugcatStartingKarma), value); remove => HookChain.Remove(typeof(hook_SlugcatStartingKarma), value); }
        internal static orig_SlugcatStartingKarma SlugcatStartingKarma_Chain(orig_SlugcatStartingKarma body) => HookChain.Run(typeof(hook_SlugcatStartingKarma), body);
        public delegate float orig_SpearSpawnElectricRandomChance_Timeline(global::SlugcatStats.Timeline index);
        public delegate float hook_SpearSpawnElectricRandomChance_Timeline(orig_SpearSpawnElectricRandomChance_Timeline orig, global::SlugcatStats.Timeline index);
        public static event hook_SpearSpawnElectricRandomChance_Timeline SpearSpawnElectricRandomChance_Timeline { add => HookChain.Add(typeof(hook_SpearSpawnElectricRandomChance_Timeline), value); remove => HookChain.Remove(typeof(hook_SpearSpawnElectricRandomChance_Timeline), value); }
        internal static orig_SpearSpawnElectricRandomChance_Timeline SpearSpawnElectricRandomChance_Timeline_Chain(orig_SpearSpawnElectricRandomChance_Timeline body) => HookChain.Run(typeof(hook_SpearSpawnElectricRandomChance_Timeline), body);
        public delegate float orig_SpearSpawnExplosiveRandomChance_Timeline(global::SlugcatStats.Timeline index);
        public delegate float hook_SpearSpawnExplosiveRandomChance_Timeline(orig_SpearSpawnExplosiveRandomChance_Timeline orig, global::SlugcatStats.Timeline index);
        public static event hook_SpearSpawnExplosiveRandomChance_Timeline SpearSpawnExplosiveRandomChance_Timeline { add => HookChain.Add(typeof(hook_SpearSpawnExplosiveRandomChance_Timeline), value); remove => HookChain.Remove(typeof(hook_SpearSpawnExplosiveRandomChance_Timeline), value); }
        internal static orig_SpearSpawnExplosiveRandomChance_Timeline SpearSpawnExplosiveRandomChance_Timeline_Chain(orig_SpearSpawnExplosiveRandomChance_Timeline body) => HookChain.Run(typeof(hook_SpearSpawnExplosiveRandomChance_Timeline), body);
    }
    public static class SnailGraphics
    {
        public delegate void orig_ApplyPalette(global::SnailGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::SnailGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class Spear
    {
        public delegate void orig_Update(global::Spear self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Spear self, bool eu);
        public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
        internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
    }
    public static class SwollenWaterNut
    {
        public delegate void orig_ApplyPalette(global::SwollenWaterNut self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::SwollenWaterNut self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class TentaclePlantGraphics
    {
        public delegate void orig_ApplyPalette(global::TentaclePlantGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::TentaclePlantGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class TubeWormGraphics
    {
        public delegate void orig_ApplyPalette(global::TubeWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::TubeWormGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class VultureGraphics
    {
        public delegate void orig_DrawSprites(global::VultureGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::VultureGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
        public delegate void orig_ctor(global::VultureGraphics self, global::Vulture ow);
        public delegate void hook_ctor(orig_ctor orig, global::VultureGraphics self, global::Vulture ow);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class VultureGrubGraphics
    {
        public delegate void orig_ApplyPalette(global::VultureGrubGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::VultureGrubGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class WaterNut
    {
        public delegate void orig_ApplyPalette(global::WaterNut self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::WaterNut self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class WinState
    {
        public delegate global::WinState.EndgameID orig_ConsumeEndGame(global::WinState self);
        public delegate global::WinState.EndgameID hook_ConsumeEndGame(orig_ConsumeEndGame orig, global::WinState self);
        public static event hook_ConsumeEndGame ConsumeEndGame { add => HookChain.Add(typeof(hook_ConsumeEndGame), value); remove => HookChain.Remove(typeof(hook_ConsumeEndGame), value); }
        internal static orig_ConsumeEndGame ConsumeEndGame_Chain(orig_ConsumeEndGame body) => HookChain.Run(typeof(hook_ConsumeEndGame), body);
    }
    public static class WorldLoader
    {
        public delegate bool orig_OverseerSpawnConditions(global::WorldLoader self, global::SlugcatStats.Name character);
        public delegate bool hook_OverseerSpawnConditions(orig_OverseerSpawnConditions orig, global::WorldLoader self, global::SlugcatStats.Name character);
        public static event hook_OverseerSpawnConditions OverseerSpawnConditions { add => HookChain.Add(typeof(hook_OverseerSpawnConditions), value); remove => HookChain.Remove(typeof(hook_OverseerSpawnConditions), value); }
        internal static orig_OverseerSpawnConditions OverseerSpawnConditions_Chain(orig_OverseerSpawnConditions body) => HookChain.Run(typeof(hook_OverseerSpawnConditions), body);
    }
}

namespace On.MoreSlugcats
{
    public static class DandelionPeach
    {
        public delegate void orig_ApplyPalette(global::MoreSlugcats.DandelionPeach self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::MoreSlugcats.DandelionPeach self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class ElectricSpear
    {
        public delegate void orig_DrawSprites(global::MoreSlugcats.ElectricSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::MoreSlugcats.ElectricSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
        public delegate void orig_InitiateSprites(global::MoreSlugcats.ElectricSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::MoreSlugcats.ElectricSpear self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites { add => HookChain.Add(typeof(hook_InitiateSprites), value); remove => HookChain.Remove(typeof(hook_InitiateSprites), value); }
        internal static orig_InitiateSprites InitiateSprites_Chain(orig_InitiateSprites body) => HookChain.Run(typeof(hook_InitiateSprites), body);
        public delegate void orig_ctor(global::MoreSlugcats.ElectricSpear self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::MoreSlugcats.ElectricSpear self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class GooieDuck
    {
        public delegate void orig_ApplyPalette(global::MoreSlugcats.GooieDuck self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::MoreSlugcats.GooieDuck self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static event hook_ApplyPalette ApplyPalette { add => HookChain.Add(typeof(hook_ApplyPalette), value); remove => HookChain.Remove(typeof(hook_ApplyPalette), value); }
        internal static orig_ApplyPalette ApplyPalette_Chain(orig_ApplyPalette body) => HookChain.Run(typeof(hook_ApplyPalette), body);
    }
    public static class Inspector
    {
        public delegate void orig_InitiateGraphicsModule(global::MoreSlugcats.Inspector self);
        public delegate void hook_InitiateGraphicsModule(orig_InitiateGraphicsModule orig, global::MoreSlugcats.Inspector self);
        public static event hook_InitiateGraphicsModule InitiateGraphicsModule { add => HookChain.Add(typeof(hook_InitiateGraphicsModule), value); remove => HookChain.Remove(typeof(hook_InitiateGraphicsModule), value); }
        internal static orig_InitiateGraphicsModule InitiateGraphicsModule_Chain(orig_InitiateGraphicsModule body) => HookChain.Run(typeof(hook_InitiateGraphicsModule), body);
    }
    public static class LillyPuck
    {
        public delegate void orig_ctor(global::MoreSlugcats.LillyPuck self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::MoreSlugcats.LillyPuck self, global::AbstractPhysicalObject abstractPhysicalObject, global::World world);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
    public static class StowawayBugState
    {
        public delegate bool orig_AwakeThisCycle(global::MoreSlugcats.StowawayBugState self, int cycle);
        public delegate bool hook_AwakeThisCycle(orig_AwakeThisCycle orig, global::MoreSlugcats.StowawayBugState self, int cycle);
        public static event hook_AwakeThisCycle AwakeThisCycle { add => HookChain.Add(typeof(hook_AwakeThisCycle), value); remove => HookChain.Remove(typeof(hook_AwakeThisCycle), value); }
        internal static orig_AwakeThisCycle AwakeThisCycle_Chain(orig_AwakeThisCycle body) => HookChain.Run(typeof(hook_AwakeThisCycle), body);
    }
    public static class VultureMaskGraphics
    {
        public delegate void orig_DrawSprites(global::MoreSlugcats.VultureMaskGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::MoreSlugcats.VultureMaskGraphics self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static event hook_DrawSprites DrawSprites { add => HookChain.Add(typeof(hook_DrawSprites), value); remove => HookChain.Remove(typeof(hook_DrawSprites), value); }
        internal static orig_DrawSprites DrawSprites_Chain(orig_DrawSprites body) => HookChain.Run(typeof(hook_DrawSprites), body);
        public delegate void orig_GenerateColor(global::MoreSlugcats.VultureMaskGraphics self, int colorSeed);
        public delegate void hook_GenerateColor(orig_GenerateColor orig, global::MoreSlugcats.VultureMaskGraphics self, int colorSeed);
        public static event hook_GenerateColor GenerateColor { add => HookChain.Add(typeof(hook_GenerateColor), value); remove => HookChain.Remove(typeof(hook_GenerateColor), value); }
        internal static orig_GenerateColor GenerateColor_Chain(orig_GenerateColor body) => HookChain.Run(typeof(hook_GenerateColor), body);
    }
    public static class YeekGraphics
    {
        public delegate void orig_CreateCosmeticAppearance(global::MoreSlugcats.YeekGraphics self);
        public delegate void hook_CreateCosmeticAppearance(orig_CreateCosmeticAppearance orig, global::MoreSlugcats.YeekGraphics self);
        public static event hook_CreateCosmeticAppearance CreateCosmeticAppearance { add => HookChain.Add(typeof(hook_CreateCosmeticAppearance), value); remove => HookChain.Remove(typeof(hook_CreateCosmeticAppearance), value); }
        internal static orig_CreateCosmeticAppearance CreateCosmeticAppearance_Chain(orig_CreateCosmeticAppearance body) => HookChain.Run(typeof(hook_CreateCosmeticAppearance), body);
    }
}

namespace On.Watcher
{
    public static class Barnacle
    {
        public delegate void orig_Violence(global::Watcher.Barnacle self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos onAppendagePos, global::Creature.DamageType type, float damage, float stunBonus);
        public delegate void hook_Violence(orig_Violence orig, global::Watcher.Barnacle self, global::BodyChunk source, UnityEngine.Vector2? directionAndMomentum, global::BodyChunk hitChunk, global::PhysicalObject.Appendage.Pos onAppendagePos, global::Creature.DamageType type, float damage, float stunBonus);
        public static event hook_Violence Violence { add => HookChain.Add(typeof(hook_Violence), value); remove => HookChain.Remove(typeof(hook_Violence), value); }
        internal static orig_Violence Violence_Chain(orig_Violence body) => HookChain.Run(typeof(hook_Violence), body);
        public delegate void orig_ctor(global::Watcher.Barnacle self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Watcher.Barnacle self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor { add => HookChain.Add(typeof(hook_ctor), value); remove => HookChain.Remove(typeof(hook_ctor), value); }
        internal static orig_ctor ctor_Chain(orig_ctor body) => HookChain.Run(typeof(hook_ctor), body);
    }
}

namespace On.HUD
{
    public static class RainMeter
    {
        public delegate void orig_Update(global::HUD.RainMeter self);
        public delegate void hook_Update(orig_Update orig, global::HUD.RainMeter self);
        public static event hook_Update Update { add => HookChain.Add(typeof(hook_Update), value); remove => HookChain.Remove(typeof(hook_Update), value); }
        internal static orig_Update Update_Chain(orig_Update body) => HookChain.Run(typeof(hook_Update), body);
    }
}

namespace On.Menu
{
    public static class SleepAndDeathScreen
    {
        public delegate void orig_GetDataFromGame(global::Menu.SleepAndDeathScreen self, global::Menu.KarmaLadderScreen.SleepDeathScreenDataPackage package);
        public delegate void hook_GetDataFromGame(orig_GetDataFromGame orig, global::Menu.SleepAndDeathScreen self, global::Menu.KarmaLadderScreen.SleepDeathScreenDataPackage package);
        public static event hook_GetDataFromGame GetDataFromGame { add => HookChain.Add(typeof(hook_GetDataFromGame), value); remove => HookChain.Remove(typeof(hook_GetDataFromGame), value); }
        internal static orig_GetDataFromGame GetDataFromGame_Chain(orig_GetDataFromGame body) => HookChain.Run(typeof(hook_GetDataFromGame), body);
    }
}
