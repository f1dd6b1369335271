/*
 * A static grid cell whose renderer changes only mouse-wheel handling, reporting every wheel event
 * as consumed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
    using System.Drawing.Design;

    [Serializable()]
    sealed class StaticCellModel : GridStaticCellModel
    {
        public StaticCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public StaticCellModel(GridModel grid) : base(grid) { }

        /// <summary>
        /// Each grid control gets its own StaticCellRenderer tied to this model.
        /// </summary>
        public override GridCellRendererBase CreateRenderer(GridControlBase control) { return new StaticCellRenderer(control, this); }
    }

    sealed class StaticCellRenderer : GridStaticCellRenderer
    {
        public StaticCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        { }

        public override bool ProcessMouseWheel(MouseEventArgs e)
        {
            //处理滚轮事件,使其不影响 选择列表的 选择项.
            base.ProcessMouseWheel(e);

            // True is returned whatever the base did, so the grid treats the wheel event as
            // handled here.
            return true;
        }

    }
}
