/*
 * Exercises the print manager from hierarchy to printed XML: a hierarchy file, or a started DTM's
 * system device, supplies the printable data sets, each test ticks elements of them through the
 * activated context, Print writes an output file, and the assertions read that file back with LINQ
 * to XML. The first test registers its own provider per data source id, so the printed content
 * follows directly from the representation ids. The other two build the topology with
 * TopologyTests.CreateTopology, then release the DTM. Each test removes its temporary files once
 * its assertions have passed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ParametersManager.Architecture;
using SYSATIX.PrintManager.Services;
using TechnologicalKernel.DtmCore;
using DriveDtm.Tests.TechnologicalKernel;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    using PrintManager = CD.PrintManager.Tools.PrintManager;

    /// <summary>
    /// The print manager offers the printable datas of its hierarchy file; printing writes the data of the selected ones
    /// (a selected group: all of its printable datas), each as its data source's provider gives it.
    /// </summary>
    public class PrintManagerTests
    {
        /// <summary>
        /// Only the Settings group is ticked, so its two datas are expected in hierarchy order and
        /// the loose Topology data must not appear.
        /// </summary>
        [Fact]
        public void TheDataOfTheSelectedPrintableDatasIsPrinted()
        {
            // GetTempFileName creates both files empty; the first is filled with the hierarchy and
            // the second is the print target.
            string hierarchyFile = Path.GetTempFileName();
            string printedFile = Path.GetTempFileName();
            // One set "Drive" holding a group "Settings" (Ramps and Motor, both from the
            // Parameters source) and, outside the group, a Topology data from its own source.
            File.WriteAllText(hierarchyFile,
                "<PrintableDataHierarchy><PrintableDataSet title='Drive'><PrintableDataGroup title='Settings'>" +
                "<PrintableData title='Ramps' dataSourceId='Parameters' representationId='Ramps'/>" +
                "<PrintableData title='Motor' dataSourceId='Parameters' representationId='Motor'/></PrintableDataGroup>" +
                "<PrintableData title='Topology' dataSourceId='Topology' representationId='Table'/></PrintableDataSet></PrintableDataHierarchy>");
            PrintManager printManager = new PrintManager();
            // The provider echoes the representation id into the group attribute, so Ramps prints
            // as <Table group='Ramps'/>, and the output shows which datas were asked for and in
            // what order.
            printManager.DatasToPrintProvider.RegisterProvider("Parameters", (title, source, representation, filters) => "<Table group='" + representation + "'/>");
            // This element has no Table child, so if Topology were printed the selector in the
            // final assertion would find no Table and the test would fail.
            printManager.DatasToPrintProvider.RegisterProvider("Topology", (title, source, representation, filters) => "<TopologyTable/>");
            printManager.SetPrintableDataHierarchy(hierarchyFile);

            // Single also checks that the file yields exactly one root set.
            PrintableDataSet drive = printManager.ContextManager.ActivatedContext.RootPrintableDataSetList.Single();
            drive.RootPrintableDataElement.Childs.Single(c => c.Title == "Settings").IsSelected = true;
            printManager.Print(printedFile);

            XElement printed = XElement.Load(printedFile);
            // Each printed PrintableData wraps its provider's element; reading the group attribute
            // gives the representation ids in print order.
            Assert.Equal(new[] { "Ramps", "Motor" }, printed.Elements("PrintableData").Select(d => (string)d.Element("Table").Attribute("group")));
            File.Delete(hierarchyFile);
            File.Delete(printedFile);
        }

        [Fact]
        public void WithATopologyTheSystemDevicePrintsItsRowsAndTheValuesOfTheDrivesGroupsSelected()
        {
            // The default topology puts Switch in slot 1 and D001 in slot 2; the print manager
            // then comes from the system device rather than from a hierarchy file.
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            PrintManager printManager = TopologyTests.System(dtm).PrintManager;
            string printedFile = Path.GetTempFileName();

            // As the print dialog (function 9) offers them: the system's topology, the drive's parameter groups.
            PrintableDataSet[] sets = printManager.ContextManager.ActivatedContext.RootPrintableDataSetList.ToArray();
            // The test relies on the system's set coming first and the drive's second in the
            // activated context.
            sets[0].RootPrintableDataElement.Childs.Single(c => c.Title == "Topology").IsSelected = true;
            // Status and Configuration are ticked one by one inside the Parameters group, not the
            // group as a whole.
            PrintableDataElement groups = sets[1].RootPrintableDataElement.Childs.Single(c => c.Title == "Parameters");
            groups.Childs.Single(c => c.Title == "Status").IsSelected = true;
            groups.Childs.Single(c => c.Title == "Configuration").IsSelected = true;
            printManager.Print(printedFile);

            XElement printed = XElement.Load(printedFile);
            // The print order follows the sets and then the children within each, not the order in
            // which they were ticked.
            Assert.Equal(new[] { "Topology", "Status", "Configuration" }, printed.Elements("PrintableData").Select(d => (string)d.Attribute("title")));
            // The drive reference row carries the reference that CreateTopology finds preselected
            // in the dialog.
            Assert.Contains(printed.Descendants("TopologyInfo"), row => (string)row.Attribute("descriptor") == "Drive_Reference" && (string)row.Attribute("value") == "TPRBCEIP");
            XElement d414 = printed.Descendants("Parameter").Single(p => (string)p.Attribute("id") == "D414");
            // The Value column is found by its colId among the parameter's Attribute elements.
            Assert.Equal("380-415", (string)d414.Elements("Attribute").Single(a => (string)a.Attribute("colId") == "Value").Attribute("value"));
            Assert.Contains(printed.Descendants("Parameter"), p => (string)p.Attribute("id") == "D80");
            File.Delete(printedFile);
            // PrepareToRelease must succeed for the DTM to be released.
            Assert.True(dtm.PrepareToRelease());
        }

        [Fact]
        public void TheIslandsDocumentIsPrintedWithItsCharacteristicsBillOfMaterialsAndAvatars()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            // Slots are filled from slot 1, so L003 sits in slot 2, which is why its parameters
            // manager is looked up under Slot2.
            TopologyTests.CreateTopology(dtm, "D001", "L003", "A001");
            IParametersManagerPort l003 = TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort;
            // Set through the displayed string, this value is expected again in the L003 avatar's
            // printed rows.
            l003.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D425|ATB#Value").ChangeFromDisplayedString(this, "Coordination Type 1");
            PrintManager printManager = TopologyTests.System(dtm).PrintManager;
            string printedFile = Path.GetTempFileName();

            // The print dialog's "Island" entry of the drive ticked: the drive's CustomDataToPrint (041) gives the island's document.
            printManager.ContextManager.ActivatedContext.RootPrintableDataSetList[1].RootPrintableDataElement.Childs.Single(c => c.Title == "Island").IsSelected = true;
            printManager.Print(printedFile);

            XElement printed = XElement.Load(printedFile);
            // A row is the value attributes of a Parameter's Attribute elements, in document
            // order.
            Func<XElement, string[]> row = p => p.Elements("Attribute").Select(a => (string)a.Attribute("value")).ToArray();
            // Exactly these two descriptors, in this order, are expected among the topology info
            // rows.
            Assert.Equal(new[] { "Island name:", "Description:" }, printed.Descendants("TopologyInfo").Select(t => (string)t.Attribute("descriptor")));
            Assert.Contains(printed.Descendants("Parameter"), p => row(p).SequenceEqual(new[] { "Width", "40 mm" }));
            // A bill of materials row has six columns; the empty strings are columns that carry no
            // value.
            Assert.Contains(printed.Descendants("Parameter"), p => row(p).SequenceEqual(new[] { "1", "BCN-CEP32", "", "TPRBCEIP", "A0", "" }));
            // Avatar blocks are found by their numbered header labels; 1 is the drive and 3 is the
            // L003 device.
            XElement drive = printed.Descendants("AvatarInfo").Single(a => (string)a.Element("AvatarHeaderParameter").Attribute("label") == "1. Drive Avatar");
            Assert.Equal("A0", (string)drive.Element("Avatar").Attribute("label"));
            Assert.Contains(drive.Descendants("Parameter"), p => row(p).SequenceEqual(new[] { "Reference", "TPRBCEIP" }));
            XElement avatar = printed.Descendants("AvatarInfo").Single(a => (string)a.Element("AvatarHeaderParameter").Attribute("label") == "3. L003 Avatar");
            Assert.Contains(avatar.Descendants("Parameter"), p => row(p).SequenceEqual(new[] { "Short-circuit protection", "Coordination Type 1" }));
            File.Delete(printedFile);
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
