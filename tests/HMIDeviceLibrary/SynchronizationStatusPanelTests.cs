using System.Windows.Forms;
using GUILibraryInterfaces.UIPresenter;
using HMIDeviceLibrary.SynchronizationStatus;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.HMIDeviceLibrary
{
    /// <summary>
    /// The synchronization status bar: the state its business presenter sends (an EventInfo message holding the
    /// state, its label and its tooltip) is shown on the panel, the label in bold while the data is not synchronized.
    /// </summary>
    public class SynchronizationStatusPanelTests
    {
        [Fact]
        public void TheSynchronizationStateSentByTheBusinessPresenterIsShown()
        {
            using (SynchronizationStatusPanel panel = new SynchronizationStatusPanel())
            {
                HMIPresenter presenter = panel.CreateHMIPresenter("DeviceView.SynchronizationStatusPanel");
                Label label = (Label)panel.Controls.Find("synchronizationLabel", true)[0];

                presenter.SetMessagesFromExternal(new UiEventMessage[]
                {
                    new EventInfo("DeviceView.SynchronizationStatusPanel")
                    {
                        InfoId = "OnSynchronizationChanged",
                        Value = new object[] { (ushort)DtmSynchronizationState.emNotSynchronized, "Data not synchronized", "Load or store the data" }
                    }
                });

                Assert.Equal("Data not synchronized", label.Text);
                Assert.True(label.Font.Bold);
            }
        }
    }
}
