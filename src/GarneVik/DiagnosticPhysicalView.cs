using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GarneVik
{
    /// <summary>
    /// A device of the island in its physical view: its picture, its position, its reference and its status.
    /// Clicking it (or SelectDevice) raises OnControlClicked.
    /// </summary>
    public class DiagnosticPhysicalView : UserControl
    {
        private readonly PictureBox pictureBox = new PictureBox();
        private readonly Label positionLabel = new Label();
        private readonly Label referenceLabel = new Label();
        private readonly Label statusLabel = new Label();
        private string imagePath;
        private string deviceStatus;

        public event EventHandler OnControlClicked;

        public DiagnosticPhysicalView()
        {
            this.SuspendLayout();
            this.positionLabel.Dock = DockStyle.Top;
            this.positionLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.referenceLabel.Dock = DockStyle.Bottom;
            this.referenceLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.statusLabel.Dock = DockStyle.Bottom;
            this.statusLabel.Height = 2 * this.statusLabel.Font.Height;
            this.statusLabel.FontChanged += (sender, e) => this.statusLabel.Height = 2 * this.statusLabel.Font.Height;
            this.statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.referenceLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.positionLabel);
            foreach (Control control in this.Controls)
            {
                control.Click += (sender, e) => SelectDevice();
            }
            this.Click += (sender, e) => SelectDevice();
            this.Size = new Size(80, 160);
            this.ResumeLayout(false);
        }

        public string Position
        {
            get { return positionLabel.Text; }
            set { positionLabel.Text = value; }
        }

        public string Reference
        {
            get { return referenceLabel.Text; }
            set { referenceLabel.Text = value; }
        }

        /// <summary>
        /// The device's state code: its device status (0 offline, 1 ready, 2 warning, 3 error, as DtmCommonShared.Common.State)
        /// or its compare state (NoMismatch, MismatchAvatarOrDevice); its label shows the state the code names.
        /// </summary>
        public string DeviceStatus
        {
            get { return deviceStatus; }
            set
            {
                deviceStatus = value;
                switch (value)
                {
                    case "0": statusLabel.Text = "Offline"; break;
                    case "1": statusLabel.Text = "Ready"; break;
                    case "2": statusLabel.Text = "Warning"; break;
                    case "3": statusLabel.Text = "Error"; break;
                    case "NoMismatch": statusLabel.Text = "No mismatch"; break;
                    case "MismatchAvatarOrDevice": statusLabel.Text = "Mismatch"; break;
                    default: statusLabel.Text = value; break;
                }
            }
        }

        /// <summary>
        /// The file of the device picture; a missing file shows no picture.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                pictureBox.Image = !string.IsNullOrEmpty(value) && File.Exists(value) ? Image.FromFile(value) : null;
            }
        }

        /// <summary>
        /// Selects the device, as a click on it does.
        /// </summary>
        public void SelectDevice()
        {
            OnControlClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
