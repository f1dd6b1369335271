using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  internal class Import : InputService
  {
    /// <summary>
    /// The string identifier associated to the multiloader import file format.
    /// </summary>
    private const string MULTILOADER_FORMAT = "Loader";

    /// <summary>
    /// The string identifier associated to the PS2Import import file format.
    /// </summary>
    private const string PS2IMPORT_FORMAT = "PS2Import";

    /// <summary>
    /// The string identifier associated to the conversion import file format.
    /// </summary>
    private const string CONVERSION_FORMAT = "Conversion";

    /// <summary>
    /// The string identifier associated to the GraphicalTerminal import file format.
    /// </summary>
    private const string GRAPHICALTERMINAL_FORMAT = "GraphicalTerminal";

    /// <summary>
    /// The reference on the service owner of this service.
    /// </summary>
    private readonly SystemDeviceBrick systemDevice;

    /// <summary>
    /// Service which imports a configuration from a file and writes this configuration in DDT resources and 
    /// DTM resources.
    /// The configuration file is dedicated to a particular device.
    /// </summary>
    /// <param name="serviceOwner">The service owner of this service.</param>
    public Import(SystemDeviceBrick serviceOwner)
      : base("Import", serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    /// <summary>
    /// Parses and validates the input resquest.
    /// </summary>
    /// <inheritdoc cref="InputService.DecodeParameters"/>
    protected override object[] DecodeParameters(object[] parameters)
    {
      object[] argumentsForServiceExecution = null;

      if (parameters.Length != 0)
      {
        if (parameters[0] is string)
        {
          string buffer = (string)parameters[0];
          try
          {
            XmlReader reader = Reading.CreateXmlReader(buffer, false, false, false);

            reader.Read(); // Move to the root node.
            if (reader.Name == "ImportArg")
            {
              // Retrieves the import file format.
              string fileFormatId = string.Empty;

              string formatAttribute = reader.GetAttribute("formatId");
              if (formatAttribute != null)
              {
                fileFormatId = formatAttribute;
                argumentsForServiceExecution = new object[] { fileFormatId, reader.ReadInnerXml() };
              }
            }

            reader.Close();
          }
          catch (XmlException ex)
          {
            // Notifies the user of the error.
            kernel.ServicesManager.NotifyError(ErrorLevel.Exception, ex.Message + "\tBUFFER TO IMPORT: " + buffer);
          }
        }
      }

      if (argumentsForServiceExecution == null)
      {
        // The error message displayed by the function manager.
        systemDevice.functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.MESSAGE_IMPORT_ERROR_TITLE),
                                                             new List<string> { Resources.MESSAGE_IMPORT_ERROR });
      }

      return argumentsForServiceExecution;
    }

    /// <summary>
    /// Executes a requested import service.
    /// </summary>
    /// <param name="parameters">The input parameters.</param>
    /// <returns>A boolean stating whether the import succeeded.</returns>
    protected override object[] ExecuteService(object[] parameters)
    {
      object[] result = null;

      string importFileFormatIdentifier = (string)parameters[0];
      string importBuffer = (string)parameters[1];

      if (importFileFormatIdentifier != null)
      {
        switch (importFileFormatIdentifier)
        {
          case MULTILOADER_FORMAT:
            result = systemDevice.ExecuteSynchronousDeviceService("ImportLoaderData", importBuffer);
            break;
          case PS2IMPORT_FORMAT:
            result = systemDevice.ExecuteSynchronousDeviceService("ImportPS2Data", importBuffer);
            break;
          case CONVERSION_FORMAT:
            result = systemDevice.ExecuteSynchronousDeviceService("ImportConversionData", importBuffer);
            break;
          case GRAPHICALTERMINAL_FORMAT:
            result = systemDevice.ExecuteSynchronousDeviceService("ImportGraphicalTerminalData", importBuffer);
            break;
        }
      }

      return result;
    }

    /// <summary>
    /// Builds the buffer and returns it.
    /// </summary>
    /// <param name="parameters">The result of the service request execution.</param>
    /// <returns>This method always returns a result.</returns>
    protected override object[] EncodeResult(object[] parameters)
    {
      object[] result = new object[1];
      string operationSuccessValue = parameters[0].ToString();
      // creates an XML writer
      StringBuilder buffer = new StringBuilder();
      XmlWriter writer = Writing.CreateXmlWriter(true, true, buffer);
      // creates the buffer
      Writing.StartBuffer(writer, "ImportRet");
      writer.WriteAttributeString("success", operationSuccessValue);
      Writing.CloseBuffer(writer);
      result[0] = buffer.ToString();

      return result;
    }
  }
}
