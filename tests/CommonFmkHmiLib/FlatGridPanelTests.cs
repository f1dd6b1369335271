/*
 * Checks that a flat grid panel shows the Id and Value of each parameter in the Drive model's
 * Settings configuration, then updates one row from a value-change event. The rows come from the
 * shipped product model and go into a DataTable, which travels inside the grid settings. The
 * panel's presenter receives those settings only from its synchronous request handler, which
 * answers with a settings response. The handler is attached and the panel is placed on a created
 * form before BuildLayout runs. After that, an event sent from outside changes NominalSpeed, and
 * the test reads the grid's cells back.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonFmkHmiLib.FlatGridPanel;
using DriveDtm.Tests.HelpManager;
using GUILibraryInterfaces.DataObjects.FlatGridModel;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.CommonFmkHmiLib
{
    /// <summary>
    /// The flat grid panel shows the rows its business presenter sends with the grid settings, and updates the
    /// row whose filter column holds the key of a value change.
    /// </summary>
    public class FlatGridPanelTests
    {
        /// <summary>
        /// Each column is a visible, resizable text-box column, so only the label and position
        /// differ between the two columns.
        /// </summary>
        private static ColumnSetting Column(string label, int index)
        {
            return new ColumnSetting { Label = label, ColIndex = index, ColumnDisplayType = ColumnDisplayType.TextBox, Visible = true, Resizeable = DataGridViewTriState.True };
        }

        [Fact]
        public void ShowsTheParametersOfAModelAndUpdatesTheRowOfAChangedValue()
        {
            // The test kernel supplies the parameters manager, and both the kernel and the form
            // are disposed when the test ends.
            using (var pm = new PmTestKernel(null, null, null))
            using (var form = new Form())
            {
                // The path is resolved from the test assembly's folder, four levels up into src,
                // so it depends on where the build puts the test output.
                string shipped = Path.Combine(Path.GetDirectoryName(typeof(PmTestKernel).Assembly.Location), "../../../../src/ParametersManager/data/ParametersManager/ProductModel.xml");
                pm.ParametersManager.LoadModelFromResource(File.ReadAllText(shipped), null);
                var data = new DataTable();
                data.Columns.Add("Id");
                data.Columns.Add("Value");
                // Rows follow the order GetParameters returns, and that order is the order the
                // final assertion expects.
                foreach (IParameter parameter in pm.ParametersManager.GetModel("Drive").GetConfiguration("Settings").GetParameters())
                {
                    data.Rows.Add(parameter.Id, parameter.GetAttributeValue("Value"));
                }
                // The Filter's FilterColumn "Id" is the column that value-change events are
                // matched against to find the row to update.
                var settings = new FlatGridSetting
                {
                    GeneralSetting = new GridGeneralSetting
                    {
                        DefaultFontFamily = "Arial", DefaultFontSize = 9, ColHeaderFontFamily = "Arial", ColHeaderFontSize = 9,
                        DefaultBackColor = "White", AlternateBackColor = "WhiteSmoke", DefaultForeColor = "Black", ColHeaderBackColor = "Gainsboro",
                        ColHeaderForeColor = "Black", DefaultSelectionBackColor = "Highlight", DefaultSelectionForeColor = "HighlightText",
                        SelectionMode = GUILibraryInterfaces.DataObjects.FlatGridModel.SelectionMode.FullRowSelect
                    },
                    ColumnsSettings = new List<ColumnSetting> { Column("Id", 0), Column("Value", 1) },
                    Filter = new RowFilter { FilterColumn = "Id" },
                    GridData = data
                };
                var panel = new FlatGridPanel();
                var presenter = panel.CreateHMIPresenter("ParameterList");
                // Whatever requests arrive, the handler answers with one settings response for the
                // first request's PanelId, so it needs at least one request in the array.
                presenter.SendSyncUIRequestHandler += (sender, requests) => new UiResponseMessage[] { new GetFlatGridSettingsResponse(requests[0].PanelId) { FlatGridSettings = settings } };
                form.Controls.Add(panel);
                // The form gives the panel a binding context and CreateControl creates the
                // handles, so the data-bound grid can produce rows to read.
                form.CreateControl();

                panel.BuildLayout(null);
                // The event asks for the row whose Id is NominalSpeed and sets its Value column to
                // 1800, with no other target column.
                presenter.SetMessagesFromExternal(new UiEventMessage[] { new HMIEventMessage("ParameterList", "ValueChange", new RowFilter
                {
                    FilterColumn = "Id", Key = "NominalSpeed", TargetColumns = new List<string> { "Value" }, Value = new Dictionary<string, string> { { "Value", "1800" } }
                }) });

                // The search covers all descendants for the grid by its control name, and Single
                // fails if there is no match or more than one.
                var grid = panel.Controls.Find("dataGridView1", true).OfType<DataGridView>().Single();
                // AccelerationTime keeps its shipped 30, only NominalSpeed shows 1800, and each
                // row reads as Id=Value.
                Assert.Equal(new[] { "AccelerationTime=30", "NominalSpeed=1800" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Id"].Value + "=" + r.Cells["Value"].Value).ToArray());
            }
        }
    }
}
