/*
 * Conversion signatures into a list type. The abstract base keeps the source type, passes the
 * destination as the return type to OperationSignatureBase, and builds the result attribute. The
 * generic class converts a list operand item by item. It reads each item as a string, parses it to
 * SourceType, changes it to DestinationType, and writes the items out in the destination list's
 * string format. BuildResult then turns that string into a new attribute of the return type.
 */
using System;
using System.Globalization;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    internal sealed class ConvertToListSignature<SourceType, DestinationType, OperationType> : ConvertToListSignature
        where SourceType : IConvertible
        where DestinationType : IConvertible
        where OperationType : Operation, new()
    {
        public ConvertToListSignature(IDataType sourceType, IDataType destinationType, string operationName)
            : base(sourceType, destinationType, operationName)
        {
        }

        public override Operation NewOperation()
        {
            return new OperationType();
        }

        /// <remarks>Each item is converted; an item that does not fit the destination type throws an OverflowException.</remarks>
        public override IAttribute Convert(IAttribute sourceOperand)
        {
            // A non-list operand is rejected before any item is read.
            ListBaseAttribute sourceList = sourceOperand as ListBaseAttribute;
            if (sourceList == null)
            {
                throw new OperandsNotValidException();
            }

            // The start, separator and end strings come from the destination list type, so the
            // result is written in that type's format.
            ListTemplateAttribute<DestinationType>.ListStringFormatDataClass format = new ListTemplateAttribute<DestinationType>.ListStringFormatDataClass();
            StringBuilder value = new StringBuilder(format.ListStartFormat);
            for (int position = 0; position < sourceList.Count; position++)
            {
                // This is a two-step conversion: an item "300" first becomes SourceType and then
                // DestinationType, and with a Byte destination the second step would throw
                // OverflowException.
                SourceType item = (SourceType)System.Convert.ChangeType(sourceList.GetItemAsString(position), typeof(SourceType), CultureInfo.InvariantCulture);
                DestinationType convertedItem = (DestinationType)System.Convert.ChangeType(item, typeof(DestinationType), CultureInfo.InvariantCulture);
                // The separator goes only between items, so an empty list yields just the start
                // and end strings.
                if (position > 0)
                {
                    value.Append(format.ListItemSeparator);
                }
                value.Append(convertedItem.ToString(CultureInfo.InvariantCulture));
            }
            value.Append(format.ListEndFormat);

            return BuildResult(sourceOperand, value.ToString());
        }
    }

    internal abstract class ConvertToListSignature : OperationSignatureBase
    {
        readonly private IDataType sourceType;

        protected ConvertToListSignature(IDataType sourceType, IDataType destinationType, string operationName)
            : base(destinationType, operationName, sourceType)
        {
            this.sourceType = sourceType;
        }

        public IDataType SourceType
        {
            get
            {
                return sourceType;
            }
        }

        public abstract IAttribute Convert(IAttribute sourceOperand);

        /// <summary>
        /// ReturnType is cast to DataType, so the destination passed in must be a DataType or this
        /// cast throws; the result id is the operation name, separator, and source id.
        /// </summary>
        protected IAttribute BuildResult(IAttribute sourceOperand, string value)
        {
            return ((DataType)ReturnType).InstantiateAttribute(Name + Operation.OperationResultSeparator + sourceOperand.Id, true, value);
        }
    }
}
