/*
 * Answers the "OPTIONAL_DEVICE_CHARCTERISTIC" info request by finding the avatar device whose slot
 * id equals the CLIENT_OWNER_ID property, loading that slot's parameter model and packing its
 * "DeviceModule" configuration and group into one DeviceModule entry. Other info ids go to the
 * base presenter. While building, the presenter subscribes to the DevicePosition attribute, so
 * later position changes are pushed to the HMI as UPDATE_POSITION messages. ReleasePresenter and
 * UnlinkDeviceParameters detach that handler. An exception during the build is traced, and
 * whatever characteristics exist at that point are returned.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
    public class AnalogIoBusinessPresenter : DtmCommonBusinessPresenter
    {
        private const string DevicePosition = "DevicePosition";
        /// <summary>
        /// Set by ProcessCharacteristics and kept so the handler can be detached later; null until
        /// characteristics are built or when the configuration has no DevicePosition attribute.
        /// </summary>
        IAttribute devicePositionAtb;

        public override bool ReleasePresenter()
        {
            // Detach the handler before base release so the attribute stops calling into this
            // presenter.
            if (devicePositionAtb != null)
                devicePositionAtb.ValueChanged -= OnDevicePositionValueChanged;

            return base.ReleasePresenter();
        }

        protected override void UnlinkDeviceParameters()
        {
            if (devicePositionAtb != null)
                devicePositionAtb.ValueChanged -= OnDevicePositionValueChanged;

            base.UnlinkDeviceParameters();
        }

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            // The match is exact and case-sensitive; any other id falls through to the base
            // handling.
            if ("OPTIONAL_DEVICE_CHARCTERISTIC".Equals(infoId))
            {
                return new GetInfoRsp(panelId) { Value = BuildOptionalDeviceCharacteristcs() };
            }
            else
            {
                return base.GetInfoIdValue(infoId);
            }
        }

        private Characteristics BuildOptionalDeviceCharacteristcs()
        {
            Characteristics characteristics = new Characteristics();
            try
            {
                string paramModelPath;
                // If the property is missing or not a string, this is null. A device with a null
                // SlotId would then match, but the emptiness check below skips it.
                string propertyValue = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                AvatarDevice avtDevice = null;
                if(AvatarTopology != null)
                {
                    // The search stops at the first match, scanning avatars in order and then each
                    // avatar's devices.
                    foreach (AvatarInfo avatar in AvatarTopology.Avatars)
                    {
                        foreach (AvatarDevice rioAvt in avatar.Devices)

                        {
                            if (string.Equals(rioAvt.SlotId, propertyValue))
                            {
                                avtDevice = rioAvt;
                                break;
                            }

                        }
                        if (avtDevice != null)
                            break;
                    }
                }
                
                if(avtDevice != null && !string.IsNullOrEmpty(avtDevice.SlotId))
                {
                    // The slot id fills the inherited PARAMETER_BRICK_PATH format, locating that
                    // device's parameter brick.
                    paramModelPath = string.Format(PARAMETER_BRICK_PATH, avtDevice.SlotId);
                    ParametersManagerBrick paramManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramModelPath);
                    // If no brick exists at that path, the characteristics are returned without
                    // device module info.
                    if(paramManagerBrick != null)
                    {
                        IModel paramModel = paramManagerBrick.GetModel(DeviceParameters);
                        IGroup characterGroup = paramModel.GetGroup("DeviceModule");
                        IConfiguration characterConfig = paramModel.GetConfiguration("DeviceModule");
                        ProcessCharacteristics(characterConfig, characterGroup, characteristics, avtDevice.SlotId);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is logged, and the caller still gets the characteristics
                // object.
                Trace.WriteLine(e.StackTrace);
            }

            return characteristics;
        }


        private void ProcessCharacteristics(IConfiguration charactersticsConfig, IGroup charactersticsGroup,
            Characteristics characteristics, string slotId)
        {
            List<DeviceModule> deviceInfoList = new List<DeviceModule>();
            string devicePosition = string.Empty;
            string moduleImagePath = string.Empty;

            // Attaching the handler here means position updates reach the HMI only after the first
            // build.
            devicePositionAtb = charactersticsConfig.GetAttribute(DevicePosition);
            if (devicePositionAtb != null)
            {
                devicePosition = devicePositionAtb.AsString();
                devicePositionAtb.ValueChanged += OnDevicePositionValueChanged;
            }

            // The two strings are joined with no separator inserted, so the folder path or the
            // attribute value must supply one.
            IExtendedAttribute imagePath = charactersticsConfig.GetAttribute(ImageFilePath);
            //Image file path name = bitmaps folder path + image file
            moduleImagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath.AsString();

            int pos = 0;

            IList<IParameter> extensionBusParams = charactersticsGroup?.GetParameters();

            // An empty or non-numeric position becomes 0. For example, "3" gives 3 and "" gives 0.
            DeviceModule deviceInfo = new DeviceModule
            {
                ModuleImagePath = moduleImagePath,
                ModulePosition = int.TryParse(devicePosition, out pos) ? pos : 0,
                PmID = charactersticsGroup.PMId,
                ParameterControlInfos = GetParameterControlInfo(extensionBusParams),
                ModuleName = "DeviceModuleOptional",
                SlotId = slotId
            };
            deviceInfoList.Add(deviceInfo);

            // The result always holds exactly one entry, and it replaces any earlier
            // DeviceModuleInfo list.
            characteristics.DeviceModuleInfo = new List<DeviceModule>(deviceInfoList);
        }

        private void OnDevicePositionValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // The HMI receives the attribute's PMId together with its new value as a string.
                SendInfoToHmi("UPDATE_POSITION", new object[] { attribute.PMId, attribute.AsString() });
            }
        }
    }
}
