/*
 * A column header cell with a filter icon that opens a drop-down list for equality filtering.
 * OnDraw records the icon rectangle of the hovered header column, and Grid_CellClick hit-tests
 * clicks against it. A hit fills a shared ListBox with "<...>" plus either the column's active
 * filter value or its distinct non-empty values from FilterHeaderSetting.ParentDataTable.
 * list_Click turns the choice into an Equals record filter on the parent BaseGridDescriptor, or
 * removes the filter when "<...>" is chosen. m_AddFilterColumnCollection tracks which columns are
 * filtered and with what, and it drives both the icon image and the list contents.
 */
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Syncfusion.Diagnostics;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    // 这里更喜欢使用 Cell[?].Tag 来实现这个功能，但是 Syncfusion 的版本不支持这种实现.

    sealed class GridFilterHeaderCellModel : GridTableColumnHeaderCellModel
    {
        private GridGroupingControl m_gridControl;
        private BaseGridDescriptor m_gridDescriptor;
        private FilterHeaderSetting m_filterHeaderSetting;

        /// <summary>
        /// Keeps the owning grouping control, the descriptor whose record filters are edited, and
        /// the icons and source table used by the renderer.
        /// </summary>
        public GridFilterHeaderCellModel( GridModel gridModel, GridGroupingControl gridControl, BaseGridDescriptor gridDescriptor, FilterHeaderSetting filterHeaderSetting) : base( gridModel )
        { 
            this.m_gridControl = gridControl;
            this.m_gridDescriptor = gridDescriptor;
            this.m_filterHeaderSetting = filterHeaderSetting;
        }

        public override GridCellRendererBase CreateRenderer( GridControlBase control )
        { return new GridFilterHeaderCellRenderer( control, this ); }


        public FilterHeaderSetting FilterHeaderSetting { get { return this.m_filterHeaderSetting; } }
        public GridGroupingControl ParentGridControl { get { return this.m_gridControl; } }
        public BaseGridDescriptor ParentGridDescriptor { get { return this.m_gridDescriptor; } }
    }

    sealed class GridFilterHeaderCellRenderer : GridTableColumnHeaderCellRenderer
    {
        /// <summary>
        /// Icon rectangle in grid client coordinates, written by OnDraw only for the hovered column
        /// and read by Grid_CellClick.
        /// </summary>
        private Rectangle m_filterRect = Rectangle.Empty;
        private bool m_isMouseOver = false;
        /// <summary>
        /// Column under the mouse; OnDraw compares it with the column being drawn to decide where
        /// hover effects go.
        /// </summary>
        private int m_colIndex = -1;
        /// <summary>
        /// One popup list shared by every header column drawn by this renderer.
        /// </summary>
        private ListBox m_listBox;
        private string m_CurrentColumnName = string.Empty;
        private GridFilterHeaderCellModel m_cellModel;

        /// <summary>
        /// Key is a column name and value is the string form of its filter value. Presence of a key
        /// means the column has an active filter.
        /// </summary>
        private Dictionary<string, string> m_AddFilterColumnCollection = null;

        public GridFilterHeaderCellRenderer( GridControlBase grid, GridFilterHeaderCellModel cellModel )
            : base( grid, cellModel )
        {
            this.m_listBox = new ListBox();
            this.m_listBox.Hide();
            this.m_AddFilterColumnCollection = new Dictionary<string, string>();
            this.m_cellModel = cellModel;

            this.m_cellModel.ParentGridControl.Controls.Add( this.m_listBox );
            // Child index 0 puts the list at the front of the parent's z-order, so it shows above
            // the grid.
            this.m_cellModel.ParentGridControl.Controls.SetChildIndex( this.m_listBox, 0 );

            // Hooked on both the table control and this grid so that activating a cell in either
            // one closes the popup.
            this.m_cellModel.ParentGridControl.TableControl.CurrentCellActivating += new GridCurrentCellActivatingEventHandler( this.Grid_CurrentCellActivating );
            Grid.CurrentCellActivating += new GridCurrentCellActivatingEventHandler( this.Grid_CurrentCellActivating );
            Grid.CellClick += new GridCellClickEventHandler(Grid_CellClick); 
        }

        /// <summary>
        /// The finalizer detaches the same three handlers attached in the constructor.
        /// </summary>
        ~GridFilterHeaderCellRenderer()
        {
            this.m_cellModel.ParentGridControl.TableControl.CurrentCellActivating -= new GridCurrentCellActivatingEventHandler( this.Grid_CurrentCellActivating );
            Grid.CurrentCellActivating -= new GridCurrentCellActivatingEventHandler(this.Grid_CurrentCellActivating);
            Grid.CellClick -= new GridCellClickEventHandler(Grid_CellClick); 
        }

        protected override void OnMouseHoverEnter( int rowIndex, int colIndex )
        {
            this.m_isMouseOver = true;
            this.m_colIndex = colIndex;
            // The whole header row is invalidated so each column's icon is redrawn for the new
            // hover state.
            this.Grid.InvalidateRange( GridRangeInfo.Row( rowIndex ) );

            //更加正确的方式获得鼠标悬停事件
            //这个不会影响编辑模式下右键菜单不弹出
            this.Grid.Focus();

            base.OnMouseHoverEnter( rowIndex, colIndex );
        }

        protected override void OnMouseHover( int rowIndex, int colIndex, MouseEventArgs e )
        {
            this.m_colIndex = colIndex;
            this.Grid.InvalidateRange( GridRangeInfo.Row( rowIndex ) );
            base.OnMouseHover( rowIndex, colIndex, e );
        }

        protected override void OnMouseHoverLeave( int rowIndex, int colIndex, EventArgs e )
        {
            this.m_isMouseOver = false;
            this.m_colIndex = colIndex;
            this.Grid.InvalidateRange( GridRangeInfo.Row( rowIndex ) );
            base.OnMouseHoverLeave( rowIndex, colIndex, e );
        }

        /// <summary>
        /// Example with clientRectangle (100,0,80,20) and a 16x16 icon: X = 102, Y = -2 + (20 - 8)
        /// / 2 = 4, and the offset makes it (103,4,16,16). Because 80 &gt; 32 the icon is drawn; a
        /// column 32 or fewer pixels wide shows no icon.
        /// </summary>
        protected override void OnDraw( Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style )
        {
            base.OnDraw( g, clientRectangle, rowIndex, colIndex, style );
            Image activeImage = this.m_cellModel.FilterHeaderSetting.ActiveImage;
            Image inactiveImage = this.m_cellModel.FilterHeaderSetting.InactiveImage;
            
            //控制筛选按钮图标的位置
            Rectangle filterRect = new Rectangle(clientRectangle.X + 2, clientRectangle.Y - 2 + (clientRectangle.Height - activeImage.Height / 2) / 2, activeImage.Width, activeImage.Height);

            filterRect.Offset( 1, 0 );
            if ( clientRectangle.Width > (activeImage.Width * 2) )
            {
                GridTableCellStyleInfo info = style as GridTableCellStyleInfo;
                //绘制筛选小图标
                if ( this.m_isMouseOver && this.m_colIndex == colIndex)
                {
                    //鼠标悬停在筛选小图标上的效果
                    Point pos = Cursor.Position;
                    // The screen cursor position is converted to grid client coordinates; the
                    // highlight appears only while it is over the icon itself.
                    if ( filterRect.IntersectsWith( new Rectangle( this.Grid.PointToClient( pos ), Size.Empty ) ) )
                    {
                        Color highlightColor = Color.FromArgb( 128, SystemColors.ButtonHighlight );
                        Color shadowColor = Color.FromArgb( 128, SystemColors.ButtonShadow );

                        Brush activeFilterImgHeaderBackColorBrush = new SolidBrush( highlightColor );
                        Pen activeFilterImgHeaderBackShadowPen = new Pen( shadowColor );

                        // The same size as the icon shifted up and left by one pixel. The polygon
                        // cuts each corner by 2 pixels to give a rounded frame.
                        Rectangle rect2 = Rectangle.FromLTRB( filterRect.Left - 1, filterRect.Top - 1, filterRect.Right - 1, filterRect.Bottom - 1 );
                        Point[] polygon = new Point[] {
                            new Point( rect2.Left, rect2.Top + 2 ), new Point( rect2.Left + 2, rect2.Top ), 
                            new Point( rect2.Right - 2, rect2.Top ), new Point( rect2.Right, rect2.Top + 2 ),
                            new Point( rect2.Right, rect2.Bottom - 2 ), new Point( rect2.Right - 2, rect2.Bottom), 
                            new Point( rect2.Left + 2, rect2.Bottom ), new Point( rect2.Left, rect2.Bottom - 2 )};

                        g.FillPolygon( activeFilterImgHeaderBackColorBrush, polygon );
                        g.DrawPolygon( activeFilterImgHeaderBackShadowPen, polygon );
                    }

                    //绘制小图标位置和大小
                    this.m_filterRect = filterRect;
                    // In the hovered column, filtered columns show the active icon and others show
                    // the inactive one.
                    if ( info.TableCellIdentity.Column != null && this.m_AddFilterColumnCollection.ContainsKey( info.TableCellIdentity.Column.Name ))
                    {
                        g.DrawImage( activeImage, filterRect );
                    }
                    else
                    {
                        g.DrawImage( inactiveImage, filterRect );
                    }
                }
                else if (info.TableCellIdentity.Column != null && this.m_AddFilterColumnCollection.ContainsKey( info.TableCellIdentity.Column.Name ))
                {
                    g.DrawImage( activeImage, filterRect );
                }
            }
            //鼠标停留的列虽然过小，也会因为鼠标的悬停，设置矩形框的信息
            else if (this.m_isMouseOver && this.m_colIndex == colIndex)
            {
                // The rectangle is still recorded for a narrow hovered column, so clicking where
                // the icon would be still opens the list.
                this.m_filterRect = filterRect;

            }
        }

        void list_Click( object sender, EventArgs e )
        {
            // The list closes on every click, even when nothing is selected.
            this.m_listBox.Hide();
            if ( this.m_listBox.SelectedItem != null )
            {
                //取消筛选
                if ( this.m_listBox.SelectedItem.ToString() == "<...>" )
                {
                    // Choosing "<...>" on an unfiltered column changes nothing apart from the
                    // refresh below.
                    if ( this.m_AddFilterColumnCollection.ContainsKey( this.m_CurrentColumnName ) == true )
                    {
                        this.m_AddFilterColumnCollection.Remove( this.m_CurrentColumnName );

                        //移掉某列的筛选
                        RecordFilterDescriptorCollection recordFilters = this.m_cellModel.ParentGridDescriptor.GetRecordFilters();
                        recordFilters.Remove( this.m_CurrentColumnName );
                        this.m_cellModel.ParentGridDescriptor.SetRecordFilters( recordFilters );
                    }
                }
                //筛选
                else if ( this.m_AddFilterColumnCollection.ContainsKey( this.m_CurrentColumnName ) == false )
                {
                    RecordFilterDescriptorCollection recordFilters;
                    this.m_AddFilterColumnCollection.Add( this.m_CurrentColumnName, this.m_listBox.SelectedItem.ToString() );

                    recordFilters = this.m_cellModel.ParentGridDescriptor.GetRecordFilters();
                    // The filter compares against the selected item object as read from the
                    // DataRow, while the dictionary keeps only its string form.
                    recordFilters.Add( this.m_CurrentColumnName, FilterCompareOperator.Equals, this.m_listBox.SelectedItem );
                    this.m_cellModel.ParentGridDescriptor.SetRecordFilters( recordFilters );
                }
                this.Grid.Refresh();
                this.Grid.Focus();
            }
        }

        private void Grid_CurrentCellActivating( object sender, GridCurrentCellActivatingEventArgs e )
        {
            this.m_listBox.Hide();
        }

        private void Grid_CellClick( object sender, GridCellClickEventArgs e )
        {
            // Any grid click closes the popup; only a click on the recorded icon rectangle reopens
            // it.
            this.m_listBox.Hide();
            if ( this.m_filterRect.IntersectsWith( new Rectangle( e.MouseEventArgs.X, e.MouseEventArgs.Y, 0, 0 ) ) == true )
            {
                this.m_listBox.DataSource = null;
                GridTableControl tableControl = this.Grid as GridTableControl;
                Image activeImage = this.m_cellModel.FilterHeaderSetting.ActiveImage;
                SizeF size = SizeF.Empty;
                this.m_listBox.BackColor = this.m_cellModel.ParentGridControl.BackColor;
                this.m_listBox.ForeColor = this.m_cellModel.ParentGridControl.ForeColor;
                this.m_listBox.Font = this.m_cellModel.ParentGridControl.Font;
                this.m_listBox.BorderStyle = BorderStyle.Fixed3D;
                using ( Graphics graphics = this.m_listBox.CreateGraphics() )
                {
                    this.m_listBox.Items.Clear();

                    DataTable parentDataTable = this.m_cellModel.FilterHeaderSetting.ParentDataTable;
                    // The grid column index is shifted down by one to index the visible columns.
                    this.m_CurrentColumnName = tableControl.TableDescriptor.VisibleColumns[e.ColIndex - 1].Name;
                    SizeF sizeF = graphics.MeasureString( "<...>", this.m_listBox.Font );

                    /*如果在m_listBox中有<...>项，就说明是要取消筛选，否则是正
                     * 常的筛选*/
                    this.m_listBox.Items.Add( "<...>" );

                    // A filtered column offers only its current value as the alternative to
                    // clearing.
                    if (this.m_AddFilterColumnCollection.ContainsKey( this.m_CurrentColumnName ) )
                    {
                        string str = this.m_AddFilterColumnCollection[this.m_CurrentColumnName];
                        SizeF sizeF2 = graphics.MeasureString( str, m_listBox.Font );
                        if ( sizeF.Width < sizeF2.Width )
                        {
                            sizeF = sizeF2;
                        }
                        m_listBox.Items.Add( str );
                    }
                    else 
                    {
                        foreach ( DataRow row in parentDataTable.Rows )
                        {
                            string str_ColValue = null;             //当前列单元格的值。

                            object objFeildValue = row[this.m_CurrentColumnName];
                            if ( objFeildValue != null )
                            {
                                str_ColValue = objFeildValue.ToString();
                            }

                            // Empty values are skipped, and Items.Contains compares objects, so
                            // each distinct value is listed once. The loop tracks the widest text
                            // to size the list.
                            if ( !string.IsNullOrEmpty( str_ColValue ) && !this.m_listBox.Items.Contains( objFeildValue ) )
                            {
                                SizeF sizeF2 = graphics.MeasureString( str_ColValue, m_listBox.Font );
                                if ( sizeF.Width < sizeF2.Width )
                                {
                                    sizeF = sizeF2;
                                }
                                m_listBox.Items.Add( row[this.m_CurrentColumnName] );
                            }
                        }
                    }
        
                    // Width is the widest text plus the font size in points, and height fits five
                    // rows. For example, a 60-pixel widest text, a 9-point font and a 15-pixel row
                    // give 69 by 75.
                    size = new SizeF( sizeF.Width + this.m_listBox.Font.SizeInPoints, sizeF.Height * 5f );
                    if ( m_listBox.Items.Count > 5 )
                    {
                        // With more than five entries a scroll bar appears, so its width is added.
                        size.Width = size.Width + ( new VScrollBar() ).Width;
                    }
                }
                // The list opens half an icon below and to the right of the click point.
                this.m_listBox.Location = new Point( e.MouseEventArgs.X + activeImage.Width / 2, e.MouseEventArgs.Y + activeImage.Height / 2);
                this.m_listBox.Size = new Size( unchecked( (int)size.Width ), unchecked( (int)size.Height ) );

                if ( this.m_listBox.Right > this.m_listBox.Parent.ClientRectangle.Right )
                {
                    // Example: with the parent's right edge at 300, a list at X 250 and 100 wide
                    // overflows by 50; since 250 > 50 it moves to X 200. When the overflow is
                    // larger than X, the list is pinned to X 0.
                    if ( this.m_listBox.Location.X > this.m_listBox.Right - this.m_listBox.Parent.ClientRectangle.Right )
                    {
                        this.m_listBox.Location = new Point( this.m_listBox.Location.X - ( this.m_listBox.Right - this.m_listBox.Parent.ClientRectangle.Right ), this.m_listBox.Location.Y );
                    }
                    else
                    {
                        this.m_listBox.Location = new Point( 0, this.m_listBox.Location.Y );
                    }
                }
                this.m_listBox.Show();
                // Removing and then adding keeps a single Click handler on the shared list across
                // repeated openings.
                this.m_listBox.Click -= new EventHandler( this.list_Click );
                this.m_listBox.Click += new EventHandler( this.list_Click );
                // Cancelling stops the grid's default handling of a click on the filter icon.
                e.Cancel = true;
                
            }
        }
    }
}
