/*
 * Keeps a scope's capture setup, read from the "ScopeDataPM" model, in step with in-memory lists
 * of resolved parameter infos and value strings. The constructor binds three parallel
 * list-of-strings attributes (device names, paths, values) and an enable flag. The string setters
 * mark each list as received and rebuild the in-memory lists once all three have arrived. Add,
 * remove and modify edit the model lists and parametersList together, matching entries by device
 * name and path. When the values attribute changes, the handler copies the values and raises
 * CaptureDataValueChanged with the device name, path and value at each index that all lists cover.
 */
namespace ScopeGUI.Architecture.ScopeModel
{
    using System;
    using System.Collections.Generic;

    using ParametersManager.Architecture;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    using ScopeCommon;

    using ScopeGUI.Services;


    /// <summary>
    /// Capture send to GUI
    /// </summary>
    public partial class CaptureData
    {

        /// <summary>
        /// Resolved infos built from the model lists; entries the device model cannot resolve are
        /// skipped, so a position here can differ from the same entry's position in the model
        /// lists.
        /// </summary>
        private readonly List<ParameterInfo> parametersList = new List<ParameterInfo>();
        /// <summary>
        /// Filled in step with parametersList by the rebuild methods, but the value-change handler
        /// refills it with the whole model values list, unfiltered.
        /// </summary>
        private readonly List<string> parametersValues = new List<string>();
        private readonly IParametersManagerPort scopeParameter;
        private readonly ScopeType scopeType;
        private readonly ServiceManager servicesManager;

        /// <summary>
        /// These three flags are set by the matching string setters; UpdateParameterList rebuilds
        /// only when all three are set and then clears them, so each rebuild needs a fresh set of
        /// all three.
        /// </summary>
        private bool bParameterDeviceNamesList;
        private bool bParametersListUpdated;
        private bool bParametersValuesUpdated;

        /// <summary>
        /// Cached copy of the attribute's flag, compared in the setter so the model is written only
        /// on a real change.
        /// </summary>
        private bool captureEnable;
        private BooleanAttribute captureEnableAttribute;

        private ListOfStringsAttribute modelParameterDeviceNamesList;
        private ListOfStringsAttribute modelParametersList;
        private ListOfStringsAttribute modelParametersValues;

        /// <summary>
        /// Taken only by the value-change handler; the other methods that touch the same lists do
        /// not lock it.
        /// </summary>
        private object syncLock = new object();

        #region Constructor

        
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureData"/> class.
        /// </summary>
        /// <param name="scopeType">
        /// The scope type.
        /// </param>
        /// <param name="scopeParameter">
        /// The scope parameter.
        /// </param>
        /// <param name="servicesManager">
        /// The services Manager.
        /// </param>
        public CaptureData(ScopeType scopeType, IParametersManagerPort scopeParameter, ServiceManager servicesManager)
        {
            //Scope Service Manager
            this.servicesManager = servicesManager;
            this.scopeType = scopeType;
            this.scopeParameter = scopeParameter;
            // Must run before any member is used, because every attribute field stays null until
            // it has run.
            this.LoadFromModel();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets ParametersList.
        /// </summary>
        public List<ParameterInfo> ParametersList
        {
            get
            {
                // Returns the live list, not a copy, so callers that change it change this
                // object's state.
                return this.parametersList;
            }
        }

        /// <summary>
        /// Gets ParametersValues.
        /// </summary>
        public List<string> ParametersValues
        {
            get
            {
                return this.parametersValues;
            }
        }

        /// <summary>
        /// Gets or sets ModelParameterDeviceNamesList.
        /// </summary>
        public string ModelParameterDeviceNamesList
        {
            get
            {
                return this.modelParameterDeviceNamesList.AsString();
            }

            set
            {
                // A null or empty string is ignored entirely: the attribute keeps its content and
                // the flag stays unset, so no rebuild can follow.
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParameterDeviceNamesList.ChangeFromString(this, value);
                    this.bParameterDeviceNamesList = true;

                    // Does nothing until the paths and values setters have also run since the last
                    // rebuild; setting names and then paths only builds the list once values
                    // arrive.
                    this.UpdateParameterList();
                }
            }
        }

