using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;

namespace CommonDomain.HelpManager.Architecture
{
    /// <summary>
    /// Help manager port implementation
    /// </summary>
    public class HelpManagerPort : FunctionalPort, IHelpManagerPort
    {
        /// <summary>
        /// Variable defined HelpManagerBrick
        /// </summary>
        private HelpManagerBrick helpManagerBrick;

        /// <summary>
        /// A manual help event is raised when user wants to view the complete help
        /// file from Unity, other than opening help at the context.
        /// </summary>
        public event Delegates.HelpManualActionHandler HelpManualActionEvents;

        /// <summary>
        /// Initializes a new instance of the HelpManagerPort class.
        /// </summary>
        /// <param name="owner">Pass the architecture element</param>
        public HelpManagerPort(HelpManagerBrick owner) :
            base(owner)
        {
            this.helpManagerBrick = owner;
        }

        /// <summary>
        /// DoRelease
        /// </summary>
        protected override void DoRelease()
        {
        }

        /// <summary>
        /// Register help brick
        /// </summary>
        /// <param name="owner">Pass the architecture element</param>
        /// <param name="HelpXmlBuffer">Help model xml</param>
        /// <param name="HelpMenuXmlBuffer">Help menu xml</param>
        public void RegisterHelp(IArchitectureElement owner, string HelpXmlBuffer, string HelpMenuXmlBuffer)
        {
            this.helpManagerBrick.RegisterHelpBrick(owner, HelpXmlBuffer, HelpMenuXmlBuffer);
        }

        /// <summary>
        /// UnRegister Help Brick
        /// </summary>
        /// <param name="owner">Pass the architecture element</param>
        public void UnRegister(IArchitectureElement owner)
        {
            this.helpManagerBrick.UnRegisterHelp(owner);
        }

        /// <summary>
        /// Raises help manual action event
        /// </summary>
        public void DisplayManualHelp(string TopicId)
        {
            if (this.HelpManualActionEvents != null)
            {
                
                this.HelpManualActionEvents(TopicId);
            }
        }

        /// <summary>
        /// Get Help Context
        /// </summary>
        /// <param name="deviceId">Display id of the control</param>
        /// <returns> window help context</returns>
        public object[] GetHelpData(string deviceId)
        {
            return this.helpManagerBrick.GetHelpData(deviceId);
        }
    }
}
