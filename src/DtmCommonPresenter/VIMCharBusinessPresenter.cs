/*
 * Answers the HMI's VIM_CHARCTERISTIC request with the characteristics of the device module in a
 * parameter model at a fixed element path. Every other request goes to the base presenter. The
 * model's DeviceModule group and configuration become one DeviceModule entry carrying the image
 * path, position, model id and parameter controls. Building the entry subscribes to its
 * DevicePosition attribute, so later position changes are sent to the HMI as UPDATE_POSITION.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;
using ParametersManager.Valorizations.Attributes;

namespace DtmCommonPresenter
{
    public class VIMCharBusinessPresenter : DtmCommonBusinessPresenter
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
        /// Only a GetInfoRqst with VIM_CHARCTERISTIC is handled here. SetInfoRqst and all other ids
        /// fall through to the base presenter.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {

            UiResponseMessage response;
            switch (request)
            {
                case GetInfoRqst getInfo:
                    switch (getInfo.InfoId)
                    {
                        // when application starts GetInfoRqst(VIM_CHARCTERISTIC) is called to get the Characteristics to be displayed in HMI 
                        case "VIM_CHARCTERISTIC":
                            Characteristics characteristics = BuildVIMCharacteristcs();
                            // The characteristics are sent even when empty, that is, when the
                            // brick or its model is missing.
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

                default:
                    response = base.TreatCurrentRequest(request);
                    break;
            }

            return response;
        }

        /// <summary>
        /// The model path is fixed, so no panel information is needed before this request. Nothing
        /// here catches exceptions, so a failure in ProcessCharacteristics reaches the caller.
        /// </summary>
        private Characteristics BuildVIMCharacteristcs()
        {
            Characteristics characteristics = new Characteristics();
            // The model is always looked up at this fixed element path.
            string parameterBrickPath = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";

            ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
            
            if (parametersManagerBrick != null)
            {
                IModel deviceModel = parametersManagerBrick.GetModel(DeviceParameters);
                if ( deviceModel != null)
                {
                    // get Attribute and parameter group from the parameter model
                    IGroup charactersticsGroup = deviceModel.GetGroup("DeviceModule");
                    IConfiguration charactersticsConfig = deviceModel.GetConfiguration("DeviceModule");
                    //call ProcessCharacteristics passing attribute values in parameter group and attribute group to populate the characteristics
                    ProcessCharacteristics(charactersticsConfig,charactersticsGroup, characteristics);
                }

            }
            return characteristics;
        }
        /// <summary>
        /// Builds one DeviceModule and stores it as the only entry of
        /// characteristics.DeviceModuleInfo, replacing any previous list. It needs a non-null
        /// configuration holding an ImageFilePath attribute and a non-null group, whose PMId is
        /// read directly.
        /// </summary>
        private void ProcessCharacteristics(IConfiguration charactersticsConfig, IGroup charactersticsGroup, Characteristics characteristics)
        {
            List<DeviceModule> deviceModuleInfo = new List<DeviceModule>();
            string devicePosition = string.Empty;
            string imagePath = string.Empty;
            // When the configuration has no DevicePosition attribute, no handler is added and the
            // position text stays empty, which later parses to 0.
            IAttribute devicePositionAtb = charactersticsConfig.GetAttribute(DevicePosition);
            if (devicePositionAtb != null)
            {
                devicePosition = devicePositionAtb.AsString(); 
                devicePositionAtb.ValueChanged += OnDevicePositionValueChanged;
            }

            IExtendedAttribute imagePathAtb = charactersticsConfig.GetAttribute(ImageFilePath);
            // The attribute value is appended to the kernel's bitmaps folder by plain
            // concatenation, so the attribute holds a path relative to that folder.
            imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePathAtb.AsString();
            int position = 0;
            
            IList<IParameter> parameterList = charactersticsGroup?.GetParameters();
            // ModulePosition comes from the DevicePosition text. For example, "2" gives 2, while
            // empty or non-numeric text gives 0.
            DeviceModule moduleCharacteristics = new DeviceModule
            {
                ModuleImagePath = imagePath,
                ModulePosition = int.TryParse(devicePosition, out position) ? position : 0,
                PmID = charactersticsGroup.PMId,
                ParameterControlInfos = GetParameterControlInfo(parameterList),
                ModuleName = "DeviceModuleVIM"
            };
            deviceModuleInfo.Add(moduleCharacteristics);
            characteristics.DeviceModuleInfo = new List<DeviceModule>(deviceModuleInfo);
        }

        /// <summary>
        /// Sends UPDATE_POSITION with the attribute's PMId and its new value as text. A null
        /// attribute is ignored.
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
