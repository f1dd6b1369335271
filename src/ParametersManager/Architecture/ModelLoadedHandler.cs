/*
 * Delegate for ModelLoaded: passes the port and the model it loaded.
 */
namespace ParametersManager.Architecture
{
    using ParametersManager.Valorizations.Model;

    public delegate void ModelLoadedHandler(IParametersManagerPort parametersManagerPort, IModel model);
}
