/*
 * Kinds of group change, each paired with its element by GroupMofication.
 */
namespace ParametersManager.Valorizations.Groups
{
    public enum GroupModificationType
    {
        ParametersAdded,
        ParameterRemoved,
        SubGroupAdded,
        SubGroupRemoved,
        GroupCleared
    }
}
