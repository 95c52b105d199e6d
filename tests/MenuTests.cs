/*
 * Opens the plug-in's registered option interface and checks what Initialize builds. The tests
 * cover the six tab names in order, the kinds of controls present, that each control is bound to
 * an option held by ModConfig, the exact item sets of the two drop-downs, and the checkbox layout
 * on the first tab.
 */
using System.Linq;
using Menu.Remix;
using Menu.Remix.MixedUI;
using SelraTor;
using Xunit;

public class MenuTests
{
    private static OptionInterface OpenMenu()
    {
        _ = Host.Plugin;
        // The interface is looked up by the mod id after Host.Plugin has enabled the plug-in, and
        // Initialize runs on every call.
        OptionInterface oi = MachineConnector.GetRegisteredOI(Main.modID);
        oi.Initialize();
        return oi;
    }

    [Fact]
    public void InitializeBuildsSixTabsWithEveryControlBoundToAModConfigOption()
    {
        OptionInterface oi = OpenMenu();
        Assert.Equal(new[] { "Tweaks", "Features", "Shiny Spawns", "Slugsomnia", "Advanced", "Keybinds" },
            oi.Tabs.Select(t => t.name).ToArray());
        var controls = oi.Tabs.SelectMany(t => t.items).OfType<UIconfig>().ToList();
        Assert.Contains(controls, c => c is OpCheckBox);
        Assert.Contains(controls, c => c is OpTextBox);
        Assert.Contains(controls, c => c is OpComboBox);
        Assert.Contains(controls, c => c is OpKeyBinder);
        foreach (UIconfig control in controls)
        {
            // Every UIconfig on every tab must have a cfgEntry that appears in ModConfig's
            // configurables.
            Assert.NotNull(control.cfgEntry);
            Assert.Contains(control.cfgEntry, ModConfig.instance.config.configurables);
        }
    }

    [Theory]
    [InlineData("fWakeTime", new[] { "random", "afternoon", "evening", "sunset", "dusk", "twilight", "night" })]
    [InlineData("fPrefWeather", new[] { "random", "rain", "snow", "heat", "thunder", "foggy", "hail", "distortion" })]
    public void DropDownHoldsExactlyTheValuesSlugsomniaComparesAgainst(string key, string[] values)
    {
        OptionInterface oi = OpenMenu();
        OpComboBox box = oi.Tabs.SelectMany(t => t.items).OfType<OpComboBox>().Single(b => b.cfgEntry.key == key);
        // Both sides are sorted, so the order of items in the menu does not matter; the next
        // assert adds that no name appears twice.
        Assert.Equal(values.OrderBy(v => v), box.itemList.Select(i => i.name).OrderBy(v => v));
        Assert.Equal(values.Length, box.itemList.Select(i => i.name).Distinct().Count());
    }

    [Fact]
    public void CheckBoxColumnsAre160WideAndStayInsideTheRow()
    {
        OpTab tweaks = OpenMenu().Tabs[0];
        // Checkboxes that share a y form a row, and in rows of two or more, neighbouring boxes
        // must sit exactly 160 apart.
        foreach (var row in tweaks.items.OfType<OpCheckBox>().GroupBy(b => b.pos.y).Where(r => r.Count() > 1))
        {
            float[] xs = row.Select(b => b.pos.x).OrderBy(x => x).ToArray();
            for (int i = 1; i < xs.Length; i++) Assert.Equal(160f, xs[i] - xs[i - 1], 3);
        }
        // A label whose y is 3 above a checkbox's y counts as that checkbox's label. Its right
        // edge must be at most 550, and its text serves as the failure message.
        foreach (OpLabel label in tweaks.items.OfType<OpLabel>().Where(l => tweaks.items.OfType<OpCheckBox>().Any(b => b.pos.y + 3f == l.pos.y)))
            Assert.True(label.pos.x + label.size.x <= 550f, label.text);
    }
}
