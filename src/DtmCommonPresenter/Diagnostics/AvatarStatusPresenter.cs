/*
 * Builds the diagnostic status shown on an HMI panel from the attributes of the owner's parameter
 * model and pushes the results through SendInfoToHmi. Initialize resolves that model, caches the
 * attributes it reads, subscribes to their ValueChanged events and sends a first voltage-presence,
 * device, line and motor state. The change handlers then recompute and resend the affected
 * message. GetInfoIdValue answers on-demand requests (the avatar diagnostic status with its device
 * list, parameter controls, and the motor overheat and thermal capacity enables) and subscribes
 * more attributes as it goes. The trip, warning, ready, operating and starting flags are reread at
 * the start of each status rebuild, and UnRegisterEvents detaches and empties the collections
 * filled here when the presenter is released or unlinked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DtmCommonPresenter.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Most lookups format PARAMETER_BRICK_PATH with the CLIENT_OWNER_ID property, device-level
    /// lookups use each device's SlotId, and the safe stop lookup uses DEV#Drive. The presenter
    /// keeps a reference to every attribute it subscribes to so that it can later remove the same
    /// handlers.
    /// </summary>
    public class AvatarStatusPresenter
        : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// D82 parameter id
        /// </summary>
        private const string D82 = "D82";

        /// <summary>
        /// D536 parameter id
        /// </summary>
        private const string D536 = "D536";

        /// <summary>
        /// Configuration prefix
        /// </summary>
        private const string configPrefix = "CFG#STATUS|PRM#{0}|ATB#Value";

        /// <summary>
        /// AvatarDevice model reference object.
        /// </summary>
        protected IModel avatarDeviceModel = null;

        /// <summary>
        /// Avatar status object.
        /// </summary>
        private AvatarStatus avatarStatus;

        /// <summary>
        /// MOTOR_OVERHEAT_TRIP_ENABLE parameter reference for reguler motor
        /// </summary>
        private IAttribute motorOverheatTripEnableAttr = null;

        /// <summary>
        /// MOTOR_OVERHEAT_WARN_ENABLE parameter reference for reguler motor
        /// </summary>
        private IAttribute motorOverheatWarningEnableAttr = null;

        /// <summary>
        /// THERMAL_OVERLOAD_TRIP_ENABLE parameter reference for reguler motor
        /// </summary>
        private IAttribute thermalOverloadTripEnableAttr = null;

        /// <summary>
        /// THERMAL_OVERLOAD_WARN_ENABLE parameter reference for reguler motor
        /// </summary>
        private IAttribute thermalOverloadWarningEnableAttr = null;

        /// <summary>
        /// D58 parameter reference.
        /// </summary>
        private IAttribute d58Attr = null;

        /// <summary>
        /// D80 parameter reference.
        /// </summary>
        private IAttribute d80Attr = null;

        /// <summary>
        /// D81 parameter reference.
        /// </summary>
        private IAttribute d81Attr = null;

        /// <summary>
        /// D83 parameter reference.
        /// </summary>
        private IAttribute d83Attr = null;

        /// <summary>
        /// D88 parameter reference.
        /// </summary>
        private IAttribute d88Attr = null;

        /// <summary>
        /// D496 parameter reference.
        /// </summary>
        private IAttribute d496Attr = null;

        /// <summary>
        /// D1008 parameter reference.
        /// </summary>
        private IAttribute d1008Attr = null;

        /// <summary>
        /// Voltage presence attributes mapped by parameter id.
        /// </summary>
        private readonly Dictionary<string, IAttribute> voltagePresencebitMapping = new Dictionary<string, IAttribute>();

        /// <summary>
        /// Device sub level minor faults attributes reference.
        /// </summary>
        private readonly Dictionary<ushort, List<IAttribute>> deviceMinorFaultAttrsMap = new Dictionary<ushort, List<IAttribute>>();

        /// <summary>
        /// Device name tag attribute reference.
        /// </summary>
        private readonly List<IAttribute> nameTagAttrList = new List<IAttribute>();

        /// <summary>
        /// Avatar ids for which voltage presence also depends on D536.
        /// </summary>
        private readonly List<string> voltagePresenceParamAvatarIdMap = new List<string> { "L006", "L007", "L010", "L011", "L012", "L014", "L015", "L016" };

        /// <summary>
        /// High internal temp faults attributes reference
        /// </summary>
        private readonly List<IAttribute> deviceHighTempFaultAttrs = new List<IAttribute>();

        /// <summary>
        /// Line status warning parameters reference
        /// </summary>
        private readonly List<IParameter> warningLineParameters = new List<IParameter>();

        /// <summary>
        /// Line status trip parameters reference
        /// </summary>
        private readonly List<IParameter> tripLineParameters = new List<IParameter>();

        /// <summary>
        /// Motor Status warning parameters reference
        /// </summary>
        private readonly List<IParameter> warningMotorParameters = new List<IParameter>();

        /// <summary>
        /// Motor Status trip parameters reference
        /// </summary>
        private readonly List<IParameter> tripMotorParameters = new List<IParameter>();

        /// <summary>
        /// Line status parameters attributes reference
        /// </summary>
        private readonly List<IAttribute> lineAttributes = new List<IAttribute>();

        /// <summary>
        /// Motor Status parameters attributes reference
        /// </summary>
        private readonly List<IAttribute> motorAttributes = new List<IAttribute>();
        /// <summary>
        /// Cached values of D80, D81, D83, D88 and D496, in that order, written only by
        /// UpdateCommonStatusValues. A missing attribute reads as false. The device, line and motor
        /// summaries all derive Line1 from these five flags.
        /// </summary>
        private bool tripped;
        private bool warning;
        private bool ready;
        private bool operating;
        private bool starting;
        /// <summary>
        /// Filled only by InitializeSafeStopStatus, with the keys "1" to "10". It stays null until
        /// that method runs, and its entries may hold null attributes.
        /// </summary>
        protected Dictionary<string, IAttribute> safeStatusParameterMapping;

        #region IUiPresenter Implementation

        /// <summary>
        /// Initializes the presenter with the specified referenced controls.
        /// </summary>
        /// <param name="controlsInfo">The referenced control information.</param>
        /// <returns>
        /// A flag indicating whether the initialization completed successfully.
        /// </returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base result is what this method returns. None of the status setup below changes
            // it.
            bool operationSuccess = base.Initialize(controlsInfo);

            // The owner id selects both the parameter brick and the avatar entry in
            // AvatarTopology.
            string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            string dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as string;

            // Without an owner id, avatarDeviceModel stays null and every subscription and status
            // step inside the null check below is skipped. Only the voltage-presence message can
            // still be sent.
            if (!string.IsNullOrEmpty(ownerId))
            {
                string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                // Kept in a field because the Update*Parameters methods and UpdateVoltagePresence
                // all read from this model.
                avatarDeviceModel = parameterBrick.GetModel(DeviceParameters);
            }

            // Runs even without a model. Each lookup then yields null, the status stays true, and
            // true is sent whenever AvatarTopology is set.
            UpdateVoltagePresence(ownerId);

            if (avatarDeviceModel != null)
            {
                // The status attributes must be fetched and subscribed before
                // UpdateCommonStatusValues reads them, or every flag would read as false.
                UpdateCommonStatusParameters();

                UpdateCommonStatusValues();

                // The line and motor parameter lists are filled before the first pushes so those
                // messages already carry the labels of active parameters.
                UpdateLineStatusParameters();

                UpdateMotorStatusParameters();

                // Fills deviceMinorFaultAttrsMap before UpdateDeviceStatus runs. A non-empty map
                // makes it send one message per drive instead of a single merged message.
                UpdateAvatarDeviceStatusParameters();

                // Sends the initial device, line and motor summaries. After this the ValueChanged
                // handlers resend them.
                UpdateDeviceStatus();

                UpdateLineStatus();

                UpdateMotorStatus();
            }

            // A failure in any of the status steps does not turn this into false.
            return operationSuccess;
        }

        /// <summary>
        /// Releases the presenter resources.
        /// </summary>
        /// <returns>
        /// A flag indicating whether the resources was released successfully.
        /// </returns>
        public override bool ReleasePresenter()
        {
            // Handlers are removed before the base release so that the model attributes no longer
            // call into this presenter once it is released.
            UnRegisterEvents();

            return base.ReleasePresenter();
        }

        #endregion

        #region Base Class Implementation

        /// <summary>
        /// Gets the information identifier value.
        /// </summary>
        /// <param name="infoId">The information identifier.</param>
        /// <returns>Response message.</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            // The model is looked up again on every request instead of using avatarDeviceModel.
            UiResponseMessage response = null;
            IModel model = null;
            string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            string dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as string;
            if (!string.IsNullOrEmpty(ownerId))
            {
                string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                // An exception from the brick lookup is swallowed, and model then stays null for
                // the rest of the request.
                try
                {
                    model = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath).GetModel(DeviceParameters);
                }
                catch (Exception)
                {
                }
            }

            if ("AvatarDiagnosticStatus".Equals(infoId))
            {
                // Each request builds a fresh AvatarStatus and replaces the field, so later
                // name-tag changes edit the object sent in the most recent response.
                avatarStatus = new AvatarStatus { SlotId = ownerId };
                if (model != null)
                {
                    // The attribute's string goes through kernel.GetFullAbsoluteBitmapsPath before
                    // it is stored. A missing group or attribute leaves the image path unset.
                    IExtendedAttribute imageFilePathAttr = model?.GetGroup("Diagnostics.AvatarInformation.Status")?.GetAttribute(ImageFilePath);
                    if (imageFilePathAttr != null)
                    {
                        avatarStatus.AvatarImageFilePath = kernel.GetFullAbsoluteBitmapsPath(imageFilePathAttr.AsString());
                    }
                }

                if (AvatarTopology != null)
                {
                    // The avatar is matched by SlotId against the owner id.
                    AvatarInfo avatarInfo = AvatarTopology.Avatars?.Find(a => a.SlotId == ownerId);

                    // Returns early with only SlotId and possibly the image path filled in. In
                    // that case the D58 subscription further down is also skipped.
                    if (avatarInfo == null || avatarInfo.Devices == null)
                    {
                        return new GetInfoRsp(panelId) { Value = avatarStatus };
                    }

                    foreach (AvatarDevice device in avatarInfo.Devices)
                    {
                        // Devices flagged IsOptionalDevice or IsPvDevice are left out of the
                        // device list.
                        if (device.IsOptionalDevice == false && !device.IsPvDevice)
                        {
                            var nameTag = string.Empty;
                            var deviceId = string.Empty;
                            string deviceModelPath = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                            // The name tag is D498 of the DeviceModule group, read from each
                            // device's own model through its SlotId rather than from the owner's
                            // model.
                            IExtendedAttribute nameTagAttr = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceModelPath).GetModel(DeviceParameters)?.GetGroup("DeviceModule")?.GetParameter("D498")?.GetAttribute("Value");
                            // The Contains check keeps one subscription per attribute across
                            // repeated requests. nameTagAttrList holds every attribute that
                            // UnRegisterEvents must detach.
                            if (nameTagAttr != null && !nameTagAttrList.Contains(nameTagAttr))
                            {
                                nameTagAttrList.Add(nameTagAttr);
                                nameTagAttr.ValueChanged += OnDeviceNameTag_ValueChanged;
                            }

                            if (nameTagAttr != null)
                            {
                                nameTag = nameTagAttr.AsString();
                                // PMId is stored on the Device so OnDeviceNameTag_ValueChanged can
                                // find the entry a changed attribute belongs to. A device without
                                // the attribute gets an empty NameTag and an empty PMId.
                                deviceId = nameTagAttr.PMId;
                            }

                            avatarStatus.Devices.Add(new DtmCommonShared.Diagnostics.Device { SlotId = device.SlotId, NameTag = nameTag, PMId = deviceId });
                        }
                    }
                }

                // D58 is read from the CURRENTMONITORING configuration of the owner's model.
                if (model != null)
                {
                    d58Attr = model.GetChild("CFG#CURRENTMONITORING|PRM#D58|ATB#Value") as IAttribute;
                    if (d58Attr != null)
                    {
                        // Removing the handler before adding it keeps exactly one handler
                        // attached, however many times this request arrives.
                        d58Attr.ValueChanged -= OnAttribute_ValueChanged;
                        d58Attr.ValueChanged += OnAttribute_ValueChanged;
                        // Sends the current D58 value with its unit at once, so the panel has a
                        // value before any change event arrives.
                        SendInfoToHmi("D58", GetDisplayModeValueWithUnit(d58Attr));
                    }
                }

                response = new GetInfoRsp(panelId) { Value = avatarStatus };
            }
            else if ("Parameters".Equals(infoId))
            {
                IList<ParameterControlInfo> parameterControlInfoList = null;
                // Without a data source id or a model, response stays null instead of falling back
                // to the base class.
                if (!string.IsNullOrEmpty(dataSourceId) && model != null)
                {
                    // dataSourceId is used as a group name in the model, and all parameters of
                    // that group are turned into control descriptions.
                    IList<IParameter> parameterList = model.GetGroup(dataSourceId).GetParameters();
                    parameterControlInfoList = GetParameterControlInfo(parameterList);

                    response = new GetInfoRsp(panelId) { Value = parameterControlInfoList };
                }
            }
            else if ("MotorOverheat".Equals(infoId) && model != null)
            {
                // Because model != null is part of the else-if condition, a MotorOverheat request
                // without a model falls through to base.GetInfoIdValue. With a model but either
                // attribute missing, response stays null.
                motorOverheatTripEnableAttr = model.GetChild("CFG#LPROVERHEAT|PRM#D220|ATB#Value") as IAttribute;
                motorOverheatWarningEnableAttr = model.GetChild("CFG#LPROVERHEAT|PRM#D228|ATB#Value") as IAttribute;
                if (motorOverheatTripEnableAttr != null && motorOverheatWarningEnableAttr != null)
                {

                    // Both attributes share one handler. Removing it from each before adding it
                    // avoids stacked subscriptions on repeated requests.
                    motorOverheatTripEnableAttr.ValueChanged -= OnMotorOverheatTripEnableAttr_ValueChanged;
                    motorOverheatWarningEnableAttr.ValueChanged -= OnMotorOverheatTripEnableAttr_ValueChanged;
                    motorOverheatTripEnableAttr.ValueChanged += OnMotorOverheatTripEnableAttr_ValueChanged;
                    motorOverheatWarningEnableAttr.ValueChanged += OnMotorOverheatTripEnableAttr_ValueChanged;
                    // The response carries the combined enable value. For example, D220 at 0 and
                    // D228 at 1 give 1.
                    ushort value = this.GetTripWarningEnableValue(motorOverheatTripEnableAttr, motorOverheatWarningEnableAttr);
                    response = new GetInfoRsp(panelId) { Value = value };

                }
            }
            else if ("MotorThermalCapacity".Equals(infoId) && model != null)
            {
                // Follows the MotorOverheat pattern with D534 as trip and D171 as warning. Later
                // changes are pushed under the MotorThermalCapacity key.
                thermalOverloadTripEnableAttr = model.GetChild("CFG#LPRTHOVERLOAD|PRM#D534|ATB#Value") as IAttribute;
                thermalOverloadWarningEnableAttr = model.GetChild("CFG#LPRTHOVERLOAD|PRM#D171|ATB#Value") as IAttribute;
                if (thermalOverloadTripEnableAttr != null && thermalOverloadWarningEnableAttr != null)
                {


                    thermalOverloadTripEnableAttr.ValueChanged -= OnThermalOverloadTripEnableAttr_ValueChanged;
                    thermalOverloadWarningEnableAttr.ValueChanged -= OnThermalOverloadTripEnableAttr_ValueChanged;
                    thermalOverloadTripEnableAttr.ValueChanged += OnThermalOverloadTripEnableAttr_ValueChanged;
                    thermalOverloadWarningEnableAttr.ValueChanged += OnThermalOverloadTripEnableAttr_ValueChanged;
                    ushort value = this.GetTripWarningEnableValue(thermalOverloadTripEnableAttr, thermalOverloadWarningEnableAttr);
                    response = new GetInfoRsp(panelId) { Value = value };
                }
            }
            else
            {
                // Every other info id, and the two motor requests when no model was found, are
                // handled by the base class.
                response = base.GetInfoIdValue(infoId);
            }

            return response;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Detaches this class's handlers and empties its lists before the base unlinks, so the
            // collections start empty if they are filled again.
            UnRegisterEvents();
            base.UnlinkDeviceParameters();
        }
        #endregion IUiPresenter Implementation
        /// <summary>
        /// Looks up the unit id by the formatted parameter brick path of the current owner, not by
        /// the raw owner id. Returns false, with unitId 0, when the topology, its mapping or the
        /// key is missing.
        /// </summary>
        protected bool GetUnitIfFromOwnerId(out ushort unitId)
        {
            unitId = 0;
            string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
            return AvatarTopology != null
                    && AvatarTopology.UnitIDMapping != null
                    && AvatarTopology.UnitIDMapping.TryGetValue(parameterBrickPath, out unitId);
        }
        /// <summary>
        /// Maps two flags to a toggle state. (false, true) and (true, true) give BlankState, the
        /// second through the default value. (true, false) gives ClosedState and (false, false)
        /// gives OpenState.
        /// </summary>
        protected ToggleState GetToggleStateMode(bool val1, bool val2)
        {
            ToggleState returnval = ToggleState.BlankState;
            if (val1 == false && val2 == true)
            {
                returnval = ToggleState.BlankState;
            }
            else if (val1 == true && val2 == false)
            {
                returnval = ToggleState.ClosedState;
            }
            else if (val1 == false && val2 == false)
            {
                returnval = ToggleState.OpenState;
            }
            return returnval;
        }
        protected void InitializeSafeStopStatus()
        {
            // Reads from the fixed DEV#Drive brick instead of the owner's brick, and rebuilds the
            // mapping on every call.
            string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
            IModel deviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath).GetModel(DeviceParameters);
            // The list order defines the keys. Index 0 (D779) becomes "1" and index 9 (D875)
            // becomes "10".
            var safeList = new List<String> { "D779", "D867", "D868", "D869", "D870", "D871", "D872", "D873", "D874", "D875" };
            safeStatusParameterMapping = new Dictionary<string, IAttribute>();
            for (int i = 0; i <= safeList.Count - 1; i++)
            {
                IExtendedAttribute valueAttribute;
                // A missing model, configuration or parameter yields null. The null is still
                // added, so all ten keys exist after the loop.
                valueAttribute = deviceModel?.GetConfiguration("SAFESTOP0")?.GetParameter(safeList[i])?.GetAttribute("Value");
                safeStatusParameterMapping.Add((i + 1).ToString(), valueAttribute);
            }
        }


        #region Private Implementation

        /// <summary>
        /// Unregister all events.
        /// </summary>
        private void UnRegisterEvents()
        {
            // For these single attributes only the handler is removed and the fields keep their
            // references. Removing a handler that is no longer attached has no effect on a C#
            // event.
            if (d80Attr != null)
            {
                d80Attr.ValueChanged -= OnStatusAttribute_ValueChanged;
            }

            if (d81Attr != null)
            {
                d81Attr.ValueChanged -= OnStatusAttribute_ValueChanged;
            }

            if (d83Attr != null)
            {
                d83Attr.ValueChanged -= OnStatusAttribute_ValueChanged;
            }

            if (d88Attr != null)
            {
                d88Attr.ValueChanged -= OnStatusAttribute_ValueChanged;
            }
            if (d496Attr != null)
            {
                d496Attr.ValueChanged -= OnStatusAttribute_ValueChanged;
            }
            if (d1008Attr != null)
            {
                d1008Attr.ValueChanged -= D1008Attr_ValueChanged;
            }

            // Detaches every per-drive minor-fault attribute and empties the map. Until the map is
            // filled again, UpdateDeviceStatus falls back to its single merged message.
            deviceMinorFaultAttrsMap?.Values?.ToList()?.ForEach(device => device.ForEach(attribute => { attribute.ValueChanged -= OnDeviceStatusAttribute_ValueChanged; }));
            deviceMinorFaultAttrsMap?.Clear();

            // The shared D831 list is detached and emptied the same way.
            deviceHighTempFaultAttrs?.ForEach(attribute => { attribute.ValueChanged -= OnDeviceStatusAttribute_ValueChanged; });
            deviceHighTempFaultAttrs?.Clear();

            // The subscriptions sit on the line and motor attributes. The four parameter lists
            // below hold no handlers and are only emptied so that the next fill does not duplicate
            // entries.
            if (lineAttributes?.Any() == true)
            {
                lineAttributes.ForEach(attribute => { attribute.ValueChanged -= OnLineAttributeValueChanged; });
                lineAttributes.Clear();
            }

            if (motorAttributes?.Any() == true)
            {
                motorAttributes.ForEach(attribute => { attribute.ValueChanged -= OnMotorAttribute_ValueChanged; });
                motorAttributes.Clear();
            }

            if (warningLineParameters?.Any() == true)
            {
                warningLineParameters.Clear();
            }

            if (tripLineParameters?.Any() == true)
            {
                tripLineParameters.Clear();
            }

            if (warningMotorParameters?.Any() == true)
            {
                warningMotorParameters.Clear();
            }

            if (tripMotorParameters?.Any() == true)
            {
                tripMotorParameters.Clear();
            }

            // Covers D82 and, for the listed avatar ids, D536, both of which UpdateVoltagePresence
            // subscribed.
            if (voltagePresencebitMapping != null)
            {
                foreach (KeyValuePair<string, IAttribute> item in voltagePresencebitMapping)
                {
                    item.Value.ValueChanged -= OnVoltagePresenceAttribute_ValueChanged;
                }

                voltagePresencebitMapping.Clear();
            }

            // The enable attributes stay referenced and are detached again on a later call without
            // effect.
            if (motorOverheatTripEnableAttr != null)
            {
                motorOverheatTripEnableAttr.ValueChanged -= OnMotorOverheatTripEnableAttr_ValueChanged;
            }

            if (motorOverheatWarningEnableAttr != null)
            {
                motorOverheatWarningEnableAttr.ValueChanged -= OnMotorOverheatTripEnableAttr_ValueChanged;
            }

            if (thermalOverloadTripEnableAttr != null)
            {
                thermalOverloadTripEnableAttr.ValueChanged -= OnThermalOverloadTripEnableAttr_ValueChanged;
            }

            if (thermalOverloadWarningEnableAttr != null)
            {
                thermalOverloadWarningEnableAttr.ValueChanged -= OnThermalOverloadTripEnableAttr_ValueChanged;
            }
            // These are the name-tag attributes that GetInfoIdValue subscribed while it built the
            // device list.
            if (nameTagAttrList != null)
            {
                foreach (IAttribute nameAttr in nameTagAttrList)
                {
                    nameAttr.ValueChanged -= OnDeviceNameTag_ValueChanged;
                }

                nameTagAttrList.Clear();
            }
            // D58 is subscribed only by the AvatarDiagnosticStatus request.
            if (d58Attr != null)
            {
                d58Attr.ValueChanged -= OnAttribute_ValueChanged;
            }
        }

        /// <summary>
        /// Calls when device status any parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnStatusAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // A change to D80, D81, D83, D88 or D496 can alter all three summaries, because each
            // derives Line1 from those flags. Each Update method rereads the flags itself.
            UpdateDeviceStatus();
            UpdateLineStatus();
            UpdateMotorStatus();
        }

        /// <summary>
        /// Calls when thermal overload trip or warning enable value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnThermalOverloadTripEnableAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Recomputes from both stored attributes rather than the one that changed, so a change
            // to either enable updates the combined value.
            ushort value = this.GetTripWarningEnableValue(thermalOverloadTripEnableAttr, thermalOverloadWarningEnableAttr);
            SendInfoToHmi("MotorThermalCapacity", value);
        }

        /// <summary>
        /// Calls when motor overheat trip or warning enable value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnMotorOverheatTripEnableAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Same recomputation for D220 and D228, sent under the MotorOverheat key.
            ushort value = this.GetTripWarningEnableValue(motorOverheatTripEnableAttr, motorOverheatWarningEnableAttr);
            SendInfoToHmi("MotorOverheat", value);
        }

        /// <summary>
        /// Combines two enable attributes into one flag: 1 when either value equals exactly 1,
        /// otherwise 0, and 0 when either attribute is null. For example, (0, 1) gives 1, (0, 0)
        /// gives 0 and (2, 0) gives 0.
        /// </summary>
        private ushort GetTripWarningEnableValue(IAttribute attribute1, IAttribute attribute2)
        {
            ushort value = 0;

            ushort val1, val2;
            if (attribute1 != null && attribute2 != null)
            {
                // The unboxing cast requires AsObject to return a boxed ushort. Any other boxed
                // type throws InvalidCastException.
                val1 = (ushort)attribute1.AsObject();
                val2 = (ushort)attribute2.AsObject();
                if ((val1 == 1) || (val2 == 1))
                {
                    value = 1;
                }
            }
            return value;
        }
        /// <summary>
        /// Calls when device name tag parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnDeviceNameTag_ValueChanged(object sender, IAttribute attribute)
        {
            // Does nothing until an AvatarDiagnosticStatus request has created avatarStatus.
            if (avatarStatus != null)
            {
                // The entry is matched on PMId, which was taken from the name-tag attribute when
                // the device list was built. The first match is updated and the whole Device is
                // sent under NameTag.
                DtmCommonShared.Diagnostics.Device device = avatarStatus.Devices.FirstOrDefault(d => (d.PMId == attribute.PMId));
                if (device != null)
                {
                    device.NameTag = attribute.AsString();
                    SendInfoToHmi("NameTag", device);
                }
            }
        }

        /// <summary>
        /// Calls when a monitored parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Sends under the owning parameter's id, so a D58 change reaches the HMI under the key
            // D58, the same key as the initial send in GetInfoIdValue.
            if (attribute != null && attribute.Parent is IParameter)
            {
                IParameter parameter = attribute.Parent as IParameter;
                if (parameter != null)
                {
                    SendInfoToHmi(parameter.Id, GetDisplayModeValueWithUnit(attribute));
                }
            }
        }

        /// <summary>
        /// Calls when input voltage check was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnVoltagePresenceAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Recomputes from the stored attributes rather than the one that changed. For avatar
            // ids in voltagePresenceParamAvatarIdMap every mapped attribute must be true; for
            // example, D82 true and D536 false give false.
            bool status = true;
            string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            AvatarInfo avatarInfo = AvatarTopology?.Avatars.Find(a => a.SlotId == ownerId);
            if (voltagePresenceParamAvatarIdMap.Contains(avatarInfo?.ID))
            {
                // status starts at true, so an empty mapping gives true for the listed ids.
                this.voltagePresencebitMapping?.ToList().ForEach(item => status &= item.Value.AsBoolean());
            }
            else
            {
                // For other avatars only D82 counts, and a missing or null D82 gives false.
                status = voltagePresencebitMapping.ContainsKey(D82) && (voltagePresencebitMapping[D82]?.AsBoolean() ?? false);
            }

            SendInfoToHmi("VoltagePresence", status);
        }

        /// <summary>
        /// Calls when a device fault parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnDeviceStatusAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Only the device summary depends on the per-drive fault and D831 attributes, so only
            // it is rebuilt.
            UpdateDeviceStatus();
        }

        /// <summary>
        /// Calls when motor any parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnMotorAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Motor trip and warning parameters affect only the motor summary.
            UpdateMotorStatus();
        }

        /// <summary>
        /// Calls when line any parameter value was changed.
        /// </summary>
        /// <param name="sender">Attribute received change event.</param>
        /// <param name="attribute">The received attribute object.</param>
        private void OnLineAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Line trip and warning parameters affect only the line summary.
            UpdateLineStatus();
        }

        /// <summary>
        /// Update input voltage check value.
        /// </summary>
        /// <param name="ownerId">Gets panel ownerId</param>
        private void UpdateVoltagePresence(string ownerId)
        {
            // Without a topology nothing is subscribed or sent.
            if (AvatarTopology != null)
            {
                // Starts at true, so a model without D82, and without a false D536, reports true
                // here.
                var status = true;
                // configPrefix is a format string, and D82 fills its placeholder to form the child
                // path of the Value attribute.
                IAttribute attr = avatarDeviceModel?.GetChild(string.Format(configPrefix, D82)) as IAttribute;
                if (attr != null)
                {
                    // The indexer replaces any earlier entry for the same id instead of throwing.
                    voltagePresencebitMapping[D82] = attr;
                    attr.ValueChanged += OnVoltagePresenceAttribute_ValueChanged;
                    status = attr.AsBoolean();
                }

                // The avatar's ID, not its slot, decides whether D536 also gates voltage presence.
                // A missing avatar gives a null ID, which is not in the list.
                AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(a => a.SlotId == ownerId);
                if (voltagePresenceParamAvatarIdMap.Contains(avatarInfo?.ID))
                {
                    attr = avatarDeviceModel?.GetChild(string.Format(configPrefix, D536)) as IAttribute;
                    if (attr != null)
                    {
                        voltagePresencebitMapping[D536] = attr;
                        attr.ValueChanged += OnVoltagePresenceAttribute_ValueChanged;
                        // AND-combined, so D82 true and D536 false send false.
                        status &= attr.AsBoolean();
                    }
                }

                SendInfoToHmi("VoltagePresence", status);
            }
        }

        /// <summary>
        /// Update common status parameters and register event.
        /// </summary>
        private void UpdateCommonStatusParameters()
        {
            // These five attributes feed UpdateCommonStatusValues: D80 as tripped, D81 as warning,
            // D83 as ready, D88 as operating and D496 as starting.
            d80Attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D80|ATB#Value") as IAttribute;

            d81Attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D81|ATB#Value") as IAttribute;

            d83Attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D83|ATB#Value") as IAttribute;

            d88Attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value") as IAttribute;

            d496Attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D496|ATB#Value") as IAttribute;

            // D1008 comes from the DIAGNOSTIC configuration rather than STATUS and has its own
            // handler.
            d1008Attr = avatarDeviceModel.GetChild("CFG#DIAGNOSTIC|PRM#D1008|ATB#Value") as IAttribute;

            if (d80Attr != null)
            {
                d80Attr.ValueChanged += OnStatusAttribute_ValueChanged;
            }

            if (d81Attr != null)
            {
                d81Attr.ValueChanged += OnStatusAttribute_ValueChanged;
            }

            if (d83Attr != null)
            {
                d83Attr.ValueChanged += OnStatusAttribute_ValueChanged;
            }

            if (d88Attr != null)
            {
                d88Attr.ValueChanged += OnStatusAttribute_ValueChanged;
            }
            if (d496Attr != null)
            {
                d496Attr.ValueChanged += OnStatusAttribute_ValueChanged;
            }

            if (d1008Attr != null)
            {
                d1008Attr.ValueChanged += D1008Attr_ValueChanged;
                // Calling the handler directly sends the current value at once, before any change
                // event.
                D1008Attr_ValueChanged(null, d1008Attr);
            }
        }

        private void D1008Attr_ValueChanged(object sender, IAttribute attribute)
        {
            // The attribute's boolean is sent unchanged under DeviceFaultStatusIndication.
            bool isOpen = attribute.AsBoolean();
            SendInfoToHmi("DeviceFaultStatusIndication", isOpen);
        }

        /// <summary>
        /// Update avatar device status parameters.
        /// </summary>
        private void UpdateAvatarDeviceStatusParameters()
        {
            string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            if (AvatarTopology != null)
            {
                AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(a => a.SlotId == ownerId);
                // Without the owner's avatar or any devices, the map stays empty and the device
                // summary uses its single merged message.
                if (avatarInfo == null || avatarInfo.Devices == null || avatarInfo.Devices.Count == 0)
                {
                    return;
                }

                // Only non-optional devices of type Drive get fault tracking.
                var devices = avatarInfo.Devices?.Where(x => x.IsOptionalDevice == false && x.Type == DeviceType.Drive);

                if (devices == null)
                {
                    return;
                }

                devices.ToList().ForEach(device =>
                {
                    string deviceModelPath = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                    // Each drive's faults come from that drive's own model, addressed by its
                    // SlotId. A missing brick or model leaves every lookup null.
                    IModel subDeviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceModelPath)?.GetModel(DeviceParameters);

                    List<IAttribute> deviceFaultAttrList = new List<IAttribute>();
                    // Eight minor-fault bits are read per drive. GetMinorFaultStatus later ORs
                    // them, so any single bit that is set marks that drive as minor faulted.
                    List<string> deviceFaultAttrParamIDs = new List<string> { "D746", "D747", "D748", "D749", "D750", "D751", "D752", "D753" };
                    deviceFaultAttrParamIDs.ForEach(item =>
                    {
                        IExtendedAttribute attr = subDeviceModel?.GetConfiguration("DIAGNOSTIC")?.GetParameter(item)?.GetAttribute("Value");
                        // Skips an attribute already collected for this drive, so it is not
                        // subscribed twice.
                        if (attr != null && !deviceFaultAttrList.Contains(attr))
                        {
                            attr.ValueChanged += OnDeviceStatusAttribute_ValueChanged;
                            deviceFaultAttrList.Add(attr);
                        }
                    });
                    // The map is keyed by device.Position, which also sets the order of the
                    // per-drive messages. A position already present keeps its first list.
                    if (!deviceMinorFaultAttrsMap.ContainsKey(device.Position))
                    {
                        deviceMinorFaultAttrsMap.Add(device.Position, deviceFaultAttrList);
                    }

                    // D831 from every drive goes into one shared list, so the high-temperature
                    // text is not tied to a particular drive.
                    IExtendedAttribute highTempFaultAttr = subDeviceModel?.GetConfiguration("DIAGNOSTIC")?.GetParameter("D831")?.GetAttribute("Value");

                    // The Contains check prevents a second subscription to the same attribute.
                    if (highTempFaultAttr != null && deviceHighTempFaultAttrs != null && !deviceHighTempFaultAttrs.Contains(highTempFaultAttr))
                    {
                        highTempFaultAttr.ValueChanged += OnDeviceStatusAttribute_ValueChanged;
                        deviceHighTempFaultAttrs.Add(highTempFaultAttr);
                    }
                });
            }
        }

        /// <summary>
        /// Update line status parameters.
        /// </summary>
        private void UpdateLineStatusParameters()
        {
            // Each lookup adds the Value attribute to lineAttributes, with a change handler, and
            // the parameter itself to a warning or trip list. The parameter is kept so that its
            // LongLabel can be read later. D126 and D122 are warnings.
            IParameter parameter = avatarDeviceModel.GetChild("CFG#EPRIPHUNB|PRM#D126") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                // A parameter without a Value attribute is still listed, and its status then reads
                // as not active.
                warningLineParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#EPRIGROUND|PRM#D122") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                warningLineParameters.Add(parameter);
            }

            // D468, D115, D118, D111 and D119 go to the trip list.
            parameter = avatarDeviceModel.GetChild("CFG#EPRPHCONF|PRM#D468") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                tripLineParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#EPRIPHUNB|PRM#D115") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                tripLineParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#EPRIPHLOSS|PRM#D118") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                tripLineParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#EPRIGROUND|PRM#D111") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                tripLineParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#EPRPHASEREV|PRM#D119") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnLineAttributeValueChanged;
                    lineAttributes.Add(attr);
                }

                tripLineParameters.Add(parameter);
            }
        }
        /// <summary>
        /// Update motor status parameters.
        /// </summary>
        private void UpdateMotorStatusParameters()
        {
            // Same pattern as the line parameters. D465, D123, D125, D127 and D128 are motor
            // warnings, and their Value attributes go to motorAttributes with
            // OnMotorAttribute_ValueChanged.
            IParameter parameter = avatarDeviceModel.GetChild("CFG#LPRTHOVERLOAD|PRM#D465") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                warningMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPROVERHEAT|PRM#D123") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                warningMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRJAM|PRM#D125") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                warningMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRUNDERCURRENT|PRM#D127") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                warningMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPROVERCUR|PRM#D128") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                warningMotorParameters.Add(parameter);
            }

            // From here on the parameters go to tripMotorParameters: D464, D112, D114, D116, D117,
            // D113 and D120.
            parameter = avatarDeviceModel.GetChild("CFG#LPRTHOVERLOAD|PRM#D464") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPROVERHEAT|PRM#D112") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRJAM|PRM#D114") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRUNDERCURRENT|PRM#D116") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPROVERCUR|PRM#D117") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRLONGSTART|PRM#D113") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }

            parameter = avatarDeviceModel.GetChild("CFG#LPRSTALL|PRM#D120") as IParameter;
            if (parameter != null)
            {
                IAttribute attr = parameter.GetAttribute("Value");
                if (attr != null)
                {
                    attr.ValueChanged += OnMotorAttribute_ValueChanged;
                    motorAttributes.Add(attr);
                }

                tripMotorParameters.Add(parameter);
            }
        }

        /// <summary>
        /// Gets minor fault status.
        /// </summary>
        /// <param name="deviceMinorFaultAttrs">Device minor fault attributes.</param>
        /// <returns>True if device minor faulted else false.</returns>
        private bool GetMinorFaultStatus(List<IAttribute> deviceMinorFaultAttrs)
        {
            // ORs every attribute in the list. A null or empty list gives false.
            bool result = false;
            if (deviceMinorFaultAttrs != null)
            {
                foreach (IAttribute attr in deviceMinorFaultAttrs)
                {
                    result |= attr.AsBoolean();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets high internal temperature fault status.
        /// </summary>
        /// <returns>True if high internal temperature faulted else false.</returns>
        private bool GetHighInternalTempFaultStatus()
        {
            // ORs D831 across all tracked drives, so a single drive reporting it makes this true.
            bool result = false;
            if (deviceHighTempFaultAttrs != null)
            {
                foreach (IAttribute attr in deviceHighTempFaultAttrs)
                {
                    result |= attr.AsBoolean();
                }
            }

            return result;
        }

        /// <summary>
        /// Update device status.
        /// </summary>
        private void UpdateDeviceStatus()
        {
            // Refreshes the five cached flags first, since this also runs from the fault handlers,
            // which do not reread them.
            UpdateCommonStatusValues();

            List<StatusMessage> deviceStatusList = new List<StatusMessage>();
            // With no tracked drives, one merged message is sent. The checks run in order and
            // later ones win: not ready gives Not_Ready, ready with no trip or warning gives
            // Ready, and any trip or warning overrides both. For example, ready false and warning
            // true gives Alarm.
            if (deviceMinorFaultAttrsMap.Count == 0)
            {
                StatusMessage statusMergeInfo = new StatusMessage();
                if (!ready)
                {
                    statusMergeInfo.Line1 = Resources.Not_Ready;
                }

                if (ready && !tripped && !warning)
                {
                    statusMergeInfo.Line1 = Resources.Ready;
                }

                if (tripped || warning)
                {
                    // Tripped takes precedence over Alarm when both flags are set.
                    statusMergeInfo.Line1 = tripped ? Resources.Tripped : Resources.Alarm;
                }
                deviceStatusList.Add(statusMergeInfo);
            }
            else
            {
                // Sends one message per tracked drive in ascending Position order. Line1 follows
                // the same flag rules for every drive, and only Line2 differs.
                deviceMinorFaultAttrsMap.OrderBy(x => x.Key).ToList().ForEach(device =>
                {
                    StatusMessage statusMergeInfo = new StatusMessage();
                    StringBuilder statusInfo = new StringBuilder();
                    if (!ready)
                    {
                        statusMergeInfo.Line1 = Resources.Not_Ready;
                    }

                    if (ready && !tripped && !warning)
                    {
                        statusMergeInfo.Line1 = Resources.Ready;
                    }

                    if (tripped)
                    {
                        statusMergeInfo.Line1 = Resources.Tripped;

                        // The minor-fault line is added only while tripped, and only for this
                        // drive's D746 to D753 bits.
                        if (GetMinorFaultStatus(device.Value))
                        {
                            statusInfo.AppendLine(Resources.Minor_Fault);
                        }
                    }

                    if (warning)
                    {
                        statusMergeInfo.Line1 = tripped ? Resources.Tripped : Resources.Alarm;

                        // The high-temperature line is added only while the warning flag is set,
                        // and it reads the shared D831 list.
                        if (GetHighInternalTempFaultStatus())
                        {
                            statusInfo.AppendLine(Resources.High_Internal_Temperature);
                        }
                    }

                    // Line2 is empty when neither extra line applies. Each added line ends with a
                    // newline from AppendLine.
                    statusMergeInfo.Line2 = statusInfo.ToString();
                    deviceStatusList.Add(statusMergeInfo);
                });
            }

            // The list is wrapped in an object array, as are the line and motor messages.
            SendInfoToHmi("DeviceStatus", new object[] { deviceStatusList });
        }

        /// <summary>
        /// Update line status.
        /// </summary>
        private void UpdateLineStatus()
        {
            // Line1 is set in layers. Off applies when nothing is operating, warned or tripped.
            // Tripped applies when the tripped flag is set and a labelled trip parameter is
            // active. Then Alarm or Tripped applies when warning labels exist, and finally
            // Operational when operating and no trip or warning text was shown.
            UpdateCommonStatusValues();

            bool isStatusNotEmpty = false;
            bool isWarningStatusNotEmpty = false;
            StatusMessage statusMergeInfo = new StatusMessage();

            StringBuilder statusInfo = new StringBuilder();
            StringBuilder tripStatusInfo = new StringBuilder();
            StringBuilder warningStatusInfo = new StringBuilder();
            if (!operating && !warning && !tripped)
            {
                statusMergeInfo.Line1 = Resources.Off;
            }

            // Both helpers run whatever the flags are, so isStatusNotEmpty reflects active trip
            // parameters even while D80 is false.
            this.GetLineTripStatus(tripStatusInfo, out isStatusNotEmpty);
            this.GetLineWarningStatus(warningStatusInfo, out isWarningStatusNotEmpty);

            if (tripped)
            {
                if (isStatusNotEmpty)
                {
                    statusMergeInfo.Line1 = Resources.Tripped;
                    // Line2 collects bullet blocks, trip labels first and then warning labels,
                    // with AppendLine adding a further line break after each block.
                    statusInfo.AppendLine(tripStatusInfo.ToString());
                }
            }

            if (warning)
            {
                if (isWarningStatusNotEmpty)
                {
                    // Gives Tripped when trip labels exist, even if the tripped flag is false, and
                    // Alarm otherwise.
                    statusMergeInfo.Line1 = !isStatusNotEmpty ? Resources.Alarm : Resources.Tripped;
                    statusInfo.AppendLine(warningStatusInfo.ToString());
                }
            }

            // Operational wins only when no trip or warning text was shown. For example, operating
            // and tripped both true with no active trip parameter gives Operational with an empty
            // Line2.
            if (operating)
            {
                if (!tripped || !isStatusNotEmpty)
                {
                    if (!warning || !isWarningStatusNotEmpty)
                    {
                        statusMergeInfo.Line1 = Resources.Operational;
                    }
                }
            }

            // If a trip or warning flag is set, no matching label is active and the device is not
            // operating, none of the branches above assigns Line1.
            statusMergeInfo.Line2 = statusInfo.ToString();

            SendInfoToHmi("LineStatus", new object[] { statusMergeInfo });
        }

        /// <summary>
        /// Update motor status.
        /// </summary>
        private void UpdateMotorStatus()
        {
            // Mirrors UpdateLineStatus using the motor lists. After the trip and warning layers,
            // Starting is chosen when D496 is set, and otherwise Running when operating, each only
            // if no trip or warning text was shown.
            UpdateCommonStatusValues();

            bool isStatusNotEmpty = false;
            bool isWarningStatusNotEmpty = false;
            StatusMessage statusMergeInfo = new StatusMessage();

            StringBuilder statusInfo = new StringBuilder();
            StringBuilder tripStatusInfo = new StringBuilder();
            StringBuilder warningStatusInfo = new StringBuilder();
            if (!operating && !warning && !tripped)
            {
                statusMergeInfo.Line1 = Resources.Off;
            }

            this.GetMotorTripStatus(tripStatusInfo, out isStatusNotEmpty);
            this.GetMotorWarningStatus(warningStatusInfo, out isWarningStatusNotEmpty);

            if (tripped)
            {
                if (isStatusNotEmpty)
                {
                    statusMergeInfo.Line1 = Resources.Tripped;
                    statusInfo.AppendLine(tripStatusInfo.ToString());
                }
            }

            if (warning)
            {
                if (isWarningStatusNotEmpty)
                {
                    statusMergeInfo.Line1 = !isStatusNotEmpty ? Resources.Alarm : Resources.Tripped;
                    statusInfo.AppendLine(warningStatusInfo.ToString());
                }
            }

            if (starting)
            {
                if (!tripped || !isStatusNotEmpty)
                {
                    if (!warning || !isWarningStatusNotEmpty)
                    {
                        statusMergeInfo.Line1 = Resources.Starting;
                    }
                }
            }

            // The !starting test makes Starting win over Running when both flags are set. For
            // example, operating and starting true with no faults gives Starting.
            if (operating && !starting)
            {
                if (!tripped || !isStatusNotEmpty)
                {
                    if (!warning || !isWarningStatusNotEmpty)
                    {
                        statusMergeInfo.Line1 = Resources.Running;
                    }
                }
            }

            statusMergeInfo.Line2 = statusInfo.ToString();

            SendInfoToHmi("MotorStatus", new object[] { statusMergeInfo });
        }

        /// <summary>
        /// Gets line trip status
        /// </summary>
        /// <param name="stringBuilder">line trip string builder</param>
        /// <param name="isStatusNotEmpty">isStatusNotEmpty will be true if line status is available</param>
        private void GetLineTripStatus(StringBuilder stringBuilder, out bool isStatusNotEmpty)
        {
            // Appends a "• " bullet and the LongLabel for each trip parameter whose Value reads
            // true. isStatusNotEmpty becomes true only when at least one label was written, so an
            // active parameter without a label is not reported.
            const bool status = true;
            isStatusNotEmpty = false;
            if (stringBuilder != null && tripLineParameters != null)
            {
                foreach (IParameter tripLineParam in tripLineParameters)
                {
                    if (tripLineParam == null)
                    {
                        continue;
                    }

                    // A missing Value attribute gives null, which is treated as not active.
                    bool? value = (tripLineParam.GetAttribute("Value") as IAttribute)?.AsBoolean();
                    if (value ?? false)
                    {
                        string label = (tripLineParam.GetAttribute("LongLabel") as IAttribute)?.AsString();
                        if (label != null)
                        {
                            isStatusNotEmpty = isStatusNotEmpty || status;
                            // Two active labelled parameters give two bullet lines, each ending in
                            // a newline.
                            stringBuilder.Append("• ");
                            stringBuilder.AppendLine(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets line warning status
        /// </summary>
        /// <param name="stringBuilder">line warning string builder</param>
        /// <param name="isStatusNotEmpty">isStatusNotEmpty will be true if line status is available</param>
        private void GetLineWarningStatus(StringBuilder stringBuilder, out bool isStatusNotEmpty)
        {
            // Same logic as GetLineTripStatus, run over warningLineParameters.
            const bool status = true;
            isStatusNotEmpty = false;
            if (stringBuilder != null && warningLineParameters != null)
            {
                foreach (IParameter warningLineParam in warningLineParameters)
                {
                    if (warningLineParam == null)
                    {
                        continue;
                    }

                    bool? value = (warningLineParam.GetAttribute("Value") as IAttribute)?.AsBoolean();
                    if (value ?? false)
                    {
                        string label = (warningLineParam.GetAttribute("LongLabel") as IAttribute)?.AsString();
                        if (label != null)
                        {
                            isStatusNotEmpty = isStatusNotEmpty || status;
                            stringBuilder.Append("• ");
                            stringBuilder.AppendLine(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets motor trip status
        /// </summary>
        /// <param name="stringBuilder">motor trip string builder</param>
        /// <param name="isStatusNotEmpty">isStatusNotEmpty will be true if motor status is available</param>
        private void GetMotorTripStatus(StringBuilder stringBuilder, out bool isStatusNotEmpty)
        {
            // Same logic as GetLineTripStatus, run over tripMotorParameters.
            const bool status = true;
            isStatusNotEmpty = false;
            if (stringBuilder != null && tripMotorParameters != null)
            {
                foreach (IParameter tripMotorParam in tripMotorParameters)
                {
                    if (tripMotorParam == null)
                    {
                        continue;
                    }

                    bool? value = (tripMotorParam.GetAttribute("Value") as IAttribute)?.AsBoolean();
                    if (value ?? false)
                    {
                        string label = (tripMotorParam.GetAttribute("LongLabel") as IAttribute)?.AsString();
                        if (label != null)
                        {
                            isStatusNotEmpty = isStatusNotEmpty || status;
                            stringBuilder.Append("• ");
                            stringBuilder.AppendLine(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets motor warning status
        /// </summary>
        /// <param name="stringBuilder">motor warning string builder</param>
        /// <param name="isStatusNotEmpty">isStatusNotEmpty will be true if motor status is available</param>
        private void GetMotorWarningStatus(StringBuilder stringBuilder, out bool isStatusNotEmpty)
        {
            // Same logic as GetLineTripStatus, run over warningMotorParameters.
            const bool status = true;
            isStatusNotEmpty = false;
            if (stringBuilder != null && warningMotorParameters != null)
            {
                foreach (IParameter warningMotorParam in warningMotorParameters)
                {
                    if (warningMotorParam == null)
                    {
                        continue;
                    }

                    bool? value = (warningMotorParam.GetAttribute("Value") as IAttribute)?.AsBoolean();
                    if (value ?? false)
                    {
                        string label = (warningMotorParam.GetAttribute("LongLabel") as IAttribute)?.AsString();
                        if (label != null)
                        {
                            isStatusNotEmpty = isStatusNotEmpty || status;
                            stringBuilder.Append("• ");
                            stringBuilder.AppendLine(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update common status values.
        /// </summary>
        private void UpdateCommonStatusValues()
        {
            // Each flag falls back to false when its attribute was not found, so a model lacking
            // D83 reads as not ready.
            tripped = d80Attr?.AsBoolean() ?? false;
            warning = d81Attr?.AsBoolean() ?? false;
            ready = d83Attr?.AsBoolean() ?? false;
            operating = d88Attr?.AsBoolean() ?? false;
            starting = d496Attr?.AsBoolean() ?? false;
        }

        #endregion
    }
}
