/*
 * Builds a safety pop-up body from docked labels and a right-to-left button bar, all created and
 * owned by the control. The constructor creates and stacks them, then calls InitializeSafetyPopup
 * with defaults (danger, empty title, OK/Cancel); callers call it again to set the safety type,
 * title colour and button captions, either directly or from a SafetyCategory. The four statement
 * properties read and write the label texts directly, while the title can only change through
 * InitializeSafetyPopup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using RENLAVO.FM.Architecture;
using SafetyMessages;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// The body of a safety pop-up: a title bar coloured after the safety type (danger red, warning orange), the
    /// statements of hazard, avoidance, consequence and user action, and the two buttons (OK/Cancel or Yes/No).
    /// </summary>
    public class SafetyPopupControl : PanelContainer
    {
        /// <summary>
        /// Public so a hosting form can reach them; each carries a DialogResult, so clicking it in
        /// a modal form closes that form with OK or Cancel.
        /// </summary>
        public Button buttonOk;
        public Button buttonCancel;

        private readonly Label lblTitle;
        private readonly Label lblHazard;
        private readonly Label lblAvoidance;
        private readonly Label lblConsequence;
        private readonly Label lblUserAction;
        private readonly FlowLayoutPanel pnlButtons;

        public SafetyPopupControl()
        {
            this.lblTitle = NewLabel(FontStyle.Bold);
            this.lblHazard = NewLabel(FontStyle.Bold);
            this.lblAvoidance = NewLabel(FontStyle.Regular);
            this.lblConsequence = NewLabel(FontStyle.Bold);
            this.lblUserAction = NewLabel(FontStyle.Regular);
            this.buttonOk = new Button();
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonCancel = new Button();
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.pnlButtons = new FlowLayoutPanel();
            this.pnlButtons.Dock = DockStyle.Bottom;
            // Right to left: the first control added, Cancel, sits at the right edge and OK to its
            // left.
            this.pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtons.Height = 36;
            this.pnlButtons.Controls.Add(this.buttonCancel);
            this.pnlButtons.Controls.Add(this.buttonOk);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Padding = new Padding(4);

            // docked from the bottom up: the last added is the topmost
            this.Controls.Add(this.lblUserAction);
            this.Controls.Add(this.lblConsequence);
            this.Controls.Add(this.lblAvoidance);
            this.Controls.Add(this.lblHazard);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlButtons);

            // Defaults until a caller initializes again: a red, untitled title bar with OK and
            // Cancel.
            this.InitializeSafetyPopup(SafetyParams.eSafetyType.DANGER_SAFETY, string.Empty, SafetyParams.ePopupButtonType.OKCANCEL_OPTION);
        }

        public Type PropertyObjectType { get; set; }

        public SafetyParams.eSafetyType SafetyType { get; private set; }

        public SafetyParams.ePopupButtonType ButtonType { get; private set; }

        /// <summary>
        /// Read-only here; the title text is set only by InitializeSafetyPopup.
        /// </summary>
        public string SafetyTitle
        {
            get { return this.lblTitle.Text; }
        }

        public string StatementOfHazard
        {
            get { return this.lblHazard.Text; }
            set { this.lblHazard.Text = value; }
        }

        public string StatementOfAvoidance
        {
            get { return this.lblAvoidance.Text; }
            set { this.lblAvoidance.Text = value; }
        }

        public string StatementOfConsequence
        {
            get { return this.lblConsequence.Text; }
            set { this.lblConsequence.Text = value; }
        }

        public string StatementOfUserAction
        {
            get { return this.lblUserAction.Text; }
            set { this.lblUserAction.Text = value; }
        }

        public void InitializeSafetyPopup(SafetyParams.eSafetyType type, string title, SafetyParams.ePopupButtonType buttonType)
        {
            this.SafetyType = type;
            this.ButtonType = buttonType;
            this.lblTitle.Text = title;
            // Only DANGER_SAFETY gets red; every other safety type, WARNING_SAFETY included, gets
            // orange.
            this.lblTitle.BackColor = (type == SafetyParams.eSafetyType.DANGER_SAFETY) ? Color.Red : Color.Orange;
            // Only the captions change: the buttons keep DialogResult OK and Cancel, so Yes
            // answers OK and No answers Cancel. Any button type other than YESNO_OPTION gets the
            // OK/Cancel captions.
            if (buttonType == SafetyParams.ePopupButtonType.YESNO_OPTION)
            {
                this.buttonOk.Text = "Yes";
                this.buttonCancel.Text = "No";
            }
            else
            {
                this.buttonOk.Text = "OK";
                this.buttonCancel.Text = "Cancel";
            }
        }

        /// <summary>
        /// Takes both the type and the title from the category, so a title set this way replaces
        /// the previous one.
        /// </summary>
        public void InitializeSafetyPopup(SafetyCategory category, SafetyParams.ePopupButtonType buttonType)
        {
            this.InitializeSafetyPopup(category.Type, category.Title, buttonType);
        }

        /// <summary>
        /// Every label docks to the top at a fixed 48-pixel height, whatever the length of its
        /// text, with 9-point sans-serif text in the given style.
        /// </summary>
        private static Label NewLabel(FontStyle style)
        {
            Label label = new Label();
            label.Dock = DockStyle.Top;
            label.AutoSize = false;
            label.Height = 48;
            label.Padding = new Padding(8, 4, 8, 4);
            label.Font = new Font(FontFamily.GenericSansSerif, 9F, style);
            return label;
        }
    }
}
