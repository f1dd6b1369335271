/*
 * Loads a set of modules from an XML topology, wires the ports one module provides to the ports
 * another consumes, and computes an order that respects each element's declared initialization
 * dependencies. The usual path is LoadModulesTopology (create modules, build links, build the
 * order), then LoadModulesContext and LoadModulesData, then InitializeLoadedArchitectureElements
 * and StartAllModules. Modules call back into the owner side to register ports and dependencies,
 * and these are kept in shared dictionaries. Modules can also be added or removed at run time;
 * those are tracked as dynamic and left out of SaveModulesData. The saved data is version-checked,
 * converted step by step by the registered converters, and compressed on save.
 */
namespace ArchitectureLayer.Architecture {
	using System;
	using System.Collections.Generic;
	using ArchitectureLayer.Architecture.Serialization;
	using ArchitectureLayer.Architecture.Shared;
	using ArchitectureLayer.Architecture.States;

	using ArchitectureLayer.Services;

	using CommonTools.IO;
	using System.Xml.Schema;
	using System.Xml;

	using System.Text;

	using ArchitectureLayer.Properties;

	/// <summary>
	/// Acts both as the kernel-facing manager and as the owner that each loaded module reports its
	/// ports and initialization dependencies to. All of its state lives in the fields below, and
	/// UnloadModules clears them.
	/// </summary>
	internal class ModulesManager : IModulesManager, IArchitectureElementOwner {
		private IKernel kernel;

		/// <summary>
		/// Name of the topology, read from the StaticTopology element. SavedData and Context
		/// documents must carry the same name, and Id and FullId both return it.
		/// </summary>
		private string id;
		/// <summary>
		/// Created only when a static topology is loaded. LoadModulesData and UnloadModules use it,
		/// so a static topology must be loaded before either runs.
		/// </summary>
		private SerializationConverterInformationsList converterInformations;
		/// <summary>
		/// Version written into saved data. It is read from the savedElementVersion attribute of
		/// the static topology.
		/// </summary>
		private Version elementVersion;
		private Version savedElementVersion;
		/// <summary>
		/// Highest data format this build accepts. Saved data whose compatibility version is above
		/// it is rejected in CheckDataCompatibility.
		/// </summary>
		private Version dataCompatibilityVersion;
		/// <summary>
		/// Compatibility version found in the data being loaded. The converter chain in
		/// LoadModulesData starts from it.
		/// </summary>
		private Version savedCompatibilityVersion;

		/// <summary>
		/// Each message template marks its parameters as %1, %2 and so on, and string.Replace fills
		/// them at the throw site.
		/// </summary>
		private const string _EXCEPTION_MODULESTOPOLOGY_NO_MODULE =
			"Modules topology does not contain modules";

		private const string _EXCEPTION_MODULE_ALREADY_LOADED = "Module (%1) is already loaded.";

		private const string _EXCEPTION_MODULE_DOES_NOT_EXIST = "Module (%1) does not exist";

		private const string _EXCEPTION_MODULES_DO_NOT_EXIST = "Modules (%1) do not exist";

		private const string _EXCEPTION_BAD_LINK_DEFINITION =
			"Module.config does not contain valid link definition (%1).";

		private const string _EXCEPTION_INVALID_LINK =
			"Module (%1) invalid link : %2/%3 ==> %4/%5";

		private const string _EXCEPTION_CIRCULAR_DEPENDENCY =
			"Circular dependency detected : %1";

		private const string _EXCEPTION_INCOMPATIBLE_DEPENDENCY =
			"Incompatible initialization sequence detected : at least between %1 and %2";

		private const string _EXCEPTION_KERNEL_CONTEXT_CORRUPTED =
			"Kernel.context corrupted (%1)";

		private const string _EXCEPTION_WRONG_KERNEL_CONTEXT =
			"Wrong kernel.context name (%1 instead of %2)";

		private const string _EXCEPTION_UNKNOWN_MODULEID =
			"Kernel.context : unknown moduleId (%1)";

		private const string _EXCEPTION_SAVEDDATA_CORRUPTED = "SavedData corrupted (%1)";

		private const string _EXCEPTION_WRONG_SAVEDDATA =
			"Wrong SavedData name (%1 instead of %2)";

		private const string _EXCEPTION_SAVEDDATA_VERSION_TOO_BIG =
			"SavedData version (%1) is greater than the  supported version(%2)";

		private const string _EXCEPTION_CONVERSION_CANCELED =
			"SavedData : canceled conversion from version %1 to version %2 (%3)";

		private const string _EXCEPTION_SAVEDDATA_UNKNOWN_MODULEID =
			"SavedData : unknown moduleId (%1)";

		// Topology
		private const string _STATICTOPOLOGY_ELEMENT_NAME = "StaticTopology";
		private const string _DYNAMICTOPOLOGY_ELEMENT_NAME = "DynamicTopology";

		// Topology/Modules
		private const string _MODULE_ELEMENTS_XPATH = "//Modules/Module";
		/// <summary>
		/// The topology id attribute becomes the key in loadedModules and must be unique across all
		/// loaded modules.
		/// </summary>
		private const string _MODULE_ID_ATTRIBUTE_NAME = "id";
		/// <summary>
		/// Path to the module's own configuration file, relative to the kernel data path, as
		/// resolved in LoadModulesTopology.
		/// </summary>
		private const string _MODULE_CONFIG_PATH_ATTRIBUTE_NAME = "module.config";

		// Topology/Modules/Module
		private const string _LOADEDFROM_ELEMENTS_XPATH = "//ModuleDefinition/LoadedFrom";

		/// <summary>
		/// Attributes of the LoadedFrom element. When present, they name the assembly and type to
		/// create by reflection instead of the default Module.
		/// </summary>
		public const string _LOADEDFROM_TYPE_ATTRIBUTE_NAME = "type";

		public const string _LOADEDFROM_ASSEMBLYPATH_ATTRIBUTE_NAME = "assemblyPath";

		// Topology/Modules/Link
		private const string _LINK_ELEMENTS_XPATH = "//Links/Link";

