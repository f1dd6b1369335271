using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    [System.Serializable()]
    public class GetHelpContextByPanelIdRqst : UIDtmRequestMessage
    {
        public GetHelpContextByPanelIdRqst(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public GetHelpContextByPanelIdRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [System.Serializable()]
    public class GetHelpContextByPanelIdRsp : UIDtmResponseMessage
    {
        public GetHelpContextByPanelIdRsp(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Constructor By Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public GetHelpContextByPanelIdRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public string HelpContext { get; set; }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("HelpContext", HelpContext);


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
        }
        #endregion
    }

}
