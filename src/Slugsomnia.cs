/*
 * Rolls, for each cycle, whether the player overslept, what weather the cycle has and whether
 * reality is distorted, then reshapes rooms, cameras and creature AI to match.
 * RainCycleConstructorHook reseeds Unity's generator, draws the rolls into static fields and
 * restores the caller's random state. The room hooks, IL delegates, WorldLoadedHook and
 * AIVisualScoreHook all read whatever values the latest constructor call left, and RoomViewedHook
 * also clears needRefresh. RoomLoadedHook edits rain and insect settings before the original load
 * runs. RoomViewedHook edits effects, palettes and placed objects before calling the original,
 * reseeding so that every room in a cycle draws the same sequence. Text files under world/ supply
 * region palettes, overrides, blacklists and distortion settings, and they are read from disk on
 * each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MoreSlugcats;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;
using static MonoMod.Cil.ILPatternMatchingExt;
using Random = UnityEngine.Random;


namespace SelraTor;


/// <summary>
/// Every hook is a static method, and they share state through static fields. That state is per
/// process rather than per session, and each RainCycle constructor call overwrites it.
/// </summary>
public class Slugsomnia
{
    // MAIN WEATHER CONSTANTS
    private static int GracePeriod => Mathf.RoundToInt(ModConfig.gracePeriod.Value); // How many cycles you get before the mod does anything
    /// <summary>
    /// Each of these expression-bodied properties reads its config value on every access, so
    /// nothing is cached and a changed setting counts at the next read.
    /// </summary>
    public static float NightChance => ModConfig.nightChance.Value; // Gives a random value and checks if it's less than the constant - the higher the constant, the MORE likely you'll wake up late
    private static float WeatherChance => ModConfig.rainChance.Value; // Gives a random value and checks if it's less than the constant - the higher the constant, the MORE likely there's weather
    private static float RareWeatherChance => ModConfig.snowChance.Value; // Rarer weathers will use this instead of the above if they can spawn
    private static string WakeTime => ModConfig.wakeTime.Value; // MUST BE "random" OR ONE OF THE TIMES IN THE FILE

    // WEATHER PREFERENCES
    private static string PrefWeather => ModConfig.prefWeather.Value;
    /// <summary>
    /// RainEnabled is consulted only in the fallbacks that give rain or no weather. None of the
    /// enable toggles is checked when PrefWeather names a specific weather.
    /// </summary>
    private static bool RainEnabled => ModConfig.rainEnabled.Value;
    private static bool SnowEnabled => ModConfig.snowEnabled.Value;
    private static bool HeatEnabled => ModConfig.heatEnabled.Value;
    private static bool StormEnabled => ModConfig.stormEnabled.Value;
    private static bool FogEnabled => ModConfig.fogEnabled.Value;
    private static bool HailEnabled => ModConfig.hailEnabled.Value;
    /// <summary>
    /// DistortionEnabled gates only the random distortion roll. PrefWeather "distortion" turns
    /// distortion on even when this is off.
    /// </summary>
    private static bool DistortionEnabled => ModConfig.distortionEnabled.Value;

    // SETTINGS
    private static bool MusicOverride => ModConfig.musicOverride.Value;
    /// <summary>
    /// Written only by RainCycleConstructorHook. It is read by both room hooks, the three IL
    /// delegates that replace cycleLength checks, the rainbow delegate and WorldLoadedHook.
    /// </summary>
    private static bool overslept;
    /// <summary>
    /// 0 means no weather, and 1 to 6 follow the numbering listed in RainCycleConstructorHook. The
    /// room code branches on exact values and treats anything above 0 as weather. It is public and
    /// static, so any reader sees the latest cycle's value.
    /// </summary>
    public static int weatherType;
    /// <summary>
    /// Set per cycle alongside weatherType. RoomViewedHook uses it to add hue, desaturation, bloom
    /// and fairy particle effects.
    /// </summary>
    public static bool realityDistorted;
    /// <summary>
    /// Raised when a cycle is overslept and cleared either by a normal roll or by the first
    /// RoomViewedHook call that gets past its skip checks.
    /// </summary>
    private static bool needRefresh;
    private static bool spawnOverseers;
    /// <summary>
    /// Chosen only for safari cycles. RoomViewedHook seeds with safariSeed + 1, so room draws use a
    /// different seed from the cycle's own rolls but repeat from room to room.
    /// </summary>
    private static int safariSeed;

    // Decides at the start of a cycle whether you overslept, which weather the cycle has and whether reality is distorted
    public static void RainCycleConstructorHook(On.RainCycle.orig_ctor orig, RainCycle self, World world, float minutes)
    {
        // orig runs first so that the hook overwrites the constructor's sundown and day/night
        // values rather than being overwritten by them.
        orig(self, world, minutes);

        // Four cases leave the cycle plain: a story save whose cycle number is still below
        // GracePeriod, an arena session that is not safari, an active expedition with the
        // "bur-blinded" unlock, or Main.RandomDayNight off. Safari still rolls even though it is
        // an arena session, and the grace period does not apply there. For example, GracePeriod 3
        // leaves cycles 0, 1 and 2 alone.
        if ((!world.game.IsArenaSession && world.game.GetStorySession.saveState.cycleNumber < GracePeriod
                                        && !self.world.game.rainWorld.safariMode)
            || (world.game.IsArenaSession && !self.world.game.rainWorld.safariMode)
            || (ModManager.Expedition && world.game.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded"))
            || !Main.RandomDayNight)
        {
            // The three per-cycle fields are cleared so nothing from an earlier cycle carries into
            // this one. needRefresh and safariSeed keep their old values on this path.
            Main.LogSource.LogInfo("EMERALD MOD: Woke up as normal");
            overslept = false;
            weatherType = 0;
            realityDistorted = false;
            return;
        }
        // save the old seed before we pick a new one:
        Random.State stash = Random.state;  
        
        // In safari the seed is drawn with integer Random.Range, which excludes the top, so it
        // falls in 100..9999 and is stored for RoomViewedHook. Story cycles instead seed from the
        // session with argument 1, while RoomViewedHook uses 2.
        if (self.world.game.rainWorld.safariMode)
        {
            safariSeed = Random.Range(100, 10000);
            Random.InitState(safariSeed);
        }
        else
            world.game.GetStorySession.SetRandomSeedToCycleSeed(1);
        
        // All three rolls are drawn right after seeding and before any other draw, so their values
        // stay fixed whatever happens later. roll1 decides oversleeping, roll2 weather and roll3
        // distortion.
        float roll1 = Random.value;
        float roll2 = Random.value;
        float roll3 = Random.value;

        // With theGlow the full NightChance applies; without it the chance is divided by 2.5, so
        // NightChance 0.5 gives 50% and 20%. The ?. comparison treats a missing story session as
        // having no glow. A positive maxPreTimer blocks oversleeping whatever the roll.
        if (((roll1 < NightChance &&  world.game.GetStorySession?.saveState.theGlow == true) ||
            (roll1 < NightChance / 2.5f && world.game.GetStorySession?.saveState.theGlow != true)) &&
            self.maxPreTimer <= 0)
        {
            // needRefresh makes the first qualifying RoomViewedHook call ask cameras[0] to redo
            // its day/night lighting for the late start.
            overslept = true;
            needRefresh = true;

            // Sundown falls between a third and two thirds of the cycle, truncated to int. For
            // example, cycleLength 24000 gives a start between 7920 and 15840.
            self.sunDownStartTime = (int) Mathf.Lerp(self.cycleLength * 0.33f, self.cycleLength * 0.66f, Random.value);
            
            // Only these six names set a counter. Any other non-"random" value leaves
            // dayNightCounter at whatever the constructor set.
            if (WakeTime != "random") {
                // Each named wake time maps to one fixed counter value, rising from 1460 for
                // "afternoon" to 2540 for "night".
                if (WakeTime == "afternoon") self.dayNightCounter = 1460;
                else if (WakeTime == "evening") self.dayNightCounter = 1750;
                else if (WakeTime == "sunset") self.dayNightCounter = 1845;
                else if (WakeTime == "dusk") self.dayNightCounter = 1940;
                else if (WakeTime == "twilight") self.dayNightCounter = 2290;
                else if (WakeTime == "night") self.dayNightCounter = 2540;
            } else {
                // "random" spreads the start evenly over the same span as the named times.
                // Random.value 0.5 gives 2000, and the int cast truncates any fraction.
                self.dayNightCounter = (int) Mathf.Lerp(1460, 2540, Random.value);
            }
            

            Main.LogSource.LogInfo("EMERALD MOD: Woke up late; You overslept!");
            Main.LogSource.LogInfo("EMERALD MOD: Starting Time Is " + self.dayNightCounter);
        }
        else
        {
            // Clearing needRefresh here stops a refresh request left by an earlier overslept cycle
            // from reaching a normal one.
            overslept = false;
            needRefresh = false;
            Main.LogSource.LogInfo("EMERALD MOD: Woke up as normal");
        }

        // The weather checks below compare this value from ZenveMex.SlugcatWorldType against 2 and
        // 3: both block rain, snow and heat, and 3 also blocks hail. Outside story mode the
        // null-propagated session passes null to the call.
        int worldType = ZenveMex.SlugcatWorldType(self.world.game.GetStorySession?.saveStateNumber);

        // With WeatherChance 0.4, a roll2 of 0.39 gives weather and 0.4 gives none.
        if (roll2 < WeatherChance) {
            // When weather rolls, a named preference is forced. "random" and "distortion" fall
            // through to the random pool. A preference that the world type rules out, or an
            // unknown name, gives no weather rather than a substitute.
            if (PrefWeather != "random" && PrefWeather != "distortion") {
                if (PrefWeather == "rain" && worldType != 2 && worldType != 3) weatherType = 1;
                else if (PrefWeather == "snow" && worldType != 2 && worldType != 3) weatherType = 2;
                else if (PrefWeather == "heat" && worldType != 2 && worldType != 3) weatherType = 3;
                else if (PrefWeather == "thunder") weatherType = 4;
                else if (PrefWeather == "foggy") weatherType = 5;
                else if (PrefWeather == "hail" && worldType != 3) weatherType = 6;
                else weatherType = 0;
            } else {
            // 1 = Rain
            // 2 = Snow
            // 3 = Heat
            // 4 = Thunderstorm
            // 5 = Fog
            // 6 = Hail
            if (Random.value < RareWeatherChance)
            {
                // Rain (1) is never in this list. It only comes from the fallbacks below, which
                // give snow in world type 3 and elsewhere rain, or no weather with rain off.
                List<int> possibleTypes = new List<int>();
                // Each enabled weather that fits the world type joins the pool, and one is picked
                // with equal odds. For example, world type 2 with storm, fog and hail enabled
                // gives {4, 5, 6}, and integer Random.Range(0, 3) picks index 0, 1 or 2.
                if (SnowEnabled && worldType != 2 && worldType != 3) 
                    possibleTypes.Add(2);
                if (HeatEnabled && worldType != 2 && worldType != 3)
                    possibleTypes.Add(3);
                if (StormEnabled)
                    possibleTypes.Add(4);
                if (FogEnabled)
                    possibleTypes.Add(5);
		        if (HailEnabled && worldType != 3)
                    possibleTypes.Add(6);

                // An empty pool, because every rare weather is off or ruled out, drops to the same
                // common outcome as a failed rare roll.
                if (possibleTypes.Count == 0)
                {
                    if (worldType == 3)
                        weatherType = 2;
                    else
                        weatherType = RainEnabled ? 1 : 0;
                }
                else
                    weatherType = possibleTypes[Random.Range(0, possibleTypes.Count)];
            }
            else
            {
			    // SnowEnabled is not checked here, so world type 3 gets snow on the common path
			    // even when snow is switched off.
			    if (worldType == 3)
                    weatherType = 2;
                else
                    weatherType = RainEnabled ? 1 : 0;
            }
            }
        }
        else
            weatherType = 0;

        // Distortion is rolled independently of weather at a tenth of RareWeatherChance, so 0.3
        // gives 3%, and it can stack with any weatherType. PrefWeather "distortion" forces it even
        // with DistortionEnabled off.
        if ((DistortionEnabled && roll3 < RareWeatherChance / 10) || PrefWeather == "distortion")
        {
            realityDistorted = true;
            spawnOverseers = true;
        }
        else
            realityDistorted = false;

        // Restoring the stashed state gives the game back its own random sequence, so reseeding
        // for these rolls leaves draws elsewhere as they were.
        Random.state = stash;
    }
    
    // Adjusts room rain and insect populations for snow and heat weather
    public static void RoomLoadedHook(On.Room.orig_Loaded orig, Room self)
    {

        // && binds tighter than ||, so the room loads unmodified when nothing changed this cycle
        // or when the region is WTDA or WTDB. Oversleeping or distortion alone gets past this
        // check, but only weather types 2 and 3 edit anything below.
        if (!overslept && weatherType <= 0 && !realityDistorted ||
            self.world.region.name == "WTDA" || self.world.region.name == "WTDB")
        {
            orig(self);
            return;
        }

        // The region check above already reads self.world. This check covers rooms loaded without
        // a game, which the world type lookup below needs.
        if (self.game == null)
        {
            orig(self);
            return;
        }

        int worldType = ZenveMex.SlugcatWorldType(self.game.GetStorySession?.saveStateNumber);

        // The danger type comes from the room's settings file when that file names one, otherwise
        // from the parent settings.
        RoomRain.DangerType worldDangerType = GetDangerTypeFromFile(self);
        
        // Snow turns the room's rain into a blizzard and weakens heavy flooding rain
        if (weatherType == 2 && worldDangerType != RoomRain.DangerType.None && self.roomSettings.RainIntensity != 0f &&
            !self.abstractRoom.shelter && worldType != 3)
        {
            // Heavy flood rain is cut: 0.8 under Flood becomes 0.4, and 0.9 under FloodAndRain
            // becomes 0.81, while lighter rain is kept. Every qualifying room then becomes a
            // Blizzard, which orig loads with the new type because it runs last.
            if (self.roomSettings.RainIntensity > 0.5f && worldDangerType == RoomRain.DangerType.Flood)
                self.roomSettings.RainIntensity *= 0.5f;
            else if (self.roomSettings.RainIntensity > 0.75f && worldDangerType == RoomRain.DangerType.FloodAndRain)
                self.roomSettings.RainIntensity *= 0.9f;
            self.roomSettings.DangerType = DLCSharedEnums.RoomRainDangerType.Blizzard;
        }

        // Heat wave removes humidity and increases insectoid populations
        else if (weatherType == 3)
        {
            // A heat wave halves any nonzero rain intensity in every room, shelters included; 0.6
            // becomes 0.3.
            if (self.roomSettings.RainIntensity != 0f)
                self.roomSettings.RainIntensity *= 0.5f;
            // Only the listed insect effect types are boosted: amounts below 0.45 by 1.5 and
            // others by 1.2, clamped to 1. For example, 0.3 becomes 0.45 and 0.9 becomes 1.08,
            // then 1.
            for (int j = 0; j < self.roomSettings.effects.Count; j++)
            {
                RoomSettings.RoomEffect.Type type = self.roomSettings.effects[j].type;
                if (type == RoomSettings.RoomEffect.Type.Ant ||
                    type == RoomSettings.RoomEffect.Type.Beetle ||
                    type == RoomSettings.RoomEffect.Type.FireFlies ||
                    type == RoomSettings.RoomEffect.Type.Flies ||
                    type == RoomSettings.RoomEffect.Type.Moth ||
                    type == RoomSettings.RoomEffect.Type.RedSwarmer ||
                    type == RoomSettings.RoomEffect.Type.RockFlea ||
                    type == RoomSettings.RoomEffect.Type.TinyDragonFly ||
                    type == RoomSettings.RoomEffect.Type.Wasp)
                {
                    if (self.roomSettings.effects[j].amount < 0.45f)
                        self.roomSettings.effects[j].amount = Mathf.Clamp01(self.roomSettings.effects[j].amount * 1.5f);
                    else
                        self.roomSettings.effects[j].amount = Mathf.Clamp01(self.roomSettings.effects[j].amount * 1.2f);
                }
            }
            for (int m = 0; m < self.roomSettings.placedObjects.Count; m++)
            {
                PlacedObject.Type type = self.roomSettings.placedObjects[m].type;
                // InsectGroup density grows by 1.5 below 0.45 and by 1.3 above, clamped; 0.8
                // becomes 1.04, then 1. The as-cast expects every InsectGroup object to carry
                // InsectGroupData.
                if (type == PlacedObject.Type.InsectGroup)
                {
                    if ((self.roomSettings.placedObjects[m].data as PlacedObject.InsectGroupData).density < 0.45f)
                        (self.roomSettings.placedObjects[m].data as PlacedObject.InsectGroupData).density = Mathf.Clamp01((self.roomSettings.placedObjects[m].data as PlacedObject.InsectGroupData).density * 1.5f);
                    else
                        (self.roomSettings.placedObjects[m].data as PlacedObject.InsectGroupData).density = Mathf.Clamp01((self.roomSettings.placedObjects[m].data as PlacedObject.InsectGroupData).density * 1.3f);
                }
            }
        }
        // orig runs after the edits so the room loads with the changed rain, danger type and
        // insect settings.
        orig(self);
    }
    
    // Prevents RainCycle from messing with me over daynight and makes weather look better
    public static void RoomViewedHook(On.Room.orig_NowViewed orig, Room self)
    {
        // With RandomDayNight off, nothing is touched, not even the drone floor below.
        if (!Main.RandomDayNight)
        {
            orig(self);
            return;
        }

        // MusicOverride raises a quiet background drone to a floor of 0.2 in shelters and 0.3
        // elsewhere, and never touches gates. It runs before the no-change check, so it also
        // applies on plain cycles; for example, 0.1 in a normal room becomes 0.3.
        if (self.roomSettings.BkgDroneVolume < (self.abstractRoom.shelter ? 0.2f : 0.3f) && !self.abstractRoom.gate && MusicOverride) self.roomSettings.BkgDroneVolume = self.abstractRoom.shelter ? 0.2f : 0.3f;
        // This uses the same skip rule as RoomLoadedHook: no oversleep, weather or distortion, or
        // the region is WTDA or WTDB.
        if (!overslept && weatherType <= 0 && !realityDistorted ||
            self.world.region.name == "WTDA" || self.world.region.name == "WTDB")
        {
            orig(self);
            return;
        }

        // needRefresh is set when a cycle is overslept and cleared here. It makes the first camera
        // redo its day/night lighting once.
        if (needRefresh)
        {
            // The request sits after the skip check, so a skipped room leaves it pending for the
            // next room that qualifies.
            self.game.cameras[0].dayNightNeedsRefresh = true;
            needRefresh = false;
        }

        // These are starting values that GetRegionSettings may overwrite from region files.
        // Without a matching entry, the room keeps its own palette and these fixed dusk and night
        // numbers.
        int palette = self.roomSettings.Palette;
        int duskPalette = 9108;
        int darkPalette = 9900;

        // These local copies of the room's look are adjusted by the branches below and written
        // back together just before orig. The early exit for disabled regions writes back only
        // clouds and grime.
        float clouds = self.roomSettings.Clouds;
        float drips = self.roomSettings.CeilingDrips;
        float grime = self.roomSettings.Grime;
        bool wetTerrain = self.roomSettings.wetTerrain;
        int worldType = ZenveMex.SlugcatWorldType(self.game.GetStorySession?.saveStateNumber);
        RoomRain.DangerType worldDangerType = GetDangerTypeFromFile(self);
        // World types -1, 2, 3 and 5 keep their palettes under weather, because the weather
        // branches skip GetRegionSettings and ApplyDualPalettes for them.
        bool noWeatherPalette = worldType == -1 || worldType == 2 || worldType == 3 || worldType == 5;
        // keepClouds reduces to: no rain intensity, or a Lightning effect present, or weather
        // disabled for the region through IsRoomAllowed(self, 3). When it is true, no branch
        // raises clouds. For example, RainIntensity 0.5 with no lightning in an allowed region
        // gives false.
        bool keepClouds = !(self.roomSettings.RainIntensity > 0f &&
                        !(self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Lightning) > 0f)) ||
                      !IsRoomAllowed(self, 3);

        // KILL THE BLINDS
        if (overslept && (!ModManager.Expedition || !self.game.world.game.rainWorld.ExpeditionMode || !Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded")) &&
            IsRoomAllowed(self, 0) && worldType != 5)
        {
            // Get region palette settings and apply fading adjustments
            GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);

            // Add night lighting, or update it if the room already has it
            bool hasDayNight = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) > 0f;
            // The oversleep block runs only without the "bur-blinded" expedition unlock, in
            // palette-allowed rooms, and outside world type 5. A room without day/night gets the
            // DayNight effect at 0.96 and a DayNightSettings object holding the chosen palettes.
            // Clouds are raised to at least 0.875 unless keepClouds, and grime to at least 0.1, so
            // clouds at 0.5 become 0.875.
            if (!hasDayNight)
            {
                var roomEffect = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.DayNight, 0.96f);
                var placedObject = new PlacedObject(PlacedObject.Type.DayNightSettings,
                    new PlacedObject.DayNightData(null)
                    {
                        duskPalette = duskPalette,
                        nightPalette = darkPalette
                    });
                self.roomSettings.effects.Add(roomEffect);
                self.roomSettings.placedObjects.Add(placedObject);

                clouds = clouds < 0.875f && !keepClouds ? 0.875f : clouds;
                grime = grime < 0.1f ? 0.1f : grime;
            }
            else if (hasDayNight)
            {
                // A room that already has day/night is forced to 0.96, and only its first
                // DayNightSettings object gets the new palettes because of the break.
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.DayNight).amount = 0.96f;
                for (int k = 0; k < self.roomSettings.placedObjects.Count; k++)
                {
                    if (self.roomSettings.placedObjects[k].type == PlacedObject.Type.DayNightSettings)
                    {
                        (self.roomSettings.placedObjects[k].data as PlacedObject.DayNightData).duskPalette =
                            duskPalette;
                        (self.roomSettings.placedObjects[k].data as PlacedObject.DayNightData).nightPalette =
                            darkPalette;
                        break;
                    }
                }
            }

            // This call sits inside the oversleep block, so the main palette changes even on a
            // cycle without weather.
            ApplyDualPalettes(self, palette);
        }

        // Every viewed room reseeds the same way, so within one cycle each room draws the same
        // sequence, for example the same hueVal. The sequence differs only where a condition
        // changes how many draws happen. The caller's state is restored on both exits below.
        Random.State prevState = Random.state;
        if (self.world.game.rainWorld.safariMode)
            Random.InitState(safariSeed + 1);
        else
            self.world.game.GetStorySession.SetRandomSeedToCycleSeed(2);


        // Distortions
        if (realityDistorted)
        {
            // Add base distortions
            bool hueEffect = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Hue) > 0f;
            bool desatEffect = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation) > 0f;
            bool bloomEffect = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Bloom) > 0f;
            bool fairyEffect = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.FairyParticles) > 0f;

            float hueVal = Mathf.Lerp(0.05f, 0.95f, Random.value);
            float bloomVal = Mathf.Lerp(0.05f, 0.25f, Random.value);
            // Fairy density grows with camera count: with a base of 0.1 and 6 cameras the factor
            // is 1.98, giving 0.198. Rooms with three or fewer cameras use a factor of 1.
            float fairyVal =
                Mathf.Clamp01(Mathf.Lerp(0.05f, 0.15f, Random.value) *
                              Mathf.Max(self.cameraPositions.Length * 0.33f, 1));
            float fairyColVal = Mathf.Lerp(0, 0.9f, Random.value);
            // A second value is drawn only when the first is below 0.5, so this coin shifts every
            // later draw in the room by one.
            float colSatVal = Random.value < 0.5f ? Mathf.Lerp(0.5f, 1, Random.value) : 1;
            float rotRateVal = Mathf.Lerp(1, 5, Random.value);

            // A missing Hue effect is added at hueVal, and an existing one ends up at hueVal too,
            // so the hue always follows this cycle's roll.
            if (!hueEffect)
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Hue, hueVal));
            else if (hueEffect)
            {
                float hueCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Hue);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Hue).amount = hueCheck != hueVal ? hueVal : hueCheck;
            }

            // Desaturation ends at 0.5 or above: it is added at 0.5 or raised to that, never
            // lowered.
            if (!desatEffect)
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Desaturation, 0.5f));
            else if (desatEffect)
            {
                float desatCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Desaturation).amount =
                    desatCheck < 0.5f ? 0.5f : desatCheck;
            }

            // New bloom is skipped in gates and in VoidMelt rooms. When it is added, cameras[0] is
            // switched to the Bloom full-screen shader with its alpha set to the new amount.
            if (!bloomEffect && self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.VoidMelt) <= 0f &&
                !self.abstractRoom.gate)
            {
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Bloom, bloomVal));
                            self.game.cameras[0].SetUpFullScreenEffect("Bloom");
                            self.game.cameras[0].fullScreenEffect.shader = self.game.rainWorld.Shaders["Bloom"];
                            self.game.cameras[0].lightBloomAlphaEffect = RoomSettings.RoomEffect.Type.Bloom;
                            self.game.cameras[0].lightBloomAlpha = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Bloom);
            }
            else if (bloomEffect)
            {
                // An existing bloom is only raised to bloomVal, never lowered.
                float bloomCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Bloom);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Bloom).amount =
                    bloomCheck < bloomVal ? bloomVal : bloomCheck;
            }

            // Fairy particles are added outside shelters and gates with a random sprite. Rotation
            // stops on a one-in-ten roll, which is always drawn, and for the star, dandelion and
            // leaf sprites. Oversleeping narrows the hue band from 0.1 to 0.05 and caps lightness
            // at 0.5.
            if (!fairyEffect && !self.abstractRoom.shelter && !self.abstractRoom.gate)
            {
                PlacedObject.FairyParticleData.SpriteType[] fairyTypes =
                {
                    PlacedObject.FairyParticleData.SpriteType.Star_Thin,
                    PlacedObject.FairyParticleData.SpriteType.Star_Thick,
                    PlacedObject.FairyParticleData.SpriteType.Bubble_Thin,
                    PlacedObject.FairyParticleData.SpriteType.Circle,
                    PlacedObject.FairyParticleData.SpriteType.Pixel,
                    PlacedObject.FairyParticleData.SpriteType.Dandelion,
                    PlacedObject.FairyParticleData.SpriteType.Leaf,
                    PlacedObject.FairyParticleData.SpriteType.Glyph,
                    PlacedObject.FairyParticleData.SpriteType.AncientGlyph
                };
                PlacedObject.FairyParticleData.SpriteType fairyType = fairyTypes[Random.Range(0, fairyTypes.Length)];
                if (Random.value < 0.1f || fairyType == PlacedObject.FairyParticleData.SpriteType.Star_Thin ||
                    fairyType == PlacedObject.FairyParticleData.SpriteType.Star_Thick ||
                    fairyType == PlacedObject.FairyParticleData.SpriteType.Dandelion ||
                    fairyType == PlacedObject.FairyParticleData.SpriteType.Leaf) rotRateVal = 0f;

                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.FairyParticles,
                    fairyVal));
                self.roomSettings.placedObjects.Add(new PlacedObject(PlacedObject.Type.FairyParticleSettings,
                    new PlacedObject.FairyParticleData(null)
                    {
                        spriteType = fairyType,
                        colorHmin = fairyColVal,
                        colorHmax = fairyColVal + (overslept ? 0.05f : 0.1f), colorSmin = colSatVal,
                        colorSmax = colSatVal,
                        colorLmax = overslept ? 0.5f : 1f,
                        rotationRate = rotRateVal
                    }));
            }
            else if (fairyEffect)
            {
                // An existing fairy effect is raised to fairyVal. Every FairyParticleSettings
                // object gets the new hue band, since this loop has no break, and when overslept
                // its maximum lightness is pulled down to its minimum.
                float fairyCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.FairyParticles);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.FairyParticles).amount =
                    fairyCheck < fairyVal ? fairyVal : fairyCheck;
                for (int j = 0; j < self.roomSettings.placedObjects.Count; j++)
                {
                    if (self.roomSettings.placedObjects[j].type == PlacedObject.Type.FairyParticleSettings)
                    {
                        (self.roomSettings.placedObjects[j].data as PlacedObject.FairyParticleData).colorHmin =
                            fairyColVal;
                        (self.roomSettings.placedObjects[j].data as PlacedObject.FairyParticleData).colorHmax =
                            fairyColVal + (overslept ? 0.05f : 0.1f);
                        if (overslept)
                        {
                            (self.roomSettings.placedObjects[j].data as PlacedObject.FairyParticleData).colorLmax =
                                (self.roomSettings.placedObjects[j].data as PlacedObject.FairyParticleData).colorLmin;
                        }
                    }
                }
            }
        }

        // Non-gate rooms in regions listed in disable_weather stop here, after the oversleep and
        // distortion edits; drips and wetTerrain keep their room values. Gates always go on to the
        // weather code.
        if (!self.abstractRoom.gate && !IsRoomAllowed(self, 3))
        {
            Random.state = prevState;
            self.roomSettings.Clouds = clouds;
            self.roomSettings.Grime = grime;
            orig(self);
            return;
        }

        // Weather rooms that already have day/night get their DayNight amount set to 0.96 and the
        // palettes of their first DayNightSettings object refreshed for the weather.
        if (weatherType > 0 && !noWeatherPalette &&
            self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) > 0f)
        {
            self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.DayNight).amount = 0.96f;
            for (int j = 0; j < self.roomSettings.placedObjects.Count; j++)
            {
                if (self.roomSettings.placedObjects[j].type == PlacedObject.Type.DayNightSettings)
                {
                    // GetRegionSettings reads the region file inside the loop, but only once
                    // because the loop breaks after the first match.
                    GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                    (self.roomSettings.placedObjects[j].data as PlacedObject.DayNightData).duskPalette =
                        duskPalette;
                    (self.roomSettings.placedObjects[j].data as PlacedObject.DayNightData).nightPalette =
                        darkPalette;
                    break;
                }
            }
        }

        // Add rain/weather to room
        if (weatherType == 1) // Rain Weather
        {
            // Both values are drawn even when unused, which keeps later draws aligned across
            // rooms.
            bool hasLightRain = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain) > 0f;
            float rainVal = Mathf.Lerp(0.3f, 0.7f, Random.value);
            float rareVal = Mathf.Lerp(0.15f, 1f, Random.value);

            // FloodAndRain rooms get 80% of the rain, so 0.5 becomes 0.4.
            if (worldDangerType == RoomRain.DangerType.FloodAndRain) rainVal *= 0.8f;

            // LightRain is added only to rooms whose danger type is neither None nor Flood,
            // outside shelters and gates, and not weather-blacklisted. An existing LightRain is
            // only raised.
            if (!hasLightRain && worldDangerType != RoomRain.DangerType.None && worldDangerType != RoomRain.DangerType.Flood && !self.abstractRoom.shelter && !self.abstractRoom.gate && IsRoomAllowed(self, 1))
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.LightRain,
                    rainVal));
            else if (hasLightRain)
            {
                float rainCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.LightRain).amount =
                    rainCheck < rainVal ? rainVal : rainCheck;
            }

            // This optional gloom overlay has chance Lerp(0, 0.66, RareWeatherChance), so 0.5
            // gives 33%. With RareWeatherChance 0 no value is drawn at all, and only rooms with
            // rain intensity outside shelters qualify.
            if (RareWeatherChance > 0f && Random.value < Mathf.Lerp(0, 0.66f, RareWeatherChance) &&
                self.roomSettings.RainIntensity > 0f && !self.abstractRoom.shelter)
            {
                bool fogCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog) > 0f;
                bool darkCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness) > 0f;
                bool desatCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation) > 0f;

                // Dry or flood-only rooms get half strength and FloodAndRain rooms three quarters,
                // so rareVal 0.8 becomes 0.4 or 0.6.
                if (worldDangerType == RoomRain.DangerType.None || worldDangerType == RoomRain.DangerType.Flood)
                    rareVal *= 0.5f;
                else if (worldDangerType == RoomRain.DangerType.FloodAndRain)
                    rareVal *= 0.75f;

                // Fog is added only when no sky bloom, lightning, light burn or void melt effect
                // is present. An existing fog is raised to rareVal.
                if (!fogCheck && self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyAndLightBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Lightning) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightBurn) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.VoidMelt) <= 0f)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Fog,
                        rareVal));
                else if (fogCheck)
                {
                    float fogAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Fog).amount =
                        fogAmount < rareVal ? rareVal : fogAmount;
                }

                // Darkness follows at a fifth and desaturation at half of rareVal, each added or
                // raised; rareVal 0.6 gives 0.12 and 0.3.
                if (!darkCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Darkness,
                        rareVal * 0.2f));
                else if (darkCheck)
                {
                    float darkAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Darkness).amount =
                        darkAmount < rareVal * 0.2f ? rareVal * 0.2f : darkAmount;
                }

                if (!desatCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(
                        RoomSettings.RoomEffect.Type.Desaturation, rareVal * 0.5f));
                else if (desatCheck)
                {
                    float desatAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Desaturation).amount =
                        desatAmount < rareVal * 0.5f ? rareVal * 0.5f : desatAmount;
                }
            }

            // Clouds go to full unless keepClouds. Drips move slightly toward 1 and zero drips
            // stay zero; drips 0.4 with rainVal 0.5 gives 0.4 + 0.6 × 0.05 = 0.43.
            clouds = !keepClouds ? 1f : clouds;
            drips = drips != 0 ? Mathf.Lerp(drips, 1f, (rainVal * 0.1f)) : drips;
            wetTerrain = true;

            // The rain palette offsets come from GetRegionSettings, and world types in
            // noWeatherPalette keep their palette.
            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }
        else if (weatherType == 2) // Snow Weather
        {
            bool hasColdness = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Coldness) > 0f;
            float snowVal = Mathf.Lerp(0.2f, 0.6f, Random.value);
            // Wind rises with snow. snowVal 0.25 draws wind between 0 and 0.2, 0.45 between 0.45
            // and 0.6, and 0.5 or more between 0.65 and 1.
            float windVal = Mathf.Lerp(
                (snowVal >= 0.5f ? 0.65f :
                    snowVal >= 0.4f ? 0.45f :
                    snowVal >= 0.3f ? 0.15f : 0f),
                (snowVal < 0.3f ? 0.2f :
                    snowVal < 0.4f ? 0.4f :
                    snowVal < 0.5f ? 0.6f : 1f),
                Random.value);
            float rareVal = Mathf.Lerp(0.15f, 1f, Random.value);
            // rareBool is drawn up front and does two things: it blocks the LightBurn step and
            // turns on the gloom overlay. Its chance is 0.4 × RareWeatherChance, so 0.5 gives 20%.
            bool rareBool = Random.value < Mathf.Lerp(0, 0.4f, RareWeatherChance);

            if (worldDangerType == RoomRain.DangerType.Flood || worldDangerType == RoomRain.DangerType.FloodAndRain)
            {
                snowVal *= 0.5f;
                windVal *= 0.5f;
            }

            // New cold is added only to rooms with a danger type and rain intensity, outside
            // shelters and gates, and never in world type 3.
            if (!hasColdness && worldDangerType != RoomRain.DangerType.None && self.roomSettings.RainIntensity > 0f &&
                !self.abstractRoom.shelter && !self.abstractRoom.gate && worldType != 3)
            {
                // Sky-view rooms scale snow and wind by their rain intensity clamped to 0.1..1.
                // Intensity 0.5 halves both, and 0.05 cuts them to a tenth.
                if (self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.AboveCloudsView) > 0f ||
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.RoofTopView) > 0f)
                {
                    snowVal *= Mathf.Clamp(self.roomSettings.RainIntensity, 0.1f, 1f);
                    windVal *= Mathf.Clamp(self.roomSettings.RainIntensity, 0.1f, 1f);
                }

                // Coldness is added at full strength together with a ColdRoom object in the room.
                var cold = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Coldness, 1f);
                self.AddObject(new ColdRoom(self));
                self.roomSettings.effects.Add(cold);

                // Snow sources need snowVal above zero, a danger type other than Flood, and a room
                // that is not weather-blacklisted.
                if (snowVal > 0f &&
                    worldDangerType != RoomRain.DangerType.Flood &&
                    IsRoomAllowed(self, 1))
                {
                    // More than 182 tiles in either dimension counts as big. Big rooms spread snow
                    // over three sources: two at 25% and 75% along the room's diagonal with 0.66
                    // of the values, and a centre source at 0.9 of that. For example, snowVal 0.5
                    // gives 0.33 at each side and 0.297 in the centre.
                    bool bigRoom = self.TileWidth > 182 || self.TileHeight > 182;
                    bool hasBurn = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightBurn) > 0f;
                    // The placed object goes into the room settings, and its data's Rad gives the
                    // radius of every runtime SnowSource. The runtime sources take intensity,
                    // noisiness and shape directly.
                    var placedSnowSource = new PlacedObject(PlacedObject.Type.SnowSource,
                        new PlacedObject.SnowSourceData(null) { handlePos = new Vector2(1100f, 1100f) });
                    if (bigRoom)
                    {
                        snowVal *= 0.66f;
                        windVal *= 0.66f;

                        // Add extra spawn points to prevent flurries being so small
                        for (int j = 0; j < 2; j++)
                        {
                            float mult = j == 0 ? 0.25f : 0.75f;
                            var snowSource = new SnowSource(Vector2.Lerp(Vector2.zero,
                                new Vector2(self.PixelWidth, self.PixelHeight), mult));
                            self.AddObject(snowSource);
                            snowSource.rad = (placedSnowSource.data as PlacedObject.SnowSourceData).Rad;
                            snowSource.intensity = snowVal;
                            snowSource.noisiness = windVal;
                            snowSource.shape = PlacedObject.SnowSourceData.Shape.None;
                        }
                    }

                    var extraSnowSource = new SnowSource(Vector2.Lerp(Vector2.zero,
                        new Vector2(self.PixelWidth, self.PixelHeight), 0.5f));
                    self.AddObject(extraSnowSource);
                    extraSnowSource.rad = (placedSnowSource.data as PlacedObject.SnowSourceData).Rad;
                    extraSnowSource.intensity = bigRoom ? snowVal * 0.9f : snowVal;
                    extraSnowSource.noisiness = windVal;
                    extraSnowSource.shape = PlacedObject.SnowSourceData.Shape.None;
                    self.roomSettings.placedObjects.Add(placedSnowSource);

                    self.AddObject(new RoofTopView.DustpuffSpawner());

                    // LightBurn 0.07 is added only when the room has no burn, fog, bloom or void
                    // melt and the gloom overlay was not rolled.
                    if (!hasBurn && !rareBool &&
                        self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog) <= 0f &&
                        self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Bloom) <= 0f &&
                        self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.VoidMelt) <= 0f)
                    {
                        self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.LightBurn,
                            0.07f));
                    }
                }
            }
            else if (hasColdness)
            {
                // Cold rooms raise only their first SnowSource. Wind is raised only when intensity
                // was raised too, so a room that already snows harder keeps its own wind.
                for (int j = 0; j < self.roomSettings.placedObjects.Count; j++)
                {
                    if (self.roomSettings.placedObjects[j].type == PlacedObject.Type.SnowSource)
                    {
                        PlacedObject.SnowSourceData snowData =
                            self.roomSettings.placedObjects[j].data as PlacedObject.SnowSourceData;
                        if (snowData.intensity < snowVal)
                        {
                            snowData.intensity = snowVal;
                            if (snowData.noisiness < windVal)
                                snowData.noisiness = windVal;
                        }

                        break;
                    }
                }
            }

            // This gloom overlay uses the same scaling and caps as the rain one, and it also lifts
            // clouds to at least 0.875 unless keepClouds.
            if (rareBool && self.roomSettings.RainIntensity > 0f && !self.abstractRoom.shelter)
            {
                bool fogCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog) > 0f;
                bool darkCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness) > 0f;
                bool desatCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation) > 0f;

                if (worldDangerType == RoomRain.DangerType.None || worldDangerType == RoomRain.DangerType.Flood)
                    rareVal *= 0.5f;
                else if (worldDangerType == RoomRain.DangerType.FloodAndRain)
                    rareVal *= 0.75f;

                if (!fogCheck && self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyAndLightBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Lightning) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightBurn) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.VoidMelt) <= 0f)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Fog,
                        rareVal));
                else if (fogCheck)
                {
                    float fogCheck2 = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Fog).amount =
                        fogCheck2 < rareVal ? rareVal : fogCheck2;
                }


                if (!darkCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Darkness,
                        rareVal * 0.2f));
                else if (darkCheck)
                {
                    float darkCheck2 = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Darkness).amount =
                        darkCheck2 < rareVal * 0.2f ? rareVal * 0.2f : darkCheck2;
                }


                if (!desatCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(
                        RoomSettings.RoomEffect.Type.Desaturation, rareVal * 0.5f));
                else if (desatCheck)
                {
                    float desatCheck2 = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Desaturation).amount =
                        desatCheck2 < rareVal * 0.5f ? rareVal * 0.5f : desatCheck2;
                }

                clouds = clouds < 0.875f && !keepClouds ? 0.875f : clouds;
            }

            // Snow then floors clouds at 0.3 unless keepClouds, sets drips to zero and clears wet
            // terrain.
            clouds = clouds < 0.3f && !keepClouds ? 0.3f : clouds;
            drips = 0f;
            wetTerrain = false;

            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }
        else if (weatherType == 3) // Heat Wave
        {
            bool hasHeatWave = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.HeatWave) > 0f;
            // Heat strength runs 0.06..0.38 and is cut to a third in dry or flood rooms and two
            // thirds under FloodAndRain, so 0.3 becomes 0.099 or 0.198.
            float heatVal = Mathf.Lerp(0.06f, 0.38f, Random.value);

            if (worldDangerType == RoomRain.DangerType.None || worldDangerType == RoomRain.DangerType.Flood)
                heatVal *= 0.33f;
            else if (worldDangerType == RoomRain.DangerType.FloodAndRain)
                heatVal *= 0.66f;

            // New heat adds the HeatWave effect and a dust spawner, and switches cameras[0]'s
            // level graphic to the LevelHeat shader at half the effect amount. Shelters get no new
            // heat.
            if (!hasHeatWave && !self.abstractRoom.shelter)
            {
                var roomEffect = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.HeatWave, heatVal);
                self.roomSettings.effects.Add(roomEffect);
                self.AddObject(new RoofTopView.DustpuffSpawner());
                self.game.cameras[0].levelGraphic.shader = self.game.rainWorld.Shaders["LevelHeat"];
                self.game.cameras[0].levelGraphic.alpha = roomEffect.amount / 2;
            }
            else if (hasHeatWave)
            {
                float heatCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.HeatWave);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.HeatWave).amount =
                    heatCheck < heatVal ? heatVal : heatCheck;
            }

            // Drips are pulled toward zero by heatVal + 0.6, clamped to 1, so heat 0.2 takes drips
            // from 0.5 to 0.1.
            drips = Mathf.Lerp(drips, 0f, Mathf.Clamp01(heatVal + 0.6f));
            wetTerrain = false;

            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }
        else if (weatherType == 4) // Thunderstorm Weather
        {
            bool hasLightRain = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain) > 0f;
            // Storm rain is heavier, 0.5..1, and is cut only by 10% under FloodAndRain.
            float rainVal = Mathf.Lerp(0.5f, 1f, Random.value);
            float sparkVal = Mathf.Lerp(0.3f, 1f, Random.value);

            if (worldDangerType == RoomRain.DangerType.FloodAndRain) rainVal *= 0.9f;

            // Unlike plain rain, storms add no new LightRain in world type 3.
            if (!hasLightRain && worldDangerType != RoomRain.DangerType.None &&
                worldDangerType != RoomRain.DangerType.Flood &&
                !self.abstractRoom.shelter && !self.abstractRoom.gate &&
                IsRoomAllowed(self, 1)
                && worldType != 3)
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.LightRain,
                    rainVal));
            else if (hasLightRain && self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain) > 0f)
            {
                float rainCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.LightRain).amount =
                    rainCheck < rainVal ? rainVal : rainCheck;
            }

            // Thunder effects need a danger type and rain intensity, and are never added in
            // shelters.
            if (worldDangerType != RoomRain.DangerType.None && self.roomSettings.RainIntensity > 0f &&
                !self.abstractRoom.shelter)
            {
                bool sparksCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.GreenSparks) > 0f;
                bool boomCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.ExtraLoudThunder) > 0f;
                bool killCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.ElectricDeath) > 0f;

                // Sparks are halved in flood rooms, gates and weather-blacklisted rooms, but those
                // rooms still get sparks, thunder and electric death.
                if (worldDangerType == RoomRain.DangerType.Flood || self.abstractRoom.gate || !IsRoomAllowed(self, 1))
                    sparkVal *= 0.5f;

                if (!sparksCheck)
                {
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.GreenSparks,
                        sparkVal));
                    // GreenSparks gets both an effect entry and a live object of the same
                    // strength.
                    self.AddObject(new GreenSparks(self, sparkVal));
                }
                else if (sparksCheck)
                {
                    float sparkCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.GreenSparks);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.GreenSparks).amount =
                        sparkCheck < sparkVal ? sparkVal : sparkCheck;
                }

                if (!boomCheck)
                {
                    // A Lightning object is created only when the room has none, with strength
                    // Lerp(0.3, 0.6, sparkVal), so sparkVal 0.5 gives 0.45. ExtraLoudThunder 0.95
                    // is added whenever the effect is missing, even if lightning already existed.
                    if (self.lightning == null)
                    {
                        self.lightning = new Lightning(self, Mathf.Lerp(0.3f, 0.6f, sparkVal), false);
                        self.AddObject(self.lightning);
                    }

                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(
                        RoomSettings.RoomEffect.Type.ExtraLoudThunder, 0.95f));
                }

                if (!killCheck)
                {
                    // ElectricDeath strength is Lerp(0.5, 1, sparkVal), so sparkVal 0.6 gives 0.8.
                    // An existing effect is raised to that value, never lowered.
                    var roomEffect = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.ElectricDeath,
                        Mathf.Lerp(0.5f, 1f, sparkVal));
                    self.roomSettings.effects.Add(roomEffect);
                    self.AddObject(new ElectricDeath(roomEffect, self));
                }
                else if (killCheck)
                {
                    float killCheck2 = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.ElectricDeath);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.ElectricDeath).amount =
                        killCheck2 < Mathf.Lerp(0.5f, 1f, sparkVal) ? Mathf.Lerp(0.5f, 1f, sparkVal) : killCheck2;
                }
            }

            // Storms pull drips toward 1 faster than rain, with t = rainVal × 0.15.
            clouds = !keepClouds ? 1f : clouds;
            drips = drips != 0 ? Mathf.Lerp(drips, 1f, (rainVal * 0.15f)) : drips;
            wetTerrain = true;

            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }
        else if (weatherType == 5) // Foggy Weather
        {
            // Fog is denser than the rain overlay: rareVal runs 0.5..1, with darkness at a third
            // and desaturation at two thirds of it. Every non-shelter room with rain intensity
            // qualifies, without a chance roll.
            float rareVal = Mathf.Lerp(0.5f, 1f, Random.value);

            if (self.roomSettings.RainIntensity > 0f && !self.abstractRoom.shelter)
            {
                bool fogCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog) > 0f;
                bool darkCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness) > 0f;
                bool desatCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation) > 0f;

                if (worldDangerType == RoomRain.DangerType.None || worldDangerType == RoomRain.DangerType.Flood)
                    rareVal *= 0.5f;
                else if (worldDangerType == RoomRain.DangerType.FloodAndRain)
                    rareVal *= 0.75f;

                if (!fogCheck && self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyAndLightBloom) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Lightning) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightBurn) <= 0f &&
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.VoidMelt) <= 0f)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Fog,
                        rareVal));
                else if (fogCheck)
                {
                    float fogAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Fog);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Fog).amount =
                        fogAmount < rareVal ? rareVal : fogAmount;
                }

                if (!darkCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Darkness,
                        rareVal * 0.33f));
                else if (darkCheck)
                {
                    float darkAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Darkness);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Darkness).amount =
                        darkAmount < rareVal * 0.33f ? rareVal * 0.33f : darkAmount;
                }

                if (!desatCheck)
                    self.roomSettings.effects.Add(new RoomSettings.RoomEffect(
                        RoomSettings.RoomEffect.Type.Desaturation, rareVal * 0.66f));
                else if (desatCheck)
                {
                    float desatAmount = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Desaturation);
                    self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.Desaturation).amount =
                        desatAmount < rareVal * 0.66f ? rareVal * 0.66f : desatAmount;
                }
            }

            // Fog floors clouds at 0.9 unless keepClouds and leaves drips and wet terrain alone.
            clouds = clouds < 0.9f && !keepClouds ? 0.9f : clouds;

            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }
        else if (weatherType == 6) // Hail / Storm
        {
            // Hail mixes light rain, faint cold and BulletRain. Rain runs 0.1..0.3, snow
            // 0.15..0.2, wind up to 0.05 and debris 0.01..0.06, all drawn before any condition.
            bool hasLightRain = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain) > 0f;
            bool hasColdness = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.Coldness) > 0f;
            bool hasBulletRain = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.BulletRain) > 0f;
            float rainVal = Mathf.Lerp(0.1f, 0.3f, Random.value);
            float snowVal = Mathf.Lerp(0.15f, 0.2f, Random.value);
            float windVal = Mathf.Lerp(0, 0.05f, Random.value);
            float debrisVal = Mathf.Lerp(0.01f, 0.06f, Random.value);


            if (worldDangerType == RoomRain.DangerType.FloodAndRain) rainVal *= 0.8f;

            if (!hasLightRain && worldDangerType != RoomRain.DangerType.None &&
                worldDangerType != RoomRain.DangerType.Flood && !self.abstractRoom.shelter && !self.abstractRoom.gate &&
                IsRoomAllowed(self, 1))
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.LightRain,
                    rainVal));
            else if (hasLightRain)
            {
                float rainCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.LightRain);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.LightRain).amount =
                    rainCheck < rainVal ? rainVal : rainCheck;
            }

            if (worldDangerType == RoomRain.DangerType.Flood || worldDangerType == RoomRain.DangerType.FloodAndRain)
            {
                snowVal *= 0.5f;
                windVal *= 0.5f;
            }

            // Unlike snow, hail also adds cold in world type 3, and its Coldness effect is only
            // 0.01.
            if (!hasColdness && worldDangerType != RoomRain.DangerType.None && self.roomSettings.RainIntensity > 0f &&
                !self.abstractRoom.shelter && !self.abstractRoom.gate)
            {
                if (self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.AboveCloudsView) > 0f ||
                    self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.RoofTopView) > 0f)
                {
                    snowVal *= Mathf.Clamp(self.roomSettings.RainIntensity, 0.1f, 1f);
                    windVal *= Mathf.Clamp(self.roomSettings.RainIntensity, 0.1f, 1f);
                }

                var roomEffect = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.Coldness, 0.01f);
                self.AddObject(new ColdRoom(self));
                self.roomSettings.effects.Add(roomEffect);

                if (snowVal > 0f &&
                    worldDangerType != RoomRain.DangerType.Flood &&
                    IsRoomAllowed(self, 1))
                {
                    // The source layout matches snow, but hail has no LightBurn step.
                    bool bigRoom = self.TileWidth > 182 || self.TileHeight > 182;
                    var placedSnowSource = new PlacedObject(PlacedObject.Type.SnowSource,
                        new PlacedObject.SnowSourceData(null) { handlePos = new Vector2(1100f, 1100f) });
                    if (bigRoom)
                    {
                        snowVal *= 0.66f;
                        windVal *= 0.66f;

                        // Add extra spawn points to prevent flurries being so small
                        for (int j = 0; j < 2; j++)
                        {
                            float mult = j == 0 ? 0.25f : 0.75f;
                            var snowSource = new SnowSource(Vector2.Lerp(Vector2.zero,
                                new Vector2(self.PixelWidth, self.PixelHeight), mult));
                            self.AddObject(snowSource);
                            snowSource.rad = (placedSnowSource.data as PlacedObject.SnowSourceData).Rad;
                            snowSource.intensity = snowVal;
                            snowSource.noisiness = windVal;
                            snowSource.shape = PlacedObject.SnowSourceData.Shape.None;
                        }
                    }

                    var extraSnowSource = new SnowSource(Vector2.Lerp(Vector2.zero,
                        new Vector2(self.PixelWidth, self.PixelHeight), 0.5f));
                    self.AddObject(extraSnowSource);
                    extraSnowSource.rad = (placedSnowSource.data as PlacedObject.SnowSourceData).Rad;
                    extraSnowSource.intensity = bigRoom ? snowVal * 0.9f : snowVal;
                    extraSnowSource.noisiness = windVal;
                    extraSnowSource.shape = PlacedObject.SnowSourceData.Shape.None;
                    self.roomSettings.placedObjects.Add(placedSnowSource);

                    self.AddObject(new RoofTopView.DustpuffSpawner());
                }
            }
            else if (hasColdness)
            {
                for (int j = 0; j < self.roomSettings.placedObjects.Count; j++)
                {
                    if (self.roomSettings.placedObjects[j].type == PlacedObject.Type.SnowSource)
                    {
                        PlacedObject.SnowSourceData snowData =
                            self.roomSettings.placedObjects[j].data as PlacedObject.SnowSourceData;
                        if (snowData.intensity < snowVal)
                        {
                            snowData.intensity = snowVal;
                            if (snowData.noisiness < windVal)
                                snowData.noisiness = windVal;
                        }

                        break;
                    }
                }
            }


            // BulletRain follows the LightRain rules: it is added at debrisVal, or 80% of it under
            // FloodAndRain, where light rain could be added, or raised if already present.
            if (worldDangerType == RoomRain.DangerType.FloodAndRain) debrisVal *= 0.8f;

            if (!hasBulletRain && worldDangerType != RoomRain.DangerType.None &&
                worldDangerType != RoomRain.DangerType.Flood && !self.abstractRoom.shelter && !self.abstractRoom.gate &&
                IsRoomAllowed(self, 1))
                self.roomSettings.effects.Add(new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.BulletRain,
                    debrisVal));
            else if (hasBulletRain)
            {
                float debrisCheck = self.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.BulletRain);
                self.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.BulletRain).amount =
                    debrisCheck < debrisVal ? debrisVal : debrisCheck;
            }

            // Hail moves drips toward 1 slowly, with t = rainVal × 0.05.
            clouds = !keepClouds ? 1f : clouds;
            drips = drips != 0 ? Mathf.Lerp(drips, 1f, (rainVal * 0.05f)) : drips;
            wetTerrain = true;

            if (!noWeatherPalette)
            {
                GetRegionSettings(self, ref palette, ref duskPalette, ref darkPalette);
                ApplyDualPalettes(self, palette);
            }
        }

        // Every path that reaches here restores the random state and writes back all four local
        // values before orig, so orig sees the final settings.
        Random.state = prevState;
        self.roomSettings.Clouds = clouds;
        self.roomSettings.CeilingDrips = drips;
        self.roomSettings.Grime = grime;
        self.roomSettings.wetTerrain = wetTerrain;
        orig(self);
    }

    // Fixes DayNightUpdate so that Day/Night only activates once the cycle is over or when you overslept
    public static void RoomDayNightUpdateILHook(ILContext context)
    {
        ILCursor c = new ILCursor(context);

        // The match is the first load of this.room.world.rainCycle.cycleLength. The instruction
        // right after the five matched ones must be a branch, and its target label is reused.
        c.GotoNext(
            x => x.MatchLdarg(0),
            x => x.MatchCall<RoomCamera>("get_room"),
            x => x.MatchLdfld<Room>("world"),
            x => x.MatchLdfld<World>("rainCycle"),
            x => x.MatchLdfld<RainCycle>("cycleLength"));

        c.Index += 5;

        ILLabel branchTo = (ILLabel)c.Next.Operand;

        // Stepping back ten from past the match lands five instructions before it. Removing eleven
        // deletes those five, the five matched and the branch, so the whole condition feeding the
        // branch is gone. These offsets hold only while the game method keeps this instruction
        // layout.
        c.Index -= 10;
        c.RemoveRange(11);

        c.Emit(OpCodes.Ldarg_0);
        // The replacement pushes the camera, runs this delegate and branches to the same label
        // when it returns true. That happens always when overslept, otherwise once the cycle timer
        // reaches cycleLength; timer 24000 with cycleLength 24000 branches.
        c.EmitDelegate<Func<RoomCamera, bool>>(self =>
        {
            if (overslept) return true;
            return self.room.world.rainCycle.timer >= self.room.world.rainCycle.cycleLength;
        });
        c.Emit(OpCodes.Brtrue, branchTo);
    }

    /// <summary>
    /// The same splice as RoomDayNightUpdateILHook, applied to the above-clouds view. Only the
    /// match differs: the room is read through UpdatableAndDeletable's field rather than
    /// RoomCamera's getter.
    /// </summary>
    public static void AboveCloudsViewUpdateILHook(ILContext context)
    {
        ILCursor c = new ILCursor(context);

        c.GotoNext(
            x => x.MatchLdarg(0),
            x => x.MatchLdfld<UpdatableAndDeletable>("room"),
            x => x.MatchLdfld<Room>("world"),
            x => x.MatchLdfld<World>("rainCycle"),
            x => x.MatchLdfld<RainCycle>("cycleLength"));

        c.Index += 5;

        ILLabel branchTo = (ILLabel)c.Next.Operand;

        c.Index -= 10;
        c.RemoveRange(11);

        c.Emit(OpCodes.Ldarg_0);
        c.EmitDelegate<Func<AboveCloudsView, bool>>(self =>
        {
            if (overslept) return true;
            return self.room.world.rainCycle.timer >= self.room.world.rainCycle.cycleLength;
        });
        c.Emit(OpCodes.Brtrue, branchTo);
    }

    /// <summary>
    /// The same splice again for the rooftop view, so both sky views follow the camera's rule:
    /// always when overslept, otherwise once timer reaches cycleLength.
    /// </summary>
    public static void RoofTopViewUpdateILHook(ILContext context)
    {
        ILCursor c = new ILCursor(context);

        c.GotoNext(
            x => x.MatchLdarg(0),
            x => x.MatchLdfld<UpdatableAndDeletable>("room"),
            x => x.MatchLdfld<Room>("world"),
            x => x.MatchLdfld<World>("rainCycle"),
            x => x.MatchLdfld<RainCycle>("cycleLength"));

        c.Index += 5;

        ILLabel branchTo = (ILLabel)c.Next.Operand;

        c.Index -= 10;
        c.RemoveRange(11);

        c.Emit(OpCodes.Ldarg_0);
        c.EmitDelegate<Func<RoofTopView, bool>>(self =>
        {
            if (overslept) return true;
            return self.room.world.rainCycle.timer >= self.room.world.rainCycle.cycleLength;
        });
        c.Emit(OpCodes.Brtrue, branchTo);
    }

    // Rainbow only appears when you neither overslept nor have weather
    public static void RainbowUpdateILHook(ILContext context)
    {
        ILCursor c = new ILCursor(context);

        // The first 0.75 constant is the anchor. The thirteen removed instructions start five
        // before it, and the delegate's float takes their place on the stack for whatever reads
        // the value next.
        c.GotoNext(x => x.MatchLdcR4(0.75f));

        c.Index -= 5;
        c.RemoveRange(13);

        c.Emit(OpCodes.Ldarg_0);
        // The result is 0 when overslept or with any weather. Otherwise it follows the sine curve;
        // CycleStartUp 0.5 gives sin(0.595 × π)^0.6 ≈ 0.97, and CycleStartUp 1 gives about 0.
        c.EmitDelegate<Func<Rainbow, float>>(self =>
        {
            if (overslept || weatherType > 0) return 0f;
            return Mathf.Pow(
                Mathf.Clamp01(Mathf.Sin(Mathf.Pow(self.room.world.rainCycle.CycleStartUp, 0.75f) * Mathf.PI)), 0.6f);
        });
    }

    // Keeps the camera from refreshing its day/night lighting when a world loads after oversleeping
    public static void WorldLoadedHook(On.OverWorld.orig_WorldLoaded orig, OverWorld self, bool warpUsed)
    {
        orig(self, warpUsed);
        // The flag is cleared after orig has run, so it replaces whatever the load set, and only
        // cameras[0] is affected. RoomViewedHook still asks for its own refresh through
        // needRefresh.
        if (overslept) self.game.cameras[0].dayNightNeedsRefresh = false;
    }

    // Changes when creatures flee to their dens at nighttime
    public static void CreatureInDenUpdateILHook(ILContext context)
    {
        ILCursor c = new ILCursor(context);

        // The match is dayNightCounter converted to float and then compared with 600. The cursor
        // steps past the field load and the conversion, removes the 600 and pushes 2300, leaving
        // the comparison itself as it was. Of the wake times, only "night" at 2540 starts above
        // 2300, while "twilight" at 2290 starts below it.
        c.GotoNext(
            x => x.MatchLdfld<RainCycle>("dayNightCounter"),
            x => x.MatchConvR4(),
            x => x.MatchLdcR4(600f));

        c.Index += 2;

        c.Remove();
        c.Emit(OpCodes.Ldc_R4, 2300f);
    }

    // Fog hampers vision, duh
    public static float AIVisualScoreHook(On.ArtificialIntelligence.orig_VisualScore orig, ArtificialIntelligence self,
        Vector2 lookAtPoint, float bonus)
    {
        // Fog halves every visual score the AI computes for every creature, whether or not the
        // current room got fog effects.
        if (weatherType == 5)
            return orig(self, lookAtPoint, bonus) * 0.5f;
        else
            return orig(self, lookAtPoint, bonus);
    }

    // Applies the palette to the room and its camera
    private static void ApplyDualPalettes(Room room, int palette)
    {
        // Rooms refused by IsRoomAllowed with check type 0, through the region or room palette
        // lists, keep their palette.
        if (!IsRoomAllowed(room, 0))
            return;

        room.roomSettings.Palette = palette;
        // An existing fade palette is retargeted; otherwise one is created with one fade per
        // camera position. cameras[0] then gets both palettes and the fade of the first camera
        // position.
        if (room.roomSettings.fadePalette != null)
        {
            room.roomSettings.fadePalette.palette = palette;
        }
        else
            room.roomSettings.fadePalette =
                new RoomSettings.FadePalette(palette, room.cameraPositions.Length);

        if (room.roomSettings.fadePalette == null)
            room.game.cameras[0].ChangeMainPalette(room.roomSettings.Palette);
        else
            room.game.cameras[0].ChangeBothPalettes(room.roomSettings.Palette,
                room.roomSettings.fadePalette.palette,
                room.roomSettings.fadePalette.fades[0]);
        // Effect colours A and B from the room settings are applied again to every palette texture
        // after the swap.
        room.game.cameras[0].ApplyEffectColorsToAllPaletteTextures(room.roomSettings.EffectColorA,
            room.roomSettings.EffectColorB);
    }
    
    // Reads the danger type from the room's settings file
    private static RoomRain.DangerType GetDangerTypeFromFile(Room room)
    {
        // A missing settings file falls back to the parent settings' DangerType.
        if (!File.Exists(room.roomSettings.filePath))
            return room.roomSettings.parent.DangerType;

        string[] roomSlines = File.ReadAllLines(room.roomSettings.filePath);

        // Lines are split on ": ", and the first line keyed "DangerType" with one of the listed
        // values wins, for example "DangerType: Flood". An unlisted value keeps the scan going,
        // and finding nothing falls back to the parent. The file is read from disk on every call.
        for (int i = 0; i < roomSlines.Length; i++)
        {
            if (Regex.Split(roomSlines[i], ": ")[0] == "DangerType")
            {
                string identifier = Regex.Split(roomSlines[i], ": ")[1];
                switch (identifier)
                {
                    case "None":
                        return RoomRain.DangerType.None;
                    case "Rain":
                        return RoomRain.DangerType.Rain;
                    case "Flood":
                        return RoomRain.DangerType.Flood;
                    case "FloodAndRain":
                        return RoomRain.DangerType.FloodAndRain;
                    case "Thunder":
                        return RoomRain.DangerType.Thunder;
                    case "AerieBlizzard":
                        return RoomRain.DangerType.AerieBlizzard;
                    case "Blizzard":
                        // Blizzard maps to the DLC-shared danger type rather than to a RoomRain
                        // field.
                        return DLCSharedEnums.RoomRainDangerType.Blizzard;
                }
            }
        }

        return room.roomSettings.parent.DangerType;
    }
    
    /// <summary>
    /// Overwrites the three palettes from the region file and then the override file, according to
    /// this cycle's weather. Any palette with no matching line keeps the value passed in.
    /// </summary>
    private static void GetRegionSettings(Room room, ref int mainPalette, ref int duskPalette, ref int nightPalette)
    {
        int worldType = ZenveMex.SlugcatWorldType(room.game.GetStorySession?.saveStateNumber);
        // World type 2 counts as rain and 3 as snow even with no weather rolled, so their palettes
        // still shift. Rain is checked first when both hold, for example weather 1 in world type
        // 3.
        bool isRain = weatherType == 1 || weatherType == 4 || worldType == 2;
        bool isSnow = weatherType == 2 || weatherType == 6 || worldType == 3;
        bool isHeat = weatherType == 3;
        bool isFog = weatherType == 5;

        // File: World/RegionName/slugsomnia.txt
        string[] regionLines;
        // The region file is world/<region>/slugsomnia.txt, resolved through AssetManager. If it
        // is missing, only the override file can change the palettes.
        if (File.Exists(AssetManager.ResolveFilePath("world/" + room.world.region.name + "/slugsomnia.txt")))
            regionLines = File.ReadAllLines(AssetManager.ResolveFilePath("world/" + room.world.region.name + "/slugsomnia.txt"));
        else
            regionLines = null;

        if (regionLines != null)
        {
            bool noWeatherToggle = false;
            bool pastPaletteToggle = false;
            string[] paletteArray = null;
            // Scanning from the bottom, the first line keyed by this room or by MAIN wins, so
            // whichever of the two sits lower in the file applies. A room line followed by a later
            // MAIN line means the room uses MAIN.
            for (int i = regionLines.Length - 1; i >= 0; i--)
            {
                if (Regex.Split(regionLines[i], " : ")[0] == room.abstractRoom.name)
                {
                    // Values are split on ", " into main, dusk and night, then an optional flag,
                    // then three past-palette values.
                    paletteArray = Regex.Split(Regex.Split(regionLines[i], " : ")[1], ", ");
                    break;
                }
                if (Regex.Split(regionLines[i], " : ")[0] == "MAIN")
                {
                    paletteArray = Regex.Split(Regex.Split(regionLines[i], " : ")[1], ", ");
                    break;
                }
            }

            if (paletteArray != null)
            {
                // A flag of NoWeather uses the first three values unchanged. PastPalette switches
                // to the values at zero-based positions 4 to 6, but only in world type 4, and any
                // other flag is ignored.
                if (paletteArray.Length > 3)
                {
                    if (paletteArray[3] == "NoWeather")
                        noWeatherToggle = true;
                    else if (paletteArray[3] == "PastPalette" && worldType == 4)
                        pastPaletteToggle = true;
                }

                if (noWeatherToggle)
                {
                    mainPalette = int.Parse(paletteArray[0]);
                    duskPalette = int.Parse(paletteArray[1]);
                    nightPalette = int.Parse(paletteArray[2]);
                }
                else if (pastPaletteToggle)
                {
                    mainPalette = isRain ? int.Parse(paletteArray[4]) + 1 :
                        isSnow ? int.Parse(paletteArray[4]) + 2 :
                        isHeat ? int.Parse(paletteArray[4]) + 3 : int.Parse(paletteArray[4]);
                    duskPalette = (isRain || isSnow || isFog) ? int.Parse(paletteArray[5]) + 1 : int.Parse(paletteArray[5]);
                    nightPalette = (isRain && int.Parse(paletteArray[6]) != 10) ? int.Parse(paletteArray[6]) + 1 : int.Parse(paletteArray[6]);
                }
                else
                {
                    // Weather offsets: main gets +1 for rain, +2 for snow, +3 for heat and none
                    // for fog; dusk gets +1 for rain, snow or fog; night gets +1 for rain unless
                    // it is 10. For example, "40, 50, 60" gives 41, 51, 61 under rain and 42, 51,
                    // 60 under snow.
                    mainPalette = isRain ? int.Parse(paletteArray[0]) + 1 :
                        isSnow ? int.Parse(paletteArray[0]) + 2 :
                        isHeat ? int.Parse(paletteArray[0]) + 3 : int.Parse(paletteArray[0]);
                    duskPalette = (isRain || isSnow || isFog) ? int.Parse(paletteArray[1]) + 1 : int.Parse(paletteArray[1]);
                    nightPalette = (isRain && int.Parse(paletteArray[2]) != 10) ? int.Parse(paletteArray[2]) + 1 : int.Parse(paletteArray[2]);
                }
            }
        }

        // Outside of regular region palette editing, add a stepping stone for modders to edit palettes in more detail
        // File: World/Slugsomnia/overrides.txt
        string[] overrides;
        // The shared override file is read after the region file, so its values replace the
        // region's. A missing file or folder is caught and skipped.
        try
        {
            overrides = File.ReadAllLines(AssetManager.ResolveFilePath("world/slugsomnia/overrides.txt"));
        }
        catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
        {
            overrides = null;
        }

        if (overrides != null)
        {
            bool noWeatherToggle = false;
            bool pastPaletteToggle = false;
            string[] paletteArray = [];
            // Only exact room-name lines count here, not MAIN, and scanning from the bottom means
            // the last matching line in the file wins.
            for (int i = overrides.Length - 1; i >= 0; i--)
            {
                if (Regex.Split(overrides[i], " : ")[0] == room.abstractRoom.name)
                {
                    paletteArray = Regex.Split(Regex.Split(overrides[i], " : ")[1], ", ");
                    // The flag and offset rules match those of the region file.
                    if (paletteArray != null)
                    {
                        if (paletteArray.Length > 3)
                        {
                            if (paletteArray[3] == "NoWeather")
                                noWeatherToggle = true;
                            else if (paletteArray[3] == "PastPalette" && worldType == 4)
                                pastPaletteToggle = true;
                        }
                        if (noWeatherToggle)
                        {
                            mainPalette = int.Parse(paletteArray[0]);
                            duskPalette = int.Parse(paletteArray[1]);
                            nightPalette = int.Parse(paletteArray[2]);
                        }
                        else if (pastPaletteToggle)
                        {
                            mainPalette = isRain ? int.Parse(paletteArray[4]) + 1 :
                                isSnow ? int.Parse(paletteArray[4]) + 2 :
                                isHeat ? int.Parse(paletteArray[4]) + 3 : int.Parse(paletteArray[4]);
                            duskPalette = (isRain || isSnow || isFog) ? int.Parse(paletteArray[5]) + 1 : int.Parse(paletteArray[5]);
                            nightPalette = (isRain && int.Parse(paletteArray[6]) != 10) ? int.Parse(paletteArray[6]) + 1 : int.Parse(paletteArray[6]);
                        }
                        else
                        {
                            mainPalette = isRain ? int.Parse(paletteArray[0]) + 1 :
                                isSnow ? int.Parse(paletteArray[0]) + 2 :
                                isHeat ? int.Parse(paletteArray[0]) + 3 : int.Parse(paletteArray[0]);
                            duskPalette = (isRain || isSnow || isFog) ? int.Parse(paletteArray[1]) + 1 : int.Parse(paletteArray[1]);
                            nightPalette = (isRain && int.Parse(paletteArray[2]) != 10) ? int.Parse(paletteArray[2]) + 1 : int.Parse(paletteArray[2]);
                        }
                    }
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// checkType 0 means palette, 3 the region-wide weather switch, and any other value, 1 in this
    /// class, per-room weather.
    /// </summary>
    private static bool IsRoomAllowed(Room room, int checkType)
    {
        // Type 0 reads region_blacklist and palette_blacklist, and type 3 reads only
        // disable_weather. Other types read weather_blacklist; they also read region_blacklist,
        // but it does not affect their result.
        string directoryType = checkType == 0 ? "palette" : "weather";
        string filePath = checkType == 3 ? "disable_weather" : "region_blacklist";

        // File: World/Slugsomnia/region_blacklist.txt OR "world/slugsomnia/disable_weather.txt"
        string[] regionBlacklist = File.ReadAllLines(AssetManager.ResolveFilePath("world/slugsomnia/" + filePath + ".txt"));
        // Array Contains compares whole lines exactly, so a region name with extra spaces does not
        // match. Both files are read again on every call.
        if (regionBlacklist != null && room?.world != null && regionBlacklist.Contains(room.world.region.name) &&
            checkType == 0) return false;

        if (regionBlacklist != null && room?.world != null && regionBlacklist.Contains(room.world.region.name) &&
            checkType == 3) return false;

        // File: World/Slugsomnia/palette_blacklist.txt AND weather_blacklist.txt
        if (checkType != 3 && room?.abstractRoom != null)
        {
            string[] roomBlacklist = File.ReadAllLines(AssetManager.ResolveFilePath("world/slugsomnia/" + directoryType + "_blacklist.txt"));
            // A room listed by its exact name in the per-room list is refused, and any other room
            // passes.
            if (roomBlacklist != null) return !roomBlacklist.Contains(room.abstractRoom.name);
        }
        return true;
    }
    
    /// <summary>
    /// Starts with one inactive entry per distortion kind, holding its defaults, then activates and
    /// tunes entries from world/&lt;region&gt;/distortions.txt lines keyed by this room's name.
    /// </summary>
    private static Dictionary<string, object> GetDistortions(Room room)
    {
        var distortions = new Dictionary<string, object>
        {
            { "ScreenWrap", new ScreenWrapDistortion(false) },
            { "Water", new WaterDistortion(false) },
            { "InvertWater", new InvertedWaterDistortion(false) },
            { "DirtyWater", new DirtyWaterDistortion(false) },
            { "AntiGrav", new AntiGravityDistortion(false) },
            { "VoidSpawn", new VoidSpawnDistortion(false) },
            { "Adverts", new AdvertDistortion(false) }
        };

        // File: World/RegionName/distortions.txt
        string[] distortionLines;
        try
        {
            distortionLines = File.ReadAllLines(AssetManager.ResolveFilePath("world/" + room.world.region.name + "/distortions.txt"));
        }
        catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException) { distortionLines = null; }

        if (distortionLines != null)
        {
            // Change default settings based on room file
            for (int i = 0; i < distortionLines.Length; i++)
            {
                // Every matching line is applied in file order, so a later line for the same kind
                // replaces an earlier one. Each line activates one kind only, and the keywords are
                // tested in the order below, so a line holding two keywords uses the first.
                if (Regex.Split(distortionLines[i], " : ")[0] == room.abstractRoom.name)
                {
                    string line = Regex.Split(distortionLines[i], " : ")[1];
                    if (line.Contains("ScreenWrap"))
                    {
                        distortions["ScreenWrap"] = new ScreenWrapDistortion(true);
                    }
                    else if (line.Contains("DynamicWater"))
                    {
                        // Parameters follow the keyword, separated by ", ". For example, "ROOM :
                        // DynamicWater, 0.5, 0.6, 0.3, 0.1" sets flux minimum, maximum, frequency
                        // and depth. Too few values throw IndexOutOfRangeException, and the catch
                        // falls back to an active distortion with default values.
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            distortions["Water"] = new WaterDistortion(true, float.Parse(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]), float.Parse(parts[4]));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["Water"] = new WaterDistortion(true);
                        }
                    }
                    else if (line.Contains("InvertWater"))
                    {
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            distortions["InvertWater"] = new InvertedWaterDistortion(true, float.Parse(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]), float.Parse(parts[4]));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["InvertWater"] = new InvertedWaterDistortion(true);
                        }
                    }
                    else if (line.Contains("DirtyWater"))
                    {
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            // DirtyWater reads two values, cloudiness and thickness.
                            distortions["DirtyWater"] = new DirtyWaterDistortion(true, float.Parse(parts[1]), float.Parse(parts[2]));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["DirtyWater"] = new DirtyWaterDistortion(true);
                        }
                    }
                    else if (line.Contains("AntiGrav"))
                    {
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            // AntiGrav reads two values, strength and effect amount; "ROOM :
                            // AntiGrav, 0.8, 0.3" gives 0.8 and 0.3.
                            distortions["AntiGrav"] = new AntiGravityDistortion(true, float.Parse(parts[1]), float.Parse(parts[2]));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["AntiGrav"] = new AntiGravityDistortion(true);
                        }
                    }
                    else if (line.Contains("VoidSpawn"))
                    {
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            // VoidSpawn reads a density and a destination room name kept as text.
                            distortions["VoidSpawn"] = new VoidSpawnDistortion(true, float.Parse(parts[1]), parts[2]);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["VoidSpawn"] = new VoidSpawnDistortion(true);
                        }
                    }
                    else if (line.Contains("Adverts"))
                    {
                        var parts = Regex.Split(line, ", ");
                        try
                        {
                            // Adverts reads whole-number minimum and maximum overseer counts.
                            distortions["Adverts"] = new AdvertDistortion(true, int.Parse(parts[1]), int.Parse(parts[2]));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            distortions["Adverts"] = new AdvertDistortion(true);
                        }
                    }
                }
            }
        }

        return distortions;
    }

    // Distortion Types
    private class ScreenWrapDistortion
    {
        /// <summary>
        /// Every distortion class holds isActive and its numbers exactly as passed to the
        /// constructor.
        /// </summary>
        public bool isActive;

        public ScreenWrapDistortion(bool active)
        {
            isActive = active;
        }
    }

    private class WaterDistortion
    {
        public bool isActive;
        public float waterFluxMin;
        public float waterFluxMax;
        public float waterFluxFrequency;
        public float waterDepth;

        /// <summary>
        /// By default the flux runs from 0.87 to 0.88 at frequency 0.25, with depth 0.08.
        /// </summary>
        public WaterDistortion(bool active, float fluxMin = 0.87f, float fluxMax = 0.88f, float fluxFrequency = 0.25f,
            float depth = 0.08f)
        {
            isActive = active;
            waterFluxMin = fluxMin;
            waterFluxMax = fluxMax;
            waterFluxFrequency = fluxFrequency;
            waterDepth = depth;
        }
    }

    private class InvertedWaterDistortion
    {
        public bool isActive;
        public float waterFluxMin;
        public float waterFluxMax;
        public float waterFluxFrequency;
        public float waterDepth;

        /// <summary>
        /// Same fields and defaults as WaterDistortion, stored under its own dictionary key.
        /// </summary>
        public InvertedWaterDistortion(bool active, float fluxMin = 0.87f, float fluxMax = 0.88f,
            float fluxFrequency = 0.25f, float depth = 0.08f)
        {
            isActive = active;
            waterFluxMin = fluxMin;
            waterFluxMax = fluxMax;
            waterFluxFrequency = fluxFrequency;
            waterDepth = depth;
        }
    }

    private class DirtyWaterDistortion
    {
        public bool isActive;
        public float murkiness;
        public float viscosity;

        /// <summary>
        /// The parameters cloudiness and thickness land in murkiness and viscosity, with defaults 1
        /// and 0.
        /// </summary>
        public DirtyWaterDistortion(bool active, float cloudiness = 1f, float thickness = 0f)
        {
            isActive = active;
            murkiness = cloudiness;
            viscosity = thickness;
        }
    }

    private class AntiGravityDistortion
    {
        public bool isActive;
        public float antiGravIntensity;
        public float effectIntensity;

        /// <summary>
        /// Strength and effect amount both default to 0.5.
        /// </summary>
        public AntiGravityDistortion(bool active, float strength = 0.5f, float effectAmount = 0.5f)
        {
            isActive = active;
            antiGravIntensity = strength;
            effectIntensity = effectAmount;
        }
    }

    private class VoidSpawnDistortion
    {
        public bool isActive;
        public float spawnDensity;
        public string targetRoom;

        /// <summary>
        /// spawnAmount defaults to 0.5.
        /// </summary>
        public VoidSpawnDistortion(bool active, float spawnAmount = 0.5f, string destination = "")
        {
            isActive = active;
            spawnDensity = spawnAmount;
            targetRoom = destination;
        }
    }

    private class AdvertDistortion
    {
        public bool isActive;
        public int minOverseers;
        public int maxOverseers;

        /// <summary>
        /// By default the overseer count runs from 8 to 16.
        /// </summary>
        public AdvertDistortion(bool active, int min = 8, int max = 16)
        {
            isActive = active;
            minOverseers = min;
            maxOverseers = max;
        }
    }
}
