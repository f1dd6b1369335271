/*
 * Lets the user pick a firmware package file on the PC. The browse button asks the owner for a
 * file path through an out-parameter event and shows that path. The owner then sets Package with
 * what it read from the file, and SelectedPackage returns that package. UpdateFromServer is always
 * false, marking the package as local.
 */
using System;
using System.Windows.Forms;
using DtmCommonShared.Model;

namespace AladdinDrivePanels.Dialog
{
	/// <summary>
	/// Offers a firmware package file chosen on the PC: a browse button asks the dialog for the file and the panel
	/// shows the package read from it.
	/// </summary>
	public class FirmwarePackagePanel : UserControl, IFirmwarePanel
	{
		/// <summary>
		/// An out-parameter handler lets the owner both show the file dialog and return the chosen
		/// path. With several subscribers, only the path set by the last one invoked survives.
		/// </summary>
		public delegate void OpenFileDialogEventHandler(out string selectedFilePath);

		private readonly TextBox filePathTextBox;
		private readonly Button browseButton;
		private readonly Label packageLabel;
		private FirmwarePackage package;

		public event OpenFileDialogEventHandler OpenFileDialogEvent;

		public FirmwarePackagePanel()
		{
			filePathTextBox = new TextBox { ReadOnly = true, Location = new System.Drawing.Point(3, 5), Width = 300 };
			browseButton = new Button { Text = "...", Location = new System.Drawing.Point(310, 3), Width = 40 };
			browseButton.Click += BrowseButton_Click;
			packageLabel = new Label { Location = new System.Drawing.Point(3, 35), AutoSize = true };
			Controls.Add(filePathTextBox);
			Controls.Add(browseButton);
			Controls.Add(packageLabel);
			Size = new System.Drawing.Size(400, 200);
		}

		public FirmwarePackage Package
		{
			set
			{
				package = value;
				packageLabel.Text = value == null ? string.Empty
					: string.Format("{0} ({1}) - {2}", value.Name, value.PackageVersion, value.UpdateOption);
			}
		}

		public FirmwarePackage SelectedPackage
		{
			get { return package; }
		}

		public bool UpdateFromServer
		{
			get { return false; }
		}

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			if (OpenFileDialogEvent != null)
			{
				string selectedFilePath;
				OpenFileDialogEvent(out selectedFilePath);
				filePathTextBox.Text = selectedFilePath;
			}
		}
	}
}
