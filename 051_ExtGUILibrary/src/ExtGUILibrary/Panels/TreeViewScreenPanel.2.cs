using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using ArchitectureLayer;
using GUILibraryInterfaces;
using ExtGUILibrary.Panels.TreeViewScreenPanelSettings;
using ExtGUILibrary.Common;
using ParametersManager.Alarms;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using GUILibrary.Interfaces;
using ParametersManager.Valorizations.Instances;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Relations;
using ParametersManager.Valorizations.Configurations;
using GUILibrary.Panels;
using GUIManager;

namespace ExtGUILibrary.Panels.TreeViewScreenPanelSettings
{
    /// <summary>
    /// Links-based tabs settings object
    /// </summary>
    internal sealed class TabSetting
    {
        public TabSetting(string tabIdentifier, ushort tabOrder, IExtendedAttribute tabLabelAttr, IExtendedAttribute tabTooltipAttr,
                          string treeViewBackgroundImage, bool defaultSelected)
        {
            Id = tabIdentifier;
            Order = tabOrder;
            LabelAttr = tabLabelAttr;
            TooltipAttr = tabTooltipAttr;
            TreeViewBackgroundImage = treeViewBackgroundImage;
            DefaultSelected = defaultSelected;
        }


        public IExtendedAttribute LabelAttr { get; private set; }  	// label of this tab (attribute of the parameter)	            
        public IExtendedAttribute TooltipAttr { get; private set; }	// tooltip to be set (attribute of the parameter)	            
        public UInt16 Order { get; private set; }				    // the order of this tab 
        public string Id { get; private set; }                      // identifier of this tab
        public string TreeViewBackgroundImage { get; private set; } // background image of TreeView
        public bool DefaultSelected { get; private set; }           // Is it selected by default
    } // TabSetting


    /// <summary>
    /// Representation setting object
    /// </summary>
    internal sealed class RepresentationSetting
    {
        public RepresentationSetting(string reprIdentifier, IExtendedAttribute labelAttr, IExtendedAttribute bitmapFileNameAttr)
        {
            Id = reprIdentifier;
            LabelAttr = labelAttr;
            BitmapFileNameAttr = bitmapFileNameAttr;
        }


        public string Id { get; private set; }                      // identifier of this representation
        public IExtendedAttribute LabelAttr { get; private set; }   // label of this representation (attribute of the parameter)	            
        public IExtendedAttribute BitmapFileNameAttr { get; private set; }	// IconFile attribute (attribute of the parameter)	            
    } // RepresentationSetting


    /// <summary>
    /// User links setting object
    /// </summary>
    public sealed class LinkSetting
    {
        public LinkSetting(string clientOwnId, string linkIdentifier, string tabId, string representationId, 
                            string treeViewStructureNodeId, string dataSourceId, IExtendedAttribute dataSourceLabelAttr,
                            string panelId)
        {
            ClientOwnerId = clientOwnId;
            Id = linkIdentifier;
            TabId = tabId;
            RepresentationId = representationId;
            TreeViewStructureNodeId = treeViewStructureNodeId;
            DataSourceId = dataSourceId;
            DataSourceLabelAttr = dataSourceLabelAttr;
            PanelId = panelId;
        }

        public string ClientOwnerId { get; private set; }                   // identifier of this link client owner
        public string Id { get; private set; }                              // identifier of this link
        public string TabId { get; private set; }                           // identifier of the tab containing this link
        public string RepresentationId { get; private set; }                // identifier of the representation to browse
        public string TreeViewStructureNodeId { get; private set; }         // identifier of the tree view structure node concerned by this link
        public string DataSourceId { get; private set; }                    // identifier of the data source to browse
        public IExtendedAttribute DataSourceLabelAttr { get; private set; } // label of the data source (attribute of the parameter)	            
        public string PanelId { get; private set; }                         // concerned TreeView Screen panel instance identifier
    } // LinkSetting


    /// <summary>
    /// Settings about styling of TreeViews :
    ///     contain sub-settings about: 
    ///         - drawing definitions: what is the appearance of parts ?
    ///         - drawing applications: how these parts are applied ?
    /// </summary>
    internal sealed class StylesSetting
    {
        #region Interface

        //--
        public Dictionary<string, StyleDefinitionSetting> DefinitionSettings
        {
            get { return m_styleDefinitionSettings; }
        }

        //--
        public Dictionary<string, StyleApplicationSetting> ApplicationSettings
        {
            get { return m_styleApplicationSettings; }
        }

        #endregion

        #region Implementation

        private readonly Dictionary<string, StyleDefinitionSetting> m_styleDefinitionSettings
            = new Dictionary<string, StyleDefinitionSetting>();

