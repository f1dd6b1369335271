/*
 * Decides whether a Download, Upload, Connect or SaveRequest operation may proceed and returns the
 * answer as a one-element object array holding a bool. The three drive operations connect through
 * a shared CommunicationProvider and accept only certain drive references from the identification.
 * Download may also read a reservation id into a shared AvatarTopology, while SaveRequest only
 * checks an island space state attribute. Before connecting, Download and Upload may compare the
 * communication IP with the DTM's stored IP and, after a dialog choice, rewrite the connection
 * info. A connection opened during the check is closed afterwards; one already open is kept.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;

using AladdinParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Tools;
using Tools.Xml;
using System.Xml;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// A service that checks whether or not the user is allowed to to Connect, Download or Upload the Drive
    /// </summary>
    [DefaultService(true)]
    public class CheckOperationAllowed : SynchronousService
    {
        #region ServiceId
        /// <summary>The service Id</summary>
        private const string ServiceId = "CheckOperationAllowed";

        /// <summary>The sub-service Id for that service</summary>
        private const string SubServiceId = "CheckOperationAllowedDriveV1";
        #endregion

        #region paths
        /// <summary>Path to the operation being performed</summary>
        private const string CurrentOperation = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#CurrentOperation|ATB#value";

        /// <summary>
        /// Path to Island Available Space State
        /// </summary>
        private const string ISLAND_AVAILABLE_SPACE_STATE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_AvailableSpaceState|ATB#Value";
        #endregion

        #region operations
        /// <summary>Download operation</summary>
        private const string DownloadOperation = "Download";
        /// <summary>Upload operation</summary>
        private const string UploadOperation = "Upload";
        /// <summary>Connect operation</summary>
        private const string ConnectOperation = "Connect";
        /// <summary>While saveing Project</summary>
        private const string SaveRequest = "SaveRequest";
        #endregion

        #region fields
        /// <summary>Protocol manager</summary>
        private readonly IProtocolsManagerPort protocolsManager;

        /// <summary>Device brick</summary>
        private readonly SystemDeviceBrick systemDevice;

        /// <summary>Current mode attribute</summary>
        private readonly IAttribute currentOperationAttrib;

        /// <summary>
        /// Connection object
        /// </summary>
        private CommunicationProvider communicationProvider;

        /// <summary>
        /// ContextFile helper
        /// </summary>
        private ContextFileHelper contextFileHelper;

        /// <summary>
        /// Contains the Avatar information
        /// </summary>
        private AvatarTopology avatarTopology;

        /// <summary>
        /// Contains the Aladdin parameters manager port for reservation information
        /// </summary>
        private IDtmCommonParametersManagerPort aladdinParameterManagerPort;

        /// <summary>
        /// Contains the Island Available Space State Attribute information
        /// </summary>
        private IAttribute islandAvailableSpaceState;

        /// <summary>
        /// Contains if modue Is Connected or not
        /// </summary>
        private bool isConnected;
        #endregion

        #region constructor
        /// <summary>
        /// Registers the service under the id CheckOperationAllowed. If the owner is not a
        /// SystemDeviceBrick or has no ExtraDataParametersManager, the protocols manager,
        /// current-operation attribute and context file helper stay null. Later code then skips
        /// recording the operation and the IP check, and a CommunicationProvider created lazily
        /// here receives a null protocols manager.
        /// </summary>
        public CheckOperationAllowed(IDeviceBrick serviceOwner)
            : base(ServiceId, serviceOwner)
        {
            // The `as` cast yields null for any other owner type instead of throwing, which the
            // null check below relies on.
            this.systemDevice = serviceOwner as SystemDeviceBrick;

            if ((this.systemDevice != null) && (this.systemDevice.ExtraDataParametersManager != null))
            {
                this.protocolsManager = this.systemDevice.protocolsManager;
                this.currentOperationAttrib = this.systemDevice.ExtraDataParametersManager.GetElement(CheckOperationAllowed.CurrentOperation) as IAttribute;
                this.contextFileHelper = new ContextFileHelper(this.systemDevice.Kernel);
            }
        }
        #endregion

        #region overriden methods
        /// <summary>
        /// Execute the service.
        /// </summary>
        /// <param name="arguments">contains string argument as 'Download', 'Upload', 'Connect' or 'SaveRequest'</param>
        /// <returns>A boolean to indicate if operation is allowed. True = allowed</returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            // The result defaults to false, so any operation name other than the four known ones
            // passes through every branch and returns false.
            object[] returnValues = new object[] { false };
            // The first argument must be a string. A missing argument or a non-string value throws
            // before the try block, so the finally disconnect does not run.
            string operation = (string)arguments[0];

            bool returnValue = false;
            // Reset on each call. ReadDriveStatus sets it to whether a connection already existed
            // before it connects, and the finally block uses it to decide whether to disconnect.
            this.isConnected = false;
            try
            {
                if (operation == CheckOperationAllowed.DownloadOperation)
                {
                    bool isDriveOnline;
                    string reference;
                    bool isCompatibleDevice;

                    // The reservation session is checked only on a system device that reports
                    // IsPS3FDT; this flag is passed as checkSession.
                    bool compressedFiles = false;
                    if (this.systemDevice != null)
                    {
                        compressedFiles = this.systemDevice.IsPS3FDT();
                    }

                    // Called with showMisMatchDialog true, so the IP mismatch check may run first.
                    // isCompatibleDevice receives the downloadAllowed result, which is false when
                    // the drive's reservation id is 0xFFFF.
                    if (!ReadDriveStatus(compressedFiles, out isCompatibleDevice, true, out isDriveOnline, out reference))
                    {
                        // A false result means communication was refused or identification failed.
                        // On control-interface kernels the two non-EIP references get their own
                        // message naming the reference.
                        if ((this.kernel.IsControlInterface || this.kernel.IsControlInterfacePlus) &&
                            ("TPRBCPFN".Equals(reference) || "TPRBCPFB".Equals(reference)))
                        {
                            // Display an error message saying that cannot connect to Drives except EIP.
                            this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, string.Format(Properties.Resources.ERROR_ESME_CONNECT_TO_NON_EIP_REFERENECE, reference));
                        }
                        else
                        {
                            // Error in reading the status itself
                            this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, Properties.Resources.ERROR_READING_DRIVE_STATUS_FAILED);
                        }
                    }
                    else if (isCompatibleDevice == false)
                    {
                        // Reached when the drive answered but its reservation id is 0xFFFF, so the
                        // result stays false.
                        this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, Properties.Resources.Message_Download_Warning2);
                    }
                    else if (isDriveOnline == true)
                    {
                        if (compressedFiles && this.CommunicationProvider != null && this.AvatarTopology != null && !this.CommunicationProvider.IsInTimeout() && this.AvatarTopology.ReservationId != null && this.AvatarTopology.ReservationId.GetValueOrDefault() != 0xffff)
                        {
                            this.CommunicationProvider.WriteParameter(20026, this.AvatarTopology.ReservationId.Value);
                        }

                        this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, Properties.Resources.Message_Forece_Firmware_Update);
                        returnValue = false;
                    }
                    else
                    {
                        // CheckDriveInFault returns true for any input, so a Download reaching
                        // this point is allowed.
                        returnValue = CheckDriveInFault(operation);
                    }
                }
                else if ((operation == CheckOperationAllowed.UploadOperation) || (operation == CheckOperationAllowed.ConnectOperation))
                {
                    // The current operation attribute is set to Upload or Connect before the drive
                    // status is read, so code reading that path sees which operation is in
                    // progress. If the attribute is null, nothing is recorded.
                    if (operation == CheckOperationAllowed.UploadOperation && this.currentOperationAttrib != null)
                    {
                        this.currentOperationAttrib.ChangeFromString(this, UploadOperation, true);
                    }
                    else if (this.currentOperationAttrib != null)
                    {
                        this.currentOperationAttrib.ChangeFromString(this, ConnectOperation, true);
                    }

                    bool isDriveOnline;
                    string reference;
                    bool isCompatibleDevice;
                    // checkSession is false, so the reservation id is not read from the drive.
                    // Only Upload passes showMisMatchDialog true and can trigger the IP mismatch
                    // check; Connect never does.
                    if (!ReadDriveStatus(false, out isCompatibleDevice, operation == CheckOperationAllowed.UploadOperation, out isDriveOnline, out reference))
                    {
                        if ((this.kernel.IsControlInterface || this.kernel.IsControlInterfacePlus) &&
                            ("TPRBCPFN".Equals(reference) || "TPRBCPFB".Equals(reference)))
                        {
                            this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, string.Format(Properties.Resources.ERROR_ESME_CONNECT_TO_NON_EIP_REFERENECE, reference));
                        }
                        else
                        {
                            // Error in reading the status itself
                            this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, Properties.Resources.ERROR_READING_DRIVE_STATUS_FAILED);
                        }
                    }
                    else
                    {
                        // Unlike Download, Upload and Connect ignore the reservation result held
                        // in isCompatibleDevice; only a successful status read is needed.
                        returnValue = CheckDriveInFault(operation);
                    }
                }
                else if (operation == SaveRequest)
                {
                    // Saving is allowed unless the island available space state reads exactly NOK,
                    // compared case-sensitively. A missing attribute or parameters manager port
                    // leaves it allowed, and this branch makes no connection.
                    returnValue = true;
                    if (this.IslandAvailableSpaceState != null && ("NOK".Equals(IslandAvailableSpaceState.AsString())))
                    {
                        returnValue = false;
                    }
                }
            }
            finally
            {
                // After every operation except SaveRequest, this disconnects unless a connection
                // was already open before ReadDriveStatus connected, so a pre-existing connection
                // is left as it was. Being in finally, it also runs when a branch throws. For an
                // unknown operation name, the CommunicationProvider getter may still create and
                // register the provider here.
                if (!string.IsNullOrEmpty(operation) && !operation.Equals(CheckOperationAllowed.SaveRequest) && this.CommunicationProvider != null && !isConnected)
                {
                    this.CommunicationProvider.Disconnect();
                }
            }

            // The result is always a one-element array holding a bool.
            returnValues[0] = returnValue;
            return returnValues;
        }

        /// <summary>
        /// Finish the service execution
        /// </summary>
        public override void EndExecute()
        {
            // Ends the device sub-service only when the owner is a system device with a non-null
            // SubDevices collection.
            if (this.systemDevice != null && this.systemDevice.SubDevices != null)
            {
                this.systemDevice.EndSynchronousDeviceService(CheckOperationAllowed.SubServiceId, null);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Reads the status of the drive and finds out if communication is allowed
        /// </summary>
        /// <param name="checkSession">true to check for session</param>
        /// <param name="downloadAllowed">indicate if download is allowed</param>
        /// <param name="showMisMatchDialog">indicate if the mismatch dialog should be shown</param>
        /// <param name="forceFirmwareUpdate">indicate if firmware update needs to be force or not</param>
        /// <param name="reference">indicates the drive reference</param>
        /// <returns>True is communication allowed and is an ESME-Go device, else false</returns>
        private bool ReadDriveStatus(bool checkSession, out bool downloadAllowed, bool showMisMatchDialog, out bool forceFirmwareUpdate, out string reference)
        {
            // By default download is allowed, no update is forced and the reference is empty. The
            // caller's error branch sees that empty reference when identification never produced
            // one.
            downloadAllowed = true;
            forceFirmwareUpdate = false;
            bool communicationAllowed = false;
            reference = "";

            // Assumes systemDevice is set. The address mismatch check runs before connecting, so
            // any address change is made before the Connect call below; its return value is not
            // used.
            if (this.systemDevice.IsPS3FDT() && this.systemDevice.TopologyCreated && showMisMatchDialog)
            {
                CheckComSettings();
            }

            if (this.CommunicationProvider != null)
            {
                // Records whether the provider was connected before this call's Connect, so the
                // finally block in DoExecute only closes a connection opened here.
                this.isConnected = this.CommunicationProvider.IsConnected(255);

                if (this.CommunicationProvider.Connect())
                {
                    object[] identificationInfo = this.CommunicationProvider.GetIdentification();

                    // Identification needs at least seven entries, and entry 6 must be a List of
                    // exactly three string arrays: gene code, reference and FDR, in that order.
                    // The value at index 1 of each array is used. Any other shape leaves
                    // communication refused.
                    if (identificationInfo != null && identificationInfo.Length >= 7)
                    {
                        List<string[]> components = identificationInfo[6] as List<string[]>;
                        if (components != null && components.Count == 3)
                        {
                            // We should get 3 components
                            string[] geneCodeInfo = components[0];
                            string[] referenceInfo = components[1];
                            string[] fdrInfo = components[2];

                            string oemCode = geneCodeInfo[1];
                            reference = referenceInfo[1];
                            string fdr = fdrInfo[1];

                            // On control-interface kernels only TPRBCEIP is accepted. TPRBCPFN and
                            // TPRBCPFB are refused explicitly, and any other reference is refused
                            // by the false default.
                            if (this.kernel.IsControlInterface || this.kernel.IsControlInterfacePlus)
                            {
                                if (("TPRBCPFN".Equals(reference)) || ("TPRBCPFB".Equals(reference)))
                                {
                                    communicationAllowed = false;
                                }
                                else if ("TPRBCEIP".Equals(reference))
                                {
                                    communicationAllowed = true;
                                }
                            }
                            else
                            {
                                // On other kernels any of the three references is accepted, but
                                // only when the OEM code exactly matches the fixed manufacturer
                                // string.
                                communicationAllowed = (("TPRBCEIP".Equals(reference)) ||
                                    ("TPRBCPFN".Equals(reference)) ||
                                    ("TPRBCPFB".Equals(reference))) &&
                                    "Zallanex Electric".Equals(oemCode);
                            }
                        }
                    }
                }
            }

            // If communication allowed, check if the session is already locked by another application
            if (communicationAllowed && checkSession != false)
            {
                // Session check: parameter 20028 is read from the drive and stored as the
                // reservation id on the shared AvatarTopology, so later checks without a session
                // read can fall back to it. A value of 0xFFFF marks download as not allowed, while
                // for example 0x0001 allows it.
                ushort reservationId;
                this.CommunicationProvider.ReadParameter(20028, out reservationId);
                this.AvatarTopology.ReservationId = reservationId;

                downloadAllowed = reservationId != 0xFFFF;
            }
            else if (communicationAllowed && this.AvatarTopology != null)
            {
                // We do not know the reservation Id, so fallback to DTM reservation Id
                if (this.AvatarTopology.ReservationId != null)
                {
                    // Without a session read, the last stored reservation id decides; a null id
                    // leaves download allowed.
                    downloadAllowed = this.AvatarTopology.ReservationId != 0xFFFF;
                }                
            }

            // The return value reflects only the reference check; download permission comes back
            // through downloadAllowed.
            return communicationAllowed;
        }

        /// <summary>
        /// Check Drive in Fault.
        /// </summary>
        /// <param name="currentOperation">Download or Upload/Connect</param>
        /// <returns>True if allowed else false</returns>
        private bool CheckDriveInFault(string currentOperation)
        {
            // Returns true for every operation, so callers reaching it always get allowed.
            return true;
        }

        /// <summary>
        /// Checks if Firmware needs to be forciably updated
        /// </summary>
        /// <returns>True if firmware mismatch, else false</returns>
        private bool CheckForceFirmwareUpdate()
        {
            bool forceFirmwareUpdate = false;

            try
            {
                string bcSoftwareVersion = this.contextFileHelper.GetBCSoftwareVersion();
                Version lowestVersionIPFirmware = new Version("02.01.00.008");

                // An empty or null version leaves the result false.
                if (!string.IsNullOrEmpty(bcSoftwareVersion))
                {
                    forceFirmwareUpdate = new Version(bcSoftwareVersion) <= lowestVersionIPFirmware;
                }
            }
            catch (Exception)
            {
                // Ignore
            }

            // A version string Version cannot parse, or a failure in the context file helper, is
            // swallowed and yields false.
            return forceFirmwareUpdate;
        }

        /// <summary>
        /// Reads the IP Address and syncs it with the DTM address
        /// </summary>
        /// <returns>True if the connection address was updated else false</returns>
        private bool CheckComSettings()
        {
            bool updateAddress = false;
            if (protocolsManager != null)
            {
                // Connection info must have exactly three entries with the IP address string
                // first; any other shape skips the comparison and returns false.
                object[] ipAddressInfo = protocolsManager.GetUserConnectionInfoAsObjects();
                // The DTM's own address comes from device parameter D235 in the drive's
                // DeviceParameters model. It is stored as a uint and formatted as a dotted IP
                // string by UIntToIpAddressString.
                ParametersManager.Valorizations.IElement deviceParameters = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(this.kernel.DomainId + "#DEV#Drive#DeviceModule.CD.ParameterModel").GetModel("DeviceParameters");
                IAttribute ipAttribute = deviceParameters != null ? deviceParameters.GetChild("CFG#COMM.ETHERNET|PRM#D235|ATB#Value") as IAttribute : null;
                string dtmIp = string.Empty;
                if (ipAttribute != null)
                {
                    dtmIp = ((uint)ipAttribute.AsObject()).UIntToIpAddressString();
                }

                if (ipAddressInfo != null && ipAddressInfo.Length == 3 && ipAddressInfo[0] is string)
                {
                    string comIp = ipAddressInfo[0].ToString();
                    if (!"0.0.0.0".Equals(dtmIp) && !string.Equals(dtmIp, comIp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string comDeviceName, dtmDeviceName;
                        this.GetDeviceName(out comDeviceName, out dtmDeviceName);

                        AddressMismatchInfo deviceAddressInfo = new AddressMismatchInfo() { ComAddress = comIp, DtmAddress = dtmIp, ComDeviceName = comDeviceName, DtmDeviceName = dtmDeviceName };
                        // If the dialog returns nothing usable, COM stays selected and the
                        // connection info is left unchanged.
                        string openDeviceSource = "COM";
                        object[] device = this.systemDevice.functionManager.DisplayComplexDialogBox("AddressMismatchWarningDialog", new object[] { deviceAddressInfo });

                        if (device != null && device.Length > 0 && device[0] is string)
                        {
                            openDeviceSource = device[0] as string;
                        }

                        if ("DTM".Equals(openDeviceSource))
                        {
                            // Builds an MBAddress XML element with the DTM IP, TCP port 502 and
                            // unit id 255, and hands it to the protocols manager as the new user
                            // connection info.
                            StringBuilder dtmConnectionInfo = new StringBuilder();
                            XmlWriter writer = Writing.CreateXmlWriter(true, true, dtmConnectionInfo);
                            Writing.StartBuffer(writer, "MBAddress", null, new KeyValuePair<string, string>[] { });
                            writer.WriteAttributeString("protocolId", "59629a41-285f-11db-a98b-0800200c9a66");
                            writer.WriteAttributeString("ipaddress", dtmIp);
                            writer.WriteAttributeString("tcpport", "502");
                            writer.WriteAttributeString("unitid", "255");
                            Writing.CloseBuffer(writer);

                            string dtmConnection = dtmConnectionInfo.ToString();
                            updateAddress = this.protocolsManager.SetUserConnectionInfo(dtmConnection);
                            if (updateAddress)
                            {
                                // Listeners are told that parameters changed only when the
                                // protocols manager accepted the new info.
                                this.kernel.ServicesManager.NotifyEvent("OnParameterChanged", "<OnParameterChanged/>");
                            }

                            // Once DTM is chosen, the FDT-side address attribute is updated
                            // whether or not SetUserConnectionInfo succeeded.
                            UpdateAddressInfoToFdt(dtmIp);
                        }
                    }
                }
            }

            // True only when the DTM address was chosen and accepted.
            return updateAddress;
        }

        /// <summary>
        /// Updates the DTM connection address into FDT
        /// </summary>
        /// <param name="dtmAddress">Address Used By DTM</param>
        private void UpdateAddressInfoToFdt(string dtmAddress)
        {
            IAttribute ipAttribute = this.systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AddressUsedByDTM");
            if (ipAttribute != null) 
            {
                // Clearing first means the second write always changes the value, even when the
                // same address was stored before.
                ipAttribute.ChangeFrom(this, string.Empty);
                ipAttribute.ChangeFrom(this, dtmAddress);
            }
        }

        /// <summary>
        /// Gets Drive Screenplay names from dtm and com
        /// </summary>
        /// <param name="comDeviceName">Com device Name</param>
        /// <param name="dtmDeviceName">DTM device Name</param>
        private void GetDeviceName(out string comDeviceName, out string dtmDeviceName)
        {            
            // Both names default to empty when their attributes are missing, so the dialog always
            // receives strings.
            comDeviceName = string.Empty;
            dtmDeviceName = string.Empty;
            // The DTM name comes from the drive reference in the topology model; the COM name
            // comes from the DtmScanInfo state attribute.
            IAttribute dtmScreenPlayAttribute = this.systemDevice.ParametersManager.GetAttribute("MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Reference");
            if (dtmScreenPlayAttribute != null) 
            {
                dtmDeviceName = dtmScreenPlayAttribute.AsString();
            }

            IAttribute dtmComScreenPlayName = this.systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmScanInfo");
            if (dtmComScreenPlayName != null)
            {
                comDeviceName = dtmComScreenPlayName.AsString();
            }
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the CommunicationProvider.
        /// </summary>
        /// <value>
        /// The CommunicationProvider.
        /// </value>
        private CommunicationProvider CommunicationProvider 
        { 
            get
            {
                // The first service to ask creates the provider and registers it under
                // "CommunicationProvider"; later callers, including other services, get that
                // registered object. The field then caches it for this instance.
                if (this.communicationProvider == null)
                {
                    if (!this.kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                    {
                        this.communicationProvider = new CommunicationProvider(this.kernel, this.protocolsManager);
                        this.kernel.ElementsProvider.RegisterElement("CommunicationProvider", this.communicationProvider);
                    }
                    else
                    {
                        this.communicationProvider = this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                    }
                }

                return this.communicationProvider;
            }
        }

        #region IP Address Mismatch

        /// <summary>
        /// Gets the Avatar Topology object
        /// </summary>
        /// <value>The avatarTopology</value>
        private AvatarTopology AvatarTopology
        {
            get
            {
                // Shared the same way under "AvatarTopology", so a reservation id stored by one
                // check is seen by the next check and by any other user of that key.
                if (this.avatarTopology == null)
                {
                    if (!this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        this.avatarTopology = new AvatarTopology();
                        this.kernel.ElementsProvider.RegisterElement("AvatarTopology", this.avatarTopology);
                    }
                    else
                    {
                        this.avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }

                return this.avatarTopology;
            }
        }

        /// <summary>
        /// Gets the Island available space state attribute
        /// </summary>
        private IAttribute IslandAvailableSpaceState
        {
            get
            {
                // Looked up until found: a null result is not cached and is retried on the next
                // access.
                if (this.islandAvailableSpaceState == null && this.AladdinParameterManagerPort != null)
                {
                    this.islandAvailableSpaceState = this.AladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_STATE_PATH) as IAttribute;                    
                }

                return this.islandAvailableSpaceState;
            }
        }

        /// <summary>
        /// Gets the Aladdin parameters manager port
        /// </summary>
        private IDtmCommonParametersManagerPort AladdinParameterManagerPort
        {
            get
            {
                // Resolved only when the kernel holds the drive parameter model element. If the
                // port is not an IDtmCommonParametersManagerPort, the cast yields null and the
                // lookup repeats on the next access.
                if ((this.aladdinParameterManagerPort == null) && (kernel != null) && kernel.ElementsProvider.ContainsElement(kernel.DomainId + "#DEV#Drive#DeviceModule.CD.ParameterModel"))
                {
                    this.aladdinParameterManagerPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + "#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort as IDtmCommonParametersManagerPort;
                }

                return this.aladdinParameterManagerPort;
            }
        }
        #endregion

        #endregion
    }
}
