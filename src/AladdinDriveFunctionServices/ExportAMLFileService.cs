/*
 * Exports an AML file for the island when the drive's protocol identifier is one of two values
 * that the code treats as Eip based. The drive parameter model supplies the protocol identifier
 * and a stored AML device id. After the island and avatar check, a complex dialog lets the user
 * either create a new AML file or update one using a module catalog path. Either choice opens a
 * save dialog seeded with the last folder and the island name, and a chosen path is passed to
 * TesysislandAMLGenerator. Other identifiers get an information message, and caught exceptions
 * become an error dialog with a false result.
 */
namespace AladdinDriveFunctionServices
{
    using System;
    using System.Collections.Generic;
    using AladdinSystemServices.Common;
    using ArchitectureLayer.Architecture;
    using AML;
    using RENLAVO.FM;
    using RENLAVO.FM.Architecture;
    using RENLAVO.SysDev.Architecture;
    using RENLAVO.SysDev.Device;
    using DtmCommonShared;
    using DtmCommonShared.Common;
    using GUILibraryInterfaces;
    using GUILibraryInterfaces.DialogBox;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Model;
    using System.Diagnostics;
    using AladdinDriveFunctionServices.Properties;

    /// <summary>
    /// Generate AML file Service
    ///</summary>
    internal class ExportAMLFileService : FunctionService
    {
        /// <summary>
        /// Joined to the kernel's domain id to find the functions manager brick used for every
        /// dialog here.
        /// </summary>
        const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

        /// <summary>
        /// Dialog name given to FileDialogSettings for both save dialogs.
        /// </summary>
        private const string SAVE_FILE_DIALOG_NAME = "SaveFileDialog";

        /// <summary>
        /// Path of the palette.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        #region fields

