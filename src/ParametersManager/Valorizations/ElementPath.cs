/*
 * Builds and splits string paths that address elements: nodes joined by "|", each node an element
 * type and id joined by "#", as in "Brick#A|Attr#B". The composition helpers produce such strings,
 * and _GetFirstNode and _RemoveFirstNode split off the head node and the rest. The two attribute
 * lookups use that split to find a ParametersManagerBrick by the head node and resolve the rest
 * inside it. All members are static and keep no state.
 */
namespace ParametersManager.Valorizations
{
    using System;
    using ArchitectureLayer.Architecture;
    using ArchitectureLayer.Architecture.ElementsProvider;
    using ParametersManager.Architecture;
    using Attributes;

    public sealed class ElementPath
    {
        #region private

        #region constants

        private const string _FunctionNameGetExistingAttribute = "GetExistingAttribute";
        private const string _ErrorMsgCanNotRetrieveAttributeFromFullPath =
            "{0}-{1} : can not retrieve the attribute with full path \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveAttributeRelativePathFromFullPath =
            "{0}-{1} : can not retrieve the attribute relative path from full path \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveParametersManagerFromId =
            "{0}-{1} : can not retrieve the parameters manager with id \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveParametersManagerFromPath =
            "{0}-{1} : can not retrieve the parameters manager from attribute path \"{2}\".";

        #endregion

        #endregion

        #region element management

        /// <summary>
        /// Text before the first "#" of the head node: "Brick#A|Attr#B" gives "Brick". A node with
        /// no "#", or with "#" in first position, gives an empty string.
        /// </summary>
        public static string _GetFirstElementType(string myPath)
        {
            string elementType = string.Empty;
            string node = _GetFirstNode(myPath);
            int typeSeparatorIndex = node.IndexOf("#");

            if (typeSeparatorIndex > 0)
            {
                elementType = node.Substring(0, typeSeparatorIndex);
            }

            return elementType;
        }

        /// <summary>
        /// Text after the first "#" of the head node: "Brick#A|Attr#B" gives "A", and any later "#"
        /// characters stay in the id. Empty when there is no type before the "#", no "#" at all, or
        /// nothing after it.
        /// </summary>
        public static string _GetFirstElementId(string myPath)
        {
            string elementId = string.Empty;
            string node = _GetFirstNode(myPath);
            int typeSeparatorIndex = node.IndexOf("#");

            if (typeSeparatorIndex > 0)
            {
                int nextIndex = typeSeparatorIndex + 1;

                if (nextIndex < node.Length)
                {
                    elementId = node.Substring(nextIndex);
                }
            }

            return elementId;
        }

        #endregion

        #region Private functions

        #region node & path composition

        /// <summary>
        /// Neither part is checked, so a "|" inside either one would split the node when the path
        /// is read back.
        /// </summary>
        public static string _CreateNode(string elementType, string elementId)
        {
            System.Text.StringBuilder node = new System.Text.StringBuilder(elementType);
            node.Append("#");
            node.Append(elementId);

            return node.ToString();
        }

        /// <summary>
        /// Text before the first "|", or the whole path when it has none; a path starting with "|"
        /// gives an empty node, which the lookups below treat as not found.
        /// </summary>
        public static string _GetFirstNode(string myPath)
        {
            string node = string.Empty;
            int index = myPath.IndexOf("|");

            if (index > 0)
            {
                node = myPath.Substring(0, index);
            }
            else if (index < 0)
            {
                node = myPath;
            }

            return node;
        }

        /// <summary>
        /// Text after the first "|": "Brick#A|Attr#B|Prop#C" gives "Attr#B|Prop#C". A single-node
        /// path, or one that ends right after its first "|", gives an empty string.
        /// </summary>
        public static string _RemoveFirstNode(string myPath)
        {
            string node = string.Empty;
            int index = myPath.IndexOf("|");

            if (index >= 0)
            {
                int nextIndex = index + 1;

                if (nextIndex < myPath.Length)
                {
                    node = myPath.Substring(nextIndex);
                }
            }

            return node;
        }

        /// <summary>
        /// No separator follows the last node; with no nodes, last is -1, the loop is skipped and
        /// the result is empty.
        /// </summary>
        public static string _CreatePathFromNodes(params string[] nodes)
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder();
            int last = nodes.Length;

            last--;
            for (int i = 0; i <= last; i++)
            {
                path.Append(nodes[i]);

                if (i < last)
                {
                    path.Append("|");
                }
            }

            return path.ToString();
        }

        /// <summary>
        /// The separator is always added, so an empty pathStart yields a leading "|" and therefore
        /// an empty head node.
        /// </summary>
        public static string _ConcatenatePaths(string pathStart, string pathEnd)
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder(pathStart);
            path.Append("|");
            path.Append(pathEnd);

            return path.ToString();
        }

        /// <summary>
        /// Gives the same string as _ConcatenatePaths(parentPath, _CreateNode(elementType,
        /// elementId)).
        /// </summary>
        public static string _CreatePath(
            string parentPath,
            string elementType,
            string elementId)
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder(parentPath);
            path.Append("|");
            path.Append(elementType);
            path.Append("#");
            path.Append(elementId);

            return path.ToString();
        }

        #endregion

        #region Attribute & path management

        /// <summary>
        /// The whole head node, "#" included, is used as the element id in the kernel's provider.
        /// The result is null when that node is empty or unknown, when no brick is obtained, when
        /// the rest of the path is empty, or when the element found is not an IAttribute, since the
        /// as cast yields null instead of throwing.
        /// </summary>
        public static IAttribute GetExistingAttribute(
            string attributeFullPath,
            IKernel kernel)
        {
            IAttribute attribute = null;
            ElementsProvider provider = kernel.ElementsProvider;

            string rootId = _GetFirstNode(attributeFullPath);

            if (!string.IsNullOrEmpty(rootId)
                && (kernel.ElementsProvider.ContainsElement(rootId)))
            {
                ParametersManagerBrick parametersManager
                    = provider.GetElement<ParametersManagerBrick>(rootId);

                if (parametersManager != null)
                {
                    string attributeRelativePath = _RemoveFirstNode(attributeFullPath);

                    if (!string.IsNullOrEmpty(attributeRelativePath))
                    {
                        attribute = parametersManager.GetElement(attributeRelativePath) as IAttribute;
                    }
                }
            }

            return attribute;
        }

        /// <summary>
        /// Same steps and same null cases as GetExistingAttribute.
        /// </summary>
        public static IAttribute GetAttribute(
            string attributeFullPath,
            IKernel kernel)
        {
            IAttribute attribute = null;
            ElementsProvider provider = kernel.ElementsProvider;

            string rootId = _GetFirstNode(attributeFullPath);

            if (!string.IsNullOrEmpty(rootId)
                && provider.ContainsElement(rootId))
            {
                ParametersManagerBrick parametersManager
                    = provider.GetElement<ParametersManagerBrick>(rootId);

                if (parametersManager != null)
                {
                    string attributeRelativePath = _RemoveFirstNode(attributeFullPath);

                    if (!string.IsNullOrEmpty(attributeRelativePath))
                    {
                        attribute = parametersManager.GetElement(attributeRelativePath) as IAttribute;
                    }
                }
            }

            return attribute;
        }

        #endregion

        #endregion
    }
}
