using System.Collections.Generic;

namespace ScopeGUI.tools
{
    public class TreeElement : ITreeElement
    {
        public TreeElement()
        {
            childs = new Dictionary<string, ITreeElement>();
        }

        protected Dictionary<string, ITreeElement> childs;
        protected object element;
        protected ITreeElement parent;
        protected string id;
        protected string brickId;

        public string Id
        {
            get { return id; }
        }

        public string BrickId
        {
            get { return brickId; }
        }

        public ITreeElement Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        /// <summary>
        /// Element may be a category or an element.
        /// </summary>
        public object Element
        {
            get { return element; }
            set { element = value; }
        }


        public void SetElement(string elementId, string brickId, object elementObj)
        {
            element = elementObj;
            id = elementId;
            this.brickId = brickId;
        }


        /// <summary>
        /// Occurs when [on before child addded].
        /// </summary>
        public event BeforeChildAdded OnBeforeChildAdded;

        /// <summary>
        /// Occurs when [on before child removed].
        /// </summary>
        public event BeforeChildRemoved OnBeforeChildRemoved;

        /// <summary>
        /// Occurs when [on before all childs removed].
        /// </summary>
        public event BeforeAllChildsRemoved OnBeforeAllChildsRemoved;

        /// <summary>
        /// Occurs when [on child added].
        /// </summary>
        public event ChildAdded OnChildAdded;

        /// <summary>
        /// Occurs when [on child removed].
        /// </summary>
        public event ChildRemoved OnChildRemoved;

        /// <summary>
        /// Occurs when [on all childs removed].
        /// </summary>
        public event AllChildsRemoved OnAllChildsRemoved;

        /// <summary>
        /// Gets the child with specified id.
        /// </summary>
        /// <param name="elementId">The element id.</param>
        /// <returns>Child element or null</returns>
        public ITreeElement GetChild(string elementId)
        {
            ITreeElement child = null;

            if (childs.ContainsKey(elementId))
            {
                child = childs[elementId];
            }
            return child;
        }


        /// <summary>
        /// Gets all the childs.
        /// </summary>
        /// <returns>Dictionary of childs</returns>
        public IDictionary<string, ITreeElement> GetChilds()
        {
            return childs;
        }


        /// <summary>
        /// Adds the child.
        /// </summary>
        public bool AddChild(string elementId,ITreeElement treeElement)
        {
            bool elementAdded = false;
            if (!childs.ContainsKey(elementId))
            {
                treeElement.Parent = this;

                if (OnBeforeChildAdded != null)
                {
                    OnBeforeChildAdded(this, treeElement);
                }
                childs.Add(elementId, treeElement);

                elementAdded = true;

                if (OnChildAdded != null)
                {
                    OnChildAdded(this, elementId);
                }
            }
            return elementAdded;
        }

        /// <summary>
        /// Updating the node data to refresh the GUI
        /// </summary>
        public void UpdateDataForCurrentNode()
        {
            // Raising the child Add event so the GUI will get refreshed and update it's data.
            if (OnChildAdded != null)
            {
                OnChildAdded(this, null);
            }

        }
        
        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="elementId">The element id.</param>
        /// <returns>True if the element was removed, False otherwise.</returns>
        public bool RemoveChild(string elementId)
        {
            bool elementRemoved = false;
            if (childs.ContainsKey(elementId))
            {
                if (OnBeforeChildRemoved != null)
                {
                    // Passing the child that is going to be removed as a parameter to the delegate.
                    ITreeElement child = childs[elementId];
                    OnBeforeChildRemoved(this, child);
                }

                elementRemoved = childs.Remove(elementId);

                if (OnChildRemoved != null)
                {
                    OnChildRemoved(this, elementId);
                }
            }
            return elementRemoved;
        }

        public void RemoveAllChilds()
        {
            if (OnBeforeAllChildsRemoved != null)
            {
                OnBeforeAllChildsRemoved(this);
            }

            foreach (ITreeElement te in childs.Values)
            {
                if (te.GetChilds().Count > 0)
                {
                    te.RemoveAllChilds();
                    te.GetChilds().Clear();
                }
            }
            childs.Clear();

            if (OnAllChildsRemoved != null)
            {
                OnAllChildsRemoved(this);
            }

        }
    }
}
