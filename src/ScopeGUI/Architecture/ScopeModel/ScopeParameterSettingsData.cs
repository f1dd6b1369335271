namespace ScopeGUI.Architecture.ScopeModel
{
    using System;
    using System.Collections.Generic;

    using Linker;

    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    using ScopeCommon;

    using ScopeGUI.Services;

    /// <summary>
    /// Device parameters shown in the scope's settings widget, kept in the "ParametersSetting" configuration of the
    /// scope model (lists of device names, parameter paths and raw values), with the edition of their values.
    /// </summary>
    public class ScopeParameterSettingsData
    {
        private const string SettingsValueLink = "SETTINGS_VALUE";

        private const string SettingsModifiedLink = "SETTINGS_MOD";

        private const string ModifiedProperty = "ModifiedFS";

        private readonly List<ParameterInfo> parametersList = new List<ParameterInfo>();

        private readonly List<string> registeredLinks = new List<string>();

        private readonly ScopeType scopeType;

        private readonly ServiceManager servicesManager;

        private ListOfStringsAttribute modelParameterDeviceNamesList;

        private ListOfStringsAttribute modelParametersList;

        private ListOfStringsAttribute modelParametersValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeParameterSettingsData"/> class.
        /// </summary>
        /// <param name="scopeType">The scope type.</param>
        /// <param name="scopeParameter">The scope parameter.</param>
        /// <param name="servicesManager">The services manager.</param>
        public ScopeParameterSettingsData(ScopeType scopeType, IParametersManagerPort scopeParameter, ServiceManager servicesManager)
        {
            this.scopeType = scopeType;
            this.servicesManager = servicesManager;
            this.LoadModel(scopeParameter);
        }

        /// <summary>
        /// Gets the parameters of the settings widget.
        /// </summary>
        public List<ParameterInfo> ParameterList
        {
            get { return this.parametersList; }
        }

        /// <summary>
        /// Gets or sets the device names of the parameters (model list).
        /// </summary>
        public string ModelParameterDeviceNamesList
        {
            get { return this.modelParameterDeviceNamesList.AsString(); }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParameterDeviceNamesList.ChangeFromString(this, value);
                    this.ReloadParameterList(this.scopeType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the paths of the parameters (model list).
        /// </summary>
        public string ModelParametersList
        {
            get { return this.modelParametersList.AsString(); }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParametersList.ChangeFromString(this, value);
                    this.ReloadParameterList(this.scopeType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the raw values of the parameters (model list).
        /// </summary>
        public string ModelParametersValues
        {
            get { return this.modelParametersValues.AsString(); }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParametersValues.ChangeFromString(this, value);
                }
            }
        }

        private ScopeParameterManagerService ParameterManagerService
        {
            get { return this.servicesManager.GetService<ScopeParameterManagerService>(); }
        }

        /// <summary>
        /// Rebuilds the parameter list from the model lists.
        /// </summary>
        /// <param name="type">The scope type.</param>
        internal void ReloadParameterList(ScopeType type)
        {
            this.parametersList.Clear();
            IDeviceParameterService deviceParameters = this.servicesManager.GetService<IDeviceParameterService>();
            int count = Math.Min(this.modelParameterDeviceNamesList.Count, this.modelParametersList.Count);
            for (int index = 0; index < count; index++)
            {
                var parameterInfo = Utility.GetParameterInfoFromDeviceModel<SettingParameterInfo>(
                    deviceParameters.RootDeviceModel,
                    type,
                    this.modelParameterDeviceNamesList.GetItem(index),
                    this.modelParametersList.GetItem(index)) as SettingParameterInfo;
                if (parameterInfo != null)
                {
                    this.parametersList.Add(parameterInfo);
                }
            }
        }

        /// <summary>
        /// Adds a parameter to the settings.
        /// </summary>
        /// <param name="parameterInfo">The parameter.</param>
        /// <returns>False if the parameter is already there or unknown.</returns>
        internal bool AddParameter(SettingParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }

            if (this.Find(parameterInfo.DeviceName, parameterInfo.Path) != null)
            {
                return false;
            }

            var newParameter = this.GetFromDeviceModel(parameterInfo.DeviceName, parameterInfo.Path);
            if (newParameter == null)
            {
                return false;
            }

            this.parametersList.Add(newParameter);
            this.modelParameterDeviceNamesList.Add(parameterInfo.DeviceName);
            this.modelParametersList.Add(parameterInfo.Path);
            this.modelParametersValues.Add(string.Empty);
            this.RegisterLinks(newParameter);
            return true;
        }

        /// <summary>
        /// Removes a parameter from the settings.
        /// </summary>
        /// <param name="parameterInfo">The parameter.</param>
        /// <returns>True if removed.</returns>
        internal bool RemoveParameter(SettingParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }

            int index = this.IndexOf(parameterInfo.DeviceName, parameterInfo.Path);
            if (index < 0)
            {
                return false;
            }

            int modelIndex = Utility.ModelIndexOf(this.modelParameterDeviceNamesList, this.modelParametersList, parameterInfo.DeviceName, parameterInfo.Path);
            this.UnRegisterLinks(this.parametersList[index]);
            this.parametersList.RemoveAt(index);
            this.modelParameterDeviceNamesList.RemoveAt(modelIndex);
            this.modelParametersList.RemoveAt(modelIndex);
            if (modelIndex < this.modelParametersValues.Count)
            {
                this.modelParametersValues.RemoveAt(modelIndex);
            }

            return true;
        }

        /// <summary>
        /// Replaces a parameter of the settings by another.
        /// </summary>
        /// <param name="oldParameterInfo">The parameter replaced.</param>
        /// <param name="newParameterInfo">The new parameter.</param>
        /// <returns>True if replaced.</returns>
        internal bool ModifyParameter(SettingParamControlInfo oldParameterInfo, SettingParamControlInfo newParameterInfo)
        {
            if (oldParameterInfo == null || newParameterInfo == null)
            {
                throw new ArgumentNullException();
            }

            int index = this.IndexOf(oldParameterInfo.DeviceName, oldParameterInfo.Path);
            var newParameter = this.GetFromDeviceModel(newParameterInfo.DeviceName, newParameterInfo.Path);
            if (index < 0 || newParameter == null)
            {
                return false;
            }

            int modelIndex = Utility.ModelIndexOf(this.modelParameterDeviceNamesList, this.modelParametersList, oldParameterInfo.DeviceName, oldParameterInfo.Path);
            this.UnRegisterLinks(this.parametersList[index]);
            this.parametersList[index] = newParameter;
            this.modelParameterDeviceNamesList.SetItem(modelIndex, newParameterInfo.DeviceName);
            this.modelParametersList.SetItem(modelIndex, newParameterInfo.Path);
            if (modelIndex < this.modelParametersValues.Count)
            {
                this.modelParametersValues.SetItem(modelIndex, string.Empty);
            }

            this.RegisterLinks(newParameter);
            return true;
        }

        /// <summary>
        /// Gets the control information of a parameter of the settings.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="path">The parameter path.</param>
        /// <returns>The control information, null if the parameter is not in the settings.</returns>
        internal SettingParamControlInfo GetParameterControlInfo(string deviceName, string path)
        {
            ParameterInfo parameterInfo = this.Find(deviceName, path);
            if (parameterInfo == null)
            {
                return null;
            }

            return new SettingParamControlInfo { Code = parameterInfo.Id, LongLabel = parameterInfo.LongLabel, DeviceName = parameterInfo.DeviceName, Path = parameterInfo.Path };
        }

        /// <summary>
        /// A value of a parameter of the settings changed: gets its control information with the new displayed value.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="path">The parameter path.</param>
        /// <param name="newValue">The new raw value.</param>
        /// <returns>The control information, null if the parameter is not in the settings.</returns>
        internal SettingParamControlInfo UpdateParameterValue(string deviceName, string path, object newValue)
        {
            SettingParamControlInfo controlInfo = this.GetParameterControlInfo(deviceName, path);
            if (controlInfo != null)
            {
                controlInfo.RawValue = Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);
                controlInfo.Value = this.GetDisplayValueFromRawValue(controlInfo);
            }

            return controlInfo;
        }

        /// <summary>
        /// Gets the displayed value of a raw value of a parameter.
        /// </summary>
        /// <param name="parameterInfo">The parameter with its raw value.</param>
        /// <returns>The displayed value, the raw value if the parameter is unknown.</returns>
        internal string GetDisplayValueFromRawValue(ParamControlInfo parameterInfo)
        {
            ParameterInfo info = this.Find(parameterInfo.DeviceName, parameterInfo.Path) ?? this.GetFromDeviceModel(parameterInfo.DeviceName, parameterInfo.Path);
            if (info == null)
            {
                return parameterInfo.RawValue;
            }

            return this.ParameterManagerService.GetDisplayModeValueFromRawValue(info.EditValueAttribute, string.Empty, parameterInfo.RawValue);
        }

        /// <summary>
        /// Gets the edit mode value of a parameter.
        /// </summary>
        internal string GetEditModeValue(ParamControlInfo parameterInfo)
        {
            ParameterInfo info = this.Find(parameterInfo.DeviceName, parameterInfo.Path);
            return info == null ? null : this.ParameterManagerService.GetEditModeValueOfEditionAttribute(info.EditValueAttribute);
        }

        /// <summary>
        /// Gets the edit mode value following the one shown.
        /// </summary>
        internal string GetIncrementedEditModeValue(ParamControlInfo parameterInfo)
        {
            ParameterInfo info = this.Find(parameterInfo.DeviceName, parameterInfo.Path);
            return info == null ? null : this.ParameterManagerService.GetEditModeIncDecrementedValue(info.EditValueAttribute, parameterInfo.Value, true);
        }

        /// <summary>
        /// Gets the edit mode value preceding the one shown.
        /// </summary>
        internal string GetDecrementedEditModeValue(ParamControlInfo parameterInfo)
        {
            ParameterInfo info = this.Find(parameterInfo.DeviceName, parameterInfo.Path);
            return info == null ? null : this.ParameterManagerService.GetEditModeIncDecrementedValue(info.EditValueAttribute, parameterInfo.Value, false);
        }

        /// <summary>
        /// Writes the edit mode value of a parameter (unchanged values only when forced).
        /// </summary>
        /// <param name="controlInfo">The parameter and its value.</param>
        /// <param name="forceWrite">True to write even an unchanged value.</param>
        /// <returns>True if written (or unchanged).</returns>
        internal bool WriteEditModeValue(SettingParamControlInfo controlInfo, bool forceWrite)
        {
            ParameterInfo info = this.Find(controlInfo.DeviceName, controlInfo.Path);
            if (info == null)
            {
                return false;
            }

            if (!forceWrite && controlInfo.Value == this.ParameterManagerService.GetEditModeValueOfEditionAttribute(info.EditValueAttribute))
            {
                return true;
            }

            return this.ParameterManagerService.WriteEditModeValueOfEditionAttribute(info.EditValueAttribute, controlInfo.Value);
        }

        /// <summary>
        /// Writes the edit mode values of several parameters.
        /// </summary>
        /// <returns>True if all were written.</returns>
        internal bool WriteEditModeValue(IList<SettingParamControlInfo> controlInfos)
        {
            bool result = true;
            foreach (SettingParamControlInfo controlInfo in controlInfos)
            {
                result &= this.WriteEditModeValue(controlInfo, false);
            }

            return result;
        }

        /// <summary>
        /// The user validated the edition of a parameter: its edition state ends.
        /// </summary>
        internal void MarkParameterValidatedStatusChanged(SettingParamControlInfo controlInfo)
        {
            ParameterInfo info = this.Find(controlInfo.DeviceName, controlInfo.Path);
            if (info != null && info.EditingAttribute != null)
            {
                info.EditingAttribute.ChangeFrom(this, false);
            }
        }

        /// <summary>
        /// Stores the current raw values of the parameters in the model (saved with the traces).
        /// </summary>
        internal void UpdateParameterSettingsModel()
        {
            for (int index = 0; index < this.parametersList.Count; index++)
            {
                IAttribute editAttribute = this.parametersList[index].EditValueAttribute;
                string value = editAttribute != null ? editAttribute.AsString() : string.Empty;
                if (index < this.modelParametersValues.Count)
                {
                    this.modelParametersValues.SetItem(index, value);
                }
                else
                {
                    this.modelParametersValues.Add(value);
                }
            }

            while (this.modelParametersValues.Count > this.parametersList.Count)
            {
                this.modelParametersValues.RemoveAt(this.modelParametersValues.Count - 1);
            }
        }

        /// <summary>
        /// Links the values and modified states of the parameters to the presenter.
        /// </summary>
        internal void RegisterLinks()
        {
            foreach (ParameterInfo info in this.parametersList)
            {
                this.RegisterLinks(info);
            }
        }

        /// <summary>
        /// Removes the links of the parameters.
        /// </summary>
        internal void UnRegisterLinks()
        {
            foreach (ParameterInfo info in this.parametersList)
            {
                this.UnRegisterLinks(info);
            }
        }

        private void RegisterLinks(ParameterInfo info)
        {
            ILinker linker = this.servicesManager.GetService<ILinker>();
            IAttribute editAttribute = info.EditValueAttribute;
            if (linker == null || editAttribute == null)
            {
                return;
            }

            string valueLink = string.Join("$", new[] { SettingsValueLink, info.DeviceName, info.Path });
            linker.RegisterLink(valueLink, editAttribute);
            this.registeredLinks.Add(valueLink);

            IAttribute modifiedAttribute = editAttribute.GetProperty(ModifiedProperty);
            if (modifiedAttribute != null)
            {
                string modifiedLink = string.Join("$", new[] { SettingsModifiedLink, info.DeviceName, info.Path });
                linker.RegisterLink(modifiedLink, modifiedAttribute);
                this.registeredLinks.Add(modifiedLink);
            }
        }

        private void UnRegisterLinks(ParameterInfo info)
        {
            ILinker linker = this.servicesManager.GetService<ILinker>();
            if (linker == null)
            {
                return;
            }

            foreach (string prefix in new[] { SettingsValueLink, SettingsModifiedLink })
            {
                string link = string.Join("$", new[] { prefix, info.DeviceName, info.Path });
                if (this.registeredLinks.Remove(link))
                {
                    linker.UnRegisterLink(link);
                }
            }
        }

        private int IndexOf(string deviceName, string path)
        {
            return this.parametersList.FindIndex(p => p.DeviceName == deviceName && p.Path == path);
        }

        private ParameterInfo Find(string deviceName, string path)
        {
            int index = this.IndexOf(deviceName, path);
            return index < 0 ? null : this.parametersList[index];
        }

        private SettingParameterInfo GetFromDeviceModel(string deviceName, string path)
        {
            return Utility.GetParameterInfoFromDeviceModel<SettingParameterInfo>(
                this.servicesManager.GetService<IDeviceParameterService>().RootDeviceModel, this.scopeType, deviceName, path) as SettingParameterInfo;
        }

        private void LoadModel(IParametersManagerPort scopeParameter)
        {
            IModel scopeModel = scopeParameter.GetModel("ScopeDataPM");
            IConfiguration settings = scopeModel.GetConfiguration(this.scopeType == ScopeType.Slow ? "Slow" : "Fast").GetSubConfiguration("ParametersSetting");

            this.modelParameterDeviceNamesList = (ListOfStringsAttribute)settings.GetAttribute("ParameterDeviceNamesList");
            this.modelParametersList = (ListOfStringsAttribute)settings.GetAttribute("ParametersList");
            this.modelParametersValues = (ListOfStringsAttribute)settings.GetAttribute("ParametersValues");
        }
    }
}
