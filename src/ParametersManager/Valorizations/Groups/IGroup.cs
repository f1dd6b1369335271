/*
 * Contract for a group in the element tree: events for added or removed parameters and subgroups,
 * clearing, and modified-state changes, plus lookups by id and adding, removing or clearing
 * parameters.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Groups
{
    public interface IGroup : IElement
    {
        event ParameterAdded OnParameterAdded;

        event ParameterRemoved OnParameterRemoved;

        event SubGroupAdded OnSubGroupAdded;

        event SubGroupRemoved OnSubGroupRemoved;

        event GroupCleared OnGroupCleared;

        event NotifyGroupModifiedState OnGroupModifiedStateChange;

        event NotifyGroupModified OnGroupModified;

        bool IsPersistent { get; }

        bool IsRoot { get; }

        IExtendedAttribute GetAttribute(string attributeId);

        Dictionary<string, IExtendedAttribute> GetAttributes();

        IParameter GetParameter(string parameterId);

        IList<IParameter> GetParameters();

        /// <summary>
        /// Keyed by the local ids given to AddParameter, whereas GetParameters returns an unkeyed
        /// list.
        /// </summary>
        IDictionary<string, IParameter> GetParametersByLocalId();

        IGroup GetSubgroup(string groupId);

        IList<IGroup> GetSubgroups();

        /// <summary>
        /// The registration id is passed apart from the parameter; the result reports whether the
        /// parameter was added.
        /// </summary>
        bool AddParameter(IParameter parameter, string parameterId);

        bool RemoveParameter(string parameterId);

        /// <summary>
        /// Raises OnGroupCleared through the GroupCleared handler type.
        /// </summary>
        void Clear();
    }
}
