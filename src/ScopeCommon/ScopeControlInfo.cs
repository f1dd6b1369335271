namespace ScopeCommon
{
    /// <summary>
    /// What the scope panel shows when it opens: visible widgets, mode, supported scope types and features, and
    /// the maximum numbers of settings and channel parameters.
    /// </summary>
    public class ScopeControlInfo
    {
        public bool ChannelVisible { get; set; }

        public bool TriggerVisible { get; set; }

        public bool SettingsVisible { get; set; }

        public bool CaptureDataVisible { get; set; }

        public bool IsDirectMode { get; set; }

        public ScopeType SelectedScopeType { get; set; }

        public bool FastScopeSupported { get; set; }

        public bool SlowScopeSupported { get; set; }

        public bool CaptureSupported { get; set; }

        public bool ForceTriggerSupported { get; set; }

        public bool SupportedRemainingRecordingTime { get; set; }

        public int MaxSettingParameter { get; set; }

        public int MaxChannelParameter { get; set; }
    }
}
