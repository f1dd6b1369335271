/*
 * Checks the EtherNet/IP electronic data sheet model in three ways. The first test parses a sheet
 * held in a string into its file, device, parameter, assembly and connection entries. The second
 * builds a model in code, writes it with EdsGenerator, imports the output and exports it again to
 * get identical text. The third rejects an entry that has no value. Each test starts from a fresh
 * EthernetIpEdsModel, and a connection field that names a parameter is read through that same
 * model, so the literal a connection gives depends on the parameters the model holds.
 */
using System;
using System.IO;
using EthernetIpEdsManager;
using EthernetIpEdsManager.EdsModel;
using EthernetIpEdsManager.EdsModel.Classes;
using EthernetIpEdsManager.EdsModel.Helpers;
using Xunit;

namespace DriveDtm.Tests.EdsModel
{
    public class EthernetIpEdsModelTests
    {
        /// <summary>
        /// The sheet packs in the cases the parser has to handle: a comment after '$' on the
        /// Revision line, a ';' and commas inside quoted strings, empty fields between commas,
        /// hexadecimal and decimal numbers in one entry, and entries spread over several lines up
        /// to their closing ';'.
        /// </summary>
        private const string Eds =
            "$ EZ-EDS Version 3.9 Generated Electronic Data Sheet\n" +
            "[File]\n" +
            "        DescText = \"TeSys island EDS file\";\n" +
            "        CreateDate = 04-27-2021;\n" +
            "        Revision = 1.2;          $ revision of this file\n" +
            "[Device]\n" +
            "        VendCode = 243;\n" +
            "        VendName = \"Zallanex Electric\";\n" +
            "        ProdCode = 5121;\n" +
            "        ProdName = \"TeSys island\";\n" +
            "[Params]\n" +
            "        Param1 =\n" +
            "                0,,,0x0000,0xC8,4,\n" +
            "                \"RPI\",\"microsecond\",\"Requested packet interval; in us\",\n" +
            "                0x1388,3200000,0x186A0,\n" +
            "                ,,,,\n" +
            "                ,,,,\n" +
            "                0;\n" +
            "        Param2 =\n" +
            "                0,6,\"20 04 24 64 30 03\",0x0000,0xC7,2,\n" +
            "                \"Motor current, phase 1\",\"A\",\"\",\n" +
            "                0,0xFFFF,0,\n" +
            "                1,1,1,0,\n" +
            "                ,,,,\n" +
            "                2;\n" +
            "        Enum2 = 0,\"Off\", 1,\"On, running\";\n" +
            "[Assembly]\n" +
            "        Object_Name = \"Assembly Object\";\n" +
            "        Assem1 =\n" +
            "                \"InputAssembly\",\n" +
            "                \"20 04 24 65\",\n" +
            "                4,\n" +
            "                0x0000,,,\n" +
            "                16,Param2,\n" +
            "                16,;\n" +
            "[Connection Manager]\n" +
            "        Object_Name = \"Connection Manager Object\";\n" +
            "        Connection1 =\n" +
            "                0x04010002,             $ trigger and transport\n" +
            "                0x44640405,\n" +
            "                Param1,0,,\n" +
            "                Param1,4,Assem1,\n" +
            "                ,,\n" +
            "                ,,\n" +
            "                \"Input only\",\n" +
            "                \"\",\n" +
            "                \"20 04 24 66 2C 64 2C 65\";\n" +
            "[Capacity]\n" +
            "        TSpec1 = Rx, 2, 10;\n";