        /// <summary>
        /// Gets or sets ModelParametersList.
        /// </summary>
        public string ModelParametersList
        {
            get
            {
                return this.modelParametersList.AsString();
            }

            set
            {
                // Same gate as the device names setter: empty input is dropped and the rebuild
                // waits for the other two lists.
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParametersList.ChangeFromString(this, value);
                    this.bParametersListUpdated = true;

                    this.UpdateParameterList();
                }
            }
        }

        /// <summary>
        /// Gets or sets ModelParametersValues.
        /// </summary>
        public string ModelParametersValues
        {
            get
            {
                return this.modelParametersValues.AsString();
            }

            set
            {
                // Same gate as the other two setters; setting this list last is what usually
                // starts the rebuild.
                if (!string.IsNullOrEmpty(value))
                {
                    this.modelParametersValues.ChangeFromString(this, value);
                    this.bParametersValuesUpdated = true;

                    this.UpdateParameterList();
                }
            }
        }


        /// <summary>
        /// Gets or sets CaptureEnable.
        /// </summary>
        public bool CaptureEnable
        {
            get
            {
                return this.captureEnable;
            }

            set
            {
                // Setting the current value again pushes nothing to the model attribute.
                if (this.captureEnable != value)
                {
                    this.captureEnable = value;
                    this.captureEnableAttribute.ChangeFrom(this, this.captureEnable);
                }
            }
        }

        #endregion

        /// <summary>
        /// Capture Data Value Changed Event handler
        /// </summary>
        public event EventHandler<CaptureDataValueChangeEventArgs> CaptureDataValueChanged;

        #region Public Methods

        /// <summary>
        /// Loads the model: the scope's "CaptureData" configuration (enable flag, device names, paths and values of
        /// the captured parameters); the values are followed.
        /// </summary>
        private void LoadFromModel()
        {
            IModel scopeModel = this.scopeParameter.GetModel("ScopeDataPM");
            // A Slow scope reads the "Slow" configuration; every other ScopeType reads "Fast".
            IConfiguration capture = scopeModel.GetConfiguration(this.scopeType == ScopeType.Slow ? "Slow" : "Fast").GetSubConfiguration("CaptureData");

            // Each cast throws InvalidCastException if the configuration holds a different
            // attribute type under that name.
            this.captureEnableAttribute = (BooleanAttribute)capture.GetAttribute("CaptureDataEnable");
            this.captureEnable = this.captureEnableAttribute.AsBoolean();
            this.modelParameterDeviceNamesList = (ListOfStringsAttribute)capture.GetAttribute("ParameterDeviceNamesList");
            this.modelParametersList = (ListOfStringsAttribute)capture.GetAttribute("ParametersList");
            this.modelParametersValues = (ListOfStringsAttribute)capture.GetAttribute("ParametersValues");
            // Only the values list is subscribed, so changing names or paths alone raises no
            // CaptureDataValueChanged.
            this.modelParametersValues.ValueChanged += this.modelParameterValue_ValueChanged;
        }


