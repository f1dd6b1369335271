/*
 * Builds a physical view of connected devices for the HMI. Each registered avatar or slot becomes
 * PhysicalViewInfo entries whose position, status, reference and image path come from
 * parameter-manager attributes. Registrations arrive through SetPropertyValue or, when a map is
 * requested and nothing is cached, through a walk of AvatarTopology. Each registration builds a
 * PhysicalViewMapping stored by id, subscribes its attributes and appends its entries to one
 * shared flat list. Attribute change events then edit those entries in place and push
 * REGISTER_AVATAR or UPDATE_DEVICE_INFO. A few application-state attributes are mirrored to the
 * HMI, and ReleasePresenter detaches the handlers on them and on every mapping still held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AladdinSystemServices.Common;
using DtmCommonPresenter.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Relies on inherited members not declared here, such as kernel, systExtraPMPort,
    /// systemDevice, AvatarTopology, panelId, CONTEXT_FILE_EXISTS_ATTR_PATH, PARAMETER_BRICK_PATH
    /// and SendInfoToHmi.
    /// </summary>
    public class DiagnosticDevicePresenter : DtmCommonBusinessPresenter
    {
        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";
        /// <summary>
        /// Composite format whose {0} is replaced by a slot id in GetPhysicalViewMap, giving the
        /// element path of that slot's extra-data parameter brick.
        /// </summary>
        private const string EXTRAPM_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ExtraData.ParameterModel";
        /// <summary>
        /// Model, configuration and attribute ids used to reach device attributes. DEVICEPOSITION,
        /// DEVICE_STATUS and IMAGEFILEPATH also serve as switch labels matched against
        /// IAttribute.Id in UpdateAttribute and OnPhysicalViewAttributeChanged, so they must equal
        /// those attribute ids exactly.
        /// </summary>
        private const string DEVICEPARAMETERS = "DeviceParameters";
        private const string AVATARMODULES = "AvatarModules";
        private const string DEVICEMODULE = "DeviceModule";
        private const string DEVICEPOSITION = "DevicePosition";
        private const string DEVICE_STATUS = "DeviceStatus";
        private const string IMAGEFILEPATH = "ImageFilePath";

        /// <summary>
        /// Flat list sent to the HMI with REGISTER_AVATAR. It holds the same PhysicalViewInfo
        /// objects as the mappings' PhysicalInfoList, so an edit made through a mapping shows here
        /// without re-adding the entry.
        /// </summary>
        private List<PhysicalViewInfo> PhysicalviewinfoList = new List<PhysicalViewInfo>();
        /// <summary>
        /// One mapping per registered avatar or slot id. A present key blocks a second registration
        /// of that id, and the change handler finds the mapping by the avatar id it parses from the
        /// attribute's PMId.
        /// </summary>
        private Dictionary<string, PhysicalViewMapping> physicalViewMappings = new Dictionary<string, PhysicalViewMapping>();
        private IAttribute dtmStateAttr;
        /// <summary>
        /// Holds the base initialization result. While it is false, SetPropertyValue still records
        /// registrations but does not push REGISTER_AVATAR.
        /// </summary>
        private bool isPresenterInitialized;

        private const string ActiveDeviceNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveDeviceNode";
        private const string ActiveCompareSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveCompareSubTab";
        private const string DoCompareAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DoCompare";
        private const string FILE_TRANSFER_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";
        /// <summary>
        /// Fetched but never subscribed; SetInfoIdValue only writes into it.
        /// </summary>
        private IAttribute activeDeviceNodeAttr;
        private IAttribute activeCompareSubTabAttr;
        /// <summary>
        /// Set lazily by CheckForContextExists rather than here, so it stays null until the context
        /// flag is first asked for.
        /// </summary>
        private IAttribute contextExistsAttr;
        private IAttribute doCompareAttr;
        private IAttribute fileTransferInProgressAttribute;
        /// <summary>
        /// Runs the base first and keeps its result as the return value; attribute lookups never
        /// change it. Every lookup on the system device uses null-conditional access. A missing
        /// device, extra-data manager or attribute therefore leaves that field null, and the
        /// matching HMI notification simply never fires.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            isPresenterInitialized = base.InitializePresenter(id);

            dtmStateAttr = systExtraPMPort.GetAttribute(DTM_STATE_ATTR_PATH);
            activeDeviceNodeAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveDeviceNodeAttrPath);

            activeCompareSubTabAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveCompareSubTabAttrPath);
            if (activeCompareSubTabAttr != null)
            {
                activeCompareSubTabAttr.ValueChanged += ActiveCompareSubTabAttr_ValueChanged;
            }
            doCompareAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(DoCompareAttrPath);
            if (doCompareAttr != null)
            {
                doCompareAttr.ValueChanged += DoCompareAttr_ValueChanged;
            }
            fileTransferInProgressAttribute = systemDevice?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
            if (fileTransferInProgressAttribute != null)
            {
                fileTransferInProgressAttribute.ValueChanged += OnFileTransferInProgressChanged;
            }
            return isPresenterInitialized;
        }
        /// <summary>
        /// Detaches every handler this presenter attached, then releases the base.
        /// physicalViewMappings and PhysicalviewinfoList are left as they are.
        /// </summary>
        public override bool ReleasePresenter()
        {
            if (activeCompareSubTabAttr != null)
            {
                activeCompareSubTabAttr.ValueChanged -= ActiveCompareSubTabAttr_ValueChanged;
            }
            if (contextExistsAttr != null)
            {
                contextExistsAttr.ValueChanged -= OnContextFileExistsValueChanged;
            }
            if (doCompareAttr != null)
            {
                doCompareAttr.ValueChanged -= DoCompareAttr_ValueChanged;
            }
            if (fileTransferInProgressAttribute != null)
            {
                fileTransferInProgressAttribute.ValueChanged -= OnFileTransferInProgressChanged;
            }
            // Each mapping's Attributes list holds exactly the attributes subscribed while it was
            // built, so this loop undoes those subscriptions.
            foreach (PhysicalViewMapping mapping in physicalViewMappings.Values)
            {
                foreach (IAttribute attribute in mapping.Attributes)
                {
                    attribute.ValueChanged -= OnPhysicalViewAttributeChanged;
                }
            }
            return base.ReleasePresenter();
        }

        /// <summary>
        /// The base handles every property first. A REGISTER_CLIENT# property carries an object
        /// array of avatar id, parameter port and configuration port. An UNREGISTER_CLIENT#
        /// property carries the id at index 0. Any other name stops after the base call.
        /// </summary>
        public override void SetPropertyValue(string id, string propertyName, object propertyValue)
        {
            base.SetPropertyValue(id, propertyName, propertyValue);
            if (propertyName.IndexOf("REGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    string avatarId = ((object[])propertyValue)[0].ToString();
                    if (!string.IsNullOrEmpty(avatarId))
                    {
                        // Register Physical View Client
                        IParametersManagerPort parametersManagerPort = ((object[])propertyValue)[1] as IParametersManagerPort;
                        // Indexes 1 and 2 are read with "as", so a value of another type becomes a
                        // null port and the builders then find no attributes.
                        IParametersManagerPort configurationPMPort = ((object[])propertyValue)[2] as IParametersManagerPort;
                        // Skip system generated data
                        if ("System".Equals(avatarId) || physicalViewMappings.ContainsKey(avatarId))
                            return;

                        // Both builders read DeviceParameters from their second argument, which
                        // here is element [2] of the array.
                        PhysicalViewMapping phyViewMapping;

                        // This is special case for "Slot0" connected to the embedded drive using Ethernet.
                        if ("DEV#Drive".Equals(avatarId))
                        {
                            // The multi-module builder never returns null, so a DEV#Drive
                            // registration is always stored, even with no modules found.
                            phyViewMapping = GetAndRegisterPhysicalViewAttributes2(avatarId, configurationPMPort, parametersManagerPort);
                            if (phyViewMapping != null)
                            {
                                physicalViewMappings.Add(avatarId, phyViewMapping);
                            }
                        }
                        else
                        {
                            // This builder returns null when the id is neither a topology device,
                            // the Slot0 drive nor a safe avatar. In that case nothing is stored,
                            // and a later REGISTER_CLIENT for the same id is tried again.
                            phyViewMapping = GetAndRegisterPhysicalViewAttributes(avatarId, configurationPMPort, parametersManagerPort);
                            if (phyViewMapping != null)
                            {
                                physicalViewMappings.Add(avatarId, phyViewMapping);
                            }

                        }

                        if (phyViewMapping != null)

                        {
                            // When the Slot0 drive reports position "0", its entry stays in the
                            // mapping but is kept off the HMI list. OnPhysicalViewAttributeChanged
                            // adds it once the position changes.
                            if ("DEV#Drive$DEV#Slot0".Equals(avatarId) && physicalViewMappings.Count > 0
                                    && "0".Equals(phyViewMapping.PhysicalInfoList[0].Position))
                            {
                                //bypass adding emd only if its the only device connected or actually slot0 device are not connected
                            }
                            else
                            {
                                PhysicalviewinfoList.AddRange(phyViewMapping.PhysicalInfoList);
                            }
                        }
                        // Sends the entire current list, not only the new entries.
                        if (isPresenterInitialized && phyViewMapping != null)
                        {
                            SendInfoToHmi("REGISTER_AVATAR", PhysicalviewinfoList);
                        }
                    }
                }
                return;
            }

            // From here on only UNREGISTER_CLIENT# with a non-empty object array continues;
            // everything else returns.
            if (propertyName.IndexOf("UNREGISTER_CLIENT#") != 0 || propertyValue == null ||
                !(propertyValue is object[]) || ((object[])propertyValue).Length <= 0)
                return;

            string id1 = ((object[])propertyValue)[0].ToString();
            // Skip system generated data
            if ("System".Equals(id1))
                return;

            // A slot that any mapping names as its ParentSlotId is kept in place. Only the HMI
            // message below goes out for it.
            bool isParentSlot = physicalViewMappings != null
                && physicalViewMappings.FirstOrDefault(b => b.Value.ParentSlotId == id1).Value != null;

            // Handlers are detached first, then the entries are removed from the flat list one by
            // one, and finally the dictionary entry keyed by the id is removed.
            if (!isParentSlot && physicalViewMappings != null
                && physicalViewMappings.FirstOrDefault(b => b.Value.SlotId == id1).Value is PhysicalViewMapping phymap)
            {
                foreach (IAttribute attribute in phymap.Attributes)
                {
                    attribute.ValueChanged -= OnPhysicalViewAttributeChanged;
                }
                foreach (PhysicalViewInfo physicalViewInfo in phymap.PhysicalInfoList)
                {
                    PhysicalviewinfoList.Remove(physicalViewInfo);
                }
                physicalViewMappings?.Remove(id1);
            }

            // Sent for every id other than "System", whether or not a mapping was found and
            // removed.
            SendInfoToHmi("UNREGISTER_AVATAR", id1);
        }

        /// <summary>
        /// Answers four GetInfoRqst ids locally; every other request goes to the base.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            if (request is GetInfoRqst getInfoRqst)
            {
                switch (getInfoRqst.InfoId)
                {
                    case "CONTEXT_EXISTS":
                        return new GetInfoRsp(panelId) { Value = CheckForContextExists() };
                    case "GET_PHYSCALVIEW_MAP":

                        // Returns the cached list object itself. Later in-place edits and appends
                        // from registrations are therefore visible to whoever holds it.
                        if (PhysicalviewinfoList.Count > 0)
                        {
                            return new GetInfoRsp(panelId) { Value = PhysicalviewinfoList };
                        }

                        // An empty cache triggers a topology walk, which fills the same field and
                        // returns it. If nothing qualifies, the list stays empty and the next
                        // request walks again.
                        List<PhysicalViewInfo> pvList = GetPhysicalViewMap();
                        return new GetInfoRsp(panelId) { Value = pvList };
                    case "GET_ISLAND_PHYSCAL_DEVICE_VIEW_MAP":
                        // Rebuilt from the topology file on every request and never cached.
                        List<PhysicalViewInfo> ipvList = GetIslandPhysicalDeviceViewMap();
                        return new GetInfoRsp(panelId) { Value = ipvList };
                    case "GetCompareActiveSubTab":
                        // Replies with an empty string when the attribute was not found at
                        // initialization.
                        if (activeCompareSubTabAttr != null)
                        {
                            string subTab = activeCompareSubTabAttr.AsString();
                            return new GetInfoRsp(panelId) { Value = subTab };
                        }
                        return new GetInfoRsp(panelId) { Value = string.Empty };
                        
                }
            }

            return base.TreatCurrentRequest(request);
        }

        /// <summary>
        /// Two info ids are written straight into their attributes with this presenter as sender,
        /// and the method then returns a null response. All other ids go to the base and return its
        /// response.
        /// </summary>
        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage responseMessage = null;

            // Attention:
            // In this presenter, we do not use the standard Presenter and View Interface for the event ActiveDeviceNode to avoid infinite loop.
            if ("ActiveDeviceNode".Equals(infoId) && activeDeviceNodeAttr != null)
            {
                activeDeviceNodeAttr.ChangeFrom(this, newValue, true);
            }
            else if ("SetActiveCompareSubTab".Equals(infoId) && activeCompareSubTabAttr != null)
            {
                activeCompareSubTabAttr.ChangeFrom(this, newValue, true);
            }
            else
            {
                responseMessage = base.SetInfoIdValue(infoId, newValue);
            }
            return responseMessage;
        }

        /// <summary>
        /// Walks every avatar in AvatarTopology and skips empty slot ids and ids already mapped.
        /// For each remaining slot it resolves two parameter bricks by element path and builds a
        /// mapping as registration does.
        /// </summary>
        private List<PhysicalViewInfo> GetPhysicalViewMap()
        {
            foreach (var avatarInfo in AvatarTopology.Avatars)
            {
                // Register Physical View Client
                string slotId = avatarInfo.SlotId;
                if (string.IsNullOrEmpty(slotId) || physicalViewMappings.ContainsKey(slotId))
                {
                    continue;
                }

                // Both formats put the slot id in {0}. PARAMETER_BRICK_PATH comes from the base
                // type.
                string parameter_bus_addr = string.Format(PARAMETER_BRICK_PATH, slotId);
                string extra_pm_bus_addr = String.Format(EXTRAPM_BRICK_PATH, slotId);
                // If an element is not found, its port is null, and the builder then finds no
                // attributes for that slot.
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameter_bus_addr);
                var parametersManagerPort = parameterBrick?.parameterManagerPort;
                var extraBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(extra_pm_bus_addr);
                var configurationPMPort = extraBrick?.parameterManagerPort;
                // Here the parameter brick's port is the second argument, which is where the
                // builder reads DeviceParameters from.
                PhysicalViewMapping phyViewMapping = GetAndRegisterPhysicalViewAttributes(slotId, parametersManagerPort, configurationPMPort);
                if (phyViewMapping != null)
                {
                    physicalViewMappings.Add(slotId, phyViewMapping);
                    // After the Add, Count is at least 1. The entries are therefore listed unless
                    // the slot is the Slot0 drive reporting position "0", the same rule as
                    // registration.
                    if (!"DEV#Drive$DEV#Slot0".Equals(slotId) || physicalViewMappings.Count <= 0
                                                            || !"0".Equals(phyViewMapping.PhysicalInfoList[0].Position))
                    {
                        //bypass adding emd on initial load only if its the only device connected or actually slot0 device are not connected
                        PhysicalviewinfoList.AddRange(phyViewMapping.PhysicalInfoList);
                    }

                }
            }

            return PhysicalviewinfoList;
        }
        /// <summary>
        /// Builds entries for the island view from the uploaded topology file only. It subscribes
        /// no attributes and touches neither physicalViewMappings nor PhysicalviewinfoList.
        /// </summary>
        private List<PhysicalViewInfo> GetIslandPhysicalDeviceViewMap()
        {
            List<PhysicalViewInfo> pvList = new List<PhysicalViewInfo>();

            List<AvatarDevice> avatarDeviceList;
            // A null or empty device list gives an empty result. A device without a reference is
            // skipped, and the image path is derived from the reference alone.
            new ContextFileHelper(kernel).UploadAndParseTopologyFile(out avatarDeviceList);
            if (avatarDeviceList != null && avatarDeviceList.Count > 0)
            {
                foreach (var avatarDevice in avatarDeviceList)
                {
                    if (!string.IsNullOrEmpty(avatarDevice.Reference))
                    {
                        pvList.Add(new PhysicalViewInfo
                        {
                            Reference = avatarDevice.Reference,
                            Position = avatarDevice.Position.ToString(),
                            DeviceImagePath = GetDeviceImagePath(avatarDevice.Reference)
                        });
                    }
                }
            }
            return pvList;
        }

        /// <summary>
        /// Builds a mapping in one of two ways and otherwise returns null. The first way is for a
        /// device found in the topology, with values optionally pushed from topology data. The
        /// second is for the Slot0 drive or a safe avatar, read from attributes only. Each
        /// subscribed attribute goes both into PhyscialViewInternal, keyed by its Path, and into
        /// Attributes, for later unsubscription.
        /// </summary>
        private PhysicalViewMapping GetAndRegisterPhysicalViewAttributes(string slotId, IParametersManagerPort parametersManagerPort, IParametersManagerPort configurationPMPort)
        {
            // Defaults to true, so with a null AvatarTopology no topology data is written into
            // attributes.
            bool isContextFileExists = true;
            AvatarDevice discoveredDeviceInfo = null;
            bool isSafeAvatar = false;

           if (AvatarTopology != null)
            {
                isContextFileExists = CheckForContextExists();
                // slotId is a key to find a device information
                if (AvatarTopology.Avatars.Find((AvatarInfo a) => a.SlotId == slotId) == null)
                {
                    // Only ids that are not an avatar's own slot are searched as devices. An
                    // avatar's own slot keeps discoveredDeviceInfo null and falls through to the
                    // Slot0 and safe-group checks.
                    if (!isContextFileExists)
                    {
                        // Without a context file the flat Devices list is searched. With one, the
                        // devices nested under each avatar are searched and the first match wins.
                        discoveredDeviceInfo = AvatarTopology.Devices.Find((AvatarDevice x) => x.SlotId == slotId);
                    }
                    else
                    {
                        discoveredDeviceInfo = AvatarTopology.Avatars.Where(avatar => avatar.Devices.Any(c => c.SlotId == slotId)).SelectMany(a => a.Devices, (a, device) => new { a, device }).Where((a) => a.device.SlotId == slotId).Select(a => a.device).FirstOrDefault();
                    }
                }
                // The safe-group check runs only when no device was found and the id is not the
                // Slot0 drive. It matches a group whose SimPMId equals the slot id.
                if (discoveredDeviceInfo == null && !"DEV#Drive$DEV#Slot0".Equals(slotId))
                {
                   if (AvatarTopology.SafetyTopology.SafeGroupList.Find(group => group.SimPMId == slotId) != null)
                    {
                        isSafeAvatar = true;
                    }
                }
            }
           // Device branch. ParentSlotId comes from the topology device, and a parent named there
           // is later protected from unregistering.
           if (discoveredDeviceInfo != null)
            {
                PhysicalViewMapping pvMapping = new PhysicalViewMapping(slotId)
                {ParentSlotId = discoveredDeviceInfo.ParentSlotId};

                // A null port or a missing model makes every attribute below null. The entry is
                // then built from topology data when there is no context file, and from empty
                // strings otherwise.
                IModel model = parametersManagerPort?.GetModel(DEVICEPARAMETERS);
                IConfiguration avatarModule = model?.GetConfiguration(DEVICEMODULE);
                IGroup deviceModelGroup = model?.GetGroup(DEVICEMODULE);
                // initiate with static values
                PhysicalViewInfo physicalViewInfo = new PhysicalViewInfo
                {
                    SlotId = discoveredDeviceInfo.SlotId
                };

                string position = string.Empty;
                // ReSharper disable once NotAccessedVariable
                string designation = string.Empty;
                // ReSharper restore NotAccessedVariable
                string reference = string.Empty;
                string designationOrReference = string.Empty;
                string imagePath = string.Empty;
                string deviceStatus = string.Empty;
                // dynamic view reference
                IParameter referenceParam = deviceModelGroup?.GetParameter("D11");
                // The Value attribute of parameter D11 supplies the reference. Its displayed value
                // is read before any topology value is written into it.
                if (referenceParam != null)
                {
                    IExtendedAttribute refAttr = referenceParam.GetAttribute("Value");
                    if (refAttr != null)
                    {
                        // store to internal view
                        pvMapping.PhyscialViewInternal.Add(refAttr.Path, physicalViewInfo);
                        // get designation by ref
                        designationOrReference = refAttr?.AsDisplayedValue();
                        designation = Resources.ResourceManager.GetString(designationOrReference);
                        if (!isContextFileExists)
                        {
                            // Without a context file the topology reference is written into the
                            // attribute before the change handler is attached to it.
                            refAttr.ChangeFromString(this, discoveredDeviceInfo.Reference, true);
                        }
                        refAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                        pvMapping.Attributes.Add(refAttr);
                    }
                    
                }
                // dynamic view position
                IExtendedAttribute positionAttr = avatarModule?.GetAttribute(DEVICEPOSITION);
                if (positionAttr != null)
                {
                    // store to internal view
                    pvMapping.PhyscialViewInternal.Add(positionAttr.Path, physicalViewInfo);
                    // The position is read before UpdateAttribute runs, so this local holds the
                    // earlier value. In the no-context case the entry's Position comes from the
                    // topology device instead.
                    position = positionAttr.AsString();
                    if (!isContextFileExists)
                    {
                        UpdateAttribute(positionAttr, discoveredDeviceInfo);
                    }
                    positionAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(positionAttr);
                }

                IExtendedAttribute deviceStatusAttr = avatarModule?.GetAttribute(DEVICE_STATUS);
                if (deviceStatusAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(deviceStatusAttr.Path, physicalViewInfo);
                    deviceStatus = deviceStatusAttr.AsString();
                    if (!isContextFileExists)
                    {
                        // UpdateAttribute has a case only for the DevicePosition id, so the status
                        // attribute keeps its current value here.
                        UpdateAttribute(deviceStatusAttr, discoveredDeviceInfo);
                    }
                    deviceStatusAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(deviceStatusAttr);
                }

                // dynamic image file path
                IExtendedAttribute imageFilePathAttr = avatarModule?.GetAttribute(IMAGEFILEPATH);
                if (imageFilePathAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(imageFilePathAttr.Path, physicalViewInfo);
                    // The attribute holds a path relative to the bitmaps folder. Plain
                    // concatenation means it must carry its own leading separator, as the paths in
                    // GetDeviceImagePath do.
                    imagePath = imageFilePathAttr.AsString();

                    // complete path
                    imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                    imageFilePathAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(imageFilePathAttr);
                }

                // The D498 Value attribute is mapped and subscribed but not copied into the entry.
                // Its changes only cause an UPDATE_DEVICE_INFO through the "Value" case of the
                // handler.
                IParameter infoMessageParam = deviceModelGroup?.GetParameter("D498");
                if (infoMessageParam != null)
                {
                    IExtendedAttribute infoMessageAttr = infoMessageParam.GetAttribute("Value");
                    if (infoMessageAttr != null)
                    {
                        // store to internal view
                        pvMapping.PhyscialViewInternal.Add(infoMessageAttr.Path, physicalViewInfo);
                        infoMessageAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                        pvMapping.Attributes.Add(infoMessageAttr);
                    }
                }
                
                // With a context file every field comes from the attributes. Without one, position
                // and reference come from the topology device, while status and image still come
                // from the attributes.
                if (isContextFileExists)
                {
                    physicalViewInfo.Position = position;
                    physicalViewInfo.DeviceStatus = deviceStatus;
                    physicalViewInfo.DeviceImagePath = imagePath;
                    physicalViewInfo.Reference = designationOrReference;
                }
                else
                {
                    // Position is converted with ToString; a numeric position of 3 gives "3", the
                    // string form compared with "0" elsewhere.
                    physicalViewInfo.Position = discoveredDeviceInfo.Position.ToString();
                    physicalViewInfo.DeviceStatus = deviceStatus;
                    physicalViewInfo.DeviceImagePath = imagePath;
                    physicalViewInfo.Reference = discoveredDeviceInfo.Reference;
                }
                pvMapping.PhysicalInfoList.Add(physicalViewInfo);
                return pvMapping;
            }
            else if ("DEV#Drive$DEV#Slot0".Equals(slotId) || isSafeAvatar)
            {
                PhysicalViewMapping pvMapping = new PhysicalViewMapping(slotId) { ParentSlotId = string.Empty };

                IModel model = parametersManagerPort?.GetModel(DEVICEPARAMETERS);
                IConfiguration avatarModule = model?.GetConfiguration(DEVICEMODULE);
                IGroup deviceModelGroup = model?.GetGroup(DEVICEMODULE);
                // initiate with static values
                PhysicalViewInfo physicalViewInfo = new PhysicalViewInfo
                {
                    SlotId = slotId
                };


                string position = string.Empty;
                string designation = string.Empty;
                string reference = string.Empty;


                // dynamic view position
                IExtendedAttribute positionAttr = avatarModule?.GetAttribute(DEVICEPOSITION);
                if (positionAttr != null)
                {
                    // store to internal view
                    pvMapping.PhyscialViewInternal.Add(positionAttr.Path, physicalViewInfo);
                    position = positionAttr.AsString();
                    positionAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(positionAttr);
                }

                String deviceStatus = String.Empty;
                // dynamic view reference
                IExtendedAttribute deviceStatusAttr = avatarModule?.GetAttribute(DEVICE_STATUS);
                if (deviceStatusAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(deviceStatusAttr.Path, physicalViewInfo);
                    deviceStatus = deviceStatusAttr.AsString();
                    deviceStatusAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(deviceStatusAttr);
                }

                // dynamic image file path
                String imagePath = String.Empty;
                IExtendedAttribute imageFilePathAttr = avatarModule?.GetAttribute(IMAGEFILEPATH);
                if (imageFilePathAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(imageFilePathAttr.Path, physicalViewInfo);
                    imagePath = imageFilePathAttr.AsString();

                    // complete path
                    imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                    imageFilePathAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(imageFilePathAttr);
                }

                IParameter infoMessageParam = deviceModelGroup?.GetParameter("D498");
                if (infoMessageParam != null)
                {
                    IExtendedAttribute infoMessageAttr = infoMessageParam.GetAttribute("Value");
                    if (infoMessageAttr != null)
                    {
                        // store to internal view
                        pvMapping.PhyscialViewInternal.Add(infoMessageAttr.Path, physicalViewInfo);
                        infoMessageAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                        pvMapping.Attributes.Add(infoMessageAttr);
                    }
                }
                IParameter refParam = deviceModelGroup?.GetParameter("D11");
                if (refParam != null)
                {
                    IExtendedAttribute refAttr = refParam.GetAttribute("Value");
                    if (refAttr != null)
                    {
                        // store to internal view
                        pvMapping.PhyscialViewInternal.Add(refAttr.Path, physicalViewInfo);
                        // get designation by ref
                        reference = refAttr?.AsDisplayedValue();
                        designation = Resources.ResourceManager.GetString(reference);
                        refAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                        pvMapping.Attributes.Add(refAttr);
                    }

                }

                // All four fields come straight from the attributes read above; any attribute not
                // found leaves its field as an empty string.
                physicalViewInfo.Position = position;
                physicalViewInfo.DeviceStatus = deviceStatus;
                physicalViewInfo.DeviceImagePath = imagePath;
                physicalViewInfo.Reference = reference;
                pvMapping.PhysicalInfoList.Add(physicalViewInfo);
                return pvMapping;
            }
            // Reached, for example, by an avatar's own slot that is neither the Slot0 drive nor
            // listed in a safe group.
            return null;
        }

        /// <summary>
        /// Update Attribute
        /// </summary>
        /// <param name="referenceAttr"></param>
        /// <param name="deviceInfo"></param>
        private void UpdateAttribute(IExtendedAttribute referenceAttr, AvatarDevice deviceInfo)
        {
            // Switches on the attribute id. Only DevicePosition with a non-null deviceInfo writes
            // the topology position; any other id or a null deviceInfo leaves the attribute
            // unchanged.
            string attrId = referenceAttr.Id;
            switch (attrId)
            {
                
                case DEVICEPOSITION:
                   if(deviceInfo != null)
                    {
                        referenceAttr?.ChangeFrom(this, deviceInfo.Position, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// This is special case for "Slot0" connected to the embedded drive using Ethernet since it handles special case where context file doesn't exist in embedded drive.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parametersManagerPort"></param>
        /// <param name="configurationPMPort"></param>
        /// <returns></returns>
        private PhysicalViewMapping GetAndRegisterPhysicalViewAttributes2(string key, IParametersManagerPort parametersManagerPort, IParametersManagerPort configurationPMPort)
        {
            // Handles the plain DEV#Drive id. It builds one entry per sub-configuration of
            // AvatarModules, all held in one mapping keyed by the id. The context flag is read
            // fresh on each call from the system device's extra-data manager and defaults to true;
            // it is neither cached in contextExistsAttr nor subscribed.
            bool isContextFileExists = true;
            IAttribute contextFileExistsAttribute = ((RENLAVO.SysDev.Architecture.DeviceBrick)SystemDevice)?.ExtraDataParametersManager?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
            if (contextFileExistsAttribute != null)
                isContextFileExists = contextFileExistsAttribute.AsBoolean();

            var pvMapping = new PhysicalViewMapping(key);
            AvatarDevice deviceInfo = null;
            // The topology device is looked up only when there is no context file, among the
            // devices nested under avatars, matched on the key itself.
            if (AvatarTopology != null && !isContextFileExists)
            {
                deviceInfo = AvatarTopology.Avatars.Where(avatar => avatar.Devices.Any(c => c.SlotId == key)).SelectMany(a => a.Devices, (a, device) => new { a, device }).Where((a) => a.device.SlotId == key).Select(a => a.device).FirstOrDefault();
            }

            IModel model = parametersManagerPort?.GetModel(DEVICEPARAMETERS);
            IConfiguration avatarModuleParent = model?.GetConfiguration(AVATARMODULES);
            IEnumerable<IConfiguration> avatarModules = avatarModuleParent?.GetSubConfigurations();
            // A null sub-configuration list gives no iterations, and the returned mapping is then
            // empty but not null.
            foreach (var avatarModule in avatarModules ?? Enumerable.Empty<IConfiguration>())
            {
                // The group is taken by the module's own id rather than DeviceModule, so each
                // module's D11 reference is read from its own group.
                IGroup deviceModelGroup = model?.GetGroup(avatarModule.Id);

                // Each module gets its own entry with the same SlotId. The change handler tells
                // them apart by attribute Path.
                var physicalViewInfo = new PhysicalViewInfo { SlotId = key };

                string position = string.Empty;
                string reference = string.Empty;
                string imagePath = string.Empty;
                string deviceStatus = string.Empty;

                IExtendedAttribute positionAttr = avatarModule.GetAttribute(DEVICEPOSITION);
                if (positionAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(positionAttr.Path, physicalViewInfo);
                    position = positionAttr.AsString();
                    if (!isContextFileExists)
                    {
                        UpdateAttribute(positionAttr, deviceInfo);
                    }
                    positionAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(positionAttr);
                }

                IExtendedAttribute deviceStatusAttr = avatarModule.GetAttribute(DEVICE_STATUS);
                if (deviceStatusAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(deviceStatusAttr.Path, physicalViewInfo);
                    deviceStatus = deviceStatusAttr.AsString();
                    if (!isContextFileExists)
                    {
                        UpdateAttribute(deviceStatusAttr, deviceInfo);
                    }
                    deviceStatusAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(deviceStatusAttr);
                }

                IExtendedAttribute imageFilePathAttr = avatarModule.GetAttribute(IMAGEFILEPATH);
                if (imageFilePathAttr != null)
                {
                    pvMapping.PhyscialViewInternal.Add(imageFilePathAttr.Path, physicalViewInfo);
                    // Reads the attribute again by the same id, which returns the value of the
                    // attribute just checked.
                    imagePath = avatarModule.GetAttribute(IMAGEFILEPATH)?.AsString();
                    imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                    imageFilePathAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                    pvMapping.Attributes.Add(imageFilePathAttr);
                }

                IParameter refParam = deviceModelGroup?.GetParameter("D11");
                if (refParam != null)
                {
                    IExtendedAttribute refAttr = refParam.GetAttribute("Value");
                    if (refAttr != null)
                    {
                        // store to internal view
                        pvMapping.PhyscialViewInternal.Add(refAttr.Path, physicalViewInfo);
                        // get designation by ref
                        reference = refAttr?.AsDisplayedValue();
                        // The topology reference is written into the attribute only when a
                        // topology device was actually found.
                        if (!isContextFileExists && deviceInfo != null)
                        {
                            refAttr.ChangeFromString(this, deviceInfo.Reference, true);
                        }
                        refAttr.ValueChanged += OnPhysicalViewAttributeChanged;
                        pvMapping.Attributes.Add(refAttr);
                    }
                }

                // With no context file and no topology device, the entry keeps only its SlotId but
                // is still added and listed.
                if (isContextFileExists)
                {
                    physicalViewInfo.Position = position;
                    physicalViewInfo.DeviceStatus = deviceStatus;
                    physicalViewInfo.DeviceImagePath = imagePath;
                    physicalViewInfo.Reference = reference;
                }
                else if (deviceInfo != null)
                {
                    physicalViewInfo.Position = deviceInfo.Position.ToString();
                    physicalViewInfo.DeviceStatus = deviceStatus;
                    physicalViewInfo.DeviceImagePath = imagePath;
                    physicalViewInfo.Reference = deviceInfo.Reference;
                }
                pvMapping.PhysicalInfoList.Add(physicalViewInfo);
            }
            return pvMapping;
        }

        /// <summary>
        /// Handles every subscribed device attribute. The avatar id is the text between the fixed
        /// prefix, whose length is 8 and becomes beginIndex, and the last
        /// "#DeviceModule.CD.ParameterModel". For example, a PMId of that prefix, then
        /// DEV#Drive$DEV#Slot0, then the marker gives "DEV#Drive$DEV#Slot0". A PMId without the
        /// marker, an unmapped avatar id or an unknown attribute Path is ignored.
        /// </summary>
        private void OnPhysicalViewAttributeChanged(object sender, IAttribute attribute)
        {
            string pmId = attribute.PMId;
            int lastIndex = pmId.LastIndexOf("#DeviceModule.CD.ParameterModel", StringComparison.Ordinal);
            int beginIndex = "ALADDIN#".Length;
            if (lastIndex != -1)
            {
                // store avatar id
                string avatarId = pmId.Substring(beginIndex, lastIndex - beginIndex);
                if (physicalViewMappings != null && physicalViewMappings.ContainsKey(avatarId))
                {
                    var pvMapping = physicalViewMappings[avatarId];
                    string attrId = attribute.Id;
                    string path = attribute.Path;
                    // get physical view property which bound with attribute
                    PhysicalViewInfo physicalViewInfo;
                    if (pvMapping.PhyscialViewInternal.TryGetValue(path, out physicalViewInfo) && physicalViewInfo != null)
                    {
                        const string REFERENCE = "Value";
                        switch (attrId)
                        {
                            // Every position event resends the full list, without comparing it to
                            // the old value.
                            case DEVICEPOSITION:
                                physicalViewInfo.Position = attribute.AsString();
                                SendInfoToHmi("REGISTER_AVATAR", PhysicalviewinfoList);
                                break;
                            // Sends only when the status actually differs from the stored one.
                            case DEVICE_STATUS:
                                string deviceStatus = attribute.AsString();
                                if (!string.Equals(physicalViewInfo.DeviceStatus, deviceStatus))
                                {
                                    physicalViewInfo.DeviceStatus = deviceStatus;
                                    SendInfoToHmi("UPDATE_DEVICE_INFO", physicalViewInfo);
                                }
                                break;
                            // This case matches the Value attribute of any parameter. Reference
                            // and designation are updated only for D11, but UPDATE_DEVICE_INFO is
                            // sent for every Value change, D498 included.
                            case REFERENCE:
                                string parentAttrId = attribute.Parent.Id;
                                if (parentAttrId == "D11")
                                {
                                    physicalViewInfo.Reference = attribute.AsDisplayedValue();
                                    physicalViewInfo.Designation = Resources.ResourceManager.GetString(physicalViewInfo.Reference);
                                }
                                SendInfoToHmi("UPDATE_DEVICE_INFO", physicalViewInfo);
                                break;
                            case IMAGEFILEPATH:
                                physicalViewInfo.DeviceImagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + attribute.AsString();
                                SendInfoToHmi("UPDATE_DEVICE_INFO", physicalViewInfo);
                                break;
                        }


                        // notify client panels about connection events
                        if ("DEV#Drive$DEV#Slot0".Equals(avatarId) && !"0".Equals(physicalViewInfo.Position))
                        {
                            
                            // Runs for the Slot0 drive after any attribute change, not only
                            // position changes. A non-"0" position adds all of the mapping's
                            // entries when none of them is in the list yet. For a position change
                            // from "0" to "2", this sends REGISTER_AVATAR a second time after the
                            // position case.
                            bool isEmdSetfromSource = false;
                            
                            foreach (var item in PhysicalviewinfoList)
                            {
                                foreach (var item1 in pvMapping.PhysicalInfoList)
                                {
                                    if (item == item1)
                                    {
                                        isEmdSetfromSource = true;
                                        break;
                                    } 
                                }
                            }

                            if (!isEmdSetfromSource)
                            {
                                PhysicalviewinfoList.AddRange(pvMapping.PhysicalInfoList);
                                SendInfoToHmi("REGISTER_AVATAR", PhysicalviewinfoList);
                            }
                           
                        }
                        else if ("DEV#Drive$DEV#Slot0".Equals(avatarId) && "0".Equals(physicalViewInfo.Position))
                        {
                            // Remove Embedded self from list if connection is removed
                            bool isEmdChangedtoSlot0 = false;

                            // Same scan as above: the flag is set when any of the mapping's
                            // entries is already in the list.
                            foreach (var item in PhysicalviewinfoList)
                            {
                                foreach (var item1 in pvMapping.PhysicalInfoList)
                                {
                                    if (item == item1)
                                    {
                                        isEmdChangedtoSlot0 = true;
                                        break;
                                    } 
                                }
                            }

                            if (isEmdChangedtoSlot0)
                            {
                                // Removes only the entry whose attribute changed, not every entry
                                // of the mapping, and resends the list.
                                PhysicalviewinfoList.Remove(physicalViewInfo);
                                SendInfoToHmi("REGISTER_AVATAR", PhysicalviewinfoList);
                            }
                         }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the image path of a device from its commercial reference
        /// </summary>
        /// <param name="comRef"></param>
        /// <returns></returns>
        private string GetDeviceImagePath(string comRef)
        {
            // An unlisted reference leaves the relative part empty, so the result is just the
            // bitmaps folder path.
            string imageFilePath = string.Empty;
            switch (comRef)
            {
                case "TPRBCEIP":
                    imageFilePath = "\\Devices\\TPR BC EIP.png";
                    break;
                case "TPRBCPFN":
                    imageFilePath = "\\Devices\\TPR BC PFN.png";
                    break;
                case "TPRBCPFB":
                    imageFilePath = "\\Devices\\TPR BC PFB.png";
                    break;
                case "TPRAN2X1":
                    imageFilePath = "\\Devices\\TPR AN 2X1.png";
                    break;
                case "TPRDG4X2":
                    imageFilePath = "\\Devices\\TPR DG 4X2.png";
                    break;
                case "TPRPM009":
                    imageFilePath = "\\Devices\\TPR PM 009.png";
                    break;
                case "TPRPM038":
                    imageFilePath = "\\Devices\\TPR PM 038.png";
                    break;
                case "TPRPM080":
                    imageFilePath = "\\Devices\\TPR PM 080.png";
                    break;
                case "TPRSM001":
                    imageFilePath = "\\Devices\\TPR SM 001.png";
                    break;
                case "TPRSS009":
                    imageFilePath = "\\Devices\\TPR SS 009.png";
                    break;
                case "TPRSS025":
                    imageFilePath = "\\Devices\\TPR SS 025.png";
                    break;
                case "TPRSS038":
                    imageFilePath = "\\Devices\\TPR SS 038.png";
                    break;
                case "TPRSS065":
                    imageFilePath = "\\Devices\\TPR SS 065.png";
                    break;
                case "TPRSS080":
                    imageFilePath = "\\Devices\\TPR SS 080.png";
                    break;
                case "TPRST009":
                    imageFilePath = "\\Devices\\TPR ST 009.png";
                    break;
                case "TPRST025":
                    imageFilePath = "\\Devices\\TPR ST 025.png";
                    break;
                case "TPRST038":
                    imageFilePath = "\\Devices\\TPR ST 038.png";
                    break;
                case "TPRST065":
                    imageFilePath = "\\Devices\\TPR ST 065.png";
                    break;
                case "TPRST080":
                    imageFilePath = "\\Devices\\TPR ST 080.png";
                    break;
                case "TPRVM001":
                    imageFilePath = "\\Devices\\TPR VM 001.png";
                    break;
            }

            // Each relative path starts with a backslash, so plain concatenation places it inside
            // the bitmaps folder.
            return kernel.FilesManager.BitmapsFolderAbsolutePath + imageFilePath;
        }

        private void ActiveCompareSubTabAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // Forwards every change of the sub-tab as a string.
                SendInfoToHmi("SetCompareActiveTab", attribute.AsString());
            }
        }

        /// <summary>
        /// Looks up the flag lazily and subscribes to it only the first time it is found. When no
        /// attribute can be found, the answer is true, and the lookup is retried on the next call.
        /// </summary>
        private bool CheckForContextExists()
        {
            bool result = true;
            if (contextExistsAttr == null)
            {
                contextExistsAttr = systExtraPMPort?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
                if (contextExistsAttr == null)
                {
                    // Falls back to the system device element at a fixed address, cast with "as".
                    // If that fails, contextExistsAttr stays null.
                    var systemdevicebrick = kernel.ElementsProvider.GetElement<RENLAVO.SysDev.Architecture.DeviceBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice") as RENLAVO.SysDev.Architecture.SystemDeviceBrick;
                    contextExistsAttr = systemdevicebrick?.ExtraDataParametersManager?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
                }
                if (contextExistsAttr != null)
                {
                    contextExistsAttr.ValueChanged += OnContextFileExistsValueChanged;
                }
            }
            if (contextExistsAttr != null)
            {
                result = contextExistsAttr.AsBoolean();
            }
            return result;
        }

        private void OnContextFileExistsValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // Pushes the new flag to the HMI under the same id that TreatCurrentRequest
                // answers.
                SendInfoToHmi("CONTEXT_EXISTS", attribute.AsBoolean());
            }
        }

        private void DoCompareAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Only a true value is forwarded; a change back to false sends nothing.
            if (attribute.AsBoolean())
            {
                SendInfoToHmi("DoCompare", attribute.AsBoolean());
            }
        }

        // Start - send event to enable or disable tabs during file transfer between HMI and controller
        /// <summary>
        /// Raise event to update buttons according to file transfer status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        private void OnFileTransferInProgressChanged(object sender, IAttribute attribute)
        {
            // Forwards both true and false, so the HMI sees the start and the end of each
            // transfer.
            SendInfoToHmi("FileTransferInProgress", attribute.AsBoolean());
        }
    }
    // End - send event to enable or disable tabs during file transfer between HMI and controller
}
