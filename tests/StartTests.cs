/*
 * Calls OnModsInit again after the plug-in has started, then checks two things: the options
 * interface is registered under the mod's id, and a spear thrown under the 2× damage option still
 * does exactly 2 damage. That leaves 8 of the 10 health, so handlers attached twice would show as
 * extra damage.
 */
using Menu.Remix;
using SelraTor;
using Xunit;

public class StartTests
{
    [Fact]
    public void PluginRegistersItsMenuAndAttachesHandlersOnceWhenModsInitRunsTwice()
    {
        _ = Host.Plugin;
        Host.RainWorld.OnModsInit();
        Assert.Same(ModConfig.instance, MachineConnector.GetRegisteredOI(Main.modID));
        using (Host.Set(ModConfig.doubleDamage, true))
        using (Host.Set(ModConfig.spearDamage, 2f))
        {
            var game = new Game();
            Player player = game.Player();
            Spear spear = game.Spear();
            spear.thrownBy = player;
            var target = new Creature(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
            target.bodyChunks = new[] { new BodyChunk(target, 0, default, 5f, 1f) };
            ((HealthState)target.State).health = 10f;
            target.Violence(spear.firstChunk, null, target.firstChunk, default, Creature.DamageType.Stab, 1f, 0f);
            Assert.Equal(8f, ((HealthState)target.State).health, 4);
        }
    }
}
