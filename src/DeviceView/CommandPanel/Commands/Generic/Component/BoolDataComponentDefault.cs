using System;
using System.Xml;
using ArchitectureLayer.Architecture;
using Tools;
using Tools.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
    /// <summary>
    /// BoolDataComponentDefault class.
    /// Class is the inheritancable data component for a controler getting its
    /// value from a bolean attribut.
    /// This class take care of basical data getting and data setting aspects.
    /// It's designed to respond to a basical need of have a simple type 
    /// provider controler via an attribut placed in the coordinator.
    /// </summary>
    public class BoolDataComponentDefault : ValueDataComponentBase<bool>
    {
        #region Constants

        #region Constants used to constitute the classname

        /// <summary>
        /// Function name label of the ConvertValueFromString method.
        /// </summary>
        protected const string _FunctionNameConvertValueFromString = "ConvertValueFromString";

        #endregion

        #region Constants use in configuration load subsystem

        /// <summary>
        /// BoolDataComponentDefault XML node name.
        /// </summary>
        private const string _RootXmlNodeName = "BoolDataComponentBaseConfiguration";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData XML node name.
        /// </summary>
        private const string _BehaviourDataXmlNodeName = "BehaviourData";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's AttributeData XML node name.
        /// </summary>
        private const string _BehaviourDataAttributeDataXmlNodeName = "AttributeData";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's AttributeData XML node's ReverseAttributeValue attribute name.
        /// </summary>
        private const string _BehaviourDataAttributeDataReverseAttributeValueXmlAttributeName = "reverseAttributeValue";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's AttributeData XML node's UpdateAttributeOnSet attribute name.
        /// </summary>
        private const string _BehaviourDataAttributeDataUpdateAttributeOnSetXmlAttributeName = "updateAttributeOnSet";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's AttributeData XML node's UpdateAttributeOnReset attribute name.
        /// </summary>
        private const string _BehaviourDataAttributeDataUpdateAttributeOnResetXmlAttributeName = "updateAttributeOnReset";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's ServiceData XML node name.
        /// </summary>
        private const string _BehaviourDataServiceDataXmlNodeName = "ServiceData";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's ServiceData XML node's UseValueChangedServiceOnSet attribute name.
        /// </summary>
        private const string _BehaviourDataServiceDataUseValueChangedServiceOnSetXmlAttributeName = "useValueChangedServiceOnSet";
        /// <summary>
        /// Label BoolDataComponentDefault BehaviourData's ServiceData XML node's UseValueChangedServiceOnReset attribute name.
        /// </summary>
        private const string _BehaviourDataServiceDataUseValueChangedServiceOnResetXmlAttributeName = "useValueChangedServiceOnReset";

        /// <summary>
        /// Function name label used during the load of the LoadBehaviourDataAttributeDataConfiguration method.
        /// </summary>
        private const string _FunctionNameLoadBehaviourDataAttributeDataConfiguration = "LoadBehaviourDataAttributeDataConfiguration";
        /// <summary>
        /// Function name label used during the load of the LoadBehaviourDataServiceDataConfiguration method.
        /// </summary>
        private const string _FunctionNameLoadBehaviourDataServiceDataConfiguration = "LoadBehaviourDataServiceDataConfiguration";
        #endregion

        #region Error messages

        /// <summary>
        /// Error message.
        /// Format:{0}-{1} : can not convert the value "{2}" to the type "{3}".
        ///  - {0} = class name ;
        ///  - {1} = function name ;
        ///  - {2} = value to convert ;
        ///  - {3} = name of the type to convert to..
        /// </summary>
        protected const string _ErrorMsgCanNotConvertValueToType = "{0}-{1} : can not convert the value \"{2}\" to the type \"{3}\".";

        #endregion

        #endregion

        #region BehaviourData attributs

        /// <summary>
        /// Indicate if the value must be or not in reverse mode in relation to 
        /// the value provide by the attribute.
        /// </summary>
        private bool reverseAttributeValue;

        /// <summary>
        /// Indicate if update of the attribute in case where the value is set to true is allowed.
        /// </summary>
        private bool updateAttributeOnSetAllowed = true;
        /// <summary>
        /// Indicate if update of the attribute in case where the value is set to false is allowed.
        /// </summary>
        private bool updateAttributeOnResetAllowed = true;

        /// <summary>
        /// Indicate if getting the value changed service in case where the value is set to true is allowed.
        /// </summary>
        private bool useValueChangedServiceOnSetAllowed = true;
        /// <summary>
        /// Indicate if getting the value changed service in case where the value is set to false is allowed.
        /// </summary>
        private bool useValueChangedServiceOnResetAllowed = true;

        #endregion

        #region Configuration load specific


        #region BehaviourData node load specific

        /// <summary>
        /// X/M/L custom node reader: BehaviourData node XML reader.
        /// </summary>
        private readonly CustomNodeReader behaviourDataXmlReader = new CustomNodeReader(_BehaviourDataXmlNodeName);
        /// <summary>
        /// X/M/L custom node reader: BehaviourData node XML reader provider.
        /// </summary>
        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataXmlReaderProvider;

        #endregion
        #region AttributeData node load specific

        /// <summary>
        /// X/M/L custom node reader: BehaviourData's AttributeData node XML reader.
        /// </summary>
        private readonly CustomNodeReader behaviourDataAttributeDataXmlReader = new CustomNodeReader(_BehaviourDataAttributeDataXmlNodeName);
        /// <summary>
        /// X/M/L custom node reader: BehaviourData's AttributeData node XML reader provider.
        /// </summary>
        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataAttributeDataXmlReaderProvider;

        #endregion
        #region ServiceData node load specific

        /// <summary>
        /// X/M/L custom node reader: BehaviourData's ServiceData node XML reader.
        /// </summary>
        private readonly CustomNodeReader behaviourDataServiceDataXmlReader = new CustomNodeReader(_BehaviourDataServiceDataXmlNodeName);
        /// <summary>
        /// X/M/L custom node reader: BehaviourData's ServiceData node XML reader provider.
        /// </summary>
        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataServiceDataXmlReaderProvider;

        #endregion

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// BoolDataComponentDefault constructor.
        /// </summary>
        /// <param name="kernel">Kernel object.</param>
        public BoolDataComponentDefault(IKernel kernel): base(kernel)
        {
            #region Configuration load specific

            #region BehaviourData node load specific settup

            behaviourDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(BehaviourDataXmlReader,
                _BehaviourDataXmlNodeName);

            #endregion
            #region AttributeData node load specific settup

            behaviourDataAttributeDataXmlReaderProvider =
                new CustomNodeReader.StaticReaderProviderFromName(
                    BehaviourDataAttributeDataXmlReader, _BehaviourDataAttributeDataXmlNodeName);

            behaviourDataAttributeDataXmlReader.RootRead += 
                new CustomNodeReader.RootReadEventHandler(LoadBehaviourDataAttributeDataConfiguration);

            #endregion
            #region ServiceData node load specific settup

            behaviourDataServiceDataXmlReaderProvider =
                new CustomNodeReader.StaticReaderProviderFromName(
                    BehaviourDataServiceDataXmlReader, _BehaviourDataServiceDataXmlNodeName);

            behaviourDataServiceDataXmlReader.RootRead +=
                new CustomNodeReader.RootReadEventHandler(LoadBehaviourDataServiceDataConfiguration);

            #endregion

            RootXmlReaderProvider.NodeName = _RootXmlNodeName;

            BehaviourDataXmlReader.RegisterChildReader(behaviourDataAttributeDataXmlReaderProvider);
            BehaviourDataXmlReader.RegisterChildReader(behaviourDataServiceDataXmlReaderProvider);

            RootXmlReader.RegisterChildReader(BehaviourDataXmlReaderProvider);

            #endregion
        }
        
        /// <summary>
        /// BoolDataComponentDefault dektructor.
        /// </summary>
        ~BoolDataComponentDefault()
        {
            behaviourDataAttributeDataXmlReader.RootRead -= 
                new CustomNodeReader.RootReadEventHandler(LoadBehaviourDataAttributeDataConfiguration);

            behaviourDataServiceDataXmlReader.RootRead -=
                new CustomNodeReader.RootReadEventHandler(LoadBehaviourDataServiceDataConfiguration);
        }


        #endregion

        #region get/set
        /// <summary>
        /// Get/Set indicate if the value must be or not in reverse mode in relation to 
        /// the value provide by the attribute.
        /// </summary>
        public bool ReverseAttributeValue
        {
            get
            {
                return reverseAttributeValue;
            }
            set
            {
                reverseAttributeValue = value;
            }
        }

        /// <summary>
        /// Get/Set indicate if update of the attribute in case where the value is set to true is allowed.
        /// </summary>
        public bool UpdateAttributeOnSetAllowed
        {
            get
            {
                return updateAttributeOnSetAllowed;
            }
            set
            {
                updateAttributeOnSetAllowed = value;
            }
        }

        /// <summary>
        /// Get/Set indicate if update of the attribute in case where the value is set to false is allowed.
        /// </summary>
        public bool UpdateAttributeOnResetAllowed
        {
            get
            {
                return updateAttributeOnResetAllowed;
            }
            set
            {
                updateAttributeOnResetAllowed = value;
            }
        }
        /// <summary>
        /// Get/Set indicate if getting the value changed service in case where the value is set to true is allowed.
        /// </summary>
        public bool UseValueChangedServiceOnSetAllowed
        {
            get
            {
                return useValueChangedServiceOnSetAllowed;
            }
            set
            {
                useValueChangedServiceOnSetAllowed = value;
            }
        }
        /// <summary>
        /// Get/Set indicate if getting the value changed service in case where the value is set to false is allowed.
        /// </summary>
        public bool UseValueChangedServiceOnResetAllowed
        {
            get
            {
                return useValueChangedServiceOnResetAllowed;
            }
            set
            {
                useValueChangedServiceOnResetAllowed = value;
            }
        }


        #endregion

        #region ValueDataComponentBase<bool> members

        /// <summary>
        /// Form ValueDataComponentBase class: Compare 2 value of of the template attribut's type (bool).
        /// Method determine if the 2 value are equals.
        /// </summary>
        /// <param name="value1">First value to compare.</param>
        /// <param name="value2">Second value to compare.</param>
        /// <returns>"TRUE" if the values are equals, else "FALSE".</returns>
        public override bool ValuesAreEquals(bool value1, bool value2)
        {
            return value1 == value2;
        }
        /// <summary>
        /// Form ValueDataComponentBase class: Convert a string representing the value into a type of the template attribut's type.
        /// </summary>
        /// <param name="valueString">String representing the value.</param>
        /// <returns>The value of the string cast to bool, "FALSE" if the string is NULL or an exeption hapen during cast.</returns>
        public override bool ConvertValueFromString(string valueString)
        {
            bool returnValue = false;
            if (string.IsNullOrEmpty(valueString) == false)
            {
                bool.TryParse(valueString, out returnValue);
            }
            return returnValue;
        }
        /// <summary>
        /// Update the attribute in fonction of the value changed event.
        /// </summary>
        /// <param name="sender">Object which raise the event.</param>
        /// <param name="newValue">New value of the controler.</param>
        protected override void UpdateAttributeFromValue(object sender, bool newValue)
        {
            if (
                (UpdateAttributeOnSetAllowed==true && newValue == true)||
                (UpdateAttributeOnResetAllowed == true && newValue == false))
            {
                base.UpdateAttributeFromValue(sender, newValue);
            }
        }


        /// <summary>
        /// Convert an attribut value given to a value of the template attribut's type 
        /// (bool).
        /// </summary>
        /// <param name="attributeValue">Attribut value given through to this method.</param>
        /// <returns>Value of the attribut cast to bool</returns>
        protected override bool ConvertValueFromAttributeValue(object attributeValue)
        {
            bool tmpValue=base.ConvertValueFromAttributeValue(attributeValue);

            if (reverseAttributeValue == true)
            {
                tmpValue = ! tmpValue;
            }

            return tmpValue;
        }
        /// <summary>
        /// Convert a value pass through parameter (with templated type) of
        /// the method to a more compatible type for the attribute to store this value.
        /// </summary>
        /// <param name="value">value with converted type.</param>
        /// <returns>Converted value to be stored by the attribute.</returns>
        protected override object ConvertValueToAttributeValue(bool value)
        {
            if (reverseAttributeValue == true)
            {
                value = !value;
            }

            return base.ConvertValueToAttributeValue(value);
        }

        /// <summary>
        /// Lauch the value changed service if this last was allowed to.
        /// </summary>
        protected override void LaunchValueChangedService()
        {
            bool value = GetValue();

            if (
                (UseValueChangedServiceOnSetAllowed == true && value == true) ||
                (UseValueChangedServiceOnResetAllowed == true && value == false))
            {
                base.LaunchValueChangedService();
            }
        }

        #endregion

        #region load configuration methods

        #region Virtual methods

        #region BehaviourData nodes load specific

        #region AttributeData node load specific

        /// <summary>
        /// Load the XML element "AttributeData" defining the specific BoolDataComponentDefault
        /// behaviour handling in relation to the coordinator attribut handling. 
        /// </summary>
        /// <param name="configurationReader">X/M/L reader object used to access the part 
        /// of the configuration data readed from the X/M/L document and associate to
        /// the node under consideration.</param>
        public virtual void LoadBehaviourDataAttributeDataConfiguration(XmlReader configurationReader)
        {
            // ReverseAttributeValue attribut handling.
            string Value = configurationReader[_BehaviourDataAttributeDataReverseAttributeValueXmlAttributeName];

            bool parsedValue;

            if (String.IsNullOrEmpty(Value) == false &&
                bool.TryParse(Value, out parsedValue) == true)
            {
                ReverseAttributeValue = parsedValue;
            }

            // UpdateAttributeOnSet attribut handling.
            Value = configurationReader[_BehaviourDataAttributeDataUpdateAttributeOnSetXmlAttributeName];

            if (string.IsNullOrEmpty(Value) == false &&
                bool.TryParse(Value,out parsedValue)==true)
            {
                UpdateAttributeOnSetAllowed = parsedValue;
            }

            // UpdateAttributeOnReset attribut handling.
            Value = configurationReader[_BehaviourDataAttributeDataUpdateAttributeOnResetXmlAttributeName];

            if (string.IsNullOrEmpty(Value) == false &&
                bool.TryParse(Value, out parsedValue) == true)
            {
                UpdateAttributeOnResetAllowed = parsedValue;
            }
        }

        #endregion
        #region ServiceData node load specific

        /// <summary>
        /// Load the XML element "ServiceData" defining the specific BoolDataComponentDefault
        /// behaviour handling in relation to the service getting handling. 
        /// </summary>
        /// <param name="configurationReader">X/M/L reader object used to access the part 
        /// of the configuration data readed from the X/M/L document and associate to
        /// the node under consideration.</param>
        public virtual void LoadBehaviourDataServiceDataConfiguration(XmlReader configurationReader)
        {
            // UseValueChangedServiceOnSet attribut handling.
            string Value = configurationReader[_BehaviourDataServiceDataUseValueChangedServiceOnSetXmlAttributeName];

            bool parsedValue;

            if (string.IsNullOrEmpty(Value) == false &&
                bool.TryParse(Value, out parsedValue) == true)
            {
                UseValueChangedServiceOnSetAllowed = parsedValue;
            }

            // UseValueChangedServiceOnReset attribut handling.
            Value = configurationReader[_BehaviourDataServiceDataUseValueChangedServiceOnResetXmlAttributeName];

            if (string.IsNullOrEmpty(Value) == false &&
                bool.TryParse(Value, out parsedValue) == true)
            {
                UseValueChangedServiceOnResetAllowed = parsedValue;
            }
        }

        #endregion

        #endregion

        #endregion

        #region Getting methods providing "inside provider for outside information getting system".

        #region BehaviourData node load related

        /// <summary>
        /// Give the the x/m/l BehaviourData node custom node reader.
        /// </summary>
        public CustomNodeReader BehaviourDataXmlReader
        {
            get
            {
                return behaviourDataXmlReader;
            }
        }

        /// <summary>
        /// Give the the x/m/l BehaviourData node custom node reader provider.
        /// </summary>
        public CustomNodeReader.StaticReaderProviderFromName BehaviourDataXmlReaderProvider
        {
            get
            {
                return behaviourDataXmlReaderProvider;
            }
        }

        #endregion
        #region AttributeData node load related


        /// <summary>
        /// Give the the x/m/l BehaviourDataAttributeData node custom node reader.
        /// </summary>
        public CustomNodeReader BehaviourDataAttributeDataXmlReader
        {
            get
            {
                return behaviourDataAttributeDataXmlReader;
            }
        }

        /// <summary>
        /// Give the the x/m/l BehaviourDataAttributeData node custom node reader provider.
        /// </summary>
        public CustomNodeReader.StaticReaderProviderFromName BehaviourDataAttributeDataXmlReaderProvider
        {
            get
            {
                return behaviourDataAttributeDataXmlReaderProvider;
            }
        }
        #endregion
        #region ServiceData node load related

        /// <summary>
        /// Give the the x/m/l BehaviourDataServiceData node custom node reader.
        /// </summary>
        public CustomNodeReader BehaviourDataServiceDataXmlReader
        {
            get
            {
                return behaviourDataServiceDataXmlReader;
            }
        }

        /// <summary>
        /// Give the the x/m/l BehaviourDataServiceData node custom node reader provider.
        /// </summary>
        public CustomNodeReader.StaticReaderProviderFromName BehaviourDataServiceDataXmlReaderProvider
        {
            get
            {
                return behaviourDataServiceDataXmlReaderProvider;
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
