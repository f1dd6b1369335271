/*
 * Hosts a single grouping grid and drives it through named properties held in the panel's property
 * store. Callers set values by name; SetPropertyValue and UpdatePropertyValue first let the base
 * class store or judge the value, then dispatch the known names to the grid (data source,
 * displayed dataset, search, filters, column visibility and headers, editing mode, colors,
 * expand/collapse). GetPropertyValue answers a few names live from the grid, and the rest from the
 * store. Grid cell edit transitions are hooked so that the owning parameter's "editing" attribute
 * follows the cell's edited state and stored column filters are reapplied once editing ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;

using ExtGUILibrary.Controls;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ExtGUILibrary.Panels
{
    /// <summary>
    /// Class which describes a Grid Panel from Syncfusion Grouping defined in ExtPsGrid.
    /// </summary>
    public partial class GridPanel : FunctionalPanel
    {
        #region Constants

        /// <summary>
        /// Property : PMPort for GRID_CONFIG
        /// </summary>
        const string _GRID_CONFIG_PMPORT_MODELID = "GRID_CONFIG_PMPORT_MODELID";
        /// <summary>
        /// Property : PMPort and PMPort Model Id where to get the DATA_SOURCE to be displayed
        /// The model Id corresponds to the XML root Id in the PMPort
        /// </summary>
        protected const string _DATA_SOURCE_PMPORT_MODELID = "DATA_SOURCE_PMPORT_MODELID";
        /// <summary>
        /// Property : current Id of the data source inside the PMPort (the DataSet container Id)
        /// </summary>
        protected const string _DATA_SOURCE_DATASET = "DATA_SOURCE_DATASET";
        /// <summary>
        /// Property : the set of filters of the current displayed dataset control. The set of filters is a dictionary of structure : (string) attribute_name => the filter expression or (null) or no filter.
        /// It is used to keep filters when hiding the grouping control
        /// </summary>
        public const string _DATA_SOURCE_FILTERSET = "DATA_SOURCE_FILTERSET";
        /// <summary>
        /// Property : PMPort for ENVIRONMENT
        /// </summary>
        protected const string _ENVIRONMENT_PMPORT_MODELID = "ENVIRONMENT_PMPORT_MODELID";
        /// <summary>
        /// Property expand all
        /// </summary>
        protected const string _EXPAND_ALL = "EXPAND_ALL";
        /// <summary>
        /// Property expand supported
        /// </summary>
        protected const string _EXPAND_SUPPORTED = "EXPAND_SUPPORTED";
        /// <summary>
        /// Property search supported
        /// </summary>
        protected const string _SEARCH_SUPPORTED = "SEARCH_SUPPORTED";
        /// <summary>
        /// Property search
        /// </summary>
        protected const string _SEARCH = "SEARCH";
        /// <summary>
        /// Property last search is successfull
        /// </summary>
        protected const string _LAST_SEARCH_SUCCESSFULL = "LAST_SEARCH_SUCCESSFULL";
        /// <summary>
        /// Property visible columns order of the displayed grid
        /// </summary>
        protected const string _VISIBLE_COLUMNS_ORDER = "VISIBLE_COLUMNS_ORDER";
        /// <summary>
        /// Property colors of grid header
        /// </summary>
        protected const string _COLORS = "COLORS";
        /// <summary>
        /// Property Owner of the grid has been removed
        /// </summary>
        protected const string _OWNER_REMOVED = "OWNER_REMOVED";
        /// <summary>
        /// Property Synchronized state of the gridpanel/DTM
        /// </summary>
        protected const string _SYNCHRONIZED_STATE = "SYNCHRONIZED_STATE";
        /// <summary>
        /// Property DTM structure type
        /// </summary>
        protected const string _DTM_THREADING_MODEL = "DTM_THREADING_MODEL";

        /// <summary>
        /// State transition type HIDE_COLUMN
        /// </summary>
        const string _HIDE_COLUMN = "HideColumn";
        /// <summary>
        /// State transition type SHOW_COLUMN
        /// </summary>
        const string _SHOW_COLUMN = "ShowColumn";
        /// <summary>
        /// State transition type SET_COLUMN_HEADER
        /// </summary>
        const String _SET_COLUMN_HEADER = "SetColumnHeader";
        
        /// <summary>
        /// Property editing
        /// </summary>
        const string _EDITING_MODE = "EDITING_MODE";

        /// <summary>
        /// Is the last search done with success from external panels
        /// </summary>
        protected bool m_bLastSearchSuccessfull = false;

        #endregion

        #region Attributes

        /// <summary>
        /// Wrapping grid of extended grid grouping to manage
        /// </summary>
        protected ExtPSGridGrouping psGrid1;

        /// <summary>
        /// Is the panel disposed
        /// </summary>
        bool m_bDisposed = false;

        /// <summary>
        /// Last bar colors handed to the grid by SetColors; both start as the default Color, so the
        /// first call with any other pair always reaches the grid.
        /// </summary>
        Color currentBarMainColor;
        Color currentBarDarkColor;

        /// <summary>
        /// Set from the SYNCHRONIZED_STATE and DTM_THREADING_MODEL properties; EnableDoEvents
        /// combines them so the grid's DoEvents is on only when synchronized and not in the
        /// "dtmThread" model.
        /// </summary>
        bool isSynchronized = false;
        bool dtmThread = false;

        public bool test;
        #endregion


        #region Constructors / Destructors

        /// <summary>
        /// Constructors
        /// </summary>
        public GridPanel()
        {
            // Must run before the property defaults below, because SetPropertyValue dispatches
            // several of those names straight to psGrid1.
            InitializeComponent();

            this.Dock = DockStyle.Fill;

            // Pm port and model Type
            KeyValuePair<IParametersManagerPort, string> nullPort = new KeyValuePair<IParametersManagerPort, string>();
            // Search item selected
            KeyValuePair<string, KeyValuePair<string, string>> searchName = new KeyValuePair<string, KeyValuePair<string, string>>();
            Dictionary<String, String> visibleColumns = new Dictionary<string, string>();
            Dictionary<string, string> datasourceFilters = new Dictionary<string, string>();

            // The default pair carries a null port and a null model id, and it is passed to the
            // grid's SetDataSourcePM like any later value.
            this.SetPropertyValue(_DATA_SOURCE_PMPORT_MODELID, nullPort);
            this.SetPropertyValue(_DATA_SOURCE_DATASET, "");
            this.SetPropertyValue(_EXPAND_ALL, false);
            // Stored for completeness only; GetPropertyValue answers EXPAND_SUPPORTED,
            // SEARCH_SUPPORTED and VISIBLE_COLUMNS_ORDER live from the grid instead of from these
            // stored values.
            this.SetPropertyValue(_EXPAND_SUPPORTED, ExpandCollapseSupported());
            this.SetPropertyValue(_COLORS, null);
            this.SetPropertyValue(_SEARCH_SUPPORTED, SearchSupported());
            this.SetPropertyValue(_LAST_SEARCH_SUCCESSFULL, false);
            this.SetPropertyValue(_SEARCH, searchName);
            this.SetPropertyValue(_VISIBLE_COLUMNS_ORDER, visibleColumns);
            this.SetPropertyValue(_SYNCHRONIZED_STATE, false);
            this.SetPropertyValue(_DTM_THREADING_MODEL, "");
            this.SetPropertyValue(_DATA_SOURCE_FILTERSET, datasourceFilters);

            // Both handlers are removed again in Dispose; they tie the edited state of a cell to
            // the "editing" attribute of its parameter.
            psGrid1.RegisterFunctionOnBeforeStateTransition(OnBeforeStateTransition);
            psGrid1.RegisterFunctionOnAfterStateTransition(OnAfterStateTransition);

            // Keeps the grid's font following the panel's font; the Designer gives the grid its
            // own font, so without this a font set on the panel would not reach the grid.
            this.FontChanged += new EventHandler(GridPanel_FontChanged);
        }

        #endregion

        #region Properties - Methods Management
        /// <summary>
        /// Exposes the wrapped grid so callers can use members this panel does not forward.
        /// </summary>
        public ExtPSGridGrouping Grid
        {
            get
            {
                return psGrid1;
            }
        }

        protected virtual void OnBeforeStateTransition(object sender, StateTransitionEventArgs e)
        {
            // Fires only when a cell is entering the edited state (StateValue true); any other
            // transition is ignored here.
            if (e.CellState == CellStates.CSEdited && e.StateValue == true)
            {
                SetEditingAttribute(e.Attribute, true);
            }
        }

        protected virtual void OnAfterStateTransition(object sender, StateTransitionEventArgs e)
        {
            // Runs when a cell leaves the edited state: the "editing" attribute is cleared, then
            // the stored filter set is pushed back to the grid.
            if (e.CellState == CellStates.CSEdited && e.StateValue == false)
            {
                SetEditingAttribute(e.Attribute, false);

                // Reset dataset filters
                object value = GetPropertyValue(_DATA_SOURCE_FILTERSET);
                // A null stored value is passed on to SetColumnFilters as well; any other type is
                // skipped so the cast below cannot throw.
                if (value is Dictionary<string, string> || value == null)
                {
                    psGrid1.SetColumnFilters((Dictionary<string, string>)value);
                }
            }
        }

        /// <summary>
        /// Looks up the sibling attribute named "editing" on the parameter that owns the edited
        /// attribute, and changes it with this panel as the source; nothing happens when the
        /// attribute is null, its parent is not an IParameter, or the parameter has no "editing"
        /// attribute.
        /// </summary>
        private void SetEditingAttribute(IExtendedAttribute attrib, bool editingValue)
        {
            if (attrib != null && attrib.Parent is IParameter)
            {
                IExtendedAttribute editingattr = (attrib.Parent as IParameter).GetAttribute("editing");
                if(editingattr != null)
                {
                    editingattr.ChangeFrom(this, editingValue);
                }
            }
        }

        void GridPanel_FontChanged(object sender, EventArgs e)
        {
            // The comparison avoids reassigning an equal font to the grid on every panel font
            // change.
            if (psGrid1.Font.Equals(this.Font) == false)
            {
                psGrid1.Font = this.Font;
            }
        }

        #region FunctionalPanel: elements required

        /// <summary>
        /// Disposing function to manage the dispose of the component
        /// </summary>
        /// <param name="disposing">TRUE : manual dispose / FALSE : automatic Garbage collector dispose</param>
        protected override void Dispose(bool disposing)
        {
            // The flag keeps unregistering and disposing the grid to the first call; base.Dispose
            // still runs on every call.
            if (m_bDisposed == false)
            {
                psGrid1.UnregisterFunctionOnBeforeStateTransition(OnBeforeStateTransition);
                psGrid1.UnregisterFunctionOnAfterStateTransition(OnAfterStateTransition);

                psGrid1.Dispose();

                this.FontChanged -= new EventHandler(GridPanel_FontChanged);

                m_bDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets properties in the functional component and do graphic evolution
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propertyValue">Property Value</param>
        /// <returns>GRAPHIC : TRUE / FALSE</returns>
        public override bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            // The base class decides whether the change needs a graphic update; only then is the
            // value applied to the grid, and the base result is returned.
            bool bGraphic = base.UpdatePropertyValue(propertyName, propertyValue);
            if (bGraphic == true && propertyName != null)
            {
                switch (propertyName)
                {
                    case _DATA_SOURCE_PMPORT_MODELID:
                        // The value must be a KeyValuePair of port and model id; any other type
                        // throws InvalidCastException.
                        KeyValuePair<IParametersManagerPort, string> datasource = (KeyValuePair<IParametersManagerPort, string>)propertyValue;
                        psGrid1.SetDataSourcePM(datasource.Key, datasource.Value);
                        break;

                    case _DATA_SOURCE_DATASET:
                        psGrid1.SelectDisplayedData((string)propertyValue);
                        break;

                    case _EXPAND_ALL:
                        // Handled only here and not in SetPropertyValue: true expands every group,
                        // false collapses every group.
                        ExpandCollapseAll((bool)propertyValue);
                        bGraphic = true;
                        break;

                    case _COLORS:
                        // Expects a Color array with the main color at index 0 and the dark color
                        // at index 1.
                        Color[] colors = (Color[])propertyValue;
                        Color mainColor = colors[0];
                        Color darkColor = colors[1];
                        SetColors(mainColor, darkColor);
                        bGraphic = true;
                        break;

                    case _SEARCH:
                        // Value layout: Key is the searched value, Value.Key the column name,
                        // Value.Value the search direction as text; the result is kept for
                        // LAST_SEARCH_SUCCESSFULL.
                        KeyValuePair<string, KeyValuePair<string, string>> kvp = (KeyValuePair<string, KeyValuePair<string, string>>)propertyValue;
                        m_bLastSearchSuccessfull = Search(kvp.Key, kvp.Value.Key, kvp.Value.Value);
                        bGraphic = true;
                        break;
                    case _SYNCHRONIZED_STATE:
                        isSynchronized = (bool)propertyValue;
                        break;
                    case _DTM_THREADING_MODEL:
                        // Ordinal, case-sensitive match: only exactly "dtmThread" sets the flag,
                        // so "DtmThread" or null leaves it false.
                        dtmThread = (string)propertyValue == "dtmThread";
                        break;
                    case _DATA_SOURCE_FILTERSET:
                        // Unlike SetPropertyValue, a null filter set is also passed to the grid
                        // here.
                        if (propertyValue is Dictionary<string, string> || propertyValue == null)
                        {
                            psGrid1.SetColumnFilters((Dictionary<string, string>)propertyValue);
                        }
                        break;
                    default:
                        break;
                }
            }

            return bGraphic;
        }

        /// <summary>
        /// Sets properties in the functional component
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propertyValue">Property Value</param>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {

            // Calls from another thread are marshalled synchronously onto the UI thread, and the
            // return stops the rest from running a second time off that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.SetPropertyValue(propertyName, propertyValue);
                }));
                return;
            }


            // The value is stored first, so the base store and GetPropertyValue reflect it even
            // for names the switch ignores.
            base.SetPropertyValue(propertyName, propertyValue);

            if (propertyName != null)
            {
                switch (propertyName)
                {
                    case _DATA_SOURCE_PMPORT_MODELID:
                        KeyValuePair<IParametersManagerPort, string> datasource = (KeyValuePair<IParametersManagerPort, string>)propertyValue;
                        psGrid1.SetDataSourcePM(datasource.Key, datasource.Value);
                        break;

                    case _DATA_SOURCE_DATASET:
                        psGrid1.SelectDisplayedData((string)propertyValue);
                        break;

                    case _SEARCH:
                        KeyValuePair<string, KeyValuePair<string, string>> kvp = (KeyValuePair<string, KeyValuePair<string, string>>)propertyValue;
                        m_bLastSearchSuccessfull = Search(kvp.Key, kvp.Value.Key, kvp.Value.Value);
                        break;
                    // The value must be a bool: true resumes editing in the grid, false suspends
                    // it.
                    case _EDITING_MODE:
                        if ((bool)propertyValue == true)
                        {
                            psGrid1.ResumeEditing();
                        }
                        else
                        {
                            psGrid1.SuspendEditing();
                        }
                        break;
                    // Accepted without any grid action; the base call above has already stored the
                    // value.
                    case _OWNER_REMOVED:
                        break;
                    case _SYNCHRONIZED_STATE:
                        isSynchronized = (bool)propertyValue;
                        break;
                    case _DTM_THREADING_MODEL:
                        dtmThread = (string)propertyValue == "dtmThread";
                        break;
                    case _DATA_SOURCE_FILTERSET:
                        // Only a dictionary is applied here; null is stored by the base but not
                        // passed on to the grid.
                        if (propertyValue is Dictionary<string, string>)
                        {
                            psGrid1.SetColumnFilters((Dictionary<string, string>)propertyValue);
                        }
                        break;
                    // SHOW_COLUMN and HIDE_COLUMN take the column name as a string; any other
                    // value type is ignored.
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
                        // Expects an object array of exactly two entries, passed as strings in
                        // order to SetColumnHeader; a non-string entry arrives as null, and any
                        // other length or type is ignored.
                        object[] values = propertyValue as object[];

                        if (values != null && values.Length == 2)
                        {
                            psGrid1.SetColumnHeader(values[0] as string, values[1] as string);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets properties in the functional component
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <returns>Property Value</returns>
        public override object GetPropertyValue(string propertyName)
        {
            // A null property name returns null without consulting the base class.
            object objReturn = null;

            if (propertyName != null)
            {
                switch (propertyName)
                {
                    case _EXPAND_SUPPORTED:
                        objReturn = ExpandCollapseSupported();
                        break;

                    case _SEARCH_SUPPORTED:
                        objReturn = SearchSupported();
                        break;

                    case _LAST_SEARCH_SUCCESSFULL:
                        objReturn = m_bLastSearchSuccessfull;
                        break;

                    case _VISIBLE_COLUMNS_ORDER:
                        objReturn = VisibleColumnsOrder();
                        break;

                    default:
                        objReturn = base.GetPropertyValue(propertyName);
                        break;
                }
            }

            return objReturn;
        }

        #endregion

        #region Management of data

        private void EnableDoEvents()
        {
            // DoEvents is enabled only when the panel is synchronized and the threading model is
            // not "dtmThread"; for example synchronized true with model "dtmThread" gives false.
            psGrid1.DoEventsEnabled = !dtmThread && isSynchronized;
        }

        public void SetColors(Color mainColor, Color darkColor)
        {
            // The grid is restyled only when at least one color differs from the cached pair, so
            // setting the same colors again does nothing.
            if (currentBarMainColor.Equals(mainColor) == false || currentBarDarkColor.Equals(darkColor) == false)
            {
                currentBarMainColor = mainColor;
                currentBarDarkColor = darkColor;
                // The visual style and color scheme are fixed to Office2007Blue / Blue, matching
                // the style set in the Designer; only the two bar colors vary.
                psGrid1.SetBarsColors(Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue, Syncfusion.Windows.Forms.Office2007ColorScheme.Blue, mainColor, darkColor);
            }
        }
        private void ExpandCollapseAll(bool bExpand)
        {
            if (bExpand == true)
            {
                psGrid1.ExpandAllGroups();
            }
            else
            {
                psGrid1.CollapseAllGroups();
            }
        }
        protected bool ExpandCollapseSupported()
        {
            return psGrid1.CanExpandAndCollapse;
        }

        protected bool SearchSupported()
        {
            return psGrid1.CanSearch;
        }

        private bool Search(string dataValue, string columnName, string strWay)
        {
            bool bSearch = false;

            // A null direction skips the search and returns false.
            if (strWay != null)
            {
                eSearchWay wayReturn = eSearchWay.Next;

                try
                {
                    // Enum.Parse is case-sensitive here, so text that does not match a member name
                    // exactly (for example "next", "" or "foo") throws and the direction stays
                    // Next.
                    wayReturn = (eSearchWay)Enum.Parse(typeof(eSearchWay), strWay);
                }
                catch
                {
                }
                bSearch = psGrid1.Search(dataValue, columnName, wayReturn);
            }
            return bSearch;
        }

        /// <summary>
        /// Returns the grid's current column order, so it follows columns the user has moved,
        /// hidden or shown.
        /// </summary>
        protected ColumnDescriptorCollection VisibleColumnsOrder()
        {
            return psGrid1.GetColumnOrder();
        }
        #endregion

        #region IFunctionalPanel management
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
        }

        public override void DestroyLayout()
        {
            base.DestroyLayout();
        }
        #endregion

        #region BaseUserControl management
        public override void Unload()
        {
            // Disposes the panel, and therefore the grid and its handlers, before the base unload
            // runs.
            Dispose();
            base.Unload();
        }
        public override void SetConfiguration(string buffer)
        {
            // Grid panel configuration is delegated to PSgrid.
            // Extract PM port id & Model id in order to call ramdom SetConfigurationPM method
            String paramManagerPortId = null;
            String model_Id = null;
            String model = null;

            XmlDocument configurationXML = new XmlDocument();
            // With no resolver, the document does not fetch DTDs or entities that the buffer
            // references from outside.
            configurationXML.XmlResolver = null;
            if (!string.IsNullOrEmpty(buffer) && !(configurationXML.Equals(string.Empty)))
            {
                // Malformed XML makes this setter throw XmlException; a null or empty buffer skips
                // parsing and leaves the grid unconfigured.
                configurationXML.InnerXml = buffer;

                // Extract PM port id & Model id
                XmlNodeList parameterManagerPortIdNodes = configurationXML.GetElementsByTagName("ParameterManagerPortId");
                // Only the first ParameterManagerPortId element is read, and its "value" attribute
                // gives the port id.
                if (parameterManagerPortIdNodes.Count > 0)
                {
                    XmlAttribute xmlAttribute = parameterManagerPortIdNodes[0].Attributes["value"];
                    if (xmlAttribute != null)
                    {
                        paramManagerPortId = xmlAttribute.Value;
                    }
                }
                // Only the first Model element is used: its "id" attribute is the model id and its
                // whole markup is what gets loaded into the port; for example, <Model
                // id="M1">...</Model> gives model_Id "M1".
                XmlNodeList modelNodes = configurationXML.GetElementsByTagName("Model");
                if (modelNodes.Count > 0)
                {
                    XmlAttribute xmlId = modelNodes[0].Attributes["id"];
                    if (xmlId != null)
                    {
                        model_Id = xmlId.Value;
                    }
                    model = modelNodes[0].OuterXml;
                }
            }

            // All three values must be found; otherwise the method returns without changing the
            // grid.
            if (paramManagerPortId != null && model_Id != null && model != null)
            {
                IParametersManagerPort pmPort = null;
                // The port is found by comparing the configured id with each brick's PMId; the
                // first match wins, and if none matches nothing is loaded.
                foreach (ParametersManagerBrick pmBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                {
                    if (pmBrick.parameterManagerPort.PMId == paramManagerPortId)
                    {
                        pmPort = pmBrick.parameterManagerPort;
                        break;
                    }
                }
                if (pmPort != null)
                {
                    // The model must be loaded into the port before SetConfigurationPM, which
                    // configures the grid from that model id in the port.
                    pmPort.LoadModelFromResource(model, null);

                    SetConfigurationPM(pmPort, model_Id);
                }
            }
        }
        #endregion


        #region IExtPSGridGroupingManager implementation
        /// <summary>
        /// These members forward straight to the grid and return its result, so the panel and the
        /// grid share one data source and selection.
        /// </summary>
        public bool SetConfigurationPM(IParametersManagerPort paramManagerPort, string modelId)
        {
            return psGrid1.SetConfigurationPM(paramManagerPort, modelId);
        }
        public bool SetDataSourcePM(IParametersManagerPort paramManagerPort, string modelId)
        {
            return psGrid1.SetDataSourcePM(paramManagerPort, modelId);
        }

        public bool SelectDisplayedData(string dataSetId)
        {
            return psGrid1.SelectDisplayedData(dataSetId);
        }

        /// <summary>
        /// Returns the grid's live setting object instead of a copy, so changes made through it act
        /// on the grid.
        /// </summary>
        public ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting.PSGridSetting GetGridSetting()
        {
            return psGrid1.GridSetting;
        }
        #endregion


        /// <summary>
        /// Override function BaseUserControl.ChangeUICulture.
        /// </summary>
        /// <param name="newCulture">New culture info to change UI with.</param>
        public override void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
            // Update localized ressources
            psGrid1.ChangeUICulture(newCulture);

            // Update base components
            base.ChangeUICulture(newCulture);
        }
        #endregion
    }
}
