/*
 * Declares every user setting of the mod as a static Configurable bound to one shared ModConfig
 * instance, and builds the Remix options menu that edits them across six tabs. Initialize lays out
 * each tab from top to bottom with one moving cursor, pos. AddNewLine, the checkbox and label
 * helpers, and the caller's own manual offsets all lower that cursor in turn. Text labels and
 * checkboxes are only queued by AddTextLabel and AddCheckBox, and are placed when DrawTextLabels
 * or DrawCheckBoxes runs, which also empties the queue. Textboxes, dropdowns and key binders are
 * placed at once but leave the cursor where it was, so the caller has to step down past them.
 */
using BepInEx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using UnityEngine;

namespace SelraTor;

/// <summary>
/// Holds both the stored settings, as public static fields, and the instance members that exist
/// only to build the menu for editing them.
/// </summary>
public class ModConfig : OptionInterface
{
    /// <summary>
    /// Must stay above every Bind call. Static field initializers run in textual order, so
    /// declaring this lower would leave instance null when the first instance.config.Bind runs, and
    /// the type initializer would throw.
    /// </summary>
    public static ModConfig instance = new();
    #region CONFIGS
    // Gameplay Tweaks
    public static Configurable<bool> doubleBreath = instance.config.Bind("doubleBreath", false,
        new ConfigurableInfo("Gives all slugcats increased breath while underwater."));
    /// <summary>
    /// In each Bind, the first argument is the key the value is stored under and the second is its
    /// default. The ConfigurableInfo text is copied by the Draw and Add helpers onto each control
    /// as its description. Keys need not match field names: backSpearForAll is stored as
    /// "backSpear". Renaming a key binds a fresh entry at its default instead of the value saved
    /// under the old key.
    /// </summary>
    public static Configurable<bool> noBatflyGrab = instance.config.Bind("noBatflyGrab", false,
        new ConfigurableInfo("Disables auto-grabbing of batflys. For those who don't need the game to do it for them."));
    public static Configurable<bool> backSpearForAll = instance.config.Bind("backSpear", false,
        new ConfigurableInfo("Allows all slugcats to equip a backspear, even when not playing expedition mode."));
    public static Configurable<bool> monkRep = instance.config.Bind("monkRep", false,
        new ConfigurableInfo("Allows all slugcats to passively gain reputation by simply existing, and allows Artificer to befriend Scavengers. Go make some friends!"));
    public static Configurable<bool> chadGourmand = instance.config.Bind("chadGourmand", false,
        new ConfigurableInfo("Buffs Gourmand's climbing speed, and allows him to throw more spears before getting winded."));
    public static Configurable<bool> violentSaint = instance.config.Bind("violentSaint", false,
        new ConfigurableInfo("Allows Saint to throw spears. Now you can finally open those popcorn plants!"));
    /// <summary>
    /// Stored under "saintNoOneHit", not under the field name.
    /// </summary>
    public static Configurable<bool> resilientSaint = instance.config.Bind("saintNoOneHit", false,
        new ConfigurableInfo("Makes it so Saint no longer gets one shot by everything."));
    public static Configurable<bool> thickSpearmaster = instance.config.Bind("thickSpearmaster", false,
        new ConfigurableInfo("Makes Spearmaster as thick as the other slugcats."));
    public static Configurable<bool> winterCoat = instance.config.Bind("coldResist", false,
        new ConfigurableInfo("Gives you fluffier fur, allowing you to stay out in the cold without freezing. Lasts until the blizzard starts."));
    public static Configurable<bool> doubleDamage = instance.config.Bind("doubleDamage", false,
        new ConfigurableInfo("Makes spears, and rocks thrown by you deal increased damage. Mauling also deals quite a bit more damage as well."));
    public static Configurable<bool> acidResist = instance.config.Bind("acidResist", false,
        new ConfigurableInfo("Coats your body in a powerful antacid, allowing you to touch spicy water multiple times without dying."));
    public static Configurable<bool> startWithLight = instance.config.Bind("startWithLight", false,
        new ConfigurableInfo("Allows you to start with the Neuron Glow effect."));
    public static Configurable<bool> startWithMark = instance.config.Bind("startWithMark", false,
        new ConfigurableInfo("Allows you to start with the Mark of Communication. [May Have Weird Sideeffects!]"));
    public static Configurable<bool> attunement = instance.config.Bind("attunement", false,
        new ConfigurableInfo("Allows you to encounter echos without activating them first. (If you have enough karma) [BREAKS SAINT & ARTIFICER CAMPAIGNS!]"));
    /// <summary>
    /// Stored under "noKarmaRestriction"; the number it refers to in its description is a separate
    /// setting, karmaOverride.
    /// </summary>
    public static Configurable<bool> karmicBalance = instance.config.Bind("noKarmaRestriction", false,
        new ConfigurableInfo("Allows Saint and Artificer to start the game with 5 karma levels already unlocked."));
    public static Configurable<bool> specialSpearSpawns = instance.config.Bind("specialSpearSpawns", false,
        new ConfigurableInfo("Allows a variety of special spear types to spawn naturally in all campaigns."));
    /// <summary>
    /// Defaults to true, so the backflip keybind is active unless turned off. The button for each
    /// player comes from the player*BackflipButton fields at the end of this region.
    /// </summary>
    public static Configurable<bool> simpleBackflip = instance.config.Bind("simpleBackflip", true,
        new ConfigurableInfo("Adds a new keybind that allows you to do a small backflip. (Works on poles!)"));
    public static Configurable<bool> fireEggThrow = instance.config.Bind("fireEggThrow", false,
        new ConfigurableInfo("[Spoilers] Allows you to yeet firebug eggs with the same strength as throwing a spear."));
    public static Configurable<bool> infinitePoison = instance.config.Bind("infinitePoison", false,
        new ConfigurableInfo("[Spoilers] Makes poison tipped spears never run out."));
    public static Configurable<bool> unlimitedPassage = instance.config.Bind("unlimitedPassage", false,
        new ConfigurableInfo("Allows you to use a passage as many times as you want. Picks art at random from currently acquired passages."));
    public static Configurable<bool> unrestrictedPassage = instance.config.Bind("unrestrictedPassage", false,
        new ConfigurableInfo("Allows Hunter and Saint to use passages. Finally!"));
    public static Configurable<bool> alwaysShowTimer = instance.config.Bind("alwaysShowTimer", false,
        new ConfigurableInfo("Forces the cycle timer to always show, regardless of character, or region."));

