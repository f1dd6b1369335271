/*
 * Handler type for IGroup.OnGroupModified, passing the group and its flag.
 */
namespace ParametersManager.Valorizations.Groups
{
    public delegate void NotifyGroupModified(IGroup group, bool modified);
}
