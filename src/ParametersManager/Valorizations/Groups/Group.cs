using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Services;
using ArchitectureLayer.Services;

namespace ParametersManager.Valorizations.Groups
{
    /// <summary>
    /// This class manage a Group of parameters and/or subgroups.
    /// It is a composit pattern class and manage the GroupDescriptors of Parameter and SubGroup descriptors.
    /// </summary>
    internal sealed class Group : AttributeSet, IGroup, IElement, IPersistent
    {
        #region Private Attributes
        /// <summary>
        /// Linked Attributes
        /// </summary>
        private Dictionary<string, IExtendedAttribute> linkedAttributes;

        /// <summary>
        /// Attribute used to check if the group is initialized or not.
        /// </summary>
        private bool Initialized { get; set; }

        Dictionary<string, IParameter> copyOfParameters;

        ElementDictionary<IGroup> copyOfSubGroups;

        /// <summary>
        /// To check if the group is modified only once.
        /// </summary>
        private bool modificationEnd = false;

        public bool EndModification
        {
            get { return modificationEnd; }
            set { modificationEnd = value; }
        }
        /// <summary>
        /// Dictionary of parameters
        /// </summary>
        private Dictionary<string, IParameter> parameters = new Dictionary<string, IParameter>();

        /// <summary>
        /// Dictionary of SubGroups.
        /// </summary>
        private ElementDictionary<IGroup> subGroups = new ElementDictionary<IGroup>();

        private IServicesManager servicesManager;

        private IList<GroupMofication> listOfGroupMofications;

        /// <summary>
        /// Keys under which logged removed parameters were stored.
        /// </summary>
        private Dictionary<IParameter, string> removedParameterKeys = new Dictionary<IParameter, string>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Group class
        /// </summary>
        /// <param name="myId">identifier of the group</param>
        /// <param name="myDescriptor">descriptor of the group</param>
        public Group(String myId, IGroupDescriptor myDescriptor)
            : base(myId, myDescriptor)
        {
            IsRoot = myDescriptor.IsRoot;
            IsPersistent = myDescriptor.IsPersistent;
        }

        /// <summary>
        /// Initialize the group for Configuration Modificaiton Mechanism
        /// </summary>
        /// <param name="groupDescriptor">Group Descriptor</param>
        public void Initialize(IGroupDescriptor groupDescriptor)
        {
            if (groupDescriptor != null)
            {
                var rootValorizator = groupDescriptor.GetRootValorizator();
                if (rootValorizator != null)
                {
                    servicesManager = rootValorizator.ServicesManager;
                    Initialized = true;
                    listOfGroupMofications = new List<GroupMofication>();
                }
            }
        }


        #endregion

        #region GroupLogic

