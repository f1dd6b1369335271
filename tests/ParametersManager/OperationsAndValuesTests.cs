using System;
using System.IO;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations;
using ParametersManager.Valorizations.Attributes;
using Xunit;

namespace DriveDtm.Tests.ParametersManager
{
    /// <summary>Values and operations of the parameters manager, as the brick and the dependencies engine use them.</summary>
    public class OperationsAndValuesTests
    {
        private static IOperation GetOperation(string name, params IDataType[] arguments)
        {
            OperationFactoriesManager operations = new OperationFactoriesManager();
            operations.Initialize(Path.Combine(Path.GetTempPath(), "no-additional-operations"));
            return operations.GetOperation(new OperationSignature(name, arguments));
        }

        [Fact]
        public void AConversionMakesAConstantOfTheReturnType()
        {
            IOperation convert = GetOperation("ConvertToInt16", new Int32Type());

            IAttribute result = convert.Execute(new Int32Attribute(new Int32Type(), "speed", false, "1200"));

            Assert.Equal("1200", result.AsString());
            Assert.Equal("Int16", result.DataType.Id);
            Assert.True(result.IsConstant());
        }

        [Fact]
        public void AConversionRefusesAValueTheReturnTypeCannotHold()
        {
            IOperation convert = GetOperation("ConvertToInt16", new Int32Type());

            Assert.Throws<OverflowException>(() => convert.Execute(new Int32Attribute(new Int32Type(), "speed", false, "70000")));
        }

        [Fact]
        public void AConversionFromAStringParsesIt()
        {
            IOperation convert = GetOperation("ConvertToUInt32", new StringType());

            Assert.Equal("65536", convert.Execute(new StringAttribute(new StringType(), "text", false, "65536")).AsString());
        }

        [Fact]
        public void RemovingAPositionFromAListTakesOutTheItemThere()
        {
            IOperation removeAt = GetOperation("RemoveAtList", new ListOfInt32Type(), new Int32Type());
            ListOfInt32Attribute list = new ListOfInt32Attribute(new ListOfInt32Type(), "list", false, "{10\u00a720\u00a730}");

            removeAt.Execute(list, new Int32Attribute(new Int32Type(), "position", false, "1"));

            Assert.Equal("{10\u00a730}", list.AsString());
        }

        [Fact]
        public void AValueOutOfTheRangeIsRefusedAndTheValueKept()
        {
            Int16Attribute attribute = new Int16Attribute(new Int16Type(), "Value", false, "10");
            attribute.UpdateRange("+[0;100]");

            Assert.True(attribute.ChangeFromString(this, "50"));
            Assert.False(attribute.ChangeFromString(this, "150"));
            Assert.Equal("50", attribute.AsString());
        }

        [Fact]
        public void ANumberBeyondTheAttributesTypeIsRefusedAndTheValueKept()
        {
            Int16Attribute attribute = new Int16Attribute(new Int16Type(), "Value", false, "10");
            attribute.UpdateRange(new Int16Type().GetRange());

            Assert.False(attribute.ChangeFrom(this, 40000));
            Assert.Equal("10", attribute.AsString());

            // A 16-bit word read from the device (as 007's CommunicationProvider hands it) is the signed value it holds.
            Assert.True(attribute.ChangeFrom(this, (ushort)0xFFFF));
            Assert.Equal("-1", attribute.AsString());

            UInt16Attribute unsigned = new UInt16Attribute(new UInt16Type(), "Value", false, "10");
            unsigned.UpdateRange(new UInt16Type().GetRange());

            Assert.False(unsigned.ChangeFrom(this, 70000));
            Assert.Equal("10", unsigned.AsString());
        }

        [Fact]
        public void AChangeNotAppliedToThePersistedValueIsCancelled()
        {
            Int16Attribute attribute = new Int16Attribute(new Int16Type(), "Value", false, "10");
            attribute.UpdateRange(new Int16Type().GetRange());

            Assert.True(attribute.ChangeFromString(this, "20", false));
            Assert.True(attribute.Modified);
            Assert.Equal("10", attribute.PersistedValueAsString());

            attribute.CancelChanges();
            Assert.False(attribute.Modified);
            Assert.Equal("10", attribute.AsString());
        }
    }
}
