/*
 * Shared sizes and section name strings: a header size, the byte sizes of two fixed structures,
 * and one constant per section type whose value equals its identifier. In the same file,
 * BinManager.Helpers declares enums that give numeric codes to CPU sub types and device types.
 */
using System;

namespace BinManagerShared
{
    public static class Constants
    {
        public const Int32 HEADER_SIZE = 56;
        /// <summary>
        /// Zero, so adding this size to an offset leaves the offset unchanged.
        /// </summary>
        public const int OP_HEADER_SIZE = 0;
        public const UInt16 LOCALSLAVE_ASSEMBLY_SIZE = 18; // Size in bytes of the ST_LOCALSLAVE structure.
        public const UInt16 DYNAMIC_CIPOBJECT_SIZE = 8; // Size in bytes of the ST_DYN_CIP structure.

        #region Section Name constants

        /// <summary>
        /// Constant section names.
        /// </summary>
        public class SectionName
        {
            /// <summary>
            /// Each value repeats its constant's name exactly; string == comparisons against these
            /// are ordinal and case-sensitive, so "st_module" would not match ST_MODULE.
            /// </summary>
            public const string ST_HEADER = "ST_HEADER";
            public const string ST_OPHEADER = "ST_OPHEADER";
            public const string ST_MODULE = "ST_MODULE";
            public const string ST_PRP = "ST_PRP";
            public const string ST_PTP = "ST_PTP";
            public const string ST_LAYER2CONFIG = "ST_LAYER2CONFIG";
            public const string ST_GENERAL = "ST_GENERAL";
            public const string ST_ROUTER = "ST_ROUTER";
            public const string ST_SNTP = "ST_SNTP";
            public const string ST_SWITCH = "ST_SWITCH";
            public const string ST_RSTP = "ST_RSTP";
            public const string ST_QOS = "ST_QOS";
            public const string ST_SNMP = "ST_SNMP";
            public const string ST_ADDRSVR = "ST_ADDRSVR";
            public const string ST_SRVPORT = "ST_SRVPORT";
            public const string ST_GLBLDATA = "ST_GLBLDATA";
            public const string ST_ETHBKPL = "ST_ETHBKPL";
            public const string ST_SECURITY = "ST_SECURITY";
            public const string ST_ACL = "ST_ACL";
            public const string ST_COMM_SCANNER = "ST_COMM_SCANNER";
            public const string ST_MBTCPDEVICES = "ST_MBTCPDEVICES";

            public const string ST_SMTP = "ST_SMTP";
            public const string ST_EIPDEVICES = "ST_EIPDEVICES";
            public const string ST_OBJECTLIST = "ST_OBJECTLIST";

            public const string ST_SYSLOG = "ST_SYSLOG";
            public const string ST_IPSEC = "ST_IPSEC";
            public const string ST_DNSCLIENT = "ST_DNSCLIENT";
            public const string ST_FDRCLIENT = "ST_FDRCLIENT";
            public const string ST_NETCFG = "ST_NETCFG";
            public const string ST_SERCONFIG = "ST_SERCONFIG";
            public const string ST_MBSERVER = "ST_MBSERVER";

            public const string ST_IPTABLE = "ST_IPTABLE";
            public const string ST_VLAN = "ST_VLAN";

            public const string ST_CIPSAFETY = "ST_CIPSAFETY";
            public const string ST_STTABLE = "ST_STTABLE";
        }

        #endregion
    }
}
namespace BinManager.Helpers
{
    /// <summary>
    /// The values are not in declaration order: the first four members take the odd codes 1, 3, 5
    /// and 7, and the last three take the even codes 2, 4 and 6, so sorting by value interleaves
    /// them (1, 2, 3, …).
    /// </summary>
    public enum CPUSubTypes
    {
        UNKNOWN = 0,
        BME_P581020 = 1,
        BME_P582020 = 3,
        BME_P583020 = 5,
        BME_P584020 = 7,
        BME_P582040 = 2,
        BME_P583040 = 4,
        BME_P584040 = 6,
    }

    /// <summary>
    /// The codes fall into three groups, 0 to 7, 104 to 108 and 200 to 206; the last two members
    /// are aliases, so two names share 0 and two share 203.
    /// </summary>
    public enum DeviceTypes
    {
        Unknown = 0,
        M580_EmbeddedCPU = 1,
        M580_GENERIC_FCAST = 2,
        M580_GENERIC_NON_FCAST = 3,
        M580_GENERIC_CTRL = 4,
        M580_EMBEDDED_DRS = 5,
        BMX_CRA_V2 = 6,
        BME_CRA = 7,
        Quantum_CRP = 104,
        Quantum_NOC_DIO = 105,
        Quantum_NOC_CTRL = 106,
        Quantum_CRA = 107,
        BMX_CRA_V1 = 108,
        M580_CPU_DIO_Generic = 200,
        M580_CPU_RIO_Generic = 201,
        PTK_Generic = 202,
        IPCL_NG = 203,
        M580_CPU_RIO_Safety = 204,
        M580_FIRMWARE = 205,
        BMENOP0300_KEYFILE = 206,
        /// <summary>
        /// Same value as Unknown (0); Enum.ToString and GetName on a value shared by two names may
        /// return either one, so compare values rather than names.
        /// </summary>
        UNKNOWN = Unknown,
        /// <summary>
        /// Alias of IPCL_NG with code 203; parsing either name gives the same value.
        /// </summary>
        IPCLNG_FIRMWARE = IPCL_NG,
    }
}
