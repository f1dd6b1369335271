namespace GUILibraryInterfaces.FieldEditor
{
    /// <summary>
    /// A screen whose panel's properties are read and written by name
    /// </summary>
    public interface IPropertyValue
    {
        void SetPropertyValue(string propertyName, object propertyValue);

        object GetPropertyValue(string propertyName);
    }
}