		private const string _PROVIDEDPORT_ELEMENT_NAME = "ProvidedPort";
		private const string _CONSUMEDPORT_ELEMENT_NAME = "ConsumedPort";
		private const string _PORT_OWNERID_ATTRIBUTE_NAME = "ownerId";
		private const string _PORT_FUNCTIONALPORTID_ATTRIBUTE_NAME = "functionalPortId";

		// Context
		private const string _CONTEXT_ELEMENT_NAME = "Context";

		private const string _MODULECONTEXT_ELEMENTS_XPATH = "//Context/ModuleContext";

		private const string _MODULECONTEXT_NAME_ATTRIBUTE_NAME = "name";
		private const string _MODULECONTEXT_MODULEID_ATTRIBUTE_NAME = "moduleId";

		// SavedData
		private const string _SAVEDDATA_ELEMENT_NAME = "SavedData";
		/// <summary>
		/// Root name used for compressed saved data. SaveModulesData always produces it, and
		/// LoadModulesData accepts it next to the plain SavedData root.
		/// </summary>
		public const string _ZIPSAVEDDATA_ELEMENT_NAME = "ZippedSavedData";
		private const string _SAVEDDATA_NAME_ATTRIBUTE_NAME = "name";
		private const string _SAVEDDATA_VERSION_ATTRIBUTE_NAME = "version";

		/// <summary>
		/// The same constant is used both to write and to read this attribute, so saved files
		/// round-trip with this exact spelling.
		/// </summary>
		private const string _SAVEDDATA_COMPATIBILITY_VERSION_ATTRIBUTE_NAME =
			"compatibiltyVersion";

		private const string _MODULEDATA_ELEMENTS_XPATH = "ModuleData";

		/// <summary>
		/// These attributes are read from the StaticTopology element to fill
		/// dataCompatibilityVersion and elementVersion.
		/// </summary>
		internal const string _ELEMENT_COMPAT_VERSION_ATTRIBUTE_NAME = "savedFormatVersion";

		internal const string _ELEMENT_ELEMENT_VERSION_ATTRIBUTE_NAME =
			"savedElementVersion";

		/// <summary>
		/// Last error passed to NotifyErrorMessage. LoadModulesData checks it after each module's
		/// LoadData and stops on the first error seen.
		/// </summary>
		private ErrorMessage errorMessageReceived;
		private const string _EXCEPTION_UPDATE_DYNAMIC_MODULES_FAILED =
			"UpdateDynamicModules : %1";

		/// <summary>
		/// Only keeps the kernel. No topology, version or converter is loaded until
		/// LoadModulesTopology runs.
		/// </summary>
		public ModulesManager(IKernel kernelInstance) {
			kernel = kernelInstance;
		}

		public void Initialize() {
		}

		/// <summary>
		/// A StaticTopology element wins over a DynamicTopology one when both are present. Only the
		/// static case sets the id, the versions and the converters. In the dynamic case each new
		/// module id is also recorded in loadedDynamicModules.
		/// </summary>
		public void LoadModulesTopology(XmlDocument modulesTopology) {
			// GetElementsByTagName searches the whole document, so the topology element need not
			// be the root.
			XmlNodeList staticTopologyElements = modulesTopology.GetElementsByTagName(_STATICTOPOLOGY_ELEMENT_NAME);
			XmlNodeList dynamicTopologyElements = modulesTopology.GetElementsByTagName(_DYNAMICTOPOLOGY_ELEMENT_NAME);
			bool staticLoading = true;
			XmlElement topology;

			if (staticTopologyElements.Count > 0) {
				topology = staticTopologyElements[0] as XmlElement;
				LoadElementInformations(topology);
				//loading converters
				LoadConverterInformations(topology);
			} else if (dynamicTopologyElements.Count > 0) {
				topology = dynamicTopologyElements[0]as XmlElement;
				staticLoading = false;
			} else {
				throw (new XmlSchemaValidationException(_EXCEPTION_MODULESTOPOLOGY_NO_MODULE));
			}

			//loading modules
			// Check if topologyElement is not useless
			XmlNodeList modulesList = topology.SelectNodes(_MODULE_ELEMENTS_XPATH);
			// Modules are looked up with the absolute XPath //Modules/Module. SelectNodes on the
			// topology element therefore searches the whole owning document, not only the chosen
			// element.
			if (modulesList.Count < 1) {
				throw (new XmlSchemaValidationException(_EXCEPTION_MODULESTOPOLOGY_NO_MODULE));
			}
			foreach (XmlElement moduleDescription in modulesList) {
				// Check if the module is already loaded
				string moduleId = XmlUtils.GetSafeAttribute(moduleDescription, _MODULE_ID_ATTRIBUTE_NAME);
				// An id already present, from an earlier static or dynamic load, aborts the load.
				// Modules added earlier in this same loop stay registered.
				if (loadedModules.ContainsKey(moduleId)) {
					throw (new Exception(_EXCEPTION_MODULE_ALREADY_LOADED.Replace("%1", moduleId)));
				}

				// Get relative path own the module configuration file from the topology file
				string configPath = XmlUtils.GetSafeAttribute(moduleDescription, _MODULE_CONFIG_PATH_ATTRIBUTE_NAME);

				// Build absolute path of the module configuration file
				string fullConfigPath = kernel.GetFullAbsoluteDataPath(null, configPath);

				// Build the absolute path of the folder containing the configuration file. This absolute path will be considered as the working directory of the module
				string moduleFolderPath = FilesManager.GetFolderPathOfFile(configPath);

				// Open the configuration file
				XmlDocument moduleXmlConfigurationFile = new XmlDocument();

				if (kernel != null) {
					moduleXmlConfigurationFile =
						kernel.FilesManager.BuildXmlDocument(fullConfigPath,
																	   moduleXmlConfigurationFile);
				}

				// Determine the origin of the module definition
				XmlNodeList loadedFromElements = moduleXmlConfigurationFile.SelectNodes(_LOADEDFROM_ELEMENTS_XPATH);
				XmlElement loadedFromElement = null;
				// Only the first LoadedFrom element is used. Without one, a plain Module is
				// created.
				if (loadedFromElements.Count > 0) {
					loadedFromElement = loadedFromElements[0] as XmlElement;
				}

				// Instantiate the module
				IArchitectureElement newModule;
				if (loadedFromElement == null) {
					newModule = new Module();
				} else {
					string moduleType = XmlUtils.GetSafeAttribute(loadedFromElement, _LOADEDFROM_TYPE_ATTRIBUTE_NAME);
					// If the reflected object does not implement IArchitectureElement, the as cast
					// yields null and the Load call below throws.
					newModule = (CsUtils.InstanciateByReflection(XmlUtils.GetSafeAttribute(loadedFromElement, _LOADEDFROM_ASSEMBLYPATH_ATTRIBUTE_NAME),
																  moduleType) as IArchitectureElement);
				}

				// Load the module
				newModule.Load(this, kernel, moduleId, moduleXmlConfigurationFile, moduleFolderPath);

				// Append the module to the list of loaded modules
				loadedModules.Add(moduleId, newModule);

				//if the topology is dynamic, register the module as a dynamic module
				if (staticLoading == false) {
					loadedDynamicModules.Add(newModule.Id);
				}
			}

			// External links
			//the link between modules creates and initialize provided ports
			//it's why it is necessary to create all the modules before creating the link between them
			BuildExternalLinks(topology);

			//initalize the modules order
			BuildInitializationList();
		}

