using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Attributes;
using ScopeGUI.Services;
using ScopeCommon;

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Standard and expert trigger display logic
    /// </summary>
    public class StandardExpertTrigger
    {
        #region private members

        /// <summary>
        /// Represents the scope type.
        /// </summary>
        private readonly ScopeType scopeType;

        /// <summary>
        /// Represents the trigger configuration.
        /// </summary>
        private readonly IConfiguration triggerConfiguration;

        /// <summary>
        /// Represents the defined modes.
        /// </summary>
        private EnumDataObject mode;

        /// <summary>
        /// Represents the mode model.
        /// </summary>
        private StringAttribute modelMode;

        /// <summary>
        /// Represents the type.
        /// </summary>
        private string type;

        /// <summary>
        /// Represents the trigger list.
        /// </summary>
        private List<TriggerData> triggerList = new List<TriggerData>(2);

        /// <summary>
        /// Represents the services manager.
        /// </summary>
        private readonly ServiceManager serviceManager;

        /// <summary>
        /// Loading objects locker
        /// </summary>
        private readonly object loadingLocker = new object();

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of StandardExpertTrigger class.
        /// </summary>
        /// <param name="scopeType">Type of the scope.</param>
        /// <param name="type">The type.</param>
        /// <param name="triggerConfiguration">The trigger configuration.</param>
        /// <param name="serviceManager">The service manager.</param>
        public StandardExpertTrigger(ScopeType scopeType, string type, IConfiguration triggerConfiguration, ServiceManager serviceManager)
        {
            this.scopeType = scopeType;
            this.triggerConfiguration = triggerConfiguration;
            this.type = type;
            this.serviceManager = serviceManager;
            LoadModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public EnumDataObject Mode
        {
            get 
            {
                lock (loadingLocker)
                {
                    return mode; 
                }
            }
            set
            {
                lock (loadingLocker)
                {
                    if (value != null && mode != value)
                    {
                        mode = value;
                        modelMode.ChangeFrom(this, mode.Id);
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of the trigger.
        /// </summary>
        /// <value>The type of the trigger.</value>
        public string Type
        {
            get 
            {
                lock (loadingLocker)
                {
                    return type; 
                }
            }
            set
            {
                lock (loadingLocker)
                {
                    type = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the trigger list.
        /// </summary>
        /// <value>The trigger list.</value>
        public List<TriggerData> TriggerList
        {
            get 
            {
                lock (loadingLocker)
                {
                    return triggerList; 
                }
            }
            set
            {
                lock (loadingLocker)
                {
                    triggerList = value;
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            lock (loadingLocker)
            {
                IScopeConfiguration scopeConfig = serviceManager.GetService<IScopeConfiguration>();
                IConfiguration mode1Conf;
                IConfiguration mode2Conf;
                IConfiguration triggerMode;
                if (scopeType == ScopeType.Lent)
                {
                    triggerMode = triggerConfiguration.GetSubConfiguration("Slow" + Type + "Triggers");
                    mode1Conf = triggerMode.GetSubConfiguration("Slow" + Type + "Trigger1");
                    mode2Conf = triggerMode.GetSubConfiguration("Slow" + Type + "Trigger2");
                }
                else
                {
                    triggerMode = triggerConfiguration.GetSubConfiguration("Fast" + Type + "Triggers");
                    mode1Conf = triggerMode.GetSubConfiguration("Fast" + Type + "Trigger1");
                    mode2Conf = triggerMode.GetSubConfiguration("Fast" + Type + "Trigger2");
                }

                modelMode = (StringAttribute)triggerMode.GetAttribute("SelectedMode");
                foreach (EnumDataObject eachMode in scopeConfig.FmkTriggerModeList)
                {
                    if (string.IsNullOrEmpty(modelMode.Value))
                    {
                        mode = eachMode;
                        break;
                    }
                    if (eachMode.Id.Equals(modelMode.Value))
                    {
                        mode = eachMode;
                        break;
                    }
                }

                TriggerData firstTriggerData = new TriggerData(mode1Conf, serviceManager, scopeType);
                TriggerData secondTriggerData = new TriggerData(mode2Conf, serviceManager, scopeType);

                TriggerList.Add(firstTriggerData);
                TriggerList.Add(secondTriggerData);
            }
        }

        #endregion
    }
}
