/*
 * Defines a combo-box grid cell type whose model creates its own renderer. When a cell's Tag
 * implements ICellConversion, the renderer builds the drop-down choice list from it at
 * initialization and limits input to those choices. It also sets the edit text from the same
 * object when editing begins. Cells without such a Tag keep the base combo-box behaviour.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    [Serializable]
    sealed class ComboBoxCellModel : GridComboBoxCellModel
    {
        public ComboBoxCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public ComboBoxCellModel(GridModel grid)
            : base(grid)
        {

        }
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new ComboBoxCellRenderer(control,this);
        }
    }

    sealed class ComboBoxCellRenderer : GridComboBoxCellRenderer
    {
        public ComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        {
        }

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            // Cleared for each cell so that a conversion object from a previously initialized cell
            // is not reused.
            m_cell = null;
            if (Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
            {
                m_cell = Grid.Model[rowIndex, colIndex].Tag as ICellConversion;
                //Bind the ChoiceList of the Style with the content of the ListBox, 
                CurrentStyle.ChoiceList = m_cell.GetPossibleValuesOfEditionAttribute();
                CurrentStyle.DropDownStyle = GridDropDownStyle.Exclusive;
            }
            base.OnInitialize(rowIndex, colIndex);
        }        

        public override bool ProcessMouseWheel(MouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            // Reports the wheel event as handled whatever the base call returned.
            return true;
        }
        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();
            if (this.m_cell != null)
            {
                // Adding a space and then removing the last character leaves the edit-mode value
                // unchanged, and turns a null value into an empty string.
                this.ControlText = this.m_cell.GetEditModeValueOfEditionAttribute() + " ";
                this.ControlText = this.ControlText.Substring(0, this.ControlText.Length - 1);
            }
        }
        ICellConversion m_cell;
    }
}
