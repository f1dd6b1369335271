/*
 * Handles the EtherNet/IP disconnect request in two forms. The native path takes a connection id
 * from the first argument, removes that communication reference from the owning protocol, tells
 * the protocol it has disconnected, and produces no bytes. The XML path writes a disconnect
 * request element carrying the reference and a timeout. Decoding reads the reference back from the
 * response element and also removes it from the protocol. Both paths call into the protocol object
 * captured at construction.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;
using Tools.Xml;

namespace RENLAVO.EtherNetIPProtocol.Requests
{
    /// <summary>
    /// Implementation of EthernetIP Disconnect request
    /// </summary>
    public class DisconnectRequest : SimpleRequestForPhysical
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="kernel">The instance of the kernel.</param>
        /// <param name="protocolOwner">The owner of the <see cref="Protocol"/>.</param>
        public DisconnectRequest(IKernel kernel, Protocol protocolOwner)
            : base(REQUEST_ID, kernel, protocolOwner)
        {
            // The 'as' cast gives null when the owner is not an EtherNetIPProtocol, and every
            // later call through _protocol would then throw NullReferenceException.
            _protocol = protocolOwner as EtherNetIPProtocol;
        }

        /// <summary>
        /// Encodes in native format.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public override byte[] EncodeInNativeFormat(params object[] arguments)
        {
            _currentConnectionId = Utilities.ConvertIntoString(arguments[0]);

            // The reference is removed before the disconnect notification, so it is already gone
            // when the protocol handles that event.
            _protocol.RemoveCommunicationReference(_currentConnectionId);

            _protocol.OnDisconnectedWhenEncapsulated();

            // Returning null means no bytes are sent, because the disconnect is carried out
            // entirely by the two protocol calls above.
            return null;
        }

        /// <summary>
        /// Encodes in PS3 format.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public override string EncodeInPS3Format(object[] arguments)
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, XmlConstant._ROOT_XML_DISCONNECT_REQUEST, null,
                                new KeyValuePair<string, string>[0]);

            // arguments[0] is the communication reference and arguments[1] the timeout, so fewer
            // than two arguments throws IndexOutOfRangeException.
            string communicationReference = Utilities.ConvertIntoString(arguments[0]);

            xmlWriter.WriteAttributeString(XmlConstant._ATTRIBUTE_XML_COMMUNICATION_REFERENCE, communicationReference);

            int timeOut = Utilities.ConvertIntoInt(arguments[1]);

            // WriteValue formats the integer itself, so a timeout of 5000 is written as
            // timeOut="5000".
            xmlWriter.WriteStartAttribute(XmlConstant._ATTRIBUTE_XML_TIMEOUT);
            xmlWriter.WriteValue(timeOut);
            xmlWriter.WriteEndAttribute();

            Writing.CloseBuffer(xmlWriter);

            return result.ToString();
        }

        /// <summary>
        /// Decodes from PS3 format.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public override object[] DecodePS3Format(string response)
        {
            // A null or empty response decodes to null and leaves the protocol's references
            // untouched.
            if ((string.IsNullOrEmpty(response)))
            {
                return null;
            }

            XmlReader xmlReader = Reading.CreateXmlReader(response, true, true, true, new string[0]);
            xmlReader.ReadToFollowing(XmlConstant._ROOT_XML_DISCONNECT_RESPONSE);

            string communicationReference = xmlReader.GetAttribute(XmlConstant._ATTRIBUTE_XML_COMMUNICATION_REFERENCE);

            object[] args = new object[1];
            args[0] = communicationReference;

            xmlReader.Close();

            // Decoding a response removes the reference just as the native encode path does, so
            // the protocol drops it in both directions.
            _protocol.RemoveCommunicationReference(communicationReference);

            return args;
        }

        #region private members

        private const string REQUEST_ID = "EIP_DISCONNECT";
        private readonly EtherNetIPProtocol _protocol;
        /// <summary>
        /// Holds the connection id from the most recent native encode.
        /// </summary>
        private string _currentConnectionId;

        #endregion
    }
}
