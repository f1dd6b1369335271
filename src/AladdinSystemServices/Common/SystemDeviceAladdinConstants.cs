namespace AladdinSystemServices.Common
{
    /// <summary>
    /// Element ids of the Aladdin system device, relative to the kernel's domain id.
    /// </summary>
    public static class SystemDeviceAladdinConstants
    {
        /// <summary>
        /// Parameters manager brick of the drive device module (kernel.DomainId + FUNCTION_DRIVE_MODULE).
        /// </summary>
        public const string FUNCTION_DRIVE_MODULE = "#DEV#Drive#DeviceModule.CD.ParameterModel";
    }
}
