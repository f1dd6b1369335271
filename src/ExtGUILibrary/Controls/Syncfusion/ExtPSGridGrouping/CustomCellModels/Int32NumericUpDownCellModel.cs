/*
 * Supplies an Int32 renderer for numeric up-down grid cells, filling in the integer primitives and
 * settings of the generic template. The model creates the renderer. On each cell initialization,
 * OnInitialize copies wrap, bounds, start value and step from that cell's read-only NumericUpDown
 * info, so the settings come from the style of the cell being initialized.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Globalization;

using SF = Syncfusion.Windows.Forms.Grid;

using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels {
    #region Int32NumericUpDownCellModel
    [Serializable]
    [Obsolete]
    internal class Int32NumericUpDownCellModel : SF.GridNumericUpDownCellModel {
        public Int32NumericUpDownCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        public Int32NumericUpDownCellModel(SF.GridModel grid)
            : base(grid) {
        }

        public override SF.GridCellRendererBase CreateRenderer(SF.GridControlBase control) {
            return new Int32NumericUpDownCellRenderer(control, this);
        }
    }
    #endregion // end-of Int32NumericUpDownCellModel

    #region Int32NumericUpDownCellRenderer
    [Obsolete]
    internal class Int32NumericUpDownCellRenderer : NumericUpDownCellRendererTemplate<Int32> {
        public Int32NumericUpDownCellRenderer(SF.GridControlBase grid, SF.GridCellModelBase cellModel)
            : base(grid, cellModel) {
            // Step of 1 until OnInitialize replaces it with the cell's own step.
            m_step = 1;
        }

        protected override void OnInitialize(int rowIndex, int colIndex) {
            base.OnInitialize(rowIndex, colIndex);

            SF.GridNumericUpDownCellInfo info = Grid.Model[rowIndex, colIndex].ReadOnlyNumericUpDown;
            m_wrap = info.WrapValue;
            m_minimum = info.Minimum;
            // Both bounds are always flagged as set, whatever values the style holds.
            m_hasMinimum = true;
            m_maximum = info.Maximum;
            m_hasMaximum = true;
            m_initialValue = info.StartValue;
            m_step = info.Step;
        }

        protected override int Max(int val1, int val2) {
            return Math.Max(val1, val2);
        }

        protected override int Min(int val1, int val2) {
            return Math.Min(val1, val2);
        }

        protected override int Parse(string strText) {
            // Invariant culture: "-12" parses to -12, while "1,000" throws FormatException and
            // "3000000000" throws OverflowException.
            return Int32.Parse(strText, CultureInfo.InvariantCulture);
        }

        protected override int Add(int val1, int val2) {
            // Plain addition; past Int32.MaxValue the result follows the build's checked or
            // unchecked setting.
            return val1 + val2;
        }

        protected override int Substract(int val1, int val2) {
            return val1 - val2;
        }

    }
    #endregion // end-of Int32NumericUpDownCellRenderer
} // end-of namespace
