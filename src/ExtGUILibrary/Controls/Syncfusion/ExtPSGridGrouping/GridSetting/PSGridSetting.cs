/*
 * PSGridSetting holds the look-and-feel settings for a grouping grid. The constructor sets
 * defaults and the blue theme, and LoadConfiguration then fills the rest from named configurations
 * of a parameter model. The load order matters: general settings first, then style definitions,
 * then style applications (which reference definitions), then columns and group bars (which
 * reference applications), and edition widgets last. The grid mode attribute stays subscribed
 * after loading, so later changes update GridMode and raise GridModeChanged until Release detaches
 * it. The column helpers copy sort and filter state from the grid's descriptor collections into
 * ColumnSettings, so they need a completed load first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
    /// <summary>
    /// Manages all settings relative to the application look and feel:
    /// 1) Configurations
    /// </summary>
    public sealed class PSGridSetting
    {
        #region Private constants
        /// <summary>
        /// Constants for XML files and node names.
        /// </summary>
        private const string _CONFIG_GRIDGENERAL = "GridGeneral";
        /// <summary>
        /// Configuration names looked up in the model. If any of them is missing, its loader throws
        /// an ExtGUILibraryException.
        /// </summary>
        private const string _CONFIG_COLUMNS = "Columns";
        private const string _CONFIG_EDITWIDGETS = "EditionWidgets";
        private const string _CONFIG_GROUPBARS = "GroupBars";
        private const string _CONFIG_STYLES = "Styles";
        private const string _CONFIG_STYLESAPPLICATIONS = "StylesApplications";

        /// <summary>
        /// Parameter inside the GridGeneral configuration that carries every general attribute read
        /// below.
        /// </summary>
        private const string _PARAM_GRID = "Grid";

        /// <summary>
        /// Attribute names on the Grid parameter. Only GridMode is required; the others are
        /// optional, and a missing one leaves its property at its current value.
        /// </summary>
        private const string _ATTRIB_GRIDMODE = "GridMode";
        private const string _ATTRIB_MULTISELECT = "MultiSelection";
        private const string _ATTRIB_DISPROWHEADER = "DisplayRowHeader";
        private const string _ATTRIB_DISPCOLHEADER = "DisplayColumnHeader";
        private const string _ATTRIB_COLHEADERHEIGHT = "ColumnHeaderHeight";
        private const string _ATTRIB_OPTIMIZEDROOTDATASOURCEID = "OptimizedRootDataSourceId";
        private const string _ATTRIB_HIDENOWWITHNOCHILD = "HideNodeWithNoChild";

        /// <summary>
        /// Exceptions messages definitions.
        /// </summary>
        private const string _EXCEPTION_MODEL_HAS_NO_CONFIG =
            "The model has no '%1' configuration!";

        /// <summary>
        /// Each throw below passes one of these templates followed by one or two values, given in
        /// %1, %2 order.
        /// </summary>
        private const string _EXCEPTION_CONFIG_HAS_NO_PARAM =
            "The '%1' configuration has no '%2' parameter!";

        private const string _EXCEPTION_PARAM_HAS_NO_ATTRIB =
            "The '%1' parameter has no '%2' attribute!";

        private const string _EXCEPTION_ATTRIB_CANNOT_BE_PARSED =
            "The '%1' attribute cannot be parsed! (%2)";

        private const string _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM =
            "The configuration '%1' has no parameter defined!";
        #endregion

        #region Private members
        /// <summary>
        /// Kept so that Release can detach the ValueChanged handler. It is assigned only in
        /// LoadGeneralSettings and stays null until the first load.
        /// </summary>
        private IExtendedAttribute m_attribGridMode;
        #endregion        

        /// <summary>
        /// Event signaling a change of grid mode.
        /// </summary>
        public delegate void GridModeChangedEventHandler(eGridMode oldMode, eGridMode newMode);
        /// <summary>
        /// Raised by attribGridMode_ValueChanged. This includes the initial read during loading,
        /// where on a first load the old mode is Uninitialized.
        /// </summary>
        public event GridModeChangedEventHandler GridModeChanged;

        /// <summary>
        /// Defaults to Arial 10 and black text.
        /// </summary>
        public PSGridSetting()
            : this(new Font("Arial", 10.0f), Color.Black)
        {
        }

        public PSGridSetting(Font font, Color textColor)
        {
            // Uninitialized marks that no configuration has been loaded yet. ColumnSettings and
            // the dictionaries stay null until LoadConfiguration, so the column helpers must not
            // run before it.
            GridMode = eGridMode.Uninitialized;
            DisplayRowHeader = true;
            DisplayColumnHeader = true;
            OptimizedRootDataSourceId = null;

            DefaultFont = font;
            DefaultTextColor = textColor;
            // The read-only color is copied into the cell and column colors, which have public
            // setters and can later diverge from it.
            DefaultReadonlyBackColor = Color.FromArgb(217, 217, 217);
            ReadOnlyCellBackColor = DefaultReadonlyBackColor;
            ReadOnlyColumnBackColor = DefaultReadonlyBackColor;
            ShowParameterTableBorders = false;
            DoEventsEnabled = false;

            // Sets the header and scroll bar styles, the group bar colors, the back and line
            // colors, the border and the invalid-cell brush.
            SetDefaultBlueTheme();
        }

        /// <summary>
        /// Detaches from the grid mode attribute when the object is finalized without Release
        /// having been called.
        /// </summary>
        ~PSGridSetting()
        {
            //
            // Releases all resources.
            //
            Release();
        }

        /// <summary>
        /// Releases all resources.
        /// </summary>
        public void Release()
        {
            // The field is not cleared afterwards, so each later Release removes the handler from
            // the same attribute again.
            if (m_attribGridMode != null)
            {
                // A new delegate instance still removes the subscription because delegates compare
                // equal when their target and method match.
                m_attribGridMode.ValueChanged -= new IAttributeValueChangedHandler(attribGridMode_ValueChanged);
            }
        }

        /// <summary>
        /// A missing required configuration throws partway through, and any properties set by
        /// earlier steps keep their new values. Release runs first so that a reload does not leave
        /// the previous attribute still raising GridModeChanged.
        /// </summary>
        public void LoadConfiguration(IModel gridConfigPM)
        {
            Dictionary<string, StyleDefinitionSetting> styleDefSettingDict = null;
            Dictionary<string, StyleApplicationSetting> styleAppSettingDict = null;
            //
            // Releases all resources.
            //
            Release();
            //
            // Loads the sub-configurations.
            //
            LoadGeneralSettings(gridConfigPM);
            //
            // Styles definition and application must be loaded first, to be able to get them referenced
            // in columns and group bar configs.
            //
            styleDefSettingDict = _LoadStyleDefinitionSettings(gridConfigPM);
            //
            // Style application settings contains references to style definition settings
            // so that we must load style definitions.
            //
            styleAppSettingDict = _LoadStyleApplicationSettings(gridConfigPM, styleDefSettingDict);
            //
            // Columns settings contains references to style application settings
            // so that we must load them before columns settings.
            //
            LoadColumnSettings(gridConfigPM, styleAppSettingDict);
            // Group bars resolve their styles through the same style application dictionary as the
            // columns.
            LoadGroupBarSettings(gridConfigPM, styleAppSettingDict);
            // Edition widgets take no style dictionary, so their position in the sequence is free.
            LoadEditionWidgetSettings(gridConfigPM);
        }

        /// <summary>
        /// Linear search using ordinal string equality. It returns the first column whose Id
        /// matches, or null when none does.
        /// </summary>
        public ColumnSetting GetColumnSetting(string columnId)
        {
            foreach (ColumnSetting col in ColumnSettings)
            {
                if (columnId == col.Id)
                {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// The border and the invalid-cell brush are rebuilt on every call.
        /// </summary>
        public void SetGeneralStyles(
            GridVisualStyles headerBarStyle,
            Office2007ColorScheme scrollBarStyle,
            Color groupBarMainColor,
            Color groupBarDarkColor,
            Color gridBackColor,
            Color gridLineColor)
        {
            HeaderBarStyle = headerBarStyle;
            ScrollBarStyle = scrollBarStyle;
            GroupBarMainColor = groupBarMainColor;
            GroupBarDarkColor = groupBarDarkColor;
            GridBackColor = gridBackColor;
            GridLineColor = gridLineColor;
            
            // The border takes the group bar main color, so switching theme also recolors the
            // border.
            GridBorder = new GridBorder(
                GridBorderStyle.Flat,
                GroupBarMainColor,
                GridBorderWeight.Thick);
            
            // The invalid-cell brush is the same under every theme.
            InvalidCellStyle = new BrushInfo(
                PatternStyle.BackwardDiagonal,
                Color.Gray,
                Color.LightGray);
        }

        public void SetDefaultBlueTheme()
        {
            SetGeneralStyles(
                GridVisualStyles.Office2007Blue,    // HeaderBarStyle
                Office2007ColorScheme.Blue,         // ScrollBarStyle
                Color.FromArgb(147, 198, 227),      // GroupBarMainColor
                Color.FromArgb(0, 153, 203),        // GroupBarDarkColor
                Color.FromArgb(241, 242, 246),      // GridBackColor
                Color.FromArgb(160, 160, 160));     // GridLineColor
        }

        /// <summary>
        /// Differs from the blue theme only in the two group bar colors; the header and scroll bar
        /// styles stay Office2007 blue.
        /// </summary>
        public void SetDefaultOrangeTheme()
        {
            SetGeneralStyles(
                GridVisualStyles.Office2007Blue,    // HeaderBarStyle
                Office2007ColorScheme.Blue,         // ScrollBarStyle
                Color.FromArgb(255, 205, 122),      // GroupBarMainColor
                Color.FromArgb(254, 159, 65),       // GroupBarDarkColor
                Color.FromArgb(241, 242, 246),      // GridBackColor
                Color.FromArgb(160, 160, 160));     // GridLineColor
        }

        /// <summary>
        /// Clears the filter text of every column without touching its sort settings.
        /// </summary>
        public void ResetColumnFilters()
        {
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                colSetting.FilterValue = String.Empty;
            }
        }

        /// <summary>
        /// Sort orders are 1-based and 0 means not sorted. For example, a column whose Id is second
        /// in the collection gets IndexOf 1 and therefore SortOrder 2. Unsorted columns keep their
        /// previous SortDirection.
        /// </summary>
        public void SetColumnSortOptions(SortColumnDescriptorCollection sortedColumns)
        {
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                if (sortedColumns.Contains(colSetting.Id))
                {
                    colSetting.SortDirection = sortedColumns[colSetting.Id].SortDirection;
                    colSetting.SortOrder = sortedColumns.IndexOf(colSetting.Id) + 1;   // +1 translate the collection Index zero-based index to a no-zero based index
                }
                else
                {
                    colSetting.SortOrder = 0;   // 0 index not a column (start at 1)
                }
            }
        }

        /// <summary>
        /// Only the first condition's CompareText is kept. A column that has a descriptor with no
        /// conditions keeps its previous FilterValue, while a column with no descriptor is cleared.
        /// </summary>
        public void SetColumnFilters(RecordFilterDescriptorCollection recordFilters)
        {
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                if (recordFilters.Contains(colSetting.Id))
                {
                    RecordFilterDescriptor fr = recordFilters[colSetting.Id];
                    if (fr.Conditions.Count > 0)
                    {
                        colSetting.FilterValue = fr.Conditions[0].CompareText;
                    }
                }
                else
                {
                    colSetting.FilterValue = String.Empty;
                }
            }
        }

        /// <summary>
        /// Listens to the change of values of the grid mode attribute.
        /// </summary>
        void attribGridMode_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            // Flat is only an initial value. A parse failure throws before GridMode is assigned,
            // so the mode stays unchanged. Enum.Parse also accepts numeric strings and is
            // case-sensitive here.
            eGridMode oldMode = GridMode;
            eGridMode newMode = eGridMode.Flat;
            try
            {
                newMode = (eGridMode) Enum.Parse(typeof(eGridMode), attribute.AsString());
            }
            catch (Exception ex)
            { 
                throw new ExtGUILibraryException(
                    "PSGridSetting::attribGridMode_ValueChanged()",
                    _EXCEPTION_ATTRIB_CANNOT_BE_PARSED,
                    attribute.Path,
                    ex.Message);
            }

            // GridMode is assigned before the event fires, so handlers that read GridMode see the
            // new value.
            GridMode = newMode;

            // The event fires even when the old and new modes are equal, for example when the same
            // configuration is reloaded.
            if (GridModeChanged != null) { GridModeChanged(oldMode, newMode); }
        }

        private void LoadGeneralSettings(IModel gridConfigPM)
        {
            // GridGeneral, its Grid parameter and the GridMode attribute are all required; each
            // absence throws with the path of the parent object.
            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_GRIDGENERAL);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadGeneralSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_GRIDGENERAL);
            }
            
            //
            // Loads grid parameter
            //
            IParameter gridParameter= config.GetParameter(_PARAM_GRID);
            if (gridParameter == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadGeneralSettings()",
                    _EXCEPTION_CONFIG_HAS_NO_PARAM,
                    config.Path,
                    _PARAM_GRID);
            }
            //
            // Loads grid mode attribute
            //
            m_attribGridMode = gridParameter.GetAttribute(_ATTRIB_GRIDMODE);
            if (m_attribGridMode == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadGeneralSettings()",
                    _EXCEPTION_PARAM_HAS_NO_ATTRIB,
                    gridParameter.Path,
                    _ATTRIB_GRIDMODE);
            }
            //
            // Callback to know exactly when the value of the grid mode attribute is changing.
            //
            m_attribGridMode.ValueChanged += new IAttributeValueChangedHandler(attribGridMode_ValueChanged);
            //
            // Loads current value
            //
            attribGridMode_ValueChanged(this, m_attribGridMode);
            //
            // Loads multi select attribute.
            //
            IExtendedAttribute attribMultiSelect = gridParameter.GetAttribute(_ATTRIB_MULTISELECT);
            // The grid mode handler has just been called directly to apply the current value, so
            // GridModeChanged has already fired once at this point.
            if (attribMultiSelect != null)
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any letter case with surrounding
                    // whitespace. Any other text is swallowed, and the previous value is kept.
                    MultiSelection = bool.Parse(attribMultiSelect.AsString());
                }
                catch (System.FormatException) { }
                catch (OverflowException) { }
            }
            //
            // Loads display row header attribute.
            //
            IExtendedAttribute attribDispRowHeader = gridParameter.GetAttribute(_ATTRIB_DISPROWHEADER);
            if (attribDispRowHeader != null)
            {
                try
                {
                    DisplayRowHeader = bool.Parse(attribDispRowHeader.AsString());
                }
                catch (System.FormatException) { }
                catch (OverflowException) { }
            }
            //
            // Loads display column header attribute.
            //
            IExtendedAttribute attribDispColHeader = gridParameter.GetAttribute(_ATTRIB_DISPCOLHEADER);
            if (attribDispColHeader != null)
            {
                try
                {
                    DisplayColumnHeader = bool.Parse(attribDispColHeader.AsString());
                }
                catch (System.FormatException) { }
                catch (OverflowException) { }
            }
            //
            // Loads column header height attribute.
            //
            IExtendedAttribute attribColHeaderHeight = gridParameter.GetAttribute(_ATTRIB_COLHEADERHEIGHT);
            if (attribColHeaderHeight != null)
            {
                try
                {
                    // Text such as "abc" or an out-of-range value like "3000000000" is ignored,
                    // leaving the previous value (null on a first load).
                    ColumnHeaderHeight = Int32.Parse(attribColHeaderHeight.AsString());
                }
                catch (System.FormatException) { }
                catch (OverflowException) { }
            }
            //
            // Loads optimized root data source identifier attribute
            //
            IExtendedAttribute attribOptRootDataSrcId = gridParameter.GetAttribute(_ATTRIB_OPTIMIZEDROOTDATASOURCEID);
            if (attribOptRootDataSrcId != null)
            {
                // Stored as read, with no check on its content.
                OptimizedRootDataSourceId = attribOptRootDataSrcId.AsString();
            }

            IExtendedAttribute attrIHideNodeWithNoChild = gridParameter.GetAttribute(_ATTRIB_HIDENOWWITHNOCHILD);
            if (attrIHideNodeWithNoChild != null)
            {
                // Read through AsBoolean instead of being parsed here, so no exception is caught
                // around it.
                HideNodeWithNoChild = attrIHideNodeWithNoChild.AsBoolean();
            }

        }

        private void LoadColumnSettings(
            IModel gridConfigPM,
            Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            // A new list on each load discards earlier column settings, including their filter and
            // sort state.
            ColumnSettings = new List<ColumnSetting>();

            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_COLUMNS);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadColumnSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_COLUMNS);
            }

            IList<IParameter> parameters = config.GetParameters();
            // Columns is the only configuration that must contain at least one parameter; an empty
            // one throws.
            if (parameters.Count == 0)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadColumnSettings()",
                    _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM,
                    _CONFIG_COLUMNS);
            }

            foreach (IParameter param in parameters)
            {
                ColumnSettings.Add(new ColumnSetting(param, styleAppSettingDict));
            }
            // The order comes from ColumnSetting's own comparison. List.Sort throws if
            // ColumnSetting does not implement IComparable.
            ColumnSettings.Sort();
        }

        private void LoadEditionWidgetSettings(IModel gridConfigPM)
        {
            EditionWidgetSettings = new EditionWidgetDictionary();

            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_EDITWIDGETS);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadEditionWidgetSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_EDITWIDGETS);
            }

            foreach (IParameter param in config.GetParameters())
            {
                EditionWidgetSetting widgetSetting = new EditionWidgetSetting(param);
                // Keyed by DataTypeName. Unlike the group bar and style loaders, nothing removes
                // an existing key first, so duplicate handling is up to
                // EditionWidgetDictionary.Add.
                EditionWidgetSettings.Add(widgetSetting.DataTypeName, widgetSetting);
            }
        }

        private void LoadGroupBarSettings(
            IModel gridConfigPM,
            Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            GroupBarSettings = new GroupBarDictionary();

            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_GROUPBARS);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadGroupBarSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_GROUPBARS);
            }

            foreach (IParameter param in config.GetParameters())
            {
                GroupBarSetting groupBarSetting = new GroupBarSetting(
                    param,
                    styleAppSettingDict);

                // If the groupbar has already been parsed (happens for GroupBarConfig.xml parsed
                // as a ModelConfig)
                if (GroupBarSettings.ContainsKey(groupBarSetting.NodeTypeId))
                {
                    // Removing the old entry before adding means the last group bar with a given
                    // NodeTypeId wins.
                    GroupBarSettings.Remove(groupBarSetting.NodeTypeId);
                }

                GroupBarSettings.Add(groupBarSetting.NodeTypeId, groupBarSetting);
            }
        }

        /// <summary>
        /// Static and free of instance state. It returns a new dictionary keyed by style Id.
        /// </summary>
        private static Dictionary<string, StyleDefinitionSetting>
            _LoadStyleDefinitionSettings(IModel gridConfigPM)
        {
            Dictionary<string, StyleDefinitionSetting> styleDefKeyValueList =
                new Dictionary<string, StyleDefinitionSetting>();
            
            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_STYLES);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadStyleDefinitionSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_STYLES);
            }

            foreach (IParameter param in config.GetParameters())
            {
                StyleDefinitionSetting styleDef = new StyleDefinitionSetting(param);

                // If the style definition has already been parsed (happens for GridConfig.xml parsed
                // as a ModelConfig then as a StyleConfig)
                if (styleDefKeyValueList.ContainsKey(styleDef.Id))
                {
                    // Remove followed by Add gives the same result as assigning through the
                    // indexer: the later definition replaces the earlier one.
                    styleDefKeyValueList.Remove(styleDef.Id);
                }

                styleDefKeyValueList.Add(styleDef.Id, styleDef);
            }

            return styleDefKeyValueList;
        }

        /// <summary>
        /// Each application is built with the definition dictionary so it can resolve the
        /// definitions it references. Duplicate Ids are resolved with the last one winning.
        /// </summary>
        private static Dictionary<string, StyleApplicationSetting>
            _LoadStyleApplicationSettings(
            IModel gridConfigPM,
            Dictionary<string, StyleDefinitionSetting> styleDefSettingDic)
        {
            Dictionary<string, StyleApplicationSetting> styleAppKeyValueList =
                new Dictionary<string, StyleApplicationSetting>();

            IConfiguration config = gridConfigPM.GetConfiguration(_CONFIG_STYLESAPPLICATIONS);
            if (config == null)
            {
                throw new ExtGUILibraryException(
                    "PSGridSetting::LoadStyleApplicationSettings()",
                    _EXCEPTION_MODEL_HAS_NO_CONFIG,
                    _CONFIG_STYLESAPPLICATIONS);
            }

            foreach (IParameter param in config.GetParameters())
            {
                StyleApplicationSetting styleApp = new StyleApplicationSetting(param, styleDefSettingDic);

                // If the style application has already been parsed (happens for GridConfig.xml parsed
                // as a ModelConfig then as a StyleApplicationConfig)
                if (styleAppKeyValueList.ContainsKey(styleApp.Id))
                {
                    styleAppKeyValueList.Remove(styleApp.Id);
                }

                styleAppKeyValueList.Add(styleApp.Id, styleApp);
            }

            return styleAppKeyValueList;
        }



        /// <summary>
        /// Counts the columns that are not hidden. If every column is hidden, it returns the total
        /// instead. With five columns and two hidden the result is 3; with all five hidden it is 5;
        /// with no columns it is 0.
        /// </summary>
        public int GetVisibleColumnCount()
        {
            int visCount = ColumnSettings.Count;
            
            int count = 0;
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                if (!colSetting.Hidden) { ++count; }
            }
            if (count > 0) { visCount = count; }

            return visCount;
        }

        #region Properties

        public eGridMode GridMode
        {
            get;
            private set;
        }

        public bool MultiSelection
        {
            get;
            private set;
        }

        public bool DisplayRowHeader
        {
            get;
            private set;
        }

        public bool DisplayColumnHeader
        {
            get;
            private set;
        }

        /// <summary>
        /// Null means no height was configured or the configured text could not be parsed.
        /// </summary>
        public int? ColumnHeaderHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless the attribute is present.
        /// </summary>
        public string OptimizedRootDataSourceId
        {
            get;
            private set;
        }

        public bool HideNodeWithNoChild
        {
            get;
            private set;
        }

        /// <summary>
        /// Null until LoadConfiguration, and replaced on each reload.
        /// </summary>
        public List<ColumnSetting> ColumnSettings
        {
            get;
            private set;
        }

        public EditionWidgetDictionary EditionWidgetSettings
        {
            get;
            private set;
        }

        public GroupBarDictionary GroupBarSettings
        {
            get;
            private set;
        }

        public GridVisualStyles HeaderBarStyle
        {
            get;
            private set;
        }

        public Office2007ColorScheme ScrollBarStyle
        {
            get;
            private set;
        }

        public Color GroupBarMainColor
        {
            get;
            private set;
        }

        public Color GroupBarDarkColor
        {
            get;
            private set;
        }

        public Color GridBackColor
        {
            get;
            private set;
        }

        public Color GridLineColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Derived from GroupBarMainColor by SetGeneralStyles.
        /// </summary>
        public GridBorder GridBorder
        {
            get;
            private set;
        }

        public BrushInfo InvalidCellStyle
        {
            get;
            private set;
        }

        public Font DefaultFont
        {
            get;
            set;
        }

        public Color DefaultTextColor
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at construction.
        /// </summary>
        public Color DefaultReadonlyBackColor
        {
            get;
            private set;
        }

        public Color ReadOnlyCellBackColor
        {
            get;
            set;
        }

        public Color ReadOnlyColumnBackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Not assigned anywhere in this class, so it stays null unless set from outside.
        /// </summary>
        public FilterHeaderSetting FilterHeaderSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Only ever set to false in the constructor.
        /// </summary>
        public bool ShowParameterTableBorders
        {
            get;
            private set;
        }

        /// <summary>
        /// False by default.
        /// </summary>
        public bool DoEventsEnabled
        {
            get;
            set;
        }

        #endregion

    }
}
