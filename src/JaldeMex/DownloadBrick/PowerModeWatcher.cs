using Microsoft.Win32;
using System;

namespace JaldeMex.DownloadBrick {

    /// <summary>
    /// Helper class to register for PowerMode-changed-events and test the LastPowerModeChanged
    /// </summary>
    public static class PowerModeWatcher {

        /// <summary>
        /// Register for PowerMode-changed-events
        /// </summary>
        public static void Initialize() {
            if (!_initialized) {
                SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
                _initialized = true;
            }
        }

        /// <summary>
        /// Receive PowerMode-changed-events and store the last transmitted power mode
        /// </summary>
        /// <param name="sender">Sender of the event, ignored here</param>
        /// <param name="e">PowerModeChangedEventArgs, holding the new mode</param>
        private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e) {

            Logger.Info("+-+-+-+-+- PowerModeChanged: new Mode=" + e.Mode);

            if ((e.Mode == PowerModes.Suspend) || (e.Mode == PowerModes.Resume)) {
                LastSuspendOrResumeTime = DateTime.Now;
                LastTransmittedPowerMode = e.Mode;
            }
        }

        /// <summary>
        /// The last received PowerMode-Mode
        /// </summary>
        public static PowerModes LastTransmittedPowerMode = PowerModes.StatusChange;

        
        public static DateTime LastSuspendOrResumeTime = DateTime.MinValue;


        /// <summary>
        /// Statis flag to store if this class was already initialized
        /// </summary>
        private static bool _initialized = false;
    }
}
