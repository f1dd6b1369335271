using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;

namespace GUILibrary.Panels
{
    /// <summary>
    /// A panel on which the user drops child windows: the child prepared by SetNextChildToDisplay (the current
    /// cached child) is placed where the user clicks, then the next one is prepared; a closed child is removed.
    /// </summary>
    public class DynamicPanel : FunctionalPanel
    {
        /// <summary>The child placed at the next click; none when nothing is to be displayed.</summary>
        protected DynamicPanelChild CurrentCachedChild { get; set; }

        /// <summary>Prepares the child placed at the next click (CurrentCachedChild).</summary>
        public virtual void SetNextChildToDisplay(object context)
        {
        }

        /// <summary>Removes a child window from the panel.</summary>
        public void OnChildClose(Control child)
        {
            this.Controls.Remove(child);
            child.Dispose();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (this.CurrentCachedChild != null)
            {
                DynamicPanelChild child = this.CurrentCachedChild;
                child.Location = e.Location;
                this.Controls.Add(child);
                child.BringToFront();
                this.SetNextChildToDisplay(null);
            }

            base.OnMouseClick(e);
        }
    }
}
