using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using HMIDeviceLibrary.StatusBar;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.GUIDevices
{
    /// <summary>
    /// The device view's status bar (023 DeviceStatusBarPanel, 054 StatusBarBusinessPresenter): its data set state area
    /// double-clicked shows the project's modified parameters in the ModifiedParameterDialog.
    /// </summary>
    public class StatusBarTests
    {
        [Fact]
        public void TheDataSetStateDoubleClickedListsTheModifiedParametersAndOpensNothingWhenNoneIsModified()
        {
            string[][] listed = null;
            FunctionServicesTests.FrameAnswering frame = new FunctionServicesTests.FrameAnswering();
            frame.Answer = dialog =>
            {
                listed = ((ListView)dialog.Controls.Find("modifiedParametersListView", true).Single()).Items.Cast<ListViewItem>()
                    .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray();
                FunctionServicesTests.FrameAnswering.Press(dialog, "OK");
            };
            ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = DeviceViewTabsPanel.DeviceViewTabsTests.OpenDeviceView(dtm);
            using (Form form = new Form())
            {
                form.Controls.Add(screen);
                form.Show();
                DeviceStatusBarPanel statusBar = (DeviceStatusBarPanel)screen.Controls.Find("statusStrip", true).Single().Parent;
                ToolStripItem dataSetState = (ToolStripItem)typeof(DeviceStatusBarPanel).GetField("dataSetStateArea", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(statusBar);
                Action doubleClick = () => typeof(ToolStripItem).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dataSetState, new object[] { EventArgs.Empty });
                // The status bar asks asynchronously: whether a dialog opened once its request has finished (the dialog answered).
                object presenter = typeof(DeviceStatusBarPanel).GetField("hmiPresenter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(statusBar);
                FieldInfo launched = presenter.GetType().GetField("isDialogLaunched", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<bool> opened = () =>
                {
                    for (int wait = 0; wait < 200 && (bool)launched.GetValue(presenter); wait++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    return frame.Dialogs.Count > 0;
                };

                // Nothing modified: the parameters manager answers no modified parameter, and no dialog opens.
                doubleClick();
                Assert.False(opened());

                // Two settings of the drive edited (waiting for Apply): both listed with their current and persisted values.
                IParametersManagerPort drive = TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort;
                Assert.True(drive.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value").ChangeFromString(this, "500"));
                Assert.True(drive.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D417|ATB#Value").ChangeFromString(this, "1200"));
                doubleClick();
                Assert.True(opened());
                Assert.Equal(new[] { "D414|Island main voltage|500|380-415", "D417|Maximum width|1200|1000" },
                    listed.Select(row => string.Join("|", row)).OrderBy(row => row));
                // The edits cancelled (the device view's Cancel), then the view closed before the DTM, as the frame closes them.
                screen.Controls.Find("btnCancel", true).OfType<Button>().Single().PerformClick();
                DeviceViewTabsPanel.DeviceViewTabsTests.Close(dtm, screen);
            }
        }
    }
}
