/*
 * Maps data type names to edition widget settings, starting from a built-in set of defaults and
 * letting later registrations replace them. Lookups first try the exact key. If that fails, they
 * fall back to a shared entry for keys that start with "Enum_", "Mixed_", "Reg_" or "List_", so
 * one setting can serve a whole family of names. The indexer and ContainsKey both go through the
 * same private prefix check, so they agree on which keys resolve.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries
{
    public sealed class EditionWidgetDictionary : System.Collections.Generic.Dictionary<string, EditionWidgetSetting>
    {
        public EditionWidgetDictionary()
        {
            // Each default is keyed by its own DataTypeName. If two defaults share a name, the
            // later one in this array wins, because Add replaces rather than throws.
            EditionWidgetSetting[] defaultEditionWidgetSettings = {
                                                                        EditionWidgetSetting._DefaultBooleanWidgetSetting(),
                                                               EditionWidgetSetting._DefaultDoubleWidgetSetting(),
                                                               EditionWidgetSetting._DefaultEnumWidgetSetting(),
                                                               EditionWidgetSetting._DefaultInt16WidgetSetting(),
                                                               EditionWidgetSetting._DefaultInt32WidgetSetting(),
                                                                   EditionWidgetSetting._DefaultListWidgetSetting(),
                                                               EditionWidgetSetting._DefaultMixedWidgetSetting(),
                                                               EditionWidgetSetting._DefaultRegisterWidgetSetting(),
                                                               EditionWidgetSetting._DefaultStringWidgetSetting(),
                                                               EditionWidgetSetting._DefaultUInt16WidgetSetting(),
                                                               EditionWidgetSetting._DefaultUInt32WidgetSetting()};

            foreach (EditionWidgetSetting setting in defaultEditionWidgetSettings)
            {
                Add(setting.DataTypeName, setting);
            }
        }

        /// <summary>
        /// Hides the base Add so that a duplicate key overwrites the old setting instead of raising
        /// an exception. Calls made through a base Dictionary reference still reach the base Add,
        /// which throws on duplicates.
        /// </summary>
        public new void Add(string key, EditionWidgetSetting value)
        {
            // remove the key it already exists
            if (base.ContainsKey(key))
            {
                base.Remove(key);
            }
            base.Add(key, value);
        }
        /// <summary>
        /// Returns null rather than throwing when neither the exact key nor its prefix family is
        /// present. For example, with no "Enum_Color" entry but an "Enum_" entry, asking for
        /// "Enum_Color" yields the "Enum_" setting.
        /// </summary>
        public new EditionWidgetSetting this[string key]
        {
            get
            {
                EditionWidgetSetting retValue = null;
                string genericKey = string.Empty;
                if (base.ContainsKey(key))
                {
                    retValue = base[key];
                }
                else if (ContainsGenericKey(key, out genericKey))
                {
                    retValue = base[genericKey];
                }
                return retValue;
            }
        }
        /// <summary>
        /// Hides the base method so that a key counts as present when its generic prefix entry
        /// exists, matching what the indexer can return.
        /// </summary>
        public new bool ContainsKey(string key)
        {
            string outValue;
            return (base.ContainsKey(key) || ContainsGenericKey(key, out outValue));
        }
        /// <summary>
        /// Only the first matching prefix is tried, in the order Enum_, Mixed_, Reg_, List_. A key
        /// whose prefix has no generic entry, or that has no known prefix, gets false with
        /// genericKey left empty.
        /// </summary>
        private bool ContainsGenericKey(string key, out string genericKey)
        {
            bool retValue = false;
            genericKey = string.Empty;
            if (key.StartsWith("Enum_"))
            {
                if (base.ContainsKey("Enum_"))
                {
                    retValue = true;
                    genericKey = "Enum_";
                }
            }
            else if (key.StartsWith("Mixed_"))
            {
                if (base.ContainsKey("Mixed_"))
                {
                    retValue = true;
                    genericKey = "Mixed_";
                }
            }
            else if (key.StartsWith("Reg_"))
            {
                if (base.ContainsKey("Reg_"))
                {
                    retValue = true;
                    genericKey = "Reg_";
                }
            }
            else if (key.StartsWith("List_"))
            {
                if (base.ContainsKey("List_"))
                {
                    retValue = true;
                    genericKey = "List_";
                }
            }
            return retValue;
        }
    }
}
