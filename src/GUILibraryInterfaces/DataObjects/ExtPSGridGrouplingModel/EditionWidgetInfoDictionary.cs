using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Dictionary containing EditionWidgetSettingInfo elements indexed by a data type string
    /// </summary>
    [Serializable]
    public class EditionWidgetInfoDictionary : SerializableDictionary<string, EditionWidgetSettingInfo>
    {
        /// <summary>
        /// Initialize a new instance of class <see cref="EditionWidgetInfoDictionary"/> and fill it with default edition widget settings
        /// </summary>
        public EditionWidgetInfoDictionary()
        {
            foreach (EditionWidgetSettingInfo currentWidgetSetting in new EditionWidgetSettingInfo[]
            {
                EditionWidgetSettingInfo._DefaultBooleanWidgetSetting(),
                EditionWidgetSettingInfo._DefaultDoubleWidgetSetting(),
                EditionWidgetSettingInfo._DefaultEnumWidgetSetting(),
                EditionWidgetSettingInfo._DefaultInt16WidgetSetting(),
                EditionWidgetSettingInfo._DefaultInt32WidgetSetting(),
                EditionWidgetSettingInfo._DefaultListWidgetSetting(),
                EditionWidgetSettingInfo._DefaultMixedWidgetSetting(),
                EditionWidgetSettingInfo._DefaultRegisterWidgetSetting(),
                EditionWidgetSettingInfo._DefaultStringWidgetSetting(),
                EditionWidgetSettingInfo._DefaultUInt16WidgetSetting(),
                EditionWidgetSettingInfo._DefaultUInt32WidgetSetting()
            })
            {
                this.Add(currentWidgetSetting.DataTypeName, currentWidgetSetting);                
            }
        }

        #region Serialization constructor
        protected EditionWidgetInfoDictionary(SerializationInfo info,
                StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Adds a new dictionary element
        /// </summary>
        /// <param name="key">element key</param>
        /// <param name="value">element value</param>
        /// <remarks>Reimplement to avoid exception when the element to be added is already contained in the dictionary</remarks>
        public new void Add(string key, EditionWidgetSettingInfo value)
        {
            if (base.ContainsKey(key))
            {
                this.Remove(key);
            }
            base.Add(key, value);
        }

        /// <summary>
        /// Gets a dictionary element by its key
        /// </summary>
        /// <param name="key">element key</param>
        /// <value>element value</value>
        /// <returns>If the specified key doesn't exist then return the default edition widget setting 
        /// related to the type. For instance, if the key is Mixed_abcde and the key "Mixed_abcde" doesn't exist, then return Mixed_ edition widget setting </returns>
        public new EditionWidgetSettingInfo this[string key]
        {
            get
            {
                EditionWidgetSettingInfo editionWidget = null;
                string strGenericKey = string.Empty;

                if (base.ContainsKey(key))
                {
                    editionWidget = base[key];
                }
                else if(ContainsGenericKey(key, out strGenericKey))
                {
                    editionWidget = base[strGenericKey];
                }

                return editionWidget;
            }
        }

        public new bool ContainsKey(string key)
        {
            string strGenericKey;
            return base.ContainsKey(key) || ContainsGenericKey(key, out strGenericKey);
        }

        private bool ContainsGenericKey(string key, out string genericKey)
        {
            bool bResult = false;
            genericKey = string.Empty;
            if(key.StartsWith(EditionWidgetSettingInfo._DEFAULT_ENUM_BASENAME) && base.ContainsKey(EditionWidgetSettingInfo._DEFAULT_ENUM_BASENAME))
            {
                bResult = true;
                genericKey = EditionWidgetSettingInfo._DEFAULT_ENUM_BASENAME;
            }
            else if (key.StartsWith(EditionWidgetSettingInfo._DEFAULT_MIXED_BASENAME) && base.ContainsKey(EditionWidgetSettingInfo._DEFAULT_MIXED_BASENAME))
            {
                bResult = true;
                genericKey = EditionWidgetSettingInfo._DEFAULT_MIXED_BASENAME;
            }
            else if (key.StartsWith(EditionWidgetSettingInfo._DEFAULT_REGISTER_BASENAME) && base.ContainsKey(EditionWidgetSettingInfo._DEFAULT_REGISTER_BASENAME))
            {
                bResult = true;
                genericKey = EditionWidgetSettingInfo._DEFAULT_REGISTER_BASENAME;
            }
            else if (key.StartsWith(EditionWidgetSettingInfo._DEFAULT_LIST_BASENAME) && base.ContainsKey(EditionWidgetSettingInfo._DEFAULT_LIST_BASENAME))
            {
                bResult = true;
                genericKey = EditionWidgetSettingInfo._DEFAULT_LIST_BASENAME;
            }
            return bResult;
        }
    }
}
