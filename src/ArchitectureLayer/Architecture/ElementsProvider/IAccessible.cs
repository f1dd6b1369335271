namespace ArchitectureLayer.Architecture.ElementsProvider
{
    /// <summary>
    /// Marker of the elements the ElementsProvider can register and give out
    /// </summary>
    public interface IAccessible
    {
    }
}
