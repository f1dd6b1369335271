/*
 * Handler type for IGroup.OnParameterAdded, given the group and new parameter.
 */
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Groups
{
    public delegate void ParameterAdded(IGroup group, IParameter parameter);
}
