using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ScopeGUI.Services;
using ScopeCommon;

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Contains all the Scope model datas to display
    /// </summary>
    public class ScopeInformation
    {
        #region private members

        /// <summary>
        /// Represents the scope type.
        /// </summary>
        private ScopeType scopeType;

        /// <summary>
        /// Represents the capture data.
        /// </summary>
        private CaptureData captureData;
        
        /// <summary>
        /// Represents the sampling datas list.
        /// </summary>
        private SamplingData samplingData;

        /// <summary>
        /// Represents the channels list.
        /// </summary>
        private List<ChannelInfo> channels = new List<ChannelInfo>(10);

        /// <summary>
        /// Represents the setting data.
        /// </summary>
        private ScopeParameterSettingsData settingsData;

        /// <summary>
        /// Represents the trigger objects list.
        /// </summary>
        private Triggers triggers;

        /// <summary>
        /// Represents the services manager.
        /// </summary>
        private readonly ServiceManager servicesManager;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of ScopeDatas class.
        /// </summary>
        /// <param name="scopeType">Type of the scope.</param>
        /// <param name="scopeParameter">Scope parameter.</param>
        /// <param name="servicesManager">Services manager.</param>
        public ScopeInformation(ScopeType scopeType, IParametersManagerPort scopeParameter, ServiceManager servicesManager)
        {
            this.scopeType = scopeType;
            this.servicesManager = servicesManager;
            LoadModel(scopeParameter);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the settings data.
        /// </summary>
        /// <value>The settings data.</value>
        public ScopeParameterSettingsData SettingsData
        {
            get { return settingsData; }
        }
        /// <summary>
        /// Gets or sets the capture data.
        /// </summary>
        /// <value>The capture data.</value>
        public CaptureData Capture
        {
            get { return captureData; }
            set { captureData = value; }
        }
        /// <summary>
        /// Gets or sets the scope type.
        /// </summary>
        /// <value>The type of the scope.</value>
        public ScopeType ScopeType
        {
            get { return scopeType; }
            set { scopeType = value; }
        }
        /// <summary>
        /// Gets or sets the sampling.
        /// </summary>
        /// <value>The sampling.</value>
        public SamplingData Sampling
        {
            get { return samplingData; }
            set { samplingData = value; }
        }
        /// <summary>
        /// Gets or sets the channels list.
        /// </summary>
        /// <value>The channels.</value>
        public List<ChannelInfo> Channels
        {
            get
            {
                return channels;
            }
            set
            {
                channels = value;
            }
        }
        /// <summary>
        /// Gets or sets the triggers.
        /// </summary>
        /// <value>The triggers.</value>
        public Triggers Triggers
        {
            get
            {
                return triggers;
            }
            set
            {
                triggers = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Loads the model.
        /// </summary>
        /// <param name="scopeParameter">Scope parameter.</param>
        private void LoadModel(IParametersManagerPort scopeParameter)
        {
            IModel scopemodel = scopeParameter.GetModel("ScopeDataPM");
            if (scopemodel == null)
            {
                return;
            }
            if (scopemodel.GetConfiguration("ScopeConfig") == null)
            {
                return;
            }

            samplingData = new SamplingData(scopeType, scopeParameter);
            captureData = new CaptureData(scopeType, scopeParameter, servicesManager);
            settingsData = new ScopeParameterSettingsData(scopeType, scopeParameter, servicesManager);
            triggers = new Triggers(scopeType, scopeParameter, servicesManager);

            // channels load
            IConfiguration scopeConfiguration = scopemodel.GetConfiguration(scopeType == ScopeType.Lent ? "Slow" : "Fast");
            IList<IParameter> channelsList;
            if (scopeType == ScopeType.Lent)
            {
                channelsList = scopeConfiguration.GetSubConfiguration("SlowChannels").GetParameters();
            }
            else
            {
                channelsList = scopeConfiguration.GetSubConfiguration("FastChannels").GetParameters();
            }
            for (int i = 0; i < channelsList.Count; i++)
            {
                ChannelInfo channel = new ChannelInfo(scopeType, channelsList[i], servicesManager);

                channels.Add(channel);
            }
        }

        #endregion
    }
}