    // Creature Tweaks
    public static Configurable<bool> leechRepellent = instance.config.Bind("leechImmunity", false,
        new ConfigurableInfo("Prevents 'most' leeches from grabbing on to you. Other creatures are not affected by this effect."));
    /// <summary>
    /// Stored under "garbageWormNoSteal".
    /// </summary>
    public static Configurable<bool> respectfulWorms = instance.config.Bind("garbageWormNoSteal", false,
        new ConfigurableInfo("Gives garbage worms a newfound respect for slugcats, so they no longer steal your spears. They still steal from scavs though, because they deserve it."));
    public static Configurable<bool> grassImmunity = instance.config.Bind("grassImmunity", false,
        new ConfigurableInfo("Makes wormgrass unable to touch you. Now you can finally enjoy Farm Arrays without using the deer!"));
    public static Configurable<bool> rotProof = instance.config.Bind("rotProof", false,
        new ConfigurableInfo("Tired of dying to the rot covered walls that can't even move? Well with this new lubricative solution, you can glide off them with ease!"));
    public static Configurable<bool> stowAwake = instance.config.Bind("stowAwake", false,
        new ConfigurableInfo("\"Stowaway isn't real! Stowaway can't hurt you!\" Makes stowaways much more likely to be awake, so that they can be encountered more often."));
    public static Configurable<bool> breakableBarnacles = instance.config.Bind("breakableBarnacles", false,
        new ConfigurableInfo("Tired of barnacles getting in the way? Well chuck a few stones at them and watch their pesky shells shatter!"));
    /// <summary>
    /// Stored under "slugpupNoGrab" and defaults to true.
    /// </summary>
    public static Configurable<bool> bravePups = instance.config.Bind("slugpupNoGrab", true,
        new ConfigurableInfo("Makes slugpups more brave, so they won't grasp onto you and hinder your movement unless you grab them."));
    public static Configurable<bool> noGuidance = instance.config.Bind("noGuidance", false,
        new ConfigurableInfo("Prevents the guide overseer from spawning, allowing you to explore without it's guidance. (Reduced chance of a scav 'accidentally' killing you)"));

    // Mod Features
    public static Configurable<bool> randomDayNight = instance.config.Bind("randomDayNight", false,
        new ConfigurableInfo("Adds various random wakeup events. Face the dangers of the night, or enjoy frolicking in the snow. It's up to you! [Neuron Light Recommended]"));
    public static Configurable<bool> rareCreatures = instance.config.Bind("rareCreatures", true,
        new ConfigurableInfo("Adds rare creature variants into the game to spice up your exploration. Variants come in wacky colors, like rainbow, monochrome, and more!"));
    public static Configurable<bool> origTrioOverhaul = instance.config.Bind("origTrioOverhaul", false,
        new ConfigurableInfo("Overhauls 1 vanilla slugcat to be more unique, so that they are no longer in Downpour's shadow."));

