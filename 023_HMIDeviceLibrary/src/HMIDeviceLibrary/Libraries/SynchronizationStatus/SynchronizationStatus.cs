namespace HMIDeviceLibrary.SynchronizationStatus
{
    /// <summary>
    /// The synchronization states the business presenter sends (the values of the Environment model's
    /// DtmSynchronized parameter, as KernelInterfaces.Techno.DtmSynchronizationState).
    /// </summary>
    public enum SynchronizationStatus : ushort
    {
        DeviceNotConnected = 0,
        DataNotSynchronized = 1,
        DataSynchronized = 2,
        DataSynchronizing = 3
    }
}
