#region
using System.Collections.Generic;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.tools;
#endregion

namespace ScopeGUI
{
    /// <summary>
    /// Interface for deviceParameter.
    /// </summary>
    public interface IDeviceParameter
    {
        /// <summary>
        /// Gets Id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or sets Parent.
        /// </summary>
        IDeviceParameter Parent { get; set; }

        /// <summary>
        /// Gets child.
        /// </summary>
        /// <param name="theId">TheId.</param>
        /// <returns>Child.</returns>
        IDeviceParameter GetChild(string theId);

        /// <summary>
        /// Gets childs.
        /// </summary>
        /// <returns>Dictionary of childs.</returns>
        Dictionary<string, IDeviceParameter> GetChilds();

        /// <summary>
        /// Add a child.
        /// </summary>
        /// <param name="theObject">TheObject.</param>
        /// <returns>True if child is added.</returns>
        bool AddChild(IDeviceParameter theObject);

        /// <summary>
        /// Remove a child.
        /// </summary>
        /// <param name="theId">TheId.</param>
        /// <returns>True if child is removed.</returns>
        bool RemoveChild(string theId);

        /// <summary>
        /// Remove all childs.
        /// </summary>
        void RemoveAllChild();
    }

    /// <summary>
    /// Interface for devicesPMPort.
    /// </summary>
    public interface IDevicesPMPort
    {
        /// <summary>
        /// Se devicesPM.
        /// </summary>
        /// <param name="devicesPM">devicesPM.</param>
        void SetDevicesPM(ITreeElement devicesPM);

        /// <summary>
        /// UnSetDevicesPM.
        /// </summary>
        void UnSetDevicesPM();
    }

    /// <summary>
    /// Interface for parameterInfo.
    /// </summary>
    public interface IParameterInfo
    {
        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets displayValue.
        /// </summary>
        string DisplayValue { get; }

        /// <summary>
        /// Gets LongLabel.
        /// </summary>
        string LongLabel { get; }

        /// <summary>
        /// Gets or sets device name.
        /// </summary>
        string DeviceName { get; set; }

        /// <summary>
        /// Gets Path.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Gets or sets Tooltip.
        /// </summary>
        string Tooltip { get; set; }

        /// <summary>
        /// Gets Unit.
        /// </summary>
        string Unit { get; }

        /// <summary>
        /// Gets parameterCaption.
        /// </summary>
        /// <param name="itemIndex">Index of item.</param>
        /// <returns>ParameterCaption.</returns>
        string ParameterCaption(int itemIndex);
    }
}
