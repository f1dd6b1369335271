/*
 * Configures a Syncfusion grouping grid to show a hierarchy as a chain of nested table
 * descriptors. Each level owns two relations: a node-to-node relation leading to the next level's
 * node rows, and a leaf relation holding that level's parameter rows. UpdateRelations builds the
 * chain with one level per entry in the hierarchy level list. The resize, label and Set… methods
 * walk it the same way, starting at m_gridDescriptor and following the node relation Count times,
 * while the getters read only the first level's leaf or node table.
 */
#region Using Directives

using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

using System.Collections.Generic;
using System.Data;

#endregion Using Directives

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor
{
    #region HierarchizedGridDescriptor

    internal sealed class HierarchizedGridDescriptor : BaseGridDescriptor
    {
        #region Constants
        
        /// <summary>
        /// Used both as the relation name and as the child table name of each node-to-node
        /// relation, so lookups by name and the relation's table share this one string.
        /// </summary>
        private const string _NODE2NODE_RELATION_NAME = "ExtPSGridGrouping_NodeTable";
        /// <summary>
        /// Same dual use as the node constant, for the relation that attaches parameter rows to a
        /// node level.
        /// </summary>
        private const string _LEAF2NODE_RELATION_NAME = "ExtPSGridGrouping_LeafTable";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Only its Count is read, and it sets how many levels every walk descends. An empty list
        /// leaves the root with no relations at all.
        /// </summary>
        private HierarchyLevelList m_hierarchyLevelList;

        #endregion Fields
        
        #region Constructor

        public HierarchizedGridDescriptor(Syncfusion.Windows.Forms.Grid.Grouping.GridTableDescriptor gridDescriptor,
            GridSettingInfo gridSetting, HierarchyLevelList hierarchyLevelList, GridTableStyleInfo gridTableStyleInfo)
			: base(gridDescriptor, gridSetting, gridTableStyleInfo)
        {
            // The level list is kept by reference, so later changes to its Count change how deep
            // the next walk goes.
            m_hierarchyLevelList = hierarchyLevelList;
        }

        #endregion Constructor
        
        #region BaseGridDescriptor Override

        protected override void OnColumnLabelChanged(object sender, string strColumnId, string strNewLabel)
        {
            // The base handles the label change first; this override then repeats it on the leaf
            // table of every level, because each level has its own copy of the parameter columns.
            base.OnColumnLabelChanged(sender, strColumnId, strNewLabel);

            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                // The next node level is read before this level is touched so the walk can
                // continue even when this level's leaf table lacks the column.
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var columndescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor.Columns[strColumnId];
                // A level whose leaf table has no column with this id is skipped rather than
                // failing the whole walk.
                if (columndescriptor != null)
                {
                    if (string.IsNullOrEmpty(strNewLabel))
                    {
                        // An empty or null label is shown as a single space rather than as an
                        // empty header.
                        columndescriptor.HeaderText = " ";
                    }
                    else
                    {
                        columndescriptor.HeaderText = strNewLabel;
                    }
                }
                currentLevelDescriptor = nextLevelDescriptor;
            }
        }

        public override void ResizeAllColumns(int iGridClientWidth)
        {
            // Each level's available width is derived from the width of the level above, so the
            // value is carried down the loop.
            var currentGridClientWidth = 0;
            var currentLevelDescriptor = m_gridDescriptor;

            // The root table shows only the name column, so that column takes the whole usable
            // width left after the column headers are accounted for.
            currentGridClientWidth = _GetColumnHeadersClientWidth(currentLevelDescriptor.TableOptions, iGridClientWidth);
            currentLevelDescriptor.Columns["ExtPSGridGrouping_Name"].Width = currentGridClientWidth;

            // Only this method tolerates a null level list; with null, only the root name column
            // is sized.
            if (m_hierarchyLevelList != null)
            {
                for (int hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
                {
                    var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;

                    // Computed now, but applied only after this level's leaf columns are sized,
                    // when it becomes the width budget for the next iteration.
                    int iNextLevelWidth = _GetColumnHeadersClientWidth(nextLevelDescriptor.TableOptions, currentGridClientWidth);

                    string[] sWidthList = null;
                    int iNextLevelParamaterWidth = 0;
                    Syncfusion.Windows.Forms.Grid.Grouping.GridTableDescriptor TableDescriptorLeaf = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
                    // The leaf table's usable width is based on the same parent width as the next
                    // node level, not on the next level's reduced width.
                    int iLastLevelWidth = _GetColumnHeadersClientWidth(TableDescriptorLeaf.TableOptions, currentGridClientWidth);
                    sWidthList = CalculateColumnsWidth(TableDescriptorLeaf.Columns, iLastLevelWidth);
                    UpdateVisibleColumns(TableDescriptorLeaf.VisibleColumns, sWidthList);

                    foreach (Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptor visibleColumn in TableDescriptorLeaf.VisibleColumns)
                    {
                        // The next level's name column is made exactly as wide as the visible leaf
                        // columns combined. For example, visible widths of 120 and 80 give it 200,
                        // so node rows line up with the parameter rows above them.
                        iNextLevelParamaterWidth += TableDescriptorLeaf.Columns[visibleColumn.Name].Width;
                    }
                    nextLevelDescriptor.Columns["ExtPSGridGrouping_Name"].Width = iNextLevelParamaterWidth;

                    currentLevelDescriptor = nextLevelDescriptor;
                    currentGridClientWidth = iNextLevelWidth;
                }
            }
        }
        public override void ResizeColumn(string columnId, int width)
        {
            var currentLevelDescriptor = m_gridDescriptor;
            // The root name column takes the given width whatever columnId names, before the
            // per-level leaf columns are changed.
            currentLevelDescriptor.Columns["ExtPSGridGrouping_Name"].Width = width;

            for (int hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var parameterLeafDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                // The old width is captured before the assignment because the next level's name
                // column grows or shrinks by the difference.
                int oldWidth = parameterLeafDescriptor.Columns[columnId].Width;
                parameterLeafDescriptor.Columns[columnId].Width = width;
                // For example, an old width of 100 and a new width of 150 add 50 to the next
                // level's name column, keeping it equal to the sum of the leaf columns as
                // ResizeAllColumns set it.
                nextLevelDescriptor.Columns["ExtPSGridGrouping_Name"].Width += width - oldWidth;
                currentLevelDescriptor = nextLevelDescriptor;
            }
        }
        public override Dictionary<string, int> GetColumnSize()
        {
            var widthDict = new Dictionary<string, int>();
            // Only the first level's leaf table is read; SetColumnSize writes the same widths to
            // every level, so one level represents all of them.
            foreach (Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor columnDescriptor in m_gridDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor.Columns)
            {
                // Dictionary.Add throws on a repeated key, so this relies on column names being
                // distinct within one table.
                widthDict.Add(columnDescriptor.Name, columnDescriptor.Width);
            }

            return widthDict;
        }
        public override void SetColumnSize(Dictionary<string, int> columnSizeDict)
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var leafGridDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                foreach (Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor columnDescriptor in leafGridDescriptor.Columns)
                {
                    // Columns missing from the dictionary keep their current width, so a partial
                    // dictionary only changes the named columns.
                    if (columnSizeDict.ContainsKey(columnDescriptor.Name))
                        columnDescriptor.Width = columnSizeDict[columnDescriptor.Name];
                }
                currentLevelDescriptor = nextLevelDescriptor;
            }
        }
        public override void SetTableOptions()
        {
            // The root is loaded as a node table with isRootLevel true, which makes its name cell
            // not clickable. Its columns are cleared and rebuilt before the relations hang child
            // tables off it.
            _LoadNodeColumns(m_gridDescriptor, true);
            UpdateRelations();

            // An empty name clears any frozen column on the root table.
            m_gridDescriptor.FrozenColumn = string.Empty;

            SetNodeLevelGroupOptions(m_gridDescriptor.TopLevelGroupOptions);
            // The group header is hidden at the root even when SetNodeLevelGroupOptions turned it
            // on from the border setting, so only child levels show borders as headers.
            m_gridDescriptor.TopLevelGroupOptions.ShowGroupHeader = false;
            m_gridDescriptor.TopLevelGroupOptions.ShowColumnHeaders = m_gridSetting.DisplayColumnHeader;

            m_gridDescriptor.TableOptions.ShowRowHeader = false;
            m_gridDescriptor.TableOptions.ShowTableIndent = false;
            m_gridDescriptor.ChildGroupOptions.ShowAddNewRecordBeforeDetails = false;
        }
        public override void SetTableStyles(GridTableStyleInfo gridTableStyleInfo)
        {
            try
            {
                // Any exception from the styling below is caught and discarded, so a failure
                // leaves the remaining steps and levels with their previous styles.
                m_gridDescriptor.TableOptions.GridVisualStyles = gridTableStyleInfo.HeaderBarStyle;
                m_gridDescriptor.TableOptions.GridLineBorder = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid, gridTableStyleInfo.GridLineColor, Syncfusion.Windows.Forms.Grid.GridBorderWeight.Medium);

                m_gridDescriptor.Appearance.AnyRecordFieldCell.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, gridTableStyleInfo.GroupBarMainColor, gridTableStyleInfo.GroupBarDarkColor);
                // All borders are taken from the grid line, then top and left are cleared so
                // adjacent cells share one line instead of drawing it twice.
                m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.All = m_gridDescriptor.TableOptions.GridLineBorder;
                m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Top = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;
                m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Left = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;

                m_gridDescriptor.Appearance.GroupHeaderSectionCell.Borders.All = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;


                m_gridDescriptor.Appearance.AnyCell.Font = new Syncfusion.Windows.Forms.Grid.GridFontInfo(gridTableStyleInfo.DefaultFont);
                m_gridDescriptor.Appearance.AnyCell.TextColor = gridTableStyleInfo.DefaultTextColor;


                // Group header and footer cells on the root are disabled after their borders are
                // set.
                m_gridDescriptor.Appearance.GroupHeaderSectionCell.Enabled = false;
                m_gridDescriptor.Appearance.GroupFooterSectionCell.Enabled = false;

                var currentTableDescriptor = m_gridDescriptor;

                for (int hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
                {
                    // Node levels reuse the root's border object and gradient, so every node row
                    // looks like a root row.
                    var nextRelationTableDescriptor = currentTableDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                    nextRelationTableDescriptor.Appearance.AnyRecordFieldCell.Interior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Horizontal, gridTableStyleInfo.GroupBarMainColor, gridTableStyleInfo.GroupBarDarkColor);
                    nextRelationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.All = m_gridDescriptor.TableOptions.GridLineBorder;
                    nextRelationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.Top = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;
                    nextRelationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.Left = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;
                    nextRelationTableDescriptor.Appearance.GroupHeaderSectionCell.Borders.All = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;

                    var relationTableDescriptor = currentTableDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
                    // Each leaf level gets its own new border built from the grid line color,
                    // while its cells use the separate GridBorder setting.
                    relationTableDescriptor.TableOptions.GridLineBorder = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid, gridTableStyleInfo.GridLineColor, Syncfusion.Windows.Forms.Grid.GridBorderWeight.Medium);

                    relationTableDescriptor.Appearance.AnyRecordFieldCell.BackColor = gridTableStyleInfo.GridBackColor;
                    relationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.All = gridTableStyleInfo.GridBorder;
                    relationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.Top = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;
                    relationTableDescriptor.Appearance.AnyRecordFieldCell.Borders.Left = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;

                    // Leaf group header and footer sections take the group bar color; together
                    // with ShowParameterTableBorders in SetLeafLevelGroupOptions they draw a frame
                    // around each parameter table.
                    relationTableDescriptor.Appearance.GroupHeaderSectionCell.BackColor = gridTableStyleInfo.GroupBarMainColor;
                    relationTableDescriptor.Appearance.GroupHeaderSectionCell.Borders.All = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;
                    relationTableDescriptor.Appearance.GroupFooterSectionCell.BackColor = gridTableStyleInfo.GroupBarMainColor;
                    relationTableDescriptor.Appearance.GroupFooterSectionCell.Borders.All = Syncfusion.Windows.Forms.Grid.GridBorder.Empty;

                    currentTableDescriptor = nextRelationTableDescriptor;
                }
            }
            catch (System.Exception)
            {

            }
        }

        public override void UpdateDescriptor(GridTableStyleInfo gridSetting, Dictionary<string, int> columnSizeDict)
        {
            // Order matters here: relations are created first so that the styling and sizing walks
            // find every level's tables.
            UpdateRelations();
            SetTableStyles(gridSetting);
            SetColumnSize(columnSizeDict);
        }

        public override void SetSortedColumn(Syncfusion.Grouping.SortColumnDescriptorCollection sortedColumns)
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var leafGridDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                // The same collection object is handed to every leaf level.
                leafGridDescriptor.SortedColumns = sortedColumns;

                currentLevelDescriptor = nextLevelDescriptor;
            }

            // When the caller passed an empty collection, a rank ascending sort is added to that
            // collection after the assignments. GetSortedColumn strips the rank entry again so
            // callers never see it.
            if (sortedColumns.Count == 0)
            {
                sortedColumns.Add(new Syncfusion.Grouping.SortColumnDescriptor("ExtPSGridGrouping_Rank", System.ComponentModel.ListSortDirection.Ascending));
            }
        }
        public override Syncfusion.Grouping.SortColumnDescriptorCollection GetSortedColumn()
        {
            var sortedColumns = new Syncfusion.Grouping.SortColumnDescriptorCollection();
            var leafGridDescriptor = m_gridDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

            // Read from the first level only, into a new collection so removing the rank entry
            // does not touch the grid's own sort list.
            sortedColumns.InitializeFrom(leafGridDescriptor.SortedColumns);

            if (sortedColumns.Contains("ExtPSGridGrouping_Rank"))
                sortedColumns.Remove("ExtPSGridGrouping_Rank");

            return sortedColumns;
        }
        public override void SetColumnsOrder(Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptorCollection columnOrder)
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var leafGridDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                // Every leaf level receives the same visible column order, so all parameter tables
                // keep their columns aligned.
                leafGridDescriptor.VisibleColumns.InitializeFrom(columnOrder);

                currentLevelDescriptor = nextLevelDescriptor;
            }
        }
        public override Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptorCollection GetColumnsOrder()
        {
            var columnOrder = new Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptorCollection();
            var leafOrder = m_gridDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

            // The order is copied into a new collection, leaving the first level's visible columns
            // unchanged by later edits to the result.
            columnOrder.InitializeFrom(leafOrder.VisibleColumns);

            return columnOrder;
        }
        public override void SetRecordFilters(Syncfusion.Grouping.RecordFilterDescriptorCollection recordFilters)
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                // A level without a node relation applies nothing, and the walk does not advance,
                // so the remaining iterations stay on that level and deeper levels are left
                // untouched.
                if (currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME] != null)
                {
                    var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                    var leafGridDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                    leafGridDescriptor.RecordFilters.InitializeFrom(recordFilters);

                    currentLevelDescriptor = nextLevelDescriptor;
                }
            }
        }
        public override void SetNodeRecordFilters(Syncfusion.Grouping.RecordFilterDescriptorCollection recordFilters)
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                var nextLevelDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
                var leafGridDescriptor = currentLevelDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

                // Node filters go to the node tables below the root (levels one to Count), never
                // to the root table itself.
                nextLevelDescriptor.RecordFilters.InitializeFrom(recordFilters);

                currentLevelDescriptor = nextLevelDescriptor;
            }
        }
        public override Syncfusion.Grouping.RecordFilterDescriptorCollection GetRecordFilters()
        {
            var recordFilters = new Syncfusion.Grouping.RecordFilterDescriptorCollection();
            var leafGridDescriptor = m_gridDescriptor.Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

            // Returns a copy of the first level's leaf filters; SetRecordFilters gives every level
            // the same filters.
            recordFilters.InitializeFrom(leafGridDescriptor.RecordFilters);

            return recordFilters;
        }
        public override Syncfusion.Grouping.RecordFilterDescriptorCollection GetNodeRecordFilters()
        {
            var recordFilters = new Syncfusion.Grouping.RecordFilterDescriptorCollection();
            // Reads the first child node level, which SetNodeRecordFilters filters like all deeper
            // node levels.
            var nextLevelDescriptor = m_gridDescriptor.Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;

            recordFilters.InitializeFrom(nextLevelDescriptor.RecordFilters);

            return recordFilters;
        }

        public override void Release()
        {
            // The base release runs first. The two clears below each have their own try block, so
            // a failure clearing relations still lets the source list set be cleared.
            base.Release();

            if (m_gridDescriptor != null)
            {
                try
                {
                    m_gridDescriptor.Relations.Clear();
                }
                catch
                {
                }
                try
                {
                    m_gridDescriptor.Engine.SourceListSet.Clear();
                }
                catch
                {
                }
            }
        }

        #endregion BaseGridDescriptor Override

        #region Private Methods

        private void SetLeafLevelGroupOptions(Syncfusion.Windows.Forms.Grid.Grouping.GridGroupOptionsStyleInfo groupOptions)
        {
            groupOptions.ShowColumnHeaders = false;
            groupOptions.ShowCaption = false;
            groupOptions.ShowAddNewRecordBeforeDetails = false;
            // Leaf tables show both group header and footer when parameter table borders are on,
            // framing the table above and below.
            groupOptions.ShowGroupHeader = m_gridSetting.ShowParameterTableBorders;
            groupOptions.ShowGroupFooter = m_gridSetting.ShowParameterTableBorders;
        }

        private void SetNodeLevelGroupOptions(Syncfusion.Windows.Forms.Grid.Grouping.GridGroupOptionsStyleInfo groupOptions)
        {
            groupOptions.ShowColumnHeaders = false;
            groupOptions.ShowCaption = false;
            groupOptions.ShowAddNewRecordBeforeDetails = false;
            // Node tables differ from leaf tables only in leaving the group footer as it is.
            groupOptions.ShowGroupHeader = m_gridSetting.ShowParameterTableBorders;
        }

        /// <summary>
        /// Overload for the child levels built by UpdateRelations, whose name cells stay clickable.
        /// </summary>
        private static void _LoadNodeColumns(Syncfusion.Windows.Forms.Grid.Grouping.GridTableDescriptor gridDescriptor)
        {
            _LoadNodeColumns(gridDescriptor, false);
        }
        private static void _LoadNodeColumns(Syncfusion.Windows.Forms.Grid.Grouping.GridTableDescriptor gridDescriptor, bool isRootLevel)
        {
            // A fresh node table is created only to read its column schema; every column becomes a
            // read-only descriptor named after the data column's caption.
            var nodeDataTable = new DataTables.NodeDataTable();

            gridDescriptor.Columns.Clear();
            foreach (DataColumn dataColumn in nodeDataTable.InnerTable.Columns)
            {
                var columnDescriptor = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor(dataColumn.Caption);
                columnDescriptor.ReadOnly = true;

                if (dataColumn.ColumnName == "ExtPSGridGrouping_Name")
                {
                    // The name column gets the node button cell type; only at the root is it made
                    // not clickable.
                    columnDescriptor.Appearance.AnyRecordFieldCell.CellType = "NodeButtonStatic";
                    if (isRootLevel)
                    {
                        columnDescriptor.Appearance.AnyRecordFieldCell.Clickable = false;
                    }
                }
                else
                {
                    columnDescriptor.Appearance.AnyRecordFieldCell.CellType = Syncfusion.Windows.Forms.Grid.GridCellTypeName.Static;
                }

                gridDescriptor.Columns.Add(columnDescriptor);
            }
            // Of all node columns, only the name column is shown, and the other columns stay
            // defined but hidden.
            gridDescriptor.VisibleColumns.Clear();
            gridDescriptor.VisibleColumns.Add("ExtPSGridGrouping_Name");
        }
        /// <summary>
        /// Builds the level chain and is safe to call again: relations that already exist are
        /// reused and only missing ones are added. With a Count of 2, the root and the first child
        /// node level each get a leaf relation and a node relation, while the second child node
        /// level gets neither.
        /// </summary>
        private void UpdateRelations()
        {
            var currentLevelDescriptor = m_gridDescriptor;

            for (var hierarchyLevelIndex = 0; hierarchyLevelIndex < m_hierarchyLevelList.Count; hierarchyLevelIndex++)
            {
                Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor nodeNodeRelationDescriptor = null;

                // add the last level relation if it doesn't exist
                if (currentLevelDescriptor.Relations.IndexOf(_LEAF2NODE_RELATION_NAME) < 0)
                {
                    var leafNodeRelationDescriptor =
                        new Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor(_LEAF2NODE_RELATION_NAME);
                    leafNodeRelationDescriptor.ChildTableName = _LEAF2NODE_RELATION_NAME;
                    leafNodeRelationDescriptor.RelationKind = Syncfusion.Grouping.RelationKind.RelatedMasterDetails;
                    // Both relations link a child row's parent id to the current row's item id, so
                    // a node's parameters and its sub-nodes are selected by the same key.
                    leafNodeRelationDescriptor.RelationKeys.Add("ExtPSGridGrouping_ItemId", "ExtPSGridGrouping_ParentId");

                    currentLevelDescriptor.Relations.Add(leafNodeRelationDescriptor);
                    // Leaf columns are loaded only after the relation is added, once its child
                    // table descriptor exists.
                    LoadLeafColumns(leafNodeRelationDescriptor.ChildTableDescriptor);
                    // Row headers depend on the grid setting for parameter tables but are always
                    // hidden for node tables.
                    leafNodeRelationDescriptor.ChildTableDescriptor.TableOptions.ShowRowHeader = m_gridSetting.DisplayRowHeader;
                    leafNodeRelationDescriptor.ChildTableDescriptor.TableOptions.ShowTableIndent = false;
                    SetLeafLevelGroupOptions(leafNodeRelationDescriptor.ChildTableDescriptor.TopLevelGroupOptions);
                }

                if (currentLevelDescriptor.Relations.IndexOf(_NODE2NODE_RELATION_NAME) < 0)
                {
                    nodeNodeRelationDescriptor =
                        new Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor(_NODE2NODE_RELATION_NAME);
                    nodeNodeRelationDescriptor.ChildTableName = _NODE2NODE_RELATION_NAME;
                    nodeNodeRelationDescriptor.RelationKind = Syncfusion.Grouping.RelationKind.RelatedMasterDetails;
                    nodeNodeRelationDescriptor.RelationKeys.Add("ExtPSGridGrouping_ItemId", "ExtPSGridGrouping_ParentId");

                    currentLevelDescriptor.Relations.Add(nodeNodeRelationDescriptor);
                    _LoadNodeColumns(nodeNodeRelationDescriptor.ChildTableDescriptor);
                    nodeNodeRelationDescriptor.ChildTableDescriptor.TableOptions.ShowRowHeader = false;
                    nodeNodeRelationDescriptor.ChildTableDescriptor.TableOptions.ShowTableIndent = false;
                    SetNodeLevelGroupOptions(nodeNodeRelationDescriptor.ChildTableDescriptor.TopLevelGroupOptions);

                }
                else
                {
                    // An existing node relation is reused so the walk can descend into levels
                    // built by an earlier call.
                    nodeNodeRelationDescriptor = currentLevelDescriptor.Relations[_NODE2NODE_RELATION_NAME];
                }

                currentLevelDescriptor = nodeNodeRelationDescriptor.ChildTableDescriptor;
            }
        }

        #endregion Private Methods
    }
    #endregion HierarchizedGridDescriptor
}
