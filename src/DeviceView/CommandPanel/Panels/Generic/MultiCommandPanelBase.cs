/*
 * Groups several child command panels, described in an XML configuration file, into one Windows
 * Forms functional panel, and binds its title, enabled and visible states to attributes held by
 * parameters-manager bricks. The constructor builds a tree of CustomNodeReader instances and hooks
 * each reader's RootRead event to a loader method, so one pass over the file calls the loaders in
 * node order. Each described child is found by id through the inherited GetPanel. The child is
 * initialized and configured here if it was not initialized yet, and its activation changes set
 * this panel's IsActive. Title, Enabled and Visible are kept in two-way sync with their
 * attributes, and per-property "changed from attribute" flags plus a sender check stop a value
 * from echoing back. Host code drives the lifecycle through SetPropertyValue with the owner,
 * initialize, configure and release property ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Tools.Xml;

using ArchitectureLayer.Architecture;

using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.FunctionalPanel;

using KernelInterfaces.Techno;

using ParametersManager.Architecture;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

using KernelInterfaces.Architecture;

namespace DeviceView.CommandPanel.Panels.Generic
{
    public class MultiCommandPanelBase : FunctionalPanel, ICommandPanel, IScreenContainer
    {
        #region Functions names

        private const string _FunctionNameEnabledAttributeValueChanged = "EnabledAttributeValueChanged";
        private const string _FunctionNameEnabledAttribute = "EnabledAttribute";

        private const string _FunctionNameVisibleAttributeValueChanged = "VisibleAttributeValueChanged";
        private const string _FunctionNameVisibleAttribute = "VisibleAttribute";

        private const string _FunctionNameLoadConfiguration = "LoadConfiguration";
        
        private const string _FunctionNameRelease = "Release";
        
        private const string _FunctionNameSetPropertyValue = "SetPropertyValue";            

        private const string _FunctionNameLoadRootDataConfiguration = "LoadRootDataConfiguration";
        private const string _FunctionNameLoadCommandPanelConfigurationData = "LoadCommandPanelConfigurationData";
        private const string _FunctionNameLoadBehaviourDataInterfaceDataConfiguration = "LoadBehaviourDataInterfaceDataConfiguration";
        
        private const string _FunctionNameGetAttribute = "GetAttribute";
        #endregion

        #region Paramters names

        private const string _ParameterNameConfigurationReader = "configurationReader";

        #endregion

        #region Errors messages

        /// <summary>
        /// Every message format starts with the two placeholders {0}-{1}, followed by
        /// message-specific slots such as a parameter name, an attribute path or a command panel
        /// id.
        /// </summary>
        private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";

        private const string _ErrorMsgCanNotFindAttribute = "{0}-{1} : can not find the attribute \"{2}\".";       

        private const string _ErrorMsgCanNotGetValueTypeFromAttribute = "{0}-{1} : can not get a \"{2}\" value type from the attribute \"{3}\".";


        private const string _ErrorMsgIsAlreadyReleased = "{0}-{1} : command panel \"{2}\" is already released.";

        private const string _ErrorMsgPropertyHasBadType = "{0}-{1} : the given property value for \"{2}\" has the bad type \"{3}\" : type \"{4}\" is expected.";

        private const string _ErrorMsgNoConfigurationReader = "{0}-{1} : no configuration reader has been provided. Use \"ConfigurationXmlReader\" accessor to provide one.";

        private const string _ErrorMsgCanNotGetCommandPanel = "{0}-{1} : can not get the command panel of id \"{2}\".";

        private const string _ErrorMsgInvalidCommandPanelId = "{0}-{1} : invalid command panel id : \"{2}\".";


        private const string _ErrorMsgCanNotRetrieveParametersManagerFromPath = "{0}-{1} : can not retrieve the parameters manager from attribute path \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveParametersManagerFromId = "{0}-{1} : can not retrieve the parameters manager with id \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveAttributeRelativePathFromFullPath = "{0}-{1} : can not retrieve the attribute relative path from full path \"{2}\".";
        private const string _ErrorMsgCanNotRetrieveAttributeFromFullPath = "{0}-{1} : can not retrieve the attribute with full path \"{2}\".";

        private const string _ErrorMsgCanNotGetCommandPanelConfigurationFileFullPath = "{0}-{1} : can not get the configuration file full path for the command panel \"{2}\".";
        #endregion

        #region Fields

        /// <summary>
        /// Title, enabled and visible each have a backing value, the attribute bound to it, and a
        /// flag. The flag is set only while the value is being copied from the attribute, so the
        /// matching Update...Attribute method does not write the same value straight back.
        /// </summary>
        private string title;
        private IAttribute titleAttribute;
        bool titleChangedFromAttribute;

        bool enabled;
        IAttribute enabledAttribute;
        bool enabledChangedFromAttribute;

        bool visible;
        IAttribute visibleAttribute;
        bool visibleChangedFromAttribute;

        /// <summary>
        /// Set through SetPropertyValue with ARCHITECTURE_ELEMENT_OWNER; passed to the kernel when
        /// child configuration file paths are turned into full paths.
        /// </summary>
        IArchitectureElement architectureElementOwner;

        /// <summary>
        /// Release uses isReleased so it runs its work once. isInitialized is changed only through
        /// the protected IsInitialized setter.
        /// </summary>
        private bool isInitialized;
        private bool isReleased;

        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor
        /// <summary>
        /// Readers are created first because each StaticReaderProviderFromName wraps an already
        /// built reader. The descriptor tools' delegate is also assigned here, before any
        /// configuration can be read that would ask a descriptor for its panel.
        /// </summary>
        protected MultiCommandPanelBase()
        {
            this.title = string.Empty;

            this.commandPanelDescriptors = new Dictionary<string, CommandPanelDescripor>();

            this.commandPanels = new List<ICommandPanel>();
            this.commandPanelDescriptorTools = new MultiCommandPanelBase.CommandPanelDescriptorTools();
            // Each reader is named after the XML element it handles; for example, the root reader
            // handles MultiCommandPanelDescription elements.
            this.rootXmlReader = new CustomNodeReader(_RootXmlNodeName);
            this.behaviourDataXmlReader = new CustomNodeReader(_BehaviourDataXmlNodeName);
            this.behaviourDataInterfaceDataXmlReader = new CustomNodeReader(_BehaviourDataInterfaceDataXmlNodeName);
            this.commandPanelDescriptionsXmlReader = new CustomNodeReader(_CommandPanelDescriptionsXmlNodeName);
            this.commandPanelDescriptionXmlReader = new CustomNodeReader(_CommandPanelDescriptionsCommandPanelDescriptionXmlNodeName);
 
            InitializeComponent();
            
            // Descriptors resolve their child panels through this delegate, which forwards to this
            // panel's GetPanel. It must be set before any descriptor reads its CommandPanel
            // property, or the Invoke call fails on a null delegate.
            this.commandPanelDescriptorTools.GetPanelDelegate = this.GetPanel;
            this.rootXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(RootXmlReader, _RootXmlNodeName);
            this.commandPanelDescriptionsXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CommandPanelDescriptionsXmlReader, _CommandPanelDescriptionsXmlNodeName);
            this.behaviourDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataXmlReader, _BehaviourDataXmlNodeName);
            this.behaviourDataInterfaceDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataInterfaceDataXmlReader, _BehaviourDataInterfaceDataXmlNodeName);
            this.commandPanelDescriptionXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CommandPanelDescriptionXmlReader, _CommandPanelDescriptionsCommandPanelDescriptionXmlNodeName);
            

            // The registrations build this tree: MultiCommandPanelDescription contains
            // CommandPanelDescriptions, which contains CommandPanelDescription, and it also
            // contains BehaviourData, which contains InterfaceData.
            this.RootXmlReader.RegisterChildReader(this.commandPanelDescriptionsXmlReaderProvider);
            this.RootXmlReader.RegisterChildReader(this.behaviourDataXmlReaderProvider);
            this.commandPanelDescriptionsXmlReader.RegisterChildReader(this.commandPanelDescriptionXmlReaderProvider);
            this.behaviourDataXmlReader.RegisterChildReader(this.behaviourDataInterfaceDataXmlReaderProvider);

            // The setter also points the root provider at this reader, so reading starts at the
            // MultiCommandPanelDescription node.
            this.ConfigurationXmlReader = this.RootXmlReader;
            // Each loader runs when its reader reaches its element, with the XmlReader on that
            // element so its attributes can be read by name.
            this.RootXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(this.LoadRootDataConfiguration);
            this.commandPanelDescriptionsXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(this.LoadCommandPanelsConfigurationData);
            this.CommandPanelDescriptionXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(this.LoadCommandPanelConfigurationData);
            this.behaviourDataInterfaceDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(this.LoadBehaviourDataInterfaceDataConfiguration);
        }

        /// <summary>
        /// Removing a newly built delegate works because delegates compare equal when target and
        /// method match, so each handler added in the constructor is detached here.
        /// </summary>
        ~MultiCommandPanelBase()
        {
            this.RootXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(this.LoadRootDataConfiguration);
            this.commandPanelDescriptionsXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(this.LoadCommandPanelsConfigurationData);
            this.CommandPanelDescriptionXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(this.LoadCommandPanelConfigurationData);
            this.behaviourDataInterfaceDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(this.LoadBehaviourDataInterfaceDataConfiguration);
        }
        #endregion

        #region Methods

        #region Commands panels

        #region Fields
        /// <summary>
        /// Descriptors are keyed by command panel id, while commandPanels keeps the children in
        /// document order. Both are cleared whenever a CommandPanelDescriptions element is read.
        /// </summary>
        private readonly Dictionary<string, CommandPanelDescripor> commandPanelDescriptors;
        private readonly List<ICommandPanel> commandPanels;
        private readonly MultiCommandPanelBase.CommandPanelDescriptorTools commandPanelDescriptorTools;
        #endregion

        #region Nested Classes
        /// <summary>
        /// Adapts the GetPanelDelegate to the ITools interface that descriptors expect, so a
        /// descriptor can look up its panel without holding a reference to the outer panel.
        /// </summary>
        private class CommandPanelDescriptorTools : CommandPanelDescripor.ITools
        {
            private GetPanelDelegateDefinition getPanelDelegate;

            public GetPanelDelegateDefinition GetPanelDelegate
            {
                get
                {
                    return getPanelDelegate;
                }
                set
                {
                    getPanelDelegate = value;
                }
            }

            #region ITools Members
            public IPanelContainer GetPanel(string thePanelId)
            {
                return this.getPanelDelegate.Invoke(thePanelId);
            }
            #endregion

            #region Types
            public delegate IPanelContainer GetPanelDelegateDefinition(string thePanelId);
            #endregion
        }

        /// <summary>
        /// Holds one child's id, the panel resolved lazily from that id, and whether this multi
        /// panel initialized the child itself. Release acts only on the children marked as managed.
        /// </summary>
        private class CommandPanelDescripor
        {
            #region Function Names
            private const string _FunctionNameCommandPanel = "CommandPanel";
            #endregion

            #region Errors Messages
            private const string _ErrorMsgCanNotGetCommandPanel = "{0}-{1} : can not get the command panel of id \"{2}\".";
            #endregion

            #region Fields
            private readonly ITools tools;
            private readonly string commandPanelId;
            private ICommandPanel commandPanel;
            private bool managed;
            #endregion

            #region Constructor
            public CommandPanelDescripor(string commandPanelId, ITools tools)
            {
                this.commandPanelId = commandPanelId;
                this.tools = tools;
            }
            #endregion

            #region Properties
            public string CommandPanelId
            {
                get
                {
                    return this.commandPanelId;
                }
            }

            /// <summary>
            /// Looks the panel up on first access and caches it once it is found. If GetPanel
            /// returns null or a container that is not an ICommandPanel, the "as" cast yields null,
            /// and the next access tries again.
            /// </summary>
            public ICommandPanel CommandPanel
            {
                get
                {
                    if ((this.commandPanel == null) && (this.tools != null))
                    {
                        this.commandPanel = this.tools.GetPanel(this.commandPanelId) as ICommandPanel;
                    }

                    return this.commandPanel;
                }
            }

            public bool IsManaged
            {
                get
                {
                    return this.managed;
                }
                set
                {
                    this.managed = value;
                }
            }
            #endregion

            #region Types
            public interface ITools
            {
                IPanelContainer GetPanel(string thePanelId);
            }
            #endregion
        }

        #endregion

        /// <summary>
        /// AsReadOnly returns a wrapper over the live list, so later additions show through, but
        /// callers cannot add or remove panels.
        /// </summary>
        protected IList<ICommandPanel> CommandPanels
        {
            get
            {
                return this.commandPanels.AsReadOnly();
            }
        }
        #endregion

        #region Gestion IArchitectureElementOwner

        /// <summary>
        /// Read on every access from the GetPropertyValue "KERNEL" entry; the "as" cast gives null
        /// when no IKernel is stored there. GetAttribute, ConfigurationXsdFilePath and child path
        /// resolution all dereference it.
        /// </summary>
        protected IKernel Kernel
        {
            get
            {
                return this.GetPropertyValue("KERNEL") as IKernel;
            }
        }
        protected IArchitectureElement ArchitectureElementOwner
        {
            get
            {
                return this.architectureElementOwner;
            }
            set
            {
                this.architectureElementOwner = value;
            }
        }
        #endregion

        /// <summary>
        /// The first node of the full path is the id of the parameters manager, and the rest is the
        /// attribute path inside that brick. The result is null, without throwing, when the id is
        /// empty, no such element is registered, the brick is null, nothing follows the id, or the
        /// element found is not an IAttribute.
        /// </summary>
        protected IAttribute GetAttribute(string attributeFullPath)
        {
            IAttribute attribute = null;

            string parametersManagerId = ElementPath._GetFirstNode(attributeFullPath);

            if (!string.IsNullOrEmpty(parametersManagerId))
            {
                // Checks for the element before fetching it, and the fetched brick is still
                // null-checked before use.
                if (this.Kernel.ElementsProvider.ContainsElement(parametersManagerId))
                {
                    ParametersManagerBrick parametersManagerBrick = this.Kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parametersManagerId);

                    if (parametersManagerBrick != null)
                    {
                        string attributeRelativePath = ElementPath._RemoveFirstNode(attributeFullPath);
                        if (!string.IsNullOrEmpty(attributeRelativePath))
                        {
                            attribute = parametersManagerBrick.GetElement(attributeRelativePath) as IAttribute;
                        }
                    }
                }
            }

            return attribute;
        }
        #endregion

        #region ICommandPanel Members

        #region IsActive Property
        private bool isActive;

        /// <summary>
        /// The event is raised only on a real change. For example, two children both reporting true
        /// raise ActivatedChanged once.
        /// </summary>
        protected bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                if (this.IsActive != value)
                {
                    this.isActive = value;
                    this.OnActivatedChanged();
                }
            }
        }

        /// <summary>
        /// Passes the new state to subscribers.
        /// </summary>
        protected virtual void OnActivatedChanged()
        {
            if (this.ActivatedChanged != null)
                this.ActivatedChanged(this.IsActive);
        }
        #endregion

        #region Configuration Data

        #region Fields
        private Tools.Xml.CustomNodeReader configurationXmlReader;
        private readonly Tools.Xml.CustomNodeReader rootXmlReader;
        private readonly Tools.Xml.CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider;
        private readonly Tools.Xml.CustomNodeReader behaviourDataXmlReader;
        private readonly Tools.Xml.CustomNodeReader.StaticReaderProviderFromName behaviourDataXmlReaderProvider;
        private readonly Tools.Xml.CustomNodeReader behaviourDataInterfaceDataXmlReader;
        private readonly Tools.Xml.CustomNodeReader.StaticReaderProviderFromName behaviourDataInterfaceDataXmlReaderProvider;
        private readonly Tools.Xml.CustomNodeReader commandPanelDescriptionsXmlReader;
        private readonly Tools.Xml.CustomNodeReader.StaticReaderProviderFromName commandPanelDescriptionsXmlReaderProvider;
        private readonly Tools.Xml.CustomNodeReader commandPanelDescriptionXmlReader;
        private readonly Tools.Xml.CustomNodeReader.StaticReaderProviderFromName commandPanelDescriptionXmlReaderProvider;

        #endregion

        #region Constants

        private const string _CommandPanelConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Panels\Generic\MultiCommandPanelBaseConfigurationSchema.xsd";

        private const string _RootXmlNodeName = "MultiCommandPanelDescription";

        private const string _RootTitleXmlAttributeName = "titleAttributeFullPath";

        private const string _BehaviourDataXmlNodeName = "BehaviourData";
        private const string _BehaviourDataInterfaceDataXmlNodeName = "InterfaceData";
        private const string _BehaviourDataInterfaceDataEnabledAttributeFullPathXmlAttributeName = "enabledAttributeFullPath";
        private const string _BehaviourDataInterfaceDataVisibleAttributeFullPathXmlAttributeName = "visibleAttributeFullPath";

        private const string _CommandPanelDescriptionsXmlNodeName = "CommandPanelDescriptions";
        private const string _CommandPanelDescriptionsCommandPanelDescriptionXmlNodeName = "CommandPanelDescription";
        private const string _CommandPanelDescriptionsCommandPanelDescriptionCommandIdXmlAttributeName = "id";
        private const string _CommandPanelDescriptionsCommandPanelDescriptionCommandConfigurationFilePathXmlAttributeName = "configurationFilePath";

        #endregion

        #region Protocole d'initialisation des panels graphiques
        public const string _ArchitectureElementOwnerGuiPropertyId = "ARCHITECTURE_ELEMENT_OWNER";
        public const string _InitializeGuiPropertyId = "INITIALIZE";
        public const string _ReleaseGuiPropertyId = "RELEASE";
        public const string _ConfigureGuiPropertyId = "CONFIGURE";
        #endregion

        #region Properties

        /// <summary>
        /// The kernel resolves the relative schema path with no owner element. The property is
        /// virtual so a derived panel can validate against its own schema.
        /// </summary>
        protected virtual string ConfigurationXsdFilePath
        {
            get
            {
                return this.Kernel.GetFullAbsoluteDataPath(null, _CommandPanelConfigurationXsdPath);
            }
        }
        #endregion

        #region LoadConfiguration

        /// <summary>
        /// The file is opened with the schema path given to the reader. Read() moves to the first
        /// node before the reader is handed on, and the using block disposes the reader even if
        /// loading throws.
        /// </summary>
        public virtual void LoadConfiguration(string configurationFilePath)
        {
            // Retrieve the XSD path for the configuration file of the command panel
            string configurationXsdPath = this.ConfigurationXsdFilePath;

            using (XmlReader dataReader = Tools.Xml.Reading.CreateXmlReaderFromFile(configurationFilePath, true, true, new string[] { configurationXsdPath }))
            {
                dataReader.Read();
                this.LoadConfiguration(dataReader);
                dataReader.Close();
            }
        }

        /// <summary>
        /// Reading through ConfigurationXmlReader fires RootRead on the root reader and, through
        /// the registered providers, on every child reader whose element appears.
        /// </summary>
        protected virtual void LoadConfiguration(XmlReader configurationReader)
        {
            this.ConfigurationXmlReader.Read(configurationReader);
        }

        /// <summary>
        /// The titleAttributeFullPath XML attribute is optional; when it is absent or empty, the
        /// current title binding stays. A path that does not resolve gives null, which detaches any
        /// earlier title attribute and leaves the title text unchanged.
        /// </summary>
        protected virtual void LoadRootDataConfiguration(XmlReader configurationReader)
        {
            string titleAttributeFullPath = configurationReader[_RootTitleXmlAttributeName];
            
            if (!string.IsNullOrEmpty(titleAttributeFullPath))
            {
                IAttribute titleAttribute = this.GetAttribute(titleAttributeFullPath);

                this.TitleAttribute = titleAttribute;
            }
        }

        /// <summary>
        /// Enabled and visible paths are handled independently, so either can be given alone. As
        /// with the title, an unresolved path clears that binding.
        /// </summary>
        protected virtual void LoadBehaviourDataInterfaceDataConfiguration(XmlReader configurationReader)
        {
            string attributeFullPath = configurationReader[_BehaviourDataInterfaceDataEnabledAttributeFullPathXmlAttributeName];

            if (!string.IsNullOrEmpty(attributeFullPath))
            {
                IAttribute enabledAttribute = this.GetAttribute(attributeFullPath);

                this.EnabledAttribute = enabledAttribute;
            }

            attributeFullPath = configurationReader[_BehaviourDataInterfaceDataVisibleAttributeFullPathXmlAttributeName];

            if (!string.IsNullOrEmpty(attributeFullPath))
            {
                IAttribute visibleAttribute = this.GetAttribute(attributeFullPath);

                this.VisibleAttribute = visibleAttribute;
            }
        }

        /// <summary>
        /// Runs when the CommandPanelDescriptions element is reached, before its
        /// CommandPanelDescription children, so a reload starts from empty collections instead of
        /// adding to earlier entries.
        /// </summary>
        protected virtual void LoadCommandPanelsConfigurationData(XmlReader configurationReader)
        {
            commandPanelDescriptors.Clear();
            commandPanels.Clear();
        }
        /// <summary>
        /// Runs once per CommandPanelDescription element. Descriptions without an id, and ids that
        /// resolve to no ICommandPanel, are skipped. A child that is already initialized is used as
        /// it is and left unmanaged, so Release does not release it. A duplicate id replaces the
        /// dictionary entry but adds the child to the list and subscribes the handler a second
        /// time.
        /// </summary>
        protected virtual void LoadCommandPanelConfigurationData(XmlReader configurationReader)
        {
            string id = configurationReader[_CommandPanelDescriptionsCommandPanelDescriptionCommandIdXmlAttributeName];

            if (!string.IsNullOrEmpty(id))
            {
                var commandPanel = new CommandPanelDescripor(id, commandPanelDescriptorTools);
                commandPanel.IsManaged = false;

                string commandConfigurationFilePath = configurationReader[_CommandPanelDescriptionsCommandPanelDescriptionCommandConfigurationFilePathXmlAttributeName];

                // Reading CommandPanel performs the GetPanel lookup through the descriptor tools.
                var commandPanelControl = commandPanel.CommandPanel;
                if (commandPanelControl != null)
                {
                    if (!commandPanelControl.IsInitialized)
                    {
                        commandPanel.IsManaged = true;
                        // The child is initialized before its own configuration is loaded. Its
                        // configuration path is made full relative to ArchitectureElementOwner,
                        // and it is loaded only when both the given path and the result are
                        // non-empty.
                        commandPanelControl.Initialize();
                        if (!string.IsNullOrEmpty(commandConfigurationFilePath))
                        {
                            string fullPath = Kernel.GetFullAbsoluteDataPath(ArchitectureElementOwner, commandConfigurationFilePath);
                            if (!string.IsNullOrEmpty(fullPath))
                            {
                                commandPanelControl.LoadConfiguration(fullPath);
                            }
                        }
                    }
                    this.commandPanels.Add(commandPanelControl);
                    this.commandPanelDescriptors[id] = commandPanel;

                    commandPanelControl.ActivatedChanged += new CommandPanelActivatedChangeDelegate(CommandPanelActivatedChangeHandler);
                    // Every accepted child starts disabled, whether or not this panel initialized
                    // it.
                    commandPanelControl.Enabled = false;
                }
            }
        }
        #endregion

        #region Title Management

        /// <summary>
        /// The setter detaches the old attribute and attaches the new one, then copies the
        /// attribute's text into Title with titleChangedFromAttribute set, so OnTitleChanged does
        /// not write the value back. Assigning null clears the binding but keeps the current title.
        /// </summary>
        protected IAttribute TitleAttribute
        {
            get
            {
                return this.titleAttribute;
            }
            set
            {
                if (this.titleAttribute != null)
                {
                    this.titleAttribute.ValueChanged -= new IAttributeValueChangedHandler(TitleAttributeValueChanged);
                }

                this.titleAttribute = value;

                if (this.titleAttribute != null)
                {
                    this.titleAttribute.ValueChanged += new IAttributeValueChangedHandler(TitleAttributeValueChanged);
                    this.titleChangedFromAttribute = true;
                    this.Title = this.titleAttribute.AsString();
                    this.titleChangedFromAttribute = false;
                }
            }
        }

        /// <summary>
        /// Passes this as the sender, so TitleAttributeValueChanged ignores the resulting
        /// notification and no update loop starts.
        /// </summary>
        protected virtual void UpdateTitleAttribute()
        {
            if ((this.titleAttribute != null) && !this.titleChangedFromAttribute)
            {
                this.titleAttribute.ChangeFromString(this, this.Title);
            }
        }

        /// <summary>
        /// An empty hook; derived panels override it to show the new title.
        /// </summary>
        protected virtual void UpdateTitleInterface()
        {
        }

        /// <summary>
        /// The interface is updated first, then the attribute, and then TitleChanged subscribers
        /// receive the new text.
        /// </summary>
        protected virtual void OnTitleChanged(EventArgs eventArguments)
        {
            this.UpdateTitleInterface();
            this.UpdateTitleAttribute();

            if (this.TitleChanged != null)
                this.TitleChanged(this.Title);
        }
        #endregion


        #region Enabled Management
        /// <summary>
        /// Stores the state in this class's own field and calls OnEnabledChanged only when the
        /// value differs.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (this.Enabled != value)
                {
                    this.enabled = value;
                    this.OnEnabledChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Works like TitleAttribute, but the text is parsed with bool.TryParse. "True" or "false"
        /// in any letter case is accepted, while text such as "1" or "yes" leaves Enabled unchanged
        /// even though the attribute stays subscribed.
        /// </summary>
        protected IAttribute EnabledAttribute
        {
            get
            {
                return this.enabledAttribute;
            }
            set
            {
                if (this.enabledAttribute != null)
                {
                    this.enabledAttribute.ValueChanged -= new IAttributeValueChangedHandler(EnabledAttributeValueChanged);
                }

                this.enabledAttribute = value;

                if (this.enabledAttribute != null)
                {
                    this.enabledAttribute.ValueChanged += new IAttributeValueChangedHandler(EnabledAttributeValueChanged);

                    bool result;
                    if (bool.TryParse(this.enabledAttribute.AsString(), out result))
                    {
                        this.enabledChangedFromAttribute = true;
                        this.Enabled = result;
                        this.enabledChangedFromAttribute = false;
                    }
                }
            }
        }

        /// <summary>
        /// bool.ToString writes "True" or "False", which bool.TryParse reads back on the other
        /// side.
        /// </summary>
        protected virtual void UpdateEnabledAttribute()
        {
            if ((this.enabledAttribute != null) && !this.enabledChangedFromAttribute)
            {
                string value = this.Enabled.ToString();
                this.enabledAttribute.ChangeFromString(this, value);
            }
        }

        protected virtual void UpdateEnabledInterface()
        {
        }

        /// <summary>
        /// The interface hook runs before the attribute is updated.
        /// </summary>
        protected virtual void OnEnabledChanged(EventArgs eventArguments)
        {
            this.UpdateEnabledInterface();
            this.UpdateEnabledAttribute();
        }
        #endregion


        #region Visible Management
        /// <summary>
        /// Same pattern as Enabled: the field changes and OnVisibleChanged runs only on a real
        /// change.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (this.Visible != value)
                {
                    this.visible = value;
                    this.OnVisibleChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// Same binding steps as EnabledAttribute; text that does not parse as a bool leaves
        /// Visible unchanged but keeps the subscription.
        /// </summary>
        protected IAttribute VisibleAttribute
        {
            get
            {
                return this.visibleAttribute;
            }
            set
            {
                if (this.visibleAttribute != null)
                {
                    this.visibleAttribute.ValueChanged -= new IAttributeValueChangedHandler(VisibleAttributeValueChanged);
                }

                this.visibleAttribute = value;

                if (this.visibleAttribute != null)
                {
                    this.visibleAttribute.ValueChanged += new IAttributeValueChangedHandler(VisibleAttributeValueChanged);

                    bool result;
                    if (bool.TryParse(this.visibleAttribute.AsString(), out result))
                    {
                        this.visibleChangedFromAttribute = true;
                        this.Visible = result;
                        this.visibleChangedFromAttribute = false;
                    }
                }
            }
        }

        /// <summary>
        /// Skipped while the change came from the attribute, and sent with this as sender so the
        /// handler ignores the echo.
        /// </summary>
        protected virtual void UpdateVisibleAttribute()
        {
            if ((this.visibleAttribute != null) && !this.visibleChangedFromAttribute)
            {
                string value = this.Visible.ToString();
                this.visibleAttribute.ChangeFromString(this, value);
            }
        }

        protected virtual void UpdateVisibleInterface()
        {
        }

        /// <summary>
        /// The interface hook runs before the attribute write-back, matching the enabled and title
        /// order.
        /// </summary>
        protected virtual void OnVisibleChanged(EventArgs eventArguments)
        {
            this.UpdateVisibleInterface();
            this.UpdateVisibleAttribute();
        }
        #endregion


        #region Attributes Handler
        /// <summary>
        /// Notifications whose sender is this panel come from its own write-back and are ignored.
        /// Any other sender's value is copied in with the flag set, so it is not written back.
        /// </summary>
        private void TitleAttributeValueChanged(object sender, IAttribute attribute)
        {
            if (sender != this)
            {
                this.titleChangedFromAttribute = true;
                this.Title = attribute.AsString();
                this.titleChangedFromAttribute = false;
            }
        }

        /// <summary>
        /// Ignores this panel's own writes and any value that does not parse as a bool.
        /// </summary>
        private void EnabledAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool result;

            if ((sender != this) && (bool.TryParse(attribute.AsString(), out result)))
            {
                this.enabledChangedFromAttribute = true;
                this.Enabled = result;
                this.enabledChangedFromAttribute = false;
            }
        }

        /// <summary>
        /// Same filtering as the enabled handler: this panel's own writes and values that do not
        /// parse as a bool are ignored.
        /// </summary>
        private void VisibleAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool result;

            if ((sender != this) && (bool.TryParse(attribute.AsString(), out result)))
            {
                this.visibleChangedFromAttribute = true;
                this.Visible = result;
                this.visibleChangedFromAttribute = false;
            }
        }
        #endregion


        /// <summary>
        /// Any child's report overwrites this panel's state, so the last report wins. For example,
        /// child A reporting true and then child B reporting false leaves IsActive false.
        /// </summary>
        protected virtual void CommandPanelActivatedChangeHandler(bool activated)
        {
            this.IsActive = activated;
        }
        /// <summary>
        /// The owner id is stored and still passed to the base class. INITIALIZE, RELEASE and
        /// CONFIGURE are handled only here. A CONFIGURE value that is not a string is dropped
        /// without loading anything. Any other name, including null, goes only to the base class.
        /// </summary>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            bool bBaseCall = true;
            if (propertyName != null)
            {
                switch (propertyName)
                {
                    case _ArchitectureElementOwnerGuiPropertyId:
                        {
                            if ((propertyValue != null) && (propertyValue is IArchitectureElement))
                            {
                                this.ArchitectureElementOwner = (IArchitectureElement)propertyValue;
                            }
                        }
                        break;
                    case _InitializeGuiPropertyId:
                        {
                            this.Initialize();
                            bBaseCall = false;
                        }
                        break;
                    case _ReleaseGuiPropertyId:
                        {
                            this.Release();
                            bBaseCall = false;
                        }
                        break;
                    case _ConfigureGuiPropertyId:
                        {
                            if ((propertyValue != null) && (propertyValue is string))
                            {
                                this.LoadConfiguration((string)propertyValue);
                            }
                            bBaseCall = false;
                        }
                        break;
                }
            }
            if (bBaseCall)
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }
        }

        #region Title
        #region Fields and properties

        /// <summary>
        /// Uses string equality, so assigning the same text again does not call OnTitleChanged.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                if (this.Title != value)
                {
                    this.title = value;
                    this.OnTitleChanged(new EventArgs());
                }
            }
        }

        public event CommandPanelTitleChangeDelegate TitleChanged;

        #endregion
        #endregion


        #region IsInitialized
        /// <summary>
        /// Only the protected setter changes this value; Initialize in this class leaves it false.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return this.isInitialized;
            }
            protected set
            {
                this.isInitialized = value;
            }
        }
        #endregion

        #region IsReleased
        public bool IsReleased
        {
            get
            {
                return this.isReleased;
            }
            protected set
            {
                this.isReleased = value;
            }
        }
        #endregion


        /// <summary>
        /// An empty hook, reached through the INITIALIZE property id; derived panels override it.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Only managed children are released and have the activation handler removed; children
        /// that were already initialized elsewhere keep their subscription. IsReleased makes a
        /// second call do nothing.
        /// </summary>
        public virtual void Release()
        {
            if (!this.IsReleased)
            {
                foreach (CommandPanelDescripor currentCommandPanelDescriptor in commandPanelDescriptors.Values)
                {
                    if (currentCommandPanelDescriptor.IsManaged)
                    {
                        ICommandPanel currentCommandPanel = currentCommandPanelDescriptor.CommandPanel;
                        currentCommandPanel.ActivatedChanged -= new CommandPanelActivatedChangeDelegate(CommandPanelActivatedChangeHandler);
                        currentCommandPanel.Release();
                    }
                }

                this.IsReleased = true;
            }
        }

        /// <summary>
        /// Returns this panel itself, so the host can place it as a control.
        /// </summary>
        public System.Windows.Forms.Control CommandPanelControl
        {
            get
            {
                return this;
            }
        }

        public event CommandPanelActivatedChangeDelegate ActivatedChanged;

        #endregion

        #region IScreenContainer Members

        /// <summary>
        /// Always agrees to release the screen, and OnReadyToRelease does nothing; derived panels
        /// can override either.
        /// </summary>
        public virtual void OnReadyToRelease()
        {
        }

        public virtual bool RequestToReleaseScreen()
        {
            return true;
        }
        #endregion

        #region Member data
        /// <summary>
        /// The setter keeps the root provider pointing at the same reader, so a derived panel can
        /// swap in another reader.
        /// </summary>
        protected Tools.Xml.CustomNodeReader ConfigurationXmlReader
        {
            get
            {
                return this.configurationXmlReader;
            }
            set
            {
                this.configurationXmlReader = value;
                this.rootXmlReaderProvider.SetReader(this.configurationXmlReader);
            }
        }
        /// <summary>
        /// Changes the element name the root provider matches; the constructor starts it at
        /// MultiCommandPanelDescription.
        /// </summary>
        protected string CommandPanelConfigurationRootNodeName
        {
            get
            {
                return this.rootXmlReaderProvider.NodeName;
            }
            set
            {
                this.rootXmlReaderProvider.NodeName = value;
            }
        }
        protected Tools.Xml.CustomNodeReader RootXmlReader
        {
            get
            {
                return this.rootXmlReader;
            }
        }
        protected Tools.Xml.CustomNodeReader.IReaderProvider RootXmlReaderProvider
        {
            get
            {
                return this.rootXmlReaderProvider;
            }
        }
        protected Tools.Xml.CustomNodeReader BehaviourDataXmlReader
        {
            get
            {
                return this.behaviourDataXmlReader;
            }
        }
        protected Tools.Xml.CustomNodeReader BehaviourDataInterfaceDataXmlReader
        {
            get
            {
                return this.behaviourDataInterfaceDataXmlReader;
            }
        }
        protected Tools.Xml.CustomNodeReader CommandPanelDescriptionsXmlReader
        {
            get
            {
                return this.commandPanelDescriptionsXmlReader;
            }
        }
        protected Tools.Xml.CustomNodeReader CommandPanelDescriptionXmlReader
        {
            get
            {
                return this.commandPanelDescriptionXmlReader;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so unless a derived class sets it, only
            // the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// L?m?thode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette m?thode avec l'?diteur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Margin = new Padding(0);
            this.Name = "MultiCommandPanelBase";
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.Size = new System.Drawing.Size(1010, 120);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #endregion
    }
}
