using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// A tile showing an energy parameter: its label, its value and a button to reset it.
    /// </summary>
    public class EnergyValueTile : UserControl
    {
        private readonly Label labelParameter = new Label();
        private readonly Label labelValue = new Label();
        private readonly Button buttonReset = new Button();

        public event EventHandler OnResetClicked;

        public EnergyValueTile()
        {
            this.SuspendLayout();
            this.labelParameter.Dock = DockStyle.Top;
            this.labelParameter.Height = 20;
            this.labelParameter.TextAlign = ContentAlignment.MiddleLeft;
            this.labelValue.Dock = DockStyle.Fill;
            this.labelValue.TextAlign = ContentAlignment.MiddleLeft;
            this.labelValue.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.buttonReset.Dock = DockStyle.Right;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Width = 60;
            this.buttonReset.Click += (sender, e) => OnResetClicked?.Invoke(this, EventArgs.Empty);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.labelParameter);
            this.Size = new Size(220, 60);
            this.ResumeLayout(false);
        }

        public string ParameterLabel
        {
            get { return labelParameter.Text; }
            set { labelParameter.Text = value; }
        }

        public string ParameterValue
        {
            get { return labelValue.Text; }
            set { labelValue.Text = value; }
        }

        public bool ShowResetButton
        {
            get { return buttonReset.Visible; }
            set { buttonReset.Visible = value; }
        }

        /// <summary>
        /// Whether the reset button can be pressed.
        /// </summary>
        public bool ResetButtonState
        {
            get { return buttonReset.Enabled; }
            set { buttonReset.Enabled = value; }
        }
    }
}
