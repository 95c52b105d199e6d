// Stand-in for the game's Player (global namespace): the slugcat creature, its input, its back spear and NPC
// stats. Plain bodies; the back spear holds one spear as the game's does.
using System;
using System.Reflection;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class Player : AirBreatherCreature
{
    public SlugcatStats slugcatStats;
    public SlugcatStats.Name SlugCatClass;
    public SpearOnBack spearOnBack;
    public NPCStats npcStats;
    public InputPackage[] input = new InputPackage[10];
    public int canJump;
    public bool standing;
    public AnimationIndex animation = AnimationIndex.None;
    public BodyModeIndex bodyMode = BodyModeIndex.Default;
    public int slideCounter;
    public int rollDirection;
    public int rollCounter;
    public int flipDirection = 1;
    public bool whiplashJump;
    public bool longBellySlide;
    public int exitBellySlideCounter;
    public float aerobicLevel;
    public bool gourmandExhausted;
    public int dontGrabStuff;
    public int noPickUpOnRelease;
    public int jumps;
    public int blink;
    public int touchedNoInputCounter;
    public float Adrenaline;

    private static readonly MethodBase canPutSpearToBackGetter = typeof(Player).GetProperty(nameof(CanPutSpearToBack)).GetGetMethod();
    private static readonly MethodBase canRetrieveSpearFromBackGetter = typeof(Player).GetProperty(nameof(CanRetrieveSpearFromBack)).GetGetMethod();
    private static readonly MethodBase placeKarmaFlowerGetter = typeof(Player).GetProperty(nameof(PlaceKarmaFlower)).GetGetMethod();

    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        On.Player.ctor_Chain((self, crit, w) =>
        {
            self.SlugCatClass = self.playerState?.slugcatCharacter ?? SlugcatStats.Name.White;
            self.slugcatStats = new SlugcatStats(self.SlugCatClass, false);
            self.bodyChunks = new[] { new BodyChunk(self, 0, crit.pos.Tile.ToVector2() * 20f, 9f, 0.35f), new BodyChunk(self, 1, crit.pos.Tile.ToVector2() * 20f, 8f, 0.35f) };
            self.grasps = new Grasp[2];
            if (self.isNPC) self.npcStats = new NPCStats(self);
        })(this, abstractCreature, world);
    }

    public PlayerState playerState => abstractCreature.state as PlayerState;
    public bool isNPC => abstractCreature.creatureTemplate.type != CreatureTemplate.Type.Slugcat;
    public int ThrowDirection => flipDirection;

    /// <summary>
    /// Player.Update in this stub runs only the movement hook chain and the back-spear logic; in
    /// the game the player's Update also handles many other parts of its per-frame behaviour.
    /// </summary>
    public override void Update(bool eu)
    {
        MovementUpdate(eu);
        if (spearOnBack != null)
        {
            if (input[0].pckp && (CanPutSpearToBack || CanRetrieveSpearFromBack)) spearOnBack.increment = true;
            spearOnBack.Update(eu);
        }
        base.Update(eu);
    }

    public void MovementUpdate(bool eu) => On.Player.MovementUpdate_Chain((self, e) => { })(this, eu);
    /// <summary>
    /// This stub turns every throw into TossObject, which only gives the held object a small push;
    /// in the game a held Weapon is thrown with Thrown and other objects are tossed.
    /// </summary>
    public void ThrowObject(int grasp, bool eu) => On.Player.ThrowObject_Chain((self, g, e) => self.TossObject(g, e))(this, grasp, eu);
    public bool CanIPickThisUp(PhysicalObject obj) => On.Player.CanIPickThisUp_Chain((self, o) => o != self)(this, obj);
    public float DeathByBiteMultiplier() => On.Player.DeathByBiteMultiplier_Chain(self => self.SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint ? 10f : 1f)(this);

    public bool CanPutSpearToBack => HookChain.Run<Func<Player, bool>>(canPutSpearToBackGetter, self =>
        self.spearOnBack != null && self.spearOnBack.spear == null && !self.spearOnBack.interactionLocked
        && Array.Exists(self.grasps, g => g != null && g.grabbed is Spear))(this);

    public bool CanRetrieveSpearFromBack => HookChain.Run<Func<Player, bool>>(canRetrieveSpearFromBackGetter, self =>
        self.spearOnBack != null && self.spearOnBack.spear != null && !self.spearOnBack.interactionLocked
        && Array.Exists(self.grasps, g => g == null))(this);

    public bool PlaceKarmaFlower => HookChain.Run<Func<Player, bool>>(placeKarmaFlowerGetter, self => self.SlugCatClass != SlugcatStats.Name.Red)(this);

    /// <summary>
    /// This stub only counts the jump and adds a fixed 8 to the vertical speed; in the game the
    /// jump's force and form depend on the current animation, body mode and slugcat stats.
    /// </summary>
    public void Jump()
    {
        jumps++;
        mainBodyChunk.vel.y += 8f;
    }

    public void AerobicIncrease(float f)
    {
        aerobicLevel = Mathf.Min(1f, aerobicLevel + f / 9f);
    }

    public void Blink(int frames)
    {
        blink = frames;
    }

    /// <summary>
    /// ThrownSpear has an empty body in this stub; in the game it sets up the thrown spear, such as
    /// its damage bonus, for the slugcat that throws it.
    /// </summary>
    public void ThrownSpear(Spear spear)
    {
    }

    public void TossObject(int grasp, bool eu)
    {
        if (grasps[grasp] != null) grasps[grasp].grabbed.firstChunk.vel = new Vector2(ThrowDirection * 6f, 4f);
    }

    /// <summary>
    /// This stub knows only two answers, BigOneHand for creatures and OneHand for everything else;
    /// in the game the answer depends on the object's type and can also be TwoHands, Drag or
    /// CantGrab.
    /// </summary>
    public ObjectGrabability Grabability(PhysicalObject obj) => obj is Creature ? ObjectGrabability.BigOneHand : ObjectGrabability.OneHand;

    public void SlugcatGrab(PhysicalObject obj, int graspUsed)
    {
        Grab(obj, graspUsed, 0, Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, false, true);
        if (obj is Weapon weapon) weapon.ChangeMode(Weapon.Mode.Carried);
    }

    public struct InputPackage
    {
        public int x;
        public int y;
        public bool jmp;
        public bool thrw;
        public bool pckp;
        public int downDiagonal;
    }

    public enum ObjectGrabability
    {
        CantGrab,
        OneHand,
        BigOneHand,
        TwoHands,
        Drag
    }

    public class AnimationIndex : ExtEnum<AnimationIndex>
    {
        public AnimationIndex(string value, bool register = false) : base(value, register) { }
        public static readonly AnimationIndex None = new AnimationIndex("None", true);
        public static readonly AnimationIndex BellySlide = new AnimationIndex("BellySlide", true);
        public static readonly AnimationIndex StandOnBeam = new AnimationIndex("StandOnBeam", true);
        public static readonly AnimationIndex BeamTip = new AnimationIndex("BeamTip", true);
        public static readonly AnimationIndex Flip = new AnimationIndex("Flip", true);
        public static readonly AnimationIndex ClimbOnBeam = new AnimationIndex("ClimbOnBeam", true);
    }

    public class BodyModeIndex : ExtEnum<BodyModeIndex>
    {
        public BodyModeIndex(string value, bool register = false) : base(value, register) { }
        public static readonly BodyModeIndex Default = new BodyModeIndex("Default", true);
        public static readonly BodyModeIndex Stand = new BodyModeIndex("Stand", true);
        public static readonly BodyModeIndex ZeroG = new BodyModeIndex("ZeroG", true);
        public static readonly BodyModeIndex ClimbingOnBeam = new BodyModeIndex("ClimbingOnBeam", true);
    }

    public class AbstractOnBackStick : AbstractPhysicalObject.AbstractObjectStick
    {
        public AbstractOnBackStick(AbstractPhysicalObject player, AbstractPhysicalObject spear) : base(player, spear)
        {
        }
    }

    public class NPCStats
    {
        public float H;
        public float S;
        public float L;
        public bool Dark;

        public NPCStats(Player player)
        {
            On.Player.NPCStats.ctor_Chain((self, p) =>
            {
                self.H = 0.5f;
                self.S = 0.5f;
                self.L = 0.5f;
            })(this, player);
        }
    }

    /// <summary>Holds one spear on the player's back; a completed hold of pick-up stashes or draws it.</summary>
    public class SpearOnBack
    {
        public Player owner;
        public Spear spear;
        public AbstractOnBackStick abstractStick;
        public bool increment;
        public int counter;
        public float flip;
        public bool interactionLocked;

        public SpearOnBack(Player owner)
        {
            On.Player.SpearOnBack.ctor_Chain((self, o) => { self.owner = o; })(this, owner);
        }

        public bool HasASpear => spear != null;

        public void Update(bool eu) => On.Player.SpearOnBack.Update_Chain((self, e) =>
        {
            if (self.increment)
            {
                self.counter++;
                if (self.spear != null && self.counter > 20)
                {
                    self.SpearToHand(e);
                    self.counter = 0;
                }
                else if (self.spear == null && self.counter > 20)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (self.owner.grasps[i] != null && self.owner.grasps[i].grabbed is Spear held)
                        {
                            self.SpearToBack(held);
                            self.counter = 0;
                            break;
                        }
                    }
                }
            }
            else self.counter = 0;
            if (!self.owner.input[0].pckp) self.interactionLocked = false;
            self.increment = false;
        })(this, eu);

        public void SpearToBack(Spear spr) => On.Player.SpearOnBack.SpearToBack_Chain((self, s) =>
        {
            if (self.spear != null) return;
            for (int i = 0; i < 2; i++)
                if (self.owner.grasps[i] != null && self.owner.grasps[i].grabbed == s) self.owner.ReleaseGrasp(i);
            self.spear = s;
            s.ChangeMode(Weapon.Mode.OnBack);
            self.interactionLocked = true;
            self.abstractStick = new AbstractOnBackStick(self.owner.abstractPhysicalObject, s.abstractPhysicalObject);
        })(this, spr);

        public void SpearToHand(bool eu) => On.Player.SpearOnBack.SpearToHand_Chain((self, e) =>
        {
            if (self.spear == null) return;
            int free = Array.FindIndex(self.owner.grasps, g => g == null);
            if (free < 0) return;
            self.owner.SlugcatGrab(self.spear, free);
            self.spear = null;
            self.interactionLocked = true;
            self.abstractStick?.Deactivate();
            self.abstractStick = null;
        })(this, eu);

        public void GraphicsModuleUpdated(bool actuallyViewed, bool eu) => On.Player.SpearOnBack.GraphicsModuleUpdated_Chain((self, v, e) => { })(this, actuallyViewed, eu);

        public void DropSpear()
        {
            if (spear == null) return;
            spear.ChangeMode(Weapon.Mode.Free);
            spear = null;
            abstractStick?.Deactivate();
            abstractStick = null;
        }
    }
}
