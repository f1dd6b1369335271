/*
 * Read-only view of a configuration node: persistence and root flags, the parameter attribute
 * names to persist, and id lookups for attributes, parameters and nested configurations.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Configurations
{
    public interface IConfiguration : IElement
    {
        bool IsPersistent { get; }

        bool IsRoot { get; }

        string[] PersistentParameterAttributes { get; }

        IExtendedAttribute GetAttribute(string attributeId);

        Dictionary<string, IExtendedAttribute> GetAttributes();

        /// <summary>
        /// Configuration returns null for a null or unknown id rather than throwing.
        /// </summary>
        IParameter GetParameter(string parameterId);

        IList<IParameter> GetParameters();

        IConfiguration GetSubConfiguration(string configurationId);

        IList<IConfiguration> GetSubConfigurations();
    }
}
