using System.Xml.Schema;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
  /// <summary>
  /// This class defines the base for a service whose goal is only to respond to an input request.
  /// </summary>
  public abstract class InputService : SynchronousService
  {
    #region Exceptions messages IDs

    /// <summary>
    /// The string constant used by the Service Manager to identify an exception raised
    /// by the host when the XML buffer is not valid with the specified XML schema.
    /// </summary>
    private const string _XML_SCHEMA_ERROR = "XML_SCHEMA_ERROR";

    #endregion

    protected DeviceBrick serviceOwner;

    protected InputService(string serviceId, DeviceBrick serviceOwner)
      : base(serviceId, serviceOwner)
    {
      this.serviceOwner = serviceOwner;
    }

    protected abstract object[] DecodeParameters(object[] parameters);

    /// <summary>
    /// Executes the corresponding function.
    /// </summary>
    /// <param name="parameters">The service parameters.</param>
    /// <returns>The execution result parameters.</returns>
    protected abstract object[] ExecuteService(object[] parameters);

    protected abstract object[] EncodeResult(object[] parameters);

    protected override object[] DoExecute(params object[] arguments)
    {
      object[] result;
      object[] parameters = DecodeParameters(arguments);
      if (parameters != null)
      {
        object[] executionResult = ExecuteService(parameters);
        if (executionResult != null)
        {
          result = EncodeResult(executionResult);

          if (result == null)
          {
            result = EncodeResult(new object[] { false });
          }
        }
        else
        {
          result = EncodeResult(new object[] { false });
        }
      }
      else
      {
        result = EncodeResult(new object[] { false });
      }
      return result;
    }

    /// <summary>
    /// The method invoked by the schema validation event handler when the XML buffer is not valid.
    /// </summary>
    /// <param name="sender">The object which has generated the event.</param>
    /// <param name="e">The <see cref="ValidationEventArgs"/> object which holds information about the validation error.</param>
    protected static void _OnSchemaValidationFailed(object sender, ValidationEventArgs e)
    {
      // throws an exception to specify the error
      throw new XmlSchemaValidationException(_XML_SCHEMA_ERROR + e.Exception);
    }
  }
}
