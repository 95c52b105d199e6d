/*
 * Replaces the single back-spear slot with three by hooking the player's back-spear holder. The
 * constructor hook attaches a three-slot spear array and a matching three-slot abstract stick
 * array to each holder, and every other hook falls back to the game's own code when a holder has
 * no such entry. The update hook counts how long the pick-up interaction lasts and, past 20 ticks,
 * calls the stash or draw routine: stashing fills the first empty slot and drawing empties the
 * last filled one. The permission hooks gate those routines, and the graphics hook frees stale
 * slots and positions the remaining spears.
 */
using System.Linq;
using System.Security.Permissions;
using System;
using System.Runtime.CompilerServices;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using BepInEx;
using Menu;
using MonoMod.RuntimeDetour;
using Debug = UnityEngine.Debug;
using MonoMod.Cil;
using Mono.Cecil.Cil;
using Random = UnityEngine.Random;

/*
 * Lets the player carry up to three spears on the back
 * Retrieved spears play the spear pick up sound
 */

namespace SelraTor
{
    public class TrioOverhaul
    {
        /* Conditional weak tables for spears */
        public static ConditionalWeakTable<Player.SpearOnBack, Spear[]> spearsTable = new ConditionalWeakTable<Player.SpearOnBack, Spear[]>();
        /// <summary>
        /// Slot-for-slot twin of spearsTable: index i holds the abstract stick linking the player
        /// to the spear in spears[i], so both arrays must always be indexed together.
        /// </summary>
        public static ConditionalWeakTable<Player.SpearOnBack, Player.AbstractOnBackStick[]> abstractSticksTable = new ConditionalWeakTable<Player.SpearOnBack, Player.AbstractOnBackStick[]>();

        /* Initial setup */
        public static void PlayerBackSpearConstructorHook(On.Player.SpearOnBack.orig_ctor orig, Player.SpearOnBack self, Player owner)
        {
            // The game's constructor runs first. Entries are added only if the option is on when
            // the holder is built, so holders created while it is off keep vanilla behaviour for
            // their whole life.
            orig.Invoke(self, owner);
            if (Main.OrigTrioOverhaul)
            {
                spearsTable.Add(self, new Spear[3]);
                abstractSticksTable.Add(self, new Player.AbstractOnBackStick[3]);
            }
        }

        /* Hooks for putting a spear on the back */
        public static void PlayerSpearToBackHook(On.Player.SpearOnBack.orig_SpearToBack orig, Player.SpearOnBack self, Spear spear)
        {
            if (!spearsTable.TryGetValue(self, out Spear[] spears) || !abstractSticksTable.TryGetValue(self, out Player.AbstractOnBackStick[] abstractSticks))
            {
                orig.Invoke(self, spear);
                return;
            }
            // With all three slots taken the call does nothing, and the spear stays in the hand
            // that held it.
            if (ZenveMex.IsArrayFull(spears))
            {
                return;
            }
            // Only the two hand grasps are checked; releasing first keeps the spear from being
            // held and on the back at once.
            for (int i = 0; i < 2; i++)
            {
                if (self.owner.grasps[i] != null && self.owner.grasps[i].grabbed == spear)
                {
                    self.owner.ReleaseGrasp(i);
                }
            }
            // Slots fill lowest-first: with [A, null, C] the new spear goes to index 1. The array
            // is known not full here, so the index is never -1.
            int emptyIndex = ZenveMex.GetNextEmptyIndex(spears);
            spears[emptyIndex] = spear;
            spears[emptyIndex].ChangeMode(Weapon.Mode.OnBack);
            // Locks the holder until the pick-up input is released, which the update hook checks,
            // so one press cannot stash and then draw.
            self.interactionLocked = true;
            self.owner.noPickUpOnRelease = 20;
            self.owner.room.PlaySound(SoundID.Slugcat_Stash_Spear_On_Back, self.owner.mainBodyChunk);
            // A stick left in the target slot is deactivated before being replaced, so each slot
            // has at most one live stick.
            if (abstractSticks[emptyIndex] != null)
            {
                abstractSticks[emptyIndex].Deactivate();
            }
            abstractSticks[emptyIndex] = new Player.AbstractOnBackStick(self.owner.abstractPhysicalObject, spear.abstractPhysicalObject);
        }

