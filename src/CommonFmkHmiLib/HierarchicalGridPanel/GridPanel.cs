using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;
using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
using GUILibraryInterfaces.FunctionalPanel;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System.ComponentModel;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;

namespace CommonFmkHmiLib.HierarchicalGridPanel
{
    /// <summary>
    /// Class describing parameter grid (uses ExtPSGridGrouping).
    /// </summary>
    public partial class GridPanel : FunctionalPanel
    {
        #region Properties
        /// <summary>
        /// Constant value for _DATA_SOURCE_PMPORT_MODELID property name.
        /// </summary>
        protected const string _DATA_SOURCE_PMPORT_MODELID = "DATA_SOURCE_PMPORT_MODELID";

        /// <summary>
        /// Constant value for _DATA_SOURCE_DATASET property name.
        /// </summary>
        protected const string _DATA_SOURCE_DATASET = "DATA_SOURCE_DATASET";

        /// <summary> 
        /// Constant value for _DATA_SOURCE_FILTERSET property name. 
        /// </summary> 
        public const string _DATA_SOURCE_FILTERSET = "DATA_SOURCE_FILTERSET";

        /// <summary>
        /// Constant value for _ENVIRONMENT_PMPORT_MODELID property name.
        /// </summary>
        protected const string _ENVIRONMENT_PMPORT_MODELID = "ENVIRONMENT_PMPORT_MODELID";

        /// <summary>
        /// Constant value for _EXPAND_ALL property name.
        /// </summary>
        protected const string _EXPAND_ALL = "EXPAND_ALL";

        /// <summary>
        /// Constant value for _EXPAND_SUPPORTED property name.
        /// </summary>
        protected const string _EXPAND_SUPPORTED = "EXPAND_SUPPORTED";

        /// <summary>
        /// Constant value for _SEARCH_SUPPORTED property name.
        /// </summary>
        protected const string _SEARCH_SUPPORTED = "SEARCH_SUPPORTED";

        /// <summary>
        /// Constant value for _SEARCH property name.
        /// </summary>
        protected const string _SEARCH = "SEARCH";

        /// <summary>
        /// Constant value for _LAST_SEARCH_SUCCESSFULL property name.
        /// </summary>
        protected const string _LAST_SEARCH_SUCCESSFULL = "LAST_SEARCH_SUCCESSFULL";

        /// <summary>
        /// Constant value for _VISIBLE_COLUMNS_ORDER property name.
        /// </summary>
        protected const string _VISIBLE_COLUMNS_ORDER = "VISIBLE_COLUMNS_ORDER";

        /// <summary>
        /// Constant value for _COLORS property name.
        /// </summary>
        protected const string _COLORS = "COLORS";

        /// <summary>
        /// Constant value for _OWNER_REMOVED property name.
        /// </summary>
        protected const string _OWNER_REMOVED = "OWNER_REMOVED";

        /// <summary>
        /// Constant value for _SYNCHRONIZED_STATE property name.
        /// </summary>
        protected const string _SYNCHRONIZED_STATE = "SYNCHRONIZED_STATE";

        /// <summary>
        /// Constant value for _DTM_THREADING_MODEL property name.
        /// </summary>
        protected const string _DTM_THREADING_MODEL = "DTM_THREADING_MODEL";
        #endregion

        #region Internal data

        /// <summary>
        /// Constant value for the action property name Hide column.
        /// </summary>
        private const string _HIDE_COLUMN = "HideColumn";

        /// <summary>
        /// Constant value for the action property name Show column.
        /// </summary>
        private const string _SHOW_COLUMN = "ShowColumn";

        /// <summary>
        /// Constant value for the action property name Set column header.
        /// </summary>
        private const string _SET_COLUMN_HEADER = "SetColumnHeader";

        /// <summary>
        /// Constant value for the action property name Populate grid.
        /// </summary>
        private const string _POPULATE_GRID = "POPULATE_GRID";

        /// <summary>
        /// Constant value for the action property name EDITING_MODE.
        /// </summary>
        private const string _EDITING_MODE = "EDITING_MODE";

        /// <summary>
        /// Constant value for the action property name LOAD_GRID_CONFIG_AND_DATA.
        /// </summary>
        protected const string _LOAD_GRID_CONFIG_AND_DATA = "LOAD_GRID_CONFIG_AND_DATA";

