using System.Xml;

namespace ArchitectureLayer.Architecture.Serialization
{
    /// <summary>
    ///     Interface for Converters.
    /// </summary>
    public interface ISerializationConverter
    {
        /// <summary>
        ///     Method to implement to convert XmlElement (serialized Data).
        /// </summary>
        /// <param name="sourceData">Readed DataSerialized.</param>
        /// <param name="targetData">DataSerialized to pass to all Data to_be_updated class.</param>
        /// <returns>true if there is no problem during the data conversion.</returns>
        bool Convert(XmlElement sourceData, XmlElement targetData);
    }
}