		/// <summary>
		/// The topology name is read with the same attribute name as the SavedData name. new
		/// Version throws if either version attribute is not a valid version string.
		/// </summary>
		private void LoadElementInformations(XmlElement element) {
			id = XmlUtils.GetSafeAttribute(element, _SAVEDDATA_NAME_ATTRIBUTE_NAME);
			string dataCompatibilityVersionValue = XmlUtils.GetSafeAttribute(element, _ELEMENT_COMPAT_VERSION_ATTRIBUTE_NAME);
			dataCompatibilityVersion = new Version(dataCompatibilityVersionValue);
			string savedElementVersionValue = XmlUtils.GetSafeAttribute(element, _ELEMENT_ELEMENT_VERSION_ATTRIBUTE_NAME);
			elementVersion = new Version(savedElementVersionValue);
		}

		private void LoadConverterInformations(XmlElement topology) {
			converterInformations = new SerializationConverterInformationsList();
			// Converter assemblies are resolved against the kernel bin path. The list is limited
			// by the data format this build supports.
			converterInformations.Load(topology, dataCompatibilityVersion, kernel.GetFullAbsoluteBinPath(""));
		}

		/// <summary>
		/// Clears the order and rebuilds it from every registered dependency entry, including those
		/// of modules loaded earlier. PrepareToInitialize runs on every module before the entries
		/// are read. Keys with no dependencies are appended in dictionary enumeration order.
		/// </summary>
		private void BuildInitializationList() {
			// Reset initialization order
			orderedArchitectureElementsToInitialize.Clear();
			elementsBeingInserted.Clear();

			// Prepare initialization order
			foreach (IArchitectureElement module in loadedModules.Values) {
				module.PrepareToInitialize();
			}

			// Initialize watchers
			foreach (IArchitectureElement element in initializationDependencies.Keys) {
				InsertElementInInitializationList(element, element);
			}
		}

		/// <summary>
		/// Depth-first placement that returns the index where element ends up. Example with A
		/// needing B, B needing C and C needing nothing: inserting A recurses to B, then to C. C is
		/// appended at 0, B is inserted at 1 right after C, and A at 2, giving C, B, A.
		/// originalElement is the element the outer call started from, so a chain that leads back
		/// to it is reported as circular.
		/// </summary>
		private int InsertElementInInitializationList(IArchitectureElement originalElement, IArchitectureElement element) {
			int result;

			// elementsBeingInserted holds the current recursion path. Meeting an element again
			// before it is removed on the way out means a cycle such as A to B to A.
			if (elementsBeingInserted.Contains(element)) {
				throw new Exception(_EXCEPTION_CIRCULAR_DEPENDENCY.Replace("%1", element.FullId));
			}
			elementsBeingInserted.Add(element);

			// Every element listed as a dependency must itself be a key in
			// initializationDependencies, even with an empty list, or this indexer throws
			// KeyNotFoundException.
			List<IArchitectureElement> requiredInitializedElements = initializationDependencies[element];
			// If no dependency, insert the element in the order if it not already done
			if (requiredInitializedElements.Count < 1) {
				if (!orderedArchitectureElementsToInitialize.Contains(element)) {
					orderedArchitectureElementsToInitialize.Add(element);
				}
				result = orderedArchitectureElementsToInitialize.IndexOf(element);
			} else { // If dependencies exist
				IArchitectureElement lastDependencyElement = null;
				// Analyze each dependencies
				foreach (IArchitectureElement currentElement in requiredInitializedElements) {
					// Check if a dependency doesn't refer to the master element
					if (originalElement == currentElement) {
						throw new Exception(_EXCEPTION_CIRCULAR_DEPENDENCY.Replace("%1", originalElement.FullId));
					}
					// If the the element as a position in the ordered list of element we consider its position else we insert it in curent list
					int currentElementPosition = orderedArchitectureElementsToInitialize.IndexOf(currentElement);
					if (currentElementPosition < 0) {
						currentElementPosition = InsertElementInInitializationList(originalElement, currentElement);
					}
					// Determine the last dependency, i.e. one that has the highest index in the ordered list of element
					if ((lastDependencyElement == null)
						|| (orderedArchitectureElementsToInitialize.IndexOf(lastDependencyElement) < currentElementPosition)) {
						lastDependencyElement = currentElement;
					}
				}
				// If we have found a last dependency, we place the current element after it, else we place it in last position
				int lastDependencyElementIndex = -1;
				if (lastDependencyElement != null) {
					lastDependencyElementIndex = orderedArchitectureElementsToInitialize.IndexOf(lastDependencyElement);
				}
				if (!orderedArchitectureElementsToInitialize.Contains(element)) {
					// The element is inserted right after its latest dependency, not at the end.
					// Example: with order C, X and a dependency on C only, the element goes to
					// index 1 and X moves to 2.
					result = lastDependencyElementIndex + 1;
					orderedArchitectureElementsToInitialize.Insert(result, element);
				} else {
					result = orderedArchitectureElementsToInitialize.IndexOf(element);
					// An element placed earlier by another chain must already sit after all of its
					// dependencies. Otherwise no single order satisfies both chains.
					if (result < lastDependencyElementIndex) {
						throw new Exception(_EXCEPTION_INCOMPATIBLE_DEPENDENCY.Replace("%1", element.FullId).Replace("%2", lastDependencyElement.FullId));
					}
				}
			}

			elementsBeingInserted.Remove(element);
			return result;
		}

