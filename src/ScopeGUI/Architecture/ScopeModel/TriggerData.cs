/*
 * Holds one trigger of the scope model: its delay and filter attributes and an ordered set of
 * TriggerCondition slots, one per parameter of the trigger configuration. LoadModel builds the
 * slots at construction, and nothing here adds or removes slots afterwards. The Add, Modify and
 * Remove methods only fill, rewrite or shift slot contents. Every write goes through the condition
 * properties, so the underlying attributes are updated. The Add and Modify methods also set
 * TriggerParameter from a fresh lookup in the device model for this scope type.
 */
#region
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Services;
#endregion

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Class for trigger data.
    /// </summary>
    public class TriggerData
    {
        /// <summary>
        /// Source of the delay and filter attributes and of the condition parameters.
        /// </summary>
        private readonly IConfiguration triggerConfiguration;
        private DoubleAttribute modelDelay;
        private DoubleAttribute modelFilter;
        /// <summary>
        /// Slot order follows GetParameters and matters, because Linked and LinkType describe the
        /// connection to the next slot.
        /// </summary>
        private readonly List<TriggerCondition> conditions = new List<TriggerCondition>();
        private readonly string triggerId;
        private readonly ServiceManager serviceManager;
        private readonly ScopeType scopeType;
        private readonly IDeviceParameterService deviceParameterService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerData"/> class.
        /// </summary>
        /// <param name="triggerConfiguration">The trigger configuration.</param>
        /// <param name="serviceManager">The service manager.</param>
        /// <param name="scopeType">The scopeType</param>
        public TriggerData(IConfiguration triggerConfiguration, ServiceManager serviceManager, ScopeType scopeType)
        {
            this.triggerConfiguration = triggerConfiguration;
            triggerId = triggerConfiguration.Id;
            this.serviceManager = serviceManager;
            this.scopeType = scopeType;

            // Fetched before LoadModel; the Add and Modify methods use its RootDeviceModel for
            // lookups.
            deviceParameterService = serviceManager.GetService<IDeviceParameterService>();
            LoadModel();
        }

        #region TriggerData_properties
        /// <summary>
        /// Gets or sets the delay between Acquisition start time and the starting point of the shot.
        /// </summary>
        public double Delay
        {
            get { return modelDelay.AsString().ToDouble(); }
            set { modelDelay.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        public double Filter
        {
            get { return modelFilter.AsString().ToDouble(); }
            set { modelFilter.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets conditions.
        /// </summary>
        public List<TriggerCondition> Conditions
        {
            get { return conditions; }
        }

        /// <summary>
        /// Gets TriggerId.
        /// </summary>
        public string TriggerId
        {
            get { return triggerId; }
        }
        #endregion

        #region TriggerData_methods
        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            // Delay uses a direct cast, which throws if the attribute is not a DoubleAttribute,
            // while Filter uses as, which leaves modelFilter null in that case.
            modelDelay = (DoubleAttribute) triggerConfiguration.GetAttribute("SelectedDelay");
            modelFilter = triggerConfiguration.GetAttribute("SelectedFilter") as DoubleAttribute;

            // One condition per parameter, in configuration order; each TriggerCondition loads its
            // own attributes in its constructor.
            foreach (IParameter parameter in triggerConfiguration.GetParameters())
            {
                var parameterCondition = new TriggerCondition(parameter, serviceManager, scopeType);
                conditions.Add(parameterCondition);
            }
        }

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="parameterInfo">The parameter info.</param>
        /// <returns>True if add is successfully.</returns>
        internal bool AddParameter(TriggerParamControlInfo parameterInfo)
        {
            // Counts the slots passed over, so on a match it equals the index of the first slot
            // with neither device name nor path.
            int firstEmptyConditionIndex = 0;
            foreach (TriggerCondition condition in conditions)
            {
                if (string.IsNullOrEmpty(condition.ParameterDeviceName) &&
                    string.IsNullOrEmpty(condition.ParameterPath))
                {
                    // ParameterPath is set first; if the device name set later is empty, its
                    // setter clears the slot again.
                    condition.ParameterPath = parameterInfo.Path;
                    condition.Enabled = parameterInfo.Enabled;
                    condition.Linked = false;
                    condition.Type = parameterInfo.Type;
                    condition.Value1 = parameterInfo.HighLevel;
                    condition.Value2 = parameterInfo.LowLevel;
                    condition.ParameterDeviceName = parameterInfo.DeviceName;
                    condition.ParameterId = parameterInfo.Code;
                    condition.LinkType = parameterInfo.ConditionLinkWithNext;
                    // The lookup result replaces whatever the slot cached; a parameter that is not
                    // found gives a null TriggerParameter.
                    var parameterPM = Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                        deviceParameterService.RootDeviceModel, scopeType, parameterInfo.DeviceName, parameterInfo.Path) as TriggerParameterInfo;
                    condition.TriggerParameter = parameterPM;
                    // Links the previous slot to the new one: with slots 0 and 1 filled and slot 2
                    // empty, the parameter goes into slot 2 and slot 1 gets Linked = true; filling
                    // slot 0 links nothing.
                    if (firstEmptyConditionIndex > 0)
                    {
                        conditions[firstEmptyConditionIndex - 1].Linked = true;
                    }
                    return true;
                }
                firstEmptyConditionIndex++;
            }

            // No empty slot was found, so nothing is added.
            return false;
        }

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="parameterInfo">The parameter control info.</param>
        /// <param name="index">The index.</param>
        /// <returns>true if parameter is added.</returns>
        internal bool AddParameter(TriggerParamControlInfo parameterInfo, int index)
        {
            TriggerCondition condition = null;
            // With an empty list no slot exists and false is returned; otherwise index must lie
            // within the list or the List indexer throws ArgumentOutOfRangeException.
            if (conditions.Count > 0)
            {
                condition = conditions[index];
            }

            if (condition != null)
            {
                // Overwrites the slot at index whether or not it is filled, and unlike the first
                // overload it leaves the previous slot's Linked flag alone.
                condition.ParameterPath = parameterInfo.Path;
                condition.Enabled = parameterInfo.Enabled;
                condition.Linked = false;
                condition.Type = parameterInfo.Type;
                condition.Value1 = parameterInfo.HighLevel;
                condition.Value2 = parameterInfo.LowLevel;
                condition.ParameterDeviceName = parameterInfo.DeviceName;
                condition.ParameterId = parameterInfo.Code;
                condition.LinkType = parameterInfo.ConditionLinkWithNext;
                var parameterPM = Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    deviceParameterService.RootDeviceModel, scopeType, parameterInfo.DeviceName, parameterInfo.Path) as TriggerParameterInfo;
                condition.TriggerParameter = parameterPM;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Modifies the parameter.
        /// </summary>
        /// <param name="oldParameterInfo">The old parameter info.</param>
        /// <param name="newParameterInfo">The new parameter info.</param>
        /// <returns>true if parameter is modified.</returns>
        internal bool ModifyParameter(TriggerParamControlInfo oldParameterInfo, TriggerParamControlInfo newParameterInfo)
        {
            // Only the first slot whose path and device name both equal the old values is
            // rewritten; with no match, false is returned.
            foreach (var condition in conditions)
            {
                if (!String.IsNullOrEmpty(condition.ParameterDeviceName)
                    && !String.IsNullOrEmpty(condition.ParameterPath)
                    && condition.ParameterPath.Equals(oldParameterInfo.Path)
                    && condition.ParameterDeviceName.Equals(oldParameterInfo.DeviceName))
                {
                    condition.ParameterPath = newParameterInfo.Path;
                    condition.Enabled = newParameterInfo.Enabled;
                    condition.Linked = false;
                    condition.Type = newParameterInfo.Type;
                    condition.Value1 = newParameterInfo.HighLevel;
                    condition.Value2 = newParameterInfo.LowLevel;
                    condition.ParameterDeviceName = newParameterInfo.DeviceName;
                    condition.ParameterId = newParameterInfo.Code;
                    condition.LinkType = newParameterInfo.ConditionLinkWithNext;
                    var parameterPM = Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                        deviceParameterService.RootDeviceModel, scopeType, newParameterInfo.DeviceName, newParameterInfo.Path) as TriggerParameterInfo;
                    condition.TriggerParameter = parameterPM;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the parameter.
        /// </summary>
        /// <param name="parameterInfo">The parameter info.</param>
        /// <returns>true if parameter is removed.</returns>
        internal bool RemoveParameter(TriggerParamControlInfo parameterInfo)
        {
            bool isParameterToDelete = false;
            int lastIndex;
            // Once the match is seen the flag stays set, so that slot and each later one take the
            // next slot's contents, moving everything after the match up one place. Example with
            // A, B, C, empty and B removed: slot 1 takes C, slot 2 takes the empty slot, then the
            // last slot is reset, giving A, C, empty, empty.
            for (int condIndex = 0; condIndex + 1 < conditions.Count; condIndex++)
            {
                if (conditions[condIndex].ParameterPath.Equals(parameterInfo.Path) &&
                    conditions[condIndex].ParameterDeviceName.Equals(parameterInfo.DeviceName))
                {
                    isParameterToDelete = true;
                }

                if (isParameterToDelete)
                {
                    // Copying an empty path into a slot runs ClearData on it first, and the
                    // following assignments then copy the rest of the empty next slot.
                    conditions[condIndex].ParameterPath = conditions[condIndex + 1].ParameterPath;
                    conditions[condIndex].Enabled = conditions[condIndex + 1].Enabled;
                    conditions[condIndex].Type = conditions[condIndex + 1].Type;
                    conditions[condIndex].Linked = conditions[condIndex + 1].Linked;
                    conditions[condIndex].Value1 = conditions[condIndex + 1].Value1;
                    conditions[condIndex].Value2 = conditions[condIndex + 1].Value2;
                    conditions[condIndex].ParameterDeviceName = conditions[condIndex + 1].ParameterDeviceName;
                    conditions[condIndex].ParameterId = conditions[condIndex + 1].ParameterId;
                    conditions[condIndex].TriggerParameter = conditions[condIndex + 1].TriggerParameter;
                    conditions[condIndex].LinkType = conditions[condIndex + 1].LinkType;
                }
            }
            // The last slot has no successor to copy from, so it is emptied here; writing the
            // empty path also makes ClearData reset its type and link.
            lastIndex = conditions.Count - 1;
            conditions[lastIndex].ParameterPath = string.Empty;
            conditions[lastIndex].Enabled = false;
            conditions[lastIndex].Linked = false;
            conditions[lastIndex].Value1 = string.Empty;
            conditions[lastIndex].Value2 = string.Empty;
            conditions[lastIndex].ParameterDeviceName = string.Empty;
            conditions[lastIndex].ParameterId = string.Empty;
            conditions[lastIndex].TriggerParameter = null;

            return false;
        }

        #endregion
    }
}
