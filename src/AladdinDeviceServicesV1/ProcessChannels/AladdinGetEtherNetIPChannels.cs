/*
 * Builds the EtherNet/IP process-channel description for a TeSys island from the avatar topology
 * and returns it as the single element of the result array. DoExecute creates a cyclic Class1
 * current connection and two possible connections. It then walks the topology's avatars, reading
 * each one's input and output ByteCount from its parameter brick. For each avatar it calls
 * ProcessChannelParameters, which adds one byte-typed assembly member per direction through
 * UpdateChannelAttributes. The four position and size fields are running totals shared by those
 * calls, so they are reset in BeforeExecute, at the start of the loop in DoExecute and in
 * EndExecute. The bit totals they reach become the connection sizes in bytes.
 */
using System;
using ArchitectureLayer;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Services;
using DtmCommonShared;
using DtmCommonShared.Common;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using Tools.EIP;

namespace AladdinDeviceServicesV1.ProcessChannels
{
    public class AladdinGetEtherNetIPChannels : SynchronousService
    {

        #region Private Fields

        /// <summary>
        /// Next free bit offset in the input (target-to-originator) assembly; each input member
        /// starts here and then advances it by its own bit length.
        /// </summary>
        private int inputMemberPosition;
        /// <summary>
        /// Running total of input bits over all processed avatars; DoExecute divides it by 8 to get
        /// the target-to-originator size in bytes.
        /// </summary>
        private int inputsChannelsSize;
        /// <summary>
        /// Next free bit offset in the output (originator-to-target) assembly, advanced the same
        /// way as the input one.
        /// </summary>
        private int outputMemberPosition;
        /// <summary>
        /// Running total of output bits; divided by 8 to get the originator-to-target size in
        /// bytes.
        /// </summary>
        private int outputChannelsSize;
        /// <summary>
        /// Cached topology, filled lazily by the AvatarTopology property.
        /// </summary>
        private AvatarTopology avatarTopology;
        /// <summary>
        /// Set to true once a topology with at least one avatar has been seen; nothing sets it back
        /// to false.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Suffixes appended to the per-avatar prefix, giving member ids such as Avatar_2_Input_0.
        /// </summary>
        private const string InputId = "Input_0";
        private const string OutputId = "Output_0";
        private const string SERVICE_ID = "GetEtherNetIPChannels";
        private const string OUTPUT_CHANNEL_NAME = "TeSys_island_OUTPUT_CHANNEL";
        private const string OUTPUT_CHANNEL_ID = "TeSys_island_OUTPUT_Channel";
        private const string OUTPUT_CHANNEL_TAG = "TeSys_island_OUTPUT_CHANNEL_TAG";
        private const string INPUT_CHANNEL_NAME = "TeSys_island_INPUT_CHANNEL";
        private const string INPUT_CHANNEL_ID = "TeSys_island_INPUT_Channel";
        private const string INPUT_CHANNEL_TAG = "TeSys_island_INPUT_CHANNEL_TAG";
        /// <summary>
        /// The slot id fills the placeholder, so slot 3 gives
        /// ALADDIN#3#DeviceModule.CD.ParameterModel.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        private const string inputIOScanGroupName = "InputParameters";
        private const string outputIOScanGroupName = "OutputParameters";
        /// <summary>
        /// Passed unchanged into every ChannelInfo this service builds.
        /// </summary>
        private const int serviceCode = 14;

        /// <summary>
        /// Chooses which counter pair and which id suffix a member uses.
        /// </summary>
        private enum IOType
        {
            Input = 0,
            OutPut = 1
        }

        #endregion


        #region Constructor