        /// <summary>
        /// Null when the owner is not a DeviceBrick with a kernel and an elements provider; the
        /// export choices are then skipped entirely.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// Root of the device tree, resolved in one null-conditional chain; when it is null, the
        /// configuration check is left out.
        /// </summary>
        private readonly SystemDeviceBrick systemDeviceBrick;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceOwner">This service is for this Service Owner.</param>
        public ExportAMLFileService(IArchitectureElement serviceOwner)
            : base("ExportAmlFileService", "ExportAmlFileService", serviceOwner)
        {
            this.systemDeviceBrick = (serviceOwner as DeviceBrick)?.GetRootDevice() as SystemDeviceBrick;
            DeviceBrick deviceBrick = serviceOwner as DeviceBrick;
            if ((deviceBrick != null) && (deviceBrick.Kernel != null) && (deviceBrick.Kernel.ElementsProvider != null))
            {
              this.functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        #endregion

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <returns> returns true if the execution succeeded; false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            bool successfulExecution = true;

            // Protocol Identifier
            string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
            // The brick path comes from formatting the palette template with DEV#Drive, which
            // gives ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel.
            ParametersManagerBrick parameterModelBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
            IModel modelDic = parameterModelBrick?.GetModel("DeviceParameters");
            // These lookups run before the try block, so an exception here is not turned into the
            // error dialog; a missing brick or attribute gives a null identifier, which leads to
            // the invalid reference message.
            string protocolIdentifier = (parameterModelBrick?.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as IAttribute)?.AsString();
            try
            {
                //If protocol is TPRBCPFN or TPRBCPFB then it is Eip based Island.
                if ("TPRBCPFN".Equals(protocolIdentifier) || "TPRBCPFB".Equals(protocolIdentifier))
                {
                    // The check is skipped when the root or its extra-data manager is missing.
                    // Only an explicit false from either flag stops the export, so island true
                    // with avatar missing continues.
                    if (this.systemDeviceBrick?.ExtraDataParametersManager!=null)
                    {
                        var islandConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as ParametersManager.Valorizations.Attributes.IAttribute;
                        ParametersManager.Valorizations.Attributes.IAttribute avatarConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as ParametersManager.Valorizations.Attributes.IAttribute;
                        bool? islandConfigured = islandConfiguredAttribute?.AsBoolean();
                        bool? avatarConfigured = avatarConfiguredAttribute?.AsBoolean();
                        if (avatarConfigured == false || islandConfigured == false)
                        {
                            this.functionManager.DisplayMessageDialogBox(
                            new MsgConf()
                            {
                                title = Resource.Message_Title_AMLFile,
                                iconType = MsgIco.Error,
                                buttonsList = MsgStyle.BtOK
                            },
                            new List<string>() { Resource.Message_AML_Warning });
                            // A blocked export still returns true.
                            return true;
                        }
                    }

                    // The island name becomes the default file name in both save dialogs.
                    string defaultIslandName = new ContextFileHelper(this.kernel).GetIslandName();
                    if (this.functionManager != null)
                    {
                        // The stored AML device id, which may be null, is passed together with the
                        // functions manager to the AMLImportDialog.
                        IElement refDevice = modelDic?.GetChild("CFG#AMLGUID|ATB#AMLDeviceID");
                        string deviceID = (refDevice as IAttribute)?.AsString();
                        object[] retParamValues = this.functionManager.DisplayComplexDialogBox("AMLImportDialog", new object[] { this.functionManager, deviceID });

                        // The first returned value selects the action: "1" creates a new file, and
                        // "2" updates one using the module catalog path in the second value. Any
                        // other value, or a null or empty result, ends without further action.
                        if (retParamValues != null && retParamValues.Length > 0)
                        {
                            // ToString throws if the first value is null, and the catch then shows
                            // the error dialog; the "2" branch uses Convert.ToString, which turns
                            // null into an empty string instead.
                            if ("1".Equals(retParamValues[0].ToString()))
                            {
                                string saveFilePath = string.Empty;
                                FileDialogSettings fileDialogSettings = new FileDialogSettings(SAVE_FILE_DIALOG_NAME, FileDialogHelper.GetFolderPath(), defaultIslandName, Resource.File_Filter_AML_File, false);
                                object[] retValues = this.functionManager?.DisplayFileDialogBox(fileDialogSettings);
                                // The chosen file is read from the second element only when the
                                // first is DialogBoxResult.Yes; a cancelled dialog leaves the path
                                // empty, and nothing is generated.
                                if (retValues != null && retValues.Length >= 1 && retValues[0] is DialogBoxResult && (DialogBoxResult)retValues[0] == DialogBoxResult.Yes)
                                {
                                    saveFilePath = ((FileDialogSettings)retValues[1]).SelectedFile;
                                    // Remembers the folder of the chosen file so the next save
                                    // dialog opens there.
                                    FileDialogHelper.SetFolderPath(saveFilePath);
                                }

                                if (!string.IsNullOrEmpty(saveFilePath))
                                {
                                    // The generator receives the target path both in its
                                    // constructor and in GenerateAMLFile, together with the
                                    // protocol identifier.
                                    TesysislandAMLGenerator amlGenertor = new TesysislandAMLGenerator(saveFilePath, this.kernel);
                                    amlGenertor.GenerateAMLFile(saveFilePath, protocolIdentifier);
                                    this.functionManager?.DisplayMessageDialogBox(
                                        new MsgConf(MsgIco.info, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_AMLFile),
                                        new List<string> { string.Format(Resource.Message_AML_File_Created, saveFilePath) });
                                }
                            }
                            else if ("2".Equals(Convert.ToString(retParamValues[0])))
                            {
                                string saveFilePath = string.Empty;

                                FileDialogSettings fileDialogSettings = new FileDialogSettings(SAVE_FILE_DIALOG_NAME, FileDialogHelper.GetFolderPath(), defaultIslandName, Resource.File_Filter_AML_File, false);
                                object[] retValues = this.functionManager?.DisplayFileDialogBox(fileDialogSettings);
                                if (retValues != null && retValues.Length >= 1 && retValues[0] is DialogBoxResult && (DialogBoxResult)retValues[0] == DialogBoxResult.Yes)
                                {
                                    saveFilePath = ((FileDialogSettings)retValues[1]).SelectedFile;
                                    FileDialogHelper.SetFolderPath(saveFilePath);
                                }

                                // Read after the save dialog; Convert.ToString gives an empty
                                // string for a null entry, and a result with only one element
                                // raises an exception that reaches the catch.
                                string modulecatalogpath = Convert.ToString(retParamValues[1]);


                                if (!string.IsNullOrEmpty(saveFilePath))
                                {
                                    TesysislandAMLGenerator amlGenertor = new TesysislandAMLGenerator(saveFilePath, this.kernel);
                                    // UpdateAMLFile takes the module catalog path from the dialog
                                    // as well as the save path and the protocol identifier.
                                    amlGenertor.UpdateAMLFile(modulecatalogpath, saveFilePath, protocolIdentifier);
                                    this.functionManager?.DisplayMessageDialogBox(
                                        new MsgConf(MsgIco.info, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_AMLFile),
                                        new List<string> { string.Format(Resource.Message_AML_File_Created, saveFilePath) });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached for any identifier other than the two accepted values, including
                    // null.
                    this.functionManager?.DisplayMessageDialogBox(
                            new MsgConf(MsgIco.info, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_AMLFile),
                            new List<string> { Resource.Message_AML_Invalid_Reference });
                }
            }
            catch (Exception exception)
            {
                // The exception message is traced and also placed in the error dialog; this is the
                // only path that returns false.
                Trace.WriteLine("Exception:" + exception.Message);
                this.functionManager?.DisplayMessageDialogBox(
                            new MsgConf(MsgIco.Error, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_AMLFile),
                            new List<string> { string.Format(Resource.Message_AMLFileGenerationError, exception.Message) });
                successfulExecution = false;
            }

            return successfulExecution;
        }
    }
}
