using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.Shared;
using RENLAVO.ProtMgr.Communication;
using RENLAVO.ProtMgr.Properties;
using Tools.Xml;

namespace RENLAVO.ProtMgr.Architecture
{
	/// <summary>
	/// Brick which manages the protocols layer.
	/// </summary>
	public class ProtocolsManagerBrick : Brick
	{
		#region private fields
		private readonly Dictionary<string, PhysicalProtocol> physicalProtocols; // List of all the physical protocols of this device (ex : TCP/IP)
		private readonly List<string> hiddenPhysicalProtocols; // List of the physical protocols available in this device but whose communication tool must be hidden in the user interface
		private readonly Dictionary<string, Protocol> protocols; // List of all the protocols of this device
		private PhysicalProtocol workingPhysicalProtocol; // Physical protocol used to communicate (ex : TCP/IP, RS232)
		private Protocol activeParentProtocol; // Topmost protocol in the chain of protocols

		// Chemin absolu vers le répertoire à lancer pour charger les protocoles.
		private string loadProtocolsFolder;

		// Liste des chaînes de protocoles
		private readonly Dictionary<string, ProtocolsChainModel> protocolsChains;

		// Protocol lock/release numbers
		private uint protocolLockCpt;
		private bool protocolReleaseRequest;

		// Protocol manager related field
		/// <summary>
		/// Port provided by this brick
		/// </summary>
		[ProvidedPort("ProtocolsManager")]
		public ProtocolsManagerPort protocolsManagerPort;

		// Communication error properties
		private string lastErrorCode;
		private string lastError;
		private string lastErrorDescription;

		private XmlElement loadedData;
		private bool initialised = false;
		#endregion

		// constructor and entry methods

		/// <summary>
		/// Initializes a new instance of the <see cref="ProtocolsManagerBrick"/> class.
		/// </summary>
		public ProtocolsManagerBrick()
		{
			physicalProtocols = new Dictionary<string, PhysicalProtocol>();
			hiddenPhysicalProtocols = new List<string>();
			protocols = new Dictionary<string, Protocol>();
			protocolsChains = new Dictionary<string, ProtocolsChainModel>();
			loadProtocolsFolder = null;
			LastErrorCode = null;
			LastErrorDescription = string.Empty;
			IsInTimeout = false;
		}

		/// <summary>
		/// Gets or sets the is in timeout.
		/// </summary>
		public bool IsInTimeout { get; set; }

				/// <summary>
		/// Gets or sets the IsPrepareToReleaseCommunicationInProgress boolean
		/// Is true if prepareToReleaseCommunication function is called
		/// </summary>
		public bool IsPrepareToReleaseCommunicationInProgress { get; set; }


		/// <summary>
		/// Gets or sets the last error code.
		/// </summary>
		public string LastErrorCode
		{
			get { return lastErrorCode; }
			set { lastErrorCode = value; }
		}

		/// <summary>
		/// Gets or sets the last error.
		/// </summary>
		public string LastError
		{
			get { return lastError; }
			set { lastError = value; }
		}

		/// <summary>
		/// Gets or sets the last error description.
		/// </summary>
		/// <value>The last error description.</value>
		public string LastErrorDescription
		{
			get { return lastErrorDescription; }
			set { lastErrorDescription = value; }
		}

		/// <summary>
		/// Gets the LoadProtocolsFolder.
		/// </summary>
		public string LoadProtocolsFolder
		{
			get { return loadProtocolsFolder; }
		}

