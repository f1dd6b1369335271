/*
 * Serves the device diagnostic panels. Each info request resolves the device's parameter model
 * from the panel's CLIENT_OWNER_ID through the kernel's ParametersManagerBrick, picks the drive or
 * generic device module group, and packs the matching subgroup's parameters into a diagnostic
 * object for the HMI. Initialize subscribes to an upstream voltage presence source (D858, or D1023
 * when D858 is absent) and mirrors it into D_UpstreamVoltage; it also subscribes to D395 to push
 * test command status. A DEVICE_INFORMATION request subscribes to the D11 and D498 name attributes
 * and records the status group id that name updates are sent to. UnlinkDeviceParameters detaches
 * these handlers.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonPresenter.Properties;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Model;

#endregion

namespace DtmCommonPresenter.Diagnostics
{
    public class DeviceInfoPresenter : DtmCommonBusinessPresenter
    {
        #region Private fields

        /// <summary>
        /// Path into the system device's extra-data parameters; it is resolved once in
        /// InitializePresenter and written by the SetActiveFunction request.
        /// </summary>
        private const string ActiveFunctionAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";
        /// <summary>
        /// D858 presence flag; when found, each change is mirrored into upStreamVoltageAttr as "1"
        /// or "0".
        /// </summary>
        private IAttribute upStreamVoltagePresenceAttr;
        private IAttribute upStreamVoltageAttr;
        private IAttribute testCmdStsAttr;
        /// <summary>
        /// This field and comRefAttr are bound to D498 and D11 in UpdateHeaderInfo, and both must
        /// be present for a device name to be built.
        /// </summary>
        private IAttribute nameTagAttr;
        private IAttribute comRefAttr;
        private IAttribute activeFunctionAttr;
        /// <summary>
        /// Id of the subgroup whose Id contains "Status", recorded by
        /// GetDeviceDiagnosticInformation. It stays null until a DEVICE_INFORMATION request is
        /// handled and is the target id for device name pushes.
        /// </summary>
        private string statusGroupId;
        /// <summary>
        /// D1023 fallback, looked up only when D858 is not in the model. Its value "2" maps to
        /// upstream voltage "1" and anything else maps to "0".
        /// </summary>
        private IAttribute upStreamVoltagePresenceAttr2;

        #endregion

        #region Overrides methods

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool ret = false;

            // A throwing base initialization returns false before any subscription is made. A base
            // that returns false without throwing still gets the subscriptions below, and that
            // false is passed back.
            try
            {
                ret = base.Initialize(controlsInfo);
            }
            catch (Exception)
            {
                return false;
            }

            //Listen Upstream Voltage Presence Attribute
            IModel deviceModel = null;
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            // Without a client owner id no model is fetched, so none of the attributes below are
            // looked up or subscribed.
            if (!string.IsNullOrEmpty(clientOwnerId))
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                deviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath).GetModel(DeviceParameters);
            }

            if (deviceModel != null)
            {
                upStreamVoltagePresenceAttr = deviceModel.GetChild("CFG#STATUS|PRM#D858|ATB#Value") as IAttribute;

                if (upStreamVoltagePresenceAttr == null)
                {
                    //Tentative de récupération du paramètre D1023
                    upStreamVoltagePresenceAttr2 = deviceModel.GetChild("CFG#DIAGNOSTIC|PRM#D1023|ATB#Value") as IAttribute;
                }
                // The upstream voltage and D395 lookups are made whichever presence source was
                // found. If D_UpstreamVoltage is missing, both presence handlers do nothing.
                upStreamVoltageAttr = deviceModel.GetChild("CFG#STATUS|PRM#D_UpstreamVoltage|ATB#Value") as IAttribute;
                testCmdStsAttr = deviceModel.GetChild("CFG#STATUS|PRM#D395|ATB#Value") as IAttribute;
            }
            if (upStreamVoltagePresenceAttr != null)
            {
                upStreamVoltagePresenceAttr.ValueChanged += UpStreamVoltagePresenceAttr_ValueChanged;
            }
            if (upStreamVoltagePresenceAttr2 != null)
            {
                upStreamVoltagePresenceAttr2.ValueChanged += UpStreamVoltagePresenceAttr2_ValueChanged;
                // Unlike the D858 path, the D1023 handler is also run once now, so upstream
                // voltage reflects the current D1023 value without waiting for a change.
                UpStreamVoltagePresenceAttr2_ValueChanged(this, upStreamVoltagePresenceAttr2);
            }

            if (testCmdStsAttr != null)
            {
                testCmdStsAttr.ValueChanged += TestCmdStsAttr_ValueChanged;
            }

            return ret;
        }

        public override bool InitializePresenter(string id)
        {
            // The base runs first. activeFunctionAttr ends up null when systemDevice or its
            // ExtraDataParametersManager is null, and SetActiveFunction then falls through to the
            // base.
            bool ret = base.InitializePresenter(id);
            // Wait element initialization completed before gathering it
            activeFunctionAttr = (systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveFunctionAttrPath)
                );

            return ret;
        }

        /// <summary>
        /// Method allowing the presenter to treat a request message.
        /// </summary>
        /// <param name="request">The request to treat.</param>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage ret = null;

            if (request is GetInfoRqst getInfoRqst)
            {
                string info = getInfoRqst.InfoId;

                // Each known InfoId is answered with a GetInfoRsp for this panel. The status,
                // identification and asset getters return null when the device model cannot be
                // resolved, so the response then carries a null Value; unknown ids go to the base.
                switch (info)
                {
                    case "DEVICE_INFORMATION":
                        DiagInfo deviceDiagnosticInformation = GetDeviceDiagnosticInformation();
                        ret = new GetInfoRsp(panelId) { Value = deviceDiagnosticInformation };
                        break;

                    case "GET_STATUS_INFO":
                        DiagDeviceStatus deviceStatus = GetDeviceStatus();
                        ret = new GetInfoRsp(panelId) { Value = deviceStatus };
                        break;

                    case "GET_IDENTIFICATION_INFO":
                        DiagDeviceIdentification deviceIdentificationInfo = GetDeviceIdentificationInfo();
                        ret = new GetInfoRsp(panelId) { Value = deviceIdentificationInfo };
                        break;

                    case "GET_ASSET_DATA":
                        DiagDeviceAsset deviceAssetData = GetDeviceAssetData();
                        ret = new GetInfoRsp(panelId) { Value = deviceAssetData };
                        break;

                    case "TestCommandStatus":
                        // Value is null when D395 was not found during Initialize.
                        ret = new GetInfoRsp(panelId) { Value = testCmdStsAttr?.AsBoolean() };
                        break;

                    default:
                        ret = base.TreatCurrentRequest(request);
                        break;
                }

            }
            else
            {
                ret = base.TreatCurrentRequest(request);
            }
            return ret;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Detaches each handler this presenter added, each guarded because the attribute may
            // never have been found, before the base unlinks its own parameters.
            if (nameTagAttr != null)
            {
                nameTagAttr.ValueChanged -= OnDeviceNameChanged;
            }
            if (comRefAttr != null)
            {
                comRefAttr.ValueChanged -= OnDeviceNameChanged;
            }

            if (upStreamVoltagePresenceAttr != null)
            {
                upStreamVoltagePresenceAttr.ValueChanged -= UpStreamVoltagePresenceAttr_ValueChanged;
            }

            if (upStreamVoltagePresenceAttr2 != null)
            {
                upStreamVoltagePresenceAttr2.ValueChanged -= UpStreamVoltagePresenceAttr2_ValueChanged;
            }

            if (testCmdStsAttr != null)
            {
                testCmdStsAttr.ValueChanged -= TestCmdStsAttr_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage ret = null;
            // A handled SetActiveFunction forces the new value into the attribute and returns a
            // null response. Without the attribute, the request goes to the base like any other
            // id.
            if ("SetActiveFunction".Equals(infoId) && activeFunctionAttr != null)
            {
                activeFunctionAttr.ChangeFrom(this, newValue, forceChange: true);
            }
            else
            {
                ret = base.SetInfoIdValue(infoId, newValue);
            }

            return ret;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get device status diag data
        /// </summary>
        private DiagDeviceStatus GetDeviceStatus()
        {
            DiagDeviceStatus deviceStatus = null;
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            // Only the "DEV#Drive" owner uses the avatar module group; every other owner id, a
            // null one included, selects "Diagnostics.DeviceModule". The three getters below
            // repeat the same choice.
            string groupId = "Diagnostics.AvatarModules.DeviceModule1";
            if (!"DEV#Drive".Equals(clientOwnerId))
            {
                groupId = "Diagnostics.DeviceModule";
            }


            // A missing owner id, kernel, brick or model leaves the result null. A missing group
            // is passed on as null and yields an empty status object instead.
            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(groupId) && kernel != null)
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    IModel deviceModel = parameterBrick.GetModel(DeviceParameters);
                    if (deviceModel != null)
                    {
                        IGroup group = deviceModel.GetGroup(groupId);
                        deviceStatus = GetDiagDeviceStatus(deviceModel, group);
                    }
                }
            }

            return deviceStatus;
        }

        /// <summary>
        /// Get device identification info
        /// </summary>
        private DiagDeviceIdentification GetDeviceIdentificationInfo()
        {
            DiagDeviceIdentification diagDeviceIdentification = null;
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            string groupId = "Diagnostics.AvatarModules.DeviceModule1";
            if (!"DEV#Drive".Equals(clientOwnerId))
            {
                groupId = "Diagnostics.DeviceModule";
            }


            // Same resolution chain as GetDeviceStatus, ending in the identification subgroup.
            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(groupId) && kernel != null)
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    IModel deviceModel = parameterBrick.GetModel(DeviceParameters);
                    if (deviceModel != null)
                    {
                        IGroup group = deviceModel.GetGroup(groupId);
                        diagDeviceIdentification = GetDiagIdentification(deviceModel, group);
                    }
                }
            }

            return diagDeviceIdentification;
        }

        /// <summary>
        /// Get device asset data
        /// </summary>
        private DiagDeviceAsset GetDeviceAssetData()
        {
            DiagDeviceAsset diagDeviceAsset = null;
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            string groupId = "Diagnostics.AvatarModules.DeviceModule1";
            if (!"DEV#Drive".Equals(clientOwnerId))
            {
                groupId = "Diagnostics.DeviceModule";
            }


            // Same resolution chain again, ending in the asset data subgroup.
            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(groupId) && kernel != null)
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    IModel deviceModel = parameterBrick.GetModel(DeviceParameters);
                    if (deviceModel != null)
                    {
                        IGroup group = deviceModel.GetGroup(groupId);
                        diagDeviceAsset = GetDiagDeviceAssetData(deviceModel, group);
                    }
                }
            }

            return diagDeviceAsset;
        }

        /// <summary>
        /// Retrieves diagnostic information
        /// </summary>
        /// <returns>Diagnostic information</returns>
        private DiagInfo GetDeviceDiagnosticInformation()
        {
            List<DiagGroupInfo> diagGroupInfoList = new List<DiagGroupInfo>();
            // The result is never null: when nothing resolves it carries an empty group list and
            // no name.
            var diagDeviceInfo = new DiagInfo();

            // get common client owner id from panel properties
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            string groupId = "Diagnostics.AvatarModules.DeviceModule1";
            if (!"DEV#Drive".Equals(clientOwnerId))
            {
                groupId = "Diagnostics.DeviceModule";
            }


            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(groupId) && kernel != null)
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    IModel deviceModel = parameterBrick.GetModel(DeviceParameters);
                    if (deviceModel != null)
                    {
                        IGroup group = deviceModel.GetGroup(groupId);

                        //Extract name and reference from the current configuration
                        if ("DEV#Drive".Equals(clientOwnerId))
                        {
                            UpdateHeaderInfo(diagDeviceInfo, deviceModel, "AvatarModules.DeviceModule1");
                        }
                        else
                        {
                            UpdateHeaderInfo(diagDeviceInfo, deviceModel, "DeviceModule");
                        }

                        // A missing group gives an empty loop rather than an exception.
                        foreach (IGroup subgroup in group?.GetSubgroups() ?? Enumerable.Empty<IGroup>())
                        {
                            var diagGroupInfo = new DiagGroupInfo
                            {
                                PanelId = subgroup.GetAttribute("PanelId")?.AsString(),
                                Id = subgroup.Id,
                                Name = subgroup.GetAttribute("GroupName")?.AsString()
                            };
                            diagGroupInfoList.Add(diagGroupInfo);
                            // The status subgroup is shown under the device name instead of its
                            // GroupName, and its id is kept for later name pushes. If several ids
                            // contain "Status", the last one wins.
                            if (subgroup.Id.Contains("Status"))
                            {
                                statusGroupId = diagGroupInfo.Id;
                                diagGroupInfo.Name = diagDeviceInfo.Name;
                            }
                        }
                    }
                }
            }

            diagDeviceInfo.DiagGroupInfoList = diagGroupInfoList;
            return diagDeviceInfo;
        }

        /// <summary>
        /// Resolves the D11 and D498 Value attributes from the given group, subscribes both to
        /// OnDeviceNameChanged and sets the header name. A missing group leaves both fields null,
        /// so the name is empty.
        /// </summary>
        private void UpdateHeaderInfo(DiagInfo diagDeviceInfo, IModel deviceModel, string groupId)
        {
            if (deviceModel != null)
            {
                IGroup group = deviceModel.GetGroup(groupId);
                comRefAttr = group?.GetParameter("D11")?.GetAttribute("Value");
                if (comRefAttr != null)
                {
                    comRefAttr.ValueChanged += OnDeviceNameChanged;
                }

                nameTagAttr = group?.GetParameter("D498")?.GetAttribute("Value");
                if (nameTagAttr != null)
                {
                    nameTagAttr.ValueChanged += OnDeviceNameChanged;
                }

                diagDeviceInfo.Name = GetDeviceName();
            }
        }

        private string GetDeviceName()
        {
            string ret = string.Empty;
            // D11's value is used as a resource key for a localized label, and D498's value is
            // inserted as is. For example, D11 holding key K and D498 holding "Pump 1" give
            // Title_DeviceStatus formatted with the string stored under K and "Pump 1". The result
            // is empty when either attribute is missing.
            if (comRefAttr != null && nameTagAttr != null)
            {
                ret = string.Format(Resources.Title_DeviceStatus, Resources.ResourceManager.GetString(comRefAttr.AsString()), nameTagAttr.AsString());
            }
            return ret;
        }

        private void OnDeviceNameChanged(Object sender, IAttribute attribute)
        {
            // Shared by D11 and D498, so a change to either rebuilds the whole name and sends it
            // under statusGroupId.
            SendInfoToHmi(statusGroupId, GetDeviceName());
        }


        /// <summary>
        /// Get diag device status
        /// </summary>
        /// <param name="deviceModel">Current parameters model</param>
        /// <param name="group">Parameters group</param>
        /// <returns>Device status </returns>
        private DiagDeviceStatus GetDiagDeviceStatus(IModel deviceModel, IGroup group)
        {
            DiagDeviceStatus diagDeviceStatus = new DiagDeviceStatus();
            if (deviceModel != null && group != null)
            {
                // The subgroup id is the parent id plus ".Status", for example
                // "Diagnostics.DeviceModule.Status".
                string subGroupId = group.Id + "." + "Status";
                var subgroup = group.GetSubgroup(subGroupId);

                if (subgroup != null)
                {
                    diagDeviceStatus.PanelId = subgroup.GetAttribute("PanelId")?.AsString();
                    var parameters = subgroup.GetParameters();
                    foreach (IParameter param in parameters)
                    {
                        // The control type comes from the data type of each parameter's Value
                        // attribute, and FullPath joins PMId and Path with "|".
                        ValueControlType controlTypeEnum = GetValueControlType(param.GetAttribute("Value").DataType);
                        var parameterController = new ParameterControlInfo
                        {
                            ParameterCode = param.Id,
                            FullPath = param.PMId + "|" + param.Path,
                            ValueControlType = controlTypeEnum
                        };
                        // Unlike identification and asset data, which use GetParameterControlInfo,
                        // status appends entries to the object's existing ParameterControlInfos
                        // list.
                        diagDeviceStatus.ParameterControlInfos.Add(parameterController);
                    }
                }
            }

            // Never null; PanelId stays unset and the list stays empty when the group or subgroup
            // is missing.
            return diagDeviceStatus;
        }

        /// <summary>
        /// Get diag device identification attributes
        /// </summary>
        /// <param name="deviceModel">Current parameters model</param>
        /// <param name="group">Parameters group</param>
        /// <returns>Device identification</returns>
        private DiagDeviceIdentification GetDiagIdentification(IModel deviceModel, IGroup group)
        {
            DiagDeviceIdentification diagDeviceIdentification = new DiagDeviceIdentification();
            if (deviceModel != null && group != null)
            {
                // For the drive this is "Diagnostics.AvatarModules.DeviceModule1.Identification".
                string subGroupId = group.Id + "." + "Identification";
                var subgroup = group.GetSubgroup(subGroupId);

                if (subgroup != null)
                {
                    diagDeviceIdentification.PanelId = subgroup.GetAttribute("PanelId")?.AsString();
                    diagDeviceIdentification.ParameterControlInfos = GetParameterControlInfo(subgroup.GetParameters());
                }
            }

            return diagDeviceIdentification;
        }

        /// <summary>
        /// Get device asset data
        /// </summary>
        /// <param name="deviceModel">Current parameters model</param>
        /// <param name="group">Parameters group</param>
        /// <returns>Device asset data</returns>
        private DiagDeviceAsset GetDiagDeviceAssetData(IModel deviceModel, IGroup group)
        {
            // Same pattern with the ".AssetData" subgroup; a missing group or subgroup returns an
            // empty object with no PanelId.
            DiagDeviceAsset diagDeviceAsset = new DiagDeviceAsset();
            if (deviceModel != null && group != null)
            {
                string subGroupId = group.Id + "." + "AssetData";
                var subgroup = group.GetSubgroup(subGroupId);

                if (subgroup != null)
                {
                    diagDeviceAsset.PanelId = subgroup.GetAttribute("PanelId")?.AsString();
                    diagDeviceAsset.ParameterControlInfos = GetParameterControlInfo(subgroup.GetParameters());
                }
            }

            return diagDeviceAsset;
        }

        /// <summary>
        /// Send the D395 test command status to the HMI
        /// </summary>
        /// <param name="sender">the sender who raised the message up to the parameter brick</param>
        /// <param name="attribute">D395 attribute</param> 
        private void TestCmdStsAttr_ValueChanged(Object sender, IAttribute attribute)        
        { 
            // Pushes the D395 value as a boolean under the "testCmdSts" id.
            SendInfoToHmi("testCmdSts",attribute.AsBoolean() ); 
        }

        /// <summary>
        /// Check the validity of the D858 presence
        /// </summary>
        /// <param name="sender">the sender who raised the message up to the parameter brick</param>
        /// <param name="attribute">D858 attribute</param>
        private void UpStreamVoltagePresenceAttr_ValueChanged(Object sender, IAttribute attribute)
        {
            // true writes "1" and false writes "0" into D_UpstreamVoltage.
            var d = attribute.AsBoolean();
            if (upStreamVoltageAttr != null)
            {
                upStreamVoltageAttr.ChangeFrom(this, (d) ? "1" : "0", forceChange: true);
            }
        }

        /// <summary>
        /// Check the validity of the upstream voltage presence from D1023
        /// </summary>
        /// <param name="sender">the sender who raised the message up to the parameter brick</param>
        /// <param name="attribute">D1023 attribute</param>
        private void UpStreamVoltagePresenceAttr2_ValueChanged(Object sender, IAttribute attribute)
        {
            var d = attribute.AsObject().ToString();
            if (upStreamVoltageAttr != null)
            {
                // Only "2" yields "1"; "4" and every other value yield "0". For example, D1023 at
                // "4" sets upstream voltage to "0", and D1023 at "2" sets it to "1".
                upStreamVoltageAttr.ChangeFrom(this, ("2".Equals(d)) ? "1" : ("4".Equals(d)) ? "0" : "0", forceChange: true);
            }
        }
        #endregion
    }
}
