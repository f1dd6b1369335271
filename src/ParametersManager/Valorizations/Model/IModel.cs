/*
 * Top of the valorization tree: lists configurations and groups, either all of them or only the
 * roots, gets one by id, and stores, reads and checks file content keyed by file name and version.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Groups;

namespace ParametersManager.Valorizations.Model
{
    public interface IModel : IElement
    {
        bool IsPersistent { get; }

        IConfiguration GetConfiguration(string configurationId);

        IList<IConfiguration> GetConfigurations();

        IList<IConfiguration> GetRootConfigurations();

        IGroup GetGroup(string groupId);

        IList<IGroup> GetGroups();

        IList<IGroup> GetRootGroups();

        /// <summary>
        /// Byte-array overloads take raw content and object overloads take an already built value;
        /// each has a variant with a configuration name, and all return a success flag.
        /// </summary>
        bool SetFileContent(string fileName, string fileVersion, byte[] fileContent);

        bool SetFileContent(string fileName, string fileVersion, byte[] fileContent, string configName);

        bool SetFileContent(string fileName, string fileVersion, object fileContent);

        bool SetFileContent(string fileName, string fileVersion, object fileContent, string configName);

        object GetFileContentAsObject(string fileName, string fileVersion);

        object GetFileContentAsObject(string fileName, string fileVersion, string confName);

        bool FileExists(string fileName, string fileVersion);

        IFileContent GetIFileContent(string fileName, string fileVersion);
    }
}
