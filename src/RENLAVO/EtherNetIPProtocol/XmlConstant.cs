/*
 * Holds the string constants the EtherNet/IP request classes use to build and read their XML
 * messages. These are relative paths to XSD schema files, root element names for each request and
 * response, and attribute names. DisconnectRequest, for example, writes an element named by
 * _ROOT_XML_DISCONNECT_REQUEST with communicationReference and timeOut attributes, then looks for
 * _ROOT_XML_DISCONNECT_RESPONSE when it decodes. Because the class is internal, these values can
 * be used only inside this assembly.
 */
namespace RENLAVO.EtherNetIPProtocol
{
    /// <summary>
    /// EthernetIP XML constant definitions.
    /// </summary>
    static internal class XmlConstant
    {
        #region --  PS3 Schema definitions --

        /// <summary>
        /// The schema paths begin with .\ and are therefore relative, so they resolve against the
        /// process's current working directory and not the assembly's location.
        /// </summary>
        public const string _SCHEMA_PATH_TK_ABORT_REQUEST = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPAbortRequest.xsd";
        public const string _SCHEMA_PATH_TK_ABORT_RESPONSE = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPAbortResponse.xsd";
        public const string _SCHEMA_PATH_TK_CONNECT_REQUEST = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPConnectRequest.xsd";
        public const string _SCHEMA_PATH_TK_CONNECT_RESPONSE = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPConnectResponse.xsd";
        public const string _SCHEMA_PATH_TK_DISCONNECT_REQUEST = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPDisconnectRequest.xsd";
        public const string _SCHEMA_PATH_TK_DISCONNECT_RESPONSE = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\EIPDisconnectResponse.xsd";

        
        public const string _SCHEMA_PATH_TK_READ_DEVICE_IDENTIFICATION_REQUEST = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\MBReadDeviceIdentificationRequest.xsd";
        public const string _SCHEMA_PATH_TK_READ_DEVICE_IDENTIFICATION_RESPONSE = @".\data\Schemas\DtmFmk\Interface_DD_TL\DDTechnoInt\Services\External\Comm\6cd80f51-019d-4e60-aeac-b10144943b4b\MBReadDeviceIdentificationResponse.xsd";

        #endregion --  PS3 Schema definitions  --

        #region --  Standard PS3 xml tag names  --

        /// <summary>
        /// Decoders find the response element by name with ReadToFollowing, and XML names are
        /// case-sensitive, so any value changed here must match the incoming XML exactly.
        /// </summary>
        public const string _ROOT_XML_ABORT_REQUEST = "EIPAbortRequest";
        public const string _ROOT_XML_ABORT_RESPONSE = "EIPAbortResponse";
        public const string _ROOT_XML_CONNECT_REQUEST = "EIPConnectRequest";
        public const string _ROOT_XML_CONNECT_RESPONSE = "EIPConnectResponse";
        public const string _ROOT_XML_DISCONNECT_REQUEST = "EIPDisconnectRequest";
        public const string _ROOT_XML_DISCONNECT_RESPONSE = "EIPDisconnectResponse";

        #endregion --  Standard PS3 xml tag names  --

        #region --  Standard PS3 xml attribute names  --

        /// <summary>
        /// These attribute names are shared by all requests, and DisconnectRequest writes
        /// communicationReference on its request and reads it again from the response.
        /// </summary>
        public const string _ATTRIBUTE_XML_COMMUNICATION_REFERENCE = "communicationReference";
        public const string _ATTRIBUTE_XML_EXTENDED_ID = "extendedIdentifier";
        public const string _ATTRIBUTE_XML_COMMUNICATION_ID = "communicationId";
        public const string _ATTRIBUTE_XML_START_ADDRESS = "startAddress";
        public const string _ATTRIBUTE_XML_ADDRESS = "address";
        public const string _ATTRIBUTE_XML_OUTPUT_ADDRESS = "outputAddress";
        /// <summary>
        /// DisconnectRequest writes this attribute as an integer, so a value of 3000 appears as
        /// timeOut="3000".
        /// </summary>
        public const string _ATTRIBUTE_XML_TIMEOUT = "timeOut";
        public const string _ATTRIBUTE_XML_RETRY_NUMBER = "retryNumber";
        public const string _ATTRIBUTE_XML_PRIVATE_REQUEST = "privateRequest";
        public const string _ATTRIBUTE_XML_VALUE = "value";

        #endregion --  Standard PS3 xml attribute names  --
    }
}
