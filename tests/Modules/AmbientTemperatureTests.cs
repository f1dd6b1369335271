using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.Modules
{
    /// <summary>
    /// The island tab's ambient temperature (D661, No / Yes) shown and edited as 003 MyIslandBusinessPresenter's texts
    /// ("&lt; 50 °C" / "&gt; 50 °C" for a parameter in °C), as the device view joins the island panel and its presenter.
    /// </summary>
    public class AmbientTemperatureTests
    {
        [Fact]
        public void TheIslandsAmbientTemperatureShowsAndWritesThePresentersTexts()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);
            Func<DtmParameterUserControl> ambient = () => Find<DtmParameterUserControl>(screen).FirstOrDefault(c => c.LinkedParameterName == "D661");
            WaitFor(() => ambient() != null && ambient().Unit == "°C");
            Assert.Equal("< 50 °C", ambient().Value);

            // The user types "> 50 °C": the drive's parameter becomes Yes.
            Edit(ambient(), "> 50 °C");
            Assert.Equal("Yes", TopologyTests.System(dtm).SubDevices["DEV#Drive"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D661|ATB#Value").AsString());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
        }
    }
}
