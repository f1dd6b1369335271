/*
 * Captures an attribute's data type at construction and exposes it read-only.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model
{
    public sealed class CellDataType
    {
        private readonly IDataType m_PSType;

        /// <summary>
        /// The argument must also implement IAttribute, or the cast throws.
        /// </summary>
        public CellDataType(IExtendedAttribute attribModel) 
            =>  m_PSType = ((IAttribute)attribModel).DataType;

        public IDataType DataType
            =>  m_PSType;
    }
}