        /* Hooks for retrieving a spear from the back */
        public static void PlayerSpearToHandHook(On.Player.SpearOnBack.orig_SpearToHand orig, Player.SpearOnBack self, bool eu)
        {
            if (!spearsTable.TryGetValue(self, out Spear[] spears) || !abstractSticksTable.TryGetValue(self, out Player.AbstractOnBackStick[] abstractSticks))
            {
                orig.Invoke(self, eu);
                return;
            }
            if (ZenveMex.IsArrayEmpty(spears))
            {
                return;
            }
            // Drawing is refused while either hand holds something graded BigOneHand or heavier.
            for (int i = 0; i < 2; i++)
            {
                if (self.owner.grasps[i] != null && self.owner.Grabability(self.owner.grasps[i].grabbed) >= Player.ObjectGrabability.BigOneHand)
                {
                    return;
                }
            }
            // Takes the first free hand, grasp 0 before grasp 1; with both hands full nothing is
            // drawn.
            int emptyGraspIndex = -1;
            for (int j = 0; j < 2 && emptyGraspIndex == -1; j++)
            {
                if (self.owner.grasps[j] == null)
                {
                    emptyGraspIndex = j;
                }
            }
            if (emptyGraspIndex == -1)
            {
                return;
            }
            // Draws last-in from the highest filled slot: with [A, B, null] spear B at index 1 is
            // taken, and the next stash refills index 1. Non-empty was checked above, so the index
            // is valid.
            int filledIndex = ZenveMex.GetLastFilledIndex(spears);
            if (self.owner.graphicsModule != null)
            {
                // Without a graphics module the spear is grabbed where it lies; with one it is
                // first moved to the chosen hand's position.
                spears[filledIndex].firstChunk.MoveFromOutsideMyUpdate(eu, (self.owner.graphicsModule as PlayerGraphics).hands[emptyGraspIndex].pos);
            }
            self.owner.SlugcatGrab(spears[filledIndex], emptyGraspIndex);
            spears[filledIndex] = null;
            self.interactionLocked = true;
            self.owner.noPickUpOnRelease = 20;
            self.owner.room.PlaySound(SoundID.Slugcat_Pick_Up_Spear, self.owner.mainBodyChunk);
            if (abstractSticks[filledIndex] != null)
            {
                abstractSticks[filledIndex].Deactivate();
                abstractSticks[filledIndex] = null;
            }
        }

