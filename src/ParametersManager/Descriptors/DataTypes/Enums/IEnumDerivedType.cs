namespace ParametersManager.Descriptors.DataTypes.Enums
{
    /// <summary>Interface for Enum derived types (mixedtypes and enumtypes).</summary>
    public interface IEnumDerivedType
    {
        /// <summary>Returns the internal type of the enumerated type.</summary>
        /// <returns>the internal type of the enumerated type.</returns>
        IDataType GetInternalType();
    }
}
