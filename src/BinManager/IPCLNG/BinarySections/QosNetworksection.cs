/*
 * Decodes one network's quality-of-service settings from a fixed byte layout. The layout is an
 * enable byte, a network id byte, a 32-bit valid-bits word, control and 802.1Q tag bytes, and a
 * 16-bit VLAN id. DSCP priority and queue-mapping bytes follow for several traffic classes and for
 * Modbus and NTP. Decode reads from index 0 of the array it receives and fills the private fields
 * in layout order.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class QosNetworksection : Mx80BinarySection {

		byte byQOSSettingEnabled;
		byte byNetworkId;
		uint dwParameterValidBits;
		byte byQOSControl;
		byte by8021QTagEnable;
		ushort wVLANId;
		byte byDSCP_PTPEventPriority;
		byte byDSCP_PTPGeneralPriority;
		byte byDSCP_UrgentPriority;
		byte byDSCP_ScheduledPriority;
		byte byDSCP_HighPriority;
		byte byDSCP_LowPriority;
		byte byDSCP_ExplicitPriority;
		byte byDSCP_PTPEventQueueMapping;
		byte byDSCP_PTPGeneralQueueMapping;
		byte byDSCP_PTPUrgentQueueMapping;
		byte byDSCP_PTPScheduledQueueMapping;
		byte byDSCP_PTPHighQueueMapping;
		byte byDSCP_PTPLowQueueMapping;
		byte byDSCP_PTPExplicitQueueMapping;
		byte byModbusTCPIOScanningPriority;
		byte byModbusExplicitPriority;
		byte byDSCPNTPPriority;
		byte byModbusTCPIOQueueMapping;
		byte byModbusExplicitQueueMapping;
		byte byDSCPNTPQueueMapping;
		/// <summary>
		/// Six bytes marked reserved by the attribute; Decode does not read them.
		/// </summary>
		[ReservedArea]
		byte[] reserved = new byte[6];

		public QosNetworksection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			byQOSSettingEnabled = data[index++];
			byNetworkId = data[index++];
			// Bytes 2–5, read in BitConverter's host byte order; BitConverter does not move index,
			// so it is advanced by hand on the next line.
			dwParameterValidBits = BitConverter.ToUInt32(data, index);
			index += 4;
			byQOSControl = data[index++];
			by8021QTagEnable = data[index++];
			// Bytes 8–9 hold the VLAN id, again advanced by hand.
			wVLANId = BitConverter.ToUInt16(data, index);
			index+= 2;
			// Seven priority bytes at offsets 10–16, then seven queue-mapping bytes at 17–23 in
			// the same class order.
			byDSCP_PTPEventPriority = data[index++];
			byDSCP_PTPGeneralPriority = data[index++];
			byDSCP_UrgentPriority = data[index++];
			byDSCP_ScheduledPriority = data[index++];
			byDSCP_HighPriority = data[index++];
			byDSCP_LowPriority = data[index++];
			byDSCP_ExplicitPriority = data[index++];
			byDSCP_PTPEventQueueMapping = data[index++];
			byDSCP_PTPGeneralQueueMapping = data[index++];
			byDSCP_PTPUrgentQueueMapping = data[index++];
			byDSCP_PTPScheduledQueueMapping = data[index++];
			byDSCP_PTPHighQueueMapping = data[index++];
			byDSCP_PTPLowQueueMapping = data[index++];
			byDSCP_PTPExplicitQueueMapping = data[index++];
			// Offsets 24–26 hold the Modbus I/O scanning, Modbus explicit and NTP priorities;
			// 27–29 hold their queue mappings.
			byModbusTCPIOScanningPriority = data[index++];
			byModbusExplicitPriority = data[index++];
			byDSCPNTPPriority = data[index++];
			byModbusTCPIOQueueMapping = data[index++];
			byModbusExplicitQueueMapping = data[index++];
			// Offset 29 is the last byte decoded, so index is not advanced; input shorter than 30
			// bytes throws IndexOutOfRangeException.
			byDSCPNTPQueueMapping = data[index];
		}
	}
}
