namespace GUILibraryInterfaces.Common.ValueObjects
{
    /// <summary>
    /// Warning shown beside a parameter's value
    /// </summary>
    public enum WarningType
    {
        None
    }
}
