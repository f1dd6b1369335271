/*
 * A request message that names an action and its arguments for the panel's business presenter. It
 * is serialized as two named values beside the base's panel id.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Asks the business presenter of the panel to perform the action ActionId with its Arguments
    /// </summary>
    [Serializable]
    public class PerformActionRqst : UIDtmRequestMessage
    {
        public string ActionId { get; set; }
        /// <summary>
        /// Holds a single object, not an array. It is serialized with the message, so whatever is
        /// put here must itself be serializable, and a null is read back as null.
        /// </summary>
        public object Arguments { get; set; }

        public PerformActionRqst(string panelId)
            : base(panelId)
        {
        }

        protected PerformActionRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ActionId", ActionId);
            info.AddValue("Arguments", Arguments);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            ActionId = info.GetString("ActionId");
            Arguments = info.GetValue("Arguments", typeof(object));
        }

        #endregion
    }
}