        /// <summary>
        /// Update parameters List
        /// </summary>
        private void UpdateParameterList()
        {
            // All three lists must have been set since the last rebuild; otherwise the in-memory
            // lists are left as they are.
            if (this.bParameterDeviceNamesList && this.bParametersListUpdated && this.bParametersValuesUpdated)
            {
                this.parametersList.Clear();
                this.parametersValues.Clear();

                IDeviceParameterService deviceParameters = this.servicesManager.GetService<IDeviceParameterService>();
                string deviceName;
                string path;
                string value = string.Empty;

                // The device names list sets the count; the paths list must have an item at each
                // of those indexes, or GetItem is reached past its end.
                for (int index = 0; index < this.modelParameterDeviceNamesList.Count; index++)
                {
                    deviceName = this.modelParameterDeviceNamesList.GetItem(index);
                    path = this.modelParametersList.GetItem(index);

                    try
                    {
                        // The values list may be shorter than the names list, so it is read only
                        // when it has this index; any exception while reading it is swallowed.
                        if (index < this.modelParametersValues.Count)
                        {
                            value = this.modelParametersValues.GetItem(index);
                        }
                    }
                    catch
                    {
                    }

                    // Resolves the entry against the device service's root model for this scope
                    // type, device name and path.
                    var paramInfoTmp =
                        Utility.GetParameterInfoFromDeviceModel<CaptureDataParameterInfo>(
                            deviceParameters.RootDeviceModel, 
                            this.scopeType, 
                            deviceName, 
                            path) as CaptureDataParameterInfo;

                    // An unresolved entry is dropped together with its value, so both in-memory
                    // lists grow by the same count.
                    if (paramInfoTmp != null)
                    {
                        this.parametersList.Add(paramInfoTmp);
                        this.parametersValues.Add(value);
                    }
                }

                // Clearing the flags makes the next rebuild wait for all three setters again.
                this.bParameterDeviceNamesList = false;
                this.bParametersListUpdated = false;
                this.bParametersValuesUpdated = false;
            }
        }