        public AladdinGetEtherNetIPChannels(IServiceOwner serviceOwner) : base(SERVICE_ID, serviceOwner)
        {
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Clears the layout counters so offsets start at bit 0 rather than continuing from an
        /// earlier run; returns false, ending the run, when no topology with avatars is available.
        /// </summary>
        public override bool BeforeExecute()
        {
            Initialize();
            inputMemberPosition = 0;
            inputsChannelsSize = 0;
            outputMemberPosition = 0;
            outputChannelsSize = 0;

            return initialized && base.BeforeExecute();
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Returns a one-element array that holds null when no topology with avatars is found, and
        /// the filled EtherNetProcessChannelInfo otherwise.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            var result = new object[1];

            // Retries initialization in case the topology was registered after BeforeExecute ran.
            if (!initialized)
            {
                Initialize();
            }

            if (!initialized)
            {
                return result;
            }

            const string ePath = "34040000000000000000200424662C642C65";

            const string connectionName = "Input/Output connection";
            const string connectionId = "TeSys_island_EIP_1";

            var etherNetProcessChannelInfo = new EtherNetProcessChannelInfo();

            // Cyclic Class1 trigger settings used by both the current connection and the EIP_2
            // possible connection.
            var triggerAndTransportRx = new TriggerAndTransport
            {
                ClassType = ClassType.MsgEip,
                Server = false,
                TransportType = TransportType.Class1,
                TriggerApplication = false,
                TriggerChangeOfState = false,
                TriggerCyclic = true
            };

            // Originator-to-target (output) side; output members are added to it in the loop and
            // its size is set afterwards.
            var o2TProcessChannel = new Parameters
            {
                connectionTypePoint2Point = true,
                fixedSizeSupported = true,
                priorityScheduled = true,
                realTimeTransferFormat = 0,
                rpi = 100
            };

            // Target-to-originator (input) side; unlike the output side it also allows multicast,
            // and it uses a different transfer format.
            var t2OProcessChannel = new Parameters
            {
                connectionTypeMulticast = true,
                connectionTypePoint2Point = true,
                fixedSizeSupported = true,
                priorityScheduled = true,
                realTimeTransferFormat = 2,
                rpi = 100
            };

            var currentCIPConnection = new CIPConnection(triggerAndTransportRx)
            {
                ConnectionNameString = connectionName,
                NodeId = connectionId,
                ePath = ePath
            };

            // The same o2T and t2O objects are assigned here and again to the EIP_2 possible
            // connection further down.
            etherNetProcessChannelInfo.AddCurrentConnection(currentCIPConnection);
            currentCIPConnection.Originator2TargetParameters = o2TProcessChannel;
            currentCIPConnection.Target2OriginatorParameters = t2OProcessChannel;

            // Reset again so the layout starts at bit 0 even when DoExecute runs without a
            // preceding BeforeExecute.
            inputMemberPosition = 0;
            inputsChannelsSize = 0;
            outputMemberPosition = 0;
            outputChannelsSize = 0;

            foreach (var avatar in AvatarTopology.Avatars)
            {
                // The topology's avatars (005) carry no type (NONE), as 007 and 016 read the same groups of them.
                if (avatar.Type != AvatarType.NONE)
                {
                    continue;
                }

                string parameterBrickName = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);

                // An avatar that lacks a parameter brick, either group or either ByteCount
                // attribute is skipped and adds nothing to either assembly.
                if (!kernel.ElementsProvider.ContainsElement(parameterBrickName))
                {
                    continue;
                }

                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickName);

                var parameterModel = parameterBrick?.GetModel("DeviceParameters");

                var inputIOScanGroup = parameterModel?.GetGroup(inputIOScanGroupName);

                var outPutIOScanGroup = parameterModel?.GetGroup(outputIOScanGroupName);

                if (inputIOScanGroup == null || outPutIOScanGroup == null)
                {
                    continue;
                }

                var inputBCExtendedAttribute = inputIOScanGroup.GetAttribute("ByteCount");

                var outPutBCExtendedAttribute = outPutIOScanGroup.GetAttribute("ByteCount");

                if(inputBCExtendedAttribute == null || outPutBCExtendedAttribute == null)
                {
                    continue;
                }

                // Unboxing cast: each attribute value must be a boxed ushort, otherwise the cast
                // throws InvalidCastException.
                var inputBcCount = (ushort) inputBCExtendedAttribute.AsObject();
                var outputBcCount = (ushort) outPutBCExtendedAttribute.AsObject();

                // Inputs go to the target-to-originator side and outputs to the
                // originator-to-target side, both under the Avatar_{Position}_ prefix; position 2
                // gives Avatar_2_Input_0 and Avatar_2_Output_0.
                ProcessChannelParameters(etherNetProcessChannelInfo,
                                        t2OProcessChannel,
                                        IOType.Input,
                                        inputBcCount,
                                        $"Avatar_{avatar.Position}_");

                ProcessChannelParameters(etherNetProcessChannelInfo,
                                        o2TProcessChannel,
                                        IOType.OutPut,
                                        outputBcCount,
                                        $"Avatar_{avatar.Position}_");
            }

