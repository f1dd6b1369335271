/*
 * Holds one status bar entry: an area and property name fixed at construction, plus a value and
 * display type that can change later; the shorter constructors chain down to the four-argument
 * one.
 */
namespace UIMessagesLibrary.UISpecificMessages
{
    [System.Serializable()]
    public class StatusBarInfo
    {
        public enum StatusType
        {
            Text,
            Progress,
            /// <summary>
            /// IconLabel and ProgressBar share the underlying values of Text and Progress, so
            /// equality checks and switch cases cannot tell each alias from its original.
            /// </summary>
            IconLabel = Text,
            ProgressBar = Progress
        }

        /// <summary>
        /// Area
        /// </summary>
        public string Area {get; private set; }

        /// <summary>
        /// StatusBar PropertyName
        /// </summary>
        public string PropertyName {get; private set; }

        /// <summary>
        /// Shown value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Type to show the value
        /// </summary>
        public StatusType Type { get; set; }

        /// <summary>
        /// Defaults the type to Text and the value to null.
        /// </summary>
        public StatusBarInfo(string area, string propertyName)
            : this(area, propertyName, StatusType.Text)
        {
        }

        public StatusBarInfo(string area, string propertyName, StatusType type)
            : this(area, propertyName, type, null)
        {            
        }

        public StatusBarInfo(string area, string propertyName, StatusType type, object value)
        {
            Area = area;
            PropertyName = propertyName;
            Value = value;
            Type = type;
        }
    }
}