        /* Hook for handling the graphics of the spears on the back */
        public static void PlayerBackSpearGraphicsUpdateHook(On.Player.SpearOnBack.orig_GraphicsModuleUpdated orig, Player.SpearOnBack self, bool actuallyViewed, bool eu)
        {
            if (!spearsTable.TryGetValue(self, out Spear[] spears) || !abstractSticksTable.TryGetValue(self, out Player.AbstractOnBackStick[] abstractSticks))
            {
                orig.Invoke(self, actuallyViewed, eu);
                return;
            }
            if (ZenveMex.IsArrayEmpty(spears))
            {
                return;
            }
            // Frees every slot whose spear is being deleted or is held by any creature, and stops
            // as soon as all slots are empty.
            for (int a = 0; a < spears.Length; a++)
            {
                if (spears[a] != null && (spears[a].slatedForDeletetion || spears[a].grabbedBy.Count > 0))
                {
                    if (abstractSticks[a] != null)
                    {
                        abstractSticks[a].Deactivate();
                    }
                    spears[a] = null;
                    if (ZenveMex.IsArrayEmpty(spears))
                    {
                        return;
                    }
                }
            }
            // Body chunks give the default points; with a graphics module the neck point sits 20%
            // of the way from the first draw position toward the head, and the hips use the second
            // draw position.
            Vector2 neckPos = self.owner.mainBodyChunk.pos;
            Vector2 hipsPos = self.owner.bodyChunks[1].pos;
            if (self.owner.graphicsModule != null)
            {
                neckPos = Vector2.Lerp((self.owner.graphicsModule as PlayerGraphics).drawPositions[0, 0], (self.owner.graphicsModule as PlayerGraphics).head.pos, 0.2f);
                hipsPos = (self.owner.graphicsModule as PlayerGraphics).drawPositions[1, 0];
            }
            // Unit vector from hips to neck; it sets every spear's resting angle and the overlap
            // choice.
            Vector2 bodyDir = Custom.DirVec(hipsPos, neckPos);
            // While conscious and under gravity, flip eases toward a sideways lean from input or
            // facing; otherwise it eases back to 0.
            if (self.owner.Consious && self.owner.bodyMode != Player.BodyModeIndex.ZeroG && self.owner.EffectiveRoomGravity > 0f)
            {
                // Standing upright in default mode with no animation, hips more than 6 units below
                // the chest: flip follows 30% of horizontal input.
                if (self.owner.bodyMode == Player.BodyModeIndex.Default && self.owner.animation == Player.AnimationIndex.None && self.owner.standing && self.owner.bodyChunks[1].pos.y < self.owner.bodyChunks[0].pos.y - 6f)
                {
                    self.flip = Custom.LerpAndTick(self.flip, self.owner.input[0].x * 0.3f, 0.05f, 0.02f);
                }
                else if (self.owner.bodyMode == Player.BodyModeIndex.Stand && self.owner.input[0].x != 0)
                {
                    self.flip = Custom.LerpAndTick(self.flip, self.owner.input[0].x, 0.02f, 0.1f);
                }
                else
                {
                    self.flip = Custom.LerpAndTick(self.flip, self.owner.flipDirection * Mathf.Abs(bodyDir.x), 0.15f, 0.16666667f);
                }
                for (int j = 0; j < spears.Length; j++)
                {
                    if (spears[j] != null)
                    {
                        // During a hold past 12 ticks with sideways input, spears spin: the offset
                        // maps counter 12..20 to 0..360 degrees times angleFix, so counter 16
                        // gives 180 degrees.
                        if (self.counter > 12 && !self.interactionLocked && self.owner.input[0].x != 0 && self.owner.standing)
                        {
                            float angleFix = 0f;
                            // angleFix is -1 when grasp 0 is free, 1 when only grasp 1 is free,
                            // and 0 with both hands full, which leaves the spears along the body
                            // axis.
                            for (int i = 0; i < self.owner.grasps.Length; i++)
                            {
                                if (self.owner.grasps[i] == null)
                                {
                                    angleFix = ((i == 0) ? -1f : 1f);
                                    break;
                                }
                            }
                            spears[j].setRotation = Custom.DegToVec(Custom.AimFromOneVectorToAnother(hipsPos, neckPos) + Custom.LerpMap(self.counter, 12f, 20f, 0f, 360f * angleFix));
                        }
                        else
                        {
                            // Resting pose: tilted off the body axis by 0.9 of the perpendicular,
                            // less as flip nears plus or minus 1.
                            spears[j].setRotation = (bodyDir - Custom.PerpendicularVector(bodyDir) * 0.9f * (1f - Mathf.Abs(self.flip))).normalized;
                        }
                        // Passes true when the body points downward (y below -0.1) unless climbing
                        // a beam.
                        spears[j].ChangeOverlap(bodyDir.y < -0.1f && self.owner.bodyMode != Player.BodyModeIndex.ClimbingOnBeam);
                    }
                }
            }
            else
            {
                self.flip = Custom.LerpAndTick(self.flip, 0f, 0.15f, 0.14285715f);
                for (int k = 0; k < spears.Length; k++)
                {
                    if (spears[k] != null)
                    {
                        spears[k].setRotation = bodyDir - Custom.PerpendicularVector(bodyDir) * 0.9f;
                        spears[k].ChangeOverlap(false);
                    }
                }
            }
            // All spears share one anchor 60% of the way from hips to neck, pushed sideways by 7.5
            // times flip, and copy the body's velocity with no spin so they move with the body.
            for (int l = 0; l < spears.Length; l++)
            {
                if (spears[l] != null)
                {
                    spears[l].firstChunk.MoveFromOutsideMyUpdate(eu, Vector2.Lerp(hipsPos, neckPos, 0.6f) - Custom.PerpendicularVector(hipsPos, neckPos) * 7.5f * self.flip);
                    spears[l].firstChunk.vel = self.owner.mainBodyChunk.vel;
                    spears[l].rotationSpeed = 0f;
                }
            }
        }

