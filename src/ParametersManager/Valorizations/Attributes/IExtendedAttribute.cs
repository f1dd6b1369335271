/*
 * Attribute extended with its property list, linked parameter paths and a Release call.
 */
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes
{
    public interface IExtendedAttribute : IAttribute
    {
        IList<IAttribute> GetProperties();

        IList<string> GetLinkedParameters();

        void AddLinkedParameters(string parameterPath);

        void Release();
    }
}
