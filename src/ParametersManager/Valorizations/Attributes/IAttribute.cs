/*
 * Contract for an element that holds a typed value with a range. The value can be read as boolean,
 * bytes, string, hex, displayed text or object, and each of these forms exists for both the
 * current value and the persisted value. It can be set from an object, a string, a hex string or
 * displayed text, and each setter reports success as a bool. Changes are committed by ApplyChanges
 * or dropped by CancelChanges, while Modified and the ValueChanged event let callers follow them.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Valorizations.Attributes.Ranges;

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute : IElement
    {
        event IAttributeValueChangedHandler ValueChanged;

        IDataType DataType { get; }

        IRange Range { get; }

        bool Modified { get; }

        bool IsConstant();

        /// <summary>
        /// Looks up a property by id; the result is itself an attribute.
        /// </summary>
        IAttribute GetProperty(string propertyId);

        void Initialize(IAttributeDescriptor myDescriptor);

        bool AsBoolean();

        byte[] AsBytes();

        string AsDisplayedValue();

        string AsHexString();

        string AsString();

        object AsObject();

        bool PersistedValueAsBoolean();

        string PersistedValueAsDisplayedValue();

        string PersistedValueAsHexString();

        string PersistedValueAsString();

        object PersistedValueAsObject();

        bool ChangeFrom(object sender, object value);

        bool ChangeFrom(object sender, object value, bool forceChange);

        bool ChangeFromString(object sender, string value);

        bool ChangeFromString(object sender, string value, bool applyToPersistedValue);

        bool ChangeFromHexString(object sender, string value);

        bool ChangeFromHexString(object sender, string value, bool applyToPersistedValue);

        bool ChangeFromDisplayedString(object sender, string displayedValue);

        bool ApplyChanges();

        bool CancelChanges();
    }
}
