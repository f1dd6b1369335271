using System.Drawing;

namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Services of the architecture layer, as the techno layer runs them
    /// </summary>
    public interface IInternalServicesProvider
    {
        string ExecuteInternalService(string serviceId, string serviceArguments);

        object[] ExecuteInternalService(string serviceId, params object[] arguments);

        bool GetGraphicalServiceScreen(string serviceId);

        bool GetGraphicalServiceScreen(string serviceId, out Size controlSize);
    }
}
