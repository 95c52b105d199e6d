/*
 * Entry point for a BepInEx Rain World mod. OnEnable only stores the logger and subscribes to
 * RainWorld.OnModsInit; once the game initialises its mods, that hook registers the options
 * interface and attaches On, IL and MonoMod Hook detours from the feature classes. The static
 * properties read ModConfig values at call time, so feature code sees the current settings. The
 * class also holds three hooks of its own: one that decides when a thrown spear opens a seed cob,
 * and two save-data constructor hooks that apply the starting glow, mark and karma-cap options.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Linq.Expressions;
using BepInEx;
using BepInEx.Logging;
using BepInEx.Bootstrap;
using MoreSlugcats;
using static RWCustom.Custom;
using MonoMod.Cil;
using Mono.Cecil.Cil;
using RWCustom;
using UnityEngine;
using HUD;
using Menu;
using Menu.Remix;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using MonoMod.RuntimeDetour;


#pragma warning disable 1591

namespace SelraTor;

/// <summary>
/// The plugin GUID is the same string as modID, which is also used to register the options
/// interface.
/// </summary>
[BepInPlugin("emeralds_features", "Emerald's Tweaks & Features", "1.0.0")]
public class Main : BaseUnityPlugin
{ 
    public static string modID = "emeralds_features";
    public static BepInEx.Logging.ManualLogSource LogSource { get; private set; }
    public static bool DebugMode = true;
    /// <summary>
    /// Static so it survives across calls to the init hook; once true, later OnModsInit calls skip
    /// attaching hooks, since a second += would make each handler run twice per call.
    /// </summary>
    public static bool isInitialized = false;
    /// <summary>
    /// Subscribes only to OnModsInit; all gameplay hooks wait until that event fires.
    /// </summary>
    public void OnEnable()
    {
        // Stored in a static property so static feature classes can log without holding a plugin
        // instance.
        LogSource = this.Logger;
        On.RainWorld.OnModsInit += RainWorldModInitHook;
    }
    //Options
    public static bool DoubleBreath => ModConfig.doubleBreath.Value;
    /// <summary>
    /// Each expression-bodied property reads the Configurable's Value on every access, so callers
    /// always get the current option rather than a copy taken at startup.
    /// </summary>
    public static bool NoBatflyGrab => ModConfig.noBatflyGrab.Value;
    public static bool BackSpearForAll => ModConfig.backSpearForAll.Value;
    public static bool MonkRep => ModConfig.monkRep.Value;

    public static bool ChadGourmand => ModConfig.chadGourmand.Value;
    public static bool ViolentSaint => ModConfig.violentSaint.Value;
    public static bool ResilientSaint => ModConfig.resilientSaint.Value;
    public static bool ThickSpearmaster => ModConfig.thickSpearmaster.Value;
    public static bool WinterCoat => ModConfig.winterCoat.Value;

    public static bool DoubleDamage => ModConfig.doubleDamage.Value;
    public static bool AcidResist => ModConfig.acidResist.Value;

    public static bool StartWithLight => ModConfig.startWithLight.Value;
    public static bool StartWithMark => ModConfig.startWithMark.Value;

    public static bool Attunement => ModConfig.attunement.Value;
    public static bool KarmicBalance => ModConfig.karmicBalance.Value;
    public static bool SpecialSpearSpawns => ModConfig.specialSpearSpawns.Value;
    public static bool SimpleBackflip => ModConfig.simpleBackflip.Value;
    public static bool FireEggThrow => ModConfig.fireEggThrow.Value;
    public static bool InfinitePoison => ModConfig.infinitePoison.Value;


    public static bool UnlimitedPassage => ModConfig.unlimitedPassage.Value;
    public static bool UnrestrictedPassage => ModConfig.unrestrictedPassage.Value;
    public static bool AlwaysShowTimer => ModConfig.alwaysShowTimer.Value;
    public static bool LeechRepellant => ModConfig.leechRepellent.Value;
    public static bool RespectfulWorms => ModConfig.respectfulWorms.Value;
    public static bool GrassImmunity => ModConfig.grassImmunity.Value;
    public static bool RotProof => ModConfig.rotProof.Value;
    public static bool StowAwake => ModConfig.stowAwake.Value;
    public static bool BreakableBarnacles => ModConfig.breakableBarnacles.Value;
    public static bool BravePups => ModConfig.bravePups.Value;
    public static bool NoGuidance => ModConfig.noGuidance.Value;
    public static bool RandomDayNight => ModConfig.randomDayNight.Value;
    public static bool RareCreatures => ModConfig.rareCreatures.Value;
    public static bool OrigTrioOverhaul => ModConfig.origTrioOverhaul.Value;


    /// <summary>
    /// The numeric options are floats except KarmaOverride, an int that the save hooks below treat
    /// as a karma cap, with 4 as a special value.
    /// </summary>
    public static float BreathMultiplier => ModConfig.breathMultiplier.Value;
    public static float RepGain => ModConfig.repGain.Value;
    public static float RepCap => ModConfig.repCap.Value;
    public static bool RepArtiPatchOnly => ModConfig.repArtiOnly.Value;
    public static float SpearDamage => ModConfig.spearDamage.Value;
    public static float RockDamage => ModConfig.rockDamage.Value;
    public static float BiteDamage => ModConfig.biteDamage.Value;
    public static int KarmaOverride => ModConfig.karmaOverride.Value;
    public static float MaxAcidBounces => ModConfig.acidBounces.Value;

    public static float SpearSpawnMultiplier => ModConfig.spearSpawnMultiplier.Value;
    public static float ExplosiveChance => ModConfig.explosiveChance.Value;
    public static float ElectricChance => ModConfig.electricChance.Value;
    public static float FireChance => ModConfig.fireChance.Value;
    public static float PoisonChance => ModConfig.poisonChance.Value;

    public static bool LockPupFlips => ModConfig.flipsPupLock.Value;
    public static bool SpawnShinyFood => ModConfig.shinyFood.Value;
    public static bool SpawnShinyTools => ModConfig.shinyTools.Value;
    public static bool SpawnShinyLizards => ModConfig.shinyLizards.Value;
    public static bool SpawnShinyCreatures => ModConfig.shinyCreatures.Value;
    /// <summary>
    /// Separate keys let up to four local players each bind their own backflip input.
    /// </summary>
    public static KeyCode Player1BackflipButton => ModConfig.player1BackflipButton.Value;
    public static KeyCode Player2BackflipButton => ModConfig.player2BackflipButton.Value;
    public static KeyCode Player3BackflipButton => ModConfig.player3BackflipButton.Value;
    public static KeyCode Player4BackflipButton => ModConfig.player4BackflipButton.Value;
    /// <summary>
    /// Calls orig first so the game finishes its own mod initialisation. SetRegisteredOI runs
    /// before the guard, so the options interface is registered on every call, while the hooks are
    /// attached only on the first.
    /// </summary>
    public void RainWorldModInitHook(On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        orig(self);
        MachineConnector.SetRegisteredOI(modID, ModConfig.instance);
        if (isInitialized) return;
        isInitialized = true;

        // General hooks
        PlayerTweaks.Initialize();
        // Each feature class attaches its own hooks in Initialize, so its handlers stay together
        // with the code they call.
        CreatureTweaks.Initialize();
        // Five On hooks on Player.SpearOnBack route the back-spear slot through TrioOverhaul:
        // construction, storing, drawing, updating and retrieving.
        On.Player.SpearOnBack.ctor += TrioOverhaul.PlayerBackSpearConstructorHook;
        On.Player.SpearOnBack.SpearToBack += TrioOverhaul.PlayerSpearToBackHook;
        On.Player.SpearOnBack.SpearToHand += TrioOverhaul.PlayerSpearToHandHook;
        On.Player.SpearOnBack.GraphicsModuleUpdated += TrioOverhaul.PlayerBackSpearGraphicsUpdateHook;
        On.Player.SpearOnBack.Update += TrioOverhaul.PlayerBackSpearUpdateHook;
        // CanPutSpearToBack is a property getter, so it is detoured with a MonoMod Hook built by
        // reflection. The handler receives the original getter and the player and returns the
        // replacement bool. The Hook object is discarded, but it is applied on construction and
        // never disposed, so it stays active.
        _ = new Hook(typeof(Player).GetProperty("CanPutSpearToBack").GetGetMethod(), (Func<Func<Player, bool>, Player, bool>)TrioOverhaul.PlayerCanPutSpearToBackHook);
        _ = new Hook(typeof(Player).GetProperty("CanRetrieveSpearFromBack").GetGetMethod(), (Func<Func<Player, bool>, Player, bool>)TrioOverhaul.PlayerCanRetrieveSpearFromBackHook);
        On.SeedCob.HitByWeapon += PopcornHitHook;

        //Rare spawns
        On.DangleFruit.ApplyPalette += RareSpawns.BlueFruitApplyPaletteHook;
        // Most rare-spawn recolours hook ApplyPalette or DrawSprites, which run when colours are
        // applied or sprites are drawn.
        On.WaterNut.ApplyPalette += RareSpawns.BubbleFruitApplyPaletteHook;
        On.SwollenWaterNut.ApplyPalette += RareSpawns.PoppedBubbleFruitApplyPaletteHook;
        On.MoreSlugcats.DandelionPeach.ApplyPalette += RareSpawns.DandelionPeachApplyPaletteHook;
        On.MoreSlugcats.GooieDuck.ApplyPalette += RareSpawns.GooieDuckApplyPaletteHook;
        On.MoreSlugcats.LillyPuck.ctor += RareSpawns.LillyPuckConstructorHook;
        On.JellyFish.ApplyPalette += RareSpawns.JellyfishApplyPaletteHook;
        On.Mushroom.ApplyPalette += RareSpawns.MushroomApplyPaletteHook;
        On.FirecrackerPlant.DrawSprites += RareSpawns.FirecrackerPlantDrawSpritesHook;
        On.KarmaFlower.ApplyPalette += RareSpawns.KarmaFlowerApplyPaletteHook;
        On.ExplosiveSpear.DrawSprites += RareSpawns.ExplosiveSpearDrawSpritesHook;
        On.ExplosiveSpear.ApplyPalette += RareSpawns.ExplosiveSpearApplyPaletteHook;
        On.MoreSlugcats.ElectricSpear.ctor += RareSpawns.ElectricSpearConstructorHook;
        On.MoreSlugcats.ElectricSpear.DrawSprites += RareSpawns.ElectricSpearDrawSpritesHook;
        On.MoreSlugcats.ElectricSpear.InitiateSprites += RareSpawns.ElectricSpearInitiateSpritesHook;
        On.MoreSlugcats.VultureMaskGraphics.GenerateColor += RareSpawns.VultureMaskGraphicsColorHook;
        On.MoreSlugcats.VultureMaskGraphics.DrawSprites += RareSpawns.VultureMaskDrawSpritesHook;
        On.FlyGraphics.ApplyPalette += RareSpawns.BatFlyApplyPaletteHook;
        On.VultureGrubGraphics.ApplyPalette += RareSpawns.VultureGrubApplyPaletteHook;
        // An IL hook rewrites the body of VultureGrubGraphics.Update instead of wrapping the whole
        // method.
        IL.VultureGrubGraphics.Update += RareSpawns.VultureGrubGraphicsUpdateILHook;
        On.HazerGraphics.ctor += RareSpawns.HazerGraphicsConstructorHook;
        On.TubeWormGraphics.ApplyPalette += RareSpawns.GrappleWormApplyPaletteHook;
        On.LanternMouse.GenerateIVars += RareSpawns.LanternMouseIVarHook;
        On.NeedleWormGraphics.ApplyPalette += RareSpawns.NoodleFlyApplyPaletteHook;
        On.EggBugGraphics.ApplyPalette += RareSpawns.EggBugApplyPaletteHook;
        On.CicadaGraphics.ApplyPalette += RareSpawns.SquidcadaApplyPaletteHook;
        On.JetFishGraphics.InitiateSprites += RareSpawns.JetFishInitiateSpritesHook;
        On.JetFishGraphics.ApplyPalette += RareSpawns.JetFishApplyPaletteHook;
        On.MoreSlugcats.YeekGraphics.CreateCosmeticAppearance += RareSpawns.YeekCreateAppearanceHook;
        On.GarbageWormGraphics.DrawSprites += RareSpawns.GarbageWormDrawSpritesHook;
        On.GarbageWormGraphics.ApplyPalette += RareSpawns.GarbageWormApplyPaletteHook;
        On.DeerGraphics.ApplyPalette += RareSpawns.RainDeerApplyPaletteHook;
        On.PoleMimicGraphics.DrawSprites += RareSpawns.PolePlantDrawSpritesHook;
        On.TentaclePlantGraphics.ApplyPalette += RareSpawns.KelpApplyPaletteHook;
        On.LizardGraphics.ctor += RareSpawns.LizardGraphicsConstructorHook;
        On.LizardGraphics.DrawSprites += RareSpawns.LizardDrawSpritesHook;
        On.LizardGraphics.ApplyPalette += RareSpawns.LizardApplyPaletteHook;
        On.LizardGraphics.HeadColor += RareSpawns.LizardHeadColorHook;
        On.LizardGraphics.DynamicBodyColor += RareSpawns.LizardDynamicColorHook;
        On.CentipedeGraphics.DrawSprites += RareSpawns.CentipedeDrawSpritesHook;
        On.CentipedeGraphics.ApplyPalette += RareSpawns.CentipedeApplyPaletteHook;
        On.DropBugGraphics.ApplyPalette += RareSpawns.DropwigApplyPaletteHook;
        On.MirosBirdGraphics.ApplyPalette += RareSpawns.MirosBirdApplyPaletteHook;
        On.SnailGraphics.ApplyPalette += RareSpawns.SnailApplyPaletteHook;
        On.BigSpiderGraphics.ApplyPalette += RareSpawns.BigSpiderApplyPaletteHook;

        On.VultureGraphics.ctor += RareSpawns.VultureGraphicsConstructorHook;
        On.VultureGraphics.DrawSprites += RareSpawns.VultureDrawSpritesHook;

        // The three mouse colour getters are detoured the same way as the spear-on-back getters,
        // each delegate taking the original getter and the MouseGraphics instance.
        _ = new Hook(typeof(MouseGraphics).GetProperty("BodyColor").GetGetMethod(),
            (Func<Func<MouseGraphics, Color>, MouseGraphics, Color>)RareSpawns.LanternMouseBodyColorHook);
        _ = new Hook(typeof(MouseGraphics).GetProperty("DecalColor").GetGetMethod(),
            (Func<Func<MouseGraphics, Color>, MouseGraphics, Color>)RareSpawns.LanternMouseAccentColorHook);
        _ = new Hook(typeof(MouseGraphics).GetProperty("EyesColor").GetGetMethod(),
            (Func<Func<MouseGraphics, Color>, MouseGraphics, Color>)RareSpawns.LanternMouseEyeColorHook);

        //Cosmetics
        On.PlayerGraphics.DrawSprites += RareSpawns.PlayerDrawSpritesHook;
        // The NPC stats constructor hook sits under cosmetics, next to the player drawing hook.
        On.Player.NPCStats.ctor += RareSpawns.SlugcatNPCStatsConstructorHook;

        //Item tweaks
        ItemTweaks.Initialize();

        // Slugsomnia
        On.RainCycle.ctor += Slugsomnia.RainCycleConstructorHook;
        // Room.Loaded gets a second handler from WorldTweaks below; with On hooks chained, each
        // handler must call orig for the other one and the game's method to run.
        On.Room.Loaded += Slugsomnia.RoomLoadedHook;
        On.Room.NowViewed += Slugsomnia.RoomViewedHook;
        IL.RoomCamera.UpdateDayNightPalette += Slugsomnia.RoomDayNightUpdateILHook;
        IL.AboveCloudsView.Update += Slugsomnia.AboveCloudsViewUpdateILHook;
        IL.RoofTopView.Update += Slugsomnia.RoofTopViewUpdateILHook;
        IL.Rainbow.Update += Slugsomnia.RainbowUpdateILHook;
        On.OverWorld.WorldLoaded += Slugsomnia.WorldLoadedHook;
        IL.AbstractCreature.InDenUpdate += Slugsomnia.CreatureInDenUpdateILHook;
        On.ArtificialIntelligence.VisualScore += Slugsomnia.AIVisualScoreHook;

        //World tweaks
        On.Room.Loaded += WorldTweaks.RoomLoadedHook;
        On.GhostWorldPresence.SpawnGhost += WorldTweaks.GhostSpawnHook;

        // The Watcher warp point update is changed through IL like the other Update rewrites.
        IL.Watcher.WarpPoint.Update += WorldTweaks.WarpPointUpdateILHook;

        //Custom game options
        On.SaveState.ctor += SaveStateConstructorHook;
        // Both save-data constructors are hooked because karma cap and starting flags are set up
        // when either object is built.
        On.DeathPersistentSaveData.ctor += PersistentSaveDataConstructorHook;

        // The GUI changes are attached last, after every gameplay hook.
        BetterGUI.Initialize();

    }
    /// <summary>
    /// orig is never called, so the game's own SeedCob.HitByWeapon logic is fully replaced. Only
    /// spears have any effect. With DLCShared, a slow spear in a blizzard room may spawn food
    /// depending on the cob's freezingCounter, any other spear opens the cob unless Spearmaster
    /// threw it. Without DLCShared, every spear opens it.
    /// </summary>
    public void PopcornHitHook(On.SeedCob.orig_HitByWeapon orig, SeedCob self, Weapon weapon)
    {
        // Guards the room and roomSettings lookups below; a null weapon or a cob not in a room
        // does nothing.
        if (weapon != null && self.room != null && self.room.roomSettings != null)
        {
            if (weapon is Spear)
            {
                if (ModManager.DLCShared)
                {
                    // A spear counts as slow here when its first chunk moves at under 20 units per
                    // frame.
                    if (self.room.roomSettings.DangerType == DLCSharedEnums.RoomRainDangerType.Blizzard && weapon.firstChunk.vel.magnitude < 20f)
                    {
                        // The roll is uniform in 0.5 to 0.8, so a freezingCounter of 0.7 succeeds
                        // when the roll is below 0.7, about (0.7 - 0.5) / 0.3 ≈ 67% of the time;
                        // at 0.5 or less it never succeeds, at 0.8 or more it always does.
                        if (UnityEngine.Random.Range(0.5f, 0.8f) < self.freezingCounter)
                        {
                            self.spawnUtilityFoods();
                        }
                    }
                    else
                    {
                        // A spear thrown by the Spearmaster slugcat leaves the cob closed; spears
                        // with no thrower, or thrown by creatures, still open it.
                        if (weapon.thrownBy != null
                            && weapon.thrownBy is Player
                            && (weapon.thrownBy as Player).slugcatStats.name == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Spear) return;
                        self.Open();
                    }
                }
                else
                {
                    self.Open();
                }
            }
        }
    }
    /// <summary>
    /// orig runs first so the fields overwritten below already hold the game's defaults.
    /// </summary>
    private void SaveStateConstructorHook(On.SaveState.orig_ctor orig, SaveState self, SlugcatStats.Name saveStateNumber, PlayerProgression progression)
    {
        orig(self, saveStateNumber, progression);

        //Actually apply starting options
        if (StartWithLight) self.theGlow = true;
        // Setting the flags only turns them on; with the option off, whatever the save already had
        // is kept.
        if (StartWithMark) self.deathPersistentSaveData.theMark = true;
        // An override of 4 is skipped for every slugcat except Artificer and Saint. For example,
        // with an override of 4, Survivor keeps its default cap, while Saint goes on to the check
        // below.
        if (KarmicBalance && (KarmaOverride != 4 || self.saveStateNumber == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Artificer || self.saveStateNumber == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint))
        {
            //Don't do it if altended artificer
            if (self.deathPersistentSaveData.karmaCap < KarmaOverride && (self.saveStateNumber != MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Artificer || !self.deathPersistentSaveData.altEnding))
            {
                // Only raises the cap, never lowers it. An Artificer save with altEnding set is
                // left alone.
                self.deathPersistentSaveData.karmaCap = KarmaOverride;
            }
        }

        //Fix a crash if played without a starting save
        if (self.kills == null) self.kills = new List<KeyValuePair<IconSymbol.IconSymbolData, int>>();
    }
    /// <summary>
    /// The same karma rule for DeathPersistentSaveData, but applied unconditionally: the cap is set
    /// even when it is lower than the game's default, and slugcat is checked for null before the
    /// name comparisons.
    /// </summary>
    private void PersistentSaveDataConstructorHook(On.DeathPersistentSaveData.orig_ctor orig, DeathPersistentSaveData self, SlugcatStats.Name slugcat)
    {
        orig(self, slugcat);
        if (KarmicBalance && slugcat != null && (KarmaOverride != 4 || slugcat == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Artificer || slugcat == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint))
        {
            // Unlike the SaveState hook, this can lower the cap. For example, an override of 2 on
            // a slugcat that starts with cap 4 leaves cap 2.
            self.karmaCap = KarmaOverride;

            //Fix betting karma slightly going over the cap
            if (self.karma > self.karmaCap)
            {
                // Keeps karma within the new cap: with karma 4 and an override of 2, karma becomes
                // 2.
                self.karma = self.karmaCap;
            }
        }
    }
}
