// Stand-in for the game's objects and creatures (global namespace): abstract entities, physical objects, body
// chunks, creatures, their templates, states and AI, the player and its back spear. Plain bodies.
using System;
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletetion;

    public virtual void Update(bool eu)
    {
    }

    public virtual void Destroy()
    {
        slatedForDeletetion = true;
    }
}

public class AbstractWorldEntity
{
    public World world;
    public WorldCoordinate pos;
    public EntityID ID;

    public AbstractWorldEntity(World world, WorldCoordinate pos, EntityID ID)
    {
        this.world = world;
        this.pos = pos;
        this.ID = ID;
    }

    public AbstractRoom Room => world?.GetAbstractRoom(pos.room);
}

public class AbstractPhysicalObject : AbstractWorldEntity
{
    public AbstractObjectType type;
    public PhysicalObject realizedObject;
    public List<AbstractObjectStick> stuckObjects = new List<AbstractObjectStick>();

    public AbstractPhysicalObject(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID) : base(world, pos, ID)
    {
        this.type = type;
        this.realizedObject = realizedObject;
    }

    public class AbstractObjectType : ExtEnum<AbstractObjectType>
    {
        public AbstractObjectType(string value, bool register = false) : base(value, register) { }
        public static readonly AbstractObjectType Creature = new AbstractObjectType("Creature", true);
        public static readonly AbstractObjectType Spear = new AbstractObjectType("Spear", true);
        public static readonly AbstractObjectType Rock = new AbstractObjectType("Rock", true);
    }

    public class AbstractObjectStick
    {
        public AbstractPhysicalObject A;
        public AbstractPhysicalObject B;

        public AbstractObjectStick(AbstractPhysicalObject A, AbstractPhysicalObject B)
        {
            this.A = A;
            this.B = B;
            A.stuckObjects.Add(this);
            B.stuckObjects.Add(this);
        }

        public void Deactivate()
        {
            A.stuckObjects.Remove(this);
            B.stuckObjects.Remove(this);
        }
    }
}

public class AbstractSpear : AbstractPhysicalObject
{
    public bool explosive;
    public bool electric;
    public int electricCharge;
    public float hue;
    public float poison;
    public float poisonHue;
    public bool stuckInWall;

    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive) : base(world, AbstractObjectType.Spear, realizedObject, pos, ID)
    {
        this.explosive = explosive;
    }
}

public class AbstractCreature : AbstractPhysicalObject
{
    public CreatureTemplate creatureTemplate;
    public CreatureState state;
    /// <summary>
    /// Left at all zeros in this stub, unlike the game's AbstractCreature, which derives a
    /// personality from the creature's ID.
    /// </summary>
    public Personality personality;
    public AbstractCreatureAI abstractAI;
    public bool voided;
    public bool lavaImmune;
    public bool HypothermiaImmune;
    public bool Winterized;

    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID) : base(world, AbstractObjectType.Creature, realizedCreature, pos, ID)
    {
        this.creatureTemplate = creatureTemplate;
        // Every creature starts with a HealthState in this stub, unlike the game, which picks the
        // kind of state by template, such as a PlayerState for a slugcat.
        state = new HealthState(this);
    }

    public Creature realizedCreature
    {
        get => realizedObject as Creature;
        set => realizedObject = value;
    }

    public bool IsVoided() => voided;

    public void InDenUpdate(int time)
    {
    }

    public struct Personality
    {
        public float sympathy;
        public float energy;
        public float bravery;
        public float nervous;
        public float aggression;
        public float dominance;
    }
}

public class CreatureState
{
    public AbstractCreature creature;
    public bool alive = true;

    public CreatureState(AbstractCreature creature)
    {
        this.creature = creature;
    }

    public bool dead => !alive;
}

public class HealthState : CreatureState
{
    public float health = 1f;

    public HealthState(AbstractCreature creature) : base(creature)
    {
    }

    public float ClampedHealth => Mathf.Clamp01(health);
}

public class PlayerState : CreatureState
{
    public int playerNumber;
    public SlugcatStats.Name slugcatCharacter;
    public bool isPup;
    public bool isGhost;

    public PlayerState(AbstractCreature crit, int playerNumber, SlugcatStats.Name slugcatCharacter, bool isGhost) : base(crit)
    {
        this.playerNumber = playerNumber;
        this.slugcatCharacter = slugcatCharacter;
        this.isGhost = isGhost;
    }
}

public class CreatureTemplate
{
    public Type type;
    public string name;
    public bool wormGrassImmune;

    public CreatureTemplate(Type type)
    {
        this.type = type;
        name = type?.value;
    }

    public class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
        public static readonly Type Slugcat = new Type("Slugcat", true);
        public static readonly Type PinkLizard = new Type("PinkLizard", true);
        public static readonly Type GreenLizard = new Type("GreenLizard", true);
        public static readonly Type BlueLizard = new Type("BlueLizard", true);
        public static readonly Type YellowLizard = new Type("YellowLizard", true);
        public static readonly Type WhiteLizard = new Type("WhiteLizard", true);
        public static readonly Type RedLizard = new Type("RedLizard", true);
        public static readonly Type BlackLizard = new Type("BlackLizard", true);
        public static readonly Type Salamander = new Type("Salamander", true);
        public static readonly Type CyanLizard = new Type("CyanLizard", true);
        public static readonly Type Scavenger = new Type("Scavenger", true);
    }

    public class Relationship
    {
        public Type type;
        public float intensity;

        public Relationship(Type type, float intensity)
        {
            this.type = type;
            this.intensity = intensity;
        }

        public Relationship Duplicate() => new Relationship(type, intensity);

        public class Type : ExtEnum<Type>
        {
            public Type(string value, bool register = false) : base(value, register) { }
            public static readonly Type DoesntTrack = new Type("DoesntTrack", true);
            public static readonly Type Ignores = new Type("Ignores", true);
            public static readonly Type Eats = new Type("Eats", true);
            public static readonly Type Afraid = new Type("Afraid", true);
            public static readonly Type Attacks = new Type("Attacks", true);
            public static readonly Type Uncomfortable = new Type("Uncomfortable", true);
            public static readonly Type Pack = new Type("Pack", true);
        }
    }
}

