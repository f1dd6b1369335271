/*
 * Loads an XML string passed as the first argument and, when its root element is named "Data",
 * decodes the root's inner text from Base64 and forwards the bytes to the owning device's
 * "SetDataFromImport" service. The result comes back as a one-element array holding the success
 * flag.
 */
using System;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Xml;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
    [DefaultServiceAttribute(true)]
    public class ImportGraphicalTerminalData : SynchronousService
    {
        public const string _ServiceId = "ImportGraphicalTerminalData";

        private readonly SystemDeviceBrick systemDevice;

        public ImportGraphicalTerminalData(SystemDeviceBrick serviceOwner)
            : base(_ServiceId, serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            // Starts true, so a document whose root is not "Data" reports success without anything
            // being forwarded.
            bool isSuccess = true;

            byte[] dataImport = null;

            string data = (string)arguments[0];

            XmlDocument dataDocument = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching external resources the document
            // refers to.
            dataDocument.XmlResolver = null;

            // Malformed XML makes LoadXml throw, and nothing here catches it.
            dataDocument.LoadXml(data);

            if (dataDocument.DocumentElement != null && dataDocument.DocumentElement.Name == "Data") 
            {
                dataImport = Convert.FromBase64String((dataDocument.DocumentElement.InnerText));
            }

            if (dataImport != null)
            {
                // The device service's first returned element must be a bool, or the cast throws.
                isSuccess = (bool)systemDevice.ExecuteSynchronousDeviceService(
                    "SetDataFromImport", 
                    dataImport)[0];
            }

            return new object[] {isSuccess};
        }
    }
}
