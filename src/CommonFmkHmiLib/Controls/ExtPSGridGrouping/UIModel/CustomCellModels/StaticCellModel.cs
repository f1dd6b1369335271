/*
 * Grid cell model built on the Syncfusion static cell model, with the renderer as its only
 * override. One constructor serves deserialization and the other attaches the model to a grid
 * model.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
[Serializable]
internal sealed class StaticCellModel : Syncfusion.Windows.Forms.Grid.GridStaticCellModel
{

    #region CONSTRUCTORS
    public StaticCellModel(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Passes the grid straight to the base model, which keeps it.
    /// </summary>
    public StaticCellModel(Syncfusion.Windows.Forms.Grid.GridModel grid)
        : base(grid)
    {
    }
    #endregion

    #region METHODS & FUNCTIONS
    /// <summary>
    /// Each call returns a new StaticCellRenderer tied to the given control and to this model.
    /// </summary>
    public override Syncfusion.Windows.Forms.Grid.GridCellRendererBase CreateRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase control)
    {
        return new StaticCellRenderer(control, this);
    }
    #endregion END METHODS & FUNCTIONS
}
}
