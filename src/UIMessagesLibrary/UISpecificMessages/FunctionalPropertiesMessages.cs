/*
 * Defines a request and response for fetching functional properties of a panel. The request
 * carries nothing beyond the panel id passed to its base. The response returns a string-keyed
 * dictionary of arbitrary values, written and read under the single key
 * "FunctionalPropertiesDico", so both serialization hooks must keep that key string identical.
 */
using System.Collections.Generic;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;

namespace UIMessagesLibrary.UISpecificMessages
{
    public class GetListFunctionnalPropertiesRqst : UIDtmRequestMessage
    {
        public GetListFunctionnalPropertiesRqst(string panelId)
            : base(panelId, true)
        { }

        protected GetListFunctionnalPropertiesRqst(SerializationInfo info, StreamingContext context) : base(info, context) { }

    }

    public class GetListFunctionnalPropertiesRsp : UIDtmResponseMessage
    {
        private Dictionary<string, object> functionalPropertiesDico;
        /// <summary>
        /// The setter accepts null; a null dictionary is written as null and comes back as null,
        /// because casting null to the dictionary type succeeds.
        /// </summary>
        public Dictionary<string, object> FunctionalPropertiesDico
        {
            get { return functionalPropertiesDico; }
            set { functionalPropertiesDico = value; }
        }
        public GetListFunctionnalPropertiesRsp(string panelId)
            : base(panelId, true)
        {
            // Starts empty so entries can be added straight away. The deserialization constructor
            // below does not do this, so there the field stays null unless
            // UnbuildSerializedSpecificData assigns it.
            FunctionalPropertiesDico = new Dictionary<string, object>();
        }

        protected GetListFunctionnalPropertiesRsp(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FunctionalPropertiesDico", functionalPropertiesDico);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            functionalPropertiesDico = (Dictionary<string, object>)info.GetValue("FunctionalPropertiesDico", typeof(Dictionary<string, object>));
        }

        #endregion
    }
}
