/*
 * A numeric up-down grid cell: the model creates a renderer that puts two stacked arrow buttons
 * beside a text box and takes its edit text and step values from an ICellConversion object stored
 * in the cell style's Tag. OnInitialize picks up that object for the cell being set up, and
 * OnBeginEdit and OnButtonClicked then call into it. OnLayout carves the button strip out of the
 * text area and splits it into an upper and a lower half. ValidateString can reject any non-digit
 * before the base check runs.
 */
using ICellConversion = CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels.ICellConversion;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Syncfusion.Diagnostics;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    using System.Drawing;
    using System.Drawing.Design;

    /// <summary>
    /// Serializable model; the SerializationInfo constructor lets the grid rebuild it from
    /// serialized data.
    /// </summary>
    [Serializable()]
    sealed class NumericUpDownCellModel : GridNumericUpDownCellModel
    {
        public NumericUpDownCellModel( SerializationInfo info, StreamingContext context ) 
            : base( info, context )
        { }

        public NumericUpDownCellModel( GridModel grid ) : base( grid ) { }

        /// <summary>
        /// Each grid control gets its own renderer bound to this model.
        /// </summary>
        public override GridCellRendererBase CreateRenderer( GridControlBase control ) { return new NumericUpDownCellRenderer( control, this ); }
    }

    sealed class NumericUpDownCellRenderer : GridTextBoxCellRenderer
    {
        /// <summary>
        /// Registered first with AddButton, so it is button 0: the top half in OnLayout and the
        /// increment branch in OnButtonClicked.
        /// </summary>
        GridCellUpDownButton m_upArrowButton;
        GridCellUpDownButton m_downArrowButton;
        /// <summary>
        /// Set in OnInitialize from the cell's Tag; when the Tag is not an ICellConversion, the
        /// field keeps whatever it held before.
        /// </summary>
        ICellConversion m_cell;

        public NumericUpDownCellRenderer( GridControlBase grid, GridCellModelBase cellModel )
            : base( grid, cellModel )
        { 
            // The order of these two AddButton calls fixes the button indexes used by OnLayout and
            // OnButtonClicked.
            base.AddButton( m_upArrowButton = new GridCellUpDownButton( this, System.Windows.Forms.ScrollButton.Up ) );
            base.AddButton( m_downArrowButton = new GridCellUpDownButton( this, System.Windows.Forms.ScrollButton.Down ) );
        }

        protected override void OnInitialize( int rowIndex, int colIndex )
        {
            TextBox numericUpdown = base.Control;

            base.OnInitialize( rowIndex, colIndex );

            // The arrow areas are invalidated so the buttons repaint for the cell just
            // initialized.
            base.Grid.InternalInvalidate( this.m_upArrowButton.Bounds );
            base.Grid.InternalInvalidate( this.m_downArrowButton.Bounds );

            if (base.Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
            {
                m_cell = base.Grid.Model[rowIndex, colIndex].Tag as ICellConversion;
            }
            numericUpdown = base.Control;
        }

        public override bool ProcessMouseWheel( MouseEventArgs e )
        {
            //处理滚轮事件,使其不影响 选择列表的 选择项.
            base.ProcessMouseWheel( e );

            // Returning true, whatever the base did, reports the wheel event as consumed.
            return true;
        }
        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();

            //指定并修正 editing value.
            this.ControlText = m_cell.GetEditModeValueOfEditionAttribute() + " ";
            this.ControlText = this.ControlText.Substring( 0, this.ControlText.Length - 1 );
        }

       

        /// <summary>
        /// Example with innerBounds (0,0,100,20), a 16-pixel bar and left-aligned LTR text: the bar
        /// is (84,0,16,20), inflated to (84,1,16,18) and halved to height 9. The up button gets
        /// (84,1,16,9), the down button gets (84,10,16,9), and the text area is 84 wide.
        /// </summary>
        protected override Rectangle OnLayout( int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds )
        {
            if ( this.OnQueryShowButtons( rowIndex, colIndex, style ) )
            {
                int nButtonBarWidth = this.Model.ButtonBarSize.Width;

                Rectangle buttonBarBounds;
                // == and != bind left to right, so this is an exclusive-or. The bar goes on the
                // left for right-aligned text in a left-to-right grid, or for non-right-aligned
                // text in a right-to-left grid.
                if ( style.TextAlign == GridTextAlign.Right != this.Grid.IsRightToLeft() )
                {
                    buttonBarBounds = new Rectangle( innerBounds.Left,
                        innerBounds.Top,
                        nButtonBarWidth,
                        innerBounds.Height );
                    // On the left-side path innerBounds is first adjusted here and then narrowed
                    // again by the shared width reduction below.
                    GridUtil.OffsetLeft( ref innerBounds, nButtonBarWidth );
                }
                else
                {
                    buttonBarBounds = new Rectangle( innerBounds.Right - nButtonBarWidth,
                        innerBounds.Top,
                        nButtonBarWidth,
                        innerBounds.Height );
                }

                buttonBarBounds.Inflate( 0, -1 );
                // Integer halving: with an odd height, for example 19, each button is 9 high and
                // the bottom pixel row stays uncovered.
                buttonBarBounds.Height = buttonBarBounds.Height / 2;
                buttonsBounds[0] = buttonBarBounds;
                buttonBarBounds.Offset( 0, buttonBarBounds.Height );
                buttonsBounds[1] = buttonBarBounds;

                innerBounds.Width = innerBounds.Width - nButtonBarWidth;
            }
            return innerBounds;
        }

        protected override void OnButtonClicked( int rowIndex, int colIndex, int button )
        {
            // Editing is started first, so TextBoxText reads the live editor text.
            this.CurrentCell.BeginEdit();

            string currentStr = TextBoxText;

            if ( !IsReadOnly() )
            {
                string newStr = m_cell.GetEditModeValueOfEditionAttribute();
                
                // An empty editor starts from the conversion's edit-mode value before stepping.
                if ( GridUtil.IsEmpty( currentStr ) )
                    currentStr = newStr;
                try
                {
                    if ( button == 0 )
                    {
                        string str = m_cell.GetEditModeIncrementedValueOfEditionAttribute( currentStr );

                        // A null result from the conversion leaves the current text unchanged.
                        if ( str != null ) { newStr = str; }
                        else { newStr = currentStr; }
                    }
                    else
                    {
                        string str = m_cell.GetEditModeDecrementedValueOfEditionAttribute( currentStr );

                        if ( str != null ) { newStr = str; }
                        else { newStr = currentStr; }

                    }
                }
                catch ( Exception ex )
                {
                    TraceUtil.TraceExceptionCatched( ex );
                    // The exception is rethrown unless the exception manager reports it handled.
                    // When it is handled, newStr still holds the plain edit-mode value, which then
                    // replaces the text.
                    if ( !ExceptionManager.RaiseExceptionCatched( this, ex ) ) { throw; }
                }

                this.TextBoxText = newStr;
            }

            // The base handler runs even for read-only cells, whose text is left untouched.
            base.OnButtonClicked( rowIndex, colIndex, button );
        }

        /// <summary>
        /// With AcceptAlphaKeys off, every character must pass char.IsDigit, so "12a", "-5" or
        /// "1.5" fail without consulting the base. Empty text skips the loop and goes to the base
        /// check.
        /// </summary>
        public override bool ValidateString( string text )
        {
            bool result = true;

            GridNumericUpDownCellModel dcellModel = this.Model as GridNumericUpDownCellModel;
            if ( dcellModel != null && dcellModel.AcceptAlphaKeys == false )
            {
                foreach ( char ch in text )
                {
                    result = char.IsDigit( ch );
                    if ( result == false )
                        break;
                }
            }

            if ( result == true )
            {
                result = base.ValidateString( text );
            }

            return result;
        }

    }
}
