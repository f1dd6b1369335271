/*
 * A dictionary of GroupBarSetting values keyed by string. Add replaces an existing entry instead
 * of throwing. A null or empty key resolves to the "Default" entry when one is stored. The members
 * are declared new, so calls made through a base Dictionary reference skip this behaviour.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries
{
    public sealed class GroupBarDictionary : System.Collections.Generic.Dictionary<string, GroupBarSetting>
    {
        private const string _DEFAULT_NODETYPEID = "Default";
        public GroupBarDictionary()
        {
        }

        public new void Add(string key, GroupBarSetting value)
        {
            // remove the key it already exists
            if (base.ContainsKey(key))
            {
                base.Remove(key);
            }
            base.Add(key, value);
        }
        /// <summary>
        /// A missing key returns null instead of throwing. An empty key with no "Default" entry
        /// also returns null. A null key with no "Default" entry reaches base.ContainsKey, which
        /// throws ArgumentNullException.
        /// </summary>
        public new GroupBarSetting this[string key]
        {
            get
            {
                GroupBarSetting retValue = null;
                string defaultKey = string.Empty;
                if (ContainsDefaultKey(key, out defaultKey))
                {
                    retValue = base[defaultKey];
                }
                else if (base.ContainsKey(key))
                {
                    retValue = base[key];
                }
                return retValue;
            }
        }
        /// <summary>
        /// True for a real key, or for a null or empty key when "Default" is stored.
        /// </summary>
        public new bool ContainsKey(string key)
        {
            string outValue;
            return (ContainsDefaultKey(key, out outValue) || base.ContainsKey(key));
        }
        private bool ContainsDefaultKey(string key, out string defaultKey)
        {
            bool retValue = false;
            defaultKey = string.Empty;
            // Only null or empty keys are redirected; any other key never matches "Default"
            // through this path.
            if (string.IsNullOrEmpty(key) && base.ContainsKey(_DEFAULT_NODETYPEID))
            {
                retValue = true;
                defaultKey = _DEFAULT_NODETYPEID;
            }
            return retValue;
        }
    }
}
