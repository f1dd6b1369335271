/*
 * Reads a device element's root attributes: label and selection through the base reader, then its
 * version and device id, recording the version on the shared context.
 */
using System;
using Tools.Xml;

namespace GroupHierarchyTools.Tools
{
	public class DeviceHierarchyXmlReaderBase<HierarchyXmlReaderContextType> : HierarchyXmlReaderBase<HierarchyXmlReaderContextType>
		where HierarchyXmlReaderContextType : HierarchyXmlReaderContextBase
	{

		public const string _NodeName = "DeviceGroupHierarchy";
 
		public const string _NodeVersionAttributeName = "version";
		public const string _DeviceIdAttributeName = "deviceId";

		public const string _ValidVersionNumber = "1.0.0.0";

		public DeviceHierarchyXmlReaderBase(HierarchyXmlReaderContextType myContext)
			: base(_NodeName, myContext)
		{
		}

		protected string DeviceId { get { return deviceId;} }

		protected override void ReadRoot()
		{
			base.ReadRoot();

			// System.Version's constructor throws when the version attribute is missing or
			// malformed, which stops the read.
			System.Version xmlVersion = new System.Version(GetAttributeValue(_NodeVersionAttributeName));

			if (Context.ModelVersion == null)
			{
				Context.ModelVersion = xmlVersion;
			}

			// Reassigned on every device element, so after a nested read the context holds the
			// version of the last device read.
			Context.ModelVersion = new Version(GetAttributeValue(_NodeVersionAttributeName));

			CheckVersion(Context.ModelVersion);

			deviceId = GetAttributeValue(_DeviceIdAttributeName);
		}

		/// <summary>
		/// Empty hook called with each parsed version; a subclass can override it to reject
		/// versions.
		/// </summary>
		protected virtual void CheckVersion(System.Version xmlVersion)
		{
		}

		private string deviceId;

		private const string _ErrorMsgVersionValidityError = "{0}-{1} : This printable datas model version is not managed : \"{2}\".";
	}
}