        /// <summary>
        /// Is last search successfull.
        /// </summary>
        protected bool m_bLastSearchSuccessfull;

        /// <summary>
        /// PS grid declaration
        /// </summary>
        protected CommonFmkHmiLib.Controls.ExtPSGridGrouping.ExtPSGridGrouping psGrid1;

        /// <summary>
        /// Is panel disposed.
        /// </summary>
        private bool m_bDisposed;

        /// <summary>
        /// Current bar color
        /// </summary>
        private Color currentBarMainColor;

        /// <summary>
        /// Current bar dark color
        /// </summary>
        private Color currentBarDarkColor;

        /// <summary>
        /// Is synchronized state.
        /// </summary>
        private bool isSynchronized = false;

        /// <summary>
        /// HMI presenter of the grid panel.
        /// </summary>
        private GridPanelHMIPresenter gridPanelHmiPresenter;

        /// <summary>
        /// Current data source id.
        /// </summary>
        private string currentDataSource;

        /// <summary>
        /// Current client owner id.
        /// </summary>
        private string currentClientOwnerId;

        /// <summary>
        /// Test flag.
        /// </summary>
        public bool test;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public GridPanel()
        {   
            InitializeComponent();
        }

        /// <summary>
        /// Creates HMI presenter.
        /// </summary>
        /// <param name="id">HMI presenter id to create.</param>
        /// <returns>Created HMI presenter.</returns>
        public override GUILibraryInterfaces.UIPresenter.HMIPresenter CreateHMIPresenter(string id)
        {
            panelId = id;
            hmiPresenter = gridPanelHmiPresenter ?? (gridPanelHmiPresenter = new GridPanelHMIPresenter(id, this));
            psGrid1.SetHmiPresenter(hmiPresenter as GridPanelHMIPresenter);

            return hmiPresenter;
        }

        /// <summary>
        /// Builds the layout.
        /// </summary>
        /// <param name="context"> 
        /// </param> 
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            if (!this.psGrid1.GridBuilt)
            {
                string footerPanelId = gridPanelHmiPresenter.GetInfo("FooterPanelId") as string;
                if (!string.IsNullOrEmpty(footerPanelId))
                {
                    PanelContainer footerPanel = GetPanel(footerPanelId) as PanelContainer;
                    if (footerPanel != null)
                    {
                        footerPanel.Dock = DockStyle.Bottom;
                        Controls.Add(footerPanel);
                        psGrid1.BringToFront();
                    }
                }

                Dock = DockStyle.Fill;

                #region Set default values for properties
                KeyValuePair<string, KeyValuePair<string, string>> keyValueSearch = new KeyValuePair
                    <string, KeyValuePair<string, string>>();
                IDictionary<string, string> dictionaryValueSearch = new Dictionary<string, string>();
                IDictionary<string, string> dictionaryFilterset = new Dictionary<string, string>();

                SetPropertyValue(_DATA_SOURCE_PMPORT_MODELID, new KeyValuePair<string, string>());
                SetPropertyValue(_DATA_SOURCE_DATASET, "");
                SetPropertyValue(_POPULATE_GRID, "");
                SetPropertyValue(_EXPAND_ALL, false);
                SetPropertyValue(_EXPAND_SUPPORTED, ExpandCollapseSupported());
                SetPropertyValue(_COLORS, null);
                SetPropertyValue(_SEARCH_SUPPORTED, SearchSupported());
                SetPropertyValue(_LAST_SEARCH_SUCCESSFULL, false);
                SetPropertyValue(_SEARCH, keyValueSearch);
                SetPropertyValue(_VISIBLE_COLUMNS_ORDER, dictionaryValueSearch);
                SetPropertyValue(_SYNCHRONIZED_STATE, false);
                SetPropertyValue(_DTM_THREADING_MODEL, "");
                SetPropertyValue(_DATA_SOURCE_FILTERSET, dictionaryFilterset);
                
                #endregion

                psGrid1.RegisterFunctionOnBeforeStateTransition(OnBeforeStateTransition);
                psGrid1.RegisterFunctionOnAfterStateTransition(OnAfterStateTransition);
                this.FontChanged += new EventHandler(GridPanel_FontChanged);
            }
        }

