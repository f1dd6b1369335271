using System.Drawing;
using GUILibrary.Controls.Monitoring.DigitalDisplay.Context;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay
{
    /// <summary>
    /// Base of the strategies drawing one zone (a digit, a decimal point, a string) of the digital display.
    /// </summary>
    public abstract class Drawer
    {
        private DrawingZone zone;

        /// <summary>
        /// The area of the zone the drawer draws in.
        /// </summary>
        protected Rectangle drawingZone;

        /// <summary>
        /// The color used to draw.
        /// </summary>
        protected Color foreColor;

        /// <summary>
        /// The zone the drawer draws in.
        /// </summary>
        public virtual DrawingZone Zone
        {
            get { return zone; }
            set
            {
                zone = value;
                drawingZone = value == null ? Rectangle.Empty : value.ClientRectangle;
            }
        }

        /// <summary>
        /// Returns the picture of the zone.
        /// </summary>
        public abstract Bitmap GetBitmap();
    }
}
