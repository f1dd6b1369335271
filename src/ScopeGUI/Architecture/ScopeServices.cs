namespace ScopeGUI.Architecture
{
    #region Using Directives

    using RENLAVO.FM;

    using ScopeCommon;

    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Properties;
    using ScopeGUI.Services;
    using ArchitectureLayer.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;
    using KernelInterfaces.Architecture;

    using System;
    using System.Collections.Generic;
    using System.Xml;

    #endregion

    /// <summary>
    /// This is to know which are scope services and also to raise events when enable state has changed
    /// </summary>
    public class ScopeServices : IScopeServices
    {

        #region STATIC FIELDS

        private const string _Property_Enable_Id = "Enable";

        private const string _Property_ProcessKeepTrace_Id = "ProcessKeepTrace";

        private const string _ServiceConfigureScope = "SystemConfigureScope";

        private const string _ServiceGetScopeData = "SystemGetScopeData";

        private const string _ServiceStartAcquisition = "SystemStartAcquisition";

        private const string _ServiceStartForceTrigger = "SystemForceTriggerStart";

        private const string _ServiceStopAcquisition = "SystemStopAcquisition";

        private const string _ServiceStopForceTrigger = "SystemForceTriggerStop";

        #endregion

        #region CONSTANT

            private const string CONFIG_NAME_SCOPE_SERVICES = "ScopeServices";

            public const string HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED = "ExecuteServiceAsked";

            public const string HMI_SERVICE_STATE_EXECUTION_HAS_FAILED = "ExecutionFailed";

            public const string HMI_SERVICE_STATE_EXECUTION_HAS_SUCCEEDED = "ExecutionSucceeded";

            public const string HMI_SERVICE_STATE_PREPARE_TO_EXECUTE_SERVICE = "PrepareToExecuteService";

            public const string HMI_SERVICE_STATE_NONE = "None";

            private const string SCOPE_MODEL_NAME = "ScopeDataPM";

        #endregion

        #region Fields

        private readonly UInt32EnumAttribute systemConfigureScopeAttr;

        private readonly UInt32EnumAttribute systemForceTriggerStartAttr;

        private readonly UInt32EnumAttribute systemForceTriggerStopAttr;

        private readonly UInt32EnumAttribute systemStartAcquisitionAttr;

        private readonly UInt32EnumAttribute systemStopAcquisitionAttr;

        private bool configureEnable;

        private bool forceStartEnable;

        private bool forceStopEnable;

        private bool startEnable;

        private bool stopEnable;

        private readonly IKernel kernel;

        private readonly ServiceManager servicesManager;

        private bool processKeepTrace;

        #endregion

        #region Events

        /// <summary>
        ///  Event used to notify if the start service enable has changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ScopeStartEnable = (c, e) =>
        {
        };

        /// <summary>
        ///  Event used to notify if the stop service enable has changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ScopeStopEnable = (c, e) =>
        {
        };

        /// <summary>
        ///  Event used to notify if the configure started service enable has changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ScopeConfigureEnable = (c, e) =>
        {
        };

        /// <summary>
        ///  Event used to notify if the force start service enable has changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ScopeForceTriggerStartEnable = (c, e) =>
        {
        };

        /// <summary>
        ///  Event used to notify if the force stop service enable has changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ScopeForceTriggerStopEnable = (c, e) =>
        {
        };
        /// <summary>
        /// Used to notify prepare to execute status
        /// </summary>
        public event EventHandler<PrepareToExecuteEventArgs> PrepareToExecute = (c, e) => { };
        #endregion
        /// <summary>
        /// Event used to notify if the Process Keep Trace Has been changed
        /// </summary>
        public event EventHandler<ScopeStateEnableEventArgs> ProcessKeepTrace = (c, e) => {};

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeServices"/> class.
        /// </summary> 
        /// <param name="scopeGUIBrick">The scope GUI brick.</param>
        public ScopeServices(ScopeGUIBrick scopeGUIBrick)
        {
            var parameterModel = scopeGUIBrick.scopeParametersManagerPort.GetModel(SCOPE_MODEL_NAME);
            kernel = scopeGUIBrick.Kernel;
            servicesManager = scopeGUIBrick.ServicesManager;

            if (parameterModel != null)
            {
                var configuration = parameterModel.GetConfiguration(CONFIG_NAME_SCOPE_SERVICES);
                this.systemStartAcquisitionAttr = configuration.GetAttribute(_ServiceStartAcquisition) as UInt32EnumAttribute;
                this.systemStopAcquisitionAttr = configuration.GetAttribute(_ServiceStopAcquisition) as UInt32EnumAttribute;
                this.systemConfigureScopeAttr = configuration.GetAttribute(_ServiceConfigureScope) as UInt32EnumAttribute;
                this.systemForceTriggerStartAttr = configuration.GetAttribute(_ServiceStartForceTrigger) as UInt32EnumAttribute;
                this.systemForceTriggerStopAttr = configuration.GetAttribute(_ServiceStopForceTrigger) as UInt32EnumAttribute;

                if (this.systemStartAcquisitionAttr != null)
                {
                    this.systemStartAcquisitionAttr.ValueChanged += this.systemServiceAttr_ValueChanged;

                    var enableAttribute = this.systemStartAcquisitionAttr.GetProperty(_Property_Enable_Id);
                    if (enableAttribute != null)
                    {
                        this.startEnable = enableAttribute.AsBoolean();
                        enableAttribute.ValueChanged += StartEnableChanged;
                    }
                    var processKeepTraceAttribute = this.systemStartAcquisitionAttr.GetProperty(_Property_ProcessKeepTrace_Id);
                    if (processKeepTraceAttribute != null)
                    {
                        this.processKeepTrace = processKeepTraceAttribute.AsBoolean();
                        processKeepTraceAttribute.ValueChanged += ProcessKeepTraceChanged;
                    }
                }
                if (this.systemStopAcquisitionAttr != null)
                {
                    this.systemStopAcquisitionAttr.ValueChanged += this.systemServiceAttr_ValueChanged;

                    var enableAttribute = this.systemStopAcquisitionAttr.GetProperty(_Property_Enable_Id);
                    if (enableAttribute != null)
                    {
                        this.stopEnable = enableAttribute.AsBoolean();
                        enableAttribute.ValueChanged += StopEnableChanged;
                    }
                }
                if (this.systemConfigureScopeAttr != null)
                {
                    this.systemConfigureScopeAttr.ValueChanged += this.systemServiceAttr_ValueChanged;

                    var enableAttribute = this.systemConfigureScopeAttr.GetProperty(_Property_Enable_Id);
                    if (enableAttribute != null)
                    {
                        this.configureEnable = enableAttribute.AsBoolean();
                        enableAttribute.ValueChanged += ConfigureEnableChanged;
                    }
                }
                if (this.systemForceTriggerStartAttr != null)
                {
                    this.systemForceTriggerStartAttr.ValueChanged += this.systemServiceAttr_ValueChanged;
                    var enableAttribute = this.systemForceTriggerStartAttr.GetProperty(_Property_Enable_Id);
                    if (enableAttribute != null)
                    {
                        this.forceStartEnable = enableAttribute.AsBoolean();
                        enableAttribute.ValueChanged += ForceTriggerStartEnableChanged;
                    }
                }
                if (this.systemForceTriggerStopAttr != null)
                {
                    this.systemForceTriggerStopAttr.ValueChanged += this.systemServiceAttr_ValueChanged;
                    var enableAttribute = this.systemForceTriggerStopAttr.GetProperty(_Property_Enable_Id);
                    if (enableAttribute != null)
                    {
                        this.forceStopEnable = enableAttribute.AsBoolean();
                        enableAttribute.ValueChanged += ForceTriggerStopEnableChanged;
                    }
                }
            }
        }

        #endregion

        #region StartEnable

        /// <summary>
        /// Gets a value indicating whether start is enable.
        /// </summary>
        /// <value> <c> true </c> if start is enable; otherwise, <c> false </c> . </value>
        public bool StartEnable
        {
            get
            {
                return this.startEnable;
            }
        }

        #endregion

        #region StopEnable

        /// <summary>
        /// Gets a value indicating whether stop is enable.
        /// </summary>
        /// <value> <c> true </c> if stop is enable; otherwise, <c> false </c> . </value>
        public bool StopEnable
        {
            get
            {
                return this.stopEnable;
            }
        }

        #endregion

        #region ForceStartEnable

        /// <summary>
        ///  Gets a value indicating whether force start is enable.
        /// </summary>
        /// <value> <c> true </c> if force start is enable; otherwise, <c> false </c> . </value>
        public bool ForceStartEnable
        {
            get
            {
                return this.forceStartEnable;
            }
        }

        #endregion

        #region ForceStopEnable

        /// <summary>
        ///  Gets a value indicating whether force stop is enable.
        /// </summary>
        /// <value> <c> true </c> if force stop is enable; otherwise, <c> false </c> . </value>
        public bool ForceStopEnable
        {
            get
            {
                return this.forceStopEnable;
            }
        }

        #endregion

        #region ConfigureEnable

        /// <summary>
        /// Gets a value indicating whether configure is enable.
        /// </summary>
        /// <value> <c> true </c> if configure is enable; otherwise, <c> false </c> . </value>
        public bool ConfigureEnable
        {
            get
            {
                return this.configureEnable;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Change the systemStartAcquisitionAttr to Prepare to execute.
        /// </summary>
        public void PrepareStartAcquisition()
        {
            this.systemStartAcquisitionAttr.ChangeFromString(this, HMI_SERVICE_STATE_PREPARE_TO_EXECUTE_SERVICE);
        }


        /// <summary>
        /// Starts the acquisition.
        /// </summary>
        public void StartAcquisition()
        {
            this.systemStartAcquisitionAttr.ChangeFromString(this, HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED);
        }

        /// <summary>
        /// Stops the acquisition.
        /// </summary>
        public void StopAcquisition()
        {
            this.systemStopAcquisitionAttr.ChangeFromString(this, HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED);
        }

        /// <summary>
        ///  Configures the scope.
        /// </summary>
        public void ConfigureScope()
        {
            this.systemConfigureScopeAttr.ChangeFromString(this, HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED);
            if (kernel.DtmMode == DtmMode.StandardDtmMode)
            {
                NotifyToFDTOnParameterChanged();
            }
        }

        /// <summary>
        /// Gets the scope data.
        /// </summary>
        public void GetScopeData()
        {
        }

        /// <summary>
        /// This method is a facade for setting the force start control to a value.
        /// </summary>
        public void ForceTriggerStart()
        {
            systemForceTriggerStartAttr.ChangeFromString(this, HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED);
        }

        /// <summary>
        /// This method is a Facade for setting the force trigger Stop control to a value.
        /// </summary>
        public void ForceTriggerStop()
        {
            systemForceTriggerStopAttr.ChangeFromString(this, HMI_SERVICE_STATE_EXECUTE_SERVICE_ASKED);
        }

        #endregion

        #region EventHandlers and methods used for services

        private void systemServiceAttr_ValueChanged(object sender, IAttribute attribute)
        {
            UInt32EnumAttribute enumAttr = attribute as UInt32EnumAttribute;
            if (enumAttr != null)
            {
                if (enumAttr.AsString() == HMI_SERVICE_STATE_EXECUTION_HAS_SUCCEEDED)
                {
                }
                else if (enumAttr.AsString() == HMI_SERVICE_STATE_EXECUTION_HAS_FAILED)
                {
                    IScopeConfiguration scopeConfig = servicesManager.GetService<IScopeConfiguration>();
                    if (scopeConfig != null)
                    {
                        string errorMessage = scopeConfig.Acquisition.LastErrorMessage;
                        string errorService = scopeConfig.Acquisition.LastErrorService;
                        MsgConf dialogData = new MsgConf(MsgIco.Announcement, MsgStyle.OkCancel, MsgBt.Ok, Resources.Message_Title_Info);
                        var arguments = new List<string>{errorService,errorMessage};
                        DialogService.DisplayMessageDialogBox(dialogData, kernel, arguments);
                    }
                }
                else if (enumAttr.AsString() == HMI_SERVICE_STATE_PREPARE_TO_EXECUTE_SERVICE)
                {
                    if (enumAttr.Id.Equals(_ServiceStartAcquisition, StringComparison.InvariantCultureIgnoreCase))
                    {
                        PrepareToExecute(this, new PrepareToExecuteEventArgs(enumAttr.Id));
                    }
                }
            }
        }

        private void StartEnableChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.startEnable = attribute.AsBoolean();
                this.ScopeStartEnable(this, new ScopeStateEnableEventArgs(this.startEnable));
            }
        }
        void ProcessKeepTraceChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                processKeepTrace = attribute.AsBoolean();
                if (processKeepTrace)
                {
                    ProcessKeepTrace(this, new ScopeStateEnableEventArgs(processKeepTrace));
                }
            }
        }
        private void StopEnableChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.stopEnable = attribute.AsBoolean();
                this.ScopeStopEnable(this, new ScopeStateEnableEventArgs(this.stopEnable));
            }
        }

        private void ConfigureEnableChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.configureEnable = attribute.AsBoolean();
                this.ScopeConfigureEnable(this, new ScopeStateEnableEventArgs(this.configureEnable));
            }
        }

        private void ForceTriggerStartEnableChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.forceStartEnable = attribute.AsBoolean();
                this.ScopeForceTriggerStartEnable(this, new ScopeStateEnableEventArgs(this.forceStartEnable));
            }
        }

        private void ForceTriggerStopEnableChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.forceStopEnable = attribute.AsBoolean();
                this.ScopeForceTriggerStopEnable(this, new ScopeStateEnableEventArgs(this.forceStopEnable));
            }
        }


   /// <summary>
   /// Notifies the frame application that a parameter has changed.
   /// </summary>
        private void NotifyToFDTOnParameterChanged()
        {
            var xmlDoc = new XmlDocument();
            var eventInfo = xmlDoc.CreateElement("OnParameterChanged");
            xmlDoc.AppendChild(eventInfo);
            kernel.ServicesManager.NotifyEvent("OnParameterChanged", xmlDoc.InnerXml);
        }
        #endregion
    }
}
