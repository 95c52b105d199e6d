/*
 * Changes how various creatures treat the player by attaching On and IL hooks to game methods.
 * Initialize attaches every hook and is meant to be called once. Most hooks read a flag on Main
 * each time they run and call the original method unchanged when that flag is off, so flags can
 * change without rehooking. The two barnacle hooks share a weak table: the constructor hook adds
 * an entry per barnacle, and the violence hook reads it and counts down shell health. The IL hooks
 * and the unattached ScavengerRelationshipHook lower scavenger hostility while MonkRep is set.
 */
using System;
using System.Linq;
using On;
using IL;
using UnityEngine;
using RWCustom;
using MonoMod.RuntimeDetour;
using MonoMod.Cil;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MoreSlugcats;
using Watcher;
using System.Runtime.CompilerServices;
using Random = UnityEngine.Random;

namespace SelraTor
{
    public class CreatureTweaks
    {
        // For breakable Barnacles (from Watcher remix).
        private static ConditionalWeakTable<Barnacle, BarnacleData> barnacleData = new ConditionalWeakTable<Barnacle, BarnacleData>();

        /// <summary>
        /// Each += adds another detour, so a second call would make every handler run twice per
        /// hooked call.
        /// </summary>
        public static void Initialize()
        {
            // Creature/AI tweaks.
            On.WorldLoader.OverseerSpawnConditions += OverseerSpawnConditionsHook;
            On.MoreSlugcats.Inspector.InitiateGraphicsModule += InspectorInitiateGraphicsHook;
            On.Leech.Update += LeechUpdateHook;
            On.GarbageWormAI.Update += GarbageWormUpdateHook;
            On.MoreSlugcats.StowawayBugState.AwakeThisCycle += StowawayIsAwakeHook;
            On.DaddyCorruption.EatenCreature.Update += ProtoEatUpdateHook;
            On.DaddyCorruption.Bulb.Update += ProtoBulbUpdateHook;
            On.DaddyCorruption.LittleLeg.Update += ProtoLegUpdateHook;
            On.DaddyCorruption.BulbNibbleAtChunk += ProtoBulbNibbleHook;

            // For breakable Barnacles (from Watcher remix).
            if (!ZenveMex.IsModActive("Sewage_Water.BreakingBarnacles")) // Temporary fix for crashes involving another mod (Breaking Barnacles).
            {
                // The two barnacle hooks are attached together or not at all. The violence hook
                // only acts on barnacles that have an entry from the constructor hook.
                On.Watcher.Barnacle.ctor += BarnacleConstructorHook;
                On.Watcher.Barnacle.Violence += BarnacleViolenceHook;
            }

            // For the Esoteric Monk.
            On.CreatureCommunities.CycleTick += CreatureLikenessUpdateHook;
            On.CreatureCommunities.LikeOfPlayer += CreatureLikenessHook;
            // IL hooks rewrite the method bodies when attached. If a GotoNext pattern is not
            // found, MonoMod throws and the exception surfaces here.
            IL.ScavengerAI.CommunicationModule.EvaluateCommunicationDemand += ScavengerEvaluationILHook;
            IL.ScavengerAI.PlayerRelationship += ScavengerRelationshipILHook;
        }

        // Creature-relationship hook for gaining rep for the Esoteric Monk.
        public static void CreatureLikenessUpdateHook(On.CreatureCommunities.orig_CycleTick orig, CreatureCommunities self, int cycle, SlugcatStats.Name saveStateNumber)
        {
            // With MonkRep off or RepArtiPatchOnly on, the tick is left to the original. Otherwise
            // the original is never called, so the replacement alone updates shyness and opinions.
            if (!Main.MonkRep || Main.RepArtiPatchOnly)
            {
                orig(self, cycle, saveStateNumber);
                return;
            }
            // After cycle 5, shyness drops by 0.02 per tick and is floored at 0, e.g. 0.05 → 0.03
            // → 0.01 → 0.
            if (cycle > 5)
            {
                self.scavengerShyness = Mathf.Max(0f, self.scavengerShyness - 0.02f);
            }
            // Walks every cell of the three-dimensional opinion array. Cells below RepCap rise by
            // RepGain and are clamped to the cap. Cells already at or above the cap are left
            // alone. With RepCap 0.5 and RepGain 0.1, 0.45 becomes 0.5 and 0.7 stays 0.7.
            for (int i = 0; i < self.playerOpinions.GetLength(0); i++)
            {
                for (int j = 0; j < self.playerOpinions.GetLength(1); j++)
                {
                    for (int k = 0; k < self.playerOpinions.GetLength(2); k++)
                    {
                        if (self.playerOpinions[i, j, k] < Main.RepCap)
                        {
                            self.playerOpinions[i, j, k] = Mathf.Min(Main.RepCap, self.playerOpinions[i, j, k] + Main.RepGain);
                        }
                    }
                }
            }
        }

