/*
 * Handler type for IGroup.OnGroupCleared, receiving the cleared group.
 */
namespace ParametersManager.Valorizations.Groups
{
    public delegate void GroupCleared(IGroup group);
}
