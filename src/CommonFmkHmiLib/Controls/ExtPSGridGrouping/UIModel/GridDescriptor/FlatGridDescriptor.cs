/*
 * Implements a flat grid descriptor on the base helpers. SetTableOptions rebuilds the columns
 * through LoadLeafColumns and turns off captions, indent and add-new rows; SetTableStyles applies
 * colours, borders and fonts; the other overrides copy sort, column order, filter and width state
 * into and out of the Syncfusion descriptor. On resize, the usable header width feeds the base
 * width calculation, and its list of hidden columns then updates VisibleColumns. SetSortedColumn
 * adds a rank sort to an empty sort list, and GetSortedColumn strips that sort again.
 */
using System;
using System.Collections.Generic;

using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Grouping;

using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using GUILibraryInterfaces.DataObjects.Common;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables;
using System.Linq;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor
{
  /// <summary>
  /// Implementation of a flat grid Descriptor
  /// </summary>
  internal sealed class FlatGridDescriptor : BaseGridDescriptor
  {
    public FlatGridDescriptor(GridTableDescriptor gridDescriptor, GridSettingInfo gridSetting, GridTableStyleInfo gridTableStyleInfo)
      : base(gridDescriptor,gridSetting,gridTableStyleInfo)
    {
    }

    #region Override Methods

    /// <summary>
    /// Update the column label in the grid descriptor when the label is changed in the column collection.
    /// </summary>
    /// <param name="sender">The the column collection who fired the event.</param>
    /// <param name="strColumnId">The column whose label is changed.</param>
    /// <param name="strNewLabel">The new label of the column.</param>
    protected override void OnColumnLabelChanged(object sender, string strColumnId, string strNewLabel)
    {
      base.OnColumnLabelChanged(sender, strColumnId, strNewLabel);

      // Looked up by setting Id; a label change for an Id with no descriptor is ignored.
      GridColumnDescriptor columnDescriptor = m_gridDescriptor.Columns[strColumnId];

      if (columnDescriptor != null)
      {
        if(string.IsNullOrEmpty(strNewLabel))
        {
          columnDescriptor.HeaderText = new string(' ', 1);
        }
        else
        {
          columnDescriptor.HeaderText = strNewLabel;
        }
      }
    }

    /// <summary>
    /// Called when whole grid resized, resize the grid column width as the grid width changes.
    /// </summary>

    public override void ResizeAllColumns(int iGridClientWidth)
    {
      // Widths are computed for the header area only, and the returned Ids are applied to the
      // visible list afterwards. SetTableOptions turns the indent off, so only the row header
      // width is subtracted.
      int iHeaderWidth = _GetColumnHeadersClientWidth(m_gridDescriptor.TableOptions, iGridClientWidth);
      string[] hiddenColumns = CalculateColumnsWidth(m_gridDescriptor.Columns, iHeaderWidth);
      UpdateVisibleColumns(m_gridDescriptor.VisibleColumns, hiddenColumns);
    }

    /// <summary>
    /// Resize the column as specified width.
    /// </summary>
    /// <param name="columnId">Column Id.</param>
    /// <param name="width">New width.</param>
    
    public override void ResizeColumn(string columnId, int width)
    {
      // Sets one width directly, without rerunning the fit and hide logic.
      m_gridDescriptor.Columns[columnId].Width = width;
    }

    public override Dictionary<string, int> GetColumnSize()
    { 
      Dictionary<string,int> columnSize = new Dictionary<string,int>();

      foreach (GridColumnDescriptor columnDesc in m_gridDescriptor.Columns)
      {
        // Covers every descriptor column, including the leaf-table ones; Dictionary.Add throws if
        // two columns share a name.
        columnSize.Add(columnDesc.Name, columnDesc.Width);
      }
      return columnSize;
    }

    public override void SetColumnSize(Dictionary<string, int> columnSizeDict)
    {
      foreach (GridColumnDescriptor columnDesc in m_gridDescriptor.Columns)
      {
        // Columns missing from the dictionary keep their current width.
        if (columnSizeDict.ContainsKey(columnDesc.Name))
        {
          columnDesc.Width = columnSizeDict[columnDesc.Name];
        }
      }
    }

    public override void SetTableOptions()
    {
      // Rebuilds every column first, which also resets VisibleColumns to the settings order.
      this.LoadLeafColumns(m_gridDescriptor);

      // Cleared first so that a frozen column from an earlier call does not persist when the first
      // column no longer qualifies.
      m_gridDescriptor.FrozenColumn = string.Empty;

      //Freeze the first column which must be alwaysVisible.
      if (m_gridSetting.ColumnSettingsInfo.Count > 0 && m_gridSetting.ColumnSettingsInfo[0].AlwaysVisible && !m_gridSetting.ColumnSettingsInfo[0].IsMoveable)
      {
        m_gridDescriptor.FrozenColumn = m_gridSetting.ColumnSettingsInfo[0].Id;
      }

      m_gridDescriptor.TopLevelGroupOptions.ShowColumnHeaders = m_gridSetting.DisplayColumnHeader;
      m_gridDescriptor.TopLevelGroupOptions.ShowCaption = false;
      m_gridDescriptor.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;

      m_gridDescriptor.TableOptions.ShowRowHeader = m_gridSetting.DisplayRowHeader;
      // With the indent off, _GetColumnHeadersClientWidth subtracts only the row header for this
      // grid.
      m_gridDescriptor.TableOptions.ShowTableIndent = false;
      
      m_gridDescriptor.ChildGroupOptions.ShowAddNewRecordBeforeDetails = false;
    }

    /// <param name="gridTableStyleInfo"></param>
    public override void SetTableStyles(GridTableStyleInfo gridTableStyleInfo)
    {
      m_gridDescriptor.TableOptions.GridVisualStyles = gridTableStyleInfo.HeaderBarStyle;
      m_gridDescriptor.TableOptions.GridLineBorder = new GridBorder(GridBorderStyle.Solid, gridTableStyleInfo.GridLineColor, GridBorderWeight.Thin);

      m_gridDescriptor.Appearance.AnyRecordFieldCell.Interior = BrushInfo.Empty;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.BackColor = gridTableStyleInfo.GridBackColor;
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.All = gridTableStyleInfo.GridBorder;

      //Remove the top border between column header and body cells.
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Top = GridBorder.Empty;

      //Remove the left border between frozen column and the first unfrozen column.
      m_gridDescriptor.Appearance.AnyRecordFieldCell.Borders.Left = GridBorder.Empty;

      m_gridDescriptor.Appearance.AnyCell.Font = new GridFontInfo(gridTableStyleInfo.DefaultFont);
      m_gridDescriptor.Appearance.AnyCell.TextColor = gridTableStyleInfo.DefaultTextColor;
      
    }

    public override void UpdateDescriptor(GridTableStyleInfo gridSetting, Dictionary<string,int> columnSizeDict)
    {
      SetTableStyles(gridSetting);
      SetColumnSize(columnSizeDict);
    }

    /// <param name="sortedColumns"></param>
    public override void SetSortedColumn(SortColumnDescriptorCollection sortedColumns)
    {
      // The passed collection becomes the sort list; if it is empty, an ascending sort on the rank
      // column is added to it after the assignment.
      m_gridDescriptor.SortedColumns = sortedColumns;

      if (sortedColumns.Count == 0)
      {
        sortedColumns.Add(new SortColumnDescriptor("ExtPSGridGrouping_Rank", System.ComponentModel.ListSortDirection.Ascending));
      }
    }



    public override SortColumnDescriptorCollection GetSortedColumn()
    {
      // Works on a new collection, so removing the rank sort leaves the descriptor's own list
      // untouched and callers get back only their own sorts.
      SortColumnDescriptorCollection sortedColumns = new SortColumnDescriptorCollection();
      sortedColumns.InitializeFrom(m_gridDescriptor.SortedColumns);

      if (sortedColumns.Contains("ExtPSGridGrouping_Rank"))
      {
        sortedColumns.Remove("ExtPSGridGrouping_Rank");
      }

      return sortedColumns;
    }

    /// <param name="columnOrder"></param>
    public override void SetColumnsOrder(GridVisibleColumnDescriptorCollection columnOrder)
    {
      // Replaces the visible column list, and with it the display order, from columnOrder.
      m_gridDescriptor.VisibleColumns.InitializeFrom(columnOrder);
    }

    public override GridVisibleColumnDescriptorCollection GetColumnsOrder()
    {
      // Returned as a new collection rather than as the descriptor's own instance.
      GridVisibleColumnDescriptorCollection visibleColumns = new GridVisibleColumnDescriptorCollection();
      visibleColumns.InitializeFrom(m_gridDescriptor.VisibleColumns);
      return visibleColumns;
    }

    /// <param name="recordFilters"></param>
    public override void SetRecordFilters(RecordFilterDescriptorCollection recordFilters)
    {
      m_gridDescriptor.RecordFilters.InitializeFrom(recordFilters);
    }


    public override RecordFilterDescriptorCollection GetRecordFilters()
    {
      RecordFilterDescriptorCollection recordFilters = new RecordFilterDescriptorCollection();
      // Like GetColumnsOrder, this returns a new collection rather than the descriptor's own one.
      recordFilters.InitializeFrom(m_gridDescriptor.RecordFilters);

      return recordFilters;
    }
    #endregion
  
  }

}
