/*
 * Checks the island's EDS generators against a parameters-manager test kernel. Each test registers
 * a device parameter model and an avatar topology in the kernel's elements provider under fixed
 * ids. It then writes an XML data definition to the test's bin folder, runs a generator from that
 * file to an EDS file, and reads the result back through the EDS model. The generators receive
 * only the kernel and two file paths, so every registration and the definition file must exist
 * before GenerateEds is called. The last test runs with no definition file, and checks that the
 * failure is an IOException and that no EDS file is left.
 */
using System;
using System.IO;
using System.Linq;
using AladdinDriveFunctionServices.EDS;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using DtmCommonShared;
using EthernetIpEdsManager.EdsModel;
using ParametersManager.Architecture;
using Xunit;

namespace DriveDtm.Tests.AladdinDriveFunctionServices
{
    /// <summary>
    /// The EDS export of the island (the job the L5X export service runs first): the avatars of the topology, named
    /// by their device's parameters, with their cyclic data taken from the data definition file.
    /// </summary>
    public class TesysIslandEdsGeneratorTests
    {
        /// <summary>
        /// Avatar M001 has a one-byte USINT input and a two-byte INT output, both at byte offset 0.
        /// The acyclic sections are empty. These types give the sizes the first test asserts: an
        /// assembly of 2 bytes for the INT and an "InputAssembly" of 1 byte for the USINT.
        /// </summary>
        private const string DataDefinition =
            "<Avatars>" +
            "<Avatar id='M001'><CyclicData>" +
            "<Input><Parameter type='USINT' byteOffset='0' dataId='D1' shortLabel='Status' min='0' max='255'/></Input>" +
            "<Output><Parameter type='INT' byteOffset='0' dataId='D2' shortLabel='Command' min='0' max='100'/></Output>" +
            "</CyclicData></Avatar>" +
            "<AcyclicData><Control/><Energy/><Diagnostic/></AcyclicData>" +
            "</Avatars>";

        /// <summary>
        /// The model holds a single parameter D67 in configuration IDENTIFICATION, whose Value
        /// defaults to "Motor1". That default is the name the first test expects on the two-byte
        /// assembly.
        /// </summary>
        private const string DeviceParameters =
            "<Model id='DeviceParameters'><Attributes><Attribute id='Value' dataTypeId='String' defaultValue=''/></Attributes>" +
            "<Parameters><Parameter id='D67'><Attribute attributeId='Value' defaultValue='Motor1'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='IDENTIFICATION'><Parameter parameterId='D67'/></Configuration></Configurations></Model>";

        [Fact]
        public void TheIslandIsExportedToAnEdsFile()
        {
            // The kernel is disposed at the end of the using block, after the EDS file has been
            // read back.
            using (PmTestKernel test = new PmTestKernel(null, null, null))
            {
                IKernel kernel = (IKernel)test.Kernel;
                ParametersManagerBrick motorParameters = test.Brick<ParametersManagerBrick>(PmTestKernel.PmBrickId);
                test.ParametersManager.LoadModelFromResource(DeviceParameters, null);
                // The element id embeds "DEV#Slot1", the same slot the avatar below is given,
                // which pairs that avatar with this parameter model.
                kernel.ElementsProvider.RegisterElement("ALADDIN#DEV#Slot1#DeviceModule.CD.ParameterModel", motorParameters);
                AvatarTopology topology = new AvatarTopology();
                topology.Avatars.Add(new AvatarInfo { ID = "M001", SlotId = "DEV#Slot1", Position = 1 });
                // The generator is given nothing but the kernel, so the topology can only reach it
                // through this registration id.
                kernel.ElementsProvider.RegisterElement("AvatarTopology", topology);
                string definitionFile = Path.Combine(test.BinFolder, "TesysIsland_IO_Data.xml");
                string edsFile = Path.Combine(test.BinFolder, "island.eds");
                File.WriteAllText(definitionFile, DataDefinition);

                new TesysIslandEdsGenerator(kernel).GenerateEds(definitionFile, edsFile);

                string eds = File.ReadAllText(edsFile);
                EthernetIpEdsModel read = new EthernetIpEdsModel();
                read.ImportValues(eds);
                Assert.Equal("TeSys island", read.Device.ProdName);
                // The expected order is RPI first, then the output's Command, then the input's
                // Status.
                Assert.Equal(new[] { "RPI", "Command", "Status" }, read.Parameters.Values.Select(p => p.name).ToArray());
                Assert.Contains(read.Assemblies.Values, a => a.Name == "Motor1" && a.DataSize.Value == 2);
                Assert.Contains(read.Assemblies.Values, a => a.Name == "InputAssembly" && a.DataSize.Value == 1);
                // One avatar with both input and output data is expected to give exactly two
                // connections.
                Assert.Equal(2, read.Connections.Count);
                // This section is checked on the raw text, since the EDS model is not queried for
                // it.
                Assert.Contains("[Ethernet Link Class]", eds);
            }
        }

