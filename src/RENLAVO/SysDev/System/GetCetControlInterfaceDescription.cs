/*
 * Answers two XML description requests from the owner's GetUnityIntegrationInfo.xml data file.
 * DecodeParameters stores the requested sub-action, and ExecuteService then builds either a
 * profile list or a profile list plus version details as an XML string. The string is returned
 * unchanged through EncodeResult.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    public class GetCetControlInterfaceDescription : InputService
    {
        /// <summary>
        /// Set by DecodeParameters and read by ExecuteService, so the two must run in that order on
        /// the same instance.
        /// </summary>
        private string subAction;

        public GetCetControlInterfaceDescription(DeviceBrick serviceOwner)
			: base("CetControlInterfaceDescription", serviceOwner)
		{
		}

        /// <summary>
        /// Expects the first parameter to be an object array whose first element is the sub-action
        /// string. Any other shape leaves the sub-action empty, or null when that first element is
        /// not a string.
        /// </summary>
        protected override object[] DecodeParameters(object[] parameters)
        {
            this.subAction = string.Empty;
            object[] paramAsObjArr = null;
            if ((parameters != null) && (parameters.Length > 0))
            {
                if ((paramAsObjArr = parameters[0] as object[]) != null && paramAsObjArr.Length > 0)
                {
                    subAction = paramAsObjArr[0] as string;
                }
            }
            return new object[0];
        }

        /// <summary>
        /// An unknown, empty or null sub-action falls through the switch and returns an array
        /// holding an empty string.
        /// </summary>
        protected override object[] ExecuteService(object[] parameters)
        {
            string result = string.Empty;
            switch (this.subAction)
            {
                case "CetControlInterfaceDescription":
                    result = GetControlInterfaceDescription();
                    break;
                case "GetProfileDesciption":
                    result = GetProfileDesciption();
                    break;
            }
            return new object[] { result };
        }

        /// <summary>
        /// Produces a CetControlProfileDescription element that declares the xsi namespace and
        /// holds one Profile element for each non-empty id found in the file.
        /// </summary>
        private string GetProfileDesciption()
        {
            string integrationInfoFileName = kernel.GetFullAbsoluteDataPath(this.serviceOwner, "GetUnityIntegrationInfo.xml");

            XmlReader integrationInfoReader = Tools.Xml.Reading.CreateXmlReaderFromFile(this.kernel.FilesManager, integrationInfoFileName, true, true);
            
            integrationInfoReader.ReadToFollowing("ProfileSupported");

            List<string> profilesSupported = new List<string>();
            // ReadToFollowing keeps moving forward through the whole document, so Profile elements
            // anywhere after ProfileSupported are collected, including any outside that element.
            while (integrationInfoReader.ReadToFollowing("Profile"))
            {
                string id = integrationInfoReader.GetAttribute("id");
                if (!string.IsNullOrEmpty(id))
                    profilesSupported.Add(id);
            }

            KeyValuePair<string, string> xslPair = new KeyValuePair<string, string>("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            global::System.Text.StringBuilder stringBuider = new global::System.Text.StringBuilder();
            global::System.Xml.XmlWriter xmlMessageWriter = Tools.Xml.Writing.CreateXmlWriter(false, false, stringBuider);


            Tools.Xml.Writing.StartBuffer(xmlMessageWriter, "CetControlProfileDescription", null, xslPair);

            xmlMessageWriter.WriteStartElement("ProfileSupported");
            foreach (var profile in profilesSupported)
            {
                xmlMessageWriter.WriteStartElement("Profile");
                xmlMessageWriter.WriteAttributeString("id", profile);
                xmlMessageWriter.WriteEndElement();
            }
            xmlMessageWriter.WriteEndElement();

            Tools.Xml.Writing.CloseBuffer(xmlMessageWriter);

            return stringBuider.ToString();
        }

        /// <summary>
        /// Like the profile description, but it first copies the five Version attributes and adds a
        /// fixed version="1.0" attribute on the root.
        /// </summary>
        private String GetControlInterfaceDescription()
        {
            string integrationInfoFileName = kernel.GetFullAbsoluteDataPath(this.serviceOwner, "GetUnityIntegrationInfo.xml");

            XmlReader integrationInfoReader =
                Tools.Xml.Reading.CreateXmlReaderFromFile(this.kernel.FilesManager,integrationInfoFileName, true, true);

            // The reader only moves forward, so Version must come before ProfileSupported in the
            // file. If the order is reversed, ProfileSupported is never found and the profile list
            // comes back empty.
            integrationInfoReader.ReadToFollowing("Version");
            string minor = integrationInfoReader.GetAttribute("minor");
            string major = integrationInfoReader.GetAttribute("major");
            string release = integrationInfoReader.GetAttribute("release");
            string build = integrationInfoReader.GetAttribute("build");
            string humanReadable = integrationInfoReader.GetAttribute("humanReadable");

            integrationInfoReader.ReadToFollowing("ProfileSupported");

            List<string> profilesSupported = new List<string>();
            while (integrationInfoReader.ReadToFollowing("Profile"))
            {
                string id = integrationInfoReader.GetAttribute("id");
                if (!string.IsNullOrEmpty(id))
                    profilesSupported.Add(id);
            }

            KeyValuePair<string, string> xslPair = new KeyValuePair<string, string>("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            global::System.Text.StringBuilder stringBuider = new global::System.Text.StringBuilder();
            global::System.Xml.XmlWriter xmlMessageWriter = Tools.Xml.Writing.CreateXmlWriter(false, false, stringBuider);


            Tools.Xml.Writing.StartBuffer(xmlMessageWriter, "CetControlInterfaceDescription", null, xslPair);

            xmlMessageWriter.WriteAttributeString("version", "1.0");

            xmlMessageWriter.WriteStartElement("Version");
            xmlMessageWriter.WriteAttributeString("minor", minor);
            xmlMessageWriter.WriteAttributeString("major", major);
            xmlMessageWriter.WriteAttributeString("release", release);
            xmlMessageWriter.WriteAttributeString("build", build);
            xmlMessageWriter.WriteAttributeString("humanReadable", humanReadable);
            xmlMessageWriter.WriteEndElement();

            xmlMessageWriter.WriteStartElement("ProfileSupported");
            foreach (var profile in profilesSupported)
            {
                xmlMessageWriter.WriteStartElement("Profile");
                xmlMessageWriter.WriteAttributeString("id", profile);
                xmlMessageWriter.WriteEndElement();
            }
            xmlMessageWriter.WriteEndElement();

            Tools.Xml.Writing.CloseBuffer(xmlMessageWriter);

            return stringBuider.ToString();
        }

        /// <summary>
        /// Results are passed through unchanged, so callers receive the XML string as the only
        /// element.
        /// </summary>
        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }
    }
}
