/*
 * Handler type for IGroup.OnParameterRemoved, given group and removed parameter.
 */
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Groups
{
    public delegate void ParameterRemoved(IGroup group, IParameter parameter);
}
