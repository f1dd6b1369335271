using System;

namespace DtmCommonShared
{
    /// <summary>
    /// EventLogs 
    /// </summary>
    [Serializable]
    public class EventLog
    {
        /// <summary>
        /// DateTimeInfo
        /// </summary>
        public DateTime DateTimeInfo { get; set; }

        /// <summary>
        /// AvatarNameOrSafeGroup
        /// </summary>
        public string AvatarNameOrSafeGroup { get; set; }

        /// <summary>
        /// Gets or sets DeviceNameTag
        /// </summary>
        public string DeviceNameTag { get; set; }


        /// <summary>
        /// EventName
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// Description for eventlogs
        /// </summary>
        public string Description { get; set; }

    }
}
