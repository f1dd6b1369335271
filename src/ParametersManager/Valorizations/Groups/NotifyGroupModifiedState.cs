/*
 * Handler type for OnGroupModifiedState, with the same signature as NotifyGroupModified.
 */
namespace ParametersManager.Valorizations.Groups
{
    public delegate void NotifyGroupModifiedState(IGroup group, bool modified);
}