    // Config Variables
    public static Configurable<float> breathMultiplier = instance.config.Bind("zBreathMultiplier", 1f,
        new ConfigurableInfo("[Deep Breathing] Slugcat underwater breath loss multiplier - Default: 1"));
    /// <summary>
    /// The z-prefixed keys hold numeric tuning values, and most of them are edited on the Advanced
    /// tab. The bracketed text in each description names the toggle the value belongs to.
    /// </summary>
    public static Configurable<float> repGain = instance.config.Bind("zRepGain", 0.08f,
        new ConfigurableInfo("[Slug Charisma] Amount of passive reputation gained - Default: 0.08"));
    public static Configurable<float> repCap = instance.config.Bind("zRepCap", 0.25f,
        new ConfigurableInfo("[Slug Charisma] Max reputation that can be obtained passively - Default: 0.25"));
    public static Configurable<bool> repArtiOnly = instance.config.Bind("zRepArtiOnly", false,
        new ConfigurableInfo("[Slug Charisma] Only apply the Artificer scavenger patch - Default: false"));
    public static Configurable<float> spearDamage = instance.config.Bind("zSpearDamage", 2f,
        new ConfigurableInfo("[Deadly Spears] Spear damage multiplier - Default: 2"));
    public static Configurable<float> rockDamage = instance.config.Bind("zRockDamage", 25f,
        new ConfigurableInfo("[Deadly Spears] Rock damage multiplier - Default: 25"));
    public static Configurable<float> biteDamage = instance.config.Bind("zBiteDamage", 2.5f,
        new ConfigurableInfo("[Deadly Spears] Maul damage multiplier - Default: 2.5"));
    public static Configurable<int> karmaOverride = instance.config.Bind("zKarmaOverride", 4,
        new ConfigurableInfo("[Karmic Balance] Karma cap override (Works for all slugcats) - Default: 4"));
    /// <summary>
    /// Held as a float although it counts bounces. AddTextbox accepts only
    /// Configurable&lt;float&gt;, and that is the helper that edits it on the Advanced tab.
    /// </summary>
    public static Configurable<float> acidBounces = instance.config.Bind("zAcidBounces", 3f,
        new ConfigurableInfo("[Antacid Coating] Number of bounces before acid becomes lethal - Default: 3"));
    public static Configurable<float> spearSpawnMultiplier = instance.config.Bind("zSpearSpawnMultiplier", 1.2f,
        new ConfigurableInfo("[Special Spear Spawns] Spear spawn density modifier - Default: 1.2"));
    public static Configurable<float> explosiveChance = instance.config.Bind("zSpearExplosiveChance", 0.12f,
        new ConfigurableInfo("[Special Spear Spawns] Explosive spear spawn chance - Default: 0.12"));
    public static Configurable<float> electricChance = instance.config.Bind("zSpearElectricChance", 0.08f,
        new ConfigurableInfo("[Special Spear Spawns] Electric spear spawn chance - Default: 0.08"));
    public static Configurable<float> fireChance = instance.config.Bind("zSpearFireChance", 0.06f,
        new ConfigurableInfo("[Special Spear Spawns] Fire spear spawn chance - Default: 0.06"));
    public static Configurable<float> poisonChance = instance.config.Bind("zSpearPoisonChance", 0.10f,
        new ConfigurableInfo("[Special Spear Spawns] Poison spear spawn chance - Default: 0.1"));
    /// <summary>
    /// Defaults to true; it is shown on the Advanced tab as "No Pup Flipping".
    /// </summary>
    public static Configurable<bool> flipsPupLock = instance.config.Bind("zFlipsPupLock", true,
        new ConfigurableInfo("[Simpleflips] Prevent pups from reading the backflip button (Enable if pups are backflipping instead of you) - Default: true"));

    // Slugsomnia Config
    public static Configurable<float> nightChance = instance.config.Bind("fNightChance", 0.2f,
        new ConfigurableInfo("[Slugsomnia] Chance to wake up later than normal - Default: 0.2"));
    public static Configurable<float> rainChance = instance.config.Bind("fRainChance", 0.1f,
        new ConfigurableInfo("[Slugsomnia] Chance for a cycle to be rainy - Default: 0.1"));
    public static Configurable<float> snowChance = instance.config.Bind("fSnowChance", 0.5f,
        new ConfigurableInfo("[Slugsomnia] Chance for unique weathers and effects - Default: 0.5"));
    /// <summary>
    /// A cycle count stored as a float, and edited through the float-only AddTextbox on the
    /// Slugsomnia tab.
    /// </summary>
    public static Configurable<float> gracePeriod = instance.config.Bind("fGracePeriod", 6f,
        new ConfigurableInfo("[Slugsomnia] Number of cycles needed before slugsomnia can start occuring - Default: 6"));
    /// <summary>
    /// Holds the name string of the chosen dropdown item. The default "dusk" is one of the names
    /// offered by the Wake Time dropdown in Initialize, just as "random" is for prefWeather below.
    /// </summary>
    public static Configurable<string> wakeTime = instance.config.Bind("fWakeTime", "dusk",
        new ConfigurableInfo("[Slugsomnia] Time chosen when starting a slugsomnia cycle - Default: Dusk"));
    public static Configurable<string> prefWeather = instance.config.Bind("fPrefWeather", "random",
        new ConfigurableInfo("[Slugsomnia] Weather type chosen when starting an alterred cycle - Default: Random"));
    /// <summary>
    /// These seven weather switches are shown as checkboxes under ~Random Weathers~ on the
    /// Slugsomnia tab, in rows of three, three and one.
    /// </summary>
    public static Configurable<bool> rainEnabled = instance.config.Bind("fEnableRain", true,
        new ConfigurableInfo("[Slugsomnia] Allows rainy weather to occur when weather is set to random."));
    public static Configurable<bool> snowEnabled = instance.config.Bind("fEnableSnow", true,
        new ConfigurableInfo("[Slugsomnia] Allows snowy weather to occur when weather is set to random."));
    public static Configurable<bool> heatEnabled = instance.config.Bind("fEnableHeat", true,
        new ConfigurableInfo("[Slugsomnia] Allows heatwaves to occur when weather is set to random."));
    public static Configurable<bool> stormEnabled = instance.config.Bind("fEnableStorm", true,
        new ConfigurableInfo("[Slugsomnia] Allows thunderstorms to occur when weather is set to random."));
    public static Configurable<bool> fogEnabled = instance.config.Bind("fEnableFog", true,
        new ConfigurableInfo("[Slugsomnia] Allows foggy weather to occur when weather is set to random."));
    public static Configurable<bool> hailEnabled = instance.config.Bind("fEnableHail", true,
        new ConfigurableInfo("[Slugsomnia] Allows hailstorms to occur when weather is set to random."));
    public static Configurable<bool> distortionEnabled = instance.config.Bind("fEnableDistortion", true,
        new ConfigurableInfo("[Slugsomnia] Allows reality distortions to occur when weather is set to random."));

    // Other Config Toggles
    public static Configurable<bool> musicOverride = instance.config.Bind("musicOverride", false,
        new ConfigurableInfo("Forces the BkgDrone to always be at least 0.3."));

