/*
 * Shows parameter rows in a Syncfusion grouping grid, either as one flat list or nested under
 * hierarchy nodes, and keeps each displayed value in step with its cell object. A presenter
 * supplies grid settings, hierarchy levels and a node-to-rows map. BuildDataSourceTables turns
 * that map, once, into a node table and a leaf table holding every row. PopulateGridView then
 * copies the selected node's branch into the flat table and binds it as the grid source. Each
 * row's cells live in one RowCellDictionary shared by its leaf and flat rows, and cell events
 * write values back into the DataRows on the UI thread. Rows and nodes are hidden through record
 * filters on the ItemId column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;

using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

using GUILibrary.Controls.Syncfusion;
using CommonFmkHmiLib.Common;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.Dictionaries;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor;
using CommonFmkHmiLib.HierarchicalGridPanel;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping
{
    /// <summary>
    /// Grid control for parameter rows. Setup runs in this order: SetHmiPresenter, then
    /// GetInitialGridPanelData, then BuildGridByDataSourceId. GetInitialGridPanelData loads the
    /// settings and applies the blue theme, which creates the table style. Many public members do
    /// nothing while the settings or the grid descriptor are still null, so calls made before setup
    /// can be silently lost.
    /// </summary>
    public class ExtPSGridGrouping : PSGridGrouping, ICtrlParameterModels, IUICulture
    {
        /// <summary>
        /// Set through SetHmiPresenter. GetInitialGridPanelData and GetUpdatedGridPanelData call it
        /// without a null check, and CreateLeafTable hands it to every CellElement, so it must be
        /// assigned before any data is loaded or built.
        /// </summary>
        private GridPanelHMIPresenter gridPanelHmiPresenter;
        #region Attributes

        /// <summary>
        /// Read when the data source is built and when a node's rows are replaced in
        /// BuildGridOnGrpModified; it is pushed to the CurrentValue cells of the affected rows.
        /// BuildDataSourceTables pushes it only when it is false.
        /// </summary>
        public bool _allowModification;

        /// <summary>
        /// Recreated on every SetGeneralStyles call and null until a theme or bar colors are
        /// applied. ApplyTableStyle, BuildDataSourceTables, the border handler and SetCellStyle
        /// read it, so a theme must be set before the grid is built.
        /// </summary>
        private GridTableStyleInfo gridTableStyleInfo;
        /// <summary>
        /// One row for each NodeInfo of every node, filled by CreateNodeTable. In hierarchical mode
        /// it is the nested "ExtPSGridGrouping_NodeTable" source, and HideNode and ShowNode filter
        /// on it.
        /// </summary>
        private NodeDataTable m_nodeTable;
        /// <summary>
        /// Master copy of every parameter row of every node, each with its RowCellDictionary. The
        /// flat table is rebuilt from it whenever the displayed node changes, and
        /// BuildGridOnGrpModified replaces the rows of a single node in it.
        /// </summary>
        private LeafDataTable m_leafTable;
        /// <summary>
        /// Rebuilt by PopulateGridView with a single row for the selected node. Its first row's
        /// ItemId is the selected branch path used by UpdateFlatTable, and its NodeElement gives
        /// the reference level for the indentation in SetNodeButtonStyle.
        /// </summary>
        private NodeDataTable m_rootTable;
        /// <summary>
        /// Rows of the selected branch only, copied from the leaf table. It is the grid source in
        /// NONE mode and the nested "ExtPSGridGrouping_LeafTable" source in hierarchical mode.
        /// Drawing, selection, search and clipboard all look cells up through this table.
        /// </summary>
        private LeafDataTable m_flatTable;
        /// <summary>
        /// Supplies relative levels and last-level checks for node rows; it also guards GridBuilt,
        /// so a null list means the grid is never reported as built.
        /// </summary>
        private HierarchyLevelList m_hierarchyLevelList;
        /// <summary>
        /// The node currently displayed. BuildGridByDataSourceId compares a newly requested node
        /// with it by Equals and skips the rebuild when they match.
        /// </summary>
        private NodeInfo m_selectedDisplayedDataSet;
        /// <summary>
        /// Created in BuildDataSourceTables for the NONE or HIERARCHICAL mode, and released both on
        /// rebuild and in Dispose. It owns the column order, the sorting and the record filters
        /// that the row, node and column methods read and write back.
        /// </summary>
        private PSGridDescriptor m_gridDescriptor;
        /// <summary>
        /// Snapshot of each column's IsReadOnly flag taken by SuspendEditing, so that ResumeEditing
        /// reopens only the columns that were writable before.
        /// </summary>
        private Dictionary<string, bool> m_previousReadOnlyStates = new Dictionary<string, bool>();
        /// <summary>
        /// Keys of the expanded records, stored per node path. PopulateGridView saves the state of
        /// the outgoing node here before it rebuilds, and restores the state of the incoming node
        /// afterwards, so a user's expansion survives switching between nodes.
        /// </summary>
        private Dictionary<string, List<string>> m_expandedItems = new Dictionary<string, List<string>>();
        /// <summary>
        /// Loaded from resources in InitializeComponent. Its image indexes follow the order of
        /// eGridButtonImage, which is used to pick the node button and filter icons.
        /// </summary>
        private ImageList m_imageListGroupBarIcon;

        private IContainer components;
        /// <summary>
        /// Set once the cell handlers, table handlers, tables and cell models have been torn down,
        /// so a second Dispose call skips that part.
        /// </summary>
        private bool m_bDisposed;
        /// <summary>
        /// Set to true when a hierarchical grid is populated; CanExpandAndCollapse requires it.
        /// </summary>
        private bool hasGroupBars;
        /// <summary>
        /// The cell whose editor is open. It is set when editing starts or when a check box cell
        /// enters customized editing, and its edited state is cleared when editing completes or the
        /// check box cell changes. Cell clicks read its Evaluated flag.
        /// </summary>
        private CellElement currentCellInEditing;
        private CellElement modifiedCellInEditing;
        private bool hideNodeWithNoChild;

        /// <summary>
        /// Grid settings from the presenter: mode, columns, colors, fonts and selection options.
        /// Many methods return early while it is null, and SetGeneralStyles writes the theme colors
        /// back into it.
        /// </summary>
        private GridSettingInfo gridSettingInfo;
        /// <summary>
        /// Node-to-rows map from the presenter that feeds BuildDataSourceTables and the lookup by
        /// data source id. BuildGridOnGrpModified replaces entries in place.
        /// </summary>
        private IDictionary<NodeInfo, RowsInfo> nodeInformation;
        /// <summary>
        /// Set after BuildDataSourceTables has built the tables and nothing in this class sets it
        /// back to false, so BuildGridByDataSourceId builds the data source only once per control.
        /// </summary>
        private bool IsDataSourceBuilt;
        /// <summary>
        /// Copied from the settings in ApplyTableStyle. In flat mode, when it is false,
        /// UpdateFlatTable keeps only the first row of each parameter name.
        /// </summary>
        private bool allowDuplicateParameter;
        /// <summary>
        /// Maps a parameter id to the CurrentValue cells created for it. It is a list because the
        /// same ParameterId can occur under several nodes. SetParameterReadOnly updates every cell
        /// in the list at once.
        /// </summary>
        private Dictionary<string, List<CellElement>> nodeCellDictionary;

        /// <summary>
        /// Each value doubles as an index into m_imageListGroupBarIcon. The first four pick the
        /// node button icons; Filter and FilterInactive are handed to the FilterHeaderSetting.
        /// </summary>
        internal enum eGridButtonImage : int
        {
            RightLevel,
            DownLevel,
            Right,
            Down,

            Filter,
            FilterInactive,
        };

        // Custom cell identification data
        private Dictionary<string, Type> m_customCellModels = new Dictionary<string, Type>();

        // Items selected
        private SearchParameters m_currentSearch = new SearchParameters();
        /// <summary>
        /// Id of the row where the last search hit was found. It is cleared after a miss, so that
        /// the next Search call starts a fresh pass instead of continuing.
        /// </summary>
        private string m_currentSearchItemId;
        /// <summary>
        /// Column of the last search hit within m_currentSearchItemId, so that the next call can
        /// resume in the columns that follow it.
        /// </summary>
        private string m_currentSearchColumnName;

        // Events to manage parent dependencies
        private event EventHandler<StateTransitionEventArgs> OnBeforeStateTransition;
        /// <summary>
        /// Both private events forward cell state transitions to outside subscribers on the UI
        /// thread; they are reached only through the Register and Unregister methods below.
        /// </summary>
        private event EventHandler<StateTransitionEventArgs> OnAfterStateTransition;

        // Copy menu item
        private ContextMenuStrip m_contextMenuStrip;
        /// <summary>
        /// Single entry of the context menu; clicking it copies the selected cells through the same
        /// clipboard path as Ctrl+C.
        /// </summary>
        private ToolStripMenuItem m_copyToolStripMenuItem;

        #endregion

        // DELEGATES

        private delegate void DisposeDelegtae(bool disposing);
        /// <summary>
        /// Delegates that carry the handler arguments when a call from a worker thread is re-posted
        /// to the UI thread through Invoke or BeginInvoke.
        /// </summary>
        private delegate void InvokeCellAfterStateTransition(object sender, StateTransitionEventArgs e);
        private delegate void InvokeCellBeforeStateTransition(object sender, StateTransitionEventArgs e);
        private delegate void InvokeCellValueChanged(object sender, CellValueChangedEventArgs e);
        private delegate void InvokeSetBarsColors(GridVisualStyles headerBarStyle, Office2007ColorScheme scrollBarStyle, Color groupBarMainColor, Color groupBarDarkColor);
        private delegate void InvokeSetBarsDefaultTheme();

        // CONSTRUCTOR

        public ExtPSGridGrouping()
        {
            // Runs first so that the image list, the context menu and the font and color handlers
            // exist before any table or cell model is set up.
            InitializeComponent();

            // Empty tables are created up front so that the null checks in GridBuilt, SetCellValue
            // and the rest pass before a build. BuildDataSourceTables replaces all four tables.
            m_rootTable = new NodeDataTable();
            m_flatTable = new LeafDataTable();
            m_nodeTable = new NodeDataTable();
            m_leafTable = new LeafDataTable();

            // Register default cells
            RegisterCustomCellModel("NodeButtonStatic", typeof(NodeButtonStaticCellModel));

            // Three cell type ids share the numeric up-down model. Each registration goes into
            // both TableModel.CellModels and m_customCellModels, so that Dispose can remove every
            // id it added.
            RegisterCustomCellModel("Int32NumericUpDown", typeof(NumericUpDownCellModel));
            RegisterCustomCellModel("UInt32NumericUpDown", typeof(NumericUpDownCellModel));
            RegisterCustomCellModel(GridCellTypeName.NumericUpDown, typeof(NumericUpDownCellModel));

            RegisterCustomCellModel(GridCellTypeName.Static, typeof(StaticCellModel));
            RegisterCustomCellModel(GridCellTypeName.TextBox, typeof(TextBoxCellModel));
            RegisterCustomCellModel(GridCellTypeName.ComboBox, typeof(ComboBoxCellModel));
            RegisterCustomCellModel(GridCellTypeName.CheckBox, typeof(CheckBoxCellModel));

            // Center single column drawing
            InvalidateAllWhenListChanged = false;
            // Both drawing flags are set once here, and nothing else in this class changes them.
            UseDefaultsForFasterDrawing = true;
        }
        
        #region Overridden Properties

        /// <summary>
        /// A call from another thread is re-posted to the UI thread with BeginInvoke and returns at
        /// once, so the actual teardown happens later on the UI thread.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DisposeDelegtae(Dispose), new object[] { disposing });
                return;
            }

            // The teardown runs only on the first call. It unhooks the cell handlers, removes the
            // grid and table handlers, releases the data tables and unregisters the custom cell
            // models.
            if (!m_bDisposed)
            {
                // Dispose cell event handlers
                List<GridRecord> leafRecordList = null;
                // Called without a record id, GetLeafRecordList returns 0, so the loop covers
                // every leaf record that is reachable from the grid's records.
                int firstRecordIndex = GetLeafRecordList(Table.Records, ref leafRecordList);
                for (int i = firstRecordIndex; i < leafRecordList.Count; i++)
                {
                    GridRecord record = leafRecordList[i];
                    string recordId = string.Empty;
                    // A record without primary keys yields an empty id, which is then looked up
                    // like any other id.
                    if (record.PrimaryKeys.Length > 0)
                    {
                        recordId = (string)record.PrimaryKeys[0];
                    }

                    DataRow dataRow = this.m_flatTable.FindRow(recordId);
                    if (dataRow != null)
                    {
                        // The row-dictionary column holds the CellElement objects of the row,
                        // keyed by column id; these are the objects that carry the subscriptions.
                        RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;

                        // Only the cells of columns in the current visible order are unhooked;
                        // cells of hidden columns keep their handlers.
                        GridVisibleColumnDescriptorCollection columns = this.m_gridDescriptor.GetColumnsOrder();
                        for (int j = 0; j < columns.Count; j++)
                        {
                            if (rowDict.Dictionary.ContainsKey(columns[j].Name))
                            {
                                CellElement cellElement = rowDict.Dictionary[columns[j].Name];
                                cellElement.BeforeStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_BeforeStateTransition);
                                cellElement.AfterStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_AfterStateTransition);
                                cellElement.EditValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_EditValueChanged);
                                cellElement.ReadOnlyChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_ReadOnlyChanged);
                                cellElement.DefaultAndRangeValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_DefaultAndRangeValueChanged);
                            }
                        }
                    }
                }

                // Runs before ReleaseDataSourceTables because RemoveTableEventHandlers detaches
                // ColumnChanged from m_flatTable.InnerTable, which no longer exists once the
                // tables are released.
                RemoveTableEventHandlers();
                ReleaseDataSourceTables();

                // Removes every cell model id registered through RegisterCustomCellModel from the
                // table model.
                foreach (string customCellId in m_customCellModels.Keys)
                {
                    TableModel.CellModels.Remove(customCellId);
                }

                m_bDisposed = true;
            }

            // Release Grid descriptor
            if (m_gridDescriptor != null)
            {
                // The descriptor is released on every call that gets this far, not only on the
                // first one.
                m_gridDescriptor.Release();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each wheel notification scrolls exactly one row, whatever the size of the delta. With
        /// TopRowIndex 10, a delta of 120 gives 9 and a delta of -240 gives 11. The base handler is
        /// not called.
        /// </summary>
        protected override void OnTableControlMouseWheel(GridTableControlMouseEventArgs e)
        {
            int nNbRow = 1;

            if (e.Inner.Delta > 0)
            {
                nNbRow = -nNbRow;
            }

            e.TableControl.SetTopRow(e.TableControl.TopRowIndex + nNbRow);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True when all four tables, the hierarchy list and the settings exist and GridMode is not
        /// UNDEFINED. The constructor already creates the tables, so in practice this depends on
        /// GetInitialGridPanelData having loaded the settings and hierarchy.
        /// </summary>
        public bool GridBuilt
        {
            get
            {
                bool gridBuilt = false;
                if (m_rootTable != null &&
                    m_flatTable != null &&
                    m_nodeTable != null &&
                    m_leafTable != null &&
                    m_hierarchyLevelList != null &&
                    gridSettingInfo != null &&
                    gridSettingInfo.GridMode != eGridMode.UNDEFINED)
                {

                    gridBuilt = true;
                }

                return gridBuilt;
            }
        }

        /// <summary>
        /// Requires a built hierarchical grid that has been populated at least once (hasGroupBars)
        /// and at least one node row not excluded by an ItemId filter.
        /// </summary>
        public bool CanExpandAndCollapse
        {
            get
            {
                bool canExpandAndCollapse = false;

                if (GridBuilt &&
                    gridSettingInfo.GridMode == eGridMode.HIERARCHICAL &&
                    hasGroupBars &&
                    IsThereVisibleNodeOnFirstLevel())
                {
                    canExpandAndCollapse = true;
                }

                return canExpandAndCollapse;
            }
        }

        /// <summary>
        /// Scans every row of m_nodeTable, not only the first level, and stops at the first node
        /// that has no ItemId filter. It checks the row record filters from GetRecordFilters, not
        /// the node filters.
        /// </summary>
        private bool IsThereVisibleNodeOnFirstLevel()
        {
            bool isThereVisibleNodeOnFirstLevel = false;

            if (m_gridDescriptor != null && m_selectedDisplayedDataSet != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();
                RecordFilterDescriptor filter = null;
                if (m_selectedDisplayedDataSet != null)
                {
                    foreach (object nodeRow in m_nodeTable.InnerTable.Rows)
                    {
                        NodeElement node = ((DataRow)nodeRow)["ExtPSGridGrouping_NodeElement"] as NodeElement;

                        if (node != null &&
                            !IsRecordFiltered(recordFilters, node.Id, out filter))
                        {
                            isThereVisibleNodeOnFirstLevel = true;
                            break;
                        }
                    }
                }
            }

            return isThereVisibleNodeOnFirstLevel;
        }

        /// <summary>
        /// Same test as GridBuilt.
        /// </summary>
        public bool CanSearch
        {
            get
            {
                bool canSearch = false;
                if (GridBuilt)
                {
                    canSearch = true;
                }

                return canSearch;
            }
        }

        /// <summary>
        /// Replacing the settings does not restyle or rebuild the grid; the new object is read on
        /// the next build, theme or style query.
        /// </summary>
        public GridSettingInfo GridSetting
        {
            get { return gridSettingInfo; }
            set { gridSettingInfo = value; }
        }

        /// <summary>
        /// BuildGridByDataSourceId and GetNodeInfoBySelectedDataSourceId read this map, and
        /// GetInitialGridPanelData fetches it only while it is null.
        /// </summary>
        public IDictionary<NodeInfo, RowsInfo> NodeInformation
        {
            get { return nodeInformation; }
            set { nodeInformation = value; }
        }

        /// <summary>
        /// Read by GridBuilt, by the node level and indentation logic and by the hierarchical
        /// descriptor; setting it does not rebuild anything.
        /// </summary>
        public HierarchyLevelList HierarchyLevels
        {
            get { return m_hierarchyLevelList; }
            set { m_hierarchyLevelList = value; }
        }

        /// <summary>
        /// Setting it directly does not repopulate the view; BuildGridByDataSourceId and
        /// BuildGridOnModification assign it and then call PopulateGridView.
        /// </summary>
        public NodeInfo SelectedDisplayedDataSet
        {
            get { return m_selectedDisplayedDataSet; }
            set { m_selectedDisplayedDataSet = value; }
        }

        #endregion

        #region IUpdateUIModels Members

        public void SetCellStyle(string rowId, string colId, GUILibraryInterfaces.DataObjects.Common.StyleDefinitionSetting style)
        {
        }

        /// <summary>
        /// If not indicated in Grid Settings, the default readonly cell background color is Lightgray
        /// </summary>
        public Color DefaultReadonlyBackColor
        {
            get
            {
                // The fixed gray applies only while no settings are loaded; otherwise the settings
                // value is returned as it is.
                Color readonlyCellBackColor = Color.FromArgb(217,217,217);
                if (gridSettingInfo != null)
                {
                    readonlyCellBackColor = gridSettingInfo.DefaultReadonlyBackColor;
                }

                return readonlyCellBackColor;
            }
        }

        /// <summary>
        /// If not indicated in Grid Settings, the default readonly cell background color is Lightgray
        /// </summary>
        public Color ReadOnlyCellBackColor
        {
            get
            {
                // Same fallback as DefaultReadonlyBackColor, but read from the
                // ReadOnlyCellBackColor setting, which SetCellStyle uses for read-only cells in
                // writable columns.
                Color readonlyCellBackColor = Color.FromArgb(217, 217, 217);
                if (gridSettingInfo != null)
                {
                    readonlyCellBackColor = gridSettingInfo.ReadOnlyCellBackColor;
                }

                return readonlyCellBackColor;
            }
            set
            {
                // Without loaded settings the value is discarded, so a color set before
                // GetInitialGridPanelData does not survive.
                if (gridSettingInfo != null)
                {
                    gridSettingInfo.ReadOnlyCellBackColor = value;
                }
            }
        }

        /// <summary>
        /// If not indicated in Grid Settings, the default readonly cell background color is Lightgray
        /// </summary>
        public Color ReadOnlyColumnBackColor
        {
            get
            {
                // SetCellStyle gives this color priority over the read-only cell color when a
                // whole column is read-only.
                Color readOnlyColumnBackColor = Color.FromArgb(217, 217, 217);
                if (gridSettingInfo != null)
                {
                    readOnlyColumnBackColor = gridSettingInfo.ReadOnlyColumnBackColor;
                }

                return readOnlyColumnBackColor;
            }
            set
            {
                // Like the cell color setter, this ignores the value while the settings are null.
                if (gridSettingInfo != null)
                {
                    gridSettingInfo.ReadOnlyColumnBackColor = value;
                }
            }
        }

        /// <summary>
        /// The newCulture argument is not used. Every cell in the leaf table is asked through
        /// NotifyEditValueChanged to report its edit value again; cells are wired to
        /// Cell_EditValueChanged, which writes values into flat rows and refreshes.
        /// </summary>
        public void ChangeUICulture(CultureInfo newCulture)
        {
            if (GridBuilt)
            {
                foreach (object curRow in m_leafTable.InnerTable.Rows)
                {
                    RowCellDictionary rowDict = ((DataRow)curRow)["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                    if (rowDict != null)
                    {
                        foreach (CellElement curCell in rowDict.Dictionary.Values)
                        {
                            curCell.NotifyEditValueChanged();
                        }
                    }
                }
            }
        }

        #endregion

        public void SuspendUI()
        {
            if (InvokeRequired)
            {
                // From another thread, SuspendLayout is queued asynchronously, so layout may not
                // yet be suspended when this method returns.
                BeginInvoke(new MethodInvoker(SuspendLayout));
                return;
            }
            SuspendLayout();
        }

        public void ResumeUI()
        {
            if (InvokeRequired)
            {
                // Re-posts itself to the UI thread, so the resume and the full invalidation run
                // there.
                BeginInvoke(new MethodInvoker(ResumeUI));
                return;
            }
            ResumeLayout();
            // Invalidate(true) repaints the child controls too, including the table control.
            Invalidate(true);
        }

        #region Syncfusion Events

        private bool ExtPSGridGrouping_GetThumbnailImageAbort()
        {
            // Required callback for Image.GetThumbnailImage; returning false means the thumbnail
            // is never aborted.
            return false;
        }

        /// <summary>
        /// QueryCellStyleInfo event handler of the table control.
        /// We can change the displayed value of the cell
        /// </summary>
        private void ExtPSGridGrouping_QueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            // Node rows are tried first, resolved against the root table; every other cell is
            // looked up in the flat table. A cell found in neither keeps the style the grid gave
            // it.
            NodeElement node = m_nodeTable.GetNode(e.TableCellIdentity, m_rootTable);
            if (node != null)
            {
                SetNodeStyle(node, e);
            }
            else
            {
                DataRow dataRow = null;
                CellElement cell = m_flatTable.GetCell(e.TableCellIdentity, out dataRow);
                if (cell != null)
                {
                    SetCellStyle(cell, dataRow, e);
                }
            }
        }

        /// <summary>
        /// Get the descriptor of a cell
        /// </summary>
        /// <param name="tableCellIdentity">Identity of the cell in the table</param>
        /// <returns>The cell descriptor</returns>
        public CellDescriptor GetCell(GridTableCellStyleInfoIdentity tableCellIdentity)
        {
            // Returns null for any cell that is not a parameter cell of the flat table, such as
            // node rows and headers.
            CellDescriptor cellDesc = null;

            DataRow dataRow = null;
            CellElement cellElement = m_flatTable.GetCell(tableCellIdentity, out dataRow);
            if (cellElement != null)
            {
                cellDesc = new CellDescriptor(cellElement.Info.RowId, cellElement.Info.ColumnId, cellElement.Info.ParamId);
            }

            return cellDesc;
        }

        /// <summary>
        /// TableControlPrepareViewStyleInfo event handler of the table control.
        /// </summary>
        /// <param name="sender">The component which invokes the event</param>
        /// <param name="e">Object that contains the arguments</param>
        private void ExtPSGridGrouping_TableControlPrepareViewStyleInfo(object sender, GridTableControlPrepareViewStyleInfoEventArgs e)
        {
            // Applies only to the nested leaf table of a hierarchical grid with parameter table
            // borders enabled. Column 1 gets the left border and the last visible column the right
            // one; with 5 visible columns that is column index 5.
            if (e.TableControl.TableDescriptor.Name == "ExtPSGridGrouping_LeafTable" &&
                gridSettingInfo != null &&
                gridSettingInfo.GridMode == eGridMode.HIERARCHICAL &&
                gridSettingInfo.ShowParameterTableBorders)
            {
                if(e.Inner.ColIndex == 1)
                {
                    e.Inner.Style.Borders.Left = this.gridTableStyleInfo.GridBorder;
                }
                else
                    if (e.Inner.ColIndex == e.TableControl.TableDescriptor.VisibleColumns.Count)
                {
                    e.Inner.Style.Borders.Right = this.gridTableStyleInfo.GridBorder;
                }
            }
        }

        /// <summary>
        /// TableControlCellButtonClicked event handler of the grouping grid.
        /// </summary>
        /// <param name="sender">The component which invokes the event</param>
        /// <param name="e">Object that contains the arguments</param>
        private void ExtPSGridGrouping_TableControlCellButtonClicked(object sender, GridTableControlCellButtonClickedEventArgs e)
        {
            // The node button toggles expansion only for record rows of the nested node table;
            // clicks on other button types or other tables are ignored.
            if (e.Inner.Button is NodeButtonStaticCellButton)
            {
                Element element = e.TableControl.Table.DisplayElements[e.Inner.RowIndex];
                if (e.TableControl.TableDescriptor.Name == "ExtPSGridGrouping_NodeTable" &&
                    Element.IsRecord(element))
                {

                    Record record = Element.GetRecord(element);
                    record.IsExpanded = record.IsExpanded ? false : true;
                }
            }
        }

        /// <summary>
        /// TableControlDrawCellDisplayText event handler of the grouping grid
        /// </summary>
        /// <param name="sender">The component which invokes the event</param>
        /// <param name="e">Object that contains the arguments</param>
        private void ExtPSGridGrouping_TableControlDrawCellDisplayText(object sender, GridTableControlDrawCellDisplayTextEventArgs e)
        {
            // A cell that is not being edited shows its CellElement text; an edited cell keeps the
            // text of the grid's editor.
            GridTableCellStyleInfo info = e.Inner.Style as GridTableCellStyleInfo;
            DataRow dataRow;
            CellElement cell = m_flatTable.GetCell(info.TableCellIdentity, out dataRow);
            if (cell != null && !cell.IsEdited)
            {
                e.Inner.DisplayText = cell.ToString();
            }
        }

        /// <summary>
        /// TableControlDrawCell event handler of the grouping grid
        /// </summary>
        /// <param name="sender">The component which invokes the event</param>
        /// <param name="e">Object that contains the arguments</param>
        private void ExtPSGridGrouping_TableControlDrawCell(object sender, GridTableControlDrawCellEventArgs e)
        {
            // A check box cell not being edited gets its checked value from the cell text through
            // Boolean.TryParse, which accepts "True" or "False" in any case; any other text leaves
            // the value the grid already had.
            GridTableCellStyleInfo info = e.Inner.Style as GridTableCellStyleInfo;
            DataRow dataRow;
            CellElement cell = m_flatTable.GetCell(info.TableCellIdentity, out dataRow);
            if (cell != null && !cell.IsEdited && e.Inner.Style.CellType == GridCellTypeName.CheckBox)
            {
                bool result = false;
                if (Boolean.TryParse(cell.ToString(), out result))
                {
                    e.Inner.Style.CellValue = result;
                }
            }
        }

        /// <summary>
        /// Fired when the current cell starts to be edited
        /// </summary>
        private void ExtPSGridGrouping_TableControlCurrentCellStartEditing(object sender, GridTableControlCancelEventArgs e)
        {
            // The current cell and the cell one column to its right are looked up by table
            // position in the flat table.
            this.currentCellInEditing = m_flatTable.GetCell(e.TableControl, e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
            this.modifiedCellInEditing = m_flatTable.GetCell(e.TableControl, e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex + 1);

            // The cell can refuse the edited state; SetEditedState returning false cancels the
            // grid's editing.
            if (this.currentCellInEditing != null && !this.currentCellInEditing.SetEditedState(true))
            {
                e.Inner.Cancel = true;
            }
        }

        /// <summary>
        /// Fired when the current cell has been edited
        /// </summary>
        private void ExtPSGridGrouping_TableControlCurrentCellEditingComplete(object sender, GridTableControlEventArgs e)
        {
            // Clears the edited state of the cell that started editing, if any.
            if (this.currentCellInEditing != null)
            {
                this.currentCellInEditing.SetEditedState(false);
            }
        }

        /// <summary>
        /// Fired when a CheckBoxCell is checked
        /// </summary>
        private void ExtPSGridGrouping_TableControlCheckBoxClick(object sender, GridTableControlCellClickEventArgs e)
        {
            // A check box click is handled exactly like a plain cell click, so it goes through the
            // same selection logic.
            this.ExtPSGridGrouping_TableControlCellClick(sender, e);
        }

        /// <summary>
        /// Fired when a cell is clicked
        /// </summary>
        private void ExtPSGridGrouping_TableControlCellClick(object sender, GridTableControlCellClickEventArgs e)
        {
            // The modifier keys are read before the selection call, so Ctrl and Shift clicks can
            // reach SelectCell.
            Keys key = ModifierKeys;
            if (e.Inner.MouseEventArgs.Button == MouseButtons.Left || e.Inner.MouseEventArgs.Button == MouseButtons.Right)
            {
                CellElement cell = m_flatTable.GetCell(e.TableControl, e.Inner.RowIndex, e.Inner.ColIndex);
                if (cell != null)
                {
                    // When the cell being edited is in the Evaluated state, any click on a
                    // parameter cell moves focus back to the grid control. This happens for right
                    // clicks too, which do not change the selection.
                    if (this.currentCellInEditing != null &&
                        (this.currentCellInEditing.State & eCellStates.Evaluated) == eCellStates.Evaluated)
                    {
                        Focus();
                    }

                    if (e.Inner.MouseEventArgs.Button == MouseButtons.Left)
                    {
                        // Selection changes here, in SetSelectedCells, in Search, in
                        // PopulateGridView and in BuildGridOnGrpModified are all serialized on the
                        // same lock(this).
                        lock (this)
                        {
                            m_flatTable.SelectCell(new SelectedCellIdentity(e.TableControl, e.Inner.RowIndex, e.Inner.ColIndex, cell), key, this.gridSettingInfo.MultiSelection);
                        }
                    }
                }
            }
        }

        private void ExtPSGridGrouping_FontChanged(object sender, EventArgs e)
        {
            // The Equals check skips redundant updates when the control font already matches the
            // settings font.
            if (gridSettingInfo != null &&
                !this.Font.Equals(this.gridSettingInfo.DefaultFont))
            {
                this.gridSettingInfo.DefaultFont = this.Font;
                // Update grid header height for new font size
                if (m_gridDescriptor != null)
                {
                    // The header bar height depends on the font size, so it is recalculated after
                    // the font changes.
                    m_gridDescriptor.UpdateGridHeaderBarHeight();
                }
            }
        }

        private void ExtPSGridGrouping_ForeColorChanged(object sender, EventArgs e)
        {
            if (gridSettingInfo != null)
            {
                // The new text color is stored in the settings, and the descriptor's table styles
                // are then reapplied.
                gridSettingInfo.DefaultTextColor = this.ForeColor;
                if (m_gridDescriptor != null)
                {
                    m_gridDescriptor.SetTableStyles(gridTableStyleInfo);
                }
            }
        }

        /// <summary>
        /// Flat table ColumnChanged handler. It acts only on the cell being edited whose stored
        /// EditModeValue differs from the new value. ColumnChanged fires after the DataRow already
        /// holds the new value, so the restore on a refused write resets only the cell's info.
        /// </summary>
        private void m_flatTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            RowCellDictionary row = e.Row["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
            if (row != null && row.Dictionary.ContainsKey(e.Column.ColumnName))
            {
                CellElement cell = row.Dictionary[e.Column.ColumnName];
                if (cell.IsEdited &&
                    cell.Info.EditModeValue != e.ProposedValue.ToString())
                {
                    string oldValue = cell.Info.EditModeValue;
                    if (!cell.WriteEditModeValueOfEditionAttribute(e.ProposedValue.ToString()))
                    {
                        cell.Info.EditModeValue = oldValue;
                        return;
                    }
                    cell.Info.EditModeValue = e.ProposedValue.ToString();
                }
            }
        }

        /// <summary>
        /// Context menu copy; it triggers TableModel_ClipboardCopy through the grid's copy.
        /// </summary>
        private void m_copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.TableModel.CutPaste.Copy();
        }

        private void ExtPSGridGrouping_TableControlKeyDown(object sender, GridTableControlKeyEventArgs e)
        {
            // Ctrl+C copies, Ctrl+X and Ctrl+V are consumed so the grid never cuts or pastes, and
            // Ctrl+A selects every cell of the visible columns.
            if (e.Inner.Control)
            {
                if (e.Inner.KeyCode == Keys.C)
                {
                    this.TableModel.CutPaste.Copy();
                    e.Inner.Handled = true;
                }
                else
                    if (e.Inner.KeyCode == Keys.X || e.Inner.KeyCode == Keys.V)
                {
                    e.Inner.Handled = true;
                }
                else
                    if (e.Inner.KeyCode == Keys.A)
                {
                    // Ctrl+A walks every leaf record in display order and every visible column.
                    // Each cell is added with Keys.Control and multi-selection forced on, so
                    // earlier selections are kept.
                    List<GridRecord> leafRecordList = null;
                    int firstRecordIndex = GetLeafRecordList(Table.Records, ref leafRecordList);
                    GridVisibleColumnDescriptorCollection columns = this.m_gridDescriptor.GetColumnsOrder();

                    // Column Range
                    int colRangeBegin = 0;
                    int colRangeEnd = columns.Count;

                    // Parse all leafs (that include grid rows ans cells..)
                    for (int j = firstRecordIndex; j < leafRecordList.Count; j++)
                    {
                        GridRecord record = leafRecordList[j];
                        string recordId = string.Empty;
                        if (record.PrimaryKeys.Length > 0)
                        {
                            recordId = record.PrimaryKeys[0].ToString();
                        }


                        DataRow dataRow = this.m_flatTable.FindRow(recordId);
                        if (dataRow != null)
                        {
                            RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;

                            for (int i = colRangeBegin; i < colRangeEnd; i++)
                            {
                                if (rowDict.Dictionary.ContainsKey(columns[i].Name))
                                {
                                    CellElement cell = rowDict.Dictionary[columns[i].Name];
                                    // Cells that are already selected are skipped and passed to
                                    // SelectCell only once.
                                    if (!cell.IsSelected)
                                    {
                                        this.m_flatTable.SelectCell(new SelectedCellIdentity(cell), Keys.Control, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TableModel_ClipboardCopy(object sender, GridCutPasteEventArgs e)
        {
            // The clipboard text is built in two passes over the leaf records: the first finds the
            // leftmost and rightmost visible columns holding a selected cell, the second writes
            // every row over that column range.
            List<GridRecord> leafRecordList = null;
            int firstRecordIndex = GetLeafRecordList(Table.Records, ref leafRecordList);

            GridVisibleColumnDescriptorCollection columns = this.m_gridDescriptor.GetColumnsOrder();

            // With nothing selected, the event is not handled, so the grid falls back to its
            // default copy.
            if (this.m_flatTable.SelectedCellRange.Count > 0)
            {
                // Start values chosen so that any selected column narrows them: min starts past
                // the last column and max at 0.
                int minColIndex = columns.Count;
                int maxColIndex = 0;
                string contentStr = string.Empty;

                // Calculate selected column range
                for (int j = firstRecordIndex; j < leafRecordList.Count; j++)
                {
                    GridRecord record = leafRecordList[j];
                    string recordId = string.Empty;
                    if (record.PrimaryKeys.Length > 0)
                    {
                        recordId = record.PrimaryKeys[0].ToString();
                    }


                    DataRow dataRow = this.m_flatTable.FindRow(recordId);
                    if (dataRow != null)
                    {
                        RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;

                        // Tracks the widest column span of the selection across all rows, so that
                        // every output row has the same number of tab-separated fields.
                        for (int i = 0; i < columns.Count; i++)
                        {
                            if (rowDict.Dictionary.ContainsKey(columns[i].Name))
                            {
                                CellElement cell = rowDict.Dictionary[columns[i].Name];
                                if (cell.IsSelected)
                                {
                                    if (minColIndex > i)
                                    {
                                        minColIndex = i;
                                    }

                                    if (maxColIndex < i)
                                    {
                                        maxColIndex = i;
                                    }
                                }
                            }
                        }
                    }
                }

                // List record key
                for (int j = firstRecordIndex; j < leafRecordList.Count; j++)
                {
                    GridRecord record = leafRecordList[j];
                    string recordId = string.Empty;
                    if (record.PrimaryKeys.Length > 0)
                    {
                        recordId = record.PrimaryKeys[0].ToString();
                    }


                    DataRow dataRow = this.m_flatTable.FindRow(recordId);
                    if (dataRow != null)
                    {
                        // Rows with no selected cell in the range are left out of the text.
                        bool oneCellSelected = false;
                        RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        for (int i = minColIndex; i <= maxColIndex; i++)
                        {
                            if (rowDict.Dictionary.ContainsKey(columns[i].Name))
                            {
                                CellElement cell = rowDict.Dictionary[columns[i].Name];
                                if (cell.IsSelected == true)
                                {
                                    oneCellSelected = true;
                                    // Text cells copy their displayed value and image cells copy
                                    // their bitmap path; a selected cell of any other style adds
                                    // an empty field.
                                    if (cell.DefaultStyleType == eStyleType.DEFAULT)
                                    {
                                        contentStr += cell.Info.DisplayedValue;
                                    }
                                    else
                                        if (cell.DefaultStyleType == eStyleType.IMAGE &&
                                          cell.Style != null)
                                    {
                                        contentStr += cell.Style.BitmapPath;
                                    }
                                }

                                if (i < maxColIndex)
                                {
                                    // Tabs go between fields of the range, so an unselected cell
                                    // between two selected ones leaves an empty field. With
                                    // columns 1 to 3 and only columns 1 and 3 selected, the row
                                    // becomes "v1", tab, tab, "v3", CRLF.
                                    contentStr += "\t";
                                }
                                else
                                    if (oneCellSelected)
                                {
                                    contentStr += "\r\n";
                                }
                                else
                                {
                                    // A row with no selected cell has already added one tab for
                                    // each gap. These are cut off again: with a range of 1 to 3,
                                    // two tabs are added and then (3 - 1) = 2 are removed, so the
                                    // row adds nothing.
                                    contentStr = contentStr.Substring(0, contentStr.Length - (maxColIndex - minColIndex) * "\t".Length);
                                }
                            }
                        }
                    }
                }

                // Passing true keeps the data on the clipboard after the application exits;
                // marking the event handled stops the grid's own copy from overwriting it.
                Clipboard.SetDataObject(new DataObject(contentStr), true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called before the cell state changes
        /// </summary>
        private void Cell_BeforeStateTransition(object sender, StateTransitionEventArgs e)
        {
            // The abort decision is taken before marshaling: a cell entering the Edited state
            // while it is already Evaluated must not open an editor.
            bool bToAbortState = false;
            if (e.CellState == eCellStates.Edited &&
                e.StateValue == true &&
                (e.CellCurrentState & eCellStates.Evaluated) == eCellStates.Evaluated)
            {
                bToAbortState = true;
            }

            if (InvokeRequired)
            {
                // Invoke is synchronous, so the cell's transition waits until the UI thread has
                // cancelled the edit and notified the subscribers.
                Invoke(new InvokeCellBeforeStateTransition(Cell_BeforeStateTransition), new object[] { sender, e });
                return;
            }

            if (bToAbortState && sender is CellElement)
            {
                // Cancelling the edit and clearing the current element closes any open editor, so
                // the refused cell cannot stay in edit mode in the grid.
                CancelEdit();
                this.Table.CurrentElement = null;
            }

            if (this.OnBeforeStateTransition != null)
            {
                this.OnBeforeStateTransition(sender, e);
            }
        }

        /// <summary>
        /// Called after the cell state has changed
        /// </summary>
        private void Cell_AfterStateTransition(object sender, StateTransitionEventArgs e)
        {
            if (InvokeRequired)
            {
                // Synchronous as well, so subscribers of the after-transition event run before the
                // cell continues.
                Invoke(new InvokeCellAfterStateTransition(Cell_AfterStateTransition), new object[] { sender, e });
                return;
            }

            if (this.OnAfterStateTransition != null)
            {
                this.OnAfterStateTransition(sender, e);
            }
        }

        /// <summary>
        /// Called when the edit value is changed
        /// </summary>
        private void Cell_EditValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Unlike the state transitions, value changes are posted asynchronously with
            // BeginInvoke, so the cell does not wait for the grid to redraw.
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeCellValueChanged(Cell_EditValueChanged), new object[] { sender, e });
                return;
            }

            // Before the handle is created there is nothing to refresh, and the DataRow is left as
            // it is.
            if (Created)
            {
                try
                {
                    DataRow row = m_flatTable.FindRow(e.RowId);
                    if (row != null)
                    {
                        // Writing into the flat row drives data binding; the ColumnChanged handler
                        // ignores this write unless the cell is being edited with a different
                        // value.
                        row[e.ColId] = e.Value;
                        this.Refresh();
                    }
                }
                catch (NullReferenceException)
                {
                }
            }
        }

        private void Cell_ReadOnlyChanged(object sender, CellValueChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeCellValueChanged(Cell_ReadOnlyChanged), new object[] { sender, e });
                return;
            }
        }
        #endregion

        #region Public methods

        #region Searcher Notifictions

        public void GetInitialGridPanelData(string clientOwnerId, string selectedDataSourceId, bool rebuildDataSource)
        {
            if (gridSettingInfo == null && m_hierarchyLevelList == null)
            {
                // Settings and hierarchy are fetched only when both are still null, so a second
                // call keeps the first result.
                gridSettingInfo = gridPanelHmiPresenter.GetGridSettings(clientOwnerId);

                // adapt gridSettingInfo theme colors in case of mtp standby
                this.SetDefaultBlueTheme();

                m_hierarchyLevelList = gridPanelHmiPresenter.GetHierarchyLevelList(clientOwnerId);
            }

            if (nodeInformation == null)
            {
                // Fetched only once; later refreshes of the node data must go through
                // GetUpdatedGridPanelData.
                nodeInformation = gridPanelHmiPresenter.GetNodeInformation(clientOwnerId, selectedDataSourceId, rebuildDataSource);
            }
        }

        public void GetUpdatedGridPanelData(string clientOwnerId, string selectedDataSourceId)
        {
            if (gridSettingInfo == null && m_hierarchyLevelList == null)
            {

                gridSettingInfo = gridPanelHmiPresenter.GetGridSettings(clientOwnerId);

                // adapt gridSettingInfo theme colors in case of mtp standby
                this.SetDefaultBlueTheme();

                m_hierarchyLevelList = gridPanelHmiPresenter.GetHierarchyLevelList(clientOwnerId);

            }

            // Always replaces the node map. BuildGridByDataSourceId does not rebuild the tables
            // once IsDataSourceBuilt is set, so existing leaf rows are not recreated from it.
            nodeInformation = gridPanelHmiPresenter.GetUpdatedNodeInformation(selectedDataSourceId);
        }

        public void BuildGridByDataSourceId(string selectedDataSourceId)
        {
            // Any open editor is cancelled before the data may change underneath it.
            CancelEdit();
            if (!IsDataSourceBuilt)
            {
                // The tables are built from nodeInformation only on the first call.
                BuildDataSourceTables(this.nodeInformation);
            }

            // selectedDataSourceId must match the NodeId of a key in NodeInformation; the result
            // is used with Equals right away.
            var selectedNodeInfo = GetNodeInfoBySelectedDataSourceId(selectedDataSourceId);

            // Selecting the node that is already shown is a no-op, so the expansion state and the
            // selection survive.
            if (selectedNodeInfo.Equals(SelectedDisplayedDataSet))
            {
                return;
            }

            SelectedDisplayedDataSet = selectedNodeInfo;

            PopulateGridView();
        }

        public void BuildGridOnModification(string selectedDataSourceId)
        {
            CancelEdit();
            // Unlike BuildGridByDataSourceId, this always repopulates, even when the same node
            // stays selected.
            SelectedDisplayedDataSet = GetNodeInfoBySelectedDataSourceId(selectedDataSourceId);

            PopulateGridView();
        }

        public void BuildGridOnGrpModified(Dictionary<NodeInfo, RowsInfo> newNodeInfo, Dictionary<NodeInfo, RowsInfo> orginalNodeInfo)
        {

            // Only nodes that are already keys of nodeInformation are updated; new keys are
            // ignored.
            if (newNodeInfo != null)
            {
                foreach (NodeInfo nodeInfo in newNodeInfo.Keys)
                {
                    if (this.nodeInformation.ContainsKey(nodeInfo))
                    {
                        lock (this)
                        {
                            // The old rows are removed using the map entry from orginalNodeInfo
                            // when it has one, otherwise the current entry, so the rows that are
                            // actually in the leaf table are found.
                            Dictionary<NodeInfo, RowsInfo> orginalNodes = new Dictionary<NodeInfo, RowsInfo>();
                            //use orginal node
                            orginalNodes.Add(nodeInfo, orginalNodeInfo.ContainsKey(nodeInfo) ? orginalNodeInfo[nodeInfo] : this.nodeInformation[nodeInfo]);

                            //firstly remove all data of old modified Node from LeafTable not from FlatTable and NodeTable
                            RemoveFromLeafTable(orginalNodes);
                            // The map entry is replaced between the removal and the creation of
                            // the leaf rows, so later rebuilds see the new rows.
                            this.nodeInformation[nodeInfo] = newNodeInfo[nodeInfo];
                            Dictionary<NodeInfo, RowsInfo> newNodes = new Dictionary<NodeInfo, RowsInfo>();
                            newNodes.Add(nodeInfo, newNodeInfo[nodeInfo]);
                            CreateLeafTable(newNodes);
                            // New rows get the current modification permission, as
                            // BuildDataSourceTables does for the first build.
                            SetAllowModificationValueInIndividualCellsForNewGrp(this._allowModification, newNodes);

                        }

                        // Only the displayed node is repopulated; other nodes pick up their new
                        // leaf rows when they are next selected.
                        if (this.SelectedDisplayedDataSet.Equals(nodeInfo))
                        {
                            PopulateGridView();
                        }
                    }
                }
            }
        }

        private NodeInfo GetNodeInfoBySelectedDataSourceId(string selectedDataSourceId)
        {
            NodeInfo selectedNodeInfo = null;
            // Returns the first key whose NodeId matches, or null when none does.
            foreach (NodeInfo node in this.NodeInformation.Keys)
            {
                if (node.NodeId == selectedDataSourceId)
                {
                    selectedNodeInfo = new NodeInfo();
                    selectedNodeInfo = node;

                    break;
                }
            }

            return selectedNodeInfo;
        }
        #endregion


        #region Common grid management methods
        /// <summary>
        /// Method that set the HMI presenter. This presenter is used to interact
        /// with IL and increases the abstraction layer
        /// </summary>
        /// <param name="gridPanelHmiPresenter">HMI presenter</param>
        public void SetHmiPresenter(GridPanelHMIPresenter gridPanelHmiPresenter)
        {
            // Must be called before GetInitialGridPanelData, which dereferences the presenter.
            this.gridPanelHmiPresenter = gridPanelHmiPresenter;
        }

        #endregion

        #region Custom Cell Identification Methods

        /// <summary>
        /// Register custom cell in cell model grid
        /// </summary>
        /// <param name="customCellId">an unique id of custom cell</param>
        /// <param name="customCellType">Type of custom cell model</param>
        public void RegisterCustomCellModel(string customCellId, Type customCellType)
        {
            GridCellModelBase customCellModel = null;
            try
            {
                // The cell model type must have a constructor taking the grid model. Any
                // exception, such as a missing constructor or an id already added, is swallowed,
                // and the id stays unregistered in at least the local map.
                customCellModel = (GridCellModelBase)Activator.CreateInstance(customCellType, new object[] { TableModel.Rows.Model });
                if (customCellModel != null)
                {
                    TableModel.CellModels.Add(customCellId, customCellModel);
                    // Recorded here so that Dispose can remove the id from TableModel.CellModels.
                    m_customCellModels.Add(customCellId, customCellType);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Color Modification
        public void SetBarsDefaultBlueTheme()
        {
            if (InvokeRequired)
            {
                // Synchronous marshal, so the theme is set when the call returns.
                Invoke(new InvokeSetBarsDefaultTheme(SetBarsDefaultBlueTheme));
                return;
            }

            // Without settings nothing is changed. Only the style object and the settings colors
            // are rebuilt here; they reach the grid on the next ApplyTableStyle, which
            // SetBarsColors calls but this method does not.
            if (gridSettingInfo != null)
            {
                this.SetDefaultBlueTheme();
            }
        }

        public void SetBarsDefaultOrangeTheme()
        {
            if (InvokeRequired)
            {
                // Same as the blue variant, with the orange group bar colors.
                Invoke(new InvokeSetBarsDefaultTheme(SetBarsDefaultOrangeTheme));
                return;
            }

            if (gridSettingInfo != null)
            {
                this.SetDefaultOrangeTheme();
            }
        }

        public void SetBarsColors(GridVisualStyles headerBarStyle, Office2007ColorScheme scrollBarStyle, Color groupBarMainColor, Color groupBarDarkColor)
        {
            if (InvokeRequired)
            {
                Invoke(new InvokeSetBarsColors(SetBarsColors), new object[] { headerBarStyle, scrollBarStyle, groupBarMainColor, groupBarDarkColor });
                return;
            }
            
            if (gridSettingInfo != null)
            {
                // The caller's header, scroll bar and group bar choices are combined with the grid
                // back and line colors already in the settings.
                this.SetGeneralStyles(
                    headerBarStyle,
                    scrollBarStyle,
                    groupBarMainColor,
                    groupBarDarkColor,
                    gridSettingInfo.GridBackColor,
                    gridSettingInfo.GridLineColor);
                // Pushes the rebuilt style to the grid at once, unlike the two theme methods
                // above.
                this.ApplyTableStyle();
            }
        }

        #endregion

        public void ExpandAllGroups()
        {
            // Expands every record at every level.
            this.Table.ExpandAllRecords();
        }

        public void CollapseAllGroups()
        {
            // The edit is cancelled and the current element cleared before collapsing, so no
            // editor is left inside a collapsed record.
            this.CancelEdit();
            this.Table.CurrentElement = null;
            this.Table.CollapseAllRecords();

            // After the full collapse each top-level record row is opened again, so the first
            // level stays visible and only deeper levels are folded.
            if (this.Table.Elements.Count > 0)
            {
                foreach (Element topLevelElement in this.Table.Elements)
                {
                    if (topLevelElement is GridRecordRow)
                    {
                        Element.GetRecord(topLevelElement).IsExpanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Register function used to perform an action before the cell status has changed
        /// </summary>
        /// <param name="handlerToRegister">Handler reference</param>
        public void RegisterFunctionOnBeforeStateTransition(EventHandler<StateTransitionEventArgs> handlerToRegister)
        {
            // Null handlers are ignored; subscribers are invoked on the UI thread from
            // Cell_BeforeStateTransition.
            if (handlerToRegister != null)
            {
                this.OnBeforeStateTransition += handlerToRegister;
            }
        }

        /// <summary>
        /// Unregister function of an event object to prevent not used reference still alive
        /// </summary>
        /// <param name="handlerToUnregister">handler reference</param>
        public void UnregisterFunctionOnBeforeStateTransition(EventHandler<StateTransitionEventArgs> handlerToUnregister)
        {
            if (handlerToUnregister != null)
            {
                this.OnBeforeStateTransition -= handlerToUnregister;
            }
        }

        /// <summary>
        /// Register function used to perform an action after the cell status has changed
        /// </summary>
        /// <param name="handlerToRegister">Handler reference</param>
        public void RegisterFunctionOnAfterStateTransition(EventHandler<StateTransitionEventArgs> handlerToRegister)
        {
            // Subscribers are invoked on the UI thread after each cell state change.
            if (handlerToRegister != null)
            {
                this.OnAfterStateTransition += handlerToRegister;
            }
        }

        /// <summary>
        /// Unregister function of an event object to prevent not used reference still alive
        /// </summary>
        /// <param name="handlerToUnregister">Handler reference</param>
        public void UnregisterFunctionOnAfterStateTransition(EventHandler<StateTransitionEventArgs> handlerToUnregister)
        {
            if (handlerToUnregister != null)
            {
                this.OnAfterStateTransition -= handlerToUnregister;
            }
        }

        #region Search Parameter Management

        /// <summary>
        /// Search the next item in the grid which contains the data value in column data
        /// </summary>
        /// <param name="dataValue">Data to find</param>
        /// <param name="columnName">In which column is the data ("" : whatever, "specify column id": in the specific column)</param>
        /// <param name="way">Search upward / Search downward</param>
        /// <returns>Item found</returns>
        public bool Search(string dataValue, string columnName, eSearchWay way)
        {
            bool bItemFound = false;

            // Serialized on lock(this) with selection and view rebuilding. When the grid is not
            // built the search fails and the remembered item id is cleared.
            lock (this)
            {
                if (GridBuilt)
                {
                    // The step is +1 for DOWN and -1 for UP, and the loop bounds and the resume
                    // offsets below are all expressed in it.
                    int nInitialRecordStep = 1;
                    if (way == eSearchWay.UP)
                    {
                        nInitialRecordStep = -nInitialRecordStep;
                    }

                    List<GridRecord> leafRecordList = null;
                    int firstRecordIndex;
                    GridVisibleColumnDescriptorCollection columns = this.m_gridDescriptor.GetColumnsOrder();
                    // This flag ends up true only when columnName names a visible column, and then
                    // only that column is tested in each row; otherwise all visible columns are
                    // tried left to right.
                    bool bSearchAllRow = true;

                    if (string.IsNullOrEmpty(columnName) ||
                        !columns.Contains(columnName))
                    {
                        bSearchAllRow = false;
                    }

                    // Forget search if item id is not in Leaf table
                    if (!m_flatTable.ContainsRow(m_currentSearchItemId) ||
                        !m_currentSearch.SameParameters(dataValue, columnName))
                    {
                        // A new pass starts when the remembered row is no longer in the flat table
                        // or when the search text or column has changed.
                        m_currentSearch = new SearchParameters(dataValue, columnName);
                        m_currentSearchColumnName = string.Empty;
                        firstRecordIndex = GetLeafRecordList(Table.Records, ref leafRecordList);
                        if (way == eSearchWay.UP)
                        {
                            // A fresh upward pass starts at the last leaf record: with 5 records,
                            // 5 + (-1) = 4.
                            firstRecordIndex = leafRecordList.Count + nInitialRecordStep;
                        }
                    }
                    else
                    {
                        m_flatTable.InnerTable.Select("ExtPSGridGrouping_ItemId = '" + EscapeFilterValue(m_currentSearchItemId) + "'");
                        // A continued pass starts one step past the row of the last hit. After a
                        // hit in row 2 going down, that is row 3.
                        firstRecordIndex = GetLeafRecordList(Table.Records, m_currentSearchItemId, ref leafRecordList) + nInitialRecordStep;

                        // Skip item initialy found : if last column is shown,
                        // continue to search in other rows with next/previous column
                        if (!bSearchAllRow &&
                            !String.IsNullOrEmpty(m_currentSearchColumnName))
                        {
                            // In the all-columns search, if the hit was not in the last visible
                            // column, the start steps back to the same row, so the columns after
                            // the hit are tried before moving on.
                            if (columns.IndexOf(m_currentSearchColumnName) < columns.Count - 1)
                            {
                                firstRecordIndex -= nInitialRecordStep;
                            }
                            else
                            {
                                // A hit in the last column resumes at the first column of the next
                                // row.
                                m_currentSearchColumnName = string.Empty;
                            }
                        }
                    }

                    // Manage search direction
                    int lastRecordIndex;
                    if (way == eSearchWay.DOWN)
                    {
                        // Going down, the last index is Count - 1; going up it is 0. The loop
                        // stops one step past it, so an upward pass from 4 tests 4, 3, 2, 1 and 0.
                        lastRecordIndex = leafRecordList.Count - nInitialRecordStep;
                    }
                    else
                    {
                        lastRecordIndex = 0;
                    }

                    // Search first record which contains partial item name
                    for (int j = firstRecordIndex; !bItemFound && j != lastRecordIndex + nInitialRecordStep; j += nInitialRecordStep)
                    {
                        // Records come from GetLeafRecordList in display order, so the search
                        // follows what the user sees in the grid.
                        GridRecord record = leafRecordList[j];
                        string recordId = string.Empty;
                        if (record.PrimaryKeys.Length > 0)
                        {
                            recordId = record.PrimaryKeys[0].ToString();
                        }

                        DataRow dataRow = this.m_flatTable.FindRow(recordId);
                        if (dataRow != null)
                        {
                            RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                            // The row id is remembered for every row tried, so the next call
                            // resumes after this row if it produces a hit.
                            m_currentSearchItemId = dataRow["ExtPSGridGrouping_ItemId"] as string;
                            if (!bSearchAllRow)
                            {
                                bool bBeginValueCell = false;
                                foreach (GridVisibleColumnDescriptor columnDescriptor in columns)
                                {
                                    if (!bBeginValueCell)
                                    {
                                        // With no remembered column, testing begins at the first
                                        // visible column.
                                        if (string.IsNullOrEmpty(m_currentSearchColumnName))
                                        {
                                            bBeginValueCell = true;
                                        }
                                        else
                                        {
                                            // Restart just after the previously found column
                                            if (columnDescriptor.Name == m_currentSearchColumnName)
                                            {
                                                bBeginValueCell = true;
                                            }
                                            // Every column up to and including the remembered one
                                            // is skipped, so testing resumes with the next column.
                                            continue;
                                        }
                                    }

                                    // Each column is recorded before it is tested, because
                                    // SearchSelectCurrentCell reads the column from
                                    // m_currentSearchColumnName.
                                    m_currentSearchColumnName = columnDescriptor.Name;
                                    bItemFound = SearchSelectCurrentCell(record, rowDict, dataValue);
                                    if (bItemFound)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                m_currentSearchColumnName = columnName;
                                bItemFound = SearchSelectCurrentCell(record, rowDict, dataValue);
                            }

                            if (!bItemFound)
                            {
                                // After a row with no hit, the column is forgotten, so the next
                                // row is searched from its first column.
                                m_currentSearchColumnName = string.Empty;
                            }
                            else
                            {
                                // Expand all parent records
                                if (ExpandAllParentRecords(Table.Records, recordId))
                                {
                                    // SearchSelectCurrentCell has already scrolled once; when
                                    // parent records had to be opened, the record is scrolled into
                                    // view again because the row positions have changed.
                                    this.TableControl.ScrollInView(record);
                                }
                            }
                        }
                    }
                }
            }

            if (!bItemFound)
            {
                // A miss clears the remembered row, so the next call starts a fresh pass from the
                // first record, or from the last one when going up.
                m_currentSearchItemId = string.Empty;
            }

            return bItemFound;
        }

        #endregion

        #region Interactive Display

        /// <summary>
        /// Populate the informed cell with the value coming from the Input Request Manager
        /// </summary>
        /// <param name="cellValueArgs">The cell value to be populated</param>
        public void SetCellValue(CellValueChangedEventArgs cellValueArgs)
        {
            // Change flat table cell
            if (m_flatTable != null)
            {
                // Flat rows hold the same RowCellDictionary object as their leaf rows, so for a
                // displayed row both lookups can reach the same cell; the flat update uses the
                // full UpdateCellElementInfo, the leaf one the info-only variant.
                CellElement cellElement = m_flatTable.GetCell(cellValueArgs.RowId, cellValueArgs.ColId);
                if(cellElement != null && cellElement.Info != null)
                {
                    cellElement.UpdateCellElementInfo(cellValueArgs);
                }
            }

            // Change Leaf parameter table
            if (m_leafTable != null)
            {
                // Rows outside the displayed branch exist only in the leaf table, so this keeps
                // their values current for the next repopulation.
                CellElement leafCellElement = m_leafTable.GetCell(cellValueArgs.RowId, cellValueArgs.ColId);
                if (leafCellElement != null && leafCellElement.Info != null)
                {
                    leafCellElement.UpdateCellElementInfoOnly(cellValueArgs);
                }
            }
        }

        #endregion

        #region Column Management

        public ColumnDescriptorCollection GetColumns()
        {
            // Lists every column of the settings, including hidden ones, in settings order.
            ColumnDescriptorCollection columns = new ColumnDescriptorCollection();

            if (gridSettingInfo != null)
            {
                foreach (ColumnSettingsInfo info in gridSettingInfo.ColumnSettingsInfo)
                {
                    columns.Add(new ColumnDescriptor(info.Id, info.Label));
                }
            }

            return columns;
        }

        public ColumnDescriptorCollection GetColumnOrder()
        {
            ColumnDescriptorCollection columns = new ColumnDescriptorCollection();

            if (m_gridDescriptor != null)
            {
                // Follows the descriptor's visible order; ids without a settings entry are
                // skipped, and the Searchable flag is carried along.
                GridVisibleColumnDescriptorCollection columnsDescriptors = m_gridDescriptor.GetColumnsOrder();

                foreach (GridVisibleColumnDescriptor descriptor in columnsDescriptors)
                {
                    ColumnSettingsInfo info = gridSettingInfo.ColumnSettingsInfo[descriptor.Name];
                    if (info != null)
                    {
                        columns.Add(new ColumnDescriptor(info.Id, info.Label, info.Searchable));
                    }
                }
            }

            return columns;
        }

        public void SetColumnOrder(ColumnDescriptorCollection columnOrder)
        {
            // Ids unknown to the settings are dropped. Columns left out of the new order stop
            // being shown, but their Hidden flag is not changed.
            if (gridSettingInfo != null && m_gridDescriptor != null && columnOrder != null)
            {
                GridVisibleColumnDescriptorCollection newOrder = new GridVisibleColumnDescriptorCollection();
                foreach (ColumnDescriptor info in columnOrder)
                {
                    ColumnSettingsInfo column = gridSettingInfo.ColumnSettingsInfo[info.Id];
                    if (column != null)
                    {
                        newOrder.Add(column.Id);
                    }
                }

                m_gridDescriptor.SetColumnsOrder(newOrder);
            }
        }

        public void HideColumn(string columnName)
        {
            if (m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection colDesc = m_gridDescriptor.GetColumnsOrder();
                ColumnSettingsInfo column = gridSettingInfo.ColumnSettingsInfo[columnName];

                // Only a currently visible column is hidden. Its settings flag is set, it leaves
                // the visible order, and the remaining columns are resized to the client width.
                if (colDesc.Contains(columnName))
                {
                    if (column != null)
                    {
                        column.Hidden = true;
                    }
                    colDesc.Remove(columnName);
                    m_gridDescriptor.SetColumnsOrder(colDesc);
                    m_gridDescriptor.ResizeAllColumns(ClientSize.Width);
                }
            }
        }

        public void ShowColumn(string columnName)
        {
            if (gridSettingInfo != null && m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection colDesc = m_gridDescriptor.GetColumnsOrder();
                ColumnSettingsInfo column = gridSettingInfo.ColumnSettingsInfo[columnName];

                // The column goes back near its settings Number when that Number is below the
                // visible count. With Number 3 and 5 visible columns it is inserted at index 2;
                // with Number 0 at index 0; with Number 7 it is appended.
                if (column != null && !colDesc.Contains(columnName))
                {
                    column.Hidden = false;
                    if (column.Number < colDesc.Count)
                    {
                        if (column.Number > 0)
                        {
                            colDesc.Insert(column.Number - 1, columnName);
                        }
                        else
                        {
                            colDesc.Insert(column.Number, columnName);
                        }
                    }
                    else
                    {
                        colDesc.Add(columnName);
                    }
                    m_gridDescriptor.SetColumnsOrder(colDesc);
                    m_gridDescriptor.ResizeAllColumns(ClientSize.Width);
                }
               
            }
            else
                if(gridSettingInfo != null)
            {
                // Without a descriptor, only the Hidden flag is cleared, to be taken into account
                // when a descriptor is created.
                ColumnSettingsInfo column = gridSettingInfo.ColumnSettingsInfo[columnName];
                if (column != null)
                {
                    column.Hidden = false;
                }
                    
            }
        }

        public void ResizeAllColumns()
        {
            if (m_gridDescriptor != null)
            {
                m_gridDescriptor.ResizeAllColumns(ClientSize.Width);
            }
        }

        public void SetColumnHeader(string columnId, string columnHeader)
        {
            // An empty header is ignored. The settings label is updated even when no descriptor
            // exists yet.
            if (gridSettingInfo != null && !string.IsNullOrEmpty(columnHeader))
            {
                ColumnSettingsInfo colSettings = gridSettingInfo.ColumnSettingsInfo[columnId];
                if (colSettings != null)
                {
                    colSettings.Label = columnHeader;
                    if (m_gridDescriptor != null)
                    {
                        m_gridDescriptor.SetColumnHeader(columnId, columnHeader);
                    }
                }
            }
        }

        public void SetColumnReadOnlyState(string columnName, bool bReadOnly)
        {
            if (gridSettingInfo != null)
            {
                ColumnSettingsInfo info = gridSettingInfo.ColumnSettingsInfo[columnName];
                if (info != null)
                {
                    // Only the settings flag changes; the grid is not refreshed here.
                    info.IsReadOnly = bReadOnly;
                }
            }
        }

        public void SuspendEditing()
        {
            // Every column's current flag is saved before all columns are forced to read-only, so
            // ResumeEditing can tell which ones were open.
            m_previousReadOnlyStates.Clear();
            foreach (ColumnDescriptor desc in GetColumns())
            {
                ColumnSettingsInfo settings = this.gridSettingInfo.ColumnSettingsInfo[desc.Id];
                this.m_previousReadOnlyStates.Add(desc.Id, settings.IsReadOnly);
                if (!settings.IsReadOnly)
                {
                    settings.IsReadOnly = true;
                }
            }
        }

        public void ResumeEditing()
        {
            foreach (ColumnDescriptor desc in GetColumns())
            {
                // Only columns that were writable at suspend time are reopened; columns that were
                // read-only stay read-only. The snapshot is kept after resuming.
                if (m_previousReadOnlyStates.ContainsKey(desc.Id))
                {
                    ColumnSettingsInfo settings = this.gridSettingInfo.ColumnSettingsInfo[desc.Id];
                    if (!this.m_previousReadOnlyStates[desc.Id])
                    {
                        settings.IsReadOnly = false;
                    }
                }
            }
        }

        public ColumnDescriptorCollection GetHiddenColumns()
        {
            ColumnDescriptorCollection columns = new ColumnDescriptorCollection();

            if (gridSettingInfo != null &&
                m_gridDescriptor != null)
            {
                GridVisibleColumnDescriptorCollection visibleColumns = m_gridDescriptor.GetColumnsOrder();

                foreach (ColumnSettingsInfo info in gridSettingInfo.ColumnSettingsInfo)
                {
                    // A column counts as hidden when it is in the settings but not in the
                    // descriptor's visible order.
                    if (!visibleColumns.Contains(info.Id))
                    {
                        columns.Add(new ColumnDescriptor(info.Id, info.Label));
                    }
                }
            }

            return columns;
        }

        public void ShowAllColumns()
        {
            if (gridSettingInfo != null && m_gridDescriptor != null)
            {
                // Every settings column is made visible in settings order, which discards any user
                // ordering; the columns are not resized here.
                GridVisibleColumnDescriptorCollection columns = new GridVisibleColumnDescriptorCollection();

                foreach (ColumnSettingsInfo info in gridSettingInfo.ColumnSettingsInfo)
                {
                    info.Hidden = false;
                    columns.Add(info.Id);
                }

                m_gridDescriptor.SetColumnsOrder(columns);
            }
        }

        public void SortColumn(string columnName, eColumnSortDirection direction)
        {
            if (gridSettingInfo != null && m_gridDescriptor != null)
            {
                SortColumnDescriptorCollection sortedColumns = m_gridDescriptor.GetSortedColumn();

                // Unknown column ids are ignored. NO_SORT drops the column from the sort; any
                // other direction adds it if needed and sets its direction, and the whole
                // collection is then pushed back to the descriptor.
                if (gridSettingInfo.ColumnSettingsInfo[columnName] != null)
                {
                    if (direction == eColumnSortDirection.NO_SORT)
                    {
                        if (sortedColumns.Contains(columnName))
                        {
                            sortedColumns.Remove(columnName);
                        }
                    }
                    else
                    {
                        if (!sortedColumns.Contains(columnName))
                        {
                            sortedColumns.Add(columnName);
                        }

                        if (direction == eColumnSortDirection.ASCENDING)
                        {
                            sortedColumns[columnName].SortDirection = ListSortDirection.Ascending;
                        }
                        else
                        {
                            sortedColumns[columnName].SortDirection = ListSortDirection.Descending;
                        }
                    }
                    
                    m_gridDescriptor.SetSortedColumn(sortedColumns);
                }
            }
        }

        public void SetColumnFilters(Dictionary<string, string> filters)
        {
            RecordFilterDescriptorCollection recordFilters = null;

            if (m_gridDescriptor != null)
            {
                recordFilters = m_gridDescriptor.GetRecordFilters();
            }

            if (recordFilters == null)
            {
                // Without a descriptor the filters are built but never applied.
                recordFilters = new RecordFilterDescriptorCollection();
            }

            if (filters != null)
            {
                foreach( KeyValuePair<string, string> filter in filters)
                {
                    // Each entry adds an Equals filter on its column next to the existing filters,
                    // including the ItemId filters that hide rows. Calling this twice with the
                    // same entry adds the filter twice.
                    recordFilters.Add(filter.Key, FilterCompareOperator.Equals, filter.Value);
                }
            }

            if (m_gridDescriptor != null)
            {
                m_gridDescriptor.SetRecordFilters(recordFilters);
            }
        }
        #endregion

        #region Cells Management

        public CellDescriptorCollection GetSelectedCells()
        {
            CellDescriptorCollection selectedCells = new CellDescriptorCollection();

            if (m_flatTable != null)
            {
                foreach (SelectedCellIdentity selCell in m_flatTable.SelectedCellRange)
                {
                    string rowId = selCell.CellElement.Info.RowId;
                    string colId = selCell.CellElement.Info.ColumnId;
                    string paramId = selCell.CellElement.Info.ParamId;

                    // Cells with a null row or column id are left out of the result.
                    if (rowId != null && colId != null)
                    {
                        selectedCells.Add(new CellDescriptor(rowId, colId, paramId));
                    }
                }
            }

            return selectedCells;
        }

        public void SetSelectedCells(CellDescriptorCollection selectedCells)
        {
            if (m_flatTable != null && selectedCells != null)
            {
                bool bIsFirstCell = true;
                // Unselect all fields
                if (selectedCells.Count == 0)
                {
                    // An empty collection clears the selection.
                    m_flatTable.SelectCell(new SelectedCellIdentity(), gridSettingInfo.MultiSelection);
                }

                foreach (CellDescriptor cellDesc in selectedCells)
                {
                    DataRow dataRow = m_flatTable.FindRow(cellDesc.RowId);
                    if (dataRow != null)
                    {
                        RowCellDictionary row = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        if (row.Dictionary.ContainsKey(cellDesc.ColumnId))
                        {
                            // The first cell found replaces the selection (Keys.None) and the rest
                            // are added with Keys.Control. A descriptor whose row or column is
                            // missing is skipped without consuming the first-cell slot.
                            Keys keys = Keys.Control;
                            if (bIsFirstCell)
                            {
                                keys = Keys.None;
                                bIsFirstCell = false;
                            }

                            lock (this)
                            {
                                m_flatTable.SelectCell(new SelectedCellIdentity(row.Dictionary[cellDesc.ColumnId]), keys, gridSettingInfo.MultiSelection);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Row Management

        public RowDescriptorCollection GetRows()
        {
            RowDescriptorCollection rows = new RowDescriptorCollection();

            if (m_flatTable != null)
            {
                // Returns the flat table's own descriptor collection, so only rows of the
                // displayed branch are listed.
                rows = m_flatTable.RowDescriptors;
            }

            return rows;
        }

        public void ShowAllRows()
        {
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection filters = m_gridDescriptor.GetRecordFilters();

                // Removes every ItemId filter, the ones that hide individual rows, while the
                // column value filters from SetColumnFilters stay in place.
                while (filters.Contains("ExtPSGridGrouping_ItemId"))
                {
                    filters.Remove("ExtPSGridGrouping_ItemId");
                }

                m_gridDescriptor.SetRecordFilters(filters);
            }
        }

        public void HideRow(RowDescriptor rowDesc)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();

                // A row is hidden by a NotEquals filter on its ItemId. Rows that are not in the
                // flat table are ignored, and an id that is already hidden is not filtered twice.
                if (m_flatTable.ContainsRow(rowDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    if (!IsRecordFiltered(recordFilters, rowDesc.Id, out filter))
                    {
                        recordFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, rowDesc.Id);
                        m_gridDescriptor.SetRecordFilters(recordFilters);
                    }
                }
            }
        }

        public void HideRow(string rowName)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();

                // Matches the row name, with quotes doubled so that a name such as a'b stays a
                // valid filter string. Every flat row with that name is hidden.
                foreach (DataRow dataRow in m_flatTable.InnerTable.Select("ExtPSGridGrouping_Name = '" + EscapeFilterValue(rowName) + "'"))
                {
                    RecordFilterDescriptor filter = null;
                    if (!IsRecordFiltered(recordFilters, (string)dataRow["ExtPSGridGrouping_ItemId"], out filter))
                    {
                        recordFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, dataRow["ExtPSGridGrouping_ItemId"]);
                    }
                }

                m_gridDescriptor.SetRecordFilters(recordFilters);
            }
        }

        public void ShowRow(RowDescriptor rowDesc)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();

                if (m_flatTable.ContainsRow(rowDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    // Only the first matching filter is removed. The filters are written back even
                    // when the row was not hidden.
                    if (IsRecordFiltered(recordFilters, rowDesc.Id, out filter))
                    {
                        recordFilters.Remove(filter);
                    }

                    m_gridDescriptor.SetRecordFilters(recordFilters);
                }
            }
        }

        public void ShowRow(string rowName)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();
                RecordFilterDescriptorCollection removeFilters = new RecordFilterDescriptorCollection();

                // Collects the item ids of the rows with that name; then every ItemId filter whose
                // compared value is one of those ids is removed.
                DataRow[] dataRowArray = m_flatTable.InnerTable.Select("ExtPSGridGrouping_Name = '" + EscapeFilterValue(rowName) + "'");
                Dictionary<string, DataRow> dataRowDictionary = new Dictionary<string,DataRow>();
                foreach (DataRow dataRow in dataRowArray)
                {
                    dataRowDictionary.Add(dataRow["ExtPSGridGrouping_ItemId"] as string, dataRow);
                }
                
                // Get filter list which match with specified row
                foreach (RecordFilterDescriptor filter in recordFilters)
                {
                    if (filter.Name == "ExtPSGridGrouping_ItemId" &&
                        filter.Conditions.Count > 0 &&
                        dataRowDictionary.ContainsKey(filter.Conditions[0].CompareText))
                    {
                        removeFilters.Add(filter);
                    }
                }

                // Removal happens in a second loop because a collection cannot be changed while
                // foreach enumerates it.
                foreach (RecordFilterDescriptor filter in removeFilters)
                {
                    recordFilters.Remove(filter);
                }

                m_gridDescriptor.SetRecordFilters(recordFilters);
            }
        }

        public RowDescriptorCollection GetHiddenRows()
        {
            RowDescriptorCollection hiddenRows = new RowDescriptorCollection();

            if (m_gridDescriptor != null)
            {
                // The hidden rows are rebuilt from the compared value of each ItemId filter, so
                // only ids are filled in, not names.
                foreach (RecordFilterDescriptor filter in m_gridDescriptor.GetRecordFilters())
                {
                    if (filter.Name == "ExtPSGridGrouping_ItemId" &&
                        filter.Conditions.Count > 0)
                    {
                        hiddenRows.Add(new RowDescriptor(filter.Conditions[0].CompareText));
                    }
                }
            }

            return hiddenRows;
        }

        public void ReloadRowData(RowDescriptor rowDesc, List<string> columnIdList)
        {
        }

        public void ReloadRowData(string rowName, List<string> columnIdList)
        {
        }

        public void SetRowsReadOnlyState(List<string> rowNameList, List<string> columnIdList, bool isReadOnly)
        {
        }

        public void ReloadAllRowsData()
        {
        }
        #endregion

        #region Node Management

        public void HideNode(RowDescriptor nodeDesc)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                // Nodes are hidden through the separate node record filters, not the row filters
                // used by HideRow.
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetNodeRecordFilters();

                if (m_nodeTable.ContainsRow(nodeDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    if (!IsRecordFiltered(recordFilters, nodeDesc.Id, out filter))
                    {
                        recordFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, nodeDesc.Id);
                        m_gridDescriptor.SetNodeRecordFilters(recordFilters);
                    }
                }
            }
        }

        public void HideNode(string nodeName)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetNodeRecordFilters();

                // The given string is matched against the ItemId column of the node table, not
                // against the name column used by HideRow(string).
                foreach (DataRow dataRow in m_nodeTable.InnerTable.Select("ExtPSGridGrouping_ItemId = '" + EscapeFilterValue(nodeName) + "'"))
                {
                    RecordFilterDescriptor filter = null;
                    if (!IsRecordFiltered(recordFilters, (string)dataRow["ExtPSGridGrouping_ItemId"], out filter))
                    {
                        recordFilters.Add("ExtPSGridGrouping_ItemId", FilterCompareOperator.NotEquals, dataRow["ExtPSGridGrouping_ItemId"]);
                    }
                }

                m_gridDescriptor.SetNodeRecordFilters(recordFilters);
            }
        }

        public void ShowNode(RowDescriptor nodeDesc)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetNodeRecordFilters();

                if (m_nodeTable.ContainsRow(nodeDesc.Id))
                {
                    RecordFilterDescriptor filter = null;
                    // Removes the first matching node filter; the filters are written back either
                    // way.
                    if (IsRecordFiltered(recordFilters, nodeDesc.Id, out filter))
                    {
                        recordFilters.Remove(filter);
                    }

                    m_gridDescriptor.SetNodeRecordFilters(recordFilters);
                }
            }
        }

        public void ShowNode(string nodeName)
        {
            if (m_flatTable != null &&
                m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetNodeRecordFilters();
                RecordFilterDescriptorCollection removeFilters = new RecordFilterDescriptorCollection();

                // As in HideNode(string), the string is matched against ItemId; every node filter
                // on those ids is removed.
                DataRow[] dataRowArray = m_nodeTable.InnerTable.Select("ExtPSGridGrouping_ItemId = '" + EscapeFilterValue(nodeName) + "'");
                Dictionary<string, DataRow> dataRowDictionary = new Dictionary<string, DataRow>();
                foreach (DataRow dataRow in dataRowArray)
                {
                    dataRowDictionary.Add(dataRow["ExtPSGridGrouping_ItemId"] as string, dataRow);
                }

                // Get filter list which match with specified row
                foreach (RecordFilterDescriptor filter in recordFilters)
                {
                    if (filter.Name == "ExtPSGridGrouping_ItemId" &&
                        filter.Conditions.Count > 0 &&
                        dataRowDictionary.ContainsKey(filter.Conditions[0].CompareText))
                    {
                        removeFilters.Add(filter);
                    }
                }

                foreach (RecordFilterDescriptor filter in removeFilters)
                {
                    recordFilters.Remove(filter);
                }

                m_gridDescriptor.SetNodeRecordFilters(recordFilters);
            }
        }

        public void ShowAllNodes()
        {
            if (m_gridDescriptor != null)
            {
                RecordFilterDescriptorCollection filters = m_gridDescriptor.GetNodeRecordFilters();

                // Clears every ItemId node filter; PopulateGridView hides flagged nodes again on
                // the next rebuild.
                while (filters.Contains("ExtPSGridGrouping_ItemId"))
                {
                    filters.Remove("ExtPSGridGrouping_ItemId");
                }

                m_gridDescriptor.SetNodeRecordFilters(filters);
            }
        }

        public RowDescriptorCollection GetHiddenNodes()
        {
            RowDescriptorCollection hiddenNodes = new RowDescriptorCollection();

            if (m_gridDescriptor != null)
            {
                // Rebuilt from the node filters, so hidden nodes come back as id-only descriptors.
                foreach (RecordFilterDescriptor filter in m_gridDescriptor.GetNodeRecordFilters())
                {
                    if (filter.Name == "ExtPSGridGrouping_ItemId" &&
                        filter.Conditions.Count > 0)
                    {
                        hiddenNodes.Add(new RowDescriptor(filter.Conditions[0].CompareText));
                    }
                }
            }
            
            return hiddenNodes;
        }
        #endregion

        #endregion

        #region Initialize component

        /// <summary>
        /// Designer setup: it loads the icon list with its image names in eGridButtonImage order,
        /// attaches the copy context menu and hooks the font and fore color handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtPSGridGrouping));
            this.m_imageListGroupBarIcon = new System.Windows.Forms.ImageList(this.components);
            this.m_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // m_imageListGroupBarIcon
            // 
            this.m_imageListGroupBarIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListGroupBarIcon.ImageStream")));
            this.m_imageListGroupBarIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageListGroupBarIcon.Images.SetKeyName(0, "RightLevel.ico");
            this.m_imageListGroupBarIcon.Images.SetKeyName(1, "DownLevel.ico");
            this.m_imageListGroupBarIcon.Images.SetKeyName(2, "Right.ico");
            this.m_imageListGroupBarIcon.Images.SetKeyName(3, "Down.ico");
            this.m_imageListGroupBarIcon.Images.SetKeyName(4, "Filter.ico");
            this.m_imageListGroupBarIcon.Images.SetKeyName(5, "");
            // 
            // m_contextMenuStrip
            // 
            this.m_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_copyToolStripMenuItem});
            this.m_contextMenuStrip.Name = "m_contextMenuStrip";
            resources.ApplyResources(this.m_contextMenuStrip, "m_contextMenuStrip");
            // 
            // m_copyToolStripMenuItem
            // 
            resources.ApplyResources(this.m_copyToolStripMenuItem, "m_copyToolStripMenuItem");
            this.m_copyToolStripMenuItem.Name = "m_copyToolStripMenuItem";
            this.m_copyToolStripMenuItem.Click += new System.EventHandler(this.m_copyToolStripMenuItem_Click);
            // 
            // ExtPSGridGrouping
            // 
            this.ContextMenuStrip = this.m_contextMenuStrip;
            this.PSText.AttributeName = "";
            this.PSText.AttributeType = "";
            this.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.READ;
            this.ForeColorChanged += new System.EventHandler(this.ExtPSGridGrouping_ForeColorChanged);
            this.FontChanged += new System.EventHandler(this.ExtPSGridGrouping_FontChanged);
            this.m_contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Escape a value used inside a quoted DataTable filter expression
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Doubles each single quote for DataTable.Select: "it's" becomes "it''s". Null is
            // returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Test if ID of a record is in the filter list
        /// </summary>
        /// <param name="recordFilters">Record filters</param>
        /// <param name="rowIdFilter">Row ID to test</param>
        /// <param name="filter">Result : the filter found</param>
        /// <returns>If row ID is filtered : the filter found, else null</returns>
        private bool IsRecordFiltered(RecordFilterDescriptorCollection recordFilters, string rowIdFilter, out RecordFilterDescriptor filter)
        {
            // Only the first condition of each ItemId filter is compared, and the first match is
            // returned, so with duplicate filters a single call finds one of them.
            filter = null;
            foreach (RecordFilterDescriptor searchedFilter in recordFilters)
            {
                if (searchedFilter.Name == "ExtPSGridGrouping_ItemId" &&
                    searchedFilter.Conditions.Count > 0 &&
                    searchedFilter.Conditions[0].CompareText == rowIdFilter)
                {
                    filter = searchedFilter;
                    break;
                }
            }

            return filter != null;
        }

        /// <summary>
        /// Select cell if current column contains the matching research text in TextBox and if
        /// The record (specified) is not filtered
        /// </summary>
        /// <param name="record">Record for visible selection</param>
        /// <param name="rowDict">contains Cell dictionary for specified row</param>
        /// <param name="dataValueFilter">test string contained in the cell value</param>
        private bool SearchSelectCurrentCell(GridRecord record, RowCellDictionary rowDict, string dataValueFilter)
        {
            bool bItemFound = false;
            // m_currentSearchColumnName must be set before the call, and the row must hold a cell
            // for that column.
            CellElement cell = rowDict.Dictionary[m_currentSearchColumnName];
            // Only valid cells of the DEFAULT style take part: image and check box cells are never
            // matched. The match is a case-insensitive substring test: "ab" matches "xAbc".
            if (cell.IsValid &&
                cell.DefaultStyleType == eStyleType.DEFAULT)
            {
                string displayedCellValue = cell.Info.DisplayedValue;
                if (displayedCellValue != null &&
                    displayedCellValue.ToLower().Contains(dataValueFilter.ToLower()) &&
                    m_gridDescriptor != null)
                {
                    RecordFilterDescriptorCollection recordFilters = m_gridDescriptor.GetRecordFilters();
                    RecordFilterDescriptor filter = null;
                    // A row hidden by an ItemId filter cannot be a hit, even when its text
                    // matches.
                    if (!IsRecordFiltered(recordFilters, cell.Info.RowId, out filter))
                    {
                        // The hit is selected, scrolled into view and redrawn immediately, so the
                        // result is visible before Search returns.
                        m_flatTable.SelectCell(new SelectedCellIdentity(cell), gridSettingInfo.MultiSelection);
                        this.TableControl.ScrollInView(record);
                        this.Refresh();
                        bItemFound = true;
                    }
                }
            }

            if (!bItemFound)
            {
                // Every miss clears the selection, so a failed search leaves nothing selected.
                m_flatTable.SelectCell(null, gridSettingInfo.MultiSelection);
            }

            return bItemFound;
        }

        private int GetLeafRecordList(System.Collections.IEnumerable tableRecords, ref List<GridRecord> recordList)
        {
            // The convenience overloads start from index 0, which is also the result when the id
            // is not found or none is given.
            return this.GetLeafRecordList(tableRecords, null, ref recordList);
        }

        private int GetLeafRecordList(System.Collections.IEnumerable tableRecords, string recordId, ref List<GridRecord> recordList)
        {
            return this.GetLeafRecordList(tableRecords, recordId, 0, ref recordList);
        }

        private int GetLeafRecordList(System.Collections.IEnumerable tableRecords, string recordId, int recordIndex, ref List<GridRecord> recordList)
        {
            if (recordList == null)
            {
                recordList = new List<GridRecord>();
            }

            // Walks the records depth-first. Records without nested tables are collected when
            // their key is in the leaf table; records with nested tables are descended into, which
            // keeps the list in display order.
            foreach (GridRecord record in tableRecords)
            {
                if (!record.HasNestedTables)
                {
                    // Every leaf record is expected to have a primary key; the key is read without
                    // a length check.
                    string currentRecordId = record.PrimaryKeys[0].ToString();
                    if (m_leafTable.ContainsRow(currentRecordId))
                    {
                        recordList.Add(record);
                        if (!string.IsNullOrEmpty(recordId) && currentRecordId == recordId)
                        {
                            // Records the position of the requested id in the list. With nested
                            // records [p1, p2] under A and [p3] under B, asking for p3 returns 2.
                            recordIndex = recordList.IndexOf(record);
                        }
                    }
                }
                else
                {
                    foreach (NestedTable nestedTable in record.NestedTables)
                    {
                        // The index is passed down and returned, so a hit found deep in the tree
                        // reaches the top-level caller.
                        recordIndex = this.GetLeafRecordList(nestedTable.Records, recordId, recordIndex, ref recordList);
                    }
                }
            }

            return recordIndex;
        }

        /// <summary>
        /// Expand collapsed record from specified item id
        /// </summary>
        /// <param name="tableRecords">Table record from syncfusion control node information</param>
        /// <param name="recordId">Item id to find</param>
        /// <returns>If at least one collapsed record has been expanded</returns>
        private bool ExpandAllParentRecords(System.Collections.IEnumerable tableRecords, string recordId)
        {
            bool isExpanded = false;

            // Descends only into records whose key is the target or one of its ancestors according
            // to _IsSubElementOf, and opens each one of them that is collapsed.
            foreach (GridRecord record in tableRecords)
            {
                if (record.PrimaryKeys.Length > 0 &&
                    HierarchyLevelList._IsSubElementOf(recordId, record.PrimaryKeys[0].ToString()))
                {
                    if (!record.IsExpanded)
                    {
                        record.IsExpanded = true;
                        isExpanded = true;
                    }

                    if (record.HasNestedTables)
                    {
                        foreach (NestedTable nestedTable in record.NestedTables)
                        {
                            isExpanded |= this.ExpandAllParentRecords(nestedTable.Records, recordId);
                        }
                    }
                }
            }

            // True only when at least one record changed from collapsed to expanded, which is when
            // Search must scroll again.
            return isExpanded;
        }

        /// <summary>
        /// Get expanded records, that is parted of information needed for a refresh when the information needed is the lastly available
        /// caused by a resize
        /// </summary>
        /// <param name="tableRecords">Table record from syncfusion control node information</param>
        /// <param name="expandedRecords">List of all expanded records (record identification)</param>
        private void GetExpandedRecords(System.Collections.IEnumerable tableRecords, ref List<string> expandedRecords)
        {
            if (expandedRecords == null)
            {
                expandedRecords = new List<string>();
            }

            // Collects the keys of every expanded record at every depth; the nested tables of
            // collapsed records are walked too.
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
                        foreach (NestedTable nestedTable in record.NestedTables)
                        {
                            this.GetExpandedRecords(nestedTable.Records, ref expandedRecords);
                        }
                    }
                }
            }
        }

        private void SetExpandedRecords(System.Collections.IEnumerable tableRecords, List<string> recordsToExpand)
        {
            // Only opens records; records that are expanded but not listed stay open.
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
                        foreach (NestedTable nestedTable in record.NestedTables)
                        {
                            this.SetExpandedRecords(nestedTable.Records, recordsToExpand);
                        }
                    }
                }
            }
        }

        // Method that sets the default blue theme
        public void SetDefaultBlueTheme()
        {
            // Both default themes use the same header style, scroll bar scheme, grid back color
            // and line color, and differ only in the two group bar colors.
            this.SetGeneralStyles(
                GridVisualStyles.Office2007Black,
                Office2007ColorScheme.Silver,
                Color.FromArgb(147, 198, 227),
                Color.FromArgb(0, 153, 203),
                Color.FromArgb(241, 242, 246),
                Color.FromArgb(48, 48, 48));
        }

        // Method that sets the default orange theme
        public void SetDefaultOrangeTheme()
        {
            this.SetGeneralStyles(
                GridVisualStyles.Office2007Black,
                Office2007ColorScheme.Silver,
                Color.FromArgb(255, 205, 122),
                Color.FromArgb(254, 159, 65),
                Color.FromArgb(241, 242, 246),
                Color.FromArgb(48, 48, 48));
        }

        /// <summary>
        /// Set general visual style of Grid
        /// </summary>
        /// <param name="headerBarStyle">Header bar density (Transparent)</param>
        /// <param name="scrollBarStyle">Scroll bar style color</param>
        /// <param name="groupBarMainColor">Color of ligher gradient</param>
        /// <param name="groupBarDarkColor">Color of darker gradient</param>
        public void SetGeneralStyles(GridVisualStyles headerBarStyle, Office2007ColorScheme scrollBarStyle, Color groupBarMainColor, Color groupBarDarkColor, Color gridBackColor, Color gridLineColor)
        {
            // Set table general styles
            gridTableStyleInfo = new GridTableStyleInfo();
            // Each call builds a new style object, so settings changed by earlier style calls are
            // replaced.
            gridTableStyleInfo.HeaderBarStyle = headerBarStyle;
            gridTableStyleInfo.ScrollBarStyle = scrollBarStyle;
            gridTableStyleInfo.GroupBarMainColor = groupBarMainColor;
            gridTableStyleInfo.GroupBarDarkColor = groupBarDarkColor;
            gridTableStyleInfo.GridBackColor = gridBackColor;
            gridTableStyleInfo.GridLineColor = gridLineColor;
            // The font and text color come from the settings, and the back and group bar colors
            // are written back into them, where SetNodeStyle reads the group bar colors for its
            // gradient. The grid line color is kept only in the style object.
            if (gridSettingInfo != null)
            {
                gridTableStyleInfo.DefaultFont = gridSettingInfo.DefaultFont;
                gridTableStyleInfo.DefaultTextColor = gridSettingInfo.DefaultTextColor;

                gridSettingInfo.GridBackColor = gridBackColor;
                gridSettingInfo.GroupBarDarkColor = groupBarDarkColor;
                gridSettingInfo.GroupBarMainColor = groupBarMainColor;
            }

            // Every style gets the same dash-dot border and the same hatched brush, which
            // SetCellStyle uses for cells with no displayed value.
            gridTableStyleInfo.GridBorder = new GridBorder(GridBorderStyle.DashDot, Color.DimGray, GridBorderWeight.Medium);
            gridTableStyleInfo.InvalidCellStyle = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.PatternStyle.LightUpwardDiagonal, Color.Gray, Color.LightGray);
        }

        public void ApplyTableStyle()
        {
            // Set Windows visual style
            this.GridVisualStyles = gridTableStyleInfo.HeaderBarStyle;

            // HideNodeWithNoChild status
            hideNodeWithNoChild = gridSettingInfo.HideNodeWithNoChild;
            allowDuplicateParameter = gridSettingInfo.AllowDuplicateParameter;

            // Set table styles
            if (m_gridDescriptor != null)
            {
                m_gridDescriptor.SetTableStyles(gridTableStyleInfo);
            }

            // Set Scroll bar styles
            this.TableControl.Office2007ScrollBars = true;
            this.TableControl.Office2007ScrollBarsColorScheme = gridTableStyleInfo.ScrollBarStyle;
            this.TableControl.VScrollBehavior = GridScrollbarMode.Automatic;

            // Row heights depend on the grid mode, so they are applied last, after the styles.
            SetRowHeights();
        }

        private void OnControlAddedOrRemoved(object sender, ControlEventArgs e)
        {
            // The columns are fitted again whenever the vertical scroll bar is added or removed,
            // because it changes the usable width; this is done only after the control has been
            // created.
            if (e.Control is VScrollBarCustomDraw && Created)
            {
                if (m_gridDescriptor != null)
                {
                    m_gridDescriptor.ResizeAllColumns(e.Control as VScrollBarCustomDraw);
                }
            }
        }

        private void SetSelectionOptions()
        {
            try
            {
                // Exceptions are swallowed, so the grid stays usable when it has no records yet.
                this.TableModel.Options.ShowCurrentCellBorderBehavior = GridShowCurrentCellBorder.WhenGridActive;
                this.TableOptions.ListBoxSelectionMode = SelectionMode.None;
            }
            catch (Exception)
            {
                // Catch exception if table doesn't contain record
            }
        }

        /// <summary>
        /// Create data tables and fill node and leaf table with parameter tree structure
        /// </summary>
        /// <param name="nodesInformation">all node which contains parameter tree</param>
        private void BuildDataSourceTables(IDictionary<NodeInfo, RowsInfo> nodesInformation)
        {
            // Runs once per control: IsDataSourceBuilt is checked here as well as in
            // BuildGridByDataSourceId.
            if (nodesInformation != null && !IsDataSourceBuilt)
            {
                nodeCellDictionary = new Dictionary<string, List<CellElement>>();
                // The handlers are removed before the old tables are released, because the
                // ColumnChanged detach needs the old flat table.
                RemoveTableEventHandlers();
                ReleaseDataSourceTables();

                // Any previous table contents are dropped; every row is recreated below from
                // nodesInformation.
                this.m_rootTable = new NodeDataTable();
                this.m_flatTable = new LeafDataTable();
                this.m_nodeTable = new NodeDataTable();
                this.m_leafTable = new LeafDataTable();

                // All columns (static columns and information by row (which is used in node table)
                CreateLeafTableColumns(m_flatTable);
                // Both leaf-shaped tables get one column per settings column, in the same order,
                // which AddRowInRightOrder relies on when it copies values by index.
                CreateLeafTableColumns(m_leafTable);

                // Create node tree
                CreateNodeTable(nodesInformation);

                // Create parameter tree (leaf table) and create the rows in flat table
                CreateLeafTable(nodesInformation);

                // Save the default filter icons.
                gridSettingInfo.FilterHeaderSetting = new FilterHeaderSetting(
                    this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Filter],
                    this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.FilterInactive],
                    this.m_flatTable.InnerTable);

                if (m_gridDescriptor != null)
                {
                    // The previous descriptor is released before a new one is created for the
                    // current mode.
                    m_gridDescriptor.Release();
                    m_gridDescriptor = null;
                }

                // Create Descriptor
                if (gridSettingInfo.GridMode == eGridMode.NONE)
                {
                    m_gridDescriptor = new PSGridDescriptor(this, gridSettingInfo, gridTableStyleInfo);
                }
                else
                    if (gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                {
                    // Only the hierarchical descriptor receives the hierarchy level list.
                    m_gridDescriptor = new PSGridDescriptor(this, gridSettingInfo, m_hierarchyLevelList, gridTableStyleInfo);
                }

                // The group drop area is turned off, so users cannot drag columns into it.
                this.ShowGroupDropArea = false;

                m_gridDescriptor.SetTableOptions();       // table options: corresponds to PSGridDescriptor._SetTableOptions

                m_gridDescriptor.SetTableStyles(gridTableStyleInfo); // table styles: corresponds to PSGridDescriptor._SetTableStyles

                SetSelectionOptions();    // color of the cell when it is selected

                // Also refreshes the duplicate-parameter flag and the row heights for the new
                // tables.
                ApplyTableStyle();      // Set GeneralStyle and TableStyle

                // Attached last, so the ColumnChanged handler goes onto the new flat table.
                AddTableEventHandlers();

                if (!this._allowModification)
                {
                    // Writable is the cell default here; only a false permission is pushed to
                    // every CurrentValue cell.
                    this.SetAllowModificationValueInIndividualCells(this._allowModification);
                }

                // From here on, BuildGridByDataSourceId only switches the displayed node.
                IsDataSourceBuilt = true;
            }
        }

        /// <summary>
        /// Create node table from node informations
        /// </summary>
        /// <param name="nodesInformation">all nodes information</param>
        private void CreateNodeTable(IDictionary<NodeInfo, RowsInfo> nodesInformation)
        {
            // Create nodes information
            foreach (NodeInfo nodeInfo in nodesInformation.Keys)
            {
                // One node row per NodeInfo, keyed by its path, with its parent path, so that the
                // grid can nest nodes under their parents.
                DataRow dataRow = m_nodeTable.AddRow(nodeInfo.NodePath, nodeInfo.NodeParentPath, nodeInfo.NodeId);
                NodeElement nodeElement = new NodeElement(dataRow, nodeInfo.NodePath, gridSettingInfo.GroupBarSettings);

                nodeElement.Name = nodeInfo.NodeName;
                dataRow["ExtPSGridGrouping_Name"] = nodeElement.Name;
                dataRow["ExtPSGridGrouping_NodeElement"] = nodeElement;
            }
        }

        // Proceed to remove event Handler on UI Model items
        public void RemoveUICellElementEventHandlers()
        {
            // Dispose cell event handlers
            List<GridRecord> leafRecordList = null;
            // Same cell unhooking as in Dispose, exposed for callers: only the cells of the
            // displayed leaf records and visible columns lose their handlers.
            int firstRecordIndex = GetLeafRecordList(Table.Records, ref leafRecordList);
            for (int i = firstRecordIndex; i < leafRecordList.Count; i++)
            {
                GridRecord record = leafRecordList[i];
                string recordId = string.Empty;
                if (record.PrimaryKeys.Length > 0)
                {
                    recordId = record.PrimaryKeys[0].ToString();
                }

                DataRow dataRow = this.m_flatTable.FindRow(recordId);
                if (dataRow != null)
                {
                    RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;

                    // Columns missing from the visible order keep their subscriptions.
                    GridVisibleColumnDescriptorCollection columns = this.m_gridDescriptor.GetColumnsOrder();
                    for (int j = 0; j < columns.Count; j++)
                    {
                        if (rowDict.Dictionary.ContainsKey(columns[j].Name))
                        {
                            CellElement cellElement = rowDict.Dictionary[columns[j].Name];
                            cellElement.BeforeStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_BeforeStateTransition);
                            cellElement.AfterStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_AfterStateTransition);
                            cellElement.EditValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_EditValueChanged);
                            cellElement.ReadOnlyChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_ReadOnlyChanged);
                            cellElement.DefaultAndRangeValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_DefaultAndRangeValueChanged);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Create leaf parameter table from node informations
        /// </summary>
        /// <param name="nodesInformation">all nodes information</param>
        private void CreateLeafTable(IDictionary<NodeInfo, RowsInfo> nodesInformation)
        {
            // Every row of every node gets a leaf row, a new RowCellDictionary and one CellElement
            // per cell info; flat rows later share these dictionaries.
            foreach (RowsInfo rowsInfo in nodesInformation.Values)
            {

                foreach (RowInfo rowInfo in rowsInfo)
                {
                    // The list is created on first sight of a parameter id, so cells of the same
                    // id under different nodes collect together.
                    if (!this.nodeCellDictionary.ContainsKey(rowInfo.ParameterId))
                    {
                        this.nodeCellDictionary.Add(rowInfo.ParameterId, new List<CellElement>());
                    }
                    RowCellDictionary rowDict = new RowCellDictionary();

                    // Get row information dictionaries
                    DataRow dataRow = m_leafTable.AddRow(rowInfo.ParameterPath, rowInfo.ParentPath, rowInfo.ParameterId);
                    // The dictionary is stored in the row before any cell is added, and the same
                    // object is filled in the loop below.
                    dataRow["ExtPSGridGrouping_RowDictionary"] = rowDict;

                    // Create all cells of row
                    foreach (CellElementInfo cellElementInfo in rowInfo.CellElements)
                    {
                        // Each cell gets the presenter and the settings it needs for its own edits
                        // and styling.
                        CellElement cellElement = new CellElement(this.gridPanelHmiPresenter, this.gridSettingInfo);
                        cellElement.Info = cellElementInfo;

                        //To change the style of the modified cell
                        if (cellElementInfo.ColumnId == "ModifiedCV")
                        {
                            // The status columns ModifiedCV, Modified and PresetParameter switch
                            // to image style only when the edit value is the exact string "True";
                            // "true" does not count.
                            if (cellElementInfo.EditModeValue == "True")
                            {
                                // The style key names the image style resolved by the cell;
                                // Modified uses a different key from the other two columns.
                                cellElementInfo.StyleElementValue = "StyleModified";
                                cellElement.DefaultStyleType = eStyleType.IMAGE;
                            }
                        }
                        if (cellElementInfo.ColumnId == "Modified")
                        {
                            if (cellElementInfo.EditModeValue == "True")
                            {
                                cellElementInfo.StyleElementValue = "StyleModified1";
                                cellElement.DefaultStyleType = eStyleType.IMAGE;
                            }
                        }

                        if (cellElementInfo.ColumnId == "PresetParameter")
                        {
                            if (cellElementInfo.EditModeValue == "True")
                            {
                                cellElementInfo.StyleElementValue = "StyleModified";
                                cellElement.DefaultStyleType = eStyleType.IMAGE;
                            }
                        }

                        if (cellElementInfo.ColumnId == "CurrentValue")
                        {
                            // Only CurrentValue cells are collected; SetParameterReadOnly and the
                            // allow-modification methods act only on them.
                            nodeCellDictionary[rowInfo.ParameterId].Add(cellElement);
                        }

                        // Register events
                        cellElement.BeforeStateTransition += new EventHandler<StateTransitionEventArgs>(Cell_BeforeStateTransition);
                        // Each cell raises its events into this control, which marshals them to
                        // the UI thread; RemoveFromLeafTable and the unhook loops remove these
                        // same five handlers.
                        cellElement.AfterStateTransition += new EventHandler<StateTransitionEventArgs>(Cell_AfterStateTransition);
                        cellElement.EditValueChanged += new EventHandler<CellValueChangedEventArgs>(Cell_EditValueChanged);
                        cellElement.ReadOnlyChanged += new EventHandler<CellValueChangedEventArgs>(Cell_ReadOnlyChanged);
                        cellElement.DefaultAndRangeValueChanged += new EventHandler<CellValueChangedEventArgs>(Cell_DefaultAndRangeValueChanged);

                        // Add cell element to row dictionary
                        rowDict.Dictionary.Add(cellElement.Info.ColumnId, cellElement);

                        // Fill row information data
                        if (cellElementInfo.EditModeValue != null)
                        {
                            // The raw edit value goes into the column named after the cell's
                            // ColumnId, so every cell id must be a settings column; a null value
                            // is stored as DBNull.
                            dataRow[cellElementInfo.ColumnId] = cellElementInfo.EditModeValue;
                        }
                        else
                        {
                            dataRow[cellElementInfo.ColumnId] = DBNull.Value;
                        }
                    }
                }
            }
        }

        private void RemoveFromLeafTable(IDictionary<NodeInfo, RowsInfo> nodesInformation)
        {
            foreach (RowsInfo rowsInfo in nodesInformation.Values)
            {
                foreach (RowInfo rowInfo in rowsInfo)
                {
                    // Leaf rows are found by ParameterPath, the key they were added with in
                    // CreateLeafTable.
                    DataRow leafRow = m_leafTable.FindRow(rowInfo.ParameterPath);

                    if (leafRow != null)
                    {
                        RowCellDictionary rowDict = leafRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        // Handlers are removed only for cells of visible columns before the row
                        // leaves the leaf table.
                        GridVisibleColumnDescriptorCollection columnsOrder = this.m_gridDescriptor.GetColumnsOrder();

                        for (int j = 0; j < columnsOrder.Count; j++)
                        {
                            if (rowDict.Dictionary.ContainsKey(columnsOrder[j].Name))
                            {
                                CellElement cellElement = rowDict.Dictionary[columnsOrder[j].Name];
                                cellElement.BeforeStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_BeforeStateTransition);
                                cellElement.AfterStateTransition -= new EventHandler<StateTransitionEventArgs>(Cell_AfterStateTransition);
                                cellElement.EditValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_EditValueChanged);
                                cellElement.ReadOnlyChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_ReadOnlyChanged);
                                cellElement.DefaultAndRangeValueChanged -= new EventHandler<CellValueChangedEventArgs>(Cell_DefaultAndRangeValueChanged);
                            }
                        }

                        //remove form table but not from database
                        m_leafTable.RemoveRow(rowInfo.ParameterPath, true);            
                    } 
                }
            }
        }

        /// <summary>
        /// Called when the default or range value is changed
        /// </summary>
        private void Cell_DefaultAndRangeValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Posted asynchronously like Cell_EditValueChanged.
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeCellValueChanged(Cell_DefaultAndRangeValueChanged), new object[] { sender, e });
                return;
            }
            // The new value is written into the flat row without a refresh;
            // SetDefaultAndRangeCells refreshes once after both tables have been updated.
            if (Created && m_flatTable != null)
            {
                DataRow row = m_flatTable.FindRow(e.RowId);
                if (row != null)
                {
                    row[e.ColId] = e.Value;
                }
            }
        }
        
        private void ReleaseDataSourceTables()
        {
            // Each table is released and its field set to null, so GridBuilt reports false until
            // the tables are recreated.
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
        /// Construct GUI Grid from node information and data set information
        /// </summary>
        private void PopulateGridView()
        {
            Stopwatch chrono = Stopwatch.StartNew();
            // Node data, settings and a selected node are all required; otherwise nothing changes.
            if (NodeInformation != null &&
                gridSettingInfo != null &&
                SelectedDisplayedDataSet != null)
            {
                // Reset data display
                this.CancelEdit();
                // The open editor is cancelled and the current element cleared before the source
                // tables are swapped.
                this.Table.CurrentElement = null;

                // The whole swap is serialized on lock(this) against searches, selection and node
                // replacement.
                lock (this)
                {
                    // Save expanded items date to restore grid state if necessary
                    if (m_rootTable != null &&
                        m_rootTable.InnerTable.Rows.Count > 0 &&
                        gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                    {
                        // Before the old root row is dropped, the expanded record keys are saved
                        // under the root row's ItemId, which the restore step later matches
                        // against SelectedDisplayedDataSet.NodePath.
                        List<string> expandedItemsOfSameNode = null;
                        string nodePath = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_ItemId"] as string;

                        // Store expanded items
                        GetExpandedRecords(Table.Records, ref expandedItemsOfSameNode);

                        // Keep track of state, save USER modification of the hierachy structure
                        if (m_expandedItems.ContainsKey(nodePath))
                        {
                            m_expandedItems[nodePath] = expandedItemsOfSameNode;
                        }
                        else
                        {
                            m_expandedItems.Add(nodePath, expandedItemsOfSameNode);
                        }
                    }

                    // The old root table is released before the new single-row root is built for
                    // the selected node.
                    if (m_rootTable != null)
                    {
                        m_rootTable.Release();
                        m_rootTable = null;
                    }
                    // Create new data set
                    m_rootTable = new NodeDataTable();

                    // Create single selected node
                    DataRow selectedNode = m_rootTable.AddRow(SelectedDisplayedDataSet.NodePath, null, SelectedDisplayedDataSet.NodeId);

                    // Default node information
                    selectedNode["ExtPSGridGrouping_NodeElement"] = new NodeElement(selectedNode, SelectedDisplayedDataSet.NodeId, gridSettingInfo.GroupBarSettings);

                    // Refills the flat table with every row of the selected branch; null means the
                    // whole branch is refreshed.
                    UpdateFlatTable(null);

                    // Create table source used by grid
                    if (gridSettingInfo.GridMode == eGridMode.NONE)
                    {
                        // NONE mode binds the flat rows directly, so there are no node rows or
                        // group bars.
                        this.DataSource = m_flatTable.InnerTable;
                    }
                    else
                        if (gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                    {
                        // Hierarchical mode binds the single-row root, with the node and flat
                        // tables registered as nested sources whose names the event handlers check
                        // on TableDescriptor.Name.
                        this.DataSource = m_rootTable.InnerTable;

                        // Set node data source for node hierarchy
                        Engine.SourceListSet.Add("ExtPSGridGrouping_NodeTable", m_nodeTable.InnerTable);
                        Engine.SourceListSet.Add("ExtPSGridGrouping_LeafTable", m_flatTable.InnerTable);

                        // Manage modif behaviour
                        this.hasGroupBars = true;
                    }

                    // Column resizing
                    if (Created && m_gridDescriptor != null)
                    {
                        // Columns are refitted only when the control exists and has a descriptor.
                        m_gridDescriptor.ResizeAllColumns(this.ClientSize.Width);
                    }

                    UpdateGridDescriptor();
                    if (m_gridDescriptor != null)
                    {
                        // Setting the current sort again makes the new rows sorted the same way.
                        m_gridDescriptor.SetSortedColumn(m_gridDescriptor.GetSortedColumn());
                    }

                    // Expand if necessary
                    if (gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                    {
                        // Expand previous Node expanded
                        if (m_expandedItems.ContainsKey(SelectedDisplayedDataSet.NodePath))
                        {
                            // Records that were expanded the last time this node was shown are
                            // reopened first.
                            SetExpandedRecords(Table.Records, m_expandedItems[SelectedDisplayedDataSet.NodePath]);
                        }

                        // Expand first top level
                        if (Table.Records.Count > 0)
                        {
                            // Then the first top-level record is fully expanded, so the selected
                            // node is always open after a rebuild.
                            Table.Records[0].SetExpanded(true, true, true);
                        }

                        // Nodes flagged HideNodeStatus are hidden again through node filters after
                        // every rebuild.
                        foreach (object nodeRow in m_nodeTable.InnerTable.Rows)
                        {
                            NodeElement node = ((DataRow)nodeRow)["ExtPSGridGrouping_NodeElement"] as NodeElement;

                            if (node != null && node.HideNodeStatus == true)
                            {
                                this.HideNode(node.Id);
                            }
                        }
                    }
                }
            }

            chrono.Stop();
        }

        /// <summary>
        /// Returns the top nodes of all selected grouping node
        /// </summary>
        /// <param name="nodesCollection">all nodes which contain parameter tree</param>
        /// <returns>collection of the top nodes of the selected grouping node</returns>
        private IDictionary<NodeInfo, RowsInfo> GetSelectedGroupNodes(IDictionary<NodeInfo, RowsInfo> nodesCollection)
        {
            Dictionary<NodeInfo, RowsInfo> selectedGroupNodes = new Dictionary<NodeInfo, RowsInfo>();

            foreach (NodeInfo nodeInfo in nodesCollection.Keys)
            {
                if (nodeInfo.NodePath.Contains(SelectedDisplayedDataSet.NodePath))
                {
                    selectedGroupNodes.Add(nodeInfo, nodesCollection[nodeInfo]);
                }
            }

            return selectedGroupNodes;
        }

        private void UpdateGrid(string changedId)
        {
            // The descriptor is refreshed only when rows were actually removed or added.
            if (UpdateFlatTable(changedId))
            {
                UpdateGridDescriptor();
            }
        }

        private void UpdateGridDescriptor()
        {
            if (gridTableStyleInfo != null && m_gridDescriptor != null)
            {
                // The descriptor is rebuilt with the current style and the existing column sizes,
                // so user widths are kept.
                m_gridDescriptor.UpdateDescriptor(gridTableStyleInfo, m_gridDescriptor.GetColumnSize());
            }
        }

        private bool UpdateFlatTable(string changedId)
        {
            bool isFlatTableUpdated = false;

            foreach (ColumnSettingsInfo colSetting in gridSettingInfo.ColumnSettingsInfo)
            {
                // Default widths are reset so that the per-row measurements in AddRowInRightOrder
                // start over for the new branch.
                colSetting.ResetDefaultColumnWidth();
            }

            // The root table's first row gives the selected branch; PopulateGridView creates that
            // row before calling this.
            string selectedNodePath = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_ItemId"] as string;
            // Verify changedId is in Selected branch
            if (string.IsNullOrEmpty(changedId) ||
                HierarchyLevelList._IsSubElementOf(changedId, selectedNodePath))
            {
                // Clear Leaf table, and add row at right index
                SortedDictionary<string, DataRow> sortedLeafDataRows = new SortedDictionary<string, DataRow>();
                // Every existing flat row is removed the same way in both modes, and any removal
                // counts as an update.
                foreach (RowDescriptor rowDesc in m_flatTable.RowDescriptors)
                {
                    if (gridSettingInfo.GridMode == eGridMode.NONE)
                    {
                        m_flatTable.RemoveRow(rowDesc.Id, true);
                    }
                    else
                        if (gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                    {
                        m_flatTable.RemoveRow(rowDesc.Id, true);
                    }

                    isFlatTableUpdated = true;
                }

                // Flat old child leaf tree
                List<string> addedRowNames = new List<string>();
                // Leaf rows inside the selected branch that have a parent id are copied into the
                // flat table in leaf table order.
                foreach (DataRow row in m_leafTable.InnerTable.Rows)
                {
                    DataRow flatRow = this.m_flatTable.FindRow((string)row["ExtPSGridGrouping_ItemId"]);
                    if (HierarchyLevelList._IsSubElementOf((string)row["ExtPSGridGrouping_ItemId"], selectedNodePath) &&
                        !string.IsNullOrEmpty((string)row["ExtPSGridGrouping_ParentId"]))
                    {
                        // Add only rows not yet present with a parent in flat table
                        if (flatRow == null ||
                            string.IsNullOrEmpty((string)flatRow["ExtPSGridGrouping_ParentId"]))
                        {
                            // Skip same name rows already added in flat mode
                            if (gridSettingInfo.GridMode == eGridMode.NONE)
                            {
                                // In flat mode without duplicate parameters, a second row with the
                                // same name is skipped: two rows named "Speed" from different
                                // nodes show up once.
                                string rowName = (string)row["ExtPSGridGrouping_Name"];
                                if (addedRowNames.Contains(rowName) && !allowDuplicateParameter)
                                {
                                    continue;
                                }
                                addedRowNames.Add(rowName);
                            }

                            // Add sort row in the right order by adding in sorted tree
                            sortedLeafDataRows.Add(row["ExtPSGridGrouping_Rank"].ToString(), row);
                            // The rank string keys a SortedDictionary, so two rows with the same
                            // rank in one pass make Add throw; each row is copied right after it
                            // is inserted, so the flat order still follows the leaf table.
                            DataRow sortedLeafRow = sortedLeafDataRows[row["ExtPSGridGrouping_Rank"].ToString()];

                            // Add row in flat table
                            AddRowInRightOrder(sortedLeafRow);
                            // Any added row marks the table as updated.
                            isFlatTableUpdated = true;
                        }
                    }
                }
            }

            return isFlatTableUpdated;
        }

        private void AddRowInRightOrder(DataRow leafDataRow)
        {
            if (leafDataRow != null)
            {
                // The flat row reuses the leaf row's id, parent id and name.
                DataRow flatDataRow = m_flatTable.AddRow(leafDataRow["ExtPSGridGrouping_ItemId"] as string, leafDataRow["ExtPSGridGrouping_ParentId"] as string, leafDataRow["ExtPSGridGrouping_Name"] as string);

                // Set static columns
                flatDataRow["ExtPSGridGrouping_RowDictionary"] = leafDataRow["ExtPSGridGrouping_RowDictionary"];

                // Set dynamic columns
                int leafColIndex = m_leafTable.InternalColumnsCount;
                // The flat row is given the leaf row's dictionary object itself, so both rows
                // share the same cells. The values go into consecutive columns after the internal
                // ones, in settings order, and every settings column must have a cell in the row.
                RowCellDictionary rowDict = flatDataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                string itemId = flatDataRow["ExtPSGridGrouping_ItemId"] as string;
                Dictionary<string, int> columnLabelWidthDict = new Dictionary<string, int>();
                // One Graphics object is created per row for all width measurements and is
                // disposed at the end of the block.
                using (Graphics g = this.CreateGraphics())
                {
                    foreach (ColumnSettingsInfo column in gridSettingInfo.ColumnSettingsInfo)
                    {
                        CellElement cell = rowDict.Dictionary[column.Id];
                        // An extra "W" (the text of Keys.W) is measured with each label as
                        // padding: "Value" is measured as "ValueW".
                        columnLabelWidthDict.Add(column.Id, (int)g.MeasureString(column.Label + Keys.W, this.Font).Width);

                        // Set cell value if not null
                        if (cell.Info.EditModeValue != null)
                        {
                            // Null edit values become DBNull, as in the leaf table.
                            flatDataRow[leafColIndex] = cell.Info.EditModeValue;
                        }
                        else
                        {
                            flatDataRow[leafColIndex] = DBNull.Value;
                        }

                        // After the values are set, the default column widths are updated from
                        // this row's displayed values, and the row is hidden or shown by the
                        // HideRow flags of its cells.
                        leafColIndex++;
                    }

                    // Calculate column default width
                    this.CalculateColumnsDefaultWidth(g, columnLabelWidthDict, rowDict);
                }

                // Hide or show row
                this.ProcessHideRow(itemId, flatDataRow);
            }
        }

        private void CalculateColumnsDefaultWidth(Graphics g, Dictionary<string, int> columnLabelWidthDict, RowCellDictionary rowDict)
        {
            // Calculate columns default width with displayed values
            foreach (ColumnSettingsInfo column in gridSettingInfo.ColumnSettingsInfo)
            {
                // Called once per added row after the reset in UpdateFlatTable, so
                // CalculateDefaultWidth sees every row of the branch. Each call passes the
                // measured value width and the label width.
                string displayedCellValue = null;
                if (rowDict != null)
                {
                    displayedCellValue = rowDict.Dictionary[column.Id].Info.DisplayedValue;
                }

                // An empty or null value is measured as just the padding "W".
                if (string.IsNullOrEmpty(displayedCellValue))
                {
                    displayedCellValue = string.Empty;
                }

                column.CalculateDefaultWidth((int)g.MeasureString(displayedCellValue + Keys.W, this.Font).Width, columnLabelWidthDict[column.Id]);
            }
        }

        private void ProcessHideRow(string rowId, DataRow dataRow)
        {
            // With no row given, the row is looked up by id.
            if (dataRow == null)
            {
                dataRow = m_flatTable.FindRow(rowId);
            }

            if (dataRow != null)
            {
                RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                bool bHideRow = false;

                // Process hide row
                foreach (ColumnSettingsInfo column in gridSettingInfo.ColumnSettingsInfo)
                {
                    CellElement cell = rowDict.Dictionary[column.Id];
                    // The row is hidden as soon as any cell in a settings column has HideRow set.
                    // Otherwise it is shown, which removes an ItemId filter added earlier through
                    // HideRow.
                    bHideRow = bHideRow || cell.Info.HideRow;
                }

                if (bHideRow)
                {
                    HideRow(new RowDescriptor(rowId));
                }
                else
                {
                    ShowRow(new RowDescriptor(rowId));
                }
            }
        }

        private void ClearNode(string nodeId)
        {
            foreach (RowDescriptor idDesc in m_leafTable.SelectRowFromParentId(nodeId))
            {
                m_leafTable.RemoveRow(idDesc.Id, true);
            }
        }

        private void CreateLeafTableColumns(LeafDataTable dataTable)
        {
            foreach (ColumnSettingsInfo columnInfo in gridSettingInfo.ColumnSettingsInfo)
            {
                // Existing columns are kept. New ones are added by name only, so they take
                // DataColumn's default string type.
                if (dataTable.InnerTable.Columns[columnInfo.Id] == null)
                {
                    dataTable.InnerTable.Columns.Add(columnInfo.Id);
                }
            }
        }

        private void SetNodeButtonStyle(GridTableCellStyleInfo style)
        {
            // Only record rows get a node button; the button info is passed on through style.Tag.
            if (Element.IsRecord(style.TableCellIdentity.DisplayElement))
            {
                NodeButtonStaticInfo nodeButtonStaticInfo = new NodeButtonStaticInfo();

                Record record = Element.GetRecord(style.TableCellIdentity.DisplayElement);
                // The record key is the node path, and the hierarchy level is derived from it.
                string nodeID = record.PrimaryKeys[0].ToString();

                // First leaf level, test if last level
                bool bIsLastLeafLevel = false;

                // Indent is a relative value from the selected grouping node (first expandable node + (1) if value > 0)
                int rowHierarchyLevel = m_hierarchyLevelList.GetRelativeLevelFromPath(nodeID);
                // Without a root row no button info is produced, so the Tag stays unset.
                if (m_rootTable.InnerTable.Rows.Count > 0)
                {
                    NodeElement node = m_rootTable.InnerTable.Rows[0]["ExtPSGridGrouping_NodeElement"] as NodeElement;
                    if (node != null)
                    {
                        int selectedNodelevel = m_hierarchyLevelList.GetRelativeLevelFromPath(node.Id);

                        // A node one level below the selected node gets the level variant of the
                        // expand icons.
                        if ((rowHierarchyLevel - selectedNodelevel == 1))
                        {
                            // First leaf level
                            bIsLastLeafLevel = true;
                        }

                        nodeButtonStaticInfo.FlatStyle = true;
                        // The selected node itself gets no indent and a disabled button. Deeper
                        // nodes are indented by their distance minus one: with the selected node
                        // at level 2, a node at level 3 gets indent 0 and one at level 4 gets
                        // indent 1.
                        if (rowHierarchyLevel == selectedNodelevel)
                        {
                            nodeButtonStaticInfo.Indent = 0;
                            nodeButtonStaticInfo.Enabled = false;
                        }
                        else
                        {
                            nodeButtonStaticInfo.Indent = rowHierarchyLevel - selectedNodelevel - 1;
                            nodeButtonStaticInfo.Enabled = true;
                        }
                    }

                    // The icon follows the record's expanded state: down when open, right when
                    // closed.
                    if (record.IsExpanded)
                    {
                        if (bIsLastLeafLevel)
                        {
                            nodeButtonStaticInfo.ButtonImage = this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.DownLevel];
                        }
                        else
                        {
                            nodeButtonStaticInfo.ButtonImage = this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Down];
                        }
                    }
                    else
                    {
                        if (bIsLastLeafLevel)
                        {
                            nodeButtonStaticInfo.ButtonImage = this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.RightLevel];
                        }
                        else
                        {
                            nodeButtonStaticInfo.ButtonImage = this.m_imageListGroupBarIcon.Images[(int)eGridButtonImage.Right];
                        }
                    }

                    style.Tag = nodeButtonStaticInfo;
                }
            }
        }

        private void SetNodeStyle(NodeElement node, GridTableCellStyleInfoEventArgs e)
        {
            if (node != null)
            {
                bool applyGridStyle = true;
                StyleDefinitionSetting style = node.Style;

                // The button info is prepared for every node cell, whatever color style applies
                // afterwards.
                this.SetNodeButtonStyle(e.Style);

                // The node's own style is used only when it names a font and a positive size;
                // otherwise the grid colors apply.
                if (style != null && style.FontName != string.Empty && style.FontSize > 0)
                {
                    applyGridStyle = false;
                }

                if (applyGridStyle == false)
                {
                    e.Style.BackColor = style.BackColor;
                    e.Style.TextColor = style.FontColor;
                    e.Style.Font.Facename = style.FontName;
                    e.Style.Font.Bold = style.Bold;
                    e.Style.Font.Italic = style.Italic;
                    e.Style.Font.Size = style.FontSize;
                }
                else
                {
                    if (gridSettingInfo != null)
                    {
                        // Apply gradient on one color every cell (only for the leaf node)
                        if (m_hierarchyLevelList.IsLastLevel(node.Id))
                        {
                            e.Style.Interior = new Syncfusion.Drawing.BrushInfo(gridSettingInfo.GroupBarMainColor);
                        }
                        else
                        {
                            e.Style.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal,
                                                                        gridSettingInfo.GroupBarMainColor,
                                                                        gridSettingInfo.GroupBarDarkColor);
                        }
                    }
                }

                // Set after either branch.
                node.IsStyleApplied = true;
            }
        }

        private void SetCellStyle(CellElement cell, DataRow dataRow, GridTableCellStyleInfoEventArgs e)
        {
            // The cell type comes from the cell info only when the settings and their edition
            // widget settings exist. The cell object goes into Tag for the custom cell models, and
            // buttons show only while the cell is being edited.
            if (cell.Info.CellType != null &&
                gridSettingInfo != null &&
                gridSettingInfo.EditionWidgetSettings != null)
            {
                e.Style.CellType = cell.Info.CellType;

                // Assign the cell object to the cell style so Syncfusion control can use it.
                e.Style.Tag = cell;

                if (cell.IsEdited)
                {
                    e.Style.ShowButtons = GridShowButtons.Show;
                }
                else
                {
                    e.Style.ShowButtons = GridShowButtons.Hide;
                }
            }

            // The styling below is skipped while the cell is being edited, so an open editor keeps
            // its look.
            if (!cell.IsEdited)
            {
                StyleDefinitionSetting style = cell.Style;

                // A cell with no displayed value is drawn as a disabled static cell with the
                // hatched brush from SetGeneralStyles.
                if (cell.Info.DisplayedValue == null)
                {
                    e.Style.Enabled = false;
                    e.Style.CellType = GridCellTypeName.Static;
                    e.Style.Interior = gridTableStyleInfo.InvalidCellStyle;
                }
                else
                {
                    // Apply column override
                    if (cell.IsColumnReadOnly)
                    {
                        // The column's read-only color takes priority; the read-only cell color
                        // applies only in writable columns.
                        e.Style.BackColor = gridSettingInfo.ReadOnlyColumnBackColor;
                    }
                    else
                    {
                        // Apply readonly cell override
                        if(cell.IsReadOnly)
                        {
                            e.Style.BackColor = gridSettingInfo.ReadOnlyCellBackColor;
                        }
                    }

                    // An image cell in a per-back-color column is forced to static, so that no
                    // editor opens on it.
                    if (cell.ColumnDisplayType == eColumnDisplayType.PER_BACK_COLOR &&
                        cell.DefaultStyleType == eStyleType.IMAGE)
                    {
                        e.Style.CellType = Syncfusion.Windows.Forms.Grid.GridCellTypeName.Static;
                    }

                    if (cell.Style != null)
                    {
                        if (cell.Style.StyleType == eStyleType.DEFAULT)
                        {
                            // A DEFAULT style with a font name and a positive size sets the full
                            // font as well as the colors; otherwise only the colors are set.
                            if (cell.Style.FontName != string.Empty && style.FontSize > 0)
                            {
                                e.Style.BackColor = style.BackColor;
                                e.Style.TextColor = style.FontColor;
                                e.Style.Font.Facename = style.FontName;
                                e.Style.Font.Bold = style.Bold;
                                e.Style.Font.Italic = style.Italic;
                                e.Style.Font.Size = style.FontSize;
                            }
                            else
                            {
                                e.Style.BackColor = style.BackColor;
                                e.Style.TextColor = style.FontColor;
                            }
                        }
                        else
                            if (cell.Style.StyleType == eStyleType.IMAGE)
                        {
                            // Middle Center display in row size
                            Image image = cell.Style.GetBitmapImage(style.BitmapPath);

                            // The image is loaded from the style's bitmap path; when it cannot be
                            // loaded, only the static cell type below applies.
                            if (image != null)
                            {
                                // The thumbnail height keeps the aspect ratio at the configured
                                // width: a 64x32 image at width 40 gives 32*40/64 = 20 in integer
                                // math.
                                int displayWidth = image.Height * cell.Style.BitmapDisplayWidth / image.Width;

                                // Override with minimal Edit Row Height
                                if (displayWidth >= this.TableOptions.RecordRowHeight)
                                {
                                    // The height is capped below the record row height: with rows
                                    // 18 high, 20 becomes 17.
                                    displayWidth = this.TableOptions.RecordRowHeight - 1;
                                }

                                e.Style.BackgroundImage = image.GetThumbnailImage(
                                    style.BitmapDisplayWidth,
                                    displayWidth,
                                    new Image.GetThumbnailImageAbort(ExtPSGridGrouping_GetThumbnailImageAbort),
                                    IntPtr.Zero);

                                // GRID tiles the image, FILL stretches it, and OFF or any other
                                // value stretches it while keeping the aspect ratio.
                                switch (cell.Style.BitmapDisplayMode)
                                {
                                    case eBitmapDisplayMode.GRID:
                                        e.Style.BackgroundImageMode = Syncfusion.Windows.Forms.Grid.GridBackgroundImageMode.Tile;
                                        break;
                                    case eBitmapDisplayMode.FILL:
                                        e.Style.BackgroundImageMode = Syncfusion.Windows.Forms.Grid.GridBackgroundImageMode.Stretch;
                                        break;
                                    case eBitmapDisplayMode.OFF:
                                    default:    // Default value is OFF
                                        e.Style.BackgroundImageMode = Syncfusion.Windows.Forms.Grid.GridBackgroundImageMode.StretchKeepAspectRatio;
                                        break;
                                }
                            }

                            // Image cells are always static, so they never open an editor.
                            e.Style.CellType = Syncfusion.Windows.Forms.Grid.GridCellTypeName.Static;
                        }
                        else if (cell.Style.StyleType == eStyleType.CHECKBOX)
                        {
                            // Check box cells are disabled when the cell is read-only, and
                            // centered.
                            e.Style.CellType = Syncfusion.Windows.Forms.Grid.GridCellTypeName.CheckBox;
                            e.Style.Enabled = !cell.IsReadOnly;
                            e.Style.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
                        }
                    }
                }

                if (cell.IsSelected)
                {
                    // The selection color is derived from the back color already chosen above, so
                    // read-only and styled cells still look different when selected.
                    e.Style.BackColor = StyleDefinitionSetting._GetSelectionBackColor(e.Style.BackColor);
                }
            }

            // Keep check box cells centered
            if (e.Style.CellType == GridCellTypeName.CheckBox && e.Style.HorizontalAlignment != GridHorizontalAlignment.Center)
            {
                // Runs for edited cells too, so a check box stays centered whatever style was
                // applied.
                e.Style.HorizontalAlignment = GridHorizontalAlignment.Center;
            }
        }

        private void SetRowHeights()
        {
            if (GridBuilt)
            {
                // Hierarchical grids set the height of row 0 to zero, while flat grids resize row
                // 0 to fit its content.
                if (gridSettingInfo.GridMode == eGridMode.HIERARCHICAL)
                {
                    TableControl.Model.RowHeights.SetRange(0, 0, 0);
                    return;
                }

                // Resize to fit
                TableControl.Model.RowHeights.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Rows(0, 0));
            }
        }

        private void AddTableEventHandlers()
        {
            // Each handler here has a matching removal in RemoveTableEventHandlers.
            // BuildDataSourceTables removes them before adding them again, so the handlers are
            // never attached twice.
            this.TableControlPrepareViewStyleInfo += new GridTableControlPrepareViewStyleInfoEventHandler(this.ExtPSGridGrouping_TableControlPrepareViewStyleInfo);
            this.TableControlDrawCellDisplayText += new GridTableControlDrawCellDisplayTextEventHandler(ExtPSGridGrouping_TableControlDrawCellDisplayText);
            this.TableControlDrawCell += new GridTableControlDrawCellEventHandler(ExtPSGridGrouping_TableControlDrawCell);
            this.TableControlCurrentCellStartEditing += new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellStartEditing);
            this.TableControlCurrentCellEditingComplete += new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellEditingComplete);
            this.TableControlCheckBoxClick += new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCheckBoxClick);
            this.TableControlCurrentCellChanging += new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanging);
            this.TableControlCurrentCellChanged += new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanged);
            this.TableControlCellButtonClicked += new GridTableControlCellButtonClickedEventHandler(ExtPSGridGrouping_TableControlCellButtonClicked);
            this.TableControlCellClick += new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCellClick);
            this.TableModel.ClipboardCopy += new GridCutPasteEventHandler(TableModel_ClipboardCopy);
            this.TableControlKeyDown += new GridTableControlKeyEventHandler(ExtPSGridGrouping_TableControlKeyDown);
            this.QueryCellStyleInfo += new GridTableCellStyleInfoEventHandler(ExtPSGridGrouping_QueryCellStyleInfo);
            // Attached to whatever flat table exists at call time, so this must run after the
            // tables are recreated.
            this.m_flatTable.InnerTable.ColumnChanged += new DataColumnChangeEventHandler(m_flatTable_ColumnChanged);
            // The scroll bar watch lets the columns refit when vertical scrolling appears or
            // disappears.
            this.TableControl.ControlAdded += new ControlEventHandler(OnControlAddedOrRemoved);
            this.TableControl.ControlRemoved += new ControlEventHandler(OnControlAddedOrRemoved);
        }

        void ExtPSGridGrouping_TableControlCurrentCellChanging(object sender, GridTableControlCancelEventArgs e)
        {
            // A check box cell in customized editing gets the edited state before the current cell
            // moves; if the cell refuses, the move is cancelled.
            if (e.TableControl.CurrentCell != null &&
                e.TableControl.CurrentCell.Renderer is CheckBoxCellRenderer &&
                ((CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels.CheckBoxCellRenderer)e.TableControl.CurrentCell.Renderer).IsInCustomizedEditing == true)
            {
                this.currentCellInEditing = m_flatTable.GetCell(e.TableControl, e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
                if (this.currentCellInEditing != null && !this.currentCellInEditing.SetEditedState(true))
                {
                    e.Inner.Cancel = true;
                }
            }
        }

        void ExtPSGridGrouping_TableControlCurrentCellChanged(object sender, GridTableControlEventArgs e)
        {
            // When the new current cell is a check box and the remembered cell is still edited,
            // its edited state is cleared, which ends a check box edit started in the changing
            // handler.
            if (e.TableControl.CurrentCell != null &&
                e.TableControl.CurrentCell.Renderer.CurrentStyle.CellType == GridCellTypeName.CheckBox &&
                this.currentCellInEditing != null &&
                this.currentCellInEditing.IsEdited)
            {
                this.currentCellInEditing.SetEditedState(false);
            }
        }

        private void RemoveTableEventHandlers()
        {
            // The flat table may already have been released, so only that detach is guarded; the
            // grid events are always detached.
            if (m_flatTable != null)
            {
                this.m_flatTable.InnerTable.ColumnChanged -= new DataColumnChangeEventHandler(m_flatTable_ColumnChanged);
            }

            this.QueryCellStyleInfo -= new GridTableCellStyleInfoEventHandler(ExtPSGridGrouping_QueryCellStyleInfo);
            this.TableModel.ClipboardCopy -= new GridCutPasteEventHandler(TableModel_ClipboardCopy);
            this.TableControlKeyDown -= new GridTableControlKeyEventHandler(ExtPSGridGrouping_TableControlKeyDown);
            this.TableControlPrepareViewStyleInfo -= new GridTableControlPrepareViewStyleInfoEventHandler(this.ExtPSGridGrouping_TableControlPrepareViewStyleInfo);
            this.TableControlDrawCellDisplayText -= new GridTableControlDrawCellDisplayTextEventHandler(ExtPSGridGrouping_TableControlDrawCellDisplayText);
            this.TableControlDrawCell -= new GridTableControlDrawCellEventHandler(ExtPSGridGrouping_TableControlDrawCell);
            this.TableControlCurrentCellStartEditing -= new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellStartEditing);
            this.TableControlCurrentCellEditingComplete -= new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellEditingComplete);
            this.TableControlCheckBoxClick -= new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCheckBoxClick);
            this.TableControlCurrentCellChanging -= new GridTableControlCancelEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanging);
            this.TableControlCurrentCellChanged -= new GridTableControlEventHandler(ExtPSGridGrouping_TableControlCurrentCellChanged);
            this.TableControlCellButtonClicked -= new GridTableControlCellButtonClickedEventHandler(ExtPSGridGrouping_TableControlCellButtonClicked);
            this.TableControlCellClick -= new GridTableControlCellClickEventHandler(ExtPSGridGrouping_TableControlCellClick);
            this.TableControl.ControlAdded -= new ControlEventHandler(OnControlAddedOrRemoved);
            this.TableControl.ControlRemoved -= new ControlEventHandler(OnControlAddedOrRemoved);
        }

        public bool SelectDisplayedData(String dataSetId)
        {
            bool isRowFound = true;
            return isRowFound;
        }

        /// <summary>
        /// Populate the informed cell with the read-only state coming from the Input Request Manager
        /// </summary>
        /// <param name="cellReadonlyChangedEventArgs">The read-only state to be populated</param>
        public void SetCellReadOnlyState(CellValueChangedEventArgs cellReadonlyChangedEventArgs)
        {
            // Change Leaf parameter table
            if (m_leafTable != null)
            {
                // The CurrentValue column is always used, whatever ColId the arguments carry. The
                // leaf cell is updated first, then the flat one, and the grid is not refreshed
                // here.
                CellElement leafCellElement = m_leafTable.GetCell(cellReadonlyChangedEventArgs.RowId, "CurrentValue");
                if (leafCellElement != null && leafCellElement.Info != null)
                {
                    leafCellElement.UpdateCellReadOnlyElementInfo(cellReadonlyChangedEventArgs);
                }
            }

            // Change cell info
            if (m_flatTable != null)
            {
                CellElement cellElement = m_flatTable.GetCell(cellReadonlyChangedEventArgs.RowId, "CurrentValue");
                if (cellElement != null && cellElement.Info != null)
                {
                    cellElement.UpdateCellReadOnlyElementInfo(cellReadonlyChangedEventArgs);
                }
            }

        }

        public void  SetParameterReadOnly(List<string> parameterIdList,bool  readOnly,bool allowModification)
        {
            // BeginUpdate and EndUpdate batch the changes, so the grid redraws once after all
            // cells are updated.
            this.BeginUpdate();

            foreach (string rowId in parameterIdList)
            {
                // Ids with no CurrentValue cells are ignored; an id found under several nodes
                // updates every one of its cells.
                if (nodeCellDictionary.ContainsKey(rowId))
                {
                    foreach (CellElement cell in nodeCellDictionary[rowId])
                    {
                        cell.UpdateCellReadOnlyInfo(readOnly, allowModification);
                    }
                }
            }

            this.EndUpdate(true);
            this.Refresh();
        }


        /// <summary>
        /// Populate the informed cell with default and range values coming from the Input Request Manager
        /// </summary>
        /// <param name="cellDefaultAndRangeChangedEventArgs">The default and range values to be populated</param>
        public void SetDefaultAndRangeCells(CellValueChangedEventArgs cellDefaultAndRangeChangedEventArgs)
        {
            // Change flat table cell
            if (m_flatTable != null)
            {
                // Both tables are updated so that rows outside the displayed branch keep the new
                // default and range too; one refresh follows.
                CellElement cellElement = m_flatTable.GetCell(cellDefaultAndRangeChangedEventArgs.RowId, cellDefaultAndRangeChangedEventArgs.ColId);
                if (cellElement != null && cellElement.Info != null)
                {
                    cellElement.UpdateCellDefaultAndRangeElementInfo(cellDefaultAndRangeChangedEventArgs);
                }
            }

            // Change Leaf parameter table
            if (m_leafTable != null)
            {
                CellElement leafCellElement = m_leafTable.GetCell(cellDefaultAndRangeChangedEventArgs.RowId, cellDefaultAndRangeChangedEventArgs.ColId);
                if (leafCellElement != null && leafCellElement.Info != null)
                {
                    leafCellElement.UpdateCellDefaultAndRangeElementInfo(cellDefaultAndRangeChangedEventArgs);
                }
            }

            // Refresh
            this.Refresh();
        }

        public void SetAllowModificationValueInIndividualCells(bool allowModification)
        {
            // Every leaf row's CurrentValue cell is updated; displayed flat rows share these
            // cells, so they change as well.
            foreach (object dataRowObject in m_leafTable.InnerTable.Rows)
            {
                DataRow dataRow = dataRowObject as DataRow;
                RowCellDictionary rowDict = dataRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;

                if (rowDict != null && rowDict.Dictionary.ContainsKey("CurrentValue"))
                {
                    CellElement cellElement = rowDict.Dictionary["CurrentValue"];
                    if (cellElement != null)
                    {
                        cellElement.UpdateCellReadOnlyElementInfo(allowModification);
                    }
                }
            }
        }

        public void SetAllowModificationValueInIndividualCellsForNewGrp(bool allowModification, Dictionary<NodeInfo, RowsInfo> newNode)
        {
            // Note: no need to update m_flatTable as we use a reference of row dictionary, but do not treat unselected new Node yet, selected data will be managed when creating leaf table
            foreach (RowsInfo rowsInfo in newNode.Values)
            {
                foreach (RowInfo rowInfo in rowsInfo)
                {
                    // Only the rows of the given nodes are updated, found by ParameterPath as in
                    // RemoveFromLeafTable.
                    DataRow leafRow = m_leafTable.FindRow(rowInfo.ParameterPath);

                    if (leafRow != null)
                    {
                        RowCellDictionary rowDict = leafRow["ExtPSGridGrouping_RowDictionary"] as RowCellDictionary;
                        if (rowDict != null && rowDict.Dictionary.ContainsKey("CurrentValue"))
                        {
                            CellElement cellElement = rowDict.Dictionary["CurrentValue"];
                            if (cellElement != null)
                            {
                                cellElement.UpdateCellReadOnlyElementInfo(allowModification);
                            }
                        }
                    }
                }

            }
        }
        #endregion

    }
}
