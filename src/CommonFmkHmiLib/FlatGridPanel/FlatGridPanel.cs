namespace CommonFmkHmiLib.FlatGridPanel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.IO;
  using System.Threading;
  using System.Windows.Forms;
  using RENLAVO.FM;
  using RENLAVO.FM.Architecture;
  using GUILibraryInterfaces.Common.PropertyModel;
  using GUILibraryInterfaces.DataObjects.FlatGridModel;
  using GUILibraryInterfaces.FunctionalPanel;
  using GUILibraryInterfaces.UIPresenter;
  using Button = System.Windows.Forms.Button;
  using ColumnDisplayType = GUILibraryInterfaces.DataObjects.FlatGridModel.ColumnDisplayType;
  using DeleteActions = GUILibraryInterfaces.DataObjects.FlatGridModel.DeleteActions;
  using DialogResult = System.Windows.Forms.DialogResult;

  /// <summary>
  /// The Flat Grid Panel.
  /// </summary>
  public class FlatGridPanel : FunctionalPanel
  {
    /// <summary>
    /// The grid setting
    /// </summary>
    private FlatGridSetting _gridSettings;

    /// <summary>
    /// The _hmiPresenter.
    /// </summary>
    private FlatGridHmiPresenter _hmiPresenter;

    /// <summary>
    /// The function manager.
    /// </summary>
    private FunctionsManagerBrick _functionManager;

    /// <summary>
    /// The components.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// The data grid view1
    /// </summary>
    private DataGridView dataGridView1;

    /// <summary>
    /// The column1
    /// </summary>
    private DataGridViewTextBoxColumn Column1;

    /// <summary>
    /// The column2
    /// </summary>
    private DataGridViewTextBoxColumn Column2;

    /// <summary>
    /// The column3
    /// </summary>
    private DataGridViewImageColumn Column3;

    /// <summary>
    /// The grid context menu strip
    /// </summary>
    private ContextMenuStrip gridContextMenuStrip;

    /// <summary>
    /// The clear tool strip menu item
    /// </summary>
    private ToolStripMenuItem clearToolStripMenuItem;

    /// <summary>
    /// The tool strip menu item1
    /// </summary>
    private ToolStripSeparator toolStripMenuItem1;

    /// <summary>
    /// The status images loaded so far, by file path.
    /// </summary>
    private readonly Dictionary<string, Image> _statusImages = new Dictionary<string, Image>();

    /// <summary>
    /// Event to provide selected row information.
    /// </summary>
    public event RowSelected OnRowSelected;

    /// <summary>
    /// Event to provide Enter Key press information
    /// </summary>
    public event EnterKeyDown OnEnterKeyDown;

    /// <summary>
    /// Gets or sets the grid context menu selected.
    /// </summary>
    /// <value>
    /// The grid context menu selected.
    /// </value>
    public event GridContextMenuSelected OnGridContextMenuItemSelected;

    /// <summary>
    /// Event to provide new row added event.
    /// </summary>
    public event RowAddedDelegate OnRowAdded;

    /// <summary>
    /// Event to provide row deleted event.
    /// </summary>
    public event RowDeletedDelegate OnRowDeleted;

    /// <summary>
    /// Event to provide column data changed.
    /// </summary>
    public event ColumnDataChangedDelegate OnColumnDataChanged;

    /// <summary>
    /// Occurreds when an editable checkbox cell is clicked.
    /// </summary>
    public event CellContentClickedDelegate CellContentClicked;

    /// <summary>
    /// The cell mouse down
    /// </summary>
    public event CellMouseDownDelegate CellMouseDown;

    /// <summary>
    /// The drag drop
    /// </summary>
    public event DragDropDelegate DragDrop;

    /// <summary>
    /// The draenter
    /// </summary>
    public event DraEnterDelegate DragEnter;

    /// <summary>
    /// Initializes a new instance of the <see cref="FlatGridPanel"/> class.
    /// </summary>
    public FlatGridPanel()
    {
      this.InitializeComponent();
      this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
    }

    /// <summary>
    /// Builds the layout.
    /// </summary>
    /// <param name="context"></param>
    /// <returns>true if build is successful.</returns>
    public override void BuildLayout(string context)
    {
      this.InitializeGrid();
      base.BuildLayout(context);
    }

    /// <summary>
    /// Creates the HMI presenter.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns>The HMI presenter.</returns>
    public override HMIPresenter CreateHMIPresenter(string id)
    {
      this._hmiPresenter = new FlatGridHmiPresenter(id, this);
      return this._hmiPresenter;
    }

    /// <summary>
    /// Initializes the grid.
    /// </summary>
    protected virtual void InitializeGrid()
    {
      this._gridSettings = this._hmiPresenter.GetGridSettings();
      if (this._gridSettings != null)
      {
        this.dataGridView1.AutoGenerateColumns = false;
        this.ApplyGridSettings(this._gridSettings.GeneralSetting);
        this.ApplyGridCoumnSettings(this._gridSettings.ColumnsSettings);
        this.ApplyContextMenuSettings(this._gridSettings.ContextMenuSettings);
        this.dataGridView1.DataSource = this._gridSettings.GridData;
      }
    }

    /// <summary>
    /// Applies the context menu settings.
    /// </summary>
    /// <param name="contextMenuSettings">The context menu settings.</param>
    private void ApplyContextMenuSettings(IList<IMenuItem> contextMenuSettings)
    {
      if (!this._gridSettings.GeneralSetting.HandleDeleteKey)
      {
        this.gridContextMenuStrip.Items.Clear();
      }

      if ((contextMenuSettings != null) && (contextMenuSettings.Count > 0))
      {
        foreach (var item in contextMenuSettings)
        {
          if (item.Type == MenuElementType.Item)
          {
            var menuItem = item as ContextMenuItem;
            if (menuItem != null)
            {
              if (File.Exists(menuItem.ItemImagePath))
              {
                var menuImage = Image.FromFile(menuItem.ItemImagePath);
                gridContextMenuStrip.Items.Add(new ToolStripMenuItem(menuItem.ItemText, menuImage));
              }
              else
              {
                gridContextMenuStrip.Items.Add(new ToolStripMenuItem(menuItem.ItemText, null));
              }
            }
          }
          else if (item.Type == MenuElementType.Seperator)
          {
            this.gridContextMenuStrip.Items.Add(new ToolStripSeparator());
          }
        }
      }
    }

    /// <summary>
    /// Applies the grid settings.
    /// </summary>
    /// <param name="gridSettings">The grid settings.</param>
    protected virtual void ApplyGridSettings(GridGeneralSetting gridSettings)
    {
      this.dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.FromName(gridSettings.AlternateBackColor);
      this.dataGridView1.RowHeadersVisible = gridSettings.RowHeadersVisible;
      this.dataGridView1.SelectionMode = (DataGridViewSelectionMode)gridSettings.SelectionMode;
      this.dataGridView1.DefaultCellStyle.BackColor = Color.FromName(gridSettings.DefaultBackColor);
      this.dataGridView1.DefaultCellStyle.Font = new Font(new FontFamily(gridSettings.DefaultFontFamily), (float)gridSettings.DefaultFontSize);
      this.dataGridView1.DefaultCellStyle.ForeColor = Color.FromName(gridSettings.DefaultForeColor);

      if (Color.FromName(gridSettings.DefaultSelectionBackColor).IsKnownColor)
      {
        this.dataGridView1.DefaultCellStyle.SelectionBackColor = Color.FromName(gridSettings.DefaultSelectionBackColor);
      }
      else
      {
        // Handling custom color(s):
        var customColor = FromLookupTable(gridSettings.DefaultSelectionBackColor);
        this.dataGridView1.DefaultCellStyle.SelectionBackColor = Color.FromArgb(customColor[0], customColor[1], customColor[2]);
      }
      
      this.dataGridView1.DefaultCellStyle.SelectionForeColor = Color.FromName(gridSettings.DefaultSelectionForeColor);
      this.dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font(new FontFamily(gridSettings.ColHeaderFontFamily), (float)gridSettings.ColHeaderFontSize, gridSettings.ColHeaderFontStyle);
      this.dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.FromName(gridSettings.ColHeaderBackColor);
      this.dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Color.FromName(gridSettings.ColHeaderForeColor);
      this.dataGridView1.MultiSelect = gridSettings.MultiSelection;
      this.dataGridView1.RowHeadersVisible = gridSettings.RowHeadersVisible;
      this.dataGridView1.RowTemplate.Resizable = DataGridViewTriState.False;
      this.dataGridView1.ReadOnly = gridSettings.ReadOnly;
    }

    /// <summary>
    /// Applies the grid coumn settings.
    /// </summary>
    /// <param name="columns">The columns.</param>
    protected virtual void ApplyGridCoumnSettings(IList<ColumnSetting> columns)
    {
      this.dataGridView1.Columns.Clear();
      foreach (var column in (List<ColumnSetting>)columns)
      {
        if (column.ColumnDisplayType == ColumnDisplayType.TextBox)
        {
          var gridColumn = new DataGridViewTextBoxColumn
                             {
                               Name = column.Label,
                               HeaderText = column.Label,
                               DataPropertyName = column.Label,
                               DisplayIndex = column.ColIndex,
                               Visible = column.Visible,
                               Resizable = column.Resizeable,
                               ReadOnly = true,
                               ValueType = typeof(string),
                               AutoSizeMode = column.AutoSizeMode,
                               FillWeight = column.FillWeight == 0 ? 100 : column.FillWeight,
                             };
          gridColumn.SortMode = column.IsSortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
          this.dataGridView1.Columns.Add(gridColumn);
        }
        else if (column.ColumnDisplayType == ColumnDisplayType.StatusImage)
        {
          var imageColumn = new DataGridViewImageColumn
                              {
                                Name = column.Label,
                                HeaderText = column.Label,
                                DataPropertyName = column.Label,
                                DisplayIndex = column.ColIndex,
                                Visible = column.Visible,
                                Resizable = column.Resizeable,
                                ReadOnly = true,
                                ValueType = typeof(Image),
                                ImageLayout = DataGridViewImageCellLayout.Normal,
                                Tag = column
                              };
          imageColumn.SortMode = column.IsSortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
          this.dataGridView1.Columns.Add(imageColumn);
        }
        else if (column.ColumnDisplayType == ColumnDisplayType.CheckBox)
        {
          var checkBoxGridColumn = new DataGridViewCheckBoxColumn
          {
            Name = column.Label,
            HeaderText = column.Label,
            DataPropertyName = column.Label,
            DisplayIndex = column.ColIndex,
            Visible = column.Visible,
            Resizable = column.Resizeable,
            ReadOnly = column.ReadOnly,
            ValueType = typeof(bool)
          };

          checkBoxGridColumn.SortMode = column.IsSortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
          this.dataGridView1.Columns.Add(checkBoxGridColumn);
        }
        else if (column.ColumnDisplayType == ColumnDisplayType.Button)
        {
          var buttonGridColumn = new DataGridViewButtonColumn
                             {
                               Name = column.Label,
                               HeaderText = column.Label,
                               DataPropertyName = column.Label,
                               DisplayIndex = column.ColIndex,
                               Visible = column.Visible,
                               Resizable = column.Resizeable,
                               ReadOnly = true,
                               ValueType = typeof(Button),
                               Tag = column
                             };
          buttonGridColumn.SortMode = column.IsSortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
          this.dataGridView1.Columns.Add(buttonGridColumn);
        }
      }
    }

    /// <summary>
    /// Rows the selection changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void RowSelectionChanged(object sender, EventArgs e)
    {
      if (this.OnRowSelected != null)
      {
        this.OnRowSelected(this, new RowSelectedEventArgs(this.dataGridView1.SelectedRows));
      }
    }

    /// <summary>
    /// Tries to find corresponding image column for that column index, if found, checks value in the grid cell, appropriate image if found, sets it to the cell 
    /// to be displayed in the grid.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
    private void FlatGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      if ((this.dataGridView1.Columns[e.ColumnIndex].Tag != null) && (this.dataGridView1.Columns[e.ColumnIndex].Tag is ImageColumnSetting))
      {
        var imageColumn = this.dataGridView1.Columns[e.ColumnIndex].Tag as ImageColumnSetting;
        bool boolValue;
        var canConvert = e.Value != null && bool.TryParse(e.Value.ToString(), out boolValue);

        if ((e.Value != null) && canConvert)
        {
          if (e.Value.ToString() == "False")
          {
            if (!string.IsNullOrEmpty(imageColumn.StatusFalseImgPath) && File.Exists(imageColumn.StatusFalseImgPath))
            {
              e.Value = this.GetStatusImage(imageColumn.StatusFalseImgPath);
            }
          }
          else
          {
            if (!string.IsNullOrEmpty(imageColumn.StatusTrueImgPath) && File.Exists(imageColumn.StatusTrueImgPath))
            {
              e.Value = this.GetStatusImage(imageColumn.StatusTrueImgPath);
            }            
          }
        }
      }
    }

    /// <summary>
    /// Gets the status image for the path, loading it once.
    /// </summary>
    /// <param name="path">The image path.</param>
    /// <returns>The image.</returns>
    private Image GetStatusImage(string path)
    {
      Image image;
      if (!this._statusImages.TryGetValue(path, out image))
      {
        using (var loaded = Image.FromFile(path))
        {
          image = new Bitmap(loaded);
        }

        this._statusImages[path] = image;
      }

      return image;
    }

    /// <summary>
    /// The flat grid data error.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void FlatGridDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    /// <summary>
    /// Selects the first row.
    /// </summary>
    public void SelectFirstRow()
    {
      if (this.OnRowSelected != null)
      {
        this.dataGridView1.Focus();
        this.dataGridView1.Rows[0].Selected = true;
        this.OnRowSelected(this, new RowSelectedEventArgs(this.dataGridView1.SelectedRows));
      }
    }

    /// <summary>
    /// Updates the grid data.
    /// </summary>
    /// <param name="filterData">The filter data.</param>
    public void UpdateGridData(RowFilter filterData)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new UpdateGridDataInvoker(this.UpdateGridData), new object[] { filterData });
        return;
      }

      var syncRoot = this._gridSettings.GridData;

      Monitor.Enter(syncRoot);
      try
      {
        if ((filterData != null) && (this._gridSettings.GridData != null))
        {
          var foundRow = new DataView(this._gridSettings.GridData);
          foundRow.RowFilter = string.Format("{0}='{1}'", filterData.FilterColumn, EscapeFilterValue(filterData.Key));
          if (foundRow.Count > 0)
          {
            foreach (var dataColumn in filterData.TargetColumns)
            {
              if ((filterData.Value != null) && filterData.Value.ContainsKey(dataColumn))
              {
                foundRow[0][dataColumn] = filterData.Value[dataColumn];
              }
            }
          }

          this.dataGridView1.Refresh();
        }
      }
      finally
      {
        Monitor.Exit(syncRoot);
      }
    }

    /// <summary>
    /// Reloads the grid data.
    /// </summary>
    /// <param name="gridData">The grid data.</param>
    public void ReloadGridData(DataTable gridData)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(
          (MethodInvoker)(() =>
          {
            this.ReloadGridData(gridData);
          }));
        return;
      }

      this._gridSettings.GridData = gridData;
      this.dataGridView1.DataSource = this._gridSettings.GridData;
      this.dataGridView1.Refresh();
    }

    /// <summary>
    /// Context menu item clicked.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
    public void ContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      if (this._gridSettings.GeneralSetting.HandleContextMenu && this.OnGridContextMenuItemSelected != null)
      {
        this.OnGridContextMenuItemSelected(sender, new ContextMenuItemClickedEventArgs(this.dataGridView1.SelectedRows, e.ClickedItem.Text));
      }
    }

    /// <summary>
    /// The data grid view mouse click event.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void DataGridViewMouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        var hitTestInformation = this.dataGridView1.HitTest(e.X, e.Y);
        if (hitTestInformation != null)
        {
          if (hitTestInformation.RowIndex >= 0)
          {
            this.dataGridView1.Rows[hitTestInformation.RowIndex].Selected = true;
            this.EnableDisableClearMenu(this.dataGridView1.Rows[hitTestInformation.RowIndex]);
            this.gridContextMenuStrip.Show((Control)sender, e.X, e.Y);
          }
        }
      }
    }

    /// <summary>
    /// Handles the CellContentClick event of the dataGridView1 control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
    public void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      if (CellContentClicked != null)
      {
        CellContentClicked(sender, e);
      }
    }

    /// <summary>
    /// Enable and disable the clear menu based on the current row selected.
    /// </summary>
    /// <param name="dataGridViewRow">The data grid view row.</param>
    private void EnableDisableClearMenu(DataGridViewRow dataGridViewRow)
    {
      var isClearAllowed = true;
      foreach (DataGridViewColumn column in this.dataGridView1.Columns)
      {
        if (column.Visible)
        {
          isClearAllowed &= dataGridViewRow.Cells[column.Name].Value != DBNull.Value;
        }
      }

      this.clearToolStripMenuItem.Enabled = isClearAllowed;
    }

    /// <summary>
    /// Enables the disable context menu item.
    /// </summary>
    /// <param name="menuItem">The menu item.</param>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void EnableDisableContextMenuItem(string menuItem, bool state)
    {
      if (this._gridSettings.GeneralSetting.HandleContextMenu && (this.gridContextMenuStrip != null))
      {
        foreach (ToolStripItem item in this.gridContextMenuStrip.Items)
        {
          if (item.Text == menuItem)
          {
            item.Enabled = state;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Datas the grid view key down.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
    private void DataGridViewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter && this._gridSettings.GeneralSetting.HandleEnterKey)
      {
        if (this.OnEnterKeyDown != null && this.dataGridView1.SelectedRows.Count > 0)
        {
          this.OnEnterKeyDown(sender, new RowSelectedEventArgs(this.dataGridView1.SelectedRows));
        }
      }
      else if(e.KeyCode == Keys.Delete && this._gridSettings.GeneralSetting.HandleDeleteKey)
      {
        if (this.dataGridView1.SelectedRows.Count > 0)
        {
          this.ProcessDeleteAction(this._gridSettings.GeneralSetting.DeleteAction);
        }
      }
    }

    /// <summary>
    /// Processes the delete action either deletes row or clears value of the configured columns in the setting XML.
    /// </summary>
    /// <param name="deleteActions">The delete actions.</param>
    private void ProcessDeleteAction(DeleteActions deleteActions)
    {
      var foundRow = new DataView(this.dataGridView1.DataSource as DataTable);
      foundRow.RowFilter = string.Format("{0}='{1}'", this._gridSettings.Filter.FilterColumn, EscapeFilterValue(this.dataGridView1.SelectedRows[0].Cells[this._gridSettings.Filter.FilterColumn].Value));
      if (foundRow.Count > 0)
      {
        if (deleteActions == DeleteActions.Clear)
        {
          if (this.ShowConfirmationDialog(Properties.Resources.CONFIRMATION_DIALOG_TITLE, string.Format(Properties.Resources.DELETE_CONFIRMATION_MSG, DeleteActions.Clear.ToString())) == DialogResult.Yes)
          {
            this.ClearRow(foundRow[0]);
          }
        }
        else if (deleteActions == DeleteActions.Delete)
        {
          if (this.ShowConfirmationDialog(Properties.Resources.CONFIRMATION_DIALOG_TITLE, string.Format(Properties.Resources.DELETE_CONFIRMATION_MSG, DeleteActions.Delete.ToString())) == DialogResult.Yes)
          {
            this.DeleteRow(foundRow[0]);
          }
        }
      }
    }

    /// <summary>
    /// Escapes a value for use inside a quoted row filter literal.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The escaped text.</returns>
    private static string EscapeFilterValue(object value)
    {
      var text = Convert.ToString(value);
      return text == null ? string.Empty : text.Replace("'", "''");
    }

    /// <summary>
    /// Deletes the row.
    /// </summary>
    /// <param name="row">The row.</param>
    private void DeleteRow(DataRowView row)
    {
      row.Delete();
    }

    /// <summary>
    /// Shows the confirmation dialog.
    /// </summary>
    /// <param name="titleMsg">The title MSG.</param>
    /// <param name="deleteConfirmationMsg">The delete confirmation MSG.</param>
    /// <returns>The dialog result.</returns>
    private DialogResult ShowConfirmationDialog(string titleMsg, string deleteConfirmationMsg)
    {
      var result = DialogResult.No;

      if (this._functionManager == null && this.kernel != null)
      {
        this._functionManager = this.kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(this.kernel.DomainId + "#FunctionModule#FunctionModule.DD.UserFunctions");
      }

      var msgConfiguration = new MsgConf(
                                    MsgIco.Exclamation,
                                    MsgStyle.YesNo,
                                    MsgBt.Yes,
                                    titleMsg);
      if (this._functionManager != null)
      {
        if (this._functionManager.DisplayMessageDialogBox(msgConfiguration, new List<string> { deleteConfirmationMsg }) == MsgBt.Yes)
        {
          result = DialogResult.Yes;
        }
      }

      return result;
    }

    /// <summary>
    /// Clears the row.
    /// </summary>
    /// <param name="row">The row.</param>
    private void ClearRow(DataRowView row)
    {
      foreach (DataGridViewColumn gridColumn in this.dataGridView1.Columns)
      {
        if (gridColumn.Visible && this._gridSettings.ColumnsSettings[gridColumn.Index].Mutable)
        {
          row[gridColumn.Name] = DBNull.Value;
        }
      }
    }

    /// <summary>
    /// Clears the tool strip menu item click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ClearToolStripMenuItemClick(object sender, EventArgs e)
    {
      if (this.dataGridView1.SelectedRows.Count > 0)
      {
        this.ProcessDeleteAction(this._gridSettings.GeneralSetting.DeleteAction);
      }
    }

    /// <summary>
    /// Event to invoke row added event.
    /// </summary>
    /// <param name="value">Value that needs to be passed on to the presenter.</param>
    public void InvokeRowAdded(object value)
    {
      if (this.OnRowAdded != null)
      {
        this.OnRowAdded(this, new CustomDataEventArgs(value));
      }
    }

    /// <summary>
    /// Even to invoke row deleted event.
    /// </summary>
    /// <param name="value">Value that needs to be passed on to the presenter.</param>
    public void InvokeRowDeleted(object value)
    {
      if (this.OnRowDeleted != null)
      {
        this.OnRowDeleted(this, new CustomDataEventArgs(value));
      }
    }

    /// <summary>
    /// Event to invoke column data changed.
    /// </summary>
    /// <param name="value">Value that needs to be passed on to the presenter.</param>
    public void InvokeColumnDataChanged(object value)
    {
      if (this.OnColumnDataChanged != null)
      {
        this.OnColumnDataChanged(this, new CustomDataEventArgs(value));
      }
    }

    /// <summary>
    /// The from lookup table.
    /// </summary>
    /// <param name="arg">
    /// The arg.
    /// </param>
    /// <returns>
    /// The red, green and blue components.
    /// </returns>
    private int[] FromLookupTable(string arg)
    {
      int r;
      int g;
      int b;
      switch (arg)
      {
        case "ZallanexDarkGray":
          r = 98;
          g = 100;
          b = 105;
          break;
        default:
          r = 98;
          g = 100;
          b = 105;
          break;
      }

      return new[] { r, g, b };
    }

    private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
    }
    private void dataGridView1_DragEnter(object sender, DragEventArgs e)
    {
      if (this.DragEnter != null)
      {
        this.DragEnter(sender, e);
      }
    }
    private void dataGridView1_DragDrop(object sender, DragEventArgs e)
    {
      if (this.DragDrop != null)
      {
        var clientPoint = this.dataGridView1.PointToClient(new Point(e.X, e.Y));
        var rowindex = this.dataGridView1.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
        if (rowindex < 0)
        {
          return;
        }

        var row = this.dataGridView1.Rows[rowindex];
        this.DragDrop(sender, e, row);
      }
    }

    private void dataGridView1_MouseMove(object sender, MouseEventArgs e)
    {
      if (this.CellMouseDown != null)
      {
        switch (e.Button)
        {
          case MouseButtons.Left:
            {
              this.CellMouseDown(this, new CellMouseDownEventArgs(this.dataGridView1.SelectedRows, 1));
            }
            break;
        }
      }
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      if (disposing)
      {
        foreach (var image in this._statusImages.Values)
        {
          image.Dispose();
        }

        this._statusImages.Clear();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
      this.dataGridView1 = new DataGridView();
      this.Column1 = new DataGridViewTextBoxColumn();
      this.Column2 = new DataGridViewTextBoxColumn();
      this.Column3 = new DataGridViewImageColumn();
      this.gridContextMenuStrip = new ContextMenuStrip(this.components);
      this.clearToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripMenuItem1 = new ToolStripSeparator();
      ((ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.gridContextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowDrop = true;
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.BackgroundColor = Color.White;
      this.dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.None;
      this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
      this.dataGridView1.ColumnHeadersHeight = 30;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
      this.dataGridView1.Dock = DockStyle.Fill;
      this.dataGridView1.Location = new Point(0, 0);
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = SystemColors.Control;
      dataGridViewCellStyle2.Font = new Font("Arial", 9F);
      dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle2.SelectionBackColor = Color.Transparent;
      dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
      this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dataGridView1.ScrollBars = ScrollBars.None;
      this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.ShowRowErrors = false;
      this.dataGridView1.Size = new Size(808, 466);
      this.dataGridView1.TabIndex = 2;
      this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
      this.dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.FlatGridCellFormatting);
      this.dataGridView1.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
      this.dataGridView1.DataError += new DataGridViewDataErrorEventHandler(this.FlatGridDataError);
      this.dataGridView1.SelectionChanged += new EventHandler(this.RowSelectionChanged);
      this.dataGridView1.DragDrop += new DragEventHandler(this.dataGridView1_DragDrop);
      this.dataGridView1.DragEnter += new DragEventHandler(this.dataGridView1_DragEnter);
      this.dataGridView1.KeyDown += new KeyEventHandler(this.DataGridViewKeyDown);
      this.dataGridView1.MouseClick += new MouseEventHandler(this.DataGridViewMouseClick);
      this.dataGridView1.MouseMove += new MouseEventHandler(this.dataGridView1_MouseMove);
      // 
      // Column1
      // 
      this.Column1.DividerWidth = 1;

      this.Column1.HeaderText = "Column1";
      this.Column1.Name = "Column1";
      this.Column1.ReadOnly = true;
      // 
      // Column2
      // 
      this.Column2.DividerWidth = 1;
      this.Column2.HeaderText = "Column2";
      this.Column2.Name = "Column2";
      this.Column2.ReadOnly = true;
      // 
      // Column3
      // 
      this.Column3.HeaderText = "Column3";
      this.Column3.Name = "Column3";
      this.Column3.ReadOnly = true;
      // 
      // gridContextMenuStrip
      // 
      this.gridContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.clearToolStripMenuItem,
            this.toolStripMenuItem1});
      this.gridContextMenuStrip.Name = "gridContextMenuStrip";
      this.gridContextMenuStrip.Size = new Size(102, 32);
      this.gridContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ContextMenuItemClicked);
      // 
      // clearToolStripMenuItem
      // 
      this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
      this.clearToolStripMenuItem.Size = new Size(101, 22);
      this.clearToolStripMenuItem.Text = "&Clear";
      this.clearToolStripMenuItem.Click += new EventHandler(this.ClearToolStripMenuItemClick);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new Size(98, 6);
      // 
      // FlatGridPanel
      // 
      this.AutoScaleDimensions = new SizeF(7F, 15F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.dataGridView1);
      this.Name = "FlatGridPanel";
      this.PSBackColor.AttributeName = "";
      this.PSBackColor.AttributeType = "";
      this.PSBackColor.Operation = OperationValue.Replace;
      this.PSVisible.AttributeName = "";
      this.PSVisible.AttributeType = "";
      this.PSVisible.Operation = OperationValue.Replace;
      this.PSWidgetIdentifer.AttributeName = "";
      this.PSWidgetIdentifer.AttributeType = "";
      this.PSWidgetIdentifer.Operation = OperationValue.Replace;
      this.Size = new Size(808, 466);
      ((ISupportInitialize)(this.dataGridView1)).EndInit();
      this.gridContextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// The update grid data invoker.
    /// </summary>
    /// <param name="filterData">
    /// The filter data.
    /// </param>
    private delegate void UpdateGridDataInvoker(RowFilter filterData);

    /// <summary>
    /// The cell content clicked delegate.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    public delegate void CellContentClickedDelegate(object sender, DataGridViewCellEventArgs e);

    /// <summary>
    /// Event delegate for a row selection.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void RowSelected(object sender, RowSelectedEventArgs e);

    /// <summary>
    /// Event delegate for Enter Key press.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void EnterKeyDown(object sender, RowSelectedEventArgs e);

    /// <summary>
    /// Event delegate for Delete Key press.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void DeleteKeyDown(object sender, RowSelectedEventArgs e);

    /// <summary>
    /// The cell mouse down delegate.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    public delegate void CellMouseDownDelegate(object sender, CellMouseDownEventArgs e);

    /// <summary>
    /// The drag drop delegate.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    /// <param name="row">
    /// The row.
    /// </param>
    public delegate void DragDropDelegate(object sender, DragEventArgs e, DataGridViewRow row);

    /// <summary>
    /// The dra enter delegate.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    public delegate void DraEnterDelegate(object sender, DragEventArgs e);

    /// <summary>
    /// Event for grid context menu click.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void GridContextMenuSelected(object sender, ContextMenuItemClickedEventArgs e);

    /// <summary>
    /// Event for row added. 
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void RowAddedDelegate(object sender, CustomDataEventArgs e);

    /// <summary>
    /// Event for row deleted.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void RowDeletedDelegate(object sender, CustomDataEventArgs e);

    /// <summary>
    /// Event for column data changed.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ColumnDataChangedDelegate(object sender, CustomDataEventArgs e);
  }

  /// <summary>
  /// Row Selected Event Arguments
  /// </summary>
  public class RowSelectedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RowSelectedEventArgs"/> class.
    /// </summary>
    /// <param name="selectionData">Selected row data.</param>
    public RowSelectedEventArgs(DataGridViewSelectedRowCollection selectionData)
    {
      this.SelectionData = selectionData;
    }

    /// <summary>
    /// Selected Row Data
    /// </summary>
    public object SelectionData { get; set; }
  }
}
