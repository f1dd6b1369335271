/*
 * Tree node contract: ids, path, parent link, and child lookup by a relative path.
 */
namespace ParametersManager.Valorizations
{
    public interface IElement
    {
        string Id { get; }

        string PMId { get; }

        string Path { get; }

        IElement Parent { get; }

        bool IsRootUpdated { get; }

        IElement GetChild(string childPath);
    }
}
