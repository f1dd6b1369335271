/*
 * Marker interface that declares no members at all.
 */
namespace ParametersManager.Descriptors.Properties
{
    public interface IPropertyDescriptors
    {
    }
}
