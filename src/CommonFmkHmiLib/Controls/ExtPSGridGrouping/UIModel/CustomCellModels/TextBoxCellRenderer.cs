/*
 * Edits a grid text-box cell and, when the cell's Tag is an ICellConversion, starts each edit from
 * that object's edit-mode value. OnInitialize records the conversion for the cell, or null, and
 * OnBeginEdit uses it to fill the editor. Cells without a conversion behave like a plain text box,
 * apart from the mouse wheel always being reported as handled.
 */
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Syncfusion.Diagnostics;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
internal sealed class TextBoxCellRenderer : Syncfusion.Windows.Forms.Grid.GridTextBoxCellRenderer
{
    private ICellConversion m_cell;

    #region CONSTRUCTORS
    public TextBoxCellRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel)
        :
        base(grid, cellModel)
    {
    }
    #endregion END CONSTRUCTORS

    #region METHODS & FUNCTIONS
    protected override void OnInitialize(int rowIndex, int colIndex)
    {
        TextBox text = Control;

        base.OnInitialize(rowIndex, colIndex);

        // Retrieve cell
        if (Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
        {
            // Reset to null otherwise, so a cell without a conversion does not reuse one recorded
            // for an earlier cell.
            m_cell = (ICellConversion)Grid.Model[rowIndex, colIndex].Tag;
        }
        else
        {
            m_cell = null;
        }

        TextBox edit = this.Control;
    }

    public override bool ProcessMouseWheel(MouseEventArgs e)
    {
        base.ProcessMouseWheel(e);
        return true;
    }

    protected override void OnBeginEdit()
    {
        base.OnBeginEdit();

        // Appending a space and then trimming it sets the text twice and ends at exactly the
        // edit-mode value; a null value ends as an empty string.
        if (m_cell != null)
        {
            this.ControlText = m_cell.GetEditModeValueOfEditionAttribute() + " ";
            this.ControlText = this.ControlText.Substring(0, this.ControlText.Length - 1);
        }
    }
    #endregion
}
}