        // Creature-relationship hook for the Esoteric Monk.
        public static float CreatureLikenessHook(On.CreatureCommunities.orig_LikeOfPlayer orig, CreatureCommunities self, CreatureCommunities.CommunityID commID, int region, int playerNumber)
        {
            // Uses the original when MonkRep is off, the community is None, there is no session,
            // or the community has Index -1.
            if (!Main.MonkRep || !(commID != CreatureCommunities.CommunityID.None && self.session != null) || commID.Index == -1)
            {
                return orig(self, commID, region, playerNumber);
            }
            // Only story sessions get the custom calculation. Any other session type reaches the
            // original call at the end.
            if (self.session is StoryGameSession)
            {
                // Forcing player 0 means every player in a story session is judged by player 0's
                // opinions.
                playerNumber = 0;
                // Rows are indexed by community Index - 1 and columns by region + 1, so region -1
                // reads column 0. Column 0 is also the blend source below.
                float rawLike = self.playerOpinions[commID.Index - 1, region + 1, playerNumber];
                if (ModManager.MSC && commID == CreatureCommunities.CommunityID.Scavengers && (self.session as StoryGameSession).saveStateNumber == MoreSlugcatsEnums.SlugcatStatsName.Artificer)
                {
                    if (region > -1)
                    {
                        // When a real region is given, its opinion is blended with the same
                        // community's column-0 opinion.
                        rawLike = Custom.MinusOneToOneRangeFloatInfluence(rawLike, self.playerOpinions[commID.Index - 1, 0, playerNumber]);
                    }
                    if (commID != CreatureCommunities.CommunityID.All && commID != CreatureCommunities.CommunityID.Scavengers)
                    {
                        rawLike = Custom.MinusOneToOneRangeFloatInfluence(rawLike, self.playerOpinions[0, region + 1, playerNumber]);
                    }
                    // Maps the blended -1..1 value through ExponentMap with exponent 1 + 0.2 ×
                    // difficulty, e.g. 1.2 at difficulty 1.
                    return Custom.ExponentMap(rawLike, -1f, 1f, 1f + 0.2f * self.session.difficulty);
                }
                else if (commID == CreatureCommunities.CommunityID.Cicadas || commID == CreatureCommunities.CommunityID.JetFish || commID == CreatureCommunities.CommunityID.GarbageWorms || commID == Watcher.WatcherEnums.CommunityID.BoxWorms)
                {
                    if (region > -1)
                    {
                        rawLike = Custom.MinusOneToOneRangeFloatInfluence(rawLike, self.playerOpinions[commID.Index - 1, 0, playerNumber]);
                    }
                    // Also blends in row 0 for the same region column, so row 0's opinion shifts
                    // these communities.
                    rawLike = Custom.MinusOneToOneRangeFloatInfluence(rawLike, self.playerOpinions[0, region + 1, playerNumber]);
                    float result = Custom.ExponentMap(rawLike, -1f, 1f, 1f + 0.2f * self.session.difficulty);
                    if (commID == CreatureCommunities.CommunityID.Cicadas)
                    {
                        // Cicadas never drop below 0.2 and the others never drop below 0. A result
                        // of -0.4 gives 0.2 for cicadas and 0 for jetfish.
                        return (result < 0.2f) ? 0.2f : result;
                    }
                    else
                    {
                        return (result < 0f) ? 0f : result;
                    }
                }
            }
            // Every other community, including scavengers outside the Artificer campaign, keeps
            // the original value.
            return orig(self, commID, region, playerNumber);
        }

        // Overseer spawners no longer spawn Overseers.
        public static bool OverseerSpawnConditionsHook(On.WorldLoader.orig_OverseerSpawnConditions orig, WorldLoader self, SlugcatStats.Name character)
        {
            // While NoGuidance is on, the conditions are reported as unmet for every character.
            if (!Main.NoGuidance)
            {
                return orig(self, character);
            }
            return false;
        }

