/*
 * Builds grid display settings from a parameter model. LoadConfiguration reads the general grid
 * parameter, then style definitions, then style applications that point at those definitions. It
 * hands the applications to the column and group bar loaders and loads edition widgets last. A
 * missing named configuration raises ExtGUILibraryException, while optional attributes that are
 * missing or fail to parse mostly leave earlier values in place. The grid mode attribute stays
 * subscribed after loading, so later changes to it update GridMode and raise GridModeChanged;
 * Release detaches that subscription before each reload and from the finalizer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Dictionaries;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style;


namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model
{
    #region PSGridSetting


    public sealed class PSGridSetting
    {
        /// <summary>
        /// Names of the configurations read from the model, of the parameter that holds the general
        /// grid attributes, and of the attributes read from it; lookups use these strings exactly
        /// as written.
        /// </summary>
        private const string _CONFIG_GRIDGENERAL = "GridGeneral";
        private const string _CONFIG_COLUMNS = "Columns";
        private const string _CONFIG_EDITWIDGETS = "EditionWidgets";
        private const string _CONFIG_GROUPBARS = "GroupBars";
        private const string _CONFIG_STYLES = "Styles";
        private const string _CONFIG_STYLESAPPLICATIONS = "StylesApplications";
        private const string _PARAM_GRID = "Grid";
        private const string _ATTRIB_GRIDMODE = "GridMode";
        private const string _ATTRIB_MULTISELECT = "MultiSelection";
        private const string _ATTRIB_DISPROWHEADER = "DisplayRowHeader";
        private const string _ATTRIB_DISPCOLHEADER = "DisplayColumnHeader";
        private const string _ATTRIB_COLHEADERHEIGHT = "ColumnHeaderHeight";
        private const string _ATTRIB_OPTIMIZEDROOTDATASOURCEID = "OptimizedRootDataSourceId";
        private const string _ATTRIB_FOOTERPANEL_ID = "FooterPanel";
        private const string _ATTRIB_HIDENOWWITHNOCHILD = "HideNodeWithNoChild";
        private const string _ATTRIB_ALLOWDUPLICATEPARAMETER = "AllowDuplicateParameter";
        /// <summary>
        /// Message templates for ExtGUILibraryException, each paired at the throw site with the
        /// arguments for its %1 and %2 markers, such as a configuration name or a parameter path.
        /// </summary>
        private const string _EXCEPTION_MODEL_HAS_NO_CONFIG = "The model has no '%1' configuration!";
        private const string _EXCEPTION_CONFIG_HAS_NO_PARAM = "The '%1' configuration has no '%2' parameter!";
        private const string _EXCEPTION_PARAM_HAS_NO_ATTRIB = "The '%1' parameter has no '%2' attribute!";
        private const string _EXCEPTION_ATTRIB_CANNOT_BE_PARSED = "The '%1' attribute cannot be parsed! (%2)";
        private const string _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM = "The configuration '%1' has no parameter defined!";
        /// <summary>
        /// Grid mode attribute of the last loaded model, kept so Release can detach the
        /// ValueChanged handler from that same object.
        /// </summary>
        private IExtendedAttribute m_attribGridMode;
        /// <summary>
        /// Style definitions keyed by id from the last LoadConfiguration; each load replaces this
        /// dictionary rather than merging into it.
        /// </summary>
        public Dictionary<String, StyleDefinitionSetting> styleDefSettingDict;
        /// <summary>
        /// Style applications keyed by id, built against styleDefSettingDict and passed to the
        /// column and group bar loaders.
        /// </summary>
        public Dictionary<String, StyleApplicationSetting> styleAppSettingDict;

    
        #region delegates

        /// <summary>
        /// Receives the mode before and after a change; the two can be equal, because the handler
        /// raises the event on every successful parse without comparing them.
        /// </summary>
        public delegate void GridModeChangedEventHandler(eGridMode oldMode, eGridMode newMode);

        #endregion


        #region events

        public event GridModeChangedEventHandler GridModeChanged;

        #endregion


        #region Properties

        /// <summary>
        /// Starts as m_NONE and is assigned only by attribGridMode_ValueChanged, first during
        /// loading and then whenever the model attribute changes.
        /// </summary>
        public eGridMode GridMode
        {
            get;
            private set;
        }

        /// <summary>
        /// False until a MultiSelection attribute parses as a boolean, such as "True" or "false";
        /// any other text keeps the current value.
        /// </summary>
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
        /// Null until a ColumnHeaderHeight attribute parses as an integer; unparsable text leaves
        /// it unchanged.
        /// </summary>
        public Nullable<int> ColumnHeaderHeight
        {
            get;
            private set;
        }

        public String OptimizedRootDataSourceId
        {
            get;
            private set;
        }
        public String FooterPanelId
        {
            get;
            private set;
        }
        public Boolean HideNodeWithNoChild
        {
            get;
            private set;
        }
        /// <summary>
        /// Publicly settable, but LoadConfiguration overwrites it whenever the model carries an
        /// AllowDuplicateParameter attribute.
        /// </summary>
        public Boolean AllowDuplicateParameter
        {
            get;
            set;
        }
        /// <summary>
        /// Null until loading reaches the column step; afterwards sorted by ColumnSetting's own
        /// ordering rather than model order.
        /// </summary>
        public List<ColumnSetting> ColumnSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled in the last loading step, so it stays null when any earlier step throws.
        /// </summary>
        public EditionWidgetDictionary EditionWidgetSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Keyed by NodeTypeId; GroupBarDictionary's indexer resolves a null or empty key to its
        /// "Default" entry when one exists.
        /// </summary>
        public GroupBarDictionary GroupBarSettings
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
        /// Taken from the constructor; loading never changes it.
        /// </summary>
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
        /// Light grey baseline that both read-only back colors start from; callers can change those
        /// two colors but not this value.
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

        public bool ShowParameterTableBorders
        {
            get;
            private set;
        }

        public Boolean DoEventsEnabled
        {
            get;
            set;
        }
        #endregion


        #region constructor and destructor

        /// <summary>
        /// Uses Arial at size 10 and black as the default font and text color.
        /// </summary>
        public PSGridSetting()
            :
            this(new Font("Arial", 10), Color.Black)
        {
        }

        /// <summary>
        /// Sets the values that loading keeps when an optional attribute is absent: both headers
        /// shown, no grid mode, no optimized root data source, light grey (217, 217, 217) for
        /// read-only cells and columns, table borders hidden and DoEvents disabled.
        /// </summary>
        public PSGridSetting(Font font, Color textColor)
        {

            GridMode = eGridMode.m_NONE;
            DisplayRowHeader = true;
            DisplayColumnHeader = true;
            OptimizedRootDataSourceId = null;
            DefaultFont = font;
            DefaultTextColor = textColor;
            DefaultReadonlyBackColor = Color.FromArgb(217, 217, 217);
            ReadOnlyCellBackColor = DefaultReadonlyBackColor;
            ReadOnlyColumnBackColor = DefaultReadonlyBackColor;
            ShowParameterTableBorders = false;
            DoEventsEnabled = false;
        }

        /// <summary>
        /// Detaches the grid mode handler when the instance is finalized, through the same Release
        /// used before reloads.
        /// </summary>
        ~PSGridSetting()
        {
            Release();
        }

        #endregion


        #region public methods

        /// <summary>
        /// Does nothing before the first load, since no attribute has been remembered yet.
        /// </summary>
        public void Release()
        {
            if (null != m_attribGridMode)
            {
                m_attribGridMode.ValueChanged -= new IAttributeValueChangedHandler(attribGridMode_ValueChanged);
            }
        }

        public void LoadConfiguration(IModel gridConfigPM)
        {
            // Detaches from the previous grid mode attribute first, so a reload does not leave
            // this instance listening to two attributes or to the same attribute twice.
            Release();
            LoadGeneralSettings(gridConfigPM);
            // Definitions are loaded before applications because each application resolves its
            // StyleId against this dictionary; columns and group bars in turn receive the
            // applications.
            styleDefSettingDict = _LoadStyleDefinitionSettings(gridConfigPM);

            if (null != styleDefSettingDict)
            {
                styleAppSettingDict = _LoadStyleApplicationSettings(gridConfigPM, styleDefSettingDict);

                if(null != styleAppSettingDict)
                {
                    LoadColumnSettings(gridConfigPM, styleAppSettingDict);
                    LoadGroupBarSettings(gridConfigPM, styleAppSettingDict);
                    LoadEditionWidgetSettings(gridConfigPM);
                }
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive id; returns the first match, or null when no
        /// column matches.
        /// </summary>
        public ColumnSetting GetColumnSetting(string columnId)
        {
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                if (columnId == colSetting.Id)
                {
                    return colSetting;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets every column's filter to an empty string rather than null.
        /// </summary>
        public void ResetColumnFilters()
        {
            foreach (ColumnSetting colSetting in ColumnSettings)
            {
                colSetting.FilterValue = string.Empty;
            }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Parses the attribute text as an eGridMode name, case-sensitively. Any parse failure is
        /// wrapped in ExtGUILibraryException carrying the attribute path, and GridMode is assigned
        /// only after a successful parse. A bad value therefore keeps the old mode and raises no
        /// event. On the first load the event receives m_NONE and the configured mode.
        /// </summary>
        private void attribGridMode_ValueChanged(object sender, IAttribute attribute)
        {
            eGridMode oldMode = GridMode;
            eGridMode newMode = eGridMode.m_NONE;
            try
            {
                newMode = (eGridMode)Enum.Parse(typeof(eGridMode), attribute.AsString());
            }
            catch (Exception ex)
            {
                throw new ExtGUILibraryException("PSGridSetting::attribGridMode_ValueChanged()", _EXCEPTION_ATTRIB_CANNOT_BE_PARSED, attribute.Path, ex.Message);
            }

            GridMode = newMode;

            if (null != GridModeChanged)
            {
                GridModeChanged(oldMode, newMode);
            }
        }

        /// <summary>
        /// Reads the Grid parameter of the GridGeneral configuration; the configuration, the
        /// parameter and its GridMode attribute are required and throw when missing, while every
        /// other attribute is optional.
        /// </summary>
        private void LoadGeneralSettings(IModel gridConfigPM)
        {
            IConfiguration genSettConfig = gridConfigPM.GetConfiguration(_CONFIG_GRIDGENERAL);

            if (null == genSettConfig)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadGeneralSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_GRIDGENERAL);
            }

            IParameter gridParam = genSettConfig.GetParameter(_PARAM_GRID);

            if (null == gridParam)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadGeneralSettings()", _EXCEPTION_CONFIG_HAS_NO_PARAM, genSettConfig.Path, _PARAM_GRID);
            }

            m_attribGridMode = gridParam.GetAttribute(_ATTRIB_GRIDMODE);

            if (null == m_attribGridMode)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadGeneralSettings()", _EXCEPTION_PARAM_HAS_NO_ATTRIB, gridParam.Path, _ATTRIB_GRIDMODE);
            }

            // Subscribes and then calls the handler once, so GridMode is set now from the current
            // value and follows later changes; GridModeChanged subscribers are notified during
            // loading as well.
            m_attribGridMode.ValueChanged += new IAttributeValueChangedHandler(attribGridMode_ValueChanged);
            attribGridMode_ValueChanged(this, m_attribGridMode);

            // Each optional boolean or integer is parsed in its own try block, and a
            // FormatException or OverflowException is swallowed so the property keeps its earlier
            // value: DisplayRowHeader stays true when the text is "yes".
            IExtendedAttribute multiSelectAttrib = gridParam.GetAttribute(_ATTRIB_MULTISELECT);
            if (null != multiSelectAttrib)
            {
                try
                {
                    MultiSelection = Boolean.Parse(multiSelectAttrib.AsString());
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }

            IExtendedAttribute dispRowHeaderAttrib = gridParam.GetAttribute(_ATTRIB_DISPROWHEADER);
            if (null != dispRowHeaderAttrib)
            {
                try
                {
                    DisplayRowHeader = Boolean.Parse(dispRowHeaderAttrib.AsString());
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }

            IExtendedAttribute dispColHeaderAttrib = gridParam.GetAttribute(_ATTRIB_DISPCOLHEADER);
            if (null != dispColHeaderAttrib)
            {
                try
                {
                    DisplayColumnHeader = Boolean.Parse(dispColHeaderAttrib.AsString());
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }

            IExtendedAttribute columnHeaderHeightAttrib = gridParam.GetAttribute(_ATTRIB_COLHEADERHEIGHT);
            if (null != columnHeaderHeightAttrib)
            {
                try
                {
                    ColumnHeaderHeight = int.Parse(columnHeaderHeightAttrib.AsString());
                }
                catch (FormatException) { }
                catch (OverflowException) { }
            }

            // String attributes are copied as they stand; when absent, OptimizedRootDataSourceId
            // keeps null from the constructor and FooterPanelId keeps its previous value.
            IExtendedAttribute OptimizedRootDataIdAttrib = gridParam.GetAttribute(_ATTRIB_OPTIMIZEDROOTDATASOURCEID);
            if (null != OptimizedRootDataIdAttrib)
            {
                OptimizedRootDataSourceId = OptimizedRootDataIdAttrib.AsString();
            }

            IExtendedAttribute FooterPanelIdAttrib = gridParam.GetAttribute(_ATTRIB_FOOTERPANEL_ID);
            if (null != FooterPanelIdAttrib)
            {
                FooterPanelId = FooterPanelIdAttrib.AsString();
            }

            // Unlike the attributes above, these two are converted with AsBoolean and have no
            // local catch.
            IExtendedAttribute HideNodeWithNoChildAttrib = gridParam.GetAttribute(_ATTRIB_HIDENOWWITHNOCHILD);
            if (null != HideNodeWithNoChildAttrib)
            {
                HideNodeWithNoChild = HideNodeWithNoChildAttrib.AsBoolean();
            }

            IExtendedAttribute AllowDuplicateParameterAttrib = gridParam.GetAttribute(_ATTRIB_ALLOWDUPLICATEPARAMETER);
            if (null != AllowDuplicateParameterAttrib)
            {
                AllowDuplicateParameter = AllowDuplicateParameterAttrib.AsBoolean();
            }

        }

        /// <summary>
        /// Builds a new list on each call, requires a Columns configuration, and creates one
        /// ColumnSetting per parameter with access to the style applications.
        /// </summary>
        private void LoadColumnSettings(IModel gridConfigPM, Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            ColumnSettings = new List<ColumnSetting>();
            IConfiguration columnSettConfig = gridConfigPM.GetConfiguration(_CONFIG_COLUMNS);

            if (null == columnSettConfig)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadColumnSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_COLUMNS);
            }

            IList<IParameter> colSettParams = columnSettConfig.GetParameters();

            // An empty Columns configuration is rejected, unlike the GroupBars and EditionWidgets
            // configurations, which may be empty.
            if (0 == colSettParams.Count)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadColumnSettings()", _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, _CONFIG_COLUMNS);
            }

            foreach (IParameter colSettParam in colSettParams)
            {
                ColumnSettings.Add(new ColumnSetting(colSettParam, styleAppSettingDict));
            }

            // Sorts in place using ColumnSetting's comparison, so column order can differ from
            // parameter order in the model.
            ColumnSettings.Sort();
        }

        /// <summary>
        /// Reads the EditionWidgets configuration into a new dictionary keyed by each widget's
        /// DataTypeName; a configuration without parameters yields an empty dictionary.
        /// </summary>
        private void LoadEditionWidgetSettings(IModel gridConfigPM)
        {
            EditionWidgetSettings = new EditionWidgetDictionary();

            IConfiguration columnSettConfig = gridConfigPM.GetConfiguration(_CONFIG_EDITWIDGETS);

            if (null == columnSettConfig) 
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadEditionWidgetSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_EDITWIDGETS);
            }

            IList<IParameter> colSettParams = columnSettConfig.GetParameters();

            foreach (IParameter colSettParam in colSettParams)
            {
                EditionWidgetSetting editionWidgetSetting = new EditionWidgetSetting(colSettParam);
                EditionWidgetSettings.Add(editionWidgetSetting.DataTypeName, editionWidgetSetting);
            }
        }

        /// <summary>
        /// Creates one GroupBarSetting per GroupBars parameter, each given the style applications;
        /// an empty configuration gives an empty dictionary.
        /// </summary>
        private void LoadGroupBarSettings(IModel gridConfigPM, Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            GroupBarSettings = new GroupBarDictionary();

            IConfiguration groupBarSettConfig = gridConfigPM.GetConfiguration(_CONFIG_GROUPBARS);

            if (null == groupBarSettConfig) 
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadGroupBarSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_GROUPBARS);
            }

            IList<IParameter> groupBarSettParams = groupBarSettConfig.GetParameters();

            foreach (IParameter groupBarSettParam in groupBarSettParams)
            {
                GroupBarSetting groupBarSetting = new GroupBarSetting(groupBarSettParam, styleAppSettingDict);

                //If several group bar setting has the same id, we have to keep last defined
                if (GroupBarSettings.ContainsKey(groupBarSetting.NodeTypeId))
                {
                    // Removing any existing entry first means that when parameters a and b share a
                    // NodeTypeId, only b remains.
                    GroupBarSettings.Remove(groupBarSetting.NodeTypeId);
                }

                GroupBarSettings.Add(groupBarSetting.NodeTypeId, groupBarSetting);
            }
        }

        /// <summary>
        /// Static and independent of instance state; returns a new dictionary on each call and
        /// throws when the Styles configuration is missing. A repeated id replaces the earlier
        /// definition, so the last one in parameter order wins. Keys use the default case-sensitive
        /// comparison, so ids differing only in case stay separate entries.
        /// </summary>
        private static Dictionary<String, StyleDefinitionSetting> _LoadStyleDefinitionSettings(IModel gridConfigPM)
        {
            Dictionary<String, StyleDefinitionSetting> styleDefSettingDic = new Dictionary<String, StyleDefinitionSetting>();
            IConfiguration groupBarSettConfig = gridConfigPM.GetConfiguration(_CONFIG_STYLES);

            if (null == groupBarSettConfig) 
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadStyleDefinitionSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_STYLES);
            }

            IList<IParameter> groupBarSettParams = groupBarSettConfig.GetParameters();

            foreach (IParameter groupBarSettParam in groupBarSettParams)
            {
                StyleDefinitionSetting styleDefSetting = new StyleDefinitionSetting(groupBarSettParam);

                //If several style definitions have the same id, we have to keep last defined
                if (styleDefSettingDic.ContainsKey(styleDefSetting.Id))
                {
                    styleDefSettingDic.Remove(styleDefSetting.Id);
                }

                styleDefSettingDic.Add(styleDefSetting.Id, styleDefSetting);
            }

            return styleDefSettingDic;
        }

        /// <summary>
        /// Builds each StyleApplicationSetting with the definitions dictionary so its StyleId is
        /// resolved at construction; a repeated id keeps the last application, as for definitions.
        /// </summary>
        private static Dictionary<String, StyleApplicationSetting> _LoadStyleApplicationSettings(IModel gridConfigPM, Dictionary<String, StyleDefinitionSetting> styleDefSettingDic)
        {
            Dictionary<String, StyleApplicationSetting> styleAppSettingDic = new Dictionary<String, StyleApplicationSetting>();
            IConfiguration styleApplicationSettingsConfig = gridConfigPM.GetConfiguration(_CONFIG_STYLESAPPLICATIONS);

            if (null == styleApplicationSettingsConfig)
            {
                throw new ExtGUILibraryException("PSGridSetting::LoadStyleApplicationSettings()", _EXCEPTION_MODEL_HAS_NO_CONFIG, _CONFIG_STYLESAPPLICATIONS);
            }

            IList<IParameter> styleApplicationParams = styleApplicationSettingsConfig.GetParameters();

            foreach (IParameter styleApplicationSettingsParam in styleApplicationParams)
            {
                StyleApplicationSetting styleApplicationSetting = new StyleApplicationSetting(styleApplicationSettingsParam, styleDefSettingDic);

                //If several style applications have the same id, we have to keep last defined
                if (styleAppSettingDic.ContainsKey(styleApplicationSetting.Id))
                {
                    styleAppSettingDic.Remove(styleApplicationSetting.Id);
                }

                styleAppSettingDic.Add(styleApplicationSetting.Id, styleApplicationSetting);
            }

            return styleAppSettingDic;
        }

        /// <summary>
        /// Counts columns whose Hidden flag is false but falls back to the total when none are
        /// visible: 5 columns with 2 hidden give 3, all 5 hidden give 5, and an empty list gives 0.
        /// </summary>
        public int GetVisibleColumnCount()
        {
            int colCount = this.ColumnSettings.Count;
            int visibleColCount = 0;

            foreach (ColumnSetting colSetting in this.ColumnSettings)
            {
                if (!colSetting.Hidden)
                {
                    visibleColCount++;
                }
            }

            // If at least one column is visible, only the visible columns are counted
            if (visibleColCount > 0)
            {
                colCount = visibleColCount;
            }

            return colCount;
        }

        #endregion

    }


    #endregion
}
