namespace ScopeGUI
{
    /// <summary>
    /// Usern widget preference
    /// </summary>
    public class UserPreference
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserPreference()
        {
            SettingPanelWidth = 100;
            ChannelVisible = true;
            TriggerVisible = true;
            SettingsVisible = true;
            CaptureVisible = false;
        }

        /// <summary>
        /// get or set the SettingPanelWidth
        /// </summary>
        public int SettingPanelWidth
        {
            get; set;
        }

        /// <summary>
        /// get or set the ChannelVisible
        /// </summary>
        public bool ChannelVisible
        {
            get;
            set;
        }

        /// <summary>
        /// get or set the TriggerVisible
        /// </summary>
        public bool TriggerVisible
        {
            get;
            set;
        }

        /// <summary>
        /// get or set the SettingsVisible
        /// </summary>
        public bool SettingsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// get or set the CaptureVisible
        /// </summary>
        public bool CaptureVisible
        {
            get;
            set;
        }
    }
}
