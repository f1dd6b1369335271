/*
 * Uploads a drive's configuration from the connected device into the project's parameter models
 * and topology, as a synchronous service run in three calls. BeforeExecute builds the progress
 * XML, resolves environment attributes and connects; DoExecute runs LoadFromDevice; EndExecute
 * applies post-upload updates, refreshes the context file signature and may disconnect.
 * LoadFromDevice chooses a path by DtmConfiguration.ContextExists: with a context it parses the
 * context file, rebuilds avatar, device and safety-group slots in AvatarTopology, copies each
 * avatar's files into its slot model and loads the INSP file; without one it rebuilds device slots
 * from the device topology file. Both paths clear the old topology before rebuilding and empty the
 * unused slot attributes up to index 49. Fields set in BeforeExecute and lazily cached properties
 * are shared by every step, so BeforeExecute must run before DoExecute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ArchitectureLayer.Services;
using AladdinProtocolServices.Common;
using AladdinSystemServices.Common;
using AladdinProtocolServices.Properties;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using Newtonsoft.Json;
using AladdinDriveFunctionServices;
using AladdinParametersManager;
using ParametersManager.Valorizations.Parameters;
using DtmCommonShared;

namespace AladdinProtocolServices.Upload
{
    /// <summary>
    /// UploadDrive service v1.0
    /// </summary>
    [DefaultService(true)]
    public class UploadDriveV1 : SynchronousService, IAsynchronousServiceLauncher
    {
        #region Attribut
        /// <summary>
        /// Root "OnProgress" element of progressDocument; NotifyProgress rewrites its title and
        /// percent attributes and sends the whole document's XML as the event payload.
        /// </summary>
        private XmlElement onProgressElement;
        /// <summary>
        /// Built on the first BeforeExecute only and reused for every later run of the same service
        /// instance.
        /// </summary>
        private XmlDocument progressDocument;

        /// <summary>
        /// Root device of the owner, resolved once in the constructor; environment attributes and
        /// the slot topology attributes are all read through it.
        /// </summary>
        private readonly IDeviceBrick systemDeviceBrick;

        private IAttribute currentUCAttribute;
        /// <summary>
        /// Status bar label: BeforeExecute sets it to the uploading text and EndExecute clears it.
        /// </summary>
        private StringAttribute currentOperationLabelAttribute;
        /// <summary>
        /// Receives the local time stamp at the end of every LoadFromDevice call, whatever the
        /// upload status was.
        /// </summary>
        private StringAttribute operateTimeStampAttribute;
        /// <summary>
        /// After loading, LoadFromDevice asks it whether the link is in timeout to decide on the
        /// interruption dialog; it is used without a null check, so the owner passed to the
        /// constructor must be non-null.
        /// </summary>
        private readonly IProtocolsManagerPort protocolsManager;
        /// <summary>
        /// Null when the owner's parameters manager is of another type; deviceParametersModel then
        /// stays null.
        /// </summary>
        private readonly AladdinParametersManagerPort parametersManager;
        private readonly IDeviceBrick deviceBrick;
        /// <summary>
        /// Result of the last DoExecute; EndExecute runs the post-upload parameter update only when
        /// it is true.
        /// </summary>
        private bool uploadSuccessed;

        /// <summary>
        /// Last percent sent. NotifyProgress sends no event when the new percent equals it, and it
        /// is never reset between runs.
        /// </summary>
        private ushort progressValue;

        /// <summary>
        /// The owner's "DeviceParameters" model; LoadFromDeviceWithContext writes the INSP file
        /// into it and needs it to be non-null.
        /// </summary>
        private IModel deviceParametersModel;

        /// <summary>
        /// Backing fields of the lazily resolved properties at the end of the class; read them
        /// through those properties so the lookup runs first.
        /// </summary>
        private CommunicationProvider communicationProvider;
        private AvatarTopology avatarTopology;

        /// <summary>
        /// Filled by the DtmConfiguration property from a registered element, from a JSON file, or
        /// with a default instance.
        /// </summary>
        private DtmConfiguration dtmConfiguration;

        /// <summary>
        /// Recreated in each BeforeExecute; it compares device and project, and uploads and parses
        /// the context, topology and setting files.
        /// </summary>
        private ContextFileHelper contextFileHelper;

        /// <summary>
        /// Formatted with a full slot id such as "DEV#Drive$DEV#Slot2" to address that slot's
        /// parameter brick through the kernel elements provider.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        #region Service identifier
        /// <summary>
        /// Identifier handed to the base SynchronousService constructor.
        /// </summary>
        private const string UploadDeviceServiceId = "UploadDevice";
        #endregion

        #region ParameterIdentifier

        #region DTM progress attributes
        /// <summary>
        /// The title and percent attribute names are created on the OnProgress element in
        /// BeforeExecute and looked up by name in NotifyProgress, so both places must use these
        /// constants.
        /// </summary>
        private const string TitleAttributeName = "title";

        private const string PercentAttributeName = "percent";
        #endregion

        private const string ConnectFromOfflineProject = "ConnectToDevice";
        private const string ConnectFromHomePage = "CreateProjectOnlineAction";

        private const string PARAMETER_VALUES_TO_UPDATE_FROM_DRIVE_GROUP = "ParameterValuesToUpdateFromDrive";
        private const string PresetGroupName = "PresetParameterGroup";

        //Messages
        private const string CurrentoperationLabel = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";

        /// <summary>
        /// Written with the formatted local time after each upload.
        /// </summary>
        private const string OperateTimeStamp = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#OperateSettingPanelTimeStamp|ATB#value";
        private const string CurrentUCPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";
        private const string currentContainer = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#FdtToolIdentification|ATB#Name";
        /// CFG#ENERGYMANAGEMENT group and PRM#D162 parameter belong to DD IPCL-NG so its fine to hard code the values to read and open the paraneter correctly.
        /// They are not loaded by GenericDTM so doesn't provide any links that can be maintained across different islands for this parameter
        private const string ENERGYMONPAH = "CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value";

        /// CFG#CONFIGURATION group and PRM#D527 parameter belong to DD IPCL-NG so its fine to hard code the values to read and open the paraneter correctly.
        /// They are not loaded by GenericDTM so doesn't provide any links that can be maintained across different islands for this parameter
        private const string SAFEGROUPPATH = "CFG#CONFIGURATION|PRM#D527|ATB#Value";

        //Topology Paths
        #region Topology attributes
        private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";

        /// <summary>
        /// Every {0} in the slot path formats is replaced by the same index; for index 3 the type
        /// path ends in "CFG#Slot3_Temp|PRM#Slot3_Identification|ATB#Slot3_Type".
        /// </summary>
        private const string SLOT_TYPE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Type";

        private const string SLOT_PARENT_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Parent";

        private const string SLOT_OPTIONALDEVICE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_IsOptionalDevice";

        /// <summary>
        /// Set to true after a context upload that succeeds and to false after a topology-only
        /// upload.
        /// </summary>
        private const string contextFileExistsAtbPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";

        /// <summary>
        /// Pulsed true then false after the topology is applied in UploadContextFile, so listeners
        /// see a change even when it already was false.
        /// </summary>
        private const string DTM_UPDATE_VIM_SIM_OPTIONALDEVICE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CanUpdateVIMSIMOptionalDevice";

        /// <summary>
        /// Receives "ISLAND_AVATAR_CONFIGURED" at the end of every context load.
        /// </summary>
        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";

        private const string ProcessParameterModifiedAttributePath =
            "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";

        /// <summary>
        /// True for the whole of LoadFromDevice; the finally block resets it even when the load
        /// throws.
        /// </summary>
        private const string FILE_TRANSFER_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";

        /// <summary>
        /// Set to true in the finally block of LoadFromDevice after every load attempt.
        /// </summary>
        private const string NEED_COLLECTION_UPDATE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NeedCollectionUpdate";

        /// <summary>
        /// Island and avatar flags are set to false at the start of a context load and back to true
        /// at its end.
        /// </summary>
        private const string ISLAND_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED";
        private const string AVATAR_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED";
        /// <summary>
        /// Resolved in BeforeExecute and null when the root device or its extra data manager is
        /// missing; LoadFromDeviceWithContext calls islandConfiguredAttr and dtmStateAttribute
        /// without null checks, so that path needs both lookups to succeed.
        /// </summary>
        IAttribute islandConfiguredAttr;
        IAttribute avatarConfiguredAttr;

        IAttribute dtmStateAttribute;
        #endregion
        #endregion

        /// <summary>
        /// Cached by the ProcessParameterModAttr property on its first successful lookup.
        /// </summary>
        private IAttribute processParameterModeAttr;

        private IAttribute updateVimSimOptionalDevicesAttr;

        private IAttribute fileTransferInProgressAttribute;
        
        private IAttribute needCollectionUpdateAttribute;

        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UploadDriveV1"/> class.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public UploadDriveV1(IDeviceBrick serviceOwner)
            : base(UploadDeviceServiceId, serviceOwner)
        {
            // With a null owner every readonly brick field stays null; BeforeExecute then skips
            // the attribute lookups, but LoadFromDevice still dereferences protocolsManager.
            if (serviceOwner != null)
            {
                deviceBrick = serviceOwner;
                // Environment attributes live on the root device, not on the owner, so they are
                // read through this reference.
                systemDeviceBrick = deviceBrick.GetRootDevice();
                parametersManager = deviceBrick.ParametersManager as AladdinParametersManagerPort;
                protocolsManager = serviceOwner.ProtocolsManager;
            }
        }
        #endregion

        #region 'Inherited' Methods

        /// <summary>
        /// Prepares per-run state and then connects; when there is no CommunicationProvider or
        /// Connect returns false it returns false and base.BeforeExecute is not called.
        /// </summary>
        public override bool BeforeExecute()
        {
            bool deviceConnected;
            #region Message DTM
            // NotifyProgress indexes both attributes by name, so this document must exist before
            // any progress call.
            if (progressDocument == null)
            {
                progressDocument = new XmlDocument();
                onProgressElement = progressDocument.CreateElement("OnProgress");
                progressDocument.AppendChild(onProgressElement);
                var title = progressDocument.CreateAttribute(TitleAttributeName);
                onProgressElement.Attributes.Append(title);
                var percent = progressDocument.CreateAttribute(PercentAttributeName);
                onProgressElement.Attributes.Append(percent);
            }
            #endregion

            // Without a root device or extra data manager these three fields keep whatever an
            // earlier run left in them, null on the first run.
            if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
            {
                currentUCAttribute = systemDeviceBrick.ExtraDataParametersManager.GetElement(CurrentUCPath) as IAttribute;
                currentOperationLabelAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CurrentoperationLabel) as StringAttribute;
                operateTimeStampAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(OperateTimeStamp) as StringAttribute;
                if (currentOperationLabelAttribute != null)
                {
                    // Shows the uploading text in the status bar for the length of the upload.
                    currentOperationLabelAttribute.ChangeFromString(this, Resources.UploadingParameters);
                }
            }

            if (parametersManager != null)
            {
                // Needed later for the INSP file write in LoadFromDeviceWithContext.
                deviceParametersModel = parametersManager.GetModel("DeviceParameters");
            }

            // A new helper per run, built on the kernel.
            contextFileHelper = new ContextFileHelper(kernel);

            // Null-conditional lookups: each attribute becomes null when the root device or its
            // extra data manager is missing.
            islandConfiguredAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(ISLAND_CONFIGURED_ATTR_PATH);
            
            avatarConfiguredAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(AVATAR_CONFIGURED_ATTR_PATH);

            dtmStateAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DTM_STATE_ATTR_PATH);

            updateVimSimOptionalDevicesAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DTM_UPDATE_VIM_SIM_OPTIONALDEVICE);
            
            fileTransferInProgressAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);

            needCollectionUpdateAttribute =
                systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(NEED_COLLECTION_UPDATE);

            // The connection result gates the whole service: only a successful Connect lets the
            // base preparation run.
            deviceConnected = false;
            if (CommunicationProvider != null)
            {
                deviceConnected = CommunicationProvider.Connect();
            }

            if (deviceConnected)
            {
                return base.BeforeExecute();
            }

            return false;
        }
        /// <summary>
        /// Executes the service.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns>
        /// 	<c>true</c> if success; <c>false</c> if failure.
        /// </returns>
        protected override Object[] DoExecute(params Object[] arguments)
        {
            // Reset first so that, if LoadFromDevice throws, the flag stays false and EndExecute
            // skips the post-upload update.
            uploadSuccessed = false;

            uploadSuccessed = LoadFromDevice();

            // The result is wrapped as a one-element object array holding the boolean.
            return new Object[] { uploadSuccessed };
        }

        /// <summary>
        /// Call this method to end the service execution.
        /// </summary>
        public override void EndExecute()
        {
            // Post-upload parameters are only updated after a successful or declined upload, both
            // of which leave the flag true.
            if (uploadSuccessed)
            {
                Utils.UpdatePostUploadParamteres(kernel, CommunicationProvider);
            }

            // Runs even after a failed upload: whenever the root device offers
            // ParametersManagerServices, it is asked to update the context file with
            // "UpdateSignatureFlag" set to true.
            if (systemDeviceBrick != null &&
                systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
            {
                var arguments = new object[]
                {
                    PMServicesType.UPDATE_CONTEXT_FILE,
                    "UpdateSignatureFlag",
                    true
                };

                systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arguments);
            }

            if (currentOperationLabelAttribute != null)
            {
                // Clears the status bar label set in BeforeExecute.
                currentOperationLabelAttribute.ChangeFromString(this, string.Empty);
            }

            var systemDevice = systemDeviceBrick as SystemDeviceBrick;

            // The connection is closed here only when the root is a SystemDeviceBrick and
            // IsPS3FDT() returns true; otherwise it stays open after the service ends.
            if (CommunicationProvider != null && systemDevice != null && systemDevice.IsPS3FDT())
            {
                CommunicationProvider.Disconnect();
            }

            // Base cleanup runs last, after the label is cleared and any disconnect is done.
            base.EndExecute();
        }

        /// <summary>
        /// Load from device
        /// </summary>
        /// <returns></returns>
        private bool LoadFromDevice()
        {
            // The three outcomes decide the interruption dialog: a false status alone triggers it,
            // while an invalid avatar or a user cancel suppresses it.
            var status = false;
            bool invalidAvatar = false;
            bool userCancel = false;
            try
            {
                // Raised before any work and lowered in the finally block, so it reflects exactly
                // the span of the transfer.
                fileTransferInProgressAttribute?.ChangeFrom(this, true);
                var proceed = true;
                // Only a configuration that exists and reports no context takes the topology-only
                // path; a null configuration falls to the context branch.
                if (DtmConfiguration != null && !DtmConfiguration.ContextExists)
                {
                    // The user is asked only when device and project topologies match. Any answer
                    // but Yes skips the upload, and so does a missing function manager, because
                    // the null-conditional result is null and null is not Yes.
                    if (contextFileHelper.IsDeviceAndDtmTopologySame() &&
                        (systemDeviceBrick as SystemDeviceBrick)
                        ?.functionManager?.DisplayMessageDialogBox(
                            new MsgConf(MsgIco.Warning, MsgStyle.Yes | MsgStyle.No, MsgBt.Yes,
                                Resources.Message_Title_Upload), new List<string>()
                                {
                                    {
                                        Resources.Message_ForceUploadTopology
                                    }
                                }) != MsgBt.Yes)
                    {
                        proceed = false;
                    }

                    if (proceed)
                    {
                        status = this.LoadFromDeviceWithoutContext();
                    }
                    else
                    {
                        // A declined upload counts as success, so no interruption dialog is shown
                        // and EndExecute still runs the post-upload update.
                        status = true;
                    }
                    
                }
                else
                {
                    // deviceSame is also passed on as forceUpload: once the user confirmed here,
                    // UpdateFromContextFile does not ask its own topology mismatch question.
                    bool deviceSame = contextFileHelper.IsDeviceAndDtmConfigurationSame();
                    if (deviceSame && (systemDeviceBrick as SystemDeviceBrick)?.functionManager?.DisplayMessageDialogBox(
                            new MsgConf(MsgIco.Warning, MsgStyle.Yes | MsgStyle.No, MsgBt.Yes,
                                Resources.Message_Title_Upload), new List<string>()
                                {
                                    {
                                        Resources.Message_ForceUpload
                                    }
                                }) != MsgBt.Yes)
                    {
                        proceed = false;
                    }

                    if (proceed)
                    {
                        status = LoadFromDeviceWithContext(deviceSame, out invalidAvatar, out userCancel);
                    }
                    else
                    {
                        status = true;
                    }
                }
            }
            finally
            {
                // The property resolves and caches the topology, so the field used on the next
                // line is non-null here.
                if (AvatarTopology != null)
                {
                    avatarTopology.UpdateUnitIdMapping();
                }
                
                // The collection update request is raised after every attempt, whether it
                // succeeded, failed or threw.
                needCollectionUpdateAttribute?.ChangeFrom(this, true);
                fileTransferInProgressAttribute?.ChangeFrom(this, false);
            }

            // Shows the "TransferInterruptionDangerScreen" panel without border, with user data
            // "UP", when the link timed out, or when the load failed for a reason other than an
            // invalid avatar or a user cancel.
            if (protocolsManager.IsInTimeout() || (!status && !invalidAvatar && !userCancel))
            {
                DisplayModalDialogBox("TransferInterruptionDangerScreen", false, "UP");
            }

            // Current equal to total makes NotifyProgress send 100 percent on every path.
            NotifyProgress(Resources.Message_Uploading, 100, 100);

            if (operateTimeStampAttribute != null)
            {
                var date = DateTime.Now;
                // Month name and AM/PM designator come from the current culture; hours use the
                // 12-hour clock.
                operateTimeStampAttribute.ChangeFrom(this, date.ToString("d MMMM yyyy hh:mm:ss tt"));
            }

            return status;
        }

        private bool LoadFromDeviceWithContext(bool forceUpload, out bool invalidAvatar, out bool userCancel)
        {
            var status = false;

            // 10 of 100 gives 10 percent.
            NotifyProgress(Resources.Message_Uploading, 100, 10);

            //link island configured attribute
            this.islandConfiguredAttr.ChangeFrom(this, false);
            // Clears the configured flags before the upload; they are set back to true at the end
            // of this method.
            this.avatarConfiguredAttr?.ChangeFrom(this, false);
            // Brings the topology tab forward so the user sees the topology being rebuilt.
            kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab",

                "System", "TopologyTabPage");

            invalidAvatar = false;
            userCancel = false;
            List<AvatarInfoEx> avatars = null;
            // Fills avatars from the parsed context file and rebuilds AvatarTopology through
            // UpdateFromContextFile.
            status = UploadContextFile(out avatars, forceUpload, out invalidAvatar, out userCancel);
            // Files are copied into slot models only after the topology has been rebuilt, because
            // each slot's parameter brick is found through the avatar's SlotId.
            if (status && avatars != null && AvatarTopology != null)
            {
                // Pairs each parsed avatar with the topology avatar that UpdateFromContextFile
                // created for it, which carries the same Position.
                foreach (var avatarContext in avatars)
                {
                    var matchedAvatar = AvatarTopology.Avatars.Find(
                        a => a.Position == avatarContext.Position && avatarContext.ID == avatarContext.ID);
                    if (matchedAvatar != null)
                    {
                        // The slot id has the form "DEV#Drive$DEV#SlotN" set by
                        // UpdateFromContextFile.
                        string path = String.Format(PARAMETER_BRICK_PATH, matchedAvatar.SlotId);
                        var deviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
                        // An avatar without a parameter brick or model is skipped, so its files
                        // are not applied.
                        if (deviceBrick == null)
                        {
                            continue;
                        }
                        
                        var model = deviceBrick.GetModel("DeviceParameters");
                        if (model == null)
                        {
                            continue;
                        }

                        // Only the "S001" avatar receives the island parameters file, at version
                        // "V1".
                        if ("S001".Equals(matchedAvatar.ID))
                        {
                            model.SetFileContent("IslandParameters", "V1", avatarContext.IslandParametersXml);
                        }
                        (model?.GetChild("CFG#AvatarModules|ATB#AvatarPosition") as IAttribute)
                            ?.ChangeFrom(this, matchedAvatar.Position, true);
                        // File versions are looked up per avatar ID, so each avatar's parameters
                        // and settings files are stored under the version the helper reports for
                        // that ID.
                        string avatarParamVersion = contextFileHelper.GetFileVersion("AvatarParameters", avatarContext.ID);
                        model.SetFileContent("AvatarParameters", avatarParamVersion, avatarContext.ParametersXml);
                        avatarParamVersion = contextFileHelper.GetFileVersion("AvatarSettings", avatarContext.ID);
                        model.SetFileContent("AvatarSettings", avatarParamVersion, avatarContext.SettingFileData, "AvatarSettings");

                        // Writes the tag, reference and position of each device listed in the
                        // avatar's context into the matching slot model.
                        UpdateDeviceInfo(avatarContext, matchedAvatar);

                        bool isAppAvatar = Utilities.IsApplicationAvatar(avatarContext.ID);
                        bool isStdLoadAvatar = Utilities.IsStandardLoadAvatar(avatarContext.ID);
                        // Port labels are copied only for avatars that Utilities classes as
                        // application or standard-load avatars.
                        if (isAppAvatar || isStdLoadAvatar)
                        {
                            UpdatePortInformation(avatarContext, model, matchedAvatar);
                        }

                        var energyMon = model?.GetChild(ENERGYMONPAH) as IAttribute;
                        var safeGroup = model?.GetChild(SAFEGROUPPATH);

                        // The energy monitoring parameter must read exactly "Yes" for the avatar
                        // to join the VIM-linked list.
                        if (energyMon != null && energyMon.AsString() == "Yes")
                        {
                            UpdateVIMTopology(model, matchedAvatar);
                        }

                    }
                }

                // Asks ParametersManagerServices to rewrite the context file once all avatars are
                // applied.
                UpdateContextFile();

                // Records that a context file now exists for this project.
                systemDeviceBrick.ExtraDataParametersManager.GetAttribute(contextFileExistsAtbPath)
                    ?.ChangeFrom(this, true);
                dtmStateAttribute.ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED");
                this.islandConfiguredAttr.ChangeFrom(this, true);
                this.avatarConfiguredAttr?.ChangeFrom(this, true);
            }
            else
            {
                // The trace carries status and invalidAvatar to tell a parse failure from an
                // invalid avatar.
                Trace.WriteLine("SHG::UploadDrive::LoadFromDeviceWithContext() " + "upload context file failed. status=" + status + " invalidAvatar=" + invalidAvatar);
            }

            // These flags are set to configured after both branches, so the configured state is
            // restored even when the context upload failed.
            dtmStateAttribute.ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED");
            this.islandConfiguredAttr.ChangeFrom(this, true);
            this.avatarConfiguredAttr?.ChangeFrom(this, true);
            // 90 of 100 gives 90 percent.
            NotifyProgress(Resources.Message_Uploading, 100, 90);
            // The INSP file is only loaded after a successful context upload; a missing "INSP"
            // "V1" file in the model or null content turns the status to false.
            if (status)
            {
                var fileContent = UploadInspFile();
                if (this.deviceParametersModel.FileExists("INSP", "V1") && fileContent != null)
                {
                    (deviceParametersModel)?.SetFileContent("INSP", "V1", fileContent);
                }
                else
                {
                    status = false;
                }
            }

            return status;
        }

        private void UpdateVIMTopology(IModel deviceModel, AvatarInfo avatarInfo)
        {
            // Adds the avatar to VimLinkedAvatars at most once and sorts the list; only the first
            // avatar in sorted order is VIM-enabled. Example: with [A] present and B added, the
            // sorted list [A, B] leaves A enabled and B disabled, and B's model gets vimEnabled
            // false and vimLinked true.
            if (deviceModel != null && avatarInfo != null && !AvatarTopology.VimLinkedAvatars.Contains(avatarInfo))
            {
                AvatarTopology.VimLinkedAvatars.Add(avatarInfo);
                AvatarTopology.VimLinkedAvatars.Sort();
                for (int i = 0; i < AvatarTopology.VimLinkedAvatars.Count; i++)
                {
                    IAttribute vimEnabledATB=deviceModel.GetChild("CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
                    IAttribute vimLinkedATB = deviceModel.GetChild("CFG#AvatarModules|ATB#vimLinked") as IAttribute;
                    if (i == 0)
                    {
                        AvatarTopology.VimLinkedAvatars[i].VimEnabled = true;

                        // Only the model of the avatar being added is written; other avatars
                        // change only in their in-memory VimEnabled flag.
                        if (ReferenceEquals(AvatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabledATB?.ChangeFrom(this, true);
                        }
                    }
                    else
                    {
                        AvatarTopology.VimLinkedAvatars[i].VimEnabled = false;

                        if (ReferenceEquals(AvatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabledATB?.ChangeFrom(this, false);
                        }
                    }

                    // vimLinked is set to true once per list entry, on the added avatar's model.
                    vimLinkedATB?.ChangeFrom(this, true);

                }
            }
        }

        /// <summary>
        /// Upload the context file and update topology information
        /// </summary>
        /// <returns>true if update is success else false</returns>
        private bool UploadContextFile(out List<AvatarInfoEx> avatars, bool forceUpload, out bool invalidAvatar, out bool userCancel)
        {
            // Outputs start out false and the list empty, so a missing context returns false with
            // an empty list.
            var ret = false;
            invalidAvatar = false;
            userCancel = false;
            avatars = new List<AvatarInfoEx>();
            if (DtmConfiguration != null && DtmConfiguration.ContextExists)
            {
                // The helper reports through invalidAvatar whether parsing failed because of an
                // avatar it rejected.
                ret = contextFileHelper.UploadAndParseContextFile(out avatars, out invalidAvatar);

                if (ret)
                {
                    // Rebuilds the topology from the parsed avatars; userCancel is set when the
                    // user declined the mismatch question.
                    ret = UpdateFromContextFile(avatars, forceUpload, out userCancel);

                    if (ret)
                    {
                        (systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);
                        // Set to true and then to false so listeners of this attribute see a
                        // change on every upload.
                        if (updateVimSimOptionalDevicesAttr != null)
                        {
                            updateVimSimOptionalDevicesAttr.ChangeFrom(this,true);
                            updateVimSimOptionalDevicesAttr.ChangeFrom(this, false);
                           
                        }
                    }
                    
                    // 30 percent is reported even when the topology update failed.
                    NotifyProgress(Resources.Message_Uploading, 100, 30);

                    if (ret)
                    {
                        // Setting files are only uploaded after a successful update; &= keeps the
                        // result false if the upload fails.
                        ret &= contextFileHelper.UploadSettingFiles(avatars);
                    }

                    // 80 percent marks the end of the context and setting file transfer.
                    NotifyProgress(Resources.Message_Uploading, 100, 80);
                }
                else
                {
                    // An invalid context reports an error and drops the connection; LoadFromDevice
                    // then skips the interruption dialog, because invalidAvatar is true.
                    if (invalidAvatar)
                    {
                        kernel.ServicesManager.NotifyError(ErrorLevel.ERROR, Resources.Message_InvalidContextFile);
                        Disconnect();
                    }
                }
            }

            return ret;
        }

        private byte[] UploadInspFile()
        {
            byte[] fileContent = null;
            // A configuration that disables upload from device reads the .cfg file from
            // Desktop\ContextFiles\Active instead; a null configuration goes to the device branch.
            // Returns null when the local file is missing or the link is in timeout.
            if (DtmConfiguration != null && !DtmConfiguration.UploadFromDevice)
            {
                var filePath = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ContextFiles"), "Active"), "IPCL-NG.cfg");
                if (File.Exists(filePath))
                {
                    fileContent = File.ReadAllBytes(filePath);
                }
            }
            else if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
            {
                fileContent = CommunicationProvider.UploadFile("/usr/active/config/IPCL-NG.cfg");
            }

            return fileContent;
        }
        
        private void UpdateDeviceInfo(AvatarInfoEx avatarContext, AvatarInfo avatarInfo)
        {
            if (avatarContext != null && avatarInfo != null)
            {
                // Devices are routed by type: VIM devices go to slot 0, safety devices to the
                // avatar's SIMID slot, and any other device only when a topology device sits at
                // the same position.
                foreach (var deviceContext in avatarContext.Devices)
                {
                    var matchedDevice =
                        avatarInfo.Devices.Find(d => d.Position == deviceContext.Position);
                    if (deviceContext.Type == DeviceType.VIM)
                    {
                        UpdateDeviceDetails(deviceContext.Type, "DEV#Drive$DEV#Slot0",
                            deviceContext);
                    }
                    else if (deviceContext.Type == DeviceType.Safety)
                    {
                        // SIMID is filled by AddSafetyGroup or UpdateSafeGroup with the slot id of
                        // the group's safety device.
                        string safeSlotId = avatarInfo.SIMID;
                        UpdateDeviceDetails(deviceContext.Type, safeSlotId, deviceContext);
                    }
                    else if (matchedDevice != null)
                    {
                        UpdateDeviceDetails(matchedDevice.Type, matchedDevice.SlotId,
                            deviceContext);
                    }
                }
            }
        }

        private void UpdatePortInformation(AvatarInfoEx avatarContext, IModel avatarModel, AvatarInfo avatarInfo)
        {
            if (avatarContext != null && avatarModel != null)
            {
                // Five analog input attributes in the fixed order D1067 to D1071; a missing one is
                // null and its ports are dropped.
                IAttribute aipSigAIn1 =
                    avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1067|ATB#Value") as IAttribute;
                IAttribute aipSigAIn2 =
                    avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1068|ATB#Value") as IAttribute;
                IAttribute aipSigAIn3 =
                    avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1069|ATB#Value") as IAttribute;
                IAttribute aipSigAIn4 =
                    avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1070|ATB#Value") as IAttribute;
                IAttribute aipSigAIn5 =
                    avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1071|ATB#Value") as IAttribute;

                List<IAttribute> analogInputs = new List<IAttribute>
                {
                    aipSigAIn1,
                    aipSigAIn2,
                    aipSigAIn3,
                    aipSigAIn4,
                    aipSigAIn5
                };

                // Five digital input attributes, D1078 to D1082, filled in the same way.
                IAttribute aipSigDIn1 =
                    avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1078|ATB#Value") as IAttribute;
                IAttribute aipSigDIn2 =
                    avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1079|ATB#Value") as IAttribute;
                IAttribute aipSigDIn3 =
                    avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1080|ATB#Value") as IAttribute;
                IAttribute aipSigDIn4 =
                    avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1081|ATB#Value") as IAttribute;
                IAttribute aipSigDIn5 =
                    avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1082|ATB#Value") as IAttribute;

                List<IAttribute> digitalInputs = new List<IAttribute>
                {
                    aipSigDIn1,
                    aipSigDIn2,
                    aipSigDIn3,
                    aipSigDIn4,
                    aipSigDIn5
                };

                int analogInputIndex = 0, digitalInputIndex = 0;
                // Ports with these avatar port names are skipped and use up no input index.
                List<string> exceptionalPortNames = new List<string>
                {
                    "BypassCommand",
                    "LocalForwardCommand",
                    "LocalReverseCommand",
                    "MotorOverheatInput",
                    "ManualModeOverride",
                    "LocalLowSpeedForwardCommand",
                    "LocalHighSpeedForwardCommand",
                    "LocalLowSpeedReverseCommand",
                    "LocalHighSpeedReverseCommand",
                };
                // Ports fill the attributes in the order they are met across all devices of the
                // avatar; past the fifth, ElementAtOrDefault returns null and further labels are
                // dropped.
                foreach (var device in avatarContext.Devices)
                {
                    foreach (var devicePort in device.DevicePort)
                    {
                        if (exceptionalPortNames.Contains(devicePort.AvatarPortName))
                        {
                            continue;
                        }
                        if (devicePort.DevicePortName.StartsWith("DigitalInput"))
                        {
                            digitalInputs.ElementAtOrDefault(digitalInputIndex++)?.ChangeFrom(this, devicePort.AvatarPortLabel);
                            // The index has already been incremented, so a device is flagged from
                            // the avatar's second digital input on. Example: device X has the
                            // first digital input (index 1, no flag), device Y the second (index
                            // 2, Y flagged). Any analog input flags its device at once.
                            if (digitalInputIndex >= 2)
                            {
                                UpdatePVDeviceFlag(avatarInfo, device);
                            }
                        }
                        else if (devicePort.DevicePortName.StartsWith("AnalogInput"))
                        {
                            analogInputs.ElementAtOrDefault(analogInputIndex++)?.ChangeFrom(this, devicePort.AvatarPortLabel);
                            UpdatePVDeviceFlag(avatarInfo, device);
                        }
                    }
                }
            }

        }

        private void UpdatePVDeviceFlag(AvatarInfo avatarInfo, AvatarDevice avatarDevice)
        {
            // Looks up the topology device at the same position as the context device; without a
            // match nothing is written.
            AvatarDevice pvDevice = avatarInfo?.Devices?.Find(d => d.Position == avatarDevice?.Position);
            if (pvDevice != null)
            {
                // The last '#' segment gives the slot name: "DEV#Drive$DEV#Slot3" splits into
                // "DEV", "Drive$DEV", "Slot3", so the attribute path ends in
                // "CFG#Slot3_Temp|PRM#Slot3_Identification|ATB#Slot3_IsPvDevice".
                var slotPath = pvDevice.SlotId?.Split('#');
                if (slotPath != null && slotPath.Length > 0)
                {
                    var slotId = slotPath[slotPath.Length - 1];
                    var slotPvAtbPath =
                        $"MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#{slotId}_Temp|PRM#{slotId}_Identification|ATB#{slotId}_IsPvDevice";
                    var slotPvAtb = systemDeviceBrick?.ParametersManager?.GetElement(slotPvAtbPath) as IAttribute;

                    slotPvAtb?.ChangeFrom(this, true);
                }
            }
            
        }

        private void UpdateDeviceDetails(DeviceType deviceType, string slotId, AvatarDevice deviceContext)
        {
            
            // The slot's parameter brick is found by formatting PARAMETER_BRICK_PATH with the full
            // slot id; without a brick or model the call does nothing.
            var path = String.Format(PARAMETER_BRICK_PATH, slotId);
            var deviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
            if (deviceBrick == null)
            {
                return;
            }
            
            var model = deviceBrick.GetModel("DeviceParameters");
            if (model == null)
            {
                return;
            }

            string description = "CFG#INFORMATION|PRM#D498|ATB#Value";
            string devicePosition = "CFG#DeviceModule|ATB#DevicePosition";
            string binaryReferenceAtbPath = "CFG#INFORMATION|PRM#D11|ATB#Value";
            
            // Only the exact slot id "DEV#Drive" reads its position from the avatar module's first
            // device module instead of the device module.
            if ("DEV#Drive".Equals(slotId))
            {
                devicePosition = "CFG#AvatarModules.DeviceModule1|ATB#DevicePosition";
            }

            var descriptionAtb = model.GetChild(description) as IAttribute;
            var binaryReferenceAtb = model.GetChild(binaryReferenceAtbPath) as IAttribute;
            var devicePositionAtb = model.GetChild(devicePosition) as IAttribute;

            // All three attributes must exist; otherwise none of the three values is written.
            if (descriptionAtb != null && binaryReferenceAtb != null && devicePositionAtb != null
            )
            {
                descriptionAtb.ChangeFrom(this, deviceContext.Tag);
                // The reference is written through its string conversion, while tag and position
                // are passed as values.
                binaryReferenceAtb.ChangeFromString(this, deviceContext.Reference);
                devicePositionAtb.ChangeFrom(this, deviceContext.Position, true);
            }
        }

        /// <summary>
        /// Display a modal dialog box with the title specifer in parameter.
        /// </summary>
        /// <param name="panelId">Title of the modal dialog box</param>
        /// <returns>Result of the modal dialog box</returns>
        private Int32 DisplayModalDialogBox(String panelId, Boolean showBorder, params object[] userData)
        {
            // Uses the first registered FunctionsManagerBrick and returns 0 when there is none;
            // otherwise it returns the first element of the dialog result cast to Int32.
            int result = default(Int32);
            IList<FunctionsManagerBrick> elements = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();
            if (elements.Count > 0)
            {
                FunctionsManagerBrick funcMgrDevBrick = elements[0];
                result = (Int32)(showBorder
                    ? funcMgrDevBrick.DisplayComplexDialogBox(panelId, userData)[0]
                    : funcMgrDevBrick.DisplayComplexDialogBoxNoBorder(panelId, userData)[0]);
            }

            return result;
        }

        protected MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle,
            MsgBt msgBt)
        {
            // Returns Cancel when no FunctionsManagerBrick is registered, without showing
            // anything.
            MsgBt status = MsgBt.Cancel;
            IList<FunctionsManagerBrick> elements = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();
            if (elements.Count > 0)
            {
                FunctionsManagerBrick funcMgrDevBrick = elements[0];
                MsgConf msgConf = new MsgConf(msgIco, msgStyle, msgBt, caption);
                status = funcMgrDevBrick?.DisplayMessageDialogBox(msgConf, message) ?? default(MsgBt);
            }

            return status;
        }

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="total">The total.</param>
        /// <param name="current">The current.</param>
        private void NotifyProgress(string title, uint total, uint current)
        {
            // Percent is current over total scaled to 100 with integer division: total 100 and
            // current 30 gives 30, total 3 and current 2 gives 66.
            ushort percent = 0;
            // Only a null title together with zero total and zero current hides the bar; a zero
            // total with a title falls into the next branch and shows 100, so the division below
            // never sees a zero total.
            if (title == null && total == 0 && current == 0)
            {
                // Hides the progress.
                title = string.Empty;
            }
            else if (current >= total)
            {
                // Forces terminate.
                percent = 100;
            }
            else
            {
                // Computes percent.
                percent = (ushort)((current * 100) / total);
            }

            // Events are sent only on a change of percent, so a new title with the same percent is
            // not shown.
            if (this.progressValue != percent)
            {
                this.progressValue = percent;
                // Updates the DTM.
                onProgressElement.Attributes[TitleAttributeName].Value = title;
                onProgressElement.Attributes[PercentAttributeName].Value = progressValue.ToString(CultureInfo.InvariantCulture);
                kernel.ServicesManager.NotifyEvent("OnProgress", progressDocument.InnerXml);
            }
        }

        /// <summary>
        /// Validate the dataset modifiqcation
        /// </summary>
        /// <param name="typeOfModification">The option to know if modifications were done on configuration and parameters or only in topology</param>
        /// <returns>true if the user want to apply the modifications else false</returns>
        private bool ValidateModification(TypeOfDatasetChange typeOfModification)
        {
            // Returns false for NoDatasetChanged or when ParametersManagerServices is not
            // registered; otherwise it returns the service's first result when that is a bool, and
            // false in all other cases.
            bool status = false;
            if (typeOfModification != TypeOfDatasetChange.NoDatasetChanged)
            {
                var serviceId = "ParametersManagerServices";
                if (kernel.ServicesManager.SynchronousServiceRegistered(serviceId))
                {
                    var arguments = new Object[]
                    {
                        PMServicesType.EXPORT_DESCRIPTIONS_IN_FILE,
                        typeOfModification
                    };

                    var result = kernel.ServicesManager.ExecuteInternalService(serviceId, arguments);
                    if (result != null && result.Length > 0 && (result[0] is bool))
                    {
                        status = (bool)result[0];
                    }
                }
            }

            return status;
        }

        private void ReleaseSlots(int slotIndex)
        {
            // Clears the slots after the last one used, up to index 49: for slotIndex 3 it empties
            // slots 4 to 49.
            slotIndex++;
            for (var i = slotIndex; i < 50; i++)
            {
                var slotIdPath = String.Format(SLOT_ID_PATH, i);
                var slotTypePath = String.Format(SLOT_TYPE_PATH, i);
                var slotParentPath = String.Format(SLOT_PARENT_PATH, i);
                var slotOptionalDevicePath = String.Format(SLOT_OPTIONALDEVICE_PATH, i);

                var slotIdAtb = systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IAttribute;
                var slotTypeAtb = systemDeviceBrick.ParametersManager.GetElement(slotTypePath) as IAttribute;
                var slotParentAtb = systemDeviceBrick.ParametersManager.GetElement(slotParentPath) as IAttribute;
                var slotDeviceOptionalAtb = systemDeviceBrick.ParametersManager.GetElement(slotOptionalDevicePath) as IAttribute;

                // A slot is emptied only when all four attributes exist; slots without them are
                // left unchanged.
                if (slotIdAtb != null && slotTypeAtb != null && slotParentAtb != null && slotDeviceOptionalAtb != null)
                {
                    slotIdAtb.ChangeFrom(this, string.Empty);
                    slotTypeAtb.ChangeFrom(this, string.Empty);
                    slotParentAtb.ChangeFrom(this, string.Empty);
                    slotDeviceOptionalAtb.ChangeFrom(this, false);
                }
            }
        }

        /// <summary>
        /// Update Avatar Data Information, Topology and Safety Tolopology information.
        /// </summary>
        /// <param name="avatarsFromContextFile">List of Avatars parsed from the context file.</param>
        /// <param name="forceUpload">Check if force upload from user</param>
        /// <param name="userCancel">Set when the user cancels the topology update</param>
        /// <returns></returns>
        private bool UpdateFromContextFile(List<AvatarInfoEx> avatarsFromContextFile, bool forceUpload,
            out bool userCancel)
        {
            // Slot 0 is left to the "S001" power device, so the counter starts at 0 and is
            // incremented before each use.
            var slotIndex = 0;
            userCancel = false;

            // With more than one avatar and no earlier confirmation the user is asked, with No as
            // default; No sets userCancel and returns false before anything is cleared.
            if (AvatarTopology.Avatars.Count > 1 && !forceUpload)
            {
                if (DisplayMessageBox(Resources.Message_Title_TopologyMisMatch,
                        new List<string> {
                            {Resources.Message_ProjectTopologyIsDifferentThanDevice}
                        },
                        MsgIco.Warning, MsgStyle.Yes | MsgStyle.No, MsgBt.No) == MsgBt.No)
                {
                    userCancel = true;
                    return false;
                }
            }

            //Releasing existing slots if any
            ClearAvatarTopology();

            //Updating the topology
            foreach (var avatarInfo in avatarsFromContextFile)
            {
                // The "S001" avatar takes no slot of its own: its first power device is written to
                // slot 0 with no parent, the returned device is discarded and the counter is not
                // advanced.
                if ("S001".Equals(avatarInfo.ID))
                {
                    var power =
                        avatarInfo.Devices.FirstOrDefault(dev => dev.Type == DeviceType.Power);
                    if (power != null)
                    {
                        GetDevice(string.Empty, 0, power);
                    }
                    continue;
                }

                // Each other avatar takes the next slot and each of its devices a further one.
                // Example: avatars S001, A with two devices and B with one give A slot 1, its
                // devices slots 2 and 3, B slot 4 and its device slot 5, then ReleaseSlots(5)
                // clears 6 to 49.
                slotIndex++;

                var slotIdPath = String.Format(SLOT_ID_PATH, slotIndex);
                var slotTypePath = String.Format(SLOT_TYPE_PATH, slotIndex);
                var slotParentPath = String.Format(SLOT_PARENT_PATH, slotIndex);

                var slotIdAtb = systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IAttribute;
                var slotTypeAtb = systemDeviceBrick.ParametersManager.GetElement(slotTypePath) as IAttribute;
                var slotParentAtb = systemDeviceBrick.ParametersManager.GetElement(slotParentPath) as IAttribute;

                // This slot id becomes the parent id passed to GetDevice for the avatar's devices.
                string slotId = $"DEV#Drive$DEV#Slot{slotIndex}";
                AvatarInfo newAvatarInfo = new AvatarInfo()
                    {ID = avatarInfo.ID, NeedUpdate = true, Position = avatarInfo.Position, SlotId = slotId};
                AvatarTopology.Avatars.Add(newAvatarInfo);

                // Slot attributes are written only when all three exist; the avatar joins
                // AvatarTopology.Avatars either way.
                if (slotIdAtb != null && slotTypeAtb != null && slotParentAtb != null)
                {
                    slotIdAtb.ChangeFrom(this, avatarInfo.ID);
                    slotTypeAtb.ChangeFrom(this, "Avatar");
                    slotParentAtb.ChangeFrom(this, string.Empty);
                }

                foreach (var deviceInfo in avatarInfo.Devices)
                {
                    AvatarDevice matchedSafetyDevice = null;
                    // When an earlier avatar in this loop already started a safe group at this
                    // device's position, the device is looked up in AvatarTopology.Devices instead
                    // of taking a new slot; a failed lookup falls through to allocation below.
                    if (deviceInfo.Type == DeviceType.Safety && AvatarTopology.SafetyTopology.SafeGroupList.Count > 0
                        && AvatarTopology.SafetyTopology.SafeGroupList.Find(x =>
                            x.SimPosition == deviceInfo.Position) != null)
                    {
                        matchedSafetyDevice = AvatarTopology.Devices.Find(device => device.Position == deviceInfo.Position);
                    }

                    if (matchedSafetyDevice == null)
                    {
                        slotIndex++;
                        matchedSafetyDevice = GetDevice(slotId, slotIndex, deviceInfo);
                    }

                    // A safety device is not added to the avatar's device list: it moves the
                    // avatar into a safe group, and the avatar's parent slot is cleared.
                    if (matchedSafetyDevice != null && deviceInfo.Type == DeviceType.Safety)
                    {
                        newAvatarInfo.ParentSlotId = string.Empty;

                        UpdateSafeTopology(matchedSafetyDevice, newAvatarInfo);
                    }
                    else if (matchedSafetyDevice != null)
                    {
                        newAvatarInfo.Devices.Add(matchedSafetyDevice);

                        // Device-type entries also feed the topology device list and the power
                        // position counter, and IO entries the IO list and its counter; other
                        // types stay only in the avatar's own list.
                        if (matchedSafetyDevice.Type == DeviceType.Device)
                        {
                            AvatarTopology.Devices.Add(matchedSafetyDevice);
                            AvatarTopology.LastPowerDevicePostion++;
                        }
                        else if (matchedSafetyDevice.Type == DeviceType.IO)
                        {
                            AvatarTopology.IoDevices.Add(matchedSafetyDevice);
                            AvatarTopology.LastIODevicePostion++;
                        }
                    }
                }
            }

            //Release the remaining Slots
            ReleaseSlots(slotIndex);
            // Returns true whenever the user did not cancel; failures to find slot attributes are
            // not reported.
            return true;
        }

        private void ClearAvatarTopology()
        {
            // Slots are emptied first, because ClearSlots walks the avatars and safe groups that
            // the next lines remove.
            ClearSlots();
            // Only the "S001" avatar and the devices whose slot id is "DEV#Drive" survive the
            // reset.
            AvatarTopology.Avatars.RemoveAll(av => av.ID != "S001");
            AvatarTopology.Devices.RemoveAll(dev => dev.SlotId != "DEV#Drive");

            AvatarTopology.SafetyTopology.SafeGroupList.Clear();
            AvatarTopology.IoDevices.Clear();

            // Both position counters restart at 1 and are incremented as devices are added during
            // the rebuild.
            AvatarTopology.LastIODevicePostion = 1;
            AvatarTopology.LastPowerDevicePostion = 1;

            AvatarTopology.VimLinkedAvatars.Clear();

            // Resets the device position of the slot 0 drive model to 0.
            UpdateVIM();

            (systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);
        }

        private void ClearSlots()
        {
            // Empties the slot attributes of every avatar except "S001", of each avatar's devices,
            // and of each safe group's safety device.
            foreach (var avatarInfo in AvatarTopology.Avatars)
            {
                if (avatarInfo.ID == "S001")
                {
                    continue;
                }

                //Clearing all Slot Details
                ParametersManager.Valorizations.Parameters.IParameter slotParameter = GetSlotId(avatarInfo.SlotId, out int slotId);
                if (slotParameter != null)
                {
                    UpdateSlotParameter(slotId, slotParameter);
                }

                foreach (var deviceInfo in avatarInfo.Devices)
                {
                    slotParameter = GetSlotId(deviceInfo.SlotId, out slotId);
                    if (slotParameter != null)
                    {
                        UpdateSlotParameter(slotId, slotParameter);
                    }
                }
            }

            foreach (var safetyDevice in  AvatarTopology.SafetyTopology.SafeGroupList)
            {
                var slotParameter = GetSlotId(safetyDevice.SimPMId, out var slotId);
                if (slotParameter != null)
                {
                    UpdateSlotParameter(slotId, slotParameter);
                }
            }
        }

        private void UpdateSlotParameter(int slotId, ParametersManager.Valorizations.Parameters.IParameter slotParameter)
        {
            // Attribute names carry the slot number, such as "Slot4_ID" for slot 4, and all four
            // must exist for the slot to be emptied.
            IExtendedAttribute slotIdAtb = slotParameter.GetAttribute($"Slot{slotId}_ID");
            IExtendedAttribute slotTypeAtb = slotParameter.GetAttribute($"Slot{slotId}_Type");
            IExtendedAttribute slotParentSlotAtb = slotParameter.GetAttribute($"Slot{slotId}_Parent");
            IExtendedAttribute slotIsOptionalAtb = slotParameter.GetAttribute($"Slot{slotId}_IsOptionalDevice");

            if (slotIdAtb != null && slotTypeAtb != null && slotParentSlotAtb != null && slotIsOptionalAtb != null)
            {
                slotIdAtb.ChangeFrom(this, string.Empty);
                slotTypeAtb.ChangeFrom(this, string.Empty);
                slotParentSlotAtb.ChangeFrom(this, string.Empty);
                slotIsOptionalAtb.ChangeFrom(this, false);
            }
        }

        private ParametersManager.Valorizations.Parameters.IParameter GetSlotId(string clientOwnerId, out int slotId)
        {
            // The digits after the last "Slot" give the number: "DEV#Drive$DEV#Slot12" gives 12. A
            // tail that does not parse leaves slotId 0, because TryParse sets 0 on failure.
            int index = clientOwnerId.LastIndexOf("Slot", StringComparison.Ordinal);
            int.TryParse(clientOwnerId.Substring(index + 4, clientOwnerId.Length - index - 4), out slotId);
            var slotIdPath =
                $"MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{slotId}_Temp|PRM#Slot{slotId}_Identification";
            return systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as ParametersManager.Valorizations.Parameters.IParameter;
        }
        private void UpdateVIM()
        {
            // The slot 0 drive parameter brick is found through PARAMETER_BRICK_PATH; when it is
            // missing nothing is reset.
            string path = String.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");

            ParametersManagerBrick drivePmBrick = kernel.ElementsProvider
                .GetElement<ParametersManagerBrick>(path);

            if (drivePmBrick != null)
            {
                
                (drivePmBrick.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute)?.ChangeFrom(this, 00);                
            }
        }


        private void UpdateSafeTopology(AvatarDevice deviceInfo, AvatarInfo newAvatarInfo)
        {
            // Both flags mark the topology and this avatar for a later refresh.
            AvatarTopology.NeedUpdate = true;
            newAvatarInfo.NeedUpdate = true;
            // Only the last group is compared, so consecutive avatars with the same SIM position
            // share one group, while a later repeat after another group starts a new one.
            SafetyGroup prevSafeGroup = AvatarTopology.SafetyTopology.SafeGroupList.LastOrDefault();

            if (prevSafeGroup != null && prevSafeGroup.SimPosition == deviceInfo.Position)
            {
                prevSafeGroup.SafetyModules.Add(newAvatarInfo);
                UpdateSafeGroup(prevSafeGroup);
            }
            else
            {
                AddSafetyGroup(deviceInfo, newAvatarInfo);
            }
        }

        private void AddSafetyGroup(AvatarDevice deviceInfo, AvatarInfo newAvatarInfo)
        {
            // Group ids follow creation order: the list is cleared in ClearAvatarTopology, so the
            // first group gets 1, the next 2, and so on.
            int groupId = AvatarTopology.SafetyTopology.SafeGroupList.Count + 1;
            SafetyGroup newGroup = new SafetyGroup() { GroupID = groupId };
            newGroup.SafetyModules.Add(newAvatarInfo);

            // A group's first and only module is both SIM-enabled and SIM-linked until
            // UpdateSafeGroup adds more modules.
            newAvatarInfo.SimEnabled = true;
            newAvatarInfo.SimLinked = true;
            newAvatarInfo.SimLocation = deviceInfo.Position;
            newAvatarInfo.SIMID = deviceInfo.SlotId;
            newAvatarInfo.GroupId = newGroup.GroupID;

            newGroup.SimPosition = deviceInfo.Position;
            newGroup.LinkedAvatarInfo = newAvatarInfo;
            newGroup.SimPMId = deviceInfo.SlotId;

            AvatarTopology.SafetyTopology.SafeGroupList.Add(newGroup);
        }

        private void UpdateSafeGroup(SafetyGroup safeGroup)
        {
            // The first module is enabled and is linked only when alone, the last is linked but
            // not enabled, and modules in between are neither. Example with three modules: first
            // enabled and unlinked, second both false, third linked and not enabled.
            for (int i = 0; i < safeGroup.SafetyModules.Count; i++)
            {
                if (i == 0)
                {
                    safeGroup.SafetyModules[i].SimEnabled = true;
                    if (safeGroup.SafetyModules.Count > 1)
                    {
                        safeGroup.SafetyModules[i].SimLinked = false;
                    }
                    else
                    {
                        safeGroup.SafetyModules[i].SimLinked = true;
                    }
                }
                else if (i == safeGroup.SafetyModules.Count - 1)
                {
                    safeGroup.SafetyModules[i].SimLinked = true;
                    safeGroup.SafetyModules[i].SimEnabled = false;
                }
                else
                {
                    safeGroup.SafetyModules[i].SimEnabled = false;
                    safeGroup.SafetyModules[i].SimLinked = false;
                }

                // Every module gets the group's SIM slot id and group id, which
                // UpdateDeviceDetails later reads as SIMID.
                safeGroup.SafetyModules[i].SIMID = safeGroup.SimPMId;
                safeGroup.SafetyModules[i].GroupId = safeGroup.GroupID;
            }
        }

        private AvatarDevice GetDevice(string parentSlotId, int slotIndex, AvatarDevice deviceInfo)
        {
            //Note: do not update the Topology file and topology attributes directly in case of upload
            //We need to pre-load the context file and later decide if there is a match (device to device)

            if (deviceInfo == null)
            {
                // A null device gets no slot: nothing is written and the caller receives null.
                return null;
            }

            var slotIdPath = String.Format(SLOT_ID_PATH, slotIndex);
            var slotTypePath = String.Format(SLOT_TYPE_PATH, slotIndex);
            var slotParentPath = String.Format(SLOT_PARENT_PATH, slotIndex);
            var slotOptionalPath = String.Format(SLOT_OPTIONALDEVICE_PATH, slotIndex);

            var slotIdAtb = systemDeviceBrick?.ParametersManager?.GetElement(slotIdPath) as IAttribute;
            var slotTypeAtb = systemDeviceBrick?.ParametersManager?.GetElement(slotTypePath) as IAttribute;
            var slotParentAtb = systemDeviceBrick?.ParametersManager?.GetElement(slotParentPath) as IAttribute;
            var slotOptionalAtb = systemDeviceBrick?.ParametersManager?.GetElement(slotOptionalPath) as IAttribute;

            // The device's own slot id; the slot index passed in decides which slot attributes are
            // written.
            string slotId = $"DEV#Drive$DEV#Slot{slotIndex}";

            // The returned device is a new object built from the source fields with the new slot
            // and parent ids; the caller decides which topology lists it joins.
            AvatarDevice newDeviceInfo = new AvatarDevice()
            {
                Id = deviceInfo.Id,
                Position = deviceInfo.Position,
                ParentSlotId = parentSlotId,
                SlotId = slotId,
                Type = deviceInfo.Type,
                Reference = deviceInfo.Reference,
                IsOptionalDevice = deviceInfo.IsOptionalDevice,
                IsPvDevice = deviceInfo.IsPvDevice,
                DevicePort = deviceInfo.DevicePort
            };

            // Attributes are written only when all four exist; the new device is returned either
            // way.
            if (slotIdAtb != null && slotTypeAtb != null && slotParentAtb != null && slotOptionalAtb != null)
            {
                slotIdAtb.ChangeFrom(this, deviceInfo.Id);
                slotTypeAtb.ChangeFrom(this, "Device");
                slotOptionalAtb.ChangeFrom(this, deviceInfo.IsOptionalDevice);

                // An empty parent id leaves the slot's parent attribute untouched, as for the
                // "S001" power device at slot 0.
                if (!string.IsNullOrEmpty(parentSlotId))
                {
                    slotParentAtb.ChangeFrom(this, parentSlotId);
                }
            }

            return newDeviceInfo;
        }

        private bool LoadFromDeviceWithoutContext()
        {
            // The user is told that no context file was found before the topology file is read,
            // whatever the result.
            DisplayMessageBox(Resources.Message_Title_Connect,
                new List<string>()
                {
                    {
                        Resources.Message_ContextFileNotFound
                    }
                },
                MsgIco.Info, MsgStyle.Ok, MsgBt.OK);

            //Loading from LocalTopology.tpl file in the device.
            int slotIndex = 0;
            // Power devices all use slot 0, and every other device takes the next slot from 1 up.
            int powerSlotIndex = 0;
            // Returns false and changes nothing when the topology file cannot be uploaded or
            // parsed, or when there is no root device.
            var value = contextFileHelper.UploadAndParseTopologyFile(out var deviceList);
            if (value && systemDeviceBrick != null)
            {
                //Updating the Avatar Topology
                ClearAvatarTopology();
                foreach (var device in deviceList)
                {
                    // The "BC" entry takes no slot: its reference is copied onto the first device
                    // of the "S001" avatar, if there is one.
                    if (string.Equals(device.Id, "BC"))
                    {
                        var avatarInfo = AvatarTopology.Avatars.Find(avatr => avatr.ID == "S001");
                        var devices = avatarInfo?.Devices.FirstOrDefault();
                        if (devices != null)
                        {
                            devices.Reference = device.Reference;
                        }
                        
                        continue;
                    }

                    string slotIdPath;
                    string slotTypePath;
                    string slotParentPath;
                    string slotId;
                    
                    if (device.Type == DeviceType.Power)
                    {
                        slotIdPath = String.Format(SLOT_ID_PATH, powerSlotIndex);
                        slotTypePath = String.Format(SLOT_TYPE_PATH, powerSlotIndex);
                        slotParentPath = String.Format(SLOT_PARENT_PATH, powerSlotIndex);
                        slotId = $"DEV#Drive$DEV#Slot{powerSlotIndex}";
                    }
                    else
                    {
                        slotIndex++;
                        slotIdPath = String.Format(SLOT_ID_PATH, slotIndex);
                        slotTypePath = String.Format(SLOT_TYPE_PATH, slotIndex);
                        slotParentPath = String.Format(SLOT_PARENT_PATH, slotIndex);
                        slotId = $"DEV#Drive$DEV#Slot{slotIndex}";
                    }

                    var slotIdAtb = systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IAttribute;
                    var slotTypeAtb = systemDeviceBrick.ParametersManager.GetElement(slotTypePath) as IAttribute;
                    var slotParentAtb = systemDeviceBrick.ParametersManager.GetElement(slotParentPath) as IAttribute;
                    
                    // Unlike GetDevice, this path also copies the tag, and every device joins the
                    // topology's device list.
                    AvatarDevice newDeviceInfo = new AvatarDevice()
                        {Id = device.Id, Position = device.Position, ParentSlotId = string.Empty, SlotId = slotId, Type = device.Type, Reference = device.Reference, Tag = device.Tag};

                    if (slotIdAtb != null && slotTypeAtb != null && slotParentAtb != null)
                    {
                        slotIdAtb.ChangeFrom(this, device.Id);
                        slotTypeAtb.ChangeFrom(this, "Device");
                        slotParentAtb.ChangeFrom(this, string.Empty);
                    }
                    
                    AvatarTopology.Devices.Add(newDeviceInfo);
                    // Only power devices have their details written, always to the slot 0 model.
                    if (device.Type == DeviceType.Power)
                    {
                        UpdateDeviceDetails(device.Type, "DEV#Drive$DEV#Slot0", device);
                    }

                    //Note: Do not update the device reference and topology attributes directly in case of upload
                    //We need to pre-load the context file and later decide if there is a match (device to device)
                }

                // Empties every slot after the last non-power slot used.
                ReleaseSlots(slotIndex);
                // Records that the project has no context file.
                systemDeviceBrick.ExtraDataParametersManager.GetAttribute(contextFileExistsAtbPath)?.ChangeFrom(this, false);

                (systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);
            }

            return value;
        }

        private void UpdateContextFile()
        {
            // The flag is written as the string "true" before ParametersManagerServices is asked
            // to rewrite the context file.
            ProcessParameterModAttr?.ChangeFrom(this, "true");
            if (systemDeviceBrick != null &&
                systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
            {
                var arguments = new Object[]
                {
                    PMServicesType.UPDATE_CONTEXT_FILE,
                    "UpdateContextFile"
                };

                systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arguments);
            }
        }

        /// <summary>
        /// finish the operation
        /// </summary>
        private void Disconnect()
        {
            // Ends the connection in three steps on a SystemDeviceBrick root: the asynchronous
            // "Disconnect" service, the "Disconnect" function, then the "OnReadyToReleaseProtocol"
            // event; any other root does nothing.
            var deviceBrick = systemDeviceBrick as SystemDeviceBrick;
            if(deviceBrick!=null)
            {
                deviceBrick.ExecuteAsynchronousDeviceService("Disconnect", this, null);

                deviceBrick.functionManager?.ExecuteFunctionId("Disconnect", this);
                deviceBrick.Kernel?.ServicesManager?.NotifyEvent("OnReadyToReleaseProtocol",
                    null);
            }
            
        }
        /// <summary>
        /// Callback for the asynchronous "Disconnect" service started above; it takes no action.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        {
         
        }

        private IAttribute ProcessParameterModAttr
        {
            get
            {
                // The lookup is retried on each access until it succeeds, and then cached.
                if (processParameterModeAttr == null && systemDeviceBrick is SystemDeviceBrick &&
                    ((SystemDeviceBrick) systemDeviceBrick).extraDataParametersManager != null)
                {
                    processParameterModeAttr =
                        ((SystemDeviceBrick) systemDeviceBrick).extraDataParametersManager.GetAttribute(
                            ProcessParameterModifiedAttributePath);
                }

                return processParameterModeAttr;
            }
        }

        private AvatarTopology AvatarTopology
        {
            get
            {
                // Null when the kernel is null or no "AvatarTopology" element is registered; the
                // lookup is retried on each access until found.
                if (avatarTopology == null && kernel != null && kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }
                return avatarTopology;
            }
        }

        private CommunicationProvider CommunicationProvider
        {
            get
            {
                // Found once through the kernel elements provider and then cached; null while no
                // "CommunicationProvider" element is registered.
                if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                {
                    communicationProvider =
                        kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                }

                return communicationProvider;
            }
        }
        
        public DtmConfiguration DtmConfiguration
        {
            get
            {
                // Resolution order: the registered element, otherwise the JSON file at the bin
                // path, otherwise a default instance. A file or default result is registered so
                // later lookups share it.
                if (dtmConfiguration == null)
                {
                    if (kernel.ElementsProvider.ContainsElement("DtmConfiguration"))
                    {
                        dtmConfiguration = kernel.ElementsProvider.GetElement<DtmConfiguration>("DtmConfiguration");
                    }
                    else
                    {
                        // Read or parse errors are ignored and lead to the default instance, as
                        // does an empty file.
                        try
                        {
                            string path = kernel.GetFullAbsoluteBinPath("DtmConfiguration");
                            if (File.Exists(path))
                            {
                                string jsonContent = File.ReadAllText(path);
                                if (!string.IsNullOrEmpty(jsonContent))
                                {
                                    dtmConfiguration =
                                        JsonConvert.DeserializeObject<DtmConfiguration>(jsonContent);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //ignore the exception here
                        }

                        if (dtmConfiguration == null)
                        {
                            dtmConfiguration = new DtmConfiguration();
                        }
                        kernel.ElementsProvider.RegisterElement("DtmConfiguration", dtmConfiguration);
                    }
                }

                return dtmConfiguration;
            }
        }
        #endregion
    }
}