        private readonly Dictionary<string, StyleApplicationSetting> m_styleApplicationSettings
         = new Dictionary<string, StyleApplicationSetting>();

        #endregion
    } // StylesSetting


    /// <summary>
    /// TreeView screen panel settings collector class
    /// </summary>
    internal sealed class TreeViewScreenPanelSetting
    {
        //*** CONSTANTS

        //--Tags
        private const String _CONFIG_REPRESENTATIONS = "Representations";
        private const String _CONFIG_TABS = "Tabs";
        private const String _CONFIG_LINKS = "Links";
        private const String _CONFIG_FILTERS = "Filters";
        private const String _CONFIG_TREEVIEWSTRUCTURETABLINKS = "TreeViewStructureTabLinks";

        private const String _CONFIG_TREEVIEWSTYLES = "TreeViewStyles";
        private const String _SUBCONFIG_STYLES = "Styles";
        private const String _SUBCONFIG_STYLESAPPLICATIONS = "StylesApplications";
        private const String _SUBCONFIGID_SEPARATOR = ".";

        private const String _ATTRIB_BITMAPFILENAME = "bitmapFileName";
        private const String _ATTRIB_LABEL = "label";

        private const String _ATTTRIB_TABID = "tabId";
        private const String _ATTTRIB_LINKID = "linkId";
        private const String _ATTTRIB_FILTERATTRIBUTEID = "filterAttribute";
        private const String _ATTTRIB_FILTERVALUE = "filterValue";

        private const String _ATTRIB_REPRESENTATIONID = "representationId";
        private const String _ATTRIB_TREEVIEWSTRUCTID = "treeViewStructureId";
        private const String _ATTRIB_TREEVIEWSTRUCTNODEID = "treeViewStructureNodeId";
        private const String _ATTRIB_DATASOURCEID = "dataSourceId";
        private const String _ATTRIB_DATASOURCELABEL = "dataSourceLabel";
        private const String _ATTRIB_PANELID = "panelId";

        private const String _EXCEPTION_MODEL_HAS_NO_CONFIG = "The model has no '%1' configuration!";
        private const String _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG = "The configuration '%1' has no '%2' sub-configuration!";
        private const String _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM = "The configuration '%1' has no parameter defined!";
        private const String _EXCEPTION_CONFIG_HAS_NO_WELL_FORMED_ATTRIB = "The configuration '%1' has no well formed '%2' attribute!";


        //*** FIELDS
        //--representations settings by representation identifier
        private readonly Dictionary<String, RepresentationSetting> m_representationsSettings
            = new Dictionary<String, RepresentationSetting>();

        //--tabs settings by tab identifier
        private readonly Dictionary<String, TabSetting> m_tabsSettings = new Dictionary<String, TabSetting>();

        //--links settings by link identifier
        private readonly Dictionary<String, LinkSetting> m_linksSettings = new Dictionary<String, LinkSetting>();

        //--links filter settings by link identifier
        private readonly Dictionary<String, List<FilterSetting>> m_filterSettings 
            = new Dictionary<String, List<FilterSetting>>();

        //--tree view styling settings by tab identifier
        private readonly Dictionary<String, StylesSetting> m_treeViewStyleSettings
            = new Dictionary<String, StylesSetting>();

        //--tree view structure node / tab links settings by identifier
        private readonly Dictionary<string, string> m_treeViewStructureTabLinks = new Dictionary<string, string>();

        //--nodes representation availabilities. key == node id; value == identifier of representations available for this node
        private readonly Dictionary<string, IList<string>> m_nodesRepresentationAvailabilities
                                                                            = new Dictionary<string, IList<string>>();

        //--configuration model
        private IModel m_configModel = null;

        //--root configuration identifier
        private string m_rootConfigId = null;
        
        //--client owner of tree view structures
        private string m_clientOwnerId = null;


        //*** INTERFACE

        //--
        public Dictionary<String, TabSetting> TabsSettings
        {
            get { return m_tabsSettings; }
        }

        //--
        public Dictionary<String, List<FilterSetting>> FilterSettings
        {
            get { return m_filterSettings; }
        }

        //--
        public Dictionary<String, LinkSetting> LinksSettings
        {
            get { return m_linksSettings; }
        }

        //--
        public Dictionary<String, StylesSetting> TreeViewStylesSettings
        {
            get { return m_treeViewStyleSettings; }
        }

        //--
        public Dictionary<string, string> TreeViewStructureTabLinks
        {
            get { return m_treeViewStructureTabLinks; }
        }

        //--
        public Dictionary<string, IList<string>> NodesRepresentationAvailabilities
        {
            get { return m_nodesRepresentationAvailabilities; }
        }

