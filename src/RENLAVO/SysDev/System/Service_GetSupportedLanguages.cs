using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Text;
using System.Xml;
using Tools.Xml;


namespace RENLAVO.SysDev.System
{
  /// <summary>
  /// This synchronous service retrieves the system's supported languages.
  /// </summary>
  [DefaultService(true)]
  internal class GetSupportedLanguagesService : InputService
  {
    private SystemDeviceBrick systemDevice;

    public GetSupportedLanguagesService(SystemDeviceBrick serviceOwner)
      : base("GetSupportedLanguages", serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      return new object[] { };
    }

    /// <summary>
    /// Retrieves the system's supported languages.
    /// </summary>
    /// <param name="parameters">The input parameters (empty).</param>
    /// <returns>A list of <see cref="int"/>, which regroups the differents languages identifier.</returns>
    protected override object[] ExecuteService(object[] parameters)
    {
      IEnumerable<int> retValue = systemDevice.languagesManager.GetSupportedLanguages();
      return new object[] { retValue };
    }

    /// <summary>
    /// Builds the buffer regarding the list of supported languages.
    /// </summary>
    /// <param name="parameters">The result of the service request execution.
    /// In this case, it is an enumeration of the system's supported languages identifiers, which is of type <see cref="IEnumerable{Int32}"/>.</param>
    /// <returns>The resulting buffer request.</returns>
    protected override object[] EncodeResult(object[] parameters)
    {
      // builds the buffer string
      StringBuilder buffer = new StringBuilder();

      // builds the buffer
      XmlWriter writer = Writing.CreateXmlWriter(true, true, buffer);

      // retrieves the supported languages
      IEnumerable<int> supportedLanguageIds = (IEnumerable<int>)parameters[0];

      // creates the buffer
      Writing.StartBuffer(writer, "GetSupportedLanguagesRet");

      // appends the different supported languages
      foreach (int languageId in supportedLanguageIds)
      {
        writer.WriteStartElement("LanguageId");
        writer.WriteAttributeString("id", languageId.ToString());
        writer.WriteEndElement();
      }

      // closes the root element
      Writing.CloseBuffer(writer);

      return new object[] { buffer.ToString() };
    }
  }
}
