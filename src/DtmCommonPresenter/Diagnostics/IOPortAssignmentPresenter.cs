/*
 * Builds the list of I/O port assignments for each avatar in the topology, and pushes a fresh list
 * whenever any attribute it read changes. CreateIOPortsAssignmentList walks the avatars from index
 * 1 and fills channels on each AnalogIO or DigitalIO module in a fixed order. On analog modules
 * that is an optional temperature sensor, then PV inputs; on digital modules it is command ports,
 * then PV switches. Counters are shared across the modules of one avatar. Every attribute read
 * during a build is subscribed and recorded in listenerAttributes, and each rebuild drops all of
 * these first, so the live subscriptions always match the latest build. The island spacing
 * attribute of topology entry 0 is subscribed once in Initialize, kept out of that list, and
 * released in UnlinkDeviceParameters or ReleasePresenter.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using GUIManager;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Class to get io ports assignment data
    /// </summary>
    public class IOPortAssignmentPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// List of general status data ids for pv inputs type
        /// </summary>
        private readonly List<string> pvInputsStatusDataIds = new List<string> { "D1062", "D1063", "D1064", "D1065", "D1066" };
        /// <summary>
        /// List of general status data ids for pv switch type
        /// </summary>
        private readonly List<string> pvSwitchStatusDataIds = new List<string> { "D1073", "D1074", "D1075", "D1076", "D1077" };
        /// <summary>
        /// List of parameters for pv inputs which has enable input property.
        /// </summary>
        private readonly List<string> pvInputSensorParameters = new List<string> { "D1057", "D1058", "D1059", "D1060", "D1061" };
        /// <summary>
        /// The sensor types PT and NI
        /// </summary>
        private readonly List<string> sensorTypesPTandNI = new List<string> { "Sensor Type PT100", "Sensor Type PT1000",
                                                                                    "Sensor Type NI100", "Sensor Type NI1000" };
        /// <summary>
        /// List that contains the parameters
        /// to be listened for value changes
        /// </summary>
        private List<IAttribute> listenerAttributes = new List<IAttribute>();
        /// <summary>
        /// Local forward command
        /// </summary>
        private const string LOCAL_FORWARD_COMMAND = "LocalForwardCommand";
        /// <summary>
        /// Bypass command
        /// </summary>
        private const string BYPASS_COMMAND = "BypassCommand";
        /// <summary>
        /// Local reverse command
        /// </summary>
        private const string LOCAL_REVERSE_COMMAND = "LocalReverseCommand";
        /// <summary>
        /// Manual mode override
        /// </summary>
        private const string MANUAL_MODE_OVERRIDE = "ManualModeOverride";
        /// <summary>
        /// Local low speed forward command
        /// </summary>
        private const string LOCAL_LOW_SPEED_FORWARD_COMMAND = "LocalLowSpeedForwardCommand";
        /// <summary>
        /// Local high speed forward command
        /// </summary>
        private const string LOCAL_HIGH_SPEED_FORWARD_COMMAND = "LocalHighSpeedForwardCommand";
        /// <summary>
        /// Local low speed reverse command
        /// </summary>
        private const string LOCAL_LOW_SPEED_REVERSE_COMMAND = "LocalLowSpeedReverseCommand";
        /// <summary>
        /// Local high speed reverse command
        /// </summary>
        private const string LOCAL_HIGH_SPEED_REVERSE_COMMAND = "LocalHighSpeedReverseCommand";
        /// <summary>
        /// Island configured attribute path
        /// </summary>
        private const string AVATAR_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED";
        /// <summary>
        /// Island spacing attribute
        /// </summary>
        private IAttribute islandSpacingAttr;

        /// <summary>
        /// Get information id value.
        /// 1) GetIOPortAssignmentData
        /// </summary>
        /// <param name="infoId">information id.</param>
        /// <returns>response message object.</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            // Only the id "GetIOPortAssignmentData" is answered here, with a newly built list;
            // every other id goes to the base presenter. Each such request also re-registers all
            // attribute listeners, because building the list does.
            UiResponseMessage getInfoRsp = null;
            if ("GetIOPortAssignmentData".Equals(infoId))
            {
                getInfoRsp = new GetInfoRsp(panelId) { Value = CreateIOPortsAssignmentList() };
            }
            else
            {
                getInfoRsp = base.GetInfoIdValue(infoId);
            }
            return getInfoRsp;
        }

        /// <summary>
        /// Initialize the presenter.
        /// </summary>
        /// <param name="controlsInfo">Controls Informations.</param>
        /// <returns>IOPortAssignmentPresenter initialized or not.</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // Base initialization runs first and its result is returned unchanged; the island
            // spacing hookup below does not affect the return value.
            bool reply = base.Initialize(controlsInfo);
            //Listen for island spacing setup change since it has impact on the whole avatar topology.
            IModel avatarModel = GetDeviceModel(AvatarTopology.Avatars[0]?.SlotId);
            // Island spacing is parameter D698 in the INFORMATION configuration of topology entry
            // 0, which the list build itself never visits. If the model, configuration or child is
            // missing, the chain yields null and no subscription is made.
            islandSpacingAttr = avatarModel?.GetConfiguration("INFORMATION")?
                                    .GetChild("PRM#D698|ATB#Value") as IAttribute;

            if (islandSpacingAttr != null)
            {
                // This subscription is not put into listenerAttributes, so RemoveListeners leaves
                // it in place across rebuilds; it is removed only in UnlinkDeviceParameters and
                // ReleasePresenter.
                islandSpacingAttr.ValueChanged += OnAvatarConfigurationChanged;
            }
            return reply;
        }

        /// <summary>
        /// Unlink the device parameters.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Detaches the per-build subscriptions and then the island spacing one before the base
            // class unlinks.
            RemoveListeners();

            if (islandSpacingAttr != null)
            {
                // ReleasePresenter performs the same removal; removing a handler that is no longer
                // attached to a standard event has no effect, so running both in sequence is
                // harmless.
                islandSpacingAttr.ValueChanged -= OnAvatarConfigurationChanged;
            }

            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Release the presenter.
        /// </summary>
        /// <returns>presenter released or not</returns>
        public override bool ReleasePresenter()
        {
            // Same teardown as UnlinkDeviceParameters, after which the base release result is
            // returned.
            RemoveListeners();

            if (islandSpacingAttr != null)
            {
                islandSpacingAttr.ValueChanged -= OnAvatarConfigurationChanged;
            }

            return base.ReleasePresenter();
        }

        /// <summary>
        /// Remove listener from all attributes.
        /// </summary>
        private void RemoveListeners()
        {
            // Each entry in listenerAttributes matches exactly one += made in
            // AddOnAttributeValueChangeListener. An attribute listed twice is therefore
            // unsubscribed twice, and no handler is left behind.
            foreach (var atb in listenerAttributes)
            {
                atb.ValueChanged -= OnAttributeValueChange;
            }
            // Clearing keeps the list aligned with the live subscriptions; without it, later calls
            // would unsubscribe stale entries again and the list would grow on every rebuild.
            listenerAttributes.Clear();
        }

        /// <summary>
        /// Create the io ports assignment data list
        /// </summary>
        /// <returns>List(IOPortAssignmentData).</returns>
        private List<IOPortAssignmentData> CreateIOPortsAssignmentList()
        {
            //Clear attribute listeners for every request.
            RemoveListeners();

            // Every build subscribes again to each attribute it reads, so the clear just above is
            // what keeps each change to one handler call instead of one call per past build.
            var ioportAssignmentDataList = new List<IOPortAssignmentData>();
            //List of avatar infos found in the topology
            var avatarInfos = AvatarTopology?.Avatars;

            // A missing topology yields an empty list with no listeners registered.
            if (avatarInfos == null)
            {
                return ioportAssignmentDataList;
            }

            // Starts at index 1, so topology entry 0 produces no rows; it only supplies the island
            // spacing attribute in Initialize.
            for (int i = 1; i < avatarInfos.Count; i++)
            {
                var avatarInfo = AvatarTopology.Avatars[i];
                // GetDeviceModel returns null for an unknown slot. Every later read on avatarModel
                // is null-guarded, so such an avatar is still processed, with a null name and
                // empty PV lists.
                var avatarModel = GetDeviceModel(avatarInfo.SlotId);
                var avatarNameAttribute = avatarModel?.GetConfiguration("IDENTIFICATION")
                                                        ?.GetChild("PRM#D67|ATB#Value") as IAttribute;
                // The name is read once per avatar and copied into every row of that avatar;
                // listening to it makes a rename trigger a full rebuild.
                var avatarName = avatarNameAttribute?.AsString();
                //Listen for value changes
                AddOnAttributeValueChangeListener(avatarNameAttribute);
                //Flags which are used to decide the sequence to add switch type inputs to list
                bool isTemperatureSensorExist = false;
                // Both flags span all modules of the avatar, so the sensor goes only on its first
                // AnalogIO module and the command ports only on its first DigitalIO module. The
                // two counters below also span modules, so a second module continues with the next
                // PV entry where the first stopped.
                bool isCommandPortsExist = false;
                //PV inputs count which is used to get the input name and number
                int pvInputDigitalCount = 0;
                //PV switch count which is used to get the input name and number
                int pvSwitchDigitalInputCount = 0;
                //List of pv input status data.
                List<PVStatusData> pVInputStatusDataList = GetPvInputDataList(avatarModel);
                //List of pv switch status data.
                List<PVStatusData> pVSwitchStatusDataList = GetPvSwitchDataList(avatarModel);

                // Modules are visited in topology order, which decides which module receives the
                // sensor, the command ports and each PV entry.
                for (int j = 0; j < avatarInfo.Devices.Count; j++)
                {
                    var avatarDevice = avatarInfo.Devices[j];

                    // A null module entry is skipped without affecting the counters.
                    if (avatarDevice == null)
                    {
                        continue;
                    }

                    // Only AnalogIO and DigitalIO modules produce rows; any other device id is
                    // passed over.
                    if ("AnalogIO".Equals(avatarDevice.Id) || "DigitalIO".Equals(avatarDevice.Id))
                    {
                        //DeviceParameters
                        var devices = kernel?.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(PARAMETER_BRICK_PATH, avatarDevice?.SlotId))?
                            .GetModel(DeviceParameters);
                        //Get Version attribute
                        var hardwareAttribute = devices?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute;

                        // The hardware attribute comes from the module's own slot, not the
                        // avatar's. Its INFORMATION D498 value becomes DeviceName on every row of
                        // this module, and is null if the brick or attribute is missing.
                        if (avatarDevice.Id.Equals("AnalogIO"))
                        {
                            //Adds pv inputs data and temperature sensor data
                            for (int pvInputDigitalInputCount = 0; pvInputDigitalInputCount < 2; pvInputDigitalInputCount++)
                            {
                                // Each AnalogIO module offers two channels, 0 and 1. The flag is
                                // set even when the sensor call returns null, so later AnalogIO
                                // modules of this avatar never retry the sensor.
                                if (!isTemperatureSensorExist)
                                {
                                    isTemperatureSensorExist = true;
                                    //Temperature sensor
                                    IOPortAssignmentData sensorPortAssignmentData = CreateIOPortAssignmentForTemperatureSensor(avatarInfo, avatarName, hardwareAttribute?.AsString());

                                    if (sensorPortAssignmentData != null)
                                    {
                                        // The sensor takes channel 0, so this extra increment
                                        // leaves only channel 1 for a PV input. Example with the
                                        // sensor enabled: the sensor row is I0+/I0-, PV input 0
                                        // gets I1+/I1-, and a second AnalogIO module then carries
                                        // PV inputs 1 and 2. With the sensor disabled, the first
                                        // module carries PV inputs 0 and 1.
                                        pvInputDigitalInputCount++;
                                        ioportAssignmentDataList.Add(sensorPortAssignmentData);
                                    }
                                }

                                //PVInput
                                if (pVInputStatusDataList.Count <= pvInputDigitalCount || pvInputSensorParameters.Count <= pvInputDigitalCount)
                                {
                                    // Ends this module once every PV input is placed or all five
                                    // sensor-type parameters are used, leaving any remaining
                                    // channel without a row.
                                    break;
                                }

                                // Reads the sensor type for this PV input from AIMANAGEMENT,
                                // choosing among D1057 to D1061 by the PV index, not by the
                                // channel.
                                var sensorValue = avatarModel?.GetConfiguration("AIMANAGEMENT")?
                                                                .GetParameter(pvInputSensorParameters[pvInputDigitalCount])?
                                                                    .GetAttribute("Value")?.AsString();
                                // The even channel gives I0+/I0- and the odd one I1+/I1-. The
                                // channel is the loop counter after any shift caused by the
                                // sensor.
                                string pvInputNumber = (pvInputDigitalInputCount % 2 == 0) ? "I0+/I0-" : "I1+/I1-";

                                // Matches when one of the four PT/NI labels contains the read
                                // text. For example, a value "PT100" matches "Sensor Type PT100",
                                // and a match on channel 1 gives "I1+/I1-/NC1".
                                if (sensorValue != null && sensorTypesPTandNI.Find(x => x.Contains(sensorValue)) != null)
                                {
                                    pvInputNumber += "/NC" + ((pvInputDigitalInputCount % 2 == 0) ? 0 : 1);
                                }

                                var portAssginData = CreateIOPortAssignmentForPVInputData(pVInputStatusDataList[pvInputDigitalCount], pvInputNumber,
                                                                                    avatarName, hardwareAttribute?.AsString());
                                // Null means the entry is marked not visible. The counter is not
                                // advanced, so every later AnalogIO module of this avatar meets
                                // the same entry and stops as well.
                                if (portAssginData == null)
                                {
                                    break;
                                }

                                ioportAssignmentDataList.Add(portAssginData);
                                // Advanced only after a row is added, so it counts the PV inputs
                                // placed so far across all AnalogIO modules of the avatar.
                                pvInputDigitalCount++;
                            }
                        }
                        else if (avatarDevice.Id.Equals("DigitalIO"))
                        {
                            //Adds PVswitch and command ports
                            for (int digitalInputCount = 0; digitalInputCount < 4; digitalInputCount++)
                            {
                                // Each DigitalIO module offers four channels, l0 to l3. On the
                                // avatar's first DigitalIO module the command ports come first,
                                // and the loop counter then jumps past them so PV switches fill
                                // what is left.
                                if (!isCommandPortsExist)
                                {
                                    //Command ports
                                    isCommandPortsExist = true;
                                    int inputCount = 0;
                                    List<IOPortAssignmentData> commandPortAssignmentDataList = CreateIOPortAssignmentForCommandPort(avatarInfo,
                                                                                                                out inputCount, avatarName, hardwareAttribute?.AsString());

                                    if (commandPortAssignmentDataList != null)
                                    {
                                        // Examples: A005 has two command ports on l0 and l1 and an
                                        // out count of 2, so PV switches take l2 and l3. L014 has
                                        // six ports labelled l0 to l3 and then l0 and l1, giving
                                        // an out count of 2. When no command ports apply, the list
                                        // is empty and the count is 0; when the model is missing,
                                        // the list is null and the counter is left unchanged.
                                        digitalInputCount = inputCount;
                                        ioportAssignmentDataList.AddRange(commandPortAssignmentDataList);
                                    }
                                }

                                // Ends this module once every PV switch is placed; the counter
                                // carries over, so the next DigitalIO module resumes with the next
                                // switch from l0.
                                if (pVSwitchStatusDataList.Count <= pvSwitchDigitalInputCount)
                                {
                                    //Reached the number of status data list count
                                    break;
                                }

                                // The channel label comes from the loop counter, while the switch
                                // itself is picked by the per-avatar counter.
                                var assignmentData = CreateIOPortAssignmentForPVSwitchData(pVSwitchStatusDataList[pvSwitchDigitalInputCount], digitalInputCount,
                                                                            avatarName, hardwareAttribute?.AsString());
                                // As with PV inputs, a not-visible entry stops this module without
                                // advancing the counter.
                                if (assignmentData == null)
                                {
                                    break;
                                }

                                ioportAssignmentDataList.Add(assignmentData);
                                pvSwitchDigitalInputCount++;
                            }
                        }
                    }
                }
            }

            // Rows come out avatar by avatar, module by module and channel by channel, in topology
            // order.
            return ioportAssignmentDataList;
        }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        /// <param name="slotID">The slot ID.</param>
        /// <returns>Returns the device model</returns>
        private IModel GetDeviceModel(string slotID)
        {
            // A null or empty slot id, or a missing kernel, gives null without any lookup.
            if (!string.IsNullOrEmpty(slotID) && kernel != null)
            {
                // PARAMETER_BRICK_PATH is a format string that is filled with the slot id to
                // locate that slot's parameter brick.
                string deviceBrickPath = string.Format(PARAMETER_BRICK_PATH, slotID);
                var deviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceBrickPath);

                if (deviceBrick != null)
                {
                    // DeviceParameters selects which model of the brick is returned; a missing
                    // brick falls through to null.
                    return deviceBrick.GetModel(DeviceParameters);
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the io port assignment for PV input data.
        /// </summary>
        /// <param name="pVStatusData">The pv status data.</param>
        /// <param name="inputNumber">The input number.</param>
        /// <param name="avatarName">Name of the avatar.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>Returns IOPortAssignmentData object</returns>
        private IOPortAssignmentData CreateIOPortAssignmentForPVInputData(PVStatusData pVStatusData, string inputNumber,
                                                                            string avatarName, string deviceName)
        {
            // An entry marked not visible gives null, which the caller treats as the end of the
            // module's channels.
            if (pVStatusData?.Visible == false)
            {
                return null;
            }

            // Name and formatted value are copied from the status entry, while DeviceName carries
            // the module's hardware value.
            return new IOPortAssignmentData()
            {
                DeviceName = deviceName,
                InputNumber = inputNumber,
                AvatarName = avatarName,
                InputName = pVStatusData.Name,
                Value = pVStatusData.Value
            };
        }

        /// <summary>
        /// Creates the io port assignment for PV switch data.
        /// </summary>
        /// <param name="pVStatusData">The pv status data.</param>
        /// <param name="digitalInputCount">The digital input count.</param>
        /// <param name="avatarName">Name of the avatar.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>Returns IOPortAssignmentData object</returns>
        private IOPortAssignmentData CreateIOPortAssignmentForPVSwitchData(PVStatusData pVStatusData, int digitalInputCount,
                                                                            string avatarName, string deviceName)
        {
            IOPortAssignmentData ioPortAssignmentData = new IOPortAssignmentData();

            // Same visibility rule as for PV inputs: not visible gives null and ends the module in
            // the caller.
            if (pVStatusData?.Visible == false)
            {
                return null;
            }

            ioPortAssignmentData.DeviceName = deviceName;
            // Uses the same "l" prefix and channel number as the command port rows, for example
            // channel 2 gives "l2".
            ioPortAssignmentData.InputNumber = "l" + digitalInputCount;
            ioPortAssignmentData.AvatarName = avatarName;
            ioPortAssignmentData.InputName = pVStatusData.Name;
            ioPortAssignmentData.Value = pVStatusData.Value;
            return ioPortAssignmentData;
        }

        /// <summary>
        /// Creates the io port assignment for temperature sensor.
        /// </summary>
        /// <param name="avatarInfo">The avatar info.</param>
        /// <param name="avatarName">Name of the avatar.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns>Returns IOPortAssignmentData object</returns>
        private IOPortAssignmentData CreateIOPortAssignmentForTemperatureSensor(AvatarInfo avatarInfo, string avatarName, string deviceName)
        {
            // The avatar model is fetched here and again for the enable attribute; both lookups
            // use the same slot.
            var modelObject = GetDeviceModel(avatarInfo.SlotId);
            string monitoringTemperatureSensorEnableId = "PRM#D701|ATB#Value";
            // The enable flag (INFORMATION D701) is listened to whatever its value, so switching
            // it on later rebuilds the list with a sensor row.
            var monitoringTemperatureSensorEnableAttr = GetDeviceModel(avatarInfo.SlotId)?.GetConfiguration("INFORMATION")?
                                                            .GetChild(monitoringTemperatureSensorEnableId) as IAttribute;
            //Attribute change listener
            AddOnAttributeValueChangeListener(monitoringTemperatureSensorEnableAttr);

            // Only the exact text "Yes" enables the sensor; any other value, or a missing
            // attribute, produces no row.
            if ("Yes".Equals(monitoringTemperatureSensorEnableAttr?.AsString()))
            {
                string motorMonitoringTemperatureId = "PRM#D336|ATB#Value";
                // Motor temperature D336 in MONITORING is the row's value, shown with its unit by
                // the base helper GetDisplayModeValueWithUnit.
                var motorMonitoringTemperatureAttr = modelObject?.GetConfiguration("MONITORING")?
                                                        .GetChild(motorMonitoringTemperatureId) as IAttribute;
                //Attribute change listener
                AddOnAttributeValueChangeListener(motorMonitoringTemperatureAttr);

                string temperatureSensorTypeId = "PRM#D426|ATB#Value";
                // Sensor type D426 in LPROVERHEAT decides only whether the NC suffix is added.
                var temperatureSensorTypeAttr = modelObject?.GetConfiguration("LPROVERHEAT")?
                                                    .GetChild(temperatureSensorTypeId) as IAttribute;
                //Attribute change listener
                AddOnAttributeValueChangeListener(temperatureSensorTypeAttr);

                // The row always sits on channel 0. "/NC0" is appended when one of the PT/NI
                // labels contains the sensor type text, using the same substring test as the PV
                // inputs; a null type gives the plain label.
                return new IOPortAssignmentData()
                {
                    DeviceName = deviceName,
                    AvatarName = avatarName,
                    InputName = "MotorOverheatInput",
                    Value = GetDisplayModeValueWithUnit(motorMonitoringTemperatureAttr),
                    InputNumber = (temperatureSensorTypeAttr?.AsString() == null || sensorTypesPTandNI.Find(x => x.Contains(temperatureSensorTypeAttr.AsString())) == null) ?
                                    "I0+/I0-" :
                                    "I0+/I0-/NC0"
                };
            }

            // When the sensor is disabled the caller gets null and leaves channel 0 free for a PV
            // input.
            return null;
        }

        /// <summary>
        /// Creates the io port assignment for command port.
        /// </summary>
        /// <param name="avatarInfo">The avatar info.</param>
        /// <param name="avatarName">Name of the avatar.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="portCounts">Port counts to get the input number</param>
        /// <returns>Returns IOPortAssignmentData object</returns>
        private List<IOPortAssignmentData> CreateIOPortAssignmentForCommandPort(AvatarInfo avatarInfo, out int portCounts,
                                                                                string avatarName, string deviceName)
        {
            var modelObject = GetDeviceModel(avatarInfo.SlotId);
            // The out count is set before the early return, so a missing model gives the caller
            // null with a count of 0.
            portCounts = 0;
            if (modelObject == null)
            {
                return null;
            }

            // Which command ports apply depends only on the avatar id; an id not matched below
            // leaves this list empty, which gives an empty result and a count of 0.
            List<string> commandPortsList = new List<string>();

            // Standard load avatars get command ports only when CONFIGURATION D1194 reads "Yes".
            // Its listener is registered before that check, so a later change to it rebuilds the
            // list.
            if (avatarInfo.ID.IsStandardLoadAvatar())
            {
                string nbOfDirectionsId = "CFG#CONFIGURATION|PRM#D1194|ATB#Value";
                var nbOfDirectionsAttr = modelObject.GetChild(nbOfDirectionsId) as IAttribute;
                AddOnAttributeValueChangeListener(nbOfDirectionsAttr);

                if ("Yes".Equals(nbOfDirectionsAttr?.AsString()))
                {
                    // L003 and L009 get three ports; L006, L010 and L012 add reverse for four;
                    // L011 has low and high speed forward; L014 has both speeds in both directions
                    // for six. Each array's order sets the channel labels.
                    if ("L003".Equals(avatarInfo.ID) || "L009".Equals(avatarInfo.ID))
                    {
                        commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_FORWARD_COMMAND, MANUAL_MODE_OVERRIDE });
                    }
                    else if ("L006".Equals(avatarInfo.ID) || "L010".Equals(avatarInfo.ID) || "L012".Equals(avatarInfo.ID))
                    {
                        commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_FORWARD_COMMAND, LOCAL_REVERSE_COMMAND, MANUAL_MODE_OVERRIDE });
                    }
                    else if ("L011".Equals(avatarInfo.ID))
                    {
                        commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_LOW_SPEED_FORWARD_COMMAND,
                                                            LOCAL_HIGH_SPEED_FORWARD_COMMAND, MANUAL_MODE_OVERRIDE });
                    }
                    else if ("L014".Equals(avatarInfo.ID))
                    {
                        commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_LOW_SPEED_FORWARD_COMMAND, LOCAL_HIGH_SPEED_FORWARD_COMMAND,
                                                            LOCAL_LOW_SPEED_REVERSE_COMMAND, LOCAL_HIGH_SPEED_REVERSE_COMMAND, MANUAL_MODE_OVERRIDE });
                    }
                }
            }
            else if (avatarInfo.ID.IsApplicationAvatar())
            {
                // Application avatars need no enabling parameter: A001 gets three ports, A005 and
                // A006 get two, and A007 and A008 add reverse for three.
                if ("A001".Equals(avatarInfo.ID))
                {
                    commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_FORWARD_COMMAND, MANUAL_MODE_OVERRIDE });
                }
                else if ("A005".Equals(avatarInfo.ID) || "A006".Equals(avatarInfo.ID))
                {
                    commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_FORWARD_COMMAND });
                }
                else if ("A007".Equals(avatarInfo.ID) || "A008".Equals(avatarInfo.ID))
                {
                    commandPortsList.AddRange(new[] { BYPASS_COMMAND, LOCAL_FORWARD_COMMAND, LOCAL_REVERSE_COMMAND });
                }
            }

            var commandConfigElements = new List<IOPortAssignmentData>();

            // Each port becomes one row, in list order.
            foreach (var portName in commandPortsList)
            {
                IAttribute attribute = null;
                // Every name that can be in commandPortsList has a case here, so attribute stays
                // null only when the model lacks that child.
                switch (portName)
                {
                    // Bypass, local forward, local reverse and manual override read STATUS
                    // parameters, while the speed commands further down read CONTROL parameters.
                    case BYPASS_COMMAND:
                        attribute = modelObject.GetChild("CFG#STATUS|PRM#D1042|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_FORWARD_COMMAND:
                        attribute = modelObject.GetChild("CFG#STATUS|PRM#D1043|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_REVERSE_COMMAND:
                        attribute = modelObject.GetChild("CFG#STATUS|PRM#D1044|ATB#Value") as IAttribute;
                        break;
                    case MANUAL_MODE_OVERRIDE:
                        attribute = modelObject.GetChild("CFG#STATUS|PRM#D1110|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_LOW_SPEED_FORWARD_COMMAND:
                        attribute = modelObject.GetChild("CFG#CONTROL|PRM#D347|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_HIGH_SPEED_FORWARD_COMMAND:
                        attribute = modelObject.GetChild("CFG#CONTROL|PRM#D348|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_LOW_SPEED_REVERSE_COMMAND:
                        attribute = modelObject.GetChild("CFG#CONTROL|PRM#D644|ATB#Value") as IAttribute;
                        break;
                    case LOCAL_HIGH_SPEED_REVERSE_COMMAND:
                        attribute = modelObject.GetChild("CFG#CONTROL|PRM#D353|ATB#Value") as IAttribute;
                        break;
                }
                // A missing attribute still yields a row, with an empty value and no listener.
                var attributeValue = string.Empty;
                if (attribute != null)
                {
                    // The boolean state is shown as the On or Off text from the project resources.
                    attributeValue = attribute.AsBoolean() ? Properties.Resources.On_Text : Properties.Resources.Off_Text;
                    AddOnAttributeValueChangeListener(attribute);
                }

                var assignmentData = new IOPortAssignmentData();

                // The label wraps every four ports: whenever the count is a multiple of four,
                // including 0 for the first port, it resets. Ports 0 to 3 get l0 to l3, and a
                // fifth and sixth get l0 and l1. The count returned is the value after the last
                // port, for example 3 for three ports and 2 for six.
                if (portCounts % 4 == 0)
                {
                    portCounts = 0;
                }

                assignmentData.DeviceName = deviceName;
                assignmentData.InputNumber = "l" + portCounts;
                assignmentData.AvatarName = avatarName;
                assignmentData.InputName = portName;
                assignmentData.Value = attributeValue;
                commandConfigElements.Add(assignmentData);
                portCounts++;
            }

            return commandConfigElements;
        }

        /// <summary>
        /// Gets the pv input data list.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Returns the list of PVStatus Data</returns>
        private List<PVStatusData> GetPvInputDataList(IModel model)
        {
            // pVStatusDataValue, keyed by status id, is what rejects a repeated id in the loop
            // below.
            Dictionary<string, IAttribute> pVStatusDataValue = new Dictionary<string, IAttribute>();
            List<IAttribute> unitScaleChangeListener = new List<IAttribute>();
            Dictionary<string, IAttribute> pVStatusDataIDAndName = new Dictionary<string, IAttribute>();
            Dictionary<IAttribute, IAttribute> enumChangeListener = new Dictionary<IAttribute, IAttribute>();
            List<PVStatusData> pVStatusDataList = new List<PVStatusData>();
            // PV inputs live in AIMANAGEMENT, where D1072 holds the configured count; if either is
            // missing the list is empty and nothing is listened to.
            IConfiguration analogInputConfiguration = model?.GetConfiguration("AIMANAGEMENT");
            var maximumPvInputElement = analogInputConfiguration?.GetChild("PRM#D1072|ATB#Value") as IAttribute;

            if (analogInputConfiguration == null || maximumPvInputElement == null)
            {
                return pVStatusDataList;
            }

            //Maximum pv inputs
            AddOnAttributeValueChangeListener(maximumPvInputElement);
            //List of name attributes for the pv inputs
            var inputUnitScaleAttributeList = new List<IAttribute>
            {
                analogInputConfiguration.GetChild("PRM#D1067|ATB#Value") as IAttribute,
                analogInputConfiguration.GetChild("PRM#D1068|ATB#Value") as IAttribute,
                analogInputConfiguration.GetChild("PRM#D1069|ATB#Value") as IAttribute,
                analogInputConfiguration.GetChild("PRM#D1070|ATB#Value") as IAttribute,
                analogInputConfiguration.GetChild("PRM#D1071|ATB#Value") as IAttribute
            };

            // The configured count bounds the loop. Entry i uses status id i from
            // pvInputsStatusDataIds and name attribute i from the list above; for example, a count
            // of 3 reads D1062, D1063 and D1064.
            uint maximaPvInputNumber = maximumPvInputElement.AsString().ToUInt();
            for (int i = 0; i < maximaPvInputNumber; i++)
            {
                IParameter analogInputMonitoringModel = analogInputConfiguration.GetParameter(pvInputsStatusDataIds[i]);
                var statusDataId = analogInputMonitoringModel?.Id;
                var value = analogInputMonitoringModel?.GetAttribute("Value");
                var scale = analogInputMonitoringModel?.GetAttribute("Scale");
                var unit = analogInputMonitoringModel?.GetAttribute("Unit");

                // An input is kept only if its parameter has Value, Scale and Unit. The value
                // check also short-circuits before ContainsKey, which throws on the null id a
                // missing parameter would give.
                if (value != null && scale != null && unit != null && !pVStatusDataValue.ContainsKey(statusDataId))
                {
                    pVStatusDataValue.Add(statusDataId, value);
                    unitScaleChangeListener.Add(scale);
                    unitScaleChangeListener.Add(unit);
                    pVStatusDataIDAndName[statusDataId] = inputUnitScaleAttributeList[i];
                    string pVStatusDataName = inputUnitScaleAttributeList[i].AsString();
                    // Visible when the id's position in the five-id list is below the configured
                    // count.
                    bool isPvInputDataVisible = pvInputsStatusDataIds.IndexOf(statusDataId) < maximaPvInputNumber;
                    // The value is formatted with its unit by the base helper; Scale and Unit are
                    // listened to as well, so a change to either reformats the value on rebuild.
                    var pVStatusDataValue1 = GetDisplayModeValueWithUnit(value);

                    pVStatusDataList.Add(new PVStatusData
                    {
                        Id = statusDataId,
                        Value = pVStatusDataValue1,
                        Name = pVStatusDataName,
                        Visible = isPvInputDataVisible
                    });

                    // Value, Scale, Unit and the name attribute are each listened to, so a change
                    // to any of them triggers a full rebuild.
                    AddOnAttributeValueChangeListener(value);
                    AddOnAttributeValueChangeListener(scale);
                    AddOnAttributeValueChangeListener(unit);
                    enumChangeListener.Add(inputUnitScaleAttributeList[i], value);
                    AddOnAttributeValueChangeListener(inputUnitScaleAttributeList[i]);
                }
            }

            // Entries follow the status-id order, which is the order CreateIOPortsAssignmentList
            // assigns to channels.
            return pVStatusDataList;
        }

        /// <summary>
        /// Gets the pv switch data list.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Returns the PVStatusData list</returns>
        private List<PVStatusData> GetPvSwitchDataList(IModel model)
        {
            Dictionary<string, IAttribute> pVStatusDataValue = new Dictionary<string, IAttribute>();
            Dictionary<string, IAttribute> pVStatusDataIDAndName = new Dictionary<string, IAttribute>();
            Dictionary<IAttribute, string> pvSwitchStateChangeListener = new Dictionary<IAttribute, string>();
            Dictionary<IAttribute, IAttribute> enumChangeListener = new Dictionary<IAttribute, IAttribute>();
            // PV switches mirror the PV input logic, using DIMANAGEMENT, where D1083 holds the
            // configured count.
            IConfiguration digitalInputConfiguration = model?.GetConfiguration("DIMANAGEMENT");
            List<PVStatusData> pVStatusDataList = new List<PVStatusData>();
            var pvDigitalListCountElement = digitalInputConfiguration?.GetChild("PRM#D1083|ATB#Value") as IAttribute;

            // Without the configuration or the count attribute the list is empty and nothing is
            // listened to.
            if (digitalInputConfiguration == null || pvDigitalListCountElement == null)
            {
                return pVStatusDataList;
            }

            AddOnAttributeValueChangeListener(pvDigitalListCountElement);
            // Name attributes D1078 to D1082 pair by index with status ids D1073 to D1077.
            var nameAttributeList = new List<IAttribute>
                {
                    digitalInputConfiguration.GetChild("PRM#D1078|ATB#Value") as IAttribute,
                    digitalInputConfiguration.GetChild("PRM#D1079|ATB#Value") as IAttribute,
                    digitalInputConfiguration.GetChild("PRM#D1080|ATB#Value") as IAttribute,
                    digitalInputConfiguration.GetChild("PRM#D1081|ATB#Value") as IAttribute,
                    digitalInputConfiguration.GetChild("PRM#D1082|ATB#Value") as IAttribute
                };
            // The configured count bounds the loop, indexing both the id list and the name list.
            uint pvSwitchStatusDataCount = pvDigitalListCountElement.AsString().ToUInt();

            for (int i = 0; i < pvSwitchStatusDataCount; i++)
            {
                var pVSwitchStatusModel = digitalInputConfiguration.GetParameter(pvSwitchStatusDataIds[i]);
                var pVSwitchStatusDataId = pVSwitchStatusModel?.Id;
                var value = pVSwitchStatusModel?.GetAttribute("Value");
                // Only Value is required here; the same ordering keeps a null id away from
                // ContainsKey.
                if (value != null && !pVStatusDataValue.ContainsKey(pVSwitchStatusDataId))
                {
                    pVStatusDataValue.Add(pVSwitchStatusDataId, value);
                    pvSwitchStateChangeListener.Add(value, pVSwitchStatusDataId);
                    pVStatusDataIDAndName[pVSwitchStatusDataId] = nameAttributeList[i];
                    string pVStatusDataName = nameAttributeList[i].AsString();
                    string pVStatusDataValue1 = string.Empty;
                    // Visible when the id's position in the five-id list is below the configured
                    // count.
                    bool isPvSwitchDataVisible = pvSwitchStatusDataIds.IndexOf(pVSwitchStatusDataId) < pvSwitchStatusDataCount;
                    // The switch state is shown as On or Off text, like the command ports.
                    pVStatusDataValue1 = value.AsBoolean() ? Properties.Resources.On_Text : Properties.Resources.Off_Text;

                    pVStatusDataList.Add(new PVStatusData
                    {
                        Id = pVSwitchStatusDataId,
                        Value = pVStatusDataValue1,
                        Name = pVStatusDataName,
                        Visible = isPvSwitchDataVisible
                    });

                    // Value and name are listened to, so toggling a switch or renaming it rebuilds
                    // the list.
                    AddOnAttributeValueChangeListener(value);
                    enumChangeListener.Add(nameAttributeList[i], value);
                    AddOnAttributeValueChangeListener(nameAttributeList[i]);
                }
            }

            return pVStatusDataList;
        }

        /// <summary>
        /// Adds the on attribute change listener to the dictionary list of data.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        private void AddOnAttributeValueChangeListener(IAttribute attribute)
        {
            // Null is ignored, so callers can pass lookup results unchecked. Every call adds one
            // subscription and one list entry, even for an attribute already listed, which keeps
            // RemoveListeners balanced.
            if (attribute != null)
            {
                listenerAttributes.Add(attribute);
                attribute.ValueChanged += OnAttributeValueChange;
            }
        }

        /// <summary>
        /// Called when model attribute value get changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="attribute">Changed attribute.</param>
        private void OnAttributeValueChange(object sender, IAttribute attribute)
        {
            // Any watched change rebuilds the whole list and pushes it as
            // "UpdateIOPortAssignmentData"; the changed attribute itself is not inspected, and the
            // rebuild re-registers every listener.
            SendInfoToHmi("UpdateIOPortAssignmentData", CreateIOPortsAssignmentList());
        }

        /// <summary>
        /// Called when island spacing get changed.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="attribute">Changed attribute</param>
        private void OnAvatarConfigurationChanged(object sender, IAttribute attribute)
        {
            // An island spacing change triggers the same full rebuild and push; unlike the
            // per-build listeners, this subscription survives the rebuild.
            SendInfoToHmi("UpdateIOPortAssignmentData", CreateIOPortsAssignmentList());
        }
    }
}
