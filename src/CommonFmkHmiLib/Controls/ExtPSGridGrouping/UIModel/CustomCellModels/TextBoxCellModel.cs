/*
 * Grid cell model built on the Syncfusion text box cell model, overriding only CreateRenderer. Its
 * two constructors forward to the base class, one for deserialization and one for binding to a
 * grid model.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
[Serializable]
internal sealed class TextBoxCellModel : Syncfusion.Windows.Forms.Grid.GridTextBoxCellModel
{

    #region CONSTRUCTORS
    /// <summary>
    /// Deserialization constructor; it restores only base-class state, because this class adds no
    /// fields.
    /// </summary>
    public TextBoxCellModel(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public TextBoxCellModel(Syncfusion.Windows.Forms.Grid.GridModel grid)
        : base(grid)
    {
    }
    #endregion

    #region METHODS & FUNCTIONS
    /// <summary>
    /// Each call returns a new TextBoxCellRenderer built from the given control and this model.
    /// </summary>
    public override Syncfusion.Windows.Forms.Grid.GridCellRendererBase CreateRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase control)
    {
        return new TextBoxCellRenderer(control, this);
    }
    #endregion END METHODS & FUNCTIONS
}
}
