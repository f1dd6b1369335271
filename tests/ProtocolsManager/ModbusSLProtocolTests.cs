/*
 * Checks the encode and decode pair of three Modbus SL requests against literal byte frames.
 * EncodeInNativeFormat turns an address, a register or object id and values into a Modbus PDU, and
 * DecodeFromNativeFormat turns a reply PDU into an object array. The read and write decodes return
 * the address given at encode first. A second test shows that an exception reply decodes to null.
 */
using System.Collections.Generic;
using RENLAVO.ProtMgr.ModbusSL;
using Xunit;

namespace DriveDtm.Tests.ProtocolsManager
{
    /// <summary>
    /// The Modbus SL protocol's requests in their native format: the Modbus PDUs they send and the responses they read from
    /// the device's replies.
    /// </summary>
    public class ModbusSLProtocolTests
    {
        [Fact]
        public void RequestsAreModbusPdusAndRepliesTheirResponses()
        {
            ReadParameterRequest read = new ReadParameterRequest(null, null);
            // Worked: function 0x03 (read holding registers), register 20028 = 0x4E3C, count 2 =
            // 0x0002.
            Assert.Equal(new byte[] { 0x03, 0x4E, 0x3C, 0x00, 0x02 }, read.EncodeInNativeFormat("1:255", (ushort)20028, 2, 20000));
            // Reply: function 0x03, byte count 4, then four data bytes rendered as the hex string
            // "0001ABCD"; "1:255" is the address given at encode.
            Assert.Equal(new object[] { "1:255", "0001ABCD" }, read.DecodeFromNativeFormat(new byte[] { 0x03, 0x04, 0x00, 0x01, 0xAB, 0xCD }));

            WriteParameterRequest write = new WriteParameterRequest(null, null);
            // One register value "0007" gives function 0x06 (write single register) at 20026 =
            // 0x4E3A with value 0x0007.
            Assert.Equal(new byte[] { 0x06, 0x4E, 0x3A, 0x00, 0x07 }, write.EncodeInNativeFormat("1:255", (ushort)20026, "0007", 20000));
            // Two registers "00011170" give function 0x10 (write multiple): address 3000 = 0x0BB8,
            // count 2, byte count 4, then the four data bytes.
            Assert.Equal(new byte[] { 0x10, 0x0B, 0xB8, 0x00, 0x02, 0x04, 0x00, 0x01, 0x11, 0x70 }, write.EncodeInNativeFormat("1:255", (ushort)3000, "00011170", 20000));
            // The echo of a write multiple decodes to the address alone.
            Assert.Equal(new object[] { "1:255" }, write.DecodeFromNativeFormat(new byte[] { 0x10, 0x0B, 0xB8, 0x00, 0x02 }));

            IdentificationRequest identification = new IdentificationRequest(null, null);
            // 0x2B with MEI type 0x0E is Modbus read device identification; the 0x01 argument
            // becomes the read code, followed by object id 0x00.
            Assert.Equal(new byte[] { 0x2B, 0x0E, 0x01, 0x00 }, identification.EncodeInNativeFormat("1:255", (byte)0x01, 20000));
            // Reply layout: 2B 0E, read code 01, conformity 81, more-follows 00, next object 00,
            // object count 02, then id 00 length 2 "ZE" and id 01 length 1 "T".
            object[] device = identification.DecodeFromNativeFormat(new byte[] { 0x2B, 0x0E, 0x01, 0x81, 0x00, 0x00, 0x02, 0x00, 0x02, (byte)'Z', (byte)'E', 0x01, 0x01, (byte)'T' });
            Assert.Equal(7, device.Length);
            // The seventh element lists each object as its id in two-digit hex and its text.
            Assert.Equal(new List<string[]> { new[] { "00", "ZE" }, new[] { "01", "T" } }, (List<string[]>)device[6]);
        }

        [Fact]
        public void AnExceptionReplyGivesNoResponse()
        {
            ReadParameterRequest read = new ReadParameterRequest(null, null);
            // The request is encoded first, as in the test above, so the decode follows a request
            // of its own.
            read.EncodeInNativeFormat("1:255", (ushort)9999, 1, 20000);

            // Illegal data address: the function code with its high bit set, then the exception code.
            Assert.Null(read.DecodeFromNativeFormat(new byte[] { 0x83, 0x02 }));
        }
    }
}
