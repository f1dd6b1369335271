/*
 * Gathers the string ids of grid services, a delegate type for running a service by its id, and
 * the enums that the grid data objects share. Most service ids equal their constant names, so the
 * literal and the constant name the same service. Many enum members are aliases, letting several
 * spellings map to one underlying value.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Every member is a compile-time constant, so its value is copied into each caller at build
    /// time.
    /// </summary>
    public static class Constants
    {
        #region Services Id
        /// <summary>
        /// Id of the service to set the grid configuration.
        /// </summary>
        public const string
            SetGridConfiguration = "SetGridConfiguration",       
            GetGridSettings = "GetGridSettings",
            GetNodeInfoDictionary = "GetNodeInfoDictionary",
            GetUpdatedNodeInfoDictionary = "GetUpdatedNodeInfoDictionary",
            GetHierarchyLevelList = "GetHierarchyLevelList",
            GetGroupBarInformation = "GetGroupBarInformation";

        public const string AllDevices = "*";

        /// <summary>
        /// The data source and search ids do not match their constant names: their values are
        /// upper-case keys.
        /// </summary>
        public const string
            GetSupportedActions = "GetSupportedActions",
            GetInitialStateOfActions = "GetInitialStateOfActions",
            SetApplyActionState = "SetApplyActionState",
            SetCancelActionState = "SetCancelActionState",
            SetOkActionState = "SetOkActionState",
            SetHelpActionState = "SetHelpActionState",
            ExecuteGlobalAction = "ExecuteGlobalAction",
            OKActionService = "OKActionService",
            CancelActionService = "CancelActionService",
            ApplyActionService = "ApplyActionService",
            HelpActionService = "HelpActionService",
            DataSourcePMPortModelId = "DATA_SOURCE_PMPORT_MODELID",
            DataSourceDataSet = "DATA_SOURCE_DATASET",
            Search = "SEARCH";

        public const string GetPossibleValuesOfEditionAttribute = "GetPossibleValuesOfEditionAttribute";
        public const string GetEditModeValueOfEditionAttribute = "GetEditModeValueOfEditionAttribute";
        public const string GetDisplayModeValueOfEditionAttribute = "GetDisplayModeValueOfEditionAttribute";
        public const string GetDisplayModeValueOfDisplayAttribute = "GetDisplayModeValueOfDisplayAttribute";
        public const string GetEditModeIncrementedValueOfEditionAttribute = "GetEditModeIncrementedValueOfEditionAttribute";
        public const string GetEditModeDecrementedValueOfEditionAttribute = "GetEditModeDecrementedValueOfEditionAttribute";
        public const string IsValueInRangeOfEditionAttribute = "IsValueInRangeOfEditionAttribute";
        public const string WriteEditModeValueOfEditionAttribute = "WriteEditModeValueOfEditionAttribute";
        public const string SetEditedState = "SetEditedState";
        public const string SetEditingAttribute = "SetEditingAttribute";
        /// <summary>
        /// This has the same value as DataSourcePMPortModelId, and SetDataSource equals
        /// DataSourceDataSet, so each pair names a single key.
        /// </summary>
        public const string SetPmPortModelId = "DATA_SOURCE_PMPORT_MODELID";
        public const string SetDataSource = "DATA_SOURCE_DATASET";
        public const string GetSafetyDialogRes = "GetSafetyDialogRes";
        #endregion
    }

    /// <summary>
    /// Runs a service by its id with any number of arguments and returns its results as an object
    /// array.
    /// </summary>
    public delegate object[] ServicesManagerExecuteInternalService(string serviceId, params object[] arguments);

    /// <summary>
    /// Enum to indicate which type of element is managed.
    /// </summary>
    public enum eElementType
    {
        /// <summary>
        /// Property is 0 and Attribute is 1; DynamicProperty and StaticProperty are further
        /// spellings of them, and AttributeProperty, Text and BitMap follow as 2, 3 and 4.
        /// </summary>
        Property, Attribute,
        PROPERTY = Property, ATTRIBUTE = Attribute,
        AttributeProperty, Text, BitMap,
        DynamicProperty = Property, StaticProperty = Attribute
    }

    /// <summary>
    /// Enum to specify search way.
    /// </summary>
    public enum eSearchWay
    {
        /// <summary>
        /// DOWN equals Next and UP equals Previous; Contains is a separate value, 2.
        /// </summary>
        Next, Previous,
        DOWN = Next, UP = Previous,
        Contains
    }
    
    /// <summary>
    /// Enum to specify the sort direction.
    /// The default order is ascending.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Ascending is 0, so an unset SortDirection reads as ascending.
        /// </summary>
        Ascending, Descending
    }

    /// <summary>
    /// Values of cell's states.
    /// </summary>
    [Flags]
    public enum eCellStates
    {
        /// <summary>
        /// The states are bits that combine: a cell that is read-only and selected is CSReadOnly |
        /// CSSelected = 0x02 | 0x04 = 0x06, and testing a state means masking for its bit.
        /// </summary>
        None = 0x00,
        CSValid = 0x01, CSReadOnly = 0x02,
        CSSelected = 0x04, CSEdited = 0x08,
        Valid = CSValid, ReadOnly = CSReadOnly, eReadOnlyState = CSReadOnly,
        Selected = CSSelected, Edited = CSEdited, eEdited = CSEdited, Edit = CSEdited,
        /// <summary>
        /// Two more bits sit above the four base states, and the aliases above reuse the base bits
        /// without adding new ones.
        /// </summary>
        Evaluated = 0x10, eDisplayPresent = 0x20
    }

    /// <summary>
    /// Type of the mode of the grid.
    /// </summary>
    public enum eGridMode { Uninitialized = -1, Flat = 0, Hierarchized = 1, UNDEFINED = Uninitialized, NONE = Flat, m_NONE = Flat, HIERARCHICAL = Hierarchized, PRINT = 2, Tree = Hierarchized }

    /// <summary>
    /// Content of the displayed Column's area.
    /// </summary>
    public enum eColumnDisplayType
    {
        Bitmap_XOR_Text, Bitmap_OR_Text, CheckBox,
        Display, Edit, Value, String, Numeric, Bit, Bitmap, Leaf, InnerColumn, PER_BACK_COLOR
    }
    
    /// <summary>
    /// Sort direction of the Column.
    /// </summary>
    public enum eColumnSortDirection
    {
        /// <summary>
        /// None is 0, so a column starts unsorted; NO_SORT and NoSort also mean None, ASCENDING
        /// equals Ascending, and Descending has no second spelling.
        /// </summary>
        None, Ascending, Descending,
        NO_SORT = None, NoSort = None, ASCENDING = Ascending
    }
}
