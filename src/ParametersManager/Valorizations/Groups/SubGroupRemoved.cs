namespace ParametersManager.Valorizations.Groups
{
    /// <summary>
    /// Handler type for IGroup.OnSubGroupRemoved, given parent and removed subgroup.
    /// </summary>
    public delegate void SubGroupRemoved(IGroup group, IGroup subGroup);
}
