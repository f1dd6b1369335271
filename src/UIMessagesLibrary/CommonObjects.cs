using System.Collections.Generic;
namespace UIMessagesLibrary
{
    /// <summary>
    /// This class is used to support the configurable node - link topology with multiple branches
    /// Role: this class contains the parameters that must be configured for each configurable node.
    /// </summary>
    [System.Serializable()]
    public class ConfigureParams
    {
        /// <summary>
        /// Configurable node type
        /// </summary>
        public string Node { get; set; }

        /// <summary>
        /// True if the parent of the configurable node type is another node type, false if other cases.
        /// For example for attributes, the types of the Branches node represent the parent.
        /// </summary>
        public bool IsParentNode { get; set; }

        /// <summary>
        /// Contains the child nodes of the present parent node.
        /// There is one ConfigureParams per child node type.
        /// </summary>
        public List<ConfigureParams> ChileNodes { get; set; }

        /// <summary>
        /// This value hold the UIElementDescriptors.<param id="xx"> 
        /// the param is used when the param has a different id than the ConfigName
        /// </summary>
        public string ParamId { get; set; }
    }

    [System.Serializable]
    public class CommonObjects
    {
        #region Nested type: ServiceType
        /// <summary>
        /// Synchronous service to locally direct execute usefull for platform specific service, asynchronous service execution is managed locally.
        /// </summary>
        [System.Serializable]
        public enum ServiceType
        {
            ServiceNotExists
                , SynchronousService
                , AsynchronousService
        }
        #endregion

        #region Nested type: Wizard
        [System.Serializable]
        public class Wizard
        {
            #region Properties

            private readonly List<WizardPage> list = new List<WizardPage>();

            #endregion

            public string Context { get; private set; }

            public bool SupportsPageTitle { get; private set; }

            public string HeaderPanelColor { get; private set; }

            public IList<WizardPage> Pages
            {
                get
                {
                    return list;
                }
            }

            public Wizard(string context, bool supportsPageTitle, string headerPanelColor)
            {
                Context = context;
                SupportsPageTitle = supportsPageTitle;
                HeaderPanelColor = headerPanelColor;
            }

            public void AddPage(WizardPage page)
            {
                list.Add(page);
            }

            public WizardPage GetPage(string parentPanelId)
            {
                foreach (WizardPage p in list)
                {
                    if (p.PagePanelId.Equals(parentPanelId))
                    {
                        return p;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Nested type: WizardPage
        [System.Serializable]
        public class WizardPage
        {
            public WizardPage(string id, string pagePanelId,
                bool hasAdvancePage, bool hasMultipleAdvancePage, string pageTitle)
            {
                Id = id;
                PagePanelId = pagePanelId;
                HasAdvancePage = hasAdvancePage;
                HasMultipleAdvancePage = hasMultipleAdvancePage;
                PageTitle = pageTitle;
            }

            public List<WizardPage> Child = new List<WizardPage>();

            public void AddChild(string id, string page)
            {
                Child.Add(new WizardPage(id, page, false, false, ""));
            }

            public string PagePanelId { get; private set; }

            public bool HasAdvancePage { get; private set; }

            public bool HasMultipleAdvancePage { get; private set; }

            public string Id { get; private set; }

            public string PageTitle { get; private set; }
        }
        #endregion
    }
}
