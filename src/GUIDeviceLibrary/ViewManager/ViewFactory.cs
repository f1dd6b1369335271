namespace GUIDeviceLibrary.ViewManager
{
    /// <summary>
    /// Values of the "MODE" property the system device gives the topology screens.
    /// </summary>
    public static class ViewFactory
    {
        /// <summary>The topology is being created (the other mode is "Update").</summary>
        public const string CREATE = "Create";
    }
}