		/// <summary>
		/// Lists all the protocols in the folder
		/// </summary>
		/// <returns></returns>
		private IList<Protocol> GetProtocolsFromFolder()
		{
			List<Protocol> protocolList = new List<Protocol>();
			if (Directory.Exists(loadProtocolsFolder))
			{
				// Load the DLLs of the folder by browsing assemblies
				DirectoryInfo dirInfo = new DirectoryInfo(loadProtocolsFolder);

				foreach (FileInfo fileInfo in dirInfo.GetFiles("*.dll"))
				{
					string assemblyLocation = fileInfo.FullName;
					Assembly assemblyTmp = null;

					// Browse AppDomain's assemblies
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						string loadedAssemblyLocation = "";
						try
						{
							loadedAssemblyLocation = assembly.Location;
						}
						catch (NotSupportedException)
						{
							// Ignore AssemblyBuilder (that created by CSScriptLibrary for example) throws NotSupportedException if asking for its location
						}

						// If the assembly is already loaded we don't need to load it again
						if (loadedAssemblyLocation.Equals(assemblyLocation))
						{
							assemblyTmp = assembly;
							break;
						}
					}

					// If the assembly is not found in the current AppDomain, we need to load it in the latter
					if (assemblyTmp == null)
					{
						// Load the assembly
						assemblyTmp = Assembly.LoadFrom(assemblyLocation);

						if (!CsUtils.CheckAssemblySignature(assemblyTmp))
						{
							continue;
						}
					}

					// Get all the types contained in this assembly
					Type[] assemblyTypes;
					try
					{
						assemblyTypes = assemblyTmp.GetTypes();
					}
					catch (ReflectionTypeLoadException ex)
					{
						throw new TypeLoadException(_EXCEPTION_ASSEMBLYGETTYPES.Replace("%1", assemblyTmp.ToString()).Replace("%2", assemblyLocation).Replace("%3", ex.Message));
					}

					// Construct all Protocol type instances contained in this assembly
					foreach (Type assemblyType in assemblyTypes)
					{
						if (typeof(Protocol).IsAssignableFrom(assemblyType) ||
							typeof(PhysicalProtocol).IsAssignableFrom(assemblyType))
						{
							//ignore abstract types
							if (!assemblyType.IsAbstract)                                // not abstract
							{
								object[] args = new object[2];
								args[0] = Kernel;
								args[1] = this;

								object p = assemblyTmp.CreateInstance(assemblyType.FullName, false, BindingFlags.Default, null, args, null, null);


								protocolList.Add((Protocol)p);
							}
						}
					}
				}
			}
			return protocolList;
		}

		/// <summary>
		/// Loads the protocols.
		/// </summary>
		private void LoadProtocols()
		{
			foreach (Protocol protocol in GetProtocolsFromFolder())
			{
				string key = protocol.Id.ToLower();
				if (!protocols.ContainsKey(key))
				{
					protocols.Add(key, protocol);
				}
			}
		}

		/// <summary>
		/// Loads the information about the physical protocols hidden from the user selection.
		/// </summary>
		private void LoadHiddenProtocols()
		{
			string lHiddenPhyProtocolListFile = "data\\HiddenProtocols.txt";

			if (Kernel != null && Kernel.FilesManager != null)
			{
				if (Kernel.FilesManager.DataFolderZipped)
				{
					string lHiddenPhyProtocolListFilePath = Kernel.GetFullAbsoluteDataPath(null, lHiddenPhyProtocolListFile);
					lHiddenPhyProtocolListFile = Kernel.FilesManager.ExtractFileToIsoLatedStorage(lHiddenPhyProtocolListFilePath)[0];
				}
				else
				{
					lHiddenPhyProtocolListFile = Kernel.FilesManager.DataFolderAbsolutePath + lHiddenPhyProtocolListFile;
				}
			}

			if (File.Exists(lHiddenPhyProtocolListFile))
			{
				// Load the list of the hidden physical protocols
				string[] lList = System.IO.File.ReadAllLines(lHiddenPhyProtocolListFile);
				if (lList != null)
				{
					foreach (string lProtocol in lList)
					{
						if (!string.IsNullOrEmpty(lProtocol))
						{
							hiddenPhysicalProtocols.Add(lProtocol.ToLower());
						}
					}
				}
			}
		}

