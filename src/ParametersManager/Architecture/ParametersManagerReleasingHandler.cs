/*
 * Delegate for ParametersManagerReleasing: passes the port being released.
 */
namespace ParametersManager.Architecture
{
    public delegate void ParametersManagerReleasingHandler(IParametersManagerPort parametersManagerPort);
}
