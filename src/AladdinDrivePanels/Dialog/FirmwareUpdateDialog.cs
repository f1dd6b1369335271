/*
 * Runs a firmware update dialog where the user picks a package from a server catalog or from a
 * file on the PC, can download a catalog package to a chosen path, and can request an update of
 * the connected device. The dialog talks to the rest of the system only through its presenter. It
 * sends action requests, synchronous ones where it needs an answer (save path, chosen file) and
 * asynchronous ones for sync, download and update. The presenter turns incoming HMI events and
 * async responses back into dialog calls, and each of those calls re-posts itself to the UI
 * thread. The Update button state is derived in one place from the online flag, the modification
 * permission and the active panel's selected package. CreateHMIPresenter must run before
 * BuildLayout, because layout already queries the presenter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AladdinDrivePanels.Properties;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;
using Newtonsoft.Json;
using DtmCommonShared;
using DtmCommonShared.Model;

namespace AladdinDrivePanels.Dialog
{
   
    /// <summary>
    /// Hosts two interchangeable package panels in pnlFirmwarePackage, a server catalog list and a
    /// from-PC file panel; the radio buttons decide which one is in the control collection and
    /// which one SelectedPanel returns.
    /// </summary>
    public class FirmwareUpdateDialog : PSDialogBoxGeneric
    {
        
        private FirmwarePackageListPanel firmwarePackageListPanel;
        private FirmwarePackagePanel firmwarePackagePanel;
        private FirmwareUpdateDialogHMIPresenter firmwareUpdatePresenter;
        /// <summary>
        /// Destination chosen in the save dialog; the downloaded zip is copied here when the
        /// download finishes.
        /// </summary>
        private string downloadFilePath;
        /// <summary>
        /// Set when a download starts and never cleared; UpdateDownloadFinished treats null as
        /// failure and uses the code as the name of the temp folder holding the zip.
        /// </summary>
        private string downloadFwPackageCode;
        /// <summary>
        /// Read from the presenter at layout and then updated by IsOnline events; both Update paths
        /// require it.
        /// </summary>
        private bool isOnline;

        public FirmwareUpdateDialog()
        {
            InitializeComponent(); 
        }

        public override void BuildLayout(string context)
        {
            // If this changes the check state, it raises CheckedChanged, which runs the server
            // branch of UpdateFromServer_Rdbtn_CheckedChanged and sends a sync request, so the
            // presenter must exist by now.
            rdUpdateFromServer.Checked = true;  // Update from server will be by default Selected.
            base.BuildLayout(context);
            // The cast throws if the presenter does not return a boolean for this key.
            isOnline = (bool)firmwareUpdatePresenter.GetInfo("IsOnline");
            progressBar1.Visible = true;
            // Marquee shows an indefinite wait for the catalog sync; SetConnectionStatus hides it
            // again.
            progressBar1.Style = ProgressBarStyle.Marquee;
            firmwarePackageListPanel = new FirmwarePackageListPanel();
            // These subscriptions are removed in DestroyLayout.
            firmwarePackageListPanel.OnDownloadPackage += FirmwarePackageListPanel_OnDownloadPackage;
            firmwarePackageListPanel.OnPackageNodeChanged += FirmwarePackageListPanel_OnPackageNodeChanged;
            firmwarePackageListPanel.Location = new System.Drawing.Point(0, 0);
            pnlFirmwarePackage.Controls.Add(firmwarePackageListPanel);
            object[] deviceInfo = firmwareUpdatePresenter.GetInfo("CONNECTED_DEVICE_INFO") as object[];
            // Expects reference, firmware version and package version at indices 0 to 2; a missing
            // or shorter array leaves the designer text in place.
            if (deviceInfo != null && deviceInfo.Length >= 3)
            {
                lblReference.Text = deviceInfo[0] as string;
                lblVersion.Text = deviceInfo[1] as string;
                lblPackageVersion.Text = deviceInfo[2] as string;
            }
            UpdateState();
        }

        /// <summary>
        /// Detaches handlers from both panels so they no longer call back into a torn-down dialog;
        /// the from-PC panel exists only if the user ever chose it.
        /// </summary>
        public override void DestroyLayout()
        {
            base.DestroyLayout();
            if (firmwarePackageListPanel != null)
            {
                firmwarePackageListPanel.OnDownloadPackage -= FirmwarePackageListPanel_OnDownloadPackage;
                firmwarePackageListPanel.OnPackageNodeChanged -= FirmwarePackageListPanel_OnPackageNodeChanged;
            }
            if (firmwarePackagePanel != null)
                firmwarePackagePanel.OpenFileDialogEvent -= FirmwarePackagePanel_OpenFileDialogEvent;
        }

        public override GUILibraryInterfaces.UIPresenter.HMIPresenter CreateHMIPresenter(string id)
        {
            // Created once; later calls return the same instance and ignore the new id.
            if (firmwareUpdatePresenter == null)
                firmwareUpdatePresenter = new FirmwareUpdateDialogHMIPresenter(id, this);
            return firmwareUpdatePresenter;
        }

        /// <summary>
        /// Returns null until CreateHMIPresenter has run.
        /// </summary>
        public override HMIPresenter GetHMIPresenter(string id)
        {
            return firmwareUpdatePresenter;
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            // Called from non-UI threads, so it re-posts itself with BeginInvoke without blocking
            // the caller; the posted call finds InvokeRequired false and runs the else branch. The
            // other public and internal entry points below use the same pattern.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.SetAllowModificationValue(allowModification);
                });
            }
            else
            {
                base.SetAllowModificationValue(allowModification);
                UpdateState();
            }
        }

        public void SetOnlineState(bool online)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.SetOnlineState(online);
                });
            }
            else
            {
                isOnline = online;
                UpdateState();
            }
        }

        internal void UpdateDownloadFinished(bool status)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.UpdateDownloadFinished(status);
                });
            }
            else
            {
                // A true status counts as success only if this dialog started a download, i.e. the
                // package code was set.
                if (status == true && downloadFwPackageCode != null)
                {
                    UpdateState();
                    pnlFirmwarePackage.Enabled = true;
                    deviceInfoPanel.Enabled = true;
                    progressBar1.Style = ProgressBarStyle.Blocks;
                    progressBar1.Value = 100;
                    // For a package code "P1" this yields the temp path followed by the fixed
                    // segments and then "P1", the folder searched for the zip.
                    string downloadedDirPath = Path.Combine(Path.GetTempPath(), "CyneTro", "Packages", "ZIP");
                    downloadedDirPath = Path.Combine(downloadedDirPath, downloadFwPackageCode);
                    if (Directory.Exists(downloadedDirPath))
                    {
                        string[] zipFiles = Directory.GetFiles(downloadedDirPath, "*.zip");
                        // Only the first match returned by GetFiles is copied, overwriting any
                        // file at the chosen path; the order GetFiles returns is not guaranteed.
                        if (zipFiles.Length >= 1)
                        {
                            try
                            {
                                File.Copy(Path.Combine(downloadedDirPath, zipFiles[0]), downloadFilePath, true);
                            }
                            catch (Exception exp)
                            {
                                // A failed copy is only traced; the success message below is still
                                // shown.
                                Trace.WriteLine("SHG::FirmwareDownload::File copy failed  " + exp.Message);
                            }
                        }
                    }
                    lblProgressMessage.Text = Resources.Message_Download_Successful;
                }
                else
                {
                    // On failure the bar is hidden instead of left full, and the controls disabled
                    // when the download started are enabled again.
                    progressBar1.Style = ProgressBarStyle.Blocks;
                    progressBar1.Visible = false;
                    pnlFirmwarePackage.Enabled = true;
                    deviceInfoPanel.Enabled = true;
                    UpdateState();
                    lblProgressMessage.Text = Resources.Message_Download_Failed;
                }
            }
        }

        internal void UpdateDownloadProgress(string progress, string progressMessage)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.UpdateDownloadProgress(progress, progressMessage);
                });
            }
            else
            {
                // A marquee cannot show a value, so numeric progress switches the bar to block
                // style first.
                if (progressBar1.Style != ProgressBarStyle.Blocks)
                {
                    progressBar1.Style = ProgressBarStyle.Blocks;
                }
                int value = 0;
                // An unparseable string leaves value at 0; for example "45" sets the bar to 45,
                // while "150" with a maximum of 100 leaves the bar unchanged and only updates the
                // message.
                int.TryParse(progress, out value);
                lblProgressMessage.Text = progressMessage;
                if (value >= progressBar1.Minimum && value <= progressBar1.Maximum)
                {
                    progressBar1.Value = value;
                }
            }
        }

        /// <summary>
        /// Applies the result of a catalog sync. Success loads the package list and enables
        /// downloading; failure empties the list. In every case the package area is re-enabled and
        /// the bar hidden.
        /// </summary>
        internal void SetConnectionStatus(List<FirmwarePackage> packages, bool connectionStatus, string message)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.SetConnectionStatus(packages, connectionStatus, message);
                });
            }
            else
            {
                if ((firmwarePackageListPanel != null) && (connectionStatus == true))
                {
                    lblProgressMessage.Text = Resources.Message_Connected_to_Server;
                    firmwarePackageListPanel.FirmWarePackages = packages;
                    firmwarePackageListPanel.DownloadEnable = true;
                }
                else if ((connectionStatus == false) && (firmwarePackageListPanel != null))
                {
                    // Clears any packages left from an earlier sync.
                    firmwarePackageListPanel.FirmWarePackages = new List<FirmwarePackage>();  // Assign empty packages in case of failure.
                    lblProgressMessage.Text = Resources.Message_Connection_to_server_failed;
                }
                pnlFirmwarePackage.Enabled = true;
                progressBar1.Style = ProgressBarStyle.Continuous;
                progressBar1.Visible = false;
            }
        }

        /// <summary>
        /// Receives the first async response forwarded by the presenter; only UPDATE_FIRMWARE is
        /// acted on, undoing the locking done by OnUpdateButtonClick, and other action ids change
        /// nothing.
        /// </summary>
        public void NotifyAsyncUpdate(String actionId, bool success)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.NotifyAsyncUpdate(actionId, success);
                });
            }
            else
            {
                if ("UPDATE_FIRMWARE".Equals(actionId))
                {
                    pnlFirmwarePackage.Enabled = true;
                    deviceInfoPanel.Enabled = true;
                    UpdateState();
                    progressBar1.Visible = false;
                }
            }
        }

        /// <summary>
        /// Status without a numeric value, so the bar goes back to marquee.
        /// </summary>
        public void UpdateProgressStatus(string progressMessage)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.UpdateProgressStatus(progressMessage);
                });
            }
            else
            {
                if (progressBar1.Style != ProgressBarStyle.Marquee)
                {
                    progressBar1.Style = ProgressBarStyle.Marquee;
                }
                this.lblProgressMessage.Text = progressMessage;
            }
        }

        private void UpdateState()
        {
            // Update needs all of these: online, modification allowed, an active panel with a
            // selected package, and that package's option being update, downgrade or reinstall;
            // any other option disables the button.
            btnUpdate.Enabled = isOnline && // Update is possible only when online.
                base.AllowModification &&
                (SelectedPanel != null) && (SelectedPanel.SelectedPackage != null) &&
                ((SelectedPanel.SelectedPackage.UpdateOption == FirmwareUpdateOption.UPDATE) ||
                  SelectedPanel.SelectedPackage.UpdateOption == FirmwareUpdateOption.DOWNGRADE ||
                  SelectedPanel.SelectedPackage.UpdateOption == FirmwareUpdateOption.REINSTALL);
        }

        /// <summary>
        /// Follows the server radio button; in PC mode it returns the from-PC panel, which stays
        /// null until the user first selects that mode, so callers check for null.
        /// </summary>
        private IFirmwarePanel SelectedPanel
        {
            get {
                IFirmwarePanel panel;
                if (rdUpdateFromServer.Checked)
                    panel = firmwarePackageListPanel;
                else
                    panel = firmwarePackagePanel;
                return panel;
            }
        }

        private void FirmwarePackageListPanel_OnPackageNodeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.FirmwarePackageListPanel_OnPackageNodeChanged(sender, e);
                });
            }
            else
            {
                // A new selection clears progress left from an earlier sync or download before the
                // button state is recomputed.
                progressBar1.Visible = false;
                lblProgressMessage.Text = string.Empty;
                UpdateState();
            }
        }

        private void FirmwarePackageListPanel_OnDownloadPackage(object sender, DownloadPackageArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    this.FirmwarePackageListPanel_OnDownloadPackage(sender, e);
                });
            }
            else
            {
                if ((e != null) && (e.FirmwarePackage != null))
                {
                    // Blocks until the presenter returns a save path; the suggested name is the
                    // package name plus ".zip", e.g. "Pkg" becomes "Pkg.zip". A null or empty
                    // result means the user cancelled.
                    downloadFilePath = firmwareUpdatePresenter.SendPerformActionRequest("SHOW_SAVE_DIALOG", e.FirmwarePackage.Name + ".zip") as string;
                    if (!string.IsNullOrEmpty(downloadFilePath))
                    {
                        // The UI stays locked until UpdateDownloadFinished re-enables it.
                        pnlFirmwarePackage.Enabled = false;
                        deviceInfoPanel.Enabled = false;
                        btnUpdate.Enabled = false;
                        // Show progress
                        downloadFwPackageCode = e.FirmwarePackage.PackageCode;
                        progressBar1.Visible = true;
                        progressBar1.Style = ProgressBarStyle.Marquee;
                        lblProgressMessage.Text =Resources.Message_Downloading_firmware_package;
                        firmwareUpdatePresenter.SendPerformActionRequestAsync("DOWNLOAD_PACKAGE", e.FirmwarePackage);
                    }
                    else
                    {
                        progressBar1.Visible = false;
                        lblProgressMessage.Text = string.Empty;
                    }
                }
            }
        }

        #region EventHandlers
        /// <summary>
        /// Saves the check box state as JSON in the settings file. An existing file is read first
        /// so its other properties are kept, and any exception is swallowed so the dialog always
        /// closes.
        /// </summary>
        private void OnCloseButtonClick(object sender, EventArgs e)
        {
          try
            {
                CheckFirmware checkFirmware = null;
                string path = GetFilePath();
                if (File.Exists(path))
                {
                    checkFirmware = JsonConvert.DeserializeObject<CheckFirmware>(File.ReadAllText(path));
                    checkFirmware.CheckLatestFirmware = checkBox1.Checked;
                }

                // Covers the case where no settings file exists yet.
                if (checkFirmware == null)
                {
                    checkFirmware = new CheckFirmware();
                    checkFirmware.CheckLatestFirmware = checkBox1.Checked;
                }

                if (checkFirmware != null)
                {
                    var json = JsonConvert.SerializeObject(checkFirmware);
                    File.WriteAllText(path, json);
                }
            }
            catch (Exception) { }

            CloseDialogBox();
        }

        /// <summary>
        /// Builds a fixed path under the roaming application data folder whose last segment is the
        /// file name, without an extension. It creates the parent directory when the file is
        /// missing but never the file itself.
        /// </summary>
        private string GetFilePath()
        {
            string defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            defaultPath = Path.Combine(defaultPath, "Zallanex Electric");
            defaultPath = Path.Combine(defaultPath, "TeSys_island");
            defaultPath = Path.Combine(defaultPath, "CheckFirmware");
          
            FileInfo file = new FileInfo(defaultPath);
            // If the file doesn't exist yet, make sure its directory does.
            if (!file.Exists)
            {
                file.Directory?.Create(); // If the directory already exists, this method does nothing.
            }

            return defaultPath;
        }

        private void OnUpdateButtonClick(object sender, EventArgs e)
        {
            // Rechecks the same gates UpdateState uses before sending, since the click handler
            // does not rely on the button state alone.
            if (AllowModification && isOnline)  // Modification is possible only when online.
            {
                if (SelectedPanel?.SelectedPackage != null)
                {
                    pnlFirmwarePackage.Enabled = false;
                    deviceInfoPanel.Enabled = false;
                    progressBar1.Visible = true;
                    btnUpdate.Enabled = false;
                    progressBar1.Style = ProgressBarStyle.Marquee;
                    // Sends the selected package and the panel's UpdateFromServer flag as a
                    // two-element array; the controls stay disabled until NotifyAsyncUpdate
                    // reports UPDATE_FIRMWARE.
                    firmwareUpdatePresenter.SendPerformActionRequestAsync("UPDATE_FIRMWARE", new object[] { SelectedPanel.SelectedPackage, SelectedPanel.UpdateFromServer });
                }
            }

        }

        /// <summary>
        /// Wired only to the server radio button, so it runs both when server mode is checked and
        /// when it is unchecked; the unchecked branch is PC mode.
        /// </summary>
        private void UpdateFromServer_Rdbtn_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdBtn = sender as RadioButton;
            if (rdBtn != null)
            {
                if (rdBtn.Checked)
                {
                    // Update from server
                    if (firmwarePackagePanel != null)
                        pnlFirmwarePackage.Controls.Remove(firmwarePackagePanel);
                    pnlFirmwarePackage.Controls.Add(firmwarePackageListPanel);

                    // Each switch back to server mode syncs with the catalog again and disables
                    // the package area until SetConnectionStatus answers.
                    lblProgressMessage.Text = Resources.Message_Sync_With_Catalog;
                    progressBar1.Visible = true;
                    progressBar1.Style = ProgressBarStyle.Marquee;
                    pnlFirmwarePackage.Enabled = false;
                    firmwareUpdatePresenter.SendPerformActionRequestAsync("SYNC_WITH_SERVER", "SYNC_WITH_SERVER");
                }
                else
                {
                    // Update from PC
                    if (firmwarePackageListPanel != null)
                        pnlFirmwarePackage.Controls.Remove(firmwarePackageListPanel);
                    // The from-PC panel is created once and reused on later switches, keeping its
                    // chosen package.
                    if (firmwarePackagePanel == null)
                    {
                        firmwarePackagePanel = new FirmwarePackagePanel();
                        firmwarePackagePanel.OpenFileDialogEvent += FirmwarePackagePanel_OpenFileDialogEvent;
                    }
                    firmwarePackagePanel.Location = new System.Drawing.Point(0, 0);
                    pnlFirmwarePackage.Controls.Add(firmwarePackagePanel);
                    progressBar1.Visible = false;
                    lblProgressMessage.Text = string.Empty;
                }
            }
            UpdateState();
        }

        /// <summary>
        /// Answers the from-PC panel's request for a file. The out value stays empty when the
        /// presenter returns no package, and the panel is then left as it was.
        /// </summary>
        private void FirmwarePackagePanel_OpenFileDialogEvent(out string selectedFilePath)
        {
            selectedFilePath = string.Empty;
            FirmwarePackage selectedPackage = firmwareUpdatePresenter.GetInfo("OpenFileDialogAndGetFirmwarePackage") as FirmwarePackage;
            if (selectedPackage != null)
            {
                selectedFilePath = selectedPackage.FilePath;
                firmwarePackagePanel.Package = selectedPackage;
                UpdateState();
            }
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Panel deviceInfoPanel;
        private System.Windows.Forms.RadioButton rdUpdateFromPC;
        private System.Windows.Forms.RadioButton rdUpdateFromServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel fwTableLayoutPanel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlFirmwarePackage;
        private System.Windows.Forms.Label lblProgressMessage;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblPackageVersion;

        /// <summary>
        /// Disposes designer-created components before the base dialog is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: device info in table row 0, the package host panel in row 1, and the
        /// buttons, progress and check box in row 2. Only the server radio button has a
        /// CheckedChanged handler, and the check box starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblProgressMessage = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.deviceInfoPanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPackageVersion = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblReference = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rdUpdateFromPC = new System.Windows.Forms.RadioButton();
            this.rdUpdateFromServer = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.fwTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pnlFirmwarePackage = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.deviceInfoPanel.SuspendLayout();
            this.fwTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.panel2.Controls.Add(this.lblProgressMessage);
            this.panel2.Controls.Add(this.btnUpdate);
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Controls.Add(this.progressBar1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblProgressMessage
            // 
            this.lblProgressMessage.AutoEllipsis = true;
            resources.ApplyResources(this.lblProgressMessage, "lblProgressMessage");
            this.lblProgressMessage.Name = "lblProgressMessage";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.OnUpdateButtonClick);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.OnCloseButtonClick);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.ForeColor = System.Drawing.Color.Green;
            this.progressBar1.Name = "progressBar1";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoEllipsis = true;
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // deviceInfoPanel
            // 
            this.deviceInfoPanel.BackColor = System.Drawing.Color.White;
            this.deviceInfoPanel.Controls.Add(this.label5);
            this.deviceInfoPanel.Controls.Add(this.lblPackageVersion);
            this.deviceInfoPanel.Controls.Add(this.label4);
            this.deviceInfoPanel.Controls.Add(this.lblVersion);
            this.deviceInfoPanel.Controls.Add(this.lblReference);
            this.deviceInfoPanel.Controls.Add(this.label3);
            this.deviceInfoPanel.Controls.Add(this.rdUpdateFromPC);
            this.deviceInfoPanel.Controls.Add(this.rdUpdateFromServer);
            this.deviceInfoPanel.Controls.Add(this.label2);
            this.deviceInfoPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.deviceInfoPanel, "deviceInfoPanel");
            this.deviceInfoPanel.Name = "deviceInfoPanel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.label5.Name = "label5";
            // 
            // lblPackageVersion
            // 
            resources.ApplyResources(this.lblPackageVersion, "lblPackageVersion");
            this.lblPackageVersion.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblPackageVersion.Name = "lblPackageVersion";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.label4.Name = "label4";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblVersion.Name = "lblVersion";
            // 
            // lblReference
            // 
            resources.ApplyResources(this.lblReference, "lblReference");
            this.lblReference.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblReference.Name = "lblReference";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.label3.Name = "label3";
            // 
            // rdUpdateFromPC
            // 
            resources.ApplyResources(this.rdUpdateFromPC, "rdUpdateFromPC");
            this.rdUpdateFromPC.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.rdUpdateFromPC.Name = "rdUpdateFromPC";
            this.rdUpdateFromPC.TabStop = true;
            this.rdUpdateFromPC.UseVisualStyleBackColor = true;
            // 
            // rdUpdateFromServer
            // 
            resources.ApplyResources(this.rdUpdateFromServer, "rdUpdateFromServer");
            this.rdUpdateFromServer.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.rdUpdateFromServer.Name = "rdUpdateFromServer";
            this.rdUpdateFromServer.TabStop = true;
            this.rdUpdateFromServer.UseVisualStyleBackColor = true;
            this.rdUpdateFromServer.CheckedChanged += new System.EventHandler(this.UpdateFromServer_Rdbtn_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.label1.Name = "label1";
            // 
            // fwTableLayoutPanel
            // 
            resources.ApplyResources(this.fwTableLayoutPanel, "fwTableLayoutPanel");
            this.fwTableLayoutPanel.Controls.Add(this.deviceInfoPanel, 0, 0);
            this.fwTableLayoutPanel.Controls.Add(this.panel1, 0, 2);
            this.fwTableLayoutPanel.Controls.Add(this.pnlFirmwarePackage, 0, 1);
            this.fwTableLayoutPanel.Name = "fwTableLayoutPanel";
            // 
            // pnlFirmwarePackage
            // 
            resources.ApplyResources(this.pnlFirmwarePackage, "pnlFirmwarePackage");
            this.pnlFirmwarePackage.Name = "pnlFirmwarePackage";
            // 
            // FirmwareUpdateDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.fwTableLayoutPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.Name = "FirmwareUpdateDialog";
            resources.ApplyResources(this, "$this");
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            this.Title = "Firmware Update";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.deviceInfoPanel.ResumeLayout(false);
            this.deviceInfoPanel.PerformLayout();
            this.fwTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }

    /// <summary>
    /// Connects the dialog to the messaging layer. It forwards incoming events and async responses
    /// to the dialog and sends the dialog's action requests under its panel id.
    /// </summary>
    public class FirmwareUpdateDialogHMIPresenter : HMIPresenter
    {
        private FirmwareUpdateDialog panel = null;

        public FirmwareUpdateDialogHMIPresenter(string panelId, FirmwareUpdateDialog firmwareUpdateDialog) :
            base(panelId, firmwareUpdateDialog)
        {
            this.panel = firmwareUpdateDialog;
        }

        /// <summary>
        /// Only the first response is inspected, and only if it is a PerformActionRsp; anything
        /// else is ignored.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(KernelInterfaces.Techno.UiResponseMessage[] responseMessages)
        {
            if (responseMessages != null)
            {
                if (responseMessages.Length > 0)
                {
                    UIMessagesLibrary.UISpecificMessages.PerformActionRsp actionResponse = responseMessages[0] as UIMessagesLibrary.UISpecificMessages.PerformActionRsp;
                    if (actionResponse != null)
                    {
                        this.panel.NotifyAsyncUpdate(actionResponse.ActionId, actionResponse.Success);
                    }
                }
            }
        }

        public override void SetMessagesFromExternal(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
        {
            if (eventMessages != null)
            {
                if (eventMessages.Length > 0)
                {
                    // The base class processes the messages first; each HMI event is then routed
                    // to the dialog by name, and unknown names are ignored.
                    base.SetMessagesFromExternal(eventMessages);
                    for (int cpt = 0; cpt < eventMessages.Length; cpt++)
                    {
                        UIMessagesLibrary.UISpecificMessages.HMIEventMessage hieMessage = eventMessages[cpt] as UIMessagesLibrary.UISpecificMessages.HMIEventMessage;
                        if (hieMessage != null)
                        {
                            switch (hieMessage.HmiEvent)
                            {
                                case "CONNECTION_STATUS":
                                    object[] responseData = hieMessage.Value as object[];
                                    // Expects exactly [package list, connection flag, message];
                                    // any other shape is dropped. The flag cast still throws if
                                    // the second item is not a boolean.
                                    if(responseData == null || responseData.Length != 3 || !(responseData[0] is List<FirmwarePackage>))
                                        break;
                                    this.panel.SetConnectionStatus(responseData[0] as List<FirmwarePackage>,
                                        (bool)responseData[1],
                                        responseData[2] as string);
                                    break;

                                case "FW_DOWNLOAD_PROGRESS":
                                    object[] progressInfo = hieMessage.Value as object[];
                                    // Expects [progress text, message text], with progress parsed
                                    // later by UpdateDownloadProgress.
                                    if (progressInfo == null || progressInfo.Length != 2)
                                        break;
                                    this.panel.UpdateDownloadProgress(progressInfo[0] as string, progressInfo[1] as string);
                                    break;

                                case "FW_DOWNLOAD_FINISHED":
                                    // Non-boolean payloads are dropped rather than treated as
                                    // failure.
                                    if (!(hieMessage.Value is bool))
                                        break;
                                    this.panel.UpdateDownloadFinished((bool)hieMessage.Value);
                                    break;

                                case "IsOnline":
                                    if (!(hieMessage.Value is bool))
                                        break;
                                    this.panel.SetOnlineState((bool)hieMessage.Value);
                                    break;

                                case "PROGRESS_STATUS":
                                    // A value that is not a string shows as null, which clears the
                                    // label.
                                    this.panel.UpdateProgressStatus(hieMessage.Value as string);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a request and waits for it; a result is returned only when the reply is exactly
        /// one PerformActionRspExt, otherwise null, which the save-dialog path treats as a cancel.
        /// </summary>
        internal object SendPerformActionRequest(string actionId, object arguments)
        {
            object result = null;
            var request = new UIMessagesLibrary.UISpecificMessages.PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments };
            var response = SendRequestsSync(request);
            if ((response != null) && (response.Length == 1) && (response[0] is UIMessagesLibrary.UISpecificMessages.PerformActionRspExt))
                result = (response[0] as UIMessagesLibrary.UISpecificMessages.PerformActionRspExt).Result;
            return result;
        }
         
        /// <summary>
        /// Returns without waiting; the response comes back through NotifyAsyncRequestFinish.
        /// </summary>
        internal void SendPerformActionRequestAsync(string actionId, object arguments)
        {
            var request = new UIMessagesLibrary.UISpecificMessages.PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments };
            SendRequestAsync(request);
        }

    }
}
