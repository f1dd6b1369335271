/*
 * Exception that carries a device name and a string of used devices. Both are stored at
 * construction and can be read or replaced later through properties.
 */
using System;

namespace ScopeGUI
{
    public class DeviceMismatchException : Exception
    {
        private string deviceName;

        private string usedDevices;

        /// <summary>
        /// No message is passed to the base Exception, so Message keeps its default text and
        /// callers must read DeviceName and UsedDevices instead.
        /// </summary>
        public DeviceMismatchException(string device, string usedDevices)
        {
            this.deviceName = device;
            this.usedDevices = usedDevices;
        }

        /// <summary>
        /// Get and Set the deviceName
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }

            set
            {
                this.deviceName = value;
            }
        }

        /// <summary>
        /// Gets and Sets the UsedDevices
        /// </summary>
        public string UsedDevices
        {
            get
            {
                return this.usedDevices;
            }

            set
            {
                this.usedDevices = value;
            }
        }
    }
}