        // Moon computer now gives off a signal in SL at all times.
        public static void InspectorInitiateGraphicsHook(On.MoreSlugcats.Inspector.orig_InitiateGraphicsModule orig, Inspector self)
        {
            // Ideally this should not load on session start.
            if (self.ownerIterator == -1)
            {
                // Runs only while ownerIterator is still -1, and before orig, so a story Inspector
                // in region SL builds its graphics as owned by iterator 1.
                if (self.room.game.IsStorySession && self.room.world.region != null)
                {
                    if (self.room.world.region.name == "SL")
                    {
                        self.ownerIterator = 1;
                    }
                }
            }
            orig(self);
        }

        // Non-hostile Leeches.
        public static void LeechUpdateHook(On.Leech.orig_Update orig, Leech self, bool eu)
        {
            // Clears a player target at the start of each update, before the original runs.
            if (Main.LeechRepellant)
            {
                if (self.huntPrey is Player)
                {
                    self.huntPrey = null;
                }
            }
            orig(self, eu);
        }

        // Non-hostile Garbage Worms.
        public static void GarbageWormUpdateHook(On.GarbageWormAI.orig_Update orig, GarbageWormAI self)
        {
            // Runs before orig so the original update sees the new grabSpears. For a player
            // interest, grabSpears follows whether the worm is angry at that player. A scavenger
            // interest forces it on. Any other interest, or none, keeps the previous value.
            if (Main.RespectfulWorms)
            {
                if (self.currentInterest != null && self.currentInterest.crit.representedCreature.realizedCreature is Player)
                {
                    if (self.AngryAtCreature(self.currentInterest.crit.representedCreature.realizedCreature))
                    {
                        self.worm.grabSpears = true;
                    }
                    else
                    {
                        self.worm.grabSpears = false;
                    }
                }
                else if (self.currentInterest != null && self.currentInterest.crit.representedCreature.realizedCreature is Scavenger)
                {
                    self.worm.grabSpears = true;
                }
            }
            orig(self);
        }

        // Stowaways become more awake. The loop can be as long as it wants!
        public static bool StowawayIsAwakeHook(On.MoreSlugcats.StowawayBugState.orig_AwakeThisCycle orig, StowawayBugState self, int cycle)
        {
            if (!Main.StowAwake)
            {
                return orig(self, cycle);
            }
            // Seeding from the creature ID plus the cycle makes the coin flip repeatable, so every
            // call for the same stowaway and cycle gets the same answer.
            int seed = self.creature.ID.RandomSeed + cycle;
            // Unity's global Random state is saved here and restored on both paths, so this flip
            // does not shift random sequences used elsewhere.
            Random.State state = Random.state;
            Random.InitState(seed);
            // Half of the (stowaway, cycle) pairs are forced awake, with digestion starting at 0
            // and lasting 100–5999 ticks because the integer Range excludes its maximum. The other
            // half still go to the original, which may also report awake.
            if (Random.value < 0.5f)
            {
                self.digestionTimeStart = 0;
                self.digestionLength = Random.Range(100, 6000);
                // Restored before the early return, because this path skips the restore further
                // down.
                Random.state = state;
                return true;
            }
            Random.state = state;
            return orig(self, cycle);
        }

        // Make Barnacle spawn with a data attachment and state.
        public static void BarnacleConstructorHook(On.Watcher.Barnacle.orig_ctor orig, Barnacle self, AbstractCreature abstractCreature, World world)
        {
            orig(self, abstractCreature, world);
            // Added after orig so BarnacleData is built from a fully constructed barnacle.
            // ConditionalWeakTable.Add throws on a key that is already present.
            barnacleData.Add(self, new BarnacleData(self));
        }

