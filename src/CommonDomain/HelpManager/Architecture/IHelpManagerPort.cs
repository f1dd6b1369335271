using ArchitectureLayer.Architecture;

namespace CommonDomain.HelpManager.Architecture
{
    /// <summary>
    /// IHelp manager port
    /// </summary>
    public interface IHelpManagerPort
    {
        /// <summary>
        /// Register Help
        /// </summary>
        /// <param name="owner">Pass the architecture element</param>
        /// <param name="HelpXmlBuffer">Help model xml</param>
        /// <param name="HelpMenuXmlBuffer">Help menu xml</param>
        void RegisterHelp(IArchitectureElement owner, string HelpXmlBuffer, string HelpMenuXmlBuffer);
        
        /// <summary>
        /// UnRegister Help
        /// </summary>       
        /// <param name="owner">Pass the architecture element</param>
        void UnRegister(IArchitectureElement owner);

        /// <summary>
        /// A manual help event is raised when user wants to view the complete help
        /// file from Unity, other than opening help at the context.
        /// </summary>
        event Delegates.HelpManualActionHandler HelpManualActionEvents;

        /// <summary>
        /// Raise a manual help event.
        /// </summary>
        void DisplayManualHelp(string TopicId);

        /// <summary>
        /// Get Help Context
        /// </summary>
        /// <param name="deviceId">Display id of the control</param>
        /// <returns> window help context</returns>
        object[] GetHelpData(string deviceId);        
    }
}
