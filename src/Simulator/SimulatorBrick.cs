/*
 * Adds a debug "Simulator" tab page to the device view. The tab hosts a panel that shows the
 * parameters-manager ports provided by the kernel's loaded bricks. PrepareToInitialize finds the
 * function-manager brick and registers it as an initialization dependency. Initializing can then
 * take that brick's provided port and the GUI manager port, and load a user functions model into
 * "DebugFunctions". Start loads the panel and scans the ports once, and architecture updates
 * rescan them and notify the panel. BeforeRelease undoes this work and clears the references.
 */
namespace Simulator
{
    #region Using directives
    using ArchitectureLayer.Architecture;
    using ArchitectureLayer.Services;
    using GUIManager.Architecture;
    using KernelInterfaces.Architecture;
    using ModelViewerControl;
    using ParametersManager.Architecture;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    #endregion

    public partial class SimulatorBrick : Brick
    {
        // Provided/Consumed ports
        private List<IParametersManagerPort> parametersManagerPorts = new List<IParametersManagerPort>();
        /// <summary>
        /// Taken from the function-manager brick by reflection in Initializing; null when that
        /// brick or its ports are absent, which disables both model loading and panel loading.
        /// </summary>
        private IFunctionalPort functionManagerFunctionalPort;
        /// <summary>
        /// Set in PrepareToInitialize, which must run before Initializing because
        /// GetFunctionMangerFunctionalPort reads it.
        /// </summary>
        private Brick functionManagerBrick;
        private IGUIManagerPort guiManagerFunctionalPort;

        /// <summary>
        /// Stays false while LoadSimPanel fails, so each Start retries the load until both ports
        /// are available.
        /// </summary>
        private bool bSimulatorPageLoadedInTabPanel;
        private OwnerUI ownerUI;
        /// <summary>
        /// Starts true so the first Start scans ports; OnArchitectureUpdated clears it after its
        /// own scan, so a later first Start skips the rescan.
        /// </summary>
        private bool bUpdateParametersManagerPorts = true;

        /// <summary>
        /// Prefixed with the kernel domain id when sent with ADD_DEBUG_TAB_PAGE; differs from
        /// bitmapPath only in its last ATB segment.
        /// </summary>
        private const string titlePath = "#FunctionModule#FunctionModule.CD.ParameterModel|MDL#DebugFunctions" +
                                          "|CFG#DeviceView_TabsPanel_TabPage_SimulatorTabPage" +
                                          "|PRM#DeviceView_TabsPanel_TabPage_SimulatorTabPage_Description" +
                                          "|ATB#DeviceView_TabsPanel_TabPage_SimulatorTabPage_Title";

        private const string bitmapPath = "#FunctionModule#FunctionModule.CD.ParameterModel|MDL#DebugFunctions" +
                                          "|CFG#DeviceView_TabsPanel_TabPage_SimulatorTabPage" +
                                          "|PRM#DeviceView_TabsPanel_TabPage_SimulatorTabPage_Description" +
                                          "|ATB#DeviceView_TabsPanel_TabPage_SimulatorTabPage_BitmapFilePath";

        private const string pageId = "SimulatorTabPage";
        private const string panelId = "DeviceView.TabsPanel.SimulatorPanel";

        /// <summary>
        /// XML handed to LoadGraphicalViews; it declares one non-dialog panel with id panelId,
        /// backed by SimulatorFunctionalPanel.
        /// </summary>
        private const string panelDef = "<GUIModule " +
                                          "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                         "xsi:noNamespaceSchemaLocation=\"..\\..\\Schemas\\CommonFmk\\CommonDomain\\GUIManager\\CD.GUI.ViewsSchema.xsd\">" +
                                              "<Panels>" +
                                                "<Panel " +
                                                  "id=\"" + panelId + "\" " +
                                                  "assembly=\"DriveDtm.dll\" " +
                         "className=\"Simulator.SimulatorFunctionalPanel\" " +
                                                  "isDialogBox=\"false\"/>" +
                                              "</Panels>" +
                                              "<Views></Views>" +
                                            "</GUIModule>";

