/*
 * Checks the internal Modbus TCP convertor, reached by reflection. xUnit builds a new test
 * instance per fact, so each test gets a fresh convertor that has already handled a connection
 * request. Each test frames a PS3 request into an FDT transaction request, then wraps a
 * hand-written response frame in an FDT TransactionResponse and converts it back. The tests check
 * the hex byteArray of the request, decoding of a normal reply and an exception reply, and
 * rejection of a reply whose transaction does not match the request.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.TechnologicalKernel
{
    /// <summary>
    /// The Modbus TCP protocol's convertor (internal to the DTM, reached by reflection): PS3 requests become
    /// Modbus TCP frames in FDT transaction requests, and the frames of the FDT responses become PS3 responses.
    /// </summary>
    public class ModbusTCPConvertorTests
    {
        private const string Fdt = "<FDT xmlns=\"x-schema:FDTModbusTCPCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        /// <summary>
        /// Because throwOnError is true, a renamed or moved convertor type fails the test class as
        /// soon as it is built.
        /// </summary>
        private readonly Type convertorType = typeof(ProductDtm).Assembly.GetType("TechnologicalKernel.Communication.Protocols.ModbusTCPConvertor", true);
        private readonly object convertor;

        public ModbusTCPConvertorTests()
        {
            // NonPublic is in the binding flags so a non-public constructor is found; of its four
            // arguments only the id "DTM1" is set.
            convertor = Activator.CreateInstance(convertorType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { null, null, "DTM1", null }, null);
            Call("ToFdtConnectionRequest", "<MBConnectRequest ipaddress=\"127.0.0.1\" tcpport=\"502\" unitid=\"1\" timeOut=\"1000\"/>");
        }

        private string Call(string method, string xml)
        {
            try
            {
                // The method is looked up by name and gets a new XmlReader over the given text on
                // each call.
                return (string)convertorType.GetMethod(method).Invoke(convertor, new object[] { XmlReader.Create(new StringReader(xml)) });
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets Assert.Throws<FormatException> see the
                // convertor's own exception rather than TargetInvocationException.
                throw e.InnerException;
            }
        }

        private static string Response(string frame)
        {
            // The response uses communicationReference "c1", the same as every request in these
            // tests, so only the frame inside it differs.
            return Fdt + "<TransactionResponse communicationReference=\"c1\"><fdt:CommunicationData byteArray=\"" + frame + "\"/></TransactionResponse></FDT>";
        }

        [Fact]
        public void ReadHoldingRegistersIsFramedAndItsReplyDecoded()
        {
            string request = Call("ToFdtTransactionRequest",
                "<MBReadHoldingRegistersRequest communicationReference=\"c1\" startAddress=\"3201\" quantity=\"2\" timeOut=\"1000\"/>");

            // MBAP: transaction 1, protocol 0, length 6, unit 1; PDU: function 3, address 0x0C81, 2 registers.
            Assert.Contains("byteArray=\"00010000000601030C810002\"", request);
            Assert.Contains("communicationReference=\"c1\"", request);

            // The data of the reply's registers, 0001 and 0002, comes back as one hex value
            // "00010002".
            string reply = Call("ToPs3TransactionResponse", Response("00010000000701030400010002"));

            Assert.Contains("<ReadHoldingRegistersRsp", reply);
            Assert.Contains("value=\"00010002\"", reply);
        }

        [Fact]
        public void ExceptionReplyBecomesModbusExceptionResponse()
        {
            Call("ToFdtTransactionRequest", "<MBWriteSingleRegisterRequest communicationReference=\"c1\" address=\"8503\" value=\"32768\"/>");

            // In the PDU 86 02, function 6 has its exception bit set (0x86) and the exception code
            // is 2, which gives the functionCode and exceptionCode asserted below.
            string reply = Call("ToPs3TransactionResponse", Response("000100000003018602"));

            Assert.Contains("<ModbusExceptionRsp", reply);
            Assert.Contains("functionCode=\"6\"", reply);
            Assert.Contains("exceptionCode=\"2\"", reply);
        }

        [Fact]
        public void ReplyToAnotherTransactionIsRejected()
        {
            Call("ToFdtTransactionRequest", "<MBReadHoldingRegistersRequest communicationReference=\"c1\" startAddress=\"0\" quantity=\"1\"/>");

            // The reply carries transaction 2, while the only request was framed with transaction
            // 1, so the convertor rejects it with a FormatException.
            Assert.Throws<FormatException>(() => Call("ToPs3TransactionResponse", Response("0002000000050103020001")));
        }
    }
}
