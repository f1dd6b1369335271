/*
 * Configures a monitoring tree-view panel and relays one synchronization flag to the HMI.
 * InitializePresenter sets the "Monitoring." configuration prefix, runs base initialization, and
 * then looks for the parameter manager brick that holds the Environment model. From that brick it
 * takes the Synchronized attribute and subscribes to its changes. Each change of value 0 or 1
 * becomes an EventInfo pushed to the HMI by SendInfoToHmi. The HMI can also read the current value
 * on demand through a GetInfoRqst with InfoId "SynchronizedAttribute".
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommonFmkBusinessLib.TreeViewScreen;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using UIMessagesLibrary.UISpecificMessages;

namespace GUIDeviceLibrary.Monitoring
{
    public class MonitoringPanelBusinessPresenter : TreeViewScreenBusinessPresenter
    {
        private const string EnvironmentModelid = "Environment";
        private const string SynchronizationAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        /// <summary>
        /// Stays null when no brick has the Environment model or the attribute path does not
        /// resolve.
        /// </summary>
        private IAttribute _synchronizedAttr;

        protected override void LoadPanelConfigurations()
        {
            // Only modules that already have an entry in TreeViewPanelConfigurations get settings;
            // other supported modules are skipped.
            foreach (string moduleName in SupportedDevicesAndModules)
            {
                if (TreeViewPanelConfigurations.ContainsKey(moduleName))
                {
                    // Each section key is the prefix plus a section name, for example
                    // "Monitoring." + "Representations" gives "Monitoring.Representations".
                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.RepresentationsSettings =
                        GetRepresentationSettings(RootConfigName + "Representations", moduleName);

                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.TabSettings =
                        GetTabSettings(RootConfigName + "Tabs", moduleName);

                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.TreeViewStylesSettings =
                        GetStyleSettings(RootConfigName + "TreeViewStyles", moduleName);

                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.TreeViewStructureTabLinks =
                        GetTreeViewStructureTabLinks(RootConfigName + "TreeViewStructureTabLinks", moduleName);

                    // GetLinkSettings returns the link settings and, through this out parameter,
                    // the node-to-representation map stored just below.
                    IDictionary<string, IList<string>> nodeRepresentationMapping;
                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.LinksSettings =
                        GetLinkSettings(RootConfigName + "Links", moduleName, out nodeRepresentationMapping);

                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.NodesRepresentationAvailabilities = nodeRepresentationMapping;

                    TreeViewPanelConfigurations[moduleName].TreeViewScreenPanelConfiguration.FilterSettings =
                        GetFilterSettings(RootConfigName + "Filters", moduleName);
                }
            }
        }

        public override bool InitializePresenter(string id)
        {
            panelId = id;
            // Set before base initialization so the section keys built in LoadPanelConfigurations
            // carry the "Monitoring." prefix.
            RootConfigName = "Monitoring.";
            base.InitializePresenter(panelId);

            if (kernel != null)
            {
                foreach (ParametersManagerBrick parameterManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                {
                    // The first brick that has the Environment model ends the search, whether or
                    // not its attribute is found.
                    if (parameterManagerBrick.parameterManagerPort.GetModel(EnvironmentModelid) != null)
                    {
                        _synchronizedAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(SynchronizationAttrPath);
                        if (_synchronizedAttr == null)
                        {
                            break;
                        }

                        _synchronizedAttr.ValueChanged += OnSynchronizationChanged;

                        // Pushes the current state once right after subscribing, so the HMI does
                        // not wait for the first change.
                        OnSynchronizationChanged(this, _synchronizedAttr);
                        break;
                    }
                }
            }

            return true;
        }

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            var requestHmi = request as GetInfoRqst;

            // Send synchronized attribute to hmi so hmi can handle 
            // potential marshalling cross thread problem.
            if (requestHmi != null && "SynchronizedAttribute".Equals(requestHmi.InfoId))
            {
                // Answers with the attribute's string form, or "NO" when no attribute was found.
                return new GetInfoRsp(panelId) { Value = (_synchronizedAttr != null ? _synchronizedAttr.AsString() : "NO") };
            }
            else
            {
                return base.TreatCurrentRequest(request);
            }
        }

        /// <summary>
        /// Per-module load and unload do nothing here, because the parameterless overload
        /// configures every module.
        /// </summary>
        protected override void LoadPanelConfigurations(string supportedDevicesAndModule)
        {
        }

        protected override void UnloadPanelConfigurations(string supportedDevicesAndModule)
        {
        }

        private void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            var synchronizedAttribute = (EnumAttribute<uint>)attribute;
            if (synchronizedAttribute != null)
            {
                // Only 0 (false) and 1 (true) are forwarded; any other value sends no event.
                if ((uint)synchronizedAttribute.AsObject() == 0)
                {
                    SendInfoToHmi("Synchronized", false);
                }
                else if ((uint)synchronizedAttribute.AsObject() == 1)
                {
                    SendInfoToHmi("Synchronized", true);
                }
            }
        }

        /// <summary>
        /// This function is used to Send Event to HMI
        /// </summary>
        /// <param name="infoId"> Its id</param>
        /// <param name="newValue">Its value</param>
        private void SendInfoToHmi(string infoId, object newValue)
        {
            // The event carries the panel id, so the HMI can tell which panel sent it.
            var eventInfo = new EventInfo(panelId);
            eventInfo.InfoId = infoId;
            eventInfo.Value = newValue;

            NotifyHMIEventOccured(new UiEventMessage[] { eventInfo });
        }
    }
}
