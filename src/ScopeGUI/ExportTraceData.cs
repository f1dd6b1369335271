/*
 * Exports a list of trace data to a file whose format is chosen by the file name's extension: an
 * XML document, fixed-width text, comma-separated values, or an Excel workbook built with
 * Syncfusion XlsIO. WriteFile is the only public entry point and hands off to one private writer
 * per format, and each writer opens, fills and closes its own file. Every writer skips traces of
 * type Measurement and traces with no points. The text, CSV and Excel writers label each trace
 * through GetParameterName and begin with a header holding domainId, the current local time and
 * the machine name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using Syncfusion.XlsIO;
using System.Linq;

namespace ScopeGUI
{
    /// <summary>
    /// Holds no instance state, since every member is static; the element-name constants below are
    /// the tags Write emits for each trace.
    /// </summary>
    public class ExportTraceData
    {
        /// <summary>
        /// Field separator for every CSV line; the comment is the only field wrapped in quotes.
        /// </summary>
        private const string commaOperator = ",";
        private const string COMMENT = "Comment";
        /// <summary>
        /// Header label shared by the ASCII, text and CSV writers. In the text formats the machine
        /// name is written straight after it on the same line.
        /// </summary>
        private const string computerName = "ComputerName  :";
        private const string CONFIG_DESCRIPTION = "ConfigDescription";
        private const string ID = "id";
        private const string PARAMETER_DEVICENAME = "ParameterDeviceName";
        private const string PARAMETER_PATH = "ParameterPath";
        private const string TRACE_NAME = "Name";
        private const string TRACE = "Trace";
        private const string PARAMETERS_SETTINGS_DEVICENAMES = "ParametersSettingsDeviceNames";
        private const string PARAMETERS_SETTINGS_PATH = "ParametersSettingsPath";
        private const string PARAMETERS_SETTINGS_VALUES = "ParametersSettingsValues";
        private const string SCOPE_TRACES = "ScopeTraces";
        private const string TRACE_DATAS = "TraceDatas";
        private const string TRACE_TYPE = "TraceType";
        private const string UNIT_X_LABEL = "UnitXLabel";
        private const string UNIT_Y_LABEL = "UnitYLabel";

        private const string XSINS = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Picks the writer by extension, compared after ToLower, so "Trace.CSV" goes to
        /// WriteCsvFile. A name whose extension is none of the five cases, or that has no
        /// extension, writes nothing. The value printed as the device name in every header is
        /// domainId.
        /// </summary>
        public static bool WriteFile(string domainId, string deviceName, string usedDevice, List<TraceData> list, string fileName)
        {
            var fileExtension = Path.GetExtension(fileName);
            if (fileExtension != null)
                switch (fileExtension.ToLower())
                {
                    case ".ps3trace":
                        WriteCustomTraceFile(list, fileName);
                        break;
                    case ".txt":
                        WriteTextFile(domainId, deviceName, usedDevice, list, fileName);
                        break;
                    case ".xls":
                        WriteExcelFile(domainId, deviceName, usedDevice, list, fileName);
                        break;
                    case ".csv":
                        WriteCsvFile(domainId, deviceName, usedDevice, list, fileName);
                        break;
                    case ".ascii":
                        WriteAsciiFile(domainId, deviceName, usedDevice, list, fileName);
                        break;
                }
            return false;
        }

        /// <summary>
        /// Writes a UTF-8, indented XML document whose single root element wraps one element per
        /// exported trace. The stream is opened with append set to false, so an existing file is
        /// overwritten.
        /// </summary>
        private static void WriteCustomTraceFile(IEnumerable<TraceData> list, string fileName)
        {
            var xmlSettings = new XmlWriterSettings();
            xmlSettings.Encoding = Encoding.UTF8;
            xmlSettings.Indent = true;
            xmlSettings.OmitXmlDeclaration = false;
            using (var streamWriter = new StreamWriter(fileName, false))
            using (XmlWriter writer = XmlWriter.Create(streamWriter, xmlSettings))
            {
                writer.WriteStartElement(SCOPE_TRACES);

                // The root element must already be open here so that every trace element Write
                // emits lands inside it.
                Write(writer, list);

                writer.WriteEndElement();
                writer.Close();
            }
        }

        /// <summary>
        /// Emits one TraceDatas element per trace, with the trace id as an attribute and one child
        /// element per property. Each child holds its text in a value attribute, and the order of
        /// the children follows the sequence of calls below.
        /// </summary>
        private static void Write(XmlWriter writer, IEnumerable<TraceData> list)
        {
            foreach (var traceData in list)
            {
                // Measurement traces and traces without points are left out, the same filter every
                // writer applies.
                if (traceData.Type == TraceType.Measurement || traceData.RealData.Count == 0)
                    continue;
                writer.WriteStartElement(TRACE_DATAS);
                writer.WriteAttributeString(ID, traceData.Id);
                writer.WriteStartElement(PARAMETER_DEVICENAME);
                writer.WriteAttributeString("value", traceData.ParameterDeviceName);
                writer.WriteEndElement();
                writer.WriteStartElement(PARAMETER_PATH);
                writer.WriteAttributeString("value", traceData.ParameterPath);
                writer.WriteEndElement();
                writer.WriteStartElement(TRACE_NAME);
                writer.WriteAttributeString("value", traceData.Name);
                writer.WriteEndElement();
                writer.WriteStartElement(TRACE);
                var stringBuilder = new StringBuilder();
                // Packs all points into one string: the count in brackets, then each key and value
                // as a parenthesised pair split by a semicolon. For points {0: 1.5, 1: 2} the
                // result is "[2]{(0;1.5),(1;2)}".
                stringBuilder.Append(string.Format("[{0}]", traceData.RealData.Count));
                stringBuilder.Append("{");
                // Values are formatted with the invariant culture, so decimals always use a
                // period. The key goes through string.Format with the current culture.
                foreach (var keyValuePair in traceData.RealData)
                    stringBuilder.Append(string.Format("({0};{1}),", keyValuePair.Key,
                        keyValuePair.Value.ToString(CultureInfo.InvariantCulture)));
                // RealData is never empty here, so the loop always leaves a trailing comma after
                // the last pair; this drops it before the closing brace.
                if (stringBuilder.Length > 1)
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append("}");
                writer.WriteAttributeString("value", stringBuilder.ToString());
                stringBuilder.Length = 0;
                writer.WriteEndElement();
                writer.WriteStartElement(TRACE_TYPE);
                // The enum member's name is stored, not its numeric value.
                writer.WriteAttributeString("value", traceData.Type.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement(COMMENT);
                writer.WriteAttributeString("value", traceData.Comments);
                writer.WriteEndElement();
                writer.WriteStartElement(CONFIG_DESCRIPTION);
                writer.WriteAttributeString("value", traceData.ConfigDescription);
                writer.WriteEndElement();
                writer.WriteStartElement(PARAMETERS_SETTINGS_VALUES);
                writer.WriteAttributeString("value", traceData.ParametersSettingsValues);
                writer.WriteEndElement();
                writer.WriteStartElement(PARAMETERS_SETTINGS_DEVICENAMES);
                writer.WriteAttributeString("value", traceData.ParametersSettingsDeviceNames);
                writer.WriteEndElement();
                writer.WriteStartElement(PARAMETERS_SETTINGS_PATH);
                writer.WriteAttributeString("value", traceData.ParametersSettingsPaths);
                writer.WriteEndElement();
                writer.WriteStartElement(UNIT_X_LABEL);
                writer.WriteAttributeString("value", traceData.AxisLabelX);
                writer.WriteEndElement();
                writer.WriteStartElement(UNIT_Y_LABEL);
                writer.WriteAttributeString("value", traceData.AxisLabelY);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a fixed-width text report: the header, then for each exported trace a dashed
        /// banner, its numbered name, its comment, a column heading and one line per point, with
        /// key and value separated by spaces. The column headings come from the localized
        /// Export_Time and Export_Value format strings, filled with the axis labels.
        /// </summary>
        private static void WriteAsciiFile(string domainId, string deviceName, string usedDevice, IEnumerable<TraceData> list, string fileName)
        {
            using (var fileWriter = new StreamWriter(fileName))
            {
                fileWriter.Write(Properties.Resources.Export_DeviceName);
                fileWriter.WriteLine(domainId);
                fileWriter.Write(Properties.Resources.Export_DateTime + " : ");
                fileWriter.WriteLine(DateTime.Now);
                fileWriter.Write(computerName);
                fileWriter.WriteLine(Environment.MachineName);
                fileWriter.WriteLine("    ");
                fileWriter.WriteLine(Properties.Resources.Export_TraceData);

                // Numbering counts only exported traces because it advances after the skip filter,
                // so the first trace written is Parameter 1 even when earlier list entries were
                // skipped.
                int count = 1;
                foreach (var traceData in list)
                {
                    if (traceData.Type == TraceType.Measurement || traceData.RealData.Count == 0)
                        continue;
                    fileWriter.WriteLine("----------------------------------------");
                    fileWriter.Write("Parameter " + count + " :  ");
                    fileWriter.WriteLine(GetParameterName(traceData));
                    fileWriter.Write("Comment:    ");
                    fileWriter.WriteLine(traceData.Comments);
                    fileWriter.WriteLine("   ");
                    fileWriter.WriteLine(string.Format(Properties.Resources.Export_Time, traceData.AxisLabelX) + "                     " + string.Format(Properties.Resources.Export_Value, traceData.AxisLabelY));
                    fileWriter.WriteLine("----------------------------------------");

                    // Keys and values use the current culture's default formatting, one pair per
                    // line.
                    foreach (var tuple in traceData.RealData)
                    {
                        fileWriter.Write(tuple.Key);
                        fileWriter.Write("                              ");
                        fileWriter.WriteLine(tuple.Value);
                    }
                    fileWriter.WriteLine("  ");
                    count = count + 1;
                }
                fileWriter.Close();
            }
        }

        /// <summary>
        /// Same layout as the text report, but each label and its value share a line split by a
        /// comma, so a spreadsheet shows them as two cells. The lines that look blank contain only
        /// spaces.
        /// </summary>
        private static void WriteCsvFile(string domainId, string deviceName, string usedDevice, IEnumerable<TraceData> list, string fileName)
        {
            using (var fileWriter = new StreamWriter(fileName))
            {
                fileWriter.Write(Properties.Resources.Export_DeviceName);
                fileWriter.Write(commaOperator);
                fileWriter.WriteLine(domainId);
                fileWriter.Write(Properties.Resources.Export_DateTime);
                fileWriter.Write(commaOperator);
                fileWriter.WriteLine(DateTime.Now);
                fileWriter.Write(computerName);
                fileWriter.Write(commaOperator);
                fileWriter.WriteLine(Environment.MachineName);
                fileWriter.WriteLine("    ");
                fileWriter.WriteLine(Properties.Resources.Export_TraceData);

                int count = 1;
                foreach (var traceData in list)
                {
                    if (traceData.Type == TraceType.Measurement || traceData.RealData.Count == 0)
                        continue;

                    fileWriter.Write("Parameter " + count + " :  ");
                    fileWriter.Write(commaOperator);
                    fileWriter.WriteLine(GetParameterName(traceData));
                    fileWriter.Write("Comment:    ");
                    fileWriter.Write(commaOperator);
                    // Wrapping the comment in double quotes keeps commas inside it within a single
                    // CSV field.
                    fileWriter.WriteLine("\"" + traceData.Comments + "\"");
                    // Heading row for the two data columns, time then value, each localized and
                    // filled with its axis label.
                    fileWriter.WriteLine(string.Format(Properties.Resources.Export_Time, traceData.AxisLabelX) + commaOperator + string.Format(
                            Properties.Resources.Export_Value, traceData.AxisLabelY));

                    foreach (var tuple in traceData.RealData)
                    {
                        fileWriter.Write(tuple.Key);
                        fileWriter.Write(commaOperator);
                        fileWriter.WriteLine(tuple.Value);
                    }
                    fileWriter.WriteLine("  ");
                    count = count + 1;
                }

                fileWriter.Close();
            }
        }

        /// <summary>
        /// Builds a one-sheet workbook in memory, then saves it with SaveAs before closing; the
        /// using block disposes the engine afterwards. Rows 1, 3, 4 and 6 carry the header, and
        /// each exported trace then gets its own pair of columns from row 8 down.
        /// </summary>
        private static void WriteExcelFile(string domainId, string deviceName, string usedDevice, IEnumerable<TraceData> list, string fileName)
        {
            using (var excelEngine = new ExcelEngine())
            {
                var workbook = excelEngine.Excel.Workbooks.Create(1);
                var worksheet = workbook.Worksheets[0];
                worksheet.Name = "Trace Data";
                // Write the device name in the Excel.
                worksheet.Range[1, 1].Text = Properties.Resources.Export_XL_DeviceName;
                worksheet.Range[1, 2].Text = domainId;
                // Write the date and time in the Excel.
                worksheet.Range[3, 1].Text = Properties.Resources.Export_DateTime;
                worksheet.Range[3, 2].Text = DateTime.Now.ToString();
                // Write the computer name in the Excel.
                worksheet.Range[4, 1].Text = Properties.Resources.Export_XL_ComputerName;
                worksheet.Range[4, 2].Text = Environment.MachineName;
                // Write the notes in the Excel.
                worksheet.Range[6, 1].Text = Properties.Resources.Export_TraceData;
                // Row 8 holds the parameter name, row 9 the comment and row 10 the column
                // headings, and data start at row 11. These rows are the same for every trace;
                // only the columns move.
                const int startingTraceRow = 8;
                const int startingValueRow = 10;

                int startColumn = 1;
                int valueColumn = 2;
                int count = 1;
                foreach (TraceData traceData in list)
                {
                    if (traceData.Type == TraceType.Measurement || traceData.RealData.Count == 0)
                        continue;
                    // Write the parameter name in the Excel.
                    worksheet.Range[startingTraceRow, startColumn].Text = Properties.Resources.Export_XL_Parameter;
                    worksheet.Range[startingTraceRow, valueColumn].Text = GetParameterName(traceData);
                    // Write the comment in the Excel.
                    worksheet.Range[startingTraceRow + 1, startColumn].Text = Properties.Resources.Export_XL_Comment;
                    worksheet.Range[startingTraceRow + 1, valueColumn].Text = traceData.Comments;
                    // Write the TraceData in the Excel.
                    // Send the time and the value size in the Excel.
                    worksheet.Range[startingValueRow, startColumn].Text = string.Format(Properties.Resources.Export_Time, traceData.AxisLabelX);
                    // A null or empty Y label selects a different resource string, Export_Value1,
                    // for the value heading.
                    worksheet.Range[startingValueRow, valueColumn].Text = string.IsNullOrEmpty(traceData.AxisLabelY)
                        ? string.Format(Properties.Resources.Export_Value1, traceData.AxisLabelY)
                        : string.Format(Properties.Resources.Export_Value, traceData.AxisLabelY);
                    // Data rows restart at row 11 for every trace because this counter is declared
                    // inside the loop body.
                    int _startingValueRow = startingValueRow + 1;
                    count++;
                    foreach (var tuple in traceData.RealData)
                    {
                        worksheet.Range[_startingValueRow, startColumn].Text = tuple.Key.ToString();
                        worksheet.Range[_startingValueRow, valueColumn].Text = tuple.Value.ToString();
                        _startingValueRow = _startingValueRow + 1;
                    }
                    // Each trace moves three columns right, leaving one empty column between
                    // pairs. The first trace uses A and B, the second D and E, the third G and H.
                    startColumn = startColumn + 3;
                    valueColumn = valueColumn + 3;
                }
                // Column widths are fitted for cells A1 and AD20 once all values are written.
                worksheet.Range["A1"].AutofitColumns();
                worksheet.Range["AD20"].AutofitColumns();
                workbook.SaveAs(fileName);
                workbook.Close();
            }
        }

        /// <summary>
        /// Produces the same report as WriteAsciiFile, except that the column heading line is built
        /// from literal "Time (...)" and "Value (...)" text around the axis labels rather than from
        /// the localized format strings.
        /// </summary>
        private static void WriteTextFile(string domainId, string deviceName, string usedDevice, IEnumerable<TraceData> list, string fileName)
        {
            using (var fileWriter = new StreamWriter(fileName))
            {
                fileWriter.Write(Properties.Resources.Export_DeviceName);
                fileWriter.WriteLine(domainId);
                fileWriter.Write(Properties.Resources.Export_DateTime + " : ");
                fileWriter.WriteLine(DateTime.Now);
                fileWriter.Write(computerName);
                fileWriter.WriteLine(Environment.MachineName);
                fileWriter.WriteLine("    ");
                fileWriter.WriteLine(Properties.Resources.Export_TraceData);

                int count = 1;
                foreach (var traceData in list)
                {
                    if (traceData.Type == TraceType.Measurement || traceData.RealData.Count == 0)
                        continue;

                    fileWriter.WriteLine("----------------------------------------");
                    fileWriter.Write("Parameter " + count + " :  ");
                    fileWriter.WriteLine(GetParameterName(traceData));
                    fileWriter.Write("Comment:    ");
                    fileWriter.WriteLine(traceData.Comments);
                    fileWriter.WriteLine("   ");
                    fileWriter.WriteLine("Time (" + traceData.AxisLabelX + ")                     Value (" + traceData.AxisLabelY + ")");
                    fileWriter.WriteLine("----------------------------------------");

                    foreach (var tuple in traceData.RealData)
                    {
                        fileWriter.Write(tuple.Key);
                        fileWriter.Write("                              ");
                        fileWriter.WriteLine(tuple.Value);
                    }
                    fileWriter.WriteLine("  ");
                    count = count + 1;
                }
                fileWriter.Close();
            }
        }

        /// <summary>
        /// Chooses the label for a trace. It uses Name when that is set, otherwise the id
        /// Utility._GetIdFromModelParameterPath returns for ParameterPath. If that id is null or
        /// empty, the raw ParameterPath is used.
        /// </summary>
        private static string GetParameterName(TraceData traceData)
        {
            var name = string.Empty;
            if (string.IsNullOrEmpty(traceData.Name))
            {
                name = Utility._GetIdFromModelParameterPath(traceData.ParameterPath);
                if (string.IsNullOrEmpty(name))
                {
                    name = traceData.ParameterPath;
                }
            }
            else
            {
                name = traceData.Name;
            }
            return name;
        }
    }
}
