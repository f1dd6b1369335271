/*
 * Text form of the value component: values are compared and ordered by character code, and strings
 * pass through unchanged in both directions.
 */
using System;

using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Interface component of a command holding a text value.
    /// </summary>
    public class CommandValueStringInterfaceComponentDefault : CommandValueInterfaceComponentBase<string>
    {
        public CommandValueStringInterfaceComponentDefault(IKernel kernel)
            : base(kernel)
        {
        }

        public override bool ValuesAreEquals(string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.Ordinal);
        }

        public override bool ValueIsGreater(string value1, string value2)
        {
            // Ordinal order puts "B" before "a" because uppercase letters have lower codes, and a
            // null string orders before any other string.
            return string.CompareOrdinal(value1, value2) > 0;
        }

        public override bool ValueIsLower(string value1, string value2)
        {
            return string.CompareOrdinal(value1, value2) < 0;
        }

        protected override string ConvertValueFromString(string valueString)
        {
            return valueString;
        }
    }
}