		/// <summary>
		/// Register new protocols chains
		/// </summary>
		/// <param name="xmlProtocolsChains"></param>
		public void AddProtocolChains(string xmlProtocolsChains)
		{
			XmlReaderSettings settings = null;

			if (Kernel != null)
			{
				// Load and Init XML Schemas
				string pathSchemaFMK = Kernel.GetFullAbsoluteDataPath(null, @".\data\Schemas\DtmFmk\DeviceDomain\ProtocolsManager\ProtocolsChains.xsd");
				settings = Kernel.FilesManager.BuildXmlReaderSettings(pathSchemaFMK, null);
			}

			XmlReader reader = XmlReader.Create(new StringReader(xmlProtocolsChains), settings);

			// Read all chains into the buffer
			reader.ReadToFollowing("Chains");

			// Read each chain
			while (reader.ReadToFollowing("Chain"))
			{
				List<string> chain = new List<string>();

				XmlReader readerSubTree = // Subtree containing only current Chain element
					reader.ReadSubtree();

				while (readerSubTree.ReadToFollowing("Protocol"))
				{
					// Read the protocol id attribut and add it to the chain
					string pId = readerSubTree.GetAttribute("id");
					chain.Add(pId);
				}
				AddOneProtocolsChain(chain);
			}
		}

		/// <summary>
		/// Adds a protocol chain to the list.
		/// </summary>
		/// <param name="chain">The chain of protocols to add.</param>
		private void AddOneProtocolsChain(IEnumerable<string> chain)
		{
			ProtocolsChainModel pcm = new ProtocolsChainModel(chain);

			PhysicalProtocol physicalProtocol = (PhysicalProtocol)protocols[pcm.PhysicalProtocol];
			physicalProtocols.Add(physicalProtocol.Id.ToLower(), physicalProtocol);

			protocolsChains.Add(physicalProtocol.Id.ToLower(), pcm);
		}

		/// <summary>
		/// Removes protocols chains
		/// </summary>
		/// <param name="xmlProtocolsChains">The xml protocols chains to remove.</param>
		public void RemoveProtocolChains(string xmlProtocolsChains)
		{
			// Load and Init XML Schemas
			string pathSchemaFMK = Kernel.GetFullAbsoluteDataPath(
				null, @".\data\Schemas\DtmFmk\DeviceDomain\ProtocolsManager\ChainsToRemove.xsd");
			XmlReaderSettings settings = Kernel.FilesManager.BuildXmlReaderSettings(pathSchemaFMK, null);

			XmlReader lReader = XmlReader.Create(
				new StringReader(xmlProtocolsChains), settings);

			// Read chains into the buffer
			lReader.ReadToFollowing("ChainsToRemove");

			while (lReader.ReadToFollowing("Chain"))
			{
				// Read the physical protocol id 
				string physicalProtocolId = lReader.GetAttribute("physProtocolId");
				RemoveOneProtocolChain(physicalProtocolId);
			}
		}

		/// <summary>
		/// Removes a protocol chains from the list.
		/// </summary>
		/// <param name="lastProtocol">The last protocol of the chain to remove.</param>
		private void RemoveOneProtocolChain(string lastProtocol)
		{
			lastProtocol = lastProtocol.ToLower();

			physicalProtocols.Remove(lastProtocol);
			protocolsChains.Remove(lastProtocol);
		}

		/// <summary>
		/// Gets the physical protocol currently used.
		/// </summary>
		/// <returns>TheId of the working protocol.</returns>
		public string GetWorkingPhysicalProtocol()
		{
			if (workingPhysicalProtocol != null)
				return workingPhysicalProtocol.Id;
			return null;
		}

		/// <summary>
		/// Gets ae list of physical protocols present on the device.
		/// </summary>
		/// <returns>List of protocols present on the device.</returns>
		public ICollection<string> GetPhysicalProtocolsList()
		{
			return physicalProtocols.Keys;
		}

		/// <summary>
		/// Gets a list of hidden physical protocols present on the device.
		/// </summary>
		/// <returns>List of hidden protocols present on the device.</returns>
		public ICollection<string> GetHiddenPhysicalProtocolsList()
		{
			return hiddenPhysicalProtocols;
		}

