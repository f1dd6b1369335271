/*
 * Compares the avatar modules configured in the project against the avatars described in the
 * island device's context file. It gives both the project-side and island-side avatar nodes a
 * match status and builds a list of mismatch rows for the HMI. UpdateIslandAvatars fills
 * islandAvatarNodes and two dictionaries keyed by settings file name, reading Context.xml and each
 * avatar's settings file either from a Desktop cache folder or by upload through the communication
 * provider. Compare_IslandAvatar_With_ProjectAvatar then reads those dictionaries through
 * CompareAvatarParameters. A comparison runs on every panel load or unload and on the refresh
 * action, unless the context file is flagged as absent or a file transfer is in progress. Two
 * extra-data attributes are watched through ValueChanged handlers, subscribed in
 * InitializePresenter and removed in ReleasePresenter, and their state is forwarded to the HMI.
 */
using AladdinSystemServices.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Files;
using File = System.IO.File;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Presenter for the avatar comparison view. It reuses the base class's per-device panel
    /// configuration dictionary, where each entry's link settings hold the project avatar placed at
    /// that position.
    /// </summary>
    public class CompareAvatarViewPresenter : AvatarListViewPresenter
    {
        #region Constants

        /// <summary>
        /// Status written to AvatarNode.Status when an avatar is missing on one side or its bitmap
        /// differs. Island nodes also start with this status until a comparison proves otherwise.
        /// </summary>
        private const string AVATAR_OR_DEVICE_MISMATCH = "MismatchAvatarOrDevice";
        /// <summary>
        /// Status for a position where the avatar type and every compared parameter agree.
        /// </summary>
        private const string NOMISMATCH = "NoMismatch";
        /// <summary>
        /// Status for a position where the avatar type agrees but at least one parameter or setting
        /// value differs.
        /// </summary>
        private const string VALUE_MISMATCH = "ValueMismatch";

        /// <summary>
        /// Path of the extra-data attribute whose change to true is forwarded to the HMI as
        /// DoCompare.
        /// </summary>
        private const string DoCompareAttrPath = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DoCompare";
        /// <summary>
        /// Path of the extra-data attribute that blocks comparisons while true. Each change is also
        /// forwarded to the HMI.
        /// </summary>
        private const string FILE_TRANSFER_IN_PROGRESS = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";

        #endregion
        #region Attributes

        /// <summary>
        /// Island avatars parsed from the context file. The list is rebuilt on each comparison that
        /// passes the early guards, and stays null until the first one. The UpdateIslandAvatarInfo
        /// request returns this same list instance.
        /// </summary>
        private List<AvatarNode> islandAvatarNodes;

        /// <summary>
        /// Represents a dictionary of parameter id and value  from our local file/ non device value.
        /// The dictionary is not saved as part of configuratin instead it is read from local xml file and used to compare
        /// </summary>
        Dictionary<string, Dictionary<string, Object>> AvatarParameterKeyValuePairs;

        /// <summary>
        /// Represents a dictionary of parameter and value inside avatar settings file for our local file/ non device value.
        /// The dictionary is not saved as part of configuratin instead it is read from local xml file and used to compare
        /// </summary>
        Dictionary<string, Dictionary<string, Object>> AvatarSettingsParameterKeyValuePairs;

        /// <summary>
        /// Mismatch rows sent to the HMI as UpdateMisMatchInfo. A new list is created for each
        /// comparison before CompareAvatarParameters appends value mismatches to it.
        /// </summary>
        List<MismatchInfo> avatarMisMatches;
        /// <summary>
        /// Kept so that ReleasePresenter can unsubscribe the same instance it subscribed to.
        /// </summary>
        private IAttribute doCompareAttr;
        /// <summary>
        /// Supplies the UploadFromDevice setting and the AvatarSettings file version used when
        /// reading project file content.
        /// </summary>
        private ContextFileHelper contextFileHelper;

        /// <summary>
        /// Cached by the ContextFileExistsAttr property on first successful lookup.
        /// </summary>
        private IAttribute contextExistsAttr;
        private IAttribute fileTransferInProgressAttribute;

        #endregion

        /// <summary>
        /// RootConfigName and contextFileHelper are both assigned before base.InitializePresenter
        /// runs, so they are already set during base initialization.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            RootConfigName = "DiagnosticsCompareAvatar.";
            contextFileHelper = new ContextFileHelper(kernel);
            var initSuccess = base.InitializePresenter(id);

            // The null-conditional chain leaves doCompareAttr null when the system device or its
            // extra-data manager is missing, and then no handler is attached.
            doCompareAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(DoCompareAttrPath);
            if (doCompareAttr != null)
            {
                doCompareAttr.ValueChanged += DoCompareAttr_ValueChanged;
            }

            // Same lookup pattern for the transfer flag. A missing attribute simply disables both
            // the guard in the comparison and the HMI forwarding.
            fileTransferInProgressAttribute = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
            if (fileTransferInProgressAttribute != null)
            {
                fileTransferInProgressAttribute.ValueChanged += OnFileTransferInProgressChanged;
            }

            // The result of base initialization is returned unchanged, whether or not either
            // attribute was found.
            return initSuccess;
        }

        /// <summary>
        /// Detaches exactly the handlers attached in InitializePresenter before the base release
        /// runs.
        /// </summary>
        public override bool ReleasePresenter()
        {
            if (doCompareAttr != null)
            {
                doCompareAttr.ValueChanged -= DoCompareAttr_ValueChanged;
            }

            if (fileTransferInProgressAttribute != null)
            {
                fileTransferInProgressAttribute.ValueChanged -= OnFileTransferInProgressChanged;
            }

            return base.ReleasePresenter();
        }

        #region Protected

        /// <summary>
        /// Refreshes link settings for every supported device that already has a panel
        /// configuration, then compares once. It passes isInitialLoading true, so the island node
        /// list is not pushed to the HMI; only the mismatch list is.
        /// </summary>
        protected override void LoadPanelConfigurations()
        {
            // Devices without a configuration entry are skipped rather than added.
            foreach (string supportedDeviceAndModule in this.supportedDevicesAndModules)
            {
                if (AvatarListViewPanelConfigurations.ContainsKey(supportedDeviceAndModule))
                {
                    AvatarListViewPanelConfigurations[supportedDeviceAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + _CONFIG_LINKS, supportedDeviceAndModule);
                }
            }

            // Called after the loop, so the comparison sees the link settings of all devices at
            // once.
            Compare_IslandAvatar_With_ProjectAvatar(true);
        }

        /// <summary>
        /// Single-device reload. The comparison still covers every configured position, with
        /// isInitialLoading false, so the island nodes are sent to the HMI when any exist.
        /// </summary>
        protected override void LoadPanelConfigurations(string supportedDevicesAndModule)
        {
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + _CONFIG_LINKS, supportedDevicesAndModule);
            }

            Compare_IslandAvatar_With_ProjectAvatar(false);
        }

        /// <summary>
        /// Removing the entry before comparing means the position no longer counts as equipped. An
        /// island avatar at that position is then reported as present only on the island.
        /// </summary>
        protected override void UnloadPanelConfigurations(string supportedDevicesAndModule)
        {
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                //Clear the Avatar link setting here
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Clear();
                // Link settings are cleared before the entry is removed, so anything still
                // referencing that settings collection sees it empty.
                AvatarListViewPanelConfigurations.Remove(supportedDevicesAndModule);
            }

            Compare_IslandAvatar_With_ProjectAvatar(false);
        }
        #endregion

        #region Publics
        /// <summary>
        /// Handles two request kinds locally and passes every other request to the base presenter.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            GetInfoRqst getInfoRequest;
            PerformActionRqst performActionRequest;

            if ((getInfoRequest = request as GetInfoRqst) != null)
            {
                if ("UpdateIslandAvatarInfo".Equals(getInfoRequest.InfoId))
                {
                    // Returns whatever the last comparison produced, which is null if no
                    // comparison has completed its island read yet.
                    return new GetInfoRsp(this.panelId) { Value = this.islandAvatarNodes };
                }
            }
            else if ((performActionRequest = request as PerformActionRqst) != null)
            {
                // A refresh runs a full comparison with isInitialLoading false and reports success
                // even when the comparison was skipped or failed inside its own catch.
                if ("RefreshAvatarTopologyComparison".Equals(performActionRequest.ActionId))
                {
                    Compare_IslandAvatar_With_ProjectAvatar(false);
                    return new PerformActionRsp(this.panelId) { Success = true };
                }
            }

            return base.TreatCurrentRequest(request);
        }

        #endregion


        #region private methods

        /// <summary>
        /// This method can be used for both initial load and refresh load.
        /// The Read Avatar Parameters Present in Island avatar and initialize the required attributes
        /// The Comparision between project avatar and island device avatar is done here.
        /// </summary>
        private void Compare_IslandAvatar_With_ProjectAvatar(bool isInitialLoading)
        {
            // Any exception stops the rest of the pass and is only traced. Statuses and mismatch
            // rows already set earlier in the pass are kept.
            try
            {
                //DO NOT COMPARE when context file does not exist
                if (ContextFileExistsAttr != null && !ContextFileExistsAttr.AsBoolean())
                {
                    // The guard applies only when the attribute exists and reads false. A missing
                    // attribute does not block the comparison.
                    return;
                }

                if (fileTransferInProgressAttribute != null && fileTransferInProgressAttribute.AsBoolean())
                {
                    // While a transfer is flagged, nothing is re-read, so previously computed
                    // statuses and lists stay as they were.
                    return;
                }

                //Read only avatar files from island
                //For the initial load, we have to anyway read the island avatars,
                //for the refresh load also, we are ready the island device avatar files once again.
                UpdateIslandAvatars();

                //Read project avatar data

                //Get avatar positions that are equipped in project
                List<KeyValuePair<string, AvatarListViewPropertyData>> positions = AvatarListViewPanelConfigurations.Where(x => x.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.Count > 0).ToList();

                //Avatar Misamtch info , in the form of list of avatar mismatched parameters is sent to misatmchview.
                //We will prepare this newly for each compare pressed. So make sure the existing list is cleared.
                avatarMisMatches = new List<MismatchInfo>();
                // The index is declared outside the loop because the island pass below reuses it
                // after resetting it to zero.
                int index = 0;
                // Collects island nodes paired with a project position, so the second pass can
                // report only the unpaired ones.
                List<AvatarNode> matchedIslandNodes = new List<AvatarNode>();
                if (positions != null)
                {
                    // Each position entry is a panel configuration whose link settings are not
                    // empty.
                    for (; index < positions.Count; index++)
                    {
                        KeyValuePair<string, AvatarListViewPropertyData> entry = positions[index];
                        // Only the first link setting is used, both as the device alias and as the
                        // project avatar node.
                        var deviceALias = entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Keys.ElementAt(0);
                        IModel model = this.GetModel(deviceALias);
                        // Stays 0 when no model is found, and the lookup below then searches for
                        // an island avatar at position 0.
                        ushort avatarPosition = 0;

                        if (model != null)
                        {
                            // The attribute value is unboxed straight to ushort, so it must hold a
                            // ushort. Any other value throws into the outer catch.
                            avatarPosition = (ushort)model.GetConfiguration("AvatarModules")?.GetAttribute("AvatarPosition")?.AsObject();
                        }

                        // Pairing is by position only. If several island nodes share a position,
                        // the first one in list order is taken.
                        AvatarNode matchingProjectAvatarNode = this.islandAvatarNodes?.Where(x => x.Position == avatarPosition)?.FirstOrDefault();
                        if (matchingProjectAvatarNode != null)
                        {
                            // Recorded as matched even when the bitmap check below fails. Such a
                            // node is reported only through this position, not again in the island
                            // pass.
                            matchedIslandNodes.Add(matchingProjectAvatarNode);
                            //Check if both position and avatar id traverses
                            if (matchingProjectAvatarNode.BitmapFile == entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.BitmapFile)
                            {

                                //check for individual parameter values in project avatar file and island avatar file
                                if (CompareAvatarParameters(model, matchingProjectAvatarNode.SettingFile, "A" + avatarPosition, matchingProjectAvatarNode.Id))
                                {
                                    // Both nodes receive the same status, so the project tree and
                                    // the island list agree for this position.
                                    entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status = NOMISMATCH;
                                    //To reuse the existing code base -we set status ofotherAvatarNode also,as the DirtyStatus is updated based on islandAvatarNodes
                                    matchingProjectAvatarNode.Status = NOMISMATCH;
                                }
                                else
                                {
                                    // CompareAvatarParameters has already appended one row per
                                    // differing parameter before this status is set.
                                    entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status = VALUE_MISMATCH;
                                    //To reuse the existing code base -we set status of otherAvatarNode also,as the DirtyStatus is updated based on islandAvatarNodes
                                    matchingProjectAvatarNode.Status = VALUE_MISMATCH;
                                }
                            }
                            else//avatar mismatch
                            {
                                // Different bitmap files mean different avatar types at the same
                                // position. Parameters are then not compared at all.
                                entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status = AVATAR_OR_DEVICE_MISMATCH;

                                // The island value is looked up in resources with the key Id +
                                // "_Name". For example, an island node Id "X" uses the resource
                                // "X_Name".
                                this.avatarMisMatches.Add(new MismatchInfo
                                {
                                    AvatarLocation = "A" + avatarPosition,
                                    Parameter = Resources.Avatar_Mismatch,
                                    ProjectDeviceValue = entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Title,
                                    IslandDeviceValue = Resources.ResourceManager.GetString(matchingProjectAvatarNode.Id + "_Name")
                                });

                                this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage("DiagnosticsCompareAvatarView", "UPDATE_STATUS", new object[] { entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Keys.ElementAt(0), entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status }) }, false);
                            }
                        }
                        else //island avatar mismatch
                        {
                            // The project has an avatar at this position, but the island has none.
                            entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status = AVATAR_OR_DEVICE_MISMATCH;

                            this.avatarMisMatches.Add(new MismatchInfo
                            {
                                AvatarLocation = "A" + avatarPosition,
                                Parameter = Resources.AvatarMissing,
                                ProjectDeviceValue = entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Title,
                                IslandDeviceValue = Resources.AvatarNotFound
                            });
                        }


                        //Sending individual avatar mismatch info to UI to update the tree view here
                        this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage("DiagnosticsCompareAvatarView", "UPDATE_STATUS", new object[] { entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Keys.ElementAt(0), entry.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Values.ElementAt(0).AvatarNode.Status }) }, false);
                    }
                }

                // Second pass over the island avatars: any node not paired above exists only on
                // the island.
                if (this.islandAvatarNodes != null)
                {
                    for (index = 0; index < this.islandAvatarNodes.Count; index++)
                    {
                        AvatarNode node = this.islandAvatarNodes[index];
                        if (matchedIslandNodes.Contains(node))
                        {
                            continue;
                        }
                        // Overwrites the status only for unpaired nodes. Paired nodes keep the
                        // status set in the first pass.
                        node.Status = AVATAR_OR_DEVICE_MISMATCH;

                        // Mirror image of the project-only row: the project side shows
                        // AvatarNotFound and the island side shows the avatar's resource name.
                        this.avatarMisMatches.Add(new MismatchInfo
                        {
                            AvatarLocation = "A" + node.Position,
                            Parameter = Resources.AvatarMissing,
                            ProjectDeviceValue = Resources.AvatarNotFound,
                            IslandDeviceValue = Resources.ResourceManager.GetString(node.Id + "_Name")
                        });

                        // Unlike the project-side events, this payload carries only the status,
                        // without a device alias key.
                        this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage("DiagnosticsCompareAvatarView", "UPDATE_STATUS", new object[] { node.Status }) }, false);
                    }
                }

                // The island list is pushed only on reloads and refreshes, and only when it is
                // non-empty. Initial loading sends just the mismatch list.
                if (!isInitialLoading && this.islandAvatarNodes != null && this.islandAvatarNodes.Count > 0)
                {
                    SendInfoToHmi("UpdateIslandAvatarInfo", this.islandAvatarNodes);
                }

                //Update Mismtach info to HMI
                SendInfoToHmi("UpdateMisMatchInfo", this.avatarMisMatches);

            }
            catch (Exception ex)
            {
                // Only the exception message is written to the trace. The caller learns nothing
                // about the failure.
                Trace.WriteLine("LOK::CompareAvatarViewPresenter::Compare_IslandAvatar_With_ProjectAvatar(), Comparision Failed. " + ex.Message);
            }
        }

        /// <summary>
        /// This method initialze the list IslandAvatasNodes with islandavatar nodes , getting the information 
        /// from the context file read from device.
        /// </summary>
        private void UpdateIslandAvatars()
        {
            // All three collections are replaced rather than cleared. If no file can be read, the
            // comparison proceeds with empty data and every equipped position becomes a
            // missing-avatar mismatch.
            this.islandAvatarNodes = new List<AvatarNode>();
            AvatarParameterKeyValuePairs = new Dictionary<string, Dictionary<string, Object>>();
            AvatarSettingsParameterKeyValuePairs = new Dictionary<string, Dictionary<string, Object>>();

            // The source is chosen by UploadFromDevice. Only an explicit false reads the Desktop
            // cache. When contextFileHelper or its configuration is null, the comparison yields
            // null rather than false, and the device branch is tried instead.
            byte[] fileBytes = null;
            //Read from local context file
            if (contextFileHelper?.DtmConfiguration?.UploadFromDevice == false)
            {
                //Read the file from the Desktop context file cache
                string contextFile = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ContextFiles"), "Active"), "Context.xml");

                // A missing cache file leaves fileBytes null, so no island avatars are produced.
                if (File.Exists(contextFile))
                {
                    fileBytes = File.ReadAllBytes(contextFile);
                }
            }
            //If context file is read from device
            else if (CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
            {
                // The device branch runs only when a provider is registered and not in timeout.
                // Otherwise fileBytes stays null.
                fileBytes = this.CommunicationProvider.UploadFile("/usr/active/config/Context.xml");

            }


            // Nothing is parsed without bytes, so the freshly created empty collections remain.
            if (fileBytes != null)
            {
                using (MemoryStream stream = new MemoryStream(fileBytes))
                {
                    using (var reader = XmlReader.Create(stream))
                    {
                        // avatarSettingFile names the avatar currently being read, and
                        // parameterKeyValuePairs buffers its Parameter elements. For example,
                        // Avatar S1, P1, P2, Avatar S2, P3 stores S1 with P1 and P2 when S2
                        // starts, and S2 with P3 after the loop.
                        string avatarSettingFile = string.Empty;
                        Dictionary<string, object> parameterKeyValuePairs = new Dictionary<string, object>();
                        while (reader.Read())
                        {

                            // Only start elements are examined. End elements and text nodes are
                            // passed over.
                            if (reader.IsStartElement())
                            {
                                var name = reader.Name;
                                switch (name)
                                {
                                    case "Avatar":
                                        // A new Avatar element flushes the previous avatar's
                                        // buffered parameters under its settings file name before
                                        // the state switches to the new avatar.
                                        if (!string.IsNullOrEmpty(avatarSettingFile) && parameterKeyValuePairs != null && parameterKeyValuePairs.Count > 0)
                                        {
                                            // If a settings file name repeats, the first avatar's
                                            // parameters are kept, but the buffer is still cleared
                                            // so the values do not leak into the next avatar.
                                            if (!AvatarParameterKeyValuePairs.ContainsKey(avatarSettingFile))
                                            {
                                                AvatarParameterKeyValuePairs.Add(avatarSettingFile, new Dictionary<string, Object>(parameterKeyValuePairs));
                                            }
                                            parameterKeyValuePairs.Clear();
                                        }

                                        //<Avatar name="" avatarNumber="" type="" settingsFile="">
                                        string avatarName = reader.GetAttribute("name")?.ToString();
                                        // ushort.Parse throws when avatarNumber is missing or not
                                        // numeric, which ends the whole comparison through the
                                        // caller's catch.
                                        ushort avatarNumber = ushort.Parse(reader.GetAttribute("avatarNumber")?.ToString());
                                        string type = reader.GetAttribute("type")?.ToString();
                                        // The settings file name is the key used in both
                                        // dictionaries. CompareAvatarParameters looks entries up
                                        // with the node's SettingFile.
                                        avatarSettingFile = reader.GetAttribute("settingsFile")?.ToString();

                                        //Read avatar settings data for the current avatar
                                        ReadAvatarSettingsParameterValues(avatarSettingFile);

                                        // Nodes start as mismatches, and only a successful pairing
                                        // in the comparison changes that.
                                        AvatarNode node = new AvatarNode(type)
                                        {
                                            Description = avatarName,
                                            BitmapFile = GetAvatarImagePath(type),
                                            Position = avatarNumber,
                                            Status = AVATAR_OR_DEVICE_MISMATCH,
                                            SettingFile = avatarSettingFile
                                        };

                                        // Island nodes are kept in file order, which decides which
                                        // node wins when positions repeat.
                                        this.islandAvatarNodes.Add(node);
                                        break;
                                    // Parameters are attributed to the most recent preceding
                                    // Avatar element.
                                    case "Parameter":
                                        //Currently the file does not have the Id for the parent avatar,making it impossible to lookup the right settings file.
                                        if (string.IsNullOrEmpty(avatarSettingFile))
                                        {
                                            // Inside the switch, continue resumes the read loop.
                                            // Parameters that appear before any Avatar element, or
                                            // under one without a settings file, are dropped.
                                            continue;
                                        }
                                        //<Parameter id="D407" name="" page="10" access="PRM" value="2.90" factory-value="1.50" default-value="" factory="2.90">Thermistor Physical Input</Parameter>
                                        var key = reader.GetAttribute("id")?.ToString();
                                        var value = reader.GetAttribute("value")?.ToString();
                                        // The first value read for an id is kept, and later
                                        // duplicates under the same avatar are ignored.
                                        if (parameterKeyValuePairs != null && !parameterKeyValuePairs.ContainsKey(key))
                                        {
                                            parameterKeyValuePairs.Add(key, value);
                                        }
                                        break;
                                    // Other elements are skipped.
                                    default:
                                        continue;
                                }
                            }
                        }

                        // The final avatar has no following Avatar element to trigger its flush,
                        // so its buffered parameters are stored here.
                        if (!string.IsNullOrEmpty(avatarSettingFile) && !AvatarParameterKeyValuePairs.ContainsKey(avatarSettingFile) && parameterKeyValuePairs != null && parameterKeyValuePairs.Count > 0)
                        {
                            AvatarParameterKeyValuePairs.Add(avatarSettingFile, new Dictionary<string, Object>(parameterKeyValuePairs));
                            parameterKeyValuePairs.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read Avatar Settings file  associated with an Avatar.
        /// </summary>
        /// <param name="avatarSettingsFile"></param>
        private void ReadAvatarSettingsParameterValues(string avatarSettingsFile)
        {
            // Does nothing when called before the dictionary exists or when an avatar has no
            // settings file name.
            if (AvatarSettingsParameterKeyValuePairs != null && !string.IsNullOrEmpty(avatarSettingsFile))
            {
                byte[] fileBytes = null;
                //Read from local context file
                if (contextFileHelper?.DtmConfiguration?.UploadFromDevice == false)
                {
                    //Read the file from the Desktop context file cache
                    string avatarSettingsFilePath = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ContextFiles"), "Active"), avatarSettingsFile);

                    if (File.Exists(avatarSettingsFilePath))
                    {
                        fileBytes = File.ReadAllBytes(avatarSettingsFilePath);
                    }

                }
                else if (CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    // The device path is the same configuration folder that holds Context.xml,
                    // with the settings file name appended.
                    fileBytes = this.CommunicationProvider.UploadFile("/usr/active/config/" + avatarSettingsFile);
                }

                if (fileBytes != null)
                {
                    using (MemoryStream stream = new MemoryStream(fileBytes))
                    {
                        using (var reader = XmlReader.Create(stream))
                        {
                            Dictionary<string, object> parameterKeyValuePairs = new Dictionary<string, object>();

                            // Settings files are flat. Every Setting element anywhere in the
                            // document contributes an id and value pair.
                            while (reader.Read())
                            {
                                if (reader.IsStartElement())
                                {
                                    var name = reader.Name;
                                    if (name == "Setting")
                                    {
                                        var key = reader.GetAttribute("id")?.ToString();
                                        var value = reader.GetAttribute("value")?.ToString();
                                        // Add throws on a repeated id. The exception propagates
                                        // through UpdateIslandAvatars and ends the comparison in
                                        // the caller's catch.
                                        parameterKeyValuePairs.Add(key, value);
                                    }
                                }
                            }

                            // A settings file shared by several avatars is read each time but
                            // stored only once. A file with no Setting elements is not stored.
                            if (!AvatarSettingsParameterKeyValuePairs.ContainsKey(avatarSettingsFile) && parameterKeyValuePairs.Count > 0)
                            {
                                AvatarSettingsParameterKeyValuePairs.Add(avatarSettingsFile, new Dictionary<string, Object>(parameterKeyValuePairs));
                                parameterKeyValuePairs.Clear();
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comparets two avatars by taking the values from avatar infos stored in the dictinary from island device avatar and 
        /// the avatar values stored in project files for selected site by the user
        /// </summary>
        /// <param name="model"></param>
        /// <param name="avatar"></param>
        /// <returns></returns>
        private bool CompareAvatarParameters(IModel model, string id, string avatarLocation, string avatarid)
        {
            // Starts as true and only turns false on a reported difference. A null model, a
            // missing group or no island entry for the id therefore all count as a match.
            bool sameParametersPresent = true;

            if (model != null)
            {

                // Displayed value of drive parameter D415. It is used only to decide whether the
                // D645 or D414 mismatch is suppressed.
                string displayMode = string.Empty;
                // The drive model is looked up in the fixed slot DEV#Drive, independently of the
                // avatar's own model.
                IModel driveModel = this.GetModel("DEV#Drive");
                if (driveModel != null)
                {
                    var attribute = driveModel.GetConfiguration("CONFIGURATION")?.GetParameter("D415")?.GetAttribute("Value");
                    if (attribute!=null)
                    {
                        displayMode = attribute.AsDisplayedValue();
                    }
                }

                //Read avatar file parameters
                IGroup group = model.GetGroup("MyAvatar.Description");
                if (group != null)
                {
                    var parameters = group.GetParameters();

                    //Dictionary contiains parameter ids and value of the project avatar from our file , not device
                    if (parameters != null && this.AvatarParameterKeyValuePairs != null &&
                        this.AvatarParameterKeyValuePairs.Count > 0 && this.AvatarParameterKeyValuePairs.ContainsKey(id))
                    {
                        // id is the avatar's settings file name, the key under which
                        // UpdateIslandAvatars stored its Parameter values.
                        var keyValue = this.AvatarParameterKeyValuePairs[id];

                        if (keyValue != null)
                        {
                            // Only project parameters with an island value are compared. Ids
                            // present on just one side are ignored.
                            foreach (IParameter parameter in parameters)
                            {
                                if (keyValue.ContainsKey(parameter.Id))
                                {
                                    var parameterValue = keyValue[parameter.Id];
                                    var value = parameter.GetAttribute("Value");
                                    // The comparison is textual: the island string against the
                                    // ToString of the project value's object, so both must format
                                    // identically to count as equal.
                                    if (!string.Equals(parameterValue.ToString(), value?.AsObject().ToString()))
                                    {

                                        //Do not report D645 and D414 mismatch
                                        //As Drive physical input is set to 1 equivallent  to hp  
                                        //and avatar physical output is set to 1 equivallent to kW , this parameter tends to mistmach always.
                                        //So this hack to ignore mismathces for this two specific parameters. 
                                        if (!("D645".Equals(parameter.Id) && "kW".Equals(displayMode)))
                                        {
                                            // Example: with displayMode "kW" a D645 difference is
                                            // skipped, and with "hp" a D414 difference is skipped.
                                            // Every other combination is reported.
                                            if (!("D414".Equals(parameter.Id) && "hp".Equals(displayMode)))
                                            {


                                                // Each differing parameter adds its own row, so one
                                                // avatar can contribute several rows.
                                                sameParametersPresent = false;
                                                avatarMisMatches?.Add(new MismatchInfo
                                                {
                                                    AvatarLocation = avatarLocation,
                                                    Parameter = parameter.GetAttribute("LongLabel")?.AsString(),
                                                    ProjectDeviceValue = GetDisplayModeValueFromRawValue(value?.AsDisplayedValue(), value),
                                                    IslandDeviceValue = GetDisplayModeValueFromRawValue(parameterValue.ToString(), value)
                                                });
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                //Read avatar settings file parameters
                var avatarSettingsFileParameterVersion = this.contextFileHelper.GetFileVersion("AvatarSettings", avatarid);
                // Project settings content is fetched for the version that contextFileHelper
                // reports for this avatar id. A null result skips the settings comparison.
                var avatarSettingsFileContents = model.GetIFileContent("AvatarSettings", avatarSettingsFileParameterVersion)?.GetContent();

                if (avatarSettingsFileContents != null && this.AvatarSettingsParameterKeyValuePairs != null &&
                        this.AvatarSettingsParameterKeyValuePairs.Count > 0 && this.AvatarSettingsParameterKeyValuePairs.ContainsKey(id))
                {
                    // Keyed by the settings file name, as in the parameter dictionary above.
                    var keyValue = this.AvatarSettingsParameterKeyValuePairs[id];
                    if (keyValue != null)
                    {
                        foreach (FileContentElement fileContentElement in avatarSettingsFileContents)
                        {
                            // Each file content element is matched to an island setting through
                            // the id of its attribute's parent parameter.
                            string parameterID = fileContentElement.GetAttribute()?.Parent.Id;
                            if (keyValue.ContainsKey(parameterID))
                            {
                                var parameterValue = keyValue[parameterID];
                                var value = fileContentElement.GetAttribute();

                                //Parameter[ID = D502 ] Avatar physical output is int32/integer value , whereas drive physical input parameter is unsigned integer/uint32 value
                                //So we need to convert value to unsigned integer 32 and need to compare it , accordingly we have to handle only for  this case .
                                if ("D502".Equals(parameterID) && uint.TryParse(parameterValue.ToString(), out UInt32 unsignedintValue))
                                {
                                    // For D502 only, the parsed unsigned value is replaced by its
                                    // NetworkToHostOrder result, and the comparison below uses
                                    // that converted number's text.
                                    parameterValue = unsignedintValue.NetworkToHostOrder();
                                }

                                // Same textual rule as the parameter comparison, with no
                                // display-mode exceptions here.
                                if (!string.Equals(parameterValue.ToString(), value?.AsObject().ToString()))
                                {
                                    sameParametersPresent = false;
                                    avatarMisMatches?.Add(new MismatchInfo
                                    {
                                        AvatarLocation = avatarLocation,
                                        Parameter = (fileContentElement.GetAttribute()?.Parent as IParameter)?.GetAttribute("LongLabel")?.AsString(),
                                        ProjectDeviceValue = GetDisplayModeValueFromRawValue(value?.AsDisplayedValue(), value),
                                        IslandDeviceValue = GetDisplayModeValueFromRawValue(parameterValue.ToString(), value)
                                    });
                                }

                            }
                        }
                    }
                }


            }

            // true means no row was added for this avatar by either comparison.
            return sameParametersPresent;
        }

        /// <summary>
        /// Builds a bitmap path from the avatar type. For example, type "X" gives
        /// Avatar\48_X_NORMAL.png, which the kernel resolves to an absolute path.
        /// </summary>
        private string GetAvatarImagePath(string avatarID)
        {
            string avatarFileName = @"Avatar\48_" + avatarID + "_NORMAL.png";
            return this.kernel.GetFullAbsoluteBitmapsPath(avatarFileName);
        }

        /// <summary>
        /// Resolves a slot id to its parameters manager brick through PARAMETER_BRICK_PATH. It
        /// returns null for an empty id or when no brick is registered.
        /// </summary>
        private IModel GetModel(string slotId)
        {
            IModel result = null;
            if (!string.IsNullOrEmpty(slotId))
            {
                string path = string.Format(PARAMETER_BRICK_PATH, slotId);
                ParametersManagerBrick brick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
                result = brick?.GetModel(DeviceParameters);
            }

            return result;
        }

        /// <summary>
        /// Formats a raw value for display. It asks the ParametersManagerServices VALORIZE service
        /// to format comparedValue against editAttribute, then appends the parameter's unit.
        /// Example: a service result "2.90" with Unit "kW" gives "2.90 kW".
        /// </summary>
        public string GetDisplayModeValueFromRawValue(string comparedValue, ParametersManager.Valorizations.Attributes.IAttribute editAttribute)
        {
            string valueToShow = comparedValue;
            object[] result;

            try
            {
                // Evaluates to null when systemDevice is null. The value is then shown exactly as
                // passed in.
                result = this.systemDevice?.Kernel.ServicesManager.ExecuteInternalService(
                            "ParametersManagerServices", PMServicesType.VALORIZE, editAttribute, valueToShow);
            }
            catch
            {
                // Any failure of the service falls back to showing the unformatted value without a
                // unit.
                result = null;
            }

            // The unit is appended only when the service produced a string. A raw fallback value
            // never gets a unit.
            if (result != null && result.Length != 0 && result[0] is string)
            {
                valueToShow = (string)result[0];
                IParameter parameter = editAttribute?.Parent as IParameter;
                if (parameter != null)
                {
                    IExtendedAttribute unitAttribute = parameter.GetAttribute("Unit");
                    if (unitAttribute != null)
                    {
                        string value = unitAttribute.AsString();
                        if (!string.IsNullOrEmpty(value))
                        {
                            valueToShow = valueToShow + ' ' + value;
                        }
                    }
                }
            }

            return valueToShow;
        }

        /// <summary>
        /// Only a change to true is forwarded. A change to false sends nothing to the HMI.
        /// </summary>
        private void DoCompareAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute.AsBoolean())
            {
                this.SendInfoToHmi("DoCompare", attribute.AsBoolean());
            }
        }

        /// <summary>
        /// Forwards every change, true or false, so the HMI can track the transfer state.
        /// </summary>
        private void OnFileTransferInProgressChanged(object sender, IAttribute attribute)
        {
            this.SendInfoToHmi("FileTransferInProgress", attribute.AsBoolean());
        }

        /// <summary>
        /// Resolved lazily from systExtraPMPort. A null lookup is not cached, so the lookup is
        /// retried on the next access.
        /// </summary>
        private IAttribute ContextFileExistsAttr
        {
            get
            {
                if (contextExistsAttr == null)
                {
                    contextExistsAttr = this.systExtraPMPort?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
                }
                return contextExistsAttr;
            }
        }

        /// <summary>
        /// The communication provider registered by the system services, connected to the device.
        /// </summary>
        private new CommunicationProvider CommunicationProvider
        {
            // Hides the base member with new, so code in this class uses this lookup.
            get
            {
                // Queried on every access, and null whenever no element named
                // CommunicationProvider is registered.
                return this.kernel.ElementsProvider.ContainsElement("CommunicationProvider") ? this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider") : null;
            }
        }
        #endregion

    }
}
