/*
 * Holds one device entry as a tree node: slot, identifier and compatibility text, a list of loader
 * configurations, and child entries of the same type. A device with nested modules therefore forms
 * a recursive structure through SubDevices.
 */
using System;
using System.Collections.Generic;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// This class wraps device informations gathered from a multiloader config (MCF) file
    /// </summary>
    public class DeviceStructure
    {
        public DeviceStructure()
        { 
        
        }

        public String Slot
        {
            get { return slot;  }
            set { slot = value; }
        }

        public String DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public String CompatibilityData
        {
            get { return compatData; }
            set { compatData = value; }
        }
        public List<LoaderConfigWrapper> Configuration
        {
            get { return deviceConfiguration; }
            set { deviceConfiguration = value; }
        }

        public List<DeviceStructure> SubDevices
        {
            get { return subDevices; }
            set { subDevices = value; }
        }

        /// <summary>
        /// Every backing field starts as an empty string or empty list, so the getters return
        /// non-null values unless a caller assigns null through a setter.
        /// </summary>
        private String compatData = "";
        private List<LoaderConfigWrapper> deviceConfiguration = new List<LoaderConfigWrapper>();
        private String deviceID = "";
        private String slot = "";
        private List<DeviceStructure> subDevices = new List<DeviceStructure>();
    }
}
