/*
 * Hooks spear behaviour: while Main.SpecialSpearSpawns is set, the explosive and electric spawn
 * chances come from Main settings, and while Main.InfinitePoison is set, poisoned spears stuck in
 * creatures regain poison. Initialize must run once to register the hooks.
 */
using UnityEngine;

namespace SelraTor { public class ItemTweaks {
    public static void Initialize() {
        On.SlugcatStats.SpearSpawnExplosiveRandomChance_Timeline += ExplosiveSpearChanceHook;
        On.SlugcatStats.SpearSpawnElectricRandomChance_Timeline += ElectricSpearChanceHook;
        On.Spear.Update += SpearUpdateHook;
    }

    public static float ExplosiveSpearChanceHook(On.SlugcatStats.orig_SpearSpawnExplosiveRandomChance_Timeline orig, SlugcatStats.Timeline index) {
        // The timeline is ignored here, and the setting is divided by 10, so 5 gives 0.5.
        if (!Main.SpecialSpearSpawns) { return orig(index); }
        else return Main.ExplosiveChance/10f;
    }

    public static float ElectricSpearChanceHook(On.SlugcatStats.orig_SpearSpawnElectricRandomChance_Timeline orig, SlugcatStats.Timeline index) {
        if (!Main.SpecialSpearSpawns) { return orig(index); }
        else return Main.ElectricChance/1.4f;
    }

    public static void SpearUpdateHook(On.Spear.orig_Update orig, Spear self, bool eu) {
        orig(self, eu);
        if (!Main.InfinitePoison) { return; }
        else if (self.mode == Weapon.Mode.StuckInCreature) {
            if (self.abstractSpear.poison > 0f && self.stuckInChunk.owner is Creature) {
                // This runs after the original update and adds 1/280 per update, capped at 1.
                // Spears with zero poison stay at zero.
                self.abstractSpear.poison = Mathf.Min(self.abstractSpear.poison + 1f/28f/10f, 1f);
            }
        }
    }
} }
