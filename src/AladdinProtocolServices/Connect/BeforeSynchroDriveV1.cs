/*
 * Opens a device connection. BeforeExecute resolves the status attributes on the root system
 * device and refreshes the topology's unit-id mapping. DoExecute then connects through the
 * kernel's CommunicationProvider, reads the exclusive-reservation status id into the shared
 * AvatarTopology, starts the diagnostic and summary-hash launchers, marks DTM synchronization and
 * publishes the connection status. When the id read back equals the topology's device reservation
 * id, modification is turned off and an information dialog is shown. AfterSynchroDriveV1 reads the
 * same registry entries to release the reservation and undo these steps.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Services;
using DD = RENLAVO;
using ParametersManager.Valorizations.Attributes;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture.ElementsProvider;
using DtmCommonShared;
using DtmCommonShared.Common;
using AladdinProtocolServices.Properties;

namespace AladdinProtocolServices.Connect
{
    /// <summary>
    /// BeforeSynchroDrive.
    /// </summary>
    public class BeforeSynchroDriveV1 : SynchronousService
    {
        /// <summary>
        /// Service identifier handed to the SynchronousService base constructor.
        /// </summary>
        private const string ServiceId = "BeforeConnectedMode";

        /// <summary>
        /// Connection action string
        /// </summary>
        private const string CONNECT_ACTION = "ConnectToDevice";
        private const string CREATE_ONLINE_ACTION = "CreateProjectOnlineAction";
        private const string FirmwareVersionPath = "MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Firmware Version";

        /// <summary>
        /// Same connection-status path that the disconnect service writes.
        /// </summary>
        private const string connectedAttPath = "MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";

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
        /// Null when the owner is not an IDeviceBrick; device-specific steps are then skipped.
        /// </summary>
        private readonly DD.SysDev.Architecture.IDeviceBrick currentDevice = null;
        private readonly DD.ProtMgr.Architecture.IProtocolsManagerPort protocolsManager = null;
        /// <summary>
        /// Held as the concrete SystemDeviceBrick so that functionManager can be reached; it is
        /// null when the root is of another type, which skips both the attribute lookups and the
        /// dialog.
        /// </summary>
        private readonly DD.SysDev.Architecture.SystemDeviceBrick systemDeviceBrick = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeSynchroDriveV1"/> class.
        /// </summary>
        /// <param name="serviceOwner">Owner object.</param>
        public BeforeSynchroDriveV1(IServiceOwner serviceOwner)
            : base(ServiceId, serviceOwner)
        {
            //ownerDevice keeping
            currentDevice = serviceOwner as DD.SysDev.Architecture.IDeviceBrick;
            // Without a device brick, protocolsManager and systemDeviceBrick stay null.
            if (currentDevice != null)
            {
            protocolsManager = currentDevice.ProtocolsManager;
            systemDeviceBrick = currentDevice.GetRootDevice() as DD.SysDev.Architecture.SystemDeviceBrick;
            }
        }

        /// <summary>
        /// Before execute
        /// </summary>
        /// <returns></returns>
        public override bool BeforeExecute()
        {
            //get the full path to extra data parameters
            if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
            {
                // Each lookup yields null when the path is missing or the element is not an
                // IAttribute.
                dtmSynchronizedAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(DTM_SYNCHRONIZED) as IAttribute;
                connectedAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(connectedAttPath) as IAttribute;
                currentUCAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(CURRENTUC_PATH) as IAttribute;
                allowModificationAttr = systemDeviceBrick.ExtraDataParametersManager.GetElement(ALLOWMODIFICATION) as IAttribute;
            }

            // Update mapping from unit Id to DTM name
            if (AvatarTopology != null)
            {
                // The getter has just filled the avatarTopology field, so calling through the
                // field here cannot hit null.
                avatarTopology.UpdateUnitIdMapping();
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
            // Stays false when the provider or topology is unavailable; in that case nothing is
            // connected and the status attribute is left unchanged.
            bool status = false;
			
			// Exclusive reservation 
            if (CommunicationProvider != null && AvatarTopology != null)
            {
                 // Every read, launcher start and synchronization flag below depends on this
                 // result.
                 status = CommunicationProvider.Connect();
                 
				  // 20028 = An_Exclusive_Reservation_Status_Id_Request is not properly documented. Its value is 0xFFFF if not reserved or if taken by another PC, reservation expert ID if we are the owner. 
                  if (status)
                  {
                      ushort value;
                      // Read only after a successful Connect; the id is needed by the disconnect
                      // service to release the reservation.
                      CommunicationProvider.ReadParameter((ushort)DriverParameter.An_Exclusive_Reservation_Status_Id_Request, out value);  
                      // Stored on the registry-shared topology, where AfterSynchroDriveV1 reads
                      // it, releases it unless it is 65535, and then clears it.
                      AvatarTopology.ReservationId = value;
                      // On a match, AllowModification goes to false and the warning dialog
                      // appears; the disconnect service sets it back to true for non-supervisor
                      // users.
                      if (value == (ushort)AvatarTopology.AvatarTopologyConstants.DeviceReservationId)                      
                      {
                            allowModificationAttr.ChangeFrom(this, false);
                     
                            // show popup
                            if (systemDeviceBrick != null && systemDeviceBrick.functionManager != null)
                            {
                                // Skipped when the root is not a SystemDeviceBrick or has no
                                // function manager; the AllowModification change above still
                                // applies.
                                systemDeviceBrick.functionManager.DisplayMessageDialogBox(
                                  new DD.FM.MsgConf(DD.FM.MsgIco.MsgIcoInformation,
                                                 DD.FM.MsgStyle.OkOnly,
                                                 DD.FM.MsgBt.Bt1, Resources.Message_Title_Connect),
                                   new List<string>() { Resources.Message_Exclusivity_Warning });
                            }
                      }

                      // These launchers run only on a successful connection and are ended by the
                      // disconnect service.
                      if (currentDevice != null && currentDevice.SynchronousServiceExists("DiagnosticServiceLauncher"))
                      {
                          currentDevice.ExecuteSynchronousDeviceService("DiagnosticServiceLauncher");

                      }
                      if (currentDevice != null && currentDevice.SynchronousServiceExists("SummaryFileHashServiceLauncher"))
                      {
                          currentDevice.ExecuteSynchronousDeviceService("SummaryFileHashServiceLauncher");
                      }
                      if (dtmSynchronizedAttr != null)
                      {
                          // Marks the root's DTM-synchronized attribute as "SYNC" once the
                          // connection is up.
                          dtmSynchronizedAttr.ChangeFromString(this, "SYNC", true);
                      }
                  }

                  // A failed Connect publishes NotConnected rather than leaving the earlier value
                  // in place.
                  ConnectedStatus connectedStatus = status ? ConnectedStatus.Connected : ConnectedStatus.NotConnected;
                 
                  if (connectedAttr != null)
                  {
                      connectedAttr.ChangeFrom(this, (UInt32)connectedStatus);
                  }
					
            }           
           
            // The single element is the connection result: true only when Connect succeeded.
            return new object[] { status };            
        }

        #region "Private Variables"

        /// <summary>
        /// Cache for the registry lookup; it stays null while the kernel has no
        /// "CommunicationProvider" element.
        /// </summary>
        private CommunicationProvider communicationProvider;

        /// <summary>
        /// Filled by the AvatarTopology getter and then used directly in BeforeExecute.
        /// </summary>
        private AvatarTopology avatarTopology;
  
        private IAttribute allowModificationAttr = null;
  
        private IAttribute dtmSynchronizedAttr = null;

        private IAttribute currentUCAttr = null;

        private IAttribute connectedAttr = null;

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
        /// Creates and registers a new AvatarTopology when the registry has none, so the connect
        /// and disconnect services end up sharing one instance.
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