        //--
        public string ClientOwnerId
        {
            get { return m_clientOwnerId; }
        }

        //--
        public Dictionary<string, RepresentationSetting> RepresentationsSettings
        {
            get { return m_representationsSettings; }
        }

        //--
        public TreeViewScreenPanelSetting(string clientOwnId, string rootConfigIdentifier, IModel configurationModel)
        {
            m_clientOwnerId = clientOwnId;
            m_rootConfigId = rootConfigIdentifier;
            m_configModel = configurationModel;
        }

        //--
        public void Release()
        {
            m_tabsSettings.Clear();
            RepresentationsSettings.Clear();
            m_linksSettings.Clear();
            m_treeViewStructureTabLinks.Clear();
            foreach (IList<string> allReprIDs in NodesRepresentationAvailabilities.Values)
            {
                allReprIDs.Clear();
            }
            NodesRepresentationAvailabilities.Clear();
        }

        //--
        public void LoadConfiguration()
        {
            LoadRepresentationsSettings();
            LoadTabsSettings();
            LoadLinksSettings();
            LoadFilterSettings();
            LoadTreeViewStructureTabLinksSettings();
            LoadTreeViewStyles();
        }

        //--
        private void LoadRepresentationsSettings()
        {
            string cfgId = m_rootConfigId + _CONFIG_REPRESENTATIONS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadRepresentationsSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadRepresentationsSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                IExtendedAttribute bitmapFileNameAttr = curParam.GetAttribute(_ATTRIB_BITMAPFILENAME);
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_LABEL);
                RepresentationSetting repSetting = new RepresentationSetting(curParam.Id, labelAttr, bitmapFileNameAttr);
                RepresentationsSettings.Add(curParam.Id, repSetting);
            }
        }

        //--
        private void LoadTabsSettings()
        {
            string cfgId = m_rootConfigId + _CONFIG_TABS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTabsSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTabsSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                UInt16Attribute orderAttr = (UInt16Attribute)curParam.GetAttribute("order");
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_LABEL);
                IExtendedAttribute tooltipAttr = curParam.GetAttribute("tooltip");
                StringAttribute backImageAttr = (StringAttribute)curParam.GetAttribute("treeViewBackgroundImage");

                string backImage = string.Empty;
                if (backImageAttr != null)
                {
                    backImage = backImageAttr.Value;
                }

                BooleanAttribute definedAttr = (BooleanAttribute)curParam.GetAttribute("Selected");
                bool selectedByDef = false;
                if (definedAttr != null)
                {
                    selectedByDef = definedAttr.Value;
                }

                TabSetting setting = new TabSetting(curParam.Id, orderAttr.Value, labelAttr, tooltipAttr, backImage, 
                                                    selectedByDef);
                m_tabsSettings.Add(curParam.Id, setting);
            }  		// FOREACH PARAM
        }

        //--
        private void LoadLinksSettings()
        {
            // Get Links configuration
            string cfgId = m_rootConfigId + _CONFIG_LINKS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadLinksSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadLinksSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                StringAttribute tabIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_TABID);
                StringAttribute reprIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_REPRESENTATIONID);
                StringAttribute linkedNodeId = (StringAttribute)curParam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTNODEID);
                StringAttribute linkClientOwnerId = (StringAttribute)curParam.GetAttribute(_ATTRIB_DATASOURCEID);
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_DATASOURCELABEL);
                StringAttribute panelIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_PANELID);

                string linkIdentifier = reprIDAttr.Value + '#' + tabIDAttr.Value + '#' + linkedNodeId.Value;

                if (!LinksSettings.ContainsKey(linkIdentifier))
                {
                    LinkSetting linkSetting = new LinkSetting(ClientOwnerId, curParam.Id, tabIDAttr.Value, reprIDAttr.Value,
                                                            linkedNodeId.Value, linkClientOwnerId.Value, labelAttr, panelIDAttr.Value);
                    m_linksSettings.Add(linkIdentifier, linkSetting);

                    // Adding a new link
                    IList<string> reprIDs = null;
                    if (!NodesRepresentationAvailabilities.ContainsKey(linkedNodeId.Value))
                    {
                        reprIDs = new List<string>();
                        NodesRepresentationAvailabilities.Add(linkedNodeId.Value, reprIDs);
                    }
                    else
                    {
                        reprIDs = NodesRepresentationAvailabilities[linkedNodeId.Value];
                    }

                    reprIDs.Add(reprIDAttr.Value);
                }
            }  // FOREACH PARAM
        }

        //--
        private void LoadFilterSettings()
        {
            // Get Filters configuration
            string cfgId = m_rootConfigId + _CONFIG_FILTERS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg != null)
            {
                IList<IParameter> params_ = cfg.GetParameters();
                if (params_ == null)
                {
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadFilterSettings()",
                                               _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                    return;
                }

                foreach (IParameter curParam in params_)
                {
                    StringAttribute linkIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_LINKID);
                    StringAttribute attribFilterAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_FILTERATTRIBUTEID);
                    StringAttribute attribFilterValueAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_FILTERVALUE);

                    if ((linkIDAttr != null) && (attribFilterAttr != null) && (attribFilterValueAttr != null))
                    {
                        List<FilterSetting> filtSettingCol = null;
                        if (FilterSettings.ContainsKey(linkIDAttr.Value))
                        {
                            filtSettingCol = FilterSettings[linkIDAttr.Value];
                        }
                        else
                        {
                            filtSettingCol = new List<FilterSetting>();
                        }

                        FilterSetting newFiltSetting = new FilterSetting(linkIDAttr.Value, attribFilterAttr.Value, attribFilterValueAttr.Value);
                        if (!filtSettingCol.Contains(newFiltSetting))
                        {
                            filtSettingCol.Add(newFiltSetting);
                        }

                        // Update collection
                        FilterSettings[linkIDAttr.Value] = filtSettingCol;
                    }
                }
            }
        }

        //--
        private void LoadTreeViewStructureTabLinksSettings()
        {
            string cfgId = m_rootConfigId + _CONFIG_TREEVIEWSTRUCTURETABLINKS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStructureTabLinksSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStructureTabLinksSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                StringAttribute tabIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_TABID);
                StringAttribute treeViewStrIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTID);

                if (!m_treeViewStructureTabLinks.ContainsKey(tabIDAttr.Value))
                {
                    m_treeViewStructureTabLinks.Add(tabIDAttr.Value, treeViewStrIDAttr.Value);
                }
            }
        }

        //--
        private void LoadTreeViewStyles()
        {
            string cfgId = m_rootConfigId + _CONFIG_TREEVIEWSTYLES;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                            _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            // Collecting all sub-configurations
            IList<IConfiguration> subConfigs = cfg.GetSubConfigurations();
            if (subConfigs == null)
            {
                return;
            }

            foreach(IConfiguration subCfg in subConfigs)
            {
                string tabId = null;
                IExtendedAttribute tabIdAttr = subCfg.GetAttribute(_ATTTRIB_TABID);
                if (tabIdAttr != null)
                {
                    tabId = tabIdAttr.AsString();
                }

                if (String.IsNullOrEmpty(tabId))
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_WELL_FORMED_ATTRIB, subCfg.Id, _ATTTRIB_TABID);
                    continue;
                }

                StylesSetting setting = new StylesSetting();
                if (!m_treeViewStyleSettings.ContainsKey(tabId))
                {
                    // Not yet loaded this tab identifier style settings
                    m_treeViewStyleSettings.Add(tabId, setting);
                }
                else
                {
                    // Read already loaded style settings (for this tab ID) in order to complete it
                    setting = m_treeViewStyleSettings[tabId];
                }

                //--> Loading definitions
                IConfiguration sub1 = subCfg.GetSubConfiguration(subCfg.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLES);
                if (sub1 == null)
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG, subCfg.Id, _SUBCONFIG_STYLES);
                }
                else
                {
                    foreach(IParameter defParam in sub1.GetParameters())
                    {
                        StyleDefinitionSetting curDefSetting = new StyleDefinitionSetting(defParam);
                        // Key already exist? We consider the new one...
                        if (setting.DefinitionSettings.ContainsKey(curDefSetting.Id))
                        {
                            setting.DefinitionSettings.Remove(curDefSetting.Id);
                        }
                        setting.DefinitionSettings.Add(curDefSetting.Id, curDefSetting);
                    }
                }

                //--> Loading applications
                IConfiguration sub2 = subCfg.GetSubConfiguration(subCfg.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLESAPPLICATIONS);
                if (sub2 == null)
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG, subCfg.Id, _SUBCONFIG_STYLESAPPLICATIONS);
                }
                else
                {

                    foreach (IParameter applyParam in sub2.GetParameters())
                    {
                        StyleApplicationSetting curApplSetting = new StyleApplicationSetting(applyParam, setting.DefinitionSettings);
                        // Key already exist? We consider the new one...
                        if (setting.ApplicationSettings.ContainsKey(curApplSetting.Id))
                        {
                            setting.ApplicationSettings.Remove(curApplSetting.Id);
                        }
                        setting.ApplicationSettings.Add(curApplSetting.Id, curApplSetting);
                    }
                }
            }
        }
    } // TreeViewScreenPanelSetting
}
