using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Security.Permissions;

using Syncfusion.Windows.Forms.Grid;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    /// <summary>
    /// Summary description for NodeButtonStaticCellModel.
    /// </summary>
    [Serializable()]
    internal sealed class NodeButtonStaticCellModel : GridStaticCellModel
    {
        #region Constructors

        // constructor for serialization
        private NodeButtonStaticCellModel( 
            SerializationInfo info, 
            StreamingContext context
        )

        : base( info, context )
        {
            ButtonBarSize       = new System.Drawing.Size(20, 20);
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>

        public NodeButtonStaticCellModel(GridModel grid)
            : base(grid)
        {
            ButtonBarSize       = new System.Drawing.Size(20, 20);
        }

        /// <summary>
        /// Creates an instance of the renderer for this cell type.
        /// </summary>
        /// <param name="control">Grid Control</param>
        /// <returns>Renderer</returns>
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new NodeButtonStaticCellRenderer(control, this);
        }

        #endregion
    }
}
