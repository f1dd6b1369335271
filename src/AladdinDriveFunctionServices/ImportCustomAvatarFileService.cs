/*
 * Imports a custom avatar XML file chosen by the user into the custom avatars folder.
 * OpenFileDialog returns a path only for an OK result with an .xml extension. ExecuteFunction then
 * reads and validates the file with CustomAvatarHelper and asks before replacing an avatar with
 * the same CustomAvatarID. It then copies the file under that ID. Results are reported in message
 * boxes from DisplayMessageBox.
 */
using AladdinDriveFunctionServices.Properties;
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
using DtmCommonShared;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// The owner is expected to be a DeviceBrick; otherwise functionManager stays null, no dialogs
    /// appear and no file is ever selected.
    /// </summary>
    public class ImportCustomAvatarFileService : FunctionService
    {
        /// <summary>
        /// Gets the function manager brick path.
        /// This path is define according to xml configuration
        /// </summary>
        private const string functionManagerBrickPath = @"#FunctionModule#FunctionModule.DD.UserFunctions";

        /// <summary>
        /// Function manager.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        public ImportCustomAvatarFileService(IArchitectureElement serviceOwner) :
            base("ImportCustomAvatarFileService", "ImportCustomAvatarFileService", serviceOwner)
        {
            var deviceBrick = serviceOwner as DeviceBrick;
            if (deviceBrick != null && deviceBrick.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
            {
                functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        /// <summary>
        /// Function execution.
        /// </summary>
        /// <returns>True if function executed, false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            try
            {
                // Null on cancel or a rejected extension; File.Exists returns false for null, so
                // those cases fall through to a false result.
                var selectedFilePath = OpenFileDialog();
                if (File.Exists(selectedFilePath))
                {
                    var customAvatarData = CustomAvatarHelper.GetCustomAvatarData(selectedFilePath);

                    // Invalid data shows an error and returns true.
                    if (CustomAvatarHelper.IsCustomAvatarDataValid(customAvatarData))
                    {
                        var avatarLst = CustomAvatarHelper.GetCustomAvatarsList();
                        bool customAvatarExists = false;
                        // A null list is treated as having no existing avatars.
                        if (avatarLst != null)
                            customAvatarExists = 
                                avatarLst.Find(x => x.CustomAvatarID.Equals(customAvatarData.CustomAvatarID)) != null;

                        if (customAvatarExists)
                        {
                            string message = string.Format(AladdinDriveFunctionServices.Properties.Resource.Message_Custom_Avatar_Already_Exists, customAvatarData.CustomAvatarID);
                            // Answering No keeps the existing file and returns true without
                            // copying; any other answer continues and overwrites.
                            if (DisplayMessageBox(AladdinDriveFunctionServices.Properties.Resource.Import_Custom_Avatar_Text, new List<string> { message }, MsgIco.msgIcoQuestion, MsgStyle.msgStyleYesNo, MsgBt.msgBtOK) == MsgBt.No)
                                return true;
                        }
                        // The target name comes from the avatar ID, not the source file name: ID
                        // "A1" is stored as "A1.xml".
                        var customAvatarFilePath = Path.Combine(CustomAvatarHelper.GetCustomAvatarsFilePath(), customAvatarData.CustomAvatarID +".xml");
                        // Overwrite is allowed so that a confirmed replacement succeeds.
                        File.Copy(selectedFilePath,customAvatarFilePath,true);
                        DisplayMessageBox(AladdinDriveFunctionServices.Properties.Resource.Import_Custom_Avatar_Text, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_Custom_Avatar_Imported_Successfully }, MsgIco.msgIcoInformation, MsgStyle.msgStyleOK, MsgBt.msgBtOK);
                        return true;
                    }
                    DisplayMessageBox(AladdinDriveFunctionServices.Properties.Resource.Import_Custom_Avatar_Text, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_Invalid_Custom_Avatar_Data }, MsgIco.msgIcoError, MsgStyle.msgStyleOK, MsgBt.msgBtOK);
                    return true;
                }
            }
            catch (Exception exe)
            {
                // Read, validation and copy errors are only traced, and the method then returns
                // false.
                Trace.WriteLine("ImportCustomAvatarFileService::ExecuteFunction----" + exe.Message);
            }
            return false;
        }
        /// <summary>
        /// Shows an open dialog with an empty title, starting in the remembered folder and filtered
        /// to custom avatar files.
        /// </summary>
        private string OpenFileDialog()
        {
            const string title = "";
            var settings = new FileDialogSettings("OpenFileDialog", FileDialogHelper.GetFolderPath(), title, AladdinDriveFunctionServices.Properties.Resource.File_Filter_Custom_Avatar_File);
            object[] resultData = functionManager?.DisplayFileDialogBox(settings);

            if (resultData != null && resultData.Length >= 1 && resultData[0] is DialogBoxResult
                && (DialogBoxResult)resultData[0] == DialogBoxResult.OK)
            {
                FileDialogSettings dialogSettings = (FileDialogSettings)resultData[1];
                var file = dialogSettings.SelectedFile;
                // The folder is remembered before the extension check, so even a rejected file
                // changes the next dialog's start folder.
                FileDialogHelper.SetFolderPath(file);
                // The check ignores case, so "avatar.XML" passes while "avatar.txt" gets an error
                // box and null.
                if (!string.Equals(Path.GetExtension(file), ".xml", StringComparison.OrdinalIgnoreCase))
                {
                    DisplayMessageBox(AladdinDriveFunctionServices.Properties.Resource.Import_Custom_Avatar_Text, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_Invalid_Selected_File }, MsgIco.msgIcoError, MsgStyle.msgStyleOK, MsgBt.msgBtOK);
                    return null;
                }
                return dialogSettings.SelectedFile;
            }
            return null;
        }

        /// <summary>
        /// Returns msgBtCancel without showing anything when no function manager was resolved, so
        /// the No check in ExecuteFunction then does not match.
        /// </summary>
        private MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle, MsgBt msgBt)
        {
            MsgBt msgBtResult = MsgBt.msgBtCancel;
            MsgConf dialogBoxConfiguration = new MsgConf(msgIco, msgStyle, msgBt, caption);
            if (functionManager != null)
            {
                msgBtResult = functionManager.DisplayMessageDialogBox(dialogBoxConfiguration, message);
            }
            return msgBtResult;
        }
    }
}