    // Shiny Spawns Config
    public static Configurable<float> shinyColorfulChance = instance.config.Bind("xColorfulChance", 0.05f,
        new ConfigurableInfo("[Shiny Spawns] Chance for spawns to have different colors - Default: 0.05"));
    public static Configurable<float> shinyVeryColorfulChance = instance.config.Bind("xVeryColorfulChance", 0.01f,
        new ConfigurableInfo("[Shiny Spawns] Chance for spawns to have wildly different colors (Must be lower than or equal to shiny chance) - Default: 0.01"));
    public static Configurable<float> shinyAlbinoChance = instance.config.Bind("xAlbinoChance", 0.02f,
        new ConfigurableInfo("[Shiny Spawns] Chance for spawns to be albino - Default: 0.02"));
    public static Configurable<float> shinyLegendaryChance = instance.config.Bind("xLegendaryChance", 0.005f,
        new ConfigurableInfo("[Shiny Spawns] Chance for spawns with graphically intensive effects - Default: 0.005"));
    public static Configurable<bool> shinyFood = instance.config.Bind("xShinyFood", true,
        new ConfigurableInfo("[Shiny Spawns] Enables rare colors for natural food items."));
    public static Configurable<bool> shinyTools = instance.config.Bind("xShinyTools", true,
        new ConfigurableInfo("[Shiny Spawns] Enables rare colors for tools and weapons."));
    public static Configurable<bool> shinyLizards = instance.config.Bind("xShinyLizards", true,
        new ConfigurableInfo("[Shiny Spawns] Enables rare colors for most varieties of lizard."));
    public static Configurable<bool> shinyCreatures = instance.config.Bind("xShinyCreatures", true,
        new ConfigurableInfo("[Shiny Spawns] Enables rare colors for almost all living creatures."));

    // Keybind Configs
    public static Configurable<KeyCode> player1BackflipButton = instance.config.Bind("player1BackflipButton", KeyCode.Joystick1Button3, new ConfigurableInfo("Set which button Player 1 can use to do a small backflip."));
    /// <summary>
    /// Each player's default is button 3 of that player's own joystick; for example, player 2
    /// defaults to Joystick2Button3. The binders are built with BindController.AnyController.
    /// </summary>
    public static Configurable<KeyCode> player2BackflipButton = instance.config.Bind("player2BackflipButton", KeyCode.Joystick2Button3, new ConfigurableInfo("Set which button Player 2 can use to do a small backflip."));
    public static Configurable<KeyCode> player3BackflipButton = instance.config.Bind("player3BackflipButton", KeyCode.Joystick3Button3, new ConfigurableInfo("Set which button Player 3 can use to do a small backflip."));
    public static Configurable<KeyCode> player4BackflipButton = instance.config.Bind("player4BackflipButton", KeyCode.Joystick4Button3, new ConfigurableInfo("Set which button Player 4 can use to do a small backflip."));
    #endregion

    /// <summary>
    /// Header labels queued by AddTextLabel. DrawTextLabels lays them out across one row and then
    /// empties this list.
    /// </summary>
    private readonly List<Menu.Remix.MixedUI.OpLabel> textLabels = [];
    /// <summary>
    /// Pending checkboxes, index-matched with checkBoxLabels, so entry i of each list belongs to
    /// the same control. AddCheckBox always appends to both lists together, and DrawCheckBoxes
    /// clears both together.
    /// </summary>
    private readonly List<Configurable<bool>> checkBoxIDs = [];
    private readonly List<Menu.Remix.MixedUI.OpLabel> checkBoxLabels = [];

    /// <summary>
    /// Base label height: a big header is twice this, 40, and a plain label is 20. Also the
    /// starting width of a queued header label.
    /// </summary>
    readonly float fontSize = 20f;
    /// <summary>
    /// Side of a checkbox. DrawCheckBoxes lowers the cursor by this amount before placing a row, so
    /// each row is 25 high.
    /// </summary>
    readonly float checkBoxSize = 25f;
    /// <summary>
    /// Unit for gaps. AddNewLine drops spacingFac times this value, a checkbox row uses a quarter
    /// of it (5) between box and caption, and the callers' manual drops are multiples of it.
    /// </summary>
    readonly float spacing = 20f;
    /// <summary>
    /// x is the left edge each line starts at. y is used as the right edge of the usable width, not
    /// as a height: both Draw helpers take margin.y - margin.x as the row width, which is 500 with
    /// the values Initialize sets.
    /// </summary>
    Vector2 margin;
    /// <summary>
    /// Layout cursor. y is the top of the next row and only decreases within a tab; x is reset to
    /// margin.x by AddNewLine.
    /// </summary>
    Vector2 pos;

    /// <summary>
    /// Builds all six tabs in one pass. Each tab section resets margin and pos to the top, then
    /// queues and draws its controls row by row, so the order of calls fixes the on-screen order.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // Every index must get a tab before the helpers write to it, because they add items
        // through ref Tabs[i].
        Tabs = new Menu.Remix.MixedUI.OpTab[6];
        Tabs[0] = new Menu.Remix.MixedUI.OpTab(instance, "Tweaks");
        Tabs[1] = new Menu.Remix.MixedUI.OpTab(instance, "Features");
        Tabs[2] = new Menu.Remix.MixedUI.OpTab(instance, "Shiny Spawns");
        Tabs[3] = new Menu.Remix.MixedUI.OpTab(instance, "Slugsomnia");
        Tabs[4] = new Menu.Remix.MixedUI.OpTab(instance, "Advanced");
        Tabs[5] = new Menu.Remix.MixedUI.OpTab(instance, "Keybinds");

        // With these values, rows span x from 50 to 550. In the first header, AddNewLine(0.75)
        // takes y from 600 to 585, and the big label lowers it by 40 to 545. DrawTextLabels then
        // places that label at 545, 500 wide.
        margin = new Vector2(50f, 550f);
        pos = new Vector2(50f, 600f);

