/*
 * Integer form of the value component: it compares with the usual operators and converts to and
 * from text with the invariant culture, so configuration and attribute strings read the same on
 * any machine.
 */
using System.Globalization;

using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Interface component of a command holding a int value, bounded by default by the limits of the type.
    /// </summary>
    public class CommandValueIntegerInterfaceComponentDefault : CommandValueInterfaceComponentBase<int>
    {
        public CommandValueIntegerInterfaceComponentDefault(IKernel kernel)
            : base(kernel)
        {
            // The default bounds span the whole int range; a minimumValue or maximumValue read
            // from configuration later replaces them.
            this.SetMinimumValue(this, int.MinValue);
            this.SetMaximumValue(this, int.MaxValue);
        }

        public override bool ValuesAreEquals(int value1, int value2)
        {
            return value1 == value2;
        }

        public override bool ValueIsGreater(int value1, int value2)
        {
            return value1 > value2;
        }

        public override bool ValueIsLower(int value1, int value2)
        {
            return value1 < value2;
        }

        protected override int ConvertValueFromString(string valueString)
        {
            // "-12" parses, while "1,000" throws FormatException and "3000000000" throws
            // OverflowException.
            return int.Parse(valueString, CultureInfo.InvariantCulture);
        }

        protected override string ConvertValueToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
