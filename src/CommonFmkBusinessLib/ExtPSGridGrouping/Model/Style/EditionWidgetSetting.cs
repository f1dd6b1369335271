/*
 * Describes which editing widget to use for a data type, holding an id, a data type name and a
 * widget control id. Instances come either from a parameter's "TypeId" and "WidgetId" attributes
 * or from static factories that pair built-in types and the Enum, Mixed, Register and List kinds
 * with a default widget. Comparison looks only at the data type name, ignoring case, so a setting
 * can be matched against another setting or against a plain type name string.
 */
using System;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Edition widget parameter information.
    /// </summary>
    public sealed class EditionWidgetSetting : IComparable
    {
        #region Data members
        /// <summary>
        /// These base names become the DataTypeName of the enum, mixed, register and list defaults,
        /// in place of a .NET type name.
        /// </summary>
        public const string _DEFAULT_ENUM_BASENAME = "Enum_";
        public const string _DEFAULT_MIXED_BASENAME = "Mixed_";
        public const string _DEFAULT_REGISTER_BASENAME = "Reg_";
        public const string _DEFAULT_LIST_BASENAME = "List_";

        /// <summary>
        /// Starting empty means a parameter missing either attribute leaves that value as an empty
        /// string, not null.
        /// </summary>
        private string m_strId = string.Empty;
        private string m_strTypeId = string.Empty;
        private string m_strWidgetCtrlId = string.Empty;
        #endregion
        #region Constructors
        /// <summary>
        /// The Id always comes from the parameter; the type and widget ids are read separately, so
        /// either can be present without the other.
        /// </summary>
        public EditionWidgetSetting(IParameter widgetParam)
        {
            m_strId = widgetParam.Id;
            IExtendedAttribute attrib = null;

            attrib = widgetParam.GetAttribute("TypeId");
            if (attrib != null)
            {
                m_strTypeId = attrib.AsString();
            }

            attrib = widgetParam.GetAttribute("WidgetId");
            if (attrib != null)
            {
                m_strWidgetCtrlId = attrib.AsString();
            }
        }
        /// <summary>
        /// Used only by the static factories below, which supply all three values directly.
        /// </summary>
        private EditionWidgetSetting(string strId, string strTypeId, string strWidgetCtrlId)
        {
            m_strId = strId;
            m_strTypeId = strTypeId;
            m_strWidgetCtrlId = strWidgetCtrlId;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Each factory call builds a new instance; the type id is the short CLR name, e.g.
        /// typeof(Int16).Name gives "Int16", and the widget id is the enum member's name, e.g.
        /// "NumericUpDown".
        /// </summary>
        public static EditionWidgetSetting _DefaultInt16WidgetSetting()
        {
            return new EditionWidgetSetting("DefaultInt16", typeof(Int16).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        public static EditionWidgetSetting _DefaultUInt16WidgetSetting()
        {

            return new EditionWidgetSetting("DefaultUInt16", typeof(UInt16).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        public static EditionWidgetSetting _DefaultInt32WidgetSetting()
        {

            return new EditionWidgetSetting("DefaultInt32", typeof(Int32).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        public static EditionWidgetSetting _DefaultUInt32WidgetSetting()
        {

            return new EditionWidgetSetting("DefaultUInt32", typeof(UInt32).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        /// <summary>
        /// Boolean maps to a ComboBox, like the enum and list defaults, while string and double map
        /// to a TextBox.
        /// </summary>
        public static EditionWidgetSetting _DefaultBooleanWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultBoolean", typeof(Boolean).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.ComboBox.ToString());
        }
        public static EditionWidgetSetting _DefaultStringWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultString", typeof(String).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.TextBox.ToString());
        }
        public static EditionWidgetSetting _DefaultDoubleWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultDouble", typeof(Double).Name, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.TextBox.ToString());
        }
        /// <summary>
        /// The type id here is the bare prefix "Enum_", and CompareTo compares whole strings, so
        /// "Enum_" against "Enum_Color" is non-zero.
        /// </summary>
        public static EditionWidgetSetting _DefaultEnumWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultEnum", _DEFAULT_ENUM_BASENAME, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.ComboBox.ToString());
        }
        public static EditionWidgetSetting _DefaultMixedWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultMixed", _DEFAULT_MIXED_BASENAME, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        public static EditionWidgetSetting _DefaultRegisterWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultRegister", _DEFAULT_REGISTER_BASENAME, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.NumericUpDown.ToString());
        }
        public static EditionWidgetSetting _DefaultListWidgetSetting()
        {

            return new EditionWidgetSetting("DefaultList", _DEFAULT_LIST_BASENAME, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eWidgetType.ComboBox.ToString());
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// Only m_strTypeId takes part, so two settings with different Id or WidgetCtrlId still
        /// compare as 0 when their type names match, e.g. "Int32" and "int32".
        /// </summary>
        public int CompareTo(object obj)
        {
            int iRes = 0;
            if (obj is EditionWidgetSetting)
            {
                iRes = String.Compare(m_strTypeId, (obj as EditionWidgetSetting).m_strTypeId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // The check is for the exact type string; any other argument type raises
                // ExtGUILibraryException rather than returning an ordering.
                if (obj.GetType() == typeof(string))
                {
                    iRes = String.Compare(m_strTypeId, (string)obj, true, System.Globalization.CultureInfo.InvariantCulture);
                }
                else throw new ExtGUILibraryException("EditionWidgetSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
            return iRes;
        }
        #endregion
        #region Properties

        public string Id { get { return m_strId; } }
        /// <summary>
        /// This exposes the type id read from "TypeId" or set by a factory, which is the value
        /// CompareTo orders by.
        /// </summary>
        public string DataTypeName { get { return m_strTypeId; } }
        public string WidgetCtrlId { get { return m_strWidgetCtrlId; } }
        #endregion
    }
}
