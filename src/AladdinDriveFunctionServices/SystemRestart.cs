/*
 * Restarts the connected system after the user confirms a borderless warning dialog shown by the
 * function manager. A confirmation arrives as "1" in the first result slot. A ResetSystem command
 * is then written to parameter 8503 of address 255 through the shared CommunicationProvider, but
 * only when it is present and not in timeout. A successful write is followed by a disconnect
 * sequence. The service implements IAsynchronousServiceLauncher so it can pass itself as the
 * launcher of the asynchronous Disconnect device service.
 */
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Commands;
using DtmCommonShared.Common;
using System.Diagnostics;

namespace AladdinDriveFunctionServices
{
    public class SystemRestartService : FunctionService, IAsynchronousServiceLauncher
    {
        private const string myFunctionModelId = "SystemRestartService";

        private const string SERVICE_ID = "SystemRestartService";

        private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

        private const string SYSTEM_RESTART_WARNING_DIALOG = "SystemRestartWarningDialog";

        private readonly RENLAVO.FM.Architecture.FunctionsManagerBrick functionManager;

        private readonly DeviceBrick deviceBrick;

        private CommunicationProvider communicationProvider;

        private readonly RENLAVO.SysDev.Architecture.IDeviceBrick systemDeviceBrick;
        /// <summary>
        /// If the owner is not a usable DeviceBrick, both the system device and the function
        /// manager stay null. ExecuteFunction and Disconnect then do nothing.
        /// </summary>
        public SystemRestartService(IArchitectureElement serviceOwner) : base("SystemRestartService", "SystemRestartService", serviceOwner)
        {
            // Set this device brick to use for dialog boxes
            deviceBrick = serviceOwner as DeviceBrick;
            if (deviceBrick != null && deviceBrick.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
            {
                systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
                functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        /// <summary>
        /// Always returns true, whether the user confirmed, cancelled, or the write failed.
        /// </summary>
        protected override bool ExecuteFunction()
        {
            if (functionManager != null)
            {
                object[] result = functionManager.DisplayComplexDialogBoxNoBorder(SYSTEM_RESTART_WARNING_DIALOG);
                if (result != null && result.Length != 0)
                {
                    if ("1".Equals(result[0].ToString()))
                    {
                        SystemCommand systemRestart = SystemCommand.ResetSystem;
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            // The SystemCommand value is cast to ushort because WriteParameter
                            // takes the value as a 16-bit word.
                            bool writeSuccess = CommunicationProvider.WriteParameter(255, 8503, (ushort)systemRestart);
                            if (writeSuccess)
                            {
                                Disconnect();
                            }
                            // Logs only when the write failed. On success, nothing is traced here.
                            Trace.WriteLineIf(!writeSuccess, "QZK:--- Restart System---writing 8503 value 1 isSucess=" + writeSuccess);
                        }
                    } 
                }
            }
            return true;
        }

        /// <summary>
        /// Fetched lazily from the kernel's elements provider and cached. It stays null, and is
        /// looked up again, until a "CommunicationProvider" element exists.
        /// </summary>
        protected CommunicationProvider CommunicationProvider
        {
            get
            {
                if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                {
                    communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                }
                return communicationProvider;
            }
        }
        
        /// <summary>
        /// Starts the asynchronous Disconnect device service, runs the Disconnect function, then
        /// raises OnReadyToReleaseProtocol with no arguments. Nothing happens if either the system
        /// device or the function manager is missing.
        /// </summary>
        private void Disconnect()
        {
            if (systemDeviceBrick != null && functionManager != null)
            {
                systemDeviceBrick.ExecuteAsynchronousDeviceService("Disconnect", this);       
                functionManager.ExecuteFunctionId("Disconnect", this);
                systemDeviceBrick.Kernel.ServicesManager.NotifyEvent("OnReadyToReleaseProtocol", null);               
            }                
        }

        /// <summary>
        /// Callback for the asynchronous Disconnect started above. The result is not used.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        {
            
        }

    }    
}    
