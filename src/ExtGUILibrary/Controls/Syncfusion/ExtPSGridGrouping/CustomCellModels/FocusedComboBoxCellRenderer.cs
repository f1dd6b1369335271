/*
 * Makes a grid combo box cell show its drop-down button only while the grid control has focus, and
 * only for one cell position. FocusedComboBoxCellModel creates FocusedComboBoxCellRenderer, whose
 * constructor swaps in a GridCellComboBoxFocusedButton. Each OnInitialize passes the row and
 * column to that button, and DrawButton compares every drawn cell against them.
 * GridCellUpDownFocusedButton applies the same test to an up-down button, with its position set
 * through SetCellPosition.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using SF = Syncfusion.Windows.Forms.Grid;


namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels {
    namespace Deprecated {
        [Serializable]
        [Obsolete]
        internal class FocusedComboBoxCellModel : SF.GridComboBoxCellModel {
            public FocusedComboBoxCellModel(SF.GridModel grid) : base(grid) {
                // nop
            }

            protected FocusedComboBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context) {

            }

            public override SF.GridCellRendererBase CreateRenderer(SF.GridControlBase control) {
                return new FocusedComboBoxCellRenderer(control, this);
            }
        }

        [Obsolete]
        internal class FocusedComboBoxCellRenderer : SF.GridComboBoxCellRenderer {
            public FocusedComboBoxCellRenderer(SF.GridControlBase grid, SF.GridCellModelBase cellModel) : base(grid, cellModel) {
                // Replaces the base drop-down button; OnInitialize relies on the button still
                // being of this type, since the as-cast would otherwise give null.
                this.DropDownButton = new GridCellComboBoxFocusedButton(this);
            }

            protected override void OnInitialize(int rowIndex, int colIndex) {
                // Base initialization runs first, then the button's stored position is overwritten
                // with this row and column.
                base.OnInitialize(rowIndex, colIndex);
                (DropDownButton as GridCellComboBoxFocusedButton).SetCellPosition(rowIndex, colIndex);
            }
        }

        [Obsolete]
        internal class GridCellComboBoxFocusedButton : SF.GridCellComboBoxButton {
            /// <summary>
            /// Position last set by SetCellPosition; until then both are 0, so only cell (0,0) can
            /// match.
            /// </summary>
            int m_rowIndex;
            int m_colIndex;

            public GridCellComboBoxFocusedButton(SF.GridCellRendererBase control) : base(control) {

            }

            public override void DrawButton(Graphics g, Rectangle rect, ButtonState buttonState, SF.GridStyleInfo style) {
                // Both tests must pass to draw: with the grid unfocused, or for any other cell,
                // the method returns without painting.
                if (this.Owner.Control.Focused) {
                    if (style.CellIdentity.RowIndex == m_rowIndex && style.CellIdentity.ColIndex == m_colIndex)
                        base.DrawButton(g, rect, buttonState, style);
                }
            }

            public void SetCellPosition(int rowIndex, int colIndex) {
                m_rowIndex = rowIndex;
                m_colIndex = colIndex;
            }
        }

        [Obsolete]
        internal class GridCellUpDownFocusedButton : SF.GridCellUpDownButton {
            /// <summary>
            /// Same rule as the combo box button: both values stay 0 until SetCellPosition is
            /// called.
            /// </summary>
            int m_rowIndex;
            int m_colIndex;

            public GridCellUpDownFocusedButton(SF.GridCellRendererBase control, ScrollButton button) : base(control, button) {

            }

            public override void DrawButton(Graphics g, Rectangle rect, ButtonState buttonState, SF.GridStyleInfo style) {
                if (this.Owner.Control.Focused) {
                    if (style.CellIdentity.RowIndex == m_rowIndex && style.CellIdentity.ColIndex == m_colIndex)
                        base.DrawButton(g, rect, buttonState, style);
                }
            }

            public void SetCellPosition(int rowIndex, int colIndex) {
                m_rowIndex = rowIndex;
                m_colIndex = colIndex;
            }
        }
    } // end-of namespace Deprecated
} // end-of namespace
