/*
 * Reader base for "Group" elements: it passes that element name and the context to the generic
 * hierarchy reader and, when the root is read, keeps the root's groupId attribute for subclasses.
 */
namespace GroupHierarchyTools.Tools
{
    public class GroupHierarchyXmlReaderBase<HierarchyXmlReaderContextType> : HierarchyXmlReaderBase<HierarchyXmlReaderContextType>
        where HierarchyXmlReaderContextType : HierarchyXmlReaderContextBase
    {
        public const string _NodeName = "Group";
        public const string _NodeGroupIdAttributeName = "groupId";
        public GroupHierarchyXmlReaderBase(HierarchyXmlReaderContextType myContext)
            : base(_NodeName, myContext)
        {

        }

        protected string GroupId
        {
            get
            {
                return groupId;
            }
        }

        string groupId;
        protected override void ReadRoot()
        {
            base.ReadRoot();
            // This runs after base.ReadRoot, so the base reader handles the root first; GroupId
            // stays null until this line runs.
            groupId = GetAttributeValue(_NodeGroupIdAttributeName);
        }

    }
}
