/*
 * Defines serializable messages that ask for, set, or broadcast a piece of information identified
 * by an InfoId string. Each type adds its own fields to a base request, response or event message.
 * The protected constructors taking SerializationInfo and StreamingContext pass straight to the
 * base type. Each Build/Unbuild override pair writes and reads only the fields its type adds, and
 * the two must use the same key strings.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;

namespace UIMessagesLibrary.UISpecificMessages
{
    /*
     * Cette classe permettra de récupérer n'importe quelle info exposée par le contrôleur
     * par ses messages, par le biais de son "infoId"
     */
    [Serializable]
    public class GetInfoRqst : UIDtmRequestMessage
    {
        public enum InfoType
        {
            IsOnline,
            IsPS3FDT
        }

        public string InfoId { get; set; } 
        /// <summary>
        /// Public field, left null by the constructor, that carries any arguments for the lookup;
        /// it is serialized under the key "Arguments".
        /// </summary>
        public object[] arguments;
        public GetInfoRqst(string panelId)
            : base(panelId)
        {
            // InfoId starts empty rather than null, while arguments stays null until a caller sets
            // it.
            InfoId = string.Empty;
        }

        protected GetInfoRqst(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InfoId", InfoId);
            // The "Arguments" key must match the one read back in UnbuildSerializedSpecificData,
            // or the arguments are not restored.
            info.AddValue("Arguments", arguments);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            InfoId = info.GetString("InfoId");
            // The value is read as object and cast with "as", so a stored null or any value that
            // is not an object array yields null instead of an exception.
            arguments = info.GetValue("Arguments", typeof(object)) as object[];
        }

        #endregion
    }
    /*
     * Permet de renvoyer l'info demandée
     */
    [Serializable]
    public class GetInfoRsp : UIDtmResponseMessage
    {
        public string InfoId { get; set; }
        public object Value { get; set; }
        public GetInfoRsp(string panelId)
            : base(panelId)
        {
            InfoId = string.Empty;
            // Value defaults to the string "NoArgs", so a response whose value was never set
            // serializes that string rather than null.
            Value = "NoArgs";
        }

        protected GetInfoRsp(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InfoId", InfoId);
            // The key is lowercase "value", unlike the property name; Unbuild must use the same
            // spelling.
            info.AddValue("value", Value);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            InfoId = info.GetString("InfoId");
            // Value comes back typed as object, so a receiver must cast it to whatever type the
            // sender stored.
            Value = info.GetValue("value", typeof(object));
        }

        #endregion
    }

    [Serializable]
    public class SetInfoRsp : UIDtmResponseMessage
    {
        public string InfoId { get; set; }
        /// <summary>
        /// Success is never set in the constructor, so it stays false unless the handler sets it.
        /// </summary>
        public bool Success { get; set; }
        public SetInfoRsp(string panelId)
            : base(panelId)
        {
            InfoId = string.Empty;
        }
        protected SetInfoRsp(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InfoId", InfoId);
            info.AddValue("Success", Success);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            InfoId = info.GetString("InfoId");
            // GetBoolean throws if the "Success" key is absent, so Build and Unbuild must stay in
            // step.
            Success = info.GetBoolean("Success");
        }

        #endregion
    }

    /*
     * Cette classe permettra de définir une vraie info
     */
    [Serializable]
    public class SetInfoRqst : UIDtmRequestMessage
    {
        public string InfoId { get; set; }
        public object Value { get; set; }
        public SetInfoRqst(string panelId)
            : base(panelId)
        {
            InfoId = string.Empty;
            // Same "NoArgs" default as GetInfoRsp: a request sent without a value carries that
            // string.
            Value = "NoArgs";
        }
        protected SetInfoRqst(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InfoId", InfoId);
            info.AddValue("value", Value);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            InfoId = info.GetString("InfoId");
            Value = info.GetValue("value", typeof(object));
        }

        #endregion
    }

    /*
     * Event qu'un composant envoie aux autres composants pour leur signifier de faire un TRANSFERT d'une dite info 
     * Soit du côté ENGINE->UI soit du côté UI->ENGINE
     */
    [Serializable]
    public class EventInfo : UIDtmEventMessage
    {
        public string InfoId { get; set; }
        public object Value { get; set; }

        /// <summary>
        /// The comment above describes EventInfo as telling other components to transfer an info,
        /// engine to UI or UI to engine; it uses the same InfoId/Value layout and keys as
        /// SetInfoRqst.
        /// </summary>
        public EventInfo(string panelId)
            : base(panelId)
        {
            InfoId = string.Empty;
            Value = "NoArgs";
        }

        protected EventInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InfoId", InfoId);
            info.AddValue("value", Value);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            InfoId = info.GetString("InfoId");
            Value = info.GetValue("value", typeof(object));
        }

        #endregion
    }
}
