using System;
using System.Runtime.Serialization;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Base of every request a panel sends to its business presenter (Request/Response Model)
    /// </summary>
    [Serializable]
    public abstract class UiRequestMessage : IUiMessage, ISerializable
    {
        /// <summary>
        /// Id of the panel the request comes from and is routed to
        /// </summary>
        public string PanelId { get; private set; }

        /// <summary>
        /// True when the request is sent for a panel running in the DTM process
        /// </summary>
        public bool RequestForMonoProcPanel { get; set; }

        protected UiRequestMessage(string panelId)
            : this(panelId, false)
        {
        }

        protected UiRequestMessage(string panelId, bool isRequestForMonoProcPanel)
        {
            PanelId = panelId;
            RequestForMonoProcPanel = isRequestForMonoProcPanel;
        }

        protected UiRequestMessage(SerializationInfo info, StreamingContext context)
        {
            PanelId = info.GetString("PanelId");
            RequestForMonoProcPanel = info.GetBoolean("RequestForMonoProcPanel");
            UnbuildSerializedSpecificData(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("PanelId", PanelId);
            info.AddValue("RequestForMonoProcPanel", RequestForMonoProcPanel);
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
