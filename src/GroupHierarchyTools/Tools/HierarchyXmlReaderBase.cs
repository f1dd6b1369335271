/*
 * Base reader for hierarchy elements that reads the label and selected attributes of the current
 * element into properties for derived readers.
 */
using System;
using Tools.Xml;

namespace GroupHierarchyTools.Tools
{
	public class HierarchyXmlReaderBase<HierarchyXmlReaderContextType> : CustomNodeContextualReader<HierarchyXmlReaderContextType>
		where HierarchyXmlReaderContextType : HierarchyXmlReaderContextBase
	{
        protected const string _NodeLabelAttributeAttributeName = "label";
        protected const string _NodeSelectedAttributeName = "selected";

		public HierarchyXmlReaderBase(string myNodeName, HierarchyXmlReaderContextType myContext)
			: base(myNodeName, myContext)
		{
		}

		protected string MyLabel { get { return myLabel; } }
		protected bool HasSelected { get { return hasSelected; } }
		protected bool IsSelected { get { return isSelected; } }
		protected override void ReadRoot()
        {
            myLabel = GetAttributeValue(_NodeLabelAttributeAttributeName);
            string selected = GetAttributeValue(_NodeSelectedAttributeName);

            // HasSelected tells an absent or empty attribute apart from an explicit value.
            hasSelected = !String.IsNullOrEmpty(selected);

            if (hasSelected)
            {
                // TryParse accepts true or false in any letter case; any other text leaves
                // isSelected false. When the attribute is absent, isSelected keeps its current
                // value.
                Boolean.TryParse(selected, out isSelected);
            }
        }

        private string myLabel;
        private bool hasSelected;
        private bool isSelected;
	}
}
