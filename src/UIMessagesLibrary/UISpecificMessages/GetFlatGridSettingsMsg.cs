using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    #region GetFlatGridSettingsRequest
    [System.Serializable()]
    public class GetFlatGridSettingsRequest : UIDtmRequestMessage
    {
        public GetFlatGridSettingsRequest(string panelId)
            : base(panelId)
        {
        }

        protected GetFlatGridSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }
        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }
    }
    #endregion

    #region GetFlatGridSettingsResponse
    [System.Serializable()]
    public class GetFlatGridSettingsResponse : UIDtmResponseMessage
    {
        public object FlatGridSettings { get; set; }

        public GetFlatGridSettingsResponse(string panelId)
            : base(panelId)
        {
        }

        protected GetFlatGridSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FlatGridSettings", FlatGridSettings);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            FlatGridSettings = info.GetValue("FlatGridSettings", typeof(object));
        }
    }
    #endregion
}
