namespace GUIDeviceLibrary.TopologyPanel
{
    // Delegate declaration.
    /// <summary>
    /// Notifies subscribers of changes to the Topology data values. Once subscribed, data must be accessed through the event handler.
    /// </summary>
    /// <param name="topologyCanBeApplyed">is true if there are updates to the textbox</param>
    public delegate void TopologyDataChangedDelegate(bool topologyCanBeApplyed);

    /// <summary>
    /// Interface for any class that wishes to use the Topology control
    /// </summary>
    public interface ITopologyPanel
    {
        #region Properties

        /// <summary>
        /// <see cref="InteractiveOperationHandler"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <remarks>@pre sender is not null.</remarks>
        void ApplyTopology(object sender);

        void SetOKButtonState(bool state);

        #endregion Properties

        #region Event handlers

        /// <summary>
        /// <see cref="ITopologyPanel"/>
        /// </summary>
        /// <remarks>@pre event subscribers are not null.</remarks>
        event TopologyDataChangedDelegate TopologyDataChanged;

        #endregion Event handlers
    }
}
