/*
 * Reads a groups XML element and creates or updates group and template-group descriptors in the
 * model held by the shared loading context. The constructor registers one child loader for plain
 * groups and one for template groups. LoadGroups checks that the reader is on the groups element,
 * then walks the following nodes and asks the registered children which one accepts each node. For
 * a match named like the group loader or "TemplateGroup", it reads the item id and looks up an
 * existing descriptor by that id. It then hands the element's subtree to that child's
 * LoadConfiguration and adds the descriptor to the model only if the lookup found none.
 * Context.ModelDescriptor must be set before LoadGroups runs, because every lookup and addition
 * goes through it.
 */
using ParametersManager.Descriptors.Groups;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Groups descriptors loader
    /// </summary>
    internal sealed class GroupsLoader : Loader
    {
        #region Defines

        /// <summary>
        /// String constant naming a specific loader.
        /// </summary>
        public const string _LOADER_NAME = "Groups";

        /// <summary>
        /// String constant naming a groups xml node.
        /// </summary>
        private const string _XML_GROUPS_NODE_NAME = "Groups";

        #endregion Defines

        /// <summary>
        /// The child loaders are kept as typed fields so LoadGroupsDatas can call their
        /// LoadConfiguration directly; they are also registered in the base list so
        /// FindMatchingRegisteredLoader can select them.
        /// </summary>
        private readonly GroupLoader groupLoader;
        private readonly TemplateGroupLoader templateGroupLoader;

        #region Constructor

        /// <summary>
        /// Constructs the groups loader and its associated children loader.
        /// </summary>
        /// <param name="myLoadingContext">The loading context.</param>
        public GroupsLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_GROUPS_NODE_NAME;

                groupLoader = new GroupLoader(myLoadingContext);
                templateGroupLoader = new TemplateGroupLoader(myLoadingContext);

                // Registration order is the search order of FindMatchingRegisteredLoader, so if
                // both children accept the same node, the group loader is picked.
                RegisterLoader(groupLoader);
                RegisterLoader(templateGroupLoader);
            }

        }

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Loads all the groups.
		/// </summary>
		/// <param name="xmlReader">The xml reader.</param>
		public void LoadGroups(XmlReader xmlReader)
		{
            lock (lockObject)
            {
                // A null reader, or a reader not positioned on a "Groups" element, loads nothing;
                // the reader must already sit on that element, not before it.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    LoadGroupsDatas(xmlReader);
                }
            }
		}

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Loads all the child of a groups node.
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        private void LoadGroupsDatas(XmlReader xmlReader)
        {
            // Each Read moves to the next node in document order, so without the subtree handling
            // below the loop would also visit the children of every group element.
            while (xmlReader.Read())
            {
                var loader = FindMatchingRegisteredLoader(xmlReader);
                if (loader == null)
                {
                    continue;
                }

                var isNew = true;
                var name = loader.Name;
                // Matches by any other registered loader are ignored; template groups are
                // recognised by the literal name "TemplateGroup".
                if (name != null && (name == GroupLoader._LOADER_NAME || name == "TemplateGroup"))
                {
                    var isTemplateGroup = name.Equals("TemplateGroup");
                    var id = loader.ReadItemId(xmlReader);
                    // An element with a missing or empty id is skipped without consuming its
                    // subtree, so the next Read steps into its children.
                    if (id == null || string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    GroupDescriptor groupDescriptor;
                    if (!isTemplateGroup)
                    {
                        groupDescriptor = (GroupDescriptor)Context.ModelDescriptor.GetGroupDescriptor(id);
                    }
                    else
                    {
                        groupDescriptor = Context.ModelDescriptor.GetTemplateGroupDescriptor(id);
                    }

                    // A descriptor that already exists is passed to LoadConfiguration to be
                    // updated and is not added to the model a second time.
                    if (groupDescriptor != null)
                    {
                        isNew = false;
                    }

                    // The subtree reader limits the child loader to this element; its first Read
                    // positions it on the element itself so the child's CanLoad accepts it.
                    var subReader = xmlReader.ReadSubtree();
                    bool hasAny = subReader.Read();
                    if (hasAny)
                    {
                        if (!isTemplateGroup)
                        {
                            groupDescriptor = groupLoader.LoadConfiguration(groupDescriptor, subReader);
                        }
                        else
                        {
                            groupDescriptor = templateGroupLoader.LoadConfiguration(groupDescriptor, subReader);
                        }
                    }
                    // Closing the subtree reader moves the outer reader to the end of this
                    // element, so the outer loop resumes after the group instead of revisiting its
                    // children.
                    subReader.Close();

                    if (isNew)
                    {
                        if (!isTemplateGroup)
                        {
                            Context.ModelDescriptor.AddGroupDescriptor(groupDescriptor);
                        }
                        else
                        {
                            Context.ModelDescriptor.AddTemplateGroupDescriptor(groupDescriptor);
                        }
                    }
                }
            }
        }

        #endregion Private methods
    }
}
