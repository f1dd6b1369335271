/*
 * Pairs a widget with the name of one of its properties; both are set once in the constructor and
 * are read-only afterwards.
 */
namespace GUILibraryInterfaces.LinkerWidgetToPM
{
    /// <summary>
    /// A property of a widget
    /// </summary>
    public class WidgetProperty
    {
        public WidgetProperty(IWidgetControl widget, string propertyName)
        {
            Widget = widget;
            PropertyName = propertyName;
        }

        public IWidgetControl Widget { get; private set; }

        public string PropertyName { get; private set; }
    }
}
