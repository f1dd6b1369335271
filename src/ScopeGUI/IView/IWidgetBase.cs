/*
 * Declares the base contract shared by widgets: a title, visibility and item add, delete and edit
 * commands.
 */
namespace ScopeGUI.IView
{
    public interface IWidgetBase
    {
        string TitleText { get; set; }
        bool IsVisible { get; set; }

        void AddItem();
        void DeleteItem();
        void EditItem();
              
    }
}
