using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;
using Tools.Xml;

namespace RENLAVO.ProtMgr.ModbusTCP
{
    /// <summary>
    /// Closes a connection (MBDisconnectRequest, answered) or aborts it (MBAbortRequest, not answered): its communication
    /// reference; the connection to another unit than the default one is closed leaving the DTM's online state as it is.
    /// </summary>
    internal class ReferenceRequest : SimpleRequestForPhysical
    {
        private readonly ModbusTCPProtocol protocol;
        private readonly string requestElement;
        private readonly string responseElement;

        public ReferenceRequest(string id, string requestElement, string responseElement, IKernel kernel, ModbusTCPProtocol protocolOwner)
            : base(id, kernel, protocolOwner)
        {
            protocol = protocolOwner;
            this.requestElement = requestElement;
            this.responseElement = responseElement;
        }

        /// <param name="arguments">Communication reference, time out, whether it is the default unit's</param>
        public override string EncodeInPS3Format(object[] arguments)
        {
            string communicationReference = (string)arguments[0];
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, requestElement, null, new KeyValuePair<string, string>[0]);
            xmlWriter.WriteAttributeString("communicationReference", communicationReference);
            xmlWriter.WriteAttributeString("timeOut", ModbusTCPProtocol.TimeOut.ToString(CultureInfo.InvariantCulture));
            if (arguments.Length > 2 && Equals(arguments[2], false))
            {
                xmlWriter.WriteAttributeString("NotifyStateChange", "false");
            }
            Writing.CloseBuffer(xmlWriter);
            protocol.SetCommunicationReference(communicationReference, false);
            return result.ToString();
        }

        /// <returns>The communication reference</returns>
        public override object[] DecodePS3Format(string response)
        {
            if (responseElement == null)
            {
                return null;
            }
            XmlReader xmlReader = Reading.CreateXmlReader(response, true, true, true, new string[0]);
            xmlReader.ReadToFollowing(responseElement);
            return new object[] { xmlReader.GetAttribute("communicationReference") };
        }
    }
}
