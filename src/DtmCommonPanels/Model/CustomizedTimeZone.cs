using System;

namespace DtmCommonPanels.Model
{
    /// <summary>
    /// Customized TimeZone class to Display TimeZone DisplayName with index in list
    /// </summary>
    public class CustomizedTimeZone
    {
        /// <summary>
        /// Gets or sets the value of the DisplayName
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the Timezone ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// index in Timeozne list
        /// </summary>
        public int Index { get; set; }
    }
}
