/*
 * Renders static grid cells as the grid's built-in static renderer does, except that mouse-wheel
 * events are always reported as handled.
 */
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Syncfusion.Diagnostics;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
internal sealed class StaticCellRenderer : Syncfusion.Windows.Forms.Grid.GridStaticCellRenderer
{


    #region CONSTRUCTORS
    public StaticCellRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel):
        base(grid, cellModel)
    {
    }
    #endregion END CONSTRUCTORS

    #region METHODS & FUNCTIONS
    /// <summary>
    /// The base still receives the wheel event; its result is discarded.
    /// </summary>
    public override bool ProcessMouseWheel(MouseEventArgs e)
    {
        base.ProcessMouseWheel(e);
        return true;
    }
    #endregion
}
}
