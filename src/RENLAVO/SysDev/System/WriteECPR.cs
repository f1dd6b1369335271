/*
 * Export takes an XML request string, picks out its formatId, and runs the matching synchronous
 * device export. It then wraps that export's result in an ExportRet XML element. DecodeParameters
 * places the formatId at index 0, which ExecuteService reads. EncodeResult expects a status at
 * index 0 and the data at index 1, with an optional format name at index 2.
 */
using System;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    internal class Export : InputService
    {
        private readonly SystemDeviceBrick systemDevice;

        public Export(SystemDeviceBrick serviceOwner)
            : base("Export", serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            object[] retval;

            // Only a single-parameter call is decoded; any other count yields null instead of an
            // array.
            if (parameters.Length == 1)
            {
                retval = new object[1];
                
                var de = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // request.
                de.XmlResolver = null;
                de.LoadXml((string)parameters[0]);
                // For example, <Export formatId="Loader"/> yields "Loader". A root without
                // formatId makes the indexer return null, and .Value then throws.
                var formatId = de.DocumentElement.Attributes["formatId"].Value;
                retval[0] = formatId;
            }
            else
            {
                retval = null;
            }

            return retval;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            object[] result = null;

            var formatId = parameters[0].ToString();
            // Only "Loader" and "GraphicalTerminal" map to device services; any other id leaves
            // the result null.
            switch (formatId)
            {
                case "Loader":
                    result = this.systemDevice.ExecuteSynchronousDeviceService("ExportLoaderData");
                    break;
                case "GraphicalTerminal":
                    result = this.systemDevice.ExecuteSynchronousDeviceService("ExportGraphicalTerminalData");
                    break;
            }
                        
            return result;
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            object[] retval = new object[1];

            string successStr;
            string data;
            // The payload is Base64-encoded only when there are exactly three items, the second is
            // a byte array and the third is "GraphicalTerminal". Otherwise the second item's
            // ToString is written.
            if (parameters != null && 
                parameters.Length == 3 &&    
                parameters[1] is byte[] && 
                "GraphicalTerminal".Equals(parameters[2]))
            {
                successStr = parameters[0].ToString();
                data = Convert.ToBase64String((byte[])parameters[1]);
            }
            else
            {
                // This branch needs at least two items; a null array throws here.
                successStr = parameters[0].ToString();
                data = parameters[1].ToString();
            }

            StringBuilder builder = new StringBuilder();
            XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, builder);

            Tools.Xml.Writing.StartBuffer(writer, "ExportRet");
            writer.WriteAttributeString("success", successStr);
            // WriteRaw inserts the data unescaped. Base64 text holds only letters, digits, +, /
            // and =, so it needs no escaping.
            writer.WriteRaw(data);

            Tools.Xml.Writing.CloseBuffer(writer);
            retval[0] = builder.ToString();
            return retval;
        }
    }
}
