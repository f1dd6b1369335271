/*
 * Declares an interface that exposes only a services manager.
 */
using ArchitectureLayer.Services;

namespace ParametersManager.Valorizators
{
    public interface IValorizator
    {
        IServicesManager ServicesManager { get; }
    }
}
