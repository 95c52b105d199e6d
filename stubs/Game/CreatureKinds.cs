// Stand-in for the game's creature kinds, their AI and the world's creature communities (global namespace):
// lizards, vultures, scavengers, leeches, garbage worms, the rot (DaddyCorruption) and the rest the mod names.
using System;
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public class Lizard : AirBreatherCreature
{
    public Color effectColor;
    public LizardBreedParams lizardParams = new LizardBreedParams();
    public LizardAI AI;

    public Lizard(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        // A lizard gets one body chunk in this stub, unlike the game's lizards, which have three,
        // so code that reads bodyChunks past index 0 fails here.
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 8f, 1f) };
    }

    public override void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus) =>
        On.Lizard.Violence_Chain((self, s, d, h, a, t, dmg, st) => self.BaseViolence(s, d, h, a, t, dmg, st))(this, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);

    private void BaseViolence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus) =>
        base.Violence(source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);
}

public class LizardBreedParams
{
    public Color standardColor = new Color(1f, 1f, 1f);
}

public class Vulture : Creature
{
    public Vulture(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }

    public bool IsMiros => Template.type.value == "MirosVulture";
    public bool IsKing => Template.type.value == "KingVulture";
}

public class LanternMouse : Creature
{
    public IndividualVariations iVars;

    public struct IndividualVariations
    {
        public HSLColor color;
    }

    public LanternMouse(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }

    public void GenerateIVars() => On.LanternMouse.GenerateIVars_Chain(self => { })(this);
}

public class JetFish : Creature
{
    public IndividualVariations iVars;

    public struct IndividualVariations
    {
        public float fatness;
        public int whiskers;
        public int flipper;
        public Color eyeColor;
    }

