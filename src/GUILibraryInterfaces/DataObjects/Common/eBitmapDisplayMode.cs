namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// How the bitmap of a style is displayed in its cell.
    /// </summary>
    public enum eBitmapDisplayMode
    {
        None,
        OFF = None,
        BitmapAlone,
        BitmapText,
        Stretch,
        FILL = Stretch,
        GRID
    }
}
