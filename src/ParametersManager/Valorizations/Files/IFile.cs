/*
 * Marker interface for file elements; it declares no members.
 */
namespace ParametersManager.Valorizations.Files
{
    public interface IFile
    {
    }
}
