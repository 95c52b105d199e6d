// Stand-in for the game's Remix options-menu framework: OptionInterface and its configurables, MachineConnector (Menu.Remix) and the menu controls (Menu.Remix.MixedUI).
using System;
using System.Collections.Generic;
using System.Linq;
using Menu.Remix.MixedUI;
using UnityEngine;

// The mod names OptionInterface, Configurable<T> and ConfigurableInfo without importing Menu.Remix,
// so they sit in the global namespace.

// A mod's options: the configurables it binds and the tabs its menu fills in Initialize.
public class OptionInterface
{
    public ConfigHolder config;
    public OpTab[] Tabs;

    public OptionInterface()
    {
        config = new ConfigHolder(this);
    }

    // Opens the menu: starts with no tabs; an override then builds its own.
    public virtual void Initialize()
    {
        Tabs = new OpTab[0];
    }

    // Holds every configurable bound on one OptionInterface, in binding order.
    public class ConfigHolder
    {
        public readonly OptionInterface owner;
        public readonly List<ConfigurableBase> configurables = new List<ConfigurableBase>();

        public ConfigHolder(OptionInterface owner)
        {
            this.owner = owner;
        }

        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info = null)
        {
            if (configurables.Any(c => c.key == key))
            {
                throw new ArgumentException("A configurable with key \"" + key + "\" is already bound.", nameof(key));
            }
            Configurable<T> configurable = new Configurable<T>(owner, key, defaultValue, info);
            configurables.Add(configurable);
            return configurable;
        }

        public ConfigurableBase Get(string key)
        {
            return configurables.FirstOrDefault(c => c.key == key);
        }
    }
}

// What every configurable has, whatever its value type; menu controls keep one of these.
public abstract class ConfigurableBase
{
    public readonly OptionInterface OI;
    public readonly string key;
    public readonly ConfigurableInfo info;

    protected ConfigurableBase(OptionInterface OI, string key, ConfigurableInfo info)
    {
        this.OI = OI;
        this.key = key;
        this.info = info;
    }

    public abstract object BoxedValue { get; set; }
}

// One stored option; Value starts at defaultValue and the menu (or a test) sets it.
public class Configurable<T> : ConfigurableBase
{
    public readonly T defaultValue;
    public T Value { get; set; }

    public Configurable(OptionInterface OI, string key, T defaultValue, ConfigurableInfo info)
        : base(OI, key, info)
    {
        this.defaultValue = defaultValue;
        Value = defaultValue;
    }

    public override object BoxedValue
    {
        get => Value;
        set => Value = (T)value;
    }
}

// The text shown when hovering over an option.
public class ConfigurableInfo
{
    public readonly string description;

    public ConfigurableInfo(string description)
    {
        this.description = description;
    }
}

namespace Menu.Remix
{
    // Keeps each mod's OptionInterface under the mod's id, as the mod list's config button finds it.
    public static class MachineConnector
    {
        private static readonly Dictionary<string, OptionInterface> registeredOIs = new Dictionary<string, OptionInterface>();

        public static void SetRegisteredOI(string modID, OptionInterface oi)
        {
            registeredOIs[modID] = oi;
        }

        // Returns null when nothing is registered under modID.
        public static OptionInterface GetRegisteredOI(string modID)
        {
            return registeredOIs.TryGetValue(modID, out OptionInterface oi) ? oi : null;
        }
    }
}

namespace Menu.Remix.MixedUI
{
    // One page of an options menu; items are kept in the order they were added.
    public class OpTab
    {
        public readonly OptionInterface owner;
        public readonly string name;
        public readonly List<UIelement> items = new List<UIelement>();

        public OpTab(OptionInterface owner, string name = "")
        {
            this.owner = owner;
            this.name = name;
        }

        public void AddItems(params UIelement[] elements)
        {
            foreach (UIelement element in elements)
            {
                element.tab = this;
                items.Add(element);
            }
        }
    }

    // Anything placed on a tab.
    public abstract class UIelement
    {
        public Vector2 pos;
        public Vector2 size;
        public string description = "";
        public OpTab tab;

        protected UIelement(Vector2 pos, Vector2 size)
        {
            this.pos = pos;
            this.size = size;
        }
    }

    // A control bound to a configurable; cfgEntry is the configurable it reads and sets.
    public abstract class UIconfig : UIelement
    {
        public readonly ConfigurableBase cfgEntry;

        protected UIconfig(ConfigurableBase config, Vector2 pos, Vector2 size) : base(pos, size)
        {
            cfgEntry = config;
        }
    }

    public class OpLabel : UIelement
    {
        public string text;
        public FLabelAlignment alignment;
        public bool bigText;
        public bool autoWrap;

        public OpLabel(Vector2 pos, Vector2 size, string text = "", FLabelAlignment alignment = FLabelAlignment.Center, bool bigText = false)
            : base(pos, size)
        {
            this.text = text;
            this.alignment = alignment;
            this.bigText = bigText;
        }
    }

    public class OpCheckBox : UIconfig
    {
        public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(config, pos, new Vector2(24f, 24f))
        {
        }
    }

    public class OpTextBox : UIconfig
    {
        public OpTextBox(ConfigurableBase config, Vector2 pos, float sizeX) : base(config, pos, new Vector2(sizeX, 24f))
        {
        }
    }

    // One entry of a drop-down: name is the stored value, displayName the text shown, value the display order.
    public struct ListItem
    {
        public string name;
        public string displayName;
        public int value;

        public ListItem(string name, string displayName, int value = 0)
        {
            this.name = name;
            this.displayName = displayName;
            this.value = value;
        }
    }

    // A drop-down; itemList holds the entries it offers, in display order.
    public class OpComboBox : UIconfig
    {
        public readonly List<ListItem> itemList;

        public OpComboBox(Configurable<string> config, Vector2 pos, float width, List<ListItem> list)
            : base(config, pos, new Vector2(width, 24f))
        {
            itemList = list.OrderBy(item => item.value).ToList();
        }
    }

    public class OpKeyBinder : UIconfig
    {
        public enum BindController
        {
            AnyController
        }

        public readonly bool collisionCheck;
        public readonly BindController controllerNo;

        public OpKeyBinder(Configurable<KeyCode> config, Vector2 pos, Vector2 size, bool collisionCheck = true, BindController controllerNo = BindController.AnyController)
            : base(config, pos, size)
        {
            this.collisionCheck = collisionCheck;
            this.controllerNo = controllerNo;
        }
    }
}
