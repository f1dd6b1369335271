using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.AladdinDriveFunctionServices
{
    /// <summary>
    /// The drive's functions (001), once a topology holds the drive: listed to the frame with the states 005 gives them
    /// offline, and run as the frame runs a function.
    /// </summary>
    public class FunctionServicesTests
    {
        /// <summary>Waits for the message box the function shows in its thread, and closes it as the user does.</summary>
        private static bool CloseMessageBox(string title)
        {
            for (int i = 0; i < 100; i++)
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);
                if (box != null)
                {
                    box.Invoke(new MethodInvoker(box.Close));
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        [Fact]
        public void TheContextFileFunctionWritesTheTopologyAndModelsOfTheIsland()
        {
            string desktop = Path.Combine(Path.GetTempPath(), "FunctionServicesTests-" + Guid.NewGuid().ToString("N"));
            string previousDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                Assert.DoesNotContain("ContextFileService", dtm.GetFunctions(""));
                TopologyTests.CreateTopology(dtm);

                // The drive's functions, with their offline states.
                string functions = dtm.GetFunctions("");
                Func<string, string> state = name => Regex.Match(functions, "functionId=\"(\\d+)\" name=\"" + name + "\" enabled=\"(\\w+)\"").Groups[2].Value;
                Assert.Equal(new[] { "true", "true", "true", "true", "false", "false", "false" },
                    new[] { "ContextFileService", "ExportEdsFileService", "ExportL5XFileService", "ImportPreSalesFileService", "FactoryResetService", "SystemRestartService", "CompareOnlineTopologyService" }.Select(state));

                string functionId = Regex.Match(functions, "functionId=\"(\\d+)\" name=\"ContextFileService\"").Groups[1].Value;
                Assert.True(dtm.InvokeFunctionRequest("invoke1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                    "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>"));
                string folder = Path.Combine(desktop, "ContextFiles", "Active");
                Assert.True(CloseMessageBox("Context File"));
                bool success;
                Assert.True(frame.FinishedFunctions.TryTake(out success, 5000));
                Assert.True(success);

                // The island's avatars (the drive, S001, and the avatar of slot 2) with their devices, and the settings of each.
                XmlDocument context = new XmlDocument();
                context.Load(Path.Combine(folder, "Context.xml"));
                Assert.Equal(new[] { "S001:0", "D001:1" }, context.SelectNodes("/Context/Avatar").Cast<XmlElement>()
                    .Select(a => a.GetAttribute("type") + ":" + a.GetAttribute("avatarNumber")));
                XmlDocument topology = new XmlDocument();
                topology.Load(Path.Combine(folder, "topology.xml"));
                Assert.Equal("PowerDevice", ((XmlElement)topology.SelectSingleNode("/Topology/Device")).GetAttribute("type"));
                Assert.True(File.Exists(Path.Combine(folder, "AvatarSettings_D001_1.xml")));
                Assert.True(File.Exists(Path.Combine(folder, "PredictiveAlarmsFile.xml")));
                Assert.True(dtm.PrepareToRelease());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", previousDesktop);
                if (Directory.Exists(desktop))
                {
                    Directory.Delete(desktop, true);
                }
            }
        }
    }
}
