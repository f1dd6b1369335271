/*
 * Marker attributes with no members: placing one on a section field is all the information it
 * carries. It tags how that field's raw value is to be shown or handled: as an address, date,
 * time, string encoding, hex, reserved padding, a nested section, or a member outside the binary
 * layout.
 */
namespace BinManagerShared.FieldAttributes
{
    /// <summary>
    /// DecodeAsMinMaxVersion => Version is composed by 2 sub values: min and Max (1 byte each)
    /// </summary>
    public class DecodeAsMinMaxVersionAttribute : System.Attribute
    {
    }

    public class DecodeAsCustomDateAttribute : System.Attribute
    {
    }

    public class DecodeAsDateAttribute : System.Attribute
    {
    }

    public class DecodeAsCustomTimeAttribute : System.Attribute
    {
    }

    public class DecodeAsTimeAttribute : System.Attribute
    {
    }

    /// <summary>
    /// This one is named without the Attribute suffix, so it is applied by this exact name.
    /// </summary>
    public class DecodeAsIPAddress : System.Attribute
    {
    }

    public class DecodeAsAsciiStringAttribute : System.Attribute
    {
    }

    public class DecodeAsUTF8StringAttribute : System.Attribute
    {
    }

    public class DecodeAsUTF16StringAttribute : System.Attribute
    {
    }

    public class DecodeAsHexStringAttribute : System.Attribute
    {
    }
 
    public class DecodeAsMacNameAttribute : System.Attribute
    {
    }

    public class NonBinaryMemberAttribute : System.Attribute
    {
    }

    public class ReservedAreaAttribute : System.Attribute
    {
    }

    /// <summary>
    /// DecodeAsSubSection => decode as inner section
    /// </summary>
    public class DecodeAsSubSectionAttribute : System.Attribute
    {
    }
}
