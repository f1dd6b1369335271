namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Ranges;
    using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

    /// <summary>Represents an enumeration data type.
    /// As a specificity enumeration type have no range, but an internal type (numeric or string).</summary>
    /// <typeparam name="BaseType">The enumeration type.</typeparam>
    public abstract partial class EnumType<BaseType> : AbstractEnumType
    {
        #region Member Datas

        /// <summary>The list of items to which the instance is based on.</summary>
        private readonly Dictionary<string, EnumItem> items;

        /// <summary>Set of internal attributes except for enum items (e.g. labels).</summary>
        private readonly Dictionary<string, IAttribute> internalAttributes;

        /// <summary>Range of the enumeration. Computed from datatype.</summary>
        private string range;

        /// <summary>Is true once initialization has occured.</summary>
        protected bool isInitialized;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="EnumType{BaseType}"/> class.</summary>
        /// <param name="myId">Id for this type.									</param>
        /// <param name="internalDataType">Internal datatype of the Enum e.g. : UInt32...	</param>
        public EnumType(string myId, DataType internalDataType)
            : base(myId)
        {
            this.items = new Dictionary<string, EnumItem>();
            this.internalAttributes = new Dictionary<string, IAttribute>();
            this.isInitialized = false;
            this.internalType = internalDataType;
        }

        /// <summary>Instantiate the specific Enum Type created from an EnumType.</summary>
        /// <param name="attributeId">The attribute Identifier.</param>
        /// <param name="asConstant">True to know set the attribute as constant; else false.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>The instanciate attribute.</returns>
        protected abstract Attribute InstantiateSpecificEnum(string attributeId, bool asConstant, string initialValue);

        /// <summary>
        /// Sent when the displayed value of the enum type changed
        /// </summary>
        /// <param name="code">The code of enum type.</param>
        public delegate void OnDisplayedValueChanged(string code);

        /// <summary>
        /// Event called when label value changed
        /// </summary>
        public event OnDisplayedValueChanged DisplayedValueChanged;

        #region DataType methods

        /// <summary>Gets the range of the type.</summary>
        /// <returns>The range of the type as a string.</returns>
        public override string GetRange()
        {
            lock (this)
            {
                return this.range;
            }
        }

        /// <summary>Adds an item to the list of items.</summary>
        /// <param name="itemCode">item code.</param>
        /// <param name="itemValue">item value, with the right type.</param>
        /// <param name="itemLabel">item label, displayed on the screen.</param>
        protected void AddItem(string itemCode, IAttribute itemValue, string itemLabel)
        {
            // Builds label internal attribute
            string internalLabelAttributeId = itemCode + "_Label";
            StringAttribute internalLabelAttribute = (StringAttribute)StringTypeFactory._StringType.InstantiateAttribute(
                                      internalLabelAttributeId, false, itemLabel);
            internalLabelAttribute.RangeCheckRequired = false;
            this.internalAttributes.Add(internalLabelAttributeId, internalLabelAttribute);

            // Registers the internal value attribute.
            this.internalAttributes.Add(itemCode, itemValue);

            // Adds the item
            EnumItem item = new EnumItem(internalLabelAttribute, itemValue);
            this.items.Add(itemCode, item);

            // Subscribes to label attribute change.
            internalLabelAttribute.ValueChanged += new IAttributeValueChangedHandler(this.displayedLabel_ValueChanged);
        }

        /// <summary>Occurs when the displayed label attribute has changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void displayedLabel_ValueChanged(object sender, IAttribute attribute)
        {
            // Searches in the internalattributes for the one associated with the attribute passed.
            foreach (KeyValuePair<string, IAttribute> kvp in this.internalAttributes)
            {
                if (kvp.Value == attribute)
                {
                    if (this.DisplayedValueChanged != null)
                    {
                        const int charsToRemove = 6;
                        string itemId = kvp.Key;
                        string itemCode = itemId.Remove(itemId.Length - charsToRemove, charsToRemove);
                        this.DisplayedValueChanged(itemCode);
                    }

                    break;
                }
            }
        }

        /// <summary>Gets an enum value of the type from its code.</summary>
        /// <param name="code">The code of the enum value.</param>
        /// <returns>The enum value.</returns>
        public IAttribute GetValueByCode(string code)
        {
            IAttribute result = null;

            if (!string.IsNullOrEmpty(code) 
                && this.items.ContainsKey(code))
            {
                result = this.items[code].GetValue();
            }

            return result;
        }

        /// <summary>Gets the displayed value of the data type from its code.</summary>
        /// <param name="code">Code.</param>
        /// <returns>Displayed value.</returns>
        public string GetDisplayedValue(string code)
        {
            string result = null;
            if (this.items.ContainsKey(code))
            {
                result = this.items[code].GetLabel();
            }

            return result;
        }

        /// <summary>Gets the list of displayed values.</summary>
        /// <returns>List of displayed values.</returns>
        public IEnumerable<string> GetDisplayedValues()
        {
            List<string> result = new List<string>();
            foreach (EnumItem item in this.items.Values)
            {
                result.Add(item.GetLabel());
            }

            return result;
        }

        /// <summary>Gets the code of the enum value for which the displayed value is displayedValue.</summary>
        /// <param name="displayedValue">Displayed value of the enum for which we want to get the code.</param>
        /// <returns>Code of the corresponding enum value or null if none was found.</returns>
        public string GetCodeFromDisplayedValue(string displayedValue)
        {
            string code = null;

            foreach (KeyValuePair<string, EnumItem> kvp in this.items)
            {
                if (kvp.Value.GetLabel() == displayedValue)
                {
                    code = kvp.Key;
                    break;
                }
            }

            return code;
        }

        /// <summary>Gets the code of the enum value from an object that can be parsed
        /// as the EnumType's BaseType.</summary>
        /// <param name="possibleValue">The Enum value in its string, UInt32 or int16 form.</param>
        /// <returns>The associated enum value name as defined in xml file or null if the value has not been recognized.</returns>
        public override string GetCodeFromPossibleValue(object possibleValue)
        {
            string code = null;
            if (possibleValue is BaseType)
            {
                code = this.GetCodeFromPossibleValue(Convert.ToString(possibleValue, System.Globalization.CultureInfo.InvariantCulture));
            }

            return code;
        }

        /// <summary>Gets the code of the enum value from a string that represents the string or numeric
        /// value of the enum.</summary>
        /// <param name="possibleValue">The Enum value in its string, UInt32 or int16 form.</param>
        /// <returns>The associated enum value name as defined in xml file or null if the value has not been recognized.</returns>
        public string GetCodeFromPossibleValue(string possibleValue)
        {
            string code = null;
            foreach (KeyValuePair<string, EnumItem> kvp in this.items)
            {
                if (kvp.Value.GetValue().AsString() == possibleValue)
                {
                    code = kvp.Key;
                    break;
                }
            }

            return code;
        }

        /// <summary>Gets the code of the enum value from a numeric value in hexadecimal form.</summary>
        /// <param name="possibleHexValue">The Enum value in its string, UInt32 or int16 form.</param>
        /// <returns>The associated enum value name as defined in xml file or null if the value has not been recognized.</returns>
        public string GetCodeFromPossibleHexValue(string possibleHexValue)
        {
            string code = null;

            foreach (KeyValuePair<string, EnumItem> kvp in this.items)
            {
                if (kvp.Value.GetValue().AsHexString() == possibleHexValue)
                {
                    code = kvp.Key;
                    break;
                }
            }

            return code;
        }

        /// <summary>Instantiates an attribute from the type.</summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="asConstant">True to know set the attribute as constant; else false.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>The instanciate attribute.</returns>
        public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
        {
            Attribute result = null;

            // The underlying type isn't instantiated unless initial value has been recognized.
            if (this.items.ContainsKey(initialValue))
            {
                result = this.InstantiateSpecificEnum(attributeId, asConstant, initialValue);
            }

            return result;
        }

        /// <summary>Determines whether this type can parse the value.</summary>
        /// <param name="value">The value to test whether it can be parsed.</param>
        /// <returns>True if the type can parse it; else false.</returns>
        public override bool CanParse(string value)
        {
            return this.items.ContainsKey(value);
        }

        /// <summary>Gets object built from the string value.</summary>
        /// <param name="valueToParse">The value to parse.</param>
        /// <returns>Object obtained from the parsing.</returns>
        public override object ParseStringValue(string valueToParse)
        {
            return valueToParse;
        }

        /// <summary>Initializes the instance using its xml descriptor.</summary>
        /// <param name="dataTypeElement">The xml descriptor.</param>
        public override void Initialize(XmlElement dataTypeElement)
        {
            // Gets default value.
            string defaultValue = dataTypeElement.GetAttribute("defaultValue");

            string range = "+{";
            bool isFirstEntry = true;

            // First pass for initialization of 'descriptive items'.
            foreach (XmlNode entryNode in dataTypeElement.ChildNodes)
            {
                if (entryNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                string entryCode = entryNode.Attributes["id"].Value;
                string entryValuestring = entryNode.Attributes["value"].Value;
                string entryLabel = null;

                // Not mandatory
                XmlAttribute labelAttribute = entryNode.Attributes["label"];
                if (labelAttribute != null)
                {
                    entryLabel = labelAttribute.Value;
                }

                IAttribute entryValue = this.internalType.InstantiateAttribute(entryCode, false, entryValuestring);

                if (string.IsNullOrEmpty(entryLabel))
                {
                    this.AddItem(entryCode, entryValue, entryCode);
                }
                else
                {
                    this.AddItem(entryCode, entryValue, entryLabel);
                }

                // Range computing
                if (!isFirstEntry)
                {
                    range += "§";
                }
                else
                {
                    isFirstEntry = false;
                }

                range += entryCode;
            }

            range += "}";
            this.range = range;

            // Optional default value
            if (string.IsNullOrEmpty(defaultValue))
            {
                defaultValue = dataTypeElement.SelectSingleNode("*").Attributes["id"].Value;
            }

            this.SetDefaultValue(defaultValue);
            this.isInitialized = true;
        }

        /// <summary>Returns an inner attribute from its identifier. These internal attributes
        /// are backed up by the entry in the items list.</summary>
        /// <param name="attributeId">Identifier of the inner attribute.</param>
        /// <returns>
        /// The inner attribute or null if the inner attribute against the given id doesn't exist.
        /// </returns>
        public override IAttribute GetInnerAttribute(string attributeId)
        {
            IAttribute result;
            this.internalAttributes.TryGetValue(attributeId, out result);
            return result;
        }
        #endregion

    }
}
