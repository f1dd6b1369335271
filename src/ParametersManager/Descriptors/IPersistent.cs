/*
 * Reports whether the implementing object is persistent.
 */
namespace ParametersManager.Descriptors
{
    public interface IPersistent
    {
        bool IsPersistent { get; }
    }
}
