/*
 * Holds string constants that name custom grid cell types, so each name has one shared spelling.
 */
namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    class GridCustomCellTypeName
    {
        public const string _FilterColumnHeader = "FilterColumnHeader";
        public const string _NodeButtonStatic = "NodeButtonStatic";

        public const string _Int32NumericUpDown = "Int32NumericUpDown";
        public const string _UInt32NumericUpDown = "UInt32NumericUpDown";

        /// <summary>
        /// The private constructor blocks instances, so the constants are reached only through the
        /// class name.
        /// </summary>
        private GridCustomCellTypeName() { }
    }
}