public class BodyChunk
{
    public PhysicalObject owner;
    public int index;
    public Vector2 pos;
    public Vector2 lastPos;
    public Vector2 vel;
    public float rad;
    public float mass;
    public bool goThroughFloors;

    public BodyChunk(PhysicalObject owner, int index, Vector2 pos, float rad, float mass)
    {
        this.owner = owner;
        this.index = index;
        this.pos = pos;
        lastPos = pos;
        this.rad = rad;
        this.mass = mass;
    }

    public void MoveFromOutsideMyUpdate(bool eu, Vector2 newPos)
    {
        pos = newPos;
        lastPos = newPos;
    }
}

public class PhysicalObject : UpdatableAndDeletable
{
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks = new BodyChunk[0];
    public GraphicsModule graphicsModule;
    public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
    public List<Appendage> appendages = new List<Appendage>();

    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject)
    {
        this.abstractPhysicalObject = abstractPhysicalObject;
        if (abstractPhysicalObject != null) abstractPhysicalObject.realizedObject = this;
    }

    public BodyChunk firstChunk => bodyChunks[0];
    public float EffectiveRoomGravity => room?.gravity ?? 1f;

    public virtual void InitiateGraphicsModule()
    {
    }

    public virtual void HitByWeapon(Weapon weapon)
    {
    }

    public class Appendage
    {
        public struct Pos
        {
            public Appendage appendage;
            public int prevSegment;
            public float distanceToNext;
        }
    }
}

public class Creature : PhysicalObject
{
    public Grasp[] grasps = new Grasp[0];
    public int stun;
    public float Submersion;
    public bool lavaContact;
    public int lavaContactCount;

    public Creature(AbstractCreature abstractCreature, World world) : base(abstractCreature)
    {
    }

    public AbstractCreature abstractCreature => abstractPhysicalObject as AbstractCreature;
    public CreatureTemplate Template => abstractCreature.creatureTemplate;
    public CreatureState State => abstractCreature.state;
    public bool dead => State != null && State.dead;
    public bool Consious => !dead && stun <= 0;
    public BodyChunk mainBodyChunk => bodyChunks[0];

    public override void Update(bool eu) => On.Creature.Update_Chain((self, e) => { })(this, eu);
    public void HypothermiaUpdate() => On.Creature.HypothermiaUpdate_Chain(self => { })(this);

    public virtual void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus) =>
        On.Creature.Violence_Chain((self, s, d, h, a, t, dmg, st) =>
        {
            // Only health drops here, by the raw damage, unlike the game, which also divides the
            // damage by the template's damage resistance and applies stun and a push from the hit.
            if (self.State is HealthState health) health.health -= dmg;
        })(this, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);

    public virtual void Stun(int st)
    {
        stun = Math.Max(stun, st);
    }

    public virtual void Die()
    {
        if (State != null) State.alive = false;
    }

    public void ReleaseGrasp(int grasp)
    {
        if (grasps[grasp] == null) return;
        grasps[grasp].grabbed.grabbedBy.Remove(grasps[grasp]);
        grasps[grasp] = null;
    }

    public virtual bool Grab(PhysicalObject obj, int graspUsed, int chunkGrabbed, Grasp.Shareability shareability, float dominance, bool overrideEquallyDominant, bool pacifying)
    {
        // Grabbing always succeeds and takes the slot in this stub, unlike the game, which checks
        // shareability and dominance against the object's other holders.
        grasps[graspUsed] = new Grasp(this, obj, graspUsed, chunkGrabbed, shareability, dominance, pacifying);
        obj.grabbedBy.Add(grasps[graspUsed]);
        return true;
    }

    public class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;
        public int graspUsed;
        public int chunkGrabbed;
        public Shareability shareability;
        public float dominance;
        public bool pacifying;

        public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed, int chunkGrabbed, Shareability shareability, float dominance, bool pacifying)
        {
            this.grabber = grabber;
            this.grabbed = grabbed;
            this.graspUsed = graspUsed;
            this.chunkGrabbed = chunkGrabbed;
            this.shareability = shareability;
            this.dominance = dominance;
            this.pacifying = pacifying;
        }

        public class Shareability : ExtEnum<Shareability>
        {
            public Shareability(string value, bool register = false) : base(value, register) { }
            public static readonly Shareability CanOnlyShareWithNonExclusive = new Shareability("CanOnlyShareWithNonExclusive", true);
            public static readonly Shareability NonExclusive = new Shareability("NonExclusive", true);
        }
    }

    public class DamageType : ExtEnum<DamageType>
    {
        public DamageType(string value, bool register = false) : base(value, register) { }
        public static readonly DamageType Blunt = new DamageType("Blunt", true);
        public static readonly DamageType Stab = new DamageType("Stab", true);
        public static readonly DamageType Bite = new DamageType("Bite", true);
        public static readonly DamageType Water = new DamageType("Water", true);
        public static readonly DamageType Explosion = new DamageType("Explosion", true);
        public static readonly DamageType Electric = new DamageType("Electric", true);
    }
}

public class AirBreatherCreature : Creature
{
    public AirBreatherCreature(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}
