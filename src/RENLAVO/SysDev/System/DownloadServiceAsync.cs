/*
 * Runs a system download as an asynchronous service. OnRun disables user actions and asks the
 * kernel whether a download is allowed. It then checks the physical reference and topology, may
 * ask the user to confirm, locks the protocol and starts the asynchronous DownloadSystem device
 * service with this instance as launcher. A failed check ends in
 * NotifyAsynchronousServiceExecutionFinished, called directly by OnRun, and a launched download
 * ends there when DownloadSystem reports back. That handler may connect the platform, then
 * releases the protocol lock, raises OnDownloadFinished and re-enables user actions. BeforeRun
 * stores the invoke id that the finished event echoes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using RENLAVO.FM;
using ArchitectureLayer.Services;
using ParametersManager.Valorizations.Attributes;
using KernelInterfaces.Techno;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// This function launch the Download action.
    /// </summary>
    public class DownloadServiceAsync : AsynchronousService,IAsynchronousServiceLauncher
    {
        #region Constants

        /// <summary>
        /// Identifier of this service; the constructor passes the same text literally to the base
        /// class.
        /// </summary>
        public const string SERVICE_ID = "DownloadServiceAsync";

        /// <summary>
        /// Read from the device's extra-data parameter manager by CheckUserPreference; a DTM mode
        /// of "BLOCKED_MODE" together with an editing flag of true triggers the confirmation
        /// dialog.
        /// </summary>
        public const string DTM_MODE_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#DtmMode";

        public const string EDITING_MODE_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#IsEditing";
        /// <summary>
        /// Value of the Synchronized attribute for which a successful download is followed by an
        /// automatic Connect.
        /// </summary>
        private const string SYNCHRO_OFF = "NO";
        #endregion Constants

        /// <summary>
        /// System device.
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;

        /// <summary>
        /// Set by BeforeRun from the first run argument and written as the invokeId attribute of
        /// the OnDownloadFinished event, so listeners can match the event to their request.
        /// </summary>
        private string downloadInvokeId;

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="serviceOwner">Owner of the service.</param>
        public DownloadServiceAsync(SystemDeviceBrick serviceOwner)
            : base("DownloadServiceAsync", serviceOwner)
        {
            // Kept typed as SystemDeviceBrick to reach its parameter managers, protocol manager
            // and function manager.
            this.systemDevice = serviceOwner;
        }

        #endregion Constructor

        #region ExecutionControl

        
        /// <summary>
        /// Executes the function.
        /// </summary>
        protected override void OnRun(params object[] arguments)
        {
            // bRes records the kernel's permission and bRes2 the success of the device checks, the
            // user confirmation and the launch; if either stays false, OnRun reports the failure
            // itself.
            bool bRes = false;
            bool bRes2 = false;
            
            IAttribute synchro = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
            
            // Locks user actions for the whole transfer; the matching call with false is the last
            // step of NotifyAsynchronousServiceExecutionFinished.
            systemDevice.ChangeUserActionsStateDuringTransfer(true);

            // Check change model is allowed according architecture rules
            object[] oServiceResult = kernel.ServicesManager.ExecuteInternalService("CheckOperationAllowed", new object[] { "Download" });
            // A null or empty answer leaves bRes false, so the download is refused.
            if (oServiceResult != null && oServiceResult.Length > 0)
            {
                bRes = (bool)oServiceResult[0];
            }

            if (bRes)
            {
                object[] syncArgs = new object[] { systemDevice };

                // The topology check runs only when the reference check returns true in its first
                // element.
                object[] refRes = systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalReference", syncArgs);
                if (refRes != null && refRes.Length > 0 && (bool)refRes[0])
                {
                    object[] syncRes = systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalTopology", syncArgs);

                    // At least two results are needed, the sub-system state and the update
                    // evolution; fewer leaves bRes2 false.
                    if (syncRes != null && syncRes.Length > 1)
                    {
                        bool subSystemOk = (bool)syncRes[0];
                        bool updateEvolution = (bool)syncRes[1];
                        // Both flags must be true; for example true and false skips the
                        // confirmation and the launch.
                        if (subSystemOk & updateEvolution)
                        {
                            bRes2 = true;
                            // The user is asked only after both physical checks passed, so no
                            // dialog appears for a download that would be refused anyway.
                            bRes2 = bRes2 && CheckUserPreference();
                        }
                    }

                    if (bRes2)
                    {
                        // If locking or launching fails, bRes2 becomes false and the failure
                        // notification below releases the lock again.
                        bRes2 = LaunchDownload();
                    }
                }
            }

            if (!bRes || !bRes2)
            {
                // The failure path reuses the completion handler with an empty service id and
                // result {false}: no Connect is attempted, but the lock is released,
                // OnDownloadFinished is raised with success False and user actions are re-enabled.
                this.NotifyAsynchronousServiceExecutionFinished("", null, new object[] { false });
            }
        }

        #endregion ExecutionControl

        /// <summary>
        /// Check mode configuration.
        /// </summary>
        /// <returns>boolean</returns>
        private bool CheckUserPreference()
        {
            // Defaults to true, so a missing device, function manager or either attribute means no
            // confirmation is needed.
            bool bRes = true;
            if (this.systemDevice != null && this.systemDevice.functionManager != null)
            {
                IAttribute dtmMode = systemDevice.extraDataParametersManager.GetAttribute(DTM_MODE_PARAM_PATH);
                IAttribute editingMode = systemDevice.extraDataParametersManager.GetAttribute(EDITING_MODE_PARAM_PATH);

                if (dtmMode != null && editingMode != null)
                {
                    string strDtmMode = dtmMode.AsString();

                    // Only the exact text BLOCKED_MODE, combined with an editing flag of true,
                    // shows the OK/Cancel dialog.
                    if (!string.IsNullOrEmpty(strDtmMode) && strDtmMode == "BLOCKED_MODE")
                    {
                        bool isEditing = editingMode.AsBoolean();

                        if (isEditing)
                        {
                            MsgConf msgConfirm = new MsgConf(MsgIco.Information, MsgStyle.SystemModal, MsgBt.OkCancel, Properties.Resources.MESSAGE_DOWNLOAD_CONFIRMATION_TITLE);

                            List<string> lMsgTxt = new List<string>();

                            lMsgTxt.Add(Properties.Resources.MESSAGE_DOWNLOAD_CONFIRMATION);

                            MsgBt dialogStatus = systemDevice.functionManager.DisplayMessageDialogBox(msgConfirm, lMsgTxt);

                            // Any dialog result other than MsgBt.OkCancel makes the method return
                            // false, which stops the download in OnRun.
                            if (dialogStatus != MsgBt.OkCancel)
                            {
                                bRes = false;
                            }
                        }
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Launch Download.
        /// </summary>
        private bool LaunchDownload()
        {
            // The protocol lock is taken before DownloadSystem starts and is released in
            // NotifyAsynchronousServiceExecutionFinished.
            bool isLockAllowed = systemDevice.ProtocolManager.LockProtocol();
            if (isLockAllowed)
            {
                // Passing this as launcher routes the completion of DownloadSystem back to
                // NotifyAsynchronousServiceExecutionFinished; a false return is treated by OnRun
                // as a failed launch.
                isLockAllowed = systemDevice.ExecuteAsynchronousDeviceService("DownloadSystem", this);
            }
            return isLockAllowed;
        }
        #region // IAsynchronousServiceLauncher methods//
        /// <summary>
        /// This method is calling by the asynchonous service when its execution are finished.
        /// </summary>
        /// <param name="serviceId">The service execution identifier.</param>
        /// <param name="owner">The service owner.</param>
        /// <param name="result">The result of the service execution.</param>
        public void NotifyAsynchronousServiceExecutionFinished(
            string serviceId,
            IServiceOwner owner,
            object[] result)
        {
            IAttribute synchro = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");

            if (synchro != null)
            {
                // The automatic connect needs all of these: the device is not PS3FDT, Synchronized
                // reads NO, the finished service is DownloadSystem and its first result is true.
                if (systemDevice.IsPS3FDT() == false && synchro.AsString() == SYNCHRO_OFF)
                {
                    //Connect the Platform if the DownloadSystem was completed
                    if (serviceId.Equals("DownloadSystem") && result != null && (bool)result[0])
                    {
                        ServiceResult connectResult;
                        // Connect is launched with this instance as owner; its result is not
                        // inspected here.
                        systemDevice.functionManager.ExecuteFunctionId("Connect", this, out connectResult);
                    }
                }
            }

            // Released on both the success and the failure path, before the finished event is
            // raised.
            systemDevice.ProtocolManager.ReleaseProtocolLock();

            //Notify the download finished
            bool resultValue = (bool)result[0];
            // The event payload is a DownloadFinished element with invokeId and success
            // attributes; success comes from bool.ToString, so it reads "True" or "False".
            StringBuilder sbBuffer = new StringBuilder();
            global::System.Xml.XmlWriter xmlWriter = Tools.Xml.Writing.CreateXmlWriter(true, true, sbBuffer);
            Tools.Xml.Writing.StartBuffer(xmlWriter, "DownloadFinished");
            xmlWriter.WriteAttributeString("invokeId", downloadInvokeId);
            xmlWriter.WriteAttributeString("success", resultValue.ToString());
            Tools.Xml.Writing.CloseBuffer(xmlWriter);
            this.systemDevice.Kernel.ServicesManager.NotifyEvent("OnDownloadFinished", sbBuffer.ToString());
            systemDevice.ChangeUserActionsStateDuringTransfer(false);
        }

        /// <summary>
        /// Before starting the asynchronous service, the invoke id of the download is stored.
        /// </summary>
        /// <param name="arguments">Arguments of the function.</param>
        /// <returns>Succeed.</returns>
        public override bool BeforeRun(params object[] arguments)
        {
            // The first argument must be a string; another type makes the cast throw, and an empty
            // argument array throws IndexOutOfRangeException.
            this.downloadInvokeId = (string)arguments[0];
            return true;
        }
        /// <summary>
        /// This method is called when the service ends.
        /// </summary>
        /// <param name="interupted">
        /// True if the service finishes because the user or the owner has stopped it
        /// or if the kernel is stopped.
        /// </param>
        /// <param name="arguments"></param>
        /// <returns>It must returns the service results.</returns>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            // Returns an empty result array; the download outcome is reported through the
            // OnDownloadFinished event instead.
            return new object[] { };
        }

        #endregion IAsynchronousServiceLauncher methods
    }
}
