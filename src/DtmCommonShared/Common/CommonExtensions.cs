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
        /// Converts an IP address in its dotted form "a.b.c.d" to a uint (first byte in the most significant byte).
        /// </summary>
        public static uint IpStringToUint(this string ipAddress)
        {
            uint result = 0;
            foreach (string part in ipAddress.Split('.'))
            {
                result = (result << 8) | byte.Parse(part, System.Globalization.CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// Gets the bit of the value at the given position (0 the least significant): 1 when it is set, else 0.
        /// </summary>
        public static int IsBitSet(this ushort value, int bit)
        {
            return (value >> bit) & 1;
        }

        /// <summary>
        /// Gets the value with the bit at the given position (0 the least significant) set to 1 when state is true, else to 0.
        /// </summary>
        public static ushort SetBit(this ushort value, int bit, bool state)
        {
            return state ? (ushort)(value | (1 << bit)) : (ushort)(value & ~(1 << bit));
        }

        /// <summary>
        /// Converts a uint from network byte order (big-endian) to the byte order of this machine.
        /// </summary>
        public static uint NetworkToHostOrder(this uint value)
        {
            return (uint)System.Net.IPAddress.NetworkToHostOrder((int)value);
        }

        /// <summary>
        /// Converts the decimal text of a number to a uint.
        /// </summary>
        public static uint ToUInt(this string value)
        {
            return System.Convert.ToUInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the decimal text of a number to an int.
        /// </summary>
        public static int ToInt(this string value)
        {
            return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the number of decimals of the value (0.01 gives 2), at least the given number and at most 15.
        /// </summary>
        public static int Decimals(this double value, int decimals)
        {
            return decimals >= 15 || System.Math.Round(value, decimals) == value ? decimals : value.Decimals(decimals + 1);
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
