/*
 * A text box grid cell whose renderer, when the cell's style Tag holds an ICellConversion,
 * replaces the editor text with that object's edit-mode value at the start of editing.
 * OnInitialize captures the object for each cell and clears it otherwise, so OnBeginEdit keeps the
 * base text for plain cells. Mouse-wheel events are always reported as consumed.
 */
using ICellConversion = CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels.ICellConversion;
using ExtGUILibrary.Controls;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    using System.Drawing.Design;

    [Serializable()]
    sealed class TextBoxCellModel : GridTextBoxCellModel
    {
        public TextBoxCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public TextBoxCellModel(GridModel grid) : base(grid) { }

        public override GridCellRendererBase CreateRenderer(GridControlBase control) { return new TextBoxCellRenderer(control, this); }
    }

    sealed class TextBoxCellRenderer : GridTextBoxCellRenderer
    {
        /// <summary>
        /// Refreshed on every OnInitialize; null means the cell has no conversion object.
        /// </summary>
        ICellConversion m_cell;

        public TextBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        { }

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            base.OnInitialize(rowIndex, colIndex);

            if (base.Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
            {
                m_cell = base.Grid.Model[rowIndex, colIndex].Tag as ICellConversion;
            }
            else
            {
                // Reset so a conversion object from a previously initialized cell is not applied
                // to this one.
                m_cell = null;
            }
        }

        public override bool ProcessMouseWheel(MouseEventArgs e)
        {
            //处理滚轮事件,使其不影响 选择列表的 选择项.
            base.ProcessMouseWheel(e);

            // Returning true marks the wheel event as consumed, whatever the base returned.
            return true;
        }

        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();

            //指定并修正 editing value.
            if (m_cell != null)
            {
                // Appending a space and then dropping the last character leaves ControlText equal
                // to the edit-mode value.
                this.ControlText = m_cell.GetEditModeValueOfEditionAttribute() + " ";
                this.ControlText = this.ControlText.Substring(0, this.ControlText.Length - 1);
            }
        }
    }
}
