using System;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// A monitored value registered to the linker: the parameter, the widget showing it and the widget property
    /// its value goes to.
    /// </summary>
    [Serializable]
    public class RegisterdMonitoringItem
    {
        public string RegisterMonitoringItemId { get; set; }

        public string ParamId { get; set; }

        public string WidgetDescriptionId { get; set; }

        public string PsPropertyName { get; set; }
    }
}
