using System;
using System.Runtime.Serialization;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Base of every response a business presenter returns to a panel (Request/Response Model)
    /// </summary>
    [Serializable]
    public abstract class UiResponseMessage : ISerializable
    {
        /// <summary>
        /// Id of the panel the response is returned to
        /// </summary>
        public string PanelId { get; private set; }

        /// <summary>
        /// True when the response is sent to a panel running in the DTM process
        /// </summary>
        public bool RequestForMonoProcPanel { get; set; }

        protected UiResponseMessage(string panelId)
            : this(panelId, false)
        {
        }

        protected UiResponseMessage(string panelId, bool isRequestForMonoProcPanel)
        {
            PanelId = panelId;
            RequestForMonoProcPanel = isRequestForMonoProcPanel;
        }

        protected UiResponseMessage(SerializationInfo info, StreamingContext context)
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
