/*
 * Fills its parent with a transparent, double-buffered surface that hands its drawing to a Drawer:
 * the zone gives the drawer a back-reference to itself, and on each paint asks it for a bitmap and
 * copies it at the top-left corner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Context
{
    /// <summary>
    /// A zone of the digital display showing what its drawer draws.
    /// </summary>
    public class DrawingZone : Control
    {
        private Drawer drawerObject;

        public DrawingZone()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Needed before the BackColor below can be set to Transparent, which WinForms
            // otherwise rejects.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.Margin = new Padding(0);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The strategy drawing this zone.
        /// </summary>
        public Drawer DrawerObject
        {
            get { return drawerObject; }
            set
            {
                drawerObject = value;
                if (drawerObject != null)
                {
                    drawerObject.Zone = this;
                }
                Invalidate();
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            if (drawerObject != null)
            {
                // Handed to the drawer again on each resize, before the base raises Resize.
                drawerObject.Zone = this;
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (drawerObject != null)
            {
                // A new bitmap per paint, disposed as soon as it is drawn, and drawn unscaled at
                // its own size.
                using (Bitmap bitmap = drawerObject.GetBitmap())
                {
                    e.Graphics.DrawImage(bitmap, 0, 0);
                }
            }
        }
    }
}
