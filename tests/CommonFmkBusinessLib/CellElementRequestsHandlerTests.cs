/*
 * Loads the shipped product model into a test kernel's parameters manager and registers the
 * parameters manager services on the kernel. It then edits the Drive model's NominalSpeed through
 * a CellElementRequestsHandler. 1800 is written, 40000 is found out of range and its write
 * refused, and the parameter keeps 1800.
 */
using System.IO;
using CommonFmkBusinessLib.ExtPSGridGrouping.Common;
using DriveDtm.Tests.HelpManager;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Parameters;
using Xunit;

namespace DriveDtm.Tests.CommonFmkBusinessLib
{
    /// <summary>
    /// A grid cell's edited value goes to its parameter through the parameters manager services, which refuse a
    /// value out of the parameter's range.
    /// </summary>
    public class CellElementRequestsHandlerTests
    {
        [Fact]
        public void AnEditedValueReachesTheParameterAndAnOutOfRangeValueIsRefused()
        {
            using (var pm = new PmTestKernel(null, null, null))
            {
                var kernel = (IKernel)pm.Kernel;
                // The services are registered before the handler is built, on the test kernel's
                // parameters manager brick.
                kernel.ServicesManager.RegisterSynchronousService(new ParametersManagerServices(pm.Brick<ParametersManagerBrick>(PmTestKernel.PmBrickId)));
                string shipped = Path.Combine(Path.GetDirectoryName(typeof(PmTestKernel).Assembly.Location), "../../../../src/ParametersManager/data/ParametersManager/ProductModel.xml");
                pm.ParametersManager.LoadModelFromResource(File.ReadAllText(shipped), null);
                var model = pm.ParametersManager.GetModel("Drive");
                IParameter speed = model.GetConfiguration("Settings").GetParameter("NominalSpeed");
                var cells = new CellElementRequestsHandler(kernel, model);

                Assert.True(cells.WriteEditModeValueOfEditionAttribute(speed, "Value", "1800"));
                Assert.False(cells.IsValueInRangeOfEditionAttribute(speed, "Value", "40000"));
                // The refused write returns false and leaves the earlier 1800 in place, as the
                // last assert shows.
                Assert.False(cells.WriteEditModeValueOfEditionAttribute(speed, "Value", "40000"));

                Assert.Equal("1800", speed.GetAttributeValue("Value"));
            }
        }
    }
}
