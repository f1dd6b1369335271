/*
 * Runs a command panel holding one fault reset command in a test kernel whose parameters manager
 * holds a small model, and drives it as a user would. BuildPanel loads the model and writes the
 * command's schema and configuration and the panel description, each naming model attributes by
 * full path. It then gives the panel its kernel, initializes it, configures it and builds its
 * layout. The panel's active state and its permission to activate come from two model parameters.
 * The button's text and the value it writes both come from the Reset parameter.
 */
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DeviceView.CommandPanel.Commands.Standard.Reset;
using DeviceView.CommandPanel.Panels.Generic;
using DriveDtm.Tests.HelpManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Xunit;

namespace DriveDtm.Tests.CommandPanel
{
    /// <summary>
    /// The command panel, run inside a kernel with a parameters manager: built from its configuration files it shows
    /// its commands' buttons; once active, a push button click writes the command to its parameter.
    /// </summary>
    public class CommandPanelTests
    {
        /// <summary>
        /// PanelAllowed defaults to true, so activation is permitted, while PanelActive starts
        /// false, so the panel starts inactive. The Reset label's default is the text the button is
        /// later found by.
        /// </summary>
        private const string Model =
            "<Model id='Cmd'><Attributes><Attribute id='Value' dataTypeId='Boolean' defaultValue='false'/>" +
            "<Attribute id='Label' dataTypeId='String' defaultValue=''/></Attributes><Parameters>" +
            "<Parameter id='PanelActive'><Attribute attributeId='Value' defaultValue='false'/></Parameter>" +
            "<Parameter id='PanelAllowed'><Attribute attributeId='Value' defaultValue='true'/></Parameter>" +
            "<Parameter id='Reset'><Attribute attributeId='Value' defaultValue='false'/><Attribute attributeId='Label' defaultValue='Fault reset'/></Parameter>" +
            "</Parameters><Configurations><Configuration id='Commands'><Parameter parameterId='PanelActive'/>" +
            "<Parameter parameterId='PanelAllowed'/><Parameter parameterId='Reset'/></Configuration></Configurations></Model>";

        /// <summary>
        /// The schema declares only the root element name of reset.xml and nothing of its content.
        /// </summary>
        private const string AnySchema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='ResetCommandBaseConfiguration'/></xs:schema>";

        private sealed class ResetCommand : ResetCommandBase
        {
            private readonly string xsdPath;

            /// <summary>
            /// The id passed to the base, Reset, is the same as the CommandDescription id in
            /// panel.xml.
            /// </summary>
            public ResetCommand(IKernel kernel, string xsdPath) : base("Reset", kernel)
            {
                this.xsdPath = xsdPath;
            }

            // The shipped schema path is a Windows relative path; the test hands a schema of its own.
            protected override string ConfigurationXsdFilePath
            {
                get { return xsdPath; }
            }
        }

        private sealed class ResetPanel : CommandPanelBase
        {
            private readonly IKernel kernel;
            private readonly string xsdPath;

            public ResetPanel(IKernel kernel, string xsdPath)
            {
                this.kernel = kernel;
                this.xsdPath = xsdPath;
            }

            protected override void RegisterCommands()
            {
                // The panel's only command; its schema path is handed through from the panel's
                // constructor.
                RegisterCommand(new ResetCommand(kernel, xsdPath));
            }
        }

        /// <summary>
        /// Turns a model attribute into the full path the configuration files use: a fixed domain
        /// and module prefix, the test kernel's parameters manager brick id, a bar, then the
        /// attribute's own path inside the model.
        /// </summary>
        private static string FullPath(PmTestKernel kernel, string parameterId, string attributeId)
        {
            IAttribute attribute = kernel.ParametersManager.GetModel("Cmd").GetConfiguration("Commands").GetParameter(parameterId).GetAttribute(attributeId);
            return "TestDomain#SystemDeviceModule#" + PmTestKernel.PmBrickId + "|" + attribute.Path;
        }

