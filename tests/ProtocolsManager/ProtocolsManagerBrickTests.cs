using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using ProductDatabaseAccess;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.ProtMgr.ModbusSL;
using RENLAVO.ProtMgr.ModbusTCP;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.ProtocolsManager
{
    /// <summary>
    /// The protocols manager brick in a kernel installed for a test application, with the EtherNet/IP protocol (021) chained
    /// from the product database. Its ComRequests go, as the frame would carry them, to a device listening on 127.0.0.1.
    /// </summary>
    public sealed class ProtocolsManagerBrickTests : IDisposable
    {
        /// <summary>
        /// Registry path under LocalMachine where the application's key is created; writing that
        /// hive needs the matching rights.
        /// </summary>
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";
        /// <summary>
        /// Protocol id used both in the chain and in the configuration key of the database.
        /// </summary>
        private const string EtherNetIpId = "6cd80f51-019d-4e60-aeac-b10144943b4b";
        /// <summary>
        /// Unique per instance, and xUnit creates one instance per test, so the registry key,
        /// database keys and folder of each test stay apart.
        /// </summary>
        private readonly string appId = "ProtMgrTest" + Guid.NewGuid().ToString("N");
        private readonly string binFolder;
        private readonly string ps3dbFile = Path.GetTempFileName();
        /// <summary>
        /// Created before the kernel, because it is passed to Initialize as the technological
        /// layer.
        /// </summary>
        private readonly Device device = new Device();
        private readonly IArchiLayer kernel;
        private readonly ProtocolsManagerPort port;

        public ProtocolsManagerBrickTests()
        {
            // The application's Bin folder is made a child of the test output folder, so "../" in
            // the brick configuration leads back to the product assembly there.
            string testBin = Path.GetDirectoryName(typeof(ProtocolsManagerBrickTests).Assembly.Location);
            binFolder = Path.Combine(testBin, appId);
            Directory.CreateDirectory(Path.Combine(binFolder, "Module"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", binFolder);
                key.SetValue("Data", binFolder);
            }
            // The product database names the chain and the address of the device: this machine.
            string root = @"Components\Dtms\" + appId + @"\Protocols\";
            File.WriteAllText(ps3dbFile,
                root + "Chains=<Chains><Chain><Protocol id='" + EtherNetIpId + "'/></Chain></Chains>\n" +
                root + @"Configuration\" + EtherNetIpId + @"\defaultExtendedId=127.0.0.1" + "\n" +
                root + @"Configuration\" + ModbusTCPProtocol.ModbusTCPId + @"\defaultIpAddress=127.0.0.1" + "\n");
            new ProductDataBaseAccess().AddPropertiesFromFile(ps3dbFile);

            // Names the domain TestDomain and its Module; together with the brick id they make the
            // element path "TestDomain#Module#ProtocolsManager" used below.
            Write("kernel.config",
                "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='Module' module.config='Module/module.config'/></Modules></StaticTopology>");
            Write("kernel.context",
                "<Context name='TestDomain'><ModuleContext moduleId='Module'>" +
                "<BrickContext brickId='ProtocolsManager'><ProtocolsManager/></BrickContext></ModuleContext></Context>");
            Write("Module/module.config",
                "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                "<Brick id='ProtocolsManager' brick.config='protocolsmanager.config'/></Bricks></ModuleDefinition>");
            // The protocols are in the product's own assembly, beside which the test application's Bin folder stands.
            Write("Module/protocolsmanager.config",
                "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + typeof(ProtocolsManagerBrick).FullName + "' assemblyPath='../" +
                Path.GetFileName(typeof(ProtocolsManagerBrick).Assembly.Location) + "'/><LoadProtocolFolder folder='..'/></BrickDefinition>");
            // Four levels up from the test output reaches the source tree; the schemas go under
            // the Bin folder, which is also registered as Data.
            CopySchemas(Path.Combine(testBin, "../../../../src/ArchitectureLayer/data/Schemas"));
            CopySchemas(Path.Combine(testBin, "../../../../src/RENLAVO/ProtMgr/data/Schemas"));

            kernel = new Kernel();
            // On failure, the message joins the errors the kernel reported through
            // Device.NotifyError.
            Assert.True(kernel.Initialize(device, new RecordingTechnoLayer(), appId, new FilesManager(appId)), string.Join(Environment.NewLine, device.Errors));
            // Cast through object because the element's static type is not ProtocolsManagerBrick;
            // the port is then read from the brick's protocolsManagerPort field.
            port = ((ProtocolsManagerBrick)(object)((IKernel)kernel).ElementsProvider.GetElement("TestDomain#Module#ProtocolsManager")).protocolsManagerPort;
        }

        private void Write(string relativePath, string content)
        {
            File.WriteAllText(Path.Combine(binFolder, relativePath), content);
        }

        private void CopySchemas(string shippedSchemas)
        {
            foreach (string schema in Directory.GetFiles(shippedSchemas, "*.xsd", SearchOption.AllDirectories))
            {
                // Strips the source root and its separator, so each schema keeps its path relative
                // to the root below data/Schemas.
                string target = Path.Combine(binFolder, "data/Schemas", schema.Substring(shippedSchemas.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // File.Copy without overwrite throws on an existing target, so the two schema
                // roots must not share a relative path.
                File.Copy(schema, target);
            }
        }

        public void Dispose()
        {
            // The kernel is released before the device stops, so anything it sends while releasing
            // still finds the listener.
            kernel.PrepareToRelease();
            device.Dispose();
            new ProductDataBaseAccess().RemovePropertiesFromFile(ps3dbFile);
            File.Delete(ps3dbFile);
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(binFolder, true);
        }

        [Fact]
        public void AFrameSentThroughEtherNetIpComesBackFromTheDevice()
        {
            // Only the chain from the database is known at this point.
            Assert.Equal(new[] { EtherNetIpId }, port.GetPhysicalProtocolsList().ToArray());
            Assert.True(port.SetWorkingPhysicalProtocol(EtherNetIpId));

            object[] connection = port.Connect(port.GetUserConnectionInfoAsObjects());
            Assert.Equal(new object[] { "7" }, connection);
            // Device reverses the frame byte by byte: 03 00 10 comes back as 10 00 03.
            object[] answer = port.ExecutePhysicalRequest("EIP_DataExchange", connection[0], new byte[] { 0x03, 0x00, 0x10 }, 1000);

            Assert.Equal(new byte[] { 0x10, 0x00, 0x03 }, (byte[])answer[0]);
            // The last ComRequest carried the reference returned by Connect.
            Assert.Contains("communicationReference=\"7\"", device.Requests.Last());
        }

        [Fact]
        public void OverModbusTcpAReadAtADevicesUnitGoesOutWithThatUnit()
        {
            // Adds a second chain, Modbus SL over Modbus TCP, beside the EtherNet/IP chain from
            // the database.
            port.AddProtocolChains("<Chains><Chain><Protocol id='" + ModbusSLProtocol.ModbusSLId + "'/><Protocol id='" + ModbusTCPProtocol.ModbusTCPId + "'/></Chain></Chains>");
            Assert.True(port.SetWorkingPhysicalProtocol(ModbusTCPProtocol.ModbusTCPId));
            // The address comes from the Modbus TCP defaultIpAddress property written in the
            // constructor.
            object[] address = port.GetUserConnectionInfoAsObjects();

            // As 007 CommunicationProvider connects a unit: address, port, unit, time out, whether it is the default unit (the drive's).
            object[] drive = port.Connect(address[0], address[1], (byte)255, 20000, true);
            // Each Connect is a new MBConnectRequest, so the drive gets reference 1 and this unit
            // reference 2 from Device.
            object[] device = port.Connect(address[0], address[1], (byte)100, 20000, false);
            // Device answers every read with register value 0001, so the answers differ only in
            // their reference.
            Assert.Equal(new object[] { device[0], "0001" }, port.ExecuteCommunicationService("READ_PARAMETER", device[0], (ushort)3201, 1, 20000));
            Assert.Equal(new object[] { drive[0], "0001" }, port.ExecuteCommunicationService("READ_PARAMETER", drive[0], (ushort)3201, 1, 20000));

            // One unit is recorded per frame in sending order: 100 for the first read, 255 for the
            // second.
            Assert.Equal(new byte[] { 100, 255 }, this.device.Units);
        }

        [Fact]
        public void NoRequestGoesOutBeforeAConnection()
        {
            // A working protocol is set, but Connect is never called.
            port.SetWorkingPhysicalProtocol(EtherNetIpId);

            // With no connection, the request returns null and nothing reaches the device.
            Assert.Null(port.ExecutePhysicalRequest("EIP_DataExchange", "7", new byte[] { 1 }, 1000));
            Assert.Empty(device.Requests);
        }

        [Fact]
        public void AnErrorAnsweredByTheDeviceIsKeptAsTheLastError()
        {
            port.SetWorkingPhysicalProtocol(EtherNetIpId);

            Assert.Null(port.Connect("10.0.0.9", 1000));
            Assert.Equal("unknownDevice", port.GetLastErrorCode());
            Assert.Contains("no device at 10.0.0.9", port.GetLastError());
        }

        /// <summary>
        /// The frame's part (ComRequest to the device, over TCP to 127.0.0.1) and an EtherNet/IP device listening there:
        /// it opens connections to its own address and answers a data exchange with the frame reversed. A Modbus TCP request
        /// is framed by the technological kernel's convertor (064), the unit of each frame kept, and answered with register 1.
        /// </summary>
        private sealed class Device : ITechnoLayer, IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which ExecuteExternalService reads back
            /// from LocalEndpoint.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread thread;
            /// <summary>
            /// Arguments of each ComRequest, in the order the kernel sent them.
            /// </summary>
            public readonly System.Collections.Generic.List<string> Requests = new System.Collections.Generic.List<string>();
            public readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
            public readonly System.Collections.Generic.List<byte> Units = new System.Collections.Generic.List<byte>();
            /// <summary>
            /// ModbusTCPConvertor is created by reflection, with a non-public constructor allowed,
            /// from the assembly of ProductDtm.
            /// </summary>
            private readonly object convertor = Activator.CreateInstance(typeof(ProductDtm).Assembly.GetType("TechnologicalKernel.Communication.Protocols.ModbusTCPConvertor", true),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { null, null, "DTM1", null }, null);
            /// <summary>
            /// Incremented before use on each MBConnectRequest, so the first connection gets "1",
            /// the second "2".
            /// </summary>
            private int lastReference;

            public Device()
            {
                listener.Start();
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            /// <summary>
            /// Serves one request per TCP connection: it reads one line, writes one answer line,
            /// then closes.
            /// </summary>
            private void Serve()
            {
                // Stopping the listener ends the loop through one of the two exceptions caught
                // below.
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        using (StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)))
                        {
                            // Line breaks are stripped because one line is one message on this
                            // link.
                            writer.WriteLine(Answer(reader.ReadLine()).Replace("\r", "").Replace("\n", ""));
                            writer.Flush();
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                    // The listener stopped (Dispose) between two connections.
                }
            }

            /// <summary>
            /// Calls the convertor's public method of that name with an XmlReader over the string
            /// and returns its string result.
            /// </summary>
            private string Translate(string method, string xml)
            {
                return (string)convertor.GetType().GetMethod(method).Invoke(convertor, new object[] { XmlReader.Create(new StringReader(xml)) });
            }

            /// <summary>
            /// Wraps the body in the FDT root that declares the fdt: prefix the bodies below use.
            /// </summary>
            private static string Fdt(string body)
            {
                return "<FDT xmlns=\"x-schema:FDTModbusTCPCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + body + "</FDT>";
            }

            /// <summary>
            /// Chooses the answer from the request's root element name.
            /// </summary>
            private string Answer(string request)
            {
                XmlElement element = ReadElement(request);
                switch (element.Name)
                {
                    case "EIPConnectRequest":
                        string address = element.GetAttribute("extendedIdentifier");
                        return address == "127.0.0.1"
                            ? "<EIPConnectResponse communicationReference=\"7\"/>"
                            : "<ComError errorType=\"unknownDevice\" description=\"no device at " + address + "\"/>";
                    case "EIPDataExchangeRequest":
                        string frame = element.GetAttribute("byteArray");
                        // Worked: "030010" splits into the pairs 03, 00, 10; taking indices 2, 1,
                        // 0 gives "100003".
                        string reversed = string.Concat(Enumerable.Range(0, frame.Length / 2).Reverse().Select(i => frame.Substring(2 * i, 2)));
                        return "<EIPDataExchangeResponse byteArray=\"" + reversed + "\"/>";
                    case "MBConnectRequest":
                        // The result is unused; a request the convertor can't read makes the call
                        // throw.
                        Translate("ToFdtConnectionRequest", request);
                        return Translate("ToPs3ConnectionResponse", Fdt("<ConnectResponse communicationReference=\"" + ++lastReference + "\"/>"));
                    case "MBPrivateRequest":
                        // The request is converted to FDT, and the byteArray of its
                        // CommunicationData is the Modbus TCP frame in hex.
                        string modbusFrame = ReadElement(Translate("ToFdtTransactionRequest", request)).GetElementsByTagName("fdt:CommunicationData")[0].Attributes["byteArray"].Value;
                        // Hex characters 12 and 13 are frame byte 6, the MBAP unit identifier
                        // after transaction (0-1), protocol (2-3) and length (4-5).
                        Units.Add(byte.Parse(modbusFrame.Substring(12, 2), System.Globalization.NumberStyles.HexNumber));
                        // Reply frame: transaction and protocol ids copied, length 0005 (unit plus
                        // four PDU bytes), the same unit, then 03 02 00 01, a read of byte count 2
                        // with value 0001.
                        return Translate("ToPs3TransactionResponse", Fdt("<TransactionResponse communicationReference=\"" + element.GetAttribute("communicationReference") +
                            "\"><fdt:CommunicationData byteArray=\"" + modbusFrame.Substring(0, 8) + "0005" + modbusFrame.Substring(12, 2) + "03020001\"/></TransactionResponse>"));
                    case "MBDisconnectRequest":
                        return "<MBDisconnectResponse communicationReference=\"" + element.GetAttribute("communicationReference") + "\"/>";
                    default:
                        // Any other request is answered with an error.
                        return "<ComError errorType=\"unknownRequest\"/>";
                }
            }

            private static XmlElement ReadElement(string xml)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);
                return document.DocumentElement;
            }

            /// <summary>
            /// Each ComRequest opens a new loopback connection, sends one line and returns the one
            /// line the Serve thread writes back; any other service id fails the test.
            /// </summary>
            public string ExecuteExternalService(string serviceId, string arguments)
            {
                Assert.Equal("ComRequest", serviceId);
                Requests.Add(arguments);
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                    StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
                    writer.WriteLine(arguments.Replace("\r", "").Replace("\n", ""));
                    writer.Flush();
                    // ReadLine returns null if the connection closes without an answer line.
                    return new StreamReader(client.GetStream(), Encoding.UTF8).ReadLine();
                }
            }

            public object[] ExecuteExternalService(string serviceId, object[] arguments) { return null; }
            /// <summary>
            /// Collected so the kernel's initialization errors can be shown in the constructor's
            /// assertion.
            /// </summary>
            public void NotifyError(ErrorLevel errorLevel, string errorMessage) { Errors.Add(errorMessage); }
            public void OnEvent(string eventId, string eventsArgs) { }

            /// <summary>
            /// Stopping the listener ends Serve; Join waits up to a second, and since the thread is
            /// a background thread it never keeps the process alive.
            /// </summary>
            public void Dispose()
            {
                listener.Stop();
                thread.Join(1000);
            }
        }
    }
}
