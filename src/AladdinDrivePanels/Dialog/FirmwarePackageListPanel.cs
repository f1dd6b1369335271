/*
 * Shows the update server's firmware packages as flat tree nodes, each node carrying its
 * FirmwarePackage in Tag, and raises a download request for the selected node. Setting
 * FirmWarePackages rebuilds the nodes and raises OnPackageNodeChanged, as a selection change does,
 * so the owner can reread SelectedPackage and set DownloadEnable. The download button starts
 * disabled, and only DownloadEnable turns it on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DtmCommonShared.Model;

namespace AladdinDrivePanels.Dialog
{
	/// <summary>
	/// Lists the firmware packages of the update server catalog, one node a package, and downloads the selected one.
	/// </summary>
	public class FirmwarePackageListPanel : UserControl, IFirmwarePanel
	{
		private readonly TreeView packagesTreeView;
		private readonly Button downloadButton;

		public event EventHandler<DownloadPackageArgs> OnDownloadPackage;
		public event EventHandler OnPackageNodeChanged;

		public FirmwarePackageListPanel()
		{
			// HideSelection false keeps the chosen package highlighted when focus moves to the
			// download button.
			packagesTreeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
			packagesTreeView.AfterSelect += PackagesTreeView_AfterSelect;
			downloadButton = new Button { Text = "Download", Dock = DockStyle.Bottom, Enabled = false };
			downloadButton.Click += DownloadButton_Click;
			Controls.Add(packagesTreeView);
			Controls.Add(downloadButton);
			Size = new System.Drawing.Size(400, 200);
		}

		public List<FirmwarePackage> FirmWarePackages
		{
			set
			{
				packagesTreeView.BeginUpdate();
				// Clearing drops the old selection, so SelectedPackage is null until the user
				// picks again. A null list leaves the tree empty.
				packagesTreeView.Nodes.Clear();
				if (value != null)
				{
					foreach (FirmwarePackage package in value)
					{
						TreeNode node = new TreeNode(string.Format("{0} ({1}) - {2}", package.Name, package.PackageVersion, package.UpdateOption));
						node.Tag = package;
						node.ToolTipText = package.Description;
						packagesTreeView.Nodes.Add(node);
					}
				}
				packagesTreeView.EndUpdate();
				OnPackageNodeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool DownloadEnable
		{
			set { downloadButton.Enabled = value; }
		}

		public FirmwarePackage SelectedPackage
		{
			get { return packagesTreeView.SelectedNode?.Tag as FirmwarePackage; }
		}

		public bool UpdateFromServer
		{
			get { return true; }
		}

		private void PackagesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			OnPackageNodeChanged?.Invoke(this, EventArgs.Empty);
		}

		private void DownloadButton_Click(object sender, EventArgs e)
		{
			// Guards a click made with no node selected, so handlers never receive a null package.
			if (SelectedPackage != null)
			{
				OnDownloadPackage?.Invoke(this, new DownloadPackageArgs { FirmwarePackage = SelectedPackage });
			}
		}
	}
}
