namespace GUILibraryInterfaces.Common.PropertyModel
{
    /// <summary>
    /// Link of a widget property to a parameters manager attribute
    /// </summary>
    public class PropertyModel
    {
        public PropertyModel(int index)
        {
            Index = index;
            AttributeName = string.Empty;
            AttributeType = string.Empty;
        }

        public int Index { get; private set; }

        public string AttributeName { get; set; }

        public string AttributeType { get; set; }

        public OperationValue Operation { get; set; }
    }
}