		/// <summary>
		/// Requires that every module was created and has registered its ports through
		/// RegisterProvidedPort and RegisterConsumedPort, the only writers of the two port
		/// dictionaries. Each link gives the consumer a reference to the provider's port object.
		/// </summary>
		private void BuildExternalLinks(XmlNode topology) {
			// Treat links
			foreach (XmlElement element in topology.SelectNodes(_LINK_ELEMENTS_XPATH)) {
				// Extract providedPort and consumedPort node from link definition
				XmlElement providedPort = element.FirstChild as XmlElement;
				XmlElement consumedPort = element.LastChild as XmlElement;
				// A link must have exactly two child nodes, ProvidedPort first and ConsumedPort
				// last. Any other child node, such as a comment, changes the count and is
				// rejected.
				if ((providedPort == null) || (element.ChildNodes.Count != 2) || (consumedPort == null)) {
					throw (new XmlSchemaValidationException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}

				// Check validity
				if (!providedPort.Name.Equals(_PROVIDEDPORT_ELEMENT_NAME) || !consumedPort.Name.Equals(_CONSUMEDPORT_ELEMENT_NAME)) {
					throw (new XmlSchemaValidationException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}

				// Extract ids
				string providedModuleId = XmlUtils.GetSafeAttribute(providedPort, _PORT_OWNERID_ATTRIBUTE_NAME);
				string providedFunctionalPortId = XmlUtils.GetSafeAttribute(providedPort, _PORT_FUNCTIONALPORTID_ATTRIBUTE_NAME);
				string consumedModuleId = XmlUtils.GetSafeAttribute(consumedPort, _PORT_OWNERID_ATTRIBUTE_NAME);
				string consumedFunctionalPortId = XmlUtils.GetSafeAttribute(consumedPort, _PORT_FUNCTIONALPORTID_ATTRIBUTE_NAME);

				// Get corresponding ports
				if (!modulesProvidedPorts.ContainsKey(providedModuleId)) {
					throw (new XmlException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}
				if (!modulesProvidedPorts[providedModuleId].ContainsKey(providedFunctionalPortId)) {
					throw (new XmlException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}
				IFunctionalPort functionalPort = modulesProvidedPorts[providedModuleId][providedFunctionalPortId];

				if (!modulesConsumedPorts.ContainsKey(consumedModuleId)) {
					throw (new XmlSchemaValidationException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}
				if (!modulesConsumedPorts[consumedModuleId].ContainsKey(consumedFunctionalPortId)) {
					throw (new XmlSchemaValidationException(_EXCEPTION_BAD_LINK_DEFINITION.Replace("%1", element.OuterXml)));
				}
				// The consumer registered a Type for this port. The provided port object must be
				// an instance of that type, for example of the interface it implements.
				if (!modulesConsumedPorts[consumedModuleId][consumedFunctionalPortId].IsInstanceOfType(functionalPort)) {
					throw (new Exception(
						_EXCEPTION_INVALID_LINK.Replace("%1", id).Replace("%2", providedModuleId).Replace(
							"%3", providedFunctionalPortId).Replace("%4", consumedModuleId).Replace(
							"%5", consumedFunctionalPortId)));
				}

				// Build external link
				loadedModules[consumedModuleId].SetConsumedPort(consumedFunctionalPortId, functionalPort);
			}
		}

		/// <summary>
		/// The Context root must carry the same name as the loaded topology. Each ModuleContext
		/// must name a loaded module, which receives LoadContext and then RegisterElement in that
		/// order.
		/// </summary>
		public void LoadModulesContext(XmlDocument modulesContext) {
			// Check document structure
			XmlElement contextElement = modulesContext.DocumentElement;
			if (contextElement == null) {
				throw (new XmlSchemaValidationException(_EXCEPTION_KERNEL_CONTEXT_CORRUPTED.Replace("%1", "null")));
			}
			if (!contextElement.Name.Equals(_CONTEXT_ELEMENT_NAME)) {
				throw (new XmlSchemaValidationException(_EXCEPTION_KERNEL_CONTEXT_CORRUPTED.Replace("%1", contextElement.OuterXml)));
			}

			// Check module name
			string name = XmlUtils.GetSafeAttribute(contextElement, _MODULECONTEXT_NAME_ATTRIBUTE_NAME);
			if (!name.Equals(this.id)) {
				throw (new Exception(_EXCEPTION_WRONG_KERNEL_CONTEXT.Replace("%1", name).Replace("%2", this.id)));
			}

			// Load the context of each module
			foreach (XmlElement earlyContext in modulesContext.SelectNodes(_MODULECONTEXT_ELEMENTS_XPATH)) {
				string elementId = XmlUtils.GetSafeAttribute(earlyContext, _MODULECONTEXT_MODULEID_ATTRIBUTE_NAME);
				if (!loadedModules.ContainsKey(elementId)) {
					throw (new Exception(_EXCEPTION_UNKNOWN_MODULEID.Replace("%1", elementId)));
				}

				// Register early context
				IArchitectureElement module = loadedModules[elementId];
				module.LoadContext(earlyContext);
				module.RegisterElement(earlyContext);
			}
		}

		/// <summary>
		/// Returns false when the data format is newer than supported or when a module reports an
		/// error while loading. Throws on a bad structure, a wrong name, unknown module ids or a
		/// failed converter. On success every module receives LoadData, then PostLoadData in a
		/// second pass.
		/// </summary>
		public bool LoadModulesData(XmlDocument modulesData) {
			bool result = false;

			// Get elements
			XmlElement modulesDataElement = modulesData.DocumentElement;

			if (modulesDataElement == null) {
				throw (new XmlSchemaValidationException(_EXCEPTION_SAVEDDATA_CORRUPTED.Replace("%1", "null")));
			}
			if (!modulesDataElement.Name.Equals(_SAVEDDATA_ELEMENT_NAME) && !modulesDataElement.Name.Equals(_ZIPSAVEDDATA_ELEMENT_NAME)) {
				throw (new XmlSchemaValidationException(_EXCEPTION_SAVEDDATA_CORRUPTED.Replace("%1", modulesDataElement.OuterXml)));
			}

			// Decompress data if data are saved into zipped file
			if (modulesDataElement.Name.Equals(_ZIPSAVEDDATA_ELEMENT_NAME)) {
				string decompressedData = FilesManager.Decompress(modulesDataElement.InnerText);
				modulesData.RemoveChild(modulesDataElement);
				modulesData.InnerXml = decompressedData;
				modulesDataElement = modulesData.DocumentElement;
			}

			// Check module name
			string name = XmlUtils.GetSafeAttribute(modulesDataElement, _SAVEDDATA_NAME_ATTRIBUTE_NAME);
			if (!name.Equals(this.id)) {
				throw (new Exception(_EXCEPTION_WRONG_SAVEDDATA.Replace("%1", name).Replace("%2", this.id)));
			}

			bool dataConpatibilityOK;
			dataConpatibilityOK = CheckDataCompatibility(modulesDataElement);
			if (dataConpatibilityOK) {
				result = true;
			}

			if (result) {
				// Convert saved data
				XmlDocument xmlDoc = new XmlDocument();
				// The data is copied under a temporary Root element so each converter output can
				// be appended beside its input in the same document.
				XmlElement tempElement = xmlDoc.CreateElement("Root");
				xmlDoc.AppendChild(tempElement);
				tempElement.InnerXml = modulesDataElement.OuterXml;
				modulesDataElement = (XmlElement)tempElement.FirstChild;

				XmlElement latestElement = modulesDataElement;

				// Converters run as a chain starting from the saved compatibility version.
				// Example: data at 1.0 with converters 1.0 to 1.1 and 1.1 to 2.0 yields two new
				// SavedData elements, and the second one is used. Each converter reads the
				// previous element and fills a fresh one already stamped with the target version
				// and the topology name.
				foreach (SerializationConverterInformation converterInformation in converterInformations.GetConverters(savedCompatibilityVersion)) {
					XmlElement previousElement = latestElement;
					latestElement = xmlDoc.CreateElement(_SAVEDDATA_ELEMENT_NAME);
					tempElement.AppendChild(latestElement);
					latestElement.SetAttribute(_SAVEDDATA_VERSION_ATTRIBUTE_NAME, converterInformation.ToVersion.ToString());
					latestElement.SetAttribute(_SAVEDDATA_NAME_ATTRIBUTE_NAME, id);

					ISerializationConverter converter = converterInformation.LoadConverter();
					try {
						converter.Convert(previousElement, latestElement);
					} catch (Exception e) {
						throw new Exception(_EXCEPTION_CONVERSION_CANCELED.Replace("%1",
							converterInformation.FromVersion.ToString()).Replace("%2", converterInformation.ToVersion.ToString()).Replace(
							"%3", e.Message));
					}
				}

				// With no converters, latestElement is still the copied original, so the data is
				// used as it was saved.
				if (latestElement != modulesDataElement) {
					modulesDataElement = latestElement;
				}

				// The relative XPath selects only the direct ModuleData children of the final
				// SavedData element.
				XmlNodeList modulesDataList = modulesDataElement.SelectNodes(_MODULEDATA_ELEMENTS_XPATH);

				foreach (XmlElement moduleData in modulesDataList) {
					string elementId = XmlUtils.GetSafeAttribute(moduleData,
						_MODULECONTEXT_MODULEID_ATTRIBUTE_NAME);
					if (!loadedModules.ContainsKey(elementId)) {
						throw (new Exception(
							_EXCEPTION_SAVEDDATA_UNKNOWN_MODULEID.Replace("%1", elementId)));
					}
					loadedModules[elementId].LoadData(moduleData);

					// errorMessageReceived is set only by NotifyErrorMessage. A value set during
					// LoadData ends the loop, and PostLoadData is then skipped for every module.
					if (errorMessageReceived != null) {
						result = false;
						break;
					}
				}

				// post load data
				if (result) {
					foreach (XmlElement moduleData in modulesDataList) {
						string elementId = XmlUtils.GetSafeAttribute(moduleData, _MODULECONTEXT_MODULEID_ATTRIBUTE_NAME);
						if (!loadedModules.ContainsKey(elementId)) {
							throw (new Exception(_EXCEPTION_SAVEDDATA_UNKNOWN_MODULEID.Replace("%1", elementId)));
						}
						loadedModules[elementId].PostLoadData();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the version attributes of the saved data into the saved version fields and
		/// compares the compatibility version with the supported one. When the data is newer, two
		/// error messages are reported through NotifyErrorMessage, which also sets
		/// errorMessageReceived, and false is returned.
		/// </summary>
		private bool CheckDataCompatibility(XmlElement dataToCheck) {
			bool dataConpatibilityOK = true;
			string savedElementVersionValue = XmlUtils.GetSafeAttribute(dataToCheck, _SAVEDDATA_VERSION_ATTRIBUTE_NAME);
			savedElementVersion = new Version(savedElementVersionValue);
			// GetAttribute returns an empty string when the attribute is missing. Such data is
			// treated as format 1.0.0.0.
			string savedCompatibilityVersionValue = dataToCheck.GetAttribute(_SAVEDDATA_COMPATIBILITY_VERSION_ATTRIBUTE_NAME);

			// for compatibility backward with previous data that doesn't considerate this version
			savedCompatibilityVersionValue = (String.IsNullOrEmpty(savedCompatibilityVersionValue) ? "1.0.0.0" : savedCompatibilityVersionValue);
			savedCompatibilityVersion = new Version(savedCompatibilityVersionValue);

			//if the version of data is greater than the last version available, the program cannot convert
			if (savedCompatibilityVersion.CompareTo(dataCompatibilityVersion) > 0) {
				dataConpatibilityOK = false;
				ErrorMessage error;
				error = new ErrorMessage(null, false, ErrorMessage.MessageType.ERRROR,
					Resources.ERROR_DURING_LOADING_OF_DATA_FULLID.Replace("%1", FullId) + " " + Resources.EXCEPTION_SAVEDDATA_VERSION_TOO_BIG.Replace("%1", savedCompatibilityVersion.ToString()).Replace(
						"%2", dataCompatibilityVersion.ToString()));
				NotifyErrorMessage(error);
				error = new ErrorMessage(null, false, ErrorMessage.MessageType.ERRROR,
					"ERROR:" + Resources.ERROR_DURING_LOADING_OF_DATA + "\n" + Resources.EXCEPTION_DATA_VERSION_GREATER.Replace("%1",
						savedCompatibilityVersion.ToString()).Replace("%2",
							dataCompatibilityVersion.ToString()) + "\n" + Resources.PLEASE_DOWNLOAD_DTM_MESSAGE.Replace("%1",
								kernel.DomainId));
				NotifyErrorMessage(error);
			}
			return dataConpatibilityOK;
		}

		/// <summary>
		/// Runs Initialize on every element in the order from BuildInitializationList, so
		/// dependencies are initialized before the elements that need them.
		/// </summary>
		public void InitializeLoadedArchitectureElements() {
			// Initialize all modules
			for (int i = 0; i < orderedArchitectureElementsToInitialize.Count; i++) {
				orderedArchitectureElementsToInitialize[i].Initialize();
			}
		}

		/// <summary>
		/// Replaces any earlier list for the same element. The list object is stored as given, so
		/// later removals in UnregisterInitializationDependencies change the caller's list too.
		/// </summary>
		public void RegisterInitializationDependencies(IArchitectureElement architectureElement, List<IArchitectureElement> requiredInitializedElements) {
			initializationDependencies[architectureElement] = requiredInitializedElements;
		}

		/// <summary>
		/// Removes the element as a key, from the computed order, and from every other element's
		/// dependency list. List.Remove drops only the first occurrence in each list.
		/// </summary>
		public void UnregisterInitializationDependencies(IArchitectureElement architectureElement) {
			initializationDependencies.Remove(architectureElement);
			orderedArchitectureElementsToInitialize.Remove(architectureElement);
			foreach (List<IArchitectureElement> dependencies in initializationDependencies.Values) {
				if (dependencies.Contains(architectureElement)) {
					dependencies.Remove(architectureElement);
				}
			}
		}
		/// <summary>
		/// Each of these notifications is forwarded unchanged to every loaded module, static or
		/// dynamic.
		/// </summary>
		public void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations) {
			foreach (IArchitectureElement module in loadedModules.Values) {
				module.NotifyDomainInformationsListChanged(domainId, addedInformations, removedInformations);
			}
		}

		public void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList) {
			foreach (IArchitectureElement module in loadedModules.Values) {
				module.NotifyDomainAdded(addedRemoteDomainId, addedRemoteDomainInformationsList);
			}
		}

		public void NotifyDomainRemoved(string removedRemoteDomainId) {
			foreach (IArchitectureElement module in loadedModules.Values) {
				module.NotifyDomainRemoved(removedRemoteDomainId);
			}
		}

		#region DYNAMIC
		// liste des ados actuellement chargés
		Dictionary<string, IArchitectureElement> loadedModules = new Dictionary<string, IArchitectureElement>();
		// liste des ados chargés dynamiquement (par la télécommande)
		List<string> loadedDynamicModules = new List<string>();
		// liste des ports consommateurs de services fonctionnels
		private Dictionary<string, Dictionary<string, Type>> modulesConsumedPorts = new Dictionary<string, Dictionary<string, Type>>();
		// liste des ports producteurs de services fonctionnels
		private Dictionary<string, Dictionary<string, IFunctionalPort>> modulesProvidedPorts = new Dictionary<string, Dictionary<string, IFunctionalPort>>();
		// listes des dépendances d'initialisation, liées aux liens avec interfaces consommateurs obligatoires
		private Dictionary<IArchitectureElement, List<IArchitectureElement>> initializationDependencies = new Dictionary<IArchitectureElement, List<IArchitectureElement>>();
		// liste des éléments d'architecture triés par priorité d'initialisation
		private List<IArchitectureElement> orderedArchitectureElementsToInitialize = new List<IArchitectureElement>();
		// liste des éléments en cours d'insertion dans l'ordre d'initialisation
		private List<IArchitectureElement> elementsBeingInserted = new List<IArchitectureElement>();
		/// <summary>
		/// Runs only when the states manager allows this function, and returns true without doing
		/// anything otherwise. TOPOLOGY_CHANGE_REQUESTED is raised for the length of the update.
		/// Because DoUpdateDynamicModules catches every Exception, the condition is lowered after a
		/// failed update as well.
		/// </summary>
		public bool UpdateDynamicModules(List<string> modulesToUnload, string modulesToLoad, string modulesContext) {
			bool result = true;
			if (kernel.StatesManager.FunctionCanBeLaunched(Functions.ArchiLayer_UpdateDynamicModules)) {
				kernel.StatesManager.ChangeCondition(Conditions.TOPOLOGY_CHANGE_REQUESTED, true);

				result = DoUpdateDynamicModules(modulesToUnload, modulesToLoad, modulesContext);
				kernel.StatesManager.ChangeCondition(Conditions.TOPOLOGY_CHANGE_REQUESTED, false);
			}
			return result;
		}

		/// <summary>
		/// Calls PostInitialize on every element in the computed order, not only on dynamic ones.
		/// </summary>
		public void PostInitializeDynamicModules() {
			// Post-initialize all modules
			for (int i = 0; i < orderedArchitectureElementsToInitialize.Count; i++) {
				orderedArchitectureElementsToInitialize[i].PostInitialize();
			}
		}

		/// <summary>
		/// Unloads first and then loads, so a module id can be replaced in a single call. Any
		/// exception is reported as a fatal error, and false is returned instead of throwing.
		/// </summary>
		private bool DoUpdateDynamicModules(List<string> modulesToUnload, string modulesToLoad, string modulesContext) {
			bool result = true;
			try {
				// Unload modules
				if (modulesToUnload != null) {
					UnloadDynamicallyLoadedModules(modulesToUnload);
				}

				// Load modules
				if (modulesToLoad != null) {
					LoadDynamicModulesTopology(modulesToLoad, modulesContext, /*initializeCheckModulesArchitectureDependencies*/true);
				}
			} catch (Exception e) {
				kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, _EXCEPTION_UPDATE_DYNAMIC_MODULES_FAILED.Replace("%1", GetExceptionMessage(e)));
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Builds the text from the innermost exception outward. For an outer exception wrapping an
		/// inner one, the inner message and stack trace come first, then the outer ones, each
		/// preceded by a newline.
		/// </summary>
		private string GetExceptionMessage(Exception exception) {
			string result = string.Empty;
			if (exception != null) {
				if (exception.InnerException != null) {
					result += GetExceptionMessage(exception.InnerException);
				}

				result = result + Environment.NewLine + exception.Message + Environment.NewLine +
						 exception.StackTrace;
			}
			return result;
		}

		/// <summary>
		/// Only ids that are both loaded and recorded as dynamic are released. All of them get
		/// BeforeRelease before any gets PrepareToRelease.
		/// </summary>
		private void UnloadDynamicallyLoadedModules(IEnumerable<string> modulesIdsToUnload) {
			List<IArchitectureElement> modules = new List<IArchitectureElement>();
			// Forge list of modules to unload
			foreach (string id in modulesIdsToUnload) {
				if (loadedModules.ContainsKey(id) && loadedDynamicModules.Contains(id)) {
					modules.Add(loadedModules[id]);
				}
			}

			// Notify release request
			NotifyReleaseRequested(modules);

			// Release each module
			PrepareToRelease(modules);

			// Remove modules from list of loaded modules
			foreach (string id in modulesIdsToUnload) {
				loadedModules.Remove(id);
				loadedDynamicModules.Remove(id);
			}
		}

		/// <summary>
		/// Takes the topology and context as XML strings, where an empty string means that part is
		/// absent. Every module in the topology must have exactly one context entry. A
		/// DynamicTopology root makes the new modules dynamic. With initialize set, Initialize runs
		/// over the whole computed order, including elements loaded earlier.
		/// </summary>
		public void LoadDynamicModulesTopology(string modulesTopology, string modulesContext, bool initialize) {
			// Initialize topology and context xmlDocuments
			XmlDocument modulesTopologyDocument = new XmlDocument();
			if (!modulesTopology.Equals(string.Empty)) {
				modulesTopologyDocument.InnerXml = modulesTopology;
			}

			XmlDocument modulesContextDocument = new XmlDocument();
			if (!modulesContext.Equals(string.Empty)) {
				modulesContextDocument.InnerXml = modulesContext;
			}

			// Check consistency
			CheckModulesConsistency(modulesTopologyDocument, modulesContextDocument);

			// Load topology
			if (modulesTopologyDocument.ChildNodes.Count > 0) {
				LoadModulesTopology(modulesTopologyDocument);
			}

			// Load context
			if (modulesContextDocument.ChildNodes.Count > 0) {
				LoadModulesContext(modulesContextDocument);
			}

			// Initialize
			if (initialize) {
				InitializeLoadedArchitectureElements();
			}
		}

		/// <summary>
		/// Matches module ids in the topology against ModuleContext ids. Example: topology A and B
		/// with a context only for A leaves B unmatched and throws "Modules (B) do not exist". A
		/// second context for A fails because A was already removed from the list.
		/// </summary>
		private void CheckModulesConsistency(XmlNode modulesTopology, XmlNode modulesContext) {
			// Get all modules present in the new configuration
			XmlNodeList nodesList1 = modulesTopology.SelectNodes(_MODULE_ELEMENTS_XPATH);
			// Get all modules named in the new contexts
			XmlNodeList nodesList2 = modulesContext.SelectNodes(_MODULECONTEXT_ELEMENTS_XPATH);
			List<string> moduleNames = new List<string>();

			foreach (XmlElement element in nodesList1) {
				string elementName = XmlUtils.GetSafeAttribute(element, _MODULE_ID_ATTRIBUTE_NAME);
				if (moduleNames.Contains(elementName)) {
					throw (new Exception(_EXCEPTION_MODULE_ALREADY_LOADED.Replace("%1", elementName)));
				}
				moduleNames.Add(elementName);
			}
			foreach (XmlElement element in nodesList2) {
				string elementName = XmlUtils.GetSafeAttribute(element, _MODULECONTEXT_MODULEID_ATTRIBUTE_NAME);
				if (!moduleNames.Contains(elementName)) {
					throw (new Exception(_EXCEPTION_MODULE_DOES_NOT_EXIST.Replace("%1", elementName)));
				}
				moduleNames.Remove(elementName);
			}
			if (moduleNames.Count > 0) {
				string displayedList = string.Empty;
				moduleNames.ForEach(delegate(string name) {
					if (!displayedList.Equals(string.Empty)) {
						displayedList += ", ";
					}

					displayedList += name;
				});
				throw (new Exception(_EXCEPTION_MODULES_DO_NOT_EXIST.Replace("%1", displayedList)));
			}
		}
		#endregion DYNAMIC
		#region Implementation of the IArchitectureElementOwner public iface

		public string Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}
		public string FullId {
			get {
				return id;
			}
		}

		/// <summary>
		/// The first registration of a port id wins, and later registrations of the same id are
		/// ignored without error.
		/// </summary>
		public void RegisterConsumedPort(string architectureElementId, string consumedPortId, Type consumedportType) {
			if (!modulesConsumedPorts.ContainsKey(architectureElementId)) {
				modulesConsumedPorts[architectureElementId] = new Dictionary<string, Type>();
			}

			Dictionary<string, Type> consumedPorts = modulesConsumedPorts[architectureElementId];

			if (!consumedPorts.ContainsKey(consumedPortId)) {
				consumedPorts.Add(consumedPortId, consumedportType);
			}
		}

		public void RegisterProvidedPort(string architectureElementId, string providedPortId, IFunctionalPort providedPort) {
			if (!modulesProvidedPorts.ContainsKey(architectureElementId)) {
				modulesProvidedPorts[architectureElementId] = new Dictionary<string, IFunctionalPort>();
			}

			Dictionary<string, IFunctionalPort> providedPorts = modulesProvidedPorts[architectureElementId];

			if (!providedPorts.ContainsKey(providedPortId)) {
				providedPorts.Add(providedPortId, providedPort);
			}
		}

		/// <summary>
		/// Removes all consumed ports of the element at once. An unknown id is ignored.
		/// </summary>
		public void UnregisterConsumedPorts(string architectureElementId) {
			if (modulesConsumedPorts.ContainsKey(architectureElementId)) {
				modulesConsumedPorts.Remove(architectureElementId);
			}
		}

		public void UnregisterProvidedPorts(string architectureElementId) {
			if (modulesProvidedPorts.ContainsKey(architectureElementId)) {
				modulesProvidedPorts.Remove(architectureElementId);
			}
		}
		#endregion

		#region Implementation of the IModulesManager public service
		/// <summary>
		/// Calls Stop on every loaded module, dynamic ones included.
		/// </summary>
		public void StopAllModules() {
			foreach (IArchitectureElement module in loadedModules.Values) {
				module.Stop();
			}
		}

		public void StartAllModules() {
			//a clone of  loadModule is done to prevent the exception
			//"Collection was modified, enumeration operation may not execute"
			//it must be done because a new module can be loaded during the start of the current
			//one, a new module cannot be started during the start of an other one 
			//(the start function is embedded into a lock)
			
			Dictionary<string, IArchitectureElement> modulesToStart =
					new Dictionary<string, IArchitectureElement>(loadedModules);
			foreach (IArchitectureElement module in modulesToStart.Values) {
				// The cast assumes every loaded module is a Module. The loop stops at the first
				// module already started, so modules after it in enumeration order are not started
				// by this call.
				if ((module as Module).IsStarted) {
					//if a module has already been started, it means that this module
					//is dynamic, so the other modules are already started too
					break;
				}
				module.Start();
			}
		}

		/// <summary>
		/// Writes a SavedData element with the name and both versions, lets each non-dynamic module
		/// add its own data, then returns only a ZippedSavedData document. That document holds the
		/// compressed XML as text and repeats the same attributes. LoadModulesData reverses this by
		/// decompressing InnerText.
		/// </summary>
		public XmlDocument SaveModulesData() {
			XmlDocument returnValue = new XmlDocument();
			XmlElement returnElement = returnValue.CreateElement(_SAVEDDATA_ELEMENT_NAME);

			returnElement.SetAttribute(_SAVEDDATA_NAME_ATTRIBUTE_NAME, id);
			returnElement.SetAttribute(_SAVEDDATA_VERSION_ATTRIBUTE_NAME, elementVersion.ToString());
			returnElement.SetAttribute(_SAVEDDATA_COMPATIBILITY_VERSION_ATTRIBUTE_NAME, dataCompatibilityVersion.ToString());

			foreach (string id in loadedModules.Keys) {
				//the dynamic module data are not saved
				if (!loadedDynamicModules.Contains(id)) {
					loadedModules[id].Save(returnElement);
				}
			}

			string compressedElement = FilesManager.Compress(returnElement.OuterXml);
			XmlDocument returnValueBis = new XmlDocument();
			XmlElement returnElementBis = returnValueBis.CreateElement(_ZIPSAVEDDATA_ELEMENT_NAME);
			returnElementBis.SetAttribute(_SAVEDDATA_NAME_ATTRIBUTE_NAME, id);
			returnElementBis.SetAttribute(_SAVEDDATA_VERSION_ATTRIBUTE_NAME, elementVersion.ToString());
			returnElementBis.SetAttribute(_SAVEDDATA_COMPATIBILITY_VERSION_ATTRIBUTE_NAME, dataCompatibilityVersion.ToString());

			XmlText textNode = returnValueBis.CreateTextNode(compressedElement);
			returnElementBis.AppendChild(textNode);
			returnValueBis.AppendChild(returnElementBis);
			return returnValueBis;
		}

		/// <summary>
		/// All modules get BeforeRelease before any gets PrepareToRelease. After that, every
		/// registry is cleared, so a fresh LoadModulesTopology starts from an empty state.
		/// </summary>
		public void UnloadModules() {
			List<IArchitectureElement> modulesToUnload = new List<IArchitectureElement>(loadedModules.Values);

			// Notify release request
			NotifyReleaseRequested(modulesToUnload);

			// Release each module
			PrepareToRelease(modulesToUnload);

			// Clean list
			modulesToUnload.Clear();
			loadedModules.Clear();
			loadedDynamicModules.Clear();
			modulesConsumedPorts.Clear();
			modulesProvidedPorts.Clear();
			initializationDependencies.Clear();
			orderedArchitectureElementsToInitialize.Clear();
			converterInformations.Clean();
		}

		private void NotifyReleaseRequested(IEnumerable<IArchitectureElement> listOfModulesToUnload) {
			foreach (IArchitectureElement module in listOfModulesToUnload) {
				module.BeforeRelease();
			}
		}

		private void PrepareToRelease(IEnumerable<IArchitectureElement> listOfModulesToUnload) {
			foreach (IArchitectureElement module in listOfModulesToUnload) {
				string moduleId = module.FullId;
				module.PrepareToRelease();
			}
		}

		/// <summary>
		/// Drops the kernel reference. Methods that use the kernel, such as NotifyErrorMessage or
		/// UpdateDynamicModules, cannot run after this.
		/// </summary>
		public void Release() {
			kernel = null;
		}
		#endregion

		#region Implementation of the IArchitectureElementOwner  iface
		public string DataFolderRelativePath {
			get {
				//returns empty string because the data folder of a module is the binaries folder of the kernel 
				return String.Empty;
			}
		}
		#endregion
		#region Implementation of the IErrorMessageBoxGenerator (iface)
		/// <summary>
		/// Stores the error so LoadModulesData can stop early, and reports its text to the kernel
		/// as a fatal error.
		/// </summary>
		public void NotifyErrorMessage(ErrorMessage errorMessage) {
			errorMessageReceived = errorMessage;
			kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, errorMessageReceived.Message);
		}
		#endregion
	}
}
