/*
 * Exports the island context as a file for the pre-sales tool. ExecuteFunction needs the system
 * device's extra-data manager. It refuses with a warning when the island or avatar is not
 * configured or no context file exists. Otherwise it asks for a target path, gets the content from
 * ContextFileHelper.CreateContextFile and writes it. The result is true after a successful write
 * or a refusal warning, and false on cancellation, a missing system device or an exception.
 */
using AladdinDriveFunctionServices.EDS;
using AladdinDriveFunctionServices.Properties;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Common;
using GUILibraryInterfaces.DialogBox;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using DtmCommonShared;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// The owner is expected to be a DeviceBrick; both bricks are resolved in the constructor and
    /// may stay null.
    /// </summary>
    public class ExportPreSalesFileService : FunctionService
    {
        /// <summary>
        /// Gets the function manager brick path.
        /// This path is define according to xml configuration
        /// </summary>
        private const string functionManagerBrickPath = @"#FunctionModule#FunctionModule.DD.UserFunctions";

        /// <summary>
        /// Name of the save file dialog
        /// </summary>
        private const string SAVE_FILE_DIALOG_NAME = "SaveFileDialog";

        /// <summary>
        /// Island context file exists at path.
        /// </summary>
        private const string contextFileExistsAtbPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";

        /// <summary>
        /// Function manager.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// SystemDevice brick.
        /// </summary>
        private readonly SystemDeviceBrick systemDeviceBrick;

        public ExportPreSalesFileService(IArchitectureElement serviceOwner) :
            base("ExportPreSalesFileService", "ExportPreSalesFileService", serviceOwner)
        {
            var deviceBrick = serviceOwner as DeviceBrick;
            if (deviceBrick != null)
            {
                systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
            }

            if (deviceBrick != null && deviceBrick.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
            {
                this.functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        /// <summary>
        /// Function execution.
        /// </summary>
        /// <returns>True if function executed, false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            // Starts false so that cancellation, a missing system device and exceptions all report
            // failure.
            var result = false;
            try
            {
                // Without the system device or its extra-data manager, nothing is shown and the
                // method returns false.
                if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
                {
                    IAttribute configured = systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as IAttribute;
                    IAttribute avatarConfigured = systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as IAttribute;
                    var isConfigured = configured?.AsBoolean();
                    var isAvatarConfigured = avatarConfigured?.AsBoolean();
                    var commIsConfigured = false;
                    // A null flag (missing attribute) is not equal to false, so only an explicit
                    // false blocks the export.
                    if (isConfigured == commIsConfigured || isAvatarConfigured == commIsConfigured)
                    {
                        functionManager.DisplayMessageDialogBox(new MsgConf
                        {
                            title = AladdinDriveFunctionServices.Properties.Resource.Message_Title_PreSaleFile,
                            iconType = MsgIco.msgIcoWarning,
                            buttonsList = MsgStyle.msgStyleOK
                        }, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Cannot_Export_PreSalesToolFile, AladdinDriveFunctionServices.Properties.Resource.Config_Island_Avatar_Msg });
                        return true;
                    }

                    bool isContextFileExists = false;
                    // A missing attribute counts as no context file, unlike the configuration
                    // flags above.
                    IAttribute contextFileExistsAtb = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(contextFileExistsAtbPath);
                    if (contextFileExistsAtb != null)
                    {
                        isContextFileExists = contextFileExistsAtb.AsBoolean();
                    }

                    if (!isContextFileExists)
                    {
                        // Shows the same two messages as the configuration check, and also returns
                        // true.
                        functionManager.DisplayMessageDialogBox(new MsgConf
                        {
                            title = AladdinDriveFunctionServices.Properties.Resource.Message_Title_PreSaleFile,
                            iconType = MsgIco.msgIcoWarning,
                            buttonsList = MsgStyle.msgStyleOK
                        }, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Cannot_Export_PreSalesToolFile, AladdinDriveFunctionServices.Properties.Resource.Config_Island_Avatar_Msg });
                        return true;
                    }

                    // One helper supplies both the suggested file name and, later, the exported
                    // content.
                    var contextHelper = new ContextFileHelper(kernel);
                    var islandName = contextHelper.GetIslandName();

                    var settings = new FileDialogSettings(SAVE_FILE_DIALOG_NAME, FileDialogHelper.GetFolderPath(), islandName, AladdinDriveFunctionServices.Properties.Resource.File_Filter_PreSalesTool_File);
                    object[] resultData = functionManager?.DisplayFileDialogBox(settings);

                    // Only an OK result continues; the chosen folder is remembered even when the
                    // selected path turns out empty.
                    if (resultData != null && resultData.Length >= 1 && resultData[0] is DialogBoxResult 
                    && (DialogBoxResult) resultData[0] == DialogBoxResult.OK)
                    {
                        var selectedFilePath = ((FileDialogSettings)resultData[1]).SelectedFile;
                        FileDialogHelper.SetFolderPath(selectedFilePath);

                        if (!string.IsNullOrEmpty(selectedFilePath))
                        {
                            var errorMessage = string.Empty;
                            var json = contextHelper.CreateContextFile(out errorMessage);
                            // WriteAllText creates the file or overwrites an existing one at the
                            // chosen path.
                            File.WriteAllText(selectedFilePath, json);

                            functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.msgIcoInformation, MsgStyle.msgStyleOK, MsgBt.msgBtOK, AladdinDriveFunctionServices.Properties.Resource.Message_Title_PreSaleFile), new List<string> { string.Format(AladdinDriveFunctionServices.Properties.Resource.Message_PreSalesFile_Exported, selectedFilePath) });
                            // Set only after the file is written and the confirmation is shown.
                            result = true;
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                // Exceptions go to the trace output and to a warning dialog, and the result stays
                // false.
                Trace.WriteLine("Exception:" + exe.Message);
                functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.msgIcoWarning, MsgStyle.msgStyleOK, MsgBt.msgBtOK, AladdinDriveFunctionServices.Properties.Resource.Message_Title_PreSaleFile), new List<string> { string.Format(AladdinDriveFunctionServices.Properties.Resource.Message_PreSalesFile_Export_Failed, exe.Message) });
            }

            return result;
        }
    }
}
