namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// Type of a style definition (the template id of its parameter), under every spelling the parts use.
    /// </summary>
    public enum eStyleType
    {
        NoStyle,
        Normal = NoStyle,
        DEFAULT = NoStyle,
        Display = NoStyle,
        TextStyle,
        ValueFontStyle = TextStyle,
        font = TextStyle,
        StyleTypeFont = TextStyle,
        BmpStyle,
        BitmapIcon = BmpStyle,
        bitmap = BmpStyle,
        Bitmap = BmpStyle,
        StyleTypeBitmap = BmpStyle,
        ImageStyle = BmpStyle,
        IMAGE = BmpStyle,
        BitmapWithVariable = BmpStyle,
        BackgroundColor,
        color = BackgroundColor,
        Conditional,
        Calculated = Conditional,
        CHECKBOX,
        ReadOnly
    }
}
