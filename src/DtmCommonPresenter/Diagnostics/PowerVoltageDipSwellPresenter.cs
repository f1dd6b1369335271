/*
 * Serves the voltage dip/swell diagnostic page. It answers HMI info requests with two
 * voltage-management parameters or with the dip and swell record registers, and turns two reset
 * actions into a device parameter write. Building the registers reads the drive model's
 * Diagnostics.DipRecords and Diagnostics.SwellRecords groups, subscribes to every value attribute
 * found there and caches the built registers in voltRecordRegisters. A later value change finds
 * the cached register that holds the changed parameter, updates its magnitude or one timestamp in
 * place and pushes the whole register to the HMI. UnlinkDeviceParameters detaches those
 * subscriptions and empties the attribute lists.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared.Commands;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using DtmParameterTemplate;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Handles the Voltage Dip/Swell view and its datasets.
    /// </summary>
    public class PowerVoltageDipSwellPresenter : DtmCommonBusinessPresenter
    {
        private const string DiagnosticPrefix = "Diagnostic.";
        /// <summary>
        /// Value attributes subscribed to the dip handler, kept so UnlinkDeviceParameters can
        /// detach exactly these.
        /// </summary>
        private List<IAttribute> dipRecordRegisterAttributes = new List<IAttribute>();
        private List<IAttribute> swellRecordRegisterAttributes = new List<IAttribute>();
        /// <summary>
        /// Registers last returned for GET_DIP_SWELL_RECORD_REGISTERS; the change handlers edit
        /// these same objects and resend them.
        /// </summary>
        private List<VoltageRecordRegister> voltRecordRegisters = new List<VoltageRecordRegister>();

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage rsp = null;

            // Both parameters come from the "DEV#Drive" brick, not from the client owner's brick
            // that the reset actions use.
            if ("GET_PARAMETER_INFO".Equals(infoId))
            {
                string brickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
                ParametersManagerBrick brick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);

                if (brick != null)
                {
                    IModel model = brick.GetModel(DeviceParameters);
                    if (model != null)
                    {
                        // Build the Parameter list to feed the grid.
                        var parameter1 = model.GetChild("CFG#VOLTAGEMANAGEMENT|PRM#D607") as IParameter;
                        var parameter2 = model.GetChild("CFG#VOLTAGEMANAGEMENT|PRM#D623") as IParameter;

                        // If either parameter is missing from the model, rsp stays null and no
                        // grid data is returned.
                        if (parameter1 != null && parameter2 != null)
                        {
                            var parameterIList = new List<IParameter>() { parameter1, parameter2 };
                            var parametersList = GetParameterControlInfo(parameterIList);
                            rsp = new GetInfoRsp(this.panelId) { Value = parametersList };
                        }
                    }
                }
            }
            else if ("GET_DIP_SWELL_RECORD_REGISTERS".Equals(infoId))
            {
                // Each request rebuilds the registers and adds fresh subscriptions for their
                // attributes.
                rsp = new GetInfoRsp(this.panelId) { Value = GetVolatgeDipSwellRecordRegisters() };
            }
            else
            {
                rsp = base.GetInfoIdValue(infoId);
            }

            return rsp;
        }

        /// <summary>
        /// Handles the action requests.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="arguments">The arguments to be passed.</param>
        /// <returns>Returns UI response.</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage rsp = null;

            // Both reset actions report Success = true whether or not the write below takes place.
            if ("VoltageSwellCntrRstCmd".Equals(actionId))
            {
                rsp = new PerformActionRspExt(this.panelId) { Success = true };

                VoltageManagement resetCommand = VoltageManagement.VOLT_MNTRG_CNTR_SWELL_RESET_CMD;

                // The owner id selects the brick path whose mapped unit id addresses the write.
                var owner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                ushort unitId;
                var brickPath = string.Format(PARAMETER_BRICK_PATH, owner);

                // The write is skipped when the topology has no unit id for this brick path, or
                // the communication provider is absent or in timeout.
                if (this.AvatarTopology != null && this.AvatarTopology.UnitIDMapping != null && this.AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out unitId) && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    // Writes the command's enum value, cast to ushort, as parameter 711 of that
                    // unit.
                    this.CommunicationProvider.WriteParameter(unitId, 711, (ushort)resetCommand);
                }
            }
            else if ("VoltageDipCntrRstCmd".Equals(actionId))
            {
                // Same flow as the swell reset, differing only in the command value written.
                rsp = new PerformActionRspExt(this.panelId) { Success = true };

                VoltageManagement resetCommand = VoltageManagement.VOLT_MNTRG_CNTR_DIP_RESET_CMD;

                var owner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                ushort unitId;
                var brickPath = string.Format(PARAMETER_BRICK_PATH, owner);

                if (this.AvatarTopology != null && this.AvatarTopology.UnitIDMapping != null && this.AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out unitId) && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    this.CommunicationProvider.WriteParameter(unitId, 711, (ushort)resetCommand);
                }
            }
            else
            {
                // Any other action id is handled by the base presenter.
                rsp = base.PerformAction(actionId, arguments);
            }

            return rsp;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Each list is detached from its own handler, because dip and swell attributes were
            // subscribed to different methods.
            if (this.dipRecordRegisterAttributes != null && this.dipRecordRegisterAttributes.Count > 0)
            {
                foreach (IAttribute attr in this.dipRecordRegisterAttributes)
                {
                    attr.ValueChanged -= this.DipRecordRegisterValueAttr_ValueChanged;
                }
                // Clearing afterwards leaves nothing for a later unlink to detach again.
                this.dipRecordRegisterAttributes.Clear();
            }

            if (this.swellRecordRegisterAttributes != null && this.swellRecordRegisterAttributes.Count > 0)
            {
                foreach (IAttribute attr in this.swellRecordRegisterAttributes)
                {
                    attr.ValueChanged -= this.SwellRecordRegisterValueAttr_ValueChanged;
                }
                this.swellRecordRegisterAttributes.Clear();
            }

            // The base unlink runs only after this class's own subscriptions are removed.
            base.UnlinkDeviceParameters();
        }

        private List<VoltageRecordRegister> GetVolatgeDipSwellRecordRegisters()
        {
            // New lists are created before GetVoltageRecordRegisters fills them with the
            // attributes it subscribes.
            this.dipRecordRegisterAttributes = new List<IAttribute>();
            this.swellRecordRegisterAttributes = new List<IAttribute>();
            IModel deviceModel = this.GetDeviceModel();
            this.voltRecordRegisters = new List<VoltageRecordRegister>();
            // Dip registers come first, then swell registers, and each block is sorted on its own
            // by magnitude parameter id.
            voltRecordRegisters.AddRange(this.GetVoltageRecordRegisters(deviceModel, "DipRecords"));
            voltRecordRegisters.AddRange(this.GetVoltageRecordRegisters(deviceModel, "SwellRecords"));

            return voltRecordRegisters;
        }

        private IModel GetDeviceModel()
        {
            // The brick path is fixed to "DEV#Drive"; null is returned when no brick is found
            // there.
            string brickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
            ParametersManagerBrick brick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);

            if (brick != null)
            {
                return brick.GetModel(DeviceParameters);
            }

            return null;
        }

        /// <summary>
        /// Builds one register per subgroup of Diagnostics.{recordType} that holds exactly three
        /// parameters, and subscribes each parameter's Value attribute to the handler matching
        /// recordType.
        /// </summary>
        private IEnumerable<VoltageRecordRegister> GetVoltageRecordRegisters(IModel model, string recordType)
        {
            var registerList = new List<VoltageRecordRegister>();
            // A null model or a missing group yields an empty sequence.
            var recordTypeGroup = model?.GetGroup($"Diagnostics.{ recordType}");
            if (recordTypeGroup == null)
            {
                return registerList;
            }

            foreach (var gd in recordTypeGroup?.GetSubgroups())
            {
                var parameters = gd?.GetParameters();
                foreach (var param in parameters)
                {
                    // Every parameter with a Value attribute is subscribed, including those in
                    // subgroups that produce no register.
                    var valueAttribute = param.GetAttribute("Value");

                    if (valueAttribute != null)
                    {
                        if ("DipRecords".Equals(recordType))
                        {
                            valueAttribute.ValueChanged += this.DipRecordRegisterValueAttr_ValueChanged;
                            this.dipRecordRegisterAttributes.Add(valueAttribute);
                        }
                        else if ("SwellRecords".Equals(recordType))
                        {
                            valueAttribute.ValueChanged += this.SwellRecordRegisterValueAttr_ValueChanged;
                            this.swellRecordRegisterAttributes.Add(valueAttribute);
                        }
                    }
                }

                // Position decides meaning: parameter 0 is the magnitude, 1 the start time and 2
                // the stop time; a subgroup with two parameters, for example, is subscribed but
                // adds no register.
                if (parameters.Count == 3)
                {
                    registerList.Add(
                         new VoltageRecordRegister
                         {
                             VoltMagnitudeParameterId = (parameters[0] as IElement)?.Id,
                             VoltMagnitudeValue = this.GetDisplayModeValueWithUnit(parameters[0]?.GetAttribute("Value")),
                             VoltStartDateTimeRecord = new VoltageManagementDateRecord
                             {
                                 VoltDateParameterId = (parameters[1] as IElement)?.Id,
                                 DateTimeStamp = this.GetDisplayModeValue(parameters[1], "Value")
                             },
                             VoltStopDateTimeRecord = new VoltageManagementDateRecord
                             {
                                 VoltDateParameterId = (parameters[2] as IElement)?.Id,
                                 DateTimeStamp = this.GetDisplayModeValue(parameters[2], "Value")
                             },
                             Type = recordType
                         });
                }
            }
            // The ids are compared as text, not as numbers.
            return registerList.OrderBy(x => x.VoltMagnitudeParameterId);
        }

        private void DipRecordRegisterValueAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // Finds the cached dip register that owns this attribute's parameter and sends it,
                // with the changed field refreshed, under the "DipRecords" key.
                var recordRegister = this.GetVoltageRecordRegister(attribute, this.voltRecordRegisters, "DipRecords");
                this.SendInfoToHmi("DipRecords", recordRegister);
            }
        }

        private void SwellRecordRegisterValueAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // Same as the dip handler, but matches only swell registers and sends under
                // "SwellRecords".
                var recordRegister = this.GetVoltageRecordRegister(attribute, this.voltRecordRegisters, "SwellRecords");
                this.SendInfoToHmi("SwellRecords", recordRegister);
            }
        }

        /// <summary>
        /// Finds the cached register of recordType that contains the changed attribute's parameter
        /// and writes the new display value into it; because the instance is shared with
        /// voltRecordRegisters, the cache stays current for later changes.
        /// </summary>
        private VoltageRecordRegister GetVoltageRecordRegister(IAttribute attribute, List<VoltageRecordRegister> recordRegisters, string recordType)
        {
            // Stays an empty register when the attribute is null or no cached register has this
            // type.
            var updatedRegister = new VoltageRecordRegister();

            if (attribute != null && recordRegisters != null && recordRegisters.Any(x => x.Type == recordType))
            {
                string paramId = string.Empty;
                // Date/time parameters are tested first and matched against the start or stop ids;
                // any other parameter is matched against the magnitude id.
                if (attribute.Parent is DateTimeParameter)
                {
                    var parameter = attribute.Parent as DateTimeParameter;
                    if (parameter != null)
                    {
                        paramId = parameter.Id;
                        var fieldValue = this.GetDisplayModeValue(parameter, "Value");

                        // A parameter id that equals either the start or the stop id selects the
                        // register, and the first match wins.
                        updatedRegister = recordRegisters.FirstOrDefault(x => x.Type == recordType && ((x.VoltStartDateTimeRecord != null && x.VoltStartDateTimeRecord.VoltDateParameterId.Equals(paramId)) ||
                        (x.VoltStopDateTimeRecord != null && x.VoltStopDateTimeRecord.VoltDateParameterId.Equals(paramId))));

                        if (updatedRegister != null && updatedRegister.VoltStartDateTimeRecord != null && updatedRegister.VoltStopDateTimeRecord != null)
                        {
                            // Start is checked before stop, so only the field whose id matched is
                            // rewritten.
                            if (updatedRegister.VoltStartDateTimeRecord.VoltDateParameterId.Equals(paramId))
                            {
                                updatedRegister.VoltStartDateTimeRecord.DateTimeStamp = fieldValue;
                            }
                            else if (updatedRegister.VoltStopDateTimeRecord.VoltDateParameterId.Equals(paramId))
                            {
                                updatedRegister.VoltStopDateTimeRecord.DateTimeStamp = fieldValue;
                            }
                        }
                    }
                }
                else if (attribute.Parent is IParameter)
                {
                    var parameter = attribute.Parent as IParameter;
                    if (parameter != null)
                    {
                        paramId = parameter.Id;
                        updatedRegister = recordRegisters.FirstOrDefault(x => x.Type == recordType && x.VoltMagnitudeParameterId.Equals(paramId));
                        if (updatedRegister != null)
                        {
                            // The magnitude is refreshed with its unit, the same way it was
                            // formatted when the register was built.
                            updatedRegister.VoltMagnitudeValue = this.GetDisplayModeValueWithUnit(attribute);
                        }
                    }
                }
            }
            return updatedRegister;
        }
    }
}
