/*
 * Imports a pre-sales XML file into the system topology, but only while the synchronized state
 * reads "NO". After the user confirms a warning and picks a file, ContextFileHelper parses it into
 * avatar records and TopologyHelper applies them to the system device. Unless the file carries
 * avatar configuration in its HMI station info, the topology, unit id mapping and parameters are
 * then refreshed and the context file is rewritten. The island and avatar configured attributes
 * are lowered before the update and raised again afterwards. Dialogs and the file picker all go
 * through the function manager brick found in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.DialogBox;
using ParametersManager.Valorizations.Attributes;
using AladdinDriveFunctionServices.Properties;

namespace AladdinDriveFunctionServices
{
    public class ImportPreSalesFileService : FunctionService
    {

        #region Constructor

        /// <summary>
        /// Appended to the kernel's DomainId to build the full element id of the function manager
        /// brick.
        /// </summary>
        private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";

        private const string DTM_UPDATE_VIM_SIM_OPTIONALDEVICE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CanUpdateVIMSIMOptionalDevice";

        private const string ProcessParameterModifiedAttributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";

        private AvatarTopology avatarTopology;

        private readonly FunctionsManagerBrick functionManager;

        private readonly DeviceBrick deviceBrick;

        private readonly IDeviceBrick systemDeviceBrick;

        private readonly IAttribute islandConfiguredAttr;

        private readonly IAttribute avatarConfiguredAttr;

        private readonly IAttribute dtmStateAttribute;

        private IAttribute updateVimSimOptionalDevicesAttribute;

        private IAttribute processParameterModeAttr;

        /// <summary>
        /// Every dependency is resolved here once. If the owner is not a DeviceBrick with a kernel
        /// and an elements provider, all of them stay null. If the root device is not a
        /// SystemDeviceBrick, the four attributes stay null.
        /// </summary>
        public ImportPreSalesFileService(IArchitectureElement serviceOwner)
            : base("ImportPreSalesFileService", "ImportPreSalesFileService", serviceOwner)
        {
            // Set this device brick to use for dialog boxes
            deviceBrick = serviceOwner as DeviceBrick;
            if (deviceBrick != null
                && deviceBrick.Kernel != null
                && deviceBrick.Kernel.ElementsProvider != null)
            {
                systemDeviceBrick = CommonExtensions.GetRootDevice(deviceBrick) as SystemDeviceBrick;
                functionManager =
                    deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId +
                                                                                            functionManagerBrickPath);
                islandConfiguredAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as IAttribute;
                avatarConfiguredAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as IAttribute;
                dtmStateAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DTM_STATE_ATTR_PATH);
                updateVimSimOptionalDevicesAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DTM_UPDATE_VIM_SIM_OPTIONALDEVICE);
            }

        }

        /// <summary>
        /// Looked up lazily and cached once found. While the element is missing, the field stays
        /// null, so later reads try the lookup again.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null && kernel != null && kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }
                return avatarTopology;
            }
        }

        #endregion

        /// <summary>
        /// Returns paramChecked, which becomes false only when the file is rejected as invalid or
        /// has an unsupported reference. Cancelling, picking no file, the online case and a caught
        /// exception all return true.
        /// </summary>
        protected override bool ExecuteFunction()
        {
            bool paramChecked = true;
            try 
            { 
                IAttribute inProcessAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
                // Any value other than "NO", or a missing attribute, takes the else branch and
                // shows the not-allowed-online message instead of importing.
                if (inProcessAttribute != null && "NO".Equals(inProcessAttribute.AsString()))
                {
                    // Display warning message
                    if (DisplayMessageBox(Resource.Message_Title_PreSaleFile, new List<string>() { Resource.Message_Import_PreSale_Warning }, MsgIco.information, MsgStyle.WARNING, MsgBt.OK_CANCEL) == MsgBt.OK_CANCEL)
                    {
                        // prompt user to select the .xml file
                        string fileName = OpenFileDialog();

                        // OpenFileDialog returns null on cancel or on a non-.xml file, and
                        // File.Exists(null) is false, so nothing below runs in those cases.
                        if (File.Exists(fileName))
                        {
                            ContextFileHelper contextFileHelper = new ContextFileHelper(deviceBrick.Kernel);
                            TopologyHelper topologyHelper = new TopologyHelper(systemDeviceBrick);
                            // Load data from the .xml file selected
                            List<AvatarInfoEx> avatarInfos;
                            bool hasAvatarConfigInHmiStationInfo = false;
                            bool isLoadPreSaleFileSuccess = contextFileHelper.ParsePreSaleFile(fileName, out avatarInfos, out hasAvatarConfigInHmiStationInfo);

                            // A successful parse that yields zero avatars still shows the
                            // invalid-file message. It leaves isLoadPreSaleFileSuccess true, but
                            // because paramChecked becomes false, the topology refresh at the
                            // second check is skipped.
                            if (isLoadPreSaleFileSuccess && avatarInfos.Count > 0)
                            {
                                // On control-interface kernels, only the first device of the first
                                // avatar is checked. The import is refused unless its reference is
                                // exactly "TPRBCEIP", while an empty or null device list passes.
                                if (kernel.IsControlInterface || kernel.IsControlInterfacePlus)
                                {
                                    if (avatarInfos[0].Devices != null && avatarInfos[0].Devices.Count > 0)
                                    {
                                        string refer = avatarInfos[0].Devices[0].Reference;
                                        if (!("TPRBCEIP".Equals(refer)))
                                        {
                                            DisplayMessageBox(Resource.Message_Title_PreSaleFile, new List<string>() { string.Format(Resource.Message_Import_PreSale_NotSupportedReference, refer) }, MsgIco.error, MsgStyle.FTI, MsgBt.OK);
                                            isLoadPreSaleFileSuccess = false;
                                            paramChecked = false;
                                        }
                                    }
                                }

                                if (isLoadPreSaleFileSuccess)
                                {
                                    // Switches the view to the system topology tab before the
                                    // attributes change and the topology is rewritten.
                                    kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "TopologyTabPage");
                                    //set Attribute to import pre-sale
                                    islandConfiguredAttr?.ChangeFrom(this, false, true);
                                    // Both configured flags are lowered while the topology is
                                    // updated. They are raised again at the end, whatever the
                                    // outcome.
                                    avatarConfiguredAttr?.ChangeFrom(this, false, true);

                                    //Check if the config has changes for system device
                                    topologyHelper.UpdateFromContextFile(avatarInfos);
                                }

                            }
                            else
                            {
                                DisplayMessageBox(Resource.Message_Title_PreSaleFile, new List<string>() { Resource.Message_Import_PreSale_Invalid }, MsgIco.error, MsgStyle.FTI, MsgBt.OK);
                                paramChecked = false;
                            }

                            if (isLoadPreSaleFileSuccess)
                            {
                                // Unit ids, attribute references and parameters are refreshed only
                                // for a valid file without avatar configuration in its HMI station
                                // info. Otherwise only the state attributes below are set.
                                if (paramChecked && !hasAvatarConfigInHmiStationInfo)
                                {
                                    //Update unit ids
                                    (systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);

                                    //Update attribute refrences
                                    if (AvatarTopology != null)
                                    {
                                        // Must come after ApplyTopology, which assigns the unit
                                        // ids this mapping is built from. Parameters are updated
                                        // only afterwards, per the existing comment.
                                        AvatarTopology.UpdateUnitIdMapping();

                                        //Update paramentrs after we update attributes
                                        topologyHelper.UpdateTopologyParameters(avatarInfos);

                                        //Force an update to resolve any vim/sim optional device discrepancies
                                        if (updateVimSimOptionalDevicesAttribute != null)
                                        {
                                            // The attribute is pulsed true and then false, so it
                                            // always ends at false.
                                            updateVimSimOptionalDevicesAttribute.ChangeFrom(this, true, true);
                                            updateVimSimOptionalDevicesAttribute.ChangeFrom(this, false, true);
                                        }
                                    }

                                    // Runs even when AvatarTopology is unavailable, so the context
                                    // file is still rewritten with whatever ApplyTopology
                                    // produced.
                                    UpdateContextFile();
                                }
                            }

                            // Reached for every existing file, including rejected ones. The DTM
                            // state and both configured flags end up set as if configuration had
                            // finished.
                            dtmStateAttribute?.ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED", true);
                            islandConfiguredAttr?.ChangeFrom(this, true, true);
                            avatarConfiguredAttr?.ChangeFrom(this, true, true);
                        }
                    }
                }
                else
                {
                    DisplayMessageBox(Resource.Message_Title_PreSaleFile, new List<string>() { Resource.Message_Import_Not_Allowed_Online }, MsgIco.error, MsgStyle.FTI, MsgBt.OK_CANCEL);
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, and the method still returns the current
                // paramChecked value.
                Trace.WriteLine("ImportPreSaleFileService::Execution Failed----" + ex.StackTrace);
            }
            return paramChecked;
        }

        /// <summary>
        /// Returns the chosen path only when the dialog reports OK and the extension is ".xml" in
        /// any letter case. Otherwise it returns null, after showing the invalid-file message for a
        /// wrong extension.
        /// </summary>
        private string OpenFileDialog()
        {
            string deviceBrickPath = string.Empty;


            FileDialogSettings selectFileDialogSettings = new FileDialogSettings(
                "OpenFileDialog",
                FileDialogHelper.GetFolderPath(),
                deviceBrickPath,
                Resource.File_Filter_PreSalesTool_File,
                false);
            //Call dialog from function manager
            object[] fileDialogResult = functionManager?.DisplayFileDialogBox(selectFileDialogSettings);
            // test dialog results
            if (fileDialogResult != null && fileDialogResult.Length >= 1 && (fileDialogResult[0] is DialogBoxResult) && (DialogBoxResult)fileDialogResult[0] == DialogBoxResult.OK)
            {
                FileDialogSettings fileDialogResults = (FileDialogSettings)fileDialogResult[1];
                string selectedFile = fileDialogResults.SelectedFile;

                // The chosen path is handed to FileDialogHelper before the extension check, so
                // even a rejected file sets the folder that GetFolderPath supplies to the next
                // dialog.
                FileDialogHelper.SetFolderPath(selectedFile);

                if (string.Equals(Path.GetExtension(selectedFile), ".xml", StringComparison.OrdinalIgnoreCase) == false)
                {
                    DisplayMessageBox(Resource.Message_Title_PreSaleFile, new List<string>() { Resource.Message_Import_PreSale_Invalid }, MsgIco.error, MsgStyle.FTI, MsgBt.OK);
                    return null;
                }
                return fileDialogResults.SelectedFile;
            }
            return null;
        }

        /// <summary>
        /// Falls back to MsgBt.CANCEL when there is no function manager, so no dialog appears and
        /// ExecuteFunction does not proceed past its warning.
        /// </summary>
        private MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle, MsgBt msgBt)
        {
            MsgBt msgBtResult = MsgBt.CANCEL;
            MsgConf msgConf = new MsgConf(msgIco, msgStyle, msgBt, caption);
            if (functionManager != null)
            {
                msgBtResult = functionManager.DisplayMessageDialogBox(msgConf, message);
            }
            return msgBtResult;
        }

        /// <summary>
        /// Marks process parameters as modified first, then asks the ParametersManagerServices
        /// device service to rewrite the config file. That call is made only if the service is
        /// registered.
        /// </summary>
        private void UpdateContextFile()
        {
            ProcessParameterModAttr?.ChangeFrom(this, "true", true);
            if (systemDeviceBrick != null && systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
            {
                object[] deviceServiceParams = { ParametersManager.Services.PMServicesType.CONFIG_FILE, "UpdateContextFile" };

                systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", deviceServiceParams);
            }
        }

        /// <summary>
        /// Cached once non-null. A null lookup is retried on the next access.
        /// </summary>
        private IAttribute ProcessParameterModAttr => processParameterModeAttr ?? (processParameterModeAttr = (deviceBrick?.GetRootDevice() as SystemDeviceBrick)?.extraDataParametersManager?.GetAttribute(ProcessParameterModifiedAttributePath));
    }
}
