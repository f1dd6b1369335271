/*
 * Declares the linker contract: adding and removing links from objects to global data paths or
 * attributes, changing and reading linked data, and resolving parameters and parameter-manager
 * ports by path.
 */
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Linker
{
    public interface ILinker
    {
        void RegisterLink(object objectId, string globalDataPath);

        void UnRegisterLink(object objectToUnLink);

        void UnRegisterAllLinks();

        void ChangeModelData<T>(object objectToLink, T NewValue);

        IAttribute GetLinkedAttribute(object linkedObject);

        IParameter GetParameter(string globalParameterPath);

        /// <summary>
        /// Besides the port, this also returns an element path through the out parameter.
        /// </summary>
        IParametersManagerPort GetParametersManagerPort(string globalDataPath, out string elementPath);

        void RefreshParameterManagerPortMap();

        void Unload();

        void RegisterLink(object objectId, IAttribute attribute);

    }
}
