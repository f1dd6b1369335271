/*
 * Shows a tab control whose pages are described per owner. Each owner registers attribute
 * providers, which are parameter manager ports keyed by PMId. It then adds tab descriptions,
 * either as an XML list checked against a schema or one at a time through services or GUI
 * properties. Each description becomes a TabDescriptor holding a TabPageEx, a title attribute, an
 * optional bitmap attribute and a ReferencedPanelContainer, and the title and image follow
 * attribute changes. Pages enter the control only once it is ready (handle created plus a first
 * Layout or Invalidated, or BuildLayout), and a page's panel is filled lazily on its first
 * selection. The kernel must be known before lists, settings or images load, and most entry points
 * re-marshal to the UI thread through Invoke or BeginInvoke.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using PropertyModel = GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.FunctionalPanel;
using GUIManager.Architecture;
using Newtonsoft.Json;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Tools.Xml;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.TabsPanel
{
    /// <summary>
    /// Acts as the owner of the services it registers with the kernel's services manager. Each
    /// nested service receives this panel and forwards to one public method, and
    /// UnregisterServices, called from DestroyLayout, removes them all again.
    /// </summary>
    public class TabsPanel : FunctionalPanel, IServiceOwner
    {
        #region Fields

        /// <summary>
        /// These are the only two property names IsPropertySupported reports. ApplyProperty unpacks
        /// each one's object[] value into several SetPropertyValue calls on the owner-level GUI
        /// property ids below.
        /// </summary>
        private const string _REGISTER_CLIENT   = "REGISTER_CLIENT";
        private const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";

        /// <summary>
        /// Relative schema path, resolved through the kernel data path in AddTabPagesFromBuffer;
        /// every XML buffer is read with validation against this schema.
        /// </summary>
        private const string _TabPagelistSchemaPath                  = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\TabsPanel\DD.DeviceView.TabsPanel.TabPageDescriptionListSchema.xsd";
        /// <summary>
        /// Attribute on the root list node naming the page to activate after BuildLayout. Only the
        /// first buffer ever read decides it, because later buffers find defaultActivatedTabPageId
        /// already non-null.
        /// </summary>
        private const string _DefaultActivatedTabPageXmlAttributeName = "defaultActivatedTabPageIdReference";
        private const string _TabPageDescritionListXmlNodeName       = "TabPageDescriptionList";
        /// <summary>
        /// Element and attribute names read for each tab description. Missing optional attributes
        /// fall back to defaults in AddTabPagesFromBuffer: tabOrder -1, visible true, closable
        /// false, selectable true.
        /// </summary>
        private const string _TabPageDescritionXmlNodeName           = "TabPageDescription";
        private const string _TabPageIdXmlAttributeName              = "tabPageId";
        private const string _TitleAttributeFullPathXmlAttributeName = "titleAttributeFullPath";
        private const string _BitmapAttributeFullPathAttributeName   = "bitmapAttributeFullPath";
        private const string _PanelIdXmlAttributeName                = "panelId";
        private const string _TabOrdreXmlAttributeName               = "tabOrder";
        private const string _ClosableTabXmlAttributeName            = "closable";
        private const string _SelectableTabXmlAttributeName          = "selectable";
        private const string _VisibleXmlAttributeName                = "visible";
        private const string _HelpContextXmlAttributeName            = "helpContext";

        /// <summary>
        /// GUI property ids handled by SetPropertyValue. The owner id property must come first,
        /// because the add and remove provider cases and the add-list case all act on the stored
        /// guiPropertyOwnerId.
        /// </summary>
        public const string _PropertyOwnerIdGuiPropertyId        = "PROPERTY_OWNER_ID";
        public const string _AddAttributeProviderGuiPropertyId   = "ATTRIBUTE_PROVIDER_TO_ADD";
        public const string _RemoveAttributeProviderGuiPropertyId= "ATTRIBUTE_PROVIDER_TO_REMOVE";
        public const string _RemoveAttributeProviderOwnerGuiPropertyId = "OWNER_ID_ATTRIBUTE_PROVIDERS_TO_REMOVE";
        public const string _AddTabPageListGuiPropertyId         = "TAB_PAGE_LIST_BUFFER_TO_ADD";
        public const string _RemoveOwnerIdGuiPropertyId          = "OWNER_ID_TAB_PAGES_TO_REMOVE";
        public const string _KernelGuiPropertyId                 = "KERNEL";

        /// <summary>
        /// Paths into the Environment model, resolved once the kernel is known. The active tab
        /// attribute receives the id of each selected page. Pages whose titles are in the closed
        /// list are removed during the first bulk insertion.
        /// </summary>
        private const string _ACTIVE_TAB_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
        private const string CLOSED_TAB_PAGE_LIST = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ClosedTabPages";
        private const string _ENVIRONMENT_MODELID = "Environment";
        /// <summary>
        /// Stays null when no parameters manager exposes the Environment model;
        /// SelectTabPageInTabControl then skips writing the active tab.
        /// </summary>
        private IAttribute _activeTabAttribute;
        private ListOfStringsAttribute _closedTabPageList;

        private IServicesManager servicesManager;

        /// <summary>
        /// Maps owner id to (PMId to provider). GetAttribute uses the first node of a full path as
        /// the PMId within the owner's map and passes the rest of the path to that provider, so a
        /// title path only resolves if its provider was registered for the same owner.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, IParametersManagerPort>> attributeProviders = new Dictionary<string, Dictionary<string, IParametersManagerPort>>();
        /// <summary>
        /// Owners in the order of their first added page. This order, with each owner's descriptor
        /// order, gives the left-to-right position counted by ComputeTabPageTabControlIndex and the
        /// fallback page of ActivateTabPageFirstPage.
        /// </summary>
        private readonly List<TabPageOwnerData> tabPageOwnersData = new List<TabPageOwnerData>();
        /// <summary>
        /// Owner id last set through PROPERTY_OWNER_ID; REGISTER_CLIENT sets it before attaching
        /// providers and tab lists, so those attach to this owner.
        /// </summary>
        private string guiPropertyOwnerId;
        /// <summary>
        /// Follows the HandleCreated and HandleDestroyed events of the tab control.
        /// </summary>
        private bool tabControlHasHandle;
        /// <summary>
        /// Flips to true once and gates AddTabPageToTabControl. Before that, visible descriptors
        /// are only flagged IsUsed and are inserted together by AddTabPagesToTabControl.
        /// </summary>
        private bool tabControlIsReady;
        /// <summary>
        /// Default page from the first XML buffer. Null means no buffer was read yet; empty means
        /// the first buffer named none, and BuildLayout then activates the first page.
        /// </summary>
        private string defaultActivatedTabPageOwnerId;
        private string defaultActivatedTabPageId;

        private readonly TabPageOwnerDataFinder tabPageOwnerDataFinder;
        private readonly TabDescriptorFinder tabDescriptorFinder;
        private readonly ImageList tabBitmaps = new ImageList();
        private readonly TabDescriptorTools tabDescriptorTools = new TabDescriptorTools();
        /// <summary>
        /// True only while UNREGISTER_CLIENT runs, so selection changes caused by removing pages do
        /// not call SelectTabPageInTabControl.
        /// </summary>
        private bool removingInProgress;
        /// <summary>
        /// Lower bound in pixels for the fixed header width; UpdateTabItemSize only sets a new
        /// width when some tab needs more than this.
        /// </summary>
        private int minimalWidthItem = 150;
        /// <summary>
        /// Enabled state per tab page id, kept across removal and re-adding of a page. Because the
        /// key is the page id alone, the same id under two owners would share one entry.
        /// </summary>
        private Dictionary<string, bool> tabsEnabledList = new Dictionary<string, bool>();
        /// <summary>
        /// Every owner id set through PROPERTY_OWNER_ID; entries are only added, and Unload removes
        /// the pages and providers of each.
        /// </summary>
        private List<string> ownerIdList = new List<string>();
        /// <summary>
        /// Cursor position in this panel's client coordinates. It hides the static
        /// Control.MousePosition, which gives screen coordinates.
        /// </summary>
        public Point MousePosition
        {
            get
            {
                return PointToClient(Cursor.Position);
            }
        }
        /// <summary>
        /// Loaded lazily from tabsettings.json. It is handed to each new TabDescriptor, which reads
        /// page colour and padding from it, so it must be non-null before AddTabPage;
        /// REGISTER_CLIENT loads it before adding a list.
        /// </summary>
        private TabSettings tabSettings;

        /// <summary>
        /// One service object per operation. Each is registered once the kernel is known and
        /// forwards its argument array to the matching public method, on the UI thread.
        /// </summary>
        private readonly AddAttributeProviderService                addAttributeProviderService;
        private readonly RemoveAttributeProviderService             removeAttributeProviderService;
        private readonly RemoveOwnerAttributeProvidersService       removeOwnerAttributeProvidersService;
        private readonly AddTabPagesFromBufferService               addTabPagesFromBufferService;
        private readonly AddTabPageService                          addTabPageService;
        private readonly RemoveTabPageService                       removeTabPageService;
        private readonly RemoveTabPagesOwnerService                 removeTabPageOwnerService;
        private readonly ActivateTabPageService                     activateTabPageService;
        private readonly ShowTabPageService                         showTabPageService;
        private readonly ChangeVisibilityOfTabService              changeVisibilityOfTabPageService;
        private readonly EnableTabPageService                       enableTabPageService;

        private const string _FunctionNameAddAttributeProvider                  = "AddAttributeProvider";
        private const string _FunctionNameRemoveAttributeProvider               = "RemoveAttributeProvider";
        private const string _FunctionNameRemoveAttributeProviderOwner          = "RemoveAttributeProviderOwner";
        private const string _FunctionNameAddTabPage                            = "AddTabPage";
        private const string _FunctionNameRemoveTabPage                         = "RemoveTabPage";
        private const string _FunctionNameRemoveTabPageOwner                    = "RemoveTabPageOwner";
        private const string _FunctionNameActivateTabPage                       = "ActivateTabPage";
        private const string _FunctionNameShowTabPage                           = "ShowTabPage";
        private const string _FunctionNameEnableTabPage                         = "EnableTabPage";
        private const string _FunctionNameSetPropertyValue                      = "SetPropertyValue";
        private const string _FunctionNameGetAttribute                          = "GetAttribute";
        private const string _FunctionNameAddTabFromBuffer                      = "AddTabFromBuffer";

        private const string _ParameterNameAttributeProvider                    = "attributeProvider";
        private const string _ParameterNameMyOwnerId                            = "myOwnerId";
        private const string _ParameterNameMyTabPageId                          = "myTabPageId";
        private const string _ParameterNameXmlBuffer                            = "xmlBuffer";
        private const string _ParameterNameMyTitleAttributeFullPath             = "myTitleAttributeFullPath";
        private const string _ParameterNameMyPanelId                            = "myPanelId";

        private const string _ErrorMsgParameterCanNotBeNullOrEmpty              = "{0}-{1} : parameter \"{2}\" can not be null or empty.";
        private const string _ErrorMsgParameterCanNotBeNull                     = "{0}-{1} : parameter \"{2}\" can not be null.";
        private const string _ErrorMsgParameterCanNotRetrievePanel              = "{0}-{1} : can not retrieve the panel \"{2}\".";
        private const string _ErrorMsgTabPageAlreadyAdded                       = "{0}-{1} : the tab page \"{2}\" has already been added.";
        private const string _ErrorMsgTabPageAlreadyAddedWithOwner              = "{0}-{1} : the tab page \"{2}\" has already been added with owner \"{3}\".";
        private const string _ErrorMsgCanNotFindOwner                           = "{0}-{1} : can not find the owner : \"{2}\".";
        private const string _ErrorMsgOwnerHasNotTheTabPage                     = "{0}-{1} : the owner \"{2}\" has not a tab page of id \"{3}\".";
        private const string _ErrorMsgCanNotFindTabPageOfOwner                  = "{0}-{1} : can not find the tab page \"{2}\" of owner \"{3}\".";
        private const string _ErrorMsgCanNotActivateHiddenTabPageOfOwner        = "{0}-{1} : can not activate the hidden tab page \"{2}\" of owner \"{3}\".";
        private const string _ErrorMsgPropertyHasBadType                        = "{0}-{1} : the given property value for \"{2}\" has the bad type \"{3}\" : type \"{4}\" is expected.";
        private const string _ErrorMsgCanNotFindAttributeProvider               = "{0}-{1} : can not find the attribute provider \"{2}\" with owner \"{3}\".";
        private const string _ErrorMsgCanNotFindAttribute                       = "{0}-{1} : can not find the attribute \"{2}\".";
        /// <summary>
        /// Used for the validation message in AddTabPagesFromBuffer, filled with the type name, the
        /// function name and the whole buffer.
        /// </summary>
        private const string _ErrorMsgNotAValidTabPageList                      = "{0}-{1} : not a valid tab page list : \"{2}\".";

        private const string _ErrorMsgGuiPropertyOwnerIsNull                    = "{0}-{1} : no owner id is set for the property \"{2}\".";

        /// <summary>
        /// Delegates cached so calls marshalled through Invoke and BeginInvoke reuse one instance
        /// per method.
        /// </summary>
        private ActivateTabPageDelegate activateTabPageDelegate;
        private AddTabPageToTabControlDelegate addTabPageToTabControlDelegate;
        private EnableTabPageDelegate enableTabPageDelegate;
        private RemoveTabPageDelegate removeTabPageDelegate;
        /// <summary>
        /// Makes the kernel-dependent setup in SetKernel run only on its first call.
        /// </summary>
        private bool kernelSet;

        private IContainer components;
        /// <summary>
        /// The single child control. Pages, fixed-size headers, tab info records and the
        /// closed-page menu live in this custom control.
        /// </summary>
        private CustomTabControl tabControl;

        #endregion

        #region Constructors

        /// <summary>
        /// Wires the tab control events that drive readiness and selection. It narrows the fixed
        /// header width to minimalWidthItem (150 px, replacing the 185 from InitializeComponent
        /// while keeping its height of 35) and shares one ImageList between the control and the
        /// image tools. It then creates the services, which are registered only once the kernel
        /// arrives.
        /// </summary>
        public TabsPanel()
        {
            InitializeComponent();

            tabControl.HandleCreated        += TabControlHandleCreated;
            tabControl.HandleDestroyed      += TabControlHandleDestroyed;
            tabControl.Invalidated          += TabControlInvalidated;
            tabControl.Layout               += TabControlLayout;
            tabControl.SelectedIndexChanged += SelectedIndexChanged;

            tabControl.SizeMode = TabSizeMode.Fixed;
            tabControl.ItemSize = new Size(minimalWidthItem, tabControl.ItemSize.Height);

            activateTabPageDelegate     = ActivateTabPage;
            addTabPageToTabControlDelegate = AddTabPageToTabControl;
            removeTabPageDelegate = RemoveTabPage;
            enableTabPageDelegate = EnableTabPage;

            tabControl.ImageList = tabBitmaps;
            tabDescriptorTools.MyImageList = tabBitmaps;

            // The finder keeps a reference to this same list, so owners added later are visible to
            // it.
            tabPageOwnerDataFinder = new TabPageOwnerDataFinder(tabPageOwnersData);
            tabDescriptorFinder = new TabDescriptorFinder();

            addAttributeProviderService             = new AddAttributeProviderService(this);
            removeAttributeProviderService          = new RemoveAttributeProviderService(this);
            removeOwnerAttributeProvidersService    = new RemoveOwnerAttributeProvidersService(this);
            addTabPagesFromBufferService            = new AddTabPagesFromBufferService(this);
            addTabPageService                       = new AddTabPageService(this);
            removeTabPageService                    = new RemoveTabPageService(this);
            removeTabPageOwnerService               = new RemoveTabPagesOwnerService(this);
            activateTabPageService                  = new ActivateTabPageService(this);
            showTabPageService                      = new ShowTabPageService(this);
            changeVisibilityOfTabPageService        = new ChangeVisibilityOfTabService(this);
            enableTabPageService = new EnableTabPageService(this);
        }

        /// <summary>
        /// Detaches the tab control events and clears the owner, provider and image collections
        /// when the panel is finalized.
        /// </summary>
        ~TabsPanel()
        {
            tabControl.Invalidated          -= TabControlInvalidated;
            tabControl.Layout               -= TabControlLayout;
            tabControl.HandleCreated        -= TabControlHandleCreated;
            tabControl.HandleDestroyed      -= TabControlHandleDestroyed;

            // Remove strong reference between a this with an event to allow GC
            activateTabPageDelegate     = null;
            addTabPageToTabControlDelegate = null;

            tabPageOwnersData.Clear();
            attributeProviders.Clear();
            tabBitmaps.Images.Clear();
        }

        #endregion

        #region Public methods

        #region Attribute provider

        /// <summary>
        /// Creates the owner's map on first use. A second provider with a PMId already present for
        /// that owner is ignored, so the first registration wins. A null owner id makes the
        /// dictionary throw.
        /// </summary>
        public void AddAttributeProvider(string myOwnerId, IParametersManagerPort attributeProvider)
        {
            if (!attributeProviders.ContainsKey(myOwnerId))
                attributeProviders.Add(myOwnerId, new Dictionary<string, IParametersManagerPort>());

            var attributeProvidersOfOwner = attributeProviders[myOwnerId];
            if (!attributeProvidersOfOwner.ContainsKey(attributeProvider.PMId))
                attributeProvidersOfOwner.Add(attributeProvider.PMId, attributeProvider);
        }

        /// <summary>
        /// Removes by PMId only, so the instance passed need not be the stored one; unknown owners
        /// or ids are ignored.
        /// </summary>
        public void RemoveAttributeProvider(string myOwnerId, IParametersManagerPort attributeProvider)
        {
            if (attributeProviders.ContainsKey(myOwnerId))
            {
                var attributeProvidersOfOwner = attributeProviders[myOwnerId];
                if (attributeProvidersOfOwner.ContainsKey(attributeProvider.PMId))
                    attributeProvidersOfOwner.Remove(attributeProvider.PMId);
            }
        }

        /// <summary>
        /// Drops the owner's whole provider map. Attributes already handed to tab descriptors stay
        /// referenced by them.
        /// </summary>
        public void RemoveAttributeProviderOwner(string myOwnerId)
        {
            if (attributeProviders.ContainsKey(myOwnerId))
                attributeProviders.Remove(myOwnerId);
        }

        /// <summary>
        /// Returns null when the owner or the provider named by the first path node is not
        /// registered; otherwise it returns whatever that provider gives for the remaining path.
        /// </summary>
        public IAttribute GetAttribute(string myOwnerId, string attributeFullPath)
        {
            IAttribute attribute = null;
            var providerId = ElementPath._GetFirstNode(attributeFullPath);
            if (attributeProviders.ContainsKey(myOwnerId))
            {
                var attributeProvidersOfOwner = attributeProviders[myOwnerId];
                if (attributeProvidersOfOwner.ContainsKey(providerId))
                {
                    var attributeProvider = attributeProvidersOfOwner[providerId];
                    var attributePath = ElementPath._RemoveFirstNode(attributeFullPath);
                    attribute = attributeProvider.GetAttribute(attributePath);
                }
            }
            return attribute;
        }

        #endregion

        /// <summary>
        /// Parses a TabPageDescriptionList buffer for one owner and adds one page per
        /// TabPageDescription element, in document order. It needs the kernel for the schema path,
        /// and the owner's providers must already be registered, since titles are resolved through
        /// GetAttribute. Each entry is also handed to the tab control as its title plus a
        /// positional object list.
        /// </summary>
        public void AddTabPagesFromBuffer(string myOwnerId, string xmlBuffer)
        {
            var schemaLocationList = new[]
                                         {
                                             kernel.GetFullAbsoluteDataPath(null, _TabPagelistSchemaPath)
                                         };

            // The message carries the whole buffer, so a validation failure reports what was
            // rejected; how a failure surfaces depends on ValidationEventHandlerState.
            var validationEventHandlerState = new ValidationEventHandlerState();
            validationEventHandlerState.UserMessage = string.Format(CultureInfo.InvariantCulture,
                                                                    _ErrorMsgNotAValidTabPageList,
                                                                    GetType().FullName,
                                                                    _FunctionNameAddTabFromBuffer,
                                                                    xmlBuffer);

            var xmlReader = Reading.CreateXmlReader(xmlBuffer, true, true,
                                                    validationEventHandlerState.ValidationEventHandler,
                                                    schemaLocationList);
            // Layout is suspended across all additions and resumed once after the loop.
            tabControl.SuspendLayout();

            // On se positionne sur le noeud racine du contenu.
            xmlReader.ReadToFollowing(_TabPageDescritionListXmlNodeName);

            // Only the first buffer read sets the default page; afterwards the field is a value or
            // empty, never null, so later buffers' attribute is not read.
            if (defaultActivatedTabPageId == null)
            {
                defaultActivatedTabPageId = xmlReader[_DefaultActivatedTabPageXmlAttributeName];
                if (!string.IsNullOrEmpty(defaultActivatedTabPageId))
                {
                    defaultActivatedTabPageOwnerId = myOwnerId;
                }
                else
                {
                    // Empty rather than null records that a buffer was read without naming a
                    // default.
                    defaultActivatedTabPageId = string.Empty;
                }
            }

            // On tente de se positionner sur les noeuds représentant un desriptif de tabulation
            bool foundContentNode = xmlReader.ReadToFollowing(_TabPageDescritionXmlNodeName);

            // Pour chaque noeud d'onglet on extrait les informations du texte, de l'image, du panel ...
            while (foundContentNode)
            {
                var tabPageId  = xmlReader[_TabPageIdXmlAttributeName];
                var titleAttributeFullPath = xmlReader[_TitleAttributeFullPathXmlAttributeName];
                var bitmapAttributeFullPath = xmlReader[_BitmapAttributeFullPathAttributeName];
               
                var panelId = xmlReader[_PanelIdXmlAttributeName];
                var strTabOrder = xmlReader[_TabOrdreXmlAttributeName];

                // Default value
                int tabOrder;
                // A missing or non-numeric tabOrder becomes -1, meaning append. For example, "2"
                // asks for position 2 and "abc" falls back to -1.
                if(!Int32.TryParse(strTabOrder, out tabOrder))
                {
                    tabOrder = -1;
                }

                string strVisible = xmlReader[_VisibleXmlAttributeName];
                // Default value
                bool visble = true;
                // A missing attribute keeps the default true. bool.TryParse accepts only true or
                // false in any case, and on failure it writes false, so an unparsable value such
                // as "yes" hides the page.
                if(strVisible != null)
                {
                    bool.TryParse(strVisible, out visble);
                }
                var helpContext = xmlReader[_HelpContextXmlAttributeName];
                var strClosable = xmlReader[_ClosableTabXmlAttributeName];
                // Defaults to false when absent. Closable is only recorded in the tab control's
                // info list below; it is not passed to AddTabPage.
                bool closable = false;
                if (strClosable != null)
                {
                    bool.TryParse(strClosable, out closable);
                }

                var strSelectable = xmlReader[_SelectableTabXmlAttributeName];
                // Defaults to true when absent; an unparsable value becomes false for the same
                // TryParse reason as visible.
                bool selectable = true;
                if (strSelectable != null)
                {
                    bool.TryParse(strSelectable, out selectable);
                }

                // AddTabPage returns without adding when this page id already exists under any
                // owner; the tab control info below is still recorded in that case.
                AddTabPage(myOwnerId, tabPageId, titleAttributeFullPath, bitmapAttributeFullPath, panelId, tabOrder, visble,selectable, helpContext);

                // Positional list handed to the tab control with the title: owner, id, title path,
                // bitmap path, panel id, the raw tabOrder text rather than the parsed number,
                // visible, help context and closable.
                var tabObject = new List<object>();
                tabObject.Add(myOwnerId);
                tabObject.Add(tabPageId);
                tabObject.Add(titleAttributeFullPath);
                tabObject.Add(bitmapAttributeFullPath);
                tabObject.Add(panelId);
                tabObject.Add(strTabOrder);
                tabObject.Add(visble);
                tabObject.Add(helpContext);
                tabObject.Add(closable);

                // The title is looked up again here for its text, and AsString is called on the
                // result, so the title path must resolve through the owner's providers.
                var titleAttribute = GetAttribute(myOwnerId, titleAttributeFullPath);
                tabControl.AddTabPageInfo(titleAttribute.AsString(), tabObject);

                foundContentNode = xmlReader.ReadToFollowing(_TabPageDescritionXmlNodeName);
            }

            tabControl.ResumeLayout();
        }

        /// <summary>
        /// Builds the descriptor for one page and, when visible, puts it in the tab control. Page
        /// ids are unique across all owners: a second page with an id any owner already uses is
        /// dropped silently. The owner record is created on first use. Title and bitmap attributes
        /// are resolved now, while the panel is only referenced by id and filled on first
        /// selection.
        /// </summary>
        public void AddTabPage(string myOwnerId, string myTabPageId, string myTitleAttributeFullPath, string myBitmapAttributeFullPath, string myPanelId, int tabOrder, bool visible, bool selectable, string helpContext)
        {
            // Un desriptif d'onglet utilisant le même 'id' page a déjà été ajouté on quitte.
            if (CheckTabPageAlreadyAdded(myTabPageId) != null)
                return;

            // The container records the owner name and panel id; its content is fetched later by
            // GetReferencedPanel in SelectTabPageInTabControl.
            var containerPanel = new ReferencedPanelContainer();
            containerPanel.UIOwnerName = myOwnerId;
            containerPanel.PSReferencedPanelId.identifierPanel = myPanelId;

            // On recherche un owner de même id, s'il n'est pas trouvé on le crée.
            var tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData == null)
            {
                tabPageOwnerData = new TabPageOwnerData(myOwnerId);
                tabPageOwnersData.Add(tabPageOwnerData);
            }

            // On vérifie que l'on a pas encore un desriptif d'onglet avec le même id de page (toujours pour un même owner)
            if (tabDescriptorFinder.FindTabIndex(tabPageOwnerData.TabDescriptors, myTabPageId) != -1)
                return;

            // Recherch des IAttributes
            var titleAttribute = GetAttribute(myOwnerId, myTitleAttributeFullPath);

            // A null or empty bitmap path leaves the page without an image attribute.
            IAttribute bitmapAttribute = null;
            if (!string.IsNullOrEmpty(myBitmapAttributeFullPath))
                bitmapAttribute = GetAttribute(myOwnerId, myBitmapAttributeFullPath);

            // The descriptor subscribes to its own attribute events. A hidden page is stored with
            // IsUsed false until ShowTabPage or ChangeVisibilityOfTabPage adds it.
            var tabDescriptor = new TabDescriptor(tabPageOwnerData, myTabPageId, titleAttribute, bitmapAttribute, containerPanel, tabDescriptorTools, tabOrder,visible,selectable,helpContext, tabSettings);
            tabPageOwnerData.TabDescriptors.Add(tabDescriptor);

            // On ajoute au tabControl
            if(visible)
                AddTabPageToTabControl(tabDescriptor);
        }
        /// <summary>
        /// Public delegate used to re-enter RemoveTabPage on the UI thread.
        /// </summary>
        public delegate void RemoveTabPageDelegate(string myOwnerId, string myTabPageId);
        /// <summary>
        /// Off the UI thread it runs through Invoke, which waits, so the page is gone when the call
        /// returns, unlike the BeginInvoke-based methods. The page leaves the control, its panel is
        /// released and its descriptor is dropped from the owner. Unknown owners or ids are
        /// ignored, and the owner record stays even after its last page.
        /// </summary>
        public void RemoveTabPage(string myOwnerId, string myTabPageId)
        {
            if (InvokeRequired)
            {
                Invoke(removeTabPageDelegate, myOwnerId, myTabPageId); 
                return;
            }
            // On récupère le propriétaire
            var tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData != null)
            {
                // On récupère le descriptif correspondant au tabPageId
                var index = tabDescriptorFinder.FindTabIndex(tabPageOwnerData.TabDescriptors, myTabPageId);
                if (index != -1)
                {
                    var tabDescriptor = tabPageOwnerData.TabDescriptors[index];

                    // On supprime de la tabControl le desriptif
                    RemoveTabPageFromTabControl(tabDescriptor);

                    // On supprime le descriptif de la liste
                    tabPageOwnerData.TabDescriptors.Remove(tabDescriptor);
                }
            }
        }

        /// <summary>
        /// Removes every page of the owner, then the owner record, under one layout suspension. It
        /// walks backward because each RemoveTabPage shrinks the same list; walking forward would
        /// skip every other page.
        /// </summary>
        public void RemoveTabPageOwner(string myOwnerId)
        {
            // On récupère le propriétaire
            var tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData != null)
            {
                // On supprime les onglets descriptifs du owner
                tabControl.SuspendLayout();

                for (int i = tabPageOwnerData.TabDescriptors.Count - 1; i >= 0; i--)
                    RemoveTabPage(myOwnerId, tabPageOwnerData.TabDescriptors[i].MyId);
                
                // On supprime le owner de la liste
                tabPageOwnersData.Remove(tabPageOwnerData);

                tabControl.ResumeLayout();
            }
        }

        // Make call asynchronous in order to be sure that, RemoveTabPageOwner is always called before AddTabPage  
        private delegate void ActivateTabPageDelegate(string myOwnerId, string myTabPageId);
        /// <summary>
        /// Off the UI thread the call is queued with BeginInvoke and returns at once, so it runs
        /// after work already queued. A known page is selected only if it is in the control
        /// (IsUsed). An unknown owner or page id falls back to the first page of the first owner.
        /// </summary>
        public void ActivateTabPage(string myOwnerId, string myTabPageId)
        {
            if (InvokeRequired)
            {
                BeginInvoke(activateTabPageDelegate, myOwnerId, myTabPageId);
                return;
            }

            var tabDescriptor = GetTabDescriptor(myOwnerId, myTabPageId);
            if (tabDescriptor != null)
            {
                if (tabDescriptor.IsUsed)
                {
                    SelectTabPageInTabControl(tabDescriptor);
                }
            }
            else
            {
                // Cas ou l'on affiecte un "_DefaultActivatedTabPageXmlAttributeName" non valide 
                ActivateTabPageFirstPage();
            }
        }

        /// <summary>
        /// Targets the first descriptor of the first registered owner, whether shown or not; if
        /// that page is not in the control nothing is selected. With no owners, or a first owner
        /// without pages, it does nothing.
        /// </summary>
        public void ActivateTabPageFirstPage()
        {
            if (tabPageOwnersData.Count > 0)
                if (tabPageOwnersData[0].TabDescriptors.Count > 0)
                    ActivateTabPage(tabPageOwnersData[0].Id, tabPageOwnersData[0].TabDescriptors[0].MyId);
        }

        /// <summary>
        /// Adds or removes the page without touching its Visbile flag. Hiding goes through
        /// RemoveTabPageFromTabControl, which also releases the referenced panel and saves the
        /// enabled state.
        /// </summary>
        public void ShowTabPage(string myOwnerId, string myTabPageId, bool show)
        {
            var tabDescriptor = GetTabDescriptor(myOwnerId, myTabPageId);
            if (tabDescriptor != null)
            {
                if (show)
                {
                    if (!tabDescriptor.IsUsed)
                        AddTabPageToTabControl(tabDescriptor);
                }
                else
                {
                    if (tabDescriptor.IsUsed)
                        RemoveTabPageFromTabControl(tabDescriptor);
                }
            }
        }

        /// <summary>
        /// Like ShowTabPage, but it records the new Visbile flag. Hiding only takes the page out of
        /// the control: the referenced panel is kept and the enabled state is not saved.
        /// </summary>
        public void ChangeVisibilityOfTabPage(string myOwnerId, string myTabPageId, bool visible)
        {
            var tabDescriptor = GetTabDescriptor(myOwnerId, myTabPageId);
            if (tabDescriptor != null)
            {
                tabDescriptor.Visbile = visible;
                if(visible)
                {
                    if(!tabDescriptor.IsUsed)
                        AddTabPageToTabControl(tabDescriptor);
                }
                else
                {
                    if(tabDescriptor.IsUsed)
                        RemoveTabPageFromTabControlForVisibility(tabDescriptor);
                }
            }
        }

        private delegate void EnableTabPageDelegate(string myOwnerId, string myTabPageId, bool enable);
        /// <summary>
        /// Queued with BeginInvoke off the UI thread. It sets both Enabled and Selectable on a
        /// known page, and the Selectable change repaints the headers through the descriptor's
        /// handler. The state is stored by page id even for unknown pages, so a page added later
        /// with that id gets its Enabled value in AddTabPageToTabControl.
        /// </summary>
        public void EnableTabPage(string myOwnerId, string myTabPageId, bool enable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(enableTabPageDelegate, myOwnerId, myTabPageId, enable);
                return;
            }
            var tabDescriptor = GetTabDescriptor(myOwnerId, myTabPageId);
            if (tabDescriptor != null)
            {
                tabDescriptor.MyTabPage.Enabled = enable;
                tabDescriptor.MyTabPage.Selectable = enable;               
            }
            tabsEnabledList[myTabPageId] = enable;
        }

        /// <summary>
        /// Does nothing while no services manager is known.
        /// </summary>
        public void UnregisterServices()
        {
            if (servicesManager != null)
                servicesManager.UnregisterServices(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Applies the tab settings. On the first call it performs the bulk insertion of pages; on
        /// later calls it rebuilds the layout of every page's referenced panel instead. It ends by
        /// activating the default page from the first XML buffer, or the first page when none was
        /// named.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            GetAndSetTabSettings();

            if (!tabControlIsReady)
            {
                tabControlIsReady = true;
                AddTabPagesToTabControl();
            }
            else
            {
                foreach (var tabPageOwnerData in tabPageOwnersData)
                {
                    foreach (var tabDescriptor in tabPageOwnerData.TabDescriptors)
                    {
                        if (tabDescriptor.ReferencedPanelContainer != null)
                            tabDescriptor.ReferencedPanelContainer.BuildLayout("");
                    }
                }
            }

            if (!string.IsNullOrEmpty(defaultActivatedTabPageId))
                ActivateTabPage(defaultActivatedTabPageOwnerId, defaultActivatedTabPageId);
            else
                ActivateTabPageFirstPage();
        }

        /// <summary>
        /// The help id comes from the selected page's Tag, which the descriptor sets to its
        /// helpContext. The id is formatted and then looked up by the first GUIManagerBrick, and
        /// the event is cancelled only when help is actually shown.
        /// </summary>
        protected override void OnDTMHelpRequested(CancelEventArgs eventArgs)
        {
            if (tabControl.SelectedTab != null)
            {
                var helpContextId = tabControl.SelectedTab.Tag as string;
                if (!string.IsNullOrEmpty(helpContextId))
                {
                    helpContextId = GetFormattedHelpContext(helpContextId);
                    if (!string.IsNullOrEmpty(helpContextId))
                    {
                        var guiManagers = kernel.ElementsProvider.GetElements<GUIManagerBrick>();
                        if (guiManagers != null && guiManagers.Count > 0)
                        {
                            var helpData = guiManagers[0].GetHelpData(helpContextId);
                            // The help data must have at least four entries, with the third and
                            // fourth being strings, read as file path, navigation type, context
                            // and MIME type. A non-numeric navigation type becomes 0.
                            if (helpData != null && helpData.Length > 3 && helpData[2] is string && helpData[3] is string)
                            {
                                var helpContext = new HelpContext();
                                helpContext.FilePath = helpData[0].ToString();
                                int navigationType;
                                int.TryParse(helpData[1].ToString(), out navigationType);
                                helpContext.NavigationType = navigationType;
                                helpContext.Context = helpData[2].ToString();
                                helpContext.MimeType = helpData[3].ToString();
                                this.ShowHelp(helpContext);
                                eventArgs.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys each referenced panel's layout and releases every descriptor's handlers and
        /// image. The owners and descriptors stay in their lists; the services are then
        /// unregistered.
        /// </summary>
        public override void DestroyLayout()
        {
            foreach (var tabPageOwnerData in tabPageOwnersData)
            {
                foreach (var tabDescriptor in tabPageOwnerData.TabDescriptors)
                {
                    if (tabDescriptor.ReferencedPanelContainer != null)
                        tabDescriptor.ReferencedPanelContainer.DestroyLayout();

                    tabDescriptor.Release();
                }
            }
            UnregisterServices();
            base.DestroyLayout();
        }

        /// <summary>
        /// For each owner ever registered, removes its pages and then its providers through the
        /// same property path as UNREGISTER_CLIENT. Off the UI thread with a handle,
        /// SetPropertyValue queues these, so they can run after base.Unload.
        /// </summary>
        public override void Unload()
        {
            foreach (var ownerId in ownerIdList)
            {
                SetPropertyValue(_RemoveOwnerIdGuiPropertyId, ownerId);
                SetPropertyValue(_RemoveAttributeProviderOwnerGuiPropertyId, ownerId);
            }
            base.Unload();
        }

        /// <summary>
        /// REGISTER_CLIENT expects an object[] of owner id, provider, an entry not read here, and
        /// optionally the tab list XML as the fourth. The owner id is set first so the provider and
        /// list attach to it, and the list is read only when exactly four entries are given. Other
        /// values make the casts throw.
        /// </summary>
        public override void ApplyProperty(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                case _REGISTER_CLIENT:
                    var registerArguments = (object[])propertyValue;
                    SetPropertyValue(_PropertyOwnerIdGuiPropertyId, registerArguments[0]);
                    SetPropertyValue(_AddAttributeProviderGuiPropertyId, registerArguments[1]);
                    if (registerArguments.Length == 4)
                    {
                        // Settings must exist before descriptors are built, because each
                        // TabDescriptor reads page colour and padding from them.
                        if (tabSettings == null)
                            GetAndSetTabSettings();

                        SetPropertyValue(_AddTabPageListGuiPropertyId, registerArguments[3]);
                    }
                    break;

                case _UNREGISTER_CLIENT:
                    var unregisterArguments = (object[])propertyValue;
                    // Suppresses selection handling while pages are removed. If SetPropertyValue
                    // queues the removals with BeginInvoke, they run after the flag is already
                    // back to false.
                    removingInProgress = true;
                    SetPropertyValue(_RemoveOwnerIdGuiPropertyId, unregisterArguments[0]);
                    SetPropertyValue(_RemoveAttributeProviderOwnerGuiPropertyId, unregisterArguments[0]);
                    removingInProgress = false;
                    break;

                default:
                    SetPropertyValue(propertyName, propertyValue);
                    break;
            }
        }

        /// <summary>
        /// Reports only the two client registration names; other ids still reach SetPropertyValue
        /// through the default branch of ApplyProperty.
        /// </summary>
        public override bool IsPropertySupported(string propertyName)
        {
            bool supported = false;
            if (propertyName == _REGISTER_CLIENT || propertyName == _UNREGISTER_CLIENT)
                supported = true;
            return supported;
        }

        /// <summary>
        /// First call only: keeps the services manager and registers the services, and gives the
        /// image tools the kernel. It takes the active-tab and closed-pages attributes from the
        /// first parameters manager whose port has the Environment model. The closed list is handed
        /// to the tab control only when it was found as a list of strings.
        /// </summary>
        public override void SetKernel(IKernel kernel1)
        {
            base.SetKernel(kernel1);
            if (!kernelSet)
            {
                kernelSet = true;
                servicesManager = kernel.ServicesManager;
                RegisterServices();
                tabDescriptorTools.MyKernel = kernel;

                foreach (var parametersManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                {
                    if (parametersManagerBrick.parameterManagerPort.GetModel(_ENVIRONMENT_MODELID) != null)
                    {
                        _activeTabAttribute = parametersManagerBrick.parameterManagerPort.GetAttribute(_ACTIVE_TAB_ATTR_PATH);
                        _closedTabPageList = parametersManagerBrick.parameterManagerPort.GetAttribute(CLOSED_TAB_PAGE_LIST) as ListOfStringsAttribute;
                        break;
                    }
                }

                tabControl.Kernel = kernel;
                if (_closedTabPageList != null)
                    tabControl.ClosedTabPageList = _closedTabPageList;
            }
        }

        /// <summary>
        /// Off the UI thread, once a handle exists, the call is queued and returns at once; before
        /// the handle exists it runs on the calling thread. Owner and provider ids are consumed
        /// here and never reach the base. KERNEL, the debug ids and unknown ids also go to
        /// base.SetPropertyValue.
        /// </summary>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() => SetPropertyValue(propertyName, propertyValue)));
                return;
            }

            bool callBase = true;
            switch (propertyName)
            {
                case _KernelGuiPropertyId:
                    // Runs only when no kernel is known yet. Unlike SetKernel, this loop does not
                    // stop at the first match, so the last manager with the Environment model
                    // supplies the attributes. The closed list is not handed to the tab control
                    // here, and kernelSet is left unchanged.
                    if (kernel == null && propertyValue is IKernel)
                    {
                        kernel = (IKernel)propertyValue;
                        servicesManager = kernel.ServicesManager;
                        RegisterServices();
                        tabDescriptorTools.MyKernel = kernel;

                        foreach (var parametersManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                        {
                            if (parametersManagerBrick.parameterManagerPort.GetModel(_ENVIRONMENT_MODELID) != null)
                            {
                                _activeTabAttribute = parametersManagerBrick.parameterManagerPort.GetAttribute(_ACTIVE_TAB_ATTR_PATH);
                                _closedTabPageList = parametersManagerBrick.parameterManagerPort.GetAttribute(CLOSED_TAB_PAGE_LIST) as ListOfStringsAttribute;
                            }
                        }
                    }
                    break;

                case _PropertyOwnerIdGuiPropertyId:
                    // A non-string value is ignored and the previous owner id stays in place.
                    if (propertyValue is string)
                    {
                        guiPropertyOwnerId = (string)propertyValue;
                        if (!ownerIdList.Contains(guiPropertyOwnerId))
                            ownerIdList.Add(guiPropertyOwnerId);
                    }
                    callBase = false;
                    break;

                case _AddTabPageListGuiPropertyId:
                    // Ignored until an owner id has been set.
                    if (propertyValue is string && guiPropertyOwnerId != null)
                        AddTabPagesFromBuffer(guiPropertyOwnerId, (string)propertyValue);
                    callBase = false;
                    break;

                case _AddAttributeProviderGuiPropertyId:
                    // Attaches the provider to whichever owner id was set last.
                    if (propertyValue is IParametersManagerPort)
                        AddAttributeProvider(guiPropertyOwnerId, (IParametersManagerPort)propertyValue);
                    callBase = false;
                    break;

                case _RemoveAttributeProviderGuiPropertyId:
                    if (propertyValue is IParametersManagerPort)
                        RemoveAttributeProvider(guiPropertyOwnerId, (IParametersManagerPort)propertyValue);
                    callBase = false;
                    break;

                case _RemoveAttributeProviderOwnerGuiPropertyId:
                    if (propertyValue is string)
                        RemoveAttributeProviderOwner((string)propertyValue);
                    callBase = false;
                    break;

                case _RemoveOwnerIdGuiPropertyId:
                    if (propertyValue is string)
                        RemoveTabPageOwner((string)propertyValue);
                    callBase = false;
                    break;

                // Expects six entries: owner id, panel id, tab page id, title path, bitmap path,
                // and a provider map shaped like attributeProviders. The map is merged in first so
                // the title resolves. The page is then appended (tabOrder -1), visible and
                // selectable, with no help context.
                case "ADD_DEBUG_TAB_PAGE":
                    var addArguments = propertyValue as object[];
                    if (addArguments != null && addArguments.Length == 6)
                    {
                        var providers = addArguments[5] as Dictionary<string, Dictionary<string, IParametersManagerPort>>;
                        foreach (var ownerProviders in providers)
                        {
                            foreach (var provider in ownerProviders.Value)
                                AddAttributeProvider(ownerProviders.Key, provider.Value);
                        }
                        AddTabPage((string)addArguments[0], (string)addArguments[2], (string)addArguments[3], (string)addArguments[4], (string)addArguments[1], -1, true, true, "");
                    }
                    break;

                // Expects two entries, owner id and page id. It removes that page, then all of
                // that owner's providers, while the owner record and its other pages stay.
                case "REMOVE_DEBUG_TAB_PAGE":
                    var removeArguments = propertyValue as object[];
                    if (removeArguments != null && removeArguments.Length == 2)
                    {
                        RemoveTabPage((string)removeArguments[0], (string)removeArguments[1]);
                        RemoveAttributeProviderOwner((string)removeArguments[0]);
                    }
                    break;
            }

            if (callBase)
                base.SetPropertyValue(propertyName, propertyValue);
        }

        /// <summary>
        /// Disposes the components container; the base Control.Dispose disposes the tab control as
        /// a child control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Designer-style setup of a docked, fixed-size tab control with 185x35 headers, close
        /// buttons, drag and drop, and its fonts and colours. GetAndSetTabSettings later overrides
        /// most appearance values from the settings file, and the constructor narrows the header
        /// width.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tabControl = new CustomTabControl();
            this.SuspendLayout();

            this.tabControl.AllowDrop = true;
            this.tabControl.ClosedTabPageList = null;
            this.tabControl.DisabledTabFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.tabControl.DisbaledTabColor = Color.FromArgb(61, 205, 88);
            this.tabControl.DisbaledTabTextColor = Color.FromArgb(159, 160, 164);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.IsMouseOver = false;
            this.tabControl.ItemSize = new Size(185, 35);
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Margin = new Padding(4);
            this.tabControl.MinimumSize = new Size(267, 123);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTabBackColor = Color.Empty;
            this.tabControl.SelectedTabFont = new Font("Arial", 14F, FontStyle.Underline, GraphicsUnit.Pixel);
            this.tabControl.SelectedTabForeColor = Color.Empty;
            this.tabControl.ShowTabCloser = true;
            this.tabControl.Size = new Size(1303, 697);
            this.tabControl.SizeMode = TabSizeMode.Fixed;
            this.tabControl.TabBackColor = Color.FromArgb(61, 205, 88);
            this.tabControl.TabBorderColor = Color.FromArgb(61, 205, 88);
            this.tabControl.TabBorderWidth = 1F;
            this.tabControl.TabHeaderBackGroundColor = Color.FromArgb(61, 205, 88);
            this.tabControl.TabHeaderBorderWidth = 1F;
            this.tabControl.TabHeaderCurve = 8;
            this.tabControl.TabHeaderGap = 2;
            this.tabControl.TabIndex = 0;

            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.FromArgb(247, 247, 247);
            this.Controls.Add(this.tabControl);
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Margin = new Padding(0);
            this.MinimumSize = new Size(400, 123);
            this.Name = "TabsPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(PropertyModel.OperationValue);
            this.Size = new Size(1303, 697);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Registers the eleven services as synchronous. When one is executed from another thread,
        /// TabsPanelService.DoExecute still queues the work on the UI thread.
        /// </summary>
        private void RegisterServices()
        {
            servicesManager.RegisterSynchronousService(addAttributeProviderService);
            servicesManager.RegisterSynchronousService(removeAttributeProviderService);
            servicesManager.RegisterSynchronousService(removeOwnerAttributeProvidersService);
            servicesManager.RegisterSynchronousService(addTabPagesFromBufferService);
            servicesManager.RegisterSynchronousService(addTabPageService);
            servicesManager.RegisterSynchronousService(removeTabPageService);
            servicesManager.RegisterSynchronousService(removeTabPageOwnerService);
            servicesManager.RegisterSynchronousService(activateTabPageService);
            servicesManager.RegisterSynchronousService(showTabPageService);
            servicesManager.RegisterSynchronousService(enableTabPageService);
            servicesManager.RegisterSynchronousService(changeVisibilityOfTabPageService);
        }

        /// <summary>
        /// Deserializes tabsettings.json from the kernel's bin path with Newtonsoft.Json. A missing
        /// file, a read or parse exception (swallowed here) or a null result all lead to a default
        /// TabSettings, so when it returns the result is non-null. A null kernel throws before the
        /// try block.
        /// </summary>
        private TabSettings GetTabSettings()
        {
            var settingsFilePath = kernel.GetFullAbsoluteBinPath("tabsettings.json");
            try
            {
                if (File.Exists(settingsFilePath))
                {
                    using (var reader = new StreamReader(settingsFilePath))
                    {
                        var serializer = new JsonSerializer();
                        tabSettings = serializer.Deserialize(reader, typeof(TabSettings)) as TabSettings;
                    }
                }
                else
                {
                    tabSettings = new TabSettings();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (tabSettings == null)
                    tabSettings = new TabSettings();
            }
            return tabSettings;
        }

        /// <summary>
        /// Loads the settings only once, but copies them to the tab control on every call: colours
        /// converted from hex strings by HexToColor, fonts, border widths, header gap and curve.
        /// </summary>
        private void GetAndSetTabSettings()
        {
            if (tabSettings == null)
                tabSettings = GetTabSettings();

            if (tabSettings != null)
            {
                tabControl.TabSettings = tabSettings;
                tabControl.TabBackColor = ExtentionMethods.HexToColor(tabSettings.BackColor);
                tabControl.TabHeaderBackGroundColor = ExtentionMethods.HexToColor(tabSettings.TabBackColor);
                tabControl.TabBorderColor = ExtentionMethods.HexToColor(tabSettings.TabBorderColor);
                tabControl.SelectedTabFont = tabSettings.SelectedTabFont;
                tabControl.SelectedTabForeColor = ExtentionMethods.HexToColor(tabSettings.SelectedTabForeColor);
                tabControl.SelectedTabBackColor = ExtentionMethods.HexToColor(tabSettings.SelectedTabBackColor);
                tabControl.DisabledTabFont = tabSettings.DisabledTabFont;
                tabControl.DisbaledTabColor = ExtentionMethods.HexToColor(tabSettings.DisbaledTabBackColor);
                tabControl.DisbaledTabTextColor = ExtentionMethods.HexToColor(tabSettings.DisbaledTabForeColor);
                tabControl.TabBorderWidth = tabSettings.TabBorderWidth;
                tabControl.TabHeaderBorderWidth = tabSettings.TabHeaderBorderWidth;
                tabControl.TabHeaderGap = tabSettings.TabHeaderGap;
                tabControl.TabHeaderCurve = tabSettings.TabHeaderCurve;
            }
        }

        /// <summary>
        /// Two-level lookup, first the owner by id and then the page id within that owner's
        /// descriptors; returns null when either is missing.
        /// </summary>
        private TabDescriptor GetTabDescriptor(string myOwnerId, string myTabPageId)
        {
            TabDescriptor tabDescriptor = null;
            var tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData != null)
                tabDescriptor = tabDescriptorFinder.FindTabDescriptor(tabPageOwnerData.TabDescriptors, myTabPageId);
            return tabDescriptor;
        }

        /// <summary>
        /// Either this handler or TabControlLayout can trigger the first bulk insertion once the
        /// handle exists; the flag makes it happen once, and BuildLayout can also claim it.
        /// </summary>
        private void TabControlInvalidated(object sender, EventArgs eventArgs)
        {
            if (tabControlHasHandle && !tabControlIsReady)
            {
                tabControlIsReady = true;
                AddTabPagesToTabControl();
            }
        }

        private void TabControlLayout(object sender, EventArgs eventArgs)
        {
            if (tabControlHasHandle && !tabControlIsReady)
            {
                tabControlIsReady = true;
                AddTabPagesToTabControl();
            }
        }

        private void TabControlHandleCreated(object sender, EventArgs eventArgs)
        {
            tabControlHasHandle = true;
        }

        private void TabControlHandleDestroyed(object sender, EventArgs eventArgs)
        {
            tabControlHasHandle = false;
        }

        /// <summary>
        /// Finds the descriptor whose page is now selected by scanning all owners; the last match
        /// wins. With a handle, the selection work is queued with BeginInvoke so it runs after the
        /// current event handling returns. Nothing happens during UNREGISTER_CLIENT.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            TabDescriptor selectedTabDescriptor = null;
            foreach (var tabPageOwnerData in tabPageOwnersData)
            {
                foreach (var tabDescriptor in tabPageOwnerData.TabDescriptors)
                {
                    if (tabDescriptor.MyTabPage == tabControl.SelectedTab)
                        selectedTabDescriptor = tabDescriptor;
                }
            }

            if (selectedTabDescriptor != null && !removingInProgress)
            {
                SelectTabPageInTabControlDelegate selectDelegate = SelectTabPageInTabControl;
                if (IsHandleCreated)
                {
                    BeginInvoke(selectDelegate, selectedTabDescriptor);
                    return;
                }
                SelectTabPageInTabControl(selectedTabDescriptor);
            }
        }

        /// <summary>
        /// Depth-first walk that stops at each IPanelContainer and builds its layout; other
        /// controls are searched through their children.
        /// </summary>
        private static void _BuildLayout(Control control, string context)
        {
            for (int i = 0, count = control.Controls.Count; i < count; i++)
            {
                var child = control.Controls[i];
                if (child is IPanelContainer)
                    ((IPanelContainer)child).BuildLayout(context);
                else
                    _BuildLayout(child, context);
            }
        }

        /// <summary>
        /// Same walk as _BuildLayout, destroying the layout of each IPanelContainer found.
        /// </summary>
        private static void _DestroyLayout(Control control)
        {
            for (int i = 0, count = control.Controls.Count; i < count; i++)
            {
                var child = control.Controls[i];
                if (child is IPanelContainer)
                    ((IPanelContainer)child).DestroyLayout();
                else
                    _DestroyLayout(child);
            }
        }

        private delegate void AddTabPageToTabControlDelegate(TabDescriptor tabDescriptor);
        /// <summary>
        /// Queued with BeginInvoke off the UI thread. Before the control is ready, the descriptor
        /// is only flagged IsUsed for the later bulk insert. Once ready, a tabOrder within
        /// 0..Count-1 inserts at that position and anything else appends; with 3 pages, tabOrder 1
        /// inserts second, while 3 or -1 append. The saved Enabled state for the id is reapplied,
        /// but Selectable is not.
        /// </summary>
        private void AddTabPageToTabControl(TabDescriptor tabDescriptor)
        {
            if (InvokeRequired)
            {
                BeginInvoke(addTabPageToTabControlDelegate, tabDescriptor);
                return;
            }
            tabControl.SuspendLayout();
            if (tabControlIsReady)
            {

                var index = ComputeTabPageTabControlIndex(tabDescriptor);

                tabDescriptor.ReferencedPanelContainer.Visible = true;

                // MAJ de la taille du tabItem
                tabDescriptor.OnTitleChanged += UpdateTabItemSize;
                // On ajoute au tabControl
                if (tabDescriptor.MyTabOrder != -1 && tabDescriptor.MyTabOrder >= 0 && tabDescriptor.MyTabOrder < tabControl.TabPages.Count)
                    tabControl.TabPages.Insert(tabDescriptor.MyTabOrder, tabDescriptor.MyTabPage);
                else
                    tabControl.TabPages.Add(tabDescriptor.MyTabPage);
                if (tabsEnabledList.ContainsKey(tabDescriptor.MyId))
                    tabDescriptor.MyTabPage.Enabled = tabsEnabledList[tabDescriptor.MyId];
            }

            tabControl.ResumeLayout();
            // Set even when the control is not ready yet, which is how deferred pages are marked
            // for AddTabPagesToTabControl.
            tabDescriptor.IsUsed = true;

        }

        /// <summary>
        /// Sets the width of all fixed-size headers to the widest image-plus-text need plus 5 px,
        /// but only when some tab needs more than minimalWidthItem (150). For example, a 16 px
        /// image and 160 px of text give 176, so the width becomes 181. imageWidth is not reset per
        /// tab, so a page without an image counts the previous page's image width.
        /// </summary>
        private void UpdateTabItemSize()
        {
            // MAJ du minimalWidthItem
            if (tabControl != null)
            {
                using (var g = tabControl.CreateGraphics())
                {
                    int maxMinimalWidthItem = 0;
                    int imageWidth = 0;
                    int textWidth = 0;
                    foreach (TabPage tab in tabControl.TabPages)
                    {
                        if (tabControl.ImageList.Images.ContainsKey(tab.ImageKey))
                            imageWidth = tabControl.ImageList.Images[tab.ImageKey].Width;
                        // Measured with the page's own font; Convert.ToInt32 rounds the float to
                        // the nearest integer, with halves going to even.
                        textWidth = Convert.ToInt32(g.MeasureString(tab.Text, tab.Font).Width);
                        int tmpMinimalWidthItem = imageWidth + textWidth;

                        if (tmpMinimalWidthItem > maxMinimalWidthItem && tmpMinimalWidthItem > minimalWidthItem)
                        {
                            maxMinimalWidthItem = tmpMinimalWidthItem;
                            // With SizeMode Fixed, ItemSize sets the width of every header at
                            // once.
                            tabControl.ItemSize = new Size(maxMinimalWidthItem+5, tabControl.ItemSize.Height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id of the first owner holding a descriptor with this page id, or null.
        /// Because it searches all owners, page ids are unique across the panel.
        /// </summary>
        private string CheckTabPageAlreadyAdded(string tabPageId)
        {
            for (int i = 0, tabControlCount = tabPageOwnersData.Count; i < tabControlCount; i++)
            {
                var tabDescriptors = tabPageOwnersData[i].TabDescriptors;

                if (tabDescriptorFinder.FindTabIndex(tabDescriptors, tabPageId) != -1)
                {
                    return tabPageOwnersData[i].Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Variant of the bulk insert that walks owners and descriptors in list order, with no
        /// sorting, selection reset or closed-page handling.
        /// </summary>
        private void AddTabPagesToTabControl1()
        {
            tabControl.SuspendLayout();

            for (int i = 0, tabControlCount = tabPageOwnersData.Count; i < tabControlCount; i++)
            {
                var tabDescriptors = tabPageOwnersData[i].TabDescriptors;

                for (int j = 0, tabDescriptorsCount = tabDescriptors.Count; j < tabDescriptorsCount; j++)
                {
                    var tabDescriptor = tabDescriptors[j];
                    if (tabDescriptor.IsUsed)
                    {
                        // MAJ de la taille du tabItem
                        tabDescriptor.OnTitleChanged += UpdateTabItemSize;
                        // On ajoute au tabControl
                        if (tabDescriptor.MyTabOrder != -1 && tabDescriptor.MyTabOrder >= 0 && tabDescriptor.MyTabOrder < tabControl.TabPages.Count)
                            tabControl.TabPages.Insert(tabDescriptor.MyTabOrder, tabDescriptor.MyTabPage);
                        else
                            tabControl.TabPages.Add(tabDescriptor.MyTabPage);
                    }
                }
            }
            tabControl.ResumeLayout();
        }

        /// <summary>
        /// First insertion of all pages flagged IsUsed. Descriptors of all owners are flattened in
        /// owner order and sorted by tabOrder when any has one of 0 or more. List.Sort is not
        /// stable, so pages with equal order, including all the -1 ones, may swap, and -1 pages
        /// sort before ordered ones. Each page then follows the same insert-or-append rule as
        /// AddTabPageToTabControl.
        /// </summary>
        private void AddTabPagesToTabControl()
        {
            tabControl.SuspendLayout();

            List<TabDescriptor> tabDescriptors = new List<TabDescriptor>();

            bool mustReordered = false;

            for (int i = 0, tabControlCount = tabPageOwnersData.Count; i < tabControlCount; i++)
            {
                var descriptors = tabPageOwnersData[i].TabDescriptors;

                for (int j = 0, descriptorsCount = descriptors.Count; j < descriptorsCount; j++)
                {
                    var tabDescriptor = descriptors[j];

                    mustReordered |= tabDescriptor.MyTabOrder > -1;

                    tabDescriptors.Add(tabDescriptor);
                }
            }

            if (mustReordered)
            {
                tabDescriptors.Sort();
            }

            // For example, A(-1), B(-1), C(0), D(2) sort to A, B, C, D. A and B are appended, C
            // inserts at 0 giving C, A, B, and D inserts at 2 giving C, A, D, B.
            foreach (var tabDescriptor in tabDescriptors)
            {
                if (tabDescriptor.IsUsed)
                {
                    // MAJ de la taille du tabItem
                    tabDescriptor.OnTitleChanged += UpdateTabItemSize;

                    // On ajoute au tabControl
                    if (tabDescriptor.MyTabOrder != -1 && tabDescriptor.MyTabOrder >= 0 && tabDescriptor.MyTabOrder < tabControl.TabPages.Count)
                        tabControl.TabPages.Insert(tabDescriptor.MyTabOrder, tabDescriptor.MyTabPage);
                    else
                        tabControl.TabPages.Add(tabDescriptor.MyTabPage);
                }

            }
            // Mono keeps the selected index, not the page, when pages are inserted before it, and keeps shown the page its handle's
            // creation showed (the first added): none selected nor shown, the page activated next shows.
            tabControl.SelectedIndex = -1;
            foreach (TabPage tabPage in tabControl.TabPages) tabPage.Hide();

            // Pages whose title appears in the persisted closed list are removed through the
            // RemoveTab service id that RemoveTabPageService registers, and their titles go to the
            // control's closed-page menu. Matching is by title text, not page id.
            foreach(TabDescriptor desc in tabDescriptors)
            {
                if(desc.IsUsed && _closedTabPageList != null && _closedTabPageList.ContainsAsString(desc.MyTabPage.Text))
                {
                    kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.RemoveTab", new object[] { desc.MyOwner.Id, desc.MyId });
                    tabControl.AddClosedTabPageToContextMenu(desc.MyTabPage.Text);
                }
            }

            tabControl.ResumeLayout();
        }

        /// <summary>
        /// Saves the page's enabled state by id and releases the referenced panel through the owner
        /// id. It then takes the page and its title-change subscription out of the control and
        /// clears IsUsed. The descriptor stays in its owner's list.
        /// </summary>
        private void RemoveTabPageFromTabControl(TabDescriptor tabDescriptor)
        {
            var tabPage = tabDescriptor.MyTabPage;
            // Save enabled value
            tabsEnabledList[tabDescriptor.MyId] = tabPage.Enabled;
            

            var containerPanel = tabDescriptor.ReferencedPanelContainer;

            ReleaseReferencedPanel(tabDescriptor.MyOwner.Id, containerPanel);

            if (tabControl.TabPages.Contains(tabPage))
            {
                // MAJ de la taille du tabItem
                tabDescriptor.OnTitleChanged -= UpdateTabItemSize;

                tabControl.TabPages.Remove(tabPage);
            }
            tabDescriptor.IsUsed = false;
        }

        /// <summary>
        /// Removal for visibility only: the referenced panel is kept and the enabled state is not
        /// recorded.
        /// </summary>
        private void RemoveTabPageFromTabControlForVisibility(TabDescriptor tabDescriptor)
        {
            var tabPage = tabDescriptor.MyTabPage;

            if (tabControl.TabPages.Contains(tabPage))
            {
                // MAJ de la taille du tabItem
                tabDescriptor.OnTitleChanged -= UpdateTabItemSize;

                tabControl.TabPages.Remove(tabPage);
            }
            tabDescriptor.IsUsed = false;
        }

        /// <summary>
        /// Acts only on a page that is in the control. It selects the page and writes its id to the
        /// active-tab attribute, passing this panel as the change source. On first use it fills and
        /// builds the referenced panel; otherwise it sends UPDATE_CURRENT_SELECTED_PANEL to a panel
        /// that supports it. When the selection changes, setting SelectedTab raises
        /// SelectedIndexChanged, which queues this method again for the same page.
        /// </summary>
        private void SelectTabPageInTabControl(TabDescriptor tabDescriptor)
        {
            if (tabControl.TabPages.Contains(tabDescriptor.MyTabPage))
            {
                tabControl.SelectedTab = tabDescriptor.MyTabPage;

                if (_activeTabAttribute != null)
                    _activeTabAttribute.ChangeFrom(this, tabDescriptor.MyId);
                
                // Change update ihm
                if (!tabDescriptor.ReferencedPanelContainer.HasChild())
                {
                    // On utilise le panel referencer pour afficher par défaut l'information
                    if(Parent != null)
                    {
                        Parent.Cursor = Cursors.WaitCursor;
                    }
                        
                    // This panel is disabled and the parent shows a wait cursor while the
                    // referenced panel is fetched and its layout built.
                    Enabled = false;
                    GetReferencedPanel(tabDescriptor.MyOwner.Id, tabDescriptor.ReferencedPanelContainer);
                    tabDescriptor.ReferencedPanelContainer.BuildLayout("");
                    Enabled = true;
                    if(Parent != null)
                    {
                        Parent.Cursor = Cursors.Default;
                    }
                    
                }
                else
                {
                    if (tabDescriptor.ReferencedPanelContainer != null && 
                        tabDescriptor.ReferencedPanelContainer.ReferencedPanel != null &&
                        tabDescriptor.ReferencedPanelContainer.ReferencedPanel.IsPropertySupported("UPDATE_CURRENT_SELECTED_PANEL"))
                    {
                        tabDescriptor.ReferencedPanelContainer.ReferencedPanel.SetPropertyValue
                            ("UPDATE_CURRENT_SELECTED_PANEL", null);
                    }
                }
                // Focus is queued so it is applied after the current selection handling; it is
                // skipped when no handle exists.
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => 
                    {
                        tabControl.Focus();
                    }));
                }
               

            }
        }

        /// <summary>
        /// Counts the shown (IsUsed) pages before the descriptor: all those of earlier owners plus
        /// those earlier in its own owner's list. If owner A has 3 pages with 2 shown, and the
        /// descriptor is second in owner B whose first page is shown, the result is 3. An owner not
        /// found gives 0.
        /// </summary>
        private int ComputeTabPageTabControlIndex(TabDescriptor tabDescriptor)
        {           
            int index = 0;
            // On calcul le nombre de page à gauche dans le tabControl
            var tabPageOwnerIndex = tabPageOwnerDataFinder.FindOwnerIndex(tabDescriptor.MyOwner.Id);
            for (int i = 0; i <= tabPageOwnerIndex; i++)
            {
                var tabPageOwnerData = tabPageOwnersData[i];

                int max;

                if (i < tabPageOwnerIndex)
                    max = tabPageOwnerData.TabDescriptors.Count;
                else
                    max = tabPageOwnerData.TabDescriptors.IndexOf(tabDescriptor);


                for (int j = 0; j < max; j++)
                {
                    if (tabPageOwnerData.TabDescriptors[j].IsUsed)
                        index++;
                }
            }

            return index;
        }

        #endregion

        // **********************************************************
        // Finder internes
        // **********************************************************

        #region Internal Class

        class TabPageOwnerDataFinder
        {
            /// <summary>
            /// The target sits in a field between setting it and the FindIndex call, so overlapping
            /// searches on one finder share it.
            /// </summary>
            private string ownerToFind;
            private readonly List<TabPageOwnerData> tabPageOwnersData;

            /// <summary>
            /// Wraps the panel's own list, not a copy.
            /// </summary>
            public TabPageOwnerDataFinder(List<TabPageOwnerData> myTabPageOwners)
            {
                tabPageOwnersData = myTabPageOwners;
            }

            public int FindOwnerIndex(string theSearchedOwner)
            {
                ownerToFind = theSearchedOwner;
                return tabPageOwnersData.FindIndex(HasOwner);
            }


            public TabPageOwnerData FindOwnerData(string theSearchedOwnerId)
            {
                TabPageOwnerData result = null;
                var index = FindOwnerIndex(theSearchedOwnerId);
                if (index != -1)
                {
                    result = tabPageOwnersData[index];
                }
                return result;
            }

            /// <summary>
            /// Ordinal, case-sensitive comparison of owner ids.
            /// </summary>
            private bool HasOwner(TabPageOwnerData tabPageOwnerData)
            {
                return tabPageOwnerData.Id.Equals(ownerToFind);
            }

        }

        /// <summary>
        /// Per-owner record: the owner id and its descriptors in insertion order, which sets the
        /// left-to-right order among that owner's pages.
        /// </summary>
        class TabPageOwnerData
        {
            private readonly List<TabDescriptor> tabDescriptors = new List<TabDescriptor>();
            private readonly string id;


            public TabPageOwnerData(string myId)
            {
                id = myId;
            }

            public string Id
            {
                get
                {
                    return id;
                }
            }

            public List<TabDescriptor> TabDescriptors
            {
                get
                {
                    return tabDescriptors;
                }
            }
        }

        class TabDescriptorFinder
        {
            /// <summary>
            /// Search targets held in fields for the predicates, as in TabPageOwnerDataFinder.
            /// </summary>
            private ReferencedPanelContainer panelToFind;
            private string idToFind;


            public int FindTabIndex(List<TabDescriptor> tabDescriptors, ReferencedPanelContainer theSearchedPanel)
            {
                panelToFind = theSearchedPanel;
                return tabDescriptors.FindIndex(HasPanel);
            }

            public int FindTabIndex(List<TabDescriptor> tabDescriptors, string theSearchedId)
            {
                idToFind = theSearchedId;
                return tabDescriptors.FindIndex(HasId);
            }

            public TabDescriptor FindTabDescriptor(List<TabDescriptor> tabDescriptors, string theSearchedId)
            {
                TabDescriptor result = null;
                var index = FindTabIndex(tabDescriptors, theSearchedId);
                if (index != -1)
                {
                    result = tabDescriptors[index];
                }
                return result;
            }

            /// <summary>
            /// A panel matches when it is a direct child of the descriptor's page.
            /// </summary>
            private bool HasPanel(TabDescriptor tabDescriptor)
            {
                return tabDescriptor.MyTabPage.Controls.Contains(panelToFind);
            }

            private bool HasId(TabDescriptor tabDescriptor)
            {
                // Ordinal, case-sensitive comparison of page ids.
                return tabDescriptor.MyId.Equals(idToFind);
            }
        }

        /// <summary>
        /// One tab page definition. It owns a TabPageEx hosting the referenced panel container,
        /// keeps title and image in step with their attributes, and sorts by tabOrder for the bulk
        /// insert. IsUsed means the page is in the tab control, or will be inserted once the
        /// control is ready.
        /// </summary>
        class TabDescriptor : IComparable<TabDescriptor>
        {

            /// <summary>
            /// Image store the descriptor uses to add and remove bitmaps by key; TabDescriptorTools
            /// implements it over the panel's ImageList.
            /// </summary>
            public interface ITools
            {
                void AddImage(string imageId, string relativeFilePath);
                void RemoveImage(string imageId);
            }

            /// <summary>
            /// Raised when the title text actually changes and whenever the page's parent changes;
            /// the panel hooks it to recompute header widths.
            /// </summary>
            public event OnTitleChangedDelegate OnTitleChanged;

            /// <summary>
            /// Joins owner id, page id and bitmap attribute id into the image key: owner "A", page
            /// "p1" and attribute "img" give "A|p1|img". Keys stay distinct across descriptors as
            /// long as the ids contain no separator.
            /// </summary>
            private const string _ImageIdSeparator = "|";
            private readonly ITools tools;
            private readonly TabPageOwnerData owner;
            private readonly string id;
            private readonly IAttribute titleAttribute;
            private readonly IAttribute bitmapAttribute;
            private readonly ReferencedPanelContainer userPanel;
            private readonly TabPageEx tabPage;
            private bool isUsed;
            private int tabOrder;


            /// <summary>
            /// Builds the page with the settings' back colour and padding, tags it with the help
            /// context read by OnDTMHelpRequested, and docks the panel container in it. It sets the
            /// title and image, then subscribes to attribute changes. The title attribute and the
            /// settings must be non-null; the bitmap attribute may be null.
            /// </summary>
            public TabDescriptor(TabPageOwnerData myOwner, string myId, IAttribute myTitleAttribute, IAttribute myBitmapAttribute, ReferencedPanelContainer myPanel, ITools myTools, int tabOder, bool visible, bool selectable, string helpContext, TabSettings tabSettings)
            {
                owner = myOwner;
                id = myId;
                titleAttribute = myTitleAttribute;
                bitmapAttribute = myBitmapAttribute;
                userPanel = myPanel;
                tools = myTools;
                tabOrder = tabOder;
                Visbile = visible;
                HelpContext = helpContext;
                Selectable = selectable;
                tabPage = new TabPageEx()
                {
                    Selectable = selectable,
                    BackColor = ExtentionMethods.HexToColor(tabSettings.TabPageBackColor),
                    Padding = tabSettings.TabPagePadding,
                    
                };
                tabPage.SelectableChanged += TabPage_SelectableChanged;
                tabPage.Tag = helpContext;
                tabPage.UseVisualStyleBackColor = true;


                userPanel.Dock = DockStyle.Fill;

                tabPage.Controls.Add(userPanel);
                

                // No OnTitleChanged subscriber exists yet, so the initial title does not resize
                // headers; that happens when the page is added and its parent changes.
                UpdateTitle();
                UpdateBitmap();

                // On s'abonne au evenements.
                titleAttribute.ValueChanged += TitleValueChanged;
                tabPage.ParentChanged += TabPageParentChanged;
                if (bitmapAttribute != null)
                    bitmapAttribute.ValueChanged += BitmapValueChanged;
            }

            /// <summary>
            /// Repaints the parent tab control when the page's Selectable flag changes, so its
            /// header is redrawn.
            /// </summary>
            private void TabPage_SelectableChanged(object sender, EventArgs e)
            {
                (sender as TabPageEx)?.Parent?.Invalidate();
            }

            /// <summary>
            /// Removes this page's image from the shared list and detaches every handler the
            /// constructor attached; the page and panel themselves are not disposed here.
            /// </summary>
            public void Release()
            {
                if (bitmapAttribute != null)
                    tools.RemoveImage(tabPage.ImageKey);

                titleAttribute.ValueChanged -= TitleValueChanged;
                tabPage.ParentChanged -= TabPageParentChanged;
                tabPage.SelectableChanged -= TabPage_SelectableChanged;

                if (bitmapAttribute != null)
                    bitmapAttribute.ValueChanged -= BitmapValueChanged;
            }
            

            public ReferencedPanelContainer ReferencedPanelContainer
            {
                get
                {
                    return userPanel;
                }
            }

            /// <summary>
            /// Raises OnTitleChanged only when the text differs, so repeated equal values do not
            /// resize headers.
            /// </summary>
            private void UpdateTitle()
            {
                var title = titleAttribute.AsString();
                if (!string.Equals(tabPage.Text, title))
                {
                    tabPage.Text = title;
                    if (OnTitleChanged != null)
                        OnTitleChanged();
                }
            }

            /// <summary>
            /// With a non-empty path, the image is added under the key and set on the page;
            /// AddImage ignores a key already present. A null or empty path clears only the page's
            /// image key, leaving any stored image in the list.
            /// </summary>
            private void UpdateBitmap()
            {
                if (bitmapAttribute != null)
                {
                    // On construit un identifiant pour l'image
                    var imageId = owner.Id + _ImageIdSeparator + id + _ImageIdSeparator +
                                  bitmapAttribute.Id;

                    var relativeFilePath = bitmapAttribute.AsString();
                    if (!string.IsNullOrEmpty(relativeFilePath))
                    {
                        tools.AddImage(imageId, relativeFilePath);
                        tabPage.ImageKey = imageId;
                    }
                    else
                    {
                        tabPage.ImageKey = null;
                    }
                }
                else
                {
                    tabPage.ImageKey = null;
                }
                
            }

            public TabPageEx MyTabPage
            {
                get
                {
                    return tabPage;
                }
            }

            public string MyTitle
            {
                get
                {
                    return titleAttribute.AsString();
                }
            }

            public string MyId
            {
                get
                {
                    return id;
                }
            }

            public bool IsUsed
            {
                get
                {
                    return isUsed;
                }
                set
                {
                    isUsed = value;
                }
            }

            public string MyBitmapAttribute
            {
                get
                {
                    return bitmapAttribute.AsString();
                }
            }

            public TabPageOwnerData MyOwner
            {
                get
                {
                    return owner;
                }
            }

            /// <summary>
            /// -1 means append; it is also the value CompareTo orders by.
            /// </summary>
            public int MyTabOrder
            {
                get
                {
                    return tabOrder;
                }
                set
                {
                    tabOrder = value;
                }
            }

            /// <summary>
            /// Set from the description and by ChangeVisibilityOfTabPage; insertion decisions in
            /// the panel use IsUsed.
            /// </summary>
            public bool Visbile { get; set; }

            public bool Selectable { get; set; }

            public string HelpContext { get; set; }

            private void TitleValueChanged(object sender, IAttribute attribute)
            {
                UpdateTitle();
            }

            private void BitmapValueChanged(object sender, IAttribute attribute)
            {
                UpdateBitmap();
            }

            /// <summary>
            /// Adding the page to the tab control or removing it changes its parent; the image key
            /// is reapplied and header widths are recomputed.
            /// </summary>
            private void TabPageParentChanged(object sender, EventArgs eventArgs)
            {
                UpdateBitmap();
                if (OnTitleChanged != null)
                    OnTitleChanged();
            }

            /// <summary>
            /// Compares by tabOrder only, so two pages with order 2 compare as 0 and Sort may place
            /// them either way.
            /// </summary>
            public int CompareTo(TabDescriptor other)
            {
                return MyTabOrder.CompareTo(other.MyTabOrder);
            }
        }

        /// <summary>
        /// Signature of OnTitleChanged; UpdateTabItemSize matches it.
        /// </summary>
        public delegate void OnTitleChangedDelegate();

        /// <summary>
        /// Used to queue SelectTabPageInTabControl with BeginInvoke from SelectedIndexChanged.
        /// </summary>
        delegate void SelectTabPageInTabControlDelegate(TabDescriptor selectedTabDescriptor);

        /// <summary>
        /// ITools over the panel's ImageList, with the kernel resolving relative image paths. The
        /// panel sets both properties: the list in its constructor and the kernel once it is known.
        /// </summary>
        class TabDescriptorTools : TabDescriptor.ITools
        {
            #region Properties

            private IKernel kernel;

            public IKernel MyKernel
            {
                get
                {
                    return kernel;
                }
                set
                {
                    kernel = value;
                }
            }

            private ImageList imageList;

            public ImageList MyImageList
            {
                get
                {
                    return imageList;
                }
                set
                {
                    imageList = value;
                }
            }

            #endregion

            #region Functions

            private const string _FunctionNameAddImage = "AddImage";

            #endregion

            #region Error message

            private const string _ErrorMsgImageFileDoesNotExist = "{0}-{1} : can not find the image file \"{2}\" for image id \"{3}\".";

            #endregion

            #region TabDescriptor.ITools Members

            /// <summary>
            /// Resolves the path under the kernel data directory. A missing file is ignored and the
            /// page shows no image, and a key already in the list keeps its existing image.
            /// </summary>
            public void AddImage(string imageId, string relativeFilePath)
            {
                // On construit le chemin absolut
                var filePath = kernel.GetFullAbsoluteDataPath(null, relativeFilePath);

                if (File.Exists(filePath))
                {
                    // On ne peut faire l'ajout que si un bitmap par le même non n'existe pas déjà
                    var bitmap = Image.FromFile(filePath);
                    if (!imageList.Images.ContainsKey(imageId))
                        imageList.Images.Add(imageId, bitmap);
                }
            }

            /// <summary>
            /// Missing keys are ignored.
            /// </summary>
            public void RemoveImage(string imageId)
            {
                if (imageList.Images.ContainsKey(imageId))
                    imageList.Images.RemoveByKey(imageId);
            }

            #endregion
        }

        /// <summary>
        /// Base for all panel services. DoExecute hands the arguments to LaunchService on the UI
        /// thread, queuing with BeginInvoke when called from another thread, and returns an empty
        /// array in every case. Off the UI thread, the caller therefore gets neither completion nor
        /// exceptions.
        /// </summary>
        public abstract class TabsPanelService : SynchronousService
        {
            #region Constructors / Destructors

            protected TabsPanelService(string serviceId, TabsPanel myTabsPanel)
                : base(serviceId, myTabsPanel)
            {
                this.tabsPanel = myTabsPanel;
            }

           

            #endregion

            #region Protected Overrides functions

            delegate object[] LaunchServiceDeg(object[] arguments);
            protected override object[] DoExecute(params object[] arguments)
            {
                if (tabsPanel.InvokeRequired)
                {
                    // Wraps the array so BeginInvoke passes it as the single argument, instead of
                    // spreading its items as separate parameters.
                    var args = new object[] { arguments };
                    LaunchServiceDeg lSmDel = LaunchService;
                    tabsPanel.BeginInvoke(lSmDel, args);
                }
                else
                {
                    LaunchService(arguments);
                }

                return new object[0];
            }

            protected abstract object[] LaunchService(object[] data);

            #endregion
            #region Properties
            private readonly TabsPanel tabsPanel;
            public TabsPanel MyTabsPanel { get { return tabsPanel; } }
            #endregion
        }

        /// <summary>
        /// Service form of AddAttributeProvider taking (owner id, provider) in ServiceArgs order;
        /// Count gives the expected length of 2. Arguments of other types make the casts throw.
        /// </summary>
        public class AddAttributeProviderService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.AddAttributeProvider";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            { 
                OwnerId,
                AttributeProvider,
                Count
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameAttributeProvider = "attributeProvider";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public AddAttributeProviderService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)(ServiceArgs.OwnerId)];
                var attributeProvider = (IParametersManagerPort)arguments[(int)(ServiceArgs.AttributeProvider)];

                MyTabsPanel.AddAttributeProvider(myOwnerId, attributeProvider);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of RemoveAttributeProvider with the same (owner id, provider) arguments;
        /// only the provider's PMId is used for removal.
        /// </summary>
        private class RemoveAttributeProviderService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.RemoveAttributeProvider";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            { 
                OwnerId,
                AttributeProvider,
                Count
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameAttributeProvider = "attributeProvider";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public RemoveAttributeProviderService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)(ServiceArgs.OwnerId)];
                var attributeProvider = (IParametersManagerPort)arguments[(int)(ServiceArgs.AttributeProvider)];

                MyTabsPanel.RemoveAttributeProvider(myOwnerId, attributeProvider);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of RemoveAttributeProviderOwner taking a single owner id.
        /// </summary>
        private class RemoveOwnerAttributeProvidersService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.RemoveOwnerAttributeProviders";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs
            { 
                OwnerId,
                Count
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public RemoveOwnerAttributeProvidersService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)(ServiceArgs.OwnerId)];

                MyTabsPanel.RemoveAttributeProviderOwner(myOwnerId);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of AddTabPagesFromBuffer taking (owner id, XML buffer). The providers for
        /// that owner must already be registered, since titles are resolved during parsing.
        /// </summary>
        private class AddTabPagesFromBufferService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.AddTabsFromBuffer";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            { 
                OwnerId,
                TabPageListBuffer,
                Count 
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageListBuffer = "myTabPageListBuffer";
            private const string _ParameterNameMyBitmapAttributeFullPath = "myBitmapAttributeFullPath";
            private const string _ParameterNameMyPanelId = "myPanelId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public AddTabPagesFromBufferService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageListBuffer = (string)arguments[(int)ServiceArgs.TabPageListBuffer];

                MyTabsPanel.AddTabPagesFromBuffer(myOwnerId, myTabPageListBuffer);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of AddTabPage. Count sits before TabOrder, so Count is 5 and TabOrder is 6,
        /// which makes a seventh argument the tab order. Pages added this way are always visible
        /// and selectable, with no help context.
        /// </summary>
        private class AddTabPageService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.AddTab";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            {
                OwnerId,
                TabPageId,
                TitleAttributeFullPath,
                BitmapAttributeFullPath,
                PanelId,
                Count,
                TabOrder
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameMyTitleAttributeFullPath = "myTitleAttributeFullPath";
            private const string _ParameterNameMyBitmapAttributeFullPath = "myBitmapAttributeFullPath";
            private const string _ParameterNameMyPanelId = "myPanelId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public AddTabPageService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageId = (string)arguments[(int)ServiceArgs.TabPageId];
                var myTitleAttributeFullPath = (string)arguments[(int)ServiceArgs.TitleAttributeFullPath];
                var myBitmapAttributeFullPath = (string)arguments[(int)ServiceArgs.BitmapAttributeFullPath];
                var myPanelId = (string)arguments[(int)ServiceArgs.PanelId];
                // The order arrives as a string parsed into a short. With 7 arguments and "3"
                // last, the order is 3; "40000" overflows short and falls back to -1, as does a
                // 5-argument call.
                short tabOrder = -1;
                if (arguments.Length == 7)
                {
                    if (!short.TryParse((string)arguments[(int)ServiceArgs.TabOrder], out tabOrder))
                    {
                        tabOrder = -1;
                    }
                }
                MyTabsPanel.AddTabPage(myOwnerId, myTabPageId, myTitleAttributeFullPath, myBitmapAttributeFullPath, myPanelId, tabOrder,true,true,"");
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of RemoveTabPage taking (owner id, page id); AddTabPagesToTabControl also
        /// executes this service id for pages in the closed list.
        /// </summary>
        private class RemoveTabPageService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.RemoveTab";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            { 
                OwnerId,
                TabPageId,
                Count
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public RemoveTabPageService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)(ServiceArgs.OwnerId)];
                var myTabPageId = (string)arguments[(int)(ServiceArgs.TabPageId)];

                MyTabsPanel.RemoveTabPage(myOwnerId, myTabPageId);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of RemoveTabPageOwner taking a single owner id.
        /// </summary>
        private class RemoveTabPagesOwnerService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.RemoveTabsOwner";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            {
                OwnerId,
                Count
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public RemoveTabPagesOwnerService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            
            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)(ServiceArgs.OwnerId)];

                MyTabsPanel.RemoveTabPageOwner(myOwnerId);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of ActivateTabPage taking (owner id, page id). Off the UI thread the
        /// activation is queued twice, once here and, if still needed, once in ActivateTabPage.
        /// </summary>
        private class ActivateTabPageService : TabsPanelService
        {
            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.ActivateTab";

            #endregion

            #region Service args

            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs 
            {
                OwnerId,
                TabPageId,
                Count 
            }

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public ActivateTabPageService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageId = (string)arguments[(int)ServiceArgs.TabPageId];

                MyTabsPanel.ActivateTabPage(myOwnerId, myTabPageId);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of ShowTabPage; the third argument must be a boxed bool, or the cast
        /// throws.
        /// </summary>
        private class ShowTabPageService : TabsPanelService
        {
            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs { OwnerId, TabPageId, ShowedState, Count }

            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.ShowTab";

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameShowedState = "showedState";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public ShowTabPageService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageId = (string)arguments[(int)ServiceArgs.TabPageId];
                var showedState = (bool)arguments[(int)ServiceArgs.ShowedState];

                MyTabsPanel.ShowTabPage(myOwnerId, myTabPageId, showedState);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of ChangeVisibilityOfTabPage; the third argument is a boxed bool and also
        /// becomes the descriptor's Visbile flag.
        /// </summary>
        private class ChangeVisibilityOfTabService : TabsPanelService
        {
            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs { OwnerId, TabPageId, Visible, Count }

            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.ChangeVisibilityOfTab";

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameShowedState = "visible";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public ChangeVisibilityOfTabService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageId = (string)arguments[(int)ServiceArgs.TabPageId];
                var showedState = (bool)arguments[(int)ServiceArgs.Visible];

                MyTabsPanel.ChangeVisibilityOfTabPage(myOwnerId, myTabPageId, showedState);
                return new object[0];
            }
        }

        /// <summary>
        /// Service form of EnableTabPage; the third argument is a boxed bool, and the state is
        /// remembered by page id even if the page does not exist yet.
        /// </summary>
        private class EnableTabPageService : TabsPanelService
        {
            // On prend le param dans l'ordre d'appel du service
            public enum ServiceArgs
            {
                OwnerId, TabPageId, EnabledState, Count
            }

            #region Service id

            public const string _ServiceId = "DeviceView.TabsPanel.EnableTab";

            #endregion

            #region Functions

            private const string _FunctionNameDoExecute = "DoExecute";

            #endregion

            #region Parameters

            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameEnabledState = "enabledState";

            #endregion

            #region Error messages

            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";

            #endregion

            #region Constructors

            public EnableTabPageService(TabsPanel myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {
            }

            #endregion

            protected override object[] LaunchService(object[] data)
            {
                var arguments = data;
                var myOwnerId = (string)arguments[(int)ServiceArgs.OwnerId];
                var myTabPageId = (string)arguments[(int)ServiceArgs.TabPageId];
                var enabled = (bool)arguments[(int)ServiceArgs.EnabledState];

                MyTabsPanel.EnableTabPage(myOwnerId, myTabPageId, enabled);
                return new object[0];
            }
        }
        #endregion
    }
}
