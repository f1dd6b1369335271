/*
 * Request and response pair keyed by an attribute path. The request serializes only
 * AttributeFullPath, and the response serializes only AttributeValue. Both follow the same build
 * and unbuild pattern as the other messages, pairing each AddValue key with a read of the same
 * name.
 */
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;
namespace UIMessagesLibrary.UISpecificMessages
{

    [System.Serializable()]
    public class GetFromExtraDataPMRqst : UIDtmRequestMessage
    {
        public string AttributeFullPath { get; set; }

        public GetFromExtraDataPMRqst(string panelId)
            : base(panelId)
        {
        }

        protected GetFromExtraDataPMRqst(SerializationInfo info, StreamingContext context)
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
            // The path is read with GetValue followed by ToString, so a path serialized as null
            // cannot be read back; set it before sending.
            AttributeFullPath = info.GetValue("AttributeFullPath", typeof(string)).ToString();
        }
    }
    [System.Serializable()]
    public class GetFromExtraDataPMRsp : UIDtmResponseMessage
    {
        public string AttributeFullPath { get; set; }
        public object AttributeValue { get; set; }

        public GetFromExtraDataPMRsp(string panelId)
            : base(panelId)
        {
        }

        protected GetFromExtraDataPMRsp(SerializationInfo info, StreamingContext context)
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
            // Only AttributeValue is written. Its recorded type is its runtime type, or object
            // when null.
            info.AddValue("AttributeValue", AttributeValue);
        }
        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Requesting object returns the stored value whatever its type; callers cast it
            // themselves.
            AttributeValue = info.GetValue("AttributeValue", typeof(object));
        }
    }
}
