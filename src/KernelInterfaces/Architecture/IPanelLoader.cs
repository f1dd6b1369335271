namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Loader of the screens that the DTM's user interface shows (the HMI manager, loaded by name)
    /// </summary>
    public interface IPanelLoader
    {
        IScreen RetreiveUseOfScreen(string functionCallBufferXml);

        void Release();
    }
}
