namespace DevicesDomainTechnoInterfaces.Techno
{
    /// <summary>
    /// Contains standard method calls that technology packages can call to the host application
    /// </summary>
    public class ExternalServices
    {
        /// <summary>
        /// Open the screen in an embedded window
        /// </summary>
        public const string OpenScreenInEmbbeddedWindow = "OpenScreenInEmbbeddedWindow";
        /// <summary>
        /// Open the screen in an modal window
        /// </summary>
        public const string OpenScreenInModalWindow = "OpenScreenInModalWindow";
        /// <summary>
        /// Open the screen in an modal window
        /// </summary>
        public const string OpenScreenMessageInModalWindow = "OpenScreenMessageInModalWindow";


        /// <summary>
        /// Request for a communication function to be invoked
        /// </summary>
        public const string ComRequest = "ComRequest";
    }
}
