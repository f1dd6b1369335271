/*
 * Loads the trigger settings of one scope, slow or fast, from the ScopeDataPM model. These are a
 * selected-display attribute and two StandardExpertTrigger sets, one for the standard display and
 * one for the expert display. ActiveTrigger picks between the two sets from the stored display
 * name. The list methods read selected parameters from the first trigger lists of the active set.
 * ReloadParameterList walks the conditions of both sets so they follow a change of scope type.
 */
#region
using System;
using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ScopeCommon;
using ScopeGUI.Services;
#endregion

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Triggers class.
    /// </summary>
    public partial class Triggers
    {
        private readonly IDeviceParameterService iDeviceParameterService;
        private readonly IParametersManagerPort scopeParameter;
        private readonly ScopeType scopeType;
        private StandardExpertTrigger expertTrigger;
        /// <summary>
        /// Stores the display name as text; SelectedDisplay maps it to TriggerType.
        /// </summary>
        private StringAttribute modelSelectedDisplay;
        private StandardExpertTrigger standardTrigger;
        private readonly ServiceManager serviceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="Triggers"/> class.
        /// </summary>
        /// <param name="scopeType">The scopeType</param>
        /// <param name="scopeParameter">The scopeParameter</param>
        /// <param name="serviceManager">The service manager.</param>
        public Triggers(ScopeType scopeType, IParametersManagerPort scopeParameter, ServiceManager serviceManager)
        {
            this.scopeType = scopeType;
            this.scopeParameter = scopeParameter;
            this.serviceManager = serviceManager;
            iDeviceParameterService = serviceManager.GetService<IDeviceParameterService>();
            LoadModel();
        }

        #region Triggers_propreties
        /// <summary>
        /// Gets the ActiveTrigger.
        /// </summary>
        public StandardExpertTrigger ActiveTrigger
        {
            get
            {
                // Any stored display other than Expert selects the standard set.
                if (SelectedDisplay == TriggerType.Expert)
                {
                    return expertTrigger;
                }
                return standardTrigger;
            }
        }

        /// <summary>
        /// Gets or sets selectedDisplay.
        /// </summary>
        public TriggerType SelectedDisplay
        {
            get
            {
                // Only the exact text Expert maps to TriggerType.Expert; the setter stores the
                // enum name, so TriggerType.Expert is saved as Expert and reads back the same.
                if (modelSelectedDisplay.Value.Equals("Expert"))
                {
                    return TriggerType.Expert;
                }
                return TriggerType.Standard;
            }
            set { modelSelectedDisplay.ChangeFrom(this, value.ToString()); }
        }

        /// <summary>
        /// Gets Expert.
        /// </summary>
        public StandardExpertTrigger Expert
        {
            get { return expertTrigger; }
        }

        /// <summary>
        /// Gets Standard.
        /// </summary>
        public StandardExpertTrigger Standard
        {
            get { return standardTrigger; }
        }
        #endregion

        #region Triggers_methods
        /// <summary>
        /// Loads the model: the scope's triggers configuration (selected display, standard and expert triggers).
        /// </summary>
        private void LoadModel()
        {
            // Any scope type other than Slow is treated as Fast; for Fast this reads configuration
            // Fast and its sub-configuration FastTriggers.
            string scopeName = scopeType == ScopeType.Slow ? "Slow" : "Fast";
            IModel scopeModel = scopeParameter.GetModel("ScopeDataPM");
            IConfiguration triggersConfiguration = scopeModel.GetConfiguration(scopeName).GetSubConfiguration(scopeName + "Triggers");

            modelSelectedDisplay = (StringAttribute)triggersConfiguration.GetAttribute("SelectedDisplay");
            // Both sets are built from the same triggers configuration and are told apart by the
            // names Standard and Expert.
            standardTrigger = new StandardExpertTrigger(scopeType, "Standard", triggersConfiguration, serviceManager);
            expertTrigger = new StandardExpertTrigger(scopeType, "Expert", triggersConfiguration, serviceManager);
        }

        /// <summary>
        /// Gets a list of ParamControlInfo from the selected conditions.
        /// </summary>
        /// <returns>A list of ParamControlInfo.</returns>
        internal IList<ParamControlInfo> GetSelectedParameterList()
        {
            var parameters = new List<ParamControlInfo>();
            // Only the first trigger of the active set is read; slots missing a device name or a
            // path are skipped, and Code is taken from the condition's TriggerParameter Id.
            foreach (TriggerCondition condition in ActiveTrigger.TriggerList[0].Conditions)
            {
                if (!string.IsNullOrEmpty(condition.ParameterDeviceName) && !string.IsNullOrEmpty(condition.ParameterPath))
                {
                    var triggerParameter = new ParamControlInfo
                        {
                            Code = condition.TriggerParameter.Id,
                            DeviceName = condition.ParameterDeviceName,
                            Path = condition.ParameterPath
                        };
                    parameters.Add(triggerParameter);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Gets a list of ParameterInfo from the selected start and stop conditions.
        /// </summary>
        /// <returns>A list of ParameterInfo.</returns>
        internal List<ParameterInfo> GetSelectedStartStopParameterList()
        {
            var parameters = new List<ParameterInfo>();
            
            // Conditions of the first trigger come before those of the second, each in slot order,
            // with empty slots skipped.
            foreach (TriggerCondition condition in ActiveTrigger.TriggerList[0].Conditions)
            {
                if (!string.IsNullOrEmpty(condition.ParameterDeviceName) && !string.IsNullOrEmpty(condition.ParameterPath))
                {
                    parameters.Add(condition.TriggerParameter);
                }
            }
            foreach (TriggerCondition condition in ActiveTrigger.TriggerList[1].Conditions)
            {
                if (!string.IsNullOrEmpty(condition.ParameterDeviceName) && !string.IsNullOrEmpty(condition.ParameterPath))
                {
                    parameters.Add(condition.TriggerParameter);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Reloads the parameter list.
        /// </summary>
        /// <param name="scopeType">Type of the scope.</param>
        internal void ReloadParameterList(ScopeType scopeType)
        {
            // Both sets are reloaded, not only the active one, so switching the display later
            // finds parameters for the new scope type.
            foreach (TriggerData triggerData in standardTrigger.TriggerList)
            {
                foreach (TriggerCondition condition in triggerData.Conditions)
                {
                    condition.ReloadParameterList(scopeType, serviceManager);
                }
            }

            foreach (TriggerData triggerData in expertTrigger.TriggerList)
            {
                foreach (TriggerCondition condition in triggerData.Conditions)
                {
                    condition.ReloadParameterList(scopeType, serviceManager);
                }
            }
        }
        #endregion
    }
}
