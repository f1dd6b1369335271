/*
 * Builds a SettingsInformation tree of protection groups for the HMI when a "SETTINGS_INFORMATION"
 * request comes in, reading groups from the device parameter model of the client owner and data
 * source. GetSettingsInformation looks up each known settings subgroup under the data source group
 * and fills a ProtectionGroup for each one it finds, with child groups that carry parameter
 * control info. Some sections get extra processing that subscribes to attributes and pushes
 * show/hide or enable updates. The subscribed attributes are kept in the attributes list and in
 * dedicated fields so UnlinkDeviceParameters can detach them. Handlers also write dependent
 * attributes: an IR FLA change adjusts ground current levels and minimums, and a PV input count
 * drives predictive alarm input visibility.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
	/// <summary>
	/// Business Presenter
	/// </summary>
	public class SettingsInfoPresenter : DtmCommonBusinessPresenter
	{

		#region Members
		private const string DataSourceType = "DataSourceType";
		/// <summary>
		/// Attribute name whose string value becomes a group's display name; at section level the
		/// group Id is used when it is missing.
		/// </summary>
		private const string GroupName = "GroupName";
		/// <summary>
		/// Holds every attribute subscribed to OnLoadProtectionTriggerEnableChange; the Contains
		/// checks against it stop a repeated settings request from subscribing the same attribute
		/// twice.
		/// </summary>
		private List<IAttribute> attributes = new List<IAttribute>();
		private IAttribute irFLAAttribute, pvInputNumberAttr, groundCurrentTripLevelAttribute, groundCurrentWarningLevelAttribute, groundCurrentWarningLevelMiniMumAttribute, groundCurrentTripLevelMinimumAttribute;
		#endregion

		#region Overrides of DtmCommonBusinessPresenter

		/// <inheritdoc />
		protected override void UnlinkDeviceParameters()
		{
			// Detaches every group-enable subscription and empties the list, so the next settings
			// request subscribes afresh.
			if (attributes != null)
			{
				foreach (var item in attributes)
				{
					item.ValueChanged -= OnLoadProtectionTriggerEnableChange;
				}
				attributes.Clear();
			}
			// The IR FLA and PV input attributes use their own handlers, so they are detached
			// separately from the list.
			if (irFLAAttribute != null)
			{
				irFLAAttribute.ValueChanged -= OnIRFLAValueChange;
			}
			if (pvInputNumberAttr != null)
			{
				pvInputNumberAttr.ValueChanged -= OnPVInputNumberValueChange;
			}
			base.UnlinkDeviceParameters();
		}

		#endregion

		/// <inheritdoc />
		public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
		{
			// The whole tree is rebuilt on every request, so the HMI always gets current group
			// enable states.
			if (request is GetInfoRqst infoRqst)
			{
				switch (infoRqst.InfoId)
				{
					case "SETTINGS_INFORMATION":
						{
							SettingsInformation settingsInfo = GetSettingsInformation();
							return new GetInfoRsp(panelId) { Value = settingsInfo };
						}
					default:
						{
							return base.TreatCurrentRequest(request);
						}
				}

			}
			return base.TreatCurrentRequest(request);
		}
		private void OnLoadProtectionTriggerEnableChange(object sender, IAttribute attribute)
		{
			bool isEnabled = false;
			// The group id is the parent's id without "D_", for example "D_X" gives "X", matching
			// the child group ids sent earlier.
			string groupId = attribute.Parent.Id.Replace("D_", "");
			if (!string.IsNullOrEmpty(groupId))
			{
				// Only the exact string "HIDE" disables the group; any other value, including an
				// empty one, enables it.
				if (attribute.AsString() == "HIDE") isEnabled = false;
				else isEnabled = true;
				SendInfoToHmi("UPDATE_GROUP_ENABLE", groupId, isEnabled);
			}
		}

		/// <summary>
		/// this method function is used to get the GroundCurrent Value
		/// </summary>
		/// <param name="deviceModel">reference of the device model lykes deviceparameters, devicefunctions etc.,..</param>
		/// <param name="generalSettings">reference of generalsetting which is of type protectiongroup which specifies the group details</param>
		/// 
		private void ProcessIRFLAParmeter(IModel deviceModel, ProtectionGroup generalSettings)
		{
			if (deviceModel != null)
			{
				// The IR FLA Value attribute (D165 in the "Fla" group) is subscribed so later
				// changes re-apply the ground current limits.
				IGroup flaGroup = deviceModel.GetGroup("Fla");
				if (flaGroup != null)
				{
					IParameter irfla = flaGroup.GetParameter("D165");
					if (irfla != null)
					{
						irFLAAttribute = irfla.GetAttribute("Value");
						if (irFLAAttribute != null)
						{
							irFLAAttribute.ValueChanged += OnIRFLAValueChange;
						}
					}
				}
				// The trip (D205) and warning (D208) levels are read along with their MinValue
				// attributes, which the IR FLA handler rewrites.
				var gvtParam = deviceModel.GetConfiguration("EPRIGROUND");
				groundCurrentTripLevelAttribute = gvtParam.GetParameter("D205")?.GetAttribute("Value");
				groundCurrentWarningLevelAttribute = gvtParam.GetParameter("D208")?.GetAttribute("Value");
				groundCurrentTripLevelMinimumAttribute = gvtParam.GetParameter("D205")?.GetAttribute("MinValue");
				groundCurrentWarningLevelMiniMumAttribute = gvtParam.GetParameter("D208")?.GetAttribute("MinValue");
				// Runs the handler once now, so the limits match the current IR FLA value without
				// waiting for a change.
				if (irFLAAttribute != null)
				{
					OnIRFLAValueChange(null, irFLAAttribute);
				}
			}
		}

		private void OnIRFLAValueChange(object sender, IAttribute attribute)
		{
			int irflaValue = 0;
			// An unparsable value leaves 0, which falls into the low-FLA branch below.
			int.TryParse(attribute.AsString(), out irflaValue);
			// Example: IR FLA 80 with trip level 30 and warning 60 raises trip to 50, keeps
			// warning at 60 and sets both minimums to 50. IR FLA 150 only lowers both minimums to
			// 20 and leaves the levels as they are.
			if (irflaValue <= 100)
			{
				int gvtValue = 0;
				int.TryParse(groundCurrentTripLevelAttribute.AsString(), out gvtValue);

				if (gvtValue < 50)
				{
					groundCurrentTripLevelAttribute.ChangeFrom(this, 50);
				}
				gvtValue = 0;
				int.TryParse(groundCurrentWarningLevelAttribute.AsString(), out gvtValue);
				if (gvtValue < 50)
				{
					groundCurrentWarningLevelAttribute.ChangeFrom(this, 50);
				}
				if (groundCurrentWarningLevelMiniMumAttribute != null)
					groundCurrentWarningLevelMiniMumAttribute.ChangeFrom(this, 50);
				if (groundCurrentTripLevelMinimumAttribute != null)
					groundCurrentTripLevelMinimumAttribute.ChangeFrom(this, 50);
			}
			else
			{
				groundCurrentWarningLevelMiniMumAttribute.ChangeFrom(this, 20);
				groundCurrentTripLevelMinimumAttribute.ChangeFrom(this, 20);
			}

		}

		private void OnPVInputNumberValueChange(object sender, IAttribute attribute)
		{
			int pvInputNumber = 0;
			// An unparsable count becomes 0 and hides the panel; counts above 5 send nothing, so
			// the HMI keeps its last state.
			int.TryParse(attribute.AsString(), out pvInputNumber);
			if (pvInputNumber <= 5)
			{
				if(pvInputNumber==0)
				{
					SendInfoToHmi("UPDATE_PREDICTIVE_ALARMS_INPUT", "HIDE_PANEL");
					SendInfoToHmi("SHOW_HIDE_ANALOG_IO_CONFIG", false);
					return;
				}
				// Name/flag pairs for five fixed inputs; for example a count of 3 gives
				// AlarmInput_1 to AlarmInput_3 true and AlarmInput_4 and AlarmInput_5 false.
				object[] values = new object[5 * 2];
				for (int i = 0; i < 5; i++)
				{
					values[i * 2] = "AlarmInput_" + (i + 1);
					values[i * 2 + 1] = i < pvInputNumber;
				}
				SendInfoToHmi("UPDATE_PREDICTIVE_ALARMS_INPUT", values);
				SendInfoToHmi("SHOW_HIDE_ANALOG_IO_CONFIG", true);
			}
			
		}

		private void ProcessEnableDisableGroup(IGroup enableDisableGroup, SettingsInformation settingsInfo)
		{
			if (enableDisableGroup != null && settingsInfo != null)
			{
				// Each parameter's id without "D_" is matched against the LoadProtection child
				// group ids, and a "HIDE" value marks that group disabled in the response.
				foreach ( var parameter in enableDisableGroup.GetParameters())
				{
					IAttribute attribute = parameter.GetAttribute("Value");
					if (attribute != null)
					{
						string groupId = parameter.Id.Replace("D_", "");
						ProtectionGroup groupInfo = settingsInfo.LoadProtection.ProtectionGroups.Find(grp => grp.Id == groupId);
						if (groupInfo != null && attribute.AsString() == "HIDE")
						{
							groupInfo.isEnabled= false;
						}
						if (attributes != null)
						{
							// Subscribes once per attribute even when the same settings are
							// requested again.
							if (!attributes.Contains(attribute))
							{
								attribute.ValueChanged += OnLoadProtectionTriggerEnableChange;
								attributes.Add(attribute);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Fills the predictive alarms section only when the PV input count attribute (D1072 in
		/// "AIMANAGEMENT") exists; otherwise the section keeps just its name.
		/// </summary>
		private void ProcessPredictAlarmsGroup(IModel deviceModel, IGroup group, ProtectionGroup protectionObject)
		{
			if(deviceModel != null)
			{
				pvInputNumberAttr = deviceModel.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1072")?.GetAttribute("Value");
			}
			if(pvInputNumberAttr == null)
				return;

			pvInputNumberAttr.ValueChanged += OnPVInputNumberValueChange;
			if (group != null && protectionObject != null)
			{
				if (!string.IsNullOrEmpty(group.Id))
				{
					protectionObject.Id = group.Id;
				}
				// Child groups are built in the same way as in ProcessProtectionGroup.
				foreach (var subGroup in group.GetSubgroups())
				{
					ProtectionGroup childGroup = new ProtectionGroup();
					protectionObject.ProtectionGroups.Add(childGroup);
					IExtendedAttribute attributeLabel = subGroup.GetAttribute(GroupName);
					if (attributeLabel != null)
					{
						childGroup.Name = attributeLabel.AsString();
					}
					if (!string.IsNullOrEmpty(subGroup.Id))
					{
						childGroup.Id = subGroup.Id;
					}
					var parameters = subGroup.GetParameters();
					childGroup.ParameterControlInfos = GetParameterControlInfo(parameters);
				}
			}
			// Pushes the initial predictive alarm input visibility for the current count.
			OnPVInputNumberValueChange(null, pvInputNumberAttr);
		}

		/// <summary>
		/// Walks one level only: each direct subgroup becomes a child ProtectionGroup with its
		/// GroupName label, id and control infos, and deeper subgroups are not visited.
		/// </summary>
		private void ProcessProtectionGroup(IGroup group, ProtectionGroup protectionObject)
		{
			if (group != null && protectionObject != null)
			{
				if (!string.IsNullOrEmpty(group.Id))
				{
					protectionObject.Id = group.Id;
				}
				foreach (var subGroup in group.GetSubgroups())
				{
					ProtectionGroup childGroup = new ProtectionGroup();
					protectionObject.ProtectionGroups.Add(childGroup);
					IExtendedAttribute attributeLabel = subGroup.GetAttribute(GroupName);
					if (attributeLabel != null)
					{
						childGroup.Name = attributeLabel.AsString();
					}
					if (!string.IsNullOrEmpty(subGroup.Id))
					{
						childGroup.Id = subGroup.Id;
					}
					var parameters = subGroup.GetParameters();
					childGroup.ParameterControlInfos = GetParameterControlInfo(parameters);
				}
			}
		}

		/// <summary>
		/// Links the motor overheat show/hide attribute to the enable handler and copies the
		/// temperature element value (D701) into it. The copy happens only on first subscription,
		/// because it sits inside the Contains guard.
		/// </summary>
		private void ProcessMotorOverHeatEnableDisableGroup(IModel model)
		{
			IGroup motorOverHeatGroup = model.GetGroup("MotorOverHeatSectionShowHide");
			if (motorOverHeatGroup != null)
			{
				IParameter motorOverheatParam = motorOverHeatGroup.GetParameters()?.First(x => x.Id == "D_MotorOverHeat");
				if (motorOverheatParam != null)
				{
					IAttribute motorOverheatAttribute = motorOverheatParam.GetAttribute("Value");
					if (motorOverheatAttribute != null && attributes != null && !attributes.Contains(motorOverheatAttribute))
					{
						motorOverheatAttribute.ValueChanged += OnLoadProtectionTriggerEnableChange;
						attributes.Add(motorOverheatAttribute);

						IGroup avatarDescriptionGroup = model.GetGroup("MyAvatar.Description");
						IParameter tempElementParam = avatarDescriptionGroup?.GetParameters()?.First(x => x.Id == "D701");
						if (tempElementParam != null)
						{
							IAttribute tempElementValueAttribute = tempElementParam.GetAttribute("Value");
							if (tempElementValueAttribute != null)
							{
								var tempSensorTypeValue = tempElementValueAttribute.AsObject();
								motorOverheatAttribute.ChangeFrom(this, tempSensorTypeValue, true);
								// Called directly so the HMI gets the enable state that results
								// from the copied value.
								OnLoadProtectionTriggerEnableChange(this, motorOverheatAttribute);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each parameter of the phase show/hide group is subscribed and then set to the power
		/// supply type value (D164), only on first subscription. The handler is attached before the
		/// write, so any ValueChanged the write raises reaches it.
		/// </summary>
		private void ProcessElectricalProtectionEnableDisableGroup(IModel model, ProtectionGroup protectionGroup)
		{
			IGroup avatarDescriptionGroup = model.GetGroup("MyAvatar.Description");
			IParameter powerSupplyTypeParameter = avatarDescriptionGroup?.GetParameters()?.FirstOrDefault(x => x.Id == "D164");
			IExtendedAttribute powerSupplyTypeAttribute = powerSupplyTypeParameter?.GetAttribute("Value");
			if (powerSupplyTypeAttribute != null)
			{
				var powerSupplyTypeValue = powerSupplyTypeAttribute.AsObject();
				IGroup phaseSectionShowHideGroup = model.GetGroup("PhaseSectionShowHide");
				if (phaseSectionShowHideGroup == null)
					return;
				phaseSectionShowHideGroup.GetParameters()?.ToList().ForEach(parameter =>
				{
					IAttribute attribute = parameter?.GetAttribute("Value");
					if (attribute != null && attributes != null)
					{
						if (attributes?.Contains(attribute) == false)
						{
							attribute.ValueChanged += OnLoadProtectionTriggerEnableChange;
							attribute.ChangeFrom(this, powerSupplyTypeValue, true);
							attributes.Add(attribute);
						}
					}
				});
			}
		}

		/// <summary>
		/// returns the settings information
		/// </summary>
		/// <returns>settingsinformation object</returns>
		private SettingsInformation GetSettingsInformation()
		{
			// Returned even when the ids or lookups are missing, in which case all its sections
			// stay unset.
			SettingsInformation settingsInfo = new SettingsInformation();
			string deviceModelId = GetPropertyValue("CLIENT_OWNER_ID") as string;
			string dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as string;
			if (!string.IsNullOrEmpty(deviceModelId) && !string.IsNullOrEmpty(dataSourceId))
			{
				// PARAMETER_BRICK_PATH is filled with the client owner id to find that device's
				// parameters manager.
				string parameterManagerPath = string.Format(PARAMETER_BRICK_PATH, deviceModelId);
				ParametersManager.Architecture.ParametersManagerBrick paramManager = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(parameterManagerPath);
				if (paramManager != null)
				{
					IModel deviceModel = paramManager.GetModel(DeviceParameters);
					if (deviceModel != null)
					{
						IGroup dataSourceGroup = deviceModel.GetGroup(dataSourceId);
						if (dataSourceGroup != null)
						{
							IGroup analogIOGroup = dataSourceGroup.GetSubgroup("Settings.Configuration");
							if (analogIOGroup != null)
							{
								// Each section takes its GroupName label, or the group id when the
								// label is missing.
								settingsInfo.AnalogIOConfiguration = new ProtectionGroup { Name = analogIOGroup.GetAttribute(GroupName)?.AsString() ?? analogIOGroup.Id };
								ProcessProtectionGroup(analogIOGroup, settingsInfo.AnalogIOConfiguration);
							}
							IGroup thermalProtectionGroup = dataSourceGroup.GetSubgroup("Settings.ThermalProtection");
							if (thermalProtectionGroup != null)
							{
								settingsInfo.ThermalProtection = new ProtectionGroup { Name = thermalProtectionGroup.GetAttribute(GroupName)?.AsString() ?? thermalProtectionGroup.Id };
								ProcessProtectionGroup(thermalProtectionGroup, settingsInfo.ThermalProtection);
							}
							IGroup loadProtectionGroup = dataSourceGroup.GetSubgroup("Settings.LoadProtection");
							if (loadProtectionGroup != null)
							{
								settingsInfo.LoadProtection = new ProtectionGroup { Name = loadProtectionGroup.GetAttribute(GroupName)?.AsString() ?? loadProtectionGroup.Id };
								ProcessProtectionGroup(loadProtectionGroup, settingsInfo.LoadProtection);
							}
							IGroup electricalProtectionGroup = dataSourceGroup.GetSubgroup("Settings.ElectricalProtection");
							if (electricalProtectionGroup != null)
							{
								settingsInfo.ElectricalProtection = new ProtectionGroup { Name = electricalProtectionGroup.GetAttribute(GroupName)?.AsString() ?? electricalProtectionGroup.Id };
								ProcessProtectionGroup(electricalProtectionGroup, settingsInfo.ElectricalProtection);
								// The electrical section also wires the phase show/hide parameters
								// to the power supply type.
								ProcessElectricalProtectionEnableDisableGroup(deviceModel, settingsInfo.ElectricalProtection);
							}
							IGroup automaticResetGroup = dataSourceGroup.GetSubgroup("Settings.AutomaticReset");
							if (automaticResetGroup != null)
							{
								settingsInfo.AutomaticReset = new ProtectionGroup { Name = automaticResetGroup.GetAttribute(GroupName)?.AsString() ?? automaticResetGroup.Id };
								ProcessProtectionGroup(automaticResetGroup, settingsInfo.AutomaticReset);
							}
							IGroup generalSettingsGroup = dataSourceGroup.GetSubgroup("Settings.GeneralSettings");
							if (generalSettingsGroup != null)
							{
								settingsInfo.GeneralSettings = new ProtectionGroup { Name = generalSettingsGroup.GetAttribute(GroupName)?.AsString() ?? generalSettingsGroup.Id };
								ProcessProtectionGroup(generalSettingsGroup, settingsInfo.GeneralSettings);
								// The IR FLA wiring runs only when the general settings section
								// exists.
								ProcessIRFLAParmeter(deviceModel, settingsInfo.GeneralSettings);
							}
							IGroup predictAlarmsGroup = dataSourceGroup.GetSubgroup("Settings.PredictiveAlarms");
							if (predictAlarmsGroup != null)
							{
								settingsInfo.PredictiveAlarms = new ProtectionGroup { Name = predictAlarmsGroup.GetAttribute(GroupName)?.AsString() ?? predictAlarmsGroup.Id };
								ProcessPredictAlarmsGroup(deviceModel, predictAlarmsGroup, settingsInfo.PredictiveAlarms);

							}
						}
						// This and the motor overheat step run even when the data source group was
						// not found.
						IGroup loadProtectionEnableDisableGroup = deviceModel.GetGroup("LoadProtectionEnableDisable");
						if (loadProtectionEnableDisableGroup != null)
						{
							ProcessEnableDisableGroup(loadProtectionEnableDisableGroup, settingsInfo);
						}
						ProcessMotorOverHeatEnableDisableGroup(deviceModel);
					}
				}
			}
			return settingsInfo;
		}
	}
}
