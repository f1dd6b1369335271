/*
 * Decodes a syslog event record starting at the section's own Offset within the array passed in.
 * The record holds a 32-byte event type, 256 bytes of service data, severity and facility bytes, a
 * 128-byte message, and a counted run of single-byte structured-data elements. The index reached
 * at the end is kept and exposed as NextPeerIndex.
 */
using System;
using System.Collections.Generic;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class SysLogEventSection : Mx80BinarySection {
		[DecodeAsAsciiString]
		byte[] szEventType = new byte[32];
		[NonBinaryMember]
		ushort nextPeerIndex;
		byte[] dwSysLogServices = new byte[256];
		byte byEventSeverity;
		byte byEventFacility;
		byte[] szMessageContent = new byte[128];
		byte bynumberOfSdElement;
		[DecodeAsSubSection]
		public List<byte> SdElements = new List<byte>();

		public SysLogEventSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			// Offset is cast to ushort, so positions above 65535 wrap.
			ushort index = (ushort)Offset;
			Array.Copy(data, index, this.szEventType, 0, 32);
			index += 32;
			Array.Copy(data, index, this.dwSysLogServices, 0, 256);
			index += 256;
			byEventSeverity = data[index++];
			byEventFacility = data[index++];
			Array.Copy(data, index, this.szMessageContent, 0, 128);
			index += 128;
			// The count byte sits at Offset+419; a count of 3 reads three element bytes and leaves
			// index at Offset+422.
			bynumberOfSdElement = data[index++];
			for (int i = 0; i < bynumberOfSdElement; i++) {
				this.SdElements.Add(data[index++]);
			}
			this.nextPeerIndex = index;
		}

		public uint NextPeerIndex
		{
			get
			{
				return nextPeerIndex;
			}
		}
	}
}
