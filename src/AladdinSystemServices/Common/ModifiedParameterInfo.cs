namespace AladdinSystemServices.Common
{
    /// <summary>
    /// A parameter modified in the project, shown in the reconcile dialog: the avatar it belongs to, its name and its
    /// persisted (old) and current (new) values as displayed.
    /// </summary>
    public class ModifiedParameterInfo
    {
        public string AvatarName { get; set; }
        public string ParameterName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
