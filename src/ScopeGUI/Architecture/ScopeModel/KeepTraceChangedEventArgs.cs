namespace ScopeGUI.Architecture.ScopeModel
{
    using System;

    /// <summary>
    /// The keep trace changed event args.
    /// </summary>
    public class KeepTraceChangedEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The channel info data.
        /// </summary>
        private readonly ChannelData channelInfoData;

        /// <summary>
        /// The keep trace active.
        /// </summary>
        private readonly bool keepTraceActive;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KeepTraceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="channelData">
        /// The channel data.
        /// </param>
        /// <param name="keepTrace">
        /// The keep trace.
        /// </param>
        public KeepTraceChangedEventArgs(ChannelData channelData, bool keepTrace)
        {
            this.channelInfoData = channelData;
            this.keepTraceActive = keepTrace;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets ChannelInfoData.
        /// </summary>
        public ChannelData ChannelInfoData
        {
            get
            {
                return this.channelInfoData;
            }
        }

        /// <summary>
        /// Gets a value indicating whether KeepTraceActive.
        /// </summary>
        public bool KeepTraceActive
        {
            get
            {
                return this.keepTraceActive;
            }
        }

        #endregion Public Properties
    }
}
