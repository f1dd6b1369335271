namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Notification that the domain architecture has been modified
    /// </summary>
    public delegate void ArchitectureUpdatedHandler();
}
