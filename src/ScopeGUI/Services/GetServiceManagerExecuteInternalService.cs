
/*
 * A factory delegate supplies an executor that runs services by id.
 */
namespace ScopeGUI.Services
{
    public delegate ServicesManagerExecuteInternalService GetServicesManagerExecuteInternalService();
    public delegate object[] ServicesManagerExecuteInternalService(string serviceId, params object[] arguments);
}
