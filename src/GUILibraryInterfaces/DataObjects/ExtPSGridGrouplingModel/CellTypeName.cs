/*
 * Holds grid cell type names as string constants. Every value is spelled exactly like its
 * identifier, so a name can be passed or compared without typing the literal. Being a static
 * class, it only groups the names and is never instantiated.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    [Serializable]
    public static class CellTypeName
    {
        /// <summary>
        /// These are const fields, so their values are copied into each calling assembly at compile
        /// time. Changing a value therefore needs those callers rebuilt too.
        /// </summary>
        public const string CheckBox = "CheckBox";
        public const string ColorEdit = "ColorEdit";
        public const string ComboBox = "ComboBox";
        public const string Control = "Control";
        public const string Currency = "Currency";
        public const string DropDownGrid = "DropDownGrid";
        public const string FormulaCell = "FormulaCell";
        public const string GridListControl = "GridListControl";
        public const string Header = "Header";
        public const string Image = "Image";
        public const string MaskEdit = "MaskEdit";
        public const string MonthCalendar = "MonthCalendar";
        public const string NumericUpDown = "NumericUpDown";
        public const string OriginalTextBox = "OriginalTextBox";
        public const string ProgressBar = "ProgressBar";
        public const string PropertyGridCell = "PropertyGridCell";
        public const string PushButton = "PushButton";
        public const string RadioButton = "RadioButton";
        public const string RichText = "RichText";
        public const string StandardValuesCell = "StandardValuesCell";
        public const string Static = "Static";
        public const string TextBox = "TextBox";
        public const string UITypeEditorCell = "UITypeEditorCell";
    }
}
