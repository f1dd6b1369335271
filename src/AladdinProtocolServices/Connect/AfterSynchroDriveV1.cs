/*
 * Tears down a device connection. It sets the connection status to Disconnected, ends the
 * diagnostic and summary-hash launchers, releases any exclusive reservation recorded on the shared
 * AvatarTopology, and restores modification rights for non-supervisor users. It then drops the
 * communication link, asks the parent's parameter services to update their signature flag, sets
 * the status to NotConnected and clears test mode. BeforeExecute has to run before DoExecute,
 * because it resolves the status attributes from the root device's extra-data parameters. The
 * communication provider and topology come lazily from the kernel's element registry, which
 * BeforeSynchroDriveV1 also uses.
 */
using System;
using ArchitectureLayer.Services;
using DD = RENLAVO;
using ParametersManager.Valorizations.Attributes;
using AladdinSystemServices.Common;
using KernelInterfaces.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using DtmCommonShared;
using DtmCommonShared.Common;

namespace AladdinProtocolServices.Connect
{
    internal partial class AfterSynchroDriveV1 : SynchronousService
    {
        /// <summary>
        /// Service identifier handed to the SynchronousService base constructor.
        /// </summary>
        private const string ServiceId = "AfterConnectedMode";

        /// <summary>
        /// Device CurrentUC Path
        /// </summary>
        private const string CURRENTUC_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";


        /// <summary>
        /// All Dtm synchorized path
        /// </summary>
        private const string DTM_SYNCHRONIZED = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";

        /// <summary>
        /// All Parameter Synchronized path
        /// </summary>
        private const string SYNCHRONIZED_ATT_PATH = "MDL#Environment|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";

        /// <summary>
        /// All Allow modification path
        /// </summary>
        private const string ALLOWMODIFICATION = "MDL#Environment|CFG#ApplicativeStates|ATB#AllowModification";
 
        /// <summary>
        /// Root of the owner's device tree, resolved once in the constructor; its extra-data
        /// parameters hold the applicative-state attributes used here.
        /// </summary>
        private readonly DD.SysDev.Architecture.IDeviceBrick systemDeviceBrick = null;
        /// <summary>
        /// Null when the owner is not an IDeviceBrick; the constructor then leaves the other device
        /// fields null and DoExecute skips every device-specific step.
        /// </summary>
        private readonly DD.SysDev.Architecture.IDeviceBrick currentDevice = null;
        private readonly DD.ProtMgr.Architecture.IProtocolsManagerPort protocolsManager = null;

        //Testmode path
        private const string TEST_MODE_PATH = "MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value";
        //status path
        private const string STATUS_PATH = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_3201|ATB#Value";
        /// <summary>
        /// devicebrick ctor
        /// </summary>
        /// <param name="serviceOwner"></param>
        public AfterSynchroDriveV1(IServiceOwner serviceOwner) : base(ServiceId, serviceOwner)
        {
            // The as-cast yields null instead of throwing when the owner is some other
            // IServiceOwner.
            currentDevice = serviceOwner as DD.SysDev.Architecture.IDeviceBrick;
            if (currentDevice != null)
            {
                protocolsManager = currentDevice.ProtocolsManager;
                systemDeviceBrick = currentDevice.GetRootDevice();
            }
        }


               
        /// <summary>
        /// Before execute
        /// </summary>
        /// <returns></returns>
        public override bool BeforeExecute()
        {
            if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
            {
                // Each lookup yields null when the path is missing or the element is not an
                // IAttribute.
                dtmSynchonizedAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(DTM_SYNCHRONIZED) as IAttribute;
                connectedAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(connectedAttPath) as IAttribute;
                currentUCAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(CURRENTUC_PATH) as IAttribute;
                allowModificationAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(ALLOWMODIFICATION) as IAttribute;
            }
           
            return base.BeforeExecute();
        }

