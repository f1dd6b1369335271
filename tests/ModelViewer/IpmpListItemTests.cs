/*
 * Checks that an IpmpListItem wrapping the test kernel's parameters manager appears in a ListBox
 * as the manager's full id: domain, module and brick id joined by '#'.
 */
using System.Windows.Forms;
using DriveDtm.Tests.HelpManager;
using ModelViewer;
using Xunit;

namespace DriveDtm.Tests.ModelViewer
{
    /// <summary>The model viewer lists the parameters managers the kernel runs by their id.</summary>
    public class IpmpListItemTests
    {
        [Fact]
        public void AParametersManagerIsListedByItsId()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            using (ListBox list = new ListBox())
            {
                list.Items.Add(new IpmpListItem(kernel.ParametersManager));

                Assert.Equal("TestDomain#SystemDeviceModule#" + PmTestKernel.PmBrickId, list.GetItemText(list.Items[0]));
            }
        }
    }
}
