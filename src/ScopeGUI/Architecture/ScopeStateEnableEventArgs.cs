using System;
namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Class used to pass the enable parameter through an event
    /// </summary>
    public class ScopeStateEnableEventArgs : EventArgs
    {
        private readonly bool enable;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeStateEnableEventArgs"/> class.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public ScopeStateEnableEventArgs(bool enable)
        {
            this.enable = enable;
        }

        /// <summary>
        /// Gets if the service is enable or not
        /// </summary>
        public bool Enable
        {
            get
            {
                return this.enable;
            }
        }
    }
}