        public SimulatorBrick()
        {
            // The same owner is used to load and later unload the graphical views, so they pair
            // up.
            ownerUI = new OwnerUI(this, "Simulator");
        }

        protected override void Loading(XmlDocument doc)
        {
        }

        protected override void Initializing()
        {
            // Both ports are read here rather than earlier, because the function-manager brick
            // found in PrepareToInitialize has initialized by now.
            guiManagerFunctionalPort = GetGUIManagerFunctionalPort();
            functionManagerFunctionalPort = GetFunctionMangerFunctionalPort();

            // Load simulator panel data
            LoadSimPanelData();

            // add reference to the ArchitectureUpdated delegate
            kernel.ArchitectureUpdated += OnArchitectureUpdated;
        }

        public override void PrepareToInitialize()
        {
            // Get the FunctionManagerBrick
            functionManagerBrick = GetFunctionManagerBrick();

            // The list stays empty when the function-manager brick is missing, so this brick then
            // waits on nothing.
            List<IArchitectureElement> dependencies = new List<IArchitectureElement>();
            if (functionManagerBrick != null)
            {
                dependencies.Add(functionManagerBrick);
            }

            kernel.ModulesManager.RegisterInitializationDependencies(this, dependencies);
        }

        protected override void LoadingData(XmlElement dataElement)
        {
        }

        protected override void Releasing()
        {
        }

        protected override void Saving(XmlElement savedDataElement)
        {
        }

        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        public override void BeforeRelease()
        {
            // unload simulator panel data
            UnLoadSimPanelData();
            // Detached before the panel is unloaded so that no architecture update reaches a
            // half-released panel.
            kernel.ArchitectureUpdated -= OnArchitectureUpdated;
            UnLoadSimPanel();

            // Emptied before the reference is dropped, so any holder of the same instance also
            // sees no ports.
            parametersManagerPorts.Clear();
            parametersManagerPorts = null;

            functionManagerFunctionalPort = null;
            guiManagerFunctionalPort = null;
            functionManagerBrick = null;
        }

        public override void Start()
        {
            // LoadSimPanel returns false when either port is missing, so the flag stays false and
            // the next Start tries again.
            if (!bSimulatorPageLoadedInTabPanel)
            {
                bSimulatorPageLoadedInTabPanel = LoadSimPanel();
            }

            // Runs after the panel load, so the list already given to the panel is filled in place
            // by the scan.
            if (bUpdateParametersManagerPorts)
            {
                UpdateParametersManagerPorts();
                bUpdateParametersManagerPorts = false;
            }
        }

        public override void Stop()
        {
        }

        protected override void OnLoadContext(XmlElement elementContext)
        {
        }

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }

        private Brick GetFunctionManagerBrick()
        {
            // Element id is the domain id plus a fixed suffix; the as-cast yields null if the
            // element is missing or is not a Brick.
            string moduleFunctionsDefinitionDataId = kernel.DomainId + "#FunctionModule#FunctionModule.DD.UserFunctions";

            return kernel.ElementsProvider.GetElement(moduleFunctionsDefinitionDataId) as Brick;
        }

