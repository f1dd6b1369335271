/*
 * Request and response pair for asking whether a topology is initialized. The request adds no data
 * of its own, so its two overrides are empty, while the response carries a single bool. The
 * response stores IsInitialized under the key State rather than under its property name.
 */
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    #region GetTopologyInitializationStateRequest
    /// <summary>
    /// Carries only what the base request serializes.
    /// </summary>
    [System.Serializable()]
    public class GetTopologyInitializationStateRequest : UIDtmRequestMessage
    {
        #region Ctor
        /// <summary>
        /// With both overrides empty, nothing beyond the base data is restored here.
        /// </summary>
        protected GetTopologyInitializationStateRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTopologyInitializationStateRequest(string panelId)
            : base(panelId)
        {
        }
        #endregion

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

    #region GetTopologyInitializationStateResponse
    [System.Serializable()]
    public class GetTopologyInitializationStateResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// False by default, so a response sent without setting it reports not initialized.
        /// </summary>
        public bool IsInitialized { get; set; }

        #region Ctor
        protected GetTopologyInitializationStateResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTopologyInitializationStateResponse(string panelId)
            : base(panelId)
        {
        }
        #endregion

        /// <summary>
        /// Build data to be serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Written under State, not IsInitialized; the read below must use the same key.
            info.AddValue("State", IsInitialized);
        }

        /// <summary>
        /// Unbuild raising a Deserialization Event
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // GetBoolean converts the stored value to bool and throws SerializationException if
            // State is absent.
            IsInitialized = info.GetBoolean("State");
        }
    }
    #endregion
}
