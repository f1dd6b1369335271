/*
 * Runs parameter reads and writes, device identification and file transfers through a protocol
 * manager's named communication services, for devices addressed by unit ID. Connection ids
 * returned by the protocol manager are kept per unit ID in connectionIds. The default unit 0xFF
 * stays connected once opened. Any other unit is connected on demand and disconnected at the end
 * of each operation. Parameter-based calls resolve each parameter's unit ID through a topology
 * element fetched lazily from the kernel and group parameters by unit. They convert between typed
 * values and the hexadecimal word strings the services exchange.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using RENLAVO.ProtMgr.Architecture;
using FMP.FileTransfert;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using DtmCommonShared;
using DtmParameterTemplate;
using DtmCommonShared.Common;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// This class allows communication service call, connection, disconnection
    /// </summary>
    public class CommunicationProvider : IAccessible
    {
        #region constant

        /// <summary>
        /// Service names passed to ExecuteCommunicationService; values go out as 4-digit hex
        /// strings, one per 16-bit word, and reads come back as hex strings.
        /// </summary>
        private const string MODBUS_WRITE_PARAMETER_SERVICE = "WRITE_PARAMETER";

        private const string MODBUS_READ_PARAMETER_SERVICE = "READ_PARAMETER";

        /**
             * 
             *  time out in ms
             * 
             */
        private const int TIME_OUT = 20000;

        /**
         * 
         *  default modbus unit ID to use
         * 
         */
        private const ushort DEFAULT_UNIT_ID = 0xff;
        /// <summary>
        /// Byte widths returned by GetDataByteSize; -1 marks a type with no known width, which
        /// becomes 0 words after the +1 &gt;&gt; 1 rounding used by callers.
        /// </summary>
        private const int _DataByteSizeUnknown = -1;
        private const int _DataByteSizeLong = 4;
        private const int _DataByteSizeShort = 2;
        private const int _DataByteSizeByte = 1;
        /// <summary>
        /// Shifting right by 1 halves a byte count into 16-bit words; callers add 1 first so odd
        /// counts round up, e.g. 5 bytes gives (5 + 1) &gt;&gt; 1 = 3 words.
        /// </summary>
        private const int _ByteToWordShift = 1;

        /// <summary>
        /// Word counts matching the byte widths above: a 32-bit value spans 2 words, a 16-bit value
        /// 1.
        /// </summary>
        public const ushort _DataSizeUnknown = 0;
        public const ushort _DataSizeLong = 2;
        public const ushort _DataSizeShort = 1;
        /// <summary>
        /// X8 gives 8 hex digits (two words) and X4 gives 4 (one word), e.g. 300 becomes 0000012C
        /// or 012C.
        /// </summary>
        private const string _IntegerHexadecimalStringFormat = "X8";
        private const string _ShortHexadecimalStringFormat = "X4";

        /// <summary>
        /// Word count threshold in ConverToHexString: values wider than one word are formatted with
        /// 8 digits, others with 4.
        /// </summary>
        private const int DEFAULT_DATA_SIZE = 1;

        #endregion constant

        #region members

        /// <summary>
        /// Supplies the element registry from which the topology is read or in which it is
        /// registered.
        /// </summary>
        private readonly IKernel kernel;
        /// <summary>
        /// Carries all actual traffic; most methods check it for null before use and otherwise do
        /// nothing.
        /// </summary>
        private readonly IProtocolsManagerPort protocolsManager;
        /// <summary>
        /// Maps a unit ID to the connection id returned by the protocol manager; an entry exists
        /// exactly while this class treats the unit as connected, and its id is sent with every
        /// service call for that unit and must be echoed back in the reply.
        /// </summary>
        private readonly Dictionary<ushort, string> connectionIds = new Dictionary<ushort, string>();

        /// <summary>
        /// Cached topology that maps parameter ids to unit IDs; filled on first access to the
        /// AvatarTopology property.
        /// </summary>
        private AvatarTopology avatarTopology;

        #endregion members

        #region constructors

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="kernel"></param>
        /// <param name="protocolsManager"></param>
        public CommunicationProvider(IKernel kernel, IProtocolsManagerPort protocolsManager)
        {
            this.kernel = kernel;
            this.protocolsManager = protocolsManager;
        }

        #endregion constructors

        #region methods from IModbusClient

        public bool Connect()
        {
            // Opens or reuses the connection for the default unit, which the rest of the class
            // keeps open across calls.
            return Connect(DEFAULT_UNIT_ID);
        }

        private bool Connect(ushort unitId)
        {
            var result = false;
            // An existing entry short-circuits the call, so repeated Connect calls for one unit
            // open only one connection.
            if (connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                result = true;
            }
            else if (connectionIds != null && protocolsManager != null && protocolsManager.GetActiveProtocol() != null)
            {
                // first call the business API to get connection parameters
                var connectionInformation = protocolsManager.GetUserConnectionInfoAsObjects();
                // Elements 0 and 1 of the user connection info are forwarded along with the unit
                // ID narrowed to a byte, the timeout, and a flag that is true only for the default
                // unit.
                if (connectionInformation != null && connectionInformation.Length > 0)
                {
                    // second call the protocol API to define all required connection parameters
                    var connectionIdReturns = protocolsManager.Connect(new object[] { connectionInformation[0], connectionInformation[1], (byte)unitId, TIME_OUT, unitId == DEFAULT_UNIT_ID });
                    
                    // Only the first returned element is used, as the connection id for this unit;
                    // on a null or empty reply nothing is stored, the method returns false, and
                    // later calls will try to connect again.
                    if (connectionIdReturns != null && connectionIdReturns.Length > 0)
                    {
                        var connectionId = (string)connectionIdReturns[0];
                        connectionIds[unitId] = connectionId;
                        result = true;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Reflects local bookkeeping only; the protocol manager is not asked about the link.
        /// </summary>
        public bool IsConnected(ushort unitId)
        {
            return connectionIds != null && connectionIds.ContainsKey(unitId);
        }

        public bool IsInTimeout()
        {
            // Without a protocol manager the provider reports itself as timed out, which makes
            // every read and write path skip its service call.
            bool result = true;
            if (protocolsManager != null)
            {
                result = protocolsManager.IsInTimeout();
            }
            return result;
        }
        
        public bool Disconnect()
        {
            return Disconnect(DEFAULT_UNIT_ID);
        }

        public bool DisconnectAll()
        {
            var disconnected = true;
            // ToList copies the keys because Disconnect removes entries from connectionIds while
            // the loop runs; enumerating the dictionary directly would throw.
            foreach (var unit in connectionIds.Keys.ToList())
            {
                disconnected = disconnected && Disconnect(unit);
            }
            return disconnected;
        }

        private bool Disconnect(ushort unitId)
        {
            var result = false;
            if (connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                // The protocol manager's result is not checked: the entry is removed and true
                // returned once the call completes, so false only means no connection was recorded
                // for that unit.
                protocolsManager.Disconnect(new object[] { connectionIds[unitId], TIME_OUT, unitId == DEFAULT_UNIT_ID });
                connectionIds.Remove(unitId);
                result = true;
            }
            else
            {
                Trace.WriteLine("SHG::CommunicationProvider::Disconnect() ###ERROR### connection id not found for unitid=" + unitId);
            }

            return result;
        }

        #endregion methods from IModbusClient

        #region methods from ISystemCommunicationServiceAccess

        public object[] GetIdentification()
        {
            return GetIdentification(DEFAULT_UNIT_ID);
        }

        public object[] GetIdentification(ushort unitId)
        {
            // Uses device id 0x01 when none is given.
            return GetIdentification(unitId, 0x01);
        }

        public object[] GetIdentification(ushort unitId, byte deviceId)
        {
            object[] returns = null;
            // Non-default units are opened for this call only and closed before returning, whether
            // or not the service succeeded; the same connect, use, disconnect pattern repeats in
            // every per-unit operation below.
            var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

            if (!IsConnected(unitId))
            {
                Connect(unitId);
            }

            if (connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                // The raw service reply is returned unchanged; the result stays null when no
                // connection could be made.
                returns = protocolsManager.ExecuteCommunicationService(
                    "ZALLANEX_IDENTIFICATION",
                    new object[] { connectionIds[unitId], deviceId, TIME_OUT });
            }
            else
            {
                Trace.WriteLine("SHG::CommunicationProvider::GetIdentification() ###ERROR### connection id not found for unitid=" + unitId);
            }

            if (connectThenDisconnect)
            {
                Disconnect(unitId);
            }

            return returns;
        }

        public bool ReadParameter(ushort mbAddress, out ushort value)
        {
            return ReadParameter(DEFAULT_UNIT_ID, mbAddress, out value);
        }

        public bool ReadParameter(ushort unitId, ushort mbAddress, out ushort value)
        {
            var result = false;
            // value stays 0 whenever the method returns false.
            value = 0;

            var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

            if (!IsConnected(unitId))
            {
                Connect(unitId);
            }

            // The call is skipped while the protocol manager is in timeout, or when Connect did
            // not record an id for this unit.
            if (protocolsManager != null && !protocolsManager.IsInTimeout() &&
                connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                // Reads a single word; a valid reply has exactly two elements, the echoed
                // connection id and a hex string, e.g. "00FF" parsed as 255.
                var returns = protocolsManager.ExecuteCommunicationService(MODBUS_READ_PARAMETER_SERVICE,
                    new object[] { connectionIds[unitId], mbAddress, 1, TIME_OUT });
                if (returns != null && returns.Length == 2 && Equals(returns[0], connectionIds[unitId]))
                {
                    result = true;
                    value = ushort.Parse((string)returns[1], NumberStyles.HexNumber);
                }
                else
                {
                    Trace.WriteLine("SHG::CommunicationProvider::ReadParameter() unitId=" + unitId + " mbAddress=" + mbAddress + " FAILED");
                }
            }
            else
            {
                Trace.WriteLine("SHG::CommunicationProvider::ReadParameter() ###ERROR### connection id not found for unitid=" + unitId);
            }

            if (connectThenDisconnect)
            {
                Disconnect(unitId);
            }
            return result;
        }

        public string ReadParameter(ushort mbAddress, ushort quantity)
        {
            return ReadParameter(DEFAULT_UNIT_ID, mbAddress, quantity);
        }

        /// <summary>
        /// Returns the raw hex string for quantity words starting at mbAddress; the result is empty
        /// on any failure, or null if the second reply element is not a string.
        /// </summary>
        private string ReadParameter(ushort unitId, ushort mbAddress, ushort quantity)
        {
            var result = string.Empty;

            var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

            if (!IsConnected(unitId))
            {
                Connect(unitId);
            }

            if (protocolsManager != null && !protocolsManager.IsInTimeout() &&
                connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                var returns = protocolsManager.ExecuteCommunicationService(MODBUS_READ_PARAMETER_SERVICE,
                    new object[] { connectionIds[unitId], mbAddress, quantity, TIME_OUT });
                if (returns != null && returns.Length == 2 && Equals(returns[0], connectionIds[unitId]))
                {
                    result = returns[1] as string;
                }
                else
                {
                    Trace.WriteLine("SHG::CommunicationProvider::ReadParameter() unitId=" + unitId + " mbAddress=" + mbAddress + " FAILED");
                }
            }
            else
            {
                Trace.WriteLine("SHG::CommunicationProvider::ReadParameter() ###ERROR### connection id not found for unitid=" + unitId);
            }

            if (connectThenDisconnect)
            {
                Disconnect(unitId);
            }

            return result;
        }

        /// <summary>
        /// Parameters are grouped by unit ID so each unit is connected once and, for non-default
        /// units, disconnected once after its whole group is read; an unmapped parameter lands in
        /// unit 0, which is not the default and so gets a temporary connection.
        /// </summary>
        public bool ReadParameterAndUpdate(List<IParameter> parameters)
        {
            var result = false;
            var unitIdDatas = new Dictionary<ushort, List<IParameter>>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var unitId = GetModbusUnitId(parameter);
                    if (!unitIdDatas.ContainsKey(unitId))
                    {
                        unitIdDatas[unitId] = new List<IParameter>();
                    }
                    unitIdDatas[unitId].Add(parameter);
                }
            }
            foreach (var keyValuePair in unitIdDatas)
            {
                var unitId = keyValuePair.Key;
                var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);


                if (!IsConnected(unitId))
                {
                    Connect(unitId);
                }

                foreach (var valuePair in keyValuePair.Value)
                {
                    if (valuePair != null)
                    {
                        var mbaddress = valuePair.GetAttribute("mbAddress");
                        var value = valuePair.GetAttribute("Value");
                        if (mbaddress != null && value != null)
                        {
                            var modbusAddress = (ushort)mbaddress.AsObject();
                            // Address 0 is treated as no address and the parameter is skipped
                            // without logging.
                            if (modbusAddress != 0)
                            {
                                // The word count comes from the parameter kind or value type, e.g.
                                // a 32-bit value reads 2 words and a DateTimeParameter 4.
                                var dataWordSize = GetDataWordSize(value.DataType, valuePair);
                                if (protocolsManager != null && !protocolsManager.IsInTimeout() &&
                                    connectionIds != null && connectionIds.ContainsKey(unitId))
                                {
                                    var returns = protocolsManager.ExecuteCommunicationService(MODBUS_READ_PARAMETER_SERVICE, new object[]
                                    {
                                                connectionIds[unitId], modbusAddress, dataWordSize, TIME_OUT
                                    });
                                    if (returns != null && returns.Length == 2 &&
                                        Equals(returns[0], connectionIds[unitId]))
                                    {
                                        // result turns true as soon as any one read succeeds, so
                                        // true does not mean every parameter was updated.
                                        result = true;
                                        var hexReturns = returns[1] as string;
                                        // These three kinds receive the raw hex string unchanged
                                        // as their Value; WordToByteParameter receives the
                                        // converted number as text; all other parameters receive
                                        // the typed value through ChangeFrom with this provider as
                                        // the source.
                                        if (valuePair is DateTimeParameter ||
                                            valuePair is TripRecordParameter ||
                                            valuePair is MacParameter)
                                        {
                                            valuePair.SetAttributeValue("Value", hexReturns, true);
                                        }
                                        else if (valuePair is WordToByteParameter)
                                        {
                                            var valueValue = ConverHexStringToValue(hexReturns, value.DataType);
                                            if (valueValue != null)
                                            {
                                                valuePair.SetAttributeValue("Value", valueValue.ToString(), true);
                                            }
                                        }
                                        else
                                        {
                                            // A null conversion result, from a type
                                            // ConverHexStringToValue does not handle, is passed on
                                            // to ChangeFrom as is.
                                            var valueValue = ConverHexStringToValue(hexReturns, value.DataType);
                                            value.ChangeFrom(this, valueValue, true);
                                        }
                                    }
                                    else
                                    {
                                        Trace.WriteLine("SHG::CommunicationProvider::ReadParameterAndUpdate() unitId=" + unitId + " mbAddress=" + modbusAddress + " FAILED");
                                    }
                                }
                                else
                                {
                                    Trace.WriteLine("SHG::CommunicationProvider::ReadParameterAndUpdate() ###ERROR### connection id not found for unitid=" + unitId);
                                }
                            }
                        }
                    }
                }

                if (connectThenDisconnect)
                {
                    Disconnect(unitId);
                }
            }

            return result;
        }

        public bool ReadMultipleParametersAndUpdate(List<IParameter> parameters)
        {
            bool result = false;

            if (parameters != null && parameters.Count > 0)
            {
                // The whole batch is addressed from the first parameter: its mbAddress is the
                // start address and its unit ID is used for every parameter in the list.
                var mbaddress = parameters[0].GetAttribute("mbAddress");
                if (mbaddress != null)
                {
                    var startAddress = (ushort)mbaddress.AsObject();
                    if (startAddress != 0)
                    {
                        var unitId = GetModbusUnitId(parameters[0]);
                        // The read length is fixed rather than derived from the list: 90 bytes
                        // rounded up to words gives (90 + 1) >> 1 = 45 words.
                        int quantityToRead = 90;
                        quantityToRead++;
                        quantityToRead >>= _ByteToWordShift;

                        var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

                        if (!IsConnected(unitId))
                        {
                            Connect(unitId);
                        }

                        if (protocolsManager != null && !protocolsManager.IsInTimeout() &&
                            connectionIds != null && connectionIds.ContainsKey(unitId))
                        {
                            var returns = protocolsManager.ExecuteCommunicationService(MODBUS_READ_PARAMETER_SERVICE, new object[]
                                    {
                                                connectionIds[unitId], startAddress, quantityToRead, TIME_OUT
                                    });
                            if (returns != null && returns.Length == 2 &&
                                Equals(returns[0], connectionIds[unitId]))
                            {
                                result = true;
                                var hexReturns = returns[1] as string;
                                // The decoder walks the returned bytes in list order, so each
                                // parameter's width decides where the next one starts in the
                                // block.
                                DecodeHexStringAndUpdateMultipleParameters(parameters, hexReturns);
                            }
                            else
                            {
                                Trace.WriteLine("SHG::CommunicationProvider::ReadMultipleParametersAndUpdate() unitId=" + unitId + " mbAddress=" + startAddress + " FAILED");
                            }
                        }
                        else
                        {
                            Trace.WriteLine("SHG::CommunicationProvider::ReadMultipleParametersAndUpdate() ###ERROR### connection id not found for unitid=" + unitId);
                        }

                        if (connectThenDisconnect)
                        {
                            Disconnect(unitId);
                        }
                    }
                }
            }

            return result;
        }

        public bool WriteParameter(ushort mbAddress, ushort value)
        {
            return WriteParameter(DEFAULT_UNIT_ID, mbAddress, value);
        }

        /// <summary>
        /// Same connection handling as the read overloads; a non-default unit is closed again after
        /// the single write.
        /// </summary>
        public bool WriteParameter(ushort unitId, ushort mbAddress, ushort value)
        {
            var result = false;

            var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

            if (!IsConnected(unitId))
            {
                Connect(unitId);
            }

            if (protocolsManager != null && !protocolsManager.IsInTimeout() &&
                connectionIds != null && connectionIds.ContainsKey(unitId))
            {
                // The value is sent as 4 hex digits, e.g. 10 becomes "000A"; success needs a
                // non-empty reply whose first element echoes the connection id.
                var returns = protocolsManager.ExecuteCommunicationService(MODBUS_WRITE_PARAMETER_SERVICE,
                    new object[] { connectionIds[unitId], mbAddress, value.ToString(_ShortHexadecimalStringFormat), TIME_OUT });
                if (returns != null && returns.Length > 0 && Equals(returns[0], connectionIds[unitId]))
                {
                    result = true;
                }
                else
                {
                    Trace.WriteLine("SHG::CommunicationProvider::WriteParameter() unitId=" + unitId + " mbAddress=" + mbAddress + " value=" + value + " FAILED");
                }
            }
            else
            {
                Trace.WriteLine("SHG::CommunicationProvider::WriteParameter() ###ERROR### connection id not found for unitid=" + unitId);
            }

            if (connectThenDisconnect)
            {
                Disconnect(unitId);
            }
            return result;
        }

        public bool WriteParameters(List<IParameter> parameters, out List<IParameter> parametersFailedToWrite)
        {
            var result = false;
            // Always a fresh list, even when parameters is null.
            parametersFailedToWrite = new List<IParameter>();
            var unitIdDatas = new Dictionary<ushort, List<IParameter>>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var unitId = GetModbusUnitId(parameter);
                    if (!unitIdDatas.ContainsKey(unitId))
                    {
                        unitIdDatas[unitId] = new List<IParameter>();
                    }
                    unitIdDatas[unitId].Add(parameter);
                }
            }

            foreach (var keyValuePair in unitIdDatas)
            {
                var unitId = keyValuePair.Key;
                var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

                if (!IsConnected(unitId))
                {
                    Connect(unitId);
                }

                foreach (var parameter in keyValuePair.Value)
                {
                    if (parameter != null)
                    {
                        var mbaddress = parameter.GetAttribute("mbAddress");
                        var value = parameter.GetAttribute("Value");
                        // Size is read for every parameter but only used for StringType values,
                        // where it gives the string width in bits.
                        var size = parameter.GetAttribute("Size")?.AsString();
                        if (mbaddress != null && value != null)
                        {
                            var modbusAddress = (ushort)mbaddress.AsObject();

                            // Conversion gives 4 hex digits for one-word values, 8 for two-word
                            // values, or 2 digits per byte for strings; a null or empty result
                            // skips the parameter without adding it to the failed list.
                            var hexValue = ConverToHexString(value.AsObject(), value.DataType, size);
                            if (!string.IsNullOrEmpty(hexValue))
                            {
                                    if (protocolsManager != null && !protocolsManager.IsInTimeout()
                                        && connectionIds != null && connectionIds.ContainsKey(unitId))
                                    {
                                        // Transfer writes the hex string one word per address
                                        // starting at modbusAddress; result is overwritten for
                                        // each parameter, so the return value reflects the last
                                        // transfer attempted, while every failure is collected in
                                        // parametersFailedToWrite.
                                        result = Transfer(hexValue.ToString(), connectionIds[unitId], modbusAddress);
                                        if (!result)
                                        {
                                            parametersFailedToWrite.Add(parameter);
                                            Trace.WriteLine("SHG::CommunicationProvider::WriteParameters() unitId=" + unitId + " mbAddress=" + modbusAddress + " value=" + hexValue + " FAILED");
                                        }
                                }
                                else
                                {
                                    Trace.WriteLine("SHG::CommunicationProvider::WriteParameters() ###ERROR### connection id not found for unitid=" + unitId);
                                }
                            }
                        }
                    }
                }

                if (connectThenDisconnect)
                {
                    Disconnect(unitId);
                }
            }
                
            return result;
        }

        public bool WriteParameters(List<MappedParameter> mappedParameters)
        {
            // Starts true and is cleared by any failed read or write of a mapped parameter.
            var result = true;
            var unitIdDatas = new Dictionary<ushort, List<MappedParameter>>();
            if (mappedParameters != null)
            {
                foreach (var mappedParameter in mappedParameters)
                {
                    // Unit IDs are looked up by the mapped parameter's PmId string rather than
                    // through an IParameter.
                    var unitId = GetModbusUnitId(mappedParameter.PmId);
                    if (!unitIdDatas.ContainsKey(unitId))
                    {
                        unitIdDatas[unitId] = new List<MappedParameter>();
                    }
                    unitIdDatas[unitId].Add(mappedParameter);
                }
            }
            foreach (var keyValuePair in unitIdDatas)
            {
                var unitId = keyValuePair.Key;
                var connectThenDisconnect = (unitId != DEFAULT_UNIT_ID);

                
                if (!IsConnected(unitId))
                {
                    Connect(unitId);
                }

                // Tracks addresses already written for this unit, so when several mapped
                // parameters share an address only the first is sent and the rest keep their
                // previous Status.
                var mbAddressList = new List<ushort>();
                foreach (var mappedParameter in keyValuePair.Value)
                {
                    if (protocolsManager != null && !protocolsManager.IsInTimeout()
                         && connectionIds != null && connectionIds.ContainsKey(unitId))
                    {
                        // On the default unit, address 0x4e20 is written by read-modify-write: the
                        // current word is read and only bits 3 to 6 are taken from the mapped
                        // value, e.g. current 0x0001 and mapped 0x0018 give 0x0019, with bits 5
                        // and 6 cleared because they are 0 in the mapped value.
                        if (unitId == DEFAULT_UNIT_ID && mappedParameter.Address == 0x4e20)
                        {
                            var switchValue = (ushort)0;
                            if (!ReadParameter(0x4e20, out switchValue))
                            {
                                result = false;
                                mappedParameter.Status = false;
                                Trace.WriteLine("SHG::CommunicationProvider::WriteParameters() unitId=" + unitId + " mbAddress=" + mappedParameter.Address + " read FAILED");
                                // A failed read skips the write for this parameter only and marks
                                // it failed.
                                continue;
                            }
                            foreach (int bit in new int[] {3,4,5,6})
                            {
                                if (CommonExtensions.IsBitSet(mappedParameter.Value, bit) == 1)
                                {
                                    switchValue |= (ushort)(1 << bit);
                                }
                                else
                                {
                                    switchValue &= (ushort)~(1 << bit);
                                }
                            }
                            // The merged word replaces the mapped parameter's Value, so the write
                            // and the log below both use it.
                            mappedParameter.Value = switchValue;
                        }

                        if (!mbAddressList.Contains(mappedParameter.Address))
                        {
                            mbAddressList.Add(mappedParameter.Address);
                            Trace.WriteLine("SHG::CommunicationProvider::WriteParameters() unitId=" + unitId + " mbAddress=" + mappedParameter.Address + " value=" + mappedParameter.Value);

                            var returns = protocolsManager.ExecuteCommunicationService(MODBUS_WRITE_PARAMETER_SERVICE,
                                new object[] { connectionIds[unitId], mappedParameter.Address, mappedParameter.Value.ToString(_ShortHexadecimalStringFormat), TIME_OUT });
                            if (returns != null && returns.Length > 0 && Equals(returns[0], connectionIds[unitId]))
                            {
                                mappedParameter.Status = true;
                            }
                            else
                            {
                                result = false;
                                mappedParameter.Status = false;
                                Trace.WriteLine("SHG::CommunicationProvider::WriteParameters() unitId=" + unitId + " mbAddress=" + mappedParameter.Address
                                    + " value=" + mappedParameter.Value + " FAILED");
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("SHG::CommunicationProvider::WriteParameters(mappedParameters) ###ERROR### connection id not found for unitid=" + unitId);
                    }
                }

                if (connectThenDisconnect)
                {
                    Disconnect(unitId);
                }
            }
            return result;
        }

        #endregion methods from ISystemCommunicationServiceAccess
       
        /// <summary>
        /// Returns 0 when no topology is available, the parameter is null, or its PMId has no
        /// mapping.
        /// </summary>
        public ushort GetModbusUnitId(IParameter parameter)
        {
            ushort result = 0;
            if (AvatarTopology != null && parameter != null && AvatarTopology.UnitIDMapping != null
                && AvatarTopology.UnitIDMapping.ContainsKey(parameter.PMId))
            {
                result = AvatarTopology.UnitIDMapping[parameter.PMId];
            }
            return result;
        }

        /// <summary>
        /// Retrieves the file located on the device specified by the file path
        /// </summary>
        /// <param name="filePath">the file path of the file to be retrieved on the device</param>
        /// <returns>the bytearray related to the file located on the device</returns>
        public byte[] UploadFile(string filePath)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            byte[] data = null;
            var serviceName = "UmasFileUpload";
            // Uses only the default unit's existing connection and never calls Connect, so a
            // connection must already be open or null is returned.
            if (protocolsManager != null && !protocolsManager.IsInTimeout()
                && connectionIds != null && connectionIds.ContainsKey(DEFAULT_UNIT_ID))
            {
                var returns = protocolsManager.ExecuteCommunicationService(serviceName,
                    new object[] { connectionIds[DEFAULT_UNIT_ID], filePath, (ushort)226, TIME_OUT });
                // Success requires a reply whose first element is the boolean true; data then
                // takes the second element if it is a byte array, and stays null otherwise.
                if (returns != null && returns.Length > 1 && returns[0] is bool && (bool)returns[0])
                {
                    data = returns[1] as byte[];
                }
                Trace.WriteLineIf(data == null, "SHG::CommunicationProvider::UploadFile() filePath=" + filePath + " FAILED");
            }
            stopWatch.Stop();
            // Logged on every path, including when the service was not called; data?.Length prints
            // nothing when data is null.
            Trace.WriteLine("SHG::CommunicationProvider::UploadFile() filePath=" + filePath + " data.Length=" + data?.Length + " ElapsedMilliseconds=" + stopWatch.ElapsedMilliseconds);
            return data;
        }

        /// <summary>
        /// Downlaod file on the system device
        /// </summary>
        /// <param name="filePath">The fullfilepath related to the file to be downloaded on the device</param>
        /// <param name="data">The datat related to the file to upload</param>
        /// <returns>
        /// The result of the operation
        /// </returns>
        public bool DownloadFile(string filePath, byte[] data, FileTransferArgs fileTranferArgs)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            var result = false;
            Trace.WriteLineIf(data == null, "SHG::CommunicationProvider::DownloadFile() FilePath=" + filePath + " DATA is NULL");
            // Nothing is sent for an empty path or null data; the method then returns false
            // without logging elapsed time.
            if (!string.IsNullOrEmpty(filePath) && data != null)
            {
                var serviceName = "UmasFileDownload";
                // Like UploadFile, this relies on an already open default-unit connection and does
                // not connect by itself.
                if (protocolsManager != null && !protocolsManager.IsInTimeout()
                    && connectionIds != null && connectionIds.ContainsKey(DEFAULT_UNIT_ID))
                {
                    var returns = protocolsManager.ExecuteCommunicationService(serviceName,
                        new object[] { connectionIds[DEFAULT_UNIT_ID], filePath, (ushort)1010, data, TIME_OUT, fileTranferArgs });
                    // The result is the boolean in the first reply element; fileTranferArgs is
                    // forwarded unchanged to the service.
                    if (returns != null && returns.Length > 0 && returns[0] is bool)
                    {
                        result = (bool)returns[0];
                    }
                }
                stopWatch.Stop();
                Trace.WriteLine("SHG::CommunicationProvider::DownloadFile() filePath=" + filePath + " data.Size=" + data.Length + "ElapsedMilliseconds = "+ stopWatch.ElapsedMilliseconds);
            }
            return result;
        }

        #region methods

        /// <summary>
        /// Same lookup as the public overload, keyed directly by a PMId string; 0 when unmapped.
        /// </summary>
        private ushort GetModbusUnitId(string pmId)
        {
            ushort result = 0;
            if (AvatarTopology != null && AvatarTopology.UnitIDMapping != null
                && AvatarTopology.UnitIDMapping.ContainsKey(pmId))
            {
                result = AvatarTopology.UnitIDMapping[pmId];
            }
            return result;
        }

        /// <summary>
        /// Chooses a parse by value type: 32-bit, 16-bit, ushort enum and boolean types parse the
        /// hex digits, with signed types read as two's complement, e.g. "FFFE" as a short gives -2
        /// and "FFFFFFFF" as an int gives -1. Strings are hex-decoded to bytes and read as ASCII
        /// with NUL characters trimmed from both ends. Other types, and empty input, give null.
        /// </summary>
        private object ConverHexStringToValue(string hexString, IDataType valueDataType)
        {
            object result = null;
            if (!string.IsNullOrEmpty(hexString) && valueDataType != null)
            {
                if (valueDataType is UInt32Type ||
                    valueDataType is RegisterDataTypeTemplate<uint> ||
                    valueDataType is MixedType<uint>)
                {
                    result = uint.Parse(hexString, NumberStyles.HexNumber);
                }
                else if (valueDataType is Int32Type ||
                         valueDataType is RegisterDataTypeTemplate<int> ||
                         valueDataType is MixedType<int>)
                {
                    result = int.Parse(hexString, NumberStyles.HexNumber);
                }
                else if (valueDataType is UInt16Type ||
                         valueDataType is RegisterDataTypeTemplate<ushort> ||
                         valueDataType is MixedType<ushort>)
                {
                    result = ushort.Parse(hexString, NumberStyles.HexNumber);
                }
                else if (valueDataType is Int16Type ||
                         valueDataType is RegisterDataTypeTemplate<short> ||
                         valueDataType is MixedType<short>)
                {
                    result = short.Parse(hexString, NumberStyles.HexNumber);
                }
                else if (valueDataType is EnumType<ushort>)
                {
                    result = ushort.Parse(hexString, NumberStyles.HexNumber);
                }
                else if (valueDataType is BooleanType)
                {
                    // Any non-zero word counts as true, e.g. "0002".
                    result = ushort.Parse(hexString, NumberStyles.HexNumber) != 0;
                }
                else if (valueDataType is StringType)
                {
                    byte[] convertedBytes = ByteConverterHelper.HexStringToByteArray(hexString);
                    result = System.Text.Encoding.ASCII.GetString(convertedBytes).Trim('\0');
                }
            }
            return result;
        }

        private string ConverToHexString(object valueObject, IDataType valueDataType, string stringDataSize)
        {
            string hexString = null;

            if (valueObject != null && valueDataType != null)
            {
                // Booleans become "1" or "0" so they parse as numbers below; other values use
                // their ToString text.
                string valueStringValue = valueObject is bool boolValue ? (boolValue ? "1" : "0") : valueObject.ToString();

                if (valueDataType is StringType)
                {
                    byte[] byteString = System.Text.Encoding.ASCII.GetBytes(valueStringValue);
                    int maxDataSize = 0;
                    // A missing or unparsable Size leaves maxDataSize at 0. Size is in bits, so
                    // "80" gives 10 bytes, and the ASCII bytes are truncated to that length or
                    // padded with zero bytes. For example, "AB" with Size 80 becomes 2 text bytes
                    // followed by 8 zero bytes.
                    int.TryParse(stringDataSize, out maxDataSize);
                    var maxNumberOfByteToWrite = maxDataSize / 8;
                    byte[] bytes = new byte[Math.Max(maxNumberOfByteToWrite, 0)];
                    Array.Copy(byteString, bytes, Math.Min(byteString.Length, bytes.Length));
                    hexString = ByteConverterHelper.ByteArrayToHexString(bytes, 0, bytes.Length);
                }
                else
                {
                    // Types with no known width give 0 words and are formatted with 4 digits;
                    // every type IsSignedData does not list is parsed as unsigned.
                    bool isSignedData = IsSignedData(valueDataType);
                    int dataWordSize = GetDataWordSize(valueDataType);
                    if (!isSignedData)
                    {
                        // Parsed with invariant culture; text that is not a non-negative integer
                        // in uint range makes uint.Parse throw here.
                        uint data = uint.Parse(valueStringValue, CultureInfo.InvariantCulture);
                        if (dataWordSize > DEFAULT_DATA_SIZE)
                        {
                            hexString = data.ToString(_IntegerHexadecimalStringFormat, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            hexString = data.ToString(_ShortHexadecimalStringFormat, CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        if (dataWordSize > DEFAULT_DATA_SIZE)
                        {
                            // Signed values come out as two's complement, e.g. -2 becomes FFFFFFFE
                            // for a two-word type and FFFE through short for a one-word type.
                            hexString = int.Parse(valueStringValue, CultureInfo.InvariantCulture).ToString(_IntegerHexadecimalStringFormat, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            hexString = short.Parse(valueStringValue, CultureInfo.InvariantCulture).ToString(_ShortHexadecimalStringFormat, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            return hexString;
        }

        /// <summary>
        /// Get the size (modbus words) of the parameter
        /// </summary>
        /// <param name="valueDataType"></param>
        /// <returns></returns>
        private int GetDataWordSize(IDataType valueDataType, IParameter parameter)
        {
            // Fixed-layout kinds use byte counts 8, 10 and 6, which round to 4, 5 and 3 words;
            // strings use their Size-derived width; other types use the value type's byte width,
            // so 32-bit gives 2 words, 16-bit and boolean 1, and unknown types 0.
            int dataWordSize = 0;
            if (parameter is DateTimeParameter)
            {
                dataWordSize = 8;//Hardcoded.
            }
            else if (parameter is TripRecordParameter)
            {
                dataWordSize = 10;//Hardcoded.
            }
            else if (parameter is MacParameter)
            {
                dataWordSize = 6;//Hardcoded.
            }
            else if (valueDataType is StringType)
            {
                // GetStringDataWordSize already rounds bytes up to words; shifting left turns that
                // back into an even byte count that the final rounding leaves unchanged, e.g. Size
                // "72" gives 9 bytes, 5 words, 10 bytes, then 5 words again.
                dataWordSize = GetStringDataWordSize(parameter) << _ByteToWordShift;
            }
            else
            {
                dataWordSize = GetDataByteSize(valueDataType);
            }
            // (bytes + 1) >> 1 rounds up to whole words, and an unknown width of -1 becomes 0.
            dataWordSize++;
            dataWordSize >>= _ByteToWordShift;
            return dataWordSize;
        }

        private int GetDataWordSize(IDataType valueDataType)
        {
            // Same rounding without the parameter-specific cases: 4 bytes give 2 words, 2 bytes 1,
            // and an unknown width (-1) gives 0.
            return ((GetDataByteSize(valueDataType) + 1) >> _ByteToWordShift);
        }

        private int GetStringDataWordSize(IParameter parameter )
        {
            // Size is a bit count: "80" gives 10 bytes and (10 + 1) >> 1 = 5 words, while an
            // absent or unparsable Size keeps -1, which rounds to 0 words.
            var dataByteSize = _DataByteSizeUnknown; //In Byte.
            var size = parameter.GetAttribute("Size")?.AsString();
            ushort maxDataSize = 0;
            if (ushort.TryParse(size, out maxDataSize))
            {
                dataByteSize = maxDataSize / 8;
            }
            dataByteSize++; //To cover alignement issue.
            dataByteSize >>= _ByteToWordShift; //2 bytes in 1 word.  
            return dataByteSize;
        }

        private int GetDataByteSize(IDataType valueDataType)
        {
            var dataByteSize = _DataByteSizeUnknown; //In Byte.
            if (valueDataType != null)
            {
                // Enum types are sized by the type returned from GetInternalType.
                if (valueDataType is AbstractEnumType)
                {
                    valueDataType = ((AbstractEnumType)valueDataType).GetInternalType();
                }
                // Booleans travel as a full 16-bit word; every type not listed here, strings
                // included, stays at -1.
                if (valueDataType is UInt32Type ||
                    valueDataType is Int32Type ||
                    valueDataType is RegisterDataTypeTemplate<uint> ||
                    valueDataType is RegisterDataTypeTemplate<int> ||
                    valueDataType is MixedType<uint> ||
                    valueDataType is MixedType<int>)
                {
                    dataByteSize = _DataByteSizeLong;
                }
                else if (valueDataType is UInt16Type ||
                         valueDataType is Int16Type ||
                         valueDataType is RegisterDataTypeTemplate<ushort> ||
                         valueDataType is RegisterDataTypeTemplate<short> ||
                         valueDataType is MixedType<ushort> ||
                         valueDataType is MixedType<short> ||
                         valueDataType is BooleanType)
                {
                    dataByteSize = _DataByteSizeShort;
                }
            }
            return dataByteSize;
        }

        private bool IsSignedData(IDataType valueDataType)
        {
            // A null type, or an enum whose internal type is null, counts as signed; any other
            // type outside the signed list counts as unsigned.
            var result = true;
            if (valueDataType != null)
            {
                if (valueDataType is AbstractEnumType)
                {
                    valueDataType = ((AbstractEnumType)valueDataType).GetInternalType();
                }
                if (valueDataType != null)
                {
                    result = (valueDataType is Int32Type ||
                        valueDataType is RegisterDataTypeTemplate<int> ||
                        valueDataType is MixedType<int> ||
                        valueDataType is Int16Type ||
                        valueDataType is RegisterDataTypeTemplate<short> ||
                        valueDataType is MixedType<short>);
                }
            }
            return result;
        }

        private AvatarTopology AvatarTopology
        {
            get
            {
                // Resolved once from the kernel's element registry under the key "AvatarTopology".
                // If nothing is registered yet, an empty topology is created and registered, so
                // later lookups by that key return the same instance. Without a kernel the
                // property stays null and every unit ID resolves to 0.
                if (avatarTopology == null && kernel != null)
                {
                    if (!kernel.ElementsProvider.ContainsElement("AvatarTopology"))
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

        private void DecodeHexStringAndUpdateMultipleParameters(List<IParameter> parameters, string hexstring)
        {
            int index = 0;
            if (parameters != null)
            {
                // Bytes are consumed in list order with a running index, so each parameter's
                // offset is the sum of the widths of those before it.
                var data = ByteConverterHelper.HexStringToByteArray(hexstring);
                foreach (var parameter in parameters)
                {
                    // A DateTimeParameter takes the next 8 bytes and receives them back as a hex
                    // string.
                    if (parameter is DateTimeParameter)//Hardcoded.
                    {
                        //To decode the Datetime: Transfer the byte list to the create datetime.

                        List<byte> listForDatetime = new List<byte>();
                        for (var i = index; i < (index + 8); i++)
                        {
                            listForDatetime.Add(data[i]);
                        }
                        string dataToDateTime = ByteConverterHelper.ByteArrayToHexString(listForDatetime.ToArray(), 0, 8);
                        parameter.SetAttributeValue("Value", dataToDateTime, true);
                        listForDatetime.Clear();
                        index += 8;
                    }
                    else
                    {
                        var valueProperty = parameter.GetAttribute("Value");
                        var dataByteSize = GetDataByteSize(valueProperty.DataType);
                        // Parameters of unknown width are skipped without advancing the index, so
                        // they take no bytes from the block.
                        if (dataByteSize == _DataByteSizeUnknown)
                        {
                            continue;
                        }
                        // The index moves past the value first, then the value is read from the
                        // bytes just passed, most significant byte first: bytes 12 34 give 0x1234.
                        index += dataByteSize;
                        //A word (16 bits) = 2 bytes)
                        ushort hexResult = (ushort)(data[index - 1] + (data[index - 2] << 8));
                        // 32-bit values add the two earlier bytes above that word, e.g. 00 01 00
                        // 02 gives 0x00010002. For signed types they are then reinterpreted as
                        // int, so FF FF FF FE becomes -2. 16-bit values are passed as ushort
                        // whatever their signedness.
                        if (dataByteSize == _DataByteSizeLong)
                        {
                            uint longResult = (uint)((data[index - 4] << 24) | (data[index - 3] << 16)) | hexResult;
                            valueProperty.ChangeFrom(this, IsSignedData(valueProperty.DataType) ? (object)(int)longResult : longResult, true);
                        }
                        else
                        {
                            valueProperty.ChangeFrom(this, hexResult, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes toTransfer 4 hex characters, one word, at a time to consecutive addresses from
        /// startAddress, so "0000012C" puts "0000" at startAddress and "012C" at the next address.
        /// A short final chunk is right-padded with '0', e.g. "414243" is sent as "4142" then
        /// "4300". The loop stops at the first reply that is null or does not have exactly one
        /// element; words already written stay written.
        /// </summary>
        private bool Transfer(string toTransfer, string connectionId, ushort startAddress)
        {
            bool Success = true;
            string value = null;
            for (int index = 0; index < toTransfer.Length; index += 4)
            {
                value = toTransfer.Substring(index, Math.Min(4, toTransfer.Length - index)).PadRight(4, '0');
                Trace.WriteLine(string.Concat(new object[] { "SHG::CommunicationProvider::WriteParameters()::Transfer mbAddress=", startAddress, " value=", value}));
                var returns = protocolsManager.ExecuteCommunicationService(MODBUS_WRITE_PARAMETER_SERVICE,
                    new object[] { connectionId, startAddress, value, TIME_OUT });
                startAddress++;
                // Success here checks only the reply length, unlike WriteParameter, which also
                // requires the echoed connection id.
                if (returns == null || returns.Length != 1)
                {
                    Success = false;
                    break;
                }
            }
            return Success;
        }

        #endregion methods
    }
}
