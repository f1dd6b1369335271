/*
 * Keeps the set of supported actions for one device, as a serializable record whose device id is
 * fixed once constructed while its action map can be replaced.
 */
namespace DeviceView.ActionArea.Common
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class ActionInfo
    {
        #region Methods

        public ActionInfo(string deviceId)
        {
            this.DeviceId = deviceId;
            // The capacity of one only presizes the map, which still grows as entries are added.
            this.SupportedActions = new Dictionary<string, string>(1);
        }

        #endregion

        #region Properties

        public string DeviceId { get; private set; }

        public Dictionary<string, string> SupportedActions { get; set; }

        #endregion
    }
}
