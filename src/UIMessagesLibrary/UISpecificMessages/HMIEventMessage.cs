using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    [System.Serializable()]
    public class HMIEventMessage : UIDtmEventMessage
    {
        /// <summary>
        /// Event enabling or disabling the panel (see HMIPresenter.SetMessagesFromExternal)
        /// </summary>
        public const string HMI_ENABLED = "Enabled";

        public HMIEventMessage(string panelId, string hmiEvent, object value)
            : base(panelId)
        {
            HmiEvent = hmiEvent;
            Value = value;
        }

        protected HMIEventMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public object Value { get; set; }

        public string HmiEvent { get; set; }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("HmiEvent", HmiEvent);
            info.AddValue("Value", Value);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            HmiEvent = info.GetString("HmiEvent");
            Value = info.GetValue("Value", typeof(object));
        }
        #endregion
    }


    /// <summary> 
    /// Message sent to change language
    /// </summary>
    [System.Serializable()]
    public class HMILocaleEventMessage : UIDtmEventMessage
    {
        public HMILocaleEventMessage(string panelId, string requestType)
            : base(panelId)
        {
            this.RequestType = requestType;
        }
        public HMILocaleEventMessage(string panelId, string requestType, int value)
            : base(panelId)
        {
            this.RequestType = requestType;
            this.Value = value;
        }
        public HMILocaleEventMessage(string panelId, string requestType, string message)
            : base(panelId)
        {
            this.RequestType = requestType;
            Message = message;
        }




        protected HMILocaleEventMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public string RequestType { get; set; }

        #region Deserialize Methods
        public int Value { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RequestType", this.RequestType);
            info.AddValue("Value", this.Value);
            info.AddValue("Message", this.Message);
        }
        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            this.Message = (string)info.GetValue("Message", typeof(string));
            this.Value = (int)info.GetValue("Value", typeof(int));
            this.RequestType = info.GetString("RequestType");
        }
        #endregion
    }

    [System.Serializable()]
    public class AllowModificationEventMessage : UIDtmEventMessage
    {
        public AllowModificationEventMessage(string panelId, string hmiEvent, bool value)
            : base(panelId)
        {
            HmiEvent = hmiEvent;
            Value = value;
        }

        protected AllowModificationEventMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public bool Value { get; set; }

        public string HmiEvent { get; set; }

        #region Deserialize Methods

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("HmiEvent", HmiEvent);
            info.AddValue("Value", Value);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Get Values From the Serialization
            HmiEvent = info.GetString("HmiEvent");
            Value = info.GetBoolean("Value");
        }
        #endregion
    }
}
