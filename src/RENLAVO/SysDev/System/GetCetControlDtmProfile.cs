/*
 * Answers a request whose first parameter is an object array holding a sub-action name and, for
 * setting, an XML document. "GetActiveProfile" returns XML carrying the stored profile id, which
 * starts as "1". "SetActiveProfile" reads a new id from the supplied XML into the same field, so
 * later gets on this instance return it. Any other sub-action yields an empty string, and
 * EncodeResult passes the result on unchanged.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    public class GetCetControlDtmProfile : InputService
    {
        private string subAction;
        private string setprofileContent;
        /// <summary>
        /// Kept for the life of the instance and replaced only by SetActiveProfile.
        /// </summary>
        private string activeProfile = "1";

        public GetCetControlDtmProfile(DeviceBrick serviceOwner)
			: base("CetControlDtmProfile", serviceOwner)
		{
		}

        protected override object[] DecodeParameters(object[] parameters)
        {
            // Cleared on each call so a request lacking elements falls through to the empty
            // result; a non-string element also becomes null through as and matches no case.
            this.subAction = string.Empty;
            this.setprofileContent = string.Empty;
            if ((parameters != null) && (parameters.Length > 0))
            {
                object[] paramAsObjArr = parameters[0] as object[];
                if (paramAsObjArr != null)
                {
                    if (paramAsObjArr.Length > 0)
                        this.subAction = paramAsObjArr[0] as string;
                    if (paramAsObjArr.Length > 1)
                        this.setprofileContent = paramAsObjArr[1] as string;
                }
            }
            // ExecuteService works from the fields, not from this returned array.
            return new object[0];
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            string result = string.Empty;
            switch (this.subAction)
            {
                case "GetActiveProfile":
                    result = GetGetActiveProfile();
                    break;
                case "SetActiveProfile":
                    result = SetActiveProfile(this.setprofileContent);
                    break;
            }
            return new object[] { result };
        }

        private string GetGetActiveProfile()
        {
            KeyValuePair<string, string> xslPair = new KeyValuePair<string, string>("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            global::System.Text.StringBuilder stringBuider = new global::System.Text.StringBuilder();
            global::System.Xml.XmlWriter xmlMessageWriter = Tools.Xml.Writing.CreateXmlWriter(false, false, stringBuider);
            Tools.Xml.Writing.StartBuffer(xmlMessageWriter, "CetControlActiveProfile", null, xslPair);

            // Writes ActiveProfile holding one Profile element with the stored id, for example
            // <ActiveProfile><Profile id="1"/></ActiveProfile>.
            xmlMessageWriter.WriteStartElement("ActiveProfile");
            xmlMessageWriter.WriteStartElement("Profile");

            xmlMessageWriter.WriteAttributeString("id", this.activeProfile);
            xmlMessageWriter.WriteEndElement();
            xmlMessageWriter.WriteEndElement();
            Tools.Xml.Writing.CloseBuffer(xmlMessageWriter);
            return stringBuider.ToString();
        }

        private string SetActiveProfile(string profileContent)
        {
            using (global::System.Xml.XmlReader tmpReader = Tools.Xml.Reading.CreateXmlReader(profileContent, true, true, true)) 
            {
                // Takes the first Profile after the first ActiveProfile; if either is missing the
                // reader ends at end of file, GetAttribute returns null, and null becomes the
                // stored id.
                tmpReader.ReadToFollowing("ActiveProfile");
                tmpReader.ReadToFollowing("Profile");
                this.activeProfile = tmpReader.GetAttribute("id");
            }

            // Reports "true" whether or not an id was found.
            return "true";
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            // Passes on the one-string array from ExecuteService.
            return parameters;
        }
    }
}
