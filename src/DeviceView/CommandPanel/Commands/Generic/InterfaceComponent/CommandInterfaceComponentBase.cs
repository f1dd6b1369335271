/*
 * Holds the title text and colours, enabled state and visible state of a command's interface
 * component, and keeps each of them in two-way sync with an optional bound IAttribute named in XML
 * configuration. The constructor builds a tree of CustomNodeReader objects (CommandCommonData,
 * then InterfaceData, then TitleData, EnabledData and VisibleData), whose RootRead events call the
 * matching Load*DataConfiguration handler. Those handlers parse colours and register attribute
 * paths whose callbacks assign the bound attributes. Each Set* method changes its field only on a
 * real change, then runs its On*Changed chain: the overridable interface hook, the write-back to
 * the bound attribute where there is one, then the public event. Sender comparisons in both
 * directions stop an attribute change from echoing back into itself.
 */
using System;
using System.Drawing;
using System.Xml;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

using Tools.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Subclasses override the empty Update*Interface hooks to push each change into their
    /// controls; the state, attribute bindings and configuration reading all live here.
    /// </summary>
    public class CommandInterfaceComponentBase : InterfaceComponentBase
    {
        #region Constants

        private const string _FunctionNameLoadConfiguration = "LoadConfiguration";
        private const string _FunctionNameGetAttribute = "GetAttribute";
        private const string _FunctionNameEnabledAttribute = "EnabledAttribute";
        private const string _FunctionNameVisibleAttribute = "VisibleAttribute";
        private const string _FunctionNameEnabledAttributeValueChanged = "EnabledAttributeValueChanged";
        private const string _FunctionNameVisibleAttributeValueChanged = "VisibleAttributeValueChanged";
        private const string _FunctionNameGetColorFromConfiguration = "GetColorFromConfiguration";

        private const string _ParameterNameConfigurationReader = "configurationReader";

        private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";
        private const string _ErrorMsgNoConfigurationReader = "{0}-{1} : no configuration reader has been provided. Use \"ConfigurationXmlReader\" accessor to provide one.";
        private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";
        private const string _ErrorMsgCanNotGetValueTypeFromAttribute = "{0}-{1} : can not get a \"{2}\" value type from the attribute \"{3}\".";
        private const string _ErrorMsgCanNotGetColorComponentFromConfiguration = "{0}-{1} : error while getting the \"{2}\" color component from the color description \"{3}\".";

        #endregion

        #region Attributes

        // Title

        private System.Drawing.Color titleBackColor = System.Drawing.Color.Empty;

        private System.Drawing.Color titleForeColor = System.Drawing.Color.Empty;

        /// <summary>
        /// Null means no title; SetTitleValue compares against this null-safely, so setting null
        /// again raises nothing.
        /// </summary>
        private string titleValue = null;

        /// <summary>
        /// Assigned only through TitleValueAttribute so that its ValueChanged subscription always
        /// follows the field.
        /// </summary>
        private IAttribute titleValueAttribute = null;

        private bool titleInterfaceUpdateAllowed = true;

        /// <summary>
        /// When false, title changes are not written back to titleValueAttribute, but changes
        /// raised by the attribute still update the title.
        /// </summary>
        private bool titleValueAttributeUpdateAllowed = true;

        // Enabled

        private bool enabled = true;

        private bool enabledInterfaceUpdateAllowed = true;

        /// <summary>
        /// Only kept when the attribute's current string parses as a bool; otherwise it stays null.
        /// </summary>
        private IAttribute enabledAttribute = null;

        private bool enabledAttributeUpdateAllowed = true;

        /// <summary>
        /// Optional veto consulted by SetEnabled before the state changes.
        /// </summary>
        private EnableChangedValidatorHandler enableChangedValidator;

        // Visible

        private bool visible = true;

        private bool visibleInterfaceUpdateAllowed = true;

        private IAttribute visibleAttribute = null;

        private bool visibleAttributeUpdateAllowed = true;

        private VisibleChangedValidatorHandler visibleChangedValidator;

        // XML readers'

        // Root

        private CustomNodeReader configurationXmlReader = null;

        /// <summary>
        /// Hands out whichever reader ConfigurationXmlReader currently holds, under a node name
        /// that ConfigurationRootNodeName can change; created in the constructor.
        /// </summary>
        private readonly CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider = null;

        /// <summary>
        /// Top reader for the CommandCommonData node; InterfaceData is registered as its child in
        /// the constructor.
        /// </summary>
        private readonly CustomNodeReader rootXmlReader = new CustomNodeReader(CommandInterfaceComponentBase._RootXmlNodeName);

        private const string _RootXmlNodeName = "CommandCommonData";

        // InterfaceData

        private readonly CustomNodeReader.StaticReaderProviderFromName interfaceDataXmlReaderProvider = null;

        private readonly CustomNodeReader interfaceDataXmlReader = new CustomNodeReader(CommandInterfaceComponentBase._InterfaceDataXmlNodeName);

        private const string _InterfaceDataXmlNodeName = "InterfaceData";

        // TitleData

        private readonly CustomNodeReader.StaticReaderProviderFromName interfaceDataTitleDataXmlReaderProvider = null;

        private readonly CustomNodeReader interfaceDataTitleDataXmlReader = new CustomNodeReader(CommandInterfaceComponentBase._InterfaceDataTitleDataXmlNodeName);

        private const string _InterfaceDataTitleDataXmlNodeName = "TitleData";

        private const string _InterfaceDataTitleAttributeFullPathXmlAttributeName = "titleAttributeFullPath";

        private const string _InterfaceDataTitleBackColorXmlAttributeName = "titleBackColor";

        private const string _InterfaceDataTitleForeColorXmlAttributeName = "titleForeColor";

        /// <summary>
        /// Separates the alpha, red, green and blue parts of a colour string such as "255;0;128;0".
        /// </summary>
        private readonly char[] interfaceDataTitleColorComponentSeparator = new char[] { ';' };

        /// <summary>
        /// Blue is 3, so this is 4: a colour string must split into exactly four parts.
        /// </summary>
        private const int _InterfaceDataTitleColorComponentsCount = (int) ConfigurationColorComponentIds.Blue + 1;

        // EnabledData

        private readonly CustomNodeReader.StaticReaderProviderFromName interfaceDataEnabledDataXmlReaderProvider = null;

        private readonly CustomNodeReader interfaceDataEnabledDataXmlReader = new CustomNodeReader(CommandInterfaceComponentBase._InterfaceDataEnabledDataXmlNodeName);

        private const string _InterfaceDataEnabledDataXmlNodeName = "EnabledData";

        private const string _InterfaceDataEnabledAttributeFullPathXmlAttributeName = "enabledAttributeFullPath";

        // VisibleData

        private readonly CustomNodeReader.StaticReaderProviderFromName interfaceDataVisibleDataXmlReaderProvider = null;

        private readonly CustomNodeReader interfaceDataVisibleDataXmlReader = new CustomNodeReader(CommandInterfaceComponentBase._InterfaceDataVisibleDataXmlNodeName);

        private const string _InterfaceDataVisibleDataXmlNodeName = "VisibleData";

        private const string _InterfaceDataVisibleAttributeFullPathXmlAttributeName = "visibleAttributeFullPath";

        #endregion

        #region Constructor and destructor

        public CommandInterfaceComponentBase(IKernel kernel)
            : base(kernel)
        {
            // These handlers run when the reader reaches its own node, and each reads the XML
            // attributes of that node.
            this.InterfaceDataTitleDataXmlReader.RootRead += this.LoadTitleDataConfiguration;

            this.InterfaceDataEnabledDataXmlReader.RootRead += this.LoadEnabledDataConfiguration;

            this.InterfaceDataVisibleDataXmlReader.RootRead += this.LoadVisibleDataConfiguration;

            // The providers must exist before ConfigurationXmlReader is assigned below, because
            // that setter calls rootXmlReaderProvider.SetReader and would fail on a null provider.
            this.rootXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.RootXmlReader, _RootXmlNodeName);

            this.interfaceDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.InterfaceDataXmlReader, _InterfaceDataXmlNodeName);

            this.interfaceDataTitleDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.InterfaceDataTitleDataXmlReader, _InterfaceDataTitleDataXmlNodeName);

            this.interfaceDataEnabledDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.InterfaceDataEnabledDataXmlReader, _InterfaceDataEnabledDataXmlNodeName);

            this.interfaceDataVisibleDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.InterfaceDataVisibleDataXmlReader, _InterfaceDataVisibleDataXmlNodeName);

            // By default LoadConfiguration reads through the CommandCommonData reader built here.
            this.ConfigurationXmlReader = this.RootXmlReader;

            // TitleData, EnabledData and VisibleData become children of InterfaceData, so they are
            // only read when nested inside an InterfaceData node.
            this.InterfaceDataXmlReader.RegisterChildReader(this.interfaceDataTitleDataXmlReaderProvider);

            this.InterfaceDataXmlReader.RegisterChildReader(this.interfaceDataEnabledDataXmlReaderProvider);

            this.InterfaceDataXmlReader.RegisterChildReader(this.interfaceDataVisibleDataXmlReaderProvider);

            // Completes the tree: CommandCommonData contains InterfaceData.
            this.RootXmlReader.RegisterChildReader(this.InterfaceDataXmlReaderProvider);
        }

        /// <summary>
        /// Release detaches the bound attributes; the RootRead handlers attached in the constructor
        /// are then removed.
        /// </summary>
        ~CommandInterfaceComponentBase()
        {
            this.Release();

            this.InterfaceDataTitleDataXmlReader.RootRead -= this.LoadTitleDataConfiguration;

            this.InterfaceDataEnabledDataXmlReader.RootRead -= this.LoadEnabledDataConfiguration;

            this.InterfaceDataVisibleDataXmlReader.RootRead -= this.LoadVisibleDataConfiguration;
        }

        #endregion

        #region Public methods

        // Title

        public bool TitleInterfaceUpdateAllowed
        {
            get { return this.titleInterfaceUpdateAllowed; }
            set { this.titleInterfaceUpdateAllowed = value; }
        }

        public bool TitleValueAttributeUpdateAllowed
        {
            get { return this.titleValueAttributeUpdateAllowed; }
            set { this.titleValueAttributeUpdateAllowed = value; }
        }

        public string GetTitleValue()
        {
            return this.titleValue;
        }

        /// <summary>
        /// Null-safe comparison: current "Run" and new "Run" raise nothing, current null and new
        /// null raise nothing, current null and new "Run" stores and notifies.
        /// </summary>
        public void SetTitleValue(object sender, string title)
        {
            if(!(title == null ? this.GetTitleValue() == null : title.Equals(this.GetTitleValue())))
            {
                this.titleValue = title;

                this.OnTitleValueChanged(sender, this.GetTitleValue());
            }
        }

        public IAttribute TitleValueAttribute
        {
            get { return this.titleValueAttribute; }
            set
            {
                // Reassigning the same attribute does nothing, so it is never subscribed twice.
                if(value != this.titleValueAttribute)
                {
                    if(this.titleValueAttribute != null)
                    {
                        // The old attribute is detached first so it can no longer change the
                        // title.
                        this.titleValueAttribute.ValueChanged -= this.TitleAttributeValueChanged;
                    }

                    this.titleValueAttribute = null;

                    if(value != null)
                    {
                        this.titleValueAttribute = value;

                        this.titleValueAttribute.ValueChanged += this.TitleAttributeValueChanged;

                        // Passing the attribute as sender makes UpdateTitleValueAttribute skip
                        // writing the value straight back to it.
                        this.SetTitleValue(this.titleValueAttribute, this.titleValueAttribute.AsString());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the title to the bound attribute unless write-back is disabled, nothing is bound,
        /// or the change came from that attribute; the original sender is passed on so the
        /// attribute's ValueChanged carries it.
        /// </summary>
        protected virtual void UpdateTitleValueAttribute(object sender, string title)
        {
            if(this.titleValueAttributeUpdateAllowed && this.titleValueAttribute != null && sender != this.titleValueAttribute)
            {
                this.titleValueAttribute.ChangeFromString(sender, title);
            }
        }

        protected virtual void UpdateTitleValueInterface(object sender, string title)
        {
        }

        public event TitleValueEventHandler TitleValueChanged;
        public delegate void TitleValueEventHandler(object sender, string title);
        /// <summary>
        /// Order: the interface hook first, then the attribute write-back, then outside listeners,
        /// so listeners see both already updated.
        /// </summary>
        protected virtual void OnTitleValueChanged(object sender, string title)
        {
            this.UpdateTitleValueInterface(sender, title);

            this.UpdateTitleValueAttribute(sender, title);

            if(this.TitleValueChanged != null)
            {
                this.TitleValueChanged(sender, title);
            }
        }

        /// <summary>
        /// Ignores changes raised with this component as sender; any other echo of a value written
        /// here stops in SetTitleValue, because the value is already equal.
        /// </summary>
        private void TitleAttributeValueChanged(object sender, IAttribute attribute)
        {
            if(sender != this)
            {
                this.SetTitleValue(sender, attribute.AsString());
            }
        }

        // Title back color

        public System.Drawing.Color GetTitleBackColor()
        {
            return this.titleBackColor;
        }

        /// <summary>
        /// Color.Equals also compares the known-colour name, so Color.Red and Color.FromArgb(255,
        /// 255, 0, 0) count as different and still raise the event.
        /// </summary>
        public void SetTitleBackColor(object sender, System.Drawing.Color color)
        {
            if(!color.Equals(this.GetTitleBackColor()))
            {
                this.titleBackColor = color;

                this.OnTitleBackColorChanged(sender, this.GetTitleBackColor());
            }
        }

        protected virtual void UpdateTitleBackColorInterface(object sender, System.Drawing.Color color)
        {
        }

        public event ColorEventHandler TitleBackColorChanged;
        public delegate void ColorEventHandler(object sender, System.Drawing.Color color);
        /// <summary>
        /// Colours have no bound attribute, so only the interface hook and the event run.
        /// </summary>
        protected virtual void OnTitleBackColorChanged(object sender, System.Drawing.Color color)
        {
            this.UpdateTitleBackColorInterface(sender, color);

            if(this.TitleBackColorChanged != null)
            {
                this.TitleBackColorChanged(sender, color);
            }
        }

        // Title fore color

        public System.Drawing.Color GetTitleForeColor()
        {
            return this.titleForeColor;
        }

        /// <summary>
        /// Same change check and notification as SetTitleBackColor, for the fore colour.
        /// </summary>
        public void SetTitleForeColor(object sender, System.Drawing.Color color)
        {
            if(!color.Equals(this.GetTitleForeColor()))
            {
                this.titleForeColor = color;

                this.OnTitleForeColorChanged(sender, this.GetTitleForeColor());
            }
        }

        protected virtual void UpdateTitleForeColorInterface(object sender, System.Drawing.Color color)
        {
        }

        public event ColorEventHandler TitleForeColorChanged;
        /// <summary>
        /// Only the interface hook and the event run, as for the back colour.
        /// </summary>
        protected virtual void OnTitleForeColorChanged(object sender, System.Drawing.Color color)
        {
            this.UpdateTitleForeColorInterface(sender, color);

            if(this.TitleForeColorChanged != null)
            {
                this.TitleForeColorChanged(sender, color);
            }
        }

        // Enabled

        public bool EnabledInterfaceUpdateAllowed
        {
            get { return this.enabledInterfaceUpdateAllowed; }
            set { this.enabledInterfaceUpdateAllowed = value; }
        }

        public bool EnabledAttributeUpdateAllowed
        {
            get { return this.enabledAttributeUpdateAllowed; }
            set { this.enabledAttributeUpdateAllowed = value; }
        }

        public bool GetEnabled()
        {
            return this.enabled;
        }

        /// <summary>
        /// A change is applied only if EnableChangedValidator is unset or returns true; when
        /// vetoed, the field and event stay untouched, and if the request came from the bound
        /// attribute, that attribute keeps its new value.
        /// </summary>
        public void SetEnabled(object sender, bool enabled)
        {
            if(this.GetEnabled() != enabled)
            {
                bool enableAccepted = true;

                if(this.EnableChangedValidator != null)
                {
                    enableAccepted = this.EnableChangedValidator(sender, enabled);
                }

                if(enableAccepted)
                {
                    this.enabled = enabled;

                    this.OnEnabledChanged(sender, this.GetEnabled());
                }
            }
        }

        /// <summary>
        /// Detaches the previous attribute, then keeps the new one only if its current string
        /// parses as a bool (bool.TryParse accepts "True" or "false" in any case); an attribute
        /// holding "1" or "yes" leaves nothing bound and the enabled state unchanged.
        /// </summary>
        protected IAttribute EnabledAttribute
        {
            get { return this.enabledAttribute; }
            set
            {
                if(value != this.enabledAttribute)
                {
                    if(this.enabledAttribute != null)
                    {
                        this.enabledAttribute.ValueChanged -= this.EnabledAttributeValueChanged;
                    }

                    this.enabledAttribute = null;

                    bool parsedEnabled;

                    if(value != null && bool.TryParse(value.AsString(), out parsedEnabled))
                    {
                        this.enabledAttribute = value;

                        this.enabledAttribute.ValueChanged += this.EnabledAttributeValueChanged;

                        // The attribute is the sender, so the write-back in UpdateEnabledAttribute
                        // is skipped for it.
                        this.SetEnabled(this.enabledAttribute, parsedEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Writes "True" or "False" (bool.ToString) to the attribute under the same three
        /// conditions as the title write-back.
        /// </summary>
        protected virtual void UpdateEnabledAttribute(object sender, bool enabled)
        {
            if(this.enabledAttributeUpdateAllowed && this.enabledAttribute != null && sender != this.enabledAttribute)
            {
                string enabledString = enabled.ToString();

                this.enabledAttribute.ChangeFromString(sender, enabledString);
            }
        }

        protected virtual void UpdateEnabledInterface(object sender, bool enabled)
        {
        }

        public event EnabledEventHandler EnabledChanged;
        public delegate void EnabledEventHandler(object sender, bool enabled);

        public EnableChangedValidatorHandler EnableChangedValidator
        {
            get { return this.enableChangedValidator; }
            set { this.enableChangedValidator = value; }
        }
        public delegate bool EnableChangedValidatorHandler(object sender, bool enable);
        protected virtual void OnEnabledChanged(object sender, bool enabled)
        {
            // Same order as the title chain: interface hook, attribute write-back, then listeners.
            this.UpdateEnabledInterface(sender, enabled);

            this.UpdateEnabledAttribute(sender, enabled);

            if(this.EnabledChanged != null)
            {
                this.EnabledChanged(sender, enabled);
            }
        }

        /// <summary>
        /// Attribute values that do not parse as a bool are ignored and leave the enabled state as
        /// it is.
        /// </summary>
        private void EnabledAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool parsedEnabled;

            if(sender != this && bool.TryParse(attribute.AsString(), out parsedEnabled))
            {
                this.SetEnabled(sender, parsedEnabled);
            }
        }

        // Visible

        public bool VisibleInterfaceUpdateAllowed
        {
            get { return this.visibleInterfaceUpdateAllowed; }
            set { this.visibleInterfaceUpdateAllowed = value; }
        }

        /// <summary>
        /// When false, visibility changes are not written back to visibleAttribute.
        /// </summary>
        public bool VisibleAttributeUpdateAllowed
        {
            get { return this.visibleAttributeUpdateAllowed; }
            set { this.visibleAttributeUpdateAllowed = value; }
        }

        public bool GetVisible()
        {
            return this.visible;
        }

        /// <summary>
        /// Mirrors SetEnabled: VisibleChangedValidator can veto the change, and a vetoed change
        /// raises nothing.
        /// </summary>
        public void SetVisible(object sender, bool visible)
        {
            if(this.GetVisible() != visible)
            {
                bool visibleAccepted = true;

                if(this.VisibleChangedValidator != null)
                {
                    visibleAccepted = this.VisibleChangedValidator(sender, visible);
                }

                if(visibleAccepted)
                {
                    this.visible = visible;

                    this.OnVisibleChanged(sender, this.GetVisible());
                }
            }
        }

        /// <summary>
        /// Same rules as EnabledAttribute: only an attribute whose string parses as a bool is kept
        /// and subscribed.
        /// </summary>
        protected IAttribute VisibleAttribute
        {
            get { return this.visibleAttribute; }
            set
            {
                if(value != this.visibleAttribute)
                {
                    if(this.visibleAttribute != null)
                    {
                        this.visibleAttribute.ValueChanged -= this.VisibleAttributeValueChanged;
                    }

                    this.visibleAttribute = null;

                    bool parsedVisible;

                    if(value != null && bool.TryParse(value.AsString(), out parsedVisible))
                    {
                        this.visibleAttribute = value;

                        this.visibleAttribute.ValueChanged += this.VisibleAttributeValueChanged;

                        this.SetVisible(this.visibleAttribute, parsedVisible);
                    }
                }
            }
        }

        /// <summary>
        /// Writes "True" or "False" unless write-back is off, nothing is bound, or the bound
        /// attribute itself is the sender.
        /// </summary>
        protected virtual void UpdateVisibleAttribute(object sender, bool visible)
        {
            if(this.visibleAttributeUpdateAllowed && this.visibleAttribute != null && sender != this.visibleAttribute)
            {
                string visibleString = visible.ToString();

                this.visibleAttribute.ChangeFromString(sender, visibleString);
            }
        }

        protected virtual void UpdateVisibleInterface(object sender, bool visible)
        {
        }

        public event VisibleEventHandler VisibleChanged;
        public delegate void VisibleEventHandler(object sender, bool visible);

        public VisibleChangedValidatorHandler VisibleChangedValidator
        {
            get { return this.visibleChangedValidator; }
            set { this.visibleChangedValidator = value; }
        }
        public delegate bool VisibleChangedValidatorHandler(object sender, bool visible);
        /// <summary>
        /// Interface hook, then attribute write-back, then listeners.
        /// </summary>
        protected virtual void OnVisibleChanged(object sender, bool visible)
        {
            this.UpdateVisibleInterface(sender, visible);

            this.UpdateVisibleAttribute(sender, visible);

            if(this.VisibleChanged != null)
            {
                this.VisibleChanged(sender, visible);
            }
        }

        /// <summary>
        /// Unparsable values are ignored, as in EnabledAttributeValueChanged.
        /// </summary>
        private void VisibleAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool parsedVisible;

            if(sender != this && bool.TryParse(attribute.AsString(), out parsedVisible))
            {
                this.SetVisible(sender, parsedVisible);
            }
        }

        // Configuration

        public virtual void LoadConfiguration(XmlReader configurationReader)
        {
            // Runs before reading, because the TitleData, EnabledData and VisibleData handlers
            // call RegisterUpdatableAttribute during the read below.
            this.UnregisterUpdatableAttributes();

            // Walks the XML through the current reader tree; the Load*DataConfiguration handlers
            // fire inside this call.
            this.ConfigurationXmlReader.Read(configurationReader);

            // Runs only once the whole configuration has been read.
            this.Update();
        }

        /// <summary>
        /// Each XML attribute is optional: a missing or empty one leaves the current binding or
        /// colour as it is.
        /// </summary>
        public virtual void LoadTitleDataConfiguration(XmlReader configurationReader)
        {
            // AttributeFullPath

            string attributeFullPathString = configurationReader[CommandInterfaceComponentBase._InterfaceDataTitleAttributeFullPathXmlAttributeName];

            if(!string.IsNullOrEmpty(attributeFullPathString))
            {
                // The callback assigns whatever attribute it is given to TitleValueAttribute,
                // which subscribes to it and copies its string into the title.
                this.RegisterUpdatableAttribute(attributeFullPathString, this.UpdateTitleValueAttributeObject);
            }

            // BackColor

            string backColorString = configurationReader[CommandInterfaceComponentBase._InterfaceDataTitleBackColorXmlAttributeName];

            if(!string.IsNullOrEmpty(backColorString))
            {
                // A malformed colour throws from GetColorFromConfiguration, and the rest of this
                // handler does not run.
                Color color = this.GetColorFromConfiguration(backColorString);

                // Passing this as sender marks the change as coming from the component itself.
                this.SetTitleBackColor(this, color);
            }

            // ForeColor

            backColorString = configurationReader[CommandInterfaceComponentBase._InterfaceDataTitleForeColorXmlAttributeName];

            // backColorString now holds the titleForeColor XML attribute.
            if(!string.IsNullOrEmpty(backColorString))
            {
                Color color = this.GetColorFromConfiguration(backColorString);

                this.SetTitleForeColor(this, color);
            }
        }

        /// <summary>
        /// Registers the enabledAttributeFullPath path; its callback binds the attribute through
        /// EnabledAttribute, which copies its value only if it parses as a bool.
        /// </summary>
        public virtual void LoadEnabledDataConfiguration(XmlReader configurationReader)
        {
            string attributeFullPathString = configurationReader[CommandInterfaceComponentBase._InterfaceDataEnabledAttributeFullPathXmlAttributeName];

            if(!string.IsNullOrEmpty(attributeFullPathString))
            {
                this.RegisterUpdatableAttribute(attributeFullPathString, this.UpdateEnabledAttributeObject);
            }
        }

        /// <summary>
        /// Registers the visibleAttributeFullPath path; its callback binds the attribute through
        /// VisibleAttribute.
        /// </summary>
        public virtual void LoadVisibleDataConfiguration(XmlReader configurationReader)
        {
            string attributeFullPathString = configurationReader[CommandInterfaceComponentBase._InterfaceDataVisibleAttributeFullPathXmlAttributeName];

            if(!string.IsNullOrEmpty(attributeFullPathString))
            {
                this.RegisterUpdatableAttribute(attributeFullPathString, this.UpdateVisibleAttributeObject);
            }
        }

        /// <summary>
        /// Parses "alpha;red;green;blue" in that order: "128;255;0;0" gives A=128, R=255, G=0, B=0.
        /// Null or empty input, or fewer than four parts such as "255;0;0", returns Color.Empty.
        /// </summary>
        protected System.Drawing.Color GetColorFromConfiguration(string colorString)
        {
            System.Drawing.Color color = System.Drawing.Color.Empty;

            if(!string.IsNullOrEmpty(colorString))
            {
                // The count limit puts any extra separators into the last part: "1;2;3;4;5" yields
                // "4;5" for blue, which int.Parse then rejects.
                string[] colorComponents = colorString.Split(this.interfaceDataTitleColorComponentSeparator, _InterfaceDataTitleColorComponentsCount);

                if(colorComponents.Length == CommandInterfaceComponentBase._InterfaceDataTitleColorComponentsCount)
                {
                    string value = colorComponents[(int) CommandInterfaceComponentBase.ConfigurationColorComponentIds.Alpha];

                    int a;

                    try
                    {
                        // int.Parse exceptions (FormatException for text like "red",
                        // OverflowException for values past int range) propagate out of this
                        // method.
                        a = int.Parse(value);
                    }
                    catch(ArgumentNullException)
                    {
                        throw;
                    }
                    catch(FormatException)
                    {
                        throw;
                    }
                    catch(OverflowException)
                    {
                        throw;
                    }

                    value = colorComponents[(int) CommandInterfaceComponentBase.ConfigurationColorComponentIds.Red];

                    int r;

                    try
                    {
                        r = int.Parse(value);
                    }
                    catch(ArgumentNullException)
                    {
                        throw;
                    }
                    catch(FormatException)
                    {
                        throw;
                    }
                    catch(OverflowException)
                    {
                        throw;
                    }

                    value = colorComponents[(int) CommandInterfaceComponentBase.ConfigurationColorComponentIds.Green];

                    int g;

                    try
                    {
                        g = int.Parse(value);
                    }
                    catch(ArgumentNullException)
                    {
                        throw;
                    }
                    catch(FormatException)
                    {
                        throw;
                    }
                    catch(OverflowException)
                    {
                        throw;
                    }

                    value = colorComponents[(int) CommandInterfaceComponentBase.ConfigurationColorComponentIds.Blue];

                    int b;

                    try
                    {
                        b = int.Parse(value);
                    }
                    catch(ArgumentNullException)
                    {
                        throw;
                    }
                    catch(FormatException)
                    {
                        throw;
                    }
                    catch(OverflowException)
                    {
                        throw;
                    }

                    // Color.FromArgb throws ArgumentException when any part is outside 0 to 255,
                    // for example "256;0;0;0".
                    color = System.Drawing.Color.FromArgb(a, r, g, b);
                }
            }

            return color;
        }

        #endregion

        #region Base interface implementation

        /// <summary>
        /// Setting the three attributes to null detaches their ValueChanged handlers; the title,
        /// enabled and visible values keep their last state, because a null attribute triggers no
        /// Set call.
        /// </summary>
        public override void Release()
        {
            base.Release();
            this.TitleValueAttribute = null;
            this.EnabledAttribute = null;
            this.VisibleAttribute = null;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Replacing the reader changes what LoadConfiguration reads with and what
        /// rootXmlReaderProvider hands out.
        /// </summary>
        public CustomNodeReader ConfigurationXmlReader
        {
            get { return this.configurationXmlReader; }
            set
            {
                this.configurationXmlReader = value;

                this.rootXmlReaderProvider.SetReader(this.configurationXmlReader);
            }
        }

        /// <summary>
        /// Starts as CommandCommonData; changing it changes the node name rootXmlReaderProvider is
        /// keyed to.
        /// </summary>
        public string ConfigurationRootNodeName
        {
            get { return this.rootXmlReaderProvider.NodeName; }
            set { this.rootXmlReaderProvider.NodeName = value; }
        }

        public CustomNodeReader RootXmlReader
        {
            get { return this.rootXmlReader; }
        }

        /// <summary>
        /// Exposed as a provider so the root reader can be registered as a child of another
        /// CustomNodeReader.
        /// </summary>
        public CustomNodeReader.IReaderProvider RootXmlReaderProvider
        {
            get { return this.rootXmlReaderProvider; }
        }

        protected CustomNodeReader InterfaceDataXmlReader
        {
            get { return this.interfaceDataXmlReader; }
        }

        protected CustomNodeReader.StaticReaderProviderFromName InterfaceDataXmlReaderProvider
        {
            get { return this.interfaceDataXmlReaderProvider; }
        }

        protected CustomNodeReader InterfaceDataTitleDataXmlReader
        {
            get { return this.interfaceDataTitleDataXmlReader; }
        }

        protected CustomNodeReader InterfaceDataEnabledDataXmlReader
        {
            get { return this.interfaceDataEnabledDataXmlReader; }
        }

        protected CustomNodeReader InterfaceDataVisibleDataXmlReader
        {
            get { return this.interfaceDataVisibleDataXmlReader; }
        }

        #endregion

        #region Events implementation

        /// <summary>
        /// Registration callbacks: each one routes a resolved attribute through its property
        /// setter, so subscription and initial value copying happen there.
        /// </summary>
        private void UpdateTitleValueAttributeObject(IAttribute attribute)
        {
            this.TitleValueAttribute = attribute;
        }

        private void UpdateEnabledAttributeObject(IAttribute attribute)
        {
            this.EnabledAttribute = attribute;
        }

        private void UpdateVisibleAttributeObject(IAttribute attribute)
        {
            this.VisibleAttribute = attribute;
        }

        #endregion

        #region Inner enumarated types

        /// <summary>
        /// Values are indexes into the split colour string, and Blue + 1 gives the required part
        /// count.
        /// </summary>
        public enum ConfigurationColorComponentIds
        {
            Alpha = 0,
            Red,
            Green,
            Blue
        }

        #endregion
    }
}
