namespace KernelInterfaces.Techno
{
    /// <summary>
    /// A UI message as it crosses the COM boundary between the DTM's user interface and the DTM
    /// </summary>
    public interface IUiMessage
    {
    }
}
