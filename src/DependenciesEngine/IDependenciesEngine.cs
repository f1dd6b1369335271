/*
 * Declares an engine contract in which dependencies arrive as text or a file path, optionally
 * tagged with a group that callers can later enable, disable, test for or unload, while attribute
 * providers are registered separately.
 */
using ParametersManager.Architecture;

namespace DependenciesEngine
{
    public interface IDependenciesEngine 
    {
        void LoadDependencies (string dependencies, bool enable);
        /// <summary>
        /// The only overload that takes a module id along with a file path and group id.
        /// </summary>
        void LoadDependencies (string moduleId, string dependenciesFilePath, bool enable, string groupId);
        void LoadDependencies (string dependencies, bool enable, string groupId);
        void EnableDependencies (string groupName);
        void DisableDependencies (string groupName);
        void Pause ();
        void Resume ();
        void RegisterAttributeProvider (IParametersManagerPort attributesProvider);
        void UnregisterAttributeProvider (IParametersManagerPort attributesProvider);
        bool GroupExists (string groupName);
        void UnloadDependenciesFromGroup (string groupName);
        void LoadDependenciesFile (string dependenciesPath, bool enable);
        void LoadDependenciesFile (string dependenciesPath, bool enable, string groupId);
    }
}
