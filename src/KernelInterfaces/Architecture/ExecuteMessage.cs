namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Function executed by a message executor
    /// </summary>
    public delegate object ExecuteMessage(object[] args);
}