        // --- TWEAKS ---
        AddNewLine(0.75f);
        AddTextLabel("~Slugcat Tweaks~", bigText: true);
        DrawTextLabels(ref Tabs[0]);
        // DrawTextLabels leaves pos.y at the label's own top, so this full line (20) keeps the
        // first checkbox row clear of it. y goes from 545 to 525, then DrawCheckBoxes drops a
        // further 25 and places the row at 500.
        AddNewLine();

        // No row holds more than three boxes, because DrawCheckBoxes always splits the width into
        // thirds. The columns start at x 50, 210 and 370.
        AddCheckBox(doubleBreath, "Deep Breathing");
        AddCheckBox(noBatflyGrab, "No More Batgrab");
        AddCheckBox(backSpearForAll, "Back Spear For All");
        // Each DrawCheckBoxes call ends a row, and AddNewLine(0.5) then adds a 10 gap, so
        // successive rows sit 35 apart: 25 for the row plus 10.
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(monkRep, "Slug Charisma");
        AddCheckBox(chadGourmand, "Chad Gourmand");
        AddCheckBox(violentSaint, "Violent Saint");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(resilientSaint, "Resilient Saint");
        AddCheckBox(thickSpearmaster, "Thick Spearmaster");
        AddCheckBox(winterCoat, "Winter Coat");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(doubleDamage, "Deadly Spears");
        AddCheckBox(acidResist, "Antacid Coating");
        DrawCheckBoxes(ref Tabs[0]);
        // A 1.5 gap (30) before the next header sets sections further apart than rows (10).
        AddNewLine(1.5f);

        // textLabels was emptied by the previous DrawTextLabels, so this header again counts as a
        // first label and lowers pos.y by its 40 height.
        AddTextLabel("~Gameplay Tweaks~", bigText: true);
        DrawTextLabels(ref Tabs[0]);
        AddNewLine();

        AddCheckBox(startWithLight, "Glowy Slug");
        AddCheckBox(startWithMark, "Enlightened Slug");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(karmicBalance, "Karmic Balance");
        AddCheckBox(specialSpearSpawns, "Special Spear Spawns");
        AddCheckBox(simpleBackflip, "Simpleflips");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(fireEggThrow, "Egg Yeet");
        AddCheckBox(unlimitedPassage, "Unlimited Passage");
        AddCheckBox(unrestrictedPassage, "Unrestricted Passage");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(1.5f);

        AddTextLabel("~Creature Tweaks~", bigText: true);
        DrawTextLabels(ref Tabs[0]);
        AddNewLine();

        AddCheckBox(leechRepellent, "Leech Repellent");
        AddCheckBox(respectfulWorms, "Respectful Worms");
        AddCheckBox(grassImmunity, "Wormgrass Immunity");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(rotProof, "Rotproof");
        AddCheckBox(stowAwake, "Stowaway Energizer");
        AddCheckBox(breakableBarnacles, "Breakable Barnacles");
        DrawCheckBoxes(ref Tabs[0]);
        AddNewLine(0.5f);

        AddCheckBox(bravePups, "Brave Pups");
        AddCheckBox(noGuidance, "Anti-Spyware");
        DrawCheckBoxes(ref Tabs[0]);




        // --- FEATURES ---
        margin = new Vector2(50f, 550f);
        // Same reset as for the first tab. Without it, the Features tab would begin where the
        // Tweaks layout ended, far down the page.
        pos = new Vector2(50f, 600f);
        AddNewLine(0.75f);

        AddTextLabel("~Mod Features~", bigText: true);
        DrawTextLabels(ref Tabs[1]);
        AddNewLine();

        AddCheckBox(randomDayNight, "Slugsomnia");
        AddCheckBox(rareCreatures, "Shiny Spawns");
        DrawCheckBoxes(ref Tabs[1]);




        // --- SHINY SPAWNS ---
        margin = new Vector2(50f, 550f);
        pos = new Vector2(50f, 600f);
        AddNewLine(0.75f);

        AddTextLabel("~Shiny Config~", bigText: true);
        DrawTextLabels(ref Tabs[2]);
        AddNewLine(1.5f);

        // Three textboxes share one row, at x 50, 237.5 and 425. At width 125 the last one ends at
        // 550, the same right edge as the checkbox rows, which leaves 62.5 between boxes.
        AddTextbox(shinyColorfulChance, "Shiny Chance", 50f, new Vector2(125f, 20f), ref Tabs[2]);
        AddTextbox(shinyAlbinoChance, "Albino Shiny Chance", 237.5f, new Vector2(125f, 20f), ref Tabs[2]);
        AddTextbox(shinyVeryColorfulChance, "Colorful Shiny Chance", 425f, new Vector2(125f, 20f), ref Tabs[2]);
        // AddTextbox leaves pos.y unchanged, so the row is cleared by hand. The box sits 30 below
        // the label's y (20 high plus 10), and this 40 drop plus the next line moves the cursor
        // past it.
        pos.y -= spacing * 2f;
        AddNewLine();

        AddCheckBox(shinyFood, "Shiny Food");
        AddCheckBox(shinyTools, "Shiny Tools");
        AddCheckBox(shinyLizards, "Shiny Lizards");
        DrawCheckBoxes(ref Tabs[2]);
        AddNewLine(0.5f);

        AddCheckBox(shinyCreatures, "Shiny Creatures");
        DrawCheckBoxes(ref Tabs[2]);




        // --- SLUGSOMNIA ---
        margin = new Vector2(50f, 550f);
        pos = new Vector2(50f, 600f);
        AddNewLine(0.75f);

