/*
 * Delegate for TypesAdded and TypesRemoved: passes the port and affected types.
 */
namespace ParametersManager.Architecture
{
    using System.Collections.Generic;

    public delegate void SupportedTypesHandler(IParametersManagerPort parametersManagerPort, IList<string> dataTypes);
}
