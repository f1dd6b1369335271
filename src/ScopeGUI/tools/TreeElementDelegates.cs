/*
 * Declares a tree node contract whose children are keyed by string id. Each change has paired
 * events: the Before delegates receive the child node itself, while the after delegates receive
 * only the child's id. Removing all children has its own pair, which passes only the parent.
 */
using System.Collections.Generic;

namespace ScopeGUI.tools
{
    public delegate void BeforeChildAdded(ITreeElement parent, ITreeElement child);
    public delegate void BeforeChildRemoved(ITreeElement parent, ITreeElement child);
    public delegate void BeforeAllChildsRemoved(ITreeElement parent);

    public delegate void ChildAdded(ITreeElement parent, string childId);
    public delegate void ChildRemoved(ITreeElement parent, string childId);
    public delegate void AllChildsRemoved(ITreeElement parent);

    public interface ITreeElement
    {
        #region Events

        event BeforeChildAdded OnBeforeChildAdded;
        event BeforeChildRemoved OnBeforeChildRemoved;
        event BeforeAllChildsRemoved OnBeforeAllChildsRemoved;

        event ChildAdded OnChildAdded;
        event ChildRemoved OnChildRemoved;
        event AllChildsRemoved OnAllChildsRemoved;

        #endregion

        string Id { get; }
        string BrickId { get; }

        /// <summary>
        /// Parent has a setter, so a node can be attached under a different parent.
        /// </summary>
        ITreeElement Parent { get; set; }
        object Element { get; set; }

        /// <summary>
        /// Id and BrickId are get-only, so this member, which takes an element id, a brick id and
        /// the element object, is the only member that receives those values.
        /// </summary>
        void SetElement(string elementId, string brickId, object elementObj);

        void UpdateDataForCurrentNode();

        ITreeElement GetChild(string elementId);
        IDictionary<string, ITreeElement> GetChilds();

        /// <summary>
        /// Adding and removing report their outcome through a bool, and both name the child by
        /// elementId, the same kind of key that GetChild takes.
        /// </summary>
        bool AddChild(string elementId, ITreeElement treeElement);
        bool RemoveChild(string elementId);

        void RemoveAllChilds();
    }
}
