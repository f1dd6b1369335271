using System;
using System.Collections.Generic;


using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

using System.Xml;

using Tools.Xml;

using ParametersManager;


namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Base implementation for "Command Data" components.
  /// </summary>
  /// <typeparam name="DataType">Type of the value managed by the object.</typeparam>
  public abstract class DataComponentBase<DataType> : IComponent, ICommandToolCustomer
  {
    #region Function names.
    private const string _FunctionNameOnValueAttributeChanged = "OnValueAttributeChanged";
    private const string _FunctionNameValueAttributeValueChanged = "ValueAttributeValueChanged";
    private const string _FunctionNameUpdateAttribute = "UpdateAttribute";
    private const string _FunctionNameLaunchValueChangedService = "LaunchValueChangedService";
    private const string _FunctionNameLoadAttributeDataConfiguration = "LoadAttributeDataConfiguration";
    private const string _FunctionNameLoadConfiguration = "LoadConfiguration";
    private const string _FunctionNameSetValueFromObject = "SetValueFromObject";
    private const string _FunctionNameUpdateValueFromAttribute = "UpdateValueFromAttribute";

    private const string _ParameterNameConfigurationReader = "configurationReader";
    #endregion

    #region Error messages.
    private const string _ErrorMsgCanNotConvertValueFromAttribute = "{0}-{1} : can not convert the value from the attribute \"{2}\" to the type \"{3}\".";
    private const string _ErrorMsgCanNotConvertValueToType = "{0}-{1} : can not convert the value \"{2}\" to the type \"{3}\".";
    private const string _ErrorMsgCanNotConvertObjectToValue = "{0}-{1} : can not convert object \"{2}\" of type \"{3}\" to the value type \"{4}\".";
    private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";
    private const string _ErrorMsgCanNotRetrieveAttributeFromFullPath = "{0}-{1} : can not retrieve the attribute with full path \"{2}\".";
    private const string _ErrorMsgCanNotRetrieveAttributeRelativePathFromFullPath = "{0}-{1} : can not retrieve the attribute relative path from full path \"{2}\".";
    private const string _ErrorMsgCanNotRetrieveParametersManagerFromPath = "{0}-{1} : can not retrieve the parameters manager from attribute path \"{2}\".";
    private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";
    #endregion

    #region Attributes.
    private bool initialized = false;
    private bool enabled = false;
    private bool activated = false;
    private DataType defaultValue;
    private DataType value;
    private string valueAttributeFullPath;
    private IAttribute valueAttribute;
    private bool hasSubscribeToAttribute = false;
    private bool readFromAttributeValue = false;
    private bool updateAttributeFromValueAllowed = true;
    private bool updateValueFromAttributeAllowed = true;
    private bool updateValueWithDefaultIfNoAttributeAllowed = true;
    private string valueCommandDataId;
    private bool updateValueCommandDataAllowed = true;
    private bool disableValueCommandDataIfNoAttributeAllowed = true;
    private string valueChangedServiceId;
    private bool valueChangedServiceAllowed = true;
    private bool valueChangedServiceIfNoAttributeAllowed = true;
    private readonly CustomNodeReader rootXmlReader = new CustomNodeReader(_RootXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider;
    private readonly CustomNodeReader valueDataXmlReader = new CustomNodeReader(_ValueDataXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName valueDataXmlReaderProvider;
    private readonly CustomNodeReader attributeDataXmlReader = new CustomNodeReader(_AttributeDataXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName attributeDataXmlReaderProvider;
    private readonly CustomNodeReader commandDataXmlReader = new CustomNodeReader(_CommandDataXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName commandDataXmlReaderProvider;
    private readonly CustomNodeReader serviceDataXmlReader = new CustomNodeReader(_ServiceDataXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName serviceDataXmlReaderProvider;
    private readonly CustomNodeReader stateDataXmlReader = new CustomNodeReader(_StateDataXmlNodeName);
    private readonly CustomNodeReader.StaticReaderProviderFromName stateDataXmlReaderProvider;
    private readonly InternalSenderTool internalSenderTool;
    private DeviceView.CommandPanel.Panels.Generic.ICommandTool tool = null;
    private bool forbidExternalManagement = false;
    private bool valueIsInitialized = false;
    private bool valueAttributeIsInitialized = false;
    #endregion

    #region Constructors and Destructor.
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="kernel">Reference to the kernel.</param>
    protected DataComponentBase(IKernel kernel)
    {
      this.kernel = kernel;
      internalSenderTool = new InternalSenderTool(this);
      internalSenderTool.RegisterInternalSender(internalSenderTool);

      rootXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(RootXmlReader, _RootXmlNodeName);
      valueDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(ValueDataXmlReader, _ValueDataXmlNodeName);
      attributeDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(AttributeDataXmlReader, _AttributeDataXmlNodeName);
      commandDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CommandDataXmlReader, _CommandDataXmlNodeName);
      serviceDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(ServiceDataXmlReader, _ServiceDataXmlNodeName);
      stateDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(StateDataXmlReader, _StateDataXmlNodeName);
      RootXmlReader.RegisterChildReader(ValueDataXmlReaderProvider);
      RootXmlReader.RegisterChildReader(AttributeDataXmlReaderProvider);
      RootXmlReader.RegisterChildReader(CommandDataXmlReaderProvider);
      RootXmlReader.RegisterChildReader(ServiceDataXmlReaderProvider);
      RootXmlReader.RegisterChildReader(StateDataXmlReaderProvider);
      ValueDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(LoadValueDataConfiguration);
      AttributeDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(LoadAttributeDataConfiguration);
      CommandDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(LoadCommandDataConfiguration);
      ServiceDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(LoadServiceDataConfiguration);
      StateDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(LoadStateDataConfiguration);
    }

    /// <summary>
    /// Destructor.
    /// </summary>
    ~DataComponentBase()
    {
      Release();
      ValueDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(LoadValueDataConfiguration);
      AttributeDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(LoadAttributeDataConfiguration);
      CommandDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(LoadCommandDataConfiguration);
      ServiceDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(LoadServiceDataConfiguration);
      StateDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(LoadStateDataConfiguration);
    }
    #endregion
    
    #region Protected attributes (and accessors).
    /// <summary>
    /// Internal sender tool useful for internal process in the DataComponent class.
    /// </summary>
    protected InternalSenderTool InternalSenderTool
    {
      get { return internalSenderTool; }
    }

    /// <summary>
    /// Flag to forbid external management in some cases.
    /// </summary>
    protected bool ForbidExternalManagement
    {
      get { return forbidExternalManagement; }
      set { forbidExternalManagement = value; }
    }

    protected bool ValueIsInitialized
    {
      get { return valueIsInitialized; }
      set { valueIsInitialized = value; }
    }

    protected bool ValueAttributeIsInitialized
    {
      get { return valueAttributeIsInitialized; }
      set { valueAttributeIsInitialized = value; }
    }
    #endregion

    #region Value implementation.
    /// <summary>
    /// Event launched when the value changes.
    /// </summary>
    public event ComponentValueChangedDelegate ValueChanged;

    /// <summary>
    /// Return a reference to the internal default value.
    /// Use this property carefully, as the returned value is the internal value.
    /// Call InternalCopyValue before performing any usefull work.
    /// </summary>
    protected DataType InternalDefaultValue
    {
      get
      {
        return defaultValue;
      }
      set
      {
        defaultValue = value;
      }
    }

    /// <summary>
    /// Return a reference to the internal value.
    /// Use this property carefully, as the returned value is the internal value.
    /// Call InternalCopyValue before performing any usefull work.
    /// </summary>
    protected DataType InternalValue
    {
      get
      {
        return value;
      }
      set
      {
        this.value = value;
      }
    }

    /// <summary>
    /// The default value.
    /// </summary>
    public virtual DataType DefaultValue
    {
      get
      {
        return ExternalCopyValue(InternalDefaultValue);
      }
      set
      {
        InternalDefaultValue = InternalCopyValue(value, InternalDefaultValue);
      }
    }

    /// <summary>
    /// Retrieve the value of the component.
    /// !!!!Return a copy of the value!!!!
    /// </summary>
    /// <returns>Return a copy of the actual value.</returns>
    public virtual object GetValueAsObject()
    {
      return GetValue();
    }

    /// <summary>
    /// Retrieve the value of the component.
    /// !!!!Return a copy of the value!!!!
    /// </summary>
    /// <returns>Return a copy of the actual value.</returns>
    public virtual DataType GetValue()
    {
      // If the component has to read from an attribute, updates the value from the attribute.
      if (ReadFromAttributeValue)
      {
        UpdateValueFromAttribute(internalSenderTool);
      }

      return ExternalCopyValue(InternalValue);
    }

    /// <summary>
    /// Set the value from an object (of type DataType, casted to object).
    /// </summary>
    /// <param name="sender">Object which asks for the modification.</param>
    /// <param name="newValue">New value.</param>
    /// <returns>True if the value is correctly modified (always if the value is not null).</returns>
    public virtual bool SetValueFromObject(object sender, object newValue)
    {
      bool success = false;
      try
      {
        DataType convertedValue = (DataType)newValue;
        success = SetValue(sender, convertedValue);
      }
      catch (InvalidCastException ex)
      {
        if (Tool != null)
        {
          Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Error, ex.Message);
        }
        else
        {
          throw ex;
        }
      }
      return success;
    }

    /// <summary>
    /// Set the value of the component.
    /// </summary>
    /// <param name="sender">Sender of the modification.</param>
    /// <param name="newValue">New value.</param>
    /// <returns>True if the value is changed.</returns>
    public virtual bool SetValue(object sender, DataType newValue)
    {
      return SetValue(sender, newValue, false);
    }

    protected virtual bool SetValue(object sender, DataType newValue, bool fromAttribute)
    {
      bool success = false;

      // Initialized and enabled components can change their value from outside.
      if (Initialized && Enabled)
      {
        // Important: the component set his own value in some cases.
        // => Forbid in that case the re-setting of his own value ;) !!!
        if (sender != this)
        {
          if ((!ValuesAreEquals(InternalValue, newValue)) || (!ValueIsInitialized))
          {
            ValueIsInitialized = true;
            InternalValue = InternalCopyValue(newValue, InternalValue);
            OnValueChanged(sender, InternalValue, fromAttribute);
          }
        }
        success = true;
      }
      return success;
    }
    
    /// <summary>
    /// Method called when the value has changed.
    /// </summary>
    /// <param name="sender">Sender of the modification.</param>
    /// <param name="newValue">New value.</param>
    /// <param name="fromAttribute">Flag to inform if this modification comes from the attribute.</param>
    protected virtual void OnValueChanged(object sender, DataType newValue, bool fromAttribute)
    {
      // If the modifications do not come from the attribute => update the attribute value.
      if (false == fromAttribute)
      {
        UpdateAttributeFromValue(sender, newValue);
      }

      UpdateValueCommandData();

      LaunchValueChangedService();

      // Launch the "ValueChanged" event.
      if (ValueChanged != null)
      {
        ValueChangedEventArguments valueEventArgs = new ValueChangedEventArguments(ExternalCopyValue(newValue));
        ValueChanged(internalSenderTool.GetSenderForOutside(sender), valueEventArgs);
      }
    }
    
    /// <summary>
    /// Method called when the enabled flag has changed.
    /// </summary>
    protected virtual void OnEnabledChanged()
    {
      Update();
    }

    /// <summary>
    /// Method called when the activated flag has changed.
    /// </summary>
    protected virtual void OnActivatedChanged()
    {
      UpdateValueCommandData();

      // Important : do not launch the value changed service if the component is disabled.
      if (Activated)
      {
        LaunchValueChangedService();
      }
    }

    /// <summary>
    /// Value compare function.
    /// </summary>
    abstract public bool ValuesAreEquals(DataType value1, DataType value2);

    /// <summary>
    /// Convert a string to a known value.
    /// This method is useful when loaded the configuration for example.
    /// </summary>
    /// <param name="valueString">The value converted as a string.</param>
    /// <returns>The value converted from the string.</returns>
    public abstract DataType ConvertValueFromString(string valueString);
    #endregion

    #region Policy implementation (abstract protected methods).
    /// <summary>
    /// Copy the value passed as a parameter.
    /// This copy must be used when the value has been retrieved from outside the class.
    /// </summary>
    /// <param name="value">Value to copy.</param>
    /// <returns>Copy of the value.</returns>
    protected abstract DataType ExternalCopyValue(DataType value);

    /// <summary>
    /// Copy the value passed as a parameter.
    /// This copy must be used when the value has been retrieved from inside the class
    /// or when the value is passed from outside the class.
    /// </summary>
    /// <param name="value">Value to copy.</param>
    /// <param name="internalValue">Current internal value (this method could depend on the internal value).</param>
    /// <returns>Copy of the value.</returns>
    protected abstract DataType InternalCopyValue(DataType value, DataType internalValue);
    #endregion

    #region ValueAttribute implementation.
    /// <summary>
    /// Delegate to handle events about the attribute.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="attribute">The attribute.</param>
    public delegate void ValueAttributeChangedDelegate(object sender, IAttribute attribute);

    /// <summary>
    /// Event launched when the value attribute changes.
    /// </summary>
    public event ValueAttributeChangedDelegate ValueAttributeChanged;

    /// <summary>
    /// Full path of the attribute associated to the value.
    /// </summary>
    public string ValueAttributeFullPath
    {
      get
      {
        return valueAttributeFullPath;
      }
      set
      {
        if (Initialized)
        {
          bool modified = true;
          if (value != null)
          {
            modified = !value.Equals(ValueAttributeFullPath);
          }
          else
          {
            modified = !String.IsNullOrEmpty(ValueAttributeFullPath);
          }

          if (modified)
          {
            valueAttributeFullPath = value;
            UpdateAttribute();
          }
        }
      }
    }

    /// <summary>
    /// Attribute associated to the value.
    /// </summary>
    public virtual IAttribute ValueAttribute
    {
      get
      {
        return valueAttribute;
      }
      set
      {
        if (Initialized)
        {
          if ((ValueAttribute != value) || (!ValueAttributeIsInitialized))
          {
            ValueAttributeIsInitialized = true;
            // Remove the old attribute.
            if ((valueAttribute != null) && (HasSubscribeToAttribute))
            {
              // Unregister the attribute
              internalSenderTool.UnregisterInternalSender(valueAttribute);
              valueAttribute.ValueChanged -= ValueAttributeValueChanged;
            }
            // Change the attribute.
            if (value != null)
            {
              valueAttribute = value;
              // Register the new attribute
              internalSenderTool.RegisterInternalSender(valueAttribute);
              if (false == ReadFromAttributeValue)
              {
                valueAttribute.ValueChanged += ValueAttributeValueChanged;
                HasSubscribeToAttribute = true;
              }
              else
              {
                HasSubscribeToAttribute = false;
              }
            }
            else
            {
              valueAttribute = null;
              HasSubscribeToAttribute = false;
            }

            // Launch the ValueAttributeChanged event.
            if (ValueAttributeChanged != null)
            {
              ValueAttributeChanged(internalSenderTool.GetSenderForOutside(this), ValueAttribute);
            }

            OnValueAttributeChanged(ValueAttribute);
          }
        }
      }
    }

    /// <summary>
    /// Method called when the value attribute has changed.
    /// </summary>
    protected virtual void OnValueAttributeChanged(IAttribute newValueAttribute)
    {
      // A new value attribute changes this value => compute and set the value only if enabled.
      if (Enabled)
      {
        if (newValueAttribute != null)
        {
          try
          {
            if (UpdateValueFromAttributeAllowed)
            {
              DataType newVal = ReadValueFromAttribute(ValueAttribute); // May raise an InvalidCastException
              SetValue(valueAttribute, newVal);
            }
          }
          catch (InvalidCastException ex)
          {
            if (Tool != null)
            {
              Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Warning, ex.Message);
            }
            else
            {
              throw ex;
            }
          }
        }
        else
        {
          // No attribute => restore the default value if allowed.
          if (UpdateValueWithDefaultIfNoAttributeAllowed)
          {
            SetValue(internalSenderTool, InternalDefaultValue);
          }
        }
      }      
    }

    /// <summary>
    /// Update the value attribute from the value of the component
    /// (so the attribute and his contents in the parameters managers will correspond).
    /// </summary>
    /// <param name="newValue">The new value.</param>
    protected virtual void UpdateAttributeFromValue(object sender, DataType newValue)
    {
      if (Enabled)
      {
        if ((sender != this)
           && UpdateAttributeFromValueAllowed
           && (ValueAttribute != null)
           && (sender != ValueAttribute))
        {
          WriteValueToAttribute(internalSenderTool.GetSenderForOutside(sender), ValueAttribute, newValue);
        }
      }      
    }

    /// <summary>
    /// Update the value of the component from the value attribute
    /// (so the value of the component and the attribute will correspond).
    /// </summary>
    protected virtual void UpdateValueFromAttribute(object sender)
    {
      if (Enabled)
      {
        if ((sender != this)
           && UpdateValueFromAttributeAllowed)
        {
          try
          {
            if (ValueAttribute != null)
            {
              DataType newVal = ReadValueFromAttribute(ValueAttribute); // May raise an InvalidCastException
              SetValue(sender, newVal);
            }
          }
          catch (InvalidCastException ex)
          {
            if (Tool != null)
            {
              Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Warning, ex.Message);
            }
            else
            {
              throw ex;
            }
          }
        }
      }      
    }

    /// <summary>
    /// Indicates if we subscribe to the attribute either not (in case of subscription mode).
    /// </summary>
    protected bool HasSubscribeToAttribute
    {
      get { return hasSubscribeToAttribute; }
      private set { hasSubscribeToAttribute = value; }
    }

    /// <summary>
    /// Flag to read from attribute value (so the value will be updated only when it is consulted,
    /// not when the attribute changes (in order to improve the performances)).
    /// </summary>
    public bool ReadFromAttributeValue
    {
      get
      {
        return readFromAttributeValue;
      }
      set
      {
        if (Initialized)
        {
          bool change = !(ReadFromAttributeValue == value);
          readFromAttributeValue = value;

          // Change attribute subscription mode if necessary.
          if (change)
          {
            // Change to read from attribute => unsubscribe to the attribute value changed event.
            if (ReadFromAttributeValue)
            {
              if ((ValueAttribute != null)
                 && (HasSubscribeToAttribute))
              {
                ValueAttribute.ValueChanged -= ValueAttributeValueChanged;
                HasSubscribeToAttribute = false;
              }
            }
            // Change to no read from attribute => subscribe to the attribute value changed event.
            else
            {
              if ((ValueAttribute != null)
                 && (!HasSubscribeToAttribute))
              {
                ValueAttribute.ValueChanged += ValueAttributeValueChanged;
                HasSubscribeToAttribute = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Indicates if the component can update his value attribute value from his own value.
    /// </summary>
    public bool UpdateAttributeFromValueAllowed
    {
      get
      {
        return updateAttributeFromValueAllowed;
      }
      set
      {
        if (Enabled)
        {
          bool change = (UpdateAttributeFromValueAllowed != value);
          updateAttributeFromValueAllowed = value;

          // If the allowed update to attribute goes from false to true => update directly the attribute value.
          if (change && UpdateAttributeFromValueAllowed)
          {
            UpdateAttributeFromValue(internalSenderTool, InternalValue);
          }
        }
      }
    }

    /// <summary>
    /// Indicates if the component can update his own value from his attribute value.
    /// </summary>
    public bool UpdateValueFromAttributeAllowed
    {
      get
      {
        return updateValueFromAttributeAllowed;
      }
      set
      {
        if (Enabled)
        {
          bool change = (UpdateValueFromAttributeAllowed != value);
          updateValueFromAttributeAllowed = value;

          // If the allowed update to attribute goes from false to true => update directly the component value.
          if (change && UpdateValueFromAttributeAllowed)
          {
            UpdateValueFromAttribute(internalSenderTool);
          }
        }
      }
    }

    /// <summary>
    /// Indicates if the component can update his own value with the emergency value
    /// when no attribute is settled.
    /// </summary>
    public bool UpdateValueWithDefaultIfNoAttributeAllowed
    {
      get
      {
        return updateValueWithDefaultIfNoAttributeAllowed;
      }
      set
      {
        bool change = (UpdateValueWithDefaultIfNoAttributeAllowed != value);
        updateValueWithDefaultIfNoAttributeAllowed = value;

        // Update the value "on the fly" if necessary.
        if (change 
           && UpdateValueWithDefaultIfNoAttributeAllowed
           && (ValueAttribute == null))
        {
          SetValue(internalSenderTool, DefaultValue);
        }
      }
    }

    /// <summary>
    /// Update the value attribute from his full path.
    /// </summary>
    protected void UpdateAttribute()
    {
      ArchitectureLayer.Architecture.ElementsProvider.ElementsProvider elementsManager = Kernel.ElementsProvider;// used in multiple situation below

      if (Enabled && !String.IsNullOrEmpty(ValueAttributeFullPath))
      {
        IAttribute newAttribute = null;
        string nodeValue = ElementPath._GetFirstNode(ValueAttributeFullPath);
        if (!String.IsNullOrEmpty(nodeValue))
        {
          if (elementsManager.ContainsElement(nodeValue))
          {
            // Compute the parameters manager element.
            ParametersManagerBrick parametersManager = elementsManager.GetElement<ParametersManagerBrick>(nodeValue);
            if (parametersManager != null)
            {
              // Retrieve the attribute relative path.
              string relativePath = ElementPath._RemoveFirstNode(ValueAttributeFullPath);
              if (!String.IsNullOrEmpty(relativePath))
              {
                newAttribute = parametersManager.GetElement(relativePath) as IAttribute;
              }
            }
          }
        }
        ValueAttribute = newAttribute;
      }
    }

    protected virtual DataType ConvertValueFromAttributeValue(object attributeValue)
    {
      return (DataType)attributeValue;
    }

    /// <summary>
    /// Read the value of the attribute (the cast value will be used to set the value of the component).
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <returns>The value of the attribute.</returns>
    protected virtual DataType ReadValueFromAttribute(IAttribute attribute)
    {
      object attributeValue = GetAttributeValue(attribute);
      return ConvertValueFromAttributeValue(attributeValue);
    }

    /// <summary>
    /// Get the value of the attribute.
    /// </summary>
    /// <param name="attribute">The attribute from which we want the value.</param>
    /// <returns>The value of the attribute if it has one otherwise NULL.</returns>
    protected virtual object GetAttributeValue(IAttribute attribute)
    {
      return attribute.AsObject();
    }

    /// <summary>
    /// Return a converted value to store in attribute.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The value to store in the attribute.</returns>
    protected virtual object ConvertValueToAttributeValue(DataType value)
    {
      return value;
    }

    /// <summary>
    /// Write the value in attribute.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="value">The value.</param>
    protected virtual void WriteValueToAttribute(object sender, IAttribute attribute, DataType value)
    {
      object newval = ConvertValueToAttributeValue(value);
      SetAttributeValue(sender, attribute, newval);
    }

    /// <summary>
    /// Set the value of attribute.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <param name="value">The value.</param>
    protected virtual void SetAttributeValue(object sender, IAttribute attribute, object value)
    {
      // Set the value of the attribute.
      attribute.ChangeFrom(sender, value);
    }

    /// <summary>
    /// Method called when the attribute's value changed.
    /// </summary>
    /// <param name="sender">Event's sender.</param>
    /// <param name="attribute">The attribute.</param>
    private void ValueAttributeValueChanged(object sender, IAttribute attribute)
    {
      if (Enabled && sender != this)
      {
        try
        {
          if (UpdateValueFromAttributeAllowed)
          {
            DataType newVal = ReadValueFromAttribute(attribute); // May raise an InvalidCastException
            SetValue(sender, newVal, true);
          }
        }
        catch (InvalidCastException ex)
        {
          if (Tool != null)
          {
            Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Warning, ex.Message);
          }
          else
          {
            throw ex;
          }
        }
      }
    }
    #endregion

    #region ValueCommandData implementation.
    /// <summary>
    /// Identifier to the value command data useful in the parameter "valueData" of commands used by the CommandPanel.
    /// </summary>
    public string ValueCommandDataId
    {
      get
      {
        return valueCommandDataId;
      }
      set
      {
        bool modified = false;
        if (value != null)
        {
          modified = !value.Equals(ValueCommandDataId);
        }
        else
        {
          modified = !String.IsNullOrEmpty(ValueCommandDataId);
        }
        if (modified)
        {
          // Remove the old value if possible.
          if ((ValueCommandDataId != null)
             && (Tool != null)
             && (Tool.CommandData.ContainsKey(ValueCommandDataId)))
          {
            Tool.CommandData.Remove(ValueCommandDataId);
          }
          valueCommandDataId = value;
          UpdateValueCommandData();
        }
      }
    }

    /// <summary>
    /// Update the "ValueCommandData".
    /// </summary>
    protected virtual void UpdateValueCommandData()
    {
      if ((!ForbidExternalManagement) 
         && (ValueCommandDataId != null)
         && (Tool != null))
      {
        // Flag for disabled management.
        bool removeIt = true;

        bool alreadyInside = Tool.CommandData.ContainsKey(ValueCommandDataId);

        // Only update value command data if the component is enabled and if allowed.
        if (Enabled
           && Activated
           && UpdateValueCommandDataAllowed)
        {
          // Only update value command data if the component has an associated attribute or if the no attribute allowed.
          if ((!DisableValueCommandDataIfNoAttributeAllowed) || (ValueAttribute != null))
          {
            if (alreadyInside)
            {
              Tool.CommandData[ValueCommandDataId] = GetValueCommandData();
            }
            else
            {
              Tool.CommandData.Add(ValueCommandDataId, GetValueCommandData());
            }
            removeIt = false;
          }
        }

        // If management is disabled for something => remove the value from value command data (if exists).
        if (removeIt)
        {
          if (alreadyInside)
          {
            Tool.CommandData.Remove(ValueCommandDataId);
          }
        }
      }
    }

    /// <summary>
    /// Compute the value of the value command data.
    /// </summary>
    /// <returns>The value of the "ValueCommandData".</returns>
    protected virtual object GetValueCommandData()
    {
      return GetValue();
    }

    /// <summary>
    /// Indicates if this component is allowed to update his "ValueCommandData" from his own value.
    /// </summary>
    public bool UpdateValueCommandDataAllowed
    {
      get
      {
        return updateValueCommandDataAllowed;
      }
      set
      {
        if (UpdateValueCommandDataAllowed != value)
        {
          updateValueCommandDataAllowed = value;
          UpdateValueCommandData();
        }
      }
    }

    /// <summary>
    /// Indicates if this component is allowed to remove his "ValueCommandData" if no attribute is settled.
    /// </summary>
    public bool DisableValueCommandDataIfNoAttributeAllowed
    {
      get
      {
        return disableValueCommandDataIfNoAttributeAllowed;
      }
      set
      {
        if (DisableValueCommandDataIfNoAttributeAllowed != value)
        {
          disableValueCommandDataIfNoAttributeAllowed = value;
          UpdateValueCommandData();
        }
      }
    }
    #endregion

    #region ValueChangedService implementation.
    /// <summary>
    /// The service to execute when the value has changed.
    /// </summary>
    public string ValueChangedServiceId
    {
      get
      {
        return valueChangedServiceId;
      }
      set
      {
        valueChangedServiceId = value;
      }
    }

    /// <summary>
    /// Indicates if this component is allowed to execute his "ValueChangedService".
    /// </summary>
    public bool ValueChangedServiceAllowed
    {
      get
      {
        return valueChangedServiceAllowed;
      }
      set
      {
        valueChangedServiceAllowed = value;
      }
    }

    /// <summary>
    /// Indicates if this component is allowed to execute his "ValueChangedService" if no attribute is settled.
    /// </summary>
    public bool ValueChangedServiceIfNoAttributeAllowed
    {
      get
      {
        return valueChangedServiceIfNoAttributeAllowed;
      }
      set
      {
        valueChangedServiceIfNoAttributeAllowed = value;
      }
    }

    /// <summary>
    /// Execute the "ValueChangedService" if possible.
    /// </summary>
    protected virtual void LaunchValueChangedService()
    {
      // Only lauch the value changed service if the component is enabled and activated and if asked.
      if (Enabled
         && Activated
         && (!ForbidExternalManagement)
         && !String.IsNullOrEmpty(ValueChangedServiceId)
         && ValueChangedServiceAllowed
         && (ValueChangedServiceIfNoAttributeAllowed || (ValueAttribute != null)))
      {
        if (Tool != null)
        {
          Tool.Kernel.ServicesManager.ExecuteInternalService(ValueChangedServiceId, Tool.CommandData, GetValue());
        }
      }
    }
    #endregion

    #region DataComponent interface default implementation (specific to DataComponentBase).
    /// <summary>
    /// Load the value data configuration of a "saved" DataComponentBase
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// The specific node "ValueData" must have been read before by an external class.
    /// </param>
    public virtual void LoadValueDataConfiguration(XmlReader configurationReader)
    {
      string info;

      info = configurationReader[_ValueDataDefaultValueXmlAttributeName];
      if (!String.IsNullOrEmpty(info))
      {
        DefaultValue = ConvertValueFromString(info);
      }
    }

    /// <summary>
    /// Load the attribute data configuration of a "saved" DataComponentBase.
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// The specific node "AttributeData" must have been read before by an external class.
    /// </param>
    public virtual void LoadAttributeDataConfiguration(XmlReader configurationReader)
    {
      string info;
      bool working;

      info = configurationReader[_AttributeDataReadFromAttributeXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        ReadFromAttributeValue = working;
      }

      info = configurationReader[_AttributeDataUpdateAttributeFromValueXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        UpdateAttributeFromValueAllowed = working;
      }

      info = configurationReader[_AttributeDataUpdateValueFromAttributeXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        UpdateValueFromAttributeAllowed = working;
      }

      info = configurationReader[_AttributeDataUpdateWithDefaultValueIfNoAttributeXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        UpdateValueWithDefaultIfNoAttributeAllowed = working;
      }

      info = configurationReader[_AttributeDataValueAttributeXmlAttributeName];
      if (!String.IsNullOrEmpty(info))
      {
        ValueAttributeFullPath = info;
      }
    }

    /// <summary>
    /// Load the command data configuration of a "saved" DataComponentBase
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// The specific node "CommandData" must have been read before by an external class.
    /// </param>
    public virtual void LoadCommandDataConfiguration(XmlReader configurationReader)
    {
      string info;
      bool working;

      info = configurationReader[_CommandDataUpdateValueCommandDataXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        UpdateValueCommandDataAllowed = working;
      }

      info = configurationReader[_CommandDataDisableValueCommandDataIfNoAttributeXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        DisableValueCommandDataIfNoAttributeAllowed = working;
      }

      info = configurationReader[_CommandDataValueCommandDataIdXmlAttributeName];
      if (!String.IsNullOrEmpty(info))
      {
        ValueCommandDataId = info;
      }
    }

    /// <summary>
    /// Load the service data configuration of a "saved" DataComponentBase
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// The specific node "ServiceData" must have been read before by an external class.
    /// </param>
    public virtual void LoadServiceDataConfiguration(XmlReader configurationReader)
    {
      string info;
      bool working;

      info = configurationReader[_ServiceDataUseValueChangedServiceXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        ValueChangedServiceAllowed = working;
      }

      info = configurationReader[_ServiceDataUseValueChangedServiceIfNoAttributeXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        ValueChangedServiceIfNoAttributeAllowed = working;
      }

      info = configurationReader[_ServiceDataValueChangedServiceIdXmlAttributeName];
      if (!String.IsNullOrEmpty(info))
      {
        valueChangedServiceId = info;
      }
    }

    /// <summary>
    /// Load the state data configuration of a "saved" DataComponentBase
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// The specific node "StateData" must have been read before by an external class.
    /// </param>
    public virtual void LoadStateDataConfiguration(XmlReader configurationReader)
    {
      string info;
      bool working;

      info = configurationReader[_StateDataEnabledXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        Enabled = working;
      }

      info = configurationReader[_StateDataActivatedXmlAttributeName];
      if ((!String.IsNullOrEmpty(info)) && Boolean.TryParse(info, out working))
      {
        Activated = working;
      }
    }
    #endregion

    #region ICommandToolCustomer implementation.
    /// <summary>
    /// Attribute
    /// Access to the object implementation.
    /// </summary>
    public DeviceView.CommandPanel.Panels.Generic.ICommandTool Tool
    {
      get
      {
        return tool;
      }
      set
      {
        tool = value;
      }
    }
    #endregion

    #region IComponent implementation.
    /// <summary>
    /// Method
    /// Initialization of the object.
    /// </summary>
    public virtual void Initialize()
    {
      Initialized = true;
      ValueIsInitialized = false;
      ValueAttributeIsInitialized = false;
    }

    /// <summary>
    /// Method
    /// Release of the object.
    /// </summary>
    public virtual void Release()
    {
      ValueAttribute = null;
      Initialized = false;

      ValueIsInitialized = false;
    }

    /// <summary>
    /// Attribute
    /// Informer on the initialization state of the object.
    /// Write access is protected.
    /// </summary>
    public bool Initialized
    {
      get
      {
        return initialized;
      }
      protected set
      {
        initialized = value;
      }
    }

    /// <summary>
    /// Attribute
    /// Informer on the enabled state of the object.
    /// Read and write access are public.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return enabled;
      }
      set
      {
        if (Enabled != value)
        {
          enabled = value;
          OnEnabledChanged();
        }
      }
    }

    /// <summary>
    /// Attribute
    /// Informer on the activated state of the object.
    /// Read and write access are public.
    /// </summary>
    public bool Activated
    {
      get
      {
        return activated;
      }
      set
      {
        if (Activated != value)
        {
          activated = value;
          OnActivatedChanged();
        }
      }
    }
    #endregion

    #region IConfigurable interface implementation.
    /// <summary>
    /// Load a full configuration of a "saved" DataComponentBase
    /// (useful to reload a component without changing significant informations itself).
    /// </summary>
    /// <param name="configurationReader">
    /// The xml "reader" passed in parameter to the kernel command line at the moment he's created.
    /// </param>
    public virtual void LoadConfiguration(XmlReader configurationReader)
    {
      RootXmlReader.Read(configurationReader);
      Update();
    }
    #endregion

    #region Kernel link.
    /// <summary>
    /// Reference to the kernel.
    /// </summary>
    private readonly IKernel kernel;

    /// <summary>
    /// Accessor to the kernel.
    /// </summary>
    protected IKernel Kernel
    {
      get
      {
        return kernel;
      }
    }
    #endregion

    #region Root.
    /// <summary>
    /// Method
    /// Update each "value" member of the class
    /// (useful if the component is reconfigured for example).
    /// </summary>
    protected virtual void Update()
    {
      // Update the attribute.
      ForbidExternalManagement = true;
      if (Enabled)
      {
        UpdateAttribute();
        UpdateValueFromAttribute(internalSenderTool);
        UpdateAttributeFromValue(this, InternalValue);
      }
      ForbidExternalManagement = false;
      UpdateValueCommandData();
      // Only lauch the update of the value if the component is enabled.
      if (Enabled)
      {
        LaunchValueChangedService();
      }
    }

    /// <summary>
    /// Reader to the whole configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader RootXmlReader
    {
      get { return rootXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName RootXmlReaderProvider
    {
      get { return rootXmlReaderProvider; }
    }

    /// <summary>
    /// Reader on the value data configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader ValueDataXmlReader
    {
      get { return valueDataXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName ValueDataXmlReaderProvider
    {
      get { return valueDataXmlReaderProvider; }
    }

    /// <summary>
    /// Reader on the attribute data configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader AttributeDataXmlReader
    {
      get { return attributeDataXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName AttributeDataXmlReaderProvider
    {
      get { return attributeDataXmlReaderProvider; }
    }

    /// <summary>
    /// Reader on the command data configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader CommandDataXmlReader
    {
      get { return commandDataXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName CommandDataXmlReaderProvider
    {
      get { return commandDataXmlReaderProvider; }
    }

    /// <summary>
    /// Reader on the service data configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader ServiceDataXmlReader
    {
      get { return serviceDataXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName ServiceDataXmlReaderProvider
    {
      get { return serviceDataXmlReaderProvider; }
    }

    /// <summary>
    /// Reader on the state data configuration.
    /// </summary>
    public Tools.Xml.CustomNodeReader StateDataXmlReader
    {
      get { return stateDataXmlReader; }
    }
    public Tools.Xml.CustomNodeReader.StaticReaderProviderFromName StateDataXmlReaderProvider
    {
      get { return stateDataXmlReaderProvider; }
    }

    #region Root.
    private const string _RootXmlNodeName = "DataComponentBaseConfiguration";
    private const string _ValueDataXmlNodeName = "ValueData";
    private const string _ValueDataDefaultValueXmlAttributeName = "defaultValue";
    private const string _AttributeDataXmlNodeName = "AttributeData";
    private const string _AttributeDataValueAttributeXmlAttributeName = "valueAttribute";
    private const string _AttributeDataReadFromAttributeXmlAttributeName = "readFromAttribute";
    private const string _AttributeDataUpdateAttributeFromValueXmlAttributeName = "updateAttributeFromValue";
    private const string _AttributeDataUpdateValueFromAttributeXmlAttributeName = "updateValueFromAttribute";
    private const string _AttributeDataUpdateWithDefaultValueIfNoAttributeXmlAttributeName = "updateWithDefaultValueIfNoAttribute";
    private const string _CommandDataXmlNodeName = "CommandData";
    private const string _CommandDataValueCommandDataIdXmlAttributeName = "valueCommandDataId";
    private const string _CommandDataUpdateValueCommandDataXmlAttributeName = "updateValueCommandData";
    private const string _CommandDataDisableValueCommandDataIfNoAttributeXmlAttributeName = "disableValueCommandDataIfNoAttribute";
    private const string _ServiceDataXmlNodeName = "ServiceData";
    private const string _ServiceDataValueChangedServiceIdXmlAttributeName = "valueChangedServiceId";
    private const string _ServiceDataUseValueChangedServiceXmlAttributeName = "useValueChangedService";
    private const string _ServiceDataUseValueChangedServiceIfNoAttributeXmlAttributeName = "useValueChangedServiceIfNoAttribute";
    private const string _StateDataXmlNodeName = "StateData";
    private const string _StateDataEnabledXmlAttributeName = "enabled";
    private const string _StateDataActivatedXmlAttributeName = "activated";
    #endregion

    #region ValueData.
    public class ValueChangedEventArguments : EventArgs
    {
      /// <summary>
      /// The value of the component changed.
      /// </summary>
      private readonly DataType dataValue;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="value">The value of the component.</param>
      public ValueChangedEventArguments(DataType value)
      {
        dataValue = value;
      }

      public DataType DataValue
      {
        get
        {
          return dataValue;
        }
      }
    }
    #endregion
    #endregion
  }
}
