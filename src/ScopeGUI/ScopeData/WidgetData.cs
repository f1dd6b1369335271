namespace ScopeGUI.ScopeData
{
    using ScopeGUI.Architecture;
    using ScopeGUI.Services;

    /// <summary>
    /// Base class for all the data class used by widgets for updating to look 
    /// </summary>
    public abstract class WidgetData
    {
        /// <summary>
        /// service of different communication interface to device
        /// </summary>
        private readonly IDeviceParameterService iDeviceParameterService;

        /// <summary>
        /// maximum number of parameters that can be used
        /// </summary>
        private int scopeMaxParameters = -1;

        /// <summary>
        /// Initializes a new instance of the WidgetData class.
        /// </summary>
        /// <param name="serviceManager">
        /// service of different communication interface to device
        /// </param>
        protected WidgetData(ServiceManager serviceManager)
        {
            this.iDeviceParameterService = serviceManager.GetService<IDeviceParameterService>();
        }

        /// <summary>
        /// Gets or sets the maximum number of parameters that can be used
        /// </summary>
        public int ScopeMaxParameters
        {
            get
            {
                return this.scopeMaxParameters;
            }

            set
            {
                this.scopeMaxParameters = value;
            }
        }

        /// <summary>
        /// Gets service of different communication interface to device
        /// </summary>
        protected IDeviceParameterService DeviceParameterService
        {
            get
            {
                return this.iDeviceParameterService;
            }
        }
    }
}
