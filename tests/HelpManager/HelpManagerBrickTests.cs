using System.IO;
using ArchitectureLayer.Architecture;
using CommonDomain.HelpManager.Architecture;
using Xunit;

namespace DriveDtm.Tests.HelpManager
{
    /// <summary>
    /// F1 help: the help manager brick, run by the kernel with the parameters manager it consumes ("HelpBrickPm"),
    /// gets a device's help model and help menu, and resolves a control's display id to its help file and context.
    /// </summary>
    public class HelpManagerBrickTests
    {
        // The help model: a configuration per device (the owner id), a parameter per display id.
        private const string HelpModel =
            "<Model id='Help'><Attributes><Attribute id='HelpContext' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='NavigationType' dataTypeId='UInt16' defaultValue='0'/></Attributes>" +
            "<Parameters><Parameter id='RampPanel::Acceleration::1033'><Attribute attributeId='HelpContext' defaultValue='Ramp_Acceleration'/>" +
            "<Attribute attributeId='NavigationType' defaultValue='2'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='Host'><Parameter parameterId='RampPanel::Acceleration::1033'/></Configuration></Configurations></Model>";

        // The help menu: the device's help files per sub-device (control group) and language.
        private const string HelpMenu =
            "<HelpMenu><Device ID='Host'><LocalizedInfo DisplayName='Drive' MimeType='application/pdf' Path='Help/Drive.pdf' LanguageCode='1033'/>" +
            "<Device ID='RampPanel'><LocalizedInfo DisplayName='Ramps' MimeType='application/pdf' Path='Help/Ramps.pdf' LanguageCode='1033'/></Device>" +
            "</Device></HelpMenu>";

        private static IHelpManagerPort RegisterDeviceHelp(PmTestKernel kernel)
        {
            HelpManagerBrick helpManager = kernel.Brick<HelpManagerBrick>("HelpManager");
            IHelpManagerPort port = helpManager.iHelpManagerPort;
            port.RegisterHelp(kernel.Brick<IArchitectureElement>("Host"), HelpModel, HelpMenu);
            return port;
        }

        [Fact]
        public void AControlsDisplayIdResolvesToItsHelpFileAndContext()
        {
            using (PmTestKernel kernel = new PmTestKernel("HelpManager", typeof(HelpManagerBrick), "HelpBrickPm"))
            {
                object[] helpData = RegisterDeviceHelp(kernel).GetHelpData("RampPanel::Acceleration::1036");

                Assert.Equal(Path.Combine(kernel.BinFolder, "Help/Ramps.pdf"), Path.GetFullPath((string)helpData[0]));
                Assert.Equal(2u, helpData[1]);
                Assert.Equal("Ramp_Acceleration", helpData[2]);
                Assert.Equal("application/pdf", helpData[3]);
            }
        }

        [Fact]
        public void AControlOutsideTheHelpMenuHasNoHelpFile()
        {
            using (PmTestKernel kernel = new PmTestKernel("HelpManager", typeof(HelpManagerBrick), "HelpBrickPm"))
            {
                object[] helpData = RegisterDeviceHelp(kernel).GetHelpData("StatusBar::Speed::1033");

                Assert.Equal(new object[4], helpData);
            }
        }
    }
}
