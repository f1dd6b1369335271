/*
 * Describes one GUI panel: where its view and presenter types live, its configuration, size and
 * help context. It also holds the panel's runtime state: the presenter, the users list, the stored
 * functional properties and a linker created on demand. A widget change goes through
 * WidgetPropertyChanged into the linker. The linker calls back NotificationLinkedDataHasChanged,
 * which pushes the value into the presenter. Functional properties are stored by name through
 * StoreFunctionnalProperty and applied through SetFunctionnalProperty. SubscribePresenter routes
 * presenter events to the GUI event manager; Release removes those handlers and unloads the
 * linker, so Presenter must be assigned before either path is used.
 */
using System.Collections.Generic;
using Linker;
using System.Drawing;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.UIPresenter;
using GUIManager.Manager;

namespace GUIManager.Common
{
    public class PanelData : ILinkerOwner
    {
        public const string VIRTUAL_REFERENCED_ROOT_PANEL = "VIRTUAL_REFERENCED_ROOT_PANEL";
        public const string VIRTUAL_CHILD_REFERENCED_PANEL = "VIRTUAL_CHILD_REFERENCED_PANEL";
        private bool isMultiProcSupporterd;
        private string ownerUIModule;
        private string id;
        private bool isInstanceUsed;
        private string hmiAssembly;
        private string hmiFullType;
        private string presenterAssembly;
        private string presenterFullType;
        /// <summary>
        /// Gets the same constructor argument as presenterFullType; PresenterFullTypeName reads
        /// this readonly copy.
        /// </summary>
        private readonly string presenterFullNameType;
        private IBusinessPresenter presenter;
        private string configurationData;
        /// <summary>
        /// Keyed by property name; each list keeps every stored property of that name in the order
        /// it was stored.
        /// </summary>
        private Dictionary<string, List<FunctionalProperty>> functionnalPropertiesList;
        /// <summary>
        /// Entries are "owner|panelId" strings built by AddUser; duplicates are allowed.
        /// </summary>
        private List<string> usersList;
        private PanelData originalPanel;
        /// <summary>
        /// Null until the first CreateWidgetPropertyLink call, and set back to null by Release.
        /// </summary>
        private Linker.ILinker linker;
        private object[] userData;
        private IGUIEventManager guiManager;
        private IKernel kernel;
        private Size controlSize;
        private string helpContext;

        /// <summary>
        /// The linker starts null, IsEnabled and AllowModification start true, and Visible,
        /// CanBeClosed and DisplayWarningBeforeClosing keep their default of false.
        /// </summary>
        public PanelData(IKernel theKernel, string ownerModule, string panelId, bool multiProcSupported,
                         string hmiAssemblyName, string hmiFullNameType, string presenterAssemblyName, string presenterFullNameType,
                         bool dialogBox, string configuration, PanelData originalPanelUseToClone,
                         IGUIEventManager uiManager, Size controlSize, string helpContext)
        {
            kernel = theKernel;
            ownerUIModule = ownerModule;
            id = panelId;
            isMultiProcSupporterd = multiProcSupported;
            hmiAssembly = hmiAssemblyName;
            hmiFullType = hmiFullNameType;
            presenterAssembly = presenterAssemblyName;
            presenterFullType = presenterFullNameType;
            this.presenterFullNameType = presenterFullNameType;
            configurationData = configuration;
            usersList = new List<string>();
            IsDialogBox = dialogBox;
            originalPanel = originalPanelUseToClone;
            IsLinked = false;
            linker = null;
            guiManager = uiManager;
            functionnalPropertiesList = new Dictionary<string, List<FunctionalProperty>>();
            IsEnabled = true;
            this.controlSize = controlSize;
            this.helpContext = helpContext;
            AllowModification = true;
        }

        /// <summary>
        /// Keeps the users list and the Presenter reference. A second call finds linker null and
        /// removes handlers that are no longer attached, which C# events ignore.
        /// </summary>
        public void Release()
        {
            if (linker != null)
            {
                linker.Unload();
                linker = null;
            }
            userData = null;
            functionnalPropertiesList.Clear();

            if (presenter != null && guiManager != null)
            {
                presenter.BusinessEventOccured -= guiManager.OnBusinessEventOccured;
                presenter.SynchroBusinessEventOccured -= guiManager.OnBusinessEventOccured;
            }
        }

        public int UsersListCount
        {
            get { return usersList.Count; }
        }

        /// <summary>
        /// AddUser("ModA", "P1") stores "ModA|P1". Adding it twice gives UsersListCount 2, and one
        /// RemoveUser call removes only the first match, leaving 1.
        /// </summary>
        public void AddUser(string uiOwner, string panelId)
        {
            usersList.Add(uiOwner + "|" + panelId);
        }

        public bool RemoveUser(string uiOwner, string panelId)
        {
            return (usersList.Remove(uiOwner + "|" + panelId));
        }

        public bool InstanceIsUsed
        {
            set { isInstanceUsed = value; }
            get { return isInstanceUsed; }
        }

        /// <summary>
        /// Returns the panel's own dictionary, so changes made by the caller change this panel's
        /// stored properties.
        /// </summary>
        public Dictionary<string, List<FunctionalProperty>> GetFunctionnalProperties()
        {
            return functionnalPropertiesList;
        }

