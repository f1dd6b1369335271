/*
 * A static grid cell model that creates NodeButtonStaticCellRenderer for its cells. Both
 * constructors set a 20 by 20 button bar size, including the private one that takes serialization
 * info for deserialization.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Design;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    [Serializable()]
    sealed class NodeButtonStaticCellModel : GridStaticCellModel
    {
        private NodeButtonStaticCellModel( SerializationInfo info, StreamingContext context )
            : base( info, context )
        { 
            this.ButtonBarSize = new Size( 20, 20 );
        }

        public NodeButtonStaticCellModel( GridModel grid ) : base( grid ) { this.ButtonBarSize = new Size( 20, 20 ); }

        public override GridCellRendererBase CreateRenderer( GridControlBase control ) { return new NodeButtonStaticCellRenderer( control, this ); }
    }
}
