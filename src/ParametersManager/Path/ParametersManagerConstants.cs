namespace ParametersManager.Path
{
    /// <summary>
    /// Paths of the parameters managers the device screens use (appended to the kernel's domain id).
    /// </summary>
    public static class ParametersManagerConstants
    {
        /// <summary>The system device's extra data parameters manager (environment, states, localizable datas).</summary>
        public const string DEFAULT_EXTRA_PM_PATH = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
    }
}
