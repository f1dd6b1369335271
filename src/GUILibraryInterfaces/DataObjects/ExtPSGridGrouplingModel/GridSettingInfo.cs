using System;
using GUILibraryInterfaces.DataObjects.Common;
using System.Drawing;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Data model to describe the grid configuration
    /// </summary>
    [Serializable]
    public class GridSettingInfo
    {
        #region Constants

        /// <summary>
        /// Configuration attribute for General settings
        /// </summary>
        private const string _CONFIG_GRIDGENERAL = "GridGeneral";

        /// <summary>
        /// Configuration attribute for columns settings
        /// </summary>
        private const string _CONFIG_COLUMNS = "Columns";

        /// <summary>
        /// Configuration attribute for edition widget settings
        /// </summary>
        private const string _CONFIG_EDITWIDGETS = "EditionWidgets";

        /// <summary>
        /// Configuration attribute for Group settings
        /// </summary>
        private const string _CONFIG_GROUPBARS = "GroupBars";

        /// <summary>
        /// Configuration attribute for styles dictionnary settings
        /// </summary>
        private const string _CONFIG_STYLES = "Styles";

        /// <summary>
        /// Configuration attribute for styles application settings
        /// </summary>
        private const string _CONFIG_STYLESAPPLICATIONS = "StylesApplications";

        /// <summary>
        /// gridview section identifier
        /// </summary>
        private const string _PARAM_GRID = "Grid";

        /// <summary>
        /// Attribute for the gridview mode
        /// </summary>
        private const string _ATTRIB_GRIDMODE = "GridMode";

        /// <summary>
        /// gridview property describing if multi-selection is allowed
        /// </summary>
        private const string _ATTRIB_MULTISELECT = "MultiSelection";

        /// <summary>
        /// gridview property showsing if the row header is visible or not
        /// </summary>
        private const string _ATTRIB_DISPROWHEADER = "DisplayRowHeader";

        /// <summary>
        /// gridview property showsing if the column header is visible or not
        /// </summary>
        private const string _ATTRIB_DISPCOLHEADER = "DisplayColumnHeader";

        /// <summary>
        /// Atribute for optimized root datasource id
        /// </summary>
        private const string _ATTRIB_OPTIMIZEDROOTDATASOURCEID = "OptimizedRootDataSourceId";

        /// <summary>
        /// Atribute hide node with no child
        /// </summary>
        private const string _ATTRIB_HIDENOWWITHNOCHILD = "HideNodeWithNoChild";

        #endregion

        #region Properties

        /// <summary>
        /// Gridview mode
        /// </summary>
        public eGridMode GridMode { get; set; }

        /// <summary>
        /// Multi-selection allowed
        /// </summary>
        public Boolean MultiSelection { get; set; }

        /// <summary>
        /// <c><value>true</value></c> if the row header is visible, <c><value>false</value></c> otherwise
        /// </summary>
        public Boolean DisplayRowHeader{ get; set; }

        /// <summary>
        /// <c><value>true</value></c> if the column header is visible, <c><value>false</value></c> otherwise
        /// </summary>
        public Boolean DisplayColumnHeader{ get; set; }

        /// <summary>
        /// Gets or sets the column header height
        /// </summary>
        public int? ColumnHeaderHeight { get; set; }

        /// <summary>
        /// Flag to have optimized root datasource
        /// </summary>
        public string OptimizedRootDataSourceId { get; set; }

        /// <summary>
        /// Flag to have hide node with no child
        /// </summary>
        public bool HideNodeWithNoChild { get; set; }

        /// <summary>
        /// Flag to allow Duplicate Parameter
        /// </summary>
        public bool AllowDuplicateParameter { get; set; }

        /// <summary>
        /// Gets or sets the list of columns available
        /// </summary>
        public ListOfColumnSettingsInfo ColumnSettingsInfo { get; set; }

        /// <summary>
        /// Gets or sets the list of edition widget available
        /// </summary>
        public EditionWidgetInfoDictionary EditionWidgetSettings { get; set; }

        /// <summary>
        /// Gets or sets the list of Groupbar available
        /// </summary>
        public GroupBarInfoDictionary GroupBarSettings { get; set; }

        /// <summary>
        /// Gets or sets the default Font
        /// </summary>
        public Font DefaultFont { get; set; }

        /// <summary>
        /// Gets or sets the filtering header setting
        /// </summary>
        public FilterHeaderSetting FilterHeaderSetting { get; set; }

        /// <summary>
        /// Gets or sets the <c><value>true</value></c> if borders are visible, <c><value>false</value></c> otherwise
        /// </summary>
        public Boolean ShowParameterTableBorders { get; set; }

        /// <summary>
        /// Gets or sets the main color of groupbars
        /// </summary>
        public Color GroupBarMainColor { get; set; }

        /// <summary>
        /// Gets or sets the dark color of groupbar
        /// </summary>
        public Color GroupBarDarkColor { get; set; }

        /// <summary>
        /// Gets or sets the gridview back ground color
        /// </summary>
        public Color GridBackColor { get; set; }

        /// <summary>
        /// Gets or sets the line color
        /// </summary>
        public Color GridLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of text in cells (when no color is specified)
        /// </summary>
        public Color DefaultTextColor { get; set; }

        /// <summary>
        /// Gets or sets the default readonly cell background color
        /// </summary>
        public Color DefaultReadonlyBackColor { get; set; }

        /// <summary>
        /// Readonly cell background color
        /// </summary>
        public Color ReadOnlyCellBackColor { get; set; }

        /// <summary>
        /// Readonly column background color
        /// </summary>
        public Color ReadOnlyColumnBackColor { get; set; }

        /// <summary>
        /// Style definition Settings
        /// </summary>
        public SerializableDictionary<string, StyleDefinitionSetting> StyleDefinitionSettingDict { get; set; }

        /// <summary>
        /// Style application setting
        /// </summary>
        public SerializableDictionary<string, StyleApplicationSetting> StyleApplicationSettingDict { get; set; }

        #endregion
    }
}
