using System;
using System.Collections.Generic;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// A monitoring widget the user can pick to show a parameter: its id, label, control type and the mapping of
    /// its properties to the parameter's attributes.
    /// </summary>
    [Serializable]
    public class WidgetDescription
    {
        public WidgetDescription()
        {
            MappingList = new List<WidgetMapping>();
        }

        public string Id { get; set; }

        public string Label { get; set; }

        public Type WidgetType { get; set; }

        public IList<WidgetMapping> MappingList { get; private set; }
    }
}
