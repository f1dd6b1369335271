namespace DtmCommonShared.Common
{
    using RENLAVO.SysDev.Architecture;

    /// <summary>
    /// Extension helpers shared by the DTM parts.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// Converts an IP address held in a uint (first byte in the most significant byte) to its dotted form "a.b.c.d".
        /// </summary>
        public static string UIntToIpAddressString(this uint ipAddress)
        {
            return string.Format("{0}.{1}.{2}.{3}", (ipAddress >> 24) & 0xFF, (ipAddress >> 16) & 0xFF, (ipAddress >> 8) & 0xFF, ipAddress & 0xFF);
        }

        /// <summary>
        /// Gets the bit of the value at the given position (0 the least significant): 1 when it is set, else 0.
        /// </summary>
        public static int IsBitSet(this ushort value, int bit)
        {
            return (value >> bit) & 1;
        }

        /// <summary>
        /// Gets the root device (the system device) of the given device.
        /// </summary>
        public static IDeviceBrick GetRootDevice(IDeviceBrick device)
        {
            return device?.GetRootDevice();
        }
    }
}
