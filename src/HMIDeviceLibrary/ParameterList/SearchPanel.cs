/*
 * A search bar control with a text box, a column-filter combo box and a search link, laid out by a
 * grid-bag layout inside a gradient panel. Pressing Enter in the text box, pressing F3 in any of
 * its controls, or clicking the link calls Search. Search raises OnSearch with the text, the
 * chosen column Id (null for the resource "all" entry) and "Next". Opening the combo raises
 * OnColumnListAsked so a subscriber can refresh the columns through SetColumsLabels. The public
 * setters re-post themselves with BeginInvoke when called off the UI thread.
 */
using Syncfusion.Windows.Forms.Tools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;

namespace HMIDeviceLibrary.ParameterList
{
    public class SearchPanel: UserControl
    {
        /// <summary>
        /// The three private delegates let SetColumsLabels, SearchResult and SearchEnabled re-post
        /// themselves to the UI thread with BeginInvoke.
        /// </summary>
        private delegate void InvokeSetColumsLabels(ColumnDescriptorCollection columnLabels);

        private delegate void InvokeSearchResult(bool bSucceed);

        private delegate void InvokeSearchEnabled(bool bEnabled);

        /// <summary>
        /// searchArgs holds three items: [0] is the search text, [1] is a ColumnDescriptor Id or
        /// null for no column filter, and [2] is "Next".
        /// </summary>
        public delegate void SearchHandler(object sender, EventArgs e, object[] searchArgs);

        public delegate void ColumnListAskedHandler(object sender, EventArgs e);

        private GradientPanelExt gradientPanelExt;

        private TextBoxExt textBoxExtSearch;

        private Label inLabel;

        private ComboBox comboBoxColumnLabels;

        private GridBagLayout gridBagLayout;

        private LinkLabel linkLabelSearch;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Supplies the "all" entry text, which Search compares against and SetColumsLabels puts
        /// back after clearing the combo.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager panelResources;

        public event SearchHandler OnSearch;

        public event ColumnListAskedHandler OnColumnListAsked;

        /// <summary>
        /// The last list applied by SetColumsLabels, kept so IsSame can skip rebuilding the combo
        /// when the same columns arrive again.
        /// </summary>
        private ColumnDescriptorCollection columnLabels;

        public SearchPanel()
        {
            this.InitializeComponent();
            this.panelResources = new ComponentResourceManager(typeof(SearchPanel));
            // Selects the "all" entry that InitializeComponent adds from the same resource key.
            if (panelResources != null && panelResources.GetString("comboBoxColumnLabels.Items") != null)
            {
                this.comboBoxColumnLabels.SelectedIndex = 0;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SearchPanel));
            this.gradientPanelExt = new GradientPanelExt();
            this.textBoxExtSearch = new TextBoxExt();
            this.inLabel = new Label();
            this.comboBoxColumnLabels = new ComboBox();
            this.linkLabelSearch = new LinkLabel();
            this.gridBagLayout = new GridBagLayout(this.components);
            this.gradientPanelExt.BeginInit();
            this.gradientPanelExt.SuspendLayout();
            this.gridBagLayout.BeginInit();
            this.SuspendLayout();
            componentResourceManager.ApplyResources(this.gradientPanelExt, "gradientPanelExt");
            this.gradientPanelExt.BackColor = System.Drawing.Color.White;
            this.gradientPanelExt.BorderColor = System.Drawing.Color.Black;
            this.gradientPanelExt.BorderGap = 2;
            this.gradientPanelExt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gradientPanelExt.CornerRadius = 1;
            this.gradientPanelExt.ExpandLocation = new System.Drawing.Point(0, 0);
            this.gradientPanelExt.ExpandSize = new System.Drawing.Size(0, 0);
            this.gradientPanelExt.Controls.Add(this.textBoxExtSearch);
            this.gradientPanelExt.Controls.Add(this.inLabel);
            this.gradientPanelExt.Controls.Add(this.comboBoxColumnLabels);
            this.gradientPanelExt.Controls.Add(this.linkLabelSearch);

