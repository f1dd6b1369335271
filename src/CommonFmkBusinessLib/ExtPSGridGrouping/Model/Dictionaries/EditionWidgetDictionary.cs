using System.Collections.Generic;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Dictionaries
{
    public sealed class EditionWidgetDictionary
        : Dictionary<string, EditionWidgetSetting>
    {
        #region Constructors and Destructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public EditionWidgetDictionary()
        {
            // Creates a default collection of EditionWidgetSetting.
            EditionWidgetSetting[] editionWidgetSettings =
                new[]
                    {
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
                        EditionWidgetSetting._DefaultUInt32WidgetSetting()
                    };

            foreach (EditionWidgetSetting editionWidgetSetting in editionWidgetSettings)
            {
                Add(editionWidgetSetting.DataTypeName, editionWidgetSetting);
            }
        }

        #endregion

        #region Public methods
 
        /// <summary>
        /// Append a new item.
        /// </summary>
        /// <param name="key">The item's key</param>
        /// <param name="value">The item's value</param>
        public new void Add(string key, EditionWidgetSetting value)
        {
            // If key exists already, the previous item is removed.
            if (base.ContainsKey(key))
            {
                Remove(key);
            }

            // Adds the new item.
            base.Add(key, value);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Indexes this instance with the specified key.
        /// </summary>
        public new EditionWidgetSetting this[string key]
        {
            get
            {
                EditionWidgetSetting widgetSetting = null;
                string genericKey = string.Empty;

                if (base.ContainsKey(key))
                {
                    widgetSetting = base[key];
                }
                else if (this.ContainsGenericKey(key, out genericKey))
                {
                    widgetSetting = base[genericKey];
                }

                return widgetSetting;
            }
        }

        /// <summary>
        /// Determines whether [contains key] [the specified key].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if [contains key] [the specified key]; otherwise, <c>false</c>.
        /// </returns>
        public new bool ContainsKey(string key)
        {
            string genericKey;
            return (base.ContainsKey(key) || ContainsGenericKey(key, out genericKey));
        }

        /// <summary>
        /// Determines whether the specified key contains generic key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="genericKey">The generic key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key contains generic key; otherwise, <c>false</c>.
        /// </returns>
        private bool ContainsGenericKey(string key, out string genericKey)
        {
            bool containsGenericKey = false;
            genericKey = string.Empty;

            if (key.StartsWith("Enum_") && base.ContainsKey("Enum_"))
            {
                containsGenericKey = true;
                genericKey = "Enum_";
            }
            else if (key.StartsWith("Mixed_") && base.ContainsKey("Mixed_"))
            {
                containsGenericKey = true;
                genericKey = "Mixed_";
            }
            else if (key.StartsWith("Reg_") && base.ContainsKey("Reg_"))
            {
                containsGenericKey = true;
                genericKey = "Reg_";
            }
            else if (key.StartsWith("List_") && base.ContainsKey("List_"))
            {
                containsGenericKey = true;
                genericKey = "List_";
            }

            return containsGenericKey;   
        }
        
        #endregion
    }
}
