/*
 * Builds a command panel holding an activation command and a run/stop command over a small test
 * model, and checks what happens when the device refuses a run request. The run/stop configuration
 * ties the first state's value to Run.Value and the request state to Run.State. The test activates
 * the panel through PanelActive and clicks the run button, then sees the request state at 1. It
 * then writes -1 and checks that the command is back in its second state, with both attributes
 * reset.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel;
using DeviceView.CommandPanel.Commands.Standard.RunStop;
using DeviceView.CommandPanel.Panels.Generic;
using DriveDtm.Tests.HelpManager;
using ParametersManager.Valorizations.Attributes;
using Xunit;

namespace DriveDtm.Tests.CommandPanel
{
    /// <summary>
    /// A run/stop command using command requests: the device refusing the run request (request state -1) puts the
    /// command back to stop.
    /// </summary>
    public class RunStopCommandTests
    {
        /// <summary>
        /// Run carries two attributes: Value, the run/stop command's first state, and State, an
        /// Int32 request state starting at 0.
        /// </summary>
        private const string Model =
            "<Model id='Cmd'><Attributes><Attribute id='Value' dataTypeId='Boolean' defaultValue='false'/>" +
            "<Attribute id='State' dataTypeId='Int32' defaultValue='0'/></Attributes><Parameters>" +
            "<Parameter id='PanelActive'><Attribute attributeId='Value' defaultValue='false'/></Parameter>" +
            "<Parameter id='PanelAllowed'><Attribute attributeId='Value' defaultValue='true'/></Parameter>" +
            "<Parameter id='Run'><Attribute attributeId='Value' defaultValue='false'/><Attribute attributeId='State' defaultValue='0'/></Parameter>" +
            "</Parameters><Configurations><Configuration id='Commands'><Parameter parameterId='PanelActive'/>" +
            "<Parameter parameterId='PanelAllowed'/><Parameter parameterId='Run'/></Configuration></Configurations></Model>";

        /// <summary>
        /// An empty schema, given to both commands as their configuration schema.
        /// </summary>
        private const string AnySchema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'/>";

        private sealed class RunStopCommand : RunStopCommandBase
        {
            /// <summary>
            /// The id RunStop is the same as its CommandDescription id in panel.xml.
            /// </summary>
            public RunStopCommand(IKernel kernel) : base("RunStop", kernel) { }

            protected override string ConfigurationXsdFilePath
            {
                // Resolves the any.xsd name through the kernel's data path; the test writes that
                // file before configuring the panel.
                get { return Tool.GetFullAbsoluteDataPath(null, "any.xsd"); }
            }

            /// <summary>
            /// Clicks the first button among the grandchildren of the command's control, looking
            /// only two levels down; First throws if there is no such button.
            /// </summary>
            public void Start()
            {
                ((Control)GraphicalInterface).Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().First().PerformClick();
            }
        }

        private sealed class ActivateCommand : ActivateCommandPanelCommandDefault
        {
            /// <summary>
            /// The activation command, id Activate, configured from activate.xml, which holds only
            /// its root element.
            /// </summary>
            public ActivateCommand(IKernel kernel) : base("Activate", kernel) { }

            protected override string ConfigurationXsdFilePath
            {
                get { return Tool.GetFullAbsoluteDataPath(null, "any.xsd"); }
            }
        }

        private sealed class RunStopPanel : CommandPanelBase
        {
            private readonly IKernel kernel;

            public RunStopPanel(IKernel kernel)
            {
                this.kernel = kernel;
            }

            public RunStopCommand RunStop;

            /// <summary>
            /// Activate is registered before RunStop, and RunStop is also kept in a field so the
            /// test can click it and read its states.
            /// </summary>
            protected override void RegisterCommands()
            {
                RegisterCommand(new ActivateCommand(kernel));
                RunStop = new RunStopCommand(kernel);
                RegisterCommand(RunStop);
            }
        }

        /// <summary>
        /// Reads an attribute of the Commands configuration in the Cmd model, the same attributes
        /// the configuration files point to.
        /// </summary>
        private static IAttribute Attribute(PmTestKernel kernel, string parameterId, string attributeId)
        {
            return kernel.ParametersManager.GetModel("Cmd").GetConfiguration("Commands").GetParameter(parameterId).GetAttribute(attributeId);
        }

        /// <summary>
        /// Prefix plus the attribute's model path, the form in which the configuration files name
        /// attributes.
        /// </summary>
        private static string FullPath(PmTestKernel kernel, string parameterId, string attributeId)
        {
            return "TestDomain#SystemDeviceModule#" + PmTestKernel.PmBrickId + "|" + Attribute(kernel, parameterId, attributeId).Path;
        }

        [Fact]
        public void ARefusedRunRequestPutsTheCommandBackToStop()
        {
            using (PmTestKernel kernel = new PmTestKernel("Unused", null, null))
            using (Form form = new Form())
            {
                kernel.ParametersManager.LoadModelFromResource(Model, null);
                kernel.Write("any.xsd", AnySchema);
                // The activation command's configuration is just its root element.
                kernel.Write("activate.xml", "<ActivateCommandPanelCommandBaseConfiguration/>");
                // RequestStateData points the request state at Run.State, and ValueData points the
                // first state's value at Run.Value.
                kernel.Write("runstop.xml",
                    "<RunStopCommandBaseConfiguration><CommandCommonData><BehaviourData><RequestStateData>" +
                    "<AttributeData valueAttribute='" + FullPath(kernel, "Run", "State") + "'/></RequestStateData></BehaviourData></CommandCommonData>" +
                    "<CommandCustomData><FirstStateData><InterfaceData><ValueData valueAttributeFullPath='" + FullPath(kernel, "Run", "Value") + "'/>" +
                    "</InterfaceData></FirstStateData></CommandCustomData></RunStopCommandBaseConfiguration>");
                kernel.Write("panel.xml",
                    "<CommandPanelDescription><CommandDescriptions><CommandDescription id='Activate' configurationFilePath='activate.xml'/>" +
                    "<CommandDescription id='RunStop' configurationFilePath='runstop.xml'/></CommandDescriptions>" +
                    "<BehaviourData><StateData activeStateAttributeFullPath='" + FullPath(kernel, "PanelActive", "Value") +
                    "' activationAllowedAttributeFullPath='" + FullPath(kernel, "PanelAllowed", "Value") + "'/></BehaviourData></CommandPanelDescription>");

                // Set up in the same order as the reset panel: kernel, initialize, configure with
                // panel.xml, then layout.
                RunStopPanel panel = new RunStopPanel((IKernel)kernel.Kernel);
                panel.SetPropertyValue(CommandPanelBase._SetKernelGuiPropertyId, kernel.Kernel);
                panel.SetPropertyValue(CommandPanelBase._InitializeGuiPropertyId, null);
                panel.SetPropertyValue(CommandPanelBase._ConfigureGuiPropertyId, Path.Combine(kernel.BinFolder, "panel.xml"));
                panel.BuildLayout(null);
                form.Controls.Add(panel);
                // Shown so that PerformClick can act on visible buttons.
                form.Show();
                // Writing the panel's active state attribute activates it directly, with no
                // activation request.
                Attribute(kernel, "PanelActive", "Value").ChangeFromString(null, "True");

                // The click sets the first state, Run.Value true, and the request state 1, pending
                // the device.
                panel.RunStop.Start();
                Assert.True(panel.RunStop.FirstStateIsActivated());
                Assert.Equal("True", Attribute(kernel, "Run", "Value").AsString(), true);
                Assert.Equal("1", Attribute(kernel, "Run", "State").AsString());

                // -1 acts as the device refusing the run request.
                Attribute(kernel, "Run", "State").ChangeFromString(null, "-1");

                // After the refusal the command is in its second state, its value is False again
                // and the request state is back at 0.
                Assert.False(panel.RunStop.FirstStateIsActivated());
                Assert.True(panel.RunStop.SecondStateIsActivated());
                Assert.Equal("False", Attribute(kernel, "Run", "Value").AsString(), true);
                Assert.Equal("0", Attribute(kernel, "Run", "State").AsString());
                // The panel's GUI is released before the form and kernel are disposed.
                panel.SetPropertyValue(CommandPanelBase._ReleaseGuiPropertyId, null);
            }
        }
    }
}
