/*
 * Hooks world behaviour: room loading can seed extra spears, some made explosive, electric, fire
 * or poison by configurable chances; echo spawning can treat a never-met echo as met; and an IL
 * patch in the warp point update makes a player's back holder drop its spear.
 */
using System;
using BepInEx;
using RWCustom;
using Menu;
using UnityEngine;
using System.Security.Permissions;
using Debug = UnityEngine.Debug;
using On;
using HUD;
using MoreSlugcats;
using Random = UnityEngine.Random;
using MonoMod.Cil;
using Mono.Cecil.Cil;

/*
 * This files handles miscellaneous world related tweaks
 */

namespace SelraTor
{
    public class WorldTweaks
    {
        /* When special spear spawns are enabled, a room realized for the first time gets extra random spears,
         * which may be explosive, electric, fire or poison spears, before the original loading runs */
        public static void RoomLoadedHook(On.Room.orig_Loaded orig, Room self)
        {
            if (!Main.SpecialSpearSpawns)
            {
                orig.Invoke(self);
                return;
            }
            // Runs only on the first realization, outside shelters and gates, with level items on
            // in arena sessions and, under MMF, a random item density above 0.
            if (self.abstractRoom.firstTimeRealized && !self.abstractRoom.shelter && !self.abstractRoom.gate && self.game != null && (!self.game.IsArenaSession || self.game.GetArenaGameSession.GameTypeSetup.levelItems) && (!ModManager.MMF || self.roomSettings.RandomItemDensity > 0f))
            {
                // Attempts are width × height × density² / 5, truncated, counted down to 0
                // inclusive: a 50×30 room at density 0.5 gives 1500 × 0.25 / 5 = 75, so 76
                // attempts, each on a random tile that may repeat.
                for (int i = (int)((float)self.TileWidth * self.TileHeight * Mathf.Pow(self.roomSettings.RandomItemDensity, 2f) / 5f); i >= 0; i--)
                {
                    IntVector2 tile = self.RandomTile();
                    if (!self.GetTile(tile).Solid)
                    {
                        bool validTile = true;
                        // Gravity case, also used without MMF: the three tiles below must all be
                        // solid, and under MMF a slope with solid ground above is refused.
                        if (!ModManager.MMF || self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.ZeroG) < 1f || self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.BrokenZeroG) > 0f)
                        {
                            for (int j = -1; j < 2; j++)
                            {
                                if (!self.GetTile(tile + new IntVector2(j, -1)).Solid)
                                {
                                    validTile = false;
                                    break;
                                }
                                if (ModManager.MMF && self.GetTile(tile).Terrain == Room.Tile.TerrainType.Slope && self.GetTile(tile + new IntVector2(0, 1)).Solid)
                                {
                                    validTile = false;
                                    break;
                                }
                            }
                        }
                        else if (ModManager.MMF)
                        {
                            // Zero-gravity case: a tile walled on both axes is refused, one walled
                            // on neither is kept only 10% of the time, and one walled on exactly
                            // one axis is kept.
                            bool walledSideways = false;
                            for (int k = -1; k < 2; k++)
                            {
                                if (self.GetTile(tile + new IntVector2(k, 0)).Solid)
                                {
                                    walledSideways = true;
                                    break;
                                }
                            }
                            bool walledVertically = false;
                            for (int l = -1; l < 2; l++)
                            {
                                if (self.GetTile(tile + new IntVector2(0, l)).Solid)
                                {
                                    walledVertically = true;
                                    break;
                                }
                            }
                            if (walledSideways && walledVertically)
                            {
                                validTile = false;
                            }
                            else if (!(walledSideways ^ walledVertically) && Random.value > 0.1f)
                            {
                                validTile = false;
                            }
                        }
                        if (validTile)
                        {
                            EntityID newID = self.game.GetNewID(-self.abstractRoom.index);
                            // Chance is the game's spear modifier for this timeline and room
                            // setting, times SpearSpawnMultiplier, divided by 10.
                            if (self.game != null && Random.value < SlugcatStats.SpearSpawnModifier(self.game.TimelinePoint, self.roomSettings.RandomItemSpearChance) * Main.SpearSpawnMultiplier / 10f)
                            {
                                AbstractSpear spear = new AbstractSpear(self.world, null, new WorldCoordinate(self.abstractRoom.index, tile.x, tile.y, -1), newID, false);
                                // Variants roll in order with fresh values and stop at the first
                                // hit: with explosive, electric and fire chances all 0.1, fire
                                // reaches 0.9 × 0.9 × 0.1 = 8.1% of spears. Without DLCShared only
                                // explosive can occur.
                                if (Random.value < Main.ExplosiveChance)
                                {
                                    spear.explosive = true;
                                }
                                else if (ModManager.DLCShared)
                                {
                                    if (Random.value < Main.ElectricChance)
                                    {
                                        spear.electric = true;
                                        // 70% of electric spears get charge 3.
                                        if (Random.value < 0.7f)
                                        {
                                            spear.electricCharge = 3;
                                        }
                                    }
                                    else if (Random.value < Main.FireChance)
                                    {
                                        spear.hue = Random.value;
                                    }
                                    else if (Random.value < Main.PoisonChance)
                                    {
                                        // Poison strength is uniform between 0.5 and 1.
                                        spear.poison = Mathf.Lerp(0.5f, 1f, Random.value);
                                        spear.poisonHue = Random.value;
                                    }
                                }
                                self.abstractRoom.AddEntity(spear);
                            }
                        }
                    }
                }
            }
            // The original load runs in every case, after any added spears.
            orig.Invoke(self);
        }

        /* With attunement on, an echo never activated spawns as if it had been; the karma requirement stays the game's */
        public static bool GhostSpawnHook(On.GhostWorldPresence.orig_SpawnGhost orig, GhostWorldPresence.GhostID ghostID, int karma, int karmaCap, int ghostPreviouslyEncountered, bool playingAsRed)
        {
            // Only a count of 0 is raised to 1; other values pass through unchanged.
            if (Main.Attunement && ghostPreviouslyEncountered == 0)
            {
                ghostPreviouslyEncountered = 1;
            }
            return orig(ghostID, karma, karmaCap, ghostPreviouslyEncountered, playingAsRed);
        }

        /* Hook that makes spear on the back that are not saved because they are in warp points dropped if used */
        public static void WarpPointUpdateILHook(ILContext context)
        {
            ILCursor curs = new ILCursor(context);
            // Finds where local 21 is cast to Player and stored in local 23; GotoNext throws if
            // this sequence is absent, so the hook depends on those local indices.
            curs.GotoNext(x => x.MatchLdloc(21), x => x.MatchIsinst<Player>(), x => x.MatchStloc(23));

            // Emit
            curs.Index += 3;
            // Runs the delegate right after the store, with the player pushed; the cast gives null
            // for anything that is not a player, and the delegate then does nothing.
            curs.Emit(OpCodes.Ldloc, 23);
            curs.EmitDelegate<Action<Player>>((Player player) =>
            {
                if (player?.spearOnBack != null)
                {
                    player.spearOnBack.DropSpear();
                }
            });
        }
    }
}
