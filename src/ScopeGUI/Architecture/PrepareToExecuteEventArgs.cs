using System;
namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Class used to pass the preapare to execute service information parameter through an event
    /// </summary>
    public class PrepareToExecuteEventArgs : EventArgs
    {

        private readonly string serviceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrepareToExecuteEventArgs"/> class.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        public PrepareToExecuteEventArgs(string serviceName)
        {
            this.serviceName = serviceName;
        }

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        public string ServiceName
        {
            get
            {
                return this.serviceName;
            }
        }
    }
}
