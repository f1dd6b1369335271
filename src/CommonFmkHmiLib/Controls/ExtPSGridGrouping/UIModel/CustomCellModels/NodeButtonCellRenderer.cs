/*
 * Lays out a grid static cell with one node button. The button goes at the left or right edge of
 * the cell, and the method returns the space left over for the cell's content. Side, indent and
 * width come from a NodeButtonStaticInfo in the style's Tag, and right-to-left layout mirrors the
 * side.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    /// <summary>
    /// Provides custom rendering for the NodeButtonStaticCellModel
    /// </summary>
    internal sealed class NodeButtonStaticCellRenderer : GridStaticCellRenderer
    {
        public NodeButtonStaticCellRenderer(GridControlBase grid, GridStaticCellModel cellModel)
            : base(grid, cellModel)
        {
            // OnLayout positions this single button through buttonsBounds[0].
            AddButton(new NodeButtonStaticCellButton(this));
        }

        /// <summary>
        /// Called when Render the display
        /// </summary>
        /// <param name="rowIndex">The row Index</param>
        /// <param name="colIndex">The column Index</param>
        /// <param name="style">The style of the cell</param>
        /// <param name="innerBounds">Rectangle parameter</param>
        /// <param name="buttonsBounds">Button Count Collection</param>
        /// <returns>Rectangle Return</returns>
        protected override Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            // Default settings are used when the Tag holds no NodeButtonStaticInfo, so a null or
            // unrelated Tag still lays out.
            NodeButtonStaticInfo nodeButtonInfo             = NodeButtonStaticInfo._Default();
            
            if(style.Tag is NodeButtonStaticInfo)
            {
                nodeButtonInfo                              = style.Tag as NodeButtonStaticInfo;
            }

            bool rightToLeft                                = false;
            // Indent is counted in cell heights: Indent 2 in a 20-pixel-high cell shifts the
            // button by 40 pixels.
            int indent                                      = nodeButtonInfo.Indent * innerBounds.Height;
            // Right-to-left applies when the cell style asks for it, or when the grid inherits and
            // is itself right-to-left.
            if ( 
                  (Grid.RightToLeft == RightToLeft.Inherit && Grid.IsRightToLeft())
               || style.RightToLeft == RightToLeft.Yes
            )
            {
                rightToLeft                                 = true;
            }

            // XOR swaps the side under right-to-left: with IsLeft true the button sits left in
            // left-to-right layout but right in right-to-left layout.
            if (nodeButtonInfo.IsLeft ^ rightToLeft)
            {
                Rectangle rectangle                         = Rectangle.FromLTRB(innerBounds.Left, innerBounds.Top, innerBounds.Left + nodeButtonInfo.Width, innerBounds.Bottom);
                rectangle.Offset(indent, 0);
                buttonsBounds[0]                            = GridUtil.CenterInRect(rectangle, new Size(nodeButtonInfo.Width, 20));
                // With Width 16 and indent 40, the content area loses 56 pixels and its left edge
                // moves right by 56, past the button.
                innerBounds.Width                           -= nodeButtonInfo.Width + indent;
                innerBounds.Offset(nodeButtonInfo.Width + indent, 0);
            }
            else
            {
                Rectangle rectangle                         = Rectangle.FromLTRB(innerBounds.Right - nodeButtonInfo.Width, innerBounds.Top, innerBounds.Right, innerBounds.Bottom);
                rectangle.Offset(-indent, 0);
                buttonsBounds[0]                            = GridUtil.CenterInRect(rectangle, new Size(nodeButtonInfo.Width, 20));
                // Only the width shrinks here, so the content keeps its left edge and ends before
                // the indent and the button.
                innerBounds.Width                           -= nodeButtonInfo.Width + indent;
            }

            return innerBounds;
        }
    }
}