		/// <summary>
		/// Sets the working physical protocol.
		/// </summary>
		/// <param name="physicalProtocolId">Id of the physical protocol.</param>
		/// <returns>True if the protocol exists, false if not.</returns>
		public bool SetWorkingPhysicalProtocol(string physicalProtocolId)
		{
			bool isValidProtocol = false;

			// Close the de communication if there is one and if there is no sub-protocol
			if (activeParentProtocol != workingPhysicalProtocol)
			{ // if any sub protocol is used, physical protocol was not connected
				workingPhysicalProtocol.CloseDefaultConnection();
			}

			if (physicalProtocolId == null || physicalProtocolId == string.Empty)
			{
				activeParentProtocol = null;
				workingPhysicalProtocol = null;
				isValidProtocol = true;
			}
			else
			{
				physicalProtocolId = physicalProtocolId.ToLower();
				if (!physicalProtocols.ContainsKey(physicalProtocolId))
				{
					return false;
				}
				isValidProtocol = true;

				// reset the lock flag
				protocolReleaseRequest = false;

				// reload the chain (conditionals may have been changed in the meantime )
				ProtocolsChainModel pcm = protocolsChains[physicalProtocolId];
				pcm.LinkProtocols(protocols);

				// Change the working and the active protocol
				workingPhysicalProtocol = physicalProtocols[physicalProtocolId];
				activeParentProtocol = protocols[pcm.TopProtocol];

				// set frame size reduced
				if (workingPhysicalProtocol != null && activeParentProtocol != null)
				{
					if (workingPhysicalProtocol.Id == "59629a41-285f-11db-a98b-0800200c9a66")
					{
						activeParentProtocol.SetCommunicationFrameSizeReduced(IsCommunicationFrameSizeReduced);
					}
					else
					{
						activeParentProtocol.SetCommunicationFrameSizeReduced(false);
					}
				}
			}
			return isValidProtocol;
		}

		/// <summary>
		/// Gets the active protocol currently being used for communication.
		/// </summary>
		/// <returns>The id of the active protocol.</returns>
		public string GetActiveProtocol()
		{
			if (activeParentProtocol != null)
				return activeParentProtocol.Id;
			return null;
		}

		uint executionCount = 0;
		/// <summary>
		/// Asks the currently active protocol to execute a service with the given arguments.
		/// </summary>
		/// <param name="serviceId">The service id.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns>The execution results.</returns>
		public object[] ExecuteCommunicationService(string serviceId, params object[] arguments)
		{
			executionCount++;

			object[] execResults = null;
			if (activeParentProtocol != null && LockProtocol()) // We check if the communication protocol is not released
			{
				try
				{
					execResults = activeParentProtocol.ExecuteCommunicationRequest(serviceId, arguments);
				}
				finally
				{
					ReleaseProtocolLock();
				}
			}
			return execResults;
		}

		/// <summary>
		/// Performs a physical communication request
		/// </summary>
		/// <param name="serviceId">The service id.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns></returns>
		public object[] ExecutePhysicalRequest(string serviceId, params object[] arguments)
		{
			return workingPhysicalProtocol.ExecuteCommunicationRequest(serviceId, arguments);
		}

		/// <summary>
		/// Connect protocol layers
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns></returns>
		public object[] Connect(bool isPhysicalRequest, params object[] arguments)
		{
			object[] resCommunication = null;
			lock(this)
			{
				if (IsInTimeout == false)
				{
					if (isPhysicalRequest)
					{
						resCommunication = activeParentProtocol.GetLastSubProtocol().Connect(arguments);
					}
					else
					{
						resCommunication = activeParentProtocol.Connect(arguments);
					}
				}
				return resCommunication;
			}
		}

		/// <summary>
		/// Surcharge de fonction publique appelée par le port de la classe.
		/// </summary>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public object[] Connect(params object[] arguments)
		{
			lock (this)
			{
				object[] resCommunication = null;
				if (IsInTimeout == false)
				{
					resCommunication = activeParentProtocol.Connect(arguments);
				}
				return resCommunication;
			}
		}

