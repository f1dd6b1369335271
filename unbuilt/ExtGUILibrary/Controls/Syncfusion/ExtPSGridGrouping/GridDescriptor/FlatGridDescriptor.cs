/*
 * Fits a single Syncfusion grid table descriptor to a flat, one-level layout, using values from a
 * PSGridSetting. Column widths, header labels, the frozen column, table options and cell styles
 * are written straight onto the table descriptor that the base class holds. Sort, visible-column
 * order and record filters can be set and read back; the sort and filter setters also pass the new
 * values to the grid setting. When no sort is given, an ascending rank sort is added as the
 * default, and reading the sort back removes it again. UpdateDescriptor reapplies styles and then
 * column widths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syncfusion.Drawing;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
  /// <summary>
  /// Flat variant of the grid descriptor: every operation works on the one table descriptor given
  /// at construction, with no child relations.
  /// </summary>
  internal sealed class FlatGridDescriptor : BaseGridDescriptor
  {
    #region Construction

    public FlatGridDescriptor(GridTableDescriptor gridDescriptor, PSGridSetting gridSetting)
      : base(gridDescriptor, gridSetting)
    { }

    #endregion

    /// <summary>
    /// The base class handles the change first. The new label then goes into the header of the
    /// column with that id; a null or empty label is stored as one space, and an id with no
    /// matching column is ignored.
    /// </summary>
    protected override void OnColumnLabelChanged(
      object sender, string strColumnId, string strNewLabel)
    {
      base.OnColumnLabelChanged(sender, strColumnId, strNewLabel);

      GridColumnDescriptor column =
        m_gridDescriptor.Columns[strColumnId];
      if (column != null)
      {
        if (string.IsNullOrEmpty(strNewLabel))
          column.HeaderText = new string(' ', 1);
        else
          column.HeaderText = strNewLabel;
      }
    }

    /// <summary>
    /// Resize all columns according to grid control client width.
    /// </summary>
    /// <param name="iGridClientWidth">Client width of grid control.</param>
    public override void ResizeAllColumns(int iGridClientWidth)
    {
      // A base helper derives the usable width from the table options and the control's client
      // width. Column widths are fitted into that width, and the returned column names become the
      // visible-column list.
      int columnHeadersWidth =
        _GetColumnHeadersClientWidth(
        m_gridDescriptor.TableOptions, iGridClientWidth);

      //
      // Set visible columns' width.
      //
      string[] visibleColumnNameList = CalculateColumnsWidth(
        m_gridDescriptor.Columns, columnHeadersWidth);

      UpdateVisibleColumns(
        m_gridDescriptor.VisibleColumns, visibleColumnNameList);
    }

    public override void ResizeColumn(string columnId, int width)
    {
      GridColumnDescriptor column = m_gridDescriptor.Columns[columnId];
      column.Width = width;
    }

    /// <summary>
    /// Returns the width of every column, visible or hidden, keyed by name. SetColumnSize takes the
    /// same shape, so the two can save and restore a layout.
    /// </summary>
    public override Dictionary<string, int> GetColumnSize()
    {
      Dictionary<string, int> result = new Dictionary<string, int>();
      foreach (GridColumnDescriptor column in m_gridDescriptor.Columns)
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
      foreach (GridColumnDescriptor column in
        m_gridDescriptor.Columns)
      {
        if (columnSizeDict.ContainsKey(column.Name))
        {
          column.Width = columnSizeDict[column.Name];
        }
      }
    }

    public override void SetTableOptions()
    {
      LoadLeafColumns(m_gridDescriptor);

      // The frozen column is cleared first, so a column frozen earlier does not stay frozen once
      // the first column setting no longer qualifies.
      m_gridDescriptor.FrozenColumn = string.Empty;
      //
      // First column will be fixed.
      //
      if (m_gridSetting.ColumnSettings.Count > 0 &&
        m_gridSetting.ColumnSettings[0].AlwaysVisible &&
        !m_gridSetting.ColumnSettings[0].IsMoveable)
      {
        m_gridDescriptor.FrozenColumn = m_gridSetting.ColumnSettings[0].Id;
      }

      m_gridDescriptor.TopLevelGroupOptions.ShowColumnHeaders =
        m_gridSetting.DisplayColumnHeader;
      m_gridDescriptor.TopLevelGroupOptions.ShowCaption = false;
      m_gridDescriptor.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails
        = false;

      // The header height is applied only in MastDetail mode and only when a height is set;
      // otherwise the current height is kept.
      if (m_gridSetting.GridMode == GridMode.MastDetail)
      {
        if (m_gridSetting.ColumnHeaderHeight != null)
        {
          m_gridDescriptor.TableOptions.ColumnHeaderRowHeight =
            (int)m_gridSetting.ColumnHeaderHeight;
        }
      }

      m_gridDescriptor.TableOptions.ShowRowHeader =
        m_gridSetting.DisplayRowHeader;

      m_gridDescriptor.TableOptions.ShowTableIndent = false;
      m_gridDescriptor.ChildGroupOptions.ShowAddNewRecordBeforeDetails = false;
    }

    /// <summary>
    /// Record cells lose any brush interior and use the plain back color with default borders; the
    /// font and text color are set on every cell.
    /// </summary>
    public override void SetTableStyles(PSGridSetting gridSetting)
    {
      m_gridDescriptor.TableOptions.GridVisualStyles =
        gridSetting.HeaderBarStyle;
      m_gridDescriptor.TableOptions.GridLineBorder =
          new GridBorder(GridBorderStyle.Solid,
        gridSetting.GridLineColor, GridBorderWeight.Thin);

      m_gridDescriptor.Appearance.AnyRecordFieldCell.Interior =
        BrushInfo.Empty;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.BackColor =
        gridSetting.GridBackColor;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders =
        GridBordersInfo.Default;

      m_gridDescriptor.Appearance.AnyCell.Font =
        new GridFontInfo(gridSetting.DefaultFont);
      m_gridDescriptor.Appearance.AnyCell.TextColor =
        gridSetting.DefaultTextColor;
    }

    public override void UpdateDescriptor(PSGridSetting gridSetting,
      Dictionary<string, int> columnSizeDict)
    {
      SetTableStyles(gridSetting);
      SetColumnSize(columnSizeDict);
    }

    /// <summary>
    /// The given collection becomes the table's sort. If it is empty, an ascending rank sort is
    /// added before the collection is stored in the setting, so the setting always records some
    /// order.
    /// </summary>
    public override void SetSortedColumn(
      SortColumnDescriptorCollection sortedColumns)
    {
      m_gridDescriptor.SortedColumns = sortedColumns;

      if (sortedColumns.Count == 0)
      {
        sortedColumns.Add(new SortColumnDescriptor(
          "ExtPSGridGrouping_Rank", ListSortDirection.Ascending));
      }

      m_gridSetting.SetColumnSortOptions(sortedColumns);
    }

    /// <summary>
    /// Builds a new collection from the table's sort and drops the rank entry, so callers see only
    /// the sorts they set, and removing entries from the result leaves the table's own list alone.
    /// </summary>
    public override SortColumnDescriptorCollection GetSortedColumn()
    {
      SortColumnDescriptorCollection result =
        new SortColumnDescriptorCollection();
      result.InitializeFrom(m_gridDescriptor.SortedColumns);
      if (result.Contains("ExtPSGridGrouping_Rank"))
      {
        result.Remove("ExtPSGridGrouping_Rank");
      }
      return result;
    }

    public override void SetColumnsOrder(
      GridVisibleColumnDescriptorCollection columnOrder)
    {
      m_gridDescriptor.VisibleColumns.InitializeFrom(columnOrder);
    }

    public override GridVisibleColumnDescriptorCollection GetColumnsOrder()
    {
      GridVisibleColumnDescriptorCollection result =
        new GridVisibleColumnDescriptorCollection();
      result.InitializeFrom(m_gridDescriptor.VisibleColumns);
      return result;
    }

    /// <summary>
    /// Filters are copied into the table's existing filter collection and are also stored in the
    /// grid setting.
    /// </summary>
    public override void SetRecordFilters(
      RecordFilterDescriptorCollection recordFilters)
    {
      m_gridDescriptor.RecordFilters.InitializeFrom(recordFilters);
      m_gridSetting.SetColumnFilters(recordFilters);
    }

    public override RecordFilterDescriptorCollection GetRecordFilters()
    {
      RecordFilterDescriptorCollection result = 
        new RecordFilterDescriptorCollection();
      result.InitializeFrom(m_gridDescriptor.RecordFilters);
      return result;
    }
  }
}
