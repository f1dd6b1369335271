using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DtmCommonShared;

namespace DtmCommonPanels.Utility
{
    /// <summary>
    /// A device of the island in its physical view: its picture and its position on the DIN rail.
    /// Its tooltip shows its bill of materials entry; a double click on it raises OnDoubleClicked.
    /// </summary>
    public class PhysicalView : UserControl
    {
        private readonly PictureBox pictureBox = new PictureBox();
        private readonly Label positionLabel = new Label();
        private readonly ToolTip toolTip = new ToolTip();
        private string imagePath;

        public event EventHandler OnDoubleClicked;

        public PhysicalView()
        {
            this.SuspendLayout();
            this.positionLabel.Dock = DockStyle.Top;
            this.positionLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.positionLabel);
            foreach (Control control in this.Controls)
            {
                control.DoubleClick += (sender, e) => OnDoubleClicked?.Invoke(this, EventArgs.Empty);
            }
            this.DoubleClick += (sender, e) => OnDoubleClicked?.Invoke(this, EventArgs.Empty);
            this.Size = new Size(60, 140);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Slot of the device in the topology.
        /// </summary>
        public string SlotId { get; set; }

        /// <summary>
        /// Bill of materials entry of the device.
        /// </summary>
        public BillOfMaterial BOM { get; set; }

        public string Position
        {
            get { return positionLabel.Text; }
            set { positionLabel.Text = value; }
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
        /// Sets the tooltip of the device from its bill of materials entry: designation, name tag and reference.
        /// </summary>
        public void SetTooltip()
        {
            string text = BOM == null
                ? string.Empty
                : string.Join(Environment.NewLine, new[] { BOM.Designation, BOM.NameTag, BOM.Reference });
            toolTip.SetToolTip(this, text);
            foreach (Control control in this.Controls)
            {
                toolTip.SetToolTip(control, text);
            }
        }
    }
}
