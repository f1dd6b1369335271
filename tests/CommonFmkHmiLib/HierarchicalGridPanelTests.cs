using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;
using CommonFmkHmiLib.HierarchicalGridPanel;
using DriveDtm.Tests.ArchitectureLayer;
using DriveDtm.Tests.GUIManager;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
using GUILibraryInterfaces.LinkerWidgetToPM;
using GUILibraryInterfaces.UIPresenter;
using GUIManager.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Services;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.CommonFmkHmiLib
{
    /// <summary>
    /// The hierarchical grid panel, loaded by the GUI manager with 010's grid presenter and a grid configuration,
    /// shows the parameters of the device model under their configuration, filters its rows by column value, and
    /// writes a value edited in a cell to the parameter unless the parameter's range refuses it.
    /// </summary>
    public class HierarchicalGridPanelTests
    {
        private const string GridConfiguration =
            "<Model id='GridConfig'><Attributes><Attribute id='GridMode' dataTypeId='String' defaultValue='Hierarchized'/>" +
            "<Attribute id='DisplayColumnHeader' dataTypeId='String' defaultValue='true'/><Attribute id='Label' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='ColNumber' dataTypeId='String' defaultValue='0'/><Attribute id='AlwaysVisible' dataTypeId='String' defaultValue='true'/>" +
            "<Attribute id='EditParamAttributeName' dataTypeId='String' defaultValue=''/><Attribute id='DisplayParamAttributeName' dataTypeId='String' defaultValue=''/>" +
            "</Attributes><Parameters><Parameter id='Grid'><Attribute attributeId='GridMode'/><Attribute attributeId='DisplayColumnHeader'/></Parameter>" +
            "<Parameter id='Value'><Attribute attributeId='Label' defaultValue='Value'/><Attribute attributeId='ColNumber' defaultValue='1'/><Attribute attributeId='AlwaysVisible'/>" +
            "<Attribute attributeId='EditParamAttributeName' defaultValue='Value'/><Attribute attributeId='DisplayParamAttributeName' defaultValue='Value'/></Parameter>" +
            "<Parameter id='Unit'><Attribute attributeId='Label' defaultValue='Unit'/><Attribute attributeId='ColNumber' defaultValue='2'/><Attribute attributeId='AlwaysVisible'/>" +
            "<Attribute attributeId='DisplayParamAttributeName' defaultValue='Unit'/></Parameter></Parameters><Configurations>" +
            "<Configuration id='GridGeneral'><Parameter parameterId='Grid'/></Configuration><Configuration id='Columns'><Parameter parameterId='Value'/><Parameter parameterId='Unit'/></Configuration>" +
            "<Configuration id='EditionWidgets'/><Configuration id='GroupBars'/><Configuration id='Styles'/><Configuration id='StylesApplications'/></Configurations></Model>";

        /// <summary>The rows the grid draws: the texts it draws in their cells</summary>
        private static string[] ShownRows(GridPanel panel)
        {
            var rows = new SortedDictionary<int, SortedDictionary<int, string>>();
            GridTableControlDrawCellDisplayTextEventHandler draw = (sender, e) =>
            {
                if (e.Inner.ColIndex > 0 && ((GridTableCellStyleInfo)e.Inner.Style).TableCellIdentity.DisplayElement is GridRecordRow)
                {
                    (rows.ContainsKey(e.Inner.RowIndex) ? rows[e.Inner.RowIndex] : rows[e.Inner.RowIndex] = new SortedDictionary<int, string>())[e.Inner.ColIndex] = e.Inner.DisplayText;
                }
            };
            panel.Grid.TableControlDrawCellDisplayText += draw;
            panel.Grid.TableControl.Refresh();
            panel.Grid.TableControlDrawCellDisplayText -= draw;
            return rows.Values.Select(cells => string.Join("|", cells.Values)).ToArray();
        }

        /// <summary>Types a text in the Value cell of a parameter's row as a person does, and ends the edit</summary>
        private static void EditValue(GridPanel panel, string parameterId, string text)
        {
            GridTableControl table = panel.Grid.TableControl;
            int row = Enumerable.Range(0, table.Model.RowCount).Single(r => table.Model[r, 1].TableCellIdentity.DisplayElement is GridRecordRow
                && parameterId.Equals(Element.GetRecord(table.Model[r, 1].TableCellIdentity.DisplayElement).GetValue("ExtPSGridGrouping_Name")));
            Assert.True(table.CurrentCell.MoveTo(row, 1, GridSetCurrentCellOptions.None));
            Assert.True(table.CurrentCell.BeginEdit());
            ((GridTextBoxCellRendererBase)table.CurrentCell.Renderer).TextBoxText = text;
            Assert.True(table.CurrentCell.EndEdit());
        }

        [Fact]
        public void ShowsTheParametersOfAModelAndWritesAnEditedValueInRange()
        {
            using (var kernel = new GuiTestKernel(true))
            using (var form = new Form { ClientSize = new System.Drawing.Size(700, 300) })
            {
                var pm = kernel.Brick<ParametersManagerBrick>("GUIModule.CD.ParameterModel");
                ((IKernel)kernel.Kernel).ServicesManager.RegisterSynchronousService(new ParametersManagerServices(pm));
                string shipped = Path.Combine(GuiTestKernel.ShippedData, "../../ParametersManager/data/ParametersManager/ProductModel.xml");
                pm.parameterManagerPort.LoadModelFromResource(File.ReadAllText(shipped).Replace("id=\"Drive\"", "id=\"DeviceParameters\""), null);
                kernel.ExtraDataParametersManager.LoadModelFromResource("<Model id='ExtraDataPM'><Attributes/><Parameters/><Configurations/></Model>", null);
                GUIManagerPort gui = kernel.GuiManager.guiManagerPort;
                Assert.True(gui.LoadGraphicalViews(new OwnerUI(kernel.Brick<ProviderTestBrick>("Host"), "Host"),
                    "<GUIModule><Panels><Panel id='ParameterGrid' assembly='DriveDtm.dll' className='" + typeof(GridPanel).FullName + "' presenterAssemblyName='../DriveDtm.dll' " +
                    "presenterClassName='CommonFmkBusinessLib.HierarchicalGrid.GridPanelBusinessPresenter' isDialogBox='false'><Configuration><ParameterManagerPortId value='" + kernel.ExtraDataParametersManager.PMId + "'/>" + GridConfiguration + "</Configuration></Panel></Panels><Views/></GUIModule>"));
                var messaging = gui.GetBusinessUiMessaging();
                var view = (RegisterViewRsp)messaging.SendMessages(new UiRequestMessage[] { new RegisterViewRqst("ParameterGrid", -1) })[0];
                var panel = new GridPanel();
                HMIPresenter presenter = panel.CreateHMIPresenter(view.PanelId);
                presenter.SendSyncUIRequestHandler += (sender, requests) => messaging.SendMessages(requests);
                Assert.True(presenter.Initialize(new Dictionary<WidgetProperty, string>()));
                kernel.GuiManager.SetFunctionalProperty("ParameterGrid", "UI_OWNER_ID_NAME_PROPERTY", "Host");
                kernel.GuiManager.SetFunctionalProperty("ParameterGrid", "REGISTER_CLIENT#Host", new object[] { "Host", kernel.ExtraDataParametersManager, pm.parameterManagerPort });
                form.Controls.Add(panel);
                form.Show();

                panel.BuildLayout(null);
                var settings = new LinkSetting { ClientOwnerId = "Host", DataSourceId = "Settings", RepresentationId = "Grid" };
                Assert.True(panel.UpdatePropertyValue("DATA_SOURCE_DATASET", settings));
                Assert.True(panel.UpdatePropertyValue("POPULATE_GRID", settings));
                Assert.Equal(new[] { "Settings", "30|0.1 s", "1500|rpm" }, ShownRows(panel));

                var speed = pm.parameterManagerPort.GetModel("DeviceParameters").GetConfiguration("Settings").GetParameter("NominalSpeed");
                EditValue(panel, "NominalSpeed", "40000");
                Assert.Equal("1500", speed.GetAttributeValue("Value"));
                EditValue(panel, "NominalSpeed", "1800");
                Assert.Equal("1800", speed.GetAttributeValue("Value"));

                Assert.True(panel.UpdatePropertyValue("DATA_SOURCE_FILTERSET", new Dictionary<string, string> { { "Value", "30" } }));
                Assert.Equal(new[] { "Settings", "30|0.1 s" }, ShownRows(panel));
                form.Controls.Clear();
            }
        }

        [Fact]
        public void ACellAsksForTheValueOfTheModeItReads()
        {
            var presenter = (GridPanelHMIPresenter)new GridPanel().CreateHMIPresenter("ParameterGrid");
            // The grid's business presenter, answering each value request with the value of the mode it names
            var values = new Dictionary<string, string> { { "GetEditModeValueOfEditionAttribute", "1500" }, { "GetDisplayModeValueOfEditionAttribute", "1500 rpm" }, { "GetDisplayModeValueOfDisplayAttribute", "rpm" } };
            presenter.SendSyncUIRequestHandler += (sender, requests) =>
                new UiResponseMessage[] { new PerformActionRspExt("ParameterGrid") { Result = values[((PerformActionRqst)requests[0]).ActionId] } };
            var columns = new ListOfColumnSettingsInfo { new ColumnSettingsInfo { Id = "Value", EditParamAttributeName = "Value", DisplayParamAttributeName = "Unit" } };
            var cell = new CellElement(presenter, new GridSettingInfo { ColumnSettingsInfo = columns }) { Info = new CellElementInfo { RowId = "NominalSpeed", ColumnId = "Value" } };

            Assert.Equal("1500", cell.GetEditModeValueOfEditionAttribute());
            Assert.Equal("1500 rpm", cell.GetDisplayModeValueOfEditionAttribute());
            Assert.Equal("rpm", cell.GetDisplayModeValueOfDisplayAttribute());
        }
    }
}
