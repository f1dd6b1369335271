/*
 * Exports an EDS file for the island. After the island and avatar check, it asks for a save path
 * seeded with the last folder and the island name. It then locates a bundled I/O data XML file in
 * the kernel's data folder and passes both paths to TesysIslandGenericEdsGenerator. The data file
 * is extracted to isolated storage when the data folder is zipped, and is read in place otherwise.
 * Nothing is generated unless a save path was chosen and the input file exists, and exceptions are
 * traced and shown in an error dialog.
 */
namespace AladdinDriveFunctionServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using AladdinSystemServices.Common;
    using ArchitectureLayer.Architecture;
    using RENLAVO.FM;
    using RENLAVO.FM.Architecture;
    using RENLAVO.SysDev.Architecture;
    using RENLAVO.SysDev.Device;
    using DtmCommonShared;
    using DtmCommonShared.Common;
    using EDS;
    using GUILibraryInterfaces;
    using GUILibraryInterfaces.DialogBox;
    using System.Diagnostics;
    using AladdinDriveFunctionServices.Properties;
    using ParametersManager.Valorizations.Attributes;

    /// <summary>
    /// Generate EDS file Service
    ///</summary>
    public class ExportEdsFileService : FunctionService
    {
        /// <summary>
        /// Joined to the kernel's domain id to find the functions manager brick that shows the
        /// dialogs.
        /// </summary>
        const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

        private const string SAVE_FILE_DIALOG_NAME = "SaveFileDialog";

        #region fields

        /// <summary>
        /// Stays null unless the owner is a DeviceBrick with a kernel and an elements provider; the
        /// save dialog call then yields null, and no file is generated.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// Null when the owner is not a DeviceBrick or its root is not a SystemDeviceBrick; the
        /// configuration check is then skipped.
        /// </summary>
        private readonly SystemDeviceBrick systemDeviceBrick;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceOwner">This service is for this Service Owner.</param>
        public ExportEdsFileService(IArchitectureElement serviceOwner)
            : base("ExportEdsFileService", "ExportEdsFileService", serviceOwner)
        {
            DeviceBrick deviceBrick = serviceOwner as DeviceBrick;

            if (deviceBrick != null)
            {
                this.systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
            }       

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

            try
            {
                if (this.systemDeviceBrick?.ExtraDataParametersManager != null)
                {
                    var islandConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as ParametersManager.Valorizations.Attributes.IAttribute;
                    ParametersManager.Valorizations.Attributes.IAttribute avatarConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as ParametersManager.Valorizations.Attributes.IAttribute;
                    bool? islandConfigured = islandConfiguredAttribute?.AsBoolean();
                    bool? avatarConfigured = avatarConfiguredAttribute?.AsBoolean();
                    // Only an explicit false blocks the export; a missing attribute reads as null
                    // and does not stop it. The blocked case returns true.
                    if (avatarConfigured == false || islandConfigured == false)
                    {
                        this.functionManager.DisplayMessageDialogBox(
                        new MsgConf()
                        {
                            title = Resource.Message_Title_EDSFile,
                            iconType = MsgIco.Error,
                            buttonsList = MsgStyle.BtOK
                        },
                        new List<string>() { Resource.Message_EDS_Warning });
                        return true;
                    }
                }

                // Get context file data.
                string defaultIslandName = new ContextFileHelper(this.kernel).GetIslandName();

                // Create save-dialog for saving EDS content.
                string saveFilePath = string.Empty;
                FileDialogSettings fileDialogSettings = new FileDialogSettings(SAVE_FILE_DIALOG_NAME, FileDialogHelper.GetFolderPath(), defaultIslandName, Resource.File_Filter_EDS_File, false);
                object[] retValues = this.functionManager?.DisplayFileDialogBox(fileDialogSettings);
                // A cancelled or failed dialog leaves saveFilePath empty; the input path below is
                // still resolved, but generation is skipped.
                if (retValues != null && retValues.Length >= 1 && retValues[0] is DialogBoxResult && (DialogBoxResult)retValues[0] == DialogBoxResult.Yes)
                {
                    saveFilePath = ((FileDialogSettings)retValues[1]).SelectedFile;
                    FileDialogHelper.SetFolderPath(saveFilePath);
                }

                // Generate EDS file.
                string inputFilePath = string.Empty;
                // Relative path of the input XML inside the kernel's data folder.
                string edsRPath = "data/Head.Smart.V1/Device/TesysIsland_IO_Data.xml";
                // With a zipped data folder the file must be extracted first, and the first path
                // returned by the extraction is used; otherwise the relative path is combined with
                // the data folder's absolute path. Without a FilesManager, inputFilePath stays
                // empty and File.Exists rejects it.
                if (this.kernel.FilesManager != null && this.kernel.FilesManager.DataFolderZipped && !string.IsNullOrEmpty(edsRPath))
                {
                    string filePath = this.kernel.GetFullAbsoluteDataPath(null, edsRPath);
                    inputFilePath = this.kernel.FilesManager.ExtractFileToIsoLatedStorage(filePath)[0];
                }
                else if (this.kernel.FilesManager != null && !string.IsNullOrEmpty(edsRPath))
                {
                    inputFilePath = Path.Combine(this.kernel.FilesManager.DataFolderAbsolutePath, edsRPath);
                }

                // Both conditions are needed: an empty save path means no file was chosen, and a
                // missing input file leaves the generator nothing to read. In either case the
                // method ends quietly with true.
                if (!string.IsNullOrEmpty(saveFilePath) && File.Exists(inputFilePath))
                {
                    TesysIslandGenericEdsGenerator edsGenertor = new TesysIslandGenericEdsGenerator(this.kernel);
                    edsGenertor.GenerateEds(inputFilePath, saveFilePath);
                    this.functionManager?.DisplayMessageDialogBox(
                        new MsgConf(MsgIco.info, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_EDSFile),
                        new List<string> { string.Format(Resource.Message_EDS_File_Created, saveFilePath) });
                }
            }
            catch (Exception exception)
            {
                // The message is traced and also inserted into the localized error text.
                Trace.WriteLine("Exception:" + exception.Message);
                this.functionManager?.DisplayMessageDialogBox(
                            new MsgConf(MsgIco.Error, MsgStyle.BtOK, MsgBt.none, Resource.Message_Title_EDSFile),
                            new List<string> { string.Format(Resource.Message_EDSFileGenerationError, exception.Message) });
            }

            return successfulExecution;
        }
    }
}
