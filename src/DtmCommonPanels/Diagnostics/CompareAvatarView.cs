/*
 * Shows a side-by-side comparison of project avatars and island avatars, with a grid listing the
 * mismatches between them. Updates arrive through SetInfo, keyed by an info id string. Calls from
 * other threads are re-posted to the UI thread, and nothing is applied until the control's handle
 * exists. Because of that, OnHandleCreated pulls the cached island list from the presenter and
 * replays it. RefreshTopology asks the presenter for a new comparison, but only while online. The
 * grid's columns are built once in the constructor, and each mismatch update rebinds the grid to a
 * fresh, sorted BindingSource.
 */
namespace DtmCommonPanels.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using GarneVik.CustomControls;
    using DtmCommonPanels.Properties;
    using DtmCommonShared;
    using DtmCommonShared.Model;
    using GUILibraryInterfaces.UIPresenter;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// CompareAvatar window which displays the avatar information.
    /// </summary>
    public partial class CompareAvatarView : AvatarListView
    {
        private const string AVATAR_OR_DEVICE_MISMATCH = "MismatchAvatarOrDevice";

        private const string NOMISMATCH = "NoMismatch";

        private const string VALUE_MISMATCH = "ValueMismatch";

        /// <summary>
        /// Initializes a new instance of the CompareAvatarView class.
        /// </summary>
        public CompareAvatarView()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the designer-created grid exists before its
            // columns are replaced.
            this.InitializeMisMatchGridView();
        }

        /// <summary>
        /// Occurs when a Handle is created.
        /// </summary>
        /// <param name="e">The OnHandleCreated event.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The project layout panel is built only on the first handle creation; if the handle
            // is recreated, the existing panel is kept.
            if (this.avatarListViewLayoutPanel == null)
            {
                this.avatarListViewLayoutPanel = new FlowLayoutPanel()
                {
                    Location = new Point(0, 10),
                    WrapContents = false,
                    FlowDirection = FlowDirection.TopDown,
                    AutoScroll = false,
                    AutoSize = true
                };
                this.projectAvatarList.Controls.Add(this.avatarListViewLayoutPanel);
                this.avatarViewPanelTableLayout.Dock = DockStyle.None;
                this.avatarViewPanelTableLayout.Width = this.avatarListViewLayoutPanel.Width;
            }

            // SetInfo ignores island updates that arrive before the handle exists, so the
            // presenter's cached list is fetched and applied here.
            var avatarInfo = this.hmiPresenter.GetInfo("UpdateIslandAvatarInfo") as List<AvatarNode>;
            if (avatarInfo != null && avatarInfo.Count > 0)
            {
                // get island info before handle created for projectAvatarList.
                this.SetInfo("UpdateIslandAvatarInfo", avatarInfo);
            }

            // The base handler runs after the island tiles are built, so base handling of
            // HandleCreated sees the populated list.
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// SetInfo of the Mismatch CompareAvatarsPanel.
        /// </summary>
        /// <param name="infoId">The information id is UpdateIslandAvatarInfo.</param>
        /// <param name="newValue">Sets a new value of the information available in the list of Avatar nodes.</param>
        public override void SetInfo(string infoId, object newValue)
        {
            // The base class receives the update on the calling thread first; when the call is
            // marshaled, the re-posted call reaches the base again on the UI thread.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    (MethodInvoker)(() =>
                    {
                        this.SetInfo(infoId, newValue);
                    }));
                return;
            }
         
            // set panel info when handle created.
            if (this.IsHandleCreated)
            {
                // Each island update discards all existing tiles and rebuilds them, so the view
                // always mirrors the latest list.
                if ("UpdateIslandAvatarInfo".Equals(infoId))
                {
                    var avatarNodes = newValue as List<AvatarNode>;
                    // If the value is not a list, the old tiles stay in place, but the table
                    // height is still recalculated below.
                    if (avatarNodes != null)
                    {
                        this.islandAvatarList.Controls.Clear();
                        FlowLayoutPanel layoutPanel = new FlowLayoutPanel()
                        {
                            Location = new Point(0, 10),
                            WrapContents = false,
                            FlowDirection = FlowDirection.TopDown,
                            AutoScroll = false,
                            AutoSize = true
                        };

                        foreach (var item in avatarNodes)
                        {
                            // The display name comes from resources using the key Id + "_Name", so
                            // a node with Id "A1" looks up "A1_Name".
                            var avatarInfoTile = new AvatarInfoTile()
                            {
                                AvatarName = Resources.ResourceManager.GetString(item.Id + "_Name"),
                                AvatarDescription = item.Description,
                                AvatarImage = item.BitmapFile,
                                ShowAvatarLocation = false,
                                IsCloseable = false,
                                IsDragable = false,
                                IsSelectable = false,
                                BackColor = Color.FromArgb(247, 247, 247),
                                Status = item.Status,
                                IsAvatarCompareTabActive = true,
                            };
                            layoutPanel.Controls.Add(avatarInfoTile);
                        }

                        this.islandAvatarList.Controls.Add(layoutPanel);
                    }

                    // This runs after the island panel changes, so the shared table can grow to
                    // the taller of the two lists.
                    this.SetSizetoTableLayout();
                }
                else if ("UpdateMisMatchInfo".Equals(infoId))
                {
                    // A value of another type becomes null here, and UpdateMisMatchInfo treats
                    // null as empty, which clears the grid.
                    var misMatchInfos = newValue as List<MismatchInfo>;
                    this.UpdateMisMatchInfo(misMatchInfos);
                }
                else if ("DoCompare".Equals(infoId) && newValue is bool && (bool)newValue)
                {
                    // Only a true value starts a comparison; false is ignored.
                    this.RefreshTopology();
                }
                else if ("FileTransferInProgress".Equals(infoId) && newValue is bool && !(bool)newValue)
                {
                    // The refresh happens when a transfer reports false, meaning it is no longer
                    // in progress.
                    this.RefreshTopology();
                }
            }
        }

        /// <summary>
        /// Updates the avatar topology in Diagnostics and other views.
        /// </summary>
        public override void RefreshTopology()
        {
            // The base refresh runs on the calling thread before this method marshals itself to
            // the UI thread.
            base.RefreshTopology();
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    (MethodInvoker)(() =>
                    {
                        this.RefreshTopology();
                    }));
                return;
            }

            if (this.isOnline)
            {
                // When offline, no comparison request is sent.
                this.hmiPresenter.SendPerformActionExtRequest("RefreshAvatarTopologyComparison", null);
            }
        }

        /// <summary>
        /// Initializes the Mismatch details DataGridView.
        /// </summary>
        private void InitializeMisMatchGridView()
        {
            this.bindingSource = new BindingSource();
            // Automatic column generation is turned off so only the four columns below appear;
            // each DataPropertyName must match a MismatchInfo property name.
            this.misMatchDetailsGrid.AutoGenerateColumns = false;
            // Clears any columns created by the designer, so the grid is not left with duplicate
            // columns.
            this.misMatchDetailsGrid.Columns.Clear();

            DataGridViewTextBoxColumn locationColumn = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "AvatarLocation",
                HeaderText = Resources.Mismatch_AvatarNumber
            };

            locationColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.misMatchDetailsGrid.Columns.Add(locationColumn);

            DataGridViewTextBoxColumn paramColumn = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Parameter",
                HeaderText = Resources.Mismatch_Parameter
            };

            this.misMatchDetailsGrid.Columns.Add(paramColumn);

            DataGridViewTextBoxColumn projectValueColumn = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "ProjectDeviceValue",
                HeaderText = Resources.Mismatch_ProjectDeviceValue
            };

            this.misMatchDetailsGrid.Columns.Add(projectValueColumn);

            DataGridViewTextBoxColumn islandDeviceValue = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "IslandDeviceValue",
                HeaderText = Resources.Mismatch_IslandDeviceValue
            };

            this.misMatchDetailsGrid.Columns.Add(islandDeviceValue);
        }

        /// <summary>
        /// Updates the Mismatch details.
        /// </summary>
        /// <param name="misMatchInfos">List of MismatchInfos.</param>
        private void UpdateMisMatchInfo(List<MismatchInfo> misMatchInfos)
        {
            // A new BindingSource replaces the old one on every update instead of clearing it, so
            // the grid never shows rows from a previous list.
            this.bindingSource = new BindingSource();
            if (misMatchInfos != null && misMatchInfos.Count > 0)
            {
                // Rows are sorted by location. OrderBy is stable, so locations 3, 1, 1 become 1,
                // 1, 3, and the two rows at location 1 keep their input order. The caller's list
                // is not reordered.
                misMatchInfos.OrderBy(x => x.AvatarLocation).ToList().ForEach(item =>
                    this.bindingSource.Add(item));
            }

            this.misMatchDetailsGrid.DataSource = this.bindingSource;
        }

        /// <summary>
        /// Resets the table's position and sets its height to the taller of the two avatar lists.
        /// </summary>
        private void SetSizetoTableLayout()
        {
            this.avatarViewPanelTableLayout.Location = new Point(0, 0);
            // With a project list 240 pixels tall and an island list 310 pixels tall, the table
            // height becomes 310.
            this.avatarViewPanelTableLayout.Height = this.projectAvatarList.Height >= this.islandAvatarList.Height ? this.projectAvatarList.Height : this.islandAvatarList.Height;
        }
    }
}
