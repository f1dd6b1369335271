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

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The parameter controls of the device view's island tab (002 MyIslandPanel with 003 MyIslandBusinessPresenter, as the
    /// device view joins them) show their parameter's label, unit and possible values, which the presenter sends with the value.
    /// </summary>
    public class ParameterControlsTests
    {
        [Fact]
        public void TheIslandsControlsShowTheirParametersLabelUnitAndPossibleValuesWhichFollowTheSupplyType()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);
            Func<string, DtmParameterUserControl> control = code => Find<DtmParameterUserControl>(screen).FirstOrDefault(c => c.LinkedParameterName == code);
            WaitFor(() => control("D414") != null && control("D414").Unit == "V");
            Assert.Equal("Mounting direction", control("D523").LabelText);
            Assert.Equal(new[] { "Horizontal", "Vertical" }, control("D523").EnumItems);
            Assert.Equal("Island main voltage", control("D414").LabelText);
            Assert.Equal(new[] { "230", "380-415", "440", "500", "690" }, control("D414").EnumItems);

            // A single phase supply: the island's main voltage is 230, its only possible value.
            Edit(control("D762"), "Single Phase");
            WaitFor(() => control("D414").Value == "230");
            Assert.Equal("230", control("D414").Value);
            Assert.Equal(new[] { "230" }, control("D414").EnumItems);
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
        }
    }
}
