using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ScopeCommon;

namespace ScopeGUI
{
    /// <summary>
    /// class DeviceParameter class
    /// </summary>
    public class DeviceParameter : IDeviceParameter
    {
        /// <summary>
        /// initializes a new instance of the <see cref="DeviceParameter"/> class.
        /// </summary>
        public DeviceParameter(string theId, List<ScopeGUI.ParameterInfo> theObject)
        {
            this.element = theObject;
            this.id = theId;
            this.parent = null;
            childs = new Dictionary<string, IDeviceParameter>();
        }

        /// <summary>
        /// ParameterInfo Element
        /// </summary>
        public List<ScopeGUI.ParameterInfo> Element { get { return this.element; } }

        /// <summary>
        /// gets the identifier.
        /// </summary>
        public string Id { get { return this.id; } }

        /// <summary>
        /// gets the parent.
        /// </summary>
        public IDeviceParameter Parent { get { return this.parent; } set { this.parent = value; } }

        /// <summary>
        /// Gets the child.
        /// </summary>
        public IDeviceParameter GetChild(string theId)
        {
            if (!childs.ContainsKey(theId))
            {
                return null;
            }

            return childs[theId];
        }

        /// <summary>
        /// Gets the child dictionary
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, IDeviceParameter> GetChilds()
        {
            return childs;
        }

        /// <summary>
        /// Adds the child to the childs
        /// </summary>
        public bool AddChild(IDeviceParameter theObject)
        {
            string theId = theObject.Id;
            if (!childs.ContainsKey(theId))
            {
                theObject.Parent = this;
                childs.Add(theId, theObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the child with the corresponding id
        /// </summary>
        public bool RemoveChild(string theId)
        {           
            return childs.Remove (theId);
        }

        /// <summary>
        /// Removes all the child
        /// </summary>
        public void RemoveAllChild()
        {
            foreach (IDeviceParameter item in childs.Values)
            {
                if (item.GetChilds().Count > 0)
                {
                    item.RemoveAllChild();
                    item.GetChilds().Clear();
                }
            }
            childs.Clear();
        }

        #region Private ** Declarations

        /// <summary>
        /// contains the childs
        /// </summary>
        protected Dictionary<string, IDeviceParameter> childs;

        /// <summary>
        /// parent instance
        /// </summary>
        protected IDeviceParameter parent;

        /// <summary>
        /// id string
        /// </summary>
        protected string id;

        /// <summary>
        /// DeviceParameters ParameterInfo
        /// </summary>
        private readonly List<ScopeGUI.ParameterInfo> element;

        #endregion
    }
}
