/*
 * Request and response pair for reading one attribute. The request carries AttributeFullPath, and
 * the response carries the value as an untyped object. Each class copies its property into
 * SerializationInfo in BuildSerializedSpecificData and restores it under the same key in
 * UnbuildSerializedSpecificData.
 */
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;
namespace UIMessagesLibrary.UISpecificMessages
{
    #region GetAttributeValueRequest
    [System.Serializable()]
    public class GetAttributeValueRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Auto-property, null by default. A null path is stored, and GetString reads it back as
        /// null.
        /// </summary>
        public string AttributeFullPath { get; set; }

        public GetAttributeValueRequest(string panelId)
            : base(panelId)
        {
        }

        protected GetAttributeValueRequest(SerializationInfo info, StreamingContext context)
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
            info.AddValue("AttributeFullPath", AttributeFullPath);
        }
        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Throws SerializationException if the AttributeFullPath key is missing from the
            // serialized data.
            AttributeFullPath = info.GetString("AttributeFullPath");
        }
    }
    #endregion

    #region GetAttributeValueResponse
    [System.Serializable()]
    public class GetAttributeValueResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Unlike the settings responses, this starts as null rather than as a new object.
        /// </summary>
        public object AttributeValue { get; set; }

        public GetAttributeValueResponse(string panelId)
            : base(panelId)
        {
        }

        protected GetAttributeValueResponse(SerializationInfo info, StreamingContext context)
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
            // Without an explicit type, AddValue records the value's runtime type, or object for
            // null, so the stored type follows whatever value was assigned.
            info.AddValue("AttributeValue", AttributeValue);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Requesting object accepts any stored type, so the value comes back as whatever was
            // serialized.
            AttributeValue = info.GetValue("AttributeValue", typeof(object));
        }
    }
    #endregion
}
