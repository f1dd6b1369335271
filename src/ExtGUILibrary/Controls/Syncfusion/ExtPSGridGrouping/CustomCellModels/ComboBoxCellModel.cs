/*
 * A grid combo-box cell model whose renderer fills a cell's drop-down from the ICellConversion
 * object stored in that cell's style Tag. The renderer also writes that object's edit-mode value
 * into the editor when editing begins. OnInitialize sets m_cell and OnBeginEdit reads it, so a
 * cell must be initialized before its edit starts. Cells without such a Tag behave like plain
 * combo-box cells.
 */
using ICellConversion = CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels.ICellConversion;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    using System.Drawing.Design;

    [Serializable()]
    sealed class ComboBoxCellModel : GridComboBoxCellModel
    {
        public ComboBoxCellModel( SerializationInfo info, StreamingContext context ) 
            : base( info, context )
        { }

        public ComboBoxCellModel( GridModel grid ) : base( grid ) { }

        public override GridCellRendererBase CreateRenderer( GridControlBase control ) { return new ComboBoxCellRenderer( control, this ); }
    }

    sealed class ComboBoxCellRenderer : GridComboBoxCellRenderer
    {
        ICellConversion m_cell;

        public ComboBoxCellRenderer( GridControlBase grid, GridCellModelBase cellModel )
            : base( grid, cellModel )
        { }

        protected override void OnInitialize( int rowIndex, int colIndex )
        {
            ComboBox comboBox = base.Control as ComboBox;

            // m_cell is reset on every initialization so a previous cell's object is never reused.
            m_cell = null;
            if (base.Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
            {
                m_cell = base.Grid.Model[rowIndex, colIndex].Tag as ICellConversion;
                // 向验选择列表中初始
                base.CurrentStyle.ChoiceList = m_cell.GetPossibleValuesOfEditionAttribute();

                base.CurrentStyle.DropDownStyle = GridDropDownStyle.Resizable;
            }

            // The choice list and drop-down style are set before the base call, so they are
            // already in the current style when it initializes the control.
            base.OnInitialize(rowIndex, colIndex);

            comboBox = base.Control as ComboBox;
        }

        public override bool ProcessMouseWheel( MouseEventArgs e )
        {
            //处理滚轮事件,使其不影响 选择列表的 选择项.
            base.ProcessMouseWheel( e );

            // The base still handles the wheel, but true is reported to the grid in every case.
            return true;
        }
        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();

            //指定并修正 combo box editing value.
            if (m_cell != null)
            {
                // Runs only for cells bound in OnInitialize. A null edit-mode value still
                // concatenates to a single space here.
                this.ControlText = m_cell.GetEditModeValueOfEditionAttribute() + " ";
                this.ControlText = this.ControlText.Substring( 0, this.ControlText.Length - 1 );
            }
        }
    }
}