		// Flag telling whether the communication frame size must be reduced
		private bool IsCommunicationFrameSizeReduced;

		/// <summary>
		/// Set new communicationFrameSize for Tiny ASN1 protocol.
		/// </summary>
		/// <param name="value"></param>
		public void SetCommunicationFrameSizeReduced(bool value)
		{
			IsCommunicationFrameSizeReduced = value;

			// set frame size reduced
			if (workingPhysicalProtocol != null && activeParentProtocol != null)
			{
				if (workingPhysicalProtocol.Id == "59629a41-285f-11db-a98b-0800200c9a66")
				{
					activeParentProtocol.SetCommunicationFrameSizeReduced(IsCommunicationFrameSizeReduced);
				}
				else
				{
					activeParentProtocol.SetCommunicationFrameSizeReduced(false);
				}
			}
		}

		/// <summary>
		/// Disconnect protocol layers
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns></returns>
		public object[] Disconnect(bool isPhysicalRequest, params object[] arguments)
		{
			lock (this)
			{
				if (isPhysicalRequest)
				{
					return activeParentProtocol.GetLastSubProtocol().Disconnect(arguments);
				}
				else
				{
					return activeParentProtocol.Disconnect(arguments);
				}
			}
		}

		/// <summary>
		/// Surcharge de fonction publique appelée par le port de la classe.
		/// </summary>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public object[] Disconnect(params object[] arguments)
		{
			lock (this)
			{
				return activeParentProtocol.Disconnect(arguments);
			}
		}

		/// <summary>
		/// Abort the currently established connections.
		/// </summary>
		/// <param name="arguments"></param>
		public void Abort(params object[] arguments)
		{
			lock (this)
			{
				activeParentProtocol.Abort(arguments);
			}
		}

		#region Brick overriden methods