        private static ResetPanel BuildPanel(PmTestKernel kernel)
        {
            kernel.ParametersManager.LoadModelFromResource(Model, null);
            // All three files are written before the configure step below, which is given
            // panel.xml; panel.xml names reset.xml by its bare file name.
            kernel.Write("reset.xsd", AnySchema);
            kernel.Write("reset.xml",
                "<ResetCommandBaseConfiguration><CommandCustomData><TriggerData><InterfaceData>" +
                "<TitleData titleAttributeFullPath='" + FullPath(kernel, "Reset", "Label") + "'/>" +
                "<ValueData valueAttributeFullPath='" + FullPath(kernel, "Reset", "Value") + "'/>" +
                "</InterfaceData></TriggerData></CommandCustomData></ResetCommandBaseConfiguration>");
            // The panel takes its active state from PanelActive and whether it may be activated
            // from PanelAllowed; the first test activates it by writing PanelActive.
            kernel.Write("panel.xml",
                "<CommandPanelDescription><CommandDescriptions><CommandDescription id='Reset' configurationFilePath='reset.xml'/></CommandDescriptions>" +
                "<BehaviourData><StateData activeStateAttributeFullPath='" + FullPath(kernel, "PanelActive", "Value") +
                "' activationAllowedAttributeFullPath='" + FullPath(kernel, "PanelAllowed", "Value") + "'/></BehaviourData></CommandPanelDescription>");

            ResetPanel panel = new ResetPanel((IKernel)kernel.Kernel, System.IO.Path.Combine(kernel.BinFolder, "reset.xsd"));
            // The panel receives its kernel, is initialized and is configured through property
            // ids, in that order, before its layout is built; the run/stop test sets up its panel
            // the same way.
            panel.SetPropertyValue(CommandPanelBase._SetKernelGuiPropertyId, kernel.Kernel);
            panel.SetPropertyValue(CommandPanelBase._InitializeGuiPropertyId, null);
            panel.SetPropertyValue(CommandPanelBase._ConfigureGuiPropertyId, System.IO.Path.Combine(kernel.BinFolder, "panel.xml"));
            panel.BuildLayout(null);
            return panel;
        }

        private static Button FindButton(Control control, string text)
        {
            // Searches depth first: the control itself if it is a button with that text, otherwise
            // the first match among its children in order; null when nothing under it matches.
            return control as Button != null && control.Text == text
                ? (Button)control
                : control.Controls.Cast<Control>().Select(child => FindButton(child, text)).FirstOrDefault(found => found != null);
        }

        [Fact]
        public void APushButtonClickOfTheActivePanelWritesTheCommandToItsParameter()
        {
            using (PmTestKernel kernel = new PmTestKernel("Unused", null, null))
            using (Form form = new Form())
            {
                ResetPanel panel = BuildPanel(kernel);
                form.Controls.Add(panel);
                // PerformClick only clicks a button that can be selected, which needs it visible
                // and enabled, so the panel is shown in a form first.
                form.Show();
                IAttribute reset = kernel.ParametersManager.GetModel("Cmd").GetConfiguration("Commands").GetParameter("Reset").GetAttribute("Value");
                // The button is found by the Reset parameter's label, which reset.xml ties to the
                // command's title.
                Button button = FindButton(panel, "Fault reset");
                Assert.NotNull(button);

                // Writing the panel's configured active state attribute is enough to make it
                // active; no activation request is made.
                kernel.ParametersManager.GetModel("Cmd").GetConfiguration("Commands").GetParameter("PanelActive").GetAttribute("Value").ChangeFromString(null, "True");
                Assert.True(panel.IsActive);
                Assert.True(button.Enabled);

                button.PerformClick();

                // The Boolean value is compared with True ignoring case.
                Assert.Equal("True", reset.AsString(), true);
                // The panel's GUI is released before the form and the kernel are disposed at the
                // end of the using blocks.
                panel.SetPropertyValue(CommandPanelBase._ReleaseGuiPropertyId, null);
            }
        }

        [Fact]
        public void ActivationIsRefusedWhenTheFirstActivationDangerScreenIsNotConfirmed()
        {
            using (PmTestKernel kernel = new PmTestKernel("Unused", null, null))
            {
                ResetPanel panel = BuildPanel(kernel);

                // No functions manager shows the danger screen: the answer is "cancel".
                Assert.False(panel.RequestActivation(true));
                // A refused activation leaves the panel inactive; no form is needed here because
                // nothing is clicked.
                Assert.False(panel.IsActive);
                panel.SetPropertyValue(CommandPanelBase._ReleaseGuiPropertyId, null);
            }
        }
    }
}
