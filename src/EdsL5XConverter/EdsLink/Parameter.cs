/*
 * An assembly member with optional numeric bounds, a data type code string and enum labels, whose
 * type code can be turned into a readable description.
 */
using System;

namespace EdsL5XConverter.EdsLink
{
    public class Parameter : AssemblyMember
    {
        /// <summary>
        /// The MinValue of the Member
        /// </summary>
        public long? MinValue { get; set; } = null;

        /// <summary>
        /// The MaxValue of the Member
        /// </summary> 
        public long? MaxValue { get; set; } = null;

        /// <summary>
        /// Should be an uppercase hex string such as "0xC3", because the matching below is exact.
        /// </summary>
        public string DataTypeCode { get; set; }

        public string[] Enum { get; set; }

        /// <summary>
        /// Maps the code to its type description by exact, case-sensitive string comparison, so
        /// "0xC4" gives the DINT text but "0xc4" or "C4" does not match.
        /// </summary>
        public string GetDataTypeCodeDefinition()
        {
            switch (DataTypeCode)
            {
                case "0xC1":
                    return "BOOL: Logical Boolean with values TRUE and FALSE";
                case "0xC2":
                    return "SINT: Signed 8–bit integer value";
                case "0xC3":
                    return "INT: Signed 16–bit integer value";
                case "0xC4":
                    return "DINT: Signed 32–bit integer value";
                case "0xC6":
                    return "USINT: Unsigned 8–bit integer value";
                case "0xC7":
                    return "UINT: Unsigned 16–bit integer value";
                case "0xC8":
                    return "UDINT: Unsigned 32–bit integer value";
                case "0xD0":
                    return "STRING: Character string (1 byte per character)";
                // Null, differently formatted or unlisted codes all end up here instead of
                // throwing.
                default:
                    return "Unrecognized data type code. For more information, refer to CIP Spec Volume 1, Appendix C: Table C-6.1";
            }
        }
    }
}
