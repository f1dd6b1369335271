namespace ScopeCommon
{
    /// <summary>
    /// A parameter of the scope's settings widget; Modified tells the value differs from the factory setting.
    /// </summary>
    public class SettingParamControlInfo : ParamControlInfo
    {
        public bool Modified { get; set; }
    }
}