        /// <summary>
        /// Execution part of the service.<br />
        /// Should be overrided by clients.
        /// </summary>
        /// <param name="arguments">arguments</param>
        protected override object[] DoExecute(params object[] arguments)
        {
            // Disconnected is written before anything is ended or released, and NotConnected only
            // at the very end, so the status shows the teardown is in progress while the steps
            // below run.
            connectedAttr.ChangeFrom(this, (UInt32)ConnectedStatus.Disconnected);

            // Ends the two launchers that the connect service starts after a successful
            // connection.
            if (currentDevice != null)
            {
                // end the diagnostic service launcher
                if (currentDevice.SynchronousServiceExists("DiagnosticServiceLauncher"))
                {
                    currentDevice.EndSynchronousDeviceService("DiagnosticServiceLauncher");
                }
                // end the summary file hash service launcher
                if (currentDevice.SynchronousServiceExists("SummaryFileHashServiceLauncher"))
                {
                    currentDevice.EndSynchronousDeviceService("SummaryFileHashServiceLauncher");
                }
            }

            // Stays null when no topology is available or no reservation id has been stored.
            int? reservationId = AvatarTopology?.ReservationId;
            // 65535 is the same value as the 0xFFFF reservation status described in the connect
            // service.
            int deviceId = 65535;
            // Releases the reservation only when a real id was recorded and the link is not in
            // timeout; for example, a stored id of 12 writes 12 to the release parameter, while
            // 65535 or null writes nothing.
            if (CommunicationProvider != null && AvatarTopology != null && reservationId != null && reservationId != deviceId
                && !CommunicationProvider.IsInTimeout())  // exclusive reservation was acquired
            {
                CommunicationProvider.WriteParameter((ushort)DriverParameter.An_Exclusive_Reservation_Id_Release, (ushort)(int)reservationId); // release the communication
            }

            if (AvatarTopology != null)
            {
                // Cleared whether or not a release was written, so the next connection starts
                // without a stale id.
                AvatarTopology.ReservationId = null;  // reset the reservation
            }

            // if the mode is independent or r/w final user without allow modification, we need to reactivate the modification flag to true
            if (kernel.UserLevel != UserLevel.SupervisorUserLevel && allowModificationAttr != null && !allowModificationAttr.AsBoolean())
            {
                // Undoes the connect service, which sets AllowModification to false when the
                // device reservation id was read.
                allowModificationAttr.ChangeFrom(this, true);
            }

            // Runs after the reservation release, because that write goes through this same
            // provider while the link is still open.
            CommunicationProvider?.DisconnectAll();

            //notify the module of connection status
            if (currentDevice != null && currentDevice.ParentDevice != null && currentDevice.ParentDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                var parameters = new object[] { ParametersManager.Services.PMServicesType.DataServicesIDs, "UpdateSignatureFlag", true };
                // The arguments are the services type, the "UpdateSignatureFlag" name and true,
                // passed to the parent's ParametersManagerServices.
                currentDevice.ParentDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", parameters);
            }

            connectedAttr.ChangeFrom(this, (UInt32)ConnectedStatus.NotConnected);
            // Runs after the final status change; it touches only the device's own parameters, not
            // the extra-data ones.
            UpdateTestModeStatus();
            return new object[] { };
        }

        /// <summary>
        /// Once disconnected the device is no longer in test mode: clear its test mode status.
        /// </summary>
        private void UpdateTestModeStatus()
        {
            // Looked up on the device's ParametersManager, not on the root's extra-data manager;
            // null when there is no device, no manager or no such attribute.
            IAttribute testModeAttr = currentDevice?.ParametersManager?.GetElement(TEST_MODE_PATH) as IAttribute;
            if (testModeAttr != null && testModeAttr.AsBoolean())
            {
                // Written only when the attribute currently reads true.
                testModeAttr.ChangeFrom(this, false);
            }
        }

        #region "Private Variables"

        /// <summary>
        /// Same connection-status path as in the connect service, so both services write the same
        /// attribute.
        /// </summary>
        private const string connectedAttPath = "MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";
         
        private IAttribute allowModificationAttr = null;
  
        private IAttribute dtmSynchonizedAttr = null;

        private IAttribute currentUCAttr = null;

        private IAttribute connectedAttr = null;

        /// <summary>
        /// Cache for the registry lookup; it stays null while the kernel has no
        /// "CommunicationProvider" element.
        /// </summary>
        private CommunicationProvider communicationProvider;

        /// <summary>
        /// Cache for the topology shared through the kernel registry.
        /// </summary>
        private AvatarTopology avatarTopology;

        #endregion
        #region communication provider

        /// <summary>
        /// Queries the registry again on each access until the element exists, then returns the
        /// cached instance.
        /// </summary>
        private CommunicationProvider CommunicationProvider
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

        #endregion



        /// <summary>
        /// Creates and registers a new AvatarTopology when the registry has none, so whichever
        /// connect or disconnect service asks first supplies the instance the other one later
        /// reads.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null)
                {
                    if (!kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        avatarTopology = new AvatarTopology();
                        kernel.ElementsProvider.RegisterElement("AvatarTopology", avatarTopology);
                    }
                    else
                    {
                        avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }
                return avatarTopology;
            }
        }
    }
}
