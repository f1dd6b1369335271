/*
 * Builds configurable components from XML configuration and registers them by id in a
 * ComponentManager. It wires a tree of CustomNodeReader objects: a ComponentList root reader, a
 * ComponentContainer reader beneath it, and one descriptor reader per component kind beneath the
 * container. It hooks each reader's RootRead event to a load method. The container handler records
 * the container's id in CurrentComponentId. Each descriptor handler uses that id to reuse a stored
 * component of the matching type or to create, initialize and store a new one, then hands the XML
 * reader to that component so it can load its own settings.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using ParametersManager;
using DeviceView.CommandPanel.Panels;
using DeviceView.CommandPanel.Panels.Generic;
using Tools.Xml;

using KernelInterfaces;
using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
	/// <summary>
	/// Each instance owns its own set of readers and providers, so two loaders never share
	/// registrations or event handlers.
	/// </summary>
	public class ComponentLoader
	{
		#region Configuration constant

		private const string _FunctionNameLoadBoolDataComponent = "LoadBoolDataComponent";
		private const string _FunctionNameLoadEnumYesNoDataComponent = "LoadEnumYesNoDataComponent";
		private const string _FunctionNameLoadStringDataComponent = "LoadStringDataComponent";
		private const string _FunctionNameLoadColorStringDataComponent = "LoadColorStringDataComponent";
		private const string _FunctionNameLoadUnsignedShortDataComponent = "LoadUnsignedShortDataComponent";
		private const string _FunctionNameLoadConfiguration = "LoadConfiguration";

		private const string _ParameterNameConfigurationReader = @"configurationReader";

        private const string _ErrorMsgBadComponentTypeToUpdate =
            "{0}-{1} : a component of id \"{2}\" and type \"{3}\" already exists, but component to load has type \"{4}\".";
        private const string _ErrorMsgParameterCanNotBeNull =
            @"{0}-{1} : parameter ""{2}"" can not be null.";
		#endregion

		/// <summary>
		/// Passed to the constructor of every component this loader creates.
		/// </summary>
		protected readonly IKernel kernel;

		#region Constructors
		/// <summary>
		/// The readers themselves come from field initializers, which run before this body. The
		/// providers are built first because the registration calls below read them through their
		/// properties; registering before they are assigned would pass null.
		/// </summary>
		public ComponentLoader(IKernel kernel)
		{
			this.kernel = kernel;

			rootXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					RootXmlReader,
					_RootXmlNodeName);
			componentContainerXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					ComponentContainerXmlReader,
					_ComponentContainerXmlNodeName);
			boolDataComponentDescriptorXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					BoolDataComponentDescriptorXmlReader,
					_BoolDataComponentDescriptorXmlNodeName);
			enumYesNoDataComponentDescriptorXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					EnumYesNoDataComponentDescriptorXmlReader,
					_EnumYesNoDataComponentDescriptorXmlNodeName);
			stringDataComponentDescriptorXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					StringDataComponentDescriptorXmlReader,
					_StringDataComponentDescriptorXmlNodeName);
			colorStringDataComponentDescriptorXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					ColorStringDataComponentDescriptorXmlReader,
					_ColorStringDataComponentDescriptorXmlNodeName);
			unsignedShortDataComponentDescriptorXmlReaderProvider =
				new CustomNodeReader.StaticReaderProviderFromName(
					UnsignedShortDataComponentDescriptorXmlReader,
					_UnsignedShortDataComponentDescriptorXmlNodeName);

			// Descriptor readers are registered only under the container reader, and the container
			// only under the root. A descriptor element is therefore handled only when it is
			// nested in a ComponentContainer that is nested in a ComponentList.
			ComponentContainerXmlReader.RegisterChildReader(BoolDataComponentDescriptorXmlReaderProvider);
			ComponentContainerXmlReader.RegisterChildReader(EnumYesNoDataComponentDescriptorXmlReaderProvider);
			ComponentContainerXmlReader.RegisterChildReader(StringDataComponentDescriptorXmlReaderProvider);
			ComponentContainerXmlReader.RegisterChildReader(ColorStringDataComponentDescriptorXmlReaderProvider);
			ComponentContainerXmlReader.RegisterChildReader(UnsignedShortDataComponentDescriptorXmlReaderProvider);
			
			RootXmlReader.RegisterChildReader(ComponentContainerXmlReaderProvider);

			// LoadComponentContainer sets CurrentComponentId, which every descriptor handler
			// reads. The container element must therefore be handled before the descriptor
			// elements inside it.
			ComponentContainerXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadComponentContainer);
			BoolDataComponentDescriptorXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadBoolDataComponent);
			EnumYesNoDataComponentDescriptorXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadEnumYesNoDataComponent);
			StringDataComponentDescriptorXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadStringDataComponent);
			ColorStringDataComponentDescriptorXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadColorStringDataComponent);
			UnsignedShortDataComponentDescriptorXmlReader.RootRead +=
				new CustomNodeReader.RootReadEventHandler(
					LoadUnsignedShortDataComponent);
		}

		/// <summary>
		/// Loaded components are looked up in and added to this manager. With the single-argument
		/// constructor the manager stays null until it is set, and every component is created fresh
		/// and left unstored.
		/// </summary>
		public ComponentLoader(ComponentManager componentManager, IKernel kernel)
			: this(kernel)
		{
			ComponentManager = componentManager;
		}
		#endregion
		#region Destructors

		/// <summary>
		/// A newly built delegate removes the earlier subscription because delegate equality
		/// compares target and method, not instance identity.
		/// </summary>
		~ComponentLoader()
		{
			ComponentContainerXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadComponentContainer);
			BoolDataComponentDescriptorXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadBoolDataComponent);
			EnumYesNoDataComponentDescriptorXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadEnumYesNoDataComponent);
			StringDataComponentDescriptorXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadStringDataComponent);
			ColorStringDataComponentDescriptorXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadColorStringDataComponent);
			UnsignedShortDataComponentDescriptorXmlReader.RootRead -=
				new CustomNodeReader.RootReadEventHandler(
					LoadUnsignedShortDataComponent);

			// The container's children are detached before the root's child, the reverse of the
			// order in which they were registered.
			ComponentContainerXmlReader.UnregisterChildReaders();
			RootXmlReader.UnregisterChildReaders();
		}
		#endregion

		private void Initialize()
		{
		}

		#region Properties

		private ComponentManager componentManager;
		public ComponentManager ComponentManager
		{
			get
			{
				return componentManager;
			}
			set
			{
				componentManager = value;
			}
		}


			/// <summary>
			/// Name of the container attribute that carries the component id. Setting it to null or
			/// empty stops ids from being read, so every descriptor then yields a new, unstored
			/// component.
			/// </summary>
			private string componentIdXmlAttributeName = "ComponentId";
		public string ComponentIdXmlAttributeName
		{
			get
			{
				return componentIdXmlAttributeName;
			}
			set
			{
				componentIdXmlAttributeName = value;
			}
		}

		/// <summary>
		/// State shared between LoadComponentContainer, which writes it, and the descriptor
		/// handlers, which read it. It holds until the next container element resets it.
		/// </summary>
		private string currentComponentId;
		private string CurrentComponentId
		{
			get
			{
				return currentComponentId;
			}
			set
			{
				currentComponentId = value;
			}
		}

		/// <summary>
		/// When true, components created because no matching one was stored are still loaded but
		/// are not added to the manager. Components that already exist are updated either way.
		/// </summary>
		private bool skipNewComponents;
		public bool SkipNewComponents
		{
			get
			{
				return skipNewComponents;
			}
			set
			{
				skipNewComponents = value;
			}
		}

		#endregion

		#region XML Loading

		/// <summary>
		/// Entry point: the root reader walks the XML, and the nested readers fire the handlers
		/// below through their RootRead events.
		/// </summary>
		public virtual void LoadConfiguration(XmlReader configurationReader)
		{
			RootXmlReader.Read(configurationReader);
		}

		#region ComponentContainer reader load methods

		/// <summary>
		/// The id is reset first so that a container without the attribute cannot inherit the id of
		/// the container before it. A missing attribute makes the reader's indexer return null,
		/// which leaves the id null.
		/// </summary>
		public virtual void LoadComponentContainer(XmlReader configurationReader)
		{
			CurrentComponentId = null;
			if (!String.IsNullOrEmpty(ComponentIdXmlAttributeName))
			{
				string componentContainerComponentId = configurationReader[ComponentIdXmlAttributeName];
				if (!String.IsNullOrEmpty(componentContainerComponentId))
				{
					CurrentComponentId = componentContainerComponentId;
				}
			}
		}

		#endregion

		#region Bool data component reader load methods

		/// <summary>
		/// Example: the first load of a container with ComponentId "Power" finds no key, so it
		/// creates a BoolDataComponentDefault, stores it under "Power" and loads it. A second load
		/// finds that instance and reloads into it. If "Power" holds a component of another type,
		/// the as cast gives null and a new one is built, and the Add below then meets an existing
		/// key, which Dictionary.Add rejects with an ArgumentException.
		/// </summary>
		public virtual void LoadBoolDataComponent(XmlReader configurationReader)
		{
			BoolDataComponentDefault component = null;

			// Without a non-empty id there is nothing to look up or store under, so the component
			// is only built and loaded.
			bool useCurrentComponentId = !String.IsNullOrEmpty(CurrentComponentId);
			if (ComponentManager != null)
			{
				if (useCurrentComponentId)
				{
					if (ComponentManager.ContainsKey(CurrentComponentId))
					{
						component = ComponentManager[CurrentComponentId] as BoolDataComponentDefault;
					}
				}
			}
			if (component == null)
			{
				component = new BoolDataComponentDefault(kernel);
				// Initialize runs only on new components; reused ones keep their current state and
				// only receive the new configuration.
				component.Initialize();
				if (componentManager != null)
				{
					if (useCurrentComponentId && !SkipNewComponents)
					{
						ComponentManager.Add(CurrentComponentId, component);
					}
				}
			}
			// The component's own root reader is renamed to this loader's descriptor node name so
			// that its LoadConfiguration recognizes the element the XML reader is currently on.
			component.RootXmlReaderProvider.NodeName =
				BoolDataComponentDescriptorXmlReaderProvider.NodeName;
			component.LoadConfiguration(configurationReader);
		}
		#endregion

		#region Enum yes no data component reader load methods

		/// <summary>
		/// Same lookup-or-create flow as LoadBoolDataComponent, for EnumYesNoDataComponentDefault
		/// and the EnumYesNoDataComponentDescriptor element.
		/// </summary>
		public virtual void LoadEnumYesNoDataComponent(XmlReader configurationReader)
		{
			EnumYesNoDataComponentDefault component = null;

			bool useCurrentComponentId = !String.IsNullOrEmpty(CurrentComponentId);
			if (ComponentManager != null)
			{
				if (useCurrentComponentId)
				{
					if (ComponentManager.ContainsKey(CurrentComponentId))
					{
						component = ComponentManager[CurrentComponentId] as EnumYesNoDataComponentDefault;
					}
				}
			}
			if (component == null)
			{
				component = new EnumYesNoDataComponentDefault(kernel);
				component.Initialize();
				if (componentManager != null)
				{
					if (useCurrentComponentId && !SkipNewComponents)
					{
						ComponentManager.Add(CurrentComponentId, component);
					}
				}
			}
			component.RootXmlReaderProvider.NodeName =
				EnumYesNoDataComponentDescriptorXmlReaderProvider.NodeName;
			component.LoadConfiguration(configurationReader);
		}
		#endregion

		#region String data component reader load methods

		/// <summary>
		/// Same lookup-or-create flow as LoadBoolDataComponent, for StringDataComponentDefault. A
		/// stored ColorStringDataComponentDefault passes the as cast here only if it derives from
		/// StringDataComponentDefault.
		/// </summary>
		public virtual void LoadStringDataComponent(XmlReader configurationReader)
		{
			StringDataComponentDefault component = null;

			bool useCurrentComponentId = !String.IsNullOrEmpty(CurrentComponentId);
			if (ComponentManager != null)
			{
				if (useCurrentComponentId)
				{
					if (ComponentManager.ContainsKey(CurrentComponentId))
					{
						component = ComponentManager[CurrentComponentId] as StringDataComponentDefault;
					}
				}
			}
			if (component == null)
			{
				component = new StringDataComponentDefault(kernel);
				component.Initialize();
				if (componentManager != null)
				{
					if (useCurrentComponentId && !SkipNewComponents)
					{
						ComponentManager.Add(CurrentComponentId, component);
					}
				}
			}
			component.RootXmlReaderProvider.NodeName =
				StringDataComponentDescriptorXmlReaderProvider.NodeName;
			component.LoadConfiguration(configurationReader);
		}

		#endregion

		#region Color string data component reader load methods

		/// <summary>
		/// Same lookup-or-create flow as LoadBoolDataComponent, for ColorStringDataComponentDefault
		/// and the ColorStringDataComponentDescriptor element.
		/// </summary>
		public virtual void LoadColorStringDataComponent(XmlReader configurationReader)
		{
			ColorStringDataComponentDefault component = null;

			bool useCurrentComponentId = !String.IsNullOrEmpty(CurrentComponentId);
			if (ComponentManager != null)
			{
				if (useCurrentComponentId)
				{
					if (ComponentManager.ContainsKey(CurrentComponentId))
					{
						component = ComponentManager[CurrentComponentId] as ColorStringDataComponentDefault;
					}
				}
			}
			if (component == null)
			{
				component = new ColorStringDataComponentDefault(kernel);
				component.Initialize();
				if (componentManager != null)
				{
					if (useCurrentComponentId && !SkipNewComponents)
					{
						ComponentManager.Add(CurrentComponentId, component);
					}
				}
			}
			component.RootXmlReaderProvider.NodeName =
				ColorStringDataComponentDescriptorXmlReaderProvider.NodeName;
			component.LoadConfiguration(configurationReader);
		}

		#endregion

		#region Unsigned short data component reader load methods

		/// <summary>
		/// Same lookup-or-create flow as LoadBoolDataComponent, for
		/// UnsignedShortDataComponentDefault and the UnsignedShortDataComponentDescriptor element.
		/// </summary>
		public virtual void LoadUnsignedShortDataComponent(XmlReader configurationReader)
		{
			UnsignedShortDataComponentDefault component = null;

			bool useCurrentComponentId = !String.IsNullOrEmpty(CurrentComponentId);
			if (ComponentManager != null)
			{
				if (useCurrentComponentId)
				{
					if (ComponentManager.ContainsKey(CurrentComponentId))
					{
						component = ComponentManager[CurrentComponentId] as UnsignedShortDataComponentDefault;
					}
				}
			}
			if (component == null)
			{
				component = new UnsignedShortDataComponentDefault(kernel);
				component.Initialize();
				if (componentManager != null)
				{
					if (useCurrentComponentId && !SkipNewComponents)
					{
						ComponentManager.Add(CurrentComponentId, component);
					}
				}
			}
			component.RootXmlReaderProvider.NodeName =
				UnsignedShortDataComponentDescriptorXmlReaderProvider.NodeName;
			component.LoadConfiguration(configurationReader);
		}

		#endregion

		#endregion

		#region Root reader

		#region ComponentList reader

		/// <summary>
		/// Element name the root reader matches; LoadConfiguration expects the configuration to be
		/// rooted at this element.
		/// </summary>
		public const string _RootXmlNodeName = @"ComponentList";

		private readonly CustomNodeReader rootXmlReader =
			new CustomNodeReader(_RootXmlNodeName);
		public CustomNodeReader RootXmlReader
		{
			get
			{
				return rootXmlReader;
			}
		}
		
		/// <summary>
		/// Pairs a reader with its node name so it can be registered as a child of another reader;
		/// the root's provider is exposed so this whole tree can be nested under an outer reader.
		/// </summary>
		private readonly CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName RootXmlReaderProvider
		{
			get
			{
				return rootXmlReaderProvider;
			}
		}
		#endregion

		#region ComponentContainer reader

		public const string _ComponentContainerXmlNodeName = @"ComponentContainer";

		private readonly CustomNodeReader componentContainerXmlReader =
			new CustomNodeReader(_ComponentContainerXmlNodeName);
		public CustomNodeReader ComponentContainerXmlReader
		{
			get
			{
				return componentContainerXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName componentContainerXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName ComponentContainerXmlReaderProvider
		{
			get
			{
				return componentContainerXmlReaderProvider;
			}
		}

		/// <summary>
		/// Same value as the default of ComponentIdXmlAttributeName. Loading reads the property, so
		/// changing this constant does not change which attribute is used.
		/// </summary>
		public const string _ComponentIdXmlAttributeName = @"ComponentId";
		#endregion

		#region BoolDataComponent reader

		public const string _BoolDataComponentDescriptorXmlNodeName = @"BoolDataComponentDescriptor";

		private readonly CustomNodeReader boolDataComponentDescriptorXmlReader =
			new CustomNodeReader(_BoolDataComponentDescriptorXmlNodeName);
		public CustomNodeReader BoolDataComponentDescriptorXmlReader
		{
			get
			{
				return boolDataComponentDescriptorXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName boolDataComponentDescriptorXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName BoolDataComponentDescriptorXmlReaderProvider
		{
			get
			{
				return boolDataComponentDescriptorXmlReaderProvider;
			}
		}
		#endregion		
		
		#region EnumYesNoDataComponent reader

		public const string _EnumYesNoDataComponentDescriptorXmlNodeName = @"EnumYesNoDataComponentDescriptor";

		private readonly CustomNodeReader enumYesNoDataComponentDescriptorXmlReader =
			new CustomNodeReader(_EnumYesNoDataComponentDescriptorXmlNodeName);
		public CustomNodeReader EnumYesNoDataComponentDescriptorXmlReader
		{
			get
			{
				return enumYesNoDataComponentDescriptorXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName enumYesNoDataComponentDescriptorXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName EnumYesNoDataComponentDescriptorXmlReaderProvider
		{
			get
			{
				return enumYesNoDataComponentDescriptorXmlReaderProvider;
			}
		}
		#endregion

		#region StringDataComponentDescriptor reader

		public const string _StringDataComponentDescriptorXmlNodeName = @"StringDataComponentDescriptor";

		private readonly CustomNodeReader stringDataComponentDescriptorXmlReader =
			new CustomNodeReader(_StringDataComponentDescriptorXmlNodeName);
		public CustomNodeReader StringDataComponentDescriptorXmlReader
		{
			get
			{
				return stringDataComponentDescriptorXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName stringDataComponentDescriptorXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName StringDataComponentDescriptorXmlReaderProvider
		{
			get
			{
				return stringDataComponentDescriptorXmlReaderProvider;
			}
		}
		#endregion
		
		#region ColorStringDataComponentDescriptor reader

		public const string _ColorStringDataComponentDescriptorXmlNodeName = @"ColorStringDataComponentDescriptor";

		private readonly CustomNodeReader colorStringDataComponentDescriptorXmlReader =
			new CustomNodeReader(_ColorStringDataComponentDescriptorXmlNodeName);
		public CustomNodeReader ColorStringDataComponentDescriptorXmlReader
		{
			get
			{
				return colorStringDataComponentDescriptorXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName colorStringDataComponentDescriptorXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName ColorStringDataComponentDescriptorXmlReaderProvider
		{
			get
			{
				return colorStringDataComponentDescriptorXmlReaderProvider;
			}
		}
		#endregion

		#region UnsignedShortDataComponentDescriptor reader

		public const string _UnsignedShortDataComponentDescriptorXmlNodeName = @"UnsignedShortDataComponentDescriptor";

		private readonly CustomNodeReader unsignedShortDataComponentDescriptorXmlReader =
			new CustomNodeReader(_UnsignedShortDataComponentDescriptorXmlNodeName);
		public CustomNodeReader UnsignedShortDataComponentDescriptorXmlReader
		{
			get
			{
				return unsignedShortDataComponentDescriptorXmlReader;
			}
		}
		
		private readonly CustomNodeReader.StaticReaderProviderFromName unsignedShortDataComponentDescriptorXmlReaderProvider;
		public CustomNodeReader.StaticReaderProviderFromName UnsignedShortDataComponentDescriptorXmlReaderProvider
		{
			get
			{
				return unsignedShortDataComponentDescriptorXmlReaderProvider;
			}
		}
		#endregion
		#endregion
	}
}
