using System;
using System.Drawing;
using ArchitectureLayer.Architecture;
using DeviceView.CommandPanel.Panels.Generic;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Tools.Xml;
using static Tools.Xml.CustomNodeReader;
using System.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Base object of the data structure of the user interface object to display and make interaction with.
  /// </summary>
  /// <remarks>
  /// This object gives all the default functionality for the user interface object handling but gives also the possibility to customize the functionality.
  /// </remarks>
  public class InterfaceDataComponentBase : IComponent, ICommandToolCustomer
  {
    #region data

    //constants
    private const string _FunctionNameLoadConfiguration = "LoadConfiguration";
    private const string _ParameterNameConfigurationReader = "configurationReader";
    private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";

    //internal data
    private readonly ComponentManager componentManager = new ComponentManager();

    //component and delegate handling
    private readonly LabelDataComponentDefault labelDataComponent;
    private readonly ColorStringDataComponentDefault labelForeColorDataComponent;
    private readonly ColorStringDataComponentDefault labelBackColorDataComponent;
    private readonly BoolDataComponentDefault enabledDataComponent;
    private readonly BoolDataComponentDefault visibleDataComponent;

    private const string _LabelComponentId = "Label";
    private const string _LabelForeColorComponentId = "LabelForeColor";
    private const string _LabelBackColorComponentId = "LabelBackColor";
    private const string _EnabledComponentId = "Enabled";
    private const string _VisibleComponentId = "Visible";

    private DeviceView.CommandPanel.Panels.Generic.ICommandTool tool;

    //internal states
    private bool isInitialized = false;
    private bool enabled = false;
    private bool activated = false;

    //xml handling
    private readonly CustomNodeReader rootXmlReader = new CustomNodeReader(_RootXmlNodeName);
    private readonly CustomNodeReader labelDataXmlReader = new CustomNodeReader(_LabelDataXmlNodeName);

    private readonly StaticReaderProviderFromName rootXmlReaderProvider;
    private readonly StaticReaderProviderFromName labelDataXmlReaderProvider;

    //constants
    private const string _RootXmlNodeName = "InterfaceComponentBaseConfiguration";

    private const string _LabelDataXmlNodeName = "LabelData";
    private const string _LabelDataLabelXmlNodeName = "Label";
    private const string _LabelDataForeColorXmlNodeName = "ForeColor";
    private const string _LabelDataBackColorXmlNodeName = "BackColor";
    private const string _EnabledDataXmlNodeName = "EnabledData";
    private const string _VisibleDataXmlNodeName = "VisibleData";

    #endregion data

    #region delegates

    /// <summary>
    /// Delegate for the change of a color.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="color">New color.</param>
    public delegate void ColorChangedDelegate(object sender, Color color);

    /// <summary>
    /// Delegate for the change of a label.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="label">New label.</param>
    public delegate void LabelChangedDelegate(object sender, string label);

    /// <summary>
    /// Delegate for the change of a state.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="state">New state.</param>
    public delegate void StateChangedDelegate(object sender, bool state);

    #endregion delegates

    #region init
    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public InterfaceDataComponentBase(IKernel kernel)
    {
      //component and delegate handling
      labelDataComponent
        = new LabelDataComponentDefault(kernel);
      labelForeColorDataComponent
        = new ColorStringDataComponentDefault(kernel);
      labelBackColorDataComponent
        = new ColorStringDataComponentDefault(kernel);
      enabledDataComponent
        = new BoolDataComponentDefault(kernel);
      visibleDataComponent 
        = new BoolDataComponentDefault(kernel);

      ComponentManager.Add(_LabelComponentId, LabelComponent);
      ComponentManager.Add(_LabelForeColorComponentId, LabelForeColorComponent);
      ComponentManager.Add(_LabelBackColorComponentId, LabelBackColorComponent);
      ComponentManager.Add(_EnabledComponentId, EnabledComponent);
      ComponentManager.Add(_VisibleComponentId, VisibleComponent);

      //forward the events of the subcomponents
      LabelComponent.ValueChanged += LabelChangedHandler;
      LabelForeColorComponent.ValueChanged += LabelForeColorChangedHandler;
      LabelBackColorComponent.ValueChanged += LabelBackColorChangedHandler;
      EnabledComponent.ValueChanged += EnabledChangedHandler;
      VisibleComponent.ValueChanged += VisibleChangedHandler;

      //xml handling
      rootXmlReaderProvider
        = new StaticReaderProviderFromName(RootXmlReader, _RootXmlNodeName);
      labelDataXmlReaderProvider
        = new StaticReaderProviderFromName(LabelDataXmlReader, _LabelDataXmlNodeName);

      LabelComponent.RootXmlReaderProvider.NodeName = _LabelDataLabelXmlNodeName;
      LabelForeColorComponent.RootXmlReaderProvider.NodeName = _LabelDataForeColorXmlNodeName;
      LabelBackColorComponent.RootXmlReaderProvider.NodeName = _LabelDataBackColorXmlNodeName;
      EnabledComponent.RootXmlReaderProvider.NodeName = _EnabledDataXmlNodeName;
      VisibleComponent.RootXmlReaderProvider.NodeName = _VisibleDataXmlNodeName;

      LabelDataXmlReader.RegisterChildReader(LabelComponent.RootXmlReaderProvider);
      LabelDataXmlReader.RegisterChildReader(LabelForeColorComponent.RootXmlReaderProvider);
      LabelDataXmlReader.RegisterChildReader(LabelBackColorComponent.RootXmlReaderProvider);

      RootXmlReader.RegisterChildReader(LabelDataXmlReaderProvider);
      RootXmlReader.RegisterChildReader(EnabledComponent.RootXmlReaderProvider);
      RootXmlReader.RegisterChildReader(VisibleComponent.RootXmlReaderProvider);
    }

    /// <summary>
    /// Destructor of the class.
    /// </summary>
    ~InterfaceDataComponentBase()
    {
      //forward the events of the subcomponents
      LabelComponent.ValueChanged -= LabelChangedHandler;
      LabelForeColorComponent.ValueChanged -= LabelForeColorChangedHandler;
      LabelBackColorComponent.ValueChanged -= LabelBackColorChangedHandler;
      EnabledComponent.ValueChanged -= EnabledChangedHandler;
      VisibleComponent.ValueChanged -= VisibleChangedHandler;

      ComponentManager.Clear();
    }
    #endregion init

    #region ICommandToolCustomer interface

    /// <summary>
    /// Gets the manager of the subcomponents.
    /// </summary>
    /// <value>Reference on the manager of the subcomponents.</value>
    protected ComponentManager ComponentManager
    {
      get
      {
        return componentManager;
      }
    }

    /// <summary>
    /// Gets or sets the tool of the user interface.
    /// </summary>
    /// <value>Reference on a tool of the user interface.</value>
    public ICommandTool Tool
    {
      get
      {
        return tool;
      }
      set
      {
        tool = value;

        ComponentManager.Tool = tool;
      }
    }

    #endregion ICommandToolCustomer interface

    #region IComponent implementation

    /// <summary>
    /// Initialize the component.
    /// </summary>
    public void Initialize()
    {
      ComponentManager.InitializeComponents();

      isInitialized = true;
    }

    /// <summary>
    /// Release the component.
    /// </summary>
    public void Release()
    {
      isInitialized = false;

      ComponentManager.ReleaseComponents();
    }

    /// <summary>
    /// Gets the state of initialization of the component.
    /// </summary>
    /// <value>True if initialized, false otherwise.</value>
    public bool Initialized
    {
      get
      {
        return isInitialized;
      }
    }

    /// <summary>
    /// Gets or sets the state of the enabling of the component.
    /// </summary>
    /// <value>True to enable the component, false otherwise.</value>
    public bool Enabled
    {
      get
      {
        return enabled;
      }
      set
      {
        enabled = value;

        ComponentManager.EnabledComponents(enabled);
      }
    }

    /// <summary>
    /// Gets or sets the state of activation of the component.
    /// </summary>
    /// <value>True to activate the component, false otherwise.</value>
    public bool Activated
    {
      get
      {
        return activated;
      }
      set
      {
        activated = value;

        ComponentManager.ActivateComponents(activated);
      }
    }

    #endregion IComponent implementation

    #region events

    /// <summary>
    /// Event raised when the value handled by the component is changed.
    /// </summary>
    public event ComponentValueChangedDelegate ValueChanged;

    /// <summary>
    /// Event raised when the label handled by the component is changed.
    /// </summary>
    public event LabelChangedDelegate LabelChanged;

    /// <summary>
    /// Event raised when the fore color handled by the component is changed.
    /// </summary>
    public event ColorChangedDelegate LabelForeColorChanged;

    /// <summary>
    /// Event raised when the back color handled by the component is changed.
    /// </summary>
    public event ColorChangedDelegate LabelBackColorChanged;

    /// <summary>
    /// Event raised when the enabled state handled by the component is changed.
    /// </summary>
    public event StateChangedDelegate EnabledChanged;

    /// <summary>
    /// Event raised when the visible state handled by the component is changed.
    /// </summary>
    public event StateChangedDelegate VisibleChanged;

    #endregion events

    #region event handlers
    /// <summary>
    /// Handler for the change of the label.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="eventArguments">Event's arguments.</param>
    private void LabelChangedHandler(object sender, EventArgs eventArguments)
    {
      if (LabelChanged != null)
      {
        DataComponentBase<string>.ValueChangedEventArguments labelValueChangedEventArguments
          = eventArguments as DataComponentBase<string>.ValueChangedEventArguments;
        if (labelValueChangedEventArguments != null)
        {
          LabelChanged(sender, labelValueChangedEventArguments.DataValue);
        }
      }
    }

    /// <summary>
    /// Handler for the change of the color of the label.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="eventArguments">Event's arguments.</param>
    private void LabelForeColorChangedHandler(object sender, EventArgs eventArguments)
    {
      if (LabelForeColorChanged != null)
      {
        DataComponentBase<Color>.ValueChangedEventArguments colorValueChangedEventArguments
          = eventArguments as DataComponentBase<Color>.ValueChangedEventArguments;
        if (colorValueChangedEventArguments != null)
        {
          LabelForeColorChanged(sender, colorValueChangedEventArguments.DataValue);
        }
      }
    }

    /// <summary>
    /// Handler for the change of the color of the background of the label.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="eventArguments">Event's arguments.</param>
    private void LabelBackColorChangedHandler(object sender, EventArgs eventArguments)
    {
      if (LabelBackColorChanged != null)
      {
        DataComponentBase<Color>.ValueChangedEventArguments colorValueChangedEventArguments
          = eventArguments as DataComponentBase<Color>.ValueChangedEventArguments;
        if (colorValueChangedEventArguments != null)
        {
          LabelBackColorChanged(sender, colorValueChangedEventArguments.DataValue);
        }
      }
    }

    /// <summary>
    /// Handler for the change of the enabled state of the component.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="eventArguments">Event's arguments.</param>
    private void EnabledChangedHandler(object sender, EventArgs eventArguments)
    {
      if (EnabledChanged != null)
      {
        DataComponentBase<bool>.ValueChangedEventArguments enabledValueChangedEventArguments
          = eventArguments as DataComponentBase<bool>.ValueChangedEventArguments;
        if (enabledValueChangedEventArguments != null)
        {
          EnabledChanged(sender, enabledValueChangedEventArguments.DataValue);
        }
      }
    }

    /// <summary>
    /// Handler for the change of the visible state of the component.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="eventArguments">Event's arguments.</param>
    private void VisibleChangedHandler(object sender, EventArgs eventArguments)
    {
      if (VisibleChanged != null)
      {
        DataComponentBase<bool>.ValueChangedEventArguments visibleValueChangedEventArguments
          = eventArguments as DataComponentBase<bool>.ValueChangedEventArguments;
        if (visibleValueChangedEventArguments != null)
        {
          VisibleChanged(sender, visibleValueChangedEventArguments.DataValue);
        }
      }
    }

    #endregion event handlers


    #region ICommandComponentCustomer implementation

    /// <summary>
    /// Load the configuration from the reader.
    /// </summary>
    /// <param name="configurationReader">Reader on xml configuration.</param>
    public void LoadConfiguration(XmlReader configurationReader)
    {
      RootXmlReader.Read(configurationReader);
    }

    /// <summary>
    /// Gets the value of the component in the default type of the value.
    /// </summary>
    /// <returns>Default value of the component.</returns>
    public virtual object GetValueAsObject()
    {
      return null;
    }

    /// <summary>
    /// Set the value of the component from a value defined in the default type of the component.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="newValue">Value to set for the component.</param>
    /// <returns>True if the value is valid for the component's type, false otherwise.</returns>    
    public virtual bool SetValueFromObject(object sender, object newValue)
    {
      return false;
    }

    #endregion ICommandComponentCustomer implementation

    #region properties

    /// <summary>
    /// Gets the value of the component of the label.
    /// </summary>
    /// <value>Reference on the component.</value>
    public LabelDataComponentDefault LabelComponent
    {
      get
      {
        return labelDataComponent;
      }
    }

    
    /// <summary>
    /// Gets the value of the component of the color for the case of the foreground of the label.
    /// </summary>
    /// <value>Reference on the component.</value>
    public ColorStringDataComponentDefault LabelForeColorComponent
    {
      get
      {
        return labelForeColorDataComponent;
      }
    }

    /// <summary>
    /// Gets the value of the component of the color for the case of the background of the label.
    /// </summary>
    /// <value>Reference on the component.</value>
    public ColorStringDataComponentDefault LabelBackColorComponent
    {
      get
      {
        return labelBackColorDataComponent;
      }
    }

    
    /// <summary>
    /// Gets the value of the component of the state regarding the property of enabling.
    /// </summary>
    /// <value>Reference on the component.</value>
    public BoolDataComponentDefault EnabledComponent
    {
      get
      {
        return enabledDataComponent;
      }
    }

    /// <summary>
    /// Gets the value of the component of the state regarding the property of visibility.
    /// </summary>
    /// <value>Reference on the component.</value>
    public BoolDataComponentDefault VisibleComponent
    {
      get
      {
        return visibleDataComponent;
      }
    }

    /// <summary>
    /// Gets the main xml reader.
    /// </summary>
    public CustomNodeReader RootXmlReader
    {
      get
      {
        return rootXmlReader;
      }
    }

    /// <summary>
    /// Gets the main xml reader provider.
    /// </summary>
    public StaticReaderProviderFromName RootXmlReaderProvider
    {
      get
      {
        return rootXmlReaderProvider;
      }
    }

    /// <summary>
    /// Gets the xml reader for label data.
    /// </summary>
    public CustomNodeReader LabelDataXmlReader
    {
      get
      {
        return labelDataXmlReader;
      }
    }

    /// <summary>
    /// Gets the xml reader provider for label data.
    /// </summary>
    public StaticReaderProviderFromName LabelDataXmlReaderProvider
    {
      get
      {
        return labelDataXmlReaderProvider;
      }
    }
    #endregion properties
  }
}
