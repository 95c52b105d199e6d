// Stand-in for the game's HUD (the cycle timer), its sleep screen (the passage button) and Expedition's
// unlock list. Plain bodies.
using System.Collections.Generic;
using UnityEngine;

namespace HUD
{
    public class HUD
    {
        public bool showKarmaFoodRain;
    }

    public class HudPart
    {
        public HUD hud;

        public HudPart(HUD hud)
        {
            this.hud = hud;
        }

        public virtual void Update()
        {
        }
    }

    /// <summary>The cycle timer: shown while the HUD asks for it, fading out otherwise.</summary>
    public class RainMeter : HudPart
    {
        public float fade;

        public RainMeter(HUD hud) : base(hud)
        {
        }

        public override void Update() => On.HUD.RainMeter.Update_Chain(self =>
        {
            self.fade = self.hud.showKarmaFoodRain ? Mathf.Min(1f, self.fade + 0.05f) : Mathf.Max(0f, self.fade - 0.05f);
        })(this);
    }
}

namespace Menu
{
    public class KarmaLadderScreen
    {
        public class SleepDeathScreenDataPackage
        {
            public SaveState saveState;

            public SleepDeathScreenDataPackage(SaveState saveState)
            {
                this.saveState = saveState;
            }
        }
    }

    public class SimpleButton
    {
        public string signalText;

        public SimpleButton(string signalText)
        {
            this.signalText = signalText;
        }
    }

    /// <summary>The sleep screen: offers the passage button when a passage is earned, but not to Hunter or Saint.</summary>
    public class SleepAndDeathScreen
    {
        public SaveState saveState;
        public SimpleButton passageButton;

        public void GetDataFromGame(KarmaLadderScreen.SleepDeathScreenDataPackage package) => On.Menu.SleepAndDeathScreen.GetDataFromGame_Chain((self, p) =>
        {
            self.saveState = p.saveState;
            SlugcatStats.Name name = p.saveState.saveStateNumber;
            if (p.saveState.deathPersistentSaveData.winState.GetNextEndGame() != null && name != SlugcatStats.Name.Red && name != MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint)
                self.AddPassageButton();
        })(this, package);

        public void AddPassageButton()
        {
            passageButton = new SimpleButton("PASSAGE");
        }
    }
}

namespace Expedition
{
    public static class ExpeditionGame
    {
        public static List<string> activeUnlocks = new List<string>();
    }
}
