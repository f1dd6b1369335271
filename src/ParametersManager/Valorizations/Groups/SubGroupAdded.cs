/*
 * Handler type for IGroup.OnSubGroupAdded, given parent group and added subgroup.
 */
namespace ParametersManager.Valorizations.Groups
{
    public delegate void SubGroupAdded(IGroup group, IGroup subGroup);
}
