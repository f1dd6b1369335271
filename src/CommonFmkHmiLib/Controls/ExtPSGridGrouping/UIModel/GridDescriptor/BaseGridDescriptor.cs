/*
 * Configures a Syncfusion grouping grid's table descriptor from a GridSettingInfo of column
 * settings, and leaves grid-specific behaviour (options, styles, sorting, filters, order, sizes)
 * to subclasses. The constructor stores the descriptor, the settings and a style object, then
 * subscribes OnColumnLabelChanged to each column setting's LabelChanged event; Release or the
 * finalizer removes those subscriptions. LoadLeafColumns builds the descriptor's columns from the
 * settings. On resize, a subclass chains _GetColumnHeadersClientWidth, CalculateColumnsWidth and
 * UpdateVisibleColumns to fit the widths and to hide columns that do not fit. The order of the
 * settings drives both the width passes and where re-shown columns are placed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;

using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using GUILibraryInterfaces.DataObjects.Common;

using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables;
using System.Linq;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor
{
  #region Internal Types

  /// <summary>
  /// Subclasses implement the abstract IGridDescriptor members; the helpers below treat
  /// m_gridSetting.ColumnSettingsInfo as the list of configurable columns in their default visible
  /// order.
  /// </summary>
  internal abstract class BaseGridDescriptor : IGridDescriptor
  {

    #region Fields
    /// <summary>
    /// Syncfusion table descriptor that the helpers read and write; its Columns and VisibleColumns
    /// are looked up by column setting Id.
    /// </summary>
    protected GridTableDescriptor m_gridDescriptor;

    /// <summary>
    /// AddEventHandlers and RemoveEventHandlers accept null here, but CalculateColumnsWidth,
    /// UpdateVisibleColumns and LoadLeafColumns dereference it, so they need a non-null setting.
    /// </summary>
    protected GridSettingInfo m_gridSetting;

    /// <summary>
    /// Table style given at construction and kept for subclasses.
    /// </summary>
    protected GridTableStyleInfo MGridTableStyleInfo;

    #endregion

    #region Constructors & Destructors

    /// <param name="gridDescriptor"></param>
    /// <param name="gridSetting"></param>
    /// <param name="gridTableStyleInfo"></param>
    public BaseGridDescriptor(GridTableDescriptor gridDescriptor, GridSettingInfo gridSetting, GridTableStyleInfo gridTableStyleInfo)
    {
      m_gridDescriptor = gridDescriptor;
      m_gridSetting = gridSetting;
      MGridTableStyleInfo = gridTableStyleInfo;      
      // From here on, each column setting holds a delegate to this instance until Release or the
      // finalizer removes it.
      AddEventHandlers();
    }

    ~BaseGridDescriptor()
    {
      // Repeats Release's unsubscription when the instance is finalized; Release is the explicit
      // path.
      RemoveEventHandlers();
    }

    #endregion Constructors & Destructors

    #region Interface Implementation

    /// <param name="iGridClientWidth"></param>
    public abstract void ResizeAllColumns(int iGridClientWidth);

    /// <param name="columnId"></param>
    /// <param name="width"></param>

    public abstract void ResizeColumn(string columnId, int width);

    public abstract void SetTableOptions();


    /// <summary>
    /// Set grid Table Style
    /// </summary>
    /// <param name="gridTableStyleInfo"></param>
    public abstract void SetTableStyles(GridTableStyleInfo gridTableStyleInfo);

    public abstract void UpdateDescriptor(GridTableStyleInfo gridTableStyleInfo, Dictionary<string,int> columnSizeDict);

    /// <param name="sortedColumns"></param>
    public abstract void SetSortedColumn(SortColumnDescriptorCollection sortedColumns);

    public abstract SortColumnDescriptorCollection GetSortedColumn();

    /// <param name="columnOrder"></param>
    public abstract void SetColumnsOrder(GridVisibleColumnDescriptorCollection columnOrder);

    public abstract GridVisibleColumnDescriptorCollection GetColumnsOrder();

    /// <param name="recordFilters"></param>
    public abstract void SetRecordFilters(RecordFilterDescriptorCollection recordFilters);

    public abstract RecordFilterDescriptorCollection GetRecordFilters();

    /// <summary>
    /// Default for grids without node-level filters: returns null, and SetNodeRecordFilters ignores
    /// its input; a subclass with such filters overrides both.
    /// </summary>
    public virtual RecordFilterDescriptorCollection GetNodeRecordFilters()
    {
      return null;
    }

    /// <param name="recordFilters"></param>

    public virtual void SetNodeRecordFilters(RecordFilterDescriptorCollection recordFilters)
    {
    }

    public abstract Dictionary<string, int> GetColumnSize();

    /// <param name="columnSizeDict"></param>

    public abstract void SetColumnSize(Dictionary<string,int> columnSizeDict);
    

    #endregion

    /// <summary>
    /// Compares names case-sensitively and updates every matching column, including the leaf-table
    /// columns that LoadLeafColumns adds.
    /// </summary>
    public void SetColumnHeader(string columnId, string columnHeader)
    {
      foreach (GridColumnDescriptor desc in m_gridDescriptor.Columns)
      {
        if (desc.Name.Equals(columnId))
        {
          desc.HeaderText = columnHeader;
        }
      }
    }

    public virtual void Release()
    {
      RemoveEventHandlers();
    }

    /// <summary>
    /// Update the column label in the grid descriptor when the label is changed in the column collection.
    /// </summary>
    /// <param name="sender">The the column collection who fired the event.</param>
    /// <param name="strColumnId">The column whose label is changed.</param>
    /// <param name="strNewLabel">The new label of the column.</param>
    protected virtual void OnColumnLabelChanged(object sender, string strColumnId, string strNewLabel)
    {
      
    }

    /// <summary>
    /// Width left for the column headers: the client width minus the indent and row header when
    /// they are shown, floored at 0. For example, 500 with a 20 indent and a 30 row header gives
    /// 450.
    /// </summary>
    protected static int _GetColumnHeadersClientWidth(GridTableOptionsStyleInfo tableOptions, int iWidth)
    {
      int iHeaderWidth = iWidth;

      if (tableOptions.ShowTableIndent)
      {
        iHeaderWidth -= tableOptions.IndentWidth;
      }

      if (tableOptions.ShowRowHeader)
      {
        iHeaderWidth -= tableOptions.RowHeaderWidth;
      }

      iHeaderWidth = Math.Max(iHeaderWidth, 0);

      return iHeaderWidth;
    }
    
    /// <summary>
    /// Spreads iClientWidth over the columns and returns the Ids to hide. Fixed-size columns keep
    /// DefaultColWidth. Flexible columns share the width left after the fixed ones in proportion to
    /// DefaultColWidth, and the last flexible column takes the remainder. No column gets less than
    /// its DefaultColWidth. While the total exceeds iClientWidth, the next hideable column is
    /// hidden and the pass is repeated.
    /// </summary>
    protected string[] CalculateColumnsWidth(GridColumnDescriptorCollection columnDescCollection, int iClientWidth)
    {
      bool bCalNotFinished = true;
      int iColumnsWidthSum = 0, iSumOfFixColumnWidth = 0,
        iSumOfNonFixColumnWidth = 0, iAccWidth = 0, iFixedColumnsSumWidth = 0, iVariedColumnId = 0;
      List<string> hiddenColumnList = new List<string>();
      // Indexed like ColumnSettingsInfo; widths reach the descriptor only after the hide loop has
      // settled.
      int[] actualColWidth = new int[m_gridSetting.ColumnSettingsInfo.Count];
      List<ColumnSettingsInfo> colsToHide = new List<ColumnSettingsInfo>();

      for (int i = 0; i < m_gridSetting.ColumnSettingsInfo.Count; i++)
      {
        actualColWidth[i] = 0;

        // Candidates are columns not marked AlwaysVisible plus those already Hidden; only
        // candidates can be dropped to make room.
        if (!m_gridSetting.ColumnSettingsInfo[i].AlwaysVisible || m_gridSetting.ColumnSettingsInfo[i].Hidden)
        {
          colsToHide.Add(m_gridSetting.ColumnSettingsInfo[i]);
        }
        if (m_gridSetting.ColumnSettingsInfo[i].Hidden)
        {
          hiddenColumnList.Add(m_gridSetting.ColumnSettingsInfo[i].Id);
        }
      }

      // Candidates are dropped from the front, so this ordering decides which column goes first.
      colsToHide.Sort(ColumnSettingsInfo._CompareToByAutoHideOrder);

      for (int i = 0; i < m_gridSetting.ColumnSettingsInfo.Count; i++)
      {
        if (m_gridSetting.ColumnSettingsInfo[i].IsFixedSize)
        {
          iFixedColumnsSumWidth += m_gridSetting.ColumnSettingsInfo[i].DefaultColWidth;
        }
        else
        {
          iColumnsWidthSum += m_gridSetting.ColumnSettingsInfo[i].DefaultColWidth;
          // Ends as the index of the last flexible column, which absorbs leftover and truncated
          // width; stays 0 when no column is flexible.
          iVariedColumnId = i;
        }
      }

      // Example: client 300, fixed A at 100, hideable flexible B at 150 and flexible C at 150.
      // First pass: B gets 200*150/300=100, raised to 150; C gets 300-100-150=50, raised to 150;
      // 150+150+100 exceeds 300, so B is hidden and its 150 leaves the flexible sum. Second pass:
      // B gets 200 but is not counted, C gets 300-100-0=200, and the total of 300 fits.
      while (bCalNotFinished)
      {
        iSumOfFixColumnWidth = 0;

        for (int cntCols = 0; cntCols < m_gridSetting.ColumnSettingsInfo.Count; cntCols++)
        {
          int actualWidth = 0;

          if (m_gridSetting.ColumnSettingsInfo[cntCols].IsFixedSize)
          {
            actualWidth = m_gridSetting.ColumnSettingsInfo[cntCols].DefaultColWidth;
          }
          else if (cntCols == iVariedColumnId)
          {
            // Remainder after the fixed columns and the visible flexible columns already sized in
            // this pass.
            actualWidth = iClientWidth - iFixedColumnsSumWidth - iSumOfFixColumnWidth;
          }
          else if (iColumnsWidthSum > 0)
          {
            // Integer division truncates here; the last flexible column picks up the lost pixels.
            actualWidth = (iClientWidth - iFixedColumnsSumWidth) * m_gridSetting.ColumnSettingsInfo[cntCols].DefaultColWidth / iColumnsWidthSum;
          }
          else
          {
            actualWidth = 0;
          }

          // The floor at the default width is what can push the total past the client width and
          // trigger hiding.
          actualColWidth[cntCols] = Math.Max(m_gridSetting.ColumnSettingsInfo[cntCols].DefaultColWidth, actualWidth);

          // Hidden flexible columns still get a width, but only visible flexible ones add to the
          // running total used for the remainder and the overflow check.
          if (!m_gridSetting.ColumnSettingsInfo[cntCols].IsFixedSize && !hiddenColumnList.Contains(m_gridSetting.ColumnSettingsInfo[cntCols].Id))
          {
            iSumOfFixColumnWidth += actualColWidth[cntCols];
          }
        }

        // When all columns' width add up exceeds the client size, we have to hide columns that are can be hide by logics. 
        if (iSumOfFixColumnWidth + iFixedColumnsSumWidth > iClientWidth && colsToHide.Count > 0)
        {
          // Note: this method does not prevent the client width being so small that exceed grid can not display normally.
          // The solution is to hide the column, and loop again calculate the column width.

          if (colsToHide[0].IsFixedSize)
          {
            // Taking its default out of the matching sum hands its space to the other columns in
            // the next pass. Each pass removes one candidate, so the loop ends at the latest when
            // the list is empty.
            iFixedColumnsSumWidth -= colsToHide[0].DefaultColWidth;
          }
          else
          {
            iColumnsWidthSum -= colsToHide[0].DefaultColWidth;
          }

          hiddenColumnList.Add(colsToHide[0].Id);
          colsToHide.RemoveAt(0);
        }
        else
        {
          bCalNotFinished = false;
        }
      }

      for (int cntCols = 0; cntCols < m_gridSetting.ColumnSettingsInfo.Count; cntCols++)
      {
        // Widths are set for hidden columns too, keyed by Id, so every setting Id has to exist in
        // columnDescCollection.
        columnDescCollection[m_gridSetting.ColumnSettingsInfo[cntCols].Id].Width = actualColWidth[cntCols];
      }

      return hiddenColumnList.ToArray();
    }

    /// <summary>
    /// Removes the given Ids from visibleColumns, then re-adds each settings column that is neither
    /// hidden nor visible. It goes just after the nearest earlier non-hidden settings column, or
    /// before the next later one if none precedes it, or at the end if no other is shown. Columns
    /// are handled in settings order, so a re-added column can anchor the next one.
    /// </summary>
    protected void UpdateVisibleColumns(GridVisibleColumnDescriptorCollection visibleColumns, string[] columnsIdToHide)
    {
      List<string> columnIdToHideList = new List<string>(columnsIdToHide);

      foreach (string columnId in columnsIdToHide)
      {
        if (visibleColumns.Contains(columnId))
        {
          visibleColumns.Remove(columnId);
        }
      }

      foreach (ColumnSettingsInfo colSetInfo in m_gridSetting.ColumnSettingsInfo)
      { 
        //Some columns may be hidden by user, then we need to re-generate the columns to be displayed on grid.  
        if (!columnIdToHideList.Contains(colSetInfo.Id) && !visibleColumns.Contains(colSetInfo.Id))
        {
          int displayBeforeColumn = m_gridSetting.ColumnSettingsInfo.IndexOf(colSetInfo) - 1;

          // Find the closest column before that should be displayed.
          while (displayBeforeColumn >= 0 && columnIdToHideList.Contains(m_gridSetting.ColumnSettingsInfo[displayBeforeColumn].Id))
          { displayBeforeColumn--; }

          // If column before is all hidden, we display the column in the start of remaining columns.
          if (displayBeforeColumn < 0)
          {
            int FirstDisplayedColumnIdx = m_gridSetting.ColumnSettingsInfo.IndexOf(colSetInfo) + 1;

            while (FirstDisplayedColumnIdx < m_gridSetting.ColumnSettingsInfo.Count && columnIdToHideList.Contains(m_gridSetting.ColumnSettingsInfo[FirstDisplayedColumnIdx].Id))
            { 
              FirstDisplayedColumnIdx++; 
            }

            //All other columns are hidden, append the column at the end.
            if (FirstDisplayedColumnIdx == m_gridSetting.ColumnSettingsInfo.Count)
            {
              visibleColumns.Add(colSetInfo.Id);
            }
            else  
            {
              int displayIdx = 0;

              // Math.Max keeps the insert position at 0 if the lookup comes back negative.
              displayIdx = Math.Max(0, visibleColumns.IndexOf(m_gridSetting.ColumnSettingsInfo[FirstDisplayedColumnIdx].Id));
              visibleColumns.Insert(displayIdx, colSetInfo.Id);
            }
          }
          else
          {
            // Inserts right after the preceding column's current place in the visible list, so the
            // existing order of the other visible columns is kept.
            int displayIdx = visibleColumns.IndexOf(m_gridSetting.ColumnSettingsInfo[displayBeforeColumn].Id) + 1;

            visibleColumns.Insert(displayIdx, colSetInfo.Id);
          }
        }
      }
    }

    #region Private Methods

    /// <summary>
    /// Rebuilds gridDescriptor's columns. It first adds a read-only static column for each column
    /// of a new LeafDataTable, named by its caption, then one column per setting. Only the settings
    /// columns are made visible, in settings order, so the leaf-table columns exist but are not
    /// shown.
    /// </summary>
    protected void LoadLeafColumns(GridTableDescriptor gridDescriptor)
    {
      LeafDataTable dt = new LeafDataTable();
      gridDescriptor.Columns.Clear();

      foreach (DataColumn column in dt.InnerTable.Columns)
      {
        GridColumnDescriptor descriptor = new GridColumnDescriptor(column.Caption);
        descriptor.ReadOnly = true;
        descriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.Static;

        gridDescriptor.Columns.Add(descriptor);
      }

      foreach (ColumnSettingsInfo columnInfo in m_gridSetting.ColumnSettingsInfo)
      {
        GridColumnDescriptor descriptor = new GridColumnDescriptor(columnInfo.Id);
        descriptor.ReadOnly = false;

        if (columnInfo.AllowFilter)
        {
          descriptor.Appearance.ColumnHeaderCell.CellType = "FilterColumnHeader";
        }

        // Read-only leaf columns become static text, inner columns become check boxes, and every
        // other column becomes an editable text box.
        if (columnInfo.ColumnDisplayType == eColumnDisplayType.Leaf 
            && columnInfo.StyleType == eStyleType.ReadOnly)
        {
          descriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.Static;
        }
        else if(columnInfo.ColumnDisplayType == eColumnDisplayType.InnerColumn)
        {
          descriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.CheckBox;
        }
        else
        {
           descriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.TextBox;
        }

        if (string.IsNullOrEmpty(columnInfo.Label))
        {
          // An empty label becomes a single space; FlatGridDescriptor.OnColumnLabelChanged applies
          // the same rule.
          descriptor.HeaderText = new string(' ', 1);
        }
        else
        {
          descriptor.HeaderText = columnInfo.Label;
        }

        gridDescriptor.Columns.Add(descriptor);
      }

      gridDescriptor.VisibleColumns.Clear();
      foreach (ColumnSettingsInfo column in m_gridSetting.ColumnSettingsInfo)
      {
        gridDescriptor.VisibleColumns.Add(column.Id);
      }
    }

    /// <summary>
    /// Add event handlers to listen to grid setting changes.
    /// </summary>
    private void AddEventHandlers()
    {
      if (m_gridSetting != null)
      {
        foreach (ColumnSettingsInfo columnInfo in m_gridSetting.ColumnSettingsInfo)
        {
          columnInfo.LabelChanged += new ColumnSettingsInfo.LabelChangedEventHandler(OnColumnLabelChanged);
        }
      }
    }

    /// <summary>
    /// Remove event handlers to listen to grid setting changes.
    /// </summary>
    private void RemoveEventHandlers()
    {
      if (m_gridSetting != null)
      {
        foreach (ColumnSettingsInfo columnInfo in m_gridSetting.ColumnSettingsInfo)
        {
          // A new delegate with the same target and method removes the earlier subscription,
          // because delegates compare equal by target and method.
          columnInfo.LabelChanged -= new ColumnSettingsInfo.LabelChangedEventHandler(OnColumnLabelChanged);
        }
      }
    }


    #endregion Private Methods
  }

  #endregion
}
