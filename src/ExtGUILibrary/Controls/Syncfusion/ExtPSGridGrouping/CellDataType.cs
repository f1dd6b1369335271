/*
 * Reads the data type from an extended attribute once, at construction, and exposes it read-only,
 * so a later reassignment of the attribute's DataType is not reflected.
 */
using ParametersManager.Valorizations.Attributes;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    internal sealed class CellDataType
    {
        private readonly ParametersManager.Descriptors.DataTypes.IDataType m_PSType;

        /// <summary>
        /// A null attribModel throws NullReferenceException here, because DataType is read from it
        /// directly.
        /// </summary>
        public CellDataType(IExtendedAttribute attribModel)
        {
            m_PSType = attribModel.DataType;
        }

        public ParametersManager.Descriptors.DataTypes.IDataType DataType
        {
            get { return m_PSType; }
        }
    }
}
