/*
 * Builds a zip of L5X files for the drive from an EDS generated out of the island I/O data, after
 * checking that the island and avatar are configured. ExecuteFunction first reads the device name
 * and IP address from the drive parameter model and asks the user for a target zip path. It then
 * finds the I/O data XML, either extracted from the zipped data folder or read in place, and runs
 * TesysIslandEdsGenerator into a temporary folder. The EDS is converted with
 * Converter.GenerateDeviceL5xData and the saved outputs are zipped. The temporary folder is
 * deleted in a finally block, and results and errors are shown through the function manager's
 * dialogs.
 */
using ArchitectureLayer.Architecture;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Common;
using EdsL5XConverter.RockwellLink;
using GUILibraryInterfaces.DialogBox;
using Ionic.Zip;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using AladdinDriveFunctionServices.EDS;
using AladdinDriveFunctionServices.Properties;
using DtmCommonShared;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// The owner is expected to be a DeviceBrick; the two bricks below are resolved once in the
    /// constructor and may stay null.
    /// </summary>
    public class ExportL5XFileService : FunctionService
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
        /// Function manager.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// Device Master brick.
        /// </summary>
        private readonly SystemDeviceBrick systemDeviceBrick;

        /// <summary>
        /// Resolves the root system device and the function manager from the owner; if the owner is
        /// not a DeviceBrick, both fields stay null.
        /// </summary>
        public ExportL5XFileService(IArchitectureElement serviceOwner) :
            base("ExportL5XFileService", "ExportL5XFileService", serviceOwner)
        {

            var deviceBrick = serviceOwner as DeviceBrick;
            if (deviceBrick != null)
            {
                systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
            }
            if (deviceBrick?.Kernel?.ElementsProvider != null)
            {
                // The element key is the kernel's DomainId with functionManagerBrickPath appended.
                functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        /// <summary>
        /// Function execution.
        /// </summary>
        /// <returns>True if function executed, false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            // This value never changes, so the method returns true on every path, including
            // cancellation and caught errors.
            var result = true;

            try
            {
                IAttribute config = null;
                bool commIsConfigured = false;

                // The configuration check only runs when the system device and its extra-data
                // manager are available; otherwise the export goes ahead without it.
                if (systemDeviceBrick?.ExtraDataParametersManager != null)
                {
                    config = systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as IAttribute; ;
                    IAttribute avatarConfig = systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as IAttribute;
                    bool? isIslandConfigured = config?.AsBoolean();
                    bool? isAvatarConfigured = avatarConfig?.AsBoolean();
                    commIsConfigured = false;
                    // Comparing a bool? with false is true only for a real false value, so a
                    // missing attribute (null) does not show the warning, while either flag being
                    // false does.
                    if (isIslandConfigured == commIsConfigured || isAvatarConfigured == commIsConfigured)
                    {
                        functionManager.DisplayMessageDialogBox(new MsgConf
                        {
                            title = AladdinDriveFunctionServices.Properties.Resource.Message_Title_EDSL5XFile,
                            iconType = MsgIco.msgIcoWarning,
                            buttonsList = MsgStyle.msgStyleOK
                        }, new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_EDSL5X_Warning });
                        return true;
                    }
                }

                // Get function manager
                const string deviceBrick = "DEV#Drive";
                // Expands to "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel", the element key
                // of the drive's parameter manager.
                var moduleName = $"ALADDIN#{deviceBrick}#DeviceModule.CD.ParameterModel";
                var parameterManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(moduleName);
                var parameterModel = parameterManager?.GetModel("DeviceParameters");

                // Any missing link in this chain gives a null name, which then suggests the file
                // name ".zip" and L5X names such as "Module.L5X".
                var deviceName = (parameterModel?.GetChild("CFG#IDENTIFICATION|PRM#D412|ATB#Value") as IAttribute)?.AsString();
                var ipAddressValue = parameterModel?.GetChild("CFG#COMM.ETHERNET|PRM#D235|ATB#Value") as IAttribute;
                // A missing IP attribute gives an empty string rather than null.
                var ipAddress = GetIpAddressFromUInt32Value(ipAddressValue);
                string selectedFilePath = string.Empty;

                // The dialog opens in the folder remembered by FileDialogHelper and suggests the
                // device name as the zip name.
                var settings = new FileDialogSettings(SAVE_FILE_DIALOG_NAME, FileDialogHelper.GetFolderPath(), $"{deviceName}.zip", "Zip File (*.zip)|*.zip");
                object[] resultData = functionManager?.DisplayFileDialogBox(settings);

                // Only an OK result fills selectedFilePath, and the chosen folder is stored so the
                // next dialog opens there.
                if (resultData != null && resultData.Length >= 1 && resultData[0] is DialogBoxResult
                    && (DialogBoxResult)resultData[0] == DialogBoxResult.OK)
                {
                    selectedFilePath = ((FileDialogSettings)resultData[1]).SelectedFile;
                    FileDialogHelper.SetFolderPath(selectedFilePath);
                }

                // Cancel, a closed dialog or an empty selection ends the function without any
                // message.
                if (string.IsNullOrEmpty(selectedFilePath))
                {
                    return true;
                }

                var edsFilePath = string.Empty;
                var extractEdsPath = "data/Head.Smart.V1/Device/TesysIsland_IO_Data.xml";
                // When the data folder is zipped, the XML is first extracted to isolated storage
                // and the first returned path is used; otherwise it is read directly under the
                // data folder. With no files manager the path stays empty and File.Exists below
                // fails.
                if (kernel.FilesManager != null && kernel.FilesManager.DataFolderZipped
                    && !string.IsNullOrEmpty(extractEdsPath))
                {
                    var fullFilePath = kernel.GetFullAbsoluteDataPath(null, extractEdsPath);
                    edsFilePath = kernel.FilesManager.ExtractFileToIsoLatedStorage(fullFilePath)[0];
                }
                else if (kernel.FilesManager != null && !string.IsNullOrEmpty(extractEdsPath))
                {
                    edsFilePath = Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, extractEdsPath);
                }

                // If the I/O data file cannot be found, the method returns without showing
                // anything.
                if (File.Exists(edsFilePath))
                {
                    // A GUID-named folder under the system temp path keeps repeated exports from
                    // sharing files.
                    var tempFolder = Path.GetTempPath() + Guid.NewGuid();
                    var zipCreated = false;
                    try
                    {
                        Directory.CreateDirectory(tempFolder);
                        var tempEdsFilePath = Path.Combine(tempFolder, "temp.eds");

                        TesysIslandEdsGenerator generator = new TesysIslandEdsGenerator(kernel);
                        // The generator reads the XML and writes the EDS to temp.eds; if nothing
                        // is written, no L5X file or dialog follows.
                        generator.GenerateEds(edsFilePath, tempEdsFilePath);

                        if (File.Exists(tempEdsFilePath))
                        {
                            FileInfo fileInfo = new FileInfo(tempEdsFilePath);
                            var message = string.Empty;
                            // Builds the L5X data from the EDS stream using the device name, the
                            // IP address and the fixed assembly names "Assem1" and "Assem2"; the
                            // message output is not read.
                            var cycliData = Converter.GenerateDeviceL5xData(fileInfo.OpenRead(), deviceName, ipAddress, "Assem1", "Assem2", true, out message);
                            var tempModularFilePath = Path.Combine(tempFolder, $"{deviceName}Module.L5X");
                            var tempAoiFilePath = Path.Combine(tempFolder, $"{deviceName}_Aoi.L5X");
                            var tempExpAclyFilePath = Path.Combine(tempFolder, $"{deviceName}_Acyclic.L5X");
                            // A null result means the conversion gave nothing, and a warning is
                            // shown instead of a zip; each part is saved only if it is present.
                            if (cycliData != null)
                            {
                                cycliData.Module?.Save(tempModularFilePath);
                                cycliData.Aoi?.Save(tempAoiFilePath);
                                cycliData.ExplicitData?.Save(tempExpAclyFilePath);

                                // Any existing file at the chosen path is removed before the
                                // archive is built.
                                if (File.Exists(selectedFilePath))
                                {
                                    File.Delete(selectedFilePath);
                                }

                                using (ZipFile zip = new ZipFile(selectedFilePath))
                                {
                                    // An empty directory argument puts each file at the root of
                                    // the archive.
                                    zip.AddFile(tempModularFilePath, "");
                                    zip.AddFile(tempAoiFilePath, "");
                                    zip.AddFile(tempExpAclyFilePath, "");
                                    zip.Save(selectedFilePath);
                                }
                                // Set only after the archive is saved, so the success dialog below
                                // never shows when conversion returned null.
                                zipCreated = true;
                            }
                            else
                            {
                                functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.msgIcoWarning, MsgStyle.msgStyleOK, MsgBt.msgBtOK, AladdinDriveFunctionServices.Properties.Resource.Message_Title_EDSL5XFile), new List<string> { AladdinDriveFunctionServices.Properties.Resource.Message_EDSL5XFileGenerationError1 });
                            }
                        }

                    }
                    finally
                    {
                        // Runs on success and on exceptions alike; an exception still reaches the
                        // outer catch afterwards.
                        DeleteTempFolder(tempFolder);
                    }
                    // Checked after the finally block, so the confirmation appears only once
                    // cleanup has run.
                    if (zipCreated)
                    {
                        functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.msgIcoInformation, MsgStyle.msgStyleOK, MsgBt.msgBtOK, AladdinDriveFunctionServices.Properties.Resource.Message_Title_EDSL5XFile), new List<string> { string.Format(AladdinDriveFunctionServices.Properties.Resource.Message_EDSL5X_File_Created, selectedFilePath) });
                    }
                }
            }
            catch (Exception exe)
            {
                // Any exception, including a failed cast or a file error, is shown with its
                // message in a warning dialog.
                functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.msgIcoWarning, MsgStyle.msgStyleOK, MsgBt.msgBtOK, AladdinDriveFunctionServices.Properties.Resource.Message_Title_EDSL5XFile), new List<string> { string.Format(AladdinDriveFunctionServices.Properties.Resource.Message_EDSL5XFileGenerationError, exe.Message) });
            }
            return result;
        }
        /// <summary>
        /// Deletes the folder recursively; failures such as locked files are ignored so cleanup
        /// cannot replace the export outcome.
        /// </summary>
        private void DeleteTempFolder(string tempFolderPath)
        {
            try
            {
                if (Directory.Exists(tempFolderPath))
                {
                    Directory.Delete(tempFolderPath, true);
                }
            }
            catch (Exception)
            {
                // Do nothing.
            }
        }

        /// <summary>
        /// The attribute's object must be a boxed uint, or the cast throws and the caller's catch
        /// reports it; UIntToIpAddressString produces the text form.
        /// </summary>
        private string GetIpAddressFromUInt32Value(IAttribute attribute)
        {
            string ipAddress = string.Empty;
            if (attribute != null)
            {
                ipAddress = ((uint)attribute.AsObject()).UIntToIpAddressString();
            }

            return ipAddress;
        }
    }
}
