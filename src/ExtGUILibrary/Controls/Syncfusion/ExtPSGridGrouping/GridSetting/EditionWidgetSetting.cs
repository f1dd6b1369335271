/*
 * Describes how one kind of grid value is edited: an Id, a data type id and the id of the grid
 * cell control used to edit it. A setting is built either from a parameter's "TypeId" and
 * "WidgetId" attributes or from one of the static default factories. The defaults pair a CLR type
 * name, or a prefix constant, with a Syncfusion grid cell type name. Ordering looks only at the
 * type id, compared case-insensitively. That lets a setting be compared with another setting or
 * directly with a type name string.
 */
using System;
using Syncfusion.Windows.Forms.Grid;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ExtGUILibrary.Common;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
    public sealed class EditionWidgetSetting
        : IComparable
    {
        /// <summary>
        /// These prefixes are used as the type id of the enum, mixed, register and list defaults,
        /// in place of a CLR type name.
        /// </summary>
        public const string _DEFAULT_ENUM_BASENAME = "Enum_";
        public const string _DEFAULT_MIXED_BASENAME = "Mixed_";
        public const string _DEFAULT_REGISTER_BASENAME = "Reg_";
        public const string _DEFAULT_LIST_BASENAME = "List_";

        /// <summary>
        /// Fields start as empty strings, so a parameter that lacks an attribute leaves that value
        /// empty rather than null.
        /// </summary>
        private string m_strId = String.Empty;
        private string m_strTypeId = String.Empty;
        private string m_strWidgetCtrlId = String.Empty;

        public EditionWidgetSetting(IParameter widgetParam)
        {
            //
            // Retrieves the identifier.
            //
            m_strId = widgetParam.Id;
            //
            // Retrieves the type identifier.
            //
            IExtendedAttribute typeAttrib = widgetParam.GetAttribute("TypeId");
            // When "TypeId" is absent the type id stays empty, and an empty type id compares
            // before any non-empty one.
            if (typeAttrib != null) { m_strTypeId = typeAttrib.AsString(); }
            //
            // Retrieves the widget identifier.
            //
            IExtendedAttribute widgetAttrib = widgetParam.GetAttribute("WidgetId");
            if (widgetAttrib != null) { m_strWidgetCtrlId = widgetAttrib.AsString(); }
        }

        /// <summary>
        /// Builds a setting without an IParameter. The default factories below use it to supply
        /// fixed values.
        /// </summary>
        private EditionWidgetSetting(string strId, string strTypeId, string strWidgetCtrlId)
        {
            m_strId = strId;
            m_strTypeId = strTypeId;
            m_strWidgetCtrlId = strWidgetCtrlId;
        }

        /// <summary>
        /// Only the type id takes part, so two settings with different Id or WidgetCtrlId but the
        /// same type id compare as 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is EditionWidgetSetting)
            {
                // The comparison ignores case and uses the invariant culture. For example,
                // "boolean" against the setting from _DefaultBooleanWidgetSetting, whose type id
                // is "Boolean", gives 0.
                return String.Compare(m_strTypeId, (obj as EditionWidgetSetting).m_strTypeId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (obj.GetType() == typeof(string))
            {
                // A plain string is taken as a type id, so a setting can be compared with a name
                // such as typeof(int).Name.
                return String.Compare(m_strTypeId, (string)obj, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other argument type ends in ExtGUILibraryException rather than an ordering
                // result.
                throw new ExtGUILibraryException(
                    "EditionWidgetSetting::CompateTo()",
                    "The object type '%1' is not supported!",
                    obj.GetType().ToString());
            }
        }

        /// <summary>
        /// Each factory returns a new instance. For the CLR types the type id is Type.Name, so
        /// these give "Int16", "UInt16", "Int32", "UInt32", "Boolean", "String" and "Double".
        /// </summary>
        public static EditionWidgetSetting _DefaultInt16WidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultInt16",
                typeof(Int16).Name,
                GridCellTypeName.NumericUpDown);
        }

        public static EditionWidgetSetting _DefaultUInt16WidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultUInt16",
                typeof(UInt16).Name,
                GridCellTypeName.NumericUpDown);
        }

        public static EditionWidgetSetting _DefaultInt32WidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultInt32",
                typeof(Int32).Name,
                GridCellTypeName.NumericUpDown);
        }

        public static EditionWidgetSetting _DefaultUInt32WidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultUInt32",
                typeof(UInt32).Name,
                GridCellTypeName.NumericUpDown);
        }

        /// <summary>
        /// Booleans get a ComboBox cell rather than the NumericUpDown used for the integer types.
        /// </summary>
        public static EditionWidgetSetting _DefaultBooleanWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultBoolean",
                typeof(bool).Name,
                GridCellTypeName.ComboBox);
        }

        public static EditionWidgetSetting _DefaultStringWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultString",
                typeof(string).Name,
                GridCellTypeName.TextBox);
        }

        /// <summary>
        /// Double uses a TextBox like String, not the NumericUpDown given to the integer types.
        /// </summary>
        public static EditionWidgetSetting _DefaultDoubleWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultDouble",
                typeof(double).Name,
                GridCellTypeName.TextBox);
        }

        /// <summary>
        /// The enum, mixed, register and list defaults take their prefix constant as type id. Only
        /// enum and list use a ComboBox; mixed and register use NumericUpDown.
        /// </summary>
        public static EditionWidgetSetting _DefaultEnumWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultEnum",
                _DEFAULT_ENUM_BASENAME,
                GridCellTypeName.ComboBox);
        }

        public static EditionWidgetSetting _DefaultMixedWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultMixed",
                _DEFAULT_MIXED_BASENAME,
                GridCellTypeName.NumericUpDown);
        }

        public static EditionWidgetSetting _DefaultRegisterWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultRegister",
                _DEFAULT_REGISTER_BASENAME,
                GridCellTypeName.NumericUpDown);
        }

        public static EditionWidgetSetting _DefaultListWidgetSetting()
        {
            return new EditionWidgetSetting(
                "DefaultList",
                _DEFAULT_LIST_BASENAME,
                GridCellTypeName.ComboBox);
        }

        #region ============ Properties ============
        /// <summary>
        /// All three properties are read-only, so a setting's values are fixed once it is
        /// constructed.
        /// </summary>
        public string Id
        {
            get { return m_strId; }
        }

        public string DataTypeName
        {
            get { return m_strTypeId; }
        }

        public string WidgetCtrlId
        {
            get { return m_strWidgetCtrlId; }
        }
        #endregion
    }
}
