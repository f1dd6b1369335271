/*
 * Builds an XML topology table as a string and returns it as the single result of a synchronous
 * service. DoExecute stores a configuration and a title in protected fields. Only when the
 * configuration is non-null does it call the virtual GetXmlDataTable; otherwise the result is an
 * empty TopologyTable element. GetXmlDataTable reads three virtual properties that return null in
 * this abstract class, so a subclass supplies them. It writes the image paths as root attributes
 * and each TopologyDescriptor as a child TopologyInfo element.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Configurations;
using System;
using System.Globalization;
using System.Xml;
using System.Text;
using System.IO;

namespace RENLAVO.SysDev.System
{
    public abstract class GetTopologyTableToPrint : SynchronousService
    {
        private const string _SERVICE_ID = "SystemGetTopologyTableToPrint";

        /// <summary>
        /// Element and attribute names of the generated XML, protected so subclasses that override
        /// GetXmlDataTable can write the same layout.
        /// </summary>
        protected const string _XMLELEMENT_TOPOLOGYTABLE = "TopologyTable";
        protected const string _XMLELEMENT_TOPOLOGYINFO = "TopologyInfo";
        protected const string _XMLELEMENTATTRIB_ID = "id";
        protected const string _XMLELEMENTATTRIB_DESC = "descriptor";
        protected const string _XMLELEMENTATTRIB_VALUE = "value";
        protected const string _XMLELEMENTATTRIB_BGCOLOR = "bgcolor";
        protected const string _XMLELEMENTATTRIB_DRIVEIMG = "driveImagePath";
        protected const string _XMLELEMENTATTRIB_BRANDIMG = "brandImagePath";


        private readonly IDeviceBrick m_deviceBrick;
        /// <summary>
        /// Both fields are assigned in DoExecute before GetXmlDataTable runs, so overridden members
        /// can read the current configuration and title. A call with fewer than two arguments
        /// leaves the previous values in place.
        /// </summary>
        protected IConfiguration m_topologyConfig;
        protected string m_title = string.Empty;
               
        public GetTopologyTableToPrint(IDeviceBrick serviceOwner)
            : base(_SERVICE_ID, serviceOwner)
        {
            m_deviceBrick = serviceOwner;
        }


        /// <summary>
        /// Fallback result: a bare TopologyTable root. The StringBuilder is read only after both
        /// writers are disposed, so the writer has flushed everything into it.
        /// </summary>
        private string GetXmlEmptyDataTable()
        {
            StringBuilder sb = new StringBuilder();
            using (StringWriter strw = new StringWriter(sb))
            {
                using (XmlTextWriter newWriter = new XmlTextWriter(strw))
                {                    
                        newWriter.WriteStartElement(_XMLELEMENT_TOPOLOGYTABLE);
                    newWriter.WriteEndElement();
                }
            }
            return sb.ToString();
           
        }
        /// <summary>
        /// Rows of the table; null, as here, writes no TopologyInfo elements. Likewise, a null or
        /// empty image path below leaves its attribute out.
        /// </summary>
        protected virtual IList<TopologyDescriptor> TopologyDescriptors
        {
            get { return null; }
        }

        protected virtual string BrandImagePath
        {
            get { return null; }
        }

        protected virtual string DriveImagePath
        {
            get { return null; }
        }

        protected virtual string GetXmlDataTable()
        {
            StringBuilder sb = new StringBuilder();
            using (StringWriter strw = new StringWriter(sb))
            {
                using (XmlTextWriter newWriter = new XmlTextWriter(strw))
                {
                    string brandImgPath = BrandImagePath;
                    string driveImgPath = DriveImagePath;
                    IList<TopologyDescriptor> descriptors = TopologyDescriptors;
                    int indexComp = 0;

                    newWriter.WriteStartElement(_XMLELEMENT_TOPOLOGYTABLE);

                    // The image attributes must come right after WriteStartElement of the root and
                    // before any child element, because XmlTextWriter rejects attributes once
                    // element content has started.
                    if (!string.IsNullOrEmpty(driveImgPath))
                    {
                        string absoluteDrivePath = kernel.GetFullAbsoluteBitmapsPath(driveImgPath);
                        Uri uri = new Uri(absoluteDrivePath);
                        absoluteDrivePath = uri.AbsoluteUri;
                        newWriter.WriteAttributeString(_XMLELEMENTATTRIB_DRIVEIMG, absoluteDrivePath);
                    }

                    if (!string.IsNullOrEmpty(brandImgPath))
                    {
                        string absoluteBrandPath = kernel.GetFullAbsoluteBitmapsPath(brandImgPath);
                        Uri uri = new Uri(absoluteBrandPath);
                        absoluteBrandPath = uri.AbsoluteUri;
                        newWriter.WriteAttributeString(_XMLELEMENTATTRIB_BRANDIMG, absoluteBrandPath);
                    }

                    if (descriptors != null)
                    {
                        foreach (TopologyDescriptor topologyDescriptor in descriptors)
                        {
                            newWriter.WriteStartElement(_XMLELEMENT_TOPOLOGYINFO);
                            // The id is the zero-based position in the list, written with
                            // invariant culture; three descriptors get ids 0, 1 and 2.
                            newWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, indexComp.ToString(CultureInfo.InvariantCulture));
                            newWriter.WriteAttributeString(_XMLELEMENTATTRIB_DESC, topologyDescriptor.Label);
                            newWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, topologyDescriptor.Value);

                            // A null background colour leaves the bgcolor attribute out entirely
                            // rather than writing it empty.
                            if (topologyDescriptor.BackgroundColor != null)
                            {
                                newWriter.WriteAttributeString(_XMLELEMENTATTRIB_BGCOLOR, topologyDescriptor.BackgroundColor);
                            }

                            newWriter.WriteEndElement();
                            indexComp++;
                        }
                    }

                    newWriter.WriteEndElement();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Expects arguments[0] as an IConfiguration and arguments[1] as the title string. With
        /// fewer than two arguments the empty table is returned. Arguments of another type make the
        /// casts throw InvalidCastException.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            string result = GetXmlEmptyDataTable();
            if (arguments != null && arguments.Length > 1)
            {
                m_topologyConfig = (IConfiguration)arguments[0];
                m_title = (string)arguments[1];
                if (m_topologyConfig != null)
                {
                    result = GetXmlDataTable();
                }
            }
            object[] resultToXslt = new string[] { result };
            return resultToXslt;
        }
    }

    /// <summary>
    /// Immutable row of the table whose values are fixed by the constructors. The two-argument form
    /// leaves BackgroundColor null, so no bgcolor attribute is written for it.
    /// </summary>
    public class TopologyDescriptor
    {
        public TopologyDescriptor(string label, string value)
        {
            Label = label;
            Value = value;
            BackgroundColor = null;
        }

        public TopologyDescriptor(string label, string value, string bkgColor)
            : this(label, value)
        {
            BackgroundColor = bkgColor;
        }

        public string Label { get; private set; }
        public string Value { get; private set; }
        public string BackgroundColor { get; private set; }
    }
}
