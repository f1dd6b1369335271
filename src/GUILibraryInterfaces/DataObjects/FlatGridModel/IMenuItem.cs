/*
 * Gives each menu item a MenuElementType that callers can read and replace.
 */
namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    public interface IMenuItem
    {
        MenuElementType Type
        {
            get;
            set;
        }
    }
}
