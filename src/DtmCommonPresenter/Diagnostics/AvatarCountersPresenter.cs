/*
 * Serves a device avatar's diagnostic counters to the HMI and handles requests to reset them. Info
 * requests read parameter groups named "Diagnostic." plus a group name from the device model,
 * which is found through the parameters manager brick of the client owner. Trip record registers
 * are returned as records, and each register's Value attribute is subscribed so later changes are
 * pushed one record at a time as "UpdateTripRecord". Reset actions look up the unit ID for the
 * same brick path in the avatar topology and write a command code to a register whose address is
 * read from the model. Subscriptions are replaced on every trip record request and dropped when
 * device parameters are unlinked.
 */
using System;
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Commands;
using DtmCommonShared.Model;
using DtmParameterTemplate;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Groups;

namespace DtmCommonPresenter.Diagnostics
{
    class AvatarCountersPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Prepended to every group name, so "TripCounters" is looked up as
        /// "Diagnostic.TripCounters".
        /// </summary>
        private const string DiagnosticPrefix = "Diagnostic.";

        /// <summary>
        /// Value attributes currently wired to TripRecordRegisterValueAttr_ValueChanged, kept so
        /// the handler can be detached again; GetTripRecordRegisters replaces the list on each
        /// call.
        /// </summary>
        private List<IAttribute> tripRecordRegisterAttributes = new List<IAttribute>();

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage result = null;
            if ("GetTripCountersInfo".Equals(infoId))
            {
                result = new GetInfoRsp(panelId) { Value = GetParametersList("TripCounters") };
            }
            else if ("GetWarningCountersInfo".Equals(infoId))
            {
                result = new GetInfoRsp(panelId) { Value = GetParametersList("WarningCounters") };
            }
            else if ("GetAutoResetCountersInfo".Equals(infoId))
            {
                result = new GetInfoRsp(panelId) { Value = GetParametersList("AutoResetRetry") };
            }
            else if ("GetTripRecordRegisters".Equals(infoId))
            {
                // Unlike the three counter groups, this request returns trip event records and
                // also replaces the value-change subscriptions as a side effect.
                result = new GetInfoRsp(panelId) { Value = GetTripRecordRegisters("TripRecord") };
            }
            else
            {
                result = base.GetInfoIdValue(infoId);
            }
            return result;
        }

        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage result = null;
            if ("ResetCounter".Equals(actionId) && (arguments is string))
            {
                // Success is set before anything is checked, so an unknown counter type, a missing
                // unit ID or a provider in timeout still returns success with nothing written.
                result = new PerformActionRspExt(panelId) { Success = true };

                string counterType = arguments as string;
                bool isValid = false;
                // The default is only a placeholder: it is written only when isValid becomes true,
                // so an unrecognised counter type sends no command.
                RstCmd cmd = RstCmd.TRP;
                string clientId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                // The same brick path keys both the unit ID lookup here and the model lookup in
                // GetDeviceModel.
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clientId);
                ushort unitID;
                if (AvatarTopology != null && AvatarTopology.UnitIDMapping != null && AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out unitID))
                {
                    if ("Trip".Equals(counterType))
                    {
                        isValid = true;
                        cmd = RstCmd.TRP;
                    }
                    else if ("Warning".Equals(counterType))
                    {
                        isValid = true;
                        cmd = RstCmd.WRN;
                    }

                    // Trip and warning resets go through CommunicationProvider2, while system
                    // resets below use CommunicationProvider; each write is skipped while its
                    // provider reports a timeout.
                    if (isValid && CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout())
                    {
                        CommunicationProvider2.WriteParameter(unitID, Register("CFG#Prot_ProtRO|PRM#protRstCmd"), (ushort)cmd);
                    }
                }
            }
            else if ("SystemAvatarResetCounter".Equals(actionId) && (arguments is string))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                string counterType = arguments as string;
                string clientId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clientId);
                ushort unitID;
                if (AvatarTopology != null && AvatarTopology.UnitIDMapping != null && AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out unitID))
                {
                    // All three system counter types write to the same register and differ only in
                    // the command value; any other type writes nothing.
                    if ("SystemMinorFaultsCntrRstCmd".Equals(counterType))
                    {
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            CommunicationProvider.WriteParameter(unitID, Register("CFG#SYSAppOpRunDataBlock|PRM#sysAppOpRunCountEvtsR1Cmd"), (ushort)CntrResetCmd.RESET_MINOR_FAULT);
                        }
                    }
                    else if ("FieldbusComErrorsCntrRstCmd".Equals(counterType))
                    {
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            CommunicationProvider.WriteParameter(unitID, Register("CFG#SYSAppOpRunDataBlock|PRM#sysAppOpRunCountEvtsR1Cmd"), (ushort)CntrResetCmd.RESET_FIELDBUS_COM_ERROR);
                        }
                    }
                    else if ("SystemWarningsCntrRstCmd".Equals(counterType))
                    {
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            CommunicationProvider.WriteParameter(unitID, Register("CFG#SYSAppOpRunDataBlock|PRM#sysAppOpRunCountEvtsR1Cmd"), (ushort)CntrResetCmd.RESET_WARNING);
                        }
                    }
                }
            }
            else
            {
                result = base.PerformAction(actionId, arguments);
            }
            return result;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Handlers are removed before the list is cleared, so changes on model attributes stop
            // reaching this presenter once it is unlinked.
            if (tripRecordRegisterAttributes != null && tripRecordRegisterAttributes.Count > 0)
            {
                foreach (IAttribute attribute in tripRecordRegisterAttributes)
                {
                    attribute.ValueChanged -= TripRecordRegisterValueAttr_ValueChanged;
                }
                tripRecordRegisterAttributes.Clear();
            }
            base.UnlinkDeviceParameters();
        }

        private IModel GetDeviceModel()
        {
            string clientId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            string dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as string;
            // The data source ID is only checked for being non-empty; null is returned when either
            // ID is empty, when there is no kernel, or when no brick exists at the path.
            if (!string.IsNullOrEmpty(clientId) && !string.IsNullOrEmpty(dataSourceId) && kernel != null)
            {
                string theBrickPath = string.Format(PARAMETER_BRICK_PATH, clientId);
                var pManager = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(theBrickPath);
                if (pManager != null)
                {
                    return pManager.GetModel(DeviceParameters);
                }
            }
            return null;
        }

        /// <summary>
        /// The register of a parameter of the avatar's model: its Modbus address in the device's register table.
        /// </summary>
        private ushort Register(string parameterPath)
        {
            // For "CFG#Prot_ProtRO|PRM#protRstCmd" the attribute looked up is
            // "CFG#Prot_ProtRO|PRM#protRstCmd|ATB#mbAddress". When the model or the attribute is
            // missing, Convert.ToUInt16 gets null and returns 0; a value that cannot convert to
            // ushort throws.
            return Convert.ToUInt16((GetDeviceModel() as IElement)?.GetChild(parameterPath + "|ATB#mbAddress") is IAttribute address ? address.AsObject() : null);
        }

        private IList<ParameterControlInfo> GetParametersList(string groupName)
        {
            IModel deviceModel = GetDeviceModel();
            IGroup diagGroup = deviceModel?.GetGroup(DiagnosticPrefix + groupName);
            // A missing model or group gives a null list, which is passed on to
            // GetParameterControlInfo unchanged.
            IList<IParameter> parameters = diagGroup?.GetParameters();
            return GetParameterControlInfo(parameters);
        }

        private List<TripEventRecord> GetTripRecordRegisters(string groupName)
        {
            // The handlers from the previous request are detached first, so asking again does not
            // stack duplicate handlers on the same attributes.
            foreach (IAttribute attribute in tripRecordRegisterAttributes)
            {
                attribute.ValueChanged -= TripRecordRegisterValueAttr_ValueChanged;
            }
            tripRecordRegisterAttributes = new List<IAttribute>();
            List<TripEventRecord> tripRecords = new List<TripEventRecord>();
            IModel deviceModel = GetDeviceModel();
            IGroup diagGroup = deviceModel?.GetGroup(DiagnosticPrefix + groupName);
            IList<IParameter> parameters = diagGroup?.GetParameters();
            if (parameters == null)
            {
                // When the model or group is absent, the result is empty and no attribute stays
                // subscribed.
                return tripRecords;
            }
            foreach (IParameter parameter in parameters)
            {
                IAttribute valueAttr = parameter.GetAttribute("Value");
                IAttribute tripValueAttr = parameter.GetAttribute("TripEvent");
                // Only parameters that have both a Value and a TripEvent attribute become records
                // and get subscribed.
                if (valueAttr != null && tripValueAttr != null)
                {
                    valueAttr.ValueChanged += TripRecordRegisterValueAttr_ValueChanged;
                    string registerValue = GetDisplayModeValue(parameter, "Value");
                    string tripRegisterValue = tripValueAttr.AsDisplayedValue();
                    // The trip ID is blanked when there is no timestamp or the raw TripEvent is
                    // "0". For example, an empty Value with TripEvent "12" still gives TripId "".
                    if (string.IsNullOrEmpty(registerValue) || "0".Equals(tripValueAttr.AsString()))
                    {
                        tripRegisterValue = string.Empty;
                    }
                    tripRecords.Add(new TripEventRecord { ParameterID = parameter.Id, DateTimeStamp = registerValue, TripId = tripRegisterValue });
                    tripRecordRegisterAttributes.Add(valueAttr);
                }
            }
            return tripRecords;
        }

        /// <summary>
        /// Rebuilds a single record with the same blanking rule as GetTripRecordRegisters, so the
        /// two must stay in step for pushed updates to match the initial list.
        /// </summary>
        private void TripRecordRegisterValueAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Subscribed attributes whose parent is not a TripRecordParameter raise no update.
            if (attribute != null && attribute.Parent is TripRecordParameter)
            {
                TripRecordParameter tripRecord = attribute.Parent as TripRecordParameter;
                if (tripRecord != null)
                {
                    IExtendedAttribute tripValueAttr = tripRecord.GetAttribute("TripEvent");
                    if (tripValueAttr != null)
                    {
                        string registerValue = GetDisplayModeValue(tripRecord, "Value");
                        string tripRegisterValue = tripValueAttr.AsDisplayedValue();
                        if (string.IsNullOrEmpty(registerValue) || "0".Equals(tripValueAttr.AsString()))
                        {
                            tripRegisterValue = string.Empty;
                        }

                        // The record carries the parameter ID, which identifies which entry of the
                        // list returned by GetTripRecordRegisters has changed.
                        SendInfoToHmi("UpdateTripRecord", new TripEventRecord { ParameterID = tripRecord.Id, DateTimeStamp = registerValue, TripId = tripRegisterValue });
                    }
                }
            }
        }
    }
}
