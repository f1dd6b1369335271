/*
 * Two links, "Expand all" and "Collapse all", raise the ExpandCollapse event with true or false
 * when clicked. They start disabled, and the owner turns them on with CollapsingExpandingEnabled,
 * colours them with SetColors and detaches their click handlers with Release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HMIDeviceLibrary.ParameterList
{
    /// <summary>
    /// The expand all / collapse all area of the parameters list: asks the displayed panel to expand or collapse
    /// all its rows (ExpandCollapse event), when that panel supports it.
    /// </summary>
    public class CollapsingPanel : UserControl
    {
        /// <summary>
        /// The third argument is true when "Expand all" was clicked and false when "Collapse all"
        /// was clicked; the click event arguments are passed on as the second argument.
        /// </summary>
        public delegate void ExpandCollapseHandler(object sender, EventArgs e, Boolean bExpand);

        public event ExpandCollapseHandler ExpandCollapse;

        private LinkLabel linkLabelExpand;

        private LinkLabel linkLabelCollapse;

        public CollapsingPanel()
        {
            this.InitializeComponent();
            // Both links start disabled, so no ExpandCollapse event can be raised until the owner
            // calls CollapsingExpandingEnabled(true).
            this.CollapsingExpandingEnabled(false);
        }

        private void InitializeComponent()
        {
            this.linkLabelExpand = new LinkLabel();
            this.linkLabelCollapse = new LinkLabel();
            this.SuspendLayout();
            this.linkLabelExpand.AutoSize = true;
            this.linkLabelExpand.Location = new Point(3, 6);
            this.linkLabelExpand.Name = "linkLabelExpand";
            this.linkLabelExpand.TabIndex = 0;
            this.linkLabelExpand.Text = "Expand all";
            this.linkLabelExpand.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelExpand_LinkClicked);
            this.linkLabelCollapse.AutoSize = true;
            this.linkLabelCollapse.Location = new Point(3, 26);
            this.linkLabelCollapse.Name = "linkLabelCollapse";
            this.linkLabelCollapse.TabIndex = 1;
            this.linkLabelCollapse.Text = "Collapse all";
            this.linkLabelCollapse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelCollapse_LinkClicked);
            this.Controls.Add(this.linkLabelExpand);
            this.Controls.Add(this.linkLabelCollapse);
            this.Name = "CollapsingPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Enables the expand / collapse links (the displayed panel supports expanding all its rows).</summary>
        public void CollapsingExpandingEnabled(bool enabled)
        {
            this.linkLabelExpand.Enabled = enabled;
            this.linkLabelCollapse.Enabled = enabled;
        }

        /// <summary>Colours the links with the colours of the synchronization state.</summary>
        public void SetColors(Color mainColor, Color darkColor)
        {
            // The dark colour is the resting link colour and the main colour is the colour shown
            // while a link is being clicked.
            this.linkLabelExpand.LinkColor = darkColor;
            this.linkLabelCollapse.LinkColor = darkColor;
            this.linkLabelExpand.ActiveLinkColor = mainColor;
            this.linkLabelCollapse.ActiveLinkColor = mainColor;
        }

        public void Release()
        {
            // Removing with a new delegate works because delegates to the same method on the same
            // instance compare equal; after this, clicks no longer raise ExpandCollapse.
            this.linkLabelExpand.LinkClicked -= new LinkLabelLinkClickedEventHandler(this.LinkLabelExpand_LinkClicked);
            this.linkLabelCollapse.LinkClicked -= new LinkLabelLinkClickedEventHandler(this.LinkLabelCollapse_LinkClicked);
        }

        private void LinkLabelExpand_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no subscriber, a click does nothing.
            if (ExpandCollapse != null)
            {
                ExpandCollapse(this, e, true);
            }
        }

        private void LinkLabelCollapse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ExpandCollapse != null)
            {
                ExpandCollapse(this, e, false);
            }
        }
    }
}
