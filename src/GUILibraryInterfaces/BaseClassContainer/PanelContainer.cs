/*
 * Base panel control that keeps two name-keyed stores: panel property values, which can be any
 * object, and presenter property values, which are strings. It also holds a presenter and a
 * linker, each created on first use. The hosting code sets the id and the kernel, creates the
 * presenter, then pushes values through SetPropertyValue and SetPresenterProperty; the presenter
 * receives a value only when the value is flagged as a source id. Unload empties both stores, and
 * RequestToUnload passes the request up to the owner. Layout, culture, configuration and action
 * notifications are empty hooks for subclasses to override.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;
using GUILibraryInterfaces.UIPresenter;
using Linker;

namespace GUILibraryInterfaces.BaseClassContainer
{
    /// <summary>
    /// Base of every panel: a user control with its HMI presenter, its properties and the properties read from its presenter
    /// </summary>
    public class PanelContainer : UserControl, IPanelContainer, IUICulture, ILinkerOwner
    {
        protected string panelId;
        protected HMIPresenter hmiPresenter;
        protected IKernel kernel;
        protected bool isCustomized;
        protected List<string> publishedproperties = new List<string>();
        /// <summary>
        /// Created on the first read of Linker with whatever kernel is held at that moment, so
        /// SetKernel must run before that first read; a kernel set later does not reach a linker
        /// that already exists.
        /// </summary>
        private ILinker linker;
        private readonly Dictionary<string, object> propertiesValues = new Dictionary<string, object>();
        private readonly Dictionary<string, string> presenterProperties = new Dictionary<string, string>();

        public PanelContainer()
        {
            // Panels may close by default, so BeforeClosing answers true until CanBeClosed is
            // cleared.
            CanBeClosed = true;
            AllowModification = true;
            // Each of the three links starts at index 0 with an empty attribute name and an empty
            // attribute type.
            PSBackColor = new PropertyModel(0);
            PSVisible = new PropertyModel(0);
            PSWidgetIdentifer = new PropertyModel(0);
        }

        #region Properties

        public PropertyModel PSBackColor { get; set; }

        public PropertyModel PSVisible { get; set; }

        public PropertyModel PSWidgetIdentifer { get; set; }

        public bool CanBeClosed { get; set; }

        public bool DisplayWarningBeforeClosing { get; set; }

        public bool AllowModification { get; set; }

        public IPanelContainerOwner PanelContainerOwner { get; set; }

        /// <summary>
        /// Links the panel's widgets to parameters manager data; made on first use, with the panel's kernel
        /// </summary>
        protected ILinker Linker
        {
            get { return linker ?? (linker = new Linker.Linker(this, kernel)); }
        }

        #endregion

        #region Presenter

        public void SetPanelId(string id)
        {
            panelId = id;
        }

        public virtual HMIPresenter CreateHMIPresenter(string id)
        {
            // Only the first call creates the presenter; later calls return that presenter
            // whatever id they pass, and GetHMIPresenter ignores its id in the same way.
            return hmiPresenter ?? (hmiPresenter = new HMIPresenterGeneric(id, this));
        }

        public virtual HMIPresenter GetHMIPresenter(string id)
        {
            return hmiPresenter;
        }

        public virtual void SetKernel(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public virtual void SetConfiguration(string buffer)
        {
        }

        public virtual void SetPresenterProperty(string propertyName, string propertyValue)
        {
            // Both this method and OnPresenterPropertyChanged add or overwrite the entry, so the
            // last value written wins.
            presenterProperties[propertyName] = propertyValue;
        }

        public virtual void OnPresenterPropertyChanged(string propertyName, string propertyValue)
        {
            presenterProperties[propertyName] = propertyValue;
        }

        public string GetPresenterPropertyValue(string propertyName)
        {
            string propertyValue;
            // A missing name leaves propertyValue null, and null is returned.
            presenterProperties.TryGetValue(propertyName, out propertyValue);
            return propertyValue;
        }

        public virtual void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
        }

        public virtual void NotifySynchronousActionFinished(IActionsControl widget, string eventName, string synchronousServiceId, object[] syncResult)
        {
        }

        public virtual void NotifyAsynchronousActionFinished(IActionsControl widget, string eventName, string asynchronousServiceId, object[] asyncResult, string synchronousServiceId, object[] syncResult)
        {
        }

        #endregion

        #region Properties values

        public virtual void SetPropertyValue(string propertyName, object propertyValue)
        {
            propertiesValues[propertyName] = propertyValue;
        }

        /// <summary>
        /// Sets a property of the panel; a source id (the owner or the data source of the panel) is handed to its presenter too
        /// </summary>
        public virtual void SetPropertyValue(string propertyName, object propertyValue, bool isSourceId)
        {
            // Calls the virtual two-argument overload so that subclass overrides also run; the
            // presenter is told only when one has already been created.
            SetPropertyValue(propertyName, propertyValue);
            if (isSourceId && hmiPresenter != null)
                hmiPresenter.SetInfo(propertyName, propertyValue);
        }

        public virtual void ApplyProperty(string propertyName, object propertyValue)
        {
            SetPropertyValue(propertyName, propertyValue);
        }

        public virtual object GetPropertyValue(string propertyName)
        {
            object propertyValue;
            propertiesValues.TryGetValue(propertyName, out propertyValue);
            return propertyValue;
        }

        public virtual bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            bool updated = false;
            // Changes only names already stored: an unknown name is not added, and the method
            // returns false.
            if (propertiesValues.ContainsKey(propertyName))
            {
                propertiesValues[propertyName] = propertyValue;
                updated = true;
            }
            return updated;
        }

        public virtual Dictionary<string, object> GetPropertiesValues()
        {
            // Returns the panel's own dictionary, not a copy, so a caller's changes alter the
            // panel's values.
            return propertiesValues;
        }

        public virtual bool IsPropertySupported(string propertyName)
        {
            // The base panel supports no property by name; subclasses override this to claim their
            // own properties.
            return false;
        }

        public virtual void SetAllowModificationValue(bool allowModification)
        {
            AllowModification = allowModification;
        }

        #endregion

        #region Layout

        public virtual void BuildLayout(string context)
        {
        }

        public virtual void DestroyLayout()
        {
        }

        public virtual bool BeforeClosing()
        {
            return CanBeClosed;
        }

        public virtual void Unload()
        {
            // Clears only the two stores; the presenter, linker and kernel stay set.
            propertiesValues.Clear();
            presenterProperties.Clear();
        }

        public void RequestToUnload()
        {
            // Without an owner, the request is dropped.
            if (PanelContainerOwner != null)
                PanelContainerOwner.RequestUnload();
        }

        #endregion

        #region IUICulture

        public virtual void ChangeUICulture(CultureInfo newCulture)
        {
        }

        public virtual void SuspendUI()
        {
            SuspendLayout();
        }

        public virtual void ResumeUI()
        {
            // Passing true runs at once any layout left pending since SuspendUI.
            ResumeLayout(true);
        }

        #endregion
    }
}
