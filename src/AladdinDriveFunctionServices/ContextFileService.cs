/*
 * Regenerates a ContextFiles\Active folder on the current user's desktop. The constructor caches
 * the root system device and the functions manager brick. ExecuteFunction first refuses when the
 * avatar flag is explicitly false, then deletes and recreates the folder. It unpacks the zip
 * archive from ContextFileHelper into the folder, keeps the archive itself as blacklist.zip, and
 * writes topology.xml and PredictiveAlarmsFile.xml. Finally it reports the folder path in an
 * information dialog, and failures are reported through error dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Common;
using Ionic.Zip;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// Context File service
    ///</summary>
    public class ContextFileService : FunctionService
    {
        #region constant

        /// <summary>
        /// Appended to the kernel's domain id to find the functions manager brick that shows this
        /// service's dialogs.
        /// </summary>
        private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";
        #endregion

        #region fields

        /// <summary>
        /// Null when the kernel lookup could not run; most dialogs below use ?. and are skipped in
        /// that case.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// The device brick.
        /// </summary>
        private readonly DeviceBrick deviceBrick;

        /// <summary>
        /// Root of the device tree; when it is not a SystemDeviceBrick, the configuration check is
        /// skipped and generation goes ahead.
        /// </summary>
        private SystemDeviceBrick systemDeviceBrick;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceOwner">This service is for this Service Owner.</param>
        public ContextFileService(IArchitectureElement serviceOwner)
            : base("ContextFileService", "ContextFileService", serviceOwner)
        {
            this.deviceBrick = serviceOwner as DeviceBrick;

            // The root lookup does not depend on the kernel checks that guard the functions
            // manager lookup below.
            if(this.deviceBrick!= null)
            {
                this.systemDeviceBrick = this.deviceBrick.GetRootDevice() as SystemDeviceBrick;
            }
            
            if ((this.deviceBrick != null) && (this.deviceBrick.Kernel != null) && (this.deviceBrick.Kernel.ElementsProvider != null))
            {
                this.functionManager = this.deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(this.deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }
        #endregion

        #region functions

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <returns> returns true if the execution succeeded; false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            bool isExcecuted = true;
            try
            {
                if (this.systemDeviceBrick != null && this.systemDeviceBrick.ExtraDataParametersManager != null)
                {
                    systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED");
                    bool? avatarConfigured = systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") is ParametersManager.Valorizations.Attributes.IAttribute avatarConfiguredAttribute ? avatarConfiguredAttribute.AsBoolean() : (bool?)null;
                    // Only an explicit false blocks generation; a missing attribute gives null and
                    // the context file is still created.
                    if (avatarConfigured == false)
                    {
                        this.functionManager.DisplayMessageDialogBox(
                                new MsgConf()
                                {
                                    title = "Context File",
                                    iconType = MsgIco.Error,
                                    buttonsList = MsgStyle.BtOK
                                },
                                new List<string>() { "Can not create context file in current state.", "Configure Island or Avatars before generating the context file." });
                        // The refusal counts as a successful run, and nothing on disk is touched.
                        return true;
                    }

                }
                string pathToSave;
                // The resulting folder is <desktop>\ContextFiles\Active.
                pathToSave = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                pathToSave = Path.Combine(pathToSave, "ContextFiles");
                pathToSave = Path.Combine(pathToSave, "Active");

                // The whole folder, including files from an earlier run, is removed so the new
                // output does not mix with stale content; if it cannot be deleted, for example
                // because a file in it is open, the run stops with an error dialog and returns
                // false.
                if (Directory.Exists(pathToSave))
                {
                    try
                    {
                        Directory.Delete(pathToSave, true);
                    }
                    catch (Exception exception)
                    {
                        this.functionManager?.DisplayMessageDialogBox(
                             new MsgConf(MsgIco.Error, MsgStyle.BtOK, MsgBt.none, "Context File"),
                             new List<string> { $"Error occurred during Context file generation. Error={exception.Message}" });
                        

                        return false;
                    }
                }

                // Covers both the first run, when the folder never existed, and the folder that
                // was just deleted.
                if (!Directory.Exists(pathToSave))
                {
                    Directory.CreateDirectory(pathToSave);
                }

                ContextFileHelper contextFileHelper = new ContextFileHelper(this.kernel);
                // Null data skips both the extraction and blacklist.zip, but the topology and
                // predictive alarm files are still written.
                byte[] data = contextFileHelper.GetDataForDownload();

                if (data != null)
                {
                   using (MemoryStream ms = new MemoryStream(data))
                    {
                        using (ZipFile zip1 = ZipFile.Read(ms))
                        {
                            // The download is read as a zip archive from memory; OverwriteSilently
                            // replaces an existing file of the same name instead of raising an
                            // error.
                            zip1.ExtractAll(pathToSave, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }

                    // The raw archive bytes are also kept next to the extracted files as
                    // blacklist.zip.
                    File.WriteAllBytes(Path.Combine(pathToSave, "blacklist.zip"), data);

                   
                }

                // The topology bytes arrive through the out parameter; a null buffer means no
                // topology.xml is written.
                contextFileHelper.BuildTopologyFileHash(out byte[] topologyFileLibrary);
                if (topologyFileLibrary != null)
                {
                    File.WriteAllBytes(Path.Combine(pathToSave, "topology.xml"), topologyFileLibrary);
                }

                PredictiveAlarmsFileHelper predictiveAlarmsFileHelper = new PredictiveAlarmsFileHelper(this.kernel);
                string strPredAlarmsLibrary = predictiveAlarmsFileHelper.CreatePredictiveAlarmsFile();
                File.WriteAllText(Path.Combine(pathToSave, "PredictiveAlarmsFile.xml"), strPredAlarmsLibrary);

                this.functionManager?.DisplayMessageDialogBox(
                    new MsgConf(MsgIco.info, MsgStyle.BtOK, MsgBt.none, "Context File"), new List<string> { $"Context file created @ {pathToSave}" });
            }
            catch (Exception exception)
            {
                // Any other failure, such as a failed folder creation or file write, is shown
                // here; files already written stay in the folder.
                this.functionManager?.DisplayMessageDialogBox(
                    new MsgConf(MsgIco.Error, MsgStyle.BtOK, MsgBt.none, "Context File"),
                    new List<string>
                        {$"Error occurred during Context file generation. Error={exception.Message}"});
            }

            return isExcecuted;
        }
        #endregion
    }
}