        // Make Barnacles take damage from weapons if you aim for the shell.
        public static void BarnacleViolenceHook(On.Watcher.Barnacle.orig_Violence orig, Barnacle self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos onAppendagePos, Creature.DamageType type, float damage, float stunBonus)
        {
            if (!Main.BreakableBarnacles)
            {
                orig(self, source, directionAndMomentum, hitChunk, onAppendagePos, type, damage, stunBonus);
                return;
            }
            // A null source, or a source whose owner is not a Weapon, gives null here, which skips
            // all shell handling.
            Weapon weapon = source?.owner as Weapon;
            // Shell damage needs a tracked barnacle that still has its shell, hit by a weapon
            // thrown by a player or a scavenger.
            if (barnacleData.TryGetValue(self, out BarnacleData data) && self.hasShell)
            {
                if ((weapon != null) && ((weapon.thrownBy is Player) || (weapon.thrownBy is Scavenger)))
                {
                    // Only blunt hits count down shell health, but the zero check below runs for
                    // any damage type from those throwers. With shellHealth 2, two thrown rocks
                    // take it to 1 and then 0, and the second rock calls LoseShell.
                    if (data != null && data.shellHealth > 0 && type == Creature.DamageType.Blunt)
                    {
                        data.shellHealth--;
                    }
                    if (data != null && data.shellHealth <= 0)
                    {
                        self.LoseShell();
                    }
                }
            }
            // The hit is always passed on unchanged, so shell loss comes on top of the normal
            // damage.
            orig(self, source, directionAndMomentum, hitChunk, onAppendagePos, type, damage, stunBonus);
        }

        // Daddies can't rot you.
        public static void ProtoBulbNibbleHook(On.DaddyCorruption.orig_BulbNibbleAtChunk orig, DaddyCorruption self, DaddyCorruption.Bulb bulb, BodyChunk chunk)
        {
            // Returning without orig means no nibble at all for a player chunk while RotProof is
            // on.
            if (Main.RotProof && chunk.owner is Player)
            {
                return;
            }
            else
            {
                orig(self, bulb, chunk);
            }
        }
        public static void ProtoEatUpdateHook(On.DaddyCorruption.EatenCreature.orig_Update orig, DaddyCorruption.EatenCreature self)
        {
            if (Main.RotProof && self.creature is Player)
            {
                // Clearing the captured creature before orig leaves the eaten-creature update with
                // no player to act on.
                self.creature = null;
            }
            orig(self);
        }
        public static void ProtoBulbUpdateHook(On.DaddyCorruption.Bulb.orig_Update orig, DaddyCorruption.Bulb self)
        {
            // The null check guards the owner read on the next line.
            if (self.eatChunk != null)
            {
                if (Main.RotProof && self.eatChunk.owner is Player)
                {
                    // Dropping the chunk before orig stops this update from acting on a player.
                    self.eatChunk = null;
                }
            }
            orig(self);
        }
        // We don't talk about this one.
        public static void ProtoLegUpdateHook(On.DaddyCorruption.LittleLeg.orig_Update orig, DaddyCorruption.LittleLeg self, bool eu)
        {
            if (self.grabChunk != null)
            {
                if (Main.RotProof && self.grabChunk.owner is Player)
                {
                    // Same pattern as the bulb hook: a leg's grip on a player chunk is dropped
                    // before the leg update runs.
                    self.grabChunk = null;
                }
            }
            orig(self, eu);
        }

        // For the Esoteric Monk.
        public static void ScavengerEvaluationILHook(ILContext context)
        {
            // Get cursor and move it to right before the scared flag!
            ILCursor c = new ILCursor(context);
            // GotoNext leaves the cursor before the stloc.1. The emitted delegate therefore takes
            // the bool about to be stored in local 1, and its return value is what gets stored.
            // The delegate reads MonkRep on each call, not once at hook time.
            c.GotoNext(
                x => x.MatchStloc(1),
                x => x.MatchLdarg(0),
                x => x.MatchLdfld<ScavengerAI.CommunicationModule>("scavAI") // Scared flag here.
                );

            // Modify flag to false if Monk.
            c.EmitDelegate<Func<bool, bool>>(scared =>
            {
                if (Main.MonkRep)
                {
                    return false;
                }
                return scared;
                });
        }
        public static void ScavengerRelationshipILHook(ILContext context)
        {
            // Get cursor and move it to right before the armed flag!
            ILCursor c = new ILCursor(context);
            c.GotoNext(
                x => x.MatchIsinst<Player>(),
                x => x.MatchLdfld<Player>("SlugCatClass"),
                x => x.MatchLdsfld<MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName>("Artificer") // Armed flag here.
                );
            // Moves the cursor past the three matched instructions and the one after them. The
            // delegate then replaces the bool that instruction leaves on the stack.
            c.Index += 4;

            // Modify flag to false if Monk.
            c.EmitDelegate<Func<bool, bool>>(armed =>
            {
                if (Main.MonkRep)
                {
                    return false;
                }
                return armed;
            });
        }

