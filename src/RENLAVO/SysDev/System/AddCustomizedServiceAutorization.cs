using ArchitectureLayer.Services;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// A device specific check of whether a service may run with the given arguments (CheckIsServiceAuthorized).
    /// </summary>
    public delegate ServiceResult AddCustomizedServiceAutorization(string serviceId, object[] serviceArgs);
}
