namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{

    /// <summary>
    /// Controls the way <see cref="TopologyControl">Control</see> works: in creation mode, its GridDeviceCommunication is editable, in modification mode it isn't
    /// </summary>
    public enum TopologyEditionMode
    {
        /// <summary>
        /// To create a new topology 
        /// </summary>
        Creation,
        Create = Creation,
        CREATION = Creation,
        /// <summary>
        /// To modify an existing topology.
        /// You cannot edit all parameters.
        /// </summary>
        Modification
    };
}
