/*
 * Represents a register as three linked views kept in step. An inner attribute, built by
 * attributeFactory, holds the whole value; each named bit is a BooleanAttribute at a register
 * position; each field is an attribute assembled from an ordered list of bit ids. Value-changed
 * handlers carry edits between the views: an inner change rewrites the bits, a bit change rebuilds
 * the inner value and the fields, and a field change rewrites its bits, which then rebuild the
 * inner value. Three updating flags stop each propagation from echoing back into the view that
 * started it. Reads, writes, commit and cancel all go through the inner attribute, and subclasses
 * supply the BitArray conversions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>
    /// BaseType must match the RegisterDataTypeTemplate of the data type passed in; otherwise no
    /// bits or fields are created.
    /// </summary>
    public abstract class RegisterTemplateAttribute<BaseType> : RegisterBaseAttribute
    {
        #region Construction

        /// <summary>
        /// Constructor sets BITs and FIELDs attributes from the IDataType provided
        /// </summary>
        protected RegisterTemplateAttribute(IDataType type, string myId, bool asConstant, string initialValue, DataType attributeFactory)
            : base(type, myId, asConstant, initialValue)
        {
            bitsByIdDico = new Dictionary<string, BitAttribute>();
            fieldsByIdDico = new Dictionary<string, FieldAttribute>();

            // Set Bits
            RegisterDataTypeTemplate<BaseType> regType = type as RegisterDataTypeTemplate<BaseType>;
            // When the type is not a register template of the same BaseType, the attribute only
            // wraps the inner value.
            if (regType != null)
            {
                // Instantiate bits
                foreach (Bit bit in regType.BitsList)
                {
                    // New BitAttribute
                    BitAttribute newBitAttribute = new BitAttribute();
                    // Each bit starts false with the boolean type's range; a duplicate bit id
                    // makes Dictionary.Add throw and aborts construction.
                    newBitAttribute._id = bit._id;
                    newBitAttribute._registerPosition = bit._registerPosition;
                    // New BooleanAttribute
                    Attribute newBoolAttribute = BooleanTypeFactory._BooleanType.InstantiateAttribute(newBitAttribute._id, false, "false");
                    newBoolAttribute.UpdateRange(BooleanTypeFactory._BooleanType.GetRange());
                    newBitAttribute._boolAttribute = (BooleanAttribute)newBoolAttribute;

                    // Add the new BitAttribute to the collection
                    BitsByIdDico.Add(newBitAttribute._id, newBitAttribute);
                    // Register handler
                    newBoolAttribute.ValueChanged += new IAttributeValueChangedHandler(booleanAttribute_ValueChanged);
                }

                // Instantiate fields
                foreach (Field field in regType.FieldsList)
                {
                    FieldAttribute newFieldAttribute = new FieldAttribute();
                    // The bit id list is copied in order; index 0 is the field's least significant
                    // bit in the field/bit conversions below.
                    newFieldAttribute._bitsIdList = new List<string>();
                    newFieldAttribute._id = field._id;

                    // Each field attribute starts at "0" and takes the factory's range.
                    Attribute newAttribute = attributeFactory.InstantiateAttribute(newFieldAttribute._id, false, "0");
                    newAttribute.UpdateRange(attributeFactory.GetRange());
                    newFieldAttribute._value = newAttribute;


                    // Instantiate bits list
                    foreach (string bitId in field._bitsIdList)
                    {
                        newFieldAttribute._bitsIdList.Add(bitId);
                    }

                    // Add the new FieldAttribute to the collection
                    FieldsByIdDico.Add(newFieldAttribute._id, newFieldAttribute);
                    // Register handler
                    newFieldAttribute._value.ValueChanged += new IAttributeValueChangedHandler(fieldAttribute_ValueChanged);
                }

            }

            // Instantiate the internal Attribute value
            string internalValue = "0";
            // An empty initial value becomes "0"; initialValue must not be null, since Equals is
            // called on it.
            if (!initialValue.Equals(String.Empty))
            {
                internalValue = initialValue;
            }
            InternalValue = attributeFactory.InstantiateAttribute(myId, false, internalValue);
            ((Attribute)InternalValue).UpdateRange(attributeFactory.GetRange());

            // Update bits from initial value
            IsInternalValueUpdating = true;
            // Bits are synced before the inner-value handler is attached. Setting
            // IsInternalValueUpdating keeps the bit handlers from rewriting the inner value from a
            // partly updated bit set while it is being read; fields are still refreshed.
            UpdateBitsValuesFromInternalValue();
            IsInternalValueUpdating = false;

            // Register handler
            InternalValue.ValueChanged += new IAttributeValueChangedHandler(internalValue_ValueChanged);

            // To indicate that the enclosing Parameter of this attribbute has been modified
            IParameter currentParameter = Parent as IParameter;
            // Marks the nearest enclosing parameter, found by climbing Parent, as modified from
            // default.
            IElement currentParent = Parent;
            while (currentParameter == null && currentParent != null)
            {
                currentParameter = currentParent as IParameter;

                currentParent = currentParent.Parent;
            }
            if (currentParameter != null)
            {
                currentParameter.IsModifiedFromDefault = true;
            }

        }

        /// <summary>
        /// Both this attribute and the inner one are initialized with the same descriptor.
        /// </summary>
        public override void Initialize(IAttributeDescriptor myDescriptor)
        {
            base.Initialize(myDescriptor);
            InternalValue.Initialize(myDescriptor);
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Bits are rewritten from the inner value unless the bits caused this change. Listeners
        /// are notified with the persistence choice stored by the call that caused the change. Only
        /// afterwards is that choice reset to IsDirectMode, so the next change starts from the
        /// default.
        /// </summary>
        private void internalValue_ValueChanged(object sender, IAttribute attribute)
        {
            IsInternalValueUpdating = true;

            // Update BitsValues
            if (!IsBitsUpdating)
            {
                UpdateBitsValuesFromInternalValue();
            }

            NotifyValueChanged(sender, isApplyToPersistedValue);
            isApplyToPersistedValue = IsDirectMode;

            IsInternalValueUpdating = false;
        }

        /// <summary>
        /// Trace for a user setting one bit: IsBitsUpdating is set and the inner value is rebuilt
        /// from all bits. If that changes the inner value, internalValue_ValueChanged sees the
        /// flag, skips rewriting bits and only notifies. Fields are then recomputed, and
        /// fieldAttribute_ValueChanged sees the same flag and stops. When the bit change came from
        /// the inner value or a field, the matching flag skips the step that would loop back.
        /// </summary>
        private void booleanAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            IsBitsUpdating = true;

            // Update internal value
            if (!IsInternalValueUpdating)
            {
                UpdateInternalValueFromBitsValues();
            }

            // Update Fields values
            if (!IsFieldsUpdating)
            {
                UpdateFieldsValuesFromBitsValues();
            }

            // The bit's LinkedParameterPath is passed on to the inner value when it supports
            // IExtendedAttribute.
            BooleanAttribute boolAttribute = attribute as BooleanAttribute;
            if (boolAttribute != null)
            {
                IExtendedAttribute extInternalValue = InternalValue as IExtendedAttribute;
                if (extInternalValue != null)
                {
                    extInternalValue.AddLinkedParameters(boolAttribute.LinkedParameterPath);
                }
            }

            IsBitsUpdating = false;
        }

        /// <summary>
        /// A field change rewrites its listed bits unless the bits caused it. Each rewritten bit
        /// then runs booleanAttribute_ValueChanged with IsFieldsUpdating set, so the inner value is
        /// rebuilt once per changed bit and fields are not recomputed.
        /// </summary>
        private void fieldAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            IsFieldsUpdating = true;

            // Update Bits values
            if (!IsBitsUpdating)
            {
                UpdateBitsValuesFromFieldsValues();
            }

            IsFieldsUpdating = false;
        }

        /// <summary>
        /// Updates the boolean attributes as the internal value bits.
        /// </summary>
        protected void UpdateBitsValuesFromInternalValue()
        {
            // BitArray numbers bits from the least significant bit of the first byte, so bytes
            // {0x05, 0x00} set positions 0 and 2. For each position, the first bit attribute
            // registered there is changed only if its value differs; positions without a bit
            // attribute are skipped.
            BitArray bitArray = new BitArray(GetInternalValueInByteArray());

            // Foreach bit in internal value
            for (int bitIndex = 0; bitIndex < bitArray.Count; bitIndex++)
            {
                // Foreach bit attribute
                foreach (KeyValuePair<string, BitAttribute> bit in BitsByIdDico)
                {
                    BitAttribute attribute = bit.Value;
                    // Verify if bit has the same register position
                    if (attribute._registerPosition == bitIndex)
                    {
                        // Verify if boolean value is different
                        if (bitArray[bitIndex] != attribute._boolAttribute.Value)
                        {
                            // Update bool attribute
                            attribute._boolAttribute.Parent = this;
                            // Parent is set before the change so the bit's parent chain reaches
                            // this register; the change uses the stored persistence choice.
                            attribute._boolAttribute.ChangeFrom(this, bitArray[bitIndex], isApplyToPersistedValue);
                        }
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Updates the internal value as the boolean attributes
        /// </summary>
        protected void UpdateInternalValueFromBitsValues()
        {
            // Sized from the inner value's byte length, e.g. 2 bytes give positions 0..15; every
            // bit's register position must fit, or the indexer throws. Positions no bit attribute
            // covers are written as false, so the rebuilt value contains only mapped bits.
            BitArray bitArray = new BitArray(Value.AsBytes().Length * 8);

            // Foreach bit
            foreach (KeyValuePair<string, BitAttribute> bitPair in BitsByIdDico)
            {
                bitPair.Value._boolAttribute.Parent = this;
                BitAttribute bit = bitPair.Value;
                int position = bit._registerPosition;
                bool val = bit._boolAttribute.Value;
                bitArray[position] = val;

            }

            // Update Internal Value
            InternalValue.ChangeFrom(this, ConvertBitArrayToBaseTypeValue(bitArray));
        }

        /// <summary>
        /// Update Fields Values from bits values
        /// </summary>
        protected void UpdateFieldsValuesFromBitsValues()
        {
            // Each field is rebuilt from its bits in list order. Example: list [b4, b5] with b4
            // true and b5 false gives bit array {1, 0}, which converts to 1. Every listed id must
            // exist in BitsByIdDico, or the lookup throws.
            foreach (KeyValuePair<string, FieldAttribute> fieldPair in FieldsByIdDico)
            {
                FieldAttribute field = fieldPair.Value;
                // Create a bit array to modulate field bits
                BitArray bitArray = new BitArray(field._bitsIdList.Count);

                // Foreach bit in the bit list
                for (int i = 0; i < bitArray.Count; i++)
                {
                    string bitId = field._bitsIdList[i];
                    BitsByIdDico[bitId]._boolAttribute.Parent = this;
                    bitArray[i] = BitsByIdDico[bitId]._boolAttribute.Value;
                }

                // Update Field value
                object val = ConvertBitArrayToBaseTypeValue(bitArray);
                // The converted value is handed to the field as its ToString text.
                field._value.ChangeFromString(this, val.ToString());

            }
        }

        /// <summary>
        /// Update Bits values from Fields values
        /// </summary>
        protected void UpdateBitsValuesFromFieldsValues()
        { 
            // Foreach field
            foreach (KeyValuePair<string, FieldAttribute> fieldPair in FieldsByIdDico)
            {
                // Bit i of the field value goes to the i-th listed bit. The loop stops at the
                // shorter of the id list and the value's bit count, so extra listed bits keep
                // their values.
                FieldAttribute field = fieldPair.Value;
                // Create a bit array to modulate field value
                BitArray bitArray = new BitArray(GetFiedlValueInByteArray(field));

                // Foreach bit in the bit list
                int bitCount = field._bitsIdList.Count;
                for (int bitIndex = 0; bitIndex < bitCount && bitIndex < bitArray.Count; bitIndex++)
                {
                    string bitId = field._bitsIdList[bitIndex];
                    BitsByIdDico[bitId]._boolAttribute.Parent = this;
                    BitsByIdDico[bitId]._boolAttribute.ChangeFrom(this, bitArray[bitIndex]);
                }
            }
        }

        /// <summary>
        /// Convert the BitArray value to the BaseType value
        /// </summary>
        /// <param name="bitArray"></param>
        /// <returns></returns>
        protected abstract object ConvertBitArrayToBaseTypeValue(BitArray bitArray);

        /// <summary>
        /// Get the concerned field value in byte array
        /// </summary>
        /// <returns>the fiels value in byte array</returns>
        protected abstract byte[] GetFiedlValueInByteArray(FieldAttribute field);

        /// <summary>
        /// Get the internal value in byte array
        /// </summary>
        /// <returns>the internal value in byte array</returns>
        protected abstract byte[] GetInternalValueInByteArray();

        #endregion

        #region Properties

        /// <summary>
        /// The setter writes the inner attribute directly with a null sender, bypassing From and
        /// leaving the stored persistence choice as it was.
        /// </summary>
        public override IAttribute Value
        {
            get
            {
                return InternalValue;
            }
            set
            {
                InternalValue.ChangeFrom(null, value);
            }
        }

        /// <summary>
        /// The Attribute representing the register hex value
        /// </summary>
        protected IAttribute InternalValue
        {
            get
            {
                return internalValue;
            }
            set
            {
                internalValue = value;
            }
        }

        /// <summary>
        /// the Bits by id dictionary
        /// </summary>
        private Dictionary<string, BitAttribute> BitsByIdDico
        {
            get
            {
                return bitsByIdDico;
            }
            set
            {
                bitsByIdDico = value;
            }
        }

        /// <summary>
        /// the Fields by id dictionary
        /// </summary>
        private Dictionary<string, FieldAttribute> FieldsByIdDico
        {
            get
            {
                return fieldsByIdDico;
            }
            set
            {
                fieldsByIdDico = value;
            }
        }

        /// <summary>
        /// Is Bits attributes updating
        /// </summary>
        private bool IsBitsUpdating
        {
            get
            {
                return isBitsUpdating;
            }
            set
            {
                isBitsUpdating = value;
            }
        }

        /// <summary>
        /// Is Internal value updating
        /// </summary>
        private bool IsInternalValueUpdating
        {
            get
            {
                return isInternalValueUpdating;
            }
            set
            {
                isInternalValueUpdating = value;
            }
        }

        /// <summary>
        /// Is Fields attributes updating
        /// </summary>
        private bool IsFieldsUpdating
        {
            get
            {
                return isFieldsUpdating;
            }
            set
            {
                isFieldsUpdating = value;
            }
        }

        #endregion

        #region IAttribute Implement

        public override string AsHexString()
        {
            return InternalValue.AsHexString();
        }

        public override string AsString()
        {
            return InternalValue.AsString();
        }

        public override object AsObject()
        {
            return InternalValue.AsObject();
        }

        public override string PersistedValueAsHexString()
        {
            return InternalValue.PersistedValueAsHexString();
        }

        public override string PersistedValueAsString()
        {
            return InternalValue.PersistedValueAsString();
        }

        public override object PersistedValueAsObject()
        {
            return InternalValue.PersistedValueAsObject();
        }

        /// <summary>
        /// Plain object writes take IsDirectMode as the persistence choice and store it so the
        /// handlers triggered by the change reuse it.
        /// </summary>
        protected override bool From(object sender, object value)
        {
            isApplyToPersistedValue = IsDirectMode;
            return InternalValue.ChangeFrom(sender, value, isApplyToPersistedValue);
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            isApplyToPersistedValue = applyToPersistedValue;

            return InternalValue.ChangeFrom(sender, value, isApplyToPersistedValue);
        }

        /// <summary>
        /// The two-argument string and hex writes reuse the stored choice, which
        /// internalValue_ValueChanged resets to IsDirectMode after each inner change.
        /// </summary>
        protected override bool FromString(object sender, string value)
        {
            return InternalValue.ChangeFromString(sender, value, this.isApplyToPersistedValue);
        }

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            this.isApplyToPersistedValue = applyToPersistedValue;

            return InternalValue.ChangeFromString(sender, value, this.isApplyToPersistedValue);
        }

        protected override bool FromHexString(object sender, string value)
        {
            return InternalValue.ChangeFromHexString(sender, value, isApplyToPersistedValue);
        }

        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            isApplyToPersistedValue = applyToPersistedValue;

            return InternalValue.ChangeFromHexString(sender, value, isApplyToPersistedValue);
        }

        /// <summary>
        /// Commits every bit first, then the inner value; only the inner value's result is
        /// returned.
        /// </summary>
        public override bool ApplyChanges()
        {
            foreach (KeyValuePair<string, BitAttribute> pair in bitsByIdDico)
            {
                if (pair.Value._boolAttribute != null)
                {
                    pair.Value._boolAttribute.ApplyChanges();
                }
            }

            return internalValue.ApplyChanges();
        } 

        /// <summary>
        /// Cancels every bit, notifies this register's listeners without persistence, then cancels
        /// the inner value and returns its result.
        /// </summary>
        public override bool CancelChanges()
        {
            foreach (KeyValuePair<string, BitAttribute> pair in bitsByIdDico)
            {
                if (pair.Value._boolAttribute != null)
                {
                    pair.Value._boolAttribute.CancelChanges();
                }
            }

            NotifyValueChanged(this, false);
            return internalValue.CancelChanges();
        }
 
        /// <summary>
        /// Reflects only the inner attribute, not the bits or fields.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return internalValue.Modified;
            }
        }
        #endregion

        #region IElement Implement

        /// <summary>
        /// "PPT" and "BIT" both resolve to a bit's BooleanAttribute, and "FIELD" to a field's
        /// attribute. The child's Parent is set to this first so it can reach the enclosing
        /// parameter. Unknown types or ids fall back to the base lookup.
        /// </summary>
        protected override IElement getIdentifiedChild(string childType, string childId)
        {
            IElement returnedElement = null;

            switch (childType)
            {
                case "PPT":
                case "BIT":
                    if (BitsByIdDico.ContainsKey(childId))
                    {
                        BitsByIdDico[childId]._boolAttribute.Parent = this;
                        returnedElement = BitsByIdDico[childId]._boolAttribute;
                    }
                    break;
                case "FIELD":
                    {
                        if (FieldsByIdDico.ContainsKey(childId))
                        {
                            FieldsByIdDico[childId]._value.Parent = this;
                            returnedElement = FieldsByIdDico[childId]._value;
                        }
                    }
                    break;
            }

            // If return element isn't found we look in base class
            if (returnedElement == null)
            {
                returnedElement = base.getIdentifiedChild(childType, childId);
            }

            return returnedElement;
        }

        /// <summary>
        /// Update the range from a string
        /// </summary>
        /// <param name="rangeAsString">the range as string</param>
        public override void UpdateRange(string rangeAsString)
        {
            // The same range text is applied to this attribute and to the inner one.
            base.UpdateRange(rangeAsString);
            ((Attribute)InternalValue).UpdateRange(rangeAsString);
        }

        /// <summary>
        /// Get or Set the Parent of the Element
        /// </summary>
        public override IElement Parent
        {
            get
            {
                return base.Parent;
            }
            // Setting Parent also sets it on the inner attribute, so both report the same
            // ancestors.
            set
            {
                if (internalValue is Attribute)
                {
                    ((Attribute)internalValue).Parent = value;
                }
                base.Parent = value;
            }
        }

        #endregion

        #region Members

        private IAttribute internalValue;
        private Dictionary<string, BitAttribute> bitsByIdDico;
        private Dictionary<string, FieldAttribute> fieldsByIdDico;
        /// <summary>
        /// Re-entrancy guards, each set while its view is pushing changes to the others.
        /// </summary>
        private bool isBitsUpdating;
        private bool isInternalValueUpdating;
        private bool isFieldsUpdating;
        /// <summary>
        /// Persistence choice carried from the last write call into the bit updates its handlers
        /// trigger.
        /// </summary>
        private bool isApplyToPersistedValue;

        #endregion
    }
}