		/// <summary>
		/// Loading method charge depuis le fichier de conf, le répertoire dans lequel il faut rechercher les protocoles.
		/// </summary>
		/// <param name="architectureElementConfiguration"></param>
		protected override void Loading(XmlDocument architectureElementConfiguration)
		{
			string brickIdentifier = "BrickDefinition";
			string schemaPath = @".\data\Schemas\DtmFmk\DeviceDomain\ProtocolsManager\ProtocolsManagerConfig.xsd";
			string schemaPathBasicModuleConfig = @".\data\Schemas\CommonFmk\ArchitectureLayer\modules.config.xsd";

			string protocolsFolderName = "LoadProtocolFolder";
			string folderAttrName = "folder";

			protocolsManagerPort = new ProtocolsManagerPort(this);

			if (!Kernel.FilesManager.DataFolderZipped)
			{
				architectureElementConfiguration.Schemas.Add(null, Kernel.GetFullAbsoluteDataPath(null, schemaPathBasicModuleConfig));
				architectureElementConfiguration.Schemas.Add(null, Kernel.GetFullAbsoluteDataPath(null, schemaPath));
				architectureElementConfiguration.Validate(_OnSchemaValidationFailed);
			}
			foreach (XmlNode node in architectureElementConfiguration.ChildNodes)
			{
				if (node.Name == brickIdentifier)
				{
					foreach (XmlNode subNode in node.ChildNodes)
					{
						if ((subNode != null) && (subNode.Name == protocolsFolderName) && (subNode.Attributes != null))
						{
							string uriProtocols = subNode.Attributes[folderAttrName].Value;
							loadProtocolsFolder = kernel.GetFullAbsoluteBinPath(uriProtocols);
							return;
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// Initializing routine which loads the protocols.
		/// </summary>
		protected override void Initializing()
		{
			LoadProtocols();
			// we will load hidden protocols info not to allow user to edit it afterwards
			LoadHiddenProtocols();
			string protocolChains = LoadProtocolChainsFromDB();
			AddProtocolChains(protocolChains);

			ApplyLoadedData();

			initialised = true;
		}

		private void ApplyLoadedData()
		{
			int PREFIX_LENGTH = SAVE_PREFIX.Length;
			if (loadedData != null)
			{
				foreach (XmlElement child in loadedData.ChildNodes)
				{
					string childName = child.Name;
					if (childName.StartsWith(SAVE_PREFIX))
					{
						childName = childName.Substring(PREFIX_LENGTH, childName.Length - PREFIX_LENGTH);
						if (protocols.ContainsKey(childName))
						{
							protocols[childName].LoadSavedData(child.InnerText);
						}
					}
				}
				loadedData = null;
			}
		}

		private string LoadProtocolChainsFromDB()
		{
			return Kernel.ReadPS3DBValue(@"Protocols\Chains");
		}

		/// <summary>
		/// Loads saved data 
		/// </summary>
		/// <param name="dataElement"></param>
		protected override void LoadingData(XmlElement dataElement)
		{
			XmlElement DataElement = null;
			// Browse the child elements
			foreach (XmlElement child in dataElement.ChildNodes)
			{
				if (child.Name == "ProtocolManager")
				{
					DataElement = child;
					break;
				}
			}

			loadedData = DataElement;

			if (initialised)
			{
				ApplyLoadedData();
			}
		}

		/// <summary>
		/// Handles release process to perform on startup.
		/// </summary>
		protected override void Releasing()
		{
		}

		private const string SAVE_PREFIX = "protocol_";
		/// <summary>
		/// Saves the protocols manager current state
		/// </summary>
		/// <param name="savedDataElement"></param>
		protected override void Saving(XmlElement savedDataElement)
		{
			XmlDocument document = savedDataElement.OwnerDocument;
			if (document != null)
			{
				// Add root element dedicated to current Architecture Element
				XmlElement lPS3BackupRoot = document.CreateElement("ProtocolManager");
				savedDataElement.AppendChild(lPS3BackupRoot);

				// Browse all protocols in order to save their data
				foreach(Protocol lProtocol in protocols.Values)
				{
					string lContentAsBase64 = lProtocol.GetDataToSave();

					// Create a element for this protocol
					XmlElement lProtocolRoot = document.CreateElement(SAVE_PREFIX + lProtocol.Id);
					lProtocolRoot.InnerText = lContentAsBase64;

					// attach root element to architecture element
					lPS3BackupRoot.AppendChild(lProtocolRoot);
				}
			}
		}

		#region Port services

		/// <summary>
		/// Handles Port release or disconnection process.
		/// </summary>
		/// <param name="consumedPortId">Identifier of the port to release.</param>
		/// <param name="releasingFunctionalPort">Port to release.</param>
		protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
		{
		}


		/// <summary>
		/// Handles change event in domain information list.
		/// </summary>
		/// <param name="domainId">Domain identifier</param>
		/// <param name="addedInformations">List of added informations.</param>
		/// <param name="removedInformations">List of removed informations.</param>
		protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
		{
		}

		/// <summary>
		/// Handles trigger the addition of a remote domain defined by its Id.
		/// </summary>
		/// <param name="addedRemoteDomainId">Identifier of the added remote domain.</param>
		/// <param name="addedRemoteDomainInformationsList">List of informations handled by the added remote domain.</param>
		protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
		{
		}

		/// <summary>
		/// Handles trigger the removal of a remote domain defined by its Id.
		/// </summary>
		/// <param name="removedRemoteDomainId">Identifier of the remote domain to remove.</param>
		protected override void RemoteDomainRemoved(string removedRemoteDomainId)
		{
		}

		#endregion

		#region Lifecycle interface services

		/// <summary>
		/// Handles pre release Brick by brick services (not available for this version).
		/// </summary>
		public override void BeforeRelease()
		{
		}

		/// <summary>
		/// Starts the Brick and executes internal services.
		/// </summary>
		public override void Start()
		{
		}

		/// <summary>
		/// Stops the Brick and stops internal services.
		/// </summary>
		public override void Stop()
		{
		}

		#endregion

		/// <summary>
		/// Tests the context integrity
		/// </summary>
		/// <param name="architectureElementConfiguration"></param>
		protected override void OnLoadContext(XmlElement architectureElementConfiguration)
		{
		}

		#region IFunctionalPort members

		/// <summary>
		/// Initialises port members in case of provided port (not available for functional).
		/// </summary>
		protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
		{
		}

		#endregion

		#endregion
		/// <summary>
		/// Handles a schema validation failure.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ValidationEventArgs"/> instance containing the event data.</param>
		private static void _OnSchemaValidationFailed(object sender, ValidationEventArgs e)
		{
			throw new XmlSchemaValidationException(@"Error occurred while parsing XML buffer : " + e.Exception);
		}

		#region Exceptions message

		/// <summary>
		/// Message of the exception thrown when the types of an assembly cannot be read.
		/// </summary>
		internal const string _EXCEPTION_ASSEMBLYGETTYPES = "Exception while trying to get types from assembly '%1' from file '%2' (%3)";
		#endregion

		#region "Lock & release processing functions"
		/// <summary>
		/// Lock ProtMgr for any major operation processing
		/// Return false if communication has been stopped
		/// </summary>
		/// <returns></returns>
		public bool LockProtocol()
		{
			lock (this)
			{
				if (protocolReleaseRequest == false)
					protocolLockCpt++;

				//If protocolRelease  request is true - communication cannot be done because in stop process or release process
				return !protocolReleaseRequest;
			}
		}

		/// <summary>
		/// Release a previously locked protocols manager
		/// </summary>
		public void ReleaseProtocolLock()
		{
			lock (this)
			{
				if (protocolLockCpt > 0)
					protocolLockCpt--;
			}
		}

		/// <summary>
		/// Change state of release request to true and returns state of Lock
		/// Perform this change only the counter of lock is 0
		/// </summary>
		/// <returns></returns>
		public bool RequestToReleaseProtocol()
		{
			lock (this)
			{
				if (protocolLockCpt == 0)
				{
					protocolReleaseRequest = true;
					return true;
				}
				return false;
			}
		}
		#endregion

		#region methods transferred from ProtocolsManagerPort


		/// <summary>
		/// Returns the code of the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastErrorCode()
		{
			return lastErrorCode;
		}

		/// <summary>
		/// Returns the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastError()
		{
			return lastError;
		}

		/// <summary>
		/// Returns the description of the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastErrorDescription()
		{
			return lastErrorDescription;
		}

		/// <summary>
		/// Sets the information about the physical connection
		/// </summary>
		/// <param name="connectionInfoBuffer">Buffer containing the connection information</param>
		/// <returns></returns>
		public bool SetUserConnectionInfo(string connectionInfoBuffer)
		{
			XmlReader reader =
				Tools.Xml.Reading.CreateXmlReader(connectionInfoBuffer, true, true, true);
			reader.Read();
			string protocolId = reader.GetAttribute("protocolId");
			protocolId = protocolId.ToLower();
			reader.MoveToElement();
			return physicalProtocols[protocolId].SetUserConnectionInfo(reader);
		}

		/// <summary>
		/// Gets information about physical connection (for the last connection parameter set)
		/// </summary>
		/// <returns></returns>
		public string GetUserConnectionInfoAsString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, stringBuilder);
			Tools.Xml.Writing.StartBuffer(writer, "UserConnectionInfo");
			foreach (PhysicalProtocol protocol in physicalProtocols.Values)
			{
				string userConnectionInfo = protocol.GetUserConnectionInfoAsXml();
				writer.WriteStartElement("Protocol");
				writer.WriteAttributeString("id", protocol.Id);
				writer.WriteRaw(userConnectionInfo);
				writer.WriteEndElement();
			}
			Tools.Xml.Writing.CloseBuffer(writer);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the user connection information.
		/// </summary>
		/// <returns></returns>
		public object[] GetUserConnectionInfoAsObjects()
		{
			return workingPhysicalProtocol.GetUserConnectionInfoAsObjects();
		}

		#endregion

	}
}
