/*
 * Answers HMI requests for the characteristics of one SIM module. A SetInfoRqst "PANEL_INFO"
 * stores the slot id of the opened panel. A later GetInfoRqst "SIM_CHARCTERISTIC" finds that slot
 * among the safety groups of the AvatarTopology, takes the module's SIMID, loads that SIM's
 * parameter brick and builds one DeviceModule from its "DeviceModule" group and configuration.
 * While characteristics are built, the device position attribute is watched and each change is
 * pushed to the HMI as "UPDATE_POSITION" until ReleasePresenter detaches the handler. All other
 * requests and info ids are passed to the base presenter.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System.Collections.Generic;
using System.Diagnostics;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
    public class SIMCharBusinessPresenter : DtmCommonBusinessPresenter
    {
        private const string Parameter = "Parameter";
        private const string Panel = "Panel";
        private const string DataSourceType = "DataSourceType";
        private const string PanelId = "PanelId";
        private const string AvatarModules = "AvatarModules";
        private const string AvatarPosition = "AvatarPosition";
        private const string DevicePosition = "DevicePosition";
        private const string DeviceCount = "DeviceCount";
        /// <summary>
        /// Set when a safety module's SlotId matches panelInfo. It is not reset when a build
        /// starts, so a build whose slot matches nothing reuses the id from the previous match, and
        /// it stays empty only until the first match.
        /// </summary>
        private string SIM_PMID = string.Empty;
        private const string LinkedSimId = "linkedSimID";
        /// <summary>
        /// Kept so ReleasePresenter can detach the ValueChanged handler that ProcessCharacteristics
        /// attaches.
        /// </summary>
        private IAttribute devicePositionAtb;
        /// <summary>
        /// Slot id of the opened SIM panel, stored by PANEL_INFO and compared with each safety
        /// module's SlotId when characteristics are built.
        /// </summary>
        private string panelInfo;

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            return base.GetInfoIdValue(infoId);
        }

        /// <inheritdoc/>
        public override bool ReleasePresenter()
        {
            // Null when no characteristics have been built or the configuration had no
            // DevicePosition attribute. Detaching stops position updates from reaching a released
            // presenter.
            if (devicePositionAtb != null)
            {
                devicePositionAtb.ValueChanged -= OnDevicePositionValueChanged;
            }
            return base.ReleasePresenter();
        }

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response;
            switch (request)
            {
                // PANEL_INFO must arrive before SIM_CHARCTERISTIC, because the characteristics
                // lookup depends on the stored slot id.
                case GetInfoRqst getInfo:
                    switch (getInfo.InfoId)
                    {
                        // when application starts GetInfoRqst(SIM_CHARCTERISTIC) is called to get the Characteristics to be displayed in HMI 
                        case "SIM_CHARCTERISTIC":
                            Characteristics characteristics = BuildSIMCharacteristcs();
                            // The response is tagged with this presenter's own panelId rather than
                            // an id taken from the request.
                            response = new GetInfoRsp(panelId)
                            {
                                Value = characteristics
                            };
                            break;
                        default:
                            response = base.TreatCurrentRequest(request);
                            break;
                    }
                    break;
                case SetInfoRqst setinfo:
                    switch (setinfo.InfoId)
                    {
                        // SIM panel info is received in SetinfoRqst in this case  update the panel info to get Which SIM is opened
                        case "PANEL_INFO":
                            // The "as string" cast yields null for a non-string value, and success
                            // is still reported as true.
                            panelInfo = setinfo.Value as string;
                            response = new SetInfoRsp(setinfo.PanelId)
                            {
                                Success = true
                            };
                            break;
                        default:
                            response = base.TreatCurrentRequest(request);
                            break;

                    }
                    break;
                default:
                    response = base.TreatCurrentRequest(request);
                    break;

            }

            return response;
        }

        private Characteristics BuildSIMCharacteristcs()
        {
            Characteristics characteristics = new Characteristics();
            try
            {
                // get avatarTopology to get sim pm id
                AvatarTopology avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                if (avatarTopology.SafetyTopology.SafeGroupList.Count > 0)
                {
                    foreach (SafetyGroup safetyGroup in avatarTopology.SafetyTopology.SafeGroupList)
                    {
                        // Find which sim from the panelInfo
                        AvatarInfo safeetyModule = safetyGroup.SafetyModules.Find(safeetyModule => safeetyModule.SlotId == panelInfo);
                        // Only the first module whose SlotId equals panelInfo is used. Once its
                        // SIMID is stored, each of the breaks below ends the search, even when the
                        // brick or configuration is missing, and the second stage then resolves
                        // the brick again from the stored id.
                        if (safeetyModule != null)
                        {
                            SIM_PMID = safeetyModule.SIMID;
                            string parameterbrickPath = string.Format(PARAMETER_BRICK_PATH, SIM_PMID);
                            ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterbrickPath);
                            if ( parametersManagerBrick == null )
                                break;
                            IConfiguration deviceModuleConfig = parametersManagerBrick.GetModel(DeviceParameters).GetConfiguration("DeviceModule");

                            if (deviceModuleConfig == null )
                                break ;
                            IAttribute linkedSimAtb = deviceModuleConfig.GetAttribute(LinkedSimId);

                            break;
                        }
                    }
                }

                // if sim pm id is not null then populate SIM press characteristics to be displayed on HMI 
                if (!string.IsNullOrEmpty(SIM_PMID))
                {
                    // PARAMETER_BRICK_PATH is formatted with the SIM id. If the brick or its
                    // DeviceParameters model is missing, DeviceModuleInfo is left unset on the
                    // returned object.
                    string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, SIM_PMID);

                    ParametersManagerBrick  parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                    if ( parametersManagerBrick != null)
                    {
                        IModel deviceModel = parametersManagerBrick.GetModel(DeviceParameters);
                        if ( deviceModel != null)
                        {
                            // The group and the configuration share the name "DeviceModule". The
                            // group supplies the parameter list, and the configuration supplies
                            // the position and image path attributes.
                            IGroup charactersticsGroup = deviceModel.GetGroup("DeviceModule");
                            IConfiguration charactersticsConfig = deviceModel.GetConfiguration("DeviceModule");
                            //call ProcessCharacteristics passing attribute values in parameter group and attribute group to populate the characteristics
                            ProcessCharacteristics(charactersticsConfig, charactersticsGroup, characteristics);

                        }
                    }

                   
                }
            }

            catch (System.Exception ex)
            {
                // Any exception is only traced. The caller still receives the Characteristics
                // object as far as it was filled, which can be empty.
                Trace.WriteLine(ex.StackTrace);
            }


            return characteristics;
        }
        private void ProcessCharacteristics(IConfiguration charactersticsConfig,IGroup charactersticsGroup,Characteristics characteristics)
        {
            List<DeviceModule> deviceModuleInfo = new List<DeviceModule>();
            string devicePosition = string.Empty;
            string imagePath = string.Empty;
            // The attribute replaces the stored one and gets a handler. The string read here is
            // the initial position, and later values reach the HMI through
            // OnDevicePositionValueChanged instead of a rebuild.
            devicePositionAtb = charactersticsConfig.GetAttribute(DevicePosition);
            if ( devicePositionAtb != null)
            {
                devicePosition = devicePositionAtb.AsString(); 
                devicePositionAtb.ValueChanged += OnDevicePositionValueChanged;
            }

            IExtendedAttribute imagePathAtb = charactersticsConfig.GetAttribute(ImageFilePath);
            // The folder and the attribute value are joined with no separator added, so "X/" plus
            // "sim.png" gives "X/sim.png". The attribute value or the folder must therefore carry
            // any separator that is needed.
            imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePathAtb.AsString();
           
            int position = 0;
            // The null-conditional call leaves parameterList null when the group is null.
            IList<IParameter> parameterList = charactersticsGroup?.GetParameters();
            DeviceModule moduleCharacteristics = new DeviceModule
            {
                ModuleImagePath = imagePath,
                ModulePosition = int.TryParse(devicePosition, out position) ? position : 0,
                PmID = charactersticsGroup.PMId,
                ParameterControlInfos = GetParameterControlInfo(parameterList),
                ModuleName = "DeviceModuleSIM"
            };
            // Each call builds exactly one module named "DeviceModuleSIM".
            deviceModuleInfo.Add(moduleCharacteristics);
            // A new list replaces any DeviceModuleInfo already set on the target object.
            characteristics.DeviceModuleInfo = new List<DeviceModule>(deviceModuleInfo);
        }
        private void LinkedSIMId_ValueChanged(object sender, IAttribute attribute)
        {
            Characteristics characteristics = new Characteristics();
            ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(attribute.PMId);

            if (parametersManagerBrick != null)
            {
                IModel deviceModel = parametersManagerBrick.GetModel(DeviceParameters);
                if ( deviceModel != null)
                {
                    IGroup charactersticsGroup = deviceModel.GetGroup(AvatarModules);
                    IConfiguration charactersticsConfig = deviceModel.GetConfiguration(AvatarModules);
                    //call ProcessCharacteristics passing attribute values in parameter group and attribute group to populate the characteristics
                    ProcessCharacteristics(charactersticsConfig, charactersticsGroup,characteristics);
                }
                // if any device module characteristics found then send the characteristics to HMI to refresh
                if (characteristics.DeviceModuleInfo != null)
                {
                    // send the updated characteristics to HMI
                    SendInfoToHmi("UPDATE_Charachteristic", characteristics);
                }
            }
        }

        /// <summary>
        /// Sends the changed attribute's PMId and string value so the HMI can reposition that
        /// module. A null attribute is ignored.
        /// </summary>
        private void OnDevicePositionValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                SendInfoToHmi("UPDATE_POSITION", attribute.PMId, attribute.AsString());
            }
        }
    }
}
