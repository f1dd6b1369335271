/*
 * Turns an InvokeFunctionArgs XML request into a function execution through the function manager.
 * DecodeParameters loads the XML without external resolution and schema-validates it only when the
 * data folder is not zipped. It returns a two-element array of functionId and an optional
 * operationPhase, or null when functionId is absent. ExecuteService replaces a missing phase with
 * an empty string before calling RequestFunctionExecution, and EncodeResult returns that call's
 * string unchanged.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  internal class InvokeFunctionExecutionService : InputService
  {
    /// <summary>
    /// The XML schema to use for input validation.
    /// </summary>
    private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\InvokeFunctionArgs.xsd";

    #region xpath

    /// <summary>
    /// The xpath to the attribute named functiondId in for the node invokeFunctionArgs
    /// </summary>
    private const string _InvokeFunctionArgsFunctionIdAttribute = "./InvokeFunctionArgs/@functionId";

    /// <summary>
    /// The xpath to the attribute named operationPhase in for the node invokeFunctionArgs
    /// </summary>
    private const string _InvokeFunctionArgsOperationPhaseAttribute = "./InvokeFunctionArgs/@operationPhase";

    #endregion

    #region index of parameters

    /// <summary>
    /// The index of the operation phase in the input parameters.
    /// </summary>
    private const int _INDEX_OPERATION_PHASE = 2;

    #endregion

    /// <summary>
    /// The service owner.
    /// </summary>
    private SystemDeviceBrick systemDevice;

    public InvokeFunctionExecutionService(SystemDeviceBrick serviceOwner)
      : base("InvokeFunctionRequest", serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      XmlDocument parameterDocument = new XmlDocument();
      parameterDocument.XmlResolver = null;
      string parameterValue = (string)parameters[0];
      parameterDocument.LoadXml(parameterValue);

      // Validation needs the schema as a file on disk, so it is skipped for a zipped data folder.
      if (systemDevice != null && !systemDevice.Kernel.FilesManager.DataFolderZipped)
      {
        const string uri = null;
        parameterDocument.Schemas.Add(uri, systemDevice.Kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
        parameterDocument.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
      }

      // The object containing the parameters for the service call.
      object[] serviceParameters;

      XmlAttribute functionIdAttribute = parameterDocument.SelectSingleNode(_InvokeFunctionArgsFunctionIdAttribute) as XmlAttribute;
      XmlAttribute operationPhaseAttribute = parameterDocument.SelectSingleNode(_InvokeFunctionArgsOperationPhaseAttribute) as XmlAttribute;

      if (functionIdAttribute != null)
      {
        // Unlike GetServiceId, a non-integer functionId is not kept as text: Convert.ToInt32
        // throws FormatException, or OverflowException beyond the int range; for example "12"
        // gives 12.
        int functionId = Convert.ToInt32(functionIdAttribute.Value, CultureInfo.InvariantCulture);
        if (operationPhaseAttribute == null)
        {
          // The array always has two elements, so ExecuteService can index parameters[1] without a
          // bounds check.
          serviceParameters = new object[] { functionId, null };
        }
        else
        {
          serviceParameters = new object[] { functionId, operationPhaseAttribute.Value };
        }
      }
      else
      {
        serviceParameters = null;
      }

      return serviceParameters;
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      int functionId = (int)parameters[0];
      String operationPhase = String.Empty;
      // A null phase from DecodeParameters becomes String.Empty, so the function manager never
      // receives null here.
      if (parameters[1] != null)
      {
        operationPhase = (String)parameters[1];
      }
      string retValue = systemDevice.functionManager.RequestFunctionExecution(functionId, operationPhase);
      return new object[] { retValue };
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      // The string from RequestFunctionExecution is returned as the response as it is.
      return parameters;
    }
  }
}
