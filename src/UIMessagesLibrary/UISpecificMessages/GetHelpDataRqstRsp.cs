using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{

    [System.Serializable()]
    public class GetHelpDataRqst : UIDtmRequestMessage
    {
        public string DeviceID { get; set; }

        public GetHelpDataRqst(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GetHelpDataRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("DeviceID", DeviceID);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            DeviceID = info.GetValue("DeviceID", typeof(string)).ToString();

        }
        #endregion
    }

    [System.Serializable()]
    public class GetHelpDataRsp : UIDtmResponseMessage
    {
        public string DeviceID { get; set; }
        public string HelpContext { get; set; }
        public string FilePath { get; set; }
        public int HelpNavigator { get; set; }
        public string MimeType { get; set; }

        public GetHelpDataRsp(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GetHelpDataRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("HelpContext", HelpContext);
            info.AddValue("FilePath", FilePath);
            info.AddValue("HelpNavigator", HelpNavigator);
            info.AddValue("MimeType", MimeType);


        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            HelpContext = (string)info.GetValue("HelpContext", typeof(string));
            FilePath = info.GetValue("FilePath", typeof(string)).ToString();
            HelpNavigator = int.Parse(info.GetValue("HelpNavigator", typeof(int)).ToString());
            MimeType = info.GetValue("MimeType", typeof(string)).ToString();

        }
        #endregion
    }

    [System.Serializable()]
    public class GetShowHelpRqst : UIDtmRequestMessage
    {
        public GetShowHelpRqst(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GetShowHelpRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [System.Serializable()]
    public class GetShowHelpRsp : UIDtmResponseMessage
    {
        public bool ShowHelp { get; set; }

        public GetShowHelpRsp(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GetShowHelpRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ShowHelp", ShowHelp);


        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            bool.TryParse(info.GetValue("ShowHelp", typeof(bool)).ToString(), out var showHelp);
            ShowHelp = showHelp;
        }
        #endregion
    }


}