        /// <summary>
        /// An avatar of the topology that the data definition does not hold has no cyclic data: the EDS file is written by both
        /// generators (the L5X and the EDS export's) with the other avatars' data.
        /// </summary>
        [Fact]
        public void AnAvatarWithoutCyclicDataIsExportedWithoutIt()
        {
            using (PmTestKernel test = new PmTestKernel(null, null, null))
            {
                IKernel kernel = (IKernel)test.Kernel;
                test.ParametersManager.LoadModelFromResource(DeviceParameters, null);
                kernel.ElementsProvider.RegisterElement("ALADDIN#DEV#Slot1#DeviceModule.CD.ParameterModel", test.Brick<ParametersManagerBrick>(PmTestKernel.PmBrickId));
                // Slot 2 is registered to the same brick, so avatar D001 has device parameters
                // even though the data definition holds no avatar D001.
                kernel.ElementsProvider.RegisterElement("ALADDIN#DEV#Slot2#DeviceModule.CD.ParameterModel", test.Brick<ParametersManagerBrick>(PmTestKernel.PmBrickId));
                AvatarTopology topology = new AvatarTopology();
                topology.Avatars.Add(new AvatarInfo { ID = "M001", SlotId = "DEV#Slot1", Position = 1 });
                topology.Avatars.Add(new AvatarInfo { ID = "D001", SlotId = "DEV#Slot2", Position = 2 });
                kernel.ElementsProvider.RegisterElement("AvatarTopology", topology);
                string definitionFile = Path.Combine(test.BinFolder, "TesysIsland_IO_Data.xml");
                string edsFile = Path.Combine(test.BinFolder, "island.eds"), genericEdsFile = Path.Combine(test.BinFolder, "generic.eds");
                File.WriteAllText(definitionFile, DataDefinition);

                // Both generators run on the same definition and topology but write separate
                // files, so each file is checked on its own below.
                new TesysIslandEdsGenerator(kernel).GenerateEds(definitionFile, edsFile);
                new TesysIslandGenericEdsGenerator(kernel).GenerateEds(definitionFile, genericEdsFile);

                foreach (string eds in new[] { edsFile, genericEdsFile })
                {
                    EthernetIpEdsModel read = new EthernetIpEdsModel();
                    read.ImportValues(File.ReadAllText(eds));
                    // Only M001's Status input has to appear in each file. It is matched by
                    // suffix, so a name with anything before the label also passes.
                    Assert.Contains(read.Parameters.Values, p => p.name.EndsWith("Status"));
                }
            }
        }

        [Fact]
        public void NoEdsFileIsWrittenWithoutTheDataDefinition()
        {
            using (PmTestKernel test = new PmTestKernel(null, null, null))
            {
                IKernel kernel = (IKernel)test.Kernel;
                // Only an empty topology is registered, and no parameter model is registered at
                // all.
                kernel.ElementsProvider.RegisterElement("AvatarTopology", new AvatarTopology());
                string edsFile = Path.Combine(test.BinFolder, "island.eds");

                // ThrowsAny also accepts IOException subclasses, such as FileNotFoundException for
                // the missing definition file.
                Assert.ThrowsAny<IOException>(() => new TesysIslandEdsGenerator(kernel).GenerateEds(Path.Combine(test.BinFolder, "missing.xml"), edsFile));
                // A failed read must not leave a partial or empty EDS file behind.
                Assert.False(File.Exists(edsFile));
            }
        }
    }
}
