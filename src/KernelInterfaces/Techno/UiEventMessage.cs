/*
 * Abstract base for unsolicited UI event messages that carry a panel id through custom
 * ISerializable serialization. GetObjectData writes PanelId and then calls
 * BuildSerializedSpecificData. The serialization constructor reads PanelId and then calls
 * UnbuildSerializedSpecificData, so a subclass adds fields by overriding both hooks with matching
 * keys.
 */
using System;
using System.Runtime.Serialization;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Base of every message sent without a request (Event Model)
    /// </summary>
    [Serializable]
    public abstract class UiEventMessage : ISerializable
    {
        /// <summary>
        /// Id of the panel the event concerns
        /// </summary>
        public string PanelId { get; private set; }

        protected UiEventMessage(string panelId)
        {
            PanelId = panelId;
        }

        protected UiEventMessage(SerializationInfo info, StreamingContext context)
        {
            PanelId = info.GetString("PanelId");
            // This runs inside the base constructor, so a subclass override sees its field
            // initializers but not its own constructor body.
            UnbuildSerializedSpecificData(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("PanelId", PanelId);
            BuildSerializedSpecificData(info, context);
        }

        protected virtual void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }

        protected virtual void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
