/*
 * Watches a fixed set of bit parameters from the drive device's STATUS configuration and turns
 * them into one status line for the HMI and for the D_SystemStatus attribute. Initialize finds the
 * device brick, resolves that target attribute and subscribes to each selected bit's Value
 * attribute. Any bit change or synchronization change rebuilds the status by priority: error, then
 * warning, then ready. UnlinkDeviceParameters removes those subscriptions and empties both maps.
 * PerformAction handles three actions by reading a register, OR-ing in one bit and writing it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary;
using UIMessagesLibrary.UIBaseMessages;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using RENLAVO.FM;
using static DtmCommonPresenter.Properties.Resources;
using System.Linq;
using Linker;

namespace DtmCommonPresenter.ControlPanel
{
    /// <summary>
    /// Class management of Control panelPresenter
    /// </summary>
    public class ControlPanelPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Data model of the drive device brick; stays null when the brick is not found.
        /// </summary>
        private IModel avatarDeviceDataModel;
        /// <summary>
        /// Attribute that receives the chosen status text; it can stay null, so every write to it
        /// uses a null-conditional call.
        /// </summary>
        private IAttribute systemStatusAttribute;
        /// <summary>
        /// Maping for DI 
        /// </summary>
        private readonly Dictionary<IAttribute, MappedParameter> bitParameterMapping = new Dictionary<IAttribute, MappedParameter>();
        /// <summary>
        /// Maps each subscribed Value attribute to "WARNING", "READY" or "ERROR" for GetState. Keys
        /// are added once only, in the order warning, ready, error, so an Id in several lists keeps
        /// the first category.
        /// </summary>
        private readonly Dictionary<IAttribute, string> attributeStatusType = new Dictionary<IAttribute, string>();
        /// <summary>
        /// Parameter Ids whose true value counts as a warning. They are checked with Contains, so
        /// order and repeats do not change the result.
        /// </summary>
        private readonly List<string> warning = new List<string> { "D530", "D825", "D828", "D105", "D104", "D102", "D828", "D754", "D1010" };
        private readonly List<string> ready = new List<string> { "D826" };
        private readonly List<string> error = new List<string> { "D827" };

        #region Public Methods
        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="controlsInfo"></param>
        /// <returns></returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // Builds the element path of the drive brick from the shared path pattern.
            string path = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
            ParametersManagerBrick avatarDeviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
            if (avatarDeviceBrick != null)
            {
                // The STATUS configuration below is read from this model, so an absent model
                // leaves systemStatusAttribute null.
                avatarDeviceDataModel = avatarDeviceBrick.GetModel(DeviceParameters);

                IConfiguration configuration = avatarDeviceDataModel?.GetConfiguration("STATUS");
                IParameter parameter = configuration?.GetParameter("D_SystemStatus");
                systemStatusAttribute = parameter?.GetAttribute("Value");

                // Runs only when the brick exists; otherwise no handlers are attached and both
                // maps stay empty.
                RegisterStatusParameters();
            }

            // The base initialization runs whether or not the brick was found.
            return base.Initialize(controlsInfo);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Unlink the device parameters.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // unregister IAttribute.ValueChanged for status IAttributes
            if (bitParameterMapping != null)
            {
                // Detaches the same handler that RegisterStatusParameters attached, before the map
                // that holds the attributes is cleared.
                foreach (var param in bitParameterMapping)
                {
                    var mappedParam = param.Value;
                    if (mappedParam != null)
                    {
                        if (mappedParam.Value != null)
                        {
                            mappedParam.Value.ValueChanged -= OnAttribute_ValueChanged;
                        }
                    }
                }
                // Clearing after detaching means later value changes no longer reach this
                // presenter.
                bitParameterMapping.Clear();
            }

            // reset status
            if (attributeStatusType != null)
            {
                attributeStatusType.Clear();
            }
        }

        /// <summary>
        /// Performs the specified action
        /// </summary>
        /// <param name="actionId">actionId</param>
        /// <param name="arguments">arguments</param>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Each of the three handled actions answers with PerformActionRspExt, whose Success is
            // true only if both the read and the write succeed.
            UiResponseMessage response;
            bool success = false;
            if ("RESET_SYSTEM".Equals(actionId))
            {
                // With no provider or a provider in timeout, nothing is read or written and the
                // response reports false.
                if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                {
                    success = CommunicationProvider.ReadParameter(8501, out ushort value315);

                    if (success)
                    {
                        // Read-modify-write keeps the other bits: a read value of 0x0011 becomes
                        // 0x0019 after OR-ing 0x08.
                        value315 |= 0x08;
                        success = CommunicationProvider.WriteParameter(8501, value315);
                        // Traces only when the write fails.
                        Trace.WriteLineIf(!success, $"SHG::ControlPanel::SwitchOffIsland()::Failed to write value={value315}");
                    }
                }

                response = new PerformActionRspExt(panelId)
                {
                    Success = success
                };
            }
            else if ("SWITCH_OFF_ISLAND".Equals(actionId))
            {
                // The culture is set lazily so the message box text below is taken from the UI
                // culture.
                if (Properties.Resources.Culture == null)
                {
                    Properties.Resources.Culture = kernel.ServicesManager.GetUICulture();
                }

                // Only a Yes answer goes on to the register write; No leaves success false.
                var buttonResult = DisplayMessageBox(Message_Title_Switch_Off_Island, new List<string> { Message_Switch_Off_Island }, MsgIco.eQuestion, MsgStyle.eYesNo, MsgBt.eYes);
                if (buttonResult == MsgBt.eYes)
                {
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                    {
                        success = CommunicationProvider.ReadParameter(8503, out ushort value317);

                        if (success)
                        {
                            // Sets only bit 0x02: a read value of 0x0004 is written back as
                            // 0x0006.
                            value317 |= 0x02;
                            success = CommunicationProvider.WriteParameter(8503, value317);
                            Trace.WriteLineIf(!success, $"SHG::ControlPanel::SwitchOffIsland()::Failed to write value={value317}");
                        }
                    }
                }

                response = new PerformActionRspExt(panelId)
                {
                    Success = success
                };
            }
            else if ("RESET_TRIPS".Equals(actionId))
            {
                if (AvatarTopology != null)
                {
                    // Each avatar except the three excluded IDs is handled on its own unit through
                    // CommunicationProvider2.
                    foreach (AvatarInfo avatar in AvatarTopology.Avatars)
                    {
                        if (!new List<string> { "S001", "D004", "D005" }.Contains(avatar.ID))
                        {
                            string actionKey = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);

                            // The unit id is looked up by the avatar's brick path; avatars without
                            // a mapping, or with unit id 255, are skipped.
                            if (AvatarTopology.UnitIDMapping != null && AvatarTopology.UnitIDMapping.TryGetValue(actionKey, out ushort unitId)
                                && CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() && unitId != 255)
                            {
                                // success is reassigned for each avatar that is tried, so the
                                // response reflects the last one; it stays false when none is
                                // tried.
                                success = CommunicationProvider2.ReadParameter(unitId, 8501, out ushort value315);

                                if (success)
                                {
                                    value315 |= 0x08;
                                    success = CommunicationProvider2.WriteParameter(unitId, 8501, value315);
                                    Trace.WriteLineIf(!success, $"SHG::ControlPanel::ResetTrips()::Failed to write for unitId={unitId} value={value315}");
                                }
                            }
                        }
                    }
                }

                response = new PerformActionRspExt(panelId)
                {
                    Success = success
                };
            }
            else
            {
                // Any other action id is passed to the base presenter unchanged.
                response = base.PerformAction(actionId, arguments);
            }

            return response;
        }

        /// <summary>
        /// Processes the attribute value changed for the IAttribute Synchronized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // The base runs first, then the status text is chosen from the synchronization state.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            // Display Status text
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Only a value whose string equals SynchronizedYes counts as online; every other
                // value shows offline.
                UpdateStatusOnline();
            }
            else
            {
                UpdateStatusOffline();
            }
        }

        #endregion
        /// <summary>
        /// update offline presentation text
        /// </summary>
        private void UpdateStatusOffline()
        {
            // Offline always shows the offline label with State.Off, whatever the bits hold.
            SendInfoToHmi("UPDATE_STATUS", new AvatarDeviceStatus
            {
                Label = Properties.Resources.Label_Offline,
                State = State.Off
            });

            // The offline label is also copied to the system status attribute.
            systemStatusAttribute?.ChangeFrom(this, Properties.Resources.Label_Offline, true);
        }

        /// <summary>
        /// update status when online
        /// </summary>
        private void UpdateStatusOnline()
        {
            // sa holds the LongLabel to show and value holds the bit attribute that decides the
            // HMI state.
            IAttribute sa = null;
            IAttribute value = null;
            foreach (MappedParameter p in bitParameterMapping.Values)
            {
                // There is no break, so when several error bits are true the last one in
                // enumeration order wins. The warning and ready tiers work the same way.
                if (error.Contains(p.Parameter.Id) && p.Value != null && p.Value.AsBoolean())
                {
                    sa = p.Parameter.GetAttribute("LongLabel");
                    value = p.Value;
                }
            }
            // Warnings are searched only if no true error bit with a LongLabel was found.
            if (sa == null)
            {
                foreach (MappedParameter p in bitParameterMapping.Values)
                {
                    if (warning.Contains(p.Parameter.Id) && p.Value != null && p.Value.AsBoolean())
                    {
                        sa = p.Parameter.GetAttribute("LongLabel");
                        value = p.Value;
                    }
                }
            }
            // Ready bits are searched only after both higher tiers found nothing.
            if (sa == null)
            {
                foreach (MappedParameter p in bitParameterMapping.Values)
                {
                    if (ready.Contains(p.Parameter.Id) && p.Value != null && p.Value.AsBoolean())
                    {
                        sa = p.Parameter.GetAttribute("LongLabel");
                        value = p.Value;
                    }
                }
            }
            // The chosen label goes both to the HMI and to the system status attribute, and the
            // method returns.
            if (sa != null)
            {
                string txt = sa.AsString();
                SendInfoToHmi("UPDATE_STATUS", new AvatarDeviceStatus
                {
                    Label = txt,
                    State = GetState(value)
                });
                systemStatusAttribute?.ChangeFrom(this, txt, true);
                return;
            }
            // If no mapped bit is true, this loop sends nothing, so the HMI and the system status
            // attribute keep their previous text.
            foreach (MappedParameter p in bitParameterMapping.Values)
            {
                if (p.Value != null && p.Value.AsBoolean())
                {
                    IAttribute Al = p.Parameter.GetAttribute("LongLabel");
                    if (Al != null)
                    {
                        string txt = Al.AsString();
                        SendInfoToHmi("UPDATE_STATUS", new AvatarDeviceStatus
                        {
                            Label = txt,
                            State = GetState(p.Value)
                        });
                        systemStatusAttribute?.ChangeFrom(this, txt, true);
                    }
                }
            }
        }



        /// <summary>
        /// Maps the parameters.
        /// </summary>
        private void RegisterStatusParameters()
        {
            // Only parameters whose Id is in one of the three lists are subscribed; all others in
            // STATUS are ignored.
            IConfiguration statusConfiguration = avatarDeviceDataModel.GetConfiguration("STATUS");
            if (statusConfiguration != null)
            {
                foreach (IParameter parameter in statusConfiguration.GetParameters())
                {
                    if (error.Contains(parameter.Id) || warning.Contains(parameter.Id) || ready.Contains(parameter.Id))
                    {
                        // The Value attribute is both the key in the two maps and the source of
                        // change notifications.
                        IExtendedAttribute valueAttribute = parameter.GetAttribute("Value");

                        if (valueAttribute != null)
                        {
                            // build a dictionary "IAttribute - Type", whereas Type might be READY, WARNING, ERROR
                            if (warning.Contains(parameter.Id) && !attributeStatusType.ContainsKey(valueAttribute))
                            {
                                // Category checks run as warning, ready, error, and the
                                // ContainsKey guard keeps the first category that matches.
                                attributeStatusType.Add(valueAttribute, "WARNING");
                            }
                            if (ready.Contains(parameter.Id) && !attributeStatusType.ContainsKey(valueAttribute))
                            {
                                attributeStatusType.Add(valueAttribute, "READY");
                            }
                            if (error.Contains(parameter.Id) && !attributeStatusType.ContainsKey(valueAttribute))
                            {
                                attributeStatusType.Add(valueAttribute, "ERROR");
                            }

                            MappedParameter mappedParameter = new MappedParameter
                            {
                                Parameter = parameter,
                                Value = valueAttribute
                            };

                            // register IAttribute.ValueChanged to overall mapping
                            valueAttribute.ValueChanged += OnAttribute_ValueChanged;
                            // The key is the same attribute used in attributeStatusType, so
                            // GetState(p.Value) finds the category of a mapped parameter.
                            bitParameterMapping[mappedParameter.Value] = mappedParameter;
                        }
                    }
                }
            }

            // hande initial presentation
            if (IsOnline)
            {
                // The first display is set right after subscribing, so it does not wait for the
                // first value change.
                UpdateStatusOnline();
            }
            else
            {
                if (!IsOnline)
                {
                    UpdateStatusOffline();
                }
            }
        }

        /// <summary>
        /// gets the state as the enum type (in accorance to HMI)
        /// </summary>
        private State GetState(IAttribute attribute)
        {
            // An attribute missing from the category map, or with an unknown category, maps to
            // State.Off.
            State res = State.Off;
            if (attributeStatusType.TryGetValue(attribute, out string val))
            {
                switch (val)
                {
                    case "READY":
                        res = State.Ready;
                        break;
                    case "WARNING":
                        res = State.Warning;
                        break;
                    case "ERROR":
                        res = State.Error;
                        break;
                    default:
                        break;
                }

            }
            return res;
        }

        /// <summary>
        /// update attribute value changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Every change of any subscribed bit recomputes the whole status; the changed
            // attribute itself is not used.
            if (IsOnline)
            {
                UpdateStatusOnline();
            }
            else
            {
                if (!IsOnline)
                {
                    UpdateStatusOffline();
                }
            }
        }
        /// <summary>
        /// Class to manage the parameters with values
        /// </summary>
        private class MappedParameter
        {
            /// <summary>
            /// Gives UpdateStatusOnline the Id and LongLabel of the parameter that owns a bit.
            /// </summary>
            public IParameter Parameter
            {
                get;
                set;
            }

            /// <summary>
            /// The bit whose AsBoolean value marks the status as active; it is also the key for
            /// GetState.
            /// </summary>
            public IAttribute Value
            {
                get;
                set;
            }
        }
    }
}
