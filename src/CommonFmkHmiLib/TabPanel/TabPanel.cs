/*
 * Hosts a custom WinForms tab control whose pages are grouped by owner id. Each page is a
 * TabDescriptor that wraps a TabPage, a ReferencedPanelContainer, the title text and an optional
 * icon. Every public entry point re-posts itself to the UI thread through BeginInvoke when called
 * from another thread, then updates the owner list and the tab control. Pages reach the control
 * only once it is ready: a Layout or Invalidated event after the handle exists, or the first
 * BuildLayout call. Before that, only IsUsed is set, and AddTabPagesToTabControl inserts the
 * pending pages in one batch. The panel behind a page is fetched and built on first selection, and
 * DestroyLayout tears down every descriptor and removes each owner recorded through SetProperty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommonFmkMessages;
using GUILibraryInterfaces;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using ArchitectureLayer.Architecture;

namespace CommonFmkHmiLib.TabPanel
{
    /// <summary>
    /// Keeps two levels of state: tabPageOwnersData holds the owners in the order they first added
    /// a page, and each owner holds its TabDescriptors in insertion order. The tab control only
    /// shows the descriptors whose IsUsed flag is set, so a descriptor can exist while hidden and
    /// be re-inserted later without being rebuilt.
    /// </summary>
    public class TabPanel : FunctionalPanel
    {
        /// <summary>
        /// SetProperty reacts only to _PropertyOwnerIdGuiPropertyId, and DestroyLayout sends
        /// _RemoveAttributeProviderOwnerGuiPropertyId as the action name for each owner it removes.
        /// </summary>
        public const string _PropertyOwnerIdGuiPropertyId                = "PROPERTY_OWNER_ID";
        public const string _RemoveAttributeProviderOwnerGuiPropertyId   = "OWNER_ID_ATTRIBUTE_PROVIDERS_TO_REMOVE";
        public const string _AddTabPageListGuiPropertyId                = "TAB_PAGE_LIST_BUFFER_TO_ADD";
        public const string _RemoveOwnerIdGuiPropertyId                  = "OWNER_ID_TAB_PAGES_TO_REMOVE";
        public const string _KernelGuiPropertyId                         = "KERNEL";

        private const string _FunctionNameAddTabPage      = "AddTabPage";
        private const string _FunctionNameRemoveTabPage   = "RemoveTabPage";
        private const string _FunctionNameActivateTabPage = "ActivateTabPage";
        private const string _FunctionNameShowTabPage     = "ShowTabPage";
        private const string _FunctionNameEnableTabPage = "EnableTabPage";

        private const string _FunctionNameSetPropertyValue= "SetPropertyValue";

        private const string _ParameterNameMyOwnerId        = "myOwnerId";
        private const string _ParameterNameMyTabPageId      = "myTabPageId";
        private const string _ParameterNameMyTitleAttributeFullPath = "myTitleAttributeFullPath";
        private const string _ParameterNameMyPanelId = "myPanelId";

        /// <summary>
        /// The most recent owner id received through SetProperty; the same value is also appended
        /// to ownerIdList, which is what DestroyLayout iterates.
        /// </summary>
        private string guiPropertyOwnerId = null;

        /// <summary>
        /// True between the tab control's HandleCreated and HandleDestroyed events; the readiness
        /// check in TabControlInvalidated and TabControlLayout requires it.
        /// </summary>
        private bool tabControlHasHandle = false;
        /// <summary>
        /// Once true, AddTabPageToTabControl inserts pages directly; while false it only marks
        /// descriptors IsUsed. It is set from false to true exactly once, by the first qualifying
        /// Layout or Invalidated event or by BuildLayout, and nothing here sets it back to false.
        /// </summary>
        private bool tabControlIsReady = false;
        /// <summary>
        /// Owner order in this list decides where an owner's pages sit relative to other owners in
        /// ComputeTabPageTabControlIndex and AddTabPagesToTabControl, and which page
        /// ActivateTabPageFirstPage picks.
        /// </summary>
        private readonly List<TabPageOwnerData> tabPageOwnersData=new List<TabPageOwnerData>();
        /// <summary>
        /// Built over the same list instance in the constructor, so owners added to or removed from
        /// tabPageOwnersData are seen by the finder without recreating it.
        /// </summary>
        private readonly TabPageOwnerDataFinder tabPageOwnerDataFinder;
        /// <summary>
        /// One image list shared by the tab control and TabDescriptorTools; TabPage.ImageKey values
        /// set in UpdateBitmap are looked up in it.
        /// </summary>
        private readonly ImageList tabBitmaps = new ImageList();
        private readonly TabDescriptorTools tabDescriptorTools=new TabDescriptorTools();
        private readonly TabDescriptorFinder tabDescriptorFinder;

        /// <summary>
        /// Set by SetDefaultActivatedTabPageData and read by BuildLayout; when the page id is null
        /// or empty, BuildLayout activates the first page of the first owner instead.
        /// </summary>
        private string defaultActivatedTabPageOwnerId = null;
        private string defaultActivatedTabPageId = null;

        /// <summary>
        /// Created on the first CreateHMIPresenter call; SelectTabPageInTabControl and
        /// DestroyLayout send action requests through it, so they rely on that call having
        /// happened.
        /// </summary>
        private TabPanelHMIPresenter tabPanelHmiPresenter;

        private Dictionary<string, TabDescriptor> tabPagesInfo = new Dictionary<string, TabDescriptor>();

        private IContainer components;
        private Panel customPanel1;
        private CustomTabControl tabControl;

        #region Error Messages
        private const string _ErrorMsgParameterCanNotBeNullOrEmpty      = "{0}-{1} : parameter \"{2}\" can not be null or empty.";
        private const string _ErrorMsgParameterCanNotBeNull             = "{0}-{1} : parameter \"{2}\" can not be null.";
        private const string _ErrorMsgParameterCanNotRetrievePanel      = "{0}-{1} : can not retrieve the panel \"{2}\".";

        private const string _ErrorMsgTabPageAlreadyAdded               = "{0}-{1} : the tab page \"{2}\" has already been added.";
        private const string _ErrorMsgTabPageAlreadyAddedWithOwner      = "{0}-{1} : the tab page \"{2}\" has already been added with owner \"{3}\".";
        private const string _ErrorMsgCanNotFindOwner                   = "{0}-{1} : can not find the owner : \"{2}\".";
        private const string _ErrorMsgOwnerHasNotTheTabPage             = "{0}-{1} : the owner \"{2}\" has not a tab page of id \"{3}\".";
        private const string _ErrorMsgCanNotFindTabPageOfOwner          = "{0}-{1} : can not find the tab page \"{2}\" of owner \"{3}\".";
        private const string _ErrorMsgCanNotActivateHiddenTabPageOfOwner= "{0}-{1} : can not activate the hidden tab page \"{2}\" of owner \"{3}\".";
        private const string _ErrorMsgPropertyHasBadType                = "{0}-{1} : the given property value for \"{2}\" has the bad type \"{3}\" : type \"{4}\" is expected.";
        #endregion

        /// <summary>
        /// Floor for the fixed tab header width in pixels. The constructor applies it, and
        /// UpdateTabItemSize widens headers only for pages whose icon plus text is wider than this.
        /// </summary>
        private int minimalWidthItem = 185;

        /// <summary>
        /// Creates the presenter only once, so later calls return the first instance and ignore the
        /// new id. The presenter is handed to the tools on every call, and
        /// TabDescriptorTools.AddImage dereferences it, so this must run before any page with a
        /// bitmap is added.
        /// </summary>
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            if (null == tabPanelHmiPresenter)
            {
                tabPanelHmiPresenter = new TabPanelHMIPresenter(id, this);
            }
            tabDescriptorTools.MyTabPanelHMIPresenter = tabPanelHmiPresenter;
            return tabPanelHmiPresenter;
        }

        // Delegate for invoke
        private delegate void ActivateTabPageDelegate(ActivateTabPageAttribute activateTabPageAttribute);
        /// <summary>
        /// Each cached delegate points back at its own public method. An off-thread call posts that
        /// method to the UI thread through BeginInvoke and returns at once, so callers get no
        /// result and no exception from the queued work.
        /// </summary>
        private ActivateTabPageDelegate activateTabPageDelegate;

        private delegate void AddTabPageToTabControlDelegate(TabDescriptor tabDescriptor);
        private AddTabPageToTabControlDelegate addTabPageToTabControlDelegate;

        private delegate void EnableTabPageDelegate(EnableTabPageAttribute enableTabPageAttribute);
        private EnableTabPageDelegate enableTabPageDelegate;

        /// <summary>
        /// SetProperty takes an object value; method group conversion still binds it here, because
        /// a string argument is accepted by an object parameter.
        /// </summary>
        public delegate void SetPropertyDelegate(string properyID, string propertyValue);
        private SetPropertyDelegate setPropertyDelegate;

        public delegate void RemoveTabPageDelegate(RemoveTabPageAttribute removeTabPageAttribute);
        private RemoveTabPageDelegate removeTabPageDelegate;

        public delegate void AddTabPageDelegate(List<AddTabPageAttribute> addTabPageAttribute);
        private AddTabPageDelegate addTabPageDelegate;

        private delegate void SetRemoveInProgressFlagDelegate(bool flag);
        private SetRemoveInProgressFlagDelegate setRemoveInProgressFlagDelegate;

        private delegate void ShowTabPageDelegate(ShowTabPageAttribute showTabPageAttribute);
        private ShowTabPageDelegate showTabPageDelegate;

        private delegate void ChangeVisibilityOfTabPageDelegate(TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute);
        private ChangeVisibilityOfTabPageDelegate changeVisibilityOfTabPageDelegate;

        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        public TabPanel()
        {
            // InitializeComponent creates tabControl and customPanel1, so it has to run before any
            // of the event subscriptions below touch them.
            InitializeComponent();
            //
            // Event to register
            //
            tabControl.HandleCreated     += TabControlHandleCreated;
            tabControl.HandleDestroyed   += TabControlHandleDestroyed;
            // Layout and Invalidated are the two events that can flip tabControlIsReady once the
            // handle exists, which flushes all pending pages into the control.
            tabControl.Invalidated       += TabControlInvalidated;
            tabControl.Layout            += TabControlLayout;

            // Selection changes made by the user or by code go through SelectedIndexChanged, which
            // triggers the lazy loading of the selected page's panel.
            tabControl.SelectedIndexChanged += SelectedIndexChanged;
            // tabControl.Parent is customPanel1, assigned inside InitializeComponent.
            tabControl.Parent.SizeChanged +=OnParentSizeChanged;
            

            // Fixed size mode with a width of minimalWidthItem makes every header start at 185
            // pixels, and keeps the designer's height of 35.
            tabControl.SizeMode = TabSizeMode.Fixed;
            tabControl.ItemSize = new Size(minimalWidthItem, tabControl.ItemSize.Height);

            //
            // Delegate
            //
            activateTabPageDelegate = ActivateTabPage;
            addTabPageToTabControlDelegate = AddTabPageToTabControl;
            addTabPageDelegate = AddTabPage;
            removeTabPageDelegate = RemoveTabPage;
            setPropertyDelegate = SetProperty;
            setRemoveInProgressFlagDelegate = SetRemoveInProgressFlag;
            changeVisibilityOfTabPageDelegate = ChangeVisibilityOfTabPage;
            showTabPageDelegate = ShowTabPage;
            enableTabPageDelegate = EnableTabPage;
            
            //
            // Link Components
            //
            tabControl.ImageList = tabBitmaps;
            // The tools add images to this same list, so the keys they add resolve directly when a
            // page's ImageKey is drawn by the tab control.
            tabDescriptorTools.MyImageList = tabBitmaps;

            // The finder keeps a reference to tabPageOwnersData itself, not a copy.
            tabPageOwnerDataFinder = new TabPageOwnerDataFinder(tabPageOwnersData);
            tabDescriptorFinder = new TabDescriptorFinder();
           
        }
        
        void OnParentSizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Destroy all components
        /// </summary>
        ~TabPanel()
        {
            // Detaches the handlers attached in the constructor and empties the owner list and the
            // image list.
            tabControl.Parent.SizeChanged -= OnParentSizeChanged;
            tabControl.Invalidated -= TabControlInvalidated;
            tabControl.Layout -= TabControlLayout;
            tabControl.HandleCreated -= TabControlHandleCreated;
            tabControl.HandleDestroyed -= TabControlHandleDestroyed;

            activateTabPageDelegate = null;
            addTabPageToTabControlDelegate = null;

            tabPageOwnersData.Clear();
            tabBitmaps.Images.Clear();
        }

        /// <summary>
        /// Add a new tab page in the tab panel.
        /// </summary>
        /// <param name="">See CommonFmkMessages.AddTabPageAttribute</param>
        public void AddTabPage(List<AddTabPageAttribute> tabPageAttributes)
        {
            // Off the UI thread the whole batch is queued and this call returns immediately; the
            // pages appear later, when the UI thread processes the message.
            if (InvokeRequired)
            {
                BeginInvoke(addTabPageDelegate, tabPageAttributes);
                return;
            }
            // Suspending layout around the batch lets the control lay out once, after all pages in
            // the list have been inserted.
            tabControl.SuspendLayout();
            foreach (AddTabPageAttribute addTabPageAttribute in tabPageAttributes)
            {
                string ownerId = addTabPageAttribute.OwnerID;
                var tabPageId = addTabPageAttribute.TabPageID;
                var titleAttributeId = addTabPageAttribute.TitleAttributeID;
                var titleAttribute = addTabPageAttribute.TitleAttribute;
                var bitmapAttributeId = addTabPageAttribute.BitmapAttributeID;
                var bitmapAttribute = addTabPageAttribute.BitmapAttribute;
                var panelPath = addTabPageAttribute.PanelID;
                var order = addTabPageAttribute.TabOrder;
                var visible = addTabPageAttribute.Visible;
                var helpContext = addTabPageAttribute.HelpContext;
                bool closable = addTabPageAttribute.Closable;

                // Page ids must be unique across all owners. A page id already held by any owner
                // is skipped silently, so for duplicates the first registration wins, including a
                // duplicate that appears earlier in the same batch.
                string tabPageOwnerId = CheckTabPageAlreadyAdded(tabPageId);
                if (null == tabPageOwnerId)
                {

                    #region Retrieve the panel
                    // The container only records the owner name and panel id here; the real panel
                    // is fetched by GetReferencedPanel when the page is first selected.
                    ReferencedPanelContainer userPanel = new ReferencedPanelContainer();
                    userPanel.UIOwnerName = ownerId;
                    userPanel.PSReferencedPanelId.identifierPanel = panelPath;

                    #endregion Retrieve the panel

                    #region Create the tabDescriptor
                    if (null != userPanel)
                    {
                        // An owner entry is created on its first page and appended at the end,
                        // which fixes its position relative to other owners for as long as it
                        // exists.
                        TabPageOwnerData tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(ownerId);
                        if (tabPageOwnerData == null)
                        {
                            tabPageOwnerData = new TabPageOwnerData(ownerId);
                            tabPageOwnersData.Add(tabPageOwnerData);
                        }
                        if (tabDescriptorFinder.FindTabIndex(tabPageOwnerData.TabDescriptors, tabPageId) == -1)
                        {
                            // The descriptor builds its TabPage, title text and icon immediately,
                            // even if the page will stay hidden.
                            TabDescriptor tabDescriptor = new TabDescriptor(tabPageOwnerData, tabPageId, titleAttributeId,
                                                    titleAttribute, bitmapAttributeId, bitmapAttribute,
                                                    userPanel, tabDescriptorTools, order, visible, helpContext);
                            tabPageOwnerData.TabDescriptors.Add(tabDescriptor);

                            tabControl.AddTabPageAttributeInfo(titleAttribute, addTabPageAttribute);

                            // A hidden page still gets a descriptor but stays with IsUsed false
                            // until ShowTabPage or ChangeVisibilityOfTabPage adds it.
                            if (visible)
                            {
                                AddTabPageToTabControl(tabDescriptor);
                            }
                        }
                    }
                    #endregion Create the tabDescriptor
                }
            }
            tabControl.ResumeLayout();
        }

        /// <summary>
        /// Remove a tab page in the tab panel.
        /// </summary>
        /// <param name=""> See CommonFmkMessages.RemoveTabPageAttribute </param>
        public void RemoveTabPage(RemoveTabPageAttribute removeTabPageAttribute)
        {

            // An unknown owner or page id does nothing. Otherwise the page's referenced panel is
            // released, the page leaves the control and its descriptor is dropped from the owner.
            if (InvokeRequired)
            {
                BeginInvoke(removeTabPageDelegate, removeTabPageAttribute);
                return;
            }
            var ownerId = removeTabPageAttribute.OwnerID;
            var tabPageId = removeTabPageAttribute.TabPageID;

            TabPageOwnerData tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(ownerId);
            if (tabPageOwnerData != null)
            {
                int tabIndex = tabDescriptorFinder.FindTabIndex(tabPageOwnerData.TabDescriptors, tabPageId);
                if (tabIndex != -1)
                {
                    TabDescriptor tabDescriptor = tabPageOwnerData.TabDescriptors[tabIndex];
                    RemoveTabPageFromTabControl(tabDescriptor);
                    // The owner entry stays in tabPageOwnersData even when this empties it; only
                    // RemoveTabPageOwner removes owners.
                    tabPageOwnerData.TabDescriptors.Remove(tabDescriptor);
                }
            }
        }

        /// <summary>
        /// Remove all tab pages of an owner in the tab panel.
        /// </summary>
        /// <param name="myOwnerId">The owner id.</param>
        public void RemoveTabPageOwner(string myOwnerId)
        {
            // Removes every page of the owner and then the owner entry. An unknown owner id does
            // nothing.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { RemoveTabPageOwner(myOwnerId); }));
                return;
            }
            TabPageOwnerData tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData != null)
            {
                tabControl.SuspendLayout();
                // Walks backwards because RemoveTabPage removes from this same list. Already on
                // the UI thread, each call runs synchronously, so with three pages it removes
                // indexes 2, 1, 0 without skipping any.
                for (int i = tabPageOwnerData.TabDescriptors.Count - 1; i >= 0; i--)
                {
                    if (tabPageOwnerData.TabDescriptors[i].MyId != null)
                    {
                        // A failure while removing one page is swallowed, so the remaining pages
                        // and the owner entry are still removed.
                        try
                        {
                            RemoveTabPageAttribute removeTabPageAttribute = new RemoveTabPageAttribute();
                            removeTabPageAttribute.OwnerID = myOwnerId;
                            removeTabPageAttribute.TabPageID = tabPageOwnerData.TabDescriptors[i].MyId;
                            RemoveTabPage(removeTabPageAttribute);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // The owner entry goes last, once all its descriptors have been processed.
                tabPageOwnersData.Remove(tabPageOwnerData);
                tabControl.ResumeLayout();
                
            }
        }

        /// <summary>
        /// Activate a tab page in the tab panel.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="tabPageId">The tab page id.</param>
        public void ActivateTabPage(ActivateTabPageAttribute activateTabPageAttribute)
        { 

            // A known page is selected only when IsUsed is true, so a hidden page is silently
            // ignored. An unknown owner or page id falls back to the first page of the first
            // owner.
            if (InvokeRequired)
            {
                BeginInvoke(activateTabPageDelegate, activateTabPageAttribute);
                return;
            }
            var ownerId = activateTabPageAttribute.OwnerID;
            var tabPageId = activateTabPageAttribute.TabPageID;

            TabDescriptor tabDescriptor = GetTabDescriptor(ownerId, tabPageId);
            if (tabDescriptor != null)
            {
                if (tabDescriptor.IsUsed)
                {
                    SelectTabPageInTabControl(tabDescriptor);
                }
            }
            else
            {
                // This cannot loop: ActivateTabPageFirstPage passes ids taken from existing
                // descriptors, so the nested ActivateTabPage finds a descriptor and does not reach
                // this branch again.
                ActivateTabPageFirstPage();
            }
        }

        public void ActivateTabPageFirstPage()
        {
            // Only the first owner is considered. If the owner list is empty, or the first owner
            // has no pages, nothing is selected even when later owners have pages.
            if (tabPageOwnersData.Count > 0 && tabPageOwnersData[0].TabDescriptors.Count > 0)
            {
                ActivateTabPageAttribute activateTabPageAttribute = new ActivateTabPageAttribute();
                activateTabPageAttribute.OwnerID = tabPageOwnersData[0].Id; //array0 corresponds to the 0 index
                activateTabPageAttribute.TabPageID = tabPageOwnersData[0].TabDescriptors[0].MyId;//array1 corresponds to the 0 index 
                ActivateTabPage(activateTabPageAttribute);
            }
        }

        /// <summary>
        /// Show or not a tab page.
        /// 
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="tabPageId">The tab page id.</param>
        /// <param name="showedState">true if the tab page is visible, false otherwise.</param>
        public void ShowTabPage(ShowTabPageAttribute showTabPageAttribute)
        {
            // Unlike ChangeVisibilityOfTabPage, this leaves Visbile unchanged, and hiding goes
            // through RemoveTabPageFromTabControl, which also releases the page's referenced
            // panel.
            if (InvokeRequired)
            {
                BeginInvoke(showTabPageDelegate, showTabPageAttribute);
                return;
            }
            var ownerId = showTabPageAttribute.OwnerID;
            var tabPageId = showTabPageAttribute.TabPageID;
            var showedState= showTabPageAttribute.ShowedState;

            TabDescriptor tabDescriptor = GetTabDescriptor(ownerId, tabPageId);
            if (tabDescriptor != null)
            {
                if (showedState)
                {
                    if (!tabDescriptor.IsUsed)
                    {
                        AddTabPageToTabControl(tabDescriptor);
                    }
                }
                else if (tabDescriptor.IsUsed)
                {
                    RemoveTabPageFromTabControl(tabDescriptor);
                }
             }
        }


        /// <summary>
        /// Records the new state in Visbile. Hiding uses RemoveTabPageFromTabControlForVisibility,
        /// which keeps the referenced panel, so an already built panel is reused when the page is
        /// shown again.
        /// </summary>
        public void ChangeVisibilityOfTabPage(TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute)
        {
            if (InvokeRequired)
            {
                BeginInvoke(changeVisibilityOfTabPageDelegate, tabPageVisibilityChangeAttribute);
                return;
            }
            var ownerId = tabPageVisibilityChangeAttribute.OwnerID;
            var tabPageId = tabPageVisibilityChangeAttribute.TabPageID;
            var showedState = tabPageVisibilityChangeAttribute.ShowedState;

            TabDescriptor tabDescriptor = GetTabDescriptor(ownerId, tabPageId);
            if (tabDescriptor != null)
            {
                tabDescriptor.Visbile = showedState;
                if (showedState)
                {
                    if (!tabDescriptor.IsUsed)
                    {
                        AddTabPageToTabControl(tabDescriptor);
                    }
                }
                else if (tabDescriptor.IsUsed)
                {
                    RemoveTabPageFromTabControlForVisibility(tabDescriptor);
                }
            }
        }

        /// <summary>
        /// Enable or disable a tab page.
        /// </summary>
        /// <param name="enableTabPageAttribute">See CommonFmkMessages.EnableTabPageAttribute</param>
        public void EnableTabPage(EnableTabPageAttribute enableTabPageAttribute)
        {
            // Only toggles TabPage.Enabled. The page stays in the control, and IsUsed is
            // unchanged.
            if (InvokeRequired)
            {
                BeginInvoke(enableTabPageDelegate, enableTabPageAttribute);
                return;
            }
            var ownerId = enableTabPageAttribute.OwnerID;
            var tabPageId = enableTabPageAttribute.TabPageID;
            var enableState = enableTabPageAttribute.EnableState;

            TabDescriptor tabDescriptor = GetTabDescriptor(ownerId, tabPageId);
            if (tabDescriptor != null)
            {
                tabDescriptor.MyTabPage.Enabled = enableState;
            }
        }
        
        /// <summary>
        /// Add a tab descriptor to the tab control.
        /// The tab descriptor is not already use or not.
        /// </summary>
        /// <param name="tabDescriptor">The tab descriptor to use in the tab control.</param>
        private void AddTabPageToTabControl(TabDescriptor tabDescriptor)
        {
            // IsUsed is set whether or not the control is ready. Before readiness the page is only
            // flagged, and AddTabPagesToTabControl inserts it later with the other flagged
            // descriptors.
            if (InvokeRequired)
            {
                BeginInvoke(addTabPageToTabControlDelegate, tabDescriptor);
                return;
            }
          
            if (tabControlIsReady)
            {
                ComputeTabPageTabControlIndex(tabDescriptor);
                tabDescriptor.ReferencedPanelContainer.Visible = true;
                // Header widths follow title and parent changes through this subscription; both
                // removal paths unsubscribe when they take the page out of the control.
                tabDescriptor.OnTitleChanged += UpdateTabItemSize;
                // MyTabOrder is used as an insert position only when it lies between 0 and
                // Count-1. For example, with 3 pages present, order 1 inserts at index 1 and
                // shifts the later pages right, while order 3, 7 or -1 appends at the end.
                if (tabDescriptor.MyTabOrder != -1 && tabDescriptor.MyTabOrder >= 0 && tabDescriptor.MyTabOrder < tabControl.TabPages.Count)
                {
                    tabControl.TabPages.Insert(tabDescriptor.MyTabOrder, tabDescriptor.MyTabPage);
                }
                else
                {
                    tabControl.TabPages.Add(tabDescriptor.MyTabPage);
                }
            }
            tabDescriptor.IsUsed = true;
        }

        /// <summary>
        /// Measures each page's icon width plus text width and widens ItemSize to the largest value
        /// above minimalWidthItem. For example, pages of 32+160 and 32+180 pixels end at 212. If no
        /// page exceeds 185, ItemSize is left as it was, so headers are never narrowed here.
        /// </summary>
        private void UpdateTabItemSize()
        {
            Size control = tabControl.Size;

            if (null != tabControl)
            {
                Graphics canvas = tabControl.CreateGraphics();
                int widthItem = 0;
                int iconWidth = 0;
                int textWidth = 0;
                int newWidthItem;
                foreach (TabPage page in tabControl.TabPages)
                {
                   if (tabControl.ImageList.Images.ContainsKey(page.ImageKey))
                    {
                        iconWidth = tabControl.ImageList.Images[page.ImageKey].Width;
                    }

                    // MeasureString returns a float width; Convert.ToInt32 rounds it to the
                    // nearest whole pixel.
                    textWidth = Convert.ToInt32(canvas.MeasureString(page.Text, page.Font).Width);
                    newWidthItem = iconWidth + textWidth;
                    if ((newWidthItem > widthItem) && (newWidthItem > minimalWidthItem))
                    {
                        widthItem = newWidthItem;
                        tabControl.ItemSize = new System.Drawing.Size(widthItem, tabControl.ItemSize.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Check if the tab page has been already added in the tab panel or not.
        /// </summary>
        /// <param name="tabPageId">The tab page id.</param>
        /// <returns>a string whose value is the tab page owner id (true) or null (false).</returns>
        private string CheckTabPageAlreadyAdded(string tabPageId)
        {
            // Linear scan over all owners. It returns the id of the first owner holding the page
            // id, or null when no owner holds it.
            for (int i = 0, count = tabPageOwnersData.Count; i < count; i++)
            {
                List<TabDescriptor> tabDescriptors = tabPageOwnersData[i].TabDescriptors;
                if (tabDescriptorFinder.FindTabIndex(tabDescriptors, tabPageId) != -1)
                {
                    return tabPageOwnersData[i].Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Add to the tab control all the visible tab page descriptors not already used.
        /// </summary>
        private void AddTabPagesToTabControl()
        {
            // Runs only when tabControlIsReady flips from false to true, so none of these pages
            // are in the control yet. It gathers every descriptor in owner order, optionally sorts
            // them, then inserts those with IsUsed set.
            tabControl.SuspendLayout();

            List<TabDescriptor> tabDescriptorsInOrder = new List<TabDescriptor>();
            bool hasOrder = false;
            for (int j = tabPageOwnersData.Count, i = 0; i < j; i++)
            {
                IList<TabDescriptor> tabDescriptors = tabPageOwnersData[i].TabDescriptors;
                for (int l = tabDescriptors.Count, k = 0; k < l; k++)
                {
                    TabDescriptor tabDescriptor = tabDescriptors[k];
                    // Sorting happens only if at least one descriptor has an order of 0 or more.
                    // For orders -1,-1 the insertion order is kept. Once sorted, -1 entries come
                    // first, and because List.Sort is unstable, equal orders may swap.
                    hasOrder |= tabDescriptor.MyTabOrder > -1;
                    tabDescriptorsInOrder.Add(tabDescriptor);
                }
            }

            if (hasOrder)
            {
                tabDescriptorsInOrder.Sort();
            }

            foreach (TabDescriptor tabDescriptorInOrder in tabDescriptorsInOrder)
            {
                if (tabDescriptorInOrder.IsUsed)
                {
                    tabDescriptorInOrder.OnTitleChanged += UpdateTabItemSize;
                    // Inserting in ascending order means each position is normally not yet valid.
                    // For example, orders 0,1,2: order 0 with Count 0 appends, order 1 with Count
                    // 1 appends, order 2 with Count 2 appends, which gives the intended sequence.
                    if (tabDescriptorInOrder.MyTabOrder != -1 && tabDescriptorInOrder.MyTabOrder >= 0 &&
                        tabDescriptorInOrder.MyTabOrder < tabControl.TabPages.Count)
                    {
                        tabControl.TabPages.Insert(tabDescriptorInOrder.MyTabOrder, tabDescriptorInOrder.MyTabPage);
                    }
                    else
                    {
                        tabControl.TabPages.Add(tabDescriptorInOrder.MyTabPage);
                    }
                }
            }

            tabControl.ResumeLayout();
        }


        /// <summary>
        /// Remove from the tab control all the visible tab page descriptors already added.
        /// </summary>
        /// <param name="tabDescriptor">The tab descriptor containing tab page to remove.</param>
        private void RemoveTabPageFromTabControl(TabDescriptor tabDescriptor)
        {
            // Hands the page's container back through ReleaseReferencedPanel, so the next
            // selection of this page has to load the panel again.
            TabPage tabPage = tabDescriptor.MyTabPage;
            ReferencedPanelContainer userPanel = tabDescriptor.ReferencedPanelContainer;
            string userPanelOwnerID = userPanel.UIOwnerName;
            ReleaseReferencedPanel(tabDescriptor.MyOwner.Id, userPanel);
            // The page may not be in the control, for instance before readiness, so detaching is
            // guarded; IsUsed is cleared either way so the page counts as hidden.
            if (tabControl.TabPages.Contains(tabPage))
            {
                tabDescriptor.OnTitleChanged -= UpdateTabItemSize;
                tabControl.TabPages.Remove(tabPage);
            }
            tabDescriptor.IsUsed = false;
        }

        /// <summary>
        /// Same as RemoveTabPageFromTabControl, but the referenced panel is kept, so a later show
        /// reuses the built panel.
        /// </summary>
        private void RemoveTabPageFromTabControlForVisibility(TabDescriptor tabDescriptor)
        {
            TabPage tabPage = tabDescriptor.MyTabPage;
            if (tabControl.TabPages.Contains(tabPage))
            {
                tabDescriptor.OnTitleChanged -= UpdateTabItemSize;
                tabControl.TabPages.Remove(tabPage);
            }
            tabDescriptor.IsUsed = false;
        }
        
        /// <summary>
        /// Use a tab page with a tab page descriptor.
        /// </summary>
        /// <param name="myOwnerId">The owner id of the tab descriptor.</param>
        /// <param name="myTabPageId">The tab page id of the tab descriptor.</param>
        private void SelectTabPageInTabControl(TabDescriptor tabDescriptor)
        {
            // Does nothing for a page that is not currently in the control. Setting SelectedTab
            // raises SelectedIndexChanged, which queues another call for the same descriptor; on
            // that pass the selection no longer changes, so no further event follows.
            if (tabControl.TabPages.Contains(tabDescriptor.MyTabPage))
            {

                tabControl.SelectedTab = tabDescriptor.MyTabPage;
                // The presenter is told the active page id on every selection, including repeated
                // ones.
                tabPanelHmiPresenter.SendPerformActionRequest("ChangeActiveTabID", tabDescriptor.MyId);

                ReferencedPanelContainer refPanel = tabDescriptor.ReferencedPanelContainer;
                // First selection fetches the panel and builds it with an empty context, showing a
                // wait cursor and disabling the panel meanwhile. Later selections instead send
                // UPDATE_CURRENT_SELECTED_PANEL, when the panel supports it.
                if (!refPanel.HasChild())
                {
                    if (Parent != null)
                    {
                        Parent.Cursor = Cursors.WaitCursor;
                    }
                    Enabled = false;
                    GetReferencedPanel(tabDescriptor.MyOwner.Id, refPanel);
                    refPanel.BuildLayout("");
                    Enabled = true;
                    if (Parent != null)
                    {
                        Parent.Cursor = Cursors.Default;
                    }
                }
                else if (refPanel != null && refPanel.ReferencedPanel != null && refPanel.ReferencedPanel.IsPropertySupported("UPDATE_CURRENT_SELECTED_PANEL"))
                {
                    refPanel.ReferencedPanel.SetPropertyValue("UPDATE_CURRENT_SELECTED_PANEL", null);
                }

                if (IsHandleCreated)
                {
                    // Focus is posted so it runs after the current message finishes. BeginInvoke
                    // needs a window handle, hence the IsHandleCreated check.
                    BeginInvoke(new MethodInvoker(delegate { tabControl.Focus(); }));
                }
                   
            }
        }

        /// <summary>
        /// Compute the tab page index in the tab control.
        /// </summary>
        /// <param name="tabDescriptor">The</param>
        /// <returns></returns>
        private int ComputeTabPageTabControlIndex(TabDescriptor tabDescriptor)
        {
            // Counts the used descriptors placed before this one: all of the earlier owners' pages
            // plus the earlier pages of its own owner. For example, owner A with a1 used and a2
            // hidden, and owner B with b1 used, gives 2 for B's second page. An unknown owner
            // gives 0.
            int tabIndex = 0;
            int index = tabPageOwnerDataFinder.FindOwnerIndex(tabDescriptor.MyOwner.Id);
            for (int i = 0; i <= index; i++)
            {
                TabPageOwnerData tabPageOwnerData = tabPageOwnersData[i];
                int maxTabIndex;
                if (i < index)
                {
                    maxTabIndex = tabPageOwnerData.TabDescriptors.Count;
                }
                else
                {
                    maxTabIndex = tabPageOwnerData.TabDescriptors.IndexOf(tabDescriptor);
                }
                for (int j = 0; j < maxTabIndex; j++)
                {
                    if (tabPageOwnerData.TabDescriptors[j].IsUsed)
                    {
                        tabIndex += 1;
                    }
                }
            }
            return tabIndex;
        }

        /// <summary>
        /// Looks only inside the named owner and returns null when either the owner or the page id
        /// is unknown.
        /// </summary>
        private TabDescriptor GetTabDescriptor(string myOwnerId, string myTabPageId)
        {
            TabDescriptor retTabDescriptor = null;
            TabPageOwnerData tabPageOwnerData = tabPageOwnerDataFinder.FindOwnerData(myOwnerId);
            if (tabPageOwnerData != null)
            {
                retTabDescriptor = tabDescriptorFinder.FindTabDescriptor(tabPageOwnerData.TabDescriptors, myTabPageId);
            }
            return retTabDescriptor;
        }

        /// <summary>
        /// Both this handler and TabControlLayout make the first qualifying event after handle
        /// creation mark the control ready and flush the pending pages; later events do nothing.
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

        /// <summary>
        /// Only the handle flag is cleared; tabControlIsReady stays true, so pages keep going
        /// straight into the control.
        /// </summary>
        private void TabControlHandleDestroyed(object sender, EventArgs eventArgs)
        {
            tabControlHasHandle = false;
        }

        /// <summary>
        /// Finds the descriptor owning the selected page by scanning every owner. Nothing happens
        /// while removingInProgress is set, so removals that move the selection do not load panels.
        /// With a handle, the load is posted so the selection change completes first.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            TabDescriptor tabDescriptor = null;
            foreach (var tabPageOwnerData in tabPageOwnersData)
            {
                foreach (var tab in tabPageOwnerData.TabDescriptors)
                {
                    if (tab.MyTabPage == tabControl.SelectedTab)
                    {
                        tabDescriptor = tab;
                    }
                }
            }
            if (tabDescriptor != null && !removingInProgress)
            {
                SelectTabPageInTabControlDelegate selectTabPageInTabControlDelegate = new SelectTabPageInTabControlDelegate(SelectTabPageInTabControl);
                if (IsHandleCreated) BeginInvoke(selectTabPageInTabControlDelegate, new object[] { tabDescriptor });
                else
                {
                    SelectTabPageInTabControl(tabDescriptor);
                }
            }
        }

        private delegate void SelectTabPageInTabControlDelegate(TabDescriptor selectedTabDescriptor);

        /// <summary>
        /// Set by external callers around batch removals to silence SelectedIndexChanged; removals
        /// here never set it themselves.
        /// </summary>
        public void SetRemoveInProgressFlag(bool flag)
        {
            if (InvokeRequired)
            {
                BeginInvoke(setRemoveInProgressFlagDelegate, flag);
                return;
            }
            removingInProgress = flag;
        }

        /// <summary>
        /// Descends the control tree and stops at each IPanelContainer, letting that container
        /// build its own subtree with the given context.
        /// </summary>
        private static void _BuildLayout(Control control, string context)
        {
            for (int i = 0, count = control.Controls.Count; i < count; i++)
            {
                Control child = control.Controls[i];
                if (child is IPanelContainer)
                {
                    (child as IPanelContainer).BuildLayout(context);
                }
                else
                {
                    _BuildLayout(child, context);
                }
            }
        }

        /// <summary>
        /// Mirror of _BuildLayout: each IPanelContainer found destroys its own subtree, and other
        /// controls are searched recursively.
        /// </summary>
        private static void _DestroyLayout(Control control)
        {
            for (int i = 0, count = control.Controls.Count; i < count; i++)
            {
                Control child = control.Controls[i];
                if (child is IPanelContainer)
                {
                    (child as IPanelContainer).DestroyLayout();
                }
                else
                {
                    _DestroyLayout(child);
                }
            }
        }

        /// <summary>
        /// The first call marks the control ready and inserts the pending pages. Later calls
        /// rebuild every descriptor's container with an empty context, hidden pages included.
        /// Either way a page is then activated: the configured default or, failing that, the first
        /// one.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            if (!tabControlIsReady)
            {
                tabControlIsReady = true;
                AddTabPagesToTabControl();
                
            }
            else
            {
                foreach (TabPageOwnerData tabPageOwnerData in tabPageOwnersData)
                {
                    foreach (TabDescriptor tabDescriptor in tabPageOwnerData.TabDescriptors)
                    {
                        if (tabDescriptor.ReferencedPanelContainer != null)
                        {
                            tabDescriptor.ReferencedPanelContainer.BuildLayout("");
                        }
                    }
                } 
            }

            // If the default ids do not match a descriptor, ActivateTabPage itself falls back to
            // the first page of the first owner.
            if (!string.IsNullOrEmpty(defaultActivatedTabPageId))
            {
                ActivateTabPageAttribute activateTabPageAttribute = new ActivateTabPageAttribute();
                activateTabPageAttribute.OwnerID = defaultActivatedTabPageOwnerId;
                activateTabPageAttribute.TabPageID = defaultActivatedTabPageId;
                ActivateTabPage(activateTabPageAttribute);
            }
            else
            {
                ActivateTabPageFirstPage();
            }
        }



        /// <summary>
        /// Expects at least two entries: index 0 is the owner id and index 1 is the page id. A null
        /// list leaves the previous defaults in place.
        /// </summary>
        public void SetDefaultActivatedTabPageData(List<string> defaultActivatedTabPageData)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { SetDefaultActivatedTabPageData(defaultActivatedTabPageData); }));
                return;
            }
            if(null != defaultActivatedTabPageData)
            {
                defaultActivatedTabPageOwnerId = defaultActivatedTabPageData[0];
                defaultActivatedTabPageId = defaultActivatedTabPageData[1];
            }                      
        }

        /// <summary>
        /// Destroys every descriptor's container and releases its icon and ParentChanged handler.
        /// It then removes each owner recorded through SetProperty and reports it to the presenter,
        /// before the base teardown. Owners never named through SetProperty keep their entries.
        /// </summary>
        public override void DestroyLayout()
        {
            foreach (TabPageOwnerData tabPageOwnerData in tabPageOwnersData)
            {
                foreach (TabDescriptor tabDescriptor in tabPageOwnerData.TabDescriptors)
                {
                    if (tabDescriptor.ReferencedPanelContainer != null)
                    {
                        tabDescriptor.ReferencedPanelContainer.DestroyLayout();
                    }
                    tabDescriptor.Release();
                }
            }

            foreach(string ownerId in ownerIdList)
            {
                RemoveTabPageOwner(ownerId);
                tabPanelHmiPresenter.SendPerformActionRequest(_RemoveAttributeProviderOwnerGuiPropertyId, ownerId);
            }

            base.DestroyLayout();
        }

        public override void Unload()
        {
            base.Unload();
        }


        /// <summary>
        /// Becomes true on the first SetKernel call; this method is the only place that reads it.
        /// </summary>
        bool kernelSet = false;
        public override void SetKernel(IKernel kernel1)
        {
            base.SetKernel(kernel1);
            if (!kernelSet)
            {
                kernelSet = true;
            }
        }

        /// <summary>
        /// Handles only PROPERTY_OWNER_ID with a string value; any other name or value type is
        /// ignored. Each new owner id is added once to ownerIdList, which DestroyLayout later
        /// walks.
        /// </summary>
        public void SetProperty(string propertyName, object propertyValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(setPropertyDelegate, new object[] { propertyName, propertyValue });
                return;
            }
            if (propertyName != null && propertyName == _PropertyOwnerIdGuiPropertyId)
            {
                if (propertyValue != null && propertyValue is string)
                {
                    guiPropertyOwnerId = (string)propertyValue;
                    if (!ownerIdList.Contains(guiPropertyOwnerId))
                    {
                        ownerIdList.Add(guiPropertyOwnerId);
                    }
                }
            }
        }
        

       
        /// <summary>
        /// Forwards the tab control's RemoveTabPage event; a null attribute is ignored.
        /// </summary>
        private void tabControl_RemoveTabPage(object sender,RemoveTabPageAttribute removeTabPageAttribute )
        {
            if (removeTabPageAttribute != null)
            {
                RemoveTabPage(removeTabPageAttribute);
            }
        }

        private ToolStripItem toolStripItem;
        /// <summary>
        /// Wraps the single attribute from the tab control's event in a one-item list, so it goes
        /// through the same batch path and duplicate check as presenter requests.
        /// </summary>
        private void tabControl_AddTabPage(object sender, AddTabPageAttribute addTabPageAttribute)
        {
            if (addTabPageAttribute != null)
            {
                List<AddTabPageAttribute> AttributeList = new List<AddTabPageAttribute>();
                AttributeList.Add(addTabPageAttribute);
                AddTabPage(AttributeList);
            }
        }

        /// <summary>
        /// Forwards the tab control's visibility event to ChangeVisibilityOfTabPage, which keeps
        /// the referenced panel when hiding; a null attribute is ignored.
        /// </summary>
        private void tabControl_ChangeVisibility(object sender, TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute)
        {
            if (tabPageVisibilityChangeAttribute != null)
            {
                ChangeVisibilityOfTabPage(tabPageVisibilityChangeAttribute);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container created in InitializeComponent is disposed only on an
            // explicit Dispose call, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer layout: customPanel1 fills the panel with 5 pixels of top padding and hosts
        /// tabControl. Tab headers start at 185 by 35 in fixed size mode, and the control's
        /// RemoveTabPage, AddTabPage and ChangeVisibility events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.customPanel1 = new System.Windows.Forms.Panel();
            this.tabControl = new CustomTabControl();
            this.customPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // customPanel1
            // 
            this.customPanel1.BackColor = System.Drawing.Color.Transparent;
            this.customPanel1.Controls.Add(this.tabControl);
            this.customPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customPanel1.Location = new System.Drawing.Point(0, 0);
            this.customPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.customPanel1.Size = new System.Drawing.Size(977, 566);
            this.customPanel1.TabIndex = 2;
            // 
            // tabControl
            // 
            this.tabControl.AllowDrop = true;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.IsMouseOver = false;
            this.tabControl.ItemSize = new System.Drawing.Size(185, 35);
            this.tabControl.Location = new System.Drawing.Point(0, 5);
            this.tabControl.MinimumSize = new System.Drawing.Size(200, 100);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTabFont = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl.ShowTabCloser = true;
            this.tabControl.Size = new System.Drawing.Size(977, 561);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.TabHeaderCurve = 8;
            this.tabControl.TabHeaderGap = 5;
            this.tabControl.TabIndex = 0;
            this.tabControl.RemoveTabPage += new CustomTabControl.RemoveTabPageDelegate(this.tabControl_RemoveTabPage);
            this.tabControl.AddTabPage += new CustomTabControl.AddTabPageDelegate(this.tabControl_AddTabPage);
            this.tabControl.ChangeVisibility += new CustomTabControl.ChangeVisibilityDelegate(this.tabControl_ChangeVisibility);
            // 
            // TabPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.customPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(300, 100);
            this.Name = "TabPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.Size = new System.Drawing.Size(977, 566);
            this.customPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Find Helpers
        /// <summary>
        /// Pre-compiled tab page owner finder.
        /// </summary>
        private class TabPageOwnerDataFinder
        {

            /// <summary>
            /// The searched id is kept in a field so that HasOwner can be passed to FindIndex as a
            /// plain method group. Each search overwrites it, so searches are meant to run one at a
            /// time on the UI thread.
            /// </summary>
            private string ownerToFind = null;
            private readonly List<TabPageOwnerData> tabPageOwnersData;

            /// <summary>
            /// Initialize a new instance
            /// </summary>
            /// <param name="myTabPageOwners"></param>
            public TabPageOwnerDataFinder(List<TabPageOwnerData> myTabPageOwners)
            {
                tabPageOwnersData = myTabPageOwners;
            }

            /// <summary>
            /// Search in the tab page owners the index if found.
            /// </summary>
            /// <param name="theSearchedOwner">The searched tab page owner</param>
            /// <returns>the index in the tab page owner list or -1.</returns>
            public int FindOwnerIndex(string theSearchedOwner)
            {
                // Returns the index of the first owner whose Id equals the argument, or -1.
                ownerToFind = theSearchedOwner;
                return tabPageOwnersData.FindIndex(HasOwner);
            }

            /// <summary>
            /// Search in the tab page owners the tab page owner if found otherwise null.
            /// </summary>
            /// <param name="theSearchedOwnerId"></param>
            /// <returns>the tab page owner or null.</returns>
            public TabPageOwnerData FindOwnerData(string theSearchedOwnerId)
            {
                TabPageOwnerData retTabPageOwnerData = null;
                int tabIndex = FindOwnerIndex(theSearchedOwnerId);
                if (tabIndex != -1)
                {
                    retTabPageOwnerData = tabPageOwnersData[tabIndex];
                }
                return retTabPageOwnerData;
            }

            /// <summary>
            /// Check if a tab page owner data has the searched owner
            /// </summary>
            /// <param name="tabPageOwnerData">The tab page owner data to check.</param>
            /// <returns>true if the tab page owner data contain owner, false otherwise</returns>
            private bool HasOwner(TabPageOwnerData tabPageOwnerData)
            {
                // string.Equals(string) compares ordinally and case-sensitively, so "Owner" and
                // "owner" are different owners.
                return (tabPageOwnerData.Id.Equals(ownerToFind));
            }
        }

        /// <summary>
        /// Pre-compiled tab descriptor finder.
        /// </summary>
        private class TabDescriptorFinder
        {
            /// <summary>
            /// Like TabPageOwnerDataFinder, the search target lives in fields that each call
            /// overwrites before handing HasPanel or HasId to FindIndex.
            /// </summary>
            private ReferencedPanelContainer panelToFind = null;
            private string idToFind = null;

            /// <summary>
            /// Search in the tab descriptors the index of the tab descriptor containing the searched panel if found.
            /// </summary>
            /// <param name="tabDescriptors">The tab descriptors in which to search.</param>
            /// <param name="theSearchedPanel">The panel to search.</param>
            /// <returns>the index of the tab descriptor containing the panel or -1.</returns>
            public int FindTabIndex(List<TabDescriptor> tabDescriptors, ReferencedPanelContainer theSearchedPanel)
            {
                // Matches the first descriptor whose TabPage directly contains the given
                // container.
                panelToFind = theSearchedPanel;
                return tabDescriptors.FindIndex(HasPanel);
            }

            /// <summary>
            /// Search in the tab descriptors the index of the tab descriptor containing the searched id.
            /// </summary>
            /// <param name="tabDescriptors">The tab descriptors in which to search.</param>
            /// <param name="theSearchedId">The id to search.</param>
            /// <returns>the index of the tab descriptor containing the id or -1.</returns>
            public int FindTabIndex(List<TabDescriptor> tabDescriptors, string theSearchedId)
            {
                idToFind = theSearchedId;
                return tabDescriptors.FindIndex(HasId);
            }

            /// <summary>
            /// Search in the tab descriptors the tab descriptor containing the searched id if found otherwise null.
            /// </summary>
            /// <param name="tabDescriptors">The tab descriptors in which to search.</param>
            /// <param name="theSearchedId">The id to search.</param>
            /// <returns>the tab descriptor or null.</returns>
            public TabDescriptor FindTabDescriptor(List<TabDescriptor> tabDescriptors, string theSearchedId)
            {
                TabDescriptor retTabPageTabDescriptor = null;
                int tabIndex = FindTabIndex(tabDescriptors, theSearchedId);
                if (tabIndex != -1)
                {
                    retTabPageTabDescriptor = tabDescriptors[tabIndex];
                }
                return retTabPageTabDescriptor;
            }

            /// <summary>
            /// Check if a tab descriptor has the searched panel.
            /// </summary>
            /// <param name="tabDescriptor">The tab descriptor to check.</param>
            /// <returns>true if the tab descriptor contain the panel, false otherwise</returns>
            private bool HasPanel(TabDescriptor tabDescriptor)
            {
                return tabDescriptor.MyTabPage.Controls.Contains(panelToFind);
            }

            /// <summary>
            /// Check if a tab descriptor has the searched id.
            /// </summary>
            /// <param name="tabDescriptor">The tab descriptor to check.</param>
            /// <returns>true if the tab descriptor has the id, false otherwise.</returns>
            private bool HasId(TabDescriptor tabDescriptor)
            {
                // Ordinal, case-sensitive comparison of page ids.
                return tabDescriptor.MyId.Equals(idToFind);
            }
        }
        #endregion Find Helpers
        /// <summary>
        /// Own a set of tab descriptor.
        /// </summary>
        private class TabPageOwnerData
        {
            /// <summary>
            /// The id is fixed for the owner's lifetime. The descriptor list is exposed as-is, and
            /// TabPanel adds to and removes from it directly.
            /// </summary>
            private readonly string id;
            private readonly List<TabDescriptor> tabDescriptors = new List<TabDescriptor>();

            /// <summary>
            /// Initialize a new instance.
            /// </summary>
            /// <param name="myId"></param>
            public TabPageOwnerData(string myId)
            {
                id = myId;
            }

            /// <summary>
            /// Get the tab page owner id.
            /// </summary>
            public string Id
            {
                get { return id;}
            }

            /// <summary>
            /// Get the tab descriptors.
            /// </summary>
            public List<TabDescriptor> TabDescriptors
            {
                get { return tabDescriptors; }
            }

        }

        /// <summary>
        /// Raised by TabDescriptor when its title or parent changes; TabPanel subscribes
        /// UpdateTabItemSize while a page is in the control.
        /// </summary>
        public delegate void OnTitleChangedDelegate();

        /// <summary>
        /// Wrap a tab page, a user panel and data.
        /// </summary>
        private class TabDescriptor : IComparable<TabDescriptor>
        {
            #region ITools Interface
            /// <summary>
            /// Describe used tools by the tab descriptor.
            /// </summary>
            public interface ITools
            {
                /// <summary>
                /// Add an image.
                /// </summary>
                /// <param name="imageId">The image id.</param>
                /// <param name="relativeFilePath">The relative path of the image file.</param>
                void AddImage(string imageId, string relativeFilePath);

                /// <summary>
                /// Remove an image.
                /// </summary>
                /// <param name="imageId">The image id.</param>
                void RemoveImage(string imageId);
            }
            #endregion ITools Interface

            /// <summary>
            /// Joins owner id, page id and bitmap attribute id into one image key. For example,
            /// owner "A", page "P" and attribute "B" give "A|P|B", so the same icon file used by
            /// two pages gets two keys.
            /// </summary>
            private const string _ImageIdSeparator = "|";

            private readonly ITools tools;
            private readonly TabPageOwnerData owner;
            private readonly string id;
            private readonly ReferencedPanelContainer userPanel;
            private readonly TabPage tabPage;
            private bool isUsed = false;

            /// <summary>
            /// These "" defaults are always overwritten by the constructor arguments, which may be
            /// null; UpdateTitle and UpdateBitmap handle null values.
            /// </summary>
            private string titleAttributeId = "";
            private string titleAttribute = "";
            private string bitmapAttributeId = "";
            private string bitmapAttribute = "";
            private int tabOrder = 0;
            public event OnTitleChangedDelegate OnTitleChanged;

            /// <summary>
            /// Initilaze a new instance.
            /// </summary>
            /// <param name="myOwner">The tab page owner data.</param>
            /// <param name="myId">The tab descriptor id. The tab page id in fact.</param>
            /// <param name="myTitleAttributeID">The attribute id containing the tab title of the tab page.</param>
            /// <param name="myTitleAttributeFullPath">The attribute  full path containing the tab title of the tab page.</param>
            /// <param name="myBitmapAttributeID">The attribute id containing the bitmap file path of the tab page.</param>
            /// <param name="myBitmapAttributeFullPath">The attribute full path containing the bitmap file path of the tab page.</param>
            /// <param name="myPanel">The panel container containing the panel of the tab page.</param>
            /// <param name="myTools">The toolkit used by the tab descriptor.</param>
            public TabDescriptor(TabPageOwnerData myOwner, string myId,
                                 string myTitleAttributeID, string myTitleAttribute,
                                 string myBitmapAttributeID, string myBitmapAttribute,
                                 ReferencedPanelContainer myPanel, ITools myTools, int tabOder, bool visible, string helpContext)
            {
                // Builds the TabPage at once and applies the title and icon, so a descriptor is
                // complete even while hidden.
                owner = myOwner;
                id = myId;
                titleAttributeId = myTitleAttributeID;
                titleAttribute = myTitleAttribute;
                bitmapAttributeId = myBitmapAttributeID;
                bitmapAttribute = myBitmapAttribute;
                userPanel = myPanel;
                tools = myTools;
                tabOrder = tabOder;
                Visbile = visible;
                HelpContext = helpContext;

                // One TabPage per descriptor, for the descriptor's whole life; hiding and showing
                // remove and re-insert this same instance.
                tabPage = new TabPage();
                // The help context travels in TabPage.Tag; a null help context leaves Tag unset.
                if (helpContext != null)
                {
                    tabPage.Tag = helpContext;
                }
                tabPage.UseVisualStyleBackColor = true;
                userPanel.Dock = DockStyle.Fill;
                // The container fills the whole page; the panel it later receives is loaded on
                // first selection.
                tabPage.Controls.Add(userPanel);

                // At this point OnTitleChanged has no subscribers yet, so UpdateTitle only sets
                // the page text.
                UpdateTitle();
                UpdateBitmap();

                // ParentChanged fires when the page is inserted into or removed from the tab
                // control; the handler then reapplies the icon and asks for a header width update.
                tabPage.ParentChanged += TabPageParentChanged;
            }

            /// <summary>
            /// Release used parts by the tab descriptor.
            /// </summary>
            public void Release()
            {
                // Uses the same condition as UpdateBitmap to decide whether an image may have been
                // registered, then removes it by the page's current ImageKey.
                if (bitmapAttributeId != null && bitmapAttribute != null)
                {
                    tools.RemoveImage(tabPage.ImageKey);
                }
                tabPage.ParentChanged -= TabPageParentChanged;
            }

            public ReferencedPanelContainer ReferencedPanelContainer
            {
                get
                {
                    return userPanel;
                }
            }

            /// <summary>
            /// Update the tab title of the tab page.
            /// </summary>
            private void UpdateTitle()
            {
                // A null title becomes empty header text.
                tabPage.Text = titleAttribute ?? string.Empty;
                if (OnTitleChanged != null)
                {
                    OnTitleChanged();
                }
            }

            /// <summary>
            /// Update the bitmap of the tab page.
            /// </summary>
            private void UpdateBitmap()
            {
                // An icon is used only when both the attribute id and the file path are non-null
                // and the path is non-empty. Otherwise ImageKey is cleared and the page shows no
                // icon.
                if (bitmapAttributeId != null && bitmapAttribute != null)
                {

                    #region With Mailbox
                    String imageId = owner.Id + _ImageIdSeparator + id + _ImageIdSeparator + bitmapAttributeId;
                    var relativeFilePash = bitmapAttribute;
                    if (!string.IsNullOrEmpty(relativeFilePash))
                    {
                        // AddImage registers the key only if the file resolves and exists, so
                        // ImageKey can name a key that is absent from the list, and the page then
                        // shows no icon.
                        tools.AddImage(imageId, relativeFilePash);
                        tabPage.ImageKey = imageId;
                    }
                    else
                    {
                        tabPage.ImageKey = null;
                    }
                    #endregion With Mailbox
                    
                }
                // Tab without icons.
                else
                {
                    tabPage.ImageKey = null;
                }
            }

            /// <summary>
            /// Get the title attribute id.
            /// </summary>
            public string TitleAttributeID
            {
                get { return titleAttributeId; }
                set { titleAttributeId = value; }
            }

            /// <summary>
            /// Get the full path of the title attribute.
            /// </summary>
            public string TitleAttribute
            {
                get { return titleAttribute; }
                set { titleAttribute = value; }
            }

            /// <summary>
            /// Get the bitmap attribute id.
            /// </summary>
            public string BitmapAttributeID
            {
                get { return bitmapAttributeId; }
                set { bitmapAttributeId = value; }
            }

            /// <summary>
            /// Get the full path of the bitmap attribute.
            /// </summary>
            public string BitmapAttribute
            {
                get { return bitmapAttribute; }
                set { bitmapAttribute = value; }
            }

            /// <summary>
            /// Get the user panel.
            /// </summary>
            public ReferencedPanelContainer UserPanel
            {
                get { return userPanel; }
            }

            /// <summary>
            /// Get the tab.
            /// </summary>
            public TabPage MyTabPage
            {
                get { return tabPage; }
            }

            /// <summary>
            /// Get the id
            /// </summary>
            public string MyId
            {
                get { return id; }
            }

            /// <summary>
            /// Get or set if the tab is used or not.
            /// If tab is used, it is added in a tab control (else the tab is not existing in the view system).
            /// </summary>
            public bool IsUsed
            {
                // Read by ComputeTabPageTabControlIndex and AddTabPagesToTabControl; the add and
                // remove helpers keep it in step with the page's presence in the control.
                get { return isUsed; }
                set { isUsed = value; }
            }

            /// <summary>
            /// Get the tab owner.
            /// </summary>
            public TabPageOwnerData MyOwner
            {
                get { return owner; }
            }

            /// <summary>
            /// Values of -1, or values outside the current page range, make the page append at the
            /// end instead of inserting at this position.
            /// </summary>
            public int MyTabOrder
            {
                get { return tabOrder; }
                set { tabOrder = value; }
            }

            public bool Visbile
            {
                get;
                set;
            }

            public string HelpContext
            {
                get;
                set;
            }

            /// <summary>
            /// Runs on every insertion into or removal from a parent, so the icon is re-registered
            /// if Release or RemoveImage removed it earlier.
            /// </summary>
            private void TabPageParentChanged(object sender, EventArgs eventArgs)
            {
                UpdateBitmap();
                if (OnTitleChanged != null)
                {
                    OnTitleChanged();
                }
            }

            /// <summary>
            /// Orders only by MyTabOrder, ascending: -1 sorts before 0, and equal orders compare as
            /// 0.
            /// </summary>
            public int CompareTo(TabDescriptor other)
            {
                return MyTabOrder.CompareTo(other.MyTabOrder);
            }
        }

       

        /// <summary>
        /// Toolkit used by all tab descriptors.
        /// </summary>
        private class TabDescriptorTools : TabDescriptor.ITools
        {
            private const string _FunctionNameAddImage  = "AddImage";
            private const string _ErrorMsgImageFileDoesNotExist = "{0}-{1} : can not find the image file \"{2}\" for image id \"{3}\".";
             
            private IKernel kernel = null;
            /// <summary>
            /// Set by the TabPanel constructor to the same list the tab control draws from.
            /// </summary>
            private ImageList imageList;
            /// <summary>
            /// Assigned by CreateHMIPresenter; AddImage calls through it to resolve file paths.
            /// </summary>
            private TabPanelHMIPresenter tabPanelHMIPresenter;

            /// <summary>
            /// Initialize a new instance.
            /// </summary>
            public TabDescriptorTools()
            {         
            }

            /// <summary>
            /// Get or set the HMI presenter.
            /// </summary>
            public TabPanelHMIPresenter MyTabPanelHMIPresenter
            {
                get { return tabPanelHMIPresenter; }
                set { tabPanelHMIPresenter = value; }
            }

            /// <summary>
            /// Get or set the image list.
            /// </summary>
            public ImageList MyImageList
            {
                get { return imageList; }
                set { imageList = value; }
            }

          

            /// <summary>
            /// Add an image to the image list if not already added.
            /// </summary>
            /// <param name="imageId">The image id.</param>
            /// <param name="relativeFilePath">The relative file path of the image files.</param>
            public void AddImage(string imageId, string relativeFilePath)
            {
                // The presenter's "GetFullAbsoluteDataPath" action turns the relative path into a
                // full path. If that file does not exist, nothing is added and no error is raised.
                string fullImageFilePath = (string)tabPanelHMIPresenter.SendPerformActionRequest("GetFullAbsoluteDataPath", relativeFilePath);
                if (File.Exists(fullImageFilePath))
                {
                    Image image = Image.FromFile(fullImageFilePath);
                    if (!imageList.Images.ContainsKey(imageId))
                    {
                        imageList.Images.Add(imageId, image);
                    }
                }
            }

            /// <summary>
            /// Remove an image from the image list.
            /// </summary>
            /// <param name="imageId">The image id.</param>
            public void RemoveImage(string imageId)
            {
                // Removing a key that is not present does nothing.
                if (imageList.Images.ContainsKey(imageId))
                {
                    imageList.Images.RemoveByKey(imageId);
                }
            }
        }

        /// <summary>
        /// Owner ids recorded by SetProperty, each at most once; DestroyLayout removes each listed
        /// owner's pages and notifies the presenter.
        /// </summary>
        private List<string> ownerIdList = new List<string>();
        /// <summary>
        /// Set only through SetRemoveInProgressFlag; while true, SelectedIndexChanged skips loading
        /// the selected page's panel.
        /// </summary>
        private bool removingInProgress = false;
    }
}
