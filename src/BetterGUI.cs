using System.Collections.Generic;
using UnityEngine;

/*
 * Interface tweaks: the cycle timer and the sleep screen's passages
 */

namespace SelraTor
{
    public class BetterGUI
    {
        public static void Initialize()
        {
            On.HUD.RainMeter.Update += RainMeterUpdateHook;
            On.Menu.SleepAndDeathScreen.GetDataFromGame += SleepScreenGetDataHook;
            On.WinState.ConsumeEndGame += ConsumeEndGameHook;
        }

        // Keeps the cycle timer shown, whatever the character or region.
        public static void RainMeterUpdateHook(On.HUD.RainMeter.orig_Update orig, HUD.RainMeter self)
        {
            orig(self);
            if (Main.AlwaysShowTimer)
            {
                self.fade = 1f;
            }
        }

        // Offers the passage button to Hunter and Saint as to every other slugcat.
        public static void SleepScreenGetDataHook(On.Menu.SleepAndDeathScreen.orig_GetDataFromGame orig, Menu.SleepAndDeathScreen self, Menu.KarmaLadderScreen.SleepDeathScreenDataPackage package)
        {
            orig(self, package);
            if (Main.UnrestrictedPassage && self.passageButton == null && package.saveState.deathPersistentSaveData.winState.GetNextEndGame() != null)
            {
                self.AddPassageButton();
            }
        }

        // Using a passage consumes none; the art comes from an earned passage picked at random.
        public static WinState.EndgameID ConsumeEndGameHook(On.WinState.orig_ConsumeEndGame orig, WinState self)
        {
            if (!Main.UnlimitedPassage)
            {
                return orig(self);
            }
            List<WinState.EndgameTracker> earned = self.endgameTrackers.FindAll(tracker => tracker.GoalFullfilled);
            return earned.Count == 0 ? null : earned[Random.Range(0, earned.Count)].ID;
        }
    }
}
