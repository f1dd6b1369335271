namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Synchronization state of the DTM with its device, as held by the DtmSynchronized value attribute.
    /// </summary>
    public enum DtmSynchronizationState : ushort
    {
        /// <summary> Not connected to the device. </summary>
        emNotConnected = 0,

        /// <summary> Connected, not synchronized. </summary>
        emNotSynchronized = 1,

        /// <summary> Synchronized with the device. </summary>
        emSynchronized = 2,

        /// <summary> Synchronization in progress. </summary>
        emSynchronizing = 3,

        // The spellings of 023's synchronization status panel
        DeviceNotConnected = emNotConnected,
        DataNotSynchronized = emNotSynchronized,
        DataSynchronized = emSynchronized,
        DataSynchronizing = emSynchronizing
    }
}
