/*
 * Marks a menu entry as an item or a separator; Seperator is an alias of Separator.
 */
namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    public enum MenuElementType
    {
        Item, Separator,
        Seperator = Separator
    }
}
