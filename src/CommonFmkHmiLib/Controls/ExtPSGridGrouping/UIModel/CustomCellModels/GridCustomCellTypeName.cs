/*
 * Holds string names for custom grid cell types; the private constructor keeps other code from
 * creating instances, so the constants are reached only through the class.
 */
namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    class GridCustomCellTypeName
    {
        public const string _FilterColumnHeader = "FilterColumnHeader";
        // the NodeButton CellType
        public const string _NodeButtonStatic = "NodeButtonStatic";
        public const string _Int32NumericUpDown = "Int32NumericUpDown";
        public const string _UInt32NumericUpDown = "UInt32NumericUpDown";

        private GridCustomCellTypeName()
        { }

    }
}