        public bool MultiProcSupported { get { return isMultiProcSupporterd; } }
        public string OwnerUIModule { get { return ownerUIModule; } }
        public string Id { get { return id; } }
        public string Assembly { get { return hmiAssembly; } }
        public string FullTypeName { get { return hmiFullType; } }
        public string PresenterAssembly { get { return presenterAssembly; } }
        public string PresenterFullTypeName { get { return presenterFullNameType; } }
        public string Configuration { get { return configurationData; } }
        public IBusinessPresenter Presenter { get { return presenter; } set { presenter = value; } }
        public PanelData OriginalPanel { get { return originalPanel; } }
        public bool IsDialogBox { get; private set; }
        public bool IsLinked { get; set; }
        public object[] UserData { get { return userData; } set { userData = value; } }
        public bool IsEnabled { get; set; }
        public Size ControlSize { get { return controlSize; } }
        public string HelpContext { get { return helpContext; } }
        public bool Visible { get; set; }
        public bool CanBeClosed { get; set; }
        public bool DisplayWarningBeforeClosing { get; set; }
        public bool AllowModification { get; set; }

        /// <summary>
        /// The linker is created with this panel as its owner, so its change notifications come
        /// back through NotificationLinkedDataHasChanged.
        /// </summary>
        public void CreateWidgetPropertyLink(string widgetProperty, string attributePath)
        {
            if (linker == null)
            {
                linker = new Linker.Linker(this, kernel);
            }

            linker.RegisterLink(widgetProperty, attributePath);
        }

        public void WidgetPropertyChanged(string propertyName, object propertyValue)
        {
            // Does nothing when no link has been created. A failure is rethrown as a new exception
            // that carries only the original message text.
            try
            {
                if (linker != null)
                {
                    linker.ChangeModelData(propertyName, propertyValue);
                }
            }
            catch (System.Exception ex)
            {
                // For property "Text" and message "boom", this gives "...widgetProperty Text =>
                // boom".
                throw new System.Exception("Error while affectation of the property :  widgetProperty %1 => %2".Replace("%1", propertyName).Replace("%2", ex.Message));
            }
        }

        #region ILinkerOwner Membres

        /// <summary>
        /// Ignores ids that are not strings. The value is set on the presenter before the presenter
        /// is notified. A null presenter fails here and is wrapped like any other error.
        /// </summary>
        public void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            if (objectId is string)
            {
                string propertyName = objectId as string;
                try
                {
                    presenter.SetPropertyValue(Id, propertyName, newValue);
                    presenter.NotificationLinkedDataHasChanged(propertyName, newValue);
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception("Error while affectation of the property :  widgetProperty %1 => %2".Replace("%1", propertyName).Replace("%2", ex.Message));
                }
            }
        }

        #endregion

        public void StoreFunctionnalProperty(FunctionalProperty functionalProperty)
        {
            // "UNREGISTER_CLIENT#Grid" becomes "REGISTER_CLIENT#Grid" and deletes the stored
            // registrations under that name. The unregister property itself is not stored, though
            // its Name is changed on the caller's object.
            if (functionalProperty.Name.Contains("UNREGISTER_CLIENT#"))
            {
                string newPropertyName = functionalProperty.Name.Replace("UNREGISTER_CLIENT", "REGISTER_CLIENT");
                functionalProperty.Name = newPropertyName;

                if (functionnalPropertiesList.ContainsKey(newPropertyName))
                {
                    functionnalPropertiesList.Remove(newPropertyName);
                }
            }
            else
            {
                // HideColumn drops any stored ShowColumn and SetColumnHeader lists and is itself
                // never stored.
                if ("HideColumn".Equals(functionalProperty.Name))
                {
                    if (functionnalPropertiesList.ContainsKey("ShowColumn"))
                    {
                        functionnalPropertiesList.Remove("ShowColumn");
                    }
                    if (functionnalPropertiesList.ContainsKey("SetColumnHeader"))
                    {
                        functionnalPropertiesList.Remove("SetColumnHeader");
                    }
                    return;
                }

                // Any other name is appended to its list, and the list is created on first use.
                if (!functionnalPropertiesList.ContainsKey(functionalProperty.Name))
                {
                    functionnalPropertiesList.Add(functionalProperty.Name, new List<FunctionalProperty>());
                }
                (functionnalPropertiesList[functionalProperty.Name] as List<FunctionalProperty>).Add(functionalProperty);
            }

        }

        /// <summary>
        /// Applies properties in list order; each one is silently skipped while no presenter is
        /// set.
        /// </summary>
        public void SetFunctionnalProperty(List<FunctionalProperty> propertyList)
        {
            foreach (FunctionalProperty pr in propertyList)
            {
                SetFunctionnalProperty(pr);
            }
        }

        /// <summary>
        /// When no presenter is set, the property is neither applied nor kept for later.
        /// </summary>
        public void SetFunctionnalProperty(FunctionalProperty property)
        {
            if (presenter != null)
            {
                ApplyProperty(property.Name, property.Value);
            }
        }

        private void ApplyProperty(string propertyName, object propertyValue)
        {
            presenter.ApplyProperty(Id, propertyName, propertyValue);
        }

        /// <summary>
        /// Needs both presenter and guiManager to be non-null. Both events go to the same handler.
        /// Calling this twice subscribes twice, while Release removes only one of each.
        /// </summary>
        public void SubscribePresenter()
        {
            presenter.BusinessEventOccured += guiManager.OnBusinessEventOccured;
            presenter.SynchroBusinessEventOccured += guiManager.OnBusinessEventOccured;
        }
    }
}
