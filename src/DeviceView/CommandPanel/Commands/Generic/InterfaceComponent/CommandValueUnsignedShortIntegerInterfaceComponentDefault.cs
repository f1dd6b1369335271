/*
 * ushort form of the value component, which compares with the usual operators and converts text
 * with the invariant culture.
 */
using System.Globalization;

using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Interface component of a command holding a ushort value, bounded by default by the limits of the type.
    /// </summary>
    public class CommandValueUnsignedShortIntegerInterfaceComponentDefault : CommandValueInterfaceComponentBase<ushort>
    {
        public CommandValueUnsignedShortIntegerInterfaceComponentDefault(IKernel kernel)
            : base(kernel)
        {
            // The default bounds are 0 and 65535; bounds read from configuration later replace
            // them.
            this.SetMinimumValue(this, ushort.MinValue);
            this.SetMaximumValue(this, ushort.MaxValue);
        }

        public override bool ValuesAreEquals(ushort value1, ushort value2)
        {
            return value1 == value2;
        }

        public override bool ValueIsGreater(ushort value1, ushort value2)
        {
            return value1 > value2;
        }

        public override bool ValueIsLower(ushort value1, ushort value2)
        {
            return value1 < value2;
        }

        protected override ushort ConvertValueFromString(string valueString)
        {
            // "65535" parses, while "65536" and "-1" throw OverflowException and "abc" throws
            // FormatException.
            return ushort.Parse(valueString, CultureInfo.InvariantCulture);
        }

        protected override string ConvertValueToString(ushort value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
