namespace DtmCommonShared.Common
{
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using ArchitectureLayer.Architecture;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;

    /// <summary>
    /// Builds the island's predictive alarms file from the DTM's avatar topology: the predictive alarm messages of each
    /// application and standard load avatar.
    /// </summary>
    public class PredictiveAlarmsFileHelper
    {
        #region Constants

        /// <summary>Short name of the parameters brick of a slot</summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>Name of an avatar</summary>
        private const string AVATAR_NAME_PATH = "MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value";

        /// <summary>Value of a predictive alarm message parameter</summary>
        private const string MESSAGE_VALUE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#{0}|ATB#Value";

        /// <summary>Predictive alarm message parameters of an avatar: D1135, D1141, ... D1189</summary>
        private static readonly string[] MESSAGE_PARAMETER_IDS = Enumerable.Range(0, 10).Select(i => "D" + (1135 + (i * 6)).ToString(CultureInfo.InvariantCulture)).ToArray();

        #endregion

        #region Fields

        private readonly IKernel kernel;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the helper for the DTM of the given kernel.
        /// </summary>
        /// <param name="kernel">The kernel</param>
        public PredictiveAlarmsFileHelper(IKernel kernel)
        {
            this.kernel = kernel;
        }

        #endregion

        #region Predictive alarms file

        /// <summary>
        /// Creates the predictive alarms file of the island: for each application and standard load avatar, its
        /// predictive alarm messages.
        /// </summary>
        /// <returns>The predictive alarms file</returns>
        public string CreatePredictiveAlarmsFile()
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement("PredictiveAlarms");
            document.AppendChild(root);

            AvatarTopology avatarTopology = this.kernel != null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology")
                ? this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology")
                : null;
            if (avatarTopology != null)
            {
                foreach (AvatarInfo avatar in avatarTopology.Avatars.Where(a => a.ID.IsApplicationAvatar() || a.ID.IsStandardLoadAvatar()).OrderBy(a => a.Position))
                {
                    string brickPath = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);
                    ParametersManagerBrick brick = this.kernel.ElementsProvider.ContainsElement(brickPath)
                        ? this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath)
                        : null;
                    XmlElement avatarElement = document.CreateElement("Avatar");
                    avatarElement.SetAttribute("name", (brick?.GetElement(AVATAR_NAME_PATH) as IAttribute)?.AsString() ?? string.Empty);
                    avatarElement.SetAttribute("avatarNumber", avatar.Position.ToString(CultureInfo.InvariantCulture));
                    avatarElement.SetAttribute("type", avatar.ID);
                    root.AppendChild(avatarElement);

                    foreach (string messageId in MESSAGE_PARAMETER_IDS)
                    {
                        XmlElement messageElement = document.CreateElement("Message");
                        messageElement.SetAttribute("id", messageId);
                        messageElement.SetAttribute("value", (brick?.GetElement(string.Format(MESSAGE_VALUE_PATH, messageId)) as IAttribute)?.AsString() ?? string.Empty);
                        avatarElement.AppendChild(messageElement);
                    }
                }
            }

            return document.OuterXml;
        }

        #endregion
    }
}
