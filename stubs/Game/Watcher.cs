// Stand-in for the game's Watcher namespace (the Watcher DLC's classes the mod hooks): barnacles, warp points
// and the DLC's enums. Plain bodies.
using MonoMod.RuntimeDetour;
using UnityEngine;

namespace Watcher
{
    public static class WatcherEnums
    {
        public static class CommunityID
        {
            public static readonly CreatureCommunities.CommunityID BoxWorms = new CreatureCommunities.CommunityID("BoxWorms", true);
        }
    }

    public class Barnacle : Creature
    {
        public bool hasShell = true;

        public Barnacle(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
        {
            On.Watcher.Barnacle.ctor_Chain((self, crit, w) =>
            {
                self.bodyChunks = new[] { new BodyChunk(self, 0, Vector2.zero, 10f, 1f) };
            })(this, abstractCreature, world);
        }

        public override void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos onAppendagePos, DamageType type, float damage, float stunBonus) =>
            On.Watcher.Barnacle.Violence_Chain((self, s, d, h, a, t, dmg, st) => self.BaseViolence(s, d, h, a, t, dmg, st))(this, source, directionAndMomentum, hitChunk, onAppendagePos, type, damage, stunBonus);

        private void BaseViolence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos onAppendagePos, DamageType type, float damage, float stunBonus) =>
            base.Violence(source, directionAndMomentum, hitChunk, onAppendagePos, type, damage, stunBonus);

        public void LoseShell()
        {
            hasShell = false;
        }
    }

    /// <summary>
    /// WarpPoint has an empty body here. The game's warp point holds its own data and runs its own
    /// update logic.
    /// </summary>
    public class WarpPoint : UpdatableAndDeletable
    {
    }
}
