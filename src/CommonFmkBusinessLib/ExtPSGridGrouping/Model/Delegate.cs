using ArchitectureLayer.Services;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model
{
    /// <summary>
    /// A delegate for GetServicesManagerExecuteInternalService method
    /// </summary>    
    public delegate ServicesManagerExecuteInternalService GetServicesManagerExecuteInternalService();
    /// <summary>
    /// A delegate for ServicesManagerExecuteInternalService method
    /// </summary>
    /// <param name="serviceId"></param>
    /// <param name="arguments"></param>
    /// <returns></returns>
    public delegate object[] ServicesManagerExecuteInternalService(string serviceId, params object[] arguments);
}
