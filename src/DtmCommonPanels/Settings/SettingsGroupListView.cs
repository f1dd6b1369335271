/*
 * A settings view that lists one entry per protection subgroup on the left and hosts the panel for
 * the selected entry on the right. BuildLayout asks the presenter for a ProtectionGroup and
 * creates a ListViewControl per subgroup; only enabled ones enter the flow layout, but all are
 * kept, along with their first-seen order. Selecting an entry destroys the current child panel and
 * builds the one for the new id inside panelContainer, while ShowHideListViewControls later adds
 * or removes entries and restores order and selection. Each such change ends in SetPanelHeight,
 * which sizes this view to the taller of list and child and raises OnPanelResized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;

namespace DtmCommonPanels.Settings
{
    public class SettingsGroupListView : DtmCommonPanel
    {
        private Dictionary<Control, System.Drawing.Size> originalSize = new Dictionary<Control, System.Drawing.Size>();
        /// <summary>
        /// Child panels built by this view; they are destroyed on teardown, and their heights feed
        /// SetPanelHeight.
        /// </summary>
        private List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// Every created entry, including disabled ones that are not in the flow layout, so
        /// ShowHideListViewControls can add them later.
        /// </summary>
        private List<ListViewControl> listViewControls = new List<ListViewControl>();
        /// <summary>
        /// Group ids in creation order, without duplicates; SortFlowLayoutControls uses it to put
        /// re-shown entries back in place.
        /// </summary>
        private List<string> listViewControlOrder = new List<string>();

        private IPanelContainer selectedPanel;
        /// <summary>
        /// Starts as a detached instance rather than null, so the non-null check in
        /// OnControlSelectChanged passes before any entry is selected.
        /// </summary>
        private ListViewControl selectedlistViewControl = new ListViewControl();
        private ProtectionGroup protectionGroup;
        private int listViewHeight = 30;

        public event EventHandler<EventArgs> OnPanelResized;

        public SettingsGroupListView()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // The context becomes this panel's id before the controls are built.
            base.SetPanelId(context);

            InitializeControls();
        }

        private void InitializeControls()
        {
            // A missing group, or a value of another type, makes the as-cast null and leaves the
            // view empty.
            protectionGroup = hmiPresenter.GetInfo("GetSettingsSubGroup") as ProtectionGroup;

            if (protectionGroup == null)
            {
                return;
            }

            protectionGroup.ProtectionGroups.ForEach(item =>
            {
                ListViewControl listViewControl = new ListViewControl()
                {
                    Title = item.Name.ToUpper(),
                    PanelID = item.Id,
                    Selected = false,
                    SizeH = 200
                };

                listViewControl.Size = new Size(flowLayoutPanel.Size.Width - 10, listViewControl.Size.Height);
                // Every entry is subscribed, hidden ones too, so they respond once shown.
                listViewControl.OnControlSelected += OnControlSelectChanged;

                if (item.isEnabled)
                {
                    listViewHeight += listViewControl.Height;
                    flowLayoutPanel.Controls.Add(listViewControl);
                }
                listViewControls.Add(listViewControl);

                if (!listViewControlOrder.Contains(listViewControl.PanelID))
                {
                    listViewControlOrder.Add(listViewControl.PanelID);
                }
            });

            // selectedlistViewControl is assigned after SelectControl, so any handler run by that
            // call still sees the previous selection.
            ListViewControl listView = GetFlowLayoutControls().FirstOrDefault();
            if (listView != null)
            {
                listView.SelectControl();
                selectedlistViewControl = listView;
            }
        }

        public override void DestroyLayout()
        {
            // Teardown covers every created entry, not just the visible ones, before child panels
            // and the base layout are destroyed.
            listViewControls?.ForEach(x =>
            {
                x.OnControlSelected -= OnControlSelectChanged;
                x.Dispose();
            });

            flowLayoutPanel.Controls.Clear();
            listViewControls?.Clear();

            if (childPanels != null)
            {
                childPanels.ForEach(x => x.DestroyLayout());
                childPanels.Clear();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// Same teardown as DestroyLayout, ending in base.Unload instead.
        /// </summary>
        public override void Unload()
        {
            listViewControls?.ForEach(x =>
            {
                x.OnControlSelected -= OnControlSelectChanged;
                x.Dispose();
            });

            flowLayoutPanel.Controls.Clear();
            listViewControls?.Clear();

            if (childPanels != null)
            {
                childPanels.ForEach(x => x.DestroyLayout());
                childPanels.Clear();
            }

            base.Unload();
        }

        private void OnControlSelectChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                ListViewControl control = sender as ListViewControl;

                // Re-clicking the current entry does nothing; clicking B while A is selected
                // clears A, marks B and loads B's panel.
                if (control != null && selectedlistViewControl != null && selectedlistViewControl != control)
                {
                    selectedlistViewControl.Selected = false;
                    selectedlistViewControl = control;
                    selectedlistViewControl.Selected = true;

                    LoadSelectedListControlInformation();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Replaces the hosted child. It needs at least one visible entry, destroys the old child,
        /// creates the panel for the selected id, hosts it, builds it and resizes.
        /// </summary>
        private void LoadSelectedListControlInformation()
        {
            if (selectedlistViewControl != null && flowLayoutPanel.Controls.Count > 0)
            {
                if (selectedPanel != null)
                {
                    childPanels.Remove(selectedPanel as DtmCommonPanel);
                    selectedPanel.DestroyLayout();
                }

                string id = selectedlistViewControl.PanelID;
                DtmCommonPanel panel = GetPanel(id) as DtmCommonPanel;
                if (panel != null)
                {
                    panel.Name = id;
                    // The owner id is passed through and the group id becomes the data source,
                    // both before BuildLayout runs.
                    panel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    panel.SetPropertyValue("DATA_SOURCE_ID", id, true);

                    childPanels.Add(panel);

                    selectedPanel = panel;
                    panelContainer.Controls.Clear();
                    panelContainer.Controls.Add(selectedPanel as Control);
                    selectedPanel.BuildLayout(id);

                    SetPanelHeight();
                }
            }
        }

        /// <summary>
        /// Runs after the entry has left the flow layout. It selects the hidden entry and drops its
        /// panel. If that entry was the current one, the first remaining visible entry is selected;
        /// otherwise the previous selection is restored.
        /// </summary>
        private void UnloadSelectedListControlInformation(ListViewControl listViewControl)
        {
            ListViewControl tempListViewControl = selectedlistViewControl;
            listViewControl.SelectControl();
            RemoveSelectedPanel();
            if (listViewControl == tempListViewControl)
            {
                GetFlowLayoutControls().FirstOrDefault()?.SelectControl();
            }
            else
            {
                tempListViewControl?.SelectControl();
            }
            listViewControl.Selected = false;
        }

        private void RemoveSelectedPanel()
        {
            if (selectedlistViewControl != null && selectedPanel != null)
            {
                childPanels?.Remove(selectedPanel as DtmCommonPanel);
                selectedPanel.DestroyLayout();
                // Null here lets ShowHideListViewControls see that no child is loaded.
                selectedPanel = null;
            }
        }

        internal void ShowHideListViewControls(string groupId, bool isEnable)
        {
            // An unknown groupId matches nothing, and the call is a no-op.
            ListViewControl listViewControl = listViewControls?.Where(x => x.PanelID.Equals(groupId))?.FirstOrDefault();

            if (listViewControl != null)
            {
                if (isEnable)
                {
                    // Controls.Add appends at the end, so SortFlowLayoutControls restores the
                    // original position.
                    flowLayoutPanel.Controls.Add(listViewControl);
                    listViewHeight += listViewControl.Height;
                    SortFlowLayoutControls();

                    // When this is the only visible entry, it is selected, and a panel is loaded
                    // if none is hosted.
                    if (GetFlowLayoutControls().Count == 1)
                    {
                        listViewControl.SelectControl();
                        if (selectedPanel == null)
                        {
                            LoadSelectedListControlInformation();
                        }
                    }
                }
                else
                {
                    flowLayoutPanel.Controls.Remove(listViewControl);
                    listViewHeight -= listViewControl.Height;
                    UnloadSelectedListControlInformation(listViewControl); 
                }

                SetPanelHeight();
            }
        }

        /// <summary>
        /// For order [A,B,C], with B and C visible and A just appended, A gets index 0, B 1 and C
        /// 2; ids not visible are skipped without using an index.
        /// </summary>
        private void SortFlowLayoutControls()
        {
            int index = 0;
            foreach (string panelId in listViewControlOrder)
            {
                ListViewControl listViewControl = GetFlowLayoutControls()?.Where(x => x.PanelID.Equals(panelId))?.FirstOrDefault();
                if (listViewControl != null)
                {
                    flowLayoutPanel.Controls.SetChildIndex(listViewControl, index++);
                }
            }
        }

        private List<ListViewControl> GetFlowLayoutControls() => flowLayoutPanel.Controls.OfType<ListViewControl>()?.ToList() ?? new List<ListViewControl>();

        /// <summary>
        /// Recomputed from the visible entries: a base of 30 plus each entry's height.
        /// </summary>
        private int GetListViewHeight()
        {
            int height = 30;
            (flowLayoutPanel.Controls.OfType<ListViewControl>()?.ToList() ?? new List<ListViewControl>()).ForEach(x =>
            {
                height += x.Height;
            });
            return height;
        }

        private void SetPanelHeight()
        {
            // For example, three 40-pixel entries give 30+120=150; a 400-pixel child makes the
            // height 400, and with no child it is 150.
            int height = childPanels.Any() ? childPanels.Max(x => x.Height) : 0;
            Height = GetListViewHeight() > height ? GetListViewHeight() : height;

            OnPanelResized?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components before the base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel;
        private Panel panelContainer;

        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.flowLayoutPanel.Size = new System.Drawing.Size(255, 439);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // panelContainer
            // 
            this.panelContainer.AutoScroll = true;
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(255, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(795, 439);
            this.panelContainer.TabIndex = 1;
            // 
            // SettingsGroupListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.flowLayoutPanel);
            this.Location = new System.Drawing.Point(2, 0);
            this.Name = "SettingsGroupListView";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            this.Size = new System.Drawing.Size(1050, 439);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
