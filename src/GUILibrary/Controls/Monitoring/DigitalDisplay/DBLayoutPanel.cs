using System.ComponentModel;
using System.Windows.Forms;


namespace GUILibrary.Controls.Monitoring.DigitalDisplay
{
    /// <summary>
    /// Table layout panel doing its own painting.
    /// </summary>
    public class DBLayoutPanel : TableLayoutPanel
    {
        private System.ComponentModel.IContainer components;
        public DBLayoutPanel()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Function used to paint the control.
        /// </summary>
        /// <param name="pe">Event associated to the OnPaint method.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