        AddTextLabel("~Slugsomnia Config~", bigText: true);
        DrawTextLabels(ref Tabs[3]);
        AddNewLine(1.5f);

        AddTextbox(nightChance, "Oversleep Chance", 50f, new Vector2(125f, 20f), ref Tabs[3]);
        AddTextbox(rainChance, "Weather Chance", 237.5f, new Vector2(125f, 20f), ref Tabs[3]);
        AddTextbox(snowChance, "Rare Weather Chance", 425f, new Vector2(125f, 20f), ref Tabs[3]);
        // Same manual clearing as on the Shiny tab: a 40 drop for the label-and-box pair, then a
        // 15 line.
        pos.y -= spacing * 2f;
        AddNewLine(0.75f);

        // In each ListItem, the first string is the value stored in wakeTime, the second is the
        // text shown, and the number is the item's order. The stored default "dusk" is among these
        // names.
        AddDropdown(wakeTime, "Wake Time", new List<Menu.Remix.MixedUI.ListItem>() { new Menu.Remix.MixedUI.ListItem("random", "Random", 0), new Menu.Remix.MixedUI.ListItem("afternoon", "Afternoon", 1), new Menu.Remix.MixedUI.ListItem("evening", "Evening", 2), new Menu.Remix.MixedUI.ListItem("sunset", "Sunset", 3), new Menu.Remix.MixedUI.ListItem("dusk", "Dusk", 4), new Menu.Remix.MixedUI.ListItem("twilight", "Twilight", 5), new Menu.Remix.MixedUI.ListItem("night", "Night", 6) }, 50f, new Vector2(125f, 20f), ref Tabs[3]);
        // A textbox placed between two dropdowns. It uses the same column x values as the textbox
        // rows, so all three still line up.
        AddTextbox(gracePeriod, "Grace Period", 237.5f, new Vector2(125f, 20f), ref Tabs[3]);
        // The weather names here include "random", which is prefWeather's default. The seven
        // enable switches further down refer to random weather.
        AddDropdown(prefWeather, "Weather Type", new List<Menu.Remix.MixedUI.ListItem>() { new Menu.Remix.MixedUI.ListItem("random", "Random", 0), new Menu.Remix.MixedUI.ListItem("rain", "Rain", 1), new Menu.Remix.MixedUI.ListItem("snow", "Snow", 2), new Menu.Remix.MixedUI.ListItem("heat", "Heatwave", 3), new Menu.Remix.MixedUI.ListItem("thunder", "Thunderstorm", 4), new Menu.Remix.MixedUI.ListItem("foggy", "Foggy", 5), new Menu.Remix.MixedUI.ListItem("hail", "Hail", 6), new Menu.Remix.MixedUI.ListItem("distortion", "Distortion", 7) }, 425f, new Vector2(125f, 20f), ref Tabs[3]);
        // This mixed dropdown row is lowered by three spacings (60), not the two used after rows
        // made only of textboxes.
        pos.y -= spacing * 3f;
        AddNewLine(1.5f);

        // textLabels is empty again, so this header lowers the cursor by 40 before it is drawn at
        // the left margin.
        AddTextLabel("~Random Weathers~", bigText: true);
        DrawTextLabels(ref Tabs[3]);
        AddNewLine(1.5f);

        AddCheckBox(rainEnabled, "Rain");
        AddCheckBox(snowEnabled, "Snow");
        AddCheckBox(heatEnabled, "Heatwaves");
        DrawCheckBoxes(ref Tabs[3]);
        AddNewLine(0.5f);

        AddCheckBox(stormEnabled, "Thunderstorms");
        AddCheckBox(fogEnabled, "Fog");
        AddCheckBox(hailEnabled, "Hail");
        DrawCheckBoxes(ref Tabs[3]);
        AddNewLine(0.5f);

        // A row with a single checkbox still drops a full 25 and uses the first column only.
        AddCheckBox(distortionEnabled, "Distortion");
        DrawCheckBoxes(ref Tabs[3]);




        // --- DEV/ADVANCED CONFIG ---
        margin = new Vector2(50f, 550f);
        // Reset to the top for the Advanced tab.
        pos = new Vector2(50f, 600f);
        AddNewLine(0.75f);

        AddTextLabel("~Advanced Options~", bigText: true);
        DrawTextLabels(ref Tabs[4]);
        AddNewLine(1.5f);

