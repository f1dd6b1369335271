namespace DevicesDomainTechnoInterfaces.Devices.Comm.CANopen
{
    /// <summary>
    /// Services associated to a CANopen communication
    /// </summary>
    public class CANopenServices
    {
        /// <summary>
        /// Signal a request from the technology unit for the device to provide the EDS file for the device
        /// using the provided parameter.
        /// </summary>
        public const string EDSProvider = "SystemEDSFileProvider";

        /// <summary>
        /// Request to get the CANopent parameters associated to the device
        /// </summary>
        public const string GetParameters = "SystemGetParameters";

        /// <summary>
        /// Request to update the CANopent parameters associated to the device
        /// </summary>
        public const string SetParameters = "SystemSetParameters";
    }
}
