/*
 * Randomizes each rain cycle's start time and weather, then repaints room palettes to match,
 * through game hooks registered by Initialize. The RainCycle constructor hook draws from a
 * reseeded Random and afterwards restores its earlier state. It decides whether the slugcat
 * oversleeps, which weathers are active and whether reality is distorted, and stores the result in
 * static fields. The RoomSettings hook reads those fields to add a DayNight effect and adjust
 * clouds and grime. The camera hooks load dusk, night and climate palettes from settings files and
 * blend them into the camera's palette on each fade. All state is static, so every room and camera
 * sees whatever the latest cycle roll left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using static SelraTor.ModConfig;
using static RWCustom.RWCustomExtensions;

namespace SelraTor
{
    public class NewSlugsomnia
    {
        /// <summary>
        /// Weather id chosen for the cycle. -1 means none, and the ids 0 to 12 follow the order of
        /// the PrefWeather switch, for example 0 rain, 1 snow, 4 foggy.
        /// </summary>
        private static int primaryWeather;
        /// <summary>
        /// Added to 1, this gives the day-to-dusk multiplier when oversleeping. Together with
        /// DuskToNightFadeTime it gives the dusk-to-night one: 1 + 0.47 + 0.45 = 1.92 before the
        /// random shift.
        /// </summary>
        private static float DayToDuskFadeTime = 0.47f;
        private static float DuskToNightFadeTime = 0.45f;
        /// <summary>
        /// True when the current cycle started late. It gates the DayNight room effect and the
        /// custom UpdateDayNightPalette path.
        /// </summary>
        private static bool overslept = false;
        /// <summary>
        /// Weather ids active this cycle, primary first and then any secondaries added by
        /// SetupWeathers. Empty when no weather rolled.
        /// </summary>
        private static List<int> activeWeathers = new List<int>();
        private static bool realityDistorted = false;
        /// <summary>
        /// Seed drawn in safari mode so the cycle's rolls start from a fresh state. It lies between
        /// 100 and 9999, since the int overload of Range excludes its upper bound.
        /// </summary>
        private static int safariSeed = 0;
        /// <summary>
        /// Base dayNightCounter value where the sky starts to change. The phase boundaries are this
        /// value times the multipliers: 1320 × 1.47 = 1940.4 for dusk and 1320 × 1.92 = 2534.4 for
        /// night.
        /// </summary>
        private static float dayNightStart = 1320;
        /// <summary>
        /// Reset to these defaults whenever a cycle is not overslept, which puts the boundaries
        /// back at 1940.4 and 2534.4.
        /// </summary>
        private static float dayToDuskMult = 1.47f;
        private static float duskToNightMult = 1.92f;
        /// <summary>
        /// Scratch 32×8 textures. On each call, ApplyFade writes the faded bottom block of the dusk
        /// and night sources into them, then samples them for the sky blend.
        /// </summary>
        private static Texture2D duskPaletteTexture = new Texture2D(32, 8, TextureFormat.ARGB32, false);
        private static Texture2D nightPaletteTexture = new Texture2D(32, 8, TextureFormat.ARGB32, false);
        private static Texture2D weatherPaletteTexture = new Texture2D(32, 8, TextureFormat.ARGB32, false);
        /// <summary>
        /// 32×16 source textures loaded by LoadPaletteRaw for the camera's palette A and B. Each
        /// reload destroys the previous texture first, and ApplyFade blends their two eight-row
        /// blocks by fadeCoord.y.
        /// </summary>
        private static Texture2D duskTexA;
        private static Texture2D duskTexB;
        private static Texture2D nightTexA;
        private static Texture2D nightTexB;
        private static Texture2D weatherTexA;
        private static Texture2D weatherTexB;

        /// <summary>
        /// Subscribes the six hooks. Each call adds another subscription, so calling it twice would
        /// run every hook twice.
        /// </summary>
        public static void Initialize()
        {
            On.RainCycle.ctor += RainCycleConstructorHook;
            On.RoomSettings.ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame += RoomSettingsConstructorHook;
            On.RoomCamera.ctor += RoomCameraConstructorHook;
            On.RoomCamera.ChangeRoom += RoomCameraChangeRoomHook;
            On.RoomCamera.ApplyFade += RoomApplyFadeHook;
            On.RoomCamera.UpdateDayNightPalette += RoomDayNightUpdateHook;
        }

        #region Global Properties
        /// <summary>
        /// Config values are read on every access, so a changed option takes effect at the next
        /// roll. The grace period is rounded, so 4.6 becomes 5 cycles.
        /// </summary>
        private static int GracePeriod
        {
            get
            {
                return Mathf.RoundToInt(gracePeriod.Value);
            }
        }

        public static float NightChance
        {
            get
            {
                return nightChance.Value;
            }
        }

        /// <summary>
        /// Chance that any weather rolls at all, read from the rainChance entry. RareWeatherChance
        /// below reads snowChance and also scales secondary weathers and distortion.
        /// </summary>
        private static float WeatherChance
        {
            get
            {
                return rainChance.Value;
            }
        }

        private static float RareWeatherChance
        {
            get
            {
                return snowChance.Value;
            }
        }

        private static string WakeTime
        {
            get
            {
                return wakeTime.Value;
            }
        }

        private static string PrefWeather
        {
            get
            {
                return prefWeather.Value;
            }
        }

        private static bool RainEnabled
        {
            get
            {
                return rainEnabled.Value;
            }
        }
        private static bool SnowEnabled
        {
            get
            {
                return snowEnabled.Value;
            }
        }
        private static bool HeatEnabled
        {
            get
            {
                return heatEnabled.Value;
            }
        }
        private static bool StormEnabled
        {
            get
            {
                return stormEnabled.Value;
            }
        }
        private static bool FogEnabled
        {
            get
            {
                return fogEnabled.Value;
            }
        }
        private static bool HailEnabled
        {
            get
            {
                return hailEnabled.Value;
            }
        }

        private static bool DistortionEnabled
        {
            get
            {
                return distortionEnabled.Value;
            }
        }

        private static bool MusicOverride
        {
            get
            {
                return musicOverride.Value;
            }
        }
        #endregion

        public static void RainCycleConstructorHook(On.RainCycle.orig_ctor orig, RainCycle self, World world, float minutes)
        {
            // The original constructor runs first so that cycleLength, maxPreTimer and the
            // counters exist before the code below overwrites them.
            orig.Invoke(self, world, minutes);
            // Immunity check: story cycles before the grace period, arena sessions that are not
            // safari, or the bur-blinded expedition unlock all wake normally; with no story
            // session the cycle number counts as not past the grace period.
            if (!Main.RandomDayNight || !(world.game.GetStorySession?.saveState.cycleNumber >= GracePeriod || world.game.IsArenaSession || world.game.rainWorld.safariMode) ||
                      (world.game.IsArenaSession && !world.game.rainWorld.safariMode) || (ModManager.Expedition && world.game.rainWorld.ExpeditionMode &&
                      Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded")))
            {
                //Edge cases, immune to Slugsomnia:
                // Disabled, within the grace period, arena sessions, Has "bur-blinded" unlock
                overslept = false;
                dayToDuskMult = 1.47f;
                duskToNightMult = 1.92f;

                // Clearing the weather state keeps an earlier cycle's weather out of the room and
                // camera hooks, which read these static fields.
                primaryWeather = -1;
                activeWeathers = new List<int>();
                realityDistorted = false;

                ZenveMex.LogMessage("SLUGSOMNIA: Woke up as normal");
            }
            else
            {
                // The game's Random state is saved here and restored at the end, so the rolls
                // below leave the game's own later random draws unchanged.
                UnityEngine.Random.State oldState = UnityEngine.Random.state;

                if (world.game.rainWorld.safariMode)
                {
                    safariSeed = UnityEngine.Random.Range(100, 10000);
                    UnityEngine.Random.InitState(safariSeed);
                }
                else
                {
                    // Story cycles reseed through the session's cycle-seed call instead of drawing
                    // a new seed from the current stream, as safari does above.
                    world.game.GetStorySession.SetRandomSeedToCycleSeed(1);
                }

                // All four rolls are drawn before any branch draws more values, so each stays
                // independent of which branches run. Roll 1 decides oversleeping, 2 weather, 3
                // rare weathers and 4 distortion.
                float weatherRoll1 = UnityEngine.Random.value;
                float weatherRoll2 = UnityEngine.Random.value;
                float weatherRoll3 = UnityEngine.Random.value;
                float weatherRoll4 = UnityEngine.Random.value;

                // With the glow, the threshold is NightChance itself; without it the threshold is
                // divided by 2.5, so a NightChance of 0.5 gives 0.2. A null story session counts
                // as lacking the glow.
                if (((weatherRoll1 < NightChance && world.game.GetStorySession?.saveState.theGlow == true) || (weatherRoll1 < NightChance / 2.5f && world.game.GetStorySession?.saveState.theGlow != true)) &&
                    !(self.maxPreTimer > 0))
                { //Slugsomnia: ZZZzzzZzZzzzzZZzz~?
                    //Can't oversleep during preTimer: causes endless Night when saving at the wrong moment
                    float shift = Mathf.Lerp(-0.1f, 0.1f, UnityEngine.Random.value);
                    overslept = true;
                    // The shift moves both boundaries by the same amount. With a shift of 0.05 the
                    // multipliers become 1.52 and 1.97, which is 2006.4 and 2600.4 on the counter.
                    dayToDuskMult = DayToDuskFadeTime + 1 + shift;
                    duskToNightMult = DayToDuskFadeTime + DuskToNightFadeTime + 1 + shift;

                    // Sunset moves to a random point between a third and two thirds of the cycle
                    // length.
                    self.sunDownStartTime = (int)Mathf.Lerp(self.cycleLength * 0.33f, self.cycleLength * 0.66f, UnityEngine.Random.value);
                    if (WakeTime != "random")
                    {
                        // Each named wake time places the counter on the day, dusk and night
                        // scale. With zero shift, evening gives (int)(1320 + 620.4 × 0.225) =
                        // 1459, sunset 1751, dusk 1940 and twilight (int)(1940.4 + 594 × 0.585) =
                        // 2287.
                        switch (WakeTime)
                        {
                            case "afternoon":
                                self.dayNightCounter = (int)dayNightStart;
                                break;
                            case "evening":
                                self.dayNightCounter = (int)Mathf.Lerp(dayNightStart, dayNightStart * dayToDuskMult, 0.225f);
                                break;
                            case "sunset":
                                self.dayNightCounter = (int)Mathf.Lerp(dayNightStart, dayNightStart * dayToDuskMult, 0.695f);
                                break;
                            case "dusk":
                                self.dayNightCounter = (int)(dayNightStart * dayToDuskMult);
                                break;
                            case "twilight":
                                self.dayNightCounter = (int)Mathf.Lerp(dayNightStart * dayToDuskMult, dayNightStart * duskToNightMult, 0.585f);
                                break;
                            case "night":
                                self.dayNightCounter = (int)(dayNightStart * duskToNightMult);
                                break;
                            default:
                                ZenveMex.LogWarning("Selected wake time does not match any known option! Defaulting to dusk...");
                                self.dayNightCounter = (int)(dayNightStart * dayToDuskMult);
                                break;
                        }
                    }
                    else
                    {
                        // A random wake time spans from 5% before the day boundary to 5% past the
                        // night boundary, about 1254 to 2661 with zero shift.
                        self.dayNightCounter = (int)Mathf.Lerp(dayNightStart * 0.95f, dayNightStart * duskToNightMult * 1.05f, UnityEngine.Random.value);
                    }

                    ZenveMex.LogMessage("SLUGSOMNIA: Woke up late; You overslept!\nStarting time is: " + self.dayNightCounter);

                }
                else
                {
                    overslept = false;
                    dayToDuskMult = 1.47f;
                    duskToNightMult = 1.92f;

                    ZenveMex.LogMessage("SLUGSOMNIA: Woke up as normal");
                }

                activeWeathers = new List<int>();
                // A fixed preferred weather ignores the enabled toggles and becomes the primary
                // directly, so SetupWeathers only adds its secondaries. With "random" or
                // "distortion" the primary stays -1, and SetupWeathers picks one from the enabled
                // list.
                if (weatherRoll2 < WeatherChance)
                {
                    primaryWeather = -1;

                    if (PrefWeather != "random" && PrefWeather != "distortion")
                    {
                        switch (PrefWeather)
                        {
                            case "rain":
                                primaryWeather = 0;
                                break;
                            case "snow":
                                primaryWeather = 1;
                                break;
                            case "heat":
                                primaryWeather = 2;
                                break;
                            case "thunder":
                                primaryWeather = 3;
                                break;
                            case "foggy":
                                primaryWeather = 4;
                                break;
                            case "hail":
                                primaryWeather = 5;
                                break;
                            case "electric":
                                primaryWeather = 6;
                                break;
                            case "wind":
                                primaryWeather = 7;
                                break;
                            case "sand":
                                primaryWeather = 8;
                                break;
                            case "rot":
                                primaryWeather = 9;
                                break;
                            case "fire":
                                primaryWeather = 10;
                                break;
                            case "void":
                                primaryWeather = 11;
                                break;
                            case "starfall":
                                primaryWeather = 12;
                                break;
                            default:
                                ZenveMex.LogWarning("Selected weather does not match any known option! Defaulting to rain...");
                                primaryWeather = 0;
                                break;
                        }
                        activeWeathers.Add(primaryWeather);
                    }
                    // Roll 3 decides whether snow, storm, hail and the secondaries that need
                    // rarePossible may appear this cycle.
                    SetupWeathers((weatherRoll3 < RareWeatherChance));
                }
                else
                {
                    primaryWeather = -1;
                }
                // Distortion rolls at a tenth of the rare chance, so 0.03 for a rare chance of
                // 0.3. It is forced on whenever the preferred weather is "distortion", whatever
                // the weather roll gave.
                realityDistorted = (DistortionEnabled && weatherRoll4 < RareWeatherChance / 10f) || PrefWeather == "distortion";

                UnityEngine.Random.state = oldState;
            }
        }

        public static void RoomSettingsConstructorHook(On.RoomSettings.orig_ctor_Room_string_Region_bool_bool_Timeline_RainWorldGame orig, RoomSettings self, Room room, string name, Region region, bool template, bool firstTemplate, SlugcatStats.Timeline timelinePoint, RainWorldGame game)
        {
            orig.Invoke(self, room, name, region, template, firstTemplate, timelinePoint, game);
            // The original builds the settings first. Settings built without a room or game are
            // left as they are.
            if (room == null || game == null) return;

            // Raises a quiet background drone to a floor of 0.3, or 0.2 in shelters, in any room
            // that is not a gate. Louder values are left alone.
            if (MusicOverride && self.BkgDroneVolume < 0.3f && !room.abstractRoom.gate)
                self.BkgDroneVolume = room.abstractRoom.shelter ? 0.2f : 0.3f; //Dust Sea approves.
            
            // Rooms stay as built unless random day/night is on and the cycle overslept, has a
            // weather or is distorted.
            if (!(Main.RandomDayNight && (overslept || activeWeathers.Count > 0 || realityDistorted)))
                return;

            // The current values are copied so each can change conditionally and be written back
            // in one place. Puddles and moisture are written back as read.
            float clouds = self.Clouds; //Defaults
            float dustRemoval = self.Grime;
            float puddles = self.CeilingDrips;
            bool moisture = self.wetTerrain;
          
            // Weather settings by slugcat
            SlugcatStats.Name currentSlugcat = game?.GetStorySession?.saveStateNumber;
            int worldType = ZenveMex.SlugcatWorldType(currentSlugcat);
            // Lightning counts as permitted when the room has no rain intensity or already has a
            // Lightning effect, and in that case clouds keep their value.
            bool permitLightning = self.RainIntensity <= 0f || self.GetEffectAmount(RoomSettings.RoomEffect.Type.Lightning) > 0f;
            
            Vector2 position = new Vector2(200, 100);

            // Bur-blinded expedition runs are skipped here, as in the other hooks.
            if (overslept && !(ModManager.Expedition && self.game.world.game.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded")))
            { //You overslept; lighting settings for start of day
                // When the room has no positive DayNight amount, a new effect at 0.96 is appended
                // with a panel position. Otherwise the existing effect is set to 0.96.
                if (self.GetEffectAmount(RoomSettings.RoomEffect.Type.DayNight) <= 0f)
                {
                    RoomSettings.RoomEffect effect = new RoomSettings.RoomEffect(RoomSettings.RoomEffect.Type.DayNight, 0.96f, false)
                    {
                        panelPosition = position
                    };
                    ZenveMex.IncrementVectorXY(ref position, 50f, 25f);
                    self.effects.Add(effect);

                    // Example: clouds of 0.5 in a room with rain intensity 0.4 and no Lightning
                    // effect become 0.875. Grime below 0.1 becomes 0.1.
                    clouds = (clouds >= 0.875f || permitLightning) ? clouds : 0.875f; //Necessary to make the sun appear
                    dustRemoval = (dustRemoval < 0.1f) ? 0.1f : dustRemoval; //Necessary to reduce the contrast between lights and darks
                }
                else
                {
                    self.GetEffect(RoomSettings.RoomEffect.Type.DayNight).amount = 0.96f;
                }
            }

            self.Clouds = clouds;
            self.Grime = dustRemoval;
            self.CeilingDrips = puddles;
            self.wetTerrain = moisture;

        }

        //DayNight Stuff

        public static void RoomCameraConstructorHook(On.RoomCamera.orig_ctor orig, RoomCamera self, RainWorldGame game, int cameraNumber)
        {
            orig.Invoke(self, game, cameraNumber);
            // Palettes reload after the original so that the new camera's room and palette numbers
            // are already set.
            UpdateDayNightPalettes(self);
        }

        public static void RoomCameraChangeRoomHook(On.RoomCamera.orig_ChangeRoom orig, RoomCamera self, Room newRoom, int cameraPosition)
        {
            orig.Invoke(self, newRoom, cameraPosition);

            // Reloading after the room change picks up the new room's region, climate and palette
            // A and B.
            UpdateDayNightPalettes(self);
        }

        public static void RoomApplyFadeHook(On.RoomCamera.orig_ApplyFade orig, RoomCamera self)
        {
            // Replaces ApplyFade entirely whenever random day/night is on and the camera has a
            // room, even on cycles that did not oversleep. When that flag is off, the room is
            // null, or the run is a bur-blinded expedition, the original runs instead.
            if (!Main.RandomDayNight ||
                self.room == null ||
                ModManager.Expedition && self.game.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded")
                ) { orig.Invoke(self); return; }

            // Loads the source textures on demand if any dusk or night texture is missing, for
            // example when this fade runs before either camera hook has loaded them.
            if (duskTexA == null || duskTexB == null || nightTexA == null || nightTexB == null) UpdateDayNightPalettes(self);

            // Each output pixel in rows 0–7 is the lerp from row y+8 to row y by fadeCoord.y. With
            // a palette B, the A and B results are lerped again by fadeCoord.x. The same math
            // builds the dusk and night scratch textures, so they stay matched to the camera's
            // fade.
            if (self.paletteB > -1)
            {
                // Blend weather palette with fade palettes
                for (int x = 0; x < 32; x++)
                {
                    for (int y = 8; y < 16; y++)
                    {
                        self.paletteTexture.SetPixel(x, y - 8, Color.Lerp(Color.Lerp(self.fadeTexA.GetPixel(x, y), self.fadeTexA.GetPixel(x, y - 8), self.fadeCoord.y), Color.Lerp(self.fadeTexB.GetPixel(x, y), self.fadeTexB.GetPixel(x, y - 8), self.fadeCoord.y), self.fadeCoord.x));
                        duskPaletteTexture.SetPixel(x, y - 8, Color.Lerp(Color.Lerp(duskTexA.GetPixel(x, y), duskTexA.GetPixel(x, y - 8), self.fadeCoord.y), Color.Lerp(duskTexB.GetPixel(x, y), duskTexB.GetPixel(x, y - 8), self.fadeCoord.y), self.fadeCoord.x));
                        nightPaletteTexture.SetPixel(x, y - 8, Color.Lerp(Color.Lerp(nightTexA.GetPixel(x, y), nightTexA.GetPixel(x, y - 8), self.fadeCoord.y), Color.Lerp(nightTexB.GetPixel(x, y), nightTexB.GetPixel(x, y - 8), self.fadeCoord.y), self.fadeCoord.x));
                    }
                }
            }
            else
            {
                // Use fade palettes directly
                for (int x = 0; x < 32; x++)
                {
                    for (int y = 8; y < 16; y++)
                    {
                        self.paletteTexture.SetPixel(x, y - 8, Color.Lerp(self.fadeTexA.GetPixel(x, y), self.fadeTexA.GetPixel(x, y - 8), self.fadeCoord.y));
                        duskPaletteTexture.SetPixel(x, y - 8, Color.Lerp(duskTexA.GetPixel(x, y), duskTexA.GetPixel(x, y - 8), self.fadeCoord.y));
                        nightPaletteTexture.SetPixel(x, y - 8, Color.Lerp(nightTexA.GetPixel(x, y), nightTexA.GetPixel(x, y - 8), self.fadeCoord.y));
                    }
                }
            }

            // Only rooms with a DayNight effect get the sky blend. The phase comes from the rain
            // cycle's dayNightCounter measured against 1320 × dayToDuskMult and 1320 ×
            // duskToNightMult.
            if (self.effect_dayNight > 0f)
            {
                // Fallback to base behavior for handling the sky
                float sunframe = RWCustom.Custom.RGB2HSL(self.paletteTexture.GetPixel(30, 0)).z;
                float sunframe_dusk = RWCustom.Custom.RGB2HSL(duskPaletteTexture.GetPixel(30, 0)).z;
                float sunframe_night = RWCustom.Custom.RGB2HSL(nightPaletteTexture.GetPixel(30, 0)).z;
                for (int x = 0; x < 32; x++)
                {
                    for (int y = 0; y < 8; y++)
                    {
                        // Day: each pixel moves from the faded palette toward dusk by InverseLerp
                        // over the day span. At counter 1630 with default multipliers that is
                        // (1630 − 1320) / 620.4 ≈ 0.5; at or below 1320 it clamps to 0 and nothing
                        // changes.
                        if (self.room.world.rainCycle.dayNightCounter <= dayNightStart * dayToDuskMult)
                        { //Day cycle
                            if (x == 30 && y == 0)
                            {
                                if (sunframe > sunframe_dusk)
                                {
                                    self.paletteTexture.SetPixel(x, y, duskPaletteTexture.GetPixel(x, y));
                                }
                            }
                            else
                            {
                                self.paletteTexture.SetPixel(x, y, Color.Lerp(self.paletteTexture.GetPixel(x, y), duskPaletteTexture.GetPixel(x, y), Mathf.InverseLerp(dayNightStart, dayNightStart * dayToDuskMult, (self.room.world.rainCycle.dayNightCounter))));
                            }
                        }
                        else if (self.room.world.rainCycle.dayNightCounter <= dayNightStart * duskToNightMult)
                        { //Dusk to night
                            // The sun pixel first drops to dusk if dusk is darker. Its lightness
                            // is then re-read, and it drops to night if night is darker still.
                            if (x == 30 && y == 0)
                            {
                                if (sunframe > sunframe_dusk)
                                {
                                    self.paletteTexture.SetPixel(x, y, duskPaletteTexture.GetPixel(x, y));
                                    sunframe = RWCustom.Custom.RGB2HSL(self.paletteTexture.GetPixel(30, 0)).z;
                                }
                                if (sunframe > sunframe_night)
                                {
                                    self.paletteTexture.SetPixel(x, y, nightPaletteTexture.GetPixel(x, y));
                                }
                            }
                            else
                            {
                                // Dusk to night: the base palette is dropped and each pixel is
                                // dusk lerped toward night. At counter 2237.4 the span fraction is
                                // 0.5, scaled by effect_dayNight × 0.99, so an effect of 0.96
                                // gives 0.4752.
                                self.paletteTexture.SetPixel(x, y, Color.Lerp(duskPaletteTexture.GetPixel(x, y), nightPaletteTexture.GetPixel(x, y), Mathf.InverseLerp(dayNightStart * dayToDuskMult, dayNightStart * duskToNightMult, (self.room.world.rainCycle.dayNightCounter)) * (self.effect_dayNight * 0.99f)));
                            }
                        }
                        else if (self.room.world.rainCycle.dayNightCounter > dayNightStart * duskToNightMult)
                        { //Night
                            if (x == 30 && y == 0)
                            {
                                if (sunframe > sunframe_dusk)
                                {
                                    self.paletteTexture.SetPixel(x, y, duskPaletteTexture.GetPixel(x, y));
                                    sunframe = RWCustom.Custom.RGB2HSL(self.paletteTexture.GetPixel(30, 0)).z;
                                }
                                if (sunframe > sunframe_night)
                                {
                                    self.paletteTexture.SetPixel(x, y, nightPaletteTexture.GetPixel(x, y));
                                }
                            }
                            else
                            {
                                // Night holds a fixed mix of dusk toward night at effect_dayNight
                                // × 0.99, which is 0.9504 for the 0.96 effect set by the
                                // RoomSettings hook.
                                self.paletteTexture.SetPixel(x, y, Color.Lerp(duskPaletteTexture.GetPixel(x, y), nightPaletteTexture.GetPixel(x, y), (self.effect_dayNight * 0.99f)));
                            }
                        }
                    }
                }
            }

            // Security check
            if (self.rippleData != null)
            {
                // Missing ripple fade textures are loaded before the loop below reads them. The
                // gameplay palette fades by only 60% of fadeCoord.y.
                if (self.rippleData.fadeTex == null)
                {
                    self.rippleData.LoadPalette();
                }
                if (self.rippleData.gameplayFadeTex == null)
                {
                    self.rippleData.LoadGameplayPalette();
                }
                for (int x = 0; x < 32; x++)
                {
                    for (int y = 8; y < 16; y++)
                    {
                        self.rippleData.paletteTexture.SetPixel(x, y - 8, Color.Lerp(self.rippleData.fadeTex.GetPixel(x, y), self.rippleData.fadeTex.GetPixel(x, y - 8), self.fadeCoord.y));
                        self.rippleData.gameplayPaletteTexture.SetPixel(x, y - 8, Color.Lerp(self.rippleData.gameplayFadeTex.GetPixel(x, y), self.rippleData.gameplayFadeTex.GetPixel(x, y - 8), self.fadeCoord.y * 0.6f));
                    }
                }
            }
            // Ghost, rot and mushroom overlays are applied after the day/night blend and in this
            // order, so each one tints the already adjusted palette.
            if (self.ghostMode > 0f)
            {
                self.ApplyFadeTexToPalleteTexture(self.ghostFadeTex, Mathf.Pow(self.ghostMode, 0.25f), self.ghostMode * 0.9f, false, false);
            }
            if (self.rotMode > 0f)
            {
                self.ApplyFadeTexToPalleteTexture(self.rotFadeTex, Mathf.Pow(self.rotMode, 1.25f), self.ghostMode * 0.9f, true, true);
            }
            if (self.mushroomMode > 0f)
            {
                self.ApplyFadeTexToPalleteTexture(null, self.mushroomMode * 0.5f, 0f, false, false);
            }

            // Apply everything
            self.paletteTexture.Apply(false);
            // Textures are uploaded only after every SetPixel above, and the camera palette is
            // applied last so that it uses the finished texture.
            if (self.rippleData != null)
            {
                self.rippleData.paletteTexture.Apply(false);
                self.rippleData.ApplyPalette();
                self.rippleData.gameplayPaletteTexture.Apply(false);
                self.rippleData.ApplyGameplayPalette();
            }
            self.ApplyPalette();
        }

        public static void RoomDayNightUpdateHook(On.RoomCamera.orig_UpdateDayNightPalette orig, RoomCamera self)
        {
            // The custom path runs only for overslept cycles in rooms with a DayNight effect.
            // Every other case, and bur-blinded expeditions, use the original update.
            if (!(overslept && self.effect_dayNight > 0f) || ModManager.Expedition && self.game.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("bur-blinded"))
            {
                orig.Invoke(self);
                return;
            }

            // Call base behavior based on wake time
            if (self.room.world.rainCycle.dayNightCounter <= dayNightStart)
            { //Day
                // Before the day boundary, a room that shows both the above-clouds view and sky
                // bloom has its bloom set to zero.
                if (self.room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.AboveCloudsView) > 0f && self.room.roomSettings.GetEffectAmount(RoomSettings.RoomEffect.Type.SkyAndLightBloom) > 0f)
                {
                    self.room.roomSettings.GetEffect(RoomSettings.RoomEffect.Type.SkyAndLightBloom).amount = 0f;
                }
                self.ApplyFade();
            }
            else if (self.room.world.rainCycle.dayNightCounter <= dayNightStart * dayToDuskMult)
            { //Day to Dusk
                // Each phase calls ApplyFade, which goes through RoomApplyFadeHook, where the
                // phase is worked out per pixel. The branches differ only in the bloom step of the
                // day case.
                self.ApplyFade();
            }
            else if (self.room.world.rainCycle.dayNightCounter <= dayNightStart * duskToNightMult)
            { //Dusk to Night
                self.ApplyFade();
            }
            else if (self.room.world.rainCycle.dayNightCounter > dayNightStart * duskToNightMult)
            { //Night
                self.ApplyFade();
            }

            // The refresh flag is cleared only after ApplyFade has run on this path.
            self.dayNightNeedsRefresh = false;
        }
        #region Core Functionality

        /// <summary>
        /// Builds the weather list in at most two steps. With no primary, it picks one uniformly
        /// from the enabled candidates, adds it and calls itself once; with a primary, it rolls
        /// that weather's secondaries. Rain, heat and fog need only their toggle, while snow, storm
        /// and hail also need rarePossible.
        /// </summary>
        private static void SetupWeathers(bool rarePossible = false)
        {
            if (primaryWeather <= -1)
            {
                List<int> candidates = new List<int>();
                if (RainEnabled) { candidates.Add(0); }
                if (SnowEnabled && rarePossible) { candidates.Add(1); }
                if (HeatEnabled) { candidates.Add(2); } //Too common!
                if (StormEnabled && rarePossible) { candidates.Add(3); }
                if (FogEnabled) { candidates.Add(4); }
                if (HailEnabled && rarePossible) { candidates.Add(5); }

                // An empty candidate list leaves primaryWeather at -1 and activeWeathers empty.
                if (candidates.Count == 0) return; //.8% of rolls (With defaults) will end up here with no weather.

                primaryWeather = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                activeWeathers.Add(primaryWeather);
                SetupWeathers(rarePossible); //Recursive call: generates secondary weathers based on primary
            }
            else
            {
                // Subsequent candidacy
                List<float[]> weatherCandidates = new List<float[]>();
                // Each candidate is {weather id, chance}, with the chance lerped from 0 by the
                // rare chance, so at a rare chance of 0.5 rain gives fog at 0.3. Primaries without
                // a case here get no secondaries; that covers heat, fog and any preferred id above
                // 5.
                switch (primaryWeather)
                {
                    case 0: //0: Rain -- Secondary: 4x Foggy
                        if (FogEnabled)
                        {
                            float[] data = { 4, Mathf.Lerp(0f, 0.6f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        break;
                    case 1: //1: Snow -- Secondary: 3x Storm, 4x Fog
                        if (StormEnabled && rarePossible)
                        {
                            float[] data = { 3, Mathf.Lerp(0f, 0.25f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        if (FogEnabled && rarePossible)
                        {
                            float[] data = { 4, Mathf.Lerp(0f, 0.45f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        break;
                    //2: Heat -- Secondary: Nothing                        
                    case 3: //3: Storm -- Secondary: 4x Foggy
                        if (FogEnabled)
                        {
                            float[] data = { 4, Mathf.Lerp(0f, 0.45f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        break;
                    //4: Foggy -- Secondary: Nothing
                    case 5: //5: Hail -- Secondary: 3x Storm, 4x Foggy
                        if (StormEnabled && rarePossible)
                        {
                            float[] data = { 3, Mathf.Lerp(0f, 0.2f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        if (FogEnabled)
                        {
                            float[] data = { 4, Mathf.Lerp(0f, 0.3f, RareWeatherChance) };
                            weatherCandidates.Add(data);
                        }
                        break;
                }
                if (weatherCandidates.Count != 0)
                {
                    //Under maximum rarity, only choose one possible secondary. The rest can generate twice instead
                    if (RareWeatherChance == 1)
                    {
                        activeWeathers.Add((int)weatherCandidates[UnityEngine.Random.Range(0, weatherCandidates.Count)][0]);
                    }
                    else
                    {
                        // Candidates are rolled in turn, and each success divides later thresholds
                        // by 1 + 0.5 per success. For snow at rare chance 0.5, storm rolls at
                        // 0.125 and fog at 0.225, or at 0.15 if storm hit.
                        int weatherCount = 0;
                        for (int i = 0; i < weatherCandidates.Count; i++)
                        {
                            if (UnityEngine.Random.value < weatherCandidates[i][1] / (1 + 0.5f * weatherCount))
                            {
                                activeWeathers.Add((int)weatherCandidates[i][0]);
                                weatherCount++;
                            }
                        }
                    }
                }

            }
        }

        #region Day/Night Mechanics

        /// <summary>
        /// Loads the weather, dusk and night source textures for both palette slots. Dusk names
        /// start as the world name ("SU" without a room) and night names as "BLUE", and
        /// GetDayNightFadeSettings may then replace them.
        /// </summary>
        private static void UpdateDayNightPalettes(RoomCamera rCam)
        {
            string climate = GetClimateSettings(rCam.room);
            string duskFadeA = (rCam.room != null) ? rCam.room.world.name : "SU"; //Defaults to Outskirts
            string duskFadeB = (rCam.room != null) ? rCam.room.world.name : "SU";
            string nightFadeA = "BLUE";
            string nightFadeB = "BLUE";
            GetDayNightFadeSettings(rCam.room, ref duskFadeA, ref duskFadeB, ref nightFadeA, ref nightFadeB);

            // Load weather palettes (Skip if using special palettes)
            if (!IsDarknessPalette(rCam.paletteA))
            {
                // Example: world SU, climate WET and night BLUE load Slugsomnia/SU_WET.png,
                // Slugsomnia/SU_D.png and Slugsomnia/NIGHT_BLUE.png under Palettes. The weather
                // texture falls back to the room's own palette. Dusk falls back to DEFAULT_D.png
                // with the double effect-colour offset, and night to NIGHT_DEFAULT.png with the
                // single offset.
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + duskFadeA + "_" + climate + ".png", ref weatherTexA, "palette" + (rCam.paletteA) + ".png");
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + duskFadeA + "_D.png", ref duskTexA, "DEFAULT_D.png", true, true);
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + "NIGHT_" + nightFadeA + ".png", ref nightTexA, "NIGHT_DEFAULT.png", true);
            }
            else
            {
                // For the listed darkness palettes, all three sources are the room's own palette
                // file with unshifted effect colours, so the dusk and night blends reproduce that
                // palette.
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteA) + ".png", ref weatherTexA);
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteA) + ".png", ref duskTexA);
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteA) + ".png", ref nightTexA);
            }

            if (!IsDarknessPalette(rCam.paletteB))
            {
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + duskFadeB + "_" + climate + ".png", ref weatherTexB, "palette" + (rCam.paletteB) + ".png");
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + duskFadeB + "_D.png", ref duskTexB, "DEFAULT_D.png", true, true);
                LoadPaletteRaw(rCam, "Slugsomnia" + Path.DirectorySeparatorChar + "NIGHT_" + nightFadeB + ".png", ref nightTexB, "NIGHT_DEFAULT.png", hasEffectOffset: true);
            }
            else
            {
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteB) + ".png", ref weatherTexB);
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteB) + ".png", ref duskTexB);
                LoadPaletteRaw(rCam, "palette" + (rCam.paletteB) + ".png", ref nightTexB);
            }
        }
        #region Slugsomnia Settings

        /// <summary>
        /// Returns the climate suffix for the room's palette file. The world type gives a base
        /// climate, which the region file and then the global file can replace. The result is
        /// finally mapped through the cycle's primary weather.
        /// </summary>
        private static string GetClimateSettings(Room room)
        {
            if (room == null) return "NONE";
            // Determine world type
            SlugcatStats.Name currentSlugcat = room.world.game.GetStorySession?.saveStateNumber;
            int worldType = ZenveMex.SlugcatWorldType(currentSlugcat);

            //Modify cycle to match the world type
            string climate = "NONE";
            switch (worldType)
            {
                case 1:
                    climate = "WET";
                    break;
                case 2:
                    climate = "COLD";
                    break;
            }

            // Region settings
            string regionalPath = AssetManager.ResolveFilePath("world/" + room.world.region.name + "/slugsomnia_settings.txt");
            string[] excerpt;
            List<string[]> entries = new List<string[]>();

            // Region lines must split on " : " into exactly four fields: room name or MAIN, a
            // second field this method does not read, a world-type flag, and the climate.
            if (File.Exists(regionalPath))
            {
                //Copy lines into string[][] delimited by " : "
                excerpt = File.ReadAllLines(regionalPath);
                for (int i = 0; i < excerpt.Length; i++)
                {
                    string[] data = Regex.Split(excerpt[i], " : ");
                    if (data.Length == 4) { entries.Add(data); }
                }
            }
            else
            {
                ZenveMex.LogInfo("No Slugsomnia settings file found for " + room.world.region.name + ". Using defaults..."); //No warning because it's allowed, just uncommon.
                excerpt = null;
            }

            if (excerpt != null && entries.Count > 0)
            {
                // Scanning from the bottom makes the last matching line in the file win, and room
                // lines and MAIN lines rank only by position. A flag of 0 never matches, -1
                // matches any world type, and the flag must be an integer for int.Parse.
                for (int line = entries.Count - 1; line >= 0; line--)
                {
                    if (entries[line][0] == room.abstractRoom.name || entries[line][0] == "MAIN")
                    {
                        if (int.Parse(entries[line][2]) != 0)
                        { //Preflag for slugcat in case of batch
                            if (int.Parse(entries[line][2]) == worldType || int.Parse(entries[line][2]) == -1)
                            { //Match worldType OR wildcard
                                climate = entries[line][3];
                                break; //Break early
                            }
                        }
                    }
                }
            }

            // Global Settings
            string path = AssetManager.ResolveFilePath("world/slugsomnia/region_settings.txt");
            // The global file is read after the region file and accepts lines with four or more
            // fields. Only exact room names match, and a matching line overrides the region result
            // for that room.
            entries = new List<string[]>();

            if (File.Exists(path))
            {
                //Copy lines into string[][] delimited by " : "
                excerpt = File.ReadAllLines(path);
                for (int i = 0; i < excerpt.Length; i++)
                {
                    string[] data = Regex.Split(excerpt[i], " : ");
                    if (data.Length >= 4) { entries.Add(data); }
                }
            }
            else
            {
                // A missing global file is logged as an error, and the region result still stands.
                ZenveMex.LogError("Error loading slugsomnia universal settings file! Was it moved?");
                excerpt = null;
            }

            if (excerpt != null && entries.Count > 0)
            {
                for (int line = entries.Count - 1; line >= 0; line--)
                {
                    if (entries[line][0] == room.abstractRoom.name)
                    {
                        if (int.Parse(entries[line][2]) != 0)
                        { //Preflag for slugcat in case of batch
                            if (int.Parse(entries[line][2]) == worldType || int.Parse(entries[line][2]) == -1)
                            { //Match worldType OR wildcard
                                climate = entries[line][3];
                                break; //Break early
                            }
                        }
                    }
                }
            }

            //Modify climate based on pre-lying weather
            string farClimate;

            // The chosen climate is swapped for one that fits the primary weather. A WET room
            // under heat returns TEMPERATE, a COLD room under rain returns WET, and a room with
            // any other climate under rain returns WET. With no weather (-1) every branch returns
            // NONE, so a file climate counts only through these mappings.
            if (climate == "WET") //If the room is wet, and it's not raining -- drier palette
            {
                if (primaryWeather == 2) farClimate = "TEMPERATE";
                else if (primaryWeather == 1 || primaryWeather == 10) farClimate = "COLD";
                else if (primaryWeather == 12) farClimate = "HOT";
                else if (primaryWeather == 13) farClimate = "BURNING";
                else farClimate = "NONE";
            }
            else if (climate == "COLD")
            {
                if (primaryWeather == 2) farClimate = "TEMPERATE";
                else if (primaryWeather == 0) farClimate = "WET";
                else if (primaryWeather == 12 || primaryWeather == 13) farClimate = "BURNING";
                else farClimate = "NONE";
            }
            else
            {
                if (primaryWeather == 0 || primaryWeather == 3 || primaryWeather == 5 || primaryWeather == 14)
                    farClimate = "WET";
                else if (primaryWeather == 1 || primaryWeather == 10)
                    farClimate = "COLD";
                else if (primaryWeather == 2)
                    farClimate = "HOT";
                else if (primaryWeather == 8 || primaryWeather == 9)
                    farClimate = "DESOLATE";
                else if (primaryWeather == 12 || primaryWeather == 13)
                    farClimate = "BURNING";
                else farClimate = "NONE";
            }

            return farClimate;
        }

        /// <summary>
        /// Fills the four fade names from the region file, then the global file, then a gate-name
        /// fallback. Names that none of these set keep the caller's defaults, and a null room
        /// leaves all four unchanged.
        /// </summary>
        private static void GetDayNightFadeSettings(Room room, ref string duskFadeA, ref string duskFadeB, ref string nightFadeA, ref string nightFadeB)
        {
            if (room == null) return;
            // Determine world type
            SlugcatStats.Name currentSlugcat = room.world.game.GetStorySession?.saveStateNumber;
            int worldType = ZenveMex.SlugcatWorldType(currentSlugcat);

            // Region settings
            string path = AssetManager.ResolveFilePath("world/" + room.world.region.name + "/slugsomnia_settings.txt");
            string[] excerpt;
            List<string[]> data_entries = new List<string[]>();

            if (File.Exists(path))
            {
                //Copy lines into string[][] delimited by " : "
                excerpt = File.ReadAllLines(path);
                for (int i = 0; i < excerpt.Length; i++)
                {
                    string[] data = Regex.Split(excerpt[i], " : ");
                    if (data.Length >= 2) { data_entries.Add(data); }
                }
            }
            else
            {
                ZenveMex.LogInfo("No Slugsomnia settings file found for " + room.world.region.name + ". Using defaults..."); //No warning because it's allowed, just uncommon.
                excerpt = null;
            }

            if (excerpt != null && data_entries.Count > 0)
            {
                for (int line = data_entries.Count - 1; line >= 0; line--)
                {
                    if (data_entries[line][0] == room.abstractRoom.name || data_entries[line][0] == "MAIN")
                    {
                        // Field 3 is used instead of field 1 only for world type 0 on a four-field
                        // line whose flag is 0. Because of the short-circuit, int.Parse is reached
                        // only when the line has four fields.
                        bool altData = (worldType == 0) && (data_entries[line].Length == 4) && int.Parse(data_entries[line][2]) == worldType; //Alt Data speeds this process up

                        // A two-part value such as "SU, BLUE" sets both dusk names to SU and both
                        // night names to BLUE. Four parts set dusk A, dusk B, night A and night B
                        // in that order.
                        string[] fade_entries = Regex.Split(data_entries[line][altData ? 3 : 1], ", ");
                        if (fade_entries.Length == 2)
                        { //Dusk and night, same fades for A and B
                            duskFadeA = fade_entries[0];
                            duskFadeB = fade_entries[0];
                            nightFadeA = fade_entries[1];
                            nightFadeB = fade_entries[1];
                        }
                        else if (fade_entries.Length == 4)
                        { //Dusk A, Dusk B, Night A, Night B
                            duskFadeA = fade_entries[0];
                            duskFadeB = fade_entries[1];
                            nightFadeA = fade_entries[2];
                            nightFadeB = fade_entries[3];
                        }
                        else
                        { //Incorrect number of entries
                            ZenveMex.LogError("Error while reading palette file: " + path + "!\nIncorrect number of arguments given!");
                        }
                        // The scan stops at the last matching line even when its value had neither
                        // two nor four parts, and the names then stay as they were.
                        break; //Break early
                    }
                }
            }

            // Global settings
            path = AssetManager.ResolveFilePath("world/slugsomnia/region_settings.txt");
            data_entries = new List<string[]>();
            bool overrode = false;

            if (File.Exists(path))
            {
                //Copy lines into string[][] delimited by " : "
                excerpt = File.ReadAllLines(path);
                for (int i = 0; i < excerpt.Length; i++)
                {
                    string[] data = Regex.Split(excerpt[i], " : ");
                    if (data.Length >= 2) { data_entries.Add(data); }
                }
            }
            else
            {
                ZenveMex.LogError("Error loading slugsomnia universal settings file! Was it moved?");
                excerpt = null;
            }

            if (excerpt != null && data_entries.Count > 0)
            {
                for (int line = data_entries.Count - 1; line >= 0; line--)
                {
                    // Only exact room names count here. A parsed override sets overrode, which
                    // suppresses the gate fallback.
                    if (data_entries[line][0] == room.abstractRoom.name)
                    {
                        bool altData = (worldType == 0) && (data_entries[line].Length == 4) && int.Parse(data_entries[line][2]) == worldType;

                        string[] fade_entries = Regex.Split(data_entries[line][altData ? 3 : 1], ", ");
                        if (fade_entries.Length == 2)
                        { //Dusk and night, same fades for A and B
                            duskFadeA = fade_entries[0];
                            duskFadeB = fade_entries[0];
                            nightFadeA = fade_entries[1];
                            nightFadeB = fade_entries[1];
                            overrode = true;
                        }
                        else if (fade_entries.Length == 4)
                        { //Dusk A, Dusk B, Night A, Night B
                            duskFadeA = fade_entries[0];
                            duskFadeB = fade_entries[1];
                            nightFadeA = fade_entries[2];
                            nightFadeB = fade_entries[3];
                            overrode = true;
                        }
                        else
                        { //Incorrect number of entries
                            ZenveMex.LogError("Error while reading palette overrides!\nIncorrect number of arguments given!");
                        }
                        break; //Break early now that we have our overrides.
                    }
                }
            }

            // Gate settings
            if (!overrode)
            {
                //Attempt to load fades based on gate name
                string[] abstract_a = Regex.Split(room.abstractRoom.name, "_");
                // A gate name such as GATE_SU_HI gives dusk SU and night HI for both slots. This
                // runs whenever the global file gave no override, so it also replaces names taken
                // from the region file.
                if (abstract_a[0] == "GATE") //Format in gate name is GATE_NORTH_SOUTH
                {
                    ZenveMex.LogInfo("No fade override found for " + room.abstractRoom.name + "! Attempting to create fade from room name...");
                    if (abstract_a.Length < 3)
                    {
                        ZenveMex.LogWarning("Unable to create fade from room name!\nWarning: this may cause strange or broken fade behavior when switching regions using this gate!");
                    }
                    else
                    {
                        duskFadeA = abstract_a[1];
                        duskFadeB = abstract_a[1];
                        nightFadeA = abstract_a[2];
                        nightFadeB = abstract_a[2];
                        overrode = true;
                    }
                }
            }
        }

        private static void AnnounceCycleWeather() // DEBUG FEATURE
        {
            return;
        }

        /// <summary>
        /// Loads Palettes/&lt;filePath&gt; into a new 32×16 texture, then applies the room's effect
        /// colours. If loading throws FileLoadException it tries backupFile, and then
        /// palette-1.png. The old texture in the ref field is destroyed first, and the field is
        /// then set to the new texture.
        /// </summary>
        private static void LoadPaletteRaw(RoomCamera rCam, string filePath, ref Texture2D texture, string backupFile = "palette0.png", bool hasEffectOffset = false, bool doubleOffset = false)
        {
            if (texture != null)
            {
                UnityEngine.Object.Destroy(texture);
            }
            ZenveMex.LogInfo("Attempting to load palette at: " + filePath);
            // The 32×16 size holds the two eight-row blocks that ApplyFade blends.
            texture = new Texture2D(32, 16, TextureFormat.ARGB32, false);
            string path = AssetManager.ResolveFilePath(("Palettes" + Path.DirectorySeparatorChar + filePath));
            try
            {
                AssetManager.SafeWWWLoadTexture(ref texture, "file:///" + path, false, true);
            }
            catch (System.IO.FileLoadException)
            {
                ZenveMex.LogWarning("Palette could not be loaded! Using backup...");
                try
                {
                    path = AssetManager.ResolveFilePath(("Palettes" + Path.DirectorySeparatorChar + backupFile));
                    AssetManager.SafeWWWLoadTexture(ref texture, "file:///" + path, false, true);
                }
                catch (System.IO.FileLoadException)
                {
                    ZenveMex.LogError("Error loading backup palette! Was it moved? Defaulting to palette -1");
                    path = AssetManager.ResolveFilePath(("Palettes" + Path.DirectorySeparatorChar + "palette-1.png"));
                    AssetManager.SafeWWWLoadTexture(ref texture, "file:///" + path, false, true);
                }
            }

            // With hasEffectOffset, the room's effect colours are shifted through
            // GetOffsetEffectColor before being applied. Without a room, both colours are -1.
            if (rCam.room != null)
            {
                int a = rCam.room.roomSettings.EffectColorA;
                int b = rCam.room.roomSettings.EffectColorB;

                if (hasEffectOffset)
                {
                    rCam.ApplyEffectColorsToPaletteTexture(ref texture, GetOffsetEffectColor(a, doubleOffset), GetOffsetEffectColor(b, doubleOffset));
                }
                else
                {
                    rCam.ApplyEffectColorsToPaletteTexture(ref texture, a, b);
                }
            }
            else
            {
                rCam.ApplyEffectColorsToPaletteTexture(ref texture, -1, -1);
            }

            texture.Apply(false); //Only Camera 0 apparently uses these textures, so setting the reference is a waste.
        }

        /// <summary>
        /// Shifts an effect colour number along a fixed table. A colour at index a in palArr0
        /// becomes palArr0[(a + 4) % 14], or (a + 8) with doubleOffset: 5 at index 3 becomes 9, or
        /// 15 doubled, and 16 at index 12 wraps to 3. A colour at index a in palArr1 maps into
        /// palArr0 at a + 1 or a + 2, so 4 becomes 3, or 5 doubled.
        /// </summary>
        private static int GetOffsetEffectColor(int effectColor, bool doubleOffset)
        {
            int[] palArr0 = { 0, 2, 3, 5, 6, 7, 8, 9, 10, 12, 13, 15, 16, 18 };
            int[] palArr1 = { 1, 4, 11, 14, 17, 19 };

            //Magic numbering to match up offset palettes
            int a;
            if ((a = palArr0.IndexfOf(effectColor)) > -1) //In palArr0
            {
                if (doubleOffset)
                {
                    return palArr0[(a + 8) % palArr0.Length];
                }
                else
                {
                    return palArr0[(a + 4) % palArr0.Length];
                }
            }
            else if ((a = palArr1.IndexfOf(effectColor)) > -1) //In palArr1
            {
                if (doubleOffset)
                {
                    return palArr0[(a + 2) % palArr0.Length];
                }
                else
                {
                    return palArr0[(a + 1) % palArr0.Length];
                }
            }
            //IndexfOf returns -1 if not found.
            return effectColor;
        }

        /// <summary>
        /// Matches a fixed set of ten palette numbers, -1 among them. Any other number returns
        /// false.
        /// </summary>
        private static bool IsDarknessPalette(int palette)
        {
            // this serves to skip over special palettes/fade cases where A B weather palette mix fails or looks bad
            if (palette == -1 || palette == 8 || palette == 10 || palette == 17 || palette == 31
                || palette == 32 || palette == 33 || palette == 45 || palette == 51 || palette == 79)
            {
                return true;
            }
            return false;
        }

        #endregion Slugsomnia Settings
        #endregion Day/Night Mechanics

        #endregion Core Functionality

    }
}