        /* Hook for handling putting back and retrieving spears based on inputs */
        public static void PlayerBackSpearUpdateHook(On.Player.SpearOnBack.orig_Update orig, Player.SpearOnBack self, bool eu)
        {
            if (!spearsTable.TryGetValue(self, out Spear[] spears) || !abstractSticksTable.TryGetValue(self, out Player.AbstractOnBackStick[] abstractSticks))
            {
                orig.Invoke(self, eu);
                return;
            }
            // The counter grows only on ticks where increment is set; it is cleared at the end of
            // every call, so it must be set again each tick, and any tick without it resets the
            // counter to 0.
            if (self.increment)
            {
                self.counter++;
                // When the hold lasts past 20 ticks, a held spear is stashed while a slot is free;
                // otherwise a spear on the back is drawn.
                if (!ZenveMex.IsArrayEmpty(spears) && self.counter > 20 && (ZenveMex.IsArrayFull(spears) || !(self.owner.grasps[0]?.grabbed is Spear || self.owner.grasps[1]?.grabbed is Spear)))
                {
                    // Full back always draws; empty back never draws; otherwise it draws only when
                    // neither hand holds a spear. With [A, null, null] and a spear in hand, this
                    // is skipped and the spear is stashed below.
                    self.SpearToHand(eu);
                    self.counter = 0;
                }
                else if (!ZenveMex.IsArrayFull(spears) && self.counter > 20)
                {
                    // Stashes from the first hand holding a spear, nudging body chunk 0 two units
                    // away from it first. If no hand holds one, the counter is not reset and keeps
                    // rising.
                    for (int i = 0; i < 2; i++)
                    {
                        if (self.owner.grasps[i] != null && self.owner.grasps[i].grabbed is Spear)
                        {
                            self.owner.bodyChunks[0].pos += Custom.DirVec(self.owner.grasps[i].grabbed.firstChunk.pos, self.owner.bodyChunks[0].pos) * 2f;
                            self.SpearToBack(self.owner.grasps[i].grabbed as Spear);
                            self.counter = 0;
                            break;
                        }
                    }
                }
            }
            else
            {
                self.counter = 0;
            }
            // Releasing pick-up clears the lock set by stashing or drawing.
            if (!self.owner.input[0].pckp)
            {
                self.interactionLocked = false;
            }
            self.increment = false;
        }

        /* Method responsible for handling whether you can put a spear on the back.
         * If you can, said spear will be put on the first empty back slot */
        public static bool PlayerCanPutSpearToBackHook(Func<Player, bool> orig, Player self)
        {
            if (self.spearOnBack == null || !spearsTable.TryGetValue(self.spearOnBack, out Spear[] spears) || !abstractSticksTable.TryGetValue(self.spearOnBack, out Player.AbstractOnBackStick[] abstractSticks))
            {
                return orig.Invoke(self);
            }
            // Stashing is allowed while unlocked with at least one free slot.
            return self.spearOnBack != null && !self.spearOnBack.interactionLocked && !ZenveMex.IsArrayFull(spears);
        }

        /* Method handling whether you can retrieve a spear from the back.
         * If you can, said spear will be retrieved from the last filled back slot */
        public static bool PlayerCanRetrieveSpearFromBackHook(Func<Player, bool> orig, Player self)
        {
            if (self.spearOnBack == null || !spearsTable.TryGetValue(self.spearOnBack, out Spear[] spears) || !abstractSticksTable.TryGetValue(self.spearOnBack, out Player.AbstractOnBackStick[] abstractSticks))
            {
                return orig.Invoke(self);
            }
            // Refused when all slots are empty, the holder is locked, or both hands are busy.
            if (self.spearOnBack == null || ZenveMex.IsArrayEmpty(spears) || self.spearOnBack.interactionLocked || (self.grasps[0] != null && self.grasps[1] != null))
            {
                return false;
            }
            // Also refused while any grasp holds an object graded BigOneHand or heavier, matching
            // the check in the draw routine.
            for (int i = 0; i < self.grasps.Length; i++)
            {
                if (self.grasps[i] != null && self.Grabability(self.grasps[i].grabbed) >= Player.ObjectGrabability.BigOneHand)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
