using System.Collections.Generic;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;
using Tools.Xml;

namespace RENLAVO.EtherNetIPProtocol.Requests
{
    /// <summary>
    /// Implementation of a request to abort an EthernetIP connection
    /// </summary>
    internal class AbortRequest : SimpleRequestForPhysical
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="kernel">The instance of the kernel.</param>
        /// <param name="protocolOwner">The owner of the <see cref="Protocol"/>.</param>
        public AbortRequest(IKernel kernel, Protocol protocolOwner)
            : base(REQUEST_ID, kernel, protocolOwner)
        {
            _protocol = (EtherNetIPProtocol)protocolOwner; 
        }

        /// <summary>
        /// Encodes the PS3 format.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public override string EncodeInPS3Format(object[] arguments)
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, XmlConstant._ROOT_XML_ABORT_REQUEST, null, new KeyValuePair<string, string>[0]);

            string reference = Utilities.ConvertIntoString(arguments[0]);
            xmlWriter.WriteAttributeString(XmlConstant._ATTRIBUTE_XML_COMMUNICATION_REFERENCE, reference);

            Writing.CloseBuffer(xmlWriter);

            _protocol.RemoveCommunicationReference(reference);

            return result.ToString();
        }

        /// <summary>
        /// Decodes the PS3 format.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public override object[] DecodePS3Format(string response)
        {
            return null;
        }

        #region private members

        private const string REQUEST_ID = "EIP_ABORT";
        private readonly EtherNetIPProtocol _protocol;

        #endregion
    }
}
