/*
 * Decodes a syslog configuration block made of a fixed 29-byte header followed by a run of
 * variable-length event sections. Decode moves a running index past each header field.
 * ParseEventSections gives each event its start index and takes the next start from that event's
 * NextPeerIndex.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class SysLogSection : Mx80BinarySection {
		[DecodeAsIPAddress]
		uint dwIPAddressOfSysLogServer;
		byte byVersionNumber;
		byte bySysLogTransport;
		ushort wPortNumber;
		byte byswTimeStampConfig;
		uint dwLogStorageSize;
		uint dwEventLogStoragePolicy;
		byte byswSecuritySetting;
		byte byHostNameConf;
		byte byEventTypeOrigin;
		[DecodeAsIPAddress]
		uint dwCataloguePath;
		byte bySquelchLevel;
		uint dwNumberOfEventTypes;
		[DecodeAsSubSection]
		public BinaryList<SysLogEventSection> EventList = new BinaryList<SysLogEventSection>();
		[DecodeAsSubSection]
		public BinaryList<SysLogStructureDataElement> DataElements = new BinaryList<SysLogStructureDataElement>();
		[DecodeAsSubSection]
		public BinaryList<SysLogParameterSection> ParamValues = new BinaryList<SysLogParameterSection>();

		public SysLogSection(byte[] data, ulong offset)
			: base(data, offset) {
			this.BinSectionName = "ST_SYSLOG";
		}

		/// <summary>
		/// BitConverter reads multi-byte fields in the machine's byte order. The offsets are IP
		/// 0–3, port 6–7, log size 9–12, policy 13–16, catalogue 20–23 and event count 25–28.
		/// </summary>
		public override void Decode(byte[] data) {
			ushort index = 0;
			dwIPAddressOfSysLogServer = BitConverter.ToUInt32(data, index);
			index += 4;
			byVersionNumber = data[index++];
			bySysLogTransport = data[index++];
			wPortNumber = BitConverter.ToUInt16(data, index);
			index += 2;
			byswTimeStampConfig = data[index++];
			dwLogStorageSize = BitConverter.ToUInt32(data, index);
			index += 4;
			dwEventLogStoragePolicy = BitConverter.ToUInt32(data, index);
			index += 4;
			byswSecuritySetting = data[index++];
			byHostNameConf = data[index++];
			byEventTypeOrigin = data[index++];
			dwCataloguePath = BitConverter.ToUInt32(data, index);
			index += 4;
			bySquelchLevel = data[index++];
			dwNumberOfEventTypes = BitConverter.ToUInt32(data, index);
			index += 4;
			index = ParseEventSections(data, index, dwNumberOfEventTypes);
		}

		/// <summary>
		/// Events are chained, each starting where the previous one's NextPeerIndex points, so
		/// their lengths need not be known here. Names count from 1, and a zero count returns the
		/// index unchanged.
		/// </summary>
		private ushort ParseEventSections(byte[] data, ulong index, uint eventCount) {
			for (int i = 1; i <= eventCount; i++) {
					SysLogEventSection @event = new SysLogEventSection(data, index) { BinSectionName = "Event :  " + i };
					this.EventList.Add(@event);
					index = @event.NextPeerIndex;
			}
			return (ushort)index;
		}
	}
}
