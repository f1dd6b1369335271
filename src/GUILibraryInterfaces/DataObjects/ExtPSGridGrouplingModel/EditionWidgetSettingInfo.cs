using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Class containing parameter edition's widget setting information
    /// </summary>
    [Serializable]
    public class EditionWidgetSettingInfo : IComparable
    {
        #region Constants

        public const string _DEFAULT_ENUM_BASENAME = "Enum_";
        public const string _DEFAULT_MIXED_BASENAME = "Mixed_";
        public const string _DEFAULT_REGISTER_BASENAME = "Reg_";
        public const string _DEFAULT_LIST_BASENAME = "List_";

        #endregion

        #region Private Memebers

        private string m_strId = string.Empty;
        private string m_strTypeId = string.Empty;
        private string m_strWidgetCtrlId = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="EditionWidgetSettingInfo"/>
        /// </summary>
        /// <param name="strId">edition widget id</param>        
        /// <param name="strTypeId">edition widget data type</param>
        /// <param name="strWidgetCtrlId">edition widget control: numeric-up-down, combobox</param>
        public EditionWidgetSettingInfo(string strId, string strTypeId, string strWidgetCtrlId)
        {
            m_strId = strId;
            m_strTypeId = strTypeId;
            m_strWidgetCtrlId = strWidgetCtrlId;
        }

        /// <summary>
        /// Creates edition widget setting info for "Int16" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultInt16WidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultInt16", typeof(Int16).Name, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "UInt16" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultUInt16WidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultUInt16", typeof(UInt16).Name, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "Int32" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultInt32WidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultInt32", typeof(Int32).Name, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "UInt32" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultUInt32WidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultUInt32", typeof(UInt32).Name, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "Boolean" type with associated ComboBox control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultBooleanWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultBoolean", typeof(Boolean).Name, "ComboBox");
        }

        /// <summary>
        /// Creates edition widget setting info for "String" type with associated TextBox control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultStringWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultString", typeof(String).Name, "TextBox");
        }

        /// <summary>
        /// Creates edition widget setting info for "Double" type with associated TextBox control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultDoubleWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultDouble", typeof(Double).Name, "TextBox");
        }

        /// <summary>
        /// Creates edition widget setting info for "Enum" type with associated ComboBox control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultEnumWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultEnum", _DEFAULT_ENUM_BASENAME, "ComboBox");
        }

        /// <summary>
        /// Creates edition widget setting info for "Mixed" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultMixedWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultMixed", _DEFAULT_MIXED_BASENAME, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "Register" type with associated NumericUpDown control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultRegisterWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultRegister", _DEFAULT_REGISTER_BASENAME, "NumericUpDown");
        }

        /// <summary>
        /// Creates edition widget setting info for "List" type with associated ComboBox control
        /// </summary>
        /// <returns></returns>
        public static EditionWidgetSettingInfo _DefaultListWidgetSetting()
        {
            return new EditionWidgetSettingInfo("DefaultList", _DEFAULT_LIST_BASENAME, "ComboBox");
        }
        #endregion

        /// <summary>
        /// Gets or sets the edition widget description
        /// </summary>
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        /// <summary>
        /// Gets or sets the datatype of a parameter using this configuration
        /// </summary>
        public string DataTypeName
        {
            get { return m_strTypeId; }
            set { m_strTypeId = value; }
        }

        /// <summary>
        /// Gets or sets the edition widget control identifier
        /// </summary>
        public string WidgetCtrlId
        {
            get { return m_strWidgetCtrlId; }
            set { m_strWidgetCtrlId = value; }
        }

        public int CompareTo(object obj)
        {
            int nRes = 0;
            if(obj is EditionWidgetSettingInfo)
            {
                nRes = string.Compare(m_strTypeId, (obj as EditionWidgetSettingInfo).m_strTypeId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (obj.GetType() == typeof(string))
            {
                nRes = string.Compare(m_strTypeId, (string)obj, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            return nRes;
        }        
    }
}