        /// <summary>
        /// Invoked on OnDTMHelpRequested event in base class.
        /// </summary>
        /// <param name="helpEventArgs">Cancellable event args.</param>
        protected override void OnDTMHelpRequested(CancelEventArgs helpEventArgs)
        {
            CellDescriptorCollection cells = psGrid1.GetSelectedCells();
            if (cells != null && cells.Count > 0)
            {
                var hmiPresenter = GetHMIPresenter(panelId);
                if (hmiPresenter != null)
                {
                    bool cancel = hmiPresenter.ShowHelp2("HHID=" + "ProgrammingManual::" + cells[0].ParamId);
                    helpEventArgs.Cancel = cancel;
                }
            }
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="buffer"> 
        /// </param> 
        public override void SetConfiguration(string buffer)
        {
        }

        /// <summary>
        /// Gets the PSGrid.
        /// </summary>
        public CommonFmkHmiLib.Controls.ExtPSGridGrouping.ExtPSGridGrouping Grid
        {
            get
            {
                return psGrid1;
            }
        }

        /// <summary>
        /// Called on before HMI state transition
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        protected virtual void OnBeforeStateTransition(object sender, StateTransitionEventArgs e)
        {
            if ((e.CellState == eCellStates.Edit) && (e.StateValue == true))
            {
                // Request to change edit state
                bool safetyMessageResult = false;
                if (e.AttributePath != null)
                {
                    safetyMessageResult = gridPanelHmiPresenter.GetSafetyMessageResult(e.AttributePath);
                }

                e.Cancel = !safetyMessageResult;
                if (!e.Cancel)
                {
                    gridPanelHmiPresenter.SetEditingAttribute(e.AttributePath, true);
                }
            }
        }

        /// <summary>
        /// Called on after HMI state transition
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        protected virtual void OnAfterStateTransition(object sender, StateTransitionEventArgs e)
        {
            if ((e.CellState == eCellStates.Edit) && (e.StateValue == false))
            {
                gridPanelHmiPresenter.SetEditingAttribute(e.AttributePath, false);
                object objFilterset = GetPropertyValue(GridPanel._DATA_SOURCE_FILTERSET);
                if ((objFilterset is Dictionary<string, string>) || (objFilterset == null))
                {
                    this.psGrid1.SetColumnFilters((Dictionary<string, string>)objFilterset);
                }

            }
 
        }

        /// <summary>
        /// valueChanged -> Sets PSGrid font when Font property is changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void GridPanel_FontChanged(object sender, EventArgs e)
        {
            //Syncrhonize the GridPanel font with the PSGrid font
            if (!this.psGrid1.Font.Equals(Font))
            {
                this.psGrid1.Font = Font;
            }
        }

        /// <summary>
        /// Releases all resources used by the parameter grid.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    psGrid1.UnregisterFunctionOnBeforeStateTransition(OnBeforeStateTransition);
                    psGrid1.UnregisterFunctionOnAfterStateTransition(OnAfterStateTransition);
                    psGrid1.Dispose();
                    this.FontChanged -= new EventHandler(GridPanel_FontChanged);
                    m_bDisposed = true;
                }
            }

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// valueChanged-> This method sets the property passed as an argument (parameters) to the value 
        /// passed as the other argument (parameters). Valid properties are: 
        /// _DATA_SOURCE_DATASET: _DATA_SOURCE_DATASET is a ExternalLink class instance. Its 
        /// DataSourceId and RepresentationId properties are not null. If RepresentationId is equal to String.Empty or to the GUID passed through 
        /// the _DATA_SOURCE_REPRESENTATION Panel property, the appropriate material link is deduced from the DataSourceId and the 
        /// appropriate GridRepresentation, which is assigned to the grid. 
        /// _EXPAND_ALL: true if all grid levels have to be expanded, false if all grid levels have to 
        /// be collapsed 
        /// __COLORS : array containing the bar main and bar dark blueish hexadecimal representation of the colors allowed 
        /// to be applied to the grid bars. 
        /// _SEARCH: KeyValuePair<string,  KeyValuePair<string, string>> Key is the DataValue string passed as an argument, 
        /// Value.Key is the column name and Value.Value the strSearchWay string passed as an argument 
        /// _SYNCHRONIZED_STATE: true if panels of the tree view is linked, false otherwise. 
        /// _DATA_SOURCE_FILTERSET: the filterset to be applied when setting the data source. 
        /// _POPULATE_GRID: used to trigger the grid construction (after _DATA_SOURCE_DATASET has been already 
        /// set). 
        /// _DATA_SOURCE_PMPORT_MODELID: not used anymore. 
        /// _ENVIRONMENT_PMPORT_MODELID: not used anymore. 
        /// _DTM_THREADING_MODEL: 
        /// _VISIBLE_COLUMNS_ORDER: 
        /// _LAST_SEARCH_SUCCESSFULL: 
        /// _EXPAND_SUPPORTED: 
        /// _SEARCH_SUPPORTED: 
        /// </summary> 
        /// <param name="propertyName">Property name</param> 
        /// <param name="propertyValue">Property value</param> 
        /// <returns>Success</returns> 
        public override bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            bool retVal;

            if (this.InvokeRequired)
            {
                object returnValue = this.Invoke(new Func<bool>(delegate { return UpdatePropertyValue(propertyName, propertyValue); }));
                return (returnValue is bool) ? (bool)returnValue : false;
            }

            retVal = base.UpdatePropertyValue(propertyName, propertyValue);

            if (retVal)
            {
                if (propertyName != null) switch (propertyName)
                    {
                        case _EXPAND_ALL:
                            ExpandCollapseAll((bool)propertyValue);
                            break;

                        case _COLORS:
                            Color[] colors = (Color[])propertyValue;
                            Color barMainColor = colors[0];
                            Color barDarkColor = colors[1];
                            SetColors(barMainColor, barDarkColor);
                            break;

                        case _SEARCH:
                            KeyValuePair<string, KeyValuePair<string, string>> search;
                            search = (KeyValuePair<string, KeyValuePair<string, string>>)propertyValue;
                            this.m_bLastSearchSuccessfull = Search(search.Key, search.Value.Key, search.Value.Value);
                            break;

                        case _SYNCHRONIZED_STATE:
                            this.isSynchronized = (bool)propertyValue;
                            break;

                        case _DATA_SOURCE_FILTERSET:
                            Dictionary<string, string> filterset = propertyValue as Dictionary<string, string>;
                            if (filterset != null)
                            {
                                psGrid1.SetColumnFilters(filterset);
                            }
                            break;

                        case _DATA_SOURCE_DATASET:
                            LinkSetting externalLink = propertyValue as LinkSetting;
                            if ((externalLink != null) && (externalLink.RepresentationId != "SketchRepresentation"))
                            {
                                this.currentClientOwnerId = externalLink.ClientOwnerId;
                                this.currentDataSource = externalLink.DataSourceId;
                                psGrid1.GetInitialGridPanelData(this.currentClientOwnerId, this.currentDataSource, this._rebuildDataSource);
                            }
                            break;

                        case _POPULATE_GRID:
                            {
                                psGrid1._allowModification = this.AllowModification;
                                LinkSetting externalLinkManualSpeed = propertyValue as LinkSetting;
                                if ((externalLinkManualSpeed != null) && (externalLinkManualSpeed.RepresentationId != "SketchRepresentation"))
                                {
                                    this.currentDataSource = externalLinkManualSpeed.DataSourceId;
                                    psGrid1.BuildGridByDataSourceId(currentDataSource);
                                }
                            }                     
                            break;

                    }
            }

            return retVal;
        }

        /// <summary>
        /// Sets the propertyValue of the property propertyName. This method asynchronously sets  
        /// the property passed as the first argument (parameters) to the value passed as the other argument 
        /// (parameters). Valid properties are: 
        /// _DATA_SOURCE_DATASET: _DATA_SOURCE_DATASET is a ExternalLink class instance. Its 
        /// DataSourceId and RepresentationId properties are not null. If RepresentationId is equal to String.Empty or to the GUID passed through 
        /// the _DATA_SOURCE_REPRESENTATION Panel property, the appropriate material link is deduced from the DataSourceId and the 
        /// appropriate GridRepresentation, which is assigned to the grid. 
        /// _EXPAND_ALL: true if all grid levels have to be expanded, false if all grid levels have to 
        /// be collapsed 
        /// __COLORS : array containing the bar main and bar dark blueish hexadecimal representation of the colors allowed 
        /// to be applied to the grid bars. 
        /// _SEARCH: KeyValuePair<string,  KeyValuePair<string, string>> Key is the DataValue string passed as an argument, 
        /// Value.Key is the column name and Value.Value the strSearchWay string passed as an argument 
        /// _SYNCHRONIZED_STATE: true if panels of the tree view is linked, false otherwise. 
        /// _DATA_SOURCE_FILTERSET: the filterset to be applied when setting the data source. 
        /// _POPULATE_GRID: used to trigger the grid construction (after _DATA_SOURCE_DATASET has been already 
        /// set). 
        /// _DATA_SOURCE_PMPORT_MODELID: not used anymore. 
        /// _ENVIRONMENT_PMPORT_MODELID: not used anymore. 
        /// _DTM_THREADING_MODEL: 
        /// _VISIBLE_COLUMNS_ORDER: 
        /// _LAST_SEARCH_SUCCESSFULL: 
        /// _EXPAND_SUPPORTED: 
        /// _SEARCH_SUPPORTED: 
        /// </summary> 
        /// <param name="propertyName"> 
        /// </param> 
        /// <param name="propertyValue"> 
        /// </param> 
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { SetPropertyValue(propertyName, propertyValue); }));

                return;
            }

            base.SetPropertyValue(propertyName, propertyValue);

            if (propertyName != null) switch (propertyName)
                {
                    case _SEARCH:
                        KeyValuePair<string, KeyValuePair<string, string>> keyValueSearch = (KeyValuePair<string, KeyValuePair<string, string>>)propertyValue;
                        m_bLastSearchSuccessfull = Search(keyValueSearch.Key, keyValueSearch.Value.Key, keyValueSearch.Value.Value);
                        break;

                    case _OWNER_REMOVED:
                        break;

                    case _EDITING_MODE:
                        if ((bool)propertyValue)
                        {
                            psGrid1.ResumeEditing();
                        }
                        else
                        {
                            psGrid1.SuspendEditing();
                        }

                        break;

                    case _SYNCHRONIZED_STATE:
                        isSynchronized = (bool)propertyValue;
                        break;

                    case _DATA_SOURCE_FILTERSET:
                        if (propertyValue is Dictionary<string, string>)
                        {
                            psGrid1.SetColumnFilters((Dictionary<string, string>)propertyValue);
                        }

                        break;

                    case _SHOW_COLUMN:
                        if (propertyValue is string)
                        {
                            psGrid1.ShowColumn(propertyValue as string);
                        }

                        break;

                    case _HIDE_COLUMN:
                        if (propertyValue is string)
                        {
                            psGrid1.HideColumn(propertyValue as string);
                        }

                        break;

                    case _SET_COLUMN_HEADER:
                        object[] param = propertyValue as object[];
                        if ((param != null) && (param.Length == 2))
                        {
                            psGrid1.SetColumnHeader(param[0] as string, param[1] as string);
                        }

                        break;
                }

        }

        /// <summary>
        /// Gets the propertyValue of the property propertyName. This method returns the property 
        /// value for the property passed as the first argument (parameters). Valid properties are :
        /// _DATA_SOURCE_DATASET: the DataSourceId or RepresentationId argument passed to the _DATA_SOURCE_DATASET when it was 
        /// previously set. 
        /// _DATA_SOURCE_FILTERSET: the filterset applied to the hierarchy level node design
        /// __COLORS : array containing the bar main and bar dark blueish hexadecimal representation of the colors allowed 
        /// to be applied to the grid bars.
        /// _DATA_SOURCE_PMPORT_MODELID: not used anymore. 
        /// _ENVIRONMENT_PMPORT_MODELID: not used anymore. 
        /// _DTM_THREADING_MODEL:     
        /// _EXPAND_ALL: true if all grid levels are expanded, false otherwise. 
        /// _EXPAND_SUPPORTED: true if the expand and collapse operations are available (operation 
        /// which is not always available in READ_ONLY mode), false other
        /// _EXPAND_ALL: true if all grid levels are expanded, false otherwise 
        /// _EXPAND_SUPPORTED: true if the expand and collapse operations are available (operation which is not always available in READ_ONLY mode), false otherwise
        /// _LAST_SEARCH_SUCCESSFULL: true if the last search operation was successful, false otherwise 
        ///  
        /// _SYNCHRONIZED_STATE: true if panels of the tree view is linked, false otherwise 
        ///  
        /// _SEARCH: KeyValuePair<string, KeyValuePair<string, string>> Key is the DataValue string as an argument to the SEARCH property, Value.Key is the column name and Value.Value the strSearchWay string as an argument  
        /// to the SEARCH property. 
        /// _SEARCH_SUPPORTED: true if the Search operation is available in READ_WRITE mode, false otherwise. 
        /// </summary> 
        /// <param name="propertyName"> 
        /// </param> 
        /// <returns></returns> 
        public override object GetPropertyValue(string propertyName)
        {
            object result = null;

            if (propertyName != null) switch (propertyName)
                {
                    case _EXPAND_SUPPORTED:
                        result = ExpandCollapseSupported();
                        break;

                    case _SEARCH_SUPPORTED:
                        result = SearchSupported();
                        break;

                    case _LAST_SEARCH_SUCCESSFULL:
                        result = m_bLastSearchSuccessfull;
                        break;

                    case _VISIBLE_COLUMNS_ORDER:
                        result = VisibleColumnsOrder();
                        break;

                    default:
                        result = base.GetPropertyValue(propertyName);
                        break;
                }

            return result;
        }

        /// <summary>
        /// Updates the color of the grid related to its color saved attributes.
        /// </summary>
        /// <param name="mainColor"> Main color. </param>
        /// <param name="darkColor"> Dark color. </param>
        public void SetColors(Color mainColor, Color darkColor)
        {
            if (!this.currentBarMainColor.Equals(mainColor) ||
                !this.currentBarDarkColor.Equals(darkColor))
            {
                this.currentBarMainColor = mainColor;
                this.currentBarDarkColor = darkColor;
                psGrid1.SetBarsColors(GridVisualStyles.Office2007, Office2007ColorScheme.Blue, mainColor, darkColor);
            }
        }

        /// <summary>
        /// Expands or collapses all the rows.
        /// </summary>
        /// <param name="bExpand"> True to expand, false to collapse, </param>
        private void ExpandCollapseAll(bool bExpand)
        {
            if (bExpand)
            {
                psGrid1.ExpandAllGroups();
            }
            else
            {
                psGrid1.CollapseAllGroups();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the expand and collapse operations are available
        /// </summary>
        /// <returns> True if the expand and collapse operations are available, false otherwise </returns>
        protected bool ExpandCollapseSupported()
        {
            return psGrid1.CanExpandAndCollapse;
        }

        /// <summary>
        /// Gets a value indicating whether the search operation is available
        /// </summary>
        /// <returns>True if the search operation is available, false otherwise.</returns>
        protected bool SearchSupported()
        {
            return psGrid1.CanSearch;
        }

        /// <summary>
        /// Searches the grid for a particular value, and selects the corresponding row if found
        /// </summary>
        /// <param name="dataValue"> Parameter name to be searched </param>
        /// <param name="columnName"> Column in which we have to search </param>
        /// <param name="strWay"> The way the search operation has to be performed </param>
        /// <returns> True if the search operation was successful, false otherwise </returns>
        private bool Search(string dataValue, string columnName, string strWay)
        {
            bool retVal = false;
            if (strWay != null)
            {
                eSearchWay sw = eSearchWay.Contains;
                try
                {
                    sw = (eSearchWay)Enum.Parse(typeof(eSearchWay), strWay);
                }
                catch (Exception)
                {
                }

                retVal = psGrid1.Search(dataValue, columnName, sw);
            }
            return retVal;
        }

        /// <summary>
        /// Gets the visible columns order.
        /// </summary>
        /// <returns>Columns collection.</returns>
        protected ColumnDescriptorCollection VisibleColumnsOrder()
        {
            return psGrid1.GetColumnOrder();
        }

        /// <summary>
        /// Unloads grid panel.
        /// </summary>
        public override void Unload()
        {
            Dispose();
            base.Unload();
        }

        #region Size Changed Event Handler...
        /// <summary>
        /// Resize PS grid
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(delegate { base.OnSizeChanged(e); }));
            }
        }
        #endregion


        #region ###/##/####################
        /// <summary>
        /// GridPanel_Resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridPanel_Resize(object sender, EventArgs e)
        {
            this.psGrid1.Height = this.Height;
            this.psGrid1.Width = this.Width;
        }
        #endregion

        bool _rebuildDataSource;

        #region SetCellChanges Delegate
        /// <summary>
        /// Delegate for SetChangesOnGrid method.
        /// </summary>
        /// <param name="displayValueArgs"></param>
        private delegate void SetCellChangesInvoker(CellValueChangedEventArgs displayValueArgs);
        #endregion

        #region SetCellValue
        /// <summary>
        /// This method updates grid cell. This method is invoked from other thread.
        /// </summary>
        /// <param name="displayValueArgs">Arguments for updating display values.</param>
        public void SetCellValue(CellValueChangedEventArgs displayValueArgs)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new SetCellChangesInvoker(SetCellValue), new object[] { displayValueArgs });
                return;
            }

            psGrid1.SetCellValue(displayValueArgs);
        }
        #endregion

        #region SetReadOnlyStateForCell
        /// <summary>
        /// This method updates grid cell readonly state 
        /// This method is invoked from other thread
        /// </summary>
        /// <param name="cellReadonlyChangedEventArgs">Arguments for updating readonly state of cell.</param>
        public void SetCellReadOnlyState(CellValueChangedEventArgs cellReadonlyChangedEventArgs)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(
                    new SetCellChangesInvoker(SetCellReadOnlyState),
                    new object[] { cellReadonlyChangedEventArgs });
                return;
            }

            psGrid1.SetCellReadOnlyState(cellReadonlyChangedEventArgs);
        }
        #endregion

        #region SetParameterReadOnly
        /// <summary>
        /// This method updates readonly state for parameter cells 
        /// This method is invoked from other thread
        /// </summary>
        /// <param name="parameterIdList">list of parameter ids for which readonly states are to be changed</param>
        /// <param name="readOnly">Indicates parameter cell should be readonly.</param>
        public void SetParameterReadOnly(List<string> parameterIdList, bool readOnly)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { SetParameterReadOnly(parameterIdList, readOnly); }));
                return;
            }

            psGrid1.SetParameterReadOnly(parameterIdList, readOnly, this.AllowModification);
        }
        #endregion

        #region SetDefaultAndRangeCells
        /// <summary>
        /// This method updates grid cell Default and Rage column values.
        /// </summary>
        /// <param name="cellDefaultAndRangeChangedEventArgs"></param>
        public void SetDefaultAndRangeCells(CellValueChangedEventArgs cellDefaultAndRangeChangedEventArgs)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(
                    new SetCellChangesInvoker(SetDefaultAndRangeCells),
                    new object[] { cellDefaultAndRangeChangedEventArgs });
                return;
            }

            psGrid1.SetDefaultAndRangeCells(cellDefaultAndRangeChangedEventArgs);
        }
        #endregion

        #region EnableDisableGrid

        /// <summary>
        /// Enable disable grid cells.
        /// </summary>
        /// <param name="editingMode">true for Edit - false for read</param>
        public void EnableDisableGrid(bool editingMode)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { EnableDisableGrid(editingMode); }));
                return;
            }
            this.psGrid1.Enabled = editingMode;
        }

        #endregion

        #region ###/##/####################
        /// <summary>
        /// Build the grid using the data source id in localcopy
        /// </summary>
        public void Build()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { Build(); }));
                return;
            }
            Grid.BuildGridOnModification(this.currentDataSource);

        }
        #endregion


        #region ###/##/####################
        /// <summary>
        /// Rebuids the grid according to the new node info and setup the 
        /// allow modification value
        /// </summary>
        /// <param name="newNodeInfo"></param>
        /// <param name="originalNodeInfo"></param>
        public void Rebuild(Dictionary<GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.NodeInfo, RowsInfo> newNodeInfo, Dictionary<GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.NodeInfo, RowsInfo> originalNodeInfo)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { Rebuild(newNodeInfo, originalNodeInfo); }));
                return;
            }
            Grid.BuildGridOnGrpModified(newNodeInfo, originalNodeInfo);
            this.Grid.SetAllowModificationValueInIndividualCells(base.AllowModification);
        }
        #endregion

        #region ###/##/####################
        /// <summary>
        /// Sets the allow Modification value
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            Grid.SetAllowModificationValueInIndividualCells(allowModification);
        }
        #endregion
    }
}
