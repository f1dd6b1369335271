/*
 * A checkbox grid cell that toggles only when the press and release both land on the check glyph,
 * not anywhere in the cell, and only when the CellElement in the cell's Tag is not read-only. A
 * mouse down or space key sets isInCustomizedEditing and asks the current cell for NotifyChanging.
 * A later mouse up on the glyph, or the base key handling, runs OnClickedCheckBox, which calls
 * NotifyChanged, repaints the glyph area and clears the flag. Losing focus while editing cancels
 * the edit.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Design;

using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    [Serializable()]
    public class CheckBoxCellModel : GridCheckBoxCellModel
    {
        /// <summary>
        /// Protected deserialization constructor used when the model is rebuilt from serialized
        /// data.
        /// </summary>
        protected CheckBoxCellModel( SerializationInfo info, StreamingContext context ) 
            : base( info, context )
        { }

        public CheckBoxCellModel( GridModel grid ) : base( grid ) { }

        public override GridCellRendererBase CreateRenderer( GridControlBase control ) { return new CheckBoxCellRenderer( control, this ); }
    }

    /// <summary>
    /// 与CheckBoxCellModel搭配使用的Cell Renderer.
    /// </summary>
    sealed class CheckBoxCellRenderer : GridCheckBoxCellRenderer
    {
        /// <summary>
        /// True between a successful press (mouse down on the glyph or space) and the toggle.
        /// OnMouseUp toggles only while it is set; a failed NotifyChanging clears it.
        /// </summary>
        bool isInCustomizedEditing = false;
        /// <summary>
        /// Captured at mouse down for the repaint after the toggle. A space-key toggle reuses the
        /// last mouse-down value, or Empty if there was none.
        /// </summary>
        Rectangle cachedCheckerBoundsInEditing = Rectangle.Empty;

        public CheckBoxCellRenderer( GridControlBase grid, GridCellModelBase cellModel )
            : base( grid, cellModel )
        { }

        protected override void OnInitialize( int rowIndex, int colIndex )
        {
            // Unhooking before base initialization and hooking again afterwards keeps exactly one
            // LostFocus handler on the editor control across repeated initializations.
            if  ( this.Control != null ) { this.Control.LostFocus -= new EventHandler( OnLostFocus ); }

            base.OnInitialize( rowIndex, colIndex );
            if ( this.Control != null ) { this.Control.LostFocus += new EventHandler( OnLostFocus ); }
        }

        private void OnLostFocus( object sender, EventArgs e )
        {
            // Focus leaving the editor mid-edit cancels the pending change.
            if ( IsEditing == true && this.Grid.CurrentCell != null )
                this.Grid.CurrentCell.CancelEdit(); 
        }

        public override bool ProcessMouseWheel( MouseEventArgs e )
        {
            base.ProcessMouseWheel( e );

            //process the grid as readOnly
            return true;
        }

        protected override void OnClickedCheckBox()
        {
            base.OnClickedCheckBox();

            // Completes the NotifyChanging issued in OnKeyPress or OnMouseDown, after the base has
            // flipped the value.
            this.CurrentCell.NotifyChanged();

            this.Grid.Invalidate( this.cachedCheckerBoundsInEditing );

            this.isInCustomizedEditing = false;
        }

        protected override void DrawCellAppearance( Graphics g, Rectangle rect, GridStyleInfo style )
        {
            base.DrawCellAppearance ( g, rect, style );

            // Set after the base has drawn the appearance, so the centering affects only what
            // reads this style object later.
            style.HorizontalAlignment = GridHorizontalAlignment.Center;
        }

        /// <summary>
        /// Only an unhandled space on an editable cell can start editing. Any other key, or a
        /// refused NotifyChanging, is marked handled and never reaches the base; for example,
        /// pressing 'a' does nothing.
        /// </summary>
        protected override void OnKeyPress( KeyPressEventArgs e )
        {
            bool enterEditingMode = false;

            if  ( e.Handled == false && e.KeyChar == ' ' && this.IsCurrentCellElementInReadOnly == false )
            {
                this.isInCustomizedEditing = true;
                enterEditingMode = this.CurrentCell.NotifyChanging();
            }

            if  ( enterEditingMode == true )
                base.OnKeyPress( e );
            else
            {
                e.Handled = true;
                this.isInCustomizedEditing = false;//如果没有成功进入编辑模式，那么这个标志位被要求为false.
            }
        }

        /// <summary>
        /// A press outside the glyph never reaches the base handler, so the cell does not start a
        /// toggle.
        /// </summary>
        protected override void OnMouseDown( int rowIndex, int colIndex, MouseEventArgs e )
        {
            // Grid Object 使用的语义是 Mouse left button was pressed while having the mouse cursor over this cell.
            // 而我们选择的是 Mouse left button was pressed while having the mouse cursor over the checkbox.
            // 为此我们提供了this.IsInCustomizedEditing状态来辅助调用者区分 Mouse down 和 Mouse up 所具有的相同的含义。

            bool enterEditingMode = false;

            Rectangle cachedCheckerBounds = GetCachedCheckerBounds( rowIndex, colIndex );
            if ( cachedCheckerBounds.Contains( new Point(e.X, e.Y) ) == true )
            {
                // The current cell is moved first because the read-only check below reads the
                // current cell's position, not the pressed one.
                this.Grid.CurrentCell.MoveTo( rowIndex, colIndex, GridSetCurrentCellOptions.None );

                if ( this.IsCurrentCellElementInReadOnly == false )
                {
                    this.isInCustomizedEditing = true;
                    enterEditingMode = this.CurrentCell.NotifyChanging();
                    this.cachedCheckerBoundsInEditing = cachedCheckerBounds;
                }
            }

            if ( enterEditingMode == true )
                base.OnMouseDown( rowIndex, colIndex, e );
            else
            {
                this.isInCustomizedEditing = false;//如果没有成功进入编辑模式，那么这个标志位被要求为false.
            }
        }

        /// <summary>
        /// The release on the glyph toggles only if a matching press set isInCustomizedEditing. The
        /// base OnMouseUp is not called.
        /// </summary>
        protected override void OnMouseUp( int rowIndex, int colIndex, MouseEventArgs e )
        {
            Rectangle cachedCheckerBounds = GetCachedCheckerBounds( rowIndex, colIndex );
            if ( cachedCheckerBounds.Contains( new Point(e.X, e.Y) ) == true )
            {
                // Mouse up without mouse down :(
                // For not affecting the success of checker clicking.
                this.SetCellScope( rowIndex, colIndex, false );

                // Moving the current cell again makes the read-only check below refer to the
                // released cell.
                this.Grid.CurrentCell.MoveTo( rowIndex, colIndex, GridSetCurrentCellOptions.None );

                if( this.IsCurrentCellElementInReadOnly == false && this.isInCustomizedEditing == true )
                    this.OnClickedCheckBox();
            }

            // A double click (Clicks of 2 or more) raises no Click event.
            if ( e.Clicks < 2 ) { this.RaiseClick( rowIndex, colIndex, e ); }
            this.SetCellScope( rowIndex, colIndex, false );
        }

        /// <summary>
        /// Customized editing status.
        /// </summary>
        public bool IsInCustomizedEditing { get { return this.isInCustomizedEditing; } }

        /// <summary>
        /// A null Tag counts as editable. A Tag of another type makes the cast throw an
        /// InvalidCastException.
        /// </summary>
        private bool IsCellElementInReadOnly( int rowIndex, int ColIndex )
        {
            bool result = false;

            CellElement element = (CellElement)this.Grid.Model[rowIndex, ColIndex].Tag;

            if ( element != null )
                result = element.IsReadOnly;      

            return result;
        }

        /// <summary>
        /// Reads the current cell, so callers must move the current cell before using it for a
        /// clicked cell.
        /// </summary>
        private bool IsCurrentCellElementInReadOnly
        {
            get 
            {
                return IsCellElementInReadOnly( this.Grid.CurrentCell.RowIndex, this.Grid.CurrentCell.ColIndex );
            }
        }
    }
}
