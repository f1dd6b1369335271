/*
 * A tab page with a light gray default background that repaints when resized or recolored, and
 * raises SelectableChanged whenever its Selectable flag changes value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.TabsPanel
{
    public class TabPageEx : TabPage
    {
        private Color backColor = Color.FromArgb(247, 247, 247);
        public event EventHandler<EventArgs> SelectableChanged;

        private bool selectable;
        public bool Selectable
        {
            get => selectable;

            set
            {
                // Only a real change fires the event, so assigning the current value again stays
                // silent.
                if (selectable != value)
                {
                    selectable = value;
                    if(SelectableChanged!=null)
                        SelectableChanged(this, EventArgs.Empty);
                }
            }
        }

        public override Color BackColor
        {
            get => backColor;

            set
            {
                backColor = value;
                base.BackColor = backColor;
                Invalidate();
            }
        }

        /// <summary>
        /// Invalidating first makes the whole page repaint after a resize.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            Invalidate();
            base.OnResize(eventargs);
        }
    }
}
