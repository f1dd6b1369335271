using System.IO;
using System.Windows.Forms;
using HMIDeviceLibrary.TopologyPanel;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ProductDatabaseAccess;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.TechnologicalKernel
{
    public class FunctionScreenTests
    {
        /// <summary>The frame's side as the DTM sees it: its container and its events.</summary>
        private class Frame : IFdtContainer, IDtmEvents
        {
            public bool SaveRequest(string systemTag) { return true; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public void OnFunctionChanged(string systemTag) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { }
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { }
            public void OnApplicationClosed(string invokeId) { }
            public void OnUploadFinished(string invokeId, bool success) { }
            public void OnDownloadFinished(string invokeId, bool success) { }
        }

        // Function 1 of the DTM's list: CreateTopologyDialog.
        private const string CreateTopologyCall =
            "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
            "<FDTFunctionCall fct:functionId=\"1\"/></FDT>";

        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/>" +
            "</DtmDeviceType></FDT>";

        static FunctionScreenTests()
        {
            // The DTM's entries in the product database, as its installer adds them.
            string testBin = Path.GetDirectoryName(typeof(FunctionScreenTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../064_TechnologicalKernel/data/DriveDtm.ps3db"));
        }

        private static bool Holds<T>(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is T || Holds<T>(child))
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void TheCreateTopologyFunctionShowsTheTopologyPanelInTheDtmScreen()
        {
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            Assert.True(dtm.Environment("DTM1", new Frame()));
            Assert.True(dtm.InitNew(DeviceType));

            string progId = dtm.GetActiveXProgId(CreateTopologyCall);

            Assert.Equal(typeof(HMIActiveX).FullName, progId);
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(progId);
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", CreateTopologyCall, dtm));
            Assert.True(Holds<TopologyHMIPanel>(screen));
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
