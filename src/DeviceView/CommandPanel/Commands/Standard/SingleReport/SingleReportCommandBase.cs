/*
 * Defines a read-only text display command shown as a label. Its constructor names the
 * configuration root element and turns off value-attribute updates in the text interface
 * component. Its configuration schema path is resolved through the Tool. It accepts no outside
 * launch and ignores request state changes, and Initialize only sets up a static, visible title
 * picture.
 */
namespace DeviceView.CommandPanel.Commands.Standard.SingleReport
{
	using Tools;
	using DeviceView.CommandPanel.Commands.Generic;
	using ArchitectureLayer.Architecture;
	using ArchitectureLayer.Services;
	using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;
	using DeviceView.CommandPanel.Commands.Generic.TextDisplay;
	using DeviceView.CommandPanel.Commands.Generic.TextDisplay.GraphicalInterface;

	#region SingleReportCommandBase

	public class SingleReportCommandBase
		: TextDisplayCommand
	{
		#region Constants

		#region Functions names

		private const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";

		#endregion

		#region Error messages and exceptions

		private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

		#endregion

		#region Command configuration file path

		private const string _CommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Standard\SingleReport\SingleReportCommandBaseConfigurationSchema.xsd";

		#endregion

		#region Configuration file xml names

		private const string _RootXmlNodeName = "SingleReportCommandBaseConfiguration";

		#endregion

		#endregion

		#region Constructor

		protected SingleReportCommandBase(string commandId,
		                                  IKernel kernel)
			: base(commandId,
				   kernel)
		{
			this.ConfigurationRootNodeName = _RootXmlNodeName;

            // Value-attribute updates are switched off in the text interface component once, at
            // construction.
            this.TextCommandInterfaceComponent.ValueAttributeUpdateAllowed = false;
		}

		#endregion

        #region Functions

        #region Overrides

        /// <summary>
        /// Null while no Tool is set; otherwise the Tool turns the relative schema path into an
        /// absolute data path.
        /// </summary>
        protected override string ConfigurationXsdFilePath
        {
            get
            {
                string result = null;
                if (this.Tool != null)
                {
                    result = this.Tool.GetFullAbsoluteDataPath(null, _CommandConfigurationXsdPath);
                }
                return result;
            }
        }

        #region General

        /// <summary>
        /// Empty override with no base call, so request state changes reach neither the base
        /// handling nor this command.
        /// </summary>
        protected override void OnCommandRequestStateChanged(object sender, int requestState)
        {

        }

        /// <summary>
        /// Outside launches are accepted and discarded; any argument array, including null, does
        /// nothing.
        /// </summary>
        public override void LaunchCommand(params object[] arguments)
        {

        }

        protected override ICommandBaseGraphicalInterface CreateGraphicalInterface()
        {
            return new LabelTextDisplayCommandGraphicalInterface();
        }

        public override void Initialize()
        {
            base.Initialize();

            if (this.GraphicalInterface != null)
            {
                // The title picture is shown but not auto-updated.
                this.GraphicalInterface.TitlePictureAutoUpdate = false;
                this.GraphicalInterface.TitlePictureVisible = true;
            }
        }

        #endregion

        #endregion

        #endregion
	}

	#endregion
}