        /// <summary>
        /// Gets a child with specified path
        /// 
        /// </summary>
        /// <param name="childPath">
        /// Path of the child
        /// </param>
        /// <returns>
        /// A child if exists
        /// null instead
        /// </returns>
        public override IElement GetChild(string childPath)
        {
            IElement result = null;

            string firstNode = ElementPath._GetFirstNode(childPath);
            string firstEltType = ElementPath._GetFirstElementType(firstNode);
            string firstEltId = ElementPath._GetFirstElementId(firstNode);

            if (firstEltType != null)
            {
                switch (firstEltType)
                {
                    case "GRP":

                        if (SubGroups.ContainsKey(firstEltId)) result = SubGroups[firstEltId];
                        break;

                    case "PRM":
                        if (Parameters.ContainsKey(firstEltId))
                            result = Parameters[firstEltId];
                        break;

                    case "ATB":
                        bool isFound = false;
                        if (MyAttributes != null)
                        {
                            isFound = MyAttributes.ContainsKey(firstEltId); 
                        }
                        if (isFound)
                        {
                            result = MyAttributes[firstEltId];
                        }
                        else if (linkedAttributes != null)
                        {
                            isFound = LinkedAttributes.ContainsKey(firstEltId);
                            if (isFound)
                            {
                                result = LinkedAttributes[firstEltId];
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            if (result != null)
            {
                childPath = ElementPath._RemoveFirstNode(childPath);
                if (!String.IsNullOrEmpty(childPath))
                {
                    result = result.GetChild(childPath);
                }
            }

            return result;
        }


        /// <summary>
        /// My object is root or not?
        /// </summary>
        public bool IsRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets all the groups parameters.
        /// </summary>
        /// <returns>return a list of parameters</returns>
        public IList<IParameter> GetParameters()
        {
            Monitor.Enter(parameters);
            try
            {
                return new List<IParameter>(parameters.Values);
            }
            finally
            {
                Monitor.Exit(parameters);
            }
        }

        /// <summary>
        /// Gets all parameters from the group which are indexed by the local id.
        /// </summary>
        /// <returns>return a dictionary of parameters indexed by the local id</returns>
        public IDictionary<string, IParameter> GetParametersByLocalId()
        {
            Monitor.Enter(parameters);
            try
            {
                return new Dictionary<string, IParameter>(parameters);
            }
            finally
            {
                Monitor.Exit(parameters);
            }
        }

        /// <summary>
        /// gets all the subgroups of the current group.
        /// </summary>
        /// <returns>return a list of groups</returns>
        public IList<IGroup> GetSubgroups()
        {
            Monitor.Enter(subGroups);
            try 
            {
                return new List<IGroup>(subGroups.Values);
            }
            finally
            {
                Monitor.Exit(subGroups);
            }            
        }

        /// <summary>
        /// Gets the descriptor of the group.
        /// </summary>
        /// <returns>always returns null</returns>
        public IGroupDescriptor GetDescriptor()
        {
            return null;
        }

        /// <summary>
        /// Gets a parameter from the group based on its unique id.
        /// </summary>
        /// <param name="parameterId">the unique parameter identifier</param>
        /// <returns>return a parameter or null if nothing matchs</returns>
        public IParameter GetParameter(string parameterId)
        {
            IParameter result = null;
            if (parameterId != null && Parameters.ContainsKey(parameterId))
            {
                result = Parameters[parameterId];
            }
            return result;
        }

        /// <summary>
        /// Gets a subgroup  based on its unique id.
        /// </summary>
        /// <param name="groupId">the unique group identifier</param>
        /// <returns>return a group or null if nothing matchs</returns>
        public IGroup GetSubgroup(string groupId)
        {
            IGroup result = null;
            if (groupId != null && SubGroups.ContainsKey(groupId))
            {
                result = SubGroups[groupId];
            }
            return result;
        }



        /// <summary>
        /// Adds a parameter to the group, notifying DTM unless in direct mode.
        /// </summary>
        /// <param name="parameter">the parameter to add.</param>
        /// <returns>return true if the parameter is added</returns>
        public bool AddParameter(IParameter parameter, string parameterId)
        {
            return AddParameter(parameter, parameterId, !IsDirectMode);
        }

        /// <summary>
        /// Adds a parameter to the group with notifing DTM or not.
        /// </summary>
        /// <param name="parameter">the parameter to add.</param>
        /// <param name="notifyChange">if true, the modifications are notified to DTM.</param>
        /// <returns>return true if the parameter is added</returns>
        public bool AddParameter(IParameter parameter, string parameterId, bool notifyChange)
        {
            bool result = false;
            if (parameter != null && !Parameters.ContainsKey(parameterId))
            {
                lock (parameters) Parameters.Add(parameterId, parameter);
                if (OnParameterAdded != null) OnParameterAdded(this, parameter);

                if (OnGroupModified != null && modificationEnd)
                    OnGroupModified(this, modificationEnd);

                if (notifyChange)
                {
                    if (Initialized && servicesManager != null)
                    {
                        object[] arguments = { PMServicesType.OnGroupMofication, this,
                                                 GroupModificationType.ParametersAdded, parameter};
                        servicesManager.ExecuteInternalService("ParametersManagerServices", arguments);

                        if (OnGroupModifiedStateChange != null && !IsModified)
                            OnGroupModifiedStateChange(this, true);

                        listOfGroupMofications.Add(new GroupMofication(GroupModificationType.ParametersAdded,
                                                                        parameter));
                    }
                }

                // By default we return true even if we aren't abble to notify
                result = true;
            }
            return result;
        }

        public bool IsDirectMode
        {
            get
            {
                if (this.servicesManager != null)
                    return this.servicesManager.GetDtmMode() == KernelInterfaces.Architecture.DtmMode.DirectMode;
                else
                    return true;
            }
        }

        /// <summary>
        /// Remove a parmater from the group, notifying DTM unless in direct mode.
        /// </summary>
        /// <param name="parameterId">the unique parameter identifier</param>
        /// <returns>return true if the parameter is removed</returns>
        public bool RemoveParameter(string parameterId)
        {
            return RemoveParameter(parameterId, !IsDirectMode);
        }

        /// <summary>
        /// Remove a parmater from the group with notifing DTM or not.
        /// </summary>
        /// <param name="parameterId">the unique parameter identifier</param>
        /// <param name="notifyChange">if true, the modifications are notified to DTM.</param>
        /// <returns>return true if the parameter is removed</returns>
        public bool RemoveParameter(string parameterId, bool notifyChange)
        {
            bool result = false;
            IParameter parameterToRemove = null;
            //If parameter is null than do not go in this block of code.
            if (!string.IsNullOrEmpty(parameterId) && Parameters.ContainsKey(parameterId))
            {
                parameterToRemove = Parameters[parameterId];

                lock (parameters) result = Parameters.Remove(parameterId);
                if (result)
                {
                    if (OnParameterRemoved != null) OnParameterRemoved(this, parameterToRemove);

                    if (OnGroupModified != null && modificationEnd)
                        OnGroupModified(this, modificationEnd);

                    if (notifyChange)
                    {
                        if (Initialized && servicesManager != null && IsPersistent)
                        {
                            object[] arguments = { PMServicesType.OnGroupMofication, this,
                                                 GroupModificationType.ParameterRemoved, parameterToRemove};
                            servicesManager.ExecuteInternalService("ParametersManagerServices", arguments);

                            if (OnGroupModifiedStateChange != null && !IsModified)
                                OnGroupModifiedStateChange(this, true);

                            listOfGroupMofications.Add(new GroupMofication(GroupModificationType.ParameterRemoved,
                                                                            parameterToRemove));
                            removedParameterKeys[parameterToRemove] = parameterId;
                        }
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Adds a subgroup in the group.
        /// </summary>
        /// <param name="subGroupToAdd">subgroup to add</param>
        /// <returns>return true if the subgroup is added</returns>
        public bool AddSubGroup(IGroup subGroupToAdd)
        {
            return AddSubGroup(subGroupToAdd, !IsDirectMode);

        }

        /// <summary>
        /// Adds a subgroup in the group with notification to DTM or not.
        /// </summary>
        /// <param name="subGroupToAdd">subgroup to add</param>
        /// <param name="notifyChange">if true, the modifications are notified to DTM.</param>
        /// <returns>return true if the subgroup is added</returns>
        public bool AddSubGroup(IGroup subGroupToAdd, bool notifyChange)
        {
            bool result = false;
            if (subGroupToAdd != null && !SubGroups.ContainsKey(subGroupToAdd))
            {

                SubGroups.Add(subGroupToAdd);

                //By default we return true even if we aren't abble to notify
                result = true;
                if (OnSubGroupAdded != null) OnSubGroupAdded(this, subGroupToAdd);

                if (notifyChange)
                {
                    if (Initialized && servicesManager != null && IsPersistent)
                    {
                        object[] arguments = { PMServicesType.OnGroupMofication, this,
                                                 GroupModificationType.SubGroupAdded, subGroupToAdd};
                        servicesManager.ExecuteInternalService("ParametersManagerServices", arguments);

                        if (OnGroupModifiedStateChange != null && !IsModified)
                            OnGroupModifiedStateChange(this, true);

                        listOfGroupMofications.Add(new GroupMofication(GroupModificationType.SubGroupAdded,
                                                                        subGroupToAdd));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Remove a subgroup from the group, notifying DTM unless in direct mode.
        /// </summary>
        /// <param name="subGroupId">the unique subgroup identifier</param>
        /// <returns>return true if the subgroup is removed</returns>
        public bool RemoveSubGroup(string subGroupId)
        {
            return RemoveSubGroup(subGroupId, !IsDirectMode);
        }

        /// <summary>
        /// Remove a subgroup from the group with notifing DTM or not.
        /// </summary>
        /// <param name="subGroupId">the unique subgroup identifier</param>
        /// <param name="notifyChange">if true, the modifications are notified to DTM.</param>
        /// <returns>return true if the subgroup is removed</returns>
        public bool RemoveSubGroup(string subGroupId, bool notifyChange)
        {
            bool result = false;
            if (subGroupId != null && SubGroups.ContainsKey(subGroupId))
            {
                IGroup subGroupToRemove = SubGroups[subGroupId];

                SubGroups.Remove(subGroupId);
                //By default we return true even if we aren't abble to notify
                result = true;

                if (OnSubGroupRemoved != null) OnSubGroupRemoved(this, subGroupToRemove);

                if (notifyChange)
                {
                    if (Initialized && servicesManager != null && IsPersistent)
                    {
                        object[] arguments = { PMServicesType.OnGroupMofication, this,
                                                 GroupModificationType.SubGroupRemoved, subGroupToRemove};
                        servicesManager.ExecuteInternalService("ParametersManagerServices", arguments);

                        if (OnGroupModifiedStateChange != null && !IsModified)
                            OnGroupModifiedStateChange(this, true);


                        listOfGroupMofications.Add(new GroupMofication(GroupModificationType.SubGroupRemoved,
                                                                        subGroupToRemove));
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Clear all the elements from the group, notifying DTM unless in direct mode.
        /// </summary>
        public void Clear()
        {
            Clear(!IsDirectMode);
        }

        /// <summary>
        /// Clear all the elements from the group with notifing DTM or not.
        /// </summary>
        /// <param name="notifyChange">if true, the modifications are notified to DTM.</param>
        public void Clear(bool notifyChange)
        {
            Dictionary<string, IParameter> clearedParameters = new Dictionary<string, IParameter>(Parameters);
            List<KeyValuePair<string, IGroup>> clearedSubGroups = new List<KeyValuePair<string, IGroup>>(SubGroups);

            bool isSomethingToDelete = false;
            if (this.parameters.Count > 0)
            {
                isSomethingToDelete = true;
                lock (parameters) Parameters.Clear();
            }

            if (this.SubGroups.Count > 0)
            {
                isSomethingToDelete = true;
                SubGroups.Clear();
            }

            if (OnGroupCleared != null)
            {
                if (isSomethingToDelete)
                    OnGroupCleared(this);
            }
            if (OnGroupModified != null && modificationEnd)
            {
                if (isSomethingToDelete)
                    OnGroupModified(this, modificationEnd);
            }
            if (notifyChange)
            {
                if (isSomethingToDelete)
                {
                    if (Initialized && servicesManager != null && IsPersistent)
                    {
                        copyOfParameters = new Dictionary<string, IParameter>();
                        copyOfSubGroups = new ElementDictionary<IGroup>();
                        foreach (KeyValuePair<string, IParameter> param in clearedParameters)
                        {
                            copyOfParameters.Add(param.Key, param.Value);
                        }
                        foreach (KeyValuePair<string, IGroup> subG in clearedSubGroups)
                        {
                            copyOfSubGroups.Add(subG.Key, subG.Value);
                        }
                        object[] arguments = { PMServicesType.OnGroupMofication, this
                                                  , GroupModificationType.GroupCleared};
                        servicesManager.ExecuteInternalService("ParametersManagerServices", arguments);

                        if (OnGroupModifiedStateChange != null && !IsModified)
                            OnGroupModifiedStateChange(this, true);

                        listOfGroupMofications.Add(new GroupMofication(GroupModificationType.GroupCleared,
                                                                        this));
                    }
                }
            }
        }

        internal bool ApplyChanges()
        {
            bool returnValue = true;
            if (listOfGroupMofications != null)
            {
                listOfGroupMofications.Clear();
                removedParameterKeys.Clear();
                copyOfParameters = null;
                copyOfSubGroups = null;

                if (OnGroupModifiedStateChange != null)
                    OnGroupModifiedStateChange(this, IsModified);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        internal bool CancelChanges()
        {
            bool returnValue = true;
            if (listOfGroupMofications != null)
            {
                IParameter param = null;
                IGroup subGroup = null;
                foreach (GroupMofication modif in listOfGroupMofications.Reverse())
                {
                    switch (modif.ModificationType)
                    {
                        case GroupModificationType.ParametersAdded:
                            param = modif.Element as IParameter;
                            if (param != null)
                            {
                                returnValue &= RemoveParameter(GetParameterKey(param), false);
                            }
                            break;

                        case GroupModificationType.ParameterRemoved:
                            param = modif.Element as IParameter;
                            if (param != null)
                            {
                                string key;
                                if (!removedParameterKeys.TryGetValue(param, out key))
                                    key = param.Id;
                                returnValue &= AddParameter(param, key, false);
                            }
                            break;

                        case GroupModificationType.SubGroupAdded:
                            subGroup = modif.Element as IGroup;
                            if (subGroup != null)
                            {
                                returnValue &= RemoveSubGroup(subGroup.Id, false);
                            }
                            break;

                        case GroupModificationType.SubGroupRemoved:
                            subGroup = modif.Element as IGroup;
                            if (subGroup != null)
                            {
                                returnValue &= AddSubGroup(subGroup, false);
                            }
                            break;

                        case GroupModificationType.GroupCleared:
                            if (copyOfParameters != null)
                            {
                                foreach (KeyValuePair<string, IParameter> parameter in copyOfParameters)
                                {
                                    returnValue &= AddParameter(parameter.Value, parameter.Key, false);
                                }
                            }
                            if (copyOfSubGroups != null)
                            {
                                foreach (KeyValuePair<string, IGroup> subG in copyOfSubGroups)
                                {
                                    returnValue &= AddSubGroup(subG.Value, false);
                                }
                            }
                            copyOfParameters = null;
                            copyOfSubGroups = null;
                            break;

                        default:
                            break;
                    }
                }

                if (returnValue)
                {
                    listOfGroupMofications.Clear();
                    removedParameterKeys.Clear();
                }

                if (OnGroupModifiedStateChange != null)
                    OnGroupModifiedStateChange(this, IsModified);
            }

            return returnValue;
        }

        public bool IsModified
        {
            get { return listOfGroupMofications.Count != 0; }
        }

        private string GetParameterKey(IParameter parameter)
        {
            foreach (KeyValuePair<string, IParameter> item in GetParametersByLocalId())
            {
                if (item.Value == parameter)
                    return item.Key;
            }
            return parameter.Id;
        }

        #endregion

        #region Events
        /// <summary>
        /// occurs when a parameter has been addded in the group.
        /// </summary>
        public event ParameterAdded OnParameterAdded;

        /// <summary>
        /// Occurs when a parameter has been removed from the group.
        /// </summary>
        public event ParameterRemoved OnParameterRemoved;

        /// <summary>
        /// occurs when a subgroup has been addded in the group.
        /// </summary>
        public event SubGroupAdded OnSubGroupAdded;

        /// <summary>
        /// Occurs when a subgroup has been removed from the group.
        /// </summary>
        public event SubGroupRemoved OnSubGroupRemoved;

        /// <summary>
        /// Occurs when the group has been cleared.
        /// </summary>
        public event GroupCleared OnGroupCleared;

        /// <summary>
        /// Occurs when the group modified state is changed.
        /// </summary>
        public event NotifyGroupModifiedState OnGroupModifiedStateChange;

        public event NotifyGroupModified OnGroupModified;
        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds a subgroup in the group.
        /// </summary>
        /// <param name="subGroup">
        /// Sub group to add
        /// </param>
        public void AddSubGroup(Group subGroup)
        {
            if (subGroup != null && !SubGroups.ContainsKey(subGroup))
            {
                SubGroups.Add(subGroup);
                subGroup.Parent = this;
            }
        }

        /// <summary>
        /// Update the group path
        /// </summary>
        /// <returns>
        /// Group path
        /// </returns>
        public override String UpdatePathes()
        {
            return ElementPath._CreatePath(Parent.Path, "GRP", Id);
        }

        public override Dictionary<string, IExtendedAttribute> GetAttributes()
        {
            Dictionary<string, IExtendedAttribute> resultAttributes = null;
            Dictionary<string, IExtendedAttribute> result = base.GetAttributes();

            if (result != null)
            {
                resultAttributes = new Dictionary<string, IExtendedAttribute>(result);
            }

            if (linkedAttributes != null)
            {
                lock (linkedAttributes)
                {
                    if (result == null)
                    {
                        resultAttributes = new Dictionary<string, IExtendedAttribute>();
                    }

                    foreach (KeyValuePair<string, IExtendedAttribute> item in linkedAttributes)
                    {
                        if (!resultAttributes.ContainsKey(item.Key))
                            resultAttributes.Add(item.Key, item.Value);
                    }
                }

            }



            return resultAttributes;
        }

        public override IExtendedAttribute GetAttribute(string attributeId)
        {
            IExtendedAttribute result = base.GetAttribute(attributeId);
            if (result == null && linkedAttributes != null && LinkedAttributes.ContainsKey(attributeId))
            {
                result = LinkedAttributes[attributeId];
            }
            return result;
        }

        public void AddAttribute(string localId, Attributes.Attribute attribute)
        {
            if (linkedAttributes == null)
            {
                linkedAttributes = new Dictionary<string, IExtendedAttribute>();
            }

            if (!LinkedAttributes.ContainsKey(localId))
            {
                LinkedAttributes.Add(localId, attribute);
            }
        }

        private Dictionary<string, IExtendedAttribute> LinkedAttributes
        {
            get
            {
                lock (linkedAttributes)
                {
                    return linkedAttributes;
                }
            }
            set
            {
                lock (linkedAttributes)
                {
                    linkedAttributes = value;
                }
            }
        }
        
        private Dictionary<string, IParameter> Parameters
        {
            get
            {
                lock (parameters)
                {
                    return parameters;
                }
            }
            set
            {
                lock (parameters)
                {
                    parameters = value;
                }
            }


        }

        /// <summary>
        /// Accessor on subGroups
        /// </summary>
        private ElementDictionary<IGroup> SubGroups
        {
            get
            {
                lock (subGroups)
                {
                    return subGroups;
                }
            }
            set
            {
                lock (subGroups)
                {
                    subGroups = value;
                }
            }
        }

        #endregion

        #region IPersistent interface Members

        public bool Persisted
        {
            get { return IsPersistent; }
            set { IsPersistent = value; }
        }

        public bool IsPersistent { get; private set; }

        #endregion
    }
}
