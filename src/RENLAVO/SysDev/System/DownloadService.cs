/*
 * Starts an asynchronous download on the system device and reports that it was launched.
 * DecodeParameters reads the invokeId from the XML request, and ExecuteService passes it to
 * "DownloadServiceAsync" after clearing the protocol timeout flag and locking the protocol.
 * EncodeResult wraps the started flag in a DownloadRet element. The protocol lock is held until
 * the asynchronous service calls back NotifyAsynchronousServiceExecutionFinished.
 */
using System.Xml;
using RENLAVO.FM;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(false)]
    class DownloadService : InputService, IAsynchronousServiceLauncher
    {
        private readonly SystemDeviceBrick systemDevice;
        private string invokeId;

        public DownloadService(SystemDeviceBrick serviceOwner)
            : base("Download", serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        /// <summary>
        /// Expects parameters[0] to be an XML string containing a DownloadArgs element. Its
        /// invokeId attribute is kept in a field for ExecuteService, and no decoded parameters are
        /// returned.
        /// </summary>
        protected override object[] DecodeParameters(object[] parameters)
        {
            XmlReader reader = Tools.Xml.Reading.CreateXmlReader((string)parameters[0], false, false, false);
            Tools.Xml.Reading.ReadToMandatoryElement(reader, "DownloadArgs");
            invokeId = reader.GetAttribute("invokeId");

            return new object[] { };
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            var isStarted = false;

            systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
            systemDevice.ProtocolManager.SetTimeoutFlag(false);

            isStarted = true;
            // The lock is taken before launching the asynchronous service and released only by
            // NotifyAsynchronousServiceExecutionFinished.
            systemDevice.protocolsManager.LockProtocol();
            systemDevice.ExecuteAsynchronousDeviceService("DownloadServiceAsync", this, invokeId);                  

            return new object[] { isStarted };
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            // Produces for example <DownloadRet started="True"/>, since bool.ToString yields
            // "True" or "False".
            var ret = (bool)parameters[0];

            global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
            global::System.Xml.XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, builder);
            Tools.Xml.Writing.StartBuffer(writer, "DownloadRet");
            writer.WriteAttributeString("started", ret.ToString());
            Tools.Xml.Writing.CloseBuffer(writer);

            return new object[] { builder.ToString() };
        }

        #region IAsynchronousServiceLauncher Members

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
            systemDevice.protocolsManager.ReleaseProtocolLock();
        }
    }

    #endregion IAsynchronousServiceLauncher Members
}
