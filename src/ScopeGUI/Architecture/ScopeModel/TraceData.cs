using System;
using System.Collections.Generic;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ScopeGUI.Services;
using ScopeCommon;

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Base class contains the data required for display traces
    /// </summary>
    public class TraceData
    {
        #region private members

        /// <summary>
        /// Represents Trace Data update event
        /// </summary>
        public event EventHandler<TraceDataUpdateEventArgs> TraceDataUpdated = delegate {};

        /// <summary>
        /// Represents the Trace data clear event
        /// </summary>
        public event EventHandler TraceDataPointsCleared = delegate {};

        /// <summary>
        /// Represents the data points.
        /// </summary>
        private Dictionary<double, double> data = new Dictionary<double, double>();

        /// <summary>
        /// Represents the identifier.
        /// </summary>
        private readonly string id;

        /// <summary>
        /// Represents the parameter.
        /// </summary>
        private readonly IParameter parameter;

        /// <summary>
        /// Contains the data points to render on the trace
        /// </summary>
        private Dictionary<double, double> dyDtData = new Dictionary<double, double>();

        /// <summary>
        /// Contains the data points to render on trace in case of FFT option
        /// </summary>
        private Dictionary<double, double> fftData = new Dictionary<double, double>();

        /// <summary>
        /// Represents the graphic screen unit label x.
        /// </summary>
        private string axisLabelX;
        /// <summary>
        /// Represents the graphic screen unit label y.
        /// </summary>
        private string axisLabelY;

        /// <summary>
        /// Represents the comments.
        /// </summary>
        private string comments;

        /// <summary>
        /// Represents the configuration description.
        /// </summary>
        private string configDescription;

        /// <summary>
        /// Represents the comment model.
        /// </summary>
        private StringAttribute modelComment;

        /// <summary>
        /// Represents the configuration description model.
        /// </summary>
        private StringAttribute modelConfigDescription;

        /// <summary>
        /// Represents the parameter device name model.
        /// </summary>
        private StringAttribute modelParameterDeviceName;

        /// <summary>
        /// Represents the parameter path model.
        /// </summary>
        private StringAttribute modelParameterPath;

        /// <summary>
        /// Represents the parameters settings device names.
        /// </summary>
        private ListOfStringsAttribute modelParametersSettingsDeviceNames;

        /// <summary>
        /// Represents the parameters settings paths.
        /// </summary>
        private ListOfStringsAttribute modelParametersSettingsPaths;

        /// <summary>
        /// Represents the parameters settings values.
        /// </summary>
        private ListOfStringsAttribute modelParametersSettingsValues;

        /// <summary>
        /// Represents the model trace.
        /// </summary>
        private CircularQueueOfPairDoubleAttribute modeltrace;

        /// <summary>
        /// Represents the model trace type.
        /// </summary>
        private UInt32EnumAttribute modelTraceType;

        /// <summary>
        /// Represents the x axis label model.
        /// </summary>
        private StringAttribute modelXAxisLabel;

        /// <summary>
        /// Represents the y axis label model.
        /// </summary>
        private StringAttribute modelYAxisLabel;

        /// <summary>
        /// Represents the parameter device name.
        /// </summary>
        private string parameterDeviceName;
        /// <summary>
        /// Represents the parameter path.
        /// </summary>
        private string parameterPath;

        /// <summary>
        /// Represents the parameters settings device names.
        /// </summary>
        private string parametersSettingsDeviceNames;
        /// <summary>
        /// Represents the parameters settings list device names.
        /// </summary>
        private readonly List<string> parametersSettingsDeviceNamesList = new List<string>();
        /// <summary>
        /// Represents the parameters settings paths.
        /// </summary>
        private string parametersSettingsPaths;
        /// <summary>
        /// Represents the parameters settings list paths.
        /// </summary>
        private readonly List<string> parametersSettingsPathsList = new List<string>();
        /// <summary>
        /// Represents the parameters settings values.
        /// </summary>
        private string parametersSettingsValues;
        /// <summary>
        /// Represents the parameters settings list values.
        /// </summary>
        private readonly List<string> parametersSettingsValuesList = new List<string>();

        /// <summary>
        /// Represents the service manager.
        /// </summary>
        private readonly ServiceManager servicesManager;

        /// <summary>
        /// Represents the trace identifier.
        /// </summary>
        private string traceId;

        /// <summary>
        /// Represents the trace display type.
        /// </summary>
        private TraceDisplayType traceDisplayType;

        /// <summary>
        /// Represents the trace type.
        /// </summary>
        private TraceType type;

        /// <summary>
        /// Represents the name model.
        /// </summary>
        private StringAttribute modelName;

        /// <summary>
        /// Represents the name.
        /// </summary>
        private string name;

        /// <summary>
        /// Represents the Dy/Dt instance
        /// </summary>
        private DyDt dyDt;

        /// <summary>
        /// Represents the scope configuration.
        /// </summary>
        private IScopeConfiguration scopeConfiguration;

        /// <summary>
        /// Represents the fft instance
        /// </summary>
        private FFT fft;

        /// <summary>
        /// Represents the locker of the object
        /// </summary>
        private readonly object lockObject = new object();

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of TraceData class.
        /// </summary>
        /// <param name="servicesManager">The services manager.</param>
        public TraceData(ServiceManager servicesManager)
        {
            id = Guid.NewGuid().ToString();
            comments = string.Empty;
            axisLabelX = string.Empty;
            axisLabelY = string.Empty;
            this.servicesManager = servicesManager;
        }
        /// <summary>
        /// Initializes a new instance of TraceData class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="servicesManager">The services manager.</param>
        public TraceData(IParameter parameter, ServiceManager servicesManager)
        {
            this.servicesManager = servicesManager;
            id = Guid.NewGuid().ToString();
            this.parameter = parameter;
            comments = string.Empty;
            axisLabelX = string.Empty;
            axisLabelY = string.Empty;
            LoadModel();
        }

        /// <summary>
        /// Finalizes an instance of the TraceData class.
        /// </summary>
        ~TraceData()
        {
            if (Modeltrace == null)
            {
                return;
            }
            Modeltrace.ValueChanged -= modeltrace_ValueChanged;
            Modeltrace.ValueChanged -= modeltrace_ValueCleared; 
            modelConfigDescription.ValueChanged -= modelConfigDescription_ValueChanged;
            modelParametersSettingsDeviceNames.ValueChanged -= modelParametersSettingsDeviceNames_ValueChanged;
            modelParametersSettingsPaths.ValueChanged -= modelParametersSettingsPaths_ValueChanged;
            modelParametersSettingsValues.ValueChanged -= modelParametersSettingsValues_ValueChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id
        {
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Gets the data to display
        /// </summary>
        /// <value>The trace data to display.</value>
        public Dictionary<double, double> Data
        {
            get
            {
                switch (traceDisplayType)
                {        
                    case TraceDisplayType.DyDt:
                        return dyDtData;
                    case TraceDisplayType.Fft:
                        return fftData;
                    default:
                        return data;
                }
            }
        }
        /// <summary>
        /// Gets the real data.
        /// </summary>
        /// <value>The real data.</value>
        public Dictionary<double, double> RealData
        {
            get
            {
                return data;
            }
 			set
            {
                data = new Dictionary<double, double>(value);
            }
        }
        /// <summary>
        /// Gets or sets the type of the trace.
        /// </summary>
        /// <value>The type of the trace.</value>
        public TraceType Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    modelTraceType.ChangeFromString(this, type.ToString());
                    if (type == TraceType.NotSet)
                    {
                        ClearData();
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments
        {
            get
            {
                return comments;
            }
            set
            {
                if (string.IsNullOrEmpty(comments))
                {
                    comments = string.Empty;
                }
                if (!comments.Equals(value))
                {
                    comments = value;
                    modelComment.ChangeFrom(this, comments);
                }
            }
        }
        /// <summary>
        /// Gets or sets the x axis label.
        /// </summary>
        /// <value>The x axis label.</value>
        public string AxisLabelX
        {
            get
            {
                return axisLabelX;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    axisLabelX = string.Empty;
                    modelXAxisLabel.ChangeFrom(this, axisLabelX);
                }
                else
                {
                    axisLabelX = value;
                    modelXAxisLabel.ChangeFrom(this, axisLabelX);
                }
            }
        }
        /// <summary>
        /// Gets or sets the y axis label.
        /// </summary>
        /// <value>The y axis label.</value>
        public string AxisLabelY
        {
            get
            {
                return axisLabelY;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    axisLabelY = string.Empty;
                    modelYAxisLabel.ChangeFrom(this, axisLabelY);
                }
                else
                {
                    axisLabelY = value;
                    modelYAxisLabel.ChangeFrom(this, axisLabelY);
                }
            }
        }
        /// <summary>
        /// Gets or sets the trace identifier.
        /// </summary>
        /// <value>The trace identifier.</value>
        public string TraceId
        {
            get
            {
                return traceId;
            }
            set
            {
                traceId = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the parameter device.
        /// </summary>
        /// <value>The name of the parameter device.</value>
        public string ParameterDeviceName
        {
            get
            {
                return parameterDeviceName;
            }
            set
            {
                if (!parameterDeviceName.Equals(value))
                {
                    parameterDeviceName = value;
                    modelParameterDeviceName.ChangeFrom(this, parameterDeviceName);
                }
            }
        }
        /// <summary>
        /// Gets or sets the parameter path.
        /// </summary>
        /// <value>The parameter path.</value>
        public string ParameterPath
        {
            get
            {
                return parameterPath;
            }
            set
            {
                if (!parameterPath.Equals(value))
                {
                    parameterPath = value;
                    modelParameterPath.ChangeFrom(this, parameterPath);
                }
            }
        }
        /// <summary>
        /// Gets or sets the name given to the trace.
        /// </summary>
        /// <value>The name of the trace instance.</value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (modelName != null && !name.Equals(value))
                {
                    name = value;
                    modelName.ChangeFrom(this, name);
                }
            }
        }
        /// <summary>
        /// Gets or sets the configuration description.
        /// </summary>
        /// <value>The configuration description.</value>
        public string ConfigDescription
        {
            get
            {
                return configDescription;
            }
            set
            {
                if (configDescription != value)
                {
                    configDescription = value;
                    modelConfigDescription.ChangeFrom(this, configDescription);
                }
            }
        }
        /// <summary>
        /// Gets or sets the parameters settings values.
        /// </summary>
        /// <value>The parameters settings values.</value>
        public string ParametersSettingsValues
        {
            get
            {
                return parametersSettingsValues;
            }
            set
            {
                if (!parametersSettingsValues.Equals(value))
                {
                    parametersSettingsValues = value;
                    modelParametersSettingsValues.ChangeFromString(this, parametersSettingsValues);
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the parameters settings device.
        /// </summary>
        /// <value>The name of the parameters settings device.</value>
        public string ParametersSettingsDeviceNames
        {
            get
            {
                return parametersSettingsDeviceNames;
            }
            set
            {
                if (!parametersSettingsDeviceNames.Equals(value))
                {
                    parametersSettingsDeviceNames = value;
                    modelParametersSettingsDeviceNames.ChangeFromString(this, parametersSettingsDeviceNames);
                }
            }
        }
        /// <summary>
        /// Gets or sets the parameters settings paths.
        /// </summary>
        /// <value>The parameters settings paths.</value>
        public string ParametersSettingsPaths
        {
            get
            {
                return parametersSettingsPaths;
            }
            set
            {
                if (!parametersSettingsPaths.Equals(value))
                {
                    parametersSettingsPaths = value;
                    modelParametersSettingsPaths.ChangeFromString(this, parametersSettingsPaths);
                }
            }
        }
        /// <summary>
        /// Gets the parameters settings device names list.
        /// </summary>
        /// <value>The parameters settings device names list.</value>
        public List<string> ParametersSettingsDeviceNamesList
        {
            get { return parametersSettingsDeviceNamesList; }
        }
        /// <summary>
        /// Gets the parameters settings paths list.
        /// </summary>
        /// <value>The parameters settings paths list.</value>
        public List<string> ParametersSettingsPathsList
        {
            get { return parametersSettingsPathsList; }
        }
        /// <summary>
        /// Gets the parameters settings values list.
        /// </summary>
        /// <value>The parameters settings values list.</value>
        public List<string> ParametersSettingsValuesList
        {
            get { return parametersSettingsValuesList; }
        }
        /// <summary>
        /// Gets or sets the type of the trace.
        /// </summary>
        /// <value>The type of the trace display.</value>
        public TraceDisplayType TraceDisplayType
        {
            get { return traceDisplayType; }
            set 
            { 
                traceDisplayType = value;
                if (type == TraceType.NotSet)
                {
                    return;
                }
                switch (traceDisplayType)
                {
                    case TraceDisplayType.DyDt:
                    {
                        ApplyDyDt();
                        break;
                    }
                    case TraceDisplayType.Fft:
                    {
                        ApplyFFT();
                        break;
                    }
                }
			}
        }

        /// <summary>
        ///  Apply the DyDt concept
        /// </summary>
        private void ApplyDyDt()
        {
            if (dyDt == null)
            {
                dyDt = new DyDt();
            }

            dyDtData = dyDt.CalcDyDt(data);     
        }

        /// <summary>
        /// Apply the FFT concept
        /// </summary>
        internal void ApplyFFT()
        {
            if (scopeConfiguration == null)
            {
                scopeConfiguration = servicesManager.GetService<IScopeConfiguration>();
            }

            if (fft == null)
            {
                fft = new FFT(scopeConfiguration.FftSetting);
            }
            else
            {
               fft.FftSetting = scopeConfiguration.FftSetting; 
            }
            
            fft.CalcFFT(0 , 0, 0, SamplingRate, data, out fftData);
        }

        /// <summary>
        /// Gets the sampling rate from the description
        /// </summary>
        /// <value>The sampling rate.</value>
        private double SamplingRate
        {
            get
            {
                double value = 100e3;
                string descr = ConfigDescription;
                string[] s = descr.Split(new char[] { '$' });
                if (s.Length == 2)
                {
                    double.TryParse(s[1], out value);
                    value /= 1e6;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the parameter identifier from the parameter path.
        /// </summary>
        /// <value>The parameter identifier.</value>
        public string ParameterId
        {
            get
            {
                return Utility._GetIdFromModelParameterPath(parameterPath);
            }
        }

        /// <summary>
        /// Gets or sets the model trace.
        /// </summary>
        /// <value>The model trace.</value>
        public CircularQueueOfPairDoubleAttribute Modeltrace
        {
          get
          {
            return modeltrace;
          }
            set
            {
                modeltrace = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Clears the data.
        /// </summary>
        private void ClearData()
        {
            data.Clear();

            Modeltrace.Clear(this);
            ParameterDeviceName = string.Empty;
            ParameterPath = string.Empty;
            AxisLabelX = string.Empty;
            AxisLabelY = string.Empty;
            IList<string> list = new List<string>();
            modelParametersSettingsValues.ChangeFrom(this, list);
            modelParametersSettingsDeviceNames.ChangeFrom(this, list);
            modelParametersSettingsPaths.ChangeFrom(this, list);
            Comments = string.Empty;
            ConfigDescription = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            traceId = parameter.Id;

            modelParameterDeviceName = (StringAttribute)parameter.GetAttribute("ParameterDeviceName");
            modelParameterPath = (StringAttribute)parameter.GetAttribute("ParameterPath");
            modelName = (StringAttribute)parameter.GetAttribute("Name");
            Modeltrace = (CircularQueueOfPairDoubleAttribute)parameter.GetAttribute("Trace");
            modelTraceType = (UInt32EnumAttribute)parameter.GetAttribute("TraceType");
            modelComment = (StringAttribute)parameter.GetAttribute("Comment");
            modelConfigDescription = (StringAttribute)parameter.GetAttribute("ConfigDescription");
            modelParametersSettingsValues = (ListOfStringsAttribute)parameter.GetAttribute("ParametersSettingsValues");
            modelParametersSettingsDeviceNames = (ListOfStringsAttribute)parameter.GetAttribute("ParametersSettingsDeviceNames");
            modelParametersSettingsPaths = (ListOfStringsAttribute)parameter.GetAttribute("ParametersSettingsPath");
            modelXAxisLabel = (StringAttribute)parameter.GetAttribute("UnitXLabel");
            modelYAxisLabel = (StringAttribute)parameter.GetAttribute("UnitYLabel");

            parameterDeviceName = modelParameterDeviceName.Value;
            parameterPath = modelParameterPath.Value;

            if (modelName != null)
            {
                name = modelName.Value;
            }

            ReadTracePoints();

            Modeltrace.ValueChanged += modeltrace_ValueChanged;
            Modeltrace.ValueCleared += modeltrace_ValueCleared;            
            type = (TraceType)(uint)modelTraceType.AsObject();
            comments = modelComment.Value;
            configDescription = modelConfigDescription.Value;
            modelConfigDescription.ValueChanged += modelConfigDescription_ValueChanged;
            parametersSettingsDeviceNames = modelParametersSettingsDeviceNames.AsString();
            modelParametersSettingsDeviceNames.ValueChanged += modelParametersSettingsDeviceNames_ValueChanged;
            parametersSettingsPaths = modelParametersSettingsPaths.AsString();
            modelParametersSettingsPaths.ValueChanged += modelParametersSettingsPaths_ValueChanged;
            parametersSettingsValues = modelParametersSettingsValues.AsString();
            modelParametersSettingsValues.ValueChanged += modelParametersSettingsValues_ValueChanged;
            axisLabelX = modelXAxisLabel.Value;
            axisLabelY = modelYAxisLabel.Value;
            parametersSettingsDeviceNamesList.Clear();
            foreach (string value in modelParametersSettingsDeviceNames.Value)
            {
                parametersSettingsDeviceNamesList.Add(value);
            }
            parametersSettingsPathsList.Clear();
            foreach (string value in modelParametersSettingsPaths.Value)
            {
                parametersSettingsPathsList.Add(value);
            }
            parametersSettingsValuesList.Clear();
            foreach (string value in modelParametersSettingsValues.Value)
            {
                parametersSettingsValuesList.Add(value);
            }
        }

        /// <summary>
        /// Models parameters settings values_value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        void modelParametersSettingsValues_ValueChanged(object sender, IAttribute attribute)
        {
            parametersSettingsValues = modelParametersSettingsValues.AsString();
            parametersSettingsValuesList.Clear();
            foreach (string value in modelParametersSettingsValues.Value)
            {
                parametersSettingsValuesList.Add(value);
            }
        }

        /// <summary>
        /// Models parameters settings device names_value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        void modelParametersSettingsDeviceNames_ValueChanged(object sender, IAttribute attribute)
        {
            parametersSettingsDeviceNames = modelParametersSettingsDeviceNames.AsString();
            parametersSettingsDeviceNamesList.Clear();
            foreach (string value in modelParametersSettingsDeviceNames.Value)
            {
                parametersSettingsDeviceNamesList.Add(value);
            }
        }
        
        /// <summary>
        /// Models parameters settings paths_value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        void modelParametersSettingsPaths_ValueChanged(object sender, IAttribute attribute)
        {
            parametersSettingsPaths = modelParametersSettingsPaths.AsString();
            parametersSettingsPathsList.Clear();
            foreach (string value in modelParametersSettingsPaths.Value)
            {
                parametersSettingsPathsList.Add(value);
            }
        }

        /// <summary>
        /// Models configuration description_value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        void modelConfigDescription_ValueChanged(object sender, IAttribute attribute)
        {
            configDescription = modelConfigDescription.Value;
        }

        /// <summary>
        /// Handles the ValueChanged event of the modeltrace control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The attribute.</param>
        private void modeltrace_ValueChanged(object sender, IAttribute attribute)
        {
            ReadTracePoints();
        }

        /// <summary>
        /// Reads the new trace points.
        /// </summary>
        private void ReadTracePoints()
        {
            lock (lockObject)
            {
                IList<PairDoubleAttribute> listTrace = Modeltrace.NewPoints;
                Dictionary<double, double> newData = new Dictionary<double, double>(listTrace.Count);
                foreach (PairDoubleAttribute pair in listTrace)
                {
                    double xValue = pair.XValue;
                    double yValue = pair.YValue;
                    if (!data.ContainsKey(xValue))
                    {
                        data.Add(xValue, yValue);
                        newData.Add(xValue, yValue);
                    }
                }

                TraceDataUpdated(this, new TraceDataUpdateEventArgs(id, newData));
            }
        }

        /// <summary>
        /// Clear the data points
        /// </summary>
        public void ClearDataPoints()
        {
            Modeltrace.Clear(this);
        }

        /// <summary>
        /// Handles the ValueCleared event of the modeltrace control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The attribute.</param>
        private void modeltrace_ValueCleared(object sender, IAttribute attribute)
        {
            ClearInternalDataPoints();

            TraceDataPointsCleared(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clear the data points of internal object
        /// </summary>
        private void ClearInternalDataPoints()
        {
            data.Clear();

            fftData.Clear();
            dyDtData.Clear();
        }

        #endregion
    }
}
