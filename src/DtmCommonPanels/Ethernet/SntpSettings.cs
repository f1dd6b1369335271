using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.BaseClassContainer;
using DtmCommonPanels.Common;

namespace DtmCommonPanels.Ethernet
{
    ///<summary>
    ///<para>Sntp Settings class inherit from DtmCommonPanel</para>
    ///</summary>
    ///<seealso cref="System.Windows.Forms.UserControl" />
    public partial class SntpSettings : DtmCommonPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SntpSettings"/> class.
        /// </summary>
        public SntpSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Build the panel layout and align the controls to fit the panel width and optionally add a scroll bar when 
        /// it doesn't fit panel height
        /// </summary>
        /// <param name="context"></param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            isTooltipNeeded = true;
            Dictionary<string, bool> cacheSntpSettingsData = hmiPresenter.GetInfo("SntpDefaultSettings") as Dictionary<string, bool>;
            if (cacheSntpSettingsData != null && cacheSntpSettingsData.ContainsKey("SntpEnable"))
            {
                bool sntpEnable = cacheSntpSettingsData["SntpEnable"];
                rdSntpEnable.Checked = sntpEnable;
                rdSntpDisable.Checked = !rdSntpEnable.Checked;
                EnableSntpControls(rdSntpEnable.Checked);
            }
        }

        ///<summary>
        ///<para>Sets the information.</para>
        ///</summary>
        ///<param name="infoId">The information identifier.</param>
        ///<param name="newValue">The new value.</param>
        ///<returns>Nothing</returns>

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                //Need to invoke when not in the UI thread
                this.BeginInvoke(new MethodInvoker(() => this.SetInfo(infoId, newValue)));
                return;
            }

            if (this.IsHandleCreated)
            {
                if ("SntpEnable".Equals(infoId) && newValue is bool)
                {
                    EnableSntpControls((bool)newValue);
                    rdSntpDisable.Checked = !((bool)newValue);
                    rdSntpEnable.Checked = ((bool)newValue);
                }
                else if ("SntpModifiedCvAttribute".Equals(infoId) && newValue is bool)
                {
                    if ((bool)newValue)
                        this.SntpModified.Visible = true;
                    else
                        this.SntpModified.Visible = false;
                }
            }
        }

        /// <summary>
        /// Sets the allow modification value
        /// Hides the panel when logged into device UI and the current session doesnt have a write permissions
        /// </summary>
        /// <param name="allowModification">if set to <c>true</c> [allow modification].</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.SetAllowModificationValue(allowModification)));
                return;
            }
            base.SetAllowModificationValue(allowModification);
            this.Enabled = AllowModification && !testModeActive;
        }

        /// <summary>
        /// Sets the test mode value.
        /// TestMode is a state machine controlled by the Device UI to enable/disable few controls on the panel or widget or page.
        /// Called whenever the panel is activated/displayed
        /// </summary>
        /// <param name="testModeValue">TestMode state value</param>
        public override void SetTestModeValue(bool testModeValue)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.SetTestModeValue(testModeValue)));
                return;
            }
            base.SetTestModeValue(testModeValue);
            this.Enabled = AllowModification && !testModeActive;
        }

        /// <summary>
        /// SNTP Enable/Disable Check Change
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SntpEnableCheckedChanged(object sender, EventArgs e)
        {
            hmiPresenter.SetInfo("SntpEnable", rdSntpEnable.Checked);
        }

        /// <summary>
        /// Enable/Disable SntpSetting Controls
        /// </summary>
        /// <param name="enableSntpControls">if set to <c>true</c> [enable SNTP controls].</param>
        private void EnableSntpControls(bool enableSntpControls)
        {
            // Primary Server
            this.dtmPMUserControlPrimaryServer.Enabled = enableSntpControls;
            //Secondary Server
            this.dtmPMUserControlSecondaryServer.Enabled = enableSntpControls;
            //Polling Period
            this.dtmPMUserControlPollingPeriod.Enabled = enableSntpControls;
        }
    }
}
