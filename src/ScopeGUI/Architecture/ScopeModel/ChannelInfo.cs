namespace ScopeGUI.Architecture.ScopeModel
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Parameters;

    using ScopeCommon;

    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;


    /// <summary>
    /// Channel Information.
    /// </summary>
    public class ChannelInfo
    {
        #region Fields

        /// <summary>
        /// Channel Parameter.
        /// </summary>
        private readonly IParameter channelParameter;

        /// <summary>
        /// Scope Type.
        /// </summary>
        private readonly ScopeType scopeType;

        /// <summary>
        /// Channel name.
        /// </summary>
        private string channelName;

        /// <summary>
        /// Channel Parameter Information.
        /// </summary>
        private ChannelParameterInfo channelParamInfo;

        /// <summary>
        /// Scope Model Channel Parameter Device name.
        /// </summary>
        private StringAttribute modelChannelParameterDeviceName;

        /// <summary>
        /// Scope Model Channel Parameter Device Path.
        /// </summary>
        private StringAttribute modelChannelParameterPath;

        /// <summary>
        /// Parameter Device Name.
        /// </summary>
        private string parameterDeviceName;

        /// <summary>
        /// Parameter Path/
        /// </summary>
        private string parameterPath;

        /// <summary>
        /// Service manager.
        /// </summary>
        private ServiceManager servicesManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelInfo"/> class.
        /// </summary>
        /// <param name="scopeType">
        /// Scope Type.
        /// </param>
        /// <param name="channelParameter">
        /// Channel Parameter.
        /// </param>
        /// <param name="servicesManager">
        /// Service manager.
        /// </param>
        public ChannelInfo(ScopeType scopeType, IParameter channelParameter, ServiceManager servicesManager)
        {
            this.servicesManager = servicesManager;
            this.scopeType = scopeType;
            this.channelParameter = channelParameter;
            this.LoadModel();
        }

        #endregion

        #region Public Properties


        /// <summary>
        /// Gets ChannelName.
        /// </summary>
        public string ChannelName
        {
            get
            {
                return this.channelName;
            }
        }

        /// <summary>
        /// Gets or sets DeviceName.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.parameterDeviceName;
            }

            set
            {
                if (this.parameterDeviceName != value)
                {
                    this.parameterDeviceName = value;
                    this.modelChannelParameterDeviceName.ChangeFrom(this, this.parameterDeviceName);
                }
            }
        }

        /// <summary>
        /// Gets or sets ParameterPath.
        /// </summary>
        public string ParameterPath
        {
            get
            {
                return this.parameterPath;
            }

            set
            {
                if (this.parameterPath != value)
                {
                    this.parameterPath = value;
                    this.modelChannelParameterPath.ChangeFrom(this, this.parameterPath);
                }
            }
        }

        /// <summary>
        /// Gets or sets ChannelParamInfo.
        /// </summary>
        public ChannelParameterInfo ChannelParamInfo
        {
            get
            {
                return this.channelParamInfo;
            }

            set
            {
                this.channelParamInfo = value;
            }
        }

        #endregion

        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            IDeviceParameterService deviceParameters = this.servicesManager.GetService<IDeviceParameterService>();

            this.channelName = this.channelParameter.Id;

            this.modelChannelParameterDeviceName = (StringAttribute)this.channelParameter.GetAttribute("ParameterDeviceName");
            this.modelChannelParameterPath = (StringAttribute)this.channelParameter.GetAttribute("ParameterPath");

            this.parameterDeviceName = this.modelChannelParameterDeviceName.Value;
            this.parameterPath = this.modelChannelParameterPath.Value;

            this.channelParamInfo = (ChannelParameterInfo)Utility.GetParameterInfoFromDeviceModel<ChannelParameterInfo>(
                        deviceParameters.RootDeviceModel,
                        this.scopeType,
                        this.parameterDeviceName,
                        this.parameterPath);
        }

        /// <summary>
        /// This method is called it is required reload the parameter list.
        /// This move at startup is for normal.
        /// </summary>
        /// <param name="scopeType">
        /// The scope type.
        /// </param>
        internal void ReloadParameterList(ScopeType scopeType)
        {
            IDeviceParameterService deviceParameters = this.servicesManager.GetService<IDeviceParameterService>();

            this.channelParamInfo = (ChannelParameterInfo)Utility.GetParameterInfoFromDeviceModel<ChannelParameterInfo>(
                        deviceParameters.RootDeviceModel,
                        scopeType,
                        this.parameterDeviceName,
                        this.parameterPath);
        }
    }
}
