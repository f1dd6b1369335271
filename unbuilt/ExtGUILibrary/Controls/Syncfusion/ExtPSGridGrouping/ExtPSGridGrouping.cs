/*
 * Shows parameter-management data in a grouping grid, with one model giving the column settings
 * and a second model giving the groups, configurations and parameters to show.
 * BuildDataSourceTables walks the data-source model recursively. It fills a node table with one
 * row per group or configuration, and a leaf table with one row per parameter; each leaf row
 * carries a per-column dictionary of CellElement objects. BuildGridView then takes the selected
 * group or configuration as the root and copies the leaf rows under it into the flat table the
 * grid displays. Node and cell events that arrive off the UI thread are marshalled back, then
 * update these tables and refresh the grid descriptor. Hiding rows, nodes and columns works
 * through record filters and the column order kept by the descriptor, and nothing is built until
 * SetConfigurationPM, SetDataSourcePM and SelectDisplayedData have all supplied their data.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using ExtGUILibrary.Interfaces;
using GUILibrary.Controls.Syncfusion;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.FunctionalPanel;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using Syncfusion.Drawing;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Element = Syncfusion.Grouping.Element;
namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    /// <summary>
    /// Extended Syncfusion's Grid implementing ICtrlParameterModels and IUICulture for Parameter Studio
    /// </summary>
    public partial class ExtPSGridGrouping : PSGridGrouping, ICtrlParameterModels, IUICulture
    {
        /// <summary>
        /// Enum for node button image
        /// </summary>
        internal enum eGridButtonImage
        {
            /// <summary>
            /// Each value is cast to int to index m_imageListGroupBarIcon, so the order of these
            /// members must match the image order set in InitializeComponent: RightLevel is image 0
            /// and FilterInactive is image 5.
            /// </summary>
            RightLevel,
            DownLevel,
            Right,
            Down,
            Filter,
            FilterInactive
        }
        #region Private Members

        #region PM Members
        /// <summary>
        /// Parameter Management - grid configuration data
        /// </summary>
        private IModel m_gridConfigPM;
        /// <summary>
        /// Parameter Management - configuration and parameter data to display
        /// </summary>
        private IModel m_dataSourcePM;
        /// <summary>
        /// Selected displayed data (group or configuration)
        /// </summary>
        private IElement m_selectedDisplayedDataSet;
        /// <summary>
        /// Attribute label of the selected displayed data
        /// </summary>
        private IExtendedAttribute m_selectedDisplayedDataSetLabel;
        #endregion


        #region Data Source Members
        /// <summary>
        /// Optimized root data source table, contains node datarows to display in the grid
        /// </summary>
        private NodeDataTable m_nodeTable;
        /// <summary>
        /// Optimized root data source table, contains leaf datarows to display in the grid
        /// </summary>
        private LeafDataTable m_leafTable;
        /// <summary>
        /// Origin root data source table, contains node datarows to display in the grid
        /// </summary>
        private NodeDataTable m_rootTable;
        /// <summary>
        /// Origin root data source table, contains leaf datarows to display in the grid
        /// </summary>
        private LeafDataTable m_flatTable;
        #endregion

        /// <summary>
        /// List of all hierarchy levels (indexed by element Id)
        /// </summary>
        private HierarchyLevelList m_hierarchyLevelList;

        /// <summary>
        /// Grid settings
        /// </summary>
        private PSGridSetting m_gridSetting;

        /// <summary>
        /// Contains data to generate grid styles
        /// </summary>
        private PSGridDescriptor m_gridDescriptor;

        /// <summary>
        /// List of icon for group bar
        /// </summary>
        private ImageList m_imageListGroupBarIcon;

        /// <summary>
        /// Container that owns the image list and the context menu created in InitializeComponent.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Set once Dispose has detached handlers and released tables, so a second Dispose call
        /// skips that part.
        /// </summary>
        private bool m_bDisposed;
        /// <summary>
        /// Set by BuildGridView in hierarchized mode when the selected group has subgroups or the
        /// selected configuration has subconfigurations; CanExpandAndCollapse reads it.
        /// </summary>
        private bool hasGroupBars;
        /// <summary>
        /// AddGroup appends the NodeElement of each group it creates, and Dispose walks this list
        /// to detach the node handlers and release each element. AddConfiguration does not append
        /// to it.
        /// </summary>
        private List<NodeElement> nodeEltList = new List<NodeElement>();
        /// <summary>
        /// Filled lazily by BuildDataSourceTables from a FunctionalPanel parent's "KERNEL" property
        /// when still null, or set directly through SetKernel.
        /// </summary>
        private IKernel m_Kernel;
        /// <summary>
        /// Cell captured when editing starts, either in CurrentCellStartEditing or in
        /// CurrentCellChanging for checkbox cells. The completion handlers use it to call
        /// SetEditedState(false) on that same cell.
        /// </summary>
        private CellElement currentCellInEditing;
        /// <summary>
        /// Copied from the grid setting in ApplyTableStyle. While false, the cascade that hides
        /// groups and configurations with nothing visible inside does nothing.
        /// </summary>
        private bool hideNodeWithNoChild;
        /// <summary>
        /// Record id of the last search expression found
        /// </summary>
        private string m_currentSearchItemId;
        /// <summary>
        /// Column name of the last search expression found
        /// </summary>
        private string m_currentSearchColumnName;
        /// <summary>
        /// Last search expression informations
        /// </summary>
        private SearchParameters m_currentSearch = new SearchParameters();
        /// <summary>
        /// Snapshot taken by SuspendEditing, keyed by column id, holding each column's read-only
        /// state; ResumeEditing reads it to make only the formerly editable columns editable again.
        /// </summary>
        private Dictionary<string, bool> m_previousReadOnlyStates = new Dictionary<string,bool>();
        /// <summary>
        /// Keyed by the item id of the root row that was displayed, which is the path of the
        /// selected data set. Each value lists the ids of expanded records, so BuildGridView can
        /// restore the expansion when that data set is shown again.
        /// </summary>
        private Dictionary<string, List<string>> m_expandedItems = new Dictionary<string,List<string>>();
        /// <summary>
        /// Cell model ids registered through RegisterCustomCellModel, kept so Dispose can remove
        /// each of them from TableModel.CellModels.
        /// </summary>
        private Dictionary<string, Type> m_customCellModels = new Dictionary<string, Type>();

        /// <summary>
        /// Written by GetParameterHiddenStatus from the first column setting that names a hide-row
        /// element. Because it is a field, its value persists between calls.
        /// </summary>
        private string attrName = "";
        /// <summary>
        /// Set by GetParameterHiddenStatus only when the hide-row element is a property; otherwise
        /// it keeps whatever value an earlier call left in it.
        /// </summary>
        private string editAttrName = "";
        private ContextMenuStrip m_contextMenuStrip;
        private ToolStripMenuItem m_copyToolStripMenuItem;
        /// <summary>
        /// Receives a RowElement for each ICustomParameter row built by CreateRowCells.
        /// </summary>
        List<RowElement> listOfRowElement = new List<RowElement>();

        /// <summary>
        /// Raised on the UI thread by Cell_BeforeStateTransition and Cell_AfterStateTransition;
        /// outside code subscribes through the Register/Unregister methods further down.
        /// </summary>
        private event EventHandler<StateTransitionEventArgs> OnBeforeStateTransition;
        private event EventHandler<StateTransitionEventArgs> OnAfterStateTransition;
        #endregion

        #region Delegates
        /// <summary>
        /// Delegate types used with Invoke or BeginInvoke so that each handler re-enters itself on
        /// the UI thread with the same arguments.
        /// </summary>
        delegate void InvokeCellAfterStateTransition(object sender, StateTransitionEventArgs e);
        delegate void InvokeCellBeforeStateTransition(object sender, StateTransitionEventArgs e);
        delegate void InvokeCellEditValueChanged(object sender, CellValueChangedEventArgs e);
        delegate void InvokeHideRowChanged(object sender, HideRowChangedEventArgs e);
        delegate void InvokeOnNodeCleared(IElement node);
        delegate void InvokeOnNodeParameterAdded(IElement node, IParameter parameter);
        delegate void InvokeOnNodeParameterRemoved(IElement node, IParameter parameter);
        delegate void InvokeOnNodeSubNodeAdded(IElement node, IElement subNode);
        delegate void InvokeOnNodeSubNodeRemoved(IElement node, IElement subNode);
        delegate void InvokeOnNodeToHide(IElement node, IAttribute hiddenStatus);
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ExtPSGridGrouping()
        {
            // Form Controls Styling
            InitializeComponent();

            // Creating grid default data source tables
            m_rootTable = new NodeDataTable();
            // Placeholder empty tables. BuildDataSourceTables releases all four and replaces them
            // once both models are set.
            m_flatTable = new LeafDataTable();
            m_nodeTable = new NodeDataTable();
            m_leafTable = new LeafDataTable();

            // Register custom cell models
            RegisterCustomCellModel("NodeButtonStatic", typeof(NodeButtonStaticCellModel));
            // The Int32 and UInt32 ids share the numeric up-down model. RegisterCustomCellModel
            // swallows construction or registration failures, so a model that cannot be created is
            // left unregistered without any error.
            RegisterCustomCellModel("Int32NumericUpDown", typeof(NumericUpDownCellModel));
            RegisterCustomCellModel("UInt32NumericUpDown", typeof(NumericUpDownCellModel));
            RegisterCustomCellModel(GridCellTypeName.NumericUpDown, typeof(NumericUpDownCellModel));
            RegisterCustomCellModel(GridCellTypeName.Static, typeof(StaticCellModel));
            RegisterCustomCellModel(GridCellTypeName.TextBox, typeof(TextBoxCellModel));
            RegisterCustomCellModel(GridCellTypeName.ComboBox, typeof(ComboBoxCellModel));
            RegisterCustomCellModel(GridCellTypeName.CheckBox, typeof(CheckBoxCellModel));

            // Applying default grid settings
            m_gridSetting = new PSGridSetting(Font, ForeColor);
            // At this point no descriptor or hierarchy list exists yet, so only the visual styles
            // and scrollbar options take effect. SetRowHeights does nothing here because GridBuilt
            // is still false.
            ApplyTableStyle();

            // Use Syncfusion optimized drawing options
            InvalidateAllWhenListChanged = false;
            UseDefaultsForFasterDrawing = true;
        }
        #endregion

        #region Designer
        /// <summary>
        /// Creates the control's components
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExtPSGridGrouping));
            m_imageListGroupBarIcon = new ImageList(components);
            m_contextMenuStrip = new ContextMenuStrip(components);
            m_copyToolStripMenuItem = new ToolStripMenuItem();
            m_contextMenuStrip.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // m_imageListGroupBarIcon
            // 
            m_imageListGroupBarIcon.ImageStream = (ImageListStreamer)resources.GetObject("m_imageListGroupBarIcon.ImageStream");
            m_imageListGroupBarIcon.TransparentColor = Color.Transparent;
            m_imageListGroupBarIcon.Images.SetKeyName(0, "RightLevel.ico");
            m_imageListGroupBarIcon.Images.SetKeyName(1, "DownLevel.ico");
            m_imageListGroupBarIcon.Images.SetKeyName(2, "Right.ico");
            m_imageListGroupBarIcon.Images.SetKeyName(3, "Down.ico");
            m_imageListGroupBarIcon.Images.SetKeyName(4, "Filter.ico");
            m_imageListGroupBarIcon.Images.SetKeyName(5, "");
            // 
            // m_contextMenuStrip
            // 
            m_contextMenuStrip.Items.AddRange(new ToolStripItem[] { m_copyToolStripMenuItem });
            m_contextMenuStrip.Name = "m_contextMenuStrip";
            resources.ApplyResources(m_contextMenuStrip, "m_contextMenuStrip");
            // 
            // m_copyToolStripMenuItem
            // 
            resources.ApplyResources(m_copyToolStripMenuItem, "m_copyToolStripMenuItem");
            m_copyToolStripMenuItem.Name = "m_copyToolStripMenuItem";
            m_copyToolStripMenuItem.Click += new EventHandler(m_copyToolStripMenuItem_Click);
            // 
            // ExtPSGridGrouping
            // 
            ContextMenuStrip = m_contextMenuStrip;
            PSText.AttributeName = "";
            PSText.AttributeType = "";
            PSText.Operation = OperationValue.None;
            ForeColorChanged += new EventHandler(ExtPSGridGrouping_ForeColorChanged);
            FontChanged += new EventHandler(ExtPSGridGrouping_FontChanged);
            m_contextMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Destructor

        /// <summary>
        /// Lets Dispose re-enter itself on the UI thread.
        /// </summary>
        delegate void DisposeDelegtae(bool disposing);
        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Off the UI thread, Invoke runs the whole Dispose synchronously on the UI thread. The
            // calling thread then skips the else branch, so base.Dispose runs once, inside the
            // marshalled call.
            if (InvokeRequired)
            {
                Invoke(new DisposeDelegtae(Dispose), disposing);
            }
            // DO Dispose
            else
            {
                // Handler detachment and table release happen only on the first call. The
                // descriptor release and base.Dispose below sit outside this guard and run on
                // every call.
                if (!m_bDisposed)
                {
                    // Release Event Handlers
                    foreach (NodeElement node in nodeEltList)
                    {
                        // Each removal builds a new delegate for the same target and method.
                        // Delegate equality matches that against the subscription made in
                        // AddGroup, so the handler is detached.
                        node.OnNodeCleared -= new NodeElement.NodeCleared(nodeElement_OnNodeCleared);
                        node.OnNodeParameterAdded -= new NodeElement.NodeParameterAdded(nodeElement_OnNodeParameterAdded);
                        node.OnNodeParameterRemoved -= new NodeElement.NodeParameterRemoved(nodeElement_OnNodeParameterRemoved);
                        node.OnNodeSubNodeAdded -= new NodeElement.NodeSubNodeAdded(nodeElement_OnNodeSubNodeAdded);
                        node.OnNodeSubNodeRemoved -= new NodeElement.NodeSubNodeRemoved(nodeElement_OnNodeSubNodeRemoved);
                        node.OnNodeHideStatusChanged -= new NodeElement.NodeHideStatusChanged(nodeElement_OnNodeHideStatusChanged);
                        node.Release();
                    }
                    // Without a record id, GetLeafRecordList returns 0, so the loop starts at the
                    // first leaf record and visits every leaf record in the grid's record tree.
                    List<GridRecord> recordFilters = null;
                    int start = GetLeafRecordList(Table.Records, ref recordFilters);
                    for (int i = start; i < recordFilters.Count; i++)
                    {
                        GridRecord rec = recordFilters[i];
                        string recId = string.Empty;
                        // A record without primary keys produces an empty id, which is then passed
                        // to FindRow.
                        if (rec.PrimaryKeys.Length > 0)
                        {
                            recId = rec.PrimaryKeys[0].ToString();
                        }
                        // The cells are reached through the flat table row, which shares its
                        // RowCellDictionary with the matching leaf row
                        // (UpdateAfterAddFlatTableRows copies the reference).
                        DataRow r = m_flatTable.FindRow(recId);
                        if (r != null)
                        {
                            RowCellDictionary dict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                            // Only cells belonging to columns in the current visible order are
                            // released; cells of hidden columns are not touched here.
                            GridVisibleColumnDescriptorCollection columns = m_gridDescriptor.GetColumnsOrder();
                            for (int j = 0; j < columns.Count; j++)
                            {
                                if (dict.Dictionary.ContainsKey(columns[j].Name))
                                {
                                    dict.Dictionary[columns[j].Name].Release();
                                }
                            }
                        }
                    }
                    // Remove Event Handlers
                    RemoveTableEventHandlers();
                    // Free DataSoruces
                    ReleaseDataSourceTables();
                    // Free custom cell models
                    foreach (string id in m_customCellModels.Keys)
                    {
                        // Undoes RegisterCustomCellModel for every id it recorded.
                        TableModel.CellModels.Remove(id);
                    }
                    m_bDisposed = true;
                }
                // Runs on every Dispose call, outside the m_bDisposed guard.
                if (m_gridDescriptor != null)
                {
                    m_gridDescriptor.Release();
                }
                // Call overrided Dispose method
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces the default wheel scrolling: each wheel notification moves the top row by
        /// exactly one row, whatever the delta's size. For example, with TopRowIndex 10 and Delta
        /// +120 (wheel up), ScrollStep becomes -1 and row 9 becomes the top row.
        /// </summary>
        protected override void OnTableControlMouseWheel(GridTableControlMouseEventArgs e)
        {
            int ScrollStep = 1;
            if (e.Inner.Delta > 0)
            {
                ScrollStep = -ScrollStep;
            }
            e.TableControl.SetTopRow(e.TableControl.TopRowIndex + ScrollStep);
        }

        #region Properties

        #region Properties related to static search object
        /// <summary>
        /// Returns true if the grid has been built successfully
        /// </summary>
        public bool GridBuilt
        {
            get
            {
                bool bGridBuilt = false;
                // Requires all four tables, the hierarchy list, which only BuildDataSourceTables
                // creates, and a mode other than Uninitialized. Between ReleaseDataSourceTables
                // and the creation of new tables, this property reads false.
                if (m_rootTable != null && m_flatTable != null && m_nodeTable != null && m_leafTable != null &&
                    m_hierarchyLevelList != null && m_gridSetting != null &&
                    m_gridSetting.GridMode != eGridMode.Uninitialized)
                {
                    bGridBuilt = true;
                }
                return bGridBuilt;
            }
        }

        /// <summary>
        /// Returns true if tree can expand/collapse automatically
        /// </summary>
        public bool CanExpandAndCollapse
        {
            get
            {
                bool bCanExpandAndCollapse = false;
                // Expand and collapse are offered only in hierarchized mode, with group bars under
                // the selected data set, and with at least one first-level node that is not
                // filtered out.
                if (GridBuilt && m_gridSetting.GridMode == eGridMode.Hierarchized && hasGroupBars && IsThereVisibleNodeOnFirstLevel())
                {
                    bCanExpandAndCollapse = true;
                }
                return bCanExpandAndCollapse;
            }
        }

        /// <summary>
        /// Returns true if the grid can be searched
        /// </summary>
        public bool CanSearch
        {
            get
            {
                bool bCanSearch = false;
                // Searching needs nothing beyond a built grid.
                if (GridBuilt)
                {
                    bCanSearch = true;
                }
                return bCanSearch;
            }
        }

        /// <summary>
        /// Returns grid settings
        /// </summary>
        public PSGridSetting GridSetting
        {
            get { return m_gridSetting; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not used anymore
        /// Sets a style to a cell
        /// </summary>
        /// <param name="rowId">Cell row identifier</param>
        /// <param name="colId">Cell column identifier</param>
        /// <param name="style">Style definition</param>
        public void SetCellStyle(string rowId, string colId, StyleDefinitionSetting style)
        {

        }

        /// <summary>
        /// Gets configuration default readonly cell background color
        /// </summary>
        public Color DefaultReadonlyBackColor
        {
            get
            {
                // The 217,217,217 gray is returned only when no grid setting exists; otherwise the
                // setting's value is returned.
                Color defaultReadOnlyCellBackColor = System.Drawing.Color.FromArgb(217, 217, 217);
                if (m_gridSetting != null)
                {
                    defaultReadOnlyCellBackColor = m_gridSetting.DefaultReadonlyBackColor;
                }
                return defaultReadOnlyCellBackColor;
            }
        }

        /// <summary>
        /// Gets or sets all cells readonly background color
        /// </summary>
        public Color ReadOnlyCellBackColor
        {
            get 
            {
                // Same fallback as DefaultReadonlyBackColor. The setter below is ignored when
                // there is no grid setting.
                Color readOnlyCellBackColor = System.Drawing.Color.FromArgb(217, 217, 217);
                if (m_gridSetting != null)
                {
                    readOnlyCellBackColor = m_gridSetting.ReadOnlyCellBackColor; 
                }
                return readOnlyCellBackColor;
            }
            set 
            {
                if (m_gridSetting != null)
                {
                    m_gridSetting.ReadOnlyCellBackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets all columns readonly background color
        /// </summary>
        public Color ReadOnlyColumnBackColor
        {
            get 
            {
                // Same fallback gray as the cell color. Writes are dropped while m_gridSetting is
                // null.
                Color readOnlyColumnBackColor = System.Drawing.Color.FromArgb(217, 217, 217);
                if (m_gridSetting != null)
                {
                    readOnlyColumnBackColor = m_gridSetting.ReadOnlyColumnBackColor; 
                }
                return readOnlyColumnBackColor;
            }
            set 
            {
                if (m_gridSetting != null)
                {
                    m_gridSetting.ReadOnlyColumnBackColor = value;
                }
            }
        }

        public bool DoEventsEnabled
        {
            set
            {
                m_gridSetting.DoEventsEnabled = false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// change the ui culture for this control
        /// by reloading attribute values
        /// </summary>
        /// <param name="newCulture"></param>
        public void ChangeUICulture(CultureInfo newCulture)
        {
            // Nothing happens until the grid is built. The loop walks m_leafTable rather than the
            // flat table, so it reaches every parameter row that was built, including those
            // outside the selected data set.
            if (GridBuilt)
            {
                foreach (DataRow row in m_leafTable.InnerTable.Rows)
                {
                    RowCellDictionary dict = row["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                    if (dict != null)
                    {
                        foreach (CellElement cell in dict.Dictionary.Values)
                        {
                            // Each cell is asked to republish its value; the cell handlers
                            // registered in CreateRowCells receive whatever it raises.
                            cell.NotifyEditValueChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Suspend the layout logic for the method on which it is called
        /// </summary>
        public void SuspendUI()
        {
            // BeginInvoke returns at once, so off the UI thread the layout is suspended later,
            // when the UI thread processes the message.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(SuspendLayout));
            }
            else
            {
                SuspendLayout();
            }
        }

        /// <summary>
        /// Resume the layout logic for the method on which it is called
        /// </summary>
        public void ResumeUI()
        {
            // Re-enters ResumeUI itself, not just ResumeLayout, so the Invalidate below also runs
            // on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ResumeUI));
            }
            else
            {
                // perform layout logic
                ResumeLayout();
                // Passing true invalidates the child controls as well, so the table control
                // repaints after layout resumes.
                Invalidate(true);
            }
        }

        /// <summary>
        /// Sets Parameters Management configuration data for the extended grid
        /// </summary>
        /// <param name="paramManagerPort">Parameters management interface</param>
        /// Must be used in conjunction with a call to SelectDisplayedData method for correct result.
        public bool SetConfigurationPM(IParametersManagerPort paramManagerPort)
        {
            // Uses the model id "GridPM" as the default configuration model.
            return this.SetConfigurationPM(paramManagerPort, "GridPM");
        }

        /// <summary>
        /// Sets Parameters Management configuration data for the extended grid
        /// </summary>
        /// <param name="paramManagerPort">Parameters management interface</param>
        /// <param name="modelId">Model identifier in PM</param>
        /// Must be used in conjunction with a call to SelectDisplayedData method for correct result.
        public bool SetConfigurationPM(IParametersManagerPort paramManagerPort, string modelId)
        {
            bool bConfigPMUpdated = false;
            if (paramManagerPort != null)
            {
                // An unknown model id leaves the current configuration untouched and returns
                // false.
                IModel configPM = paramManagerPort.GetModel(modelId);
                if (configPM != null)
                {
                    // Reference comparison: passing the model already in use skips the rebuild but
                    // still returns true.
                    if (m_gridConfigPM != configPM)
                    {
                        m_gridConfigPM = configPM;
                        // The old setting contents are released before the new configuration is
                        // loaded into the same object. Then both tables and view are rebuilt. Each
                        // rebuild step returns early until the other model (and, for the view, a
                        // selected data set) is set, so the setters can be called in any order.
                        m_gridSetting.Release();
                        m_gridSetting.LoadConfiguration(m_gridConfigPM);
                        BuildDataSourceTables();
                        BuildGridView();
                    }
                    bConfigPMUpdated = true;
                }
            }
            return bConfigPMUpdated;
        }

        /// <summary>
        /// Sets Parameters Management data source for the extended grid
        /// </summary>
        /// <param name="paramManagerPort">Parameters management interface</param>
        /// <param name="modelId">Model identifier in PM</param>
        /// Must be used in conjunction with a call to SelectDisplayedData method for correct result.
        public bool SetDataSourcePM(IParametersManagerPort paramManagerPort, string modelId)
        {
            bool bDataSourcePMUpdated = false;
            if (paramManagerPort != null)
            {
                IModel dataSourcePM = paramManagerPort.GetModel(modelId);
                if (dataSourcePM != null)
                {
                    // As with the configuration, the same model object causes no rebuild but still
                    // counts as success.
                    if (m_dataSourcePM != dataSourcePM)
                    {
                        m_dataSourcePM = dataSourcePM;
                        BuildDataSourceTables();
                        BuildGridView();
                    }
                    bDataSourcePMUpdated = true;
                }
            }
            return bDataSourcePMUpdated;
        }

        /// <summary>
        /// Selects the data (group or configuration) to display, based on its identifier
        /// </summary>
        /// <param name="dataSetId">Group or configuration identifier</param>
        /// <returns>True if operation succeeded, false otherwise</returns>
        /// Must be used in conjunction with a call to either SetConfigurationPM or SetDataSourcePM for correct result.
        public bool SelectDisplayedData(string dataSetId)
        {
            // Selects without a label attribute.
            return this.SelectDisplayedData(dataSetId, null);
        }

        /// <summary>
        /// Selects the data (group or configuration) to display, based on its identifier
        /// </summary>
        /// <param name="dataSetId">Group or configuration identifier</param>
        /// <param name="attribLabel">Extended attribute for label display</param>
        /// <returns>True if operation succeeded, false otherwise</returns>
        /// Must be used in conjunction with a call to either SetConfigurationPM or SetDataSourcePM for correct result.
        public bool SelectDisplayedData(string dataSetId, IExtendedAttribute attribLabel)
        {
            bool bIsDataSetValid = false;
            // Data source PM must be set before setting a data set group to display
            if (m_dataSourcePM != null)
            {
                IElement dataSet = null;

                // The id is looked up as a group first and as a configuration second, so when both
                // exist under that id, the group is chosen.
                if (!string.IsNullOrEmpty(dataSetId))
                {
                    dataSet = m_dataSourcePM.GetGroup(dataSetId);
                    if (dataSet == null)
                    {
                        dataSet = m_dataSourcePM.GetConfiguration(dataSetId);
                    }
                }

                // Selecting root element
                if (dataSet == null)
                {
                    // A null, empty or unknown id selects the whole data-source model as the root,
                    // and the method still returns true. The view is rebuilt only when the root
                    // actually changes.
                    if (m_selectedDisplayedDataSet != m_dataSourcePM)
                    {
                        m_selectedDisplayedDataSet = m_dataSourcePM;
                        m_selectedDisplayedDataSetLabel = attribLabel;
                        BuildGridView();
                    }
                    bIsDataSetValid = true;
                }
                // Selecting element from data source
                else
                {
                    // Reselecting the same element does not rebuild the view.
                    if (m_selectedDisplayedDataSet != dataSet)
                    {
                        m_selectedDisplayedDataSet = dataSet;
                        m_selectedDisplayedDataSetLabel = attribLabel;
                        BuildGridView();
                    }
                    bIsDataSetValid = true;
                }
                // The label is stored again even when the selection did not change. A new label
                // for the same data set is therefore kept, but it is not applied to the root
                // NodeElement until the next BuildGridView.
                if (bIsDataSetValid)
                {
                    m_selectedDisplayedDataSetLabel = attribLabel;
                }
            }
            return bIsDataSetValid;
        }
        #endregion
        #region Callback

        #region TableModel event handler

        /// <summary>
        /// Matches the Image.GetThumbnailImageAbort signature; returning false tells thumbnail
        /// creation not to abort.
        /// </summary>
        private bool ExtPSGridGrouping_GetThumbnailImageAbort()
        {
            return false;
        }

        /// <summary>
        /// Callback when a cell to display needs a style
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters containing references to the row and column indexes of the cell to display</param>
        private void ExtPSGridGrouping_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            // Searching if the cell corresponds to a node
            NodeElement node = m_nodeTable.GetNode(e.TableCellIdentity, m_rootTable);
            // Node cells are tried first. Only when the cell identity matches no node row is it
            // looked up as a parameter cell of the flat table.
            if (node != null)
            {
                SetNodeStyle(node, e);
            }
            else
            {
                // Searching if the cell corresponds to an attribute that can be set in the right grid (as a ICustomGridCellValue object)
                DataRow CurrentRow;
                // Returns null for cells that belong to neither table, such as header cells; those
                // keep the grid's default style.
                CellElement CurrentAttributeCell = m_flatTable.GetCell(e.TableCellIdentity, out CurrentRow);
                if (CurrentAttributeCell != null)
                {
                    SetCellStyle(CurrentAttributeCell, CurrentRow, e);
                }
            }
        }

        /// <summary>
        /// Gets the corresponding cell ID
        /// </summary>
        /// <param name="tableCellIdentity"></param>
        /// <returns>the cell descriptor object</returns>
        public CellDescriptor GetCell(GridTableCellStyleInfoIdentity tableCellIdentity)
        {
            // Returns null for node cells and for any cell not backed by a CellElement of the flat
            // table.
            CellDescriptor cellDesc = null;
            DataRow dr = null;
            CellElement pCell = m_flatTable.GetCell(tableCellIdentity, out dr);
            if (pCell != null)
            {
                cellDesc = new CellDescriptor(pCell.RowId, pCell.ColId);
            }
            return cellDesc;
        }

        /// <summary>
        /// Callback when table control is ready to display a cell
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters containing references to the cell to prepare</param>
        private void ExtPSGridGrouping_TableControlPrepareViewStyleInfo(object sender, GridTableControlPrepareViewStyleInfoEventArgs e)
        {
            // If the right grids grouping view, border of the parameters table has to be managed depending 
            // of the cells position to prevent screen flickering when grouping changes
            if (e.TableControl.TableDescriptor.Name == "ExtPSGridGrouping_LeafTable" && m_gridSetting != null && m_gridSetting.GridMode == eGridMode.Hierarchized && m_gridSetting.ShowParameterTableBorders)
            {
                // Only the outer columns of the nested leaf table get borders. With 5 visible
                // columns, column 1 gets the left border and column 5 gets the right border, while
                // columns 2 to 4 are unchanged.
                if (e.Inner.ColIndex == 1)
                {
                    e.Inner.Style.Borders.Left = m_gridSetting.GridBorder;
                }
                else if (e.Inner.ColIndex == e.TableControl.TableDescriptor.VisibleColumns.Count)
                {
                    e.Inner.Style.Borders.Right = m_gridSetting.GridBorder;
                }
            }
        }

        /// <summary>
        /// Callback when a button into a grid's cell has been clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlCellButtonClicked(object sender, GridTableControlCellButtonClickedEventArgs e)
        {
            // Only node buttons are handled: clicking one toggles expansion of the node record in
            // that row.
            if (e.Inner.Button is NodeButtonStaticCellButton)
            {
                // DisplayElements is indexed by display row, so RowIndex maps directly to the
                // clicked element.
                Element Record = e.TableControl.Table.DisplayElements[e.Inner.RowIndex];
                if (e.TableControl.TableDescriptor.Name == "ExtPSGridGrouping_NodeTable" && Element.IsRecord(Record))
                {
                    global::Syncfusion.Grouping.Record NodeRecord = Element.GetRecord(Record);
                    NodeRecord.IsExpanded = !NodeRecord.IsExpanded;
                }
            }
        }

        /// <summary>
        /// Callback when displayed text of a record cell has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlDrawCellDisplayText(object sender, GridTableControlDrawCellDisplayTextEventArgs e)
        {
            // While a cell is not in edit, its text comes from CellElement.ToString rather than
            // from the bound row value. During editing, the grid's own text is left alone.
            GridTableCellStyleInfo TableCellStyle = e.Inner.Style as GridTableCellStyleInfo;
            DataRow CurrentRow;
            CellElement CurrentAttributeCell = m_flatTable.GetCell(TableCellStyle.TableCellIdentity, out CurrentRow);
            if (CurrentAttributeCell != null && !CurrentAttributeCell.IsEdited)
            {
                e.Inner.DisplayText = CurrentAttributeCell.ToString();
            }
        }

        /// <summary>
        /// Callback when a cell is going to be drawn
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlDrawCell(object sender, GridTableControlDrawCellEventArgs e)
        {
            GridTableCellStyleInfo TableCellStyle = e.Inner.Style as GridTableCellStyleInfo;
            DataRow CurrentRow;
            CellElement CurrentAttributeCell = m_flatTable.GetCell(TableCellStyle.TableCellIdentity, out CurrentRow);
            // For checkbox cells not in edit, the cell text is parsed with bool.TryParse, which
            // accepts "True" or "False" in any case. Unparsable text leaves the style's CellValue
            // unchanged.
            if (CurrentAttributeCell != null && !CurrentAttributeCell.IsEdited && e.Inner.Style.CellType == GridCellTypeName.CheckBox)
            {
                bool boolValue = false;
                if (bool.TryParse(CurrentAttributeCell.ToString(), out boolValue))
                {
                    e.Inner.Style.CellValue = boolValue;
                }
            }
        }

        /// <summary>
        /// Callback when a cell is actually getting into editing mode
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlCurrentCellStartEditing(object sender, GridTableControlCancelEventArgs e)
        {
            // Get the current cell begining editing state
            currentCellInEditing = m_flatTable.GetCell(e.TableControl, e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
            // Call the SetEditedState method
            if (currentCellInEditing != null && !currentCellInEditing.SetEditedState(true))
            {
                // If return value is false, cancel cell editing actually
                e.Inner.Cancel = true;
            }
        }

        /// <summary>
        /// Callback when a cell has finished its editing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlCurrentCellEditingComplete(object sender, GridTableControlEventArgs e)
        {
            // Ends the edited state of the cell captured when editing started.
            if (currentCellInEditing != null)
            {
                currentCellInEditing.SetEditedState(false);
            }
        }

        /// <summary>
        /// Checkbox clicks follow the same selection path as ordinary cell clicks.
        /// </summary>
        private void ExtPSGridGrouping_TableControlCheckBoxClick(object sender, GridTableControlCellClickEventArgs e)
        {
            ExtPSGridGrouping_TableControlCellClick(sender, e);
        }

        private void ExtPSGridGrouping_TableControlCellClick(object sender, GridTableControlCellClickEventArgs e)
        {
            // The modifier state is read once and handed to SelectCell, which uses it for Ctrl or
            // Shift selection.
            Keys ModifierKeys = Control.ModifierKeys;
            // Right button is handled too, needed to work with the builtin context menu
            if (e.Inner.MouseEventArgs.Button == MouseButtons.Left || e.Inner.MouseEventArgs.Button == MouseButtons.Right)
            {
                // Clicks on node rows or headers give no CellElement and do not change the
                // selection.
                CellElement cell = m_flatTable.GetCell(e.TableControl, e.Inner.RowIndex, e.Inner.ColIndex);
                if (cell != null)
                {
                    if (!cell.IsValid)
                    {
                        Focus();
                    }
                    // A right click on a cell that is already selected keeps the existing
                    // selection, so the context menu copy acts on all selected cells. A left click
                    // always goes through SelectCell.
                    if (!cell.IsSelected || (e.Inner.MouseEventArgs.Button == MouseButtons.Left))
                    {
                        // Takes the same lock that search, rebuilds and node event handlers use.
                        lock (this)
                        {
                            m_flatTable.SelectCell(new SelectedCellIdentity(e.TableControl, e.Inner.RowIndex, e.Inner.ColIndex, cell), ModifierKeys, m_gridSetting.MultiSelection);
                        }
                    }
                }
            }
        }
        #endregion
        #region Control event handler
        /// <summary>
        /// Callback when the control's font has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_FontChanged(object sender, EventArgs e)
        {
            // Changing grid default font according to new thumbnail font
            if (m_gridSetting != null && !Font.Equals(m_gridSetting.DefaultFont))
            {
                // Nothing is done when the font already equals the setting's default font. The
                // header bar height is recomputed before the styles are reapplied, and only once a
                // descriptor exists.
                m_gridSetting.DefaultFont = Font;
                if (m_gridDescriptor != null)
                {
                    m_gridDescriptor.UpdateGridHeaderBarHeight();
                    ApplyTableStyle();
                }
            }
        }

        /// <summary>
        /// Callback when the control's foreground color has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_ForeColorChanged(object sender, EventArgs e)
        {
            // Changing grid default color according to new thumbnail foreground color
            if (m_gridSetting != null)
            {
                // The text color is stored even without a descriptor, so a descriptor built later
                // picks it up through SetTableStyles.
                m_gridSetting.DefaultTextColor = ForeColor;
                if (m_gridDescriptor != null)
                {
                    m_gridDescriptor.SetTableStyles(m_gridSetting);
                }
            }
        }
        #endregion
        #region Data source tables

        /// <summary>
        /// Callback when a column in a datatable has been changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void m_flatTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // When the grid writes into the flat row while the matching cell is in edit, the value
            // is pushed into CellElement.EditValue. The inequality test avoids reassigning a value
            // the cell already holds, for instance when Cell_EditValueChanged writes the cell's
            // own value back into the row.
            RowCellDictionary dict = e.Row["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
            if (dict != null && dict.Dictionary.ContainsKey(e.Column.ColumnName))
            {
                CellElement cell = dict.Dictionary[e.Column.ColumnName];
                if (cell.IsEdited && cell.EditValue != e.ProposedValue.ToString())
                {
                    cell.EditValue = e.ProposedValue.ToString();
                }
            }
        }
        #endregion
        #region Editor events

        /// <summary>
        /// Callback when the copy item of the context menu is clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void m_copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through the table model's copy, which raises ClipboardCopy and so reaches
            // TableModel_ClipboardCopy.
            TableModel.CutPaste.Copy();
        }

        /// <summary>
        /// Handles keydown on table control
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void ExtPSGridGrouping_TableControlKeyDown(object sender, GridTableControlKeyEventArgs e)
        {
            // Ctrl+C copies through the table model, Ctrl+X and Ctrl+V are marked handled without
            // any action, and Ctrl+A selects cells. Other keys pass through untouched.
            if (e.Inner.Control)
            {
                if (e.Inner.KeyCode == Keys.C)
                {
                    TableModel.CutPaste.Copy();
                    e.Inner.Handled = true;
                }
                else if (e.Inner.KeyCode == Keys.X || e.Inner.KeyCode == Keys.V)
                {
                    e.Inner.Handled = true;
                }
                else if (e.Inner.KeyCode == Keys.A)
                {
                    List<GridRecord> recordFilters = null;
                    // With no record id, start is 0, so every leaf record in the grid's record
                    // tree is visited.
                    int start = this.GetLeafRecordList(Table.Records, ref recordFilters);

                    GridVisibleColumnDescriptorCollection columns = m_gridDescriptor.GetColumnsOrder();
                    int startColIndex = 0;
                    int endColIndex = columns.Count;
                    for (int i = start; i < recordFilters.Count; i++)
                    {
                        GridRecord rec = recordFilters[i];
                        string recId = string.Empty;
                        if (rec.PrimaryKeys.Length > 0)
                        {
                            recId = rec.PrimaryKeys[0].ToString();
                        }
                        DataRow r = m_flatTable.FindRow(recId);
                        if (r != null)
                        {
                            RowCellDictionary dict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                            for (int j = startColIndex; j < endColIndex; j++)
                            {
                                if (dict.Dictionary.ContainsKey(columns[j].Name))
                                {
                                    CellElement cell = dict.Dictionary[columns[j].Name];
                                    if (!cell.IsSelected)
                                    {
                                        // Keys.Control adds to the existing selection, and
                                        // multi-selection is forced to true here whatever the grid
                                        // setting says.
                                        m_flatTable.SelectCell(new SelectedCellIdentity(cell), Keys.Control, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback when the table model copies the selected cells to the clipboard
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void TableModel_ClipboardCopy(object sender, GridCutPasteEventArgs e)
        {
            // Two passes over the leaf records. The first finds the leftmost and rightmost visible
            // column index holding a selected cell. The second writes a tab-separated block
            // limited to those columns, with one CRLF-terminated line for each record that has a
            // selected cell.
            List<GridRecord> recordFilters = null;
            int start = this.GetLeafRecordList(Table.Records, ref recordFilters);
            GridVisibleColumnDescriptorCollection columns = m_gridDescriptor.GetColumnsOrder();
            if (m_flatTable.SelectedCellRange.Count > 0)
            {
                // The bounds start inverted, so the first selected cell found narrows them. For
                // example, with columns A,B,C,D, B and C selected in one row and C in another, the
                // block spans indexes 1 to 2.
                int startColIndex = columns.Count;
                int endColIndex = 0;
                string clipboardText = string.Empty;
                for (int i = start; i < recordFilters.Count; i++)
                {
                    GridRecord rec = recordFilters[i];
                    string recId = string.Empty;
                    if (rec.PrimaryKeys.Length > 0)
                    {
                        recId = rec.PrimaryKeys[0].ToString();
                    }
                    DataRow r = m_flatTable.FindRow(recId);
                    if (r != null)
                    {
                        RowCellDictionary dict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        for (int j = 0; j < columns.Count; j++)
                        {
                            if (dict.Dictionary.ContainsKey(columns[j].Name) && dict.Dictionary[columns[j].Name].IsSelected)
                            {
                                if (startColIndex > j)
                                {
                                    startColIndex = j;
                                }
                                if (endColIndex < j)
                                {
                                    endColIndex = j;
                                }
                            }
                        }
                    }
                }
                for (int i = start; i < recordFilters.Count; i++)
                {
                    GridRecord rec = recordFilters[i];
                    string recId = string.Empty;
                    if (rec.PrimaryKeys.Length > 0)
                    {
                        recId = rec.PrimaryKeys[0].ToString();
                    }
                    DataRow r = m_flatTable.FindRow(recId);
                    if (r != null)
                    {
                        bool bRecordSelected = false;
                        RowCellDictionary dict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        // Unselected cells inside the span still receive their tab, which keeps
                        // the columns aligned. Continuing the example, a row with only C selected
                        // is written as "\tc\r\n".
                        for (int j = startColIndex; j <= endColIndex; j++)
                        {
                            if (dict.Dictionary.ContainsKey(columns[j].Name))
                            {
                                CellElement cell = dict.Dictionary[columns[j].Name];
                                if (cell.IsSelected)
                                {
                                    bRecordSelected = true;
                                    // Unstyled cells contribute their display value and
                                    // bitmap-styled cells contribute their bitmap path; any other
                                    // style adds nothing apart from its separators.
                                    if (cell.DefaultStyleType == StyleDefinitionSetting.eStyleType.NoStyle)
                                    {
                                        clipboardText += cell.DisplayValue;
                                    }
                                    else if (cell.DefaultStyleType == StyleDefinitionSetting.eStyleType.BmpStyle && cell.Style != null)
                                    {
                                        clipboardText += cell.Style.BitmapPath;
                                    }
                                }
                                if (j < endColIndex)
                                {
                                    clipboardText += "\t";
                                }
                                else if (bRecordSelected)
                                {
                                    clipboardText += "\r\n";
                                }
                                else
                                {
                                    // A record with no selected cell in the span has added only
                                    // separators, and they are cut off again. Over indexes 1 to 2,
                                    // that row added one tab, and (2 - 1) * 1 = 1 character is
                                    // removed. This assumes the row has cells for every column in
                                    // the span.
                                    clipboardText = clipboardText.Substring(0, clipboardText.Length - (endColIndex - startColIndex) * "\t".Length);
                                }
                            }
                        }
                    }
                }

                DataObject dataObj = new DataObject(clipboardText);
                // The true argument keeps the text on the clipboard after the application exits.
                Clipboard.SetDataObject(dataObj, true);
                // Marking the event handled stops the grid from running its own copy on top of
                // this text.
                e.Handled = true;
            }
        }
        #endregion
        #region Grid setting event handler

        /// <summary>
        /// Callback when extended grid setting changed
        /// </summary>
        /// <param name="oldMode">Previous grid mode</param>
        /// <param name="newMode">New grid mode</param>
        private void m_gridSetting_GridModeChanged(eGridMode oldMode, eGridMode newMode)
        {
            // A mode change alters what DataSource is bound to and which source lists are
            // registered, so the tables and the view are rebuilt.
            BuildDataSourceTables();
            BuildGridView();
        }
        #endregion
        #region Cell events

        /// <summary>
        /// Callback when a cell state changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        void Cell_BeforeStateTransition(object sender, StateTransitionEventArgs e)
        {
            // Flags the case of a cell in edit that is about to become read-only, for example when
            // its data changes elsewhere while the user is typing.
            bool cellContentEdited = false;
            // Detecting the case when an edited cell should change state from CSEdited to CSReadOnly
            if (e.CellState == CellStates.CSReadOnly && e.StateValue == true && (e.CellCurrentState & CellStates.CSEdited) == CellStates.CSEdited)
            {
                cellContentEdited = true;
            }

            if (InvokeRequired)
            {
                // The cell's flag is raised on the calling thread before the synchronous Invoke,
                // so the cell already knows a cancel is pending while the UI thread handles it.
                if (cellContentEdited)
                {
                    if (sender is CellElement)
                    {
                        ((CellElement)sender).IsCancelEditInvoked = true;
                    }
                }
                Invoke(new InvokeCellBeforeStateTransition(Cell_BeforeStateTransition), sender, e);
            }
            else
            {
                if (cellContentEdited)
                {
                    // Cancel the cell edition as the user is typing into it
                    if (sender is CellElement)
                    {
                        CellElement cell = sender as CellElement;
                        // Discards what was typed and clears the current element so the grid does
                        // not keep an editor open on a cell that is now read-only. The flag is
                        // then lowered.
                        CancelEdit();
                        Table.CurrentElement = null;
                        cell.IsCancelEditInvoked = false;
                    }
                }
                // Subscribers always receive the event on the UI thread.
                if (OnBeforeStateTransition != null)
                {
                    OnBeforeStateTransition(sender, e);
                }
            }
        }

        /// <summary>
        /// Callback when a cell state has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        void Cell_AfterStateTransition(object sender, StateTransitionEventArgs e)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the caller until the subscribers have run on the UI thread.
                Invoke(new InvokeCellAfterStateTransition(Cell_AfterStateTransition), sender, e);
            }
            else
            {
                if (OnAfterStateTransition != null)
                {
                    OnAfterStateTransition(sender, e);
                }
            }
        }

        /// <summary>
        /// Callback when a cell value has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        void Cell_EditValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // Unlike the state transitions, value changes are posted with BeginInvoke, so the
                // raising thread does not wait for the row update.
                BeginInvoke(new InvokeCellEditValueChanged(Cell_EditValueChanged), sender, e);
            }
            else
            {
                // Before the control's handle exists, updates are skipped; CreateRowCells has
                // already placed the initial values in the row.
                if (Created)
                {
                    try
                    {
                        // Parameters outside the selected data set have no flat row, so their
                        // changes are ignored. A NullReferenceException, for instance when
                        // m_flatTable has been set to null by ReleaseDataSourceTables, is
                        // swallowed.
                        DataRow dataRow = m_flatTable.FindRow(e.RowId);
                        if (dataRow != null)
                        {
                            dataRow[e.ColId] = e.Value;
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Callback when a parameter hide row state has changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        void Cell_HideRowChanged(object sender, HideRowChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeHideRowChanged(Cell_HideRowChanged), sender, e);
            }
            else
            {
                // Passing a null row marks an initial call: ProcessHideRow looks the row up itself
                // and then reruns the cascade that hides empty nodes.
                if (Created && GridBuilt)
                {
                    ProcessHideRow(e.RowId, null);
                }
            }
        }
        #endregion
        #region Node events

        /// <summary>
        /// Callback when configuration is cleared
        /// </summary>
        /// <param name="node">Concerned node</param>
        void nodeElement_OnNodeCleared(IElement node)
        {
            // Every node handler reposts itself with BeginInvoke and then does its table work
            // under the control lock.
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeCleared(nodeElement_OnNodeCleared), node);
            }
            else
            {
                lock (this)
                {
                    // ClearNode removes the node and leaf rows whose parent id is this path, and
                    // UpdateGrid then drops their flat rows and refreshes the descriptor.
                    string id = HierarchyLevelList._GetGroupAbsolutePath(node.Id, node.Parent.Path);
                    ClearNode(id);
                    UpdateGrid(id);
                }
            }
        }

        /// <summary>
        /// Callback when a new parameter has to be added to configuration
        /// </summary>
        /// <param name="node">Concerned node</param>
        /// <param name="parameter">Parameter to add</param>
        void nodeElement_OnNodeParameterAdded(IElement node, IParameter parameter)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeParameterAdded(nodeElement_OnNodeParameterAdded), node, parameter);
            }
            else
            {
                lock (this)
                {
                    // The new leaf row reaches the flat table only if UpdateGrid finds it under
                    // the current root. The cascade afterwards updates the visibility of the node
                    // that changed.
                    string id = AddParameter(parameter, node.Path);
                    UpdateGrid(id);
                    HideNodeWithNoChild(node);
                }
            }
        }

        /// <summary>
        /// Callback when a new parameter has to be removed from configuration
        /// </summary>
        /// <param name="node">Concerned node</param>
        /// <param name="parameter">Parameter to remove</param>
        void nodeElement_OnNodeParameterRemoved(IElement node, IParameter parameter)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeParameterRemoved(nodeElement_OnNodeParameterRemoved), node, parameter);
            }
            else
            {
                lock (this)
                {
                    // Removes the leaf row; UpdateGrid then sees the flat row without a leaf row
                    // and removes it.
                    string id = RemoveParameter(parameter, node.Path);
                    UpdateGrid(id);
                    HideNodeWithNoChild(node);
                }
            }
        }

        /// <summary>
        /// Callback when a new subnode has to be added to configuration
        /// </summary>
        /// <param name="node">Concerned node</param>
        /// <param name="subNode">SubNode to add</param>
        void nodeElement_OnNodeSubNodeAdded(IElement node, IElement subNode)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeSubNodeAdded(nodeElement_OnNodeSubNodeAdded), node, subNode);
            }
            else
            {
                lock (this)
                {
                    // A subnode that is neither a group nor a configuration leaves id empty.
                    // UpdateFlatTable then skips its early exit and compares the whole flat table
                    // against the leaf table.
                    string id = string.Empty;
                    if (subNode is IGroup)
                    {
                        IGroup group = subNode as IGroup;
                        id = AddGroup(group, node.Path);
                    }
                    else if (subNode is IConfiguration)
                    {
                        IConfiguration config = subNode as IConfiguration;
                        id = AddConfiguration(config, node.Path);
                    }
                    UpdateGrid(id);
                    HideNodeWithNoChild(node);
                }
            }
        }

        /// <summary>
        /// Callback when a subnode has to be removed from configuration
        /// </summary>
        /// <param name="node">Concerned node</param>
        /// <param name="subNode">SubNode to remove</param>
        void nodeElement_OnNodeSubNodeRemoved(IElement node, IElement subNode)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeSubNodeRemoved(nodeElement_OnNodeSubNodeRemoved), node, subNode);
            }
            else
            {
                lock (this)
                {
                    string id = string.Empty;
                    if (subNode is IGroup)
                    {
                        IGroup group = subNode as IGroup;
                        id = RemoveGroup(group, node.Path);
                    }
                    else if (subNode is IConfiguration)
                    {
                        IConfiguration config = subNode as IConfiguration;
                        id = RemoveConfiguration(config, node.Path);
                    }
                    UpdateGrid(id);
                    HideNodeWithNoChild(node);
                }
            }
        }

        /// <summary>
        /// Only groups and configurations react. A hidden status adds a filter on the node's path.
        /// A visible status goes through HideNodeWithNoChild, which acts only while
        /// hideNodeWithNoChild is set.
        /// </summary>
        void nodeElement_OnNodeHideStatusChanged(IElement node, IAttribute hiddenStatus)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new InvokeOnNodeToHide(nodeElement_OnNodeHideStatusChanged), node, hiddenStatus);
            }
            else
            {
                lock (this)
                {
                    // Apply hide status on Groups and Configurations (parameters not concerned)
                    if ((node is IGroup) || (node is IConfiguration))
                    {
                        if (hiddenStatus.AsBoolean())
                        {
                            HideNode(node.Path);
                        }
                        else
                        {
                            HideNodeWithNoChild(node);
                        }
                    }
                }
            }
        }
        #endregion

        #region HideAll Nodes & Rows

        /// <summary>
        /// Escapes a value placed between quotes in a DataTable filter expression
        /// </summary>
        /// <param name="value">Value to escape</param>
        /// <returns>Escaped value</returns>
        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes so the value can sit between quotes in a DataTable.Select
            // expression; for example a'b becomes a''b. Null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Hides a node by adding a NotEquals filter on its item id to the node record filters.
        /// IsRecordFiltered stops the same id from being filtered twice.
        /// </summary>
        public void HideNode(RowDescriptor nodeDesc)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection nodeFilters = m_gridDescriptor.GetNodeRecordFilters();
                if (m_nodeTable.ContainsRow(nodeDesc.Id))
                {
                    RecordFilterDescriptor desc;
                    if (!IsRecordFiltered(nodeFilters, nodeDesc.Id, out desc))
                    {
                        nodeFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, nodeDesc.Id);
                        m_gridDescriptor.SetNodeRecordFilters(nodeFilters);
                    }
                }
            }
        }

        public void HideNode(string nodeName)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection nodeFilters = m_gridDescriptor.GetNodeRecordFilters();
                // Despite the parameter name, rows are matched on the item id (the node path), and
                // the filters are written back once after the loop.
                DataRow[] rowList = m_nodeTable.InnerTable.Select(string.Format("ExtPSGridGrouping_ItemId = '{0}'", EscapeFilterValue(nodeName)));
                foreach (DataRow r in rowList)
                {
                    RecordFilterDescriptor desc;
                    if (!IsRecordFiltered(nodeFilters, (string)r["ExtPSGridGrouping_ItemId"], out desc))
                    {
                        nodeFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, r["ExtPSGridGrouping_ItemId"]);
                    }
                }
                m_gridDescriptor.SetNodeRecordFilters(nodeFilters);
            }
        }

        /// <summary>
        /// Removes the first filter on this item id. The collection is written back even if no
        /// filter matched.
        /// </summary>
        public void ShowNode(RowDescriptor nodeDesc)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection nodeFilters = m_gridDescriptor.GetNodeRecordFilters();
                if (m_nodeTable.ContainsRow(nodeDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    if (IsRecordFiltered(nodeFilters, nodeDesc.Id, out filter))
                    {
                        nodeFilters.Remove(filter);
                    }
                    m_gridDescriptor.SetNodeRecordFilters(nodeFilters);
                }
            }
        }

        public void ShowNode(string nodeName)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection nodeFilters = m_gridDescriptor.GetNodeRecordFilters();
                RecordFilterDescriptorCollection filtersToRemove = new RecordFilterDescriptorCollection();
                DataRow[] rowList = m_nodeTable.InnerTable.Select(string.Format("ExtPSGridGrouping_ItemId = '{0}'", EscapeFilterValue(nodeName)));
                // Removals are collected first and applied after the enumeration ends. Adding to
                // the dictionary assumes item ids are unique among the selected rows.
                Dictionary<string, DataRow> tempDict = new Dictionary<string, DataRow>();
                foreach (DataRow r in rowList)
                {
                    tempDict.Add(r["ExtPSGridGrouping_ItemId"] as string, r);
                }
                foreach (RecordFilterDescriptor filter in nodeFilters)
                {
                    // A filter counts as a node filter when its name is the item id column; its
                    // first condition's CompareText holds the hidden id.
                    if ((filter.Name == "ExtPSGridGrouping_ItemId") && (filter.Conditions.Count > 0) && (tempDict.ContainsKey(filter.Conditions[0].CompareText)))
                    {
                        filtersToRemove.Add(filter);
                    }
                }
                foreach (RecordFilterDescriptor filter in filtersToRemove)
                {
                    nodeFilters.Remove(filter);
                }
                m_gridDescriptor.SetNodeRecordFilters(nodeFilters);
            }
        }

        public void ShowAllNodes()
        {
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection nodeFilters = m_gridDescriptor.GetNodeRecordFilters();
                // While loop used because some identical filters can be added sometimes when calling HideNode and ShowNode
                while (nodeFilters.Contains("ExtPSGridGrouping_ItemId"))
                {
                    nodeFilters.Remove("ExtPSGridGrouping_ItemId");
                }
                m_gridDescriptor.SetNodeRecordFilters(nodeFilters);
            }
        }

        /// <summary>
        /// Rebuilds the hidden node list from the item-id filters. Filters on other columns, such
        /// as those from SetColumnFilters, are left out.
        /// </summary>
        public RowDescriptorCollection GetHiddenNodes()
        {
            RowDescriptorCollection rows = new RowDescriptorCollection();
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection filters = m_gridDescriptor.GetNodeRecordFilters();
                foreach (RecordFilterDescriptor filter in filters)
                {
                    if ((filter.Name == "ExtPSGridGrouping_ItemId") && (filter.Conditions.Count > 0))
                    {
                        rows.Add(new RowDescriptor((string)filter.Conditions[0].CompareText));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Check each node : if filled with only hidden parameters or no child => hide
        /// </summary>
        /// <param name="node"></param>
        void HideNodeWithNoChild(IElement node)
        {
            // Does nothing when hideNodeWithNoChild is false, or when the element is neither a
            // group nor a configuration.
            if (hideNodeWithNoChild && node is IGroup)
            {
                HideNodeWithNoChild(node as IGroup);
            }
            else if (hideNodeWithNoChild && node is IConfiguration)
            {
                HideNodeWithNoChild(node as IConfiguration);
            }
        }

        /// <summary>
        /// Check if there is at least one node visible in first level to know if we can expand and collapse it
        /// </summary>
        /// <returns></returns>
        private bool IsThereVisibleNodeOnFirstLevel()
        {
            // Looks for a node row whose element is a direct subgroup or subconfiguration of the
            // selected data set and whose id is not filtered. It checks the leaf record filters
            // from GetRecordFilters, not the node filters.
            bool res = false;
            if (m_gridDescriptor != null && m_selectedDisplayedDataSet != null)
            {
                RecordFilterDescriptorCollection groupsFilters = m_gridDescriptor.GetRecordFilters();
                RecordFilterDescriptor filter;
                if (m_selectedDisplayedDataSet is IGroup)
                {
                    foreach (DataRow dataRow in m_nodeTable.InnerTable.Rows)
                    {
                        NodeElement nodeElt = dataRow["ExtPSGridGrouping_NodeElement"] as NodeElement;
                        if (nodeElt != null)
                        {
                            if (((IGroup)m_selectedDisplayedDataSet).GetSubgroup(nodeElt.ElementId) != null)
                            {
                                if (!IsRecordFiltered(groupsFilters, nodeElt.Id, out filter))
                                {
                                    res = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (m_selectedDisplayedDataSet is IConfiguration)
                {
                    foreach (DataRow dataRow in m_nodeTable.InnerTable.Rows)
                    {
                        NodeElement nodeElt = dataRow["ExtPSGridGrouping_NodeElement"] as NodeElement;
                        if (nodeElt != null)
                        {
                            if (((IConfiguration)m_selectedDisplayedDataSet).GetSubConfiguration(nodeElt.ElementId) != null)
                            {
                                if (!IsRecordFiltered(groupsFilters, nodeElt.Id, out filter))
                                {
                                    res = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Hide group and all child groups with no showed parameters to edit and no child (in cascade)
        /// </summary>
        /// <param name="group"></param>
        /// <returns>the group must be hidden</returns>
        bool HideNodeWithNoChild(IGroup group)
        {
            // A group explicitly marked hidden returns false without touching any filter, so its
            // parent treats it as having content.
            IAttribute hideGroupAttr = group.GetAttribute("HideGroupStatus");
            if (hideGroupAttr != null && hideGroupAttr.AsBoolean())
            {
                return false;
            }

            IList<IGroup> allSubgroups = group.GetSubgroups();
            IList<IParameter> allParameters = group.GetParameters();

            // hasParameter stays true only if GetParameterHiddenStatus finds a parameter whose
            // configured attribute reads false. When no column names a hide-row element, that call
            // returns false, so parameters then never keep a group visible.
            bool hasParameter = allParameters.Count > 0;
            bool childNode = allSubgroups.Count > 0;

            if (hasParameter)
            {
                 hasParameter = hasParameter && GetParameterHiddenStatus(allParameters);
            }

            // There is no parameters and no child remaining
            bool hideNode = false;
            // A group with no subgroups and no counted parameter is hidden straight away.
            if (!childNode && !hasParameter)
            {
                hideNode = true;
            }
            else
            {
                if (hasParameter)
                {
                    // With counted parameters, the node row is looked up by path, and the group is
                    // shown only when exactly one row matches and that node is not flagged hidden
                    // itself.
                    DataRow[] node = m_nodeTable.InnerTable.Select(string.Format("ExtPSGridGrouping_ItemId = '{0}'", EscapeFilterValue(group.Path)));
                    if (node.Length == 1)
                    {
                        NodeElement nodeElt = node[0]["ExtPSGridGrouping_NodeElement"] as NodeElement;
                        if (!nodeElt.HideNodeStatus)
                        {
                            ShowNode(group.Path);
                        }
                    }
                }
                // The recursion runs for every subgroup, because res is computed before the &&
                // with noChild, so every descendant's filter is updated. noChild stays true only
                // when each subgroup reports hidden.
                bool noChild = true;
                // Check child
                foreach (IGroup subgroup in allSubgroups)
                {
                    bool res = HideNodeWithNoChild(subgroup);
                    noChild = noChild && res;
                }

                // Example: subgroup S1 is empty and returns true, while S2 has a counted parameter
                // and returns false. noChild becomes false, so the parent is shown.
                if (noChild && !hasParameter)
                {
                    hideNode = true;
                }
                else
                {
                    ShowNode(group.Path);
                }
            }
            if (hideNode)
            {
                HideNode(group.Path);
            }

            // Returns true when this group ended up hidden, which the caller folds into its own
            // noChild.
            return hideNode;
        }

        /// <summary>
        /// The first column setting naming a hide-row element decides the lookup. An Attribute type
        /// reads the parameter's attribute directly, while a Property type reads that property of
        /// the attribute named by EditParamAttribName.
        /// </summary>
        bool GetParameterHiddenStatus(IList<IParameter> parameters)
        {
            bool hideRow = false;
            ExtGUILibrary.Common.eElementType elementType = ExtGUILibrary.Common.eElementType.Property;
            IAttribute tmpAttr = null;
            foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
            {
                attrName = column.HideRowElementName;
                if (!string.IsNullOrEmpty(attrName))
                {
                    elementType = column.HideRowElementType;
                    if (elementType == ExtGUILibrary.Common.eElementType.Property)
                    {
                        editAttrName = column.EditParamAttribName;
                    }
                    break;
                }
            }
            foreach (IParameter parameter in parameters)
            {
                if (elementType == ExtGUILibrary.Common.eElementType.Attribute && !string.IsNullOrEmpty(attrName))
                {
                    tmpAttr = parameter.GetAttribute(attrName);
                }
                else if (elementType == ExtGUILibrary.Common.eElementType.Property && !string.IsNullOrEmpty(attrName) && !string.IsNullOrEmpty(editAttrName))
                {
                    tmpAttr = parameter.GetAttribute(editAttrName).GetProperty(attrName);
                }
                if (tmpAttr != null)
                {
                    // The scan stops at the first attribute that reads false. For example,
                    // attributes true, false, true stop at the second parameter and return true.
                    // Parameters without the attribute are skipped.
                    hideRow |= !tmpAttr.AsBoolean();
                    if (hideRow)
                    {
                        break;
                    }
                }
            }
            return hideRow;
        }

        /// <summary>
        /// Same comportement than the other method but with configuration and parameters
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        bool HideNodeWithNoChild(IConfiguration configuration)
        {
            // Same cascade as the group overload over subconfigurations, except that there is no
            // HideGroupStatus check first.
            IList<IConfiguration> subConfigurations = configuration.GetSubConfigurations();
            IList<IParameter> parameters = configuration.GetParameters();

            bool hasParameters = parameters.Count > 0;
            bool childConfigurations = subConfigurations.Count > 0;

            if (hasParameters)
            {
                hasParameters = hasParameters && GetParameterHiddenStatus(parameters);
            }

            // There is no parameters and no child remaining
            bool hideNode = false;
            // A configuration with no subconfigurations and no counted parameter is hidden.
            if (!childConfigurations && !hasParameters)
            {
                hideNode = true;
            }
            else
            {
                if (hasParameters)
                {
                    DataRow[] node = m_nodeTable.InnerTable.Select(string.Format("ExtPSGridGrouping_ItemId = '{0}'", EscapeFilterValue(configuration.Path)));
                    if (node.Length == 1)
                    {
                        NodeElement nodeElt = node[0]["ExtPSGridGrouping_NodeElement"] as NodeElement;
                        if (!nodeElt.HideNodeStatus)
                        {
                            ShowNode(configuration.Path);
                        }
                    }
                }
                bool noChild = true;
                // Check child
                foreach (IConfiguration subConfiguration in subConfigurations)
                {
                    // As with groups, every subconfiguration is evaluated before its result is
                    // folded in.
                    bool res = HideNodeWithNoChild(subConfiguration);
                    noChild = noChild && res;
                }

                if (noChild && !hasParameters)
                {
                    hideNode = true;
                }
                else
                {
                    ShowNode(configuration.Path);
                }
            }
            if (hideNode)
            {
                HideNode(configuration.Path);
            }

            return hideNode;
        }

        /// <summary>
        /// Filters the row out of the leaf records, but only when the flat table actually contains
        /// it, so rows outside the selected data set are ignored.
        /// </summary>
        public void HideRow(RowDescriptor rowDesc)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection rowFilters = m_gridDescriptor.GetRecordFilters();
                if (m_flatTable.ContainsRow(rowDesc.Id))
                {
                    RecordFilterDescriptor desc;
                    if (!IsRecordFiltered(rowFilters, rowDesc.Id, out desc))
                    {
                        rowFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, rowDesc.Id);
                        m_gridDescriptor.SetRecordFilters(rowFilters);
                    }
                }
            }
        }

        public void HideRow(string rowName)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection rowFilters = m_gridDescriptor.GetRecordFilters();
                // Matches the row name column, which holds the parameter id. Every parameter with
                // that id is hidden, even when several groups contain one.
                DataRow[] rowList = m_flatTable.InnerTable.Select(string.Format("ExtPSGridGrouping_Name = '{0}'", EscapeFilterValue(rowName)));
                foreach (DataRow r in rowList)
                {
                    RecordFilterDescriptor desc;
                    if (!IsRecordFiltered(rowFilters, (string)r["ExtPSGridGrouping_ItemId"], out desc))
                    {
                        rowFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, r["ExtPSGridGrouping_ItemId"]);
                    }
                }
                m_gridDescriptor.SetRecordFilters(rowFilters);
            }
        }

        public void ShowRow(RowDescriptor rowDesc)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection rowFilters = m_gridDescriptor.GetRecordFilters();
                // Only the first filter found for the id is removed.
                if (m_flatTable.ContainsRow(rowDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    if (IsRecordFiltered(rowFilters, rowDesc.Id, out filter))
                    {
                        rowFilters.Remove(filter);
                    }
                    m_gridDescriptor.SetRecordFilters(rowFilters);
                }
            }
        }

        public void ShowRow(string rowName)
        {
            if (m_flatTable != null && m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection rowFilters = m_gridDescriptor.GetRecordFilters();
                RecordFilterDescriptorCollection filtersToRemove = new RecordFilterDescriptorCollection();
                // Removals are gathered first and applied after enumerating the filters. Item ids
                // of rows with this name must be unique for the dictionary.
                DataRow[] rowList = m_flatTable.InnerTable.Select(string.Format("ExtPSGridGrouping_Name = '{0}'", EscapeFilterValue(rowName)));
                Dictionary<string, DataRow> tempDict = new Dictionary<string, DataRow>();
                foreach (DataRow r in rowList)
                {
                    tempDict.Add(r["ExtPSGridGrouping_ItemId"] as string, r);
                }
                foreach (RecordFilterDescriptor filter in rowFilters)
                {
                    if ((filter.Name == "ExtPSGridGrouping_ItemId") && (filter.Conditions.Count > 0) && (tempDict.ContainsKey(filter.Conditions[0].CompareText)))
                    {
                        filtersToRemove.Add(filter);
                    }
                }
                foreach (RecordFilterDescriptor filter in filtersToRemove)
                {
                    rowFilters.Remove(filter);
                }
                m_gridDescriptor.SetRecordFilters(rowFilters);
            }
        }

        /// <summary>
        /// Lists the ids held by the item-id filters on leaf records; filters on other columns are
        /// left out.
        /// </summary>
        public RowDescriptorCollection GetHiddenRows()
        {
            RowDescriptorCollection rows = new RowDescriptorCollection();
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection filters = m_gridDescriptor.GetRecordFilters();
                foreach (RecordFilterDescriptor filter in filters)
                {
                    if ((filter.Name == "ExtPSGridGrouping_ItemId") && (filter.Conditions.Count > 0))
                    {
                        rows.Add(new RowDescriptor((string)filter.Conditions[0].CompareText));
                    }
                }
            }
            return rows;
        }
        #endregion
        #region Colum methods
        /// <summary>
        /// Lists every configured column, including hidden ones, in configuration order.
        /// </summary>
        public ColumnDescriptorCollection GetColumns()
        {
            ColumnDescriptorCollection columns = new ColumnDescriptorCollection();
            if (m_gridSetting != null)
            {
                foreach (ColumnSetting setting in m_gridSetting.ColumnSettings)
                {
                    columns.Add(new ColumnDescriptor(setting.Id, setting.Label));
                }
            }
            return columns;
        }

        /// <summary>
        /// Follows the descriptor's visible order. Visible columns without a matching setting are
        /// skipped.
        /// </summary>
        public ColumnDescriptorCollection GetColumnOrder()
        {
            ColumnDescriptorCollection columns = new ColumnDescriptorCollection();
            if (m_gridDescriptor != null)
            {
                foreach (GridVisibleColumnDescriptor col in m_gridDescriptor.GetColumnsOrder())
                {
                    ColumnSetting colSetting = m_gridSetting.GetColumnSetting(col.Name);
                    if (colSetting != null)
                    {
                        columns.Add(new ColumnDescriptor(colSetting.Id, colSetting.Label, colSetting.Searchable));
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Unknown ids are dropped. Columns missing from the list disappear from the visible order,
        /// but their Hidden flag is not changed.
        /// </summary>
        public void SetColumnOrder(ColumnDescriptorCollection columnOrder)
        {
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                if (columnOrder != null)
                {
                    GridVisibleColumnDescriptorCollection cols = new GridVisibleColumnDescriptorCollection();
                    foreach (ColumnDescriptor col in columnOrder)
                    {
                        ColumnSetting setting = m_gridSetting.GetColumnSetting(col.Id);
                        if (setting != null)
                        {
                            cols.Add(setting.Id);
                        }
                    }
                    m_gridDescriptor.SetColumnsOrder(cols);
                }
            }
        }

        /// <summary>
        /// The Hidden flag is set only when the column is currently visible. Columns are then
        /// resized to the client width.
        /// </summary>
        public void HideColumn(string columnName)
        {
            if (m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection cols = m_gridDescriptor.GetColumnsOrder();
                ColumnSetting columnToHide = m_gridSetting.GetColumnSetting(columnName);
                if (cols.Contains(columnName))
                {
                    if (columnToHide != null)
                    {
                        columnToHide.Hidden = true;
                    }
                    cols.Remove(columnName);
                    m_gridDescriptor.SetColumnsOrder(cols);
                    m_gridDescriptor.ResizeAllColumns(this.ClientSize.Width);
                }
            }
        }

        public void ShowColumn(string columnName)
        {
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection cols = m_gridDescriptor.GetColumnsOrder();
                ColumnSetting colToShow = m_gridSetting.GetColumnSetting(columnName);
                if ((colToShow != null) && (!cols.Contains(columnName)))
                {
                    colToShow.Hidden = false;
                    // ColumnNumber is treated as a 1-based position. With visible [A,B,C],
                    // ColumnNumber 2 inserts at index 1 giving [A,X,B,C], while ColumnNumber 3 or
                    // more appends and 0 inserts at the front.
                    if (colToShow.ColumnNumber < cols.Count)
                    {
                        // Avoiding having the last column at the first position
                        if (0 < colToShow.ColumnNumber)
                        {
                            cols.Insert((int)colToShow.ColumnNumber - 1, columnName);
                        }
                        else
                        {
                            cols.Insert((int)colToShow.ColumnNumber, columnName);
                        }
                    }
                    else
                    {
                        cols.Add(columnName);
                    }
                    m_gridDescriptor.SetColumnsOrder(cols);
                    m_gridDescriptor.ResizeAllColumns(this.ClientSize.Width);
                }
            }
            else if (m_gridSetting != null)
            {
                // Without a descriptor, only the setting's Hidden flag is cleared.
                ColumnSetting colToShow = m_gridSetting.GetColumnSetting(columnName);
                if (colToShow != null)
                {
                    colToShow.Hidden = false;
                }
            }
        }

        public void ResizeAllColumns()
        {
            if (m_gridDescriptor != null)
            {
                // Resizing needs a descriptor; it uses the current client width.
                m_gridDescriptor.ResizeAllColumns(this.ClientSize.Width);
            }
        }

        /// <summary>
        /// Set column header
        /// </summary>
        /// <param name="columnId">column descriptor</param>
        /// <param name="columnHeader">column new header</param>
        public void SetColumnHeader(string columnId, string columnHeader)
        {
            // An empty or null header is ignored. The setting label changes even when no
            // descriptor exists to show it yet.
            if (m_gridSetting != null)
            {
                if (!string.IsNullOrEmpty(columnHeader))
                {
                    ColumnSetting col = m_gridSetting.GetColumnSetting(columnId);
                    if (col != null)
                    {
                        col.Label = columnHeader;
                        if (m_gridDescriptor != null)
                        {
                            m_gridDescriptor.SetColumnHeader(columnId, columnHeader);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the column setting; existing cells are not touched here.
        /// </summary>
        public void SetColumnReadOnlyState(string columnName, bool bReadOnly)
        {
            if (m_gridSetting != null)
            {
                ColumnSetting col = m_gridSetting.GetColumnSetting(columnName);
                if (col != null)
                {
                    col.IsReadOnly = bReadOnly;
                }
            }
        }

        public void SuspendEditing()
        {
            // SuspendEditing and ResumeEditing must be paired. A second SuspendEditing records
            // every column as read-only, after which ResumeEditing makes nothing editable again.
            m_previousReadOnlyStates.Clear();
            ColumnDescriptorCollection cols = GetColumns();
            foreach (ColumnDescriptor desc in cols)
            {
                ColumnSetting col = m_gridSetting.GetColumnSetting(desc.Id);
                m_previousReadOnlyStates.Add(desc.Id, col.IsReadOnly);
                if (!col.IsReadOnly)
                {
                    col.IsReadOnly = true;
                }
            }
        }

        public void ResumeEditing()
        {
            // Only columns recorded as editable are switched back. The snapshot is kept, so
            // calling this twice has the same effect.
            ColumnDescriptorCollection cols = GetColumns();
            foreach (ColumnDescriptor desc in cols)
            {
                if (m_previousReadOnlyStates.ContainsKey(desc.Id))
                {
                    ColumnSetting col = m_gridSetting.GetColumnSetting(desc.Id);
                    if (!m_previousReadOnlyStates[desc.Id])
                    {
                        col.IsReadOnly = false;
                    }
                }
            }
        }

        /// <summary>
        /// A column counts as hidden when its id is missing from the descriptor's visible order,
        /// whatever its Hidden flag says.
        /// </summary>
        public ColumnDescriptorCollection GetHiddenColumns()
        {
            ColumnDescriptorCollection cols = new ColumnDescriptorCollection();
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection existingCols = m_gridDescriptor.GetColumnsOrder();
                foreach (ColumnSetting col in m_gridSetting.ColumnSettings)
                {
                    if (!existingCols.Contains(col.Id))
                    {
                        cols.Add(new ColumnDescriptor(col.Id, col.Label));
                    }
                }
            }
            return cols;
        }

        public void ShowAllColumns()
        {
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                // Resets the visible order to configuration order, which drops any custom order.
                // Columns are not resized here.
                GridVisibleColumnDescriptorCollection cols = new GridVisibleColumnDescriptorCollection();
                foreach (ColumnSetting col in m_gridSetting.ColumnSettings)
                {
                    col.Hidden = false;
                    cols.Add(col.Id);
                }
                m_gridDescriptor.SetColumnsOrder(cols);
            }
        }

        public void SortColumn(string columnName, eColumnSortDirection direction)
        {
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                // Columns without a setting are ignored. NoSort removes the column from the sorted
                // set; any other direction adds it if missing and then sets its direction.
                SortColumnDescriptorCollection sortedCols = m_gridDescriptor.GetSortedColumn();
                if (m_gridSetting.GetColumnSetting(columnName) != null)
                {
                    if (direction == eColumnSortDirection.NoSort)
                    {
                        if (sortedCols.Contains(columnName))
                        {
                            sortedCols.Remove(columnName);
                        }
                    }
                    else
                    {
                        if (!sortedCols.Contains(columnName))
                        {
                            sortedCols.Add(columnName);
                        }
                        if (direction == eColumnSortDirection.Ascending)
                        {
                            sortedCols[columnName].SortDirection = ListSortDirection.Ascending;
                        }
                        else
                        {
                            sortedCols[columnName].SortDirection = ListSortDirection.Descending;
                        }
                    }
                    m_gridDescriptor.SetSortedColumn(sortedCols);
                }
            }
        }

        /// <summary>
        /// Sets filter header text for each column configured to have one
        /// </summary>
        /// <param name="filters">Strings representing filters for each column identifier</param>
        public void SetColumnFilters(Dictionary<string, string> filters)
        {
            // The given filters are added to the current record filters as Equals conditions keyed
            // by column id; existing filters are not removed.
            RecordFilterDescriptorCollection recordFilters = null;
            if (m_gridDescriptor != null)
            {
                recordFilters = m_gridDescriptor.GetRecordFilters();
            }
            if (recordFilters == null)
            {
                recordFilters = new RecordFilterDescriptorCollection();
            }
            if (filters != null)
            {
                foreach (KeyValuePair<string, string> filter in filters)
                {
                    recordFilters.Add(filter.Key, FilterCompareOperator.Equals, filter.Value);
                }
            }
            if (m_gridDescriptor != null)
            {
                m_gridDescriptor.SetRecordFilters(recordFilters);
            }
        }
        #endregion

        #region Parameter Methods
        /// <summary>
        /// Turns the flat table's selection into row and column id pairs, skipping entries with a
        /// null id.
        /// </summary>
        public CellDescriptorCollection GetSelectedCells()
        {
            CellDescriptorCollection cells = new CellDescriptorCollection();
            if (m_flatTable != null)
            {
                foreach (SelectedCellIdentity ident in m_flatTable.SelectedCellRange)
                {
                    string rowId = ident.CellElement.RowId;
                    string colId = ident.CellElement.ColId;

                    if (rowId != null && colId != null)
                    {
                        cells.Add(new CellDescriptor(rowId, colId));
                    }
                }
            }
            return cells;
        }

        public void SetSelectedCells(CellDescriptorCollection selectedCells)
        {
            if (m_flatTable != null)
            {
                if (selectedCells != null)
                {
                    // A null collection changes nothing, and an empty one clears the selection.
                    // The first cell found is selected with Keys.None, which replaces the old
                    // selection; the rest use Keys.Control, which adds to it. Unknown rows or
                    // columns are skipped.
                    bool firstCell = true;
                    if (selectedCells.Count == 0)
                    {
                        m_flatTable.SelectCell(new SelectedCellIdentity(), m_gridSetting.MultiSelection);
                    }
                    foreach (CellDescriptor cellDesc in selectedCells)
                    {
                        DataRow currentRow = m_flatTable.FindRow(cellDesc.RowId);
                        if (currentRow != null)
                        {
                            RowCellDictionary rowDict = currentRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                            if (rowDict.Dictionary.ContainsKey(cellDesc.ColumnId))
                            {
                                Keys cellSelectionOption = Keys.Control;
                                if (firstCell)
                                {
                                    cellSelectionOption = Keys.None;
                                    firstCell = false;
                                }
                                lock (this)
                                {
                                    m_flatTable.SelectCell(new SelectedCellIdentity(rowDict.Dictionary[cellDesc.ColumnId]), cellSelectionOption, m_gridSetting.MultiSelection);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the flat table's row descriptors, or an empty collection when no flat table
        /// exists.
        /// </summary>
        public RowDescriptorCollection GetRows()
        {
            RowDescriptorCollection rows = new RowDescriptorCollection();
            if (m_flatTable != null)
            {
                rows = m_flatTable.RowDescriptors;
            }
            return rows;
        }

        public void ShowAllRows()
        {
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection rowFilters = m_gridDescriptor.GetRecordFilters();
                // Loops because HideRow and ShowRow can leave several filters with the same name.
                while (rowFilters.Contains("ExtPSGridGrouping_ItemId"))
                {
                    rowFilters.Remove("ExtPSGridGrouping_ItemId");
                }
                m_gridDescriptor.SetRecordFilters(rowFilters);
            }
        }

        /// <summary>
        /// A null column list reloads every configured column; otherwise only the listed ids are
        /// reloaded. Each cell refreshes through UpdateAttributes.
        /// </summary>
        public void ReloadRowData(RowDescriptor rowDesc, List<string> columnIdList)
        {
            DataRow row = m_flatTable.FindRow(rowDesc.Id);
            if (row != null)
            {
                RowCellDictionary rowDict = row["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    if (columnIdList == null || columnIdList.Contains(column.Id))
                    {
                        rowDict.Dictionary[column.Id].UpdateAttributes();
                    }
                }
            }
        }

        public void ReloadRowData(string rowName, List<string> columnIdList)
        {
            // Applies to every row sharing the name, that is, every instance of the parameter id
            // in the flat table.
            DataRow[] rowList = m_flatTable.InnerTable.Select(string.Format("ExtPSGridGrouping_Name = '{0}'", EscapeFilterValue(rowName)));
            foreach (DataRow r in rowList)
            {
                RowCellDictionary rowDict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    if (columnIdList == null || columnIdList.Contains(column.Id))
                    {
                        rowDict.Dictionary[column.Id].UpdateAttributes();
                    }
                }
            }
        }

        /// <summary>
        /// Rows are gathered for all names first, then each chosen cell is set read-only or
        /// editable. A null column list means every configured column.
        /// </summary>
        public void SetRowsReadOnlyState(List<string> rowNameList, List<string> columnIdList, bool isReadOnly)
        {
            List<DataRow> rowList = new List<DataRow>();
            foreach (string rowName in rowNameList)
            {
                DataRow[] tempRowList = m_flatTable.InnerTable.Select(string.Format("ExtPSGridGrouping_Name = '{0}'", EscapeFilterValue(rowName)));
                if (tempRowList.Length > 0)
                {
                    rowList.AddRange(tempRowList);
                }
            }
            foreach (DataRow r in rowList)
            {
                RowCellDictionary rowDict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    if (columnIdList == null || columnIdList.Contains(column.Id))
                    {
                        rowDict.Dictionary[column.Id].SetReadOnlyState(isReadOnly);
                    }
                }
            }
        }

        public void ReloadAllRowsData()
        {
            // Refreshes every cell of every row in the flat table, for each configured column.
            foreach (DataRow dataRow in m_flatTable.InnerTable.Rows)
            {
                RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    rowDict.Dictionary[column.Id].UpdateAttributes();
                }
            }
        }
        #endregion
        #region Search
        /// <summary>
        /// Searches for the required expression in table
        /// </summary>
        /// <param name="dataValue">Value to search for in cells</param>
        /// <param name="columnName">Name of the column to search matching values</param>
        /// <param name="way">Way to navigate through collection while searching</param>
        /// <returns>True if match was found, false otherwise</returns>
        /// <remarks>This search algorithm navigates through records but only takes leaf record into account</remarks>
        public bool Search(string dataValue, string columnName, eSearchWay way)
        {
            // Search is incremental: m_currentSearchItemId and m_currentSearchColumnName remember
            // the last match. Calling again with the same value and column resumes just after it,
            // while any change of parameters restarts from the first or last leaf record.
            bool bMatchFound = false;
            lock (this)
            {
                if (GridBuilt)
                {
                    int start, end;
                    int step = 1;
                    List<GridRecord> recordFilters = null;

                    // Get list of visible columns of the grid (is thread safe because we are in a lock block)
                    GridVisibleColumnDescriptorCollection columns = m_gridDescriptor.GetColumnsOrder();
                    bool bIsColNameEmpty = true;
                    // bIsColNameEmpty ends up true only when columnName names a visible column.
                    // When it is false, the loop below searches all visible columns.
                    if (string.IsNullOrEmpty(columnName) || !columns.Contains(columnName))
                    {
                        bIsColNameEmpty = false;
                    }

                    // Previous walks the leaf records backwards.
                    if (way == eSearchWay.Previous)
                    {
                        step = -step;
                    }
                    // Retrieving search parameters or restarting first search if search parameters changed
                    if (!m_flatTable.ContainsRow(m_currentSearchItemId) || !m_currentSearch.SameParameters(dataValue, columnName))
                    {
                        // Updating search parameters object
                        m_currentSearch = new SearchParameters(dataValue, columnName);
                        // A new search starts with no current column. GetLeafRecordList without an
                        // id returns 0, so Next starts at the first leaf record.
                        m_currentSearchColumnName = string.Empty;

                        // Searching for the row at which table is selected
                        start = this.GetLeafRecordList(Table.Records, ref recordFilters);

                        // First search
                        if (way == eSearchWay.Previous)
                        {
                            // Previous starts from the last record: with 5 records, start = 5 +
                            // (-1) = 4.
                            start = recordFilters.Count + step;
                        }
                    }
                    // Don't restart search at first item if search parameters did not change
                    else
                    {
                        this.m_flatTable.InnerTable.Select(string.Format("ExtPSGridGrouping_ItemId = '{0}'", EscapeFilterValue(m_currentSearchItemId)));
                        // Resumes one record after (or before) the last match.
                        start = this.GetLeafRecordList(Table.Records, m_currentSearchItemId, ref recordFilters) + step;
                        if (!bIsColNameEmpty && !string.IsNullOrEmpty(m_currentSearchColumnName))
                        {
                            // In all-column mode, a match that was not in the last visible column
                            // moves start back, so the same record is searched again from the
                            // column after the match. Example: with 5 records, Next, and a match
                            // on record 2 in column 1 of 3, start goes to 3 and then back to 2.
                            if (columns.IndexOf(m_currentSearchColumnName) < columns.Count - 1)
                            {
                                start -= step;
                            }
                            else
                            {
                                m_currentSearchColumnName = string.Empty;
                            }
                        }
                    }
                    if (way == eSearchWay.Next)
                    {
                        // Next ends at the last index, Count - 1, and Previous ends at 0. With no
                        // records, the loop condition fails immediately in either direction.
                        end = recordFilters.Count - step;
                    }
                    else
                    {
                        end = 0;
                    }
                    // The loop stops at the first match or once i steps past end.
                    for (int i = start; (!bMatchFound) && (i != end + step); i += step)
                    {
                        GridRecord rec = recordFilters[i];
                        string recId = string.Empty;
                        if (rec.PrimaryKeys.Length > 0)
                        {
                            recId = rec.PrimaryKeys[0].ToString();
                        }
                        DataRow r = m_flatTable.FindRow(recId);
                        if (r != null)
                        {
                            RowCellDictionary rowDict = r["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                            // The id is recorded for each record visited, so after a match it
                            // names the record holding the matched cell.
                            m_currentSearchItemId = r["ExtPSGridGrouping_ItemId"] as string;
                            // Searching in all columns if column name is not specified
                            if (!bIsColNameEmpty)
                            {
                                bool bIsCurrentColumn = false;
                                foreach (GridVisibleColumnDescriptor currentCol in columns)
                                {
                                    // Columns up to and including the remembered match column are
                                    // skipped. An empty column name means the search starts at the
                                    // first visible column.
                                    if (!bIsCurrentColumn)
                                    {
                                        if (string.IsNullOrEmpty(m_currentSearchColumnName))
                                        {
                                            bIsCurrentColumn = true;
                                        }
                                        else if (currentCol.Name == m_currentSearchColumnName)
                                        {
                                            bIsCurrentColumn = true;
                                            continue;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    m_currentSearchColumnName = currentCol.Name;
                                    bMatchFound = SearchSelectCurrentCell(rec, rowDict, dataValue);
                                    if (bMatchFound)
                                    {
                                        break;
                                    }
                                }
                            }
                            // Else searching in a specified column
                            else
                            {
                                // In single-column mode, only the named column is tested in each
                                // record.
                                m_currentSearchColumnName = columnName;
                                bMatchFound = SearchSelectCurrentCell(rec, rowDict, dataValue);
                            }
                            if (!bMatchFound)
                            {
                                // A record without a match clears the column, so the next record
                                // is searched from its first column.
                                m_currentSearchColumnName = string.Empty;
                            }
                            else
                            {
                                // The record is scrolled into view again here only if one of its
                                // parents had to be expanded.
                                if (ExpandAllParentRecords(Table.Records, recId))
                                {
                                    TableControl.ScrollInView(rec);
                                }
                            }
                        }
                    }
                }
            }
            if (!bMatchFound)
            {
                // A failed search clears the remembered record, so the next call restarts from the
                // beginning.
                m_currentSearchItemId = string.Empty;
            }
            return bMatchFound;
        }
        #endregion
        #region Table Style Set
        /// <summary>
        /// Apply table style
        /// </summary>
        private void ApplyTableStyle()
        {
            // hideNodeWithNoChild is copied from the setting only here, so a change to that
            // setting takes effect once ApplyTableStyle runs again (build, font change or theme
            // change).
            GridVisualStyles = m_gridSetting.HeaderBarStyle;
            hideNodeWithNoChild = m_gridSetting.HideNodeWithNoChild;
            if (m_gridDescriptor != null)
            {
                m_gridDescriptor.SetTableStyles(m_gridSetting);
            }
            TableControl.Office2007ScrollBars = true;
            TableControl.Office2007ScrollBarsColorScheme = m_gridSetting.ScrollBarStyle;
            TableControl.VScrollBehavior = GridScrollbarMode.Automatic;
            SetRowHeights();
        }

        /// <summary>
        /// Callback when some control is inserted or removed from table control
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void OnControlAddedOrRemoved(object sender, ControlEventArgs e)
        {
            // Resizing grid columns after scrollbar insertion or suppression if needed
            if (e.Control is VScrollBarCustomDraw && Created && m_gridDescriptor != null)
            {
                // A vertical scrollbar appearing or disappearing changes the usable width, so the
                // columns are resized to match.
                m_gridDescriptor.ResizeAllColumns(e.Control as VScrollBarCustomDraw);
            }
        }

        /// <summary>
        /// Sets selection options for the grid
        /// </summary>
        private void SetSelectionOptions()
        {
            // Built-in list-box record selection is turned off; cell selection goes through
            // m_flatTable.SelectCell instead.
            TableModel.Options.ShowCurrentCellBorderBehavior = GridShowCurrentCellBorder.GrayWhenLostFocus;
            TableOptions.ListBoxSelectionMode = SelectionMode.None;
        }
        #endregion
        #region Grid build
        /// <summary>
        /// Builds the datasource tables to fill in the grid
        /// </summary>
        private void BuildDataSourceTables()
        {
            // Needs both the data-source and configuration models. Runs under the control lock
            // because node events can also edit the tables.
            if ((m_dataSourcePM != null) && (m_gridConfigPM != null))
            {
                lock (this)
                {
                    string optimizedRootPath = null;
                    IList<IGroup> rootDataSourceGroupList = null;
                    IList<IConfiguration> rootDataSourceConfigurationList = null;
                    // The kernel is fetched from a FunctionalPanel parent only once.
                    if (m_Kernel == null && Parent is FunctionalPanel)
                    {
                        m_Kernel = (IKernel)((FunctionalPanel)Parent).GetPropertyValue("KERNEL");
                    }
                    // Removing event handlers prior to release and creation of tables
                    RemoveTableEventHandlers();
                    // Handlers are detached before the old tables are released. Otherwise the old
                    // flat table's ColumnChanged subscription would stay attached.
                    ReleaseDataSourceTables();
                    m_rootTable = new NodeDataTable();
                    m_flatTable = new LeafDataTable();
                    m_nodeTable = new NodeDataTable();
                    m_leafTable = new LeafDataTable();

                    // Both leaf-shaped tables receive the configured columns in the same order
                    // after their internal columns. CreateRowCells and UpdateAfterAddFlatTableRows
                    // index values from InternalColumnsCount on and rely on this.
                    CreateLeafTableColumns(m_flatTable);
                    CreateLeafTableColumns(m_leafTable);

                    // Retrieving list of first level groups to display if an optimized root data source path is specified
                    if (!string.IsNullOrEmpty(m_gridSetting.OptimizedRootDataSourceId))
                    {
                        // An optimized root id is tried as a group first, then as a configuration.
                        // Its parent's path becomes the base path, so that element alone is added
                        // at the top level. If the id matches neither, the whole model is used
                        // below.
                        IGroup rootGroup = m_dataSourcePM.GetGroup(m_gridSetting.OptimizedRootDataSourceId);
                        if (rootGroup != null)
                        {
                            optimizedRootPath = rootGroup.Parent.Path;
                            rootDataSourceGroupList = new List<IGroup>();
                            rootDataSourceGroupList.Add(rootGroup);
                        }
                        else
                        {
                            IConfiguration rootConfiguration = m_dataSourcePM.GetConfiguration(m_gridSetting.OptimizedRootDataSourceId);
                            if (rootConfiguration != null)
                            {
                                optimizedRootPath = rootConfiguration.Parent.Path;
                                rootDataSourceConfigurationList = new List<IConfiguration>();
                                rootDataSourceConfigurationList.Add(rootConfiguration);
                            }
                        }
                    }
                    // Retrieving list of first level groups to display
                    if (string.IsNullOrEmpty(optimizedRootPath))
                    {
                        optimizedRootPath = m_dataSourcePM.Path;
                        rootDataSourceGroupList = m_dataSourcePM.GetRootGroups();
                        rootDataSourceConfigurationList = m_dataSourcePM.GetRootConfigurations();
                    }
                    // Initializing hierarchy level list count and coefficients
                    m_hierarchyLevelList = new HierarchyLevelList(optimizedRootPath);

                    // Recursively building data source tables, starting from root groups
                    if (rootDataSourceGroupList != null)
                    {
                        // Groups and their parameters are added first, configurations second, each
                        // recursively.
                        AddGroups(rootDataSourceGroupList, optimizedRootPath);
                    }
                    if (rootDataSourceConfigurationList != null)
                    {
                        AddConfigurations(rootDataSourceConfigurationList, optimizedRootPath);
                    }
                    // Preparing header describing style to use for filter headers
                    m_gridSetting.FilterHeaderSetting = new FilterHeaderSetting(m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Filter], m_imageListGroupBarIcon.Images[(int)eGridButtonImage.FilterInactive], m_flatTable.InnerTable);

                    // The old descriptor is released before a new one is built for the current
                    // mode.
                    if (m_gridDescriptor != null)
                    {
                        m_gridDescriptor.Release();
                    }
                    // Flat mode binds the flat table directly. Hierarchized mode binds the
                    // single-row root table and registers the node and flat tables under the names
                    // that PrepareViewStyleInfo and CellButtonClicked check.
                    if (m_gridSetting.GridMode == eGridMode.Flat)
                    {
                        DataSource = m_flatTable.InnerTable;
                        m_gridDescriptor = new PSGridDescriptor(this, m_gridSetting);
                    }
                    else if (m_gridSetting.GridMode == eGridMode.Hierarchized)
                    {
                        DataSource = m_rootTable.InnerTable;
                        Engine.SourceListSet.Add("ExtPSGridGrouping_NodeTable", m_nodeTable.InnerTable);
                        Engine.SourceListSet.Add("ExtPSGridGrouping_LeafTable", m_flatTable.InnerTable);
                        m_gridDescriptor = new PSGridDescriptor(this, m_gridSetting, m_hierarchyLevelList);
                    }
                    ShowGroupDropArea = false;

                    // Options, styles and selection settings are applied before
                    // AddTableEventHandlers, which subscribes to the new flat table.
                    m_gridDescriptor.SetTableOptions();

                    // Set table style before Control is created
                    m_gridDescriptor.SetTableStyles(m_gridSetting);
                    SetSelectionOptions();
                    ApplyTableStyle();
                    AddTableEventHandlers();
                }
            }
        }

        /// <summary>
        /// Releases datasource tables prior to regenerate those tables
        /// </summary>
        private void ReleaseDataSourceTables()
        {
            // Each table is released and its field set to null, so GridBuilt reads false until new
            // tables exist.
            if (m_rootTable != null)
            {
                m_rootTable.Release();
                m_rootTable = null;
            }
            if (m_flatTable != null)
            {
                m_flatTable.Release();
                m_flatTable = null;
            }
            if (m_nodeTable != null)
            {
                m_nodeTable.Release();
                m_nodeTable = null;
            }
            if (m_leafTable != null)
            {
                m_leafTable.Release();
                m_leafTable = null;
            }
        }

        /// <summary>
        /// Sets the datasource depending on the grid mode and builds grid descriptor
        /// </summary>
        private void BuildGridView()
        {
            // Needs both models and a selected data set. Any edit is cancelled and the current
            // element cleared before the data source is swapped.
            if ((m_dataSourcePM != null) && (m_gridConfigPM != null) && (m_selectedDisplayedDataSet != null))
            {
                CancelEdit();
                Table.CurrentElement = null;
                lock (this)
                {
                    // Get expanded items
                    if (m_rootTable != null && m_rootTable.InnerTable.Rows.Count > 0 && m_gridSetting.GridMode == eGridMode.Hierarchized)
                    {
                        List<string> expandedItems = null;
                        string id = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_ItemId"] as string;
                        GetExpandedRecords(Table.Records, ref expandedItems);
                        if (m_expandedItems.ContainsKey(id))
                        {
                            m_expandedItems[id] = expandedItems;
                        }
                        else
                        {
                            m_expandedItems.Add(id, expandedItems);
                        }
                    }
                    if (m_rootTable != null)
                    {
                        m_rootTable.Release();
                        m_rootTable = null;
                    }
                    // The root table always holds one row, for the selected data set;
                    // UpdateFlatTable reads its item id as the root id.
                    m_rootTable = new NodeDataTable();
                    DataRow selectedDataSetRow = m_rootTable.AddRow(m_selectedDisplayedDataSet.Path, null, m_selectedDisplayedDataSet.Id);
                    selectedDataSetRow["ExtPSGridGrouping_NodeElement"] = new NodeElement(selectedDataSetRow, m_selectedDisplayedDataSet,
                        m_selectedDisplayedDataSet.Path, m_gridSetting.GroupBarSettings, m_selectedDisplayedDataSetLabel);

                    // A null id makes UpdateFlatTable compare the whole flat table against the
                    // leaf table under the new root.
                    UpdateFlatTable(null);
                    if (m_gridSetting.GridMode == eGridMode.Flat)
                    {
                        DataSource = m_flatTable.InnerTable;
                    }
                    else if (m_gridSetting.GridMode == eGridMode.Hierarchized)
                    {
                        DataSource = m_rootTable.InnerTable;

                        // The source lists are registered again for the new binding, under the
                        // same names as in BuildDataSourceTables.
                        Engine.SourceListSet.Add("ExtPSGridGrouping_NodeTable", m_nodeTable.InnerTable);
                        Engine.SourceListSet.Add("ExtPSGridGrouping_LeafTable", m_flatTable.InnerTable);

                        // Group bars are used to know whether expand and collapse can be enabled
                        hasGroupBars = false;
                        if (m_selectedDisplayedDataSet is IGroup && ((IGroup)m_selectedDisplayedDataSet).GetSubgroups().Count > 0)
                        {
                            hasGroupBars = true;
                        }
                        if (m_selectedDisplayedDataSet is IConfiguration && ((IConfiguration)m_selectedDisplayedDataSet).GetSubConfigurations().Count > 0)
                        {
                            hasGroupBars = true;
                        }
                    }

                    // Resizing needs a created control and a descriptor; the descriptor is updated
                    // afterwards either way.
                    if (Created && m_gridDescriptor != null)
                    {
                        m_gridDescriptor.ResizeAllColumns(ClientSize.Width);
                    }
                    UpdateGridDescriptor();

                    // Resort columns on new data source
                    if (m_gridDescriptor != null)
                    {
                        // Writing the current sort back reapplies it to the new data source.
                        m_gridDescriptor.SetSortedColumn(m_gridDescriptor.GetSortedColumn());
                    }
                    if (m_gridSetting.GridMode == eGridMode.Hierarchized)
                    {
                        // Set previous expanded items
                        if (m_expandedItems.ContainsKey(m_selectedDisplayedDataSet.Path))
                        {
                            SetExpandedRecords(Table.Records, m_expandedItems[m_selectedDisplayedDataSet.Path]);
                        }
                        // Expand root element
                        if (Table.Records.Count > 0)
                        {
                            Table.Records[0].SetExpanded(true, true, true);
                        }
                        // Hide hidden nodes
                        foreach (DataRow nodeRow in m_nodeTable.InnerTable.Rows)
                        {
                            NodeElement node = nodeRow["ExtPSGridGrouping_NodeElement"] as NodeElement;
                            if ((node != null) && node.HideNodeStatus)
                            {
                                HideNode(node.Id);
                            }
                        }
                        if (hideNodeWithNoChild)
                        {
                            // The cascade starts from the group named by
                            // OptimizedRootDataSourceId, not from the selected data set.
                            HideNodeWithNoChild((IElement)m_dataSourcePM.GetGroup(m_gridSetting.OptimizedRootDataSourceId));
                        }
                    }
                }
                // Ask the GC to perform a collection
                Thread t = new Thread(new ThreadStart(GC.Collect));
                // GC.Collect runs on a separate thread, so BuildGridView returns without waiting
                // for the collection.
                t.Start();
            }
        }

        /// <summary>
        /// Update flat table rows 
        /// </summary>
        /// <param name="changedId">id of the element that have changed files to be updated</param>
        private void UpdateGrid(string changedId)
        {
            // The descriptor is refreshed only when rows were actually added to or removed from
            // the flat table.
            if (UpdateFlatTable(changedId))
            {
                UpdateGridDescriptor();
            }
        }

        /// <summary>
        /// Updates grid descriptor
        /// </summary>
        private void UpdateGridDescriptor()
        {
            if (m_gridSetting != null && m_gridDescriptor != null)
            {
                m_gridDescriptor.UpdateDescriptor(m_gridSetting, m_gridDescriptor.GetColumnSize());
            }
        }


        /// <summary>
        /// Update the flat table data with the parameters that should be display
        /// </summary>
        /// <param name="changedId">Id of the element whose descendants must be updated</param>
        /// <returns>The flat table data is updated or not</returns>
        private bool UpdateFlatTable(string changedId)
        {
            bool bFlatTableChanged = false;
            // Reads the root id from row 0 of the root table, so BuildGridView must have run
            // before any node event reaches here.
            string rootId = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_ItemId"] as string;

            // If the changed element is far from the selected element (in the case of an
            // instance parameters deletion for exemple) and there is no need to update descendants
            if (!string.IsNullOrEmpty(changedId) && !HierarchyLevelList._IsSubElementOf(changedId, rootId))
            {
                return bFlatTableChanged;
            }

            // Remove all rows of leafTable from flatTable
            UpdateAfterRemoveFlatTableRows(changedId, rootId, ref bFlatTableChanged);

            // Add all leafTable rows in flatTable
            UpdateAfterAddFlatTableRows(rootId, ref bFlatTableChanged);

            return bFlatTableChanged;
        }

        /// <summary>
        /// Remove all rows of leafTable from flatTable
        /// </summary>
        /// <param name="changedId">Id of the element whose descendants must be updated</param>
        /// <param name="rootId">Id of the selected element</param>
        /// <param name="bFlatTableChanged">The flat table data is updated</param>
        private void UpdateAfterRemoveFlatTableRows(string changedId, string rootId, ref bool bFlatTableChanged)
        {

            // A flat row is removed when it is not under the root, when its leaf row no longer
            // exists, or when its leaf row has an empty parent id. Flat mode removes with the
            // extra true argument; hierarchized mode does not.
            foreach (RowDescriptor rowDesc in m_flatTable.RowDescriptors)
            {
                DataRow leafRow = m_leafTable.FindRow(rowDesc.Id);
                // Row has been assigned to another element
                if ((leafRow != null) && string.IsNullOrEmpty((string)leafRow["ExtPSGridGrouping_ParentId"]))
                {
                    leafRow = null;
                }
                // If the descendant has to be updated or no longer exists
                if (! HierarchyLevelList._IsSubElementOf(rowDesc.Id, rootId) || leafRow == null)
                {
                    // In that particulare case the rows must be removed no mater the level count
                    if (m_gridSetting.GridMode == eGridMode.Flat)
                    {
                        m_flatTable.RemoveRow(rowDesc.Id, true);
                    }
                    // else (in Hierarchized mode) must only remove the rows in the displaying levels
                    else if (m_gridSetting.GridMode == eGridMode.Hierarchized) 
                    {
                        m_flatTable.RemoveRow(rowDesc.Id);
                    }
                    // This row has changes the flatTable
                    bFlatTableChanged = true;
                }
            }
            
        }

        /// <summary>
        /// Add all leafTable rows in flatTable
        /// </summary>
        /// <param name="rootId">Id of the selected element</param>
        /// <param name="bFlatTableChanged">The flat table data is updated</param>
        private void UpdateAfterAddFlatTableRows(string rootId, ref bool bFlatTableChanged)
        {
            // Prepare a sorted list Dictionary
            SortedDictionary<string, DataRow> sortedRows = new SortedDictionary<string, DataRow>();
            // New rows are leaf rows under the root that have a parent and are either absent from
            // the flat table or present there with an empty parent id.
            foreach (DataRow dataRow in m_leafTable.InnerTable.Rows)
            {
                DataRow flatRow = m_flatTable.FindRow((string)dataRow["ExtPSGridGrouping_ItemId"]);
                if (HierarchyLevelList._IsSubElementOf((string)dataRow["ExtPSGridGrouping_ItemId"], rootId)
                    && !string.IsNullOrEmpty((string)dataRow["ExtPSGridGrouping_ParentId"]))
                {
                    // Found a row to add, if row is really new
                    if (flatRow == null || string.IsNullOrEmpty((string)flatRow["ExtPSGridGrouping_ParentId"]))
                    {
                        // Rows are ordered by their rank as a string, so ranks "2" and "10" put
                        // the rank 10 row first. Two new rows with the same rank string make Add
                        // throw.
                        sortedRows.Add(dataRow["ExtPSGridGrouping_Rank"].ToString(), dataRow);
                        bFlatTableChanged = true;
                    }
                }
            }
            // Add the rows in the sorted list dictionary in the flatTable
            foreach (DataRow dataRow in sortedRows.Values)
            {
                // Add a row - Initialize the row with the ids
                DataRow flatRow = m_flatTable.AddRow(dataRow["ExtPSGridGrouping_ItemId"] as string, dataRow["ExtPSGridGrouping_ParentId"] as string, dataRow["ExtPSGridGrouping_Name"] as string);

                // Copy the dictionary between the two tables
                flatRow["ExtPSGridGrouping_RowDictionary"] = dataRow["ExtPSGridGrouping_RowDictionary"];
                // Copy the cells value in each column
                int i = m_leafTable.InternalColumnsCount;
                // The cell dictionary is shared with the leaf row, and the values are copied into
                // the columns after the internal ones, in configuration order. A null edit value
                // is stored as DBNull.
                RowCellDictionary newRowDict = flatRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                string newRowId = flatRow["ExtPSGridGrouping_ItemId"] as string;
                bool hideRow = false;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    CellElement cell = newRowDict.Dictionary[column.Id];
                    if (cell.EditValue != null)
                    {
                        flatRow[i] = cell.EditValue;
                    }
                    else
                    {
                        flatRow[i] = DBNull.Value;
                    }
                    hideRow |= cell.HideRow;
                    i++;
                }
                // Passing the row marks this as a non-initial call, so no cascade runs for each
                // added row.
                ProcessHideRow(newRowId, flatRow);
            }
            // Default widths are recomputed when the flat table changed, or when it is empty so
            // the label widths still apply.
            if (bFlatTableChanged || m_flatTable.InnerTable.Rows.Count == 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    Dictionary<string, int> colMaxLabelLength = new Dictionary<string, int>();
                    foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                    {
                        // The label is measured with Keys.W appended, which concatenates as the
                        // text "W" and adds one character of margin. For example, "Name" is
                        // measured as "NameW".
                        colMaxLabelLength.Add(column.Id, (int)g.MeasureString(column.Label + Keys.W, Font).Width);
                    }
                    foreach (DataRow row in m_flatTable.InnerTable.Rows)
                    {
                        RowCellDictionary rowDict = row["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        CalculateColumnsDefaultWidth(g, colMaxLabelLength, rowDict);
                    }
                    // With no rows, each column gets a width from its label and an empty value.
                    if (m_flatTable.InnerTable.Rows.Count == 0)
                    {
                        CalculateColumnsDefaultWidth(g, colMaxLabelLength, null);
                    }
                }
            }
        }

        /// <summary>
        /// Method to calculate the columns size
        /// </summary>
        /// <param name="g"></param>
        /// <param name="columnLabelWidthDict"></param>
        /// <param name="rowDict"></param>
        private void CalculateColumnsDefaultWidth(Graphics g, Dictionary<string, int> columnLabelWidthDict, RowCellDictionary rowDict)
        {
            // Called once per row. Each call hands this row's value width and the label width to
            // ColumnSetting.CalculateDefaultWidth, which decides how they combine. A null
            // dictionary measures empty values.
            foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
            {
                string displayValue = null;
                if (rowDict != null)
                {
                    displayValue = rowDict.Dictionary[column.Id].DisplayValue;
                }
                if (string.IsNullOrEmpty(displayValue))
                {
                    displayValue = string.Empty;
                }
                column.CalculateDefaultWidth((int)g.MeasureString(displayValue + Keys.W, this.Font).Width, columnLabelWidthDict[column.Id]);
            }
        }
        
        /// <summary>
        /// A row is hidden when any configured column's cell asks to hide it, and shown otherwise.
        /// </summary>
        private void ProcessHideRow(string rowId, DataRow dataRow)
        {
            bool bIsInitialCall = false;
            if (dataRow == null)
            {
                bIsInitialCall = true;
                dataRow = m_flatTable.FindRow(rowId);
            }
            if (dataRow != null)
            {
                RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                bool hiddenRow = false;
                foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
                {
                    CellElement cell = rowDict.Dictionary[column.Id];
                    hiddenRow = hiddenRow || cell.HideRow;
                }
                if (hiddenRow)
                {
                    HideRow(new RowDescriptor(rowId));
                }
                else
                {
                    ShowRow(new RowDescriptor(rowId));
                }
                // Only an initial call (no row passed in) reruns the node cascade; per-row calls
                // from UpdateAfterAddFlatTableRows skip it.
                if (hideNodeWithNoChild && bIsInitialCall)
                {
                    HideNodeWithNoChild((IElement)m_dataSourcePM.GetGroup(m_gridSetting.OptimizedRootDataSourceId));
                }
            }
        }
       
        #endregion
        #region Data sources build

        /// <summary>
        /// Adds groups to both datas sources (node and leaf)
        /// </summary>
        /// <param name="list">List of groups to add</param>
        /// <param name="parentPath">Parent group path</param>
        private void AddGroups(IList<IGroup> list, string parentPath)
        {
            foreach (IGroup subgroup in list)
            {
                AddGroup(subgroup, parentPath);
            }
        }

        /// <summary>
        /// Adds a group to both datas sources (node and leaf)
        /// </summary>
        /// <param name="group">Group to add</param>
        /// <param name="parentPath">Parent group path</param>
        private string AddGroup(IGroup group, string parentPath)
        {
            // The node row is keyed by the absolute path, with the parent path and the group id as
            // its other values. Node handlers are attached and the level recorded. Subgroups are
            // added before parameters, and the path is returned for UpdateGrid.
            string updatedParentPath = HierarchyLevelList._GetGroupAbsolutePath(group.Id, parentPath);
            DataRow nodeRow = m_nodeTable.AddRow(updatedParentPath, parentPath, group.Id);
            NodeElement groupElement = new NodeElement(nodeRow, group, updatedParentPath, m_gridSetting.GroupBarSettings);

            nodeRow["ExtPSGridGrouping_Name"] = groupElement.Name;
            nodeRow["ExtPSGridGrouping_NodeElement"] = groupElement;

            // Registering node event handlers
            groupElement.OnNodeCleared += new NodeElement.NodeCleared(nodeElement_OnNodeCleared);
            groupElement.OnNodeParameterAdded += new NodeElement.NodeParameterAdded(nodeElement_OnNodeParameterAdded);
            groupElement.OnNodeParameterRemoved += new NodeElement.NodeParameterRemoved(nodeElement_OnNodeParameterRemoved);
            groupElement.OnNodeSubNodeAdded += new NodeElement.NodeSubNodeAdded(nodeElement_OnNodeSubNodeAdded);
            groupElement.OnNodeSubNodeRemoved += new NodeElement.NodeSubNodeRemoved(nodeElement_OnNodeSubNodeRemoved);
            groupElement.OnNodeHideStatusChanged += new NodeElement.NodeHideStatusChanged(nodeElement_OnNodeHideStatusChanged);
            nodeEltList.Add(groupElement);

            // Add children to the hierarchy level list
            m_hierarchyLevelList.AddLevel(updatedParentPath);

            // Recursive call to add all subgroups of the current group
            IList<IGroup> tmp = group.GetSubgroups();
            if (tmp != null)
            {
                AddGroups(tmp, updatedParentPath);
            }
            // Recursive call to add all parameters of the current group
            IList<IParameter> tmp2 = group.GetParameters();
            if (tmp2 != null)
            {
                AddParameters(tmp2, updatedParentPath);
            }
            return updatedParentPath;
        }

        private string RemoveGroup(IGroup group, string parentPath)
        {
            // The node row is kept, but its parent id is blanked, and ClearNode removes its child
            // rows. The returned path lets UpdateGrid drop the matching flat rows.
            string nodePath = HierarchyLevelList._GetGroupAbsolutePath(group.Id, parentPath);
            DataRow nodeRow = m_nodeTable.FindRow(nodePath);
            if (nodeRow != null)
            {
                nodeRow["ExtPSGridGrouping_ParentId"] = string.Empty;
                ClearNode(nodePath);
            }
            return nodePath;
        }

        /// <summary>
        /// Adds configurations to both datas sources (node and leaf)
        /// </summary>
        /// <param name="list">List of configurations to add</param>
        /// <param name="parentPath">Parent configuration path</param>
        private void AddConfigurations(IList<IConfiguration> list, string parentPath)
        {
            foreach (IConfiguration subconfiguration in list)
            {
                AddConfiguration(subconfiguration, parentPath);
            }
        }

        /// <summary>
        /// Adds a configuration to both datas sources (node and leaf)
        /// </summary>
        /// <param name="config">Configuration to add</param>
        /// <param name="parentPath">Parent group path</param>
        private string AddConfiguration(IConfiguration config, string parentPath)
        {
            // Mirrors AddGroup using the configuration path scheme. Unlike AddGroup, it does not
            // append the element to nodeEltList.
            string updatedParentPath = HierarchyLevelList._GetConfigAbsolutePath(config.Id, parentPath);
            DataRow nodeRow = m_nodeTable.AddRow(updatedParentPath, parentPath, config.Id);
            NodeElement groupElement = new NodeElement(nodeRow, config, updatedParentPath, m_gridSetting.GroupBarSettings);
            nodeRow["ExtPSGridGrouping_Name"] = groupElement.Name;
            nodeRow["ExtPSGridGrouping_NodeElement"] = groupElement;
            // Registering node event handlers
            groupElement.OnNodeCleared += new NodeElement.NodeCleared(nodeElement_OnNodeCleared);
            groupElement.OnNodeParameterAdded += new NodeElement.NodeParameterAdded(nodeElement_OnNodeParameterAdded);
            groupElement.OnNodeParameterRemoved += new NodeElement.NodeParameterRemoved(nodeElement_OnNodeParameterRemoved);
            groupElement.OnNodeSubNodeAdded += new NodeElement.NodeSubNodeAdded(nodeElement_OnNodeSubNodeAdded);
            groupElement.OnNodeSubNodeRemoved += new NodeElement.NodeSubNodeRemoved(nodeElement_OnNodeSubNodeRemoved);
            groupElement.OnNodeHideStatusChanged += new NodeElement.NodeHideStatusChanged(nodeElement_OnNodeHideStatusChanged);
            // Add children
            m_hierarchyLevelList.AddLevel(updatedParentPath);
            // Recursive call to add all subconfigurations of the current configuration
            IList<IConfiguration> tmp = config.GetSubConfigurations();
            if (tmp != null)
            {
                AddConfigurations(tmp, updatedParentPath);
            }
            // Recursive call to add all parameters of the current configuration
            IList<IParameter> tmp2 = config.GetParameters();
            if (tmp2 != null)
            {
                AddParameters(tmp2, updatedParentPath);
            }
            return updatedParentPath;
        }

        private string RemoveConfiguration(IConfiguration config, string parentPath)
        {
            // Same pattern as RemoveGroup: the parent id is blanked and the children are cleared.
            string configPath = HierarchyLevelList._GetConfigAbsolutePath(config.Id, parentPath);
            DataRow configRow = m_nodeTable.FindRow(configPath);
            if (configRow != null)
            {
                configRow["ExtPSGridGrouping_ParentId"] = string.Empty;
                ClearNode(configPath);
            }
            return configPath;
        }

        /// <summary>
        /// Adds parameters to leaf data source
        /// </summary>
        /// <param name="list">List of parameters to add</param>
        /// <param name="parentPath">Parent group path</param>
        private void AddParameters(IList<IParameter> list, string parentPath)
        {
            foreach (IParameter parameter in list)
            {
                AddParameter(parameter, parentPath);
            }
        }

        /// <summary>
        /// Adds a parameter to leaf data source
        /// </summary>
        /// <param name="param">Parameter to add</param>
        /// <param name="parentPath">Parent group path</param>
        private string AddParameter(IParameter param, string parentPath)
        {
            // The dictionary is placed in the leaf row before CreateRowCells fills it. The
            // parameter path is recorded as a level with the true flag.
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(param.Id, parentPath);
            RowCellDictionary cellDictionary = new RowCellDictionary();
            DataRow leafRow = m_leafTable.AddRow(paramPath, parentPath, param.Id);

            leafRow["ExtPSGridGrouping_RowDictionary"] = cellDictionary;
            CreateRowCells(param, paramPath, cellDictionary, leafRow);
            m_hierarchyLevelList.AddLevel(paramPath, true);
            return paramPath;
        }

        /// <summary>
        /// Creates the parameter row
        /// </summary>
        /// <param name="param">Parameter to add</param>
        /// <param name="paramPath">Full parameter path</param>
        /// <param name="rowDict">Dictionary containing cells for each column</param>
        /// <param name="dataRow">Empty row built to fit grid setting columns</param>
        private void CreateRowCells(IParameter param, string paramPath, RowCellDictionary rowDict, DataRow dataRow)
        {
            // One CellElement is created per configured column, and its edit value (or DBNull) is
            // written at the matching position after the internal columns. The cell's handlers
            // route state, value and hide-row changes back into this control.
            int index = m_leafTable.InternalColumnsCount;
            foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
            {
                string cellType;
                cellType = GridCellTypeName.TextBox;

                CellElement cellElt = null;
                cellElt = new CellElement(paramPath, column.Id, param, column, GridCellTypeName.TextBox, cellType, new GetServicesManagerExecuteInternalService(GetServicesManagerExecuteInternalService));
                cellElt.BeforeStateTransition += new EventHandler<StateTransitionEventArgs>(Cell_BeforeStateTransition);
                cellElt.AfterStateTransition += new EventHandler<StateTransitionEventArgs>(Cell_AfterStateTransition);
                cellElt.EditValueChanged += new EventHandler<CellValueChangedEventArgs>(Cell_EditValueChanged);
                cellElt.HideRowChanged += new EventHandler<HideRowChangedEventArgs>(Cell_HideRowChanged);
                // Add the cell to the cell dictionary
                rowDict.Dictionary.Add(column.Id, cellElt);
                // Add a value to the dataRow
                if (cellElt.EditValue != null)
                {
                    dataRow[index] = cellElt.EditValue;
                }
                else
                {
                    dataRow[index] = DBNull.Value;
                }
                index++;
            }
            // Custom parameters also get a RowElement built over the same cell dictionary.
            if (param is ICustomParameter)
            {
                RowElement rowElement = new RowElement(param as ICustomParameter, m_gridSetting.ColumnSettings, rowDict, new GetServicesManagerExecuteInternalService(GetServicesManagerExecuteInternalService));
                listOfRowElement.Add(rowElement);
            }
        }

        private string RemoveParameter(IParameter param, string parentPath)
        {
            // Only the leaf row is removed; UpdateGrid then removes the flat row whose leaf row is
            // gone.
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(param.Id, parentPath);
            m_leafTable.RemoveRow(paramPath);
            return paramPath;
        }
        #endregion

        /// <summary>
        /// Clears a node from its children (subnodes and subparameters paths)
        /// </summary>
        /// <param name="nodeId">The configuration/group to empty</param>
        void ClearNode(string nodeId)
        {
            // Deleting the children nodes
            foreach (RowDescriptor row in m_nodeTable.SelectRowFromParentId(nodeId))
            {
                // Removes rows whose parent id is nodeId; the node row itself stays.
                m_nodeTable.RemoveRow(row.Id);
            }
            // Deleting the children parameters
            foreach (RowDescriptor row in m_leafTable.SelectRowFromParentId(nodeId))
            {
                m_leafTable.RemoveRow(row.Id);
            }
        }

        /// <summary>
        /// Creates datasource columns based on the grid setting column settings
        /// </summary>
        /// <param name="dataTable">Datatable to fill in</param>
        private void CreateLeafTableColumns(LeafDataTable dataTable)
        {
            // Columns already present are skipped, so a column id repeated in the settings creates
            // one column.
            foreach (ColumnSetting column in m_gridSetting.ColumnSettings)
            {
                if (dataTable.InnerTable.Columns[column.Id] == null)
                {
                    DataColumn dataCol = dataTable.InnerTable.Columns.Add(column.Id);
                }
            }
        }

        /// <summary>
        /// Sets style for node button
        /// </summary>
        /// <param name="style">Style to edit for querycellstyleinfo</param>
        private void SetNodeButtonStyle(GridTableCellStyleInfo style)
        {
            // A button style will be applied to node that can change representation (add or remove)
            if (Element.IsRecord(style.TableCellIdentity.DisplayElement))
            {
                // The button's indent and image depend on the node's level relative to the root
                // row. With the root at level 2: a node at level 3 gets indent 0 and the DownLevel
                // or RightLevel image; one at level 5 gets indent 2 and the Down or Right image;
                // the root itself gets indent 0 and a disabled button.
                NodeButtonStaticInfo info = new NodeButtonStaticInfo();
                Record nodeRecord = Element.GetRecord(style.TableCellIdentity.DisplayElement);
                string nodePath = nodeRecord.PrimaryKeys[0].ToString();
                bool nextLevel = false;

                int currentLevel = m_hierarchyLevelList.GetRelativeLevelFromPath(nodePath);

                NodeElement rootNode = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_NodeElement"] as NodeElement;

                int rootLevel = m_hierarchyLevelList.GetRelativeLevelFromPath(rootNode.Id);

                if ((currentLevel - rootLevel) == 1)
                {
                    nextLevel = true;
                }
                info.FlatStyle = true;
                if (currentLevel == rootLevel)
                {
                    info.Indent = 0;
                    info.Enabled = false;
                }
                else
                {
                    info.Indent = (currentLevel - rootLevel) - 1;
                    info.Enabled = true;
                }
                if (nodeRecord.IsExpanded)
                {
                    if (nextLevel)
                    {
                        info.ButtonImage = m_imageListGroupBarIcon.Images[(int)eGridButtonImage.DownLevel];
                    }
                    else
                    {
                        info.ButtonImage = m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Down];
                    }
                }
                else
                {
                    if (nextLevel)
                    {
                        info.ButtonImage = m_imageListGroupBarIcon.Images[(int)eGridButtonImage.RightLevel];
                    }
                    else
                    {
                        info.ButtonImage = m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Right];
                    }
                }
                // The button description is stored in the style's Tag.
                style.Tag = info;
            }
        }

        /// <summary>
        /// Set node style
        /// </summary>
        /// <param name="node">the row element</param>
        /// <param name="e">the QueryCellStyleInfo event</param>
        private void SetNodeStyle(NodeElement node, GridTableCellStyleInfoEventArgs e)
        {
            if (node != null)
            {
                // A node's own style is used only when it names a font and gives a positive size.
                // Otherwise, last-level nodes get a solid group bar color, and other nodes get a
                // vertical gradient from the main color to the dark color.
                bool defaultStyle = true;
                StyleDefinitionSetting nodeStyle = node.Style;
                // Apply node button representation
                SetNodeButtonStyle(e.Style);
                // Set style
                if ((nodeStyle != null) && (nodeStyle.FontName != string.Empty) && (nodeStyle.FontSize > 0))
                {
                    defaultStyle = false;
                }
                if (!defaultStyle)
                {
                    e.Style.BackColor = nodeStyle.BackColor;
                    e.Style.TextColor = nodeStyle.FontColor;
                    e.Style.Font.Facename = nodeStyle.FontName;
                    e.Style.Font.Bold = nodeStyle.Bold;
                    e.Style.Font.Italic = nodeStyle.Italic;
                    e.Style.Font.Size = nodeStyle.FontSize;
                }
                else if (m_gridSetting != null)
                {
                    if (m_hierarchyLevelList.IsLastLevel(node.Id))
                    {
                        e.Style.Interior = new BrushInfo(m_gridSetting.GroupBarMainColor);
                    }
                    else
                    {
                        e.Style.Interior = new BrushInfo(GradientStyle.Vertical, m_gridSetting.GroupBarMainColor, m_gridSetting.GroupBarDarkColor);
                    }
                }
                node.IsStyleApplied = true;
            }
        }

        /// <summary>
        /// Sets row height on TableControl to avoid group bar content not being displayed
        /// </summary>
        private void SetRowHeights()
        {
            if (GridBuilt)
            {
                if (m_gridSetting.GridMode == eGridMode.Hierarchized)
                {
                    // In hierarchized mode, row 0 is set to height 0; in flat mode, that row is
                    // resized to fit its content.
                    TableControl.Model.RowHeights.SetRange(0, 0, 0);
                }
                else
                {
                    TableControl.Model.RowHeights.ResizeToFit(GridRangeInfo.Rows(0, 0));
                }
            }
        }

        #region Add and remove handlers

        /// <summary>
        /// Adds event handlers to TableControl and TableModel events
        /// </summary>
        private void AddTableEventHandlers()
        {
            // Must stay paired with RemoveTableEventHandlers: BuildDataSourceTables detaches and
            // re-attaches on each rebuild, so each handler is subscribed once.
            TableControlPrepareViewStyleInfo += new GridTableControlPrepareViewStyleInfoEventHandler(ExtPSGridGrouping_TableControlPrepareViewStyleInfo);
            TableControlDrawCellDisplayText += new GridTableControlDrawCellDisplayTextEventHandler(ExtPSGridGrouping_TableControlDrawCellDisplayText);
            TableControlDrawCell += new GridTableControlDrawCellEventHandler(ExtPSGridGrouping_TableControlDrawCell);
            TableControlCurrentCellStartEditing += new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellStartEditing);
            TableControlCurrentCellEditingComplete += new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellEditingComplete);
            TableControlCheckBoxClick += new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCheckBoxClick);
            base.TableControlCurrentCellChanging += new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanging);
            base.TableControlCurrentCellChanged += new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanged);
            TableControlCellButtonClicked += new GridTableControlCellButtonClickedEventHandler(ExtPSGridGrouping_TableControlCellButtonClicked);
            TableControlCellClick += new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCellClick);
            TableModel.ClipboardCopy += new GridCutPasteEventHandler(TableModel_ClipboardCopy);
            TableControlKeyDown += new GridTableControlKeyEventHandler(ExtPSGridGrouping_TableControlKeyDown);
            QueryCellStyleInfo += new GridTableCellStyleInfoEventHandler(ExtPSGridGrouping_QueryCellStyleInfo);
            // Attaches to the current flat table, which BuildDataSourceTables has just created.
            m_flatTable.InnerTable.ColumnChanged += new DataColumnChangeEventHandler(m_flatTable_ColumnChanged);
            m_gridSetting.GridModeChanged += new PSGridSetting.GridModeChangedEventHandler(m_gridSetting_GridModeChanged);
            TableControl.ControlAdded += new ControlEventHandler(OnControlAddedOrRemoved);
            TableControl.ControlRemoved += new ControlEventHandler(OnControlAddedOrRemoved);
        }

        void ExtPSGridGrouping_TableControlCurrentCellChanging(object sender, GridTableControlCancelEventArgs e)
        {
            // When the current checkbox cell is in its customized editing mode, it is marked
            // edited here, as StartEditing does. A false result cancels the move to another cell.
            if ((e.TableControl.CurrentCell != null) && (e.TableControl.CurrentCell.Renderer is ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels.CheckBoxCellRenderer))
            {
                if (((CheckBoxCellRenderer)e.TableControl.CurrentCell.Renderer).IsInCustomizedEditing)
                {
                    currentCellInEditing = m_flatTable.GetCell(e.TableControl, e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
                    if (currentCellInEditing != null)
                    {
                        if (!currentCellInEditing.SetEditedState(true))
                        {
                            // If return value is false, cancel cell editing actually
                            e.Inner.Cancel = true;
                        }
                    }
                }
            }
        }

        void ExtPSGridGrouping_TableControlCurrentCellChanged(object sender, GridTableControlEventArgs e)
        {
            // Leaving a checkbox cell ends the edited state of the captured cell, if it is still
            // marked edited.
            if ((e.TableControl.CurrentCell != null) && (e.TableControl.CurrentCell.Renderer.CurrentStyle.CellType == GridCellTypeName.CheckBox))
            {
                if (currentCellInEditing != null && currentCellInEditing.IsEdited)
                {
                    currentCellInEditing.SetEditedState(false);
                }
            }
        }

        /// <summary>
        /// Remove event handlers from TableControl and TableModel events
        /// </summary>
        private void RemoveTableEventHandlers()
        {
            // Removing a handler that was never attached has no effect, so the first call from
            // BuildDataSourceTables is harmless. The flat table is checked because Dispose can run
            // after it was released.
            m_gridSetting.GridModeChanged -= new PSGridSetting.GridModeChangedEventHandler(m_gridSetting_GridModeChanged);
            if (m_flatTable != null)
            {
                m_flatTable.InnerTable.ColumnChanged -= new DataColumnChangeEventHandler(m_flatTable_ColumnChanged);
            }
            QueryCellStyleInfo -= new GridTableCellStyleInfoEventHandler(ExtPSGridGrouping_QueryCellStyleInfo);
            TableModel.ClipboardCopy -= new GridCutPasteEventHandler(TableModel_ClipboardCopy);
            TableControlKeyDown -= new GridTableControlKeyEventHandler(ExtPSGridGrouping_TableControlKeyDown);
            TableControlPrepareViewStyleInfo -= new GridTableControlPrepareViewStyleInfoEventHandler(ExtPSGridGrouping_TableControlPrepareViewStyleInfo);
            TableControlDrawCellDisplayText -= new GridTableControlDrawCellDisplayTextEventHandler(ExtPSGridGrouping_TableControlDrawCellDisplayText);
            TableControlDrawCell -= new GridTableControlDrawCellEventHandler(ExtPSGridGrouping_TableControlDrawCell);
            TableControlCurrentCellStartEditing -= new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellStartEditing);
            TableControlCurrentCellEditingComplete -= new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellEditingComplete);
            TableControlCheckBoxClick -= new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCheckBoxClick);
            base.TableControlCurrentCellChanging -= new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanging);
            base.TableControlCurrentCellChanged -= new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanged);
            TableControlCellButtonClicked -= new GridTableControlCellButtonClickedEventHandler(ExtPSGridGrouping_TableControlCellButtonClicked);
            TableControlCellClick -= new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCellClick);
            TableControl.ControlAdded -= new ControlEventHandler(OnControlAddedOrRemoved);
            TableControl.ControlRemoved -= new ControlEventHandler(OnControlAddedOrRemoved);
        }
        #endregion

        /// <summary>
        /// Retrieves all leaf records
        /// </summary>
        /// <param name="tableRecords">Table records to look for leaf records in</param>
        /// <param name="recordList">Output list of all leaf records</param>
        /// <returns>Index of the first record</returns>
        private int GetLeafRecordList(IEnumerable tableRecords, ref List<GridRecord> recordList)
        {
            // Searches with no record id, so the return value is 0.
            return GetLeafRecordList(tableRecords, null, ref recordList);
        }

        /// <summary>
        /// Retrieves all leaf records
        /// </summary>
        /// <param name="tableRecords">Table records to look for leaf records in</param>
        /// <param name="recordId">Row identifier to stop looking at the corresponding leaf record</param>
        /// <param name="recordList">Output list of all leaf records</param>
        /// <returns>Index of the record corresponding to the row id, 0 if row was not found</returns>
        private int GetLeafRecordList(IEnumerable tableRecords, string recordId, ref List<GridRecord> recordList)
        {
            // Starts from index 0, which is returned when the id is not found.
            return GetLeafRecordList(tableRecords, recordId, 0, ref recordList);
        }

        /// <summary>
        /// Retrieves all leaf records
        /// </summary>
        /// <param name="tableRecords">Table records to look for leaf records in</param>
        /// <param name="recordId">Row identifier to stop looking at the corresponding leaf record</param>
        /// <param name="recordIndex">Index of the record to which the identifier found belongs</param>
        /// <param name="recordList">Output list of all leaf records</param>
        /// <returns>Index of the record corresponding to the row id, recordIndex if row was not found</returns>
        private int GetLeafRecordList(IEnumerable tableRecords, string recordId, int recordIndex, ref List<GridRecord> recordList)
        {
            // An existing list is appended to, so callers pass null to start fresh.
            if (recordList == null)
            {
                recordList = new List<GridRecord>();
            }
            foreach (GridRecord record in tableRecords)
            {
                // If record clearly is a leaf record
                if (! record.HasNestedTables && record.PrimaryKeys != null)
                {
                    string currentRecordId = record.PrimaryKeys[0].ToString();
                    if (m_leafTable.ContainsRow(currentRecordId))
                    {
                        recordList.Add(record);
                        if (!string.IsNullOrEmpty(recordId) && currentRecordId == recordId)
                        {
                            // Example: with leaves p1, p2 and p3 and recordId p2, the result is 1;
                            // an unknown id returns the initial 0.
                            recordIndex = recordList.IndexOf(record);
                        }
                    }
                }
                // If it's an unknown record
                else
                {
                    foreach (NestedTable table in record.NestedTables)
                    {
                        recordIndex = GetLeafRecordList(table.Records, recordId, recordIndex, ref recordList);
                    }
                }
            }
            return recordIndex;
        }

        /// <summary>
        /// Expands all parents records of a specific record identifier
        /// </summary>
        /// <param name="tableRecords">Table records to look for leaf records in</param>
        /// <param name="recordId">Row identifier from which parent records are expanded</param>
        /// <returns>True is at least record was expanded, false otherwise</returns>
        private bool ExpandAllParentRecords(IEnumerable tableRecords, string recordId)
        {
            // Only records whose key is a path above recordId, as judged by _IsSubElementOf, are
            // expanded and recursed into. The result is true when at least one record's expansion
            // actually changed.
            bool bExpandStateChanged = false;
            foreach (GridRecord record in tableRecords)
            {
                if (record.PrimaryKeys.Length > 0 && HierarchyLevelList._IsSubElementOf(recordId, record.PrimaryKeys[0].ToString()))
                {
                    if (! record.IsExpanded)
                    {
                        record.IsExpanded = true;
                        bExpandStateChanged = true;
                    }
                    if (record.HasNestedTables)
                    {
                        foreach (NestedTable table in record.NestedTables)
                        {
                            bExpandStateChanged |= ExpandAllParentRecords(table.Records, recordId);
                        }
                    }
                }
            }
            return bExpandStateChanged;
        }

        /// <summary>
        /// Retrieves expanded records
        /// </summary>
        /// <param name="tableRecords">Table records to look for expanded records in</param>
        /// <param name="expandedRecords">Output list of the expanded record identifiers</param>
        private void GetExpandedRecords(IEnumerable tableRecords, ref List<string> expandedRecords)
        {
            // Collects the keys of expanded records depth-first. Records without primary keys are
            // skipped along with their nested tables.
            if (expandedRecords == null)
            {
                expandedRecords = new List<string>();
            }
            foreach (GridRecord record in tableRecords)
            {
                if (record.PrimaryKeys.Length > 0)
                {
                    if (record.IsExpanded)
                    {
                        expandedRecords.Add(record.PrimaryKeys[0].ToString());
                    }
                    if (record.HasNestedTables)
                    {
                        foreach (NestedTable table in record.NestedTables)
                        {
                            GetExpandedRecords(table.Records, ref expandedRecords);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands the given records
        /// </summary>
        /// <param name="tableRecords">Table records to look for records to expand in</param>
        /// <param name="recordsToExpand">Identifiers of the records to expand</param>
        private void SetExpandedRecords(IEnumerable tableRecords, List<string> recordsToExpand)
        {
            // Only expands the listed records and never collapses any. Records without keys are
            // skipped along with their children.
            foreach (GridRecord record in tableRecords)
            {
                if (record.PrimaryKeys.Length > 0)
                {
                    if (recordsToExpand.Contains(record.PrimaryKeys[0].ToString()))
                    {
                        record.IsExpanded = true;
                    }
                    if (record.HasNestedTables)
                    {
                        foreach (NestedTable table in record.NestedTables)
                        {
                            SetExpandedRecords(table.Records, recordsToExpand);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sets default blue visual style for grid bars
        /// </summary>
        [ExtGUILibrary.Common.MethodCalledByName(ExtGUILibrary.Common.StringConst.MCBN_GridSetBarsDefaultBlueThemeName)]
        public void SetBarsDefaultBlueTheme()
        {
            // Invoke is synchronous, so the theme is applied before the call returns;
            // ApplyTableStyle pushes it to the grid.
            if (InvokeRequired)
            {
                Invoke(new InvokeSetBarsDefaultTheme(SetBarsDefaultBlueTheme));
            }
            else
            {
                if (m_gridSetting != null)
                {
                    m_gridSetting.SetDefaultBlueTheme();
                    ApplyTableStyle();
                }
            }
        }

        /// <summary>
        /// Sets default orange visual style for grid bars
        /// </summary>
        [ExtGUILibrary.Common.MethodCalledByName(ExtGUILibrary.Common.StringConst.MCBN_GridSetBarsDefaultOrangeThemeName)]
        public void SetBarsDefaultOrangeTheme()
        {
            if (InvokeRequired)
            {
                Invoke(new InvokeSetBarsDefaultTheme(SetBarsDefaultOrangeTheme));
            }
            else
            {
                if (m_gridSetting != null)
                {
                    m_gridSetting.SetDefaultOrangeTheme();
                    ApplyTableStyle();
                }
            }
        }

        delegate void InvokeSetBarsDefaultTheme();

        /// <summary>
        /// Sets visual style for grid bars
        /// </summary>
        /// <param name="headerBarStyle">Column and record header bars visual style</param>
        /// <param name="scrollBarStyle">Scrollbars visual style</param>
        /// <param name="groupBarMainColor">Top color of node bars</param>
        /// <param name="groupBarDarkColor">Bottom color of node bars</param>
        [ExtGUILibrary.Common.MethodCalledByName(ExtGUILibrary.Common.StringConst.MCBN_GridSetBarsColorsDefaultName)]
        public void SetBarsColors(GridVisualStyles headerBarStyle, Office2007ColorScheme scrollBarStyle, Color groupBarMainColor, Color groupBarDarkColor)
        {
            if (InvokeRequired)
            {
                Invoke(new InvokeSetBarsColors(SetBarsColors), headerBarStyle, scrollBarStyle, groupBarMainColor, groupBarDarkColor);
            }
            else
            {
                if (m_gridSetting != null)
                {
                    // The current grid back color and line color are kept; only the bar and
                    // scrollbar styles change.
                    m_gridSetting.SetGeneralStyles(headerBarStyle, scrollBarStyle, groupBarMainColor, groupBarDarkColor, m_gridSetting.GridBackColor, m_gridSetting.GridLineColor);
                    ApplyTableStyle();
                }
            }
        }

        delegate void InvokeSetBarsColors(GridVisualStyles headerBarStyle, Office2007ColorScheme scrollBarStyle, Color groupBarMainColor, Color groupBarDarkColor);

        /// <summary>
        /// Expands all records
        /// </summary>
        [ExtGUILibrary.Common.MethodCalledByName(ExtGUILibrary.Common.StringConst.MCBN_GridExpandAllGroupsName)]
        public void ExpandAllGroups()
        {
            // Expands every record at every level.
            Table.ExpandAllRecords();
        }

        /// <summary>
        /// Collapses all records
        /// </summary>
        [ExtGUILibrary.Common.MethodCalledByName(ExtGUILibrary.Common.StringConst.MCBN_GridCollapseAllGroupsName)]
        public void CollapseAllGroups()
        {
            // Any edit is cancelled first. After everything collapses, each GridRecordRow among
            // the table's elements is expanded again, so the top-level records stay open.
            CancelEdit();
            Table.CurrentElement = null;
            Table.CollapseAllRecords();
            if (Table.Elements.Count > 0)
            {
                foreach (Element entity in Table.Elements)
                {
                    if (entity is GridRecordRow)
                    {
                        Element.GetRecord(entity).IsExpanded = true;
                    }
                }
            }
        }

        #region Event (enabling key events on extended cells) management methods

        /// <summary>
        /// Register a function to be called on a cell state will change
        /// </summary>
        /// <param name="handlerToRegister">Function to register on keydown event</param>
        public void RegisterFunctionOnBeforeStateTransition(EventHandler<StateTransitionEventArgs> handlerToRegister)
        {
            // A null handler is ignored. Registered handlers are called on the UI thread from
            // Cell_BeforeStateTransition.
            if (handlerToRegister != null)
            {
                OnBeforeStateTransition += handlerToRegister;
            }
        }

        /// <summary>
        /// Unregisters a function from cell state will change events
        /// </summary>
        /// <param name="handlerToUnregister">Function to unregister from keydown event</param>
        public void UnregisterFunctionOnBeforeStateTransition(EventHandler<StateTransitionEventArgs> handlerToUnregister)
        {
            if (handlerToUnregister != null)
            {
                OnBeforeStateTransition -= handlerToUnregister;
            }
        }

        /// <summary>
        /// Registers a function on cell state has changed
        /// </summary>
        /// <param name="handlerToRegister">Function to register on keyup event</param>
        public void RegisterFunctionOnAfterStateTransition(EventHandler<StateTransitionEventArgs> handlerToRegister)
        {
            // A null handler is ignored. Handlers run on the UI thread from
            // Cell_AfterStateTransition.
            if (handlerToRegister != null)
            {
                OnAfterStateTransition += handlerToRegister;
            }
        }

        /// <summary>
        /// Unregisters a function from cell state has changed events
        /// </summary>
        /// <param name="handlerToUnregister">Function to unregister from keyup event</param>
        public void UnregisterFunctionOnAfterStateTransition(EventHandler<StateTransitionEventArgs> handlerToUnregister)
        {
            if (handlerToUnregister != null)
            {
                OnAfterStateTransition -= handlerToUnregister;
            }
        }

        #endregion

        #region Column or row header context menu management methods

        /// <summary>
        /// Selects the cell of the current search column in a record if it matches the searched value
        /// </summary>
        /// <param name="record">Record to test</param>
        /// <param name="rowDict">Cells of the record</param>
        /// <param name="dataValueFilter">Searched value</param>
        /// <returns>True if the cell matches, false otherwise</returns>
        private bool SearchSelectCurrentCell(GridRecord record, RowCellDictionary rowDict, string dataValueFilter)
        {
            // The caller must set m_currentSearchColumnName to a key of rowDict first. Matching is
            // a case-insensitive substring test on the display value; for example, "Abc" matches
            // "b".
            bool bMatchFound = false;
            CellElement currentCell = rowDict.Dictionary[m_currentSearchColumnName];
            // The call IsValid is set to test if power value is set or not.
            // If not the expression must not be displayed and tested
            if (currentCell.IsValid && currentCell.DefaultStyleType == StyleDefinitionSetting.eStyleType.NoStyle)
            {
                string currentDisplayValue = currentCell.DisplayValue;
                // If test is positive (match found in current cell value)
                if (currentDisplayValue != null && currentDisplayValue.ToLower().Contains(dataValueFilter.ToLower()) && m_gridDescriptor != null)
                {
                    RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();
                    RecordFilterDescriptor filter = null;
                    // Ignoring record found if it is filtered
                    if (!IsRecordFiltered(recordFilters, currentCell.RowId, out filter))
                    {
                        // A match in a filtered-out row is ignored. Otherwise the cell becomes the
                        // selection, is scrolled into view, and the control is repainted.
                        m_flatTable.SelectCell(new SelectedCellIdentity(currentCell), m_gridSetting.MultiSelection);
                        TableControl.ScrollInView(record);
                        Refresh();
                        bMatchFound = true;
                    }
                }
            }
            if (!bMatchFound)
            {
                // A miss clears the selection, so during a search only the matched cell stays
                // selected.
                m_flatTable.SelectCell(null, m_gridSetting.MultiSelection);
            }
            return bMatchFound;
        }

        /// <summary>
        /// Finds the first item-id filter whose first condition equals the row id. Callers reuse
        /// the returned filter to remove it.
        /// </summary>
        private bool IsRecordFiltered(RecordFilterDescriptorCollection recordFilters, string rowIdFilter, out RecordFilterDescriptor filter)
        {
            filter = null;
            foreach (RecordFilterDescriptor f in recordFilters)
            {
                if ((f.Name == "ExtPSGridGrouping_ItemId") && (f.Conditions.Count > 0) && (f.Conditions[0].CompareText == rowIdFilter))
                {
                    filter = f;
                    break;
                }
            }
            return (filter != null);
        }
        #endregion
        #region Public methods

        #region Event (enabling key events on extended cells) management methods

        /// <summary>
        /// Register an extended cell model
        /// </summary>
        /// <param name="customCellId">Registered extended cell identifier</param>
        /// <param name="customCellType">Type of the cell model to register</param>
        public void RegisterCustomCellModel(string customCellId, Type customCellType)
        {
            // The model is built with TableModel.Rows.Model as its only constructor argument. Any
            // failure, such as a missing constructor or an id already in use, is swallowed, and
            // the id is then not recorded for Dispose.
            GridCellModelBase cellModel;
            try
            {
                cellModel = (GridCellModelBase)Activator.CreateInstance(customCellType, TableModel.Rows.Model);
                if (cellModel != null)
                {
                    TableModel.CellModels.Add(customCellId, cellModel);
                    m_customCellModels.Add(customCellId, customCellType);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Search
        /// <summary>
        /// Information on the search parameters
        /// </summary>
        private class SearchParameters
        {
            #region Private members
            /// <summary>
            /// Data (filter) value to search for
            /// </summary>
            private string m_dataValue;
            /// <summary>
            /// Column name (or header title) in which search is done
            /// </summary>
            private string m_columnName;
            #endregion
            #region Constructor
            /// <summary>
            /// Constructor
            /// </summary>
            public SearchParameters()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="dataValue">Data (filter) value to search for</param>
            /// <param name="columnName">Column name (or header title) in which search is done</param>
            public SearchParameters(string dataValue, string columnName)
            {
                // Stores the values that SameParameters compares on later calls.
                m_dataValue = dataValue;
                m_columnName = columnName;
            }
            #endregion
            #region Methods
            /// <summary>
            /// Tests wether search parameters are the same as those given in arguments
            /// </summary>
            /// <param name="dataValue">Data (filter) value to test</param>
            /// <param name="columnName">Column name (or header title) in which search is done</param>
            /// <returns>True if paraameters are the same, false otherwise</returns>
            public bool SameParameters(string dataValue, string columnName)
            {
                // Plain string equality on both values. A fresh instance holds nulls, so it
                // matches only a search whose value and column are both null.
                return (m_dataValue == dataValue && m_columnName == columnName);
            }
            #endregion
        }
        #endregion
        #region Column methods

        public void SetKernel(IKernel kernel)
        {
            // Overrides the kernel that BuildDataSourceTables would otherwise fetch from a
            // FunctionalPanel parent.
            m_Kernel = kernel; }
        #endregion

        #endregion

        #endregion

    }
}