        [Fact]
        public void AnEdsFileIsReadIntoTheModel()
        {
            EthernetIpEdsModel model = new EthernetIpEdsModel();
            model.ImportValues(Eds);

            Assert.Equal("TeSys island EDS file", model.File.DescText);
            // Only 1.2 is kept, because the '$' comment after the ';' is not part of the value.
            Assert.Equal("1.2", model.File.Revision);
            Assert.Equal("Zallanex Electric", model.Device.VendName);
            Assert.Equal("5121", model.Device.ProdCode);

            Parameter rpi = model.Parameters["Param1"];
            Assert.Equal("RPI", rpi.name);
            Assert.Equal("UDINT", rpi.GetIecDataType());
            // Hex fields are read as numbers, so 0x1388 gives 5000 and 0x186A0 gives 100000; the
            // maximum, 3200000, is compared as a long.
            Assert.Equal(5000, rpi.minDataValues.Value);
            Assert.Equal(3200000L, rpi.maxDataValues.Value);
            Assert.Equal(100000, rpi.defaultDataValues.Value);
            // The ';' inside the quoted help text does not end the Param1 entry.
            Assert.Equal("Requested packet interval; in us", rpi.help);
            Assert.Equal("Motor current, phase 1", model.Parameters["Param2"].name);
            // The empty scaling fields ',,,,' leave the scaling unset (null) rather than zero.
            Assert.Null(rpi.multScaling);
            // Enum2 attaches its pairs to Param2, and the comma inside "On, running" stays in the
            // description.
            Assert.Equal(new[] { "Off", "On, running" }, model.Parameters["Param2"].Enums.ConvertAll(e => e.Description));
            // The keys come back in the order the entries appear in the sheet.
            Assert.Equal(new[] { "Param1", "Param2" }, model.Parameters.Keys);
            Assert.Equal(new[] { "Assem1" }, model.Assemblies.Keys);

            Assembly input = model.Assemblies["Assem1"];
            Assert.Equal("InputAssembly", input.Name);
            Assert.Equal(4, input.DataSize.Value);
            // The trailing "16,;" still makes a second 16-bit link, with an empty Id; 16 + 16 bits
            // match the 4-byte DataSize.
            Assert.Equal(new[] { 16, 16 }, input.BitSizeLinks.ConvertAll(link => link.BitSize));
            Assert.Equal(new[] { "Param2", "" }, input.BitSizeLinks.ConvertAll(link => link.Id));

            Connection connection = model.Connections["Connection1"];
            Assert.Equal("Input only", connection.Name);
            // The second number of Connection1 is the connection type, kept as its raw value; the
            // first, 0x04010002, is decoded into the trigger and transport checked next.
            Assert.Equal(0x44640405, connection.ConnectionType.RawValue);
            Assert.True(connection.TriggerAndTransport.TriggerCyclic);
            Assert.Equal(TriggerAndTransport.TransportTypeEnum.TransportTypeExclusiveOwner, connection.TriggerAndTransport.TransportType);
            Assert.Equal(100000, connection.T2ORPI.Literal); // the default value of the parameter it names
            // O2TSize is the literal 0 written in the sheet, not a parameter reference.
            Assert.Equal(0, connection.O2TSize.Literal);
            Assert.Equal("20 04 24 66 2C 64 2C 65", connection.Path);
        }

        [Fact]
        public void AnEdsFileGeneratedFromAModelBuiltAsTheExportDoesReadsBackTheSame()
        {
            // Built as 001's TeSys island EDS export builds it
            EthernetIpEdsModel model = new EthernetIpEdsModel();
            model.File.DescText = "TeSys island EDS file export";
            model.File.Revision = "1.0";
            model.Device.VendCode = "243";
            model.Device.ProdName = "TeSys island";
            Parameter rpi = new Parameter
            {
                Id = "Param1", name = "RPI", dataType = new Integer(200), dataSize = new Integer(4), descriptor = new Integer(0),
                minDataValues = new Integer(5000), maxDataValues = new Integer64(3200000L), defaultDataValues = new Integer(100000)
            };
            model.Parameters.Add(rpi.Id, rpi);
            Assembly input = new Assembly(model) { Id = "Assem1", Name = "InputAssembly" };
            input.BitSizeLinks.Add(new BitSizeLink(16, "Param1"));
            // One 16-bit link gives 2 bytes, the DataSize set here and written as the T2O size "2"
            // below.
            input.DataSize = 2;
            input.LinkPathHexBin = "20 65 24 01";
            model.Assemblies.Add(input.Id, input);
            model.Connections.Add("Connection1", new Connection(model)
            {
                Name = "Listen only connection",
                TriggerAndTransport = new TriggerAndTransport { RawValue = 0x01010002 },
                ConnectionType = new ConnectionType(0x44240405),
                O2TRPI = new ParamReferencedLiteral(rpi.Id, model),
                O2TSize = new ParamReferencedLiteral("0", model),
                O2TFormat = "",
                T2ORPI = new ParamReferencedLiteral(rpi.Id, model),
                T2OSize = new ParamReferencedLiteral("" + input.DataSize, model),
                T2OFormat = "Assem1",
                Path = "20 04 24 66 2C C7 2C 65"
            });
            // GetTempFileName creates the file, and the finally block deletes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                EdsGenerator.Generate(model, file);
                EthernetIpEdsModel read = new EthernetIpEdsModel();
                read.ImportValues(File.ReadAllText(file));

                // Reimporting and exporting has to reproduce the generated text character for
                // character, so the parser loses and reorders nothing the generator writes.
                Assert.Equal(File.ReadAllText(file), read.ExportValues());
                Assert.Equal(2, read.Connections["Connection1"].T2OSize.Literal);
                Assert.Equal(0x01010002, read.Connections["Connection1"].TriggerAndTransport.RawValue);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnEntryWithoutValueIsAParserError()
        {
            EthernetIpEdsModel model = new EthernetIpEdsModel();

            // Assert.Throws requires the exact Exception type; an entry with no '=' and value has
            // to fail the import, and the message names its section.
            Exception error = Assert.Throws<Exception>(() => model.ImportValues("[Assembly]\nAssem1;\n"));
            Assert.Contains("[Assembly] Parser error", error.Message);
        }
    }
}
