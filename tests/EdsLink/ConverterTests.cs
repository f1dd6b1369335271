using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EdsL5XConverter.EdsLink;
using EdsL5XConverter.RockwellLink;
using Xunit;

namespace DriveDtm.Tests.EdsLink
{
    public class ConverterTests : IDisposable
    {
        // One avatar "Motor1" in the cyclic connection (input Assem1, output Assem2, the ids 001's export passes)
        // and one explicit (acyclic) assembly "Motor1_Settings".
        private const string Eds = @"$ EDS written for the test
[File]
        DescText = ""Test island"";
        Revision = 1.0;

[Params]
        Param1 = 0,,,0x0000,0xC7,2,""Motor Current"",""A"","""",0,0x7FFF,0;
        Param2 = 0,,,0x0000,0xC6,1,""Motor Status"","""","""",0,0xFF,0;
        Enum2 = 0,""Ready"",1,""Running"",2,""Reserved"",3,""Fault"";
        Param3 = 0,,,0x0000,0xC7,2,""Motor Command"","""","""",0,0x7FFF,0;
        Param4 = 0,,,0x0000,{0},4,""Trip Class"","""","""",0,0x7FFFFFFF,0;

[Assembly]
        Assem1 = ""Input"",""20 04 24 64"",,0x0000,,,24,Assem11;
        Assem11 = ""Motor1"","""",,,,,16,Param1,8,Param2;
        Assem2 = ""Output"",""20 04 24 96"",,0x0000,,,16,Assem21;
        Assem21 = ""Motor1"","""",,,,,16,Param3;
        Assem5 = ""Motor1_Settings"",""20 0F 24 04"",,0x0000,,,32,Param4;

[Connection Manager]
        Connection1 = 0x04010002,0x44640405,,2,Assem2,,3,Assem1,,,""Exclusive Owner"","""",""20 04 24 05 2C 96 2C 64"";
";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "EdsLinkTests-" + Guid.NewGuid().ToString("N"));

        public ConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private Converter.L5xData Convert(string param4Type, string inputAssemId, out string errorLog)
        {
            string path = Path.Combine(folder, "island.eds");
            File.WriteAllText(path, Eds.Replace("{0}", param4Type));
            using (FileStream eds = new FileInfo(path).OpenRead())
            {
                return Converter.GenerateDeviceL5xData(eds, "TeSys1", "192.168.1.10", inputAssemId, "Assem2", true, out errorLog);
            }
        }

        [Fact]
        public void EdsFileIsConvertedToModuleAoiAndAcyclicDataL5x()
        {
            string errorLog;
            Converter.L5xData data = Convert("0xC4", "Assem1", out errorLog);

            Assert.Equal("", errorLog);

            XElement module = data.Module.Root.Element("Module");
            Assert.Equal("TeSys1", module.Attribute("Name").Value);
            Assert.Equal("192.168.1.10", module.Element("Ports").Element("Port").Attribute("Address").Value);
            XElement communications = module.Element("Communications");
            Assert.Equal("3", communications.Attribute("PrimCxnInputSize").Value);
            Assert.Equal("2", communications.Attribute("PrimCxnOutputSize").Value);
            Assert.Equal("AB:ETHERNET_MODULE_SINT_3Bytes:I:0",
                communications.Descendants("InputTag").Single().Element("Data").Element("Structure").Attribute("DataType").Value);

            XElement[] aois = data.Aoi.Descendants("AddOnInstructionDefinition").ToArray();
            Assert.Equal(new[] { "Motor1", "Motor1_Settings" }, aois.Select(aoi => aoi.Attribute("Name").Value));

            // The avatar's parameters: the 16-bit current (swapped bytes), one BOOL a named bit of the status enum
            // ("Reserved" bits get none), the command going to the device.
            XElement[] parameters = aois[0].Element("Parameters").Elements("Parameter").ToArray();
            Assert.Equal(new[] { "EnableIn", "EnableOut", "TeSys1_Input", "TeSys1_Output", "Motor_Current", "Ready", "Running", "Fault", "Motor_Command" },
                parameters.Select(p => p.Attribute("Name").Value));
            XElement current = parameters.Single(p => p.Attribute("Name").Value == "Motor_Current");
            Assert.Equal("INT", current.Attribute("DataType").Value);
            Assert.Equal("Output", current.Attribute("Usage").Value);
            Assert.Equal("Input", parameters.Single(p => p.Attribute("Name").Value == "Motor_Command").Attribute("Usage").Value);

            string[] rungs = aois[0].Descendants("Rung").Select(r => r.Element("Text").Value).ToArray();
            Assert.Equal(new[]
            {
                "COP(TeSys1_Input.Data[0],_Motor_Current,2)SWPB(_Motor_Current, REVERSE, Motor_Current);",
                "XIC(TeSys1_Input.Data[2].0)OTE(Ready);",
                "XIC(TeSys1_Input.Data[2].1)OTE(Running);",
                "XIC(TeSys1_Input.Data[2].3)OTE(Fault);",
                "SWPB(Motor_Command, REVERSE, _Motor_Command)COP(_Motor_Command,TeSys1_Output.Data[0],2);"
            }, rungs);

            // The explicit assembly becomes a CIP Generic read message of class 0x0F, instance 4, into the acyclic buffer.
            XElement message = data.ExplicitData.Descendants("MessageParameters").Single();
            Assert.Equal("16#0001", message.Attribute("ServiceCode").Value);
            Assert.Equal("16#000F", message.Attribute("ObjectType").Value);
            Assert.Equal("4", message.Attribute("TargetObject").Value);
            Assert.Equal("TeSys1_AcyclicBuffer.DATA[0]", message.Attribute("DestinationTag").Value);
            Assert.Equal("Motor1", data.ExplicitData.Descendants("Routine").Single().Attribute("Name").Value);
        }

