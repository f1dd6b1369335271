namespace ParametersManager.Valorizations.Groups
{
    /// <summary> One modification of a group, kept until it is applied or cancelled. </summary>
    internal sealed class GroupMofication
    {
        public GroupMofication(GroupModificationType modificationType, object element)
        {
            this.ModificationType = modificationType;
            this.Element = element;
        }

        public GroupModificationType ModificationType { get; private set; }

        public object Element { get; private set; }
    }
}
