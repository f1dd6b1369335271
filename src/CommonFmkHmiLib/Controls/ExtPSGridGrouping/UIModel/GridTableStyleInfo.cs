using System.Drawing;

using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>
    /// UIModel for the GridTableStyleInfo.
    /// Style of the Grid Table.
    /// </summary>
    public class GridTableStyleInfo
    {
        /// <summary>Style of the header bar of the grid.</summary>
        public GridVisualStyles HeaderBarStyle
        {
            get;
            set;
        }

        /// <summary>Style of the header bar of the scollbar.</summary>
        public Office2007ColorScheme ScrollBarStyle
        {
            get;
            set;
        }

        /// <summary>Style of the Group bar main color of the grid.</summary>
        public Color GroupBarMainColor
        {
            get;
            set;
        }

        /// <summary>Style of the Group bar dark color of the grid.</summary>
        public Color GroupBarDarkColor
        {
            get;
            set;
        }

        /// <summary>Style for the grid BackColor.</summary>
        public Color GridBackColor
        {
            get;
            set;
        }

        /// <summary>Style for the grid LineCOlor.</summary>
        public Color GridLineColor
        {
            get;
            set;
        }

        /// <summary>Style for invalid cell property.</summary>
        public BrushInfo InvalidCellStyle
        {
            get;
            set;
        }

        /// <summary>Style for the grid border property.</summary>
        public GridBorder GridBorder
        {
            get;
            set;
        }

        /// <summary>Property for grid default font.</summary>
        public Font DefaultFont
        {
            get;
            set;
        }

        /// <summary>Property for grid default text color.</summary>
        public Color DefaultTextColor
        {
            get;
            set;
        }
    }
}