            // Converts bits to bytes. For example, avatars with 4 and 2 input bytes add 32 + 16 =
            // 48 bits, giving a t2O size of 6. Each member is a whole number of bytes, so the
            // integer division loses nothing.
            o2TProcessChannel.Size = outputChannelsSize / 8;
            t2OProcessChannel.Size = inputsChannelsSize / 8;

            // The member count is the number of assembly members added in the loop, one per
            // processed avatar and direction.
            o2TProcessChannel.ChannelInfo = new ChannelInfo(OUTPUT_CHANNEL_NAME, OUTPUT_CHANNEL_ID,
                                            OUTPUT_CHANNEL_TAG, false,
                                            "structured", o2TProcessChannel.AssemblyMembers.Count,
                                            "output", serviceCode, ePath);

            t2OProcessChannel.ChannelInfo = new ChannelInfo(INPUT_CHANNEL_NAME, INPUT_CHANNEL_ID,
                                            INPUT_CHANNEL_TAG, false,
                                            "structured", t2OProcessChannel.AssemblyMembers.Count,
                                            "input", serviceCode, ePath);

            // Second possible connection: it reuses the trigger settings, the ePath and the
            // parameter objects filled above, under node id EIP_2.
            currentCIPConnection = new CIPConnection(triggerAndTransportRx)
            {
                ConnectionNameString = connectionName,
                NodeId = "TeSys_island_EIP_2",
                ePath = ePath
            };

            currentCIPConnection.Originator2TargetParameters = o2TProcessChannel;
            currentCIPConnection.Target2OriginatorParameters = t2OProcessChannel;

            etherNetProcessChannelInfo.AddPossibleConnection(currentCIPConnection);

            const string possibleConnectionName = "Listen only connection";

            // Listen-only option with Class3 transport, an output size of 0 and an input size
            // equal to the input size computed above.
            var connectionPossibilityNumberThree = GetPossibleConnection(possibleConnectionName,
                                                                        "TeSys_island_EIP_3",
                                                                        "34040000000000000000200424662CC72C65",
                                                                        TransportType.Class3,
                                                                        3, 2,
                                                                        0, t2OProcessChannel.Size);

            etherNetProcessChannelInfo.AddPossibleConnection(connectionPossibilityNumberThree);

            result[0] = etherNetProcessChannelInfo;

            return result;
        }

        /// <summary>
        /// Builds a standalone connection with its own trigger and parameter objects. No assembly
        /// members are added to these objects here, so the member counts in their ChannelInfo come
        /// from freshly created Parameters. Point-to-point on the t2O side is turned off only for
        /// Class3 transport.
        /// </summary>
        private CIPConnection GetPossibleConnection(string connectionName, string connectionNodeId,
            string cipPath, TransportType transportType, int o2TRealTimeTransferFormat,
            int t2ORealTimeTransferFormat, int o2TSize, int t2OSize)
        {
            var triggerAndTransportConnectionPossibilityNumberThree = new TriggerAndTransport
            {
                ClassType = ClassType.MsgEip,
                Server = false,
                TransportType = transportType,
                TriggerApplication = false,
                TriggerChangeOfState = false,
                TriggerCyclic = true
            };

            var o2TPossibleParameters = new Parameters
            {
                connectionTypePoint2Point = true,
                fixedSizeSupported = true,
                priorityScheduled = true,
                realTimeTransferFormat = o2TRealTimeTransferFormat,
                rpi = 100
            };

            var t2OPossibleParameters = new Parameters
            {
                connectionTypeMulticast = true,
                connectionTypePoint2Point = transportType != TransportType.Class3,
                fixedSizeSupported = true,
                priorityScheduled = true,
                realTimeTransferFormat = t2ORealTimeTransferFormat,
                rpi = 100
            };

            var connection = new CIPConnection(triggerAndTransportConnectionPossibilityNumberThree)
            {
                ConnectionNameString = connectionName,
                NodeId = connectionNodeId,
                ePath = cipPath,
                Originator2TargetParameters = o2TPossibleParameters,
                Target2OriginatorParameters = t2OPossibleParameters
            };

            // Sizes are in bytes, the same unit DoExecute uses for its connection sizes.
            o2TPossibleParameters.Size = o2TSize;
            t2OPossibleParameters.Size = t2OSize;

            o2TPossibleParameters.ChannelInfo = new ChannelInfo(OUTPUT_CHANNEL_NAME, OUTPUT_CHANNEL_ID,
                                                        OUTPUT_CHANNEL_TAG, false,
                                                        "structured", o2TPossibleParameters.AssemblyMembers.Count,
                                                        "output", serviceCode, cipPath);

            t2OPossibleParameters.ChannelInfo = new ChannelInfo(INPUT_CHANNEL_NAME, INPUT_CHANNEL_ID,
                                                INPUT_CHANNEL_TAG, false,
                                                "structured", t2OPossibleParameters.AssemblyMembers.Count,
                                                "input", serviceCode, cipPath);

            return connection;
        }

