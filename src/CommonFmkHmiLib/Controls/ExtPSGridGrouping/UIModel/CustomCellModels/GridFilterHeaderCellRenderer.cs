/*
 * Draws a filter image in each column header cell and turns a click on that image into a pop-up
 * list of values that filters the grid. The hover overrides record which header column holds the
 * mouse and repaint the row. OnDraw then draws the image and stores its rectangle in m_filterRect,
 * which Grid_CellClick later tests the click point against. Grid_CellClick fills the shared
 * ListBox from the ParentDataTable column and remembers the column name. list_Click reads that
 * name and adds or removes an Equals record filter on the grid descriptor, tracking active filters
 * in m_AddFilterColumnCollection. Because of this shared state, OnDraw must have run for the
 * hovered header before a click can open the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    /// <summary>
    /// Provides custom rendering for the GridFilterHeaderCellModel
    /// </summary>
    internal sealed class GridFilterHeaderCellRenderer : GridTableColumnHeaderCellRenderer
    {
        /// <summary>
        /// Together with m_colIndex, this decides which header cell OnDraw paints in its hover
        /// state.
        /// </summary>
        private bool                                m_isMouseOver;
        /// <summary>
        /// One ListBox is created per renderer and reused for every pop-up; its items are rebuilt
        /// on each click.
        /// </summary>
        private ListBox                             m_listBox;
        private GridFilterHeaderCellModel           m_cellModel;
        /// <summary>
        /// Maps a column name to the string of its selected filter value. A key's presence marks
        /// the column as filtered, and a column holds at most one value.
        /// </summary>
        private Dictionary<string, string>          m_AddFilterColumnCollection;
        /// <summary>
        /// Holds the image rectangle of the hovered header, in grid client coordinates, as last set
        /// by OnDraw. It stays Empty until then, so Grid_CellClick cannot match a click before
        /// that.
        /// </summary>
        private Rectangle                           m_filterRect                    = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Holds the hovered column index; -1 until a hover event arrives.
        /// </summary>
        private int                                 m_colIndex                      = -1;
        /// <summary>
        /// Set by Grid_CellClick when the list opens and read by list_Click when a value is chosen.
        /// </summary>
        private string                              m_CurrentColumnName             = string.Empty;

        public GridFilterHeaderCellRenderer(
            // Grid Control
            GridControlBase       grid, 
            // The cell model to use
            GridFilterHeaderCellModel cellModel)
            : base(grid, cellModel)
        {
            // Stays hidden until a click lands on a filter image.
            m_listBox                       = new ListBox();
            m_listBox.Hide();

            m_AddFilterColumnCollection     = new Dictionary<string, string>();
            m_cellModel                     = cellModel;

            m_cellModel.ParentGridControl.Controls.Add(m_listBox);
            // Child index 0 puts the list box at the top of the parent's z-order, so it paints
            // above the grid.
            m_cellModel.ParentGridControl.Controls.SetChildIndex(m_listBox, 0);

            // Hiding on CurrentCellActivating from both the table control and Grid closes the
            // pop-up whenever another cell becomes current.
            m_cellModel.ParentGridControl.TableControl.CurrentCellActivating += Grid_CurrentCellActivating;
            Grid.CurrentCellActivating                                       += Grid_CurrentCellActivating;
            Grid.CellClick                                                   += Grid_CellClick;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="GridFilterHeaderCellRenderer"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">Set to true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
        protected override void Dispose(bool disposing)
        {
            // Removes the same three handlers the constructor attached.
            m_cellModel.ParentGridControl.TableControl.CurrentCellActivating    -= Grid_CurrentCellActivating;
            Grid.CurrentCellActivating                                          -= Grid_CurrentCellActivating;
            Grid.CellClick                                                      -= Grid_CellClick;
            base.Dispose(disposing);
        }
        
 		/// <summary>
        /// Called when Mouse Hover Enter.
        /// </summary>
        /// <param name="rowIndex">The row Index</param>
        /// <param name="colIndex">The column Index</param>
        protected override void OnMouseHoverEnter(int rowIndex, int colIndex)
        {
            m_isMouseOver                   = true;
            m_colIndex                      = colIndex;
            // Invalidating the whole header row makes OnDraw repaint every header with the new
            // hover state.
            Grid.InvalidateRange(GridRangeInfo.Row(rowIndex));
            Grid.Focus();
            base.OnMouseHoverEnter(rowIndex, colIndex);
        }

        /// <summary>
        /// Called when Mouse Hover.
        /// </summary>
        /// <param name="rowIndex">The row Index</param>
        /// <param name="colIndex">The column Index</param>
        /// <param name="e">MouseEventArgs Parameter</param>
        protected override void OnMouseHover(int rowIndex, int colIndex, MouseEventArgs e)
        {
            m_colIndex                      = colIndex;
            // Repainting on every move lets the highlight appear and disappear as the cursor
            // crosses the image rectangle inside the cell.
            Grid.InvalidateRange(GridRangeInfo.Row(rowIndex));
            base.OnMouseHover(rowIndex, colIndex, e);
        }
        
        /// <summary>
        /// Called when Mouse Hover Leave
        /// </summary>
        /// <param name="rowIndex">The row Index</param>
        /// <param name="colIndex">The column Index</param>
        /// <param name="e">EventArgs Parameter</param>
        protected override void OnMouseHoverLeave(int rowIndex, int colIndex, EventArgs e)
        {
            m_isMouseOver                   = false;
            // m_colIndex is kept after leaving; clearing m_isMouseOver alone stops the hover
            // drawing.
            m_colIndex                      = colIndex;
            Grid.InvalidateRange(GridRangeInfo.Row(rowIndex));
            base.OnMouseHoverLeave(rowIndex, colIndex, e);
        }
        
        /// <summary>
        /// On Draw
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="clientRectangle">Rectangle</param>
        /// <param name="rowIndex">The row Index</param>
        /// <param name="colIndex">The column Index</param>
        /// <param name="style">The style of the cell</param>
        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {                        
            // The base header is drawn first, so the filter image is painted over it.
            base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);

            Image imageActive               = m_cellModel.FilterHeaderSetting.ActiveImage;
            Image imageInactive             = m_cellModel.FilterHeaderSetting.InactiveImage;

            // image draw
            Rectangle imageRect             = new Rectangle( clientRectangle.X + 2, clientRectangle.Y - 2 + (clientRectangle.Height - (imageActive.Height / 2)) / 2, imageActive.Width, imageActive.Height);
            // The image sits at left + 3 and top - 2 + (height - imageHeight/2)/2. For example, a
            // 20 px high cell with a 16x16 image gives a top of top - 2 + 6 = top + 4.
            imageRect.Offset(1, 0);

            // The image is drawn only when the cell is wider than twice the image. A 16 px image
            // needs a cell wider than 32 px.
            if (clientRectangle.Width > imageActive.Width * 2)
            {
                GridTableCellStyleInfo gridTableCellStyleInfo   = style as GridTableCellStyleInfo;

                if (m_isMouseOver && m_colIndex == colIndex)
                {
                    Point pt                = Cursor.Position;

                    // Cursor.Position is in screen coordinates, so it is converted to grid client
                    // coordinates before the test. A zero-size rectangle makes IntersectsWith a
                    // point test that excludes the left and top edges.
                    if (imageRect.IntersectsWith(new System.Drawing.Rectangle(Grid.PointToClient(pt), Size.Empty)))
                    {
                        int alpha                   = 128;                
                        Color backgroundColor       = System.Drawing.Color.FromArgb(alpha, System.Drawing.SystemColors.ButtonHighlight);
                        Color shadowColor           = System.Drawing.Color.FromArgb(alpha, System.Drawing.SystemColors.ButtonShadow);

                        Brush brush                 = new SolidBrush(backgroundColor);
                        Pen pen                     = new Pen(shadowColor);

                        // Moves the image rectangle up and left by one pixel. It then builds an
                        // octagon with 2 px cut corners, filled and outlined at alpha 128 of 255.
                        Rectangle rect              = Rectangle.FromLTRB(imageRect.Left - 1, imageRect.Top - 1, imageRect.Right - 1, imageRect.Bottom - 1);
                        Point[] points              = new Point[] {
                              new Point(rect.Left,     rect.Top + 2),
                              new Point(rect.Left + 2, rect.Top),
                              new Point(rect.Right -2, rect.Top),
                              new Point(rect.Right,    rect.Top+2),
                              new Point(rect.Right,    rect.Bottom-2),
                              new Point(rect.Right -2, rect.Bottom),
                              new Point(rect.Left + 2, rect.Bottom),
                              new Point(rect.Left,     rect.Bottom - 2)
                          };

                        g.FillPolygon(brush, points);
                        g.DrawPolygon(pen, points); 
                    }

                    // Only the hovered column records its rectangle, so a later click is tested
                    // against that header alone.
                    m_filterRect        = imageRect;

                    // A filtered column shows the active image. An unfiltered column shows the
                    // inactive image only while hovered, and no image otherwise.
                    if (gridTableCellStyleInfo.TableCellIdentity.Column != null && m_AddFilterColumnCollection.ContainsKey(gridTableCellStyleInfo.TableCellIdentity.Column.Name))
                    {
                        g.DrawImage(imageActive, imageRect);
                        return;
                    }

                    g.DrawImage(imageInactive, imageRect);
                    return;
                }
                else
                {
                    if (gridTableCellStyleInfo.TableCellIdentity.Column != null && m_AddFilterColumnCollection.ContainsKey(gridTableCellStyleInfo.TableCellIdentity.Column.Name))
                    {
                        g.DrawImage(imageActive, imageRect);
                        return;
                    }
                }
            }

            else
            {
                // In a cell too narrow for the image, nothing is drawn, but the hovered cell's
                // rectangle is still stored for the click test.
                if (m_isMouseOver && m_colIndex == colIndex)
                {
                    m_filterRect        = imageRect;
                }
            }
        }

        private void list_Click(object sender, EventArgs e)
        {
            // The list closes on any click, including a click with no selected item.
            m_listBox.Hide();

            var selectedValue               = m_listBox.SelectedItem;
            if (selectedValue != null)
            {
                // The "<...>" entry clears the current column's filter from both the dictionary
                // and the descriptor's record filters.
                if (selectedValue.ToString() == "<...>")
                {
                    if (m_AddFilterColumnCollection.ContainsKey(m_CurrentColumnName))
                    {
                        m_AddFilterColumnCollection.Remove(m_CurrentColumnName);

                        // The filter collection is read, changed and written back through
                        // SetRecordFilters.
                        RecordFilterDescriptorCollection    coll    = m_cellModel.ParentGridDescriptor.GetRecordFilters();
                        coll.Remove(m_CurrentColumnName);
                        m_cellModel.ParentGridDescriptor.SetRecordFilters(coll);
                    }
                }
                else
                {
                    // A filtered column's list offers only "<...>" and its current value, so
                    // choosing that value again leaves the filter unchanged.
                    if (!m_AddFilterColumnCollection.ContainsKey(m_CurrentColumnName))
                    {
                        m_AddFilterColumnCollection.Add(m_CurrentColumnName, selectedValue.ToString());

                        RecordFilterDescriptorCollection    coll    = m_cellModel.ParentGridDescriptor.GetRecordFilters();
                        // The filter compares against the selected item object, which is the raw
                        // cell value, while the dictionary keeps its string form.
                        coll.Add(m_CurrentColumnName, FilterCompareOperator.Equals, selectedValue);
                        m_cellModel.ParentGridDescriptor.SetRecordFilters(coll);
                    }
                }

                // The refresh repaints the headers, so the column's image switches between active
                // and inactive.
                Grid.Refresh();
                Grid.Focus();
            }
        }

        private void Grid_CurrentCellActivating(object sender, GridCurrentCellActivatingEventArgs e)
        {
            m_listBox.Hide();
        }
        
        private void Grid_CellClick(object sender, GridCellClickEventArgs e)
        {
            m_listBox.Hide();

            // Uses the same zero-size point test as OnDraw, against the rectangle stored by the
            // last hovered draw.
            if (m_filterRect.IntersectsWith(new System.Drawing.Rectangle(e.MouseEventArgs.X, e.MouseEventArgs.Y, 0, 0)))
            {
                // WinForms refuses changes to Items while DataSource is set, so DataSource is
                // cleared first.
                m_listBox.DataSource                            = null;
                GridTableControl gridTableControl               = Grid as GridTableControl;
                Image imageActive                               = m_cellModel.FilterHeaderSetting.ActiveImage;
                SizeF sizeComboBox                              = SizeF.Empty;

                m_listBox.BackColor                             = m_cellModel.ParentGridControl.BackColor;
                m_listBox.ForeColor                             = m_cellModel.ParentGridControl.ForeColor;
                m_listBox.Font                                  = m_cellModel.ParentGridControl.Font;
                m_listBox.BorderStyle                           = BorderStyle.Fixed3D;    

                using (Graphics graphics = m_listBox.CreateGraphics())
                {
                    m_listBox.Items.Clear();

                    DataTable dataTable                         = m_cellModel.FilterHeaderSetting.ParentDataTable;
                    // The click's ColIndex is one higher than the VisibleColumns index. For
                    // example, grid column 3 maps to VisibleColumns[2].
                    m_CurrentColumnName                         = gridTableControl.TableDescriptor.VisibleColumns[e.ColIndex - 1].Name;

                    // sizeText tracks the widest entry, starting with "<...>", so the list can fit
                    // its longest text.
                    SizeF sizeText                              = graphics.MeasureString("<...>", m_listBox.Font);
                    m_listBox.Items.Add("<...>");

                    if (m_AddFilterColumnCollection.ContainsKey(m_CurrentColumnName))
                    {
                        string strAddedFilter                   = m_AddFilterColumnCollection[m_CurrentColumnName];
                        SizeF sizeFilter                        = graphics.MeasureString(strAddedFilter, m_listBox.Font);

                        if (sizeText.Width < sizeFilter.Width)
                        {
                            sizeText                            = sizeFilter;
                        }

                        m_listBox.Items.Add(strAddedFilter);
                    }
                    else
                    {
                        // An unfiltered column lists the distinct non-empty values from
                        // ParentDataTable.
                        foreach (DataRow row in dataTable.Rows)
                        {
                            string rowitem                          = null;

                            object itemValue                        = row[m_CurrentColumnName];
                            if (itemValue != null)
                            {
                                rowitem                             = itemValue.ToString();
                            }

                            // DBNull becomes an empty string and is skipped. Contains compares the
                            // boxed values, so rows holding 5, 5 and 7 add the items 5 and 7 once
                            // each.
                            if (!string.IsNullOrEmpty(rowitem) && !m_listBox.Items.Contains(itemValue))
                            {
                                SizeF sizeRow                       = graphics.MeasureString(rowitem, m_listBox.Font);

                                if (sizeText.Width < sizeRow.Width)
                                {
                                    sizeText                        = sizeRow;
                                }

                                m_listBox.Items.Add(row[m_CurrentColumnName]);
                            }
                        }
                    }

                    // The width is the widest text plus the font size in points as padding, and
                    // the height is five text lines. For example, 60 px of text in a 9 pt font
                    // gives a width of 69; a 14 px line height gives a height of 70.
                    sizeComboBox                                = new SizeF(sizeText.Width + m_listBox.Font.SizeInPoints, sizeText.Height * 5);

                    // More than five items, "<...>" included, need a scroll bar, so a vertical
                    // scroll bar's width is added.
                    if (m_listBox.Items.Count > 5)
                    {
                        sizeComboBox.Width                      = sizeComboBox.Width + (new VScrollBar().Width);
                    }
                }

                // The list opens half an image right of and below the click point.
                m_listBox.Location                              = new Point(e.MouseEventArgs.X + imageActive.Width / 2, e.MouseEventArgs.Y + imageActive.Height / 2);
                m_listBox.Size                                  = new Size((int)sizeComboBox.Width, (int)sizeComboBox.Height);

                // If the list overflows the parent's right edge, it is shifted left by the
                // overflow when there is room, otherwise pinned to x = 0. For example, a parent
                // right of 500 with list X 480 and Right 560 overflows by 60, giving a new X of
                // 420.
                if (m_listBox.Right > m_listBox.Parent.ClientRectangle.Right)
                {
                    if (m_listBox.Location.X > m_listBox.Right - m_listBox.Parent.ClientRectangle.Right)
                    {
                        m_listBox.Location                      = new Point(m_listBox.Location.X - (m_listBox.Right - m_listBox.Parent.ClientRectangle.Right), m_listBox.Location.Y);
                    }
                    else
                    {
                        m_listBox.Location                      = new Point(0, m_listBox.Location.Y);
                    }
                }

                m_listBox.Show();
                // Detaching before attaching keeps exactly one Click handler across repeated
                // pop-ups.
                m_listBox.Click                                 -= list_Click;
                m_listBox.Click                                 += list_Click;
                // Setting Cancel on the event args marks the click as consumed by the filter
                // pop-up.
                e.Cancel                                        = true;
            }
        }
    }
}
