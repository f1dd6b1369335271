/*
 * Holds string constants, grouped in nested classes: the grouping table's name and column names, a
 * hexadecimal rank format, and three representation mode names.
 */
namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    public class Constants
    {
        #region Constructors

        public Constants() { }

        #endregion

        #region Nested Declarations

        public class TableIdentifiers
        {
            public const string TABLE_NAME = "ExtPSGridGrouping_BaseTable";
            public const string ITEMID_COLUMN = "ExtPSGridGrouping_ItemId";
            public const string PARENTID_COLUMN = "ExtPSGridGrouping_ParentId";
            public const string NAME_COLUMN = "ExtPSGridGrouping_Name";
            public const string RANK_COLUMN = "ExtPSGridGrouping_Rank";
            /// <summary>
            /// As a .NET numeric format, X16 writes an integer as 16 uppercase hex digits with
            /// leading zeros (255 gives 00000000000000FF), so ordinal string order matches numeric
            /// order for non-negative values.
            /// </summary>
            public const string RANK_FORMAT = "X16";
        }

        public class RepresentationModes
        {
            public const string GRID_REPRESENTATION = "GridRepresentation";
            public const string MENU_REPRESENTATION = "MenuRepresentation";
            public const string SKETCH_REPRESENTATION = "SketchRepresentation";
        }

        #endregion
    }
}