            this.gradientPanelExt.Name = "gradientPanelExt";
            this.gridBagLayout.SetConstraints(this.textBoxExtSearch, ((GridBagConstraints)(componentResourceManager.GetObject("textBoxExtSearch.Constraints"))));
            componentResourceManager.ApplyResources(this.textBoxExtSearch, "textBoxExtSearch");
            this.textBoxExtSearch.MinimumSize = new System.Drawing.Size(200, 20);
            this.gridBagLayout.SetMinimumSize(this.textBoxExtSearch, ((System.Drawing.Size)(componentResourceManager.GetObject("textBoxExtSearch.MinimumSize"))));
            this.textBoxExtSearch.Name = "textBoxExtSearch";
            this.textBoxExtSearch.OverflowIndicatorToolTipText = null;
            this.gridBagLayout.SetPreferredSize(this.textBoxExtSearch, ((System.Drawing.Size)(componentResourceManager.GetObject("textBoxExtSearch.PreferredSize"))));
            this.textBoxExtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxExtSearch_KeyPress);
            this.textBoxExtSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            componentResourceManager.ApplyResources(this.inLabel, "inLabel");
            this.inLabel.BackColor = System.Drawing.Color.Transparent;
            this.gridBagLayout.SetConstraints(this.inLabel, ((GridBagConstraints)(componentResourceManager.GetObject("inLabel.Constraints"))));
            this.inLabel.MinimumSize = new System.Drawing.Size(20, 15);
            this.gridBagLayout.SetMinimumSize(this.inLabel, ((System.Drawing.Size)(componentResourceManager.GetObject("inLabel.MinimumSize"))));
            this.inLabel.Name = "inLabel";
            this.gridBagLayout.SetPreferredSize(this.inLabel, ((System.Drawing.Size)(componentResourceManager.GetObject("inLabel.PreferredSize"))));
            this.gridBagLayout.SetConstraints(this.comboBoxColumnLabels, ((GridBagConstraints)(componentResourceManager.GetObject("comboBoxColumnLabels.Constraints"))));
            this.comboBoxColumnLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            componentResourceManager.ApplyResources(this.comboBoxColumnLabels, "comboBoxColumnLabels");
            this.comboBoxColumnLabels.FormattingEnabled = true;
            this.comboBoxColumnLabels.Items.AddRange(new object[] {
            componentResourceManager.GetString("comboBoxColumnLabels.Items")});
            this.comboBoxColumnLabels.MinimumSize = new System.Drawing.Size(200, 0);
            this.gridBagLayout.SetMinimumSize(this.comboBoxColumnLabels, ((System.Drawing.Size)(componentResourceManager.GetObject("comboBoxColumnLabels.MinimumSize"))));
            this.comboBoxColumnLabels.Name = "comboBoxColumnLabels";
            this.gridBagLayout.SetPreferredSize(this.comboBoxColumnLabels, ((System.Drawing.Size)(componentResourceManager.GetObject("comboBoxColumnLabels.PreferredSize"))));
            this.comboBoxColumnLabels.Sorted = true;
            this.comboBoxColumnLabels.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            this.comboBoxColumnLabels.DropDown += new System.EventHandler(this.comboBoxColumnLabels_DropDown);
            componentResourceManager.ApplyResources(this.linkLabelSearch, "linkLabelSearch");
            this.linkLabelSearch.BackColor = System.Drawing.Color.Transparent;
            this.gridBagLayout.SetConstraints(this.linkLabelSearch, ((GridBagConstraints)(componentResourceManager.GetObject("linkLabelSearch.Constraints"))));
            this.gridBagLayout.SetMinimumSize(this.linkLabelSearch, ((System.Drawing.Size)(componentResourceManager.GetObject("linkLabelSearch.MinimumSize"))));
            this.linkLabelSearch.MinimumSize = new System.Drawing.Size(46, 15);
            this.linkLabelSearch.Name = "linkLabelSearch";
            this.gridBagLayout.SetPreferredSize(this.linkLabelSearch, ((System.Drawing.Size)(componentResourceManager.GetObject("linkLabelSearch.PreferredSize"))));
            this.linkLabelSearch.TabStop = true;
            this.linkLabelSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            this.linkLabelSearch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelSearch_LinkClicked);
            this.gridBagLayout.ContainerControl = this.gradientPanelExt;

            this.AutoScaleMode = AutoScaleMode.None;
            componentResourceManager.ApplyResources(this, "$this");
            this.BackColor = Color.White;
            this.Controls.Add(this.gradientPanelExt);
            this.ForeColor = Color.Black;
            this.Name = "SearchPanel";
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.OnPreviewKeyDown);

            this.gradientPanelExt.EndInit();
            this.gradientPanelExt.ResumeLayout(false);
            this.gradientPanelExt.PerformLayout();
            this.gridBagLayout.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void Search(object sender, EventArgs e)
        {
            if (OnSearch != null)
            {
                object[] searchArgs = new object[3];
                searchArgs[0] = textBoxExtSearch.Text;
                string allListText = "";
                if (panelResources != null)
                {
                    allListText = panelResources.GetString("comboBoxColumnLabels.Items");
                }
                string comboBoxText = comboBoxColumnLabels.Text;
                // The "all" entry or an empty combo text means no column filter.
                if (allListText == comboBoxText || comboBoxText == "")
                    searchArgs[1] = null;
                else if (comboBoxColumnLabels.SelectedItem is ColumnDescriptor)
                {
                    // Only entries added by SetColumsLabels are ColumnDescriptor objects, so only
                    // they supply an Id.
                    searchArgs[1] = ((ColumnDescriptor)comboBoxColumnLabels.SelectedItem).Id;
                }
                else
                    searchArgs[1] = null;

                searchArgs[2] = "Next";

                // Nothing happens when OnSearch has no subscriber.
                OnSearch(sender, e, searchArgs);
            }
        }

        private void linkLabelSearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Search(sender, e);
        }

        private void comboBoxColumnLabels_DropDown(object sender, EventArgs e)
        {
            // Raised before the list opens, so a subscriber can refresh the items, for example
            // through SetColumsLabels.
            if (OnColumnListAsked != null)
            {
                //refresh column list
                OnColumnListAsked(sender, e);
            }
        }

        private void textBoxExtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is Enter. Any other key sets the text back to black, clearing the red color
            // SearchResult shows after a failed search.
            if (e.KeyChar == '\r')
            {
                this.Search(sender, e);
            }
            else
            {
                if (textBoxExtSearch.ForeColor != Color.Black)
                {
                    textBoxExtSearch.ForeColor = Color.Black;
                }
            }
        }
        /// <summary>
        /// Shared by the text box, the combo, the link and the panel itself, so F3 searches from
        /// any of them.
        /// </summary>
        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F3)
            {
                this.Search(sender,e);
            }
        }

        public void SetColumsLabels(ColumnDescriptorCollection columnLabelsList)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new InvokeSetColumsLabels(SetColumsLabels), new object[] { columnLabelsList });
            }
            else
            {
                // An unchanged set of columns returns early, which leaves the combo's items and
                // the user's current selection untouched.
                if (IsSame(this.columnLabels, columnLabelsList))
                    return;
                this.columnLabels = columnLabelsList;
                // Rebuilds the list as the "all" entry first, selected, followed by each
                // searchable column that has a non-empty label.
                comboBoxColumnLabels.Items.Clear();
                //all
                string comboItem = null;
                if (panelResources != null)
                {
                    comboItem = panelResources.GetString("comboBoxColumnLabels.Items");
                    if (comboItem != null)
                    {
                        comboBoxColumnLabels.Items.Add(comboItem);
                        comboBoxColumnLabels.SelectedIndex = 0;
                    }
                }
                if (columnLabelsList != null)
                {
                    foreach (ColumnDescriptor column in columnLabelsList)
                    {
                        if (!string.IsNullOrEmpty(column.Label) && column.Searchable)
                            comboBoxColumnLabels.Items.Add(column);
                    }
                }
            }
        }
        /// <summary>
        /// Compares the lists as sets: equal counts and mutual containment. [A,B] against [B,A] is
        /// the same. [A,A] against [A,B] fails, because B is not in the first list. A null on
        /// either side returns false, so a null list always rebuilds the combo.
        /// </summary>
        private bool IsSame(ColumnDescriptorCollection list1, ColumnDescriptorCollection list2) 
        {
            if ((list1 == null) || (list2 == null)) 
            {	
                return false;
            }
            if (list1.Count != list2.Count) 
            {
                return false;
            }
            foreach (ColumnDescriptor col in list1)
            {
                if (!list2.Contains(col))
                {
                    return false;
                }
            }
            foreach (ColumnDescriptor col in list2)
            {
                if (!list1.Contains(col))
                {
                    return false;
                }
            }
            return true;
        }
        public void SearchEnabled(bool bEnabled)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new InvokeSearchEnabled(SearchEnabled), new object[] { bEnabled });
            }
            else
            {
                // Each child is also switched individually, not only the container.
                this.Enabled = bEnabled;
                comboBoxColumnLabels.Enabled = bEnabled;
                textBoxExtSearch.Enabled = bEnabled;
                inLabel.Enabled = bEnabled;
                linkLabelSearch.Enabled = bEnabled;
                gradientPanelExt.Enabled = bEnabled;
            }
        }

        public void SearchResult(bool bSucceed)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new InvokeSearchResult(SearchResult), new object[]{bSucceed});
            }
            else
            {
                // Red marks a failed search and stays until a result succeeds or the user types
                // another key.
                if (bSucceed)
                {
                    textBoxExtSearch.ForeColor = Color.Black;
                }
                else
                {
                    textBoxExtSearch.ForeColor = Color.Red;
                }
            }
        }
    }
}
