/*
 * Shows a bus coupler's status by binding three display controls to device parameters fetched from
 * the presenter, and offers locate and system-restart buttons. BuildLayout binds the controls
 * before the base layout runs, and the overrides for modification rights and online state each
 * recompute which buttons are enabled.
 */
using System;
using System.Windows.Forms;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    public partial class BusCouplerStatus : DtmCommonPanel
    {
        public BusCouplerStatus()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // The presenter returns a plain object, and UpdateStatusInfo type-checks it, so a null
            // or unexpected result leaves the controls unbound.
            Object obj = this.hmiPresenter.GetInfo("GET_STATUS_INFO");
            UpdateStatusInfo(obj);

            base.BuildLayout(context);
        }
        public override void SetAllowModificationValue(bool allowModification)
        {
            // The base call runs first, so AllowModification holds the new value when the buttons
            // are recomputed.
            base.SetAllowModificationValue(allowModification);

            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        private void UpdateStatusInfo(Object statusInfo)
        {
            DiagDeviceStatus diagDeviceStatus = statusInfo as DiagDeviceStatus;

            // Each parameter is looked up by its code, and the first match wins if a code repeats.
            // A code missing from the list leaves its control unbound rather than failing.
            if (diagDeviceStatus != null)
            {
                // Name
                ParameterControlInfo param = diagDeviceStatus.ParameterControlInfos.Find(p => p.ParameterCode == "D498");
                if (param != null)
                {
                    dpNameTag.LinkedParameterFullPath = param.FullPath;
                    dpNameTag.LinkedParameterName = param.ParameterCode;
                    dpNameTag.LinkParameterType = LinkParameterType.Parameter;
                    
                }

                //Reference
                param = diagDeviceStatus.ParameterControlInfos.Find(p => p.ParameterCode == "D11");
                if (param != null)
                {
                    dpReference.LinkedParameterFullPath = param.FullPath;
                    dpReference.LinkedParameterName = param.ParameterCode;
                    dpReference.LinkParameterType = LinkParameterType.Parameter;
                    
                }

                //Device Status
                param = diagDeviceStatus.ParameterControlInfos.Find(p => p.ParameterCode == "D_SystemStatus");
                if (param != null)
                {
                    dpDeviceStatus.LinkedParameterFullPath = param.FullPath;
                    dpDeviceStatus.LinkedParameterName = param.ParameterCode;
                    dpDeviceStatus.LinkParameterType = LinkParameterType.Parameter;
                    
                }
            }
        }

        private void btnLocate_Click(object sender, EventArgs e)
        {
            if (this.hmiPresenter != null)
            {
                // Locate goes through ExecuteService with a service id, while restart below uses
                // ExecuteFunctionId. With no presenter, both clicks do nothing.
                ExecuteServiceArgs args = new ExecuteServiceArgs();
                args.ServiceId = "DeviceLocateService";
                this.hmiPresenter.ExecuteService(args);
            }
        }

        private void btnSystemRestart_Click(object sender, EventArgs e)
        {
            if (this.hmiPresenter != null)
            {
                this.hmiPresenter.ExecuteFunctionId("SystemRestartService");
            }
        }
        
        private void UpdateButtonState()
        {
            // Locate needs only an online device. Restart also requires modification rights, so it
            // is disabled when offline or without them.
            this.btnLocate.Enabled = isOnline;
            this.btnSystemRestart.Enabled = this.AllowModification && isOnline;
            
        }
    }
}
