/*
 * Defines a column header cell type that carries the grouping control, grid descriptor and filter
 * header setting it was built with, and exposes them through read-only properties. CreateRenderer
 * hands this model to a new GridFilterHeaderCellRenderer and keeps that renderer so Dispose can
 * release it before base disposal.
 */
using Syncfusion.Windows.Forms.Grid;
using System.Windows.Forms;
using Microsoft.Win32;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    sealed class GridFilterHeaderCellModel : GridTableColumnHeaderCellModel
    {

        GridGroupingControl m_gridControl;
        BaseGridDescriptor m_gridDescriptor;
        FilterHeaderSetting m_filterHeaderSetting;
        /// <summary>
        /// Holds only the most recently created renderer. Each CreateRenderer call replaces the
        /// reference, so Dispose releases just that one.
        /// </summary>
        GridFilterHeaderCellRenderer m_CellRenderer;
        public GridFilterHeaderCellModel(GridModel gridModel,
                                        GridGroupingControl gridControl,
                                        BaseGridDescriptor gridDescriptor,
                                        FilterHeaderSetting filterHeaderSetting)
            : base(gridModel)
        {
            m_gridControl = gridControl;
            m_gridDescriptor = gridDescriptor;
            m_filterHeaderSetting = filterHeaderSetting;
        }
        /// <summary>
        /// The renderer is disposed and the field nulled before base disposal, so a second Dispose
        /// call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_CellRenderer != null)
            {
                this.m_CellRenderer.Dispose();
                m_CellRenderer = null;
            }
            base.Dispose(disposing);
        }
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            m_CellRenderer = new GridFilterHeaderCellRenderer(control, this);
            return m_CellRenderer;
        }

        public FilterHeaderSetting FilterHeaderSetting
        {
            get
            {
                return m_filterHeaderSetting;
            }
        }
        public GridGroupingControl ParentGridControl
        {
            get
            {
                return m_gridControl;
            }
        }
        public BaseGridDescriptor ParentGridDescriptor
        {
            get
            {
                return m_gridDescriptor;
            }
        }
    }
}