        // The three damage fields appear in the order rock, spear, maul, which differs from their
        // declaration order. Only these calls decide the on-screen order.
        AddTextbox(rockDamage, "Rock Damage Multiplier", 50f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(spearDamage, "Spear Damage Multiplier", 237.5f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(biteDamage, "Maul Damage Multiplier", 425f, new Vector2(125f, 20f), ref Tabs[4]);
        pos.y -= spacing * 2f;
        AddNewLine(0.75f);

        AddTextbox(breathMultiplier, "Breath Multiplier", 50f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(repGain, "Passive Reputation Gain", 237.5f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(repCap, "Passive Reputation Cap", 425f, new Vector2(125f, 20f), ref Tabs[4]);
        pos.y -= spacing * 2f;
        AddNewLine(0.75f);

        AddTextbox(explosiveChance, "Explosive Spear Chance", 50f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(electricChance, "Electric Spear Chance", 237.5f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(fireChance, "Fire Spear Chance", 425f, new Vector2(125f, 20f), ref Tabs[4]);
        pos.y -= spacing * 2f;
        AddNewLine(0.75f);

        AddTextbox(poisonChance, "Poison Spear Chance", 50f, new Vector2(125f, 20f), ref Tabs[4]);
        AddTextbox(acidBounces, "Acid Bounces", 237.5f, new Vector2(125f, 20f), ref Tabs[4]);
        // This row has only two textboxes, so the third column at x 425 stays empty.
        pos.y -= spacing * 2f;
        AddNewLine();

        // Two checkboxes, so only the columns at 50 and 210 are used.
        AddCheckBox(repArtiOnly, "Arti Patch Only");
        AddCheckBox(flipsPupLock, "No Pup Flipping");
        DrawCheckBoxes(ref Tabs[4]);




        // --- KEYBINDS ---
        margin = new Vector2(50f, 550f);
        // Reset to the top for the Keybinds tab.
        pos = new Vector2(50f, 600f);
        AddNewLine(0.75f);

        AddTextLabel("~Configure Keybinds~", bigText: true);
        DrawTextLabels(ref Tabs[5]);
        AddNewLine(1.5f);

        // Key binders are 225 wide, at x 50 and 325, so the second again ends at 550. AddKeybind
        // puts each binder 48 below its caption: 38 high plus 10.
        AddKeybind(player1BackflipButton, "Player 1 Backflip Button", 50f, new Vector2(225f, 38f), ref Tabs[5], Menu.Remix.MixedUI.OpKeyBinder.BindController.AnyController);
        AddKeybind(player2BackflipButton, "Player 2 Backflip Button", 325f, new Vector2(225f, 38f), ref Tabs[5], Menu.Remix.MixedUI.OpKeyBinder.BindController.AnyController);
        // A manual drop of 58 (48 plus 10) clears the caption-and-binder block, and
        // AddNewLine(0.75) then adds 15 before the next row.
        pos.y -= 58f;
        AddNewLine(0.75f);

        AddKeybind(player3BackflipButton, "Player 3 Backflip Button", 50f, new Vector2(225f, 38f), ref Tabs[5], Menu.Remix.MixedUI.OpKeyBinder.BindController.AnyController);
        AddKeybind(player4BackflipButton, "Player 4 Backflip Button", 325f, new Vector2(225f, 38f), ref Tabs[5], Menu.Remix.MixedUI.OpKeyBinder.BindController.AnyController);
        // The last drop leaves the cursor below the final row; nothing more is placed on this tab.
        pos.y -= 58f;
    }

    /// <summary>
    /// Starts a new line: x returns to the left margin and y drops by spacingFac times 20. For
    /// example, 0.5 gives 10, 0.75 gives 15 and 1.5 gives 30.
    /// </summary>
    private void AddNewLine(float spacingFac = 1f)
    {
        pos.x = margin.x;
        pos.y -= spacingFac * spacing;
    }
    /// <summary>
    /// Queues a label without placing it. Its x and final width are set later by DrawTextLabels, so
    /// it is created at the origin with width fontSize.
    /// </summary>
    private void AddTextLabel(string text, FLabelAlignment alignment = FLabelAlignment.Center, bool bigText = false)
    {
        float height = (bigText ? 2f : 1f) * fontSize;
        
        // If this is the first label, update the position accordingly
        if (textLabels.Count == 0)
        {
            // Only the first label of a pending row lowers the cursor. Several labels queued
            // before one DrawTextLabels call therefore share one row at the same y.
            pos.y -= height;
        }

        // autoWrap lets the text wrap within the column width that DrawTextLabels will give the
        // label.
        Menu.Remix.MixedUI.OpLabel label = new(new Vector2(), new Vector2(fontSize, height), text, alignment, bigText)
        {
            autoWrap = true
        };
        // The label stays only in the queue until DrawTextLabels adds it to a tab. One that is
        // never drawn would be placed with the next row drawn.
        textLabels.Add(label);
    }
    /// <summary>
    /// Queues a bound checkbox and its caption. Nothing is placed and pos does not move until
    /// DrawCheckBoxes runs.
    /// </summary>
    private void AddCheckBox(Configurable<bool> configID, string text)
    {
        // Adds the given information onto a list of checkboxes and labels
        checkBoxIDs.Add(configID);
        // Position and size are left at zero here; DrawCheckBoxes fills them in when it places the
        // caption.
        checkBoxLabels.Add(new Menu.Remix.MixedUI.OpLabel(new Vector2(), new Vector2(), text, FLabelAlignment.Left, bigText: false));
    }
    /// <summary>
    /// Divides the row width equally among the queued labels and adds them to the tab at the
    /// current pos.y, which this method does not change. An empty queue draws nothing.
    /// </summary>
    private void DrawTextLabels(ref Menu.Remix.MixedUI.OpTab tab)
    {
        // Abort if there are no labels to draw
        if (textLabels.Count == 0) return;

        // Determine the horizontal space limitations of each label
        float length = (margin.y - margin.x) / textLabels.Count;
        // For example, one label gives length 500 at x 50, and two labels would give 250 each, at
        // x 50 and 300.
        float labelPos = pos.x;

        // Loop through each label in the list
        foreach (Menu.Remix.MixedUI.OpLabel label in textLabels)
        {
            // Set the label's location and length
            label.pos = new Vector2(labelPos, pos.y);
            // The label was created fontSize wide, so adding length - fontSize makes its width
            // exactly length. The Clear at the end removes it from the queue, so no later call
            // grows it again.
            label.size += new Vector2(length - fontSize, 0f);

            // Draw the label in canvas
            tab.AddItems(label);

            // Increment the position forward by the specified amount
            labelPos += length;
        }

        // Reset the list once done
        textLabels.Clear();
    }
    /// <summary>
    /// Places the queued checkboxes from left to right on one row, each with its caption to the
    /// right, then empties both queues. It returns early, without moving pos, if nothing is queued
    /// or if the two lists differ in length.
    /// </summary>
    private void DrawCheckBoxes(ref Menu.Remix.MixedUI.OpTab tab)
    {
        // Abort if there's either no checkboxes to draw, or there's a missing label
        if (checkBoxIDs.Count != checkBoxLabels.Count || checkBoxIDs.Count == 0) return;

        // Determine the horizontal space limitations for each checkbox and label
        float length = (margin.y - margin.x - 1f * spacing) / 3f;

        // Offset the position vertically to account for height
        pos.y -= checkBoxSize;
        // With the margins Initialize sets, length is (500 - 20) / 3 = 160. Box 1 is at x 50 with
        // its caption at 90, 130 wide, and the next box starts at 210, then at 370. A fourth box
        // would start at 530, so Initialize never queues more than three per row.
        float checkBoxPos = pos.x;

        // Loop through each index in the list
        for (int i = 0; i < checkBoxIDs.Count; i++)
        {
            // Get the checkbox and label at the given index
            Configurable<bool> configID = checkBoxIDs[i];
            // description copies the Bind text onto the box. If info is null, it falls back to an
            // empty string.
            Menu.Remix.MixedUI.OpCheckBox checkBox = new(configID, new Vector2(checkBoxPos, pos.y))
            {
                description = configID.info?.description ?? ""
            };

            // Draw the checkbox in the canvas
            tab.AddItems(checkBox);

            // Increment the position forward by the specified amount
            checkBoxPos += checkBoxSize + 0.25f * spacing;

            // Place the label in the remaining space next to the checkbox
            Menu.Remix.MixedUI.OpLabel label = checkBoxLabels[i];
            // The caption sits 10 past the end of the box and its gap, and 3 higher than the box's
            // y, relative to the 25-high box.
            label.pos = new Vector2(checkBoxPos + 10f, pos.y + 3f);
            // The caption takes what remains of the 160 column after the 30 used by the box and
            // gap, which is 130.
            label.size = new Vector2(length - (checkBoxSize + 0.25f * spacing), fontSize);

            // Draw the label in canvas
            tab.AddItems(label);

            // Step to the next column: with the box and gap above, the column is length wide
            checkBoxPos += length - (checkBoxSize + 0.25f * spacing);
        }

        // Reset the lists once done
        checkBoxIDs.Clear();
        // Clearing both lists keeps them index-matched for the next row.
        checkBoxLabels.Clear();
    }
    /// <summary>
    /// Places a caption at pos.y and a key binder 10 below the caption's box height at once, at an
    /// x the caller chooses. pos is left unchanged, so the caller must lower the cursor itself.
    /// </summary>
    private void AddKeybind(Configurable<KeyCode> configID, string text, float posX, Vector2 size, ref Menu.Remix.MixedUI.OpTab tab, Menu.Remix.MixedUI.OpKeyBinder.BindController controllerNumber = Menu.Remix.MixedUI.OpKeyBinder.BindController.AnyController)
    {
        // Set the label's location and length
        Menu.Remix.MixedUI.OpLabel label = new(new Vector2(posX, pos.y), new Vector2(size.x, 10f), text);
        // The caption is given only 10 of height; size.y is used only to set the binder's height
        // and offset.
        tab.AddItems(label);

        // Draw the key binder below
        Menu.Remix.MixedUI.OpKeyBinder keyBinder = new(configID, new Vector2(posX, pos.y - size.y - 10f), size, false, controllerNumber)
        {
            description = configID.info?.description ?? ""
        };
        // The binder's description is the Bind text, or an empty string if info is null, as in the
        // other helpers.
        tab.AddItems(keyBinder);
    }
    /// <summary>
    /// Same pattern as AddKeybind, for a numeric textbox. Only size.x sets the box width, and
    /// size.y only sets how far below the caption the box sits.
    /// </summary>
    private void AddTextbox(Configurable<float> configID, string text, float posX, Vector2 size, ref Menu.Remix.MixedUI.OpTab tab)
    {
        // Set the label's location and length
        Menu.Remix.MixedUI.OpLabel label = new(new Vector2(posX, pos.y), new Vector2(size.x, 10f), text);
        // Added first, so the caption is on the tab before the textbox beneath it.
        tab.AddItems(label);

        // Draw the textbox below
        Menu.Remix.MixedUI.OpTextBox textbox = new(configID, new Vector2(posX, pos.y - size.y - 10f), size.x)
        {
            description = configID.info?.description ?? ""
        };
        // The textbox edits configID directly, so a value typed here is the value of the static
        // field.
        tab.AddItems(textbox);
    }
    /// <summary>
    /// Same as AddTextbox, but for a string setting picked from a fixed list. The names in choices
    /// are the only strings this combo box can store.
    /// </summary>
    private void AddDropdown(Configurable<string> configID, string text, List<Menu.Remix.MixedUI.ListItem> choices, float posX, Vector2 size, ref Menu.Remix.MixedUI.OpTab tab)
    {
        // Set the label's location and length
        Menu.Remix.MixedUI.OpLabel label = new(new Vector2(posX, pos.y), new Vector2(size.x, 10f), text);
        tab.AddItems(label);

        // Draw the dropdown below
        Menu.Remix.MixedUI.OpComboBox dropBox = new(configID, new Vector2(posX, pos.y - size.y - 10), size.x, choices)
        {
            description = configID.info != null ? configID.info.description : ""
        };
        // The dropdown is added after its caption at the same x, 30 below the caption's y for the
        // 20-high size used in Initialize.
        tab.AddItems(dropBox);
    }
}
