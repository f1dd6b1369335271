/*
 * Loads an XML scope model with two trace parameters into the parameters manager of a PmTestKernel
 * and wraps the parameters in TraceData objects. Tests push sample points into a parameter's Trace
 * attribute as a string. They then check what TraceData holds and notifies, its derivative
 * display, and the files ExportTraceData writes. Each instance has its own temporary folder for
 * exported files, deleted together with the kernel in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DriveDtm.Tests.HelpManager;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Services;
using Xunit;

namespace DriveDtm.Tests.ScopeGUI
{
    /// <summary>
    /// Traces of the scope as the product keeps them: trace parameters of the scope model ("ScopeDataPM") loaded in
    /// the real parameters manager, read by TraceData, shown (as captured or derived) and exported to files.
    /// </summary>
    public class ScopeTraceTests : IDisposable
    {
        /// <summary>
        /// The Trace1 parameter has a device name, a MotorSpeed path and the comment "run 1";
        /// Trace2 has only a Current path. TraceType defaults to Active, and the Traces
        /// configuration lists both parameters.
        /// </summary>
        private const string ScopeModel =
            "<Model id='ScopeDataPM' isPersistent='false'>" +
            "<DataTypes><DataType typeName='Enum' baseType='UInt32' id='Enum_TraceType'>" +
            "<Item id='Free' value='0'/><Item id='Active' value='1'/><Item id='Auto' value='2'/><Item id='Import' value='3'/>" +
            "<Item id='Modulate' value='4'/><Item id='Measurement' value='5'/></DataType></DataTypes>" +
            "<Attributes>" +
            "<Attribute id='ParameterDeviceName' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='ParameterPath' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Name' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Trace' dataTypeId='CircularQueue&lt;PairDouble&gt;' defaultValue='{}'/>" +
            "<Attribute id='TraceType' dataTypeId='Enum_TraceType' defaultValue='Active'/>" +
            "<Attribute id='Comment' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='ConfigDescription' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='ParametersSettingsValues' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='ParametersSettingsDeviceNames' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='ParametersSettingsPath' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='UnitXLabel' dataTypeId='String' defaultValue='ms'/>" +
            "<Attribute id='UnitYLabel' dataTypeId='String' defaultValue='rpm'/>" +
            "</Attributes><Parameters>" +
            "<Parameter id='Trace1'><Attribute attributeId='ParameterDeviceName' defaultValue='DEV#Drive'/>" +
            "<Attribute attributeId='ParameterPath' defaultValue='MDL#Drive|CFG#Settings|PRM#MotorSpeed'/>" +
            "<Attribute attributeId='Name'/><Attribute attributeId='Trace'/><Attribute attributeId='TraceType'/>" +
            "<Attribute attributeId='Comment' defaultValue='run 1'/><Attribute attributeId='ConfigDescription'/>" +
            "<Attribute attributeId='ParametersSettingsValues'/><Attribute attributeId='ParametersSettingsDeviceNames'/>" +
            "<Attribute attributeId='ParametersSettingsPath'/><Attribute attributeId='UnitXLabel'/><Attribute attributeId='UnitYLabel'/></Parameter>" +
            "<Parameter id='Trace2'><Attribute attributeId='ParameterDeviceName'/><Attribute attributeId='ParameterPath' defaultValue='MDL#Drive|CFG#Settings|PRM#Current'/>" +
            "<Attribute attributeId='Name'/><Attribute attributeId='Trace'/><Attribute attributeId='TraceType'/>" +
            "<Attribute attributeId='Comment'/><Attribute attributeId='ConfigDescription'/>" +
            "<Attribute attributeId='ParametersSettingsValues'/><Attribute attributeId='ParametersSettingsDeviceNames'/>" +
            "<Attribute attributeId='ParametersSettingsPath'/><Attribute attributeId='UnitXLabel'/><Attribute attributeId='UnitYLabel'/></Parameter>" +
            "</Parameters><Configurations><Configuration id='Traces'>" +
            "<Parameter parameterId='Trace1'/><Parameter parameterId='Trace2'/></Configuration></Configurations></Model>";

        /// <summary>
        /// A new kernel per test instance, so points captured in one test never reach another.
        /// </summary>
        private readonly PmTestKernel kernel = new PmTestKernel(null, null, null);
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ScopeTraceTests" + Guid.NewGuid().ToString("N"));

        public ScopeTraceTests()
        {
            Directory.CreateDirectory(folder);
            kernel.ParametersManager.LoadModelFromResource(ScopeModel, null);
        }

        private IParameter TraceParameter(string id)
        {
            // Looks the parameter up through the model, then the Traces configuration.
            return kernel.ParametersManager.GetModel("ScopeDataPM").GetConfiguration("Traces").GetParameter(id);
        }

        /// <summary>The device sends samples: the trace adds the new (time, value) points and notifies them.</summary>
        private static void Capture(IParameter parameter, string points)
        {
            // Points are "(time;value)" joined by '§', so "(0;1500)§(10;1520.5)" is two points,
            // and the leading "+" adds them to the trace.
            parameter.GetAttribute("Trace").ChangeFromString(parameter, "+{" + points + "}");
        }

        [Fact]
        public void CapturedSamplesAreDecodedIntoTheTraceAndNotified()
        {
            IParameter parameter = TraceParameter("Trace1");
            // Made before the captures, as the updates asserted below come from them.
            var trace = new TraceData(parameter, new ServiceManager());
            var notified = new List<Dictionary<double, double>>();
            trace.TraceDataUpdated += (sender, e) => notified.Add(e.Data);

            Capture(parameter, "(0;1500)§(10;1520.5)");
            // Time 10 comes again with 9999, and time 20 is new.
            Capture(parameter, "(10;9999)§(20;1490)");

            // A time already captured keeps its first value; only the new points are notified.
            Assert.Equal(new Dictionary<double, double> { { 0, 1500 }, { 10, 1520.5 }, { 20, 1490 } }, trace.Data);
            Assert.Equal(new Dictionary<double, double> { { 20, 1490 } }, notified.Last());
            Assert.Equal(TraceType.Active, trace.Type);
            Assert.Equal("MDL#Drive|CFG#Settings|PRM#MotorSpeed", trace.ParameterPath);
        }

        [Fact]
        public void DyDtDisplayShowsTheSlopeBetweenSamples()
        {
            IParameter parameter = TraceParameter("Trace1");
            var trace = new TraceData(parameter, new ServiceManager());
            Capture(parameter, "(0;100)§(2;110)§(4;90)");

            // Worked: (110-100)/(2-0) = 5 at time 0 and (90-110)/(4-2) = -10 at time 2; the last
            // point has no next sample, so no slope.
            trace.TraceDisplayType = TraceDisplayType.DyDt;

            Assert.Equal(new Dictionary<double, double> { { 0, 5 }, { 2, -10 } }, trace.Data);
            // RealData keeps the three captured points while Data shows the slopes.
            Assert.Equal(3, trace.RealData.Count);
        }

        [Fact]
        public void ExcelExportWritesAWorkbookOfTheCapturedValuesOfEachTraceWithData()
        {
            IParameter parameter = TraceParameter("Trace1");
            var captured = new TraceData(parameter, new ServiceManager());
            // Trace2 is never captured, so it has no data.
            var empty = new TraceData(TraceParameter("Trace2"), new ServiceManager());
            Capture(parameter, "(0;1500)§(10;1520.5)");
            string file = Path.Combine(folder, "traces.xls");

            ExportTraceData.WriteFile("Drive1", "Drive", "Drive", new List<TraceData> { captured, empty }, file);

            using (SpreadsheetDocument workbook = SpreadsheetDocument.Open(file, false))
            {
                Sheet sheet = workbook.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Single();
                Assert.Equal("Trace Data", sheet.Name.Value);
                // Maps each cell reference to its text for the lookups below.
                Dictionary<string, string> cells = ((WorksheetPart)workbook.WorkbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>()
                    .ToDictionary(c => c.CellReference.Value, c => c.InnerText);
                Assert.Equal("Drive1", cells["B1"]);
                // B8 holds the last segment of the path after PRM#, B9 the trace's comment, and
                // from row 11 each row holds a time and its value.
                Assert.Equal("MotorSpeed", cells["B8"]);
                Assert.Equal("run 1", cells["B9"]);
                Assert.Equal(new[] { "0", "1500", "10", "1520.5" }, new[] { cells["A11"], cells["B11"], cells["A12"], cells["B12"] });
                // No cell holds the path of the empty trace, so traces without data are left out.
                Assert.DoesNotContain(cells.Values, v => v.Contains("Current"));
            }
        }

        [Fact]
        public void CsvExportSkipsMeasurementTraces()
        {
            IParameter parameter = TraceParameter("Trace1");
            var trace = new TraceData(parameter, new ServiceManager());
            Capture(parameter, "(0;1500)");
            // Switched to Measurement after the capture, so the trace has data yet is still
            // expected to be skipped.
            trace.Type = TraceType.Measurement;
            string file = Path.Combine(folder, "traces.csv");

            // The file goes to a ".csv" path, and the test reads it back as lines of text.
            ExportTraceData.WriteFile("Drive1", "Drive", "Drive", new List<TraceData> { trace }, file);

            Assert.DoesNotContain(File.ReadAllLines(file), l => l.Contains("MotorSpeed"));
        }

        public void Dispose()
        {
            // The kernel is disposed before the folder is deleted.
            kernel.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
