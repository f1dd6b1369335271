using ArchitectureLayer.Services;

namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// The techno layer (DTM) as the architecture layer reaches it: errors, events and external services
    /// </summary>
    public interface ITechnoLayer
    {
        void NotifyError(ErrorLevel errorLevel, string errorMessage);

        void OnEvent(string eventId, string eventsArgs);

        string ExecuteExternalService(string serviceId, string arguments);

        object[] ExecuteExternalService(string serviceId, object[] arguments);
    }
}
