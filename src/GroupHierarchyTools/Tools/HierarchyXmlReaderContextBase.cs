/*
 * Holds state shared by all readers of one parse, here only the model version that device readers
 * set from each element.
 */
using System;

namespace GroupHierarchyTools.Tools
{
	public class HierarchyXmlReaderContextBase
	{
		public System.Version ModelVersion {get {return version;} set { version = value;}}

        public HierarchyXmlReaderContextBase()
		{
		}
		
		private System.Version version;
	}
}
