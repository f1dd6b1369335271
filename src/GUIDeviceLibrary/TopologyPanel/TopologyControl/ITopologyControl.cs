using GUIDeviceLibrary.TopologyPanel.TopologyControl;
using System.ComponentModel;

namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{
    /// <summary>
    /// Notifies any subscribers for events related to the primary device IsRedundantMain parameter. Currently used to update the IsRedundant value.
    /// </summary>
    public delegate void MainDeviceParameterValueChangedHandler();
}

namespace GUIDeviceLibrary.TopologyPanel
{
    /// <summary>
    /// Notifies subscribers that the TopologyControl has data changed and will allow the TopologyApply button to be true.
    /// </summary>
    public delegate void TopologyControlAsChangedHandler(bool TopologyCanBeApplyed);

    /// <summary>
    /// Controls the topology settings UI.
    /// </summary>
    public interface ITopologyControl
    {
        /// <summary>
        /// Sets the topology control settings mode of: Creation or Modification.
        /// </summary>
        /// <param name="edtionMode">TopologyEditionMode.Creation to create a new topology, TopologyEditionMode.Modification to modify an existing one.</param>
        void SetTopologyMode(TopologyControl.TopologyEditionMode edtionMode);
        /// <summary>
        /// Subscribes the topology control interface to the parent topology panel interface.
        /// </summary>
        /// <param name="link">bool determines to subscribe this topologyControl to its TopologyPanel or to unsubscribe.</param>
        /// <param name="topologyPanel">This TopologyControl's topology panel.</param>
        void LinkTopologyInterface(bool link, TopologyPanel topologyPanel);
        /// <summary>
        /// Reinitializes the control.
        /// </summary>
        void ReInitialize();
        /// <summary>
        /// Communicates to the TopologyPanel that there are changes and the topology can be applied.
        /// </summary>
        event TopologyControlAsChangedHandler topologyAsChangedHandler;
        [Browsable(true)]
        [Category("ToplogySettings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        DeviceSettingsCollection DeviceSettingsCollection { get; set; }
    }
}
