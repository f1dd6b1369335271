namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// The DTM as its user interface (HMIActiveX) reaches it: the provider of its screens
    /// </summary>
    public interface IHMIEntryPoint
    {
        TechnologicalKernel.Functions.IScreenProvider GetScreenProvider();
    }
}
