/*
 * Supplies a Syncfusion check box cell type whose renderer lets a toggle happen only when the cell
 * is editable and the current cell's NotifyChanging call returns true. A space key or a mouse-down
 * on the check box area makes that check and sets the customized-editing flag. The matching
 * mouse-up calls OnClickedCheckBox, which notifies the change, repaints the check box area and
 * clears the flag. Read-only state comes from the CellElement stored in each grid cell's Tag.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    [Serializable]
    public class CheckBoxCellModel : GridCheckBoxCellModel
    {
        protected CheckBoxCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public CheckBoxCellModel(GridModel grid)
            : base(grid)
        {
        }
        /// <summary>
        /// Each grid control gets its own CheckBoxCellRenderer bound to this model.
        /// </summary>
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new CheckBoxCellRenderer(control, this);
        }
    }

    sealed class CheckBoxCellRenderer : GridCheckBoxCellRenderer
    {
        public CheckBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        {
        }
        /// <summary>
        /// Removing the handler before base initialization and adding it after means repeated
        /// initialization does not stack LostFocus handlers. It also moves the handler to the new
        /// edit control if base initialization replaces Control.
        /// </summary>
        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            if (this.Control != null)
                this.Control.LostFocus -= new EventHandler(OnLostFocus);
            base.OnInitialize(rowIndex, colIndex);
            if (this.Control != null)
                this.Control.LostFocus += new EventHandler(OnLostFocus);
        }
        /// <summary>
        /// Abandons an edit still in progress when the edit control loses focus, so an unfinished
        /// change is cancelled rather than kept.
        /// </summary>
        private void OnLostFocus(object sender, EventArgs e)
        {
            if (this.IsEditing && this.Grid.CurrentCell != null)
                this.Grid.CurrentCell.CancelEdit();
        }
        /// <summary>
        /// Reports the wheel event as handled whatever the base returns.
        /// </summary>
        public override bool ProcessMouseWheel(MouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            return true;
        }
        /// <summary>
        /// NotifyChanged pairs with the NotifyChanging call made on mouse-down or space. The
        /// invalidate repaints the check box bounds cached at mouse-down, and clearing the flag
        /// stops a later mouse-up from toggling again.
        /// </summary>
        protected override void OnClickedCheckBox()
        {
            base.OnClickedCheckBox();
            this.CurrentCell.NotifyChanged();
            this.Grid.Invalidate(cachedCheckerBoundsInEditing);
            isInCustomizedEditing = false;
        }
        protected override void DrawCellAppearance(System.Drawing.Graphics g, System.Drawing.Rectangle rect, GridStyleInfo style)
        {
            base.DrawCellAppearance(g, rect, style);
            // Alignment is set on the style after the base has drawn with it, so it only affects
            // later uses of this style object.
            style.HorizontalAlignment = GridHorizontalAlignment.Center;
        }

        /// <summary>
        /// Only an unhandled space on an editable cell can reach the base handler, and only when
        /// NotifyChanging returns true. Any other key, a read-only cell or a refused change marks
        /// the key handled and clears the flag.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool bNotifyChanging = false;
            if ((!e.Handled) && (e.KeyChar == ' '))
            {
                if (!IsCurrentCellElementInReadOnly)
                {
                    isInCustomizedEditing = true;
                    bNotifyChanging = CurrentCell.NotifyChanging();
                }
            }
            if (bNotifyChanging)
                base.OnKeyPress(e);
            else
            {
                e.Handled = true;
                isInCustomizedEditing = false;
            }
        }

        /// <summary>
        /// True between a permitted start of change (space, or mouse-down on the check box) and the
        /// end of the toggle; OnMouseUp toggles only while it is set.
        /// </summary>
        private bool isInCustomizedEditing = false;
        public bool IsInCustomizedEditing
        {
            get { return isInCustomizedEditing; }
        }
        Rectangle cachedCheckerBoundsInEditing;
        /// <summary>
        /// A press inside the check box first makes this cell current, so the read-only test reads
        /// the pressed cell. Base mouse-down runs only when NotifyChanging on an editable cell
        /// returns true; presses outside the check box never reach it.
        /// </summary>
        protected override void OnMouseDown(int rowIndex, int colIndex, MouseEventArgs e)
        {
            bool bCancelEvent = false;
            Rectangle checker = this.GetCachedCheckerBounds(rowIndex, colIndex);
            Point pointMouseDown = new Point(e.X, e.Y);
            if (checker.Contains(pointMouseDown))
            {
                this.Grid.CurrentCell.MoveTo(rowIndex, colIndex, GridSetCurrentCellOptions.None);
                if (!IsCurrentCellElementInReadOnly)
                {
                    isInCustomizedEditing = true;
                    bCancelEvent = CurrentCell.NotifyChanging();
                    cachedCheckerBoundsInEditing = checker;
                }
            }
            if (bCancelEvent)
                base.OnMouseDown(rowIndex, colIndex, e);
            else
                isInCustomizedEditing = false;
        }
        /// <summary>
        /// The toggle happens on release, and only when the release is inside the check box, the
        /// cell is editable and mouse-down set the flag. Click is raised for single clicks (Clicks
        /// below 2) whether or not the check box was hit, and the cell scope is reset on every
        /// path.
        /// </summary>
        protected override void OnMouseUp(int rowIndex, int colIndex, MouseEventArgs e)
        {
            Rectangle checker = this.GetCachedCheckerBounds(rowIndex, colIndex);
            if (checker.Contains(new Point(e.X, e.Y)))
            {
                this.SetCellScope(rowIndex, colIndex, false);
                this.Grid.CurrentCell.MoveTo(rowIndex, colIndex, GridSetCurrentCellOptions.None);
                if (!IsCurrentCellElementInReadOnly)
                    if(isInCustomizedEditing)
                        OnClickedCheckBox();
            }
            if (e.Clicks < 2)
            {
                base.RaiseClick(rowIndex, colIndex, e);
            }
            this.SetCellScope(rowIndex, colIndex, false);
        }

        /// <summary>
        /// A cell whose Tag holds no CellElement counts as editable.
        /// </summary>
        private bool IsCellElementInReadOnly(int rowIndex, int ColIndex)
        {
            bool bReadOnly = false;
            CellElement cellElement = (CellElement)this.Grid.Model[rowIndex, ColIndex].Tag;
            if(cellElement != null)
                bReadOnly = cellElement.Info.IsReadOnly;
            return bReadOnly;
        }
        private bool IsCurrentCellElementInReadOnly
        {
            get 
            {
                return IsCellElementInReadOnly(this.Grid.CurrentCell.RowIndex, this.Grid.CurrentCell.ColIndex);
            }
        }
    }
}