        /// <summary>
        /// Zeroes the counters after a run so that nothing left over reaches the next layout.
        /// </summary>
        public override void EndExecute()
        {
            inputMemberPosition = 0;
            inputsChannelsSize = 0;
            outputMemberPosition = 0;
            outputChannelsSize = 0;
            base.EndExecute();
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Can only set initialized to true; a null topology or one with no avatars leaves the flag
        /// unchanged.
        /// </summary>
        private void Initialize()
        {
            if (AvatarTopology != null && AvatarTopology.Avatars.Count > 0)
            {
                initialized = true;
            }
        }

        /// <summary>
        /// Builds the member id from the avatar prefix plus the IOType suffix and reuses it as both
        /// code and label. The byte count is turned into bits, so 3 bytes become 24.
        /// </summary>
        private void ProcessChannelParameters(
                                EtherNetProcessChannelInfo etherNetProcessChannelInfo,
                                Parameters inputOutputParameter,
                                IOType ioType,
                                ushort byteCount,
                                string avatarId)
        {
            string code;
            string channelId;

            if (ioType == IOType.Input)
            {
                  channelId  = avatarId + InputId;
            }
            else
            {
                channelId = avatarId + OutputId;
            }
            string parameterLabel = code = channelId;
            var bitLength = byteCount * 8;

            UpdateChannelAttributes(ioType,
                                    code,
                                    parameterLabel,
                                    channelId,
                                    bitLength,
                                    etherNetProcessChannelInfo,
                                    inputOutputParameter);
        }

        /// <summary>
        /// Appends one byte-typed member at the current bit position for its direction, then
        /// advances that position and the matching size total by bitLength. For example, with
        /// inputMemberPosition at 32, a 16-bit member is placed at offset 32 and the position moves
        /// to 48. The member is added both to the Parameters object and to the channel info's
        /// member list.
        /// </summary>
        private void UpdateChannelAttributes(IOType ioType, string code, string parameterLabel,
                                    string channelId, int bitLength,
                                    EtherNetProcessChannelInfo etherNetProcessChannelInfo,
                                    Parameters inputOutputParameter)
        {
            AssemblyMemberDefinition assemblyMemberDefinition;

            string type = "byte";

            if(ioType == IOType.Input)
            {
                inputsChannelsSize += bitLength;

                assemblyMemberDefinition = new AssemblyMemberDefinition(channelId,
                                                                    code,
                                                                    parameterLabel,
                                                                    type,
                                                                    bitLength,
                                                                    inputMemberPosition,
                                                                    bitLength);

                inputMemberPosition += bitLength;

            }
            else
            {
                outputChannelsSize += bitLength;

                assemblyMemberDefinition = new AssemblyMemberDefinition(channelId,
                                                                    code,
                                                                    parameterLabel,
                                                                    type,
                                                                    bitLength,
                                                                    outputMemberPosition,
                                                                    bitLength);


                outputMemberPosition += bitLength;
            }

            inputOutputParameter.AddAssemblyMember(assemblyMemberDefinition);
            etherNetProcessChannelInfo.AddAssemblyMemberDefinition(assemblyMemberDefinition);
        }
        #endregion


        #region Private Properties

        /// <summary>
        /// Looks up the registered AvatarTopology once and caches it; if none is registered it
        /// returns null and tries again on the next access.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null &&
                    kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }

                return avatarTopology;
            }
        }

        #endregion
    }
}
