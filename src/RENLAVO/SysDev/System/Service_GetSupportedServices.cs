/*
 * Answers a GetFunctions request with the function list for one operation phase. DecodeParameters
 * loads the argument XML without external resolution, validates it against GetFunctionsArgs.xsd
 * only when the data folder is not zipped, and extracts the operationPhase attribute.
 * ExecuteService hands that string to the function manager, and EncodeResult returns its buffer
 * unchanged.
 */
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    internal class GetFunctionsListService : InputService
    {
        /// <summary>
        /// The XML schema to use for input validation.
        /// </summary>
        private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\GetFunctionsArgs.xsd";

        /// <summary>
        /// The xpath to the operationPhase attribute of the GetFunctionsArgs root element.
        /// </summary>
        private const string _XpathOperationPhaseSelect = "./GetFunctionsArgs/@operationPhase";

        private SystemDeviceBrick systemDevice;

        public GetFunctionsListService(SystemDeviceBrick serviceOwner)
            : base("GetFunctions", serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            XmlDocument parameterDocument = new XmlDocument();
            parameterDocument.XmlResolver = null;
            string parameterValue = (string)parameters[0];
            parameterDocument.LoadXml(parameterValue);

            // The schema is read from a file path, so validation is skipped when the data folder
            // is zipped; validation failures go to _OnSchemaValidationFailed.
            if (systemDevice != null && !systemDevice.Kernel.FilesManager.DataFolderZipped)
            {
                const string uri = null;
                parameterDocument.Schemas.Add(uri, kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
                parameterDocument.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
            }

            XmlAttribute operationPhaseAttribute = parameterDocument.SelectSingleNode(_XpathOperationPhaseSelect) as XmlAttribute;

            // A missing operationPhase attribute yields null instead of a parameter array.
            object[] returnValue = null;
            if (operationPhaseAttribute != null)
            {
                returnValue = new object[] { operationPhaseAttribute.Value };
            }

            return returnValue;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            // parameters[0] is the operationPhase string extracted by DecodeParameters.
            string retValue = systemDevice.functionManager.GetFunctionsList((string)parameters[0]);
            return new object[] { retValue };
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            // The function manager's string is passed through as the response.
            return parameters;
        }
    }
}
