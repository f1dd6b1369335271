/*
 * Holds two request and response pairs. One fetches user data for a panel as an object array; the
 * other sends a dialog result as an object array and gets back a response with no fields. Each
 * array is serialized under a lowercase key, "userData" or "dialogResult". Every element of an
 * array must be serializable for the round trip to work.
 */
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Carries nothing beyond the panel id passed to its base.
    /// </summary>
    public class GetUserDataRqst : UIDtmRequestMessage
    {
        public GetUserDataRqst(string panelId)
            : base(panelId, true)
        { }
        protected GetUserDataRqst(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class GetUserDataRsp : UIDtmResponseMessage
    {
        /// <summary>
        /// No initializer, so this is null until assigned; a null array round-trips as null through
        /// the cast in the read hook.
        /// </summary>
        public object[] UserData { get; set; }

        public GetUserDataRsp(string panelId)
            : base(panelId, true)
        { }

        protected GetUserDataRsp(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("userData", UserData);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The key must match "userData" in the write hook exactly, including case, or GetValue
            // throws SerializationException.
            UserData = (object[])info.GetValue("userData", typeof(object[]));
        }

        #endregion
    }

    #region SetDialogResultRqst

    public class SetDialogResultRqst : UIDtmRequestMessage
    {

        /// <summary>
        /// Starts null and is written as-is under "dialogResult"; any element that is not
        /// serializable makes writing fail.
        /// </summary>
        public object[] DialogResult { get; set; }
        public SetDialogResultRqst(string panelId)
            : base(panelId, true)
        { }

        protected SetDialogResultRqst(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("dialogResult", DialogResult);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // A stored null comes back as null, because casting null to object[] succeeds.
            DialogResult = (object[])info.GetValue("dialogResult", typeof(object[]));
        }

        #endregion
    }

    /// <summary>
    /// Only an acknowledgement: it declares no fields and no serialization hooks beyond its base.
    /// </summary>
    public class SetDialogResultRsp : UIDtmResponseMessage
    {
        public SetDialogResultRsp(string panelId)
            : base(panelId, true)
        { }

        protected SetDialogResultRsp(SerializationInfo info, StreamingContext context) : base(info, context) { }

    }

    #endregion       
}
