/*
 * Changes slugcat and creature behaviour in the game by attaching MonoMod hooks. Most of these
 * hooks check flags and values on Main when they run, and otherwise defer to the original method.
 * Initialize subscribes the hooks, so it must run once before any of them take effect; running it
 * again would attach each hook a second time. Backflip keys are read per player through
 * HandlePlayerInput into the static jumpInput table, and acid bounces are counted in static fields
 * shared by all players. The game's throw is patched in IL, FireEggThrowOverride gives fire eggs a
 * weapon-like launch, and GetNewDamage scales damage from players.
 */
using MonoMod.Cil;
using System;
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using System.Reflection;
using System.Linq;
using UnityEngine;
using RWCustom;
using Mono.Cecil.Cil;
using MoreSlugcats;

namespace SelraTor
{
	/// <summary>
	/// Holds only static members, so every field below is shared by all Player instances in the
	/// process.
	/// </summary>
	public class PlayerTweaks
	{
		/// <summary>
		/// Bounces left before lethal-water immunity lapses; shared by all players, it starts at
		/// Main.MaxAcidBounces truncated to int and is refilled in CreatureUpdateHook.
		/// </summary>
		private static int acidBounces = (int)Main.MaxAcidBounces;
		/// <summary>
		/// Frames left before acidBounces refills; set to 300 each time a bounce is spent.
		/// </summary>
		private static int acidResetCounter = 0;
		/// <summary>
		/// Frames during which a new lethal-water contact does not spend a bounce; set to 90 each
		/// time a bounce is spent.
		/// </summary>
		private static int bounceCooldown = 0;
		/// <summary>
		/// Indexed by player number (16 slots); marks whether HandlePlayerInput has cleared that
		/// player's jumpInput entries.
		/// </summary>
		public static bool[] jumpInitialized = new bool[16];
		public static KeyCode[] jumpKey = new KeyCode[16];
		/// <summary>
		/// Row 0 holds this update's backflip key state and row 1 the previous one, per player
		/// number; a press is row 0 true with row 1 false.
		/// </summary>
		public static bool[,] jumpInput = new bool[2, 16];
		public static void Initialize()
		{
			On.Player.ctor += PlayerConstructorHook;
			On.Player.MovementUpdate += PlayerMovementHook;
			IL.Player.ThrowObject += PlayerThrowILHook;
			On.Player.CanIPickThisUp += PlayerCanGrabHook;
			On.SlugcatStats.AutoGrabBatflys += PlayerAutoGrabBatflysHook;
			On.SlugcatStats.SlugcatStartingKarma += SlugcatStartingKarmaHook;
			On.Player.DeathByBiteMultiplier += BiteMultiplierHook;
			On.Creature.Update += CreatureUpdateHook;
			On.Creature.Violence += CreatureViolenceHook;
			On.Creature.HypothermiaUpdate += HypothermiaUpdateHook;
			On.PlayerGraphics.DrawSprites += PlayerGraphicsDrawSpritesHook;
			// PlaceKarmaFlower is a property, so its getter is hooked with a Hook built through
			// reflection; the Hook object is not kept, so nothing here can remove it.
			new Hook(typeof(Player).GetProperty("PlaceKarmaFlower").GetGetMethod(), new Func<Func<Player, bool>, Player, bool>(PlayerPlaceKarmaFlowerHook));
		}
		public static void PlayerConstructorHook(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
		{
			// The original constructor runs first so that slugcatStats exists before its values
			// are overwritten.
			orig.Invoke(self, abstractCreature, world);
			if (self.slugcatStats != null)
			{
				SlugcatStats.Name name = self.slugcatStats.name;
				// Each lungsFac base value is divided by BreathMultiplier; with a multiplier of 2
				// the default 0.6 becomes 0.3. Yellow keeps the game's value while the MMF breath
				// time option is on.
				if (Main.DoubleBreath)
				{
					if (name == SlugcatStats.Name.Yellow) { if (!MMF.cfgMonkBreathTime.Value) self.slugcatStats.lungsFac = 0.8f / Main.BreathMultiplier; }
					else if (name == MoreSlugcatsEnums.SlugcatStatsName.Rivulet) self.slugcatStats.lungsFac = 0.1f / Main.BreathMultiplier;
                    else if (name == MoreSlugcatsEnums.SlugcatStatsName.Slugpup) self.slugcatStats.lungsFac = 0.4f / Main.BreathMultiplier;
                    else self.slugcatStats.lungsFac = 0.6f / Main.BreathMultiplier;
				}
                // Gourmand gets 0.98 climb speed factors unless an Expedition run has the agility
                // unlock active, in which case the original values stay.
                if (Main.ChadGourmand && name == MoreSlugcatsEnums.SlugcatStatsName.Gourmand) {
                    if (!(ModManager.Expedition && RWCustom.Custom.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("unl-agility") == true)) {
                        self.slugcatStats.poleClimbSpeedFac = 0.98f;
                        self.slugcatStats.corridorClimbSpeedFac = 0.98f;
                    }
                }
			}
			if (Main.BackSpearForAll)
			{
				// An existing SpearOnBack is kept; one is created only when the player lacks it.
				bool spearProvisioned = self.spearOnBack != null;
				if (!spearProvisioned) self.spearOnBack = new Player.SpearOnBack(self);
			}
			if (Main.GrassImmunity)
			{
				self.Template.wormGrassImmune = true;
			}
		}
		// detect whether the player has pressed their backflip button
		public static void PlayerMovementHook(On.Player.orig_MovementUpdate orig, Player self, bool eu)
		{
			// The original movement update runs first, and the backflip press is then handled on
			// top of its result.
			orig.Invoke(self, eu);
			// Skips when SimpleBackflip is off, when a pup is blocked by LockPupFlips, or when the
			// slugcat is Slugpup.
			if (!(Main.SimpleBackflip && (!self.playerState.isPup || !Main.LockPupFlips)) || self.slugcatStats.name == MoreSlugcatsEnums.SlugcatStatsName.Slugpup) { return; }
			int playerNumber = self.playerState.playerNumber;
			// Each call acts only when its target index matches this player's number, so exactly
			// one of them updates jumpInput; players numbered 4 or higher are never polled and
			// their entries stay false.
			if (playerNumber < 4)
			{
				HandlePlayerInput(self, Main.Player1BackflipButton, 0);
				HandlePlayerInput(self, Main.Player2BackflipButton, 1);
				HandlePlayerInput(self, Main.Player3BackflipButton, 2);
				HandlePlayerInput(self, Main.Player4BackflipButton, 3);
			}

			// A press fires only on the update the key goes down, and only while canJump is above
			// zero.
			if (self.canJump > 0 && jumpInput[0, playerNumber] && !jumpInput[1, playerNumber])
			{
				if (self.standing && (self.animation == Player.AnimationIndex.None || self.animation == Player.AnimationIndex.StandOnBeam || self.animation == Player.AnimationIndex.BeamTip) && self.input[0].y >= 0)
				{
					// canJump is zeroed before each Jump so the same press cannot trigger a second
					// jump.
					self.canJump = 0;
					self.slideCounter = 5;
					self.Jump();
				}
				else if (!self.standing && self.animation == Player.AnimationIndex.None && self.input[0].downDiagonal == self.flipDirection)
				{
					// Airborne with down-diagonal input matching flipDirection, the press starts a
					// belly slide instead and returns without jumping.
					self.AerobicIncrease(1f);
					self.animation = Player.AnimationIndex.BellySlide;
					self.rollDirection = self.flipDirection;
					self.rollCounter = 0;
					self.standing = false;
					self.room.PlaySound(SoundID.Slugcat_Belly_Slide_Init, self.mainBodyChunk);
					return;
				}
				else if (self.animation == Player.AnimationIndex.BellySlide)
				{
					// During a belly slide the press becomes a whiplash jump.
					self.canJump = 0;
					self.whiplashJump = true;
					self.Jump();
				}
				else
				{
					// Any other state gets a plain Jump.
					self.canJump = 0;
					self.Jump();
				}
			}
		}
		public static void PlayerThrowHook(On.Player.orig_ThrowObject orig, Player self, int grasp, bool eu)
		{
			// leave the throw to the game unless this character needs the custom throw
			bool useOriginal;
			// A held fire egg always takes the custom path. Yellow, White, Red, Artificer,
			// Rivulet, Spear, and Gourmand without ChadGourmand use the original; other slugcats
			// use the custom path except Saint while ViolentSaint is off. A JokeRifle on the
			// custom path is neither thrown nor released.
			if (self.grasps[grasp].grabbed is FireEgg) useOriginal = false;
			else if (self.SlugCatClass != SlugcatStats.Name.Yellow
				&& self.SlugCatClass != SlugcatStats.Name.White
				&& self.SlugCatClass != SlugcatStats.Name.Red
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Artificer
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Rivulet
				&& self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Spear
				&& (self.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Gourmand || Main.ChadGourmand))
				useOriginal = self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint && !Main.ViolentSaint;
			else useOriginal = true;
			if (useOriginal) { orig.Invoke(self, grasp, eu); return; }
			else if (self.grasps[grasp].grabbed is JokeRifle) { return; }
			// Gourmand throwing a spear has aerobicLevel set outright, 0.9 with ChadGourmand and 1
			// otherwise; every other throw adds 0.75.
			if (ModManager.MSC && self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Gourmand && self.grasps[grasp].grabbed is Spear)
            {
                if (Main.ChadGourmand) self.aerobicLevel = 0.9f;
                else self.aerobicLevel = 1f; 
            }
            else self.AerobicIncrease(0.75f);
			if (ModManager.MMF && self.room != null && MMF.cfgOldTongue.Value && self.grasps[grasp].grabbed is TubeWorm)
            {
				(self.grasps[grasp].grabbed as TubeWorm).Use();
            }
            else if (self.grasps[grasp].grabbed is Weapon || (Main.FireEggThrow && self.grasps[grasp].grabbed is FireEgg))
			{
				// throwDir starts horizontal. It turns vertical only during a flip with no
				// horizontal input: for example, input y=1 with the MMF upward option on gives
				// (0,1), while with the option off y must be negative and the result is (0,-1).
				IntVector2 throwDir = new IntVector2(self.ThrowDirection, 0);
				bool verticalThrow = self.input[0].y < 0;
				if (ModManager.MMF && MMF.cfgUpwardsSpearThrow.Value) verticalThrow = self.input[0].y != 0;
				if (self.animation == Player.AnimationIndex.Flip && verticalThrow && self.input[0].x == 0)
				{
					throwDir = new IntVector2(0, ((ModManager.MMF) && MoreSlugcats.MMF.cfgUpwardsSpearThrow.Value) ? self.input[0].y : -1);
				}
				// In zero gravity with upward throws enabled, any vertical input sets the
				// direction even without a flip.
				if (ModManager.MMF && self.bodyMode == Player.BodyModeIndex.ZeroG && MMF.cfgUpwardsSpearThrow.Value)
				{
					int inputY = self.input[0].y;
					if (inputY != 0)
					{
						throwDir = new IntVector2(0, inputY);
					}
					else
					{
						throwDir = new IntVector2(self.ThrowDirection, 0);
					}
				}
				// The item spawns 10 units ahead along throwDir and 4 up; if that tile is solid it
				// starts at the body instead, so it is not launched from inside a wall.
				Vector2 throwPos = self.firstChunk.pos + throwDir.ToVector2() * 10f + new Vector2(0f, 4f);
				if (self.room.GetTile(throwPos).Solid) throwPos = self.mainBodyChunk.pos;
				// Launch strength is a Lerp by Adrenaline: 1 to 1.5 normally and for bug spears,
				// and 0.5 to 0.75 for an exhausted Gourmand; for example, Adrenaline 0.5 gives
				// 1.25 or 0.625.
				if (ModManager.MSC && self.grasps[grasp].grabbed is Spear && (self.grasps[grasp].grabbed as Spear).bugSpear)
				{
					(self.grasps[grasp].grabbed as Weapon).Thrown(self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(1f, 1.5f, self.Adrenaline), eu);
				}
				else if (ModManager.MSC && self.gourmandExhausted)
				{
					if (self.grasps[grasp].grabbed is FireEgg)
					{
						FireEggThrowOverride(self.grasps[grasp].grabbed as FireEgg, self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(.5f, .75f, self.Adrenaline), eu);
					}
					else {
						(self.grasps[grasp].grabbed as Weapon).Thrown(self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(.5f, .75f, self.Adrenaline), eu);
					}
				}
				else {
					if (self.grasps[grasp].grabbed is FireEgg)
					{
						FireEggThrowOverride(self.grasps[grasp].grabbed as FireEgg, self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(1f, 1.5f, self.Adrenaline), eu);
					}
					else {
						(self.grasps[grasp].grabbed as Weapon).Thrown(self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(1f, 1.5f, self.Adrenaline), eu);
                    }
				}
				// Upward scavenger bombs (throwDir.y == 1, outside zero-G) lose a quarter of their
				// speed and are kept from tumbling for 90 frames.
				if (ModManager.MMF && MMF.cfgUpwardsSpearThrow.Value && self.grasps[grasp].grabbed is ScavengerBomb && throwDir.y == 1 && self.bodyMode != Player.BodyModeIndex.ZeroG)
                {
					(self.grasps[grasp].grabbed as ScavengerBomb).doNotTumbleAtLowSpeed = true;
					(self.grasps[grasp].grabbed as ScavengerBomb).throwModeFrames = 90;
					(self.grasps[grasp].grabbed as ScavengerBomb).firstChunk.vel *= 0.75f;
				}
				if (self.grasps[grasp].grabbed is Spear)
				{
					self.ThrownSpear(self.grasps[grasp].grabbed as Spear);
				}
				// Throws on belly-slide roll frames 9 to 14 get extra effects; fire eggs are kept
				// out because the Weapon casts below would give null for them.
				if (self.animation == Player.AnimationIndex.BellySlide && self.rollCounter > 8 && self.rollCounter < 15 && !(self.grasps[grasp].grabbed is FireEgg))
				{
					// A forward throw with throwing skill adds 15 horizontal speed. Heavy weapons
					// also bounce off floors for 30 frames, spears stick in walls, and these items
					// are pushed 5 down without passing through floors.
					if (throwDir.x == self.rollDirection && self.slugcatStats.throwingSkill > 0)
					{
						self.grasps[grasp].grabbed.firstChunk.vel.x += throwDir.x * 15f;
						if ((self.grasps[grasp].grabbed as Weapon).HeavyWeapon)
						{
							(self.grasps[grasp].grabbed as Weapon).floorBounceFrames = 30;
							if (self.grasps[grasp].grabbed is Spear)
							{
								(self.grasps[grasp].grabbed as Spear).alwaysStickInWalls = true;
							}
							self.grasps[grasp].grabbed.firstChunk.goThroughFloors = false;
							self.grasps[grasp].grabbed.firstChunk.vel.y -= 5f;
						}
						(self.grasps[grasp].grabbed as Weapon).changeDirCounter = 0;
					}
					else if (throwDir.x == -self.rollDirection && !self.longBellySlide)
					{
						// A backward throw on a short slide kicks the item up (3 for spears, 5
						// otherwise) and turns the move into a long slide. The roll counter is
						// rewound to 8, the body is shoved 6 and sped up 16 along rollDirection,
						// and spikes are drawn 40 behind.
						self.grasps[grasp].grabbed.firstChunk.vel.y += ((self.grasps[grasp].grabbed is Spear) ? 3f : 5f);
						(self.grasps[grasp].grabbed as Weapon).changeDirCounter = 0;
						self.rollCounter = 8;
						self.mainBodyChunk.pos.x += self.rollDirection * 6;
						self.room.AddObject(new ExplosionSpikes(self.room, self.bodyChunks[1].pos + new Vector2(self.rollDirection * -40f, 0f), 6, 5.5f, 4f, 4.5f, 21f, new Color(1f, 1f, 1f, 0.25f)));
						self.bodyChunks[1].pos.x += self.rollDirection * 6;
						self.bodyChunks[1].pos.y += 17;
						self.mainBodyChunk.vel.x += self.rollDirection * 16;
						self.bodyChunks[1].vel.x += self.rollDirection * 16;
						self.room.PlaySound(SoundID.Slugcat_Rocket_Jump, self.mainBodyChunk, false, 1f, 1f);
						self.exitBellySlideCounter = 0;
						self.longBellySlide = true;
					}
				}
				// Recoil goes 8 along throwDir on the front chunk and 4 against it on the rear
				// chunk; while climbing a beam with the climbing grip option, the values are 2 and
				// 8.
				if (self.animation == Player.AnimationIndex.ClimbOnBeam && ModManager.MMF && MMF.cfgClimbingGrip.Value)
				{
					self.bodyChunks[0].vel += throwDir.ToVector2() * 2f;
					self.bodyChunks[1].vel -= throwDir.ToVector2() * 8f;
				}
				else {
					self.bodyChunks[0].vel += throwDir.ToVector2() * 8f;
					self.bodyChunks[1].vel -= throwDir.ToVector2() * 4f;
				}
				if (self.graphicsModule != null)
				{
					(self.graphicsModule as PlayerGraphics).ThrowObject(grasp, self.grasps[grasp].grabbed);
				}
				self.Blink(15);
			}
			else
			{
				// Items that are neither weapons nor enabled fire eggs, and are not TubeWorms
				// under the old tongue option, are tossed.
				self.TossObject(grasp, eu);
			}
			self.dontGrabStuff = (self.isNPC ? 45 : 15);
			if (self.graphicsModule != null)
			{
				(self.graphicsModule as PlayerGraphics).LookAtObject(self.grasps[grasp].grabbed);
			}
			// The grasp is released last because every step before it still reads
			// grasps[grasp].grabbed.
			if (self.grasps[grasp].grabbed is PlayerCarryableItem)
			{
				(self.grasps[grasp].grabbed as PlayerCarryableItem).Forbid();
			}
			self.ReleaseGrasp(grasp);
		}
		/// <summary>
		/// Patches the game's ThrowObject in place. Each GotoNext throws if its pattern is not
		/// found, so a change to the game's method fails when this hook is applied.
		/// </summary>
		public static void PlayerThrowILHook(ILContext context)
		{
			ILCursor c = new ILCursor(context);
			// Finds the store of 1f into aerobicLevel, steps past ldarg.0, and swaps the 1f
			// constant for the delegate's value, so ChadGourmand stores 0.9.
			c.GotoNext(
				x => x.MatchLdarg(0),
				x => x.MatchLdcR4(1f),
				x => x.MatchStfld<Player>("aerobicLevel")
				);
			c.Index += 1;
			c.Remove();
			c.EmitDelegate<Func<float>>(() =>
			{
				if (Main.ChadGourmand) return 0.9f;
				else return 1f;
			});
			// The isinst Weapon test on the grabbed object becomes a delegate that takes the
			// object and returns a bool, which the following branch treats like the null or
			// non-null result of isinst; FireEgg also passes when FireEggThrow is on.
			c.GotoNext(
				x => x.MatchLdfld<Creature.Grasp>("grabbed"),
				x => x.MatchIsinst<Weapon>()
				);
			c.Index += 1;
			c.Remove();
			c.EmitDelegate<Func<PhysicalObject, bool>>((grabbed) =>
			{
				if (Main.FireEggThrow) return grabbed is Weapon || grabbed is FireEgg;
				else return grabbed is Weapon;
			});
			// For two Saint comparisons, ldarg.0 is kept, while the SlugCatClass load, the Saint
			// load and the instruction after them are removed. The delegate then takes the Player
			// and returns false whenever ViolentSaint is on.
			for (int i = 0; i < 2; ++i)
			{
				c.GotoNext(
						x => x.MatchLdarg(0),
						x => x.MatchLdfld<Player>("SlugCatClass"),
						x => x.MatchLdsfld<MoreSlugcatsEnums.SlugcatStatsName>("Saint")
						);
				c.Index += 1;
				c.RemoveRange(3);
				c.EmitDelegate<Func<Player, bool>>((self) =>
				{
					if (Main.ViolentSaint) return false;
					else return self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint;
				});
			}
			// For two Weapon.Thrown calls, 24 instructions starting three before the Weapon cast
			// are replaced. ldarg.1 (grasp), local 2 (throwPos), local 0 (throwDir) and ldarg.2
			// (eu) are pushed after the Player already on the stack, so these offsets and slots
			// depend on the exact instruction layout of the game's method.
			for (int i = 0; i < 2; ++i)
			{
				c.GotoNext(
					x => x.MatchLdfld<Creature.Grasp>("grabbed"),
					x => x.MatchIsinst<Weapon>()
					);
				c.Index -= 3;
				c.RemoveRange(24);
				c.Emit(OpCodes.Ldarg_1);
				c.Emit(OpCodes.Ldloc_2);
				c.Emit(OpCodes.Ldloc_0);
				c.Emit(OpCodes.Ldarg_2);
				// The first match receives the 0.5 to 0.75 launch strength and the second receives
				// 1 to 1.5.
				if (i == 0) c.EmitDelegate<Action<Player, int, Vector2, IntVector2, bool>>((self, grasp, throwPos, throwDir, eu) =>
				{
					if (self.grasps[grasp].grabbed is FireEgg)
					{
						FireEggThrowOverride(self.grasps[grasp].grabbed as FireEgg, self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(.5f, .75f, self.Adrenaline), eu);
					}
					else {
						(self.grasps[grasp].grabbed as Weapon).Thrown(self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(.5f, .75f, self.Adrenaline), eu);
					}
				});
				else c.EmitDelegate<Action<Player, int, Vector2, IntVector2, bool>>((self, grasp, throwPos, throwDir, eu) =>
				{
					if (self.grasps[grasp].grabbed is FireEgg)
					{
						FireEggThrowOverride(self.grasps[grasp].grabbed as FireEgg, self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(1f, 1.5f, self.Adrenaline), eu);
					}
					else
					{
						(self.grasps[grasp].grabbed as Weapon).Thrown(self, throwPos, self.mainBodyChunk.pos - throwDir.ToVector2() * 10f, throwDir, Mathf.Lerp(1f, 1.5f, self.Adrenaline), eu);
					}
				});
			}
		}
		/// <summary>
		/// Under BravePups a Slugpup can never pick up another Player; every other case is left to
		/// the game.
		/// </summary>
		public static bool PlayerCanGrabHook(On.Player.orig_CanIPickThisUp orig, Player self, PhysicalObject obj)
		{
			if (Main.BravePups)
			{
				if (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup && obj is Player)
				{
					return false;
				}
			}
			return orig.Invoke(self, obj);
		}
		/// <summary>
		/// NoBatflyGrab turns automatic batfly grabbing off for every slugcat.
		/// </summary>
		public static bool PlayerAutoGrabBatflysHook(On.SlugcatStats.orig_AutoGrabBatflys orig, SlugcatStats.Name slugcatNum)
		{
			if (!Main.NoBatflyGrab)
				return orig.Invoke(slugcatNum);
			else return false;
		}
		/// <summary>
		/// KarmicBalance gives every slugcat Main.KarmaOverride as its starting karma and, below,
		/// makes PlaceKarmaFlower true for all players.
		/// </summary>
		public static int SlugcatStartingKarmaHook(On.SlugcatStats.orig_SlugcatStartingKarma orig, SlugcatStats.Name slugcatNum)
		{
			if (!Main.KarmicBalance)
				return orig.Invoke(slugcatNum);
			else return Main.KarmaOverride;
		}
		public static bool PlayerPlaceKarmaFlowerHook(Func<Player, bool> orig, Player self)
		{
			if (!Main.KarmicBalance)
				return orig.Invoke(self);
			else return true;
		}
		/// <summary>
		/// With AcidResist on, a living player is lava immune while bounces remain, and lethal
		/// water pushes it up. Each fresh contact outside the 90-frame cooldown spends a bounce and
		/// stuns the player for 15. With MaxAcidBounces 3, three dips at least 90 frames apart use
		/// every bounce, immunity drops on the next update, and the count refills to 3 once 300
		/// frames pass with no bounce spent.
		/// </summary>
		public static void CreatureUpdateHook(On.Creature.orig_Update orig, Creature self, bool eu)
		{
			if (!Main.AcidResist) orig.Invoke(self, eu);
            else
            {
				if (self is Player && !self.dead)
				{
					if (acidBounces > 0) self.abstractCreature.lavaImmune = true;
					else self.abstractCreature.lavaImmune = false;

					// Submersion above 0.1 counts as contact only in lethal water and only while
					// the player is immune.
					if (self.Submersion > 0.1 && self.room.waterObject != null && self.room.waterObject.WaterIsLethal && self.abstractCreature.lavaImmune)
					{
						// Deep contact (above 0.2) pushes the player up by 40 at a contact count
						// of 0, 35 at 1 and 25 after that; the counter cap is 400 because self is
						// always a Player here.
						if (self.Submersion > 0.2f)
						{
							if (self.lavaContactCount == 0)
							{
								self.mainBodyChunk.vel.y += 40f;
								self.room.AddObject(new Smoke.Smolder(self.room, self.firstChunk.pos, self.firstChunk, null));
							}
							else if (self.lavaContactCount == 1)
							{
								self.mainBodyChunk.vel.y += 35f;
							}
							else if (self.lavaContactCount >= 2)
							{
								self.mainBodyChunk.vel.y += 25f;
							}
							if (self.lavaContactCount < (self is Player ? 400 : 30))
							{
								self.lavaContactCount++;
								self.room.AddObject(new Explosion.ExplosionSmoke(self.firstChunk.pos, RWCustom.Custom.RNV() * 5f * UnityEngine.Random.value, 1f));
							}
							// lavaContact marks an ongoing dip, so the bounce, sparks and sound
							// happen once per entry. The spark count is 14 + (3 - count) * 5,
							// which gives 24 sparks at a count of 1.
							if (!self.lavaContact)
							{
								if (!(bounceCooldown > 0))
								{
									acidBounces--;
									acidResetCounter = 300;
									bounceCooldown = 90;
									if (acidBounces == 0)
									{
										self.lavaContactCount = 0;
									}
									(self as Player).Stun(15);
								}
								if (self.lavaContactCount <= 3)
								{
									for (int i = 0; i < 14 + (3 - self.lavaContactCount) * 5; i++)
									{
										Vector2 sparkDir = RWCustom.Custom.RNV();
										self.room.AddObject(new Spark(self.firstChunk.pos + sparkDir * UnityEngine.Random.value * 40f, sparkDir * Mathf.Lerp(4f, 30f, UnityEngine.Random.value), Color.white, null, 8, 24));
									}
								}
								self.room.PlaySound(SoundID.Firecracker_Burn, self.firstChunk.pos, 0.5f, 0.5f + UnityEngine.Random.value * 1.5f);
								self.lavaContact = true;
								self.lavaContactCount++;
							}
						}
						else if (self.lavaContactCount < 1)
						{
							// Shallow contact (0.1 to 0.2) reacts only before any contact is
							// counted: it can spend a bounce and adds smoke and a lower-pitched
							// burn sound, but gives no push.
							if (!self.lavaContact && !(bounceCooldown > 0))
							{
								acidBounces--;
								acidResetCounter = 300;
								bounceCooldown = 90;
								if (acidBounces == 0)
								{
									self.lavaContactCount = 0;
								}
								(self as Player).Stun(15);
							}
							self.lavaContactCount++;
							self.room.AddObject(new Smoke.Smolder(self.room, self.firstChunk.pos, self.firstChunk, null));
							self.room.PlaySound(SoundID.Firecracker_Burn, self.firstChunk.pos, 0.5f, 0.3f + UnityEngine.Random.value * 0.6f);
							self.lavaContact = true;
						}
					}
					else
					{
						// Leaving lethal water, or losing immunity, clears lavaContact so the next
						// dip counts as a new contact.
						self.lavaContact = false;
					}
					// The shared timers tick once a frame: only the first living player counts them down.
					if (self.abstractCreature == self.room.game.Players.Find(p => p.realizedCreature?.dead == false))
					{
						if (acidResetCounter > 0) acidResetCounter--;
						if (bounceCooldown > 0) bounceCooldown--;
					}
					// The refill runs for whichever player reaches this point first once the reset
					// timer hits 0, and resets only that player's lavaContactCount.
					if (acidBounces != (int)Main.MaxAcidBounces && acidResetCounter <= 0)
					{
						acidBounces = (int)Main.MaxAcidBounces;
						self.lavaContactCount = 0;
					}
				}
				// A dead player refills the shared count for everyone.
				if (self is Player && self.dead) acidBounces = (int)Main.MaxAcidBounces;
				// The original update runs after these changes, so it sees the lava immunity set
				// above.
				orig.Invoke(self, eu);
			}
		}
        /// <summary>
        /// Under ResilientSaint with MSC active, Saint gets a fixed bite-death multiplier of 0.75.
        /// </summary>
        public static float BiteMultiplierHook(On.Player.orig_DeathByBiteMultiplier orig, Player self)
        {
			if (Main.ResilientSaint)
            {
				if (ModManager.MSC && self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint) return 0.75f;
			}
            return orig.Invoke(self);
        }
		public static void CreatureViolenceHook(On.Creature.orig_Violence orig, Creature self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, Creature.DamageType type, float damage, float stunBonus)
		{
			// DoubleDamage passes the damage through GetNewDamage; every other argument reaches
			// the original unchanged.
			if (Main.DoubleDamage)
			{
				var newDamage = GetNewDamage(damage, source, type);
				orig.Invoke(self, source, directionAndMomentum, hitChunk, hitAppendage, type, newDamage, stunBonus);
			}
			else
				orig.Invoke(self, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);
		}
		/// <summary>
		/// Applies the same damage scaling to the Lizard override of Violence.
		/// </summary>
		public static void LizardViolenceHook(On.Lizard.orig_Violence orig, Lizard self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, Creature.DamageType type, float damage, float stunBonus)
		{
			if (Main.DoubleDamage)
			{
				var newDamage = GetNewDamage(damage, source, type);
				orig.Invoke(self, source, directionAndMomentum, hitChunk, hitAppendage, type, newDamage, stunBonus);
			}
			else
				orig.Invoke(self, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);
		}
		public static void HypothermiaUpdateHook(On.Creature.orig_HypothermiaUpdate orig, Creature self)
		{
			// With WinterCoat or weatherType 2, players become hypothermia immune while
			// TimeUntilRain exceeds 1800 and lose it after that, once the cycle has progressed
			// past 0; when neither option applies, the flag is left as it is.
			if (self is Player && self.room.world.rainCycle.CycleProgression > 0f)
			{
				if (Main.WinterCoat || (Slugsomnia.weatherType == 2))
				{
					if (self.room.world.rainCycle.TimeUntilRain > 1800f)
					{
						self.abstractCreature.HypothermiaImmune = true;
					}
					else
					{
						self.abstractCreature.HypothermiaImmune = false;
					}
				}
			}
			orig.Invoke(self);
		}
		// Draws Spearmaster's body and hips at the full width (1) the other slugcats are drawn with.
		public static void PlayerGraphicsDrawSpritesHook(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
		{
			// The scale is set after the original draw, so it overrides whatever width that draw
			// set on each frame.
			orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
			if (Main.ThickSpearmaster && self.player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Spear)
			{
				sLeaser.sprites[0].scaleX = 1f;
				sLeaser.sprites[1].scaleX = 1f;
			}
		}
		/// <summary>
		/// Moves the current key state into the previous row and reads the new state with
		/// Input.GetKey, so a second call for the same player in one update would erase a press.
		/// The first call for a player number clears both rows.
		/// </summary>
		public static void HandlePlayerInput(Player player, KeyCode key, int targetPlayer)
		{
			int playerNumber = player.playerState.playerNumber;
			if (!(playerNumber == targetPlayer && (!player.playerState.isPup || !Main.LockPupFlips)) || player.slugcatStats.name == MoreSlugcatsEnums.SlugcatStatsName.Slugpup) { return; }

			if (!jumpInitialized[playerNumber])
			{
				jumpInput[0, playerNumber] = false;
				jumpInput[1, playerNumber] = false;

				jumpInitialized[playerNumber] = true;
			}
			jumpInput[1, playerNumber] = jumpInput[0, playerNumber];
			jumpInput[0, playerNumber] = Input.GetKey(key);
		}
		/// <summary>
		/// Launches a fire egg like a thrown weapon: it sets thrownBy, moves the egg to thrownPos,
		/// then sets its velocity. A horizontal throw keeps 20% of the thrower's x speed and 50% of
		/// its y speed, then adds 40·frc along x and 3 up; frc 1.25 facing right adds 50. A
		/// vertical throw sets y to 40·frc times throwDir.y and keeps half the x speed.
		/// </summary>
		public static void FireEggThrowOverride(FireEgg item, Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
		{
			item.thrownBy = thrownBy;
			item.firstChunk.MoveFromOutsideMyUpdate(eu, thrownPos);
			if (throwDir.x != 0)
			{
				item.firstChunk.vel.x = thrownBy.mainBodyChunk.vel.x * 0.2f;
				item.firstChunk.vel.y = thrownBy.mainBodyChunk.vel.y * 0.5f;
				item.firstChunk.vel.x += throwDir.x * 40f * frc;
				item.firstChunk.vel.y += 3f;
			}
			else
			{
				if (throwDir.y == 0)
				{
					// With a zero throwDir the egg has already been moved but gets no sound and no
					// activeCounter change.
					return;
				}
				item.firstChunk.vel.x = thrownBy.mainBodyChunk.vel.x * 0.5f;
				item.firstChunk.vel.y = throwDir.y * 40f * frc;
			}
			item.room.PlaySound(SoundID.Slugcat_Throw_Puffball, item.firstChunk.pos, 1f, 1f);
			// activeCounter starts at 1 only if it was 0, so a count already running is left
			// untouched.
			if (item.activeCounter == 0)
			{
				item.activeCounter = 1;
			}
		}
		/// <summary>
		/// Scales bites from a player by BiteDamage, and spears or rocks thrown by a player by
		/// SpearDamage or RockDamage; a spear hit of 1 with SpearDamage 2 becomes 2. A null source,
		/// a non-bite hit from a player, or any other weapon returns the damage unchanged.
		/// </summary>
		private static float GetNewDamage(float damage, BodyChunk source, Creature.DamageType type)
		{
			float newDamage = damage;
			Player player = source?.owner as Player;
			Weapon weapon = source?.owner as Weapon;
			if (source != null) 
			{
				if (type == Creature.DamageType.Bite && player != null)
				{
					newDamage *= Main.BiteDamage;
				}
				else if (weapon != null)
				{
					if (weapon.thrownBy is Player)
					{
						if (weapon is Spear)
						{
							newDamage *= Main.SpearDamage;
						}
						else if (weapon is Rock)
						{
							newDamage *= Main.RockDamage;
						}
					}
				}
			}
			return newDamage;
		}
	}
}
