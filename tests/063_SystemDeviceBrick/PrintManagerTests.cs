using System.IO;
using System.Linq;
using System.Xml.Linq;
using SYSATIX.PrintManager.Services;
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
        [Fact]
        public void TheDataOfTheSelectedPrintableDatasIsPrinted()
        {
            string hierarchyFile = Path.GetTempFileName();
            string printedFile = Path.GetTempFileName();
            File.WriteAllText(hierarchyFile,
                "<PrintableDataHierarchy><PrintableDataSet title='Drive'><PrintableDataGroup title='Settings'>" +
                "<PrintableData title='Ramps' dataSourceId='Parameters' representationId='Ramps'/>" +
                "<PrintableData title='Motor' dataSourceId='Parameters' representationId='Motor'/></PrintableDataGroup>" +
                "<PrintableData title='Topology' dataSourceId='Topology' representationId='Table'/></PrintableDataSet></PrintableDataHierarchy>");
            PrintManager printManager = new PrintManager();
            printManager.DatasToPrintProvider.RegisterProvider("Parameters", (title, source, representation, filters) => "<Table group='" + representation + "'/>");
            printManager.DatasToPrintProvider.RegisterProvider("Topology", (title, source, representation, filters) => "<TopologyTable/>");
            printManager.SetPrintableDataHierarchy(hierarchyFile);

            PrintableDataSet drive = printManager.ContextManager.ActivatedContext.RootPrintableDataSetList.Single();
            drive.RootPrintableDataElement.Childs.Single(c => c.Title == "Settings").IsSelected = true;
            printManager.Print(printedFile);

            XElement printed = XElement.Load(printedFile);
            Assert.Equal(new[] { "Ramps", "Motor" }, printed.Elements("PrintableData").Select(d => (string)d.Element("Table").Attribute("group")));
            File.Delete(hierarchyFile);
            File.Delete(printedFile);
        }
    }
}
