using System.Linq;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonShared.Common;
using TechnologicalKernel.DtmCore;
using ZallanexPrivateControlInterface.Interop;
using Xunit;

namespace DriveDtm.Tests.StandardDevice
{
    /// <summary>
    /// A CET frame's control parameters (its private control interface, SetControlParameters): 007 SetControlParameters keeps
    /// them in the environment and sets the island's Ethernet settings from them (041 SetCurrentControlParameters),
    /// GetControlParameters answers them, and a document that is not XML changes nothing.
    /// </summary>
    public class ControlParametersTests
    {
        private const string ControlParameters = "<CetControlParameters><ParameterGroup id='EthernetParameters'><Parameter id='IPAddress' value='{0}'/>" +
            "<Parameter id='GatewayAddress' value='127.0.0.254'/><Parameter id='Subnet' value='255.255.255.0'/><Parameter id='DHCPEnabled' value='false'/>" +
            "<Parameter id='DeviceName' value='island1'/></ParameterGroup></CetControlParameters>";

        [Fact]
        public void TheFramesControlParametersSetTheIslandsEthernetSettings()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            ICetControlDtmCore control = dtm;
            bool done;
            string answered;

            control.SetControlParameters(string.Format(ControlParameters, "127.0.0.2"), out done);
            control.SetControlParameters("<CetControlParameters><Parameter id='IPAddress' value='127.0.0.3'/>", out done);
            control.GetControlParameters(string.Empty, out answered, out done);

            // The values saved with the project, the one not XML left out.
            Assert.Equal(new[] { "127.0.0.2", "255.255.255.0", "127.0.0.254" }, new[] { "D235", "D236", "D503" }.Select(code =>
                ((uint)TopologyTests.System(dtm).SubDevices["DEV#Drive"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#" + code + "|ATB#Value").PersistedValueAsObject()).UIntToIpAddressString()));
            Assert.Contains("<Parameter id='IPAddress' lockedForChanges='true' value='127.0.0.2'/>", answered);
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