        /// <summary>
        /// This method is called it is required reload the parameter list.
        /// This move at startup is for normal.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        internal void ReloadParameterList(ScopeType type)
        {
            // Same rebuild as UpdateParameterList, but unconditional: it ignores and leaves the
            // three flags, and resolves with the given type instead of the stored scope type.
            this.parametersList.Clear();
            this.parametersValues.Clear();

            IDeviceParameterService deviceParameters = this.servicesManager.GetService<IDeviceParameterService>();

            string value = string.Empty;
            for (int index = 0; index < this.modelParameterDeviceNamesList.Count; index++)
            {
                string deviceName = this.modelParameterDeviceNamesList.GetItem(index);
                string path = this.modelParametersList.GetItem(index);

                try
                {
                    if (index < this.modelParametersValues.Count)
                    {
                        value = this.modelParametersValues.GetItem(index);
                    }
                }
                catch
                {
                }

                // Uses the type argument, so the same model lists can be resolved for a scope type
                // other than the one this object was built with.
                var paramInfoTmp = Utility.GetParameterInfoFromDeviceModel<CaptureDataParameterInfo>(deviceParameters.RootDeviceModel, type, deviceName, path) as CaptureDataParameterInfo;

                if (paramInfoTmp != null)
                {
                    this.parametersList.Add(paramInfoTmp);
                    this.parametersValues.Add(value);
                }
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the modelParameterValue control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="attribute">
        /// Capture Data Atribute
        /// </param>
        private void modelParameterValue_ValueChanged(object sender, IAttribute attribute)
        {
            // Event handlers are invoked while this lock is held.
            lock (this.syncLock)
            {
                this.parametersValues.Clear();
                // The cast throws if AsList does not return a List<string>.
                this.parametersValues.AddRange((List<string>)this.modelParametersValues.AsList());

                for (var index = 0; index < this.parametersValues.Count; index++)
                {
                    // Only the values and names counts are checked, not paths. For example, with
                    // three values and two names, events are raised for indexes 0 and 1 only.
                    if (index < this.modelParametersValues.Count & index < this.modelParameterDeviceNamesList.Count
                        & index < this.modelParametersValues.Count)
                    {
                        // With no subscribers the loop runs without raising anything.
                        if (this.CaptureDataValueChanged != null)
                        {
                            // Each event carries the model items at this index, read fresh from
                            // the attributes rather than from parametersList.
                            this.CaptureDataValueChanged.Invoke(
                                this, 
                                new CaptureDataValueChangeEventArgs(
                                    this.modelParameterDeviceNamesList.GetItem(index), 
                                    this.modelParametersList.GetItem(index), 
                                    this.modelParametersValues.GetItem(index)));
                        }
                    }
                }
            }
        }


        /// <summary>
        ///  Addition of the parameter inside the parameter list
        /// </summary>
        /// <param name="parameterInfo">
        /// the parameters Info
        /// </param>
        /// <returns>
        /// the result of addition
        /// </returns>
        internal bool AddParameter(ParamControlInfo parameterInfo)
        {
            // Both the lookup and the additions below need a non-null argument.
            if (parameterInfo == null)
            {
                throw new ArgumentNullException();
            }

            bool find = false;

            // searched, if the parameter is already saved.
            foreach (var item in this.parametersList)
            {
                // Matches on both device name and path, using ordinal string equality; the scan
                // continues after a match, but a single match is enough to refuse the addition.
                if (item.DeviceName.Equals(parameterInfo.DeviceName) & item.Path.Equals(parameterInfo.Path))
                {
                    find = true;
                }
            }

            if (!find)
            {
                // The new entry is appended to the in-memory list and to each model list, so it
                // lands at the end of both.
                var paramInfoTmp = 
                    Utility.GetParameterInfoFromDeviceModel<CaptureDataParameterInfo>(
                        this.servicesManager.GetService<IDeviceParameterService>().RootDeviceModel, 
                        this.scopeType, 
                        parameterInfo.DeviceName, 
                        parameterInfo.Path) as
                        CaptureDataParameterInfo;
                this.parametersList.Add(paramInfoTmp);
                this.modelParameterDeviceNamesList.Add(parameterInfo.DeviceName);
                this.modelParametersList.Add(parameterInfo.Path);
                // An empty value keeps the values list the same length as the names and paths
                // lists.
                this.modelParametersValues.Add(string.Empty);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the parameter.
        /// </summary>
        /// <param name="parameterInfo">
        /// the parameters Info
        /// </param>
        /// <returns>
        /// the result removal the parameter to list
        /// </returns>
        internal bool RemoveParameter(ParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException();
            }

            int index = 0;
            var find = false;

            foreach (var item in this.parametersList)
            {
                if (item.DeviceName.Equals(parameterInfo.DeviceName) & item.Path.Equals(parameterInfo.Path))
                {
                    // The model position is looked up separately because skipped entries can make
                    // it differ from this entry's position in parametersList.
                    int modelIndex = Utility.ModelIndexOf(this.modelParameterDeviceNamesList, this.modelParametersList, parameterInfo.DeviceName, parameterInfo.Path);
                    this.modelParameterDeviceNamesList.RemoveAt(modelIndex);
                    this.modelParametersList.RemoveAt(modelIndex);

                    // The values list can be shorter than the others, so it is trimmed only when
                    // it has this index.
                    if (modelIndex < this.modelParametersValues.AsList().Count)
                    {
                        this.modelParametersValues.RemoveAt(modelIndex);
                    }

                    // The break right after Remove is required, because continuing the foreach
                    // over a changed List<T> would throw on the next step.
                    this.parametersList.Remove(item);
                    find = true;
                    break;
                }

                index++;
            }

            // Checked even when nothing was found; an empty list turns capture off through the
            // setter, which writes the model attribute only if the flag was on.
            if (this.ParametersList.Count == 0)
            {
                this.CaptureEnable = false;
            }

            return find;
        }

        /// <summary>
        /// Modifies the parameter.
        /// </summary>
        /// <param name="oldParameterInfo">
        /// Old Parameter info.
        /// </param>
        /// <param name="newParameterInfo">
        /// New parameter Info.
        /// </param>
        /// <returns>
        /// the result modification
        /// </returns>
        internal bool ModifyParameter(ParamControlInfo oldParameterInfo, ParamControlInfo newParameterInfo)
        {
            // Either argument being null throws before any list is touched.
            if (oldParameterInfo == null | newParameterInfo == null)
            {
                throw new ArgumentNullException();
            }

            int index = 0;
            foreach (var item in this.parametersList)
            {
                if (item.DeviceName.Equals(oldParameterInfo.DeviceName) & item.Path.Equals(oldParameterInfo.Path))
                {
                    // Replacing by remove then insert at the same model index keeps the entry's
                    // place among the others.
                    int modelIndex = Utility.ModelIndexOf(this.modelParameterDeviceNamesList, this.modelParametersList, oldParameterInfo.DeviceName, oldParameterInfo.Path);
                    this.modelParameterDeviceNamesList.RemoveAt(modelIndex);
                    this.modelParametersList.RemoveAt(modelIndex);

                    this.modelParameterDeviceNamesList.Insert(modelIndex, newParameterInfo.DeviceName);
                    this.modelParametersList.Insert(modelIndex, newParameterInfo.Path);

                    // The new entry starts with an empty value, so the old parameter's value does
                    // not carry over to it.
                    this.modelParametersValues.SetItem(modelIndex, string.Empty);

                    var paramInfoTmp = 
                        Utility.GetParameterInfoFromDeviceModel<CaptureDataParameterInfo>(
                            this.servicesManager.GetService<IDeviceParameterService>().RootDeviceModel, 
                            this.scopeType, 
                             newParameterInfo.DeviceName, 
                             newParameterInfo.Path) as
                        CaptureDataParameterInfo;
                    // Assigning through the indexer changes the list's version, so returning
                    // straight after it keeps the foreach from throwing on its next step.
                    this.parametersList[index] = paramInfoTmp;

                    return true;
                }

                index++;
            }

            // No match leaves both the model lists and the in-memory list unchanged.
            return false;
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <param name="path">
        /// the path parameter
        /// </param>
        /// <param name="deviceName">
        /// the deviceName
        /// </param>
        /// <returns>
        /// the result search
        /// </returns>
        internal ParamControlInfo GetParameter(string path, string deviceName)
        {
            // An empty string is rejected the same way as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(deviceName))
            {
                throw new ArgumentNullException();
            }

            // Returns a new ParamControlInfo built from the first match on device name and path,
            // so changing it does not touch the stored entry; returns null when nothing matches.
            foreach (var item in this.ParametersList)
            {
                if (item.DeviceName.Equals(deviceName) & item.Path.Equals(path))
                {
                    return new ParamControlInfo
                        {
                            Code = item.Id, 
                            LongLabel = item.LongLabel, 
                            DeviceName = item.DeviceName,
                            Path = item.Path
                        };
                }
            }

            return null;
        }

        #endregion
    }

    /// <summary>
    /// Capture Data Value Change Event Arguments.
    /// </summary>
    public class CaptureDataValueChangeEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Device Name field.
        /// </summary>
        private readonly string deviceName;

        /// <summary>
        /// Parameter Path field.
        /// </summary>
        private readonly string parameterPath;

        /// <summary>
        /// Capture Value field.
        /// </summary>
        private readonly string captureValue;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDataValueChangeEventArgs"/> class.
        /// </summary>
        /// <param name="deviceName">
        /// The device Name.
        /// </param>
        /// <param name="parameterPath">
        /// The parameter Path.
        /// </param>
        /// <param name="captureValue">
        /// The capture value.
        /// </param>
        public CaptureDataValueChangeEventArgs(string deviceName, string parameterPath, string captureValue)
        {
            // Holds the device name, path and value read at one index of the model lists; none of
            // them can change after construction.
            this.deviceName = deviceName;
            this.parameterPath = parameterPath;
            this.captureValue = captureValue;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets DeviceName.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
        }

        /// <summary>
        /// Gets ParameterPath.
        /// </summary>
        public string ParameterPath
        {
            get
            {
                return this.parameterPath;
            }
        }

        /// <summary>
        /// Gets CaptureValue.
        /// </summary>
        public string CaptureValue
        {
            get
            {
                return this.captureValue;
            }
        }

        #endregion Public Properties
    }
}
