/*
 * Produces an XML description of the Modbus TCP channels of a TeSys island and returns it as a
 * string in a one-element result array. DoExecute adds up the input and output ByteCount
 * attributes of each NONE-typed avatar whose parameter brick has both groups. It then writes one
 * input and one output Channel element under the ModbusTCPChannels root, which
 * PrePareXmlWriterForChannelBuilder opens. Each channel's register quantity comes from its total
 * byte count. Without a topology that holds avatars, the result stays an empty string.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace AladdinDeviceServicesV1.ProcessChannels
{
    public class AladdinGetModbusTCPChannels : RENLAVO.SysDev.System.GetModbusTCPChannels
    {

        #region Private Fields

        private readonly DeviceBrick deviceBrick;
        private AvatarTopology avatarTopology;
        /// <summary>
        /// Set to true by Initialize once the topology holds avatars, and never reset.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// The slot id fills the placeholder, so slot 3 gives
        /// ALADDIN#3#DeviceModule.CD.ParameterModel.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        private const string Value = "Value";
        private const string inputIOScanGroupName = "InputParameters";
        private const string outputIOScanGroupName = "OutputParameters";
        #endregion


        #region Constructor

        public AladdinGetModbusTCPChannels(IServiceOwner serviceOwner) : base(serviceOwner)
        {
            deviceBrick = serviceOwner as DeviceBrick;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns false, ending the run, when the topology has no avatars.
        /// </summary>
        public override bool BeforeExecute()
        {
            Initialize();

            return initialized && base.BeforeExecute();
        }

        #endregion


        #region Private Methods

        private void Initialize()
        {
            if (AvatarTopology != null && AvatarTopology.Avatars.Count > 0)
            {
                initialized = true;
            }
        }

        /// <summary>
        /// Ensure that the function is generic (Does not depend on any device implementation) 
        /// in order to ease the generation of Xml channels..
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            // Defaults to an empty string so that callers get string.Empty rather than null when
            // nothing is generated.
            var result = new object[]
            {
                string.Empty
            };

            // Retries initialization in case avatars were added to the topology after
            // BeforeExecute ran.
            if (!initialized)
            {
                Initialize();
            }

            if (!initialized)
            {
                return result;
            }

            XmlWriter channelsDocumentWriter;
            // The writer and its backing StringBuilder come back together, and the root element is
            // already open.
            var channelsStringBuilder = PrePareXmlWriterForChannelBuilder(out channelsDocumentWriter);

            // Byte totals over all read avatars; they set the quantity of the two channels written
            // below.
            ushort totalOfInputByteCounts = 0;
            ushort totalOfOutputByteCounts = 0;


            if (channelsDocumentWriter != null)
            {
                foreach (var avatar in AvatarTopology.Avatars)
                {
                    // Same type filter as the EtherNet/IP channel service: only NONE-typed avatars
                    // are read.
                    if (avatar.Type != AvatarType.NONE)
                    {
                        continue;
                    }

                    string parameterBrickName = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);

                    if (!kernel.ElementsProvider.ContainsElement(parameterBrickName))
                    {
                        continue;
                    }

                    var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickName);

                    // Each nested check silently skips the avatar when its brick, model, either
                    // group or either ByteCount attribute is missing, so that avatar adds nothing
                    // to either total.
                    if (parameterBrick != null)
                    {
                        var parameterModel = parameterBrick.GetModel("DeviceParameters");

                        if (parameterModel != null)
                        {
                            var inputIOScanGroup = parameterModel.GetGroup(inputIOScanGroupName);
                            var outPutIOScanGroup = parameterModel.GetGroup(outputIOScanGroupName);

                            if (inputIOScanGroup != null && outPutIOScanGroup != null)
                            {
                                var inputBCExtendedAttribute = inputIOScanGroup.GetAttribute("ByteCount");
                                var outPutBCExtendedAttribute = outPutIOScanGroup.GetAttribute("ByteCount");

                                if (inputBCExtendedAttribute != null && outPutBCExtendedAttribute != null)
                                {
                                    // Unboxing cast: the attribute value must be a boxed ushort,
                                    // otherwise the cast throws InvalidCastException.
                                    var inputBcCount =
                                        (ushort) (inputBCExtendedAttribute != null
                                            ? inputBCExtendedAttribute.AsObject()
                                            : (ushort) 0);
                                    var outputBcCount =
                                        (ushort) (outPutBCExtendedAttribute != null
                                            ? outPutBCExtendedAttribute.AsObject()
                                            : (ushort) 0);

                                    totalOfInputByteCounts += inputBcCount;
                                    totalOfOutputByteCounts += outputBcCount;
                                }
                            }

                        }
                    }
                }

                // Node id and start address are written verbatim as attributes, and signalType
                // receives the given ioType string as it stands.
                UpdateChannelAttributes(channelsDocumentWriter, "input", totalOfInputByteCounts,
                                    "TESYS_ISLAND_INPUT", "INPUT",
                                    "TeSys island Input", 255, 1100);
                UpdateChannelAttributes(channelsDocumentWriter, "outPut", totalOfOutputByteCounts,
                                    "TESYS_ISLAND_OUTPUT", "OUTPUT",
                                    "TeSys island Output", 255, 1300);

                // WriteEndDocument closes the still-open root element, and Close flushes the
                // writer into the StringBuilder; both must happen before ToString reads the
                // builder.
                channelsDocumentWriter.WriteEndDocument();
                channelsDocumentWriter.Close();
            }

            if (channelsStringBuilder != null)
            {
                result[0] = channelsStringBuilder.ToString();
            }            

            return result;
        }

        

        /// <summary>
        /// Creates an XmlWriter over a new StringBuilder, writes the XML declaration and opens the
        /// root element; the caller must end the document and close the writer.
        /// </summary>
        private StringBuilder PrePareXmlWriterForChannelBuilder(out XmlWriter channelsDocumentWriter)
        {
            var channelsStringBuilder = new StringBuilder();

            var channelsDocumentSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, 
                                                            ConformanceLevel = ConformanceLevel.Auto };

            channelsDocumentWriter = XmlWriter.Create(channelsStringBuilder, channelsDocumentSettings);

            channelsDocumentWriter.WriteStartDocument();

            channelsDocumentWriter.WriteStartElement("ModbusTCPChannels");

            return channelsStringBuilder;
        }
        
        /// <summary>
        /// Writes one complete Channel element with a fixed register kind, fixed data types and the
        /// channel-assignment flag.
        /// </summary>
        private static void UpdateChannelAttributes(XmlWriter channelsDocumentWriter,
            string ioType, ushort byteCount, string channelId, string code, string descriptor,
            ushort nodeId, ushort address)
        {
            // Registers hold two bytes each, so odd counts round up: 5 bytes give 2.5 and then 3,
            // 4 bytes give 2, and 0 bytes give 0.
            var quantity = (int) Math.Round(byteCount / 2.0, MidpointRounding.AwayFromZero);

            channelsDocumentWriter.WriteStartElement("Channel");

            channelsDocumentWriter.WriteAttributeString("id", channelId);

            channelsDocumentWriter.WriteAttributeString("tag", code);

            channelsDocumentWriter.WriteAttributeString("descriptor", descriptor);

            channelsDocumentWriter.WriteAttributeString("signalType", ioType);

            // Invariant culture keeps the numbers free of locale-specific formatting.
            channelsDocumentWriter.WriteAttributeString("nodeId", nodeId.ToString(CultureInfo.InvariantCulture));

            channelsDocumentWriter.WriteAttributeString("address", address.ToString(CultureInfo.InvariantCulture));

            channelsDocumentWriter.WriteAttributeString("modbusDataTypes", "holdingRegister");

            channelsDocumentWriter.WriteAttributeString("quantity", quantity.ToString(CultureInfo.InvariantCulture));

            channelsDocumentWriter.WriteAttributeString("iecDataType", "BYTE");

            channelsDocumentWriter.WriteAttributeString("dataType", "byte");

            channelsDocumentWriter.WriteAttributeString("protectedByChannelAssignment", "1");

            channelsDocumentWriter.WriteEndElement();
        }

        #endregion
        #region Private Properties

        /// <summary>
        /// Fetches the AvatarTopology lazily. If none is registered, it creates one and registers
        /// it under that key, so this property never returns null. Later accesses reuse the cached
        /// instance.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null)
                {
                    if(!kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        avatarTopology = new AvatarTopology();
                        kernel.ElementsProvider.RegisterElement("AvatarTopology", avatarTopology);
                    }
                    else
                    {
                        avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }

                return avatarTopology;
            }
        }

        #endregion     
    }
}