        // Scavenger relationship towards the player for the Esoteric Monk.
        public static CreatureTemplate.Relationship ScavengerRelationshipHook(On.ScavengerAI.orig_PlayerRelationship orig, ScavengerAI self, RelationshipTracker.DynamicRelationship dRelation)
        {
            // While MonkRep is off, the original decides. Otherwise this replaces it entirely.
            // Starting from a Duplicate avoids changing the shared static relationship object.
            if (!Main.MonkRep)
            {
                return orig(self, dRelation);
            }
            CreatureTemplate.Relationship relationship = self.StaticRelationship(dRelation.trackerRep.representedCreature).Duplicate();
            // Later code dereferences trackState without a null check, so the tracked state must
            // be a ScavengerTrackState.
            ScavengerAI.ScavengerTrackState trackState = dRelation.state as ScavengerAI.ScavengerTrackState;

            // Kings only care about how aggressive the player is.
            if (self.scavenger.King)
            {
                // Player aggression above 0.15 makes a king attack with lethal intent at intensity
                // 0.5 + scared/2, e.g. 0.7 at scared 0.4.
                if (self.CurrentPlayerAggression(dRelation.trackerRep.representedCreature) > 0.15f)
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, 0.5f + self.scared / 2f);
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Lethal;
                }
                else if ((self.scavenger.State as HealthState).ClampedHealth < 0.9f && self.scared > 0.1f)
                {
                    // A king below 90% health and scared above 0.1 flees. Otherwise it attacks,
                    // but only as a warning.
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, 1f);
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Warning;
                }
                else
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, 0.5f + self.scared / 2f);
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Warning;
                }
                return relationship;
            }

            float like = self.LikeOfPlayer(dRelation);
            // filteredLikeB is updated only for the creature whose ID number is 0.
            if (dRelation.trackerRep.representedCreature.ID.number == 0)
            {
                self.filteredLikeB = like;
            }
            ScavengerAbstractAI abstractAI = self.creature.abstractAI as ScavengerAbstractAI;
            // A scavenger that dislikes the player and is already at its migration destination has
            // dontMigrate capped at 10.
            if (like < 0.7f && self.creature.abstractAI.MigrationDestination.room == self.creature.pos.room)
            {
                abstractAI.dontMigrate = Math.Min(abstractAI.dontMigrate, 10);
            }
            if (trackState.consideredWarnedCounter > 0)
            {
                // Decays the warning counter by one per evaluation. The warning branch adds 3, so
                // continued close contact still raises it by 2 each time.
                trackState.consideredWarnedCounter--;
            }

            // How brave this scavenger feels right now.
            float courage = Mathf.Lerp(self.creature.personality.bravery, Mathf.Max(self.creature.personality.bravery, self.backedByPack), 0.5f);
            if (trackState.armed)
            {
                courage = Mathf.Lerp(courage, 0f, 0.5f * (1f - self.creature.personality.bravery));
            }
            courage *= 1f - 0.5f * self.scared * (1f - self.creature.personality.bravery);
            courage = Mathf.Lerp(courage, 1f, self.outpostModule.FearDebuff);

            // How threatening the player's closeness is.
            float closeness = Mathf.InverseLerp(Mathf.Lerp(5f, 15f, self.creature.personality.bravery), 3f, self.creature.pos.Tile.FloatDist(dRelation.trackerRep.BestGuessForPosition().Tile));
            if (dRelation.currentRelationship.type == CreatureTemplate.Relationship.Type.Afraid || self.pathFinder.GetDestination.room != self.creature.pos.room)
            {
                // When already afraid, or heading to another room, the exponent falls from 2 at
                // tracker age 40 to 0.5 at age 300. A newly seen creature counts as less close,
                // and a long-tracked one as closer.
                closeness = Mathf.Pow(closeness, Custom.LerpMap(dRelation.trackerRep.age, 40f, 300f, 2f, 0.5f));
            }
            // Like below 0.15 pulls closeness toward 1, fully at like 0. Repeated bumping adds up
            // to a 0.9 pull, and more aggressive scavengers need fewer bumps.
            closeness = Mathf.Lerp(closeness, 1f, Mathf.InverseLerp(0.15f, 0f, like));
            closeness = Mathf.Lerp(closeness, 1f, Mathf.InverseLerp(4f, Mathf.Lerp(50f, 5f, self.creature.personality.aggression), trackState.bumpedByThisCreature) * 0.9f);
            // Approach is high only when the creature is both getting closer and moving. The
            // exponent then shifts from 2 toward 0.5: closeness 0.5 becomes 0.25 when still and
            // about 0.71 when fully approaching.
            float approach = Mathf.InverseLerp(0f, 3f, trackState.smoothedGettingCloser) * Mathf.InverseLerp(1f, 3f, trackState.smoothedMoving);
            closeness = Mathf.Pow(closeness, Mathf.Lerp(2f, 0.5f, approach));
            closeness = Mathf.Clamp(closeness - self.outpostModule.LikeModifier(dRelation.trackerRep.representedCreature), 0f, 1f);

            RelationshipTracker.DynamicRelationship leaderRelation = null;
            Creature realized = dRelation.trackerRep.representedCreature.realizedCreature;
            if (realized != null)
            {
                if (realized is Player player)
                {
                    // A player idle for more than 10 ticks zeroes approach. Their closeness is
                    // also reduced and raised to a higher power as like rises from 0.1 to 0.3.
                    if (player.touchedNoInputCounter > 10f)
                    {
                        approach *= 0f;
                        closeness = Mathf.Lerp(closeness, 0f, Custom.LerpMap(like, 0.1f, 0.3f, 0f, 0.2f));
                        closeness = Mathf.Pow(closeness, 1f + Mathf.InverseLerp(0.1f, 0.3f, like) * 1.5f);
                    }
                    if (!player.standing)
                    {
                        // A player who is not standing raises closeness to a power of up to 2 when
                        // like is 0.1 or lower, which lowers it.
                        closeness = Mathf.Pow(closeness, 1f + Mathf.InverseLerp(0.3f, 0.1f, like));
                    }
                }
                // Fetches the pack leader's own relationship to the same creature, so later steps
                // can pull this scavenger toward the leader's stance.
                Tracker.CreatureRepresentation packLeader = self.PackLeader();
                if (packLeader != null && packLeader.representedCreature.realizedCreature is Scavenger leader)
                {
                    Tracker.CreatureRepresentation leaderRep = leader.AI.tracker.RepresentationForObject(realized, false);
                    if (leaderRep != null)
                    {
                        leaderRelation = leaderRep.dynamicRelationship;
                    }
                }
            }

            float likeThreshold = 0.3f;
            if (self.scavenger.Elite)
            {
                // With a threshold of 0.7, elites treat every like below 0.7 as dislike, so they
                // never enter the tolerated band.
                likeThreshold = 0.7f;
            }
            if (like > likeThreshold)
            {
                // The current trade partner's like is lifted to at least 0.85, which lands in the
                // Pack band. With no partner, wanting the creature's most valuable item makes it
                // the partner.
                if (self.wantToTradeWith == dRelation.trackerRep)
                {
                    like = Mathf.Max(like, 0.85f);
                }
                else if (self.wantToTradeWith == null && self.DoIWantToTrade(trackState.mostValuableItem))
                {
                    self.wantToTradeWith = dRelation.trackerRep;
                }
            }

            if (like < likeThreshold)
            {
                // Disliked: attack or flee.
                float hostility = self.creature.personality.aggression * courage - self.outpostModule.LikeModifier(dRelation.trackerRep.representedCreature);
                if (abstractAI.squad != null && abstractAI.squad.targetCreature == dRelation.trackerRep.representedCreature)
                {
                    if (abstractAI.squad.missionType == ScavengerAbstractAI.ScavengerSquad.MissionID.HuntCreature)
                    {
                        hostility += 0.5f;
                    }
                    else if (abstractAI.squad.missionType == ScavengerAbstractAI.ScavengerSquad.MissionID.ProtectCreature)
                    {
                        hostility -= 0.5f;
                    }
                }
                float arenaDislike = 0f;
                if (self.creature.world.game.IsArenaSession && dRelation.trackerRep.representedCreature.creatureTemplate.type == CreatureTemplate.Type.Slugcat)
                {
                    // In arena, a negative scavenger community opinion of this slugcat adds up to
                    // 0.5 hostility and later forces lethality toward 1.
                    arenaDislike = Mathf.InverseLerp(0f, -1f, self.creature.world.game.session.creatureCommunities.LikeOfPlayer(CreatureCommunities.CommunityID.Scavengers, -1, (dRelation.trackerRep.representedCreature.state as PlayerState).playerNumber));
                }
                hostility += 0.5f * arenaDislike;
                // Attacks when hostility exceeds a bar that rises from 0.08 at like 0 to 0.18 at
                // the threshold, and either violence is already lethal or throws stay under 19 ×
                // aggression × bravery. Otherwise it flees. Intensity rises from 0.5 toward 1 as
                // like drops, e.g. 0.75 at like 0.15 with threshold 0.3.
                if (hostility > Custom.LerpMap(like, 0f, likeThreshold, 0.08f, 0.18f) && (trackState.taggedViolenceType == ScavengerAI.ViolenceType.Lethal || trackState.throwsTowardsThisCreature < 19f * self.creature.personality.aggression * self.creature.personality.bravery))
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, 0.5f + Mathf.InverseLerp(likeThreshold, 0f, like) * 0.5f);
                }
                else
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, 0.5f + Mathf.InverseLerp(likeThreshold, 0f, like) * 0.5f);
                }
                float lethality = Mathf.Lerp(Mathf.InverseLerp(likeThreshold, 0f, like), 1f - (1f - self.creature.personality.aggression) * self.creature.personality.sympathy, 0.5f);
                lethality = Mathf.Lerp(lethality, Mathf.Max(lethality, Mathf.InverseLerp(likeThreshold, 0f, like)), trackState.armed ? 0.75f : 0.25f);
                if (leaderRelation != null)
                {
                    lethality = Mathf.Lerp(lethality, (leaderRelation.state as ScavengerAI.ScavengerTrackState).taggedViolenceType == ScavengerAI.ViolenceType.Lethal ? 1f : 0f, Mathf.Pow(1f - self.creature.personality.dominance, 0.1f));
                }
                // Like below half the threshold sets a floor on lethality, after the personality
                // and leader blends above.
                lethality = Mathf.Max(lethality, Mathf.InverseLerp(likeThreshold / 2f, 0f, like));
                lethality = Mathf.Clamp(lethality - self.outpostModule.LikeModifier(dRelation.trackerRep.representedCreature), 0f, 1f);
                lethality = Mathf.Lerp(lethality, 1f, arenaDislike);
                // Elites always tag lethal. Others tag lethal when lethality exceeds 1 -
                // closeness, so a closer player needs less lethality.
                if (lethality > 1f - closeness || self.scavenger.Elite)
                {
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Lethal;
                }
                else
                {
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Warning;
                }
            }
            else if (like < 0.7f)
            {
                // Tolerated: warn, keep distance or get uncomfortable.
                float tolerance = Mathf.InverseLerp(0.3f, 0.7f, like);
                float discomfort = Mathf.Pow(tolerance, Mathf.Lerp(2f, 0.5f, self.backedByPack));
                // Scales discomfort from 1 at 5 tiles down to the tolerance value at a far
                // distance of 10–40 tiles, set by dominance.
                discomfort *= Custom.LerpMap(self.creature.pos.Tile.FloatDist(dRelation.trackerRep.BestGuessForPosition().Tile), 5f, Mathf.Lerp(40f, 10f, self.creature.personality.dominance), 1f, tolerance);
                if (dRelation.currentRelationship.type != CreatureTemplate.Relationship.Type.Afraid && dRelation.currentRelationship.type != CreatureTemplate.Relationship.Type.Attacks)
                {
                    discomfort = Mathf.Lerp(discomfort, 1f, 0.1f);
                }
                if (leaderRelation != null)
                {
                    discomfort = Mathf.Lerp(discomfort, leaderRelation.currentRelationship.type == CreatureTemplate.Relationship.Type.Uncomfortable ? 1f : 0f, 0.5f * (1f - self.creature.personality.dominance));
                }
                // High closeness cuts discomfort, and the cut is larger when tolerance is low.
                discomfort = Mathf.Lerp(discomfort, 0f, closeness * Mathf.Pow(1f - tolerance, 0.2f));

                float warning = Mathf.Pow((1f - tolerance) * (0.5f + self.creature.personality.dominance), Mathf.Lerp(1f, 0.8f, approach));
                warning = Mathf.Lerp(warning, 1f, self.creature.personality.dominance * (0.5f + 0.5f * self.backedByPack) * 0.5f);
                // Warning is full while the counter is at or below 450 and reaches zero at 1800,
                // so repeated warnings eventually stop.
                warning *= Mathf.InverseLerp(1800f, 450f, trackState.consideredWarnedCounter);
                // After one throw or fewer the factor is 1. It falls to 0.5 at aggression × 6
                // throws.
                warning *= 0.5f + 0.5f * Mathf.InverseLerp(self.creature.personality.aggression * 6f, 1f, trackState.throwsTowardsThisCreature);
                warning *= Mathf.Lerp(Mathf.InverseLerp(0f, 0.5f, courage), 1f, 0.5f * self.backedByPack);
                if (dRelation.currentRelationship.type == CreatureTemplate.Relationship.Type.Attacks)
                {
                    warning = Mathf.Lerp(warning, 1f, 0.1f);
                }
                if (leaderRelation != null)
                {
                    warning = Mathf.Lerp(warning, leaderRelation.currentRelationship.type == CreatureTemplate.Relationship.Type.Attacks ? 1f : 0f, 0.5f + 0.5f * Mathf.Pow((1f - self.creature.personality.dominance) * (0.5f + 0.5f * self.backedByPack), 0.2f));
                }

                // Warning attacks need warning to beat both a closeness-scaled bar and discomfort.
                // Each evaluation with visual contact under 15 tiles adds 3 to the counter.
                if (warning > (1f - closeness) * Mathf.Lerp(0.9f, 0.6f, self.creature.personality.aggression) && warning > discomfort)
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, (1f - tolerance) * 0.3f);
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.Warning;
                    if (dRelation.trackerRep.VisualContact && self.creature.pos.Tile.FloatDist(dRelation.trackerRep.BestGuessForPosition().Tile) < 15f)
                    {
                        trackState.consideredWarnedCounter += 3;
                    }
                }
                else if (discomfort > Mathf.Lerp(0.65f, 0.35f, self.creature.personality.dominance * self.creature.personality.bravery))
                {
                    if (Mathf.Pow((1f - self.creature.personality.sympathy) * self.creature.personality.aggression * courage * (1f - tolerance), 0.2f) > Mathf.Pow(1f - closeness, 2.8f) * 0.95f && trackState.throwsTowardsThisCreature < 1)
                    {
                        relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, (1f - tolerance) * 0.3f);
                        trackState.taggedViolenceType = ScavengerAI.ViolenceType.NonLethal;
                    }
                    else
                    {
                        relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Uncomfortable, 0.5f + (1f - tolerance) * 0.5f);
                        trackState.taggedViolenceType = ScavengerAI.ViolenceType.None;
                    }
                }
                else
                {
                    // When neither warning nor discomfort wins, the scavenger backs off with
                    // intensity 0.3 + (1 - discomfort) × 0.5.
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, 0.3f + (1f - discomfort) * 0.5f);
                    trackState.taggedViolenceType = ScavengerAI.ViolenceType.NonLethal;
                }
            }
            else
            {
                // Liked: friendly or part of the pack.
                if (like < 0.8f)
                {
                    // Like of at least 0.7 is never hostile. From 0.7 to 0.8 it is uncomfortable,
                    // fading to 0 at 0.8. From 0.8 up it is pack, with intensity 0 at 0.8 rising
                    // to 1 at 1.
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Uncomfortable, Mathf.InverseLerp(0.8f, 0.7f, like) * 0.3f);
                }
                else
                {
                    relationship = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Pack, Mathf.InverseLerp(0.8f, 1f, like));
                }
                trackState.taggedViolenceType = ScavengerAI.ViolenceType.None;
            }

            // Overrides the tag with lethal for a disliked creature that keeps approaching after
            // many warnings. At like 0.35 the bar is 0.5, so once the counter reaches 700, an
            // approach above 0.5 is enough.
            if (like < 0.7f && approach * Mathf.Pow(Mathf.InverseLerp(450f, 700f, trackState.consideredWarnedCounter), 1.5f - self.creature.personality.aggression) > 1f - Mathf.InverseLerp(0f, 0.7f, like))
            {
                trackState.taggedViolenceType = ScavengerAI.ViolenceType.Lethal;
            }
            if (relationship.type == CreatureTemplate.Relationship.Type.Afraid || relationship.type == CreatureTemplate.Relationship.Type.Attacks)
            {
                // Fear and attack intensities shrink while communication utility is high, e.g. a
                // utility of 0.4 scales them by 0.6.
                relationship.intensity *= 1f - self.communicationModule.Utility();
            }
            return relationship;
        }
    }
}
