/*
 * Wraps one trigger-condition parameter of the scope model, where each property reads or writes a
 * named attribute of that parameter through ChangeFrom. The type and link choices are resolved
 * against enum lists from IScopeConfiguration. The constructor runs LoadModel, which binds the
 * attributes. When both a device name and a parameter path are stored, LoadModel also builds a
 * private TriggerParameterInfo from the device model reached through IDeviceParameterService.
 * TriggerParameter hands that object out after copying the current attribute values into it, and
 * ReloadParameterList rebuilds it for another scope type. Emptying the path or the device name
 * clears the whole stored condition.
 */
#region
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Services;
#endregion

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Class for trigger conditions.
    /// </summary>
    public class TriggerCondition
    {
        /// <summary>
        /// Source of every attribute below; only LoadModel reads it.
        /// </summary>
        private readonly IParameter parameter;
        /// <summary>
        /// Holds the Id of the link to the next condition, matched against
        /// FmkTriggerMultiConditionLinksList.
        /// </summary>
        private StringAttribute modelCondition;
        private StringAttribute modelParameterDeviceName;
        private StringAttribute modelParameterPath;
        private BooleanAttribute modelSelected;
        private StringAttribute modelType;
        private StringAttribute modelValue1;
        private StringAttribute modelValue2;
        private StringAttribute modelValue3;
        private StringAttribute modelValue4;
        private StringAttribute modelValue5;
        /// <summary>
        /// Cached info for the selected parameter; null until LoadModel, ReloadParameterList or the
        /// TriggerParameter setter provide one, and the getter refreshes it on each read.
        /// </summary>
        private TriggerParameterInfo triggerParameter;
        private readonly ServiceManager serviceManager;
        /// <summary>
        /// Scope type used for the lookup in LoadModel; ReloadParameterList takes its own scope
        /// type instead.
        /// </summary>
        private readonly ScopeType m_ScopeType;
        private readonly IDeviceParameterService deviceParameterService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerCondition"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="serviceManager">The service Manager.</param>
        /// <param name="scopeType">The scopeType</param>
        public TriggerCondition(IParameter parameter, ServiceManager serviceManager, ScopeType scopeType)
        {
            this.parameter = parameter;
            // Id comes from the parameter and cannot change afterwards, since its setter is
            // private and only used here.
            Id = parameter.Id;
            this.serviceManager = serviceManager;
            m_ScopeType = scopeType;

            // The service must be fetched before LoadModel runs, because LoadModel uses its
            // RootDeviceModel.
            deviceParameterService = this.serviceManager.GetService<IDeviceParameterService>();
            LoadModel();
        }

        #region TriggerCondition_properties

        /// <summary>
        /// Both lists are taken from IScopeConfiguration in LoadModel; the Type and LinkType
        /// getters depend on that having run.
        /// </summary>
        private List<EnumDataObject> FmkTriggerMultiConditionLinksList;
        private List<EnumDataObject> FmkTriggerConditionTypeList;

        /// <summary>
        /// Gets or sets type.
        /// </summary>
        public EnumDataObject Type
        {
            get
            {
                EnumDataObject selectedData = null;

                // An empty stored Id picks the first entry as default, otherwise the entry whose
                // Id equals the stored text is picked; with no match, or an empty list, the result
                // is null. Example: with list [A, B], a stored "" gives A, "B" gives B and "X"
                // gives null.
                foreach (EnumDataObject enumData in FmkTriggerConditionTypeList)
                {
                    if (string.IsNullOrEmpty(modelType.AsString()))
                    {
                        selectedData = enumData;
                        break;
                    }
                    if (enumData.Id.Equals(modelType.AsString()))
                    {
                        selectedData = enumData;
                        break;
                    }
                }

                return selectedData;
            }
            set
            {
                // A null choice is stored as an empty string, which the getter then reads back as
                // the first list entry.
                modelType.ChangeFrom(this, (value != null) ? value.Id : string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TriggerCondition"/> can be used.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return modelSelected.AsBoolean(); }
            set { modelSelected.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TriggerCondition"/> is linked.
        /// </summary>
        /// <value><c>true</c> if linked; otherwise, <c>false</c>.</value>
        public bool Linked { get; set; }

        /// <summary>
        /// Gets or sets LinkType.
        /// </summary>
        public EnumDataObject LinkType
        {
            get
            {
                EnumDataObject selectedData = null;

                // Same default-first lookup as Type, but on the link attribute's Value and the
                // link list.
                foreach (EnumDataObject enumData in FmkTriggerMultiConditionLinksList)
                {
                    if (string.IsNullOrEmpty(modelCondition.Value))
                    {
                        selectedData = enumData;
                        break;
                    }
                    if (enumData.Id.Equals(modelCondition.Value))
                    {
                        selectedData = enumData;
                        break;
                    }
                }

                return selectedData;
            }
            set
            {
                modelCondition.ChangeFrom(this, (value != null) ? value.Id : string.Empty);
            }
        }

        /// <summary>
        /// Gets Id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets or sets the parameter path.
        /// </summary>
        public string ParameterPath
        {
            get { return modelParameterPath.AsString(); }
            set
            {
                // The attribute is written before the check, so when the value is empty ClearData
                // sets it back to empty along with the others.
                modelParameterPath.ChangeFrom(this, value);
                if (string.IsNullOrEmpty(value))
                {
                    // ClearData writes the attributes directly rather than through these
                    // properties, so this setter is not re-entered.
                    ClearData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameter device name.
        /// </summary>
        public string ParameterDeviceName
        {
            get { return modelParameterDeviceName.AsString(); }
            set
            {
                modelParameterDeviceName.ChangeFrom(this, value);
                // Same rule as ParameterPath: an empty device name clears the whole condition.
                if (string.IsNullOrEmpty(value))
                {
                    ClearData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value1.
        /// </summary>
        public string Value1
        {
            get { return modelValue1.AsString(); }
            set { modelValue1.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the value2.
        /// </summary>
        public string Value2
        {
            get { return modelValue2.AsString(); }
            set { modelValue2.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the value3.
        /// </summary>
        public string Value3
        {
            get { return modelValue3.AsString(); }
            set { modelValue3.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the value4.
        /// </summary>
        public string Value4
        {
            get { return modelValue4.AsString(); }
            set { modelValue4.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the value5.
        /// </summary>
        public string Value5
        {
            get { return modelValue5.AsString(); }
            set { modelValue5.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets trigger parameter info.
        /// </summary>
        public TriggerParameterInfo TriggerParameter
        {
            get
            {
                // A condition with no device name or no path has no parameter, whatever is cached.
                if (string.IsNullOrEmpty(ParameterDeviceName) || string.IsNullOrEmpty(ParameterPath))
                {
                    return null;
                }

                // From here a cached object exists; each read copies the current type, levels
                // (Value1 as high, Value2 as low), enabled flag and link into it, so callers see
                // the stored values even after ReloadParameterList made a fresh object without
                // them.
                if (triggerParameter == null)
                {
                    return null;
                }

                //Update the content from selected model.
                triggerParameter.Type = Type;
                triggerParameter.HighLevel = Value1;
                triggerParameter.LowLevel = Value2;
                triggerParameter.Enabled = Enabled;
                triggerParameter.ConditionLinkWithNext = LinkType;
                return triggerParameter;
            }
            set { triggerParameter = value; }
        }

        /// <summary>
        /// Gets or sets ParameterId.
        /// </summary>
        public string ParameterId { get; set; }
        #endregion

        #region TriggerCondition_methods
        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            // Attributes are bound by name, and the direct casts throw InvalidCastException if an
            // attribute has another type.
            IScopeConfiguration scopeConfiguration = serviceManager.GetService<IScopeConfiguration>();

            modelParameterDeviceName = (StringAttribute) parameter.GetAttribute("ParameterDeviceName");
            modelParameterPath = (StringAttribute) parameter.GetAttribute("ParameterPath");
            modelSelected = (BooleanAttribute) parameter.GetAttribute("Selected");
            modelType = (StringAttribute) parameter.GetAttribute("Type");
            // The stored type Id is resolved once here with the same default-first rule as the
            // Type getter, for use on the new TriggerParameterInfo.
            string FmkTriggerConditionTypeName = modelType.AsString();
            EnumDataObject FmkTriggerConditionType = null;

            FmkTriggerConditionTypeList = scopeConfiguration.FmkTriggerConditionTypeList;
            foreach (EnumDataObject enumData in scopeConfiguration.FmkTriggerConditionTypeList)
            {
                if (string.IsNullOrEmpty(FmkTriggerConditionTypeName))
                {
                    FmkTriggerConditionType = enumData;
                    break;
                }
                if (enumData.Id.Equals(FmkTriggerConditionTypeName))
                {
                    FmkTriggerConditionType = enumData;
                    break;
                }
            }

            // The link choice is resolved the same way, into FmkTriggerMultiConditionLinkItemType.
            modelCondition = (StringAttribute) parameter.GetAttribute("LinkWithNextCondition");
            FmkTriggerMultiConditionLinksList = scopeConfiguration.FmkTriggerMultiConditionLinksList;
            EnumDataObject FmkTriggerMultiConditionLinkItemType = null;
            foreach (EnumDataObject enumData in scopeConfiguration.FmkTriggerMultiConditionLinksList)
            {
                if (string.IsNullOrEmpty(modelCondition.Value))
                {
                    FmkTriggerMultiConditionLinkItemType = enumData;
                    break;
                }
                if (enumData.Id.Equals(modelCondition.Value))
                {
                    FmkTriggerMultiConditionLinkItemType = enumData;
                    break;
                }
            }
            modelValue1 = (StringAttribute) parameter.GetAttribute("Value1");
            modelValue2 = (StringAttribute) parameter.GetAttribute("Value2");
            modelValue3 = (StringAttribute) parameter.GetAttribute("Value3");
            modelValue4 = (StringAttribute) parameter.GetAttribute("Value4");
            modelValue5 = (StringAttribute) parameter.GetAttribute("Value5");

            // Value1 and Value2 must already be bound here, since they are copied into the new
            // object below.
            if (!String.IsNullOrEmpty(ParameterPath) && !String.IsNullOrEmpty(ParameterDeviceName))
            {
                // The device model tree is searched from the root for the parameter with this
                // device name and path under this object's scope type; a null result leaves
                // triggerParameter null.
                var sourceParameter = (TriggerParameterInfo) Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    deviceParameterService.RootDeviceModel, m_ScopeType, ParameterDeviceName, ParameterPath);

                if (sourceParameter != null)
                {
                    // A new TriggerParameterInfo is built from the found Id, Parameter and
                    // ScopeMapping, so the condition settings written below go on this object
                    // rather than on the one returned by the lookup.
                    triggerParameter = new TriggerParameterInfo(sourceParameter.Id, sourceParameter.Parameter, sourceParameter.ScopeMapping);
                    ParameterId = sourceParameter.Id;
                    //Update the content from selected model.
                    triggerParameter.Type = FmkTriggerConditionType;
                    triggerParameter.HighLevel = Value1;
                    triggerParameter.LowLevel = Value2;
                    triggerParameter.Enabled = Enabled;
                    triggerParameter.DeviceName = sourceParameter.DeviceName;
                    triggerParameter.Tooltip = sourceParameter.Tooltip;
                    triggerParameter.ConditionLinkWithNext = FmkTriggerMultiConditionLinkItemType;
                }
            }
        }

        /// <summary>
        /// Clear all attributes.
        /// </summary>
        private void ClearData()
        {
            // Resets the values, type, selection, device name, path and link attributes, while
            // Value3 to Value5 are left as they are.
            modelValue2.ChangeFrom(this, string.Empty, true);
            modelValue1.ChangeFrom(this, string.Empty, true);
            modelType.ChangeFrom(this, string.Empty, true);
            modelSelected.ChangeFrom(this, false, true);
            modelParameterDeviceName.ChangeFrom(this, string.Empty, true);
            modelParameterPath.ChangeFrom(this, string.Empty, true);
            modelCondition.ChangeFrom(this, string.Empty, true);
        }

        /// <summary>
        /// Reloads the parameter list.
        /// </summary>
        /// <param name="scopeType">Type of the scope.</param>
        /// <param name="servicesManager">The services manager.</param>
        internal void ReloadParameterList(ScopeType scopeType, ServiceManager servicesManager)
        {
            // Rebuilds the cached info for the given scope type; the type, levels and link are not
            // copied here because the TriggerParameter getter copies them on each read.
            if (!String.IsNullOrEmpty(ParameterPath) && !String.IsNullOrEmpty(ParameterDeviceName))
            {
                var sourceParameter = (TriggerParameterInfo) Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    deviceParameterService.RootDeviceModel, scopeType, ParameterDeviceName, ParameterPath);

                // The old object is dropped before the result is checked, so a parameter not found
                // for the new scope type leaves the condition with no TriggerParameter.
                triggerParameter = null;
                if (sourceParameter != null)
                {
                    triggerParameter = new TriggerParameterInfo(sourceParameter.Id, sourceParameter.Parameter, sourceParameter.ScopeMapping);
                    triggerParameter.DeviceName = sourceParameter.DeviceName;
                    triggerParameter.Tooltip = sourceParameter.Tooltip;
                    ParameterId = sourceParameter.Id;
                }
            }
            else
            {
                // Without both a device name and a path there is nothing to look up.
                triggerParameter = null;
            }
        }
        #endregion
    }
}