        [Fact]
        public void EdsWhoseFormatsHoldParametersIsConvertedToOneAoi()
        {
            // The other form of EDS: the connection's formats hold the parameters themselves, not an assembly an avatar.
            string path = Path.Combine(folder, "flat.eds");
            string flat = Eds.Replace("{0}", "0xC4").Replace("24,Assem11;", "16,Param1,8,Param2;").Replace("16,Assem21;", "16,Param3;");
            File.WriteAllLines(path, flat.Split('\n').Where(line => !line.Contains("Assem11 =") && !line.Contains("Assem21 =")));
            string errorLog;
            Converter.L5xData data;
            using (FileStream eds = new FileInfo(path).OpenRead())
            {
                data = Converter.GenerateDeviceL5xData(eds, "TeSys1", "192.168.1.10", "Assem1", "Assem2", true, out errorLog);
            }

            Assert.Equal("", errorLog);
            Assert.Equal("3", data.Module.Descendants("Communications").Single().Attribute("PrimCxnInputSize").Value);
            // One AOI for the connection, with the avatar's parameters and rungs of the assembly form.
            XElement aoi = data.Aoi.Descendants("AddOnInstructionDefinition").First();
            Assert.Equal(new[]
            {
                "COP(TeSys1_Input.Data[0],_Motor_Current,2)SWPB(_Motor_Current, REVERSE, Motor_Current);",
                "XIC(TeSys1_Input.Data[2].0)OTE(Ready);",
                "XIC(TeSys1_Input.Data[2].1)OTE(Running);",
                "XIC(TeSys1_Input.Data[2].3)OTE(Fault);",
                "SWPB(Motor_Command, REVERSE, _Motor_Command)COP(_Motor_Command,TeSys1_Output.Data[0],2);"
            }, aoi.Descendants("Rung").Select(r => r.Element("Text").Value));
            Assert.Equal(new[] { "EnableIn", "EnableOut", "TeSys1_Input", "TeSys1_Output", "Motor_Current", "Ready", "Running", "Fault", "Motor_Command" },
                aoi.Element("Parameters").Elements("Parameter").Select(p => p.Attribute("Name").Value));
        }

        private Converter.L5xData ConvertEds(string eds, out string errorLog)
        {
            string path = Path.Combine(folder, "other.eds");
            File.WriteAllText(path, eds);
            using (FileStream file = new FileInfo(path).OpenRead())
            {
                return Converter.GenerateDeviceL5xData(file, "TeSys1", "192.168.1.10", "Assem1", "Assem2", true, out errorLog);
            }
        }

        [Fact]
        public void ConnectionWithBlankSizesTakesTheSizesOfItsAssemblies()
        {
            string errorLog;
            Converter.L5xData data = ConvertEds(Eds.Replace("{0}", "0xC4").Replace(",,2,Assem2,,3,Assem1,", ",,,Assem2,,,Assem1,"), out errorLog);

            Assert.Equal("", errorLog);
            XElement communications = data.Module.Descendants("Communications").Single();
            Assert.Equal("3", communications.Attribute("PrimCxnInputSize").Value);
            Assert.Equal("2", communications.Attribute("PrimCxnOutputSize").Value);
        }

        [Fact]
        public void EnumerationWithAValuePastTheParametersBitsIsConverted()
        {
            string errorLog;
            Converter.L5xData data = ConvertEds(Eds.Replace("{0}", "0xC4").Replace("3,\"Fault\";", "3,\"Fault\",8,\"Tripped\";"), out errorLog);

            Assert.Equal("", errorLog);
            // One BOOL a bit of the byte; the value past its eight bits gets none.
            Assert.Equal(new[] { "XIC(TeSys1_Input.Data[2].0)OTE(Ready);", "XIC(TeSys1_Input.Data[2].1)OTE(Running);", "XIC(TeSys1_Input.Data[2].3)OTE(Fault);" },
                data.Aoi.Descendants("Rung").Select(r => r.Element("Text").Value).Where(text => text.StartsWith("XIC")));
        }

        [Fact]
        public void UnsignedDintMaximumWithTheTopBitSetIsReadWhole()
        {
            string path = Path.Combine(folder, "udint.eds");
            File.WriteAllText(path, Eds.Replace("{0}", "0xC8").Replace("0x7FFFFFFF", "0xFFFFFFFF"));
            EdsData data;
            using (FileStream eds = new FileInfo(path).OpenRead())
            {
                data = ParsingTool.GetEdsData(eds);
            }

            Parameter tripClass = (Parameter)data.ExplicitData.Single().Assembly.Members.Single();
            Assert.Equal(0xFFFFFFFFL, tripClass.MaxValue);
        }

        [Fact]
        public void BooleanParameterIsRejected()
        {
            string errorLog;
            Converter.L5xData data = Convert("0xC1", "Assem1", out errorLog);

            Assert.Null(data);
            Assert.Equal("EDS must not contain Parameters of type Boolean (0xC1). Enumerations should be used instead;", errorLog);
        }

        [Fact]
        public void AssemblyPairWithoutConnectionIsRejected()
        {
            string errorLog;
            Converter.L5xData data = Convert("0xC4", "Assem5", out errorLog);

            Assert.Null(data);
            Assert.Equal("Connection must not be null;", errorLog);
        }
    }
}
