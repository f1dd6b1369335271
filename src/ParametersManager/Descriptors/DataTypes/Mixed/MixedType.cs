namespace ParametersManager.Descriptors.DataTypes.Mixed
{
    using System;
    using System.Xml;
    using ParametersManager.Valorizations.Attributes;

    /// <summary>Represents a mixed type.</summary>
    /// <typeparam name="BaseType">Base type of the mixed type.</typeparam>
    public abstract class MixedType<BaseType> : AbstractMixedType where BaseType : IComparable
    {
        #region Member Datas

        /// <summary>The internal enumeration data type.</summary>
        private readonly Enums.EnumType<BaseType> enumDataType;

        /// <summary>The internal numeric data type.</summary>
        private readonly DataType numericDataType;

        /// <summary>The range of the mixed type. This range is the union of the inner range of the numeric type
        /// and of the range of the enumerated type.</summary>
        private string range;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="MixedType{BaseType}"/> class.</summary>
        /// <param name="myId">The code identify of the type.</param>
        /// <param name="internalNumericDataType">Numeric data type the mixed type is based on.</param>
        /// <param name="internalEnumDataType">Enumeration type the mixed type is based on.</param>
        protected MixedType(string myId, DataType internalNumericDataType, Enums.EnumType<BaseType> internalEnumDataType)
            : base(myId)
        {
            this.numericDataType = internalNumericDataType;
            this.enumDataType = internalEnumDataType;
            this.enumDataType.DisplayedValueChanged += this.enumDataType_DisplayedValueChanged;
        }

        /// <summary>Delegate for the event OnDisplayedValueChanged.</summary>
        /// <param name="code">Code of the enum item with the displayed value changed. </param>
        public delegate void OnDisplayedValueChanged(string code);

        /// <summary>Event called when the displayed value of enum type has changed.</summary>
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

        /// <summary>Called when the displayed value of enum type has changed.</summary>
        /// <param name="code">Code of the enum item which the displayed value has changed.</param>
        private void enumDataType_DisplayedValueChanged(string code)
        {
            if (this.DisplayedValueChanged != null)
            {
                this.DisplayedValueChanged(code);
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets the numeric internal type declared in the PDB file.</summary>
        /// <value>the numeric internal type declared in the PDB file.</value>
        public DataType NumericDataType
        {
            get
            {
                return this.numericDataType;
            }
        }

        /// <summary>Gets the enum internal type declared in the PDB file.</summary>
        /// <value>the enum internal type declared in the PDB file.</value>
        public Enums.EnumType<BaseType> EnumDataType
        {
            get
            {
                return this.enumDataType;
            }
        }

        #endregion

        #region DataType methods

        /// <summary>Initializes the data type from an xml element.</summary>
        /// <param name="dataTypeElement">Element of descriptor file from which we want to extract the
        /// respective data type.</param>
        public override void Initialize(XmlElement dataTypeElement)
        {
            this.enumDataType.Initialize(dataTypeElement);

            string allPossibleValues = numericDataType.GetRange();
            allPossibleValues += enumDataType.GetRange();

            // Aggregates in order to generate corresponding range
            this.range = allPossibleValues;

            // Default value...
            string defaultValue = dataTypeElement.GetAttribute("defaultValue");
            if (string.IsNullOrEmpty(defaultValue))
            {
                defaultValue = dataTypeElement.SelectSingleNode("*").Attributes["id"].Value;
            }

            this.SetDefaultValue(defaultValue);
        }

        /// <summary>Determines whether this type can parse the object.</summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>True if the type can parse it; else false.</returns>
        public override bool CanParse(string value)
        {
            // Tries to parse from enum 
            bool ok = this.enumDataType.CanParse(value);

            // If fails tries to parse from numeric
            if (!ok)
            {
                ok = this.numericDataType.CanParse(value);
            }

            return ok;
        }

        /// <summary>Gets object built from string value.</summary>
        /// <param name="valueToParse">The value to parse.</param>
        /// <returns>Object obtained from the parsing.</returns>
        public override object ParseStringValue(string valueToParse)
        {
            object result = null;

            // Tries to parse from enum 
            if (this.enumDataType.CanParse(valueToParse))
            {
                result = valueToParse;
            }
            else
            {
                // If fails tries to parse from numeric
                if (this.numericDataType.CanParse(valueToParse))
                {
                    result = this.numericDataType.InstantiateAttribute("temp", true, valueToParse).AsObject();
                }
            }

            return result;
        }

        #endregion

        #region IDataTypeChildrenAccess methods

        /// <summary>Returns an inner attribute from its identifier.These internal attributes
        /// are backed up by the enumDataType.GetInnerAttribute method.</summary>
        /// <param name="attributeId">Identifier of the inner attribute.</param>
        /// <returns>
        /// The inner attribute or null if the inner attribute against the given id doesn't exist.
        /// </returns>
        public override IAttribute GetInnerAttribute(string attributeId)
        {
            return this.enumDataType.GetInnerAttribute(attributeId);
        }

        #endregion

        #region IEnumDerivedType

        /// <summary>Returns the internal type of the enumerated type.</summary>
        /// <returns>the internal type of the enumerated type.</returns>
        public override IDataType GetInternalType()
        {
            return this.numericDataType;
        }

        #endregion
    }
}
