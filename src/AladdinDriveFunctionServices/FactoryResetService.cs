/*
 * Starts a factory reset of the connected drive and then disconnects. ExecuteFunction acts only
 * when the system device's Synchronized value is "YES" and modification is allowed. It then shows
 * a safety dialog and, on confirmation, writes a reset value through the CommunicationProvider. A
 * successful write runs Disconnect, which starts the asynchronous disconnect device service, runs
 * the Disconnect function and raises OnReadyToReleaseProtocol. A failed write shows an error and
 * returns false.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Common;
using GUILibraryInterfaces.DialogBox;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using AladdinSystemServices.Common;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// Factory rest functionality.
    /// </summary>
    public class FactoryResetService : FunctionService, IAsynchronousServiceLauncher
    {
        /// <summary>
        /// Gets the function manager brick path.
        /// This path is define according to xml configuration
        /// </summary>
        private const string functionManagerBrickPath = @"#FunctionModule#FunctionModule.DD.UserFunctions";

        /// <summary>
        /// Function manager.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// Device brick.
        /// </summary>
        private readonly DeviceBrick deviceBrick;

        /// <summary>
        /// Root System device.
        /// </summary>
        private readonly IDeviceBrick systemDeviceBrick;

        /// <summary>
        /// Allow modification attribute.
        /// </summary>
        private const string ALLOW_MODIFICATION = "MDL#Environment|CFG#ApplicativeStates|ATB#AllowModification";

        /// <summary>
        /// Synchronized.
        /// </summary>
        private const string SYNCHRONIZED = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";

        /// <summary>
        /// Cache for the CommunicationProvider property; it is filled on first access once the
        /// element exists.
        /// </summary>
        private CommunicationProvider communicationProvider;

        /// <summary>
        /// The root system device and the function manager are resolved only when the owner is a
        /// DeviceBrick with a kernel and an elements provider.
        /// </summary>
        public FactoryResetService(IArchitectureElement serviceOwner)
            : base("FactoryResetService", "FactoryResetService", serviceOwner)
        {
            deviceBrick = serviceOwner as DeviceBrick;

            if (deviceBrick != null)
            {
                if (deviceBrick.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
                {
                    systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
                    functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
                }
            }
        }

        /// <summary>
        /// Function execution.
        /// </summary>
        /// <returns>True if function executed, false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            // Stays true unless the parameter write fails; declined dialogs, unmet conditions and
            // exceptions all leave it true.
            bool result = true;

            try
            {
                IAttribute synchronizeAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(SYNCHRONIZED);
                IAttribute allowModification = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(ALLOW_MODIFICATION);
                // The string check is case-sensitive, so only exactly "YES" passes; a missing
                // attribute also skips the reset.
                if (synchronizeAttribute != null && "YES".Equals(synchronizeAttribute.AsString()) && allowModification != null && allowModification.AsBoolean())
                {
                    object[] txtResult = functionManager?.DisplayComplexDialogBoxNoBorder("FactoryResetSafetyDialog", null);
                    // The dialog result must be a single boxed int equal to DialogBoxResult.OK,
                    // and the provider must exist and not be in timeout.
                    if (txtResult != null && txtResult.Length == 1 && txtResult[0] is int && ((int)txtResult[0] == (int)DialogBoxResult.OK) && CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                    {
                        // Disconnect runs only if the write reports success.
                        if (CommunicationProvider.WriteParameter(8503, 32768))
                        {
                            Disconnect();
                        }
                        else
                        {
                            DisplayMessageBox(AladdinDriveFunctionServices.Properties.Resource.Message_Title_FactoryReset, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_Factory_Reset_Failed }, MsgIco.msgIcoError, MsgStyle.msgStyleOK, MsgBt.msgBtOK);
                            result = false;
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                // Only the stack trace is logged; no dialog is shown and the current result is
                // returned.
                Trace.WriteLine("SHG::FactoryResetService::Execution Failed----" + exe.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// Returns msgBtCancel without showing anything when no function manager was resolved.
        /// </summary>
        private MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle, MsgBt msgBt)
        {
            MsgBt msgBtResult = MsgBt.msgBtCancel;
            MsgConf dialogBoxConfiguration = new MsgConf(msgIco, msgStyle, msgBt, caption);
            if (functionManager != null)
            {
                msgBtResult = functionManager.DisplayMessageDialogBox(dialogBoxConfiguration, message);
            }

            return msgBtResult;
        }

        private void Disconnect()
        {
            if (systemDeviceBrick != null && functionManager != null)
            {
                // This service is passed as the launcher, so completion is reported to
                // NotifyAsynchronousServiceExecutionFinished, which ignores it.
                systemDeviceBrick.ExecuteAsynchronousDeviceService("Disconnect", this);
                functionManager.ExecuteFunctionId("Disconnect", this);
                systemDeviceBrick.Kernel.ServicesManager.NotifyEvent("OnReadyToReleaseProtocol", null);
            }
        }

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        {
            // Not used.
        }

        protected CommunicationProvider CommunicationProvider
        {
            get
            {
                // Looked up again on every access until the element appears, then cached.
                if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                {
                    communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                }

                return communicationProvider;
            }
        }
    }
}
