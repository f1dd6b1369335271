/*
 * Shapes a Syncfusion grid into a tree of node levels, each carrying its own table of leaf
 * records. Starting from the root table, every level has two named child relations: one leads to
 * the next node table, and the other leads to that level's leaf table. Both are keyed from ItemId
 * to ParentId. Nearly every method walks the chain for as many steps as the hierarchy list has
 * entries, doing its work on the current level's leaf table or node table and then stepping to the
 * child node table. UpdateRelations builds the chain, and it has to run before the walks that look
 * relations up by name. Getters read only the first level, while setters write to every level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Syncfusion.Drawing;
using System.Windows.Forms;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
  /// <summary>
  /// Hierarchical variant of the grid descriptor. The root table shows only node names, and each
  /// node level holds a separate leaf table with the real columns.
  /// </summary>
  internal sealed class HierarchizedGridDescriptor : BaseGridDescriptor
  {
    #region Const Vars

    /// <summary>
    /// Each string serves both as a relation name and as the child table name. The first relation
    /// leads to the next node level; the second leads to the current level's leaf records.
    /// </summary>
    private const string
      _NODE2NODE_RELATION_NAME = "ExtPSGridGrouping_NodeTable";
    private const string
      _LEAF2NODE_RELATION_NAME = "ExtPSGridGrouping_LeafTable";

    #endregion

    #region Member vars

    /// <summary>
    /// Only its Count is read here: it sets how many levels every walk goes down.
    /// </summary>
    private HierarchyLevelList m_hierarchyLevelList;

    #endregion

    #region Construction

    public HierarchizedGridDescriptor(GridTableDescriptor gridDescriptor,
      PSGridSetting gridSetting, HierarchyLevelList hierarchyLevelList)
      : base(gridDescriptor, gridSetting)
    {
      m_hierarchyLevelList = hierarchyLevelList;
    }

    #endregion
    /// <summary>
    /// Renames the column in each level's leaf table. Node tables, which show only the name column,
    /// are left unchanged. A null or empty label becomes one space.
    /// </summary>
    protected override void OnColumnLabelChanged(
      object sender, string strColumnId, string strNewLabel)
    {
      base.OnColumnLabelChanged(sender, strColumnId, strNewLabel);
      GridTableDescriptor currentGridTable = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nextGridTable =
          currentGridTable.Relations[
            _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        GridColumnDescriptor column =
          currentGridTable.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor.Columns[strColumnId];
        if (column != null)
        {
          if (string.IsNullOrEmpty(strNewLabel))
            column.HeaderText = new string(' ', 1);
          else
            column.HeaderText = strNewLabel;
        }
        currentGridTable = nextGridTable;
      }
    }

    /// <summary>
    /// Resize all columns according to grid control client width.
    /// </summary>
    /// <param name="iGridClientWidth">Client width of grid control.</param>
    public override void ResizeAllColumns(int iGridClientWidth)
    {
      // Widths flow downward. Each level's usable width is derived from its parent's, and each
      // node name column is set to the sum of the visible widths in its leaf table.
      int tmpiGridClientWidth = 0;
      GridTableDescriptor currentGridDescriptor = m_gridDescriptor;

      //
      // Calculates root node's width
      //
      tmpiGridClientWidth = _GetColumnHeadersClientWidth(
        currentGridDescriptor.TableOptions, iGridClientWidth);
      // The root shows only the name column, so that column takes the whole usable width.
      currentGridDescriptor.Columns["ExtPSGridGrouping_Name"].Width =
        tmpiGridClientWidth;

      //
      // Calculates nodes' widths
      //
      for (int iCurrentLevel = 0; iCurrentLevel <
        m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor childGridDescriptor = currentGridDescriptor.
          Relations[_NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        // Worked out now but used only at the end of the pass, as the parent width for the next
        // level.
        int childTmpiGridClientWidth = _GetColumnHeadersClientWidth(
          childGridDescriptor.TableOptions, tmpiGridClientWidth);
        string[] visibleColumnNameList = null;
        int leafClientWidth = 0;
        GridTableDescriptor leafGridDescriptor = currentGridDescriptor.
          Relations[_LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
        // The leaf table's usable width comes from the same parent width as the child node
        // table's, not from the child's own width.
        int leafTmpiGridClientWidth =
          _GetColumnHeadersClientWidth(
          leafGridDescriptor.TableOptions, tmpiGridClientWidth);

        //
        // Set visible columns' width.
        //
        visibleColumnNameList = CalculateColumnsWidth(
          leafGridDescriptor.Columns, leafTmpiGridClientWidth);

        UpdateVisibleColumns(
          leafGridDescriptor.VisibleColumns, visibleColumnNameList);

        //
        // Accumulate visible columns' width for node.
        //
        foreach (GridVisibleColumnDescriptor column in
          leafGridDescriptor.VisibleColumns)
        {
          // Only visible columns are summed, so hidden columns do not widen the node. For example,
          // visible widths of 100, 60 and 40 give a node name column of 200.
          leafClientWidth +=
            leafGridDescriptor.Columns[column.Name].Width;
        }

        //
        // Set node columns' width
        //
        childGridDescriptor.Columns[
          "ExtPSGridGrouping_Name"].Width = leafClientWidth;
        currentGridDescriptor = childGridDescriptor;
        tmpiGridClientWidth = childTmpiGridClientWidth;
      }
    }

    /// <summary>
    /// At each level, the column is set to the new width in the leaf table, and the node name
    /// column changes by the same amount. For example, a column going from 80 to 120 widens each
    /// node name column by 40.
    /// </summary>
    public override void ResizeColumn(string columnId, int width)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      gridTableDescriptor.Columns["ExtPSGridGrouping_Name"].Width = width;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nodeGridTableDescriptor =
          gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        GridTableDescriptor leafGridTableDescriptor =
          gridTableDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
        GridColumnDescriptor column = leafGridTableDescriptor.Columns[columnId];
        int oldColumnWidth = column.Width;
        column.Width = width;
        nodeGridTableDescriptor.Columns[
          "ExtPSGridGrouping_Name"].Width += width - oldColumnWidth;
        gridTableDescriptor = nodeGridTableDescriptor;
      }
    }

    /// <summary>
    /// Widths are read from the first level's leaf table only; deeper levels are not reported.
    /// </summary>
    public override Dictionary<string, int> GetColumnSize()
    {
      Dictionary<string, int> result = new Dictionary<string, int>();
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
      foreach (GridColumnDescriptor column in
          gridTableDescriptor.Columns)
      {
        result.Add(column.Name, column.Width);
      }
      return result;
    }

    /// <summary>
    /// Set each column size. if column's name does not exist in
    /// column names then will ignore.
    /// </summary>
    /// <param name="columnSizeDict">Indicates column ids and size
    /// of columns.</param>
    public override void SetColumnSize(Dictionary<string, int> columnSizeDict)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor next = gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        foreach (GridColumnDescriptor column in
          gridTableDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor.Columns)
        {
          if (columnSizeDict.ContainsKey(column.Name))
          {
            column.Width = columnSizeDict[column.Name];
          }
        }
        gridTableDescriptor = next;
      }
    }

    public override void SetTableOptions()
    {
      // The root is rebuilt as a node table whose name column cannot be clicked. UpdateRelations
      // then adds any missing levels beneath it, before the root options are set.
      _LoadNodeColumns(m_gridDescriptor, true);

      UpdateRelations();

      m_gridDescriptor.FrozenColumn = string.Empty;

      // The node group options are applied first and then partly overridden: the root always hides
      // its group header, and it shows column headers according to the setting.
      SetNodeLevelGroupOptions(m_gridDescriptor.TopLevelGroupOptions);

      m_gridDescriptor.TopLevelGroupOptions.ShowGroupHeader = false;
      m_gridDescriptor.TopLevelGroupOptions.ShowColumnHeaders =
        m_gridSetting.DisplayColumnHeader;
      m_gridDescriptor.TableOptions.ShowRowHeader = false;
      m_gridDescriptor.TableOptions.ShowTableIndent = false;
      m_gridDescriptor.ChildGroupOptions.ShowAddNewRecordBeforeDetails = false;
    }

    /// <summary>
    /// The root and each node table get a vertical gradient between the two group bar colors. Each
    /// leaf table gets the plain grid style, with group header and footer sections in the main
    /// group bar color.
    /// </summary>
    public override void SetTableStyles(PSGridSetting gridSetting)
    {
      m_gridDescriptor.TableOptions.GridVisualStyles =
        gridSetting.HeaderBarStyle;
      m_gridDescriptor.TableOptions.GridLineBorder =
          new GridBorder(GridBorderStyle.Solid,
        gridSetting.GridLineColor, GridBorderWeight.Thin);
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Interior =
        new BrushInfo(
          GradientStyle.Vertical,
          gridSetting.GroupBarMainColor, gridSetting.GroupBarDarkColor);
      // Borders start as the grid line on every side; then top and left are cleared, leaving only
      // the right and bottom lines.
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.All =
        m_gridDescriptor.TableOptions.GridLineBorder;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Top =
        GridBorder.Empty;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Left =
        GridBorder.Empty;
      m_gridDescriptor.Appearance.GroupHeaderSectionCell.Borders.All =
        GridBorder.Empty;

      m_gridDescriptor.Appearance.AnyCell.Font =
        new GridFontInfo(gridSetting.DefaultFont);
      m_gridDescriptor.Appearance.AnyCell.TextColor =
        gridSetting.DefaultTextColor;
      //
      // Root node level group header won't be displayed.
      //
      m_gridDescriptor.Appearance.GroupHeaderSectionCell.Enabled = false;
      m_gridDescriptor.Appearance.GroupFooterSectionCell.Enabled = false;

      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nodeGridTableDescriptor =
          gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME].ChildTableDescriptor;

        //
        // Set node level's name cell style
        //
        nodeGridTableDescriptor.Appearance.AnyRecordFieldCell.Interior =
          new BrushInfo(
          GradientStyle.Vertical,
          gridSetting.GroupBarMainColor, gridSetting.GroupBarDarkColor);
        // Node levels reuse the root's grid line border object rather than building a new one.
        nodeGridTableDescriptor.Appearance.AnyRecordFieldCell.
          Borders.All = m_gridDescriptor.TableOptions.GridLineBorder;
        nodeGridTableDescriptor.Appearance.AnyRecordFieldCell.
          Borders.Top = GridBorder.Empty;
        nodeGridTableDescriptor.Appearance.AnyRecordFieldCell.
          Borders.Left = GridBorder.Empty;
        nodeGridTableDescriptor.Appearance.GroupHeaderSectionCell.
          Borders.All = GridBorder.Empty;

        // Each leaf table gets its own solid grid line in the setting color, the plain back color
        // and default record borders. Its group header and footer show no borders.
        GridTableDescriptor leafGridTableDescriptor =
          gridTableDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

        //
        // Set leaf table style
        //
        leafGridTableDescriptor.TableOptions.GridLineBorder =
          new GridBorder(GridBorderStyle.Solid,
        gridSetting.GridLineColor, GridBorderWeight.Thin);
        leafGridTableDescriptor.Appearance.AnyRecordFieldCell.
          BackColor = gridSetting.GridBackColor;
        leafGridTableDescriptor.Appearance.AnyRecordFieldCell.
          Borders = GridBordersInfo.Default;

        leafGridTableDescriptor.Appearance.GroupHeaderSectionCell.
          BackColor = gridSetting.GroupBarMainColor;
        leafGridTableDescriptor.Appearance.GroupHeaderSectionCell.
          Borders.All = GridBorder.Empty;

        leafGridTableDescriptor.Appearance.GroupFooterSectionCell.
          BackColor = gridSetting.GroupBarMainColor;
        leafGridTableDescriptor.Appearance.GroupFooterSectionCell.
          Borders.All = GridBorder.Empty;

        gridTableDescriptor = nodeGridTableDescriptor;
      }
    }

    /// <summary>
    /// Relations are updated first, so that the styling and sizing walks find every level,
    /// including levels added since the last build.
    /// </summary>
    public override void UpdateDescriptor(
      PSGridSetting gridSetting, Dictionary<string, int> columnSizeDict)
    {
      UpdateRelations();
      SetTableStyles(gridSetting);
      SetColumnSize(columnSizeDict);
    }

    /// <summary>
    /// The same collection is assigned to every level's leaf table, and node tables keep their own
    /// sort. If the collection is empty, the rank sort is added before it is stored in the setting.
    /// </summary>
    public override void SetSortedColumn(
      SortColumnDescriptorCollection sortedColumns)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nodeGridTableDescriptor =
          gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        gridTableDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor.SortedColumns
          = sortedColumns;
        gridTableDescriptor = nodeGridTableDescriptor;
      }

      if (sortedColumns.Count == 0)
      {
        sortedColumns.Add(new SortColumnDescriptor(
          "ExtPSGridGrouping_Rank", ListSortDirection.Ascending));
      }

      m_gridSetting.SetColumnSortOptions(sortedColumns);
    }

    /// <summary>
    /// Reports the first level's leaf sort in a new collection, with the rank entry removed.
    /// </summary>
    public override SortColumnDescriptorCollection GetSortedColumn()
    {
      SortColumnDescriptorCollection result =
        new SortColumnDescriptorCollection();
      GridTableDescriptor gridTableDescriptor =
        m_gridDescriptor.Relations[
        _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
      result.InitializeFrom(gridTableDescriptor.SortedColumns);
      if (result.Contains("ExtPSGridGrouping_Rank"))
      {
        result.Remove("ExtPSGridGrouping_Rank");
      }
      return result;
    }

    /// <summary>
    /// Every level's leaf table gets the same visible-column order; GetColumnsOrder reads it back
    /// from the first level only.
    /// </summary>
    public override void SetColumnsOrder(
      GridVisibleColumnDescriptorCollection columnOrder)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nodeGridTableDescriptor =
          gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
        gridTableDescriptor.Relations[
          _LEAF2NODE_RELATION_NAME].ChildTableDescriptor.VisibleColumns.
          InitializeFrom(columnOrder);
        gridTableDescriptor = nodeGridTableDescriptor;
      }
    }

    public override GridVisibleColumnDescriptorCollection GetColumnsOrder()
    {
      GridVisibleColumnDescriptorCollection result =
        new GridVisibleColumnDescriptorCollection();
      GridTableDescriptor gridTableDescriptor =
        m_gridDescriptor.Relations[
        _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
      result.InitializeFrom(gridTableDescriptor.VisibleColumns);
      return result;
    }

    /// <summary>
    /// Copies the filters into each level's leaf table and then stores them in the grid setting.
    /// </summary>
    public override void SetRecordFilters(
      RecordFilterDescriptorCollection recordFilters)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        if (gridTableDescriptor.Relations[
          _NODE2NODE_RELATION_NAME] != null)
        {
          GridTableDescriptor nodeGridTableDescriptor =
            gridTableDescriptor.Relations[
            _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
          gridTableDescriptor.Relations[
            _LEAF2NODE_RELATION_NAME].ChildTableDescriptor.RecordFilters.
            InitializeFrom(recordFilters);
          gridTableDescriptor = nodeGridTableDescriptor;
        }
      }

      m_gridSetting.SetColumnFilters(recordFilters);
    }

    /// <summary>
    /// Filters go to each node table below the root, not to the root itself or to the leaf tables.
    /// GetNodeRecordFilters reads them back from the first node level.
    /// </summary>
    public override void SetNodeRecordFilters(RecordFilterDescriptorCollection recordFilters)
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridTableDescriptor nodeGridTableDescriptor =
            gridTableDescriptor.Relations[
            _NODE2NODE_RELATION_NAME].ChildTableDescriptor;

      GridTableDescriptor leafGridTableDescriptor =
          gridTableDescriptor.Relations[
            _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;

        nodeGridTableDescriptor.RecordFilters.
          InitializeFrom(recordFilters);
        gridTableDescriptor = nodeGridTableDescriptor;
      }

      m_gridSetting.SetColumnFilters(recordFilters);
    }

    public override RecordFilterDescriptorCollection GetRecordFilters()
    {
      RecordFilterDescriptorCollection result =
        new RecordFilterDescriptorCollection();
      GridTableDescriptor gridTableDescriptor =
        m_gridDescriptor.Relations[
        _LEAF2NODE_RELATION_NAME].ChildTableDescriptor;
      result.InitializeFrom(gridTableDescriptor.RecordFilters);
      return result;
    }

    public override RecordFilterDescriptorCollection GetNodeRecordFilters()
    {
      RecordFilterDescriptorCollection result =
        new RecordFilterDescriptorCollection();
      GridTableDescriptor gridTableDescriptor =
        m_gridDescriptor.Relations[
        _NODE2NODE_RELATION_NAME].ChildTableDescriptor;
      result.InitializeFrom(gridTableDescriptor.RecordFilters);
      return result;
    }

    /// <summary>
    /// Each clear has its own try block, so a failure while clearing relations still lets the
    /// source list be cleared, and neither failure leaves Release.
    /// </summary>
    public override void Release()
    {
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

    #region Private methods

    /// <summary>
    /// Leaf groups hide column headers, caption and the add-new row. Their group header and footer
    /// both follow ShowParameterTableBorders.
    /// </summary>
    private void SetLeafLevelGroupOptions(
      GridGroupOptionsStyleInfo groupOptions)
    {
      groupOptions.ShowColumnHeaders = false;
      groupOptions.ShowCaption = false;
      groupOptions.ShowAddNewRecordBeforeDetails = false;
      groupOptions.ShowGroupHeader = m_gridSetting.ShowParameterTableBorders;
      groupOptions.ShowGroupFooter = m_gridSetting.ShowParameterTableBorders;
    }

    /// <summary>
    /// Same as the leaf options, except that the group footer setting is left as it is.
    /// </summary>
    private void SetNodeLevelGroupOptions(
      GridGroupOptionsStyleInfo groupOptions)
    {
      groupOptions.ShowColumnHeaders = false;
      groupOptions.ShowCaption = false;
      groupOptions.ShowAddNewRecordBeforeDetails = false;
      groupOptions.ShowGroupHeader = m_gridSetting.ShowParameterTableBorders;
    }

    /// <summary>
    /// Load NodeDataTable into specifed GridTableDescriptor
    /// </summary>
    private static void _LoadNodeColumns(GridTableDescriptor gridDescriptor)
    {
      _LoadNodeColumns(gridDescriptor, false);
    }

    /// <summary>
    /// Load NodeDataTable into specifed GridTableDescriptor
    /// </summary>
    private static void _LoadNodeColumns(
      GridTableDescriptor gridDescriptor, bool isRootLevel)
    {
      NodeDataTable nodeTable = new NodeDataTable();
      gridDescriptor.Columns.Clear();
      foreach (DataColumn dataColumn in nodeTable.InnerTable.Columns)
      {
        GridColumnDescriptor gridColumn =
          new GridColumnDescriptor(dataColumn.Caption);
        gridColumn.ReadOnly = true;
        // The name column uses the NodeButtonStatic cell type and is made non-clickable at the
        // root; every other column uses the Static type.
        if (dataColumn.ColumnName == "ExtPSGridGrouping_Name")
        {
          gridColumn.Appearance.AnyRecordFieldCell.CellType = "NodeButtonStatic";
          if (isRootLevel)
          {
            gridColumn.Appearance.AnyRecordFieldCell.Clickable = false;
          }
        }
        else
        {
          gridColumn.Appearance.AnyRecordFieldCell.CellType =
            GridCellTypeName.Static;
        }
        gridDescriptor.Columns.Add(gridColumn);
      }
      gridDescriptor.VisibleColumns.Clear();
      gridDescriptor.VisibleColumns.Add("ExtPSGridGrouping_Name");
    }

    /// <summary>
    /// Walks down the levels and creates only what is missing. Repeated calls keep the existing
    /// relations and extend the chain only when the level list has grown. Each child row is linked
    /// to the parent row whose ItemId matches its ParentId.
    /// </summary>
    private void UpdateRelations()
    {
      GridTableDescriptor gridTableDescriptor = m_gridDescriptor;
      for (int iCurrentLevel = 0;
        iCurrentLevel < m_hierarchyLevelList.Count; iCurrentLevel++)
      {
        GridRelationDescriptor relation = null;
        // Leaf columns and options are set only when the relation is first created; an existing
        // leaf table keeps its current setup.
        if (gridTableDescriptor.Relations.IndexOf(
          _LEAF2NODE_RELATION_NAME) < 0)
        {
          GridRelationDescriptor ln = new GridRelationDescriptor(
            _LEAF2NODE_RELATION_NAME);
          ln.ChildTableName = _LEAF2NODE_RELATION_NAME;
          ln.RelationKind = RelationKind.RelatedMasterDetails;
          ln.RelationKeys.Add("ExtPSGridGrouping_ItemId",
            "ExtPSGridGrouping_ParentId");
          gridTableDescriptor.Relations.Add(ln);
          LoadLeafColumns(ln.ChildTableDescriptor);
          //
          // Set leaf table options
          //
          ln.ChildTableDescriptor.TableOptions.ShowRowHeader =
            m_gridSetting.DisplayRowHeader;
          ln.ChildTableDescriptor.TableOptions.ShowTableIndent
            = false;

          //
          // Set leaf table group options
          //
          SetLeafLevelGroupOptions(ln.ChildTableDescriptor.TopLevelGroupOptions);
        }
        if (gridTableDescriptor.Relations.IndexOf(
          _NODE2NODE_RELATION_NAME) < 0)
        {
          relation = new GridRelationDescriptor(
            _NODE2NODE_RELATION_NAME);
          relation.ChildTableName = _NODE2NODE_RELATION_NAME;
          relation.RelationKind = RelationKind.RelatedMasterDetails;
          relation.RelationKeys.Add("ExtPSGridGrouping_ItemId",
            "ExtPSGridGrouping_ParentId");
          gridTableDescriptor.Relations.Add(relation);
          //
          // Set node table options
          //
          _LoadNodeColumns(relation.ChildTableDescriptor);
          relation.ChildTableDescriptor.TableOptions.ShowRowHeader
            = false;
          relation.ChildTableDescriptor.TableOptions.ShowTableIndent
            = false;
          //
          // Set node table group options
          //
          SetNodeLevelGroupOptions(
            relation.ChildTableDescriptor.TopLevelGroupOptions);
        }
        else
        {
          // An existing node relation is still fetched, because it is the step down to the next
          // level.
          relation = gridTableDescriptor.Relations[_NODE2NODE_RELATION_NAME];
        }

        gridTableDescriptor = relation.ChildTableDescriptor;
      }
    }

    #endregion

  }
}
