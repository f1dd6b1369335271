namespace GUILibraryInterfaces.Common.PropertyModel
{
    /// <summary>
    /// Operation applied between a widget property and the attribute it is linked to
    /// </summary>
    public enum OperationValue
    {
        None,
        NONE = None,
        NO_OPERATION = None,
        NoOperation = None,
        Not_Operation = None,
        Unspecified = None,
        OPERATION_UNDEFINED = None,
        VALUE_NONE = None,
        NotSet = None,
        Get,
        READ = Get,
        Value = Get,
        valueOf = Get,
        actual = Get,
        Set,
        SetValue = Set,
        Assignment = Set,
        Assign = Set,
        Replace = Set,
        Modification = Set,
        EQUAL,
        Equal = EQUAL,
        Equals = EQUAL,
        EqualTo = EQUAL,
        EQUALS = EQUAL,
        SHOW
    }
}