    public JetFish(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Centipede : Creature
{
    public bool Centiwing => Template.type.value == "Centiwing";
    public bool AquaCenti => Template.type.value == "AquaCenti";
    public bool Red => Template.type.value == "RedCentipede";

    public Centipede(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Leech : Creature
{
    public Creature huntPrey;

    public Leech(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }

    public override void Update(bool eu) => On.Leech.Update_Chain((self, e) => { })(this, eu);
}

public class GarbageWorm : Creature
{
    public bool grabSpears;
    public GarbageWormAI AI;

    public GarbageWorm(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Scavenger : Creature
{
    public ScavengerAI AI;
    public bool King;
    public bool Elite;

    public Scavenger(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class ArtificialIntelligence
{
    public AbstractCreature creature;
    public Tracker tracker;
    public PathFinder pathFinder;

    public ArtificialIntelligence(AbstractCreature creature, World world)
    {
        this.creature = creature;
    }

    /// <summary>
    /// lookAtPoint is ignored here, and the score is only 1 plus the bonus, clamped to 0..1 (a
    /// bonus of -0.3 gives 0.7), unlike the game, where the score depends on distance and sight.
    /// </summary>
    public float VisualScore(Vector2 lookAtPoint, float bonus) => On.ArtificialIntelligence.VisualScore_Chain((self, p, b) => Mathf.Clamp01(1f + b))(this, lookAtPoint, bonus);

    /// <summary>
    /// Always Ignores with intensity 0 in this stub, unlike the game, which reads the relationship
    /// from the creature templates.
    /// </summary>
    public CreatureTemplate.Relationship StaticRelationship(AbstractCreature otherCreature) => new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Ignores, 0f);
}

public class PathFinder
{
    public WorldCoordinate GetDestination;
}

public class Tracker
{
    public List<CreatureRepresentation> creatures = new List<CreatureRepresentation>();

    /// <summary>
    /// AddIfMissing is ignored here, so an object with no representation gives null and none is
    /// added even when the flag is true, unlike the game, which adds one when asked.
    /// </summary>
    public CreatureRepresentation RepresentationForObject(PhysicalObject obj, bool AddIfMissing) => creatures.Find(c => c.representedCreature.realizedObject == obj);

    public class CreatureRepresentation
    {
        public AbstractCreature representedCreature;
        public RelationshipTracker.DynamicRelationship dynamicRelationship;
        public int age;
        public bool VisualContact;

        public CreatureRepresentation(AbstractCreature representedCreature)
        {
            this.representedCreature = representedCreature;
        }

        /// <summary>
        /// Gives the creature's true position in this stub, unlike the game, where the guess comes
        /// from where the tracker last saw the creature.
        /// </summary>
        public WorldCoordinate BestGuessForPosition() => representedCreature.pos;
    }
}

public class RelationshipTracker
{
    public class DynamicRelationship
    {
        public Tracker.CreatureRepresentation trackerRep;
        public CreatureTemplate.Relationship currentRelationship;
        public TrackedCreatureState state;
    }

    public class TrackedCreatureState
    {
    }
}

public class GarbageWormAI : ArtificialIntelligence
{
    public GarbageWorm worm;

    public GarbageWormAI(AbstractCreature creature, World world) : base(creature, world)
    {
        worm = creature.realizedCreature as GarbageWorm;
    }

    public CreatureInterest currentInterest;
    public bool showAsAngry;
    public List<Creature> angryAt = new List<Creature>();

    public bool AngryAtCreature(Creature crit) => angryAt.Contains(crit);

    public void Update() => On.GarbageWormAI.Update_Chain(self => { })(this);

    public class CreatureInterest
    {
        public Tracker.CreatureRepresentation crit;

        public CreatureInterest(Tracker.CreatureRepresentation crit)
        {
            this.crit = crit;
        }
    }
}

public class AbstractCreatureAI
{
    public AbstractCreature parent;
    public WorldCoordinate MigrationDestination;
}

public class ScavengerAbstractAI : AbstractCreatureAI
{
    public int dontMigrate;
    public ScavengerSquad squad;

    public class ScavengerSquad
    {
        public AbstractCreature targetCreature;
        public MissionID missionType;

        public class MissionID : ExtEnum<MissionID>
        {
            public MissionID(string value, bool register = false) : base(value, register) { }
            public static readonly MissionID None = new MissionID("None", true);
            public static readonly MissionID HuntCreature = new MissionID("HuntCreature", true);
            public static readonly MissionID ProtectCreature = new MissionID("ProtectCreature", true);
        }
    }
}

public class ScavengerAI : ArtificialIntelligence
{
    public Scavenger scavenger;
    public float scared;
    public float filteredLikeB;
    public float backedByPack;
    public Tracker.CreatureRepresentation wantToTradeWith;
    public CommunicationModule communicationModule;
    public ScavengerOutpostModule outpostModule;

    public ScavengerAI(AbstractCreature creature, World world) : base(creature, world)
    {
        scavenger = creature.realizedCreature as Scavenger;
    }

    public CreatureTemplate.Relationship PlayerRelationship(RelationshipTracker.DynamicRelationship dRelation) =>
        On.ScavengerAI.PlayerRelationship_Chain((self, d) => self.StaticRelationship(d.trackerRep.representedCreature))(this, dRelation);

    /// <summary>
    /// This and the next three give fixed values in this stub (no liking, no aggression, no wish to
    /// trade, no pack leader), unlike the game, which works each out from the tracked state.
    /// </summary>
    public float LikeOfPlayer(RelationshipTracker.DynamicRelationship dRelation) => 0f;
    public float CurrentPlayerAggression(AbstractCreature player) => 0f;
    public bool DoIWantToTrade(PhysicalObject item) => false;
    public Tracker.CreatureRepresentation PackLeader() => null;

    public class ScavengerTrackState : RelationshipTracker.TrackedCreatureState
    {
        public ViolenceType taggedViolenceType = ViolenceType.None;
        public bool armed;
        public int bumpedByThisCreature;
        public int consideredWarnedCounter;
        public PhysicalObject mostValuableItem;
        public float smoothedGettingCloser;
        public float smoothedMoving;
        public float throwsTowardsThisCreature;
    }

    public class ViolenceType : ExtEnum<ViolenceType>
    {
        public ViolenceType(string value, bool register = false) : base(value, register) { }
        public static readonly ViolenceType None = new ViolenceType("None", true);
        public static readonly ViolenceType Warning = new ViolenceType("Warning", true);
        public static readonly ViolenceType NonLethal = new ViolenceType("NonLethal", true);
        public static readonly ViolenceType Lethal = new ViolenceType("Lethal", true);
    }

    public class CommunicationModule
    {
        public ScavengerAI scavAI;

        public float Utility() => 0f;

        public void EvaluateCommunicationDemand()
        {
        }
    }
}

public class ScavengerOutpostModule
{
    public float FearDebuff;

    public float LikeModifier(AbstractCreature crit) => 0f;
}

public class CreatureCommunities
{
    public GameSession session;
    public float scavengerShyness;
    /// <summary>Opinions by community (index - 1), region slot (0 is the whole world) and player.</summary>
    public float[,,] playerOpinions;

    public CreatureCommunities(GameSession session, int regions = 2, int players = 4)
    {
        this.session = session;
        _ = Watcher.WatcherEnums.CommunityID.BoxWorms; // registers the DLC's community before the table is sized
        playerOpinions = new float[CommunityID.values.Count - 1, regions + 1, players];
    }

    public void CycleTick(int cycle, SlugcatStats.Name saveStateNumber) => On.CreatureCommunities.CycleTick_Chain((self, c, n) => { })(this, cycle, saveStateNumber);

    public float LikeOfPlayer(CommunityID commID, int region, int playerNumber) =>
        On.CreatureCommunities.LikeOfPlayer_Chain((self, id, r, p) =>
            id == CommunityID.None || id.Index < 1 ? 0f : self.playerOpinions[id.Index - 1, r + 1, p])(this, commID, region, playerNumber);

    public class CommunityID : ExtEnum<CommunityID>
    {
        /// <summary>Runs the game's values below before any instance (a DLC's) is made, so they register first.</summary>
        static CommunityID() { }
        public CommunityID(string value, bool register = false) : base(value, register) { }
        public static readonly CommunityID None = new CommunityID("None", true);
        public static readonly CommunityID All = new CommunityID("All", true);
        public static readonly CommunityID Scavengers = new CommunityID("Scavengers", true);
        public static readonly CommunityID Lizards = new CommunityID("Lizards", true);
        public static readonly CommunityID Cicadas = new CommunityID("Cicadas", true);
        public static readonly CommunityID GarbageWorms = new CommunityID("GarbageWorms", true);
        public static readonly CommunityID JetFish = new CommunityID("JetFish", true);
    }
}

public class DaddyCorruption : UpdatableAndDeletable
{
    public int nibbles;

    public void BulbNibbleAtChunk(Bulb bulb, BodyChunk chunk) => On.DaddyCorruption.BulbNibbleAtChunk_Chain((self, b, c) => { self.nibbles++; })(this, bulb, chunk);

    public class Bulb
    {
        public DaddyCorruption owner;
        public BodyChunk eatChunk;

        public Bulb(DaddyCorruption owner)
        {
            this.owner = owner;
        }

        public void Update() => On.DaddyCorruption.Bulb.Update_Chain(self =>
        {
            if (self.eatChunk != null) self.owner.BulbNibbleAtChunk(self, self.eatChunk);
        })(this);
    }

    public class EatenCreature
    {
        public Creature creature;
        public float progression;

        public EatenCreature(Creature creature)
        {
            this.creature = creature;
        }

        public void Update() => On.DaddyCorruption.EatenCreature.Update_Chain(self =>
        {
            if (self.creature != null) self.progression += 0.01f;
        })(this);
    }

    public class LittleLeg : UpdatableAndDeletable
    {
        public BodyChunk grabChunk;

        public override void Update(bool eu) => On.DaddyCorruption.LittleLeg.Update_Chain((self, e) =>
        {
            if (self.grabChunk != null) self.grabChunk.vel *= 0.5f;
        })(this, eu);
    }
}

public class LizardAI : ArtificialIntelligence
{
    public float excitement;

    public LizardAI(AbstractCreature creature, World world) : base(creature, world)
    {
    }
}

public class VultureGrub : Creature
{
    public VultureGrub(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class TentaclePlant : Creature
{
    public Vector2 rootPos;

    public TentaclePlant(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Snail : Creature
{
    public Snail(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class PoleMimic : Creature
{
    public PoleMimic(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class NeedleWorm : Creature
{
    public NeedleWorm(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class MirosBird : Creature
{
    public MirosBird(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Hazer : Creature
{
    public Hazer(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Fly : Creature
{
    public Fly(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class EggBug : Creature
{
    public float hue;
    public bool FireBug;

    public EggBug(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class DropBug : Creature
{
    public DropBug(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Deer : Creature
{
    public Deer(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class Cicada : Creature
{
    public bool gender;
    public IndividualVariations iVars;

    public struct IndividualVariations
    {
        public HSLColor color;
    }

    public Cicada(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}

public class BigSpider : Creature
{
    public Color yellowCol = new Color(1f, 0.8f, 0.2f);

    public BigSpider(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
    }
}