        private IFunctionalPort GetFunctionMangerFunctionalPort()
        {
            IFunctionalPort functionalPort = null;

            if (functionManagerBrick != null)
            {
                // Get the provided port of the function manager brick with reflection
                Dictionary<string, IFunctionalPort> providedPorts = (Dictionary<string, IFunctionalPort>)typeof(Brick).GetField("providedPorts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(functionManagerBrick);
                foreach (IFunctionalPort providedPort in providedPorts.Values)
                {
                    functionalPort = providedPort;
                    break;
                }
            }

            return functionalPort;
        }

        private IGUIManagerPort GetGUIManagerFunctionalPort()
        {
            IGUIManagerPort guiManagerPort = null;

            // Uses the first GUI manager brick found; the result is null when there is none.
            IList<GUIManagerBrick> guiManagerBricks = kernel.ElementsProvider.GetElements<GUIManagerBrick>();

            if ((guiManagerBricks != null) && (guiManagerBricks.Count > 0))
            {
                guiManagerPort = guiManagerBricks[0].guiManagerPort;
            }

            return guiManagerPort;
        }

        private void LoadSimPanelData()
        {
            // Without the function-manager port there is no model to load, so nothing is
            // registered.
            if (functionManagerFunctionalPort != null)
            {
                // Add releasing event handler
                functionManagerFunctionalPort.Releasing += new IReleasingHandler(functionsProvider_Releasing);

                // Load function model to DebugFunctions model
                string userFunctionModelPath = kernel.GetFullAbsoluteDataPath(this, "UserFunctions.PM.xml");

                // Called by name through reflection: the model name, the absolute path of
                // UserFunctions.PM.xml for this brick, and null as the third argument.
                InvokeMethod(functionManagerFunctionalPort, "LoadFunctionsModelFile", new object[] { "DebugFunctions", userFunctionModelPath, null });
            }
        }

        private bool LoadSimPanel()
        {
            // assume the panel won't load the first time !
            bool bOK = false;

            // Both ports are needed: one loads the views and adds the tab, the other supplies the
            // parameters manager shown on that tab.
            if (guiManagerFunctionalPort != null &&
                functionManagerFunctionalPort != null)
            {
                // Load graphical definition. Panel will work on his own from that point !!
                guiManagerFunctionalPort.LoadGraphicalViews(ownerUI, panelDef);

                // get the customized parameters list return by the FunctionManager functional port                  
                Dictionary<string, Dictionary<string, IParametersManagerPort>> functionsModelDictionary = new Dictionary<string, Dictionary<string, IParametersManagerPort>>();
            
                // Shape passed to ADD_DEBUG_TAB_PAGE: the outer key "Simulator" maps to the
                // function manager's parameters-manager port, keyed by its PMId.
                functionsModelDictionary.Add("Simulator", new Dictionary<string, IParametersManagerPort>());
                Dictionary<string, IParametersManagerPort> functionsModelParameters = functionsModelDictionary["Simulator"];

                BindingFlags fieldBindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField;
                // Get private field with reflection

                IParametersManagerPort pmPort = (IParametersManagerPort)functionManagerFunctionalPort.GetType().InvokeMember("parametersManager", fieldBindingFlags, null, functionManagerFunctionalPort, new object[] { });

                if (functionsModelParameters.ContainsKey(pmPort.PMId) == false)
                {
                    functionsModelParameters.Add(pmPort.PMId, pmPort);
                }
                // Add tab page to simulator panel
                guiManagerFunctionalPort.SetFunctionalProperty(new OwnerUI(this, "System"), "DeviceView.TabsPanel", "ADD_DEBUG_TAB_PAGE",
                    new object[] { "Simulator", panelId, pageId,
                        kernel.DomainId + titlePath,
                        kernel.DomainId + bitmapPath,
                        functionsModelDictionary });

                // Hands over this brick's list instance; Start refills the same instance
                // afterwards, and later scans do so too.
                guiManagerFunctionalPort.SetFunctionalProperty(panelId, "ParametersManagerPorts", parametersManagerPorts);

                // Reported only when both ports exist; Start stores this result to stop retrying.
                bOK = true;
            }
            
            return bOK;
        }

        private void UnLoadSimPanelData()
        {
            if (functionManagerFunctionalPort != null)
            {
                // Undoes the DebugFunctions load by name through reflection, then detaches the
                // Releasing handler added in LoadSimPanelData.
                InvokeMethod(functionManagerFunctionalPort, "UnloadFunctionsModel", new object[] { "DebugFunctions" });

                // Remove releasing event handler
                functionManagerFunctionalPort.Releasing -= new IReleasingHandler(functionsProvider_Releasing);
            }
        }

        private void UnLoadSimPanel()
        {
            // Without the GUI manager port no tab or views were added, so there is nothing to
            // remove.
            if (guiManagerFunctionalPort == null)
            {
                return;
            }

            // remove tab page from DeviceView 
            guiManagerFunctionalPort.SetFunctionalProperty(new OwnerUI(this, "System"), "DeviceView.TabsPanel", "REMOVE_DEBUG_TAB_PAGE",
                new object[] { "Simulator", pageId});
            
            // Unload graphical definition
            guiManagerFunctionalPort.UnLoadGraphicalViews(ownerUI);
        }

        /// <summary>
        /// When the function-manager port is being released, unloads the DebugFunctions model and
        /// stops listening.
        /// </summary>
        private void functionsProvider_Releasing(IFunctionalPort releasingFunctionalPort)
        {
            UnLoadSimPanelData();
        }
        
        private object InvokeMethod(object owner, string methodName, params object[] arguments)
        {
            // Looks up a public method by name only, with no parameter types, so the call relies
            // on the name identifying a single method.
            return owner.GetType().GetMethod(methodName).Invoke(owner, arguments);
        }

        private void UpdateParametersManagerPorts()
        {
            // Clearing first makes each scan replace the previous result instead of appending
            // duplicates.
            parametersManagerPorts.Clear();
            BindingFlags fieldBindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField;
            // Get private field with reflection

            // Kernel
            Kernel kernel = (Kernel)base.Kernel;
            
            // Get ModulesManager
            object ModulesManager = kernel.GetType().InvokeMember("modulesManager", fieldBindingFlags, null, kernel, new object[] {});

            // Get loaded modules
            Dictionary<string, IArchitectureElement> loadedModules = (Dictionary<string, IArchitectureElement>)ModulesManager.GetType().InvokeMember("loadedModules", fieldBindingFlags, null, ModulesManager, new object[] {});

            // Iterate Modules
            foreach (IArchitectureElement module in loadedModules.Values)
            {
                // Get loaded bricks of module
                Dictionary<string, IArchitectureElement> loadedBricks = (Dictionary<string, IArchitectureElement>)module.GetType().InvokeMember("loadedBricks", fieldBindingFlags, null, module, new object[] { });

                // Iterate bricks
                foreach (IArchitectureElement brick in loadedBricks.Values)
                {
                    // Iterate fields
                    FieldInfo[] fields = brick.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField);
                    
                    // Only public instance fields marked ProvidedPort are considered; other fields
                    // of the brick are ignored.
                    foreach (FieldInfo field in fields)
                    {
                        // Check if field is a ProvidedPortAttribute
                        object[] customAttributes = field.GetCustomAttributes(typeof(ArchitectureLayer.Architecture.Attributes.ProvidedPort), true);
                        if (customAttributes.Length > 0)
                        {
                            IFunctionalPort providedPort = null;

                            // Get provided port
                            try
                            {
                                ArchitectureLayer.Architecture.Attributes.ProvidedPort providedPortAttribute = (ArchitectureLayer.Architecture.Attributes.ProvidedPort)customAttributes[0];
                                // A value that is not an IFunctionalPort is re-thrown as an
                                // InvalidCastException naming the field, and a null value throws.
                                // Either case aborts the whole scan.
                                providedPort = (IFunctionalPort)brick.GetType().InvokeMember(field.Name, BindingFlags.GetField, null, brick, new object[] { });
                            }
                            catch (InvalidCastException)
                            {
                                throw new InvalidCastException("Provided port of field '" + field.Name + "' does not implement :" + typeof(IFunctionalPort));
                            }

                            if (providedPort == null)
                            {
                                throw new NullReferenceException("Provided port of attribute'" + field.Name + "' has not been instanciated in the Loading method.");
                            }

                            // Only ports that are parameters managers are kept; for example, a
                            // brick providing one such port and one other port adds one entry.
                            if (providedPort is IParametersManagerPort)
                            {
                                parametersManagerPorts.Add((IParametersManagerPort)providedPort);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rescans the ports and raises the panel's change flag. The panel rebuilds at once if it
        /// is displayed, or on its next BuildLayout otherwise.
        /// </summary>
        private void OnArchitectureUpdated()
        {
            UpdateParametersManagerPorts();
            if (guiManagerFunctionalPort != null)
            {
                guiManagerFunctionalPort.SetFunctionalProperty(panelId, "ParametersManagerPortsHasChanged", true);
            }
            bUpdateParametersManagerPorts = false;
        }
    }
}
