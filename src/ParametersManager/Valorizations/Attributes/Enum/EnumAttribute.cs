/*
 * Holds a value of an enumerated data type as a code string plus the matching value element looked
 * up in the EnumType. It keeps a separate persisted code and persisted element alongside the
 * current pair. Each setter path (displayed label, raw object, code string, hex string) resolves
 * its input to a code and applies the range check when RangeCheckRequired is set and a Range
 * exists. It then hands off to ChangeCurrentValue, which updates the current pair, optionally the
 * persisted pair, and notifies. ApplyChanges copies the current code to the persisted side,
 * CancelChanges copies it back, and label changes in the EnumType are forwarded as notifications.
 */
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes.Enum
{
  /// <summary>
  ///Only an abstract class for <see cref="IEnumAttribute"/>.
  /// </summary>
  public abstract class EnumAttribute<BaseType> : AbstractEnumAttribute, IEnumAttribute
    where BaseType : IComparable
  {
    /// <summary>
    /// Cast from the data type given to the constructor; every code, label and hex lookup goes
    /// through it.
    /// </summary>
    protected EnumType<BaseType> enumType;
    /// <summary>
    /// Code of the current value; the constructor sets it to an empty string when the initial code
    /// is unknown to enumType.
    /// </summary>
    protected string currentCode;
    /// <summary>
    /// Element returned by enumType for currentCode; backs the byte, hex and object accessors.
    /// </summary>
    protected IAttribute currentValue;
    /// <summary>
    /// Code last applied; Modified compares it with currentCode.
    /// </summary>
    protected string persistedCode;
    /// <summary>
    /// Element returned by PersistedValue; ApplyChanges and ChangeCurrentValue push the code into
    /// it through ChangeFromString.
    /// </summary>
    protected IAttribute persistedValue;
    /// <summary>
    /// True only while enumType_DisplayedValueChanged is notifying listeners.
    /// </summary>
    protected bool isDisplayedValueChanged;

    #region IEnumAttribute Members

    /// <summary>
    /// Setting it also marks the closest IParameter ancestor as modified from default; the
    /// constructor writes the field directly, so construction does not raise that flag.
    /// </summary>
    protected string PersistedCode
    {
      get
      {
        return this.persistedCode;
      }
      set
      {
        persistedCode = value;

        IParameter parameter = this.Parent as IParameter;
        // Walks up the Parent chain, starting at Parent itself, until an IParameter is found or
        // the chain ends; all the work is in the loop header.
        for (IElement parent = this.Parent; parameter == null && parent != null; parameter = parent as IParameter, parent = parent.Parent)
        {
        }

        if (parameter != null)
        {
          // Setting this flag is necessary for specific update in HMI.
          parameter.IsModifiedFromDefault = true;
        }
      }
    }

    public virtual IAttribute PersistedValue
    {
      get
      {
        return this.persistedValue;
      }
    }

    protected EnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
      : base(myDataType, myId, asConstant, myInitialValue)
    {
      // The cast throws InvalidCastException if myDataType is not an EnumType of the same base
      // type.
      this.enumType = (EnumType<BaseType>)myDataType;
      this.currentValue = this.enumType.GetValueByCode(myInitialValue);
      // An initial code unknown to the enum type leaves currentValue null and stores an empty
      // code, so AsString returns an empty string rather than the rejected code.
      if (this.currentValue == null)
      {
        this.currentCode = string.Empty;
      }
      else
      {
        this.currentCode = myInitialValue;
      }
      // The handler filters on currentCode, so label changes for other codes do not reach this
      // attribute's listeners.
      this.enumType.DisplayedValueChanged += new EnumType<BaseType>.OnDisplayedValueChanged(this.enumType_DisplayedValueChanged);

      // Starting persisted equal to current makes Modified false right after construction.
      this.persistedCode = this.currentCode;
    }

    /// <summary>
    /// Reacts only for the current code. Example: the label of code "1" changes while currentCode
    /// is "1", so listeners are notified; with currentCode "2" it is ignored. The flag is raised
    /// around the notification so listeners can tell a label change from a value change.
    /// </summary>
    private void enumType_DisplayedValueChanged(string code)
    {
      if (code == this.currentCode)
      {
        this.isDisplayedValueChanged = true;
        this.NotifyValueChanged(this.enumType, true);
        this.isDisplayedValueChanged = false;
      }
    }

    public bool IsDisplayedValueChanged
    {
      get
      {
        return this.isDisplayedValueChanged;
      }
    }

    #endregion

    #region Value Access

    public override byte[] AsBytes()
    {
      return this.currentValue.AsBytes();
    }

    public override byte[] PersistedValueAsBytes()
    {
      return this.PersistedValue.AsBytes();
    }

    public override string AsHexString()
    {
      return this.currentValue.AsHexString();
    }

    public override string PersistedValueAsHexString()
    {
      return this.PersistedValue.AsHexString();
    }

    /// <summary>
    /// Returns the code, not the label; AsDisplayedValue gives the label.
    /// </summary>
    public override string AsString()
    {
      return this.currentCode;
    }

    public override string PersistedValueAsString()
    {
      return this.PersistedCode;
    }

    public override object AsObject()
    {
      return this.currentValue.AsObject();
    }

    public override object PersistedValueAsObject()
    {
      return this.PersistedValue.AsObject();
    }
    #endregion

    public override string AsDisplayedValue()
    {
      return this.enumType.GetDisplayedValue(this.currentCode);
    }

    public override string PersistedValueAsDisplayedValue()
    {
      return this.enumType.GetDisplayedValue(this.PersistedCode);
    }

    /// <summary>
    /// Compares codes only, so the element's own state does not affect the result.
    /// </summary>
    public override bool Modified
    {
      get
      {
        return this.currentCode != this.PersistedCode;
      }
    }

    /// <summary>
    /// Pushes the current code into the persisted element, then sets PersistedCode, which flags the
    /// parent parameter. The result reflects only the element update and is false when there is no
    /// persisted element, although the code is still copied.
    /// </summary>
    public override bool ApplyChanges()
    {
      bool result = false;
      if (this.PersistedValue != null)
      {
        result = this.PersistedValue.ChangeFromString(this, this.currentCode, false);
      }

      this.PersistedCode = this.currentCode;

      return result;
    }

    /// <summary>
    /// Restores the code, and the element when currentValue exists, from the persisted side. Always
    /// notifies with applyToPersistedValue false, and returns true only when currentValue was
    /// non-null.
    /// </summary>
    public override bool CancelChanges()
    {
      bool result = false;
      if (this.currentValue != null)
      {
        this.currentValue = this.PersistedValue;

        result = true;
      }
      this.currentCode = this.PersistedCode;
      this.NotifyValueChanged(this, false);

      return result;
    }

    /// <summary>
    /// Translates a label to its code; an unknown label (null code) fails. A valid, in-range label
    /// returns true even if it equals the current code, because ChangeCurrentValue then does
    /// nothing.
    /// </summary>
    protected override bool FromDisplayedValue(object sender, string displayedValue)
    {
      bool result = false;

      string codeValue = this.enumType.GetCodeFromDisplayedValue(displayedValue);
      
      if (codeValue != null)
      {
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(codeValue);
        }
        else
        {
          result = true;
        }

        if (result)
        {
          IAttribute newValue = this.enumType.GetValueByCode(codeValue);
          this.ChangeCurrentValue(sender, codeValue, newValue);
        }
      }

      return result;
    }

    /// <summary>
    /// Same as the two-argument form, but the caller decides whether the persisted side follows;
    /// the two-argument form always persists through ChangeCurrentValue's default of true.
    /// </summary>
    protected override bool FromDisplayedValue(object sender, string displayedValue, bool applyToPersistedValue)
    {
      bool result = false;

      string codeValue = this.enumType.GetCodeFromDisplayedValue(displayedValue);

      if (codeValue != null)
      {
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(codeValue);
        }
        else
        {
          result = true;
        }

        if (result)
        {
          IAttribute newValue = this.enumType.GetValueByCode(codeValue);
          this.ChangeCurrentValue(sender, codeValue, newValue, applyToPersistedValue);
        }
      }

      return result;
    }

    protected override bool From(object sender, object value)
    {
      bool result = false;

      // ConvertFromObject supplies the base-type value whose code the enum type looks up; both
      // null and empty codes are rejected, whereas the label path rejects only null.
      BaseType convertedValue = this.ConvertFromObject(value);
      string codeValue = this.enumType.GetCodeFromPossibleValue(convertedValue);
      if (!string.IsNullOrEmpty(codeValue))
      {
        result = true;
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(codeValue);
        }

        if (result)
        {
          IAttribute newValue = this.enumType.GetValueByCode(codeValue);
          this.ChangeCurrentValue(sender, codeValue, newValue);
        }
      }

      return result;
    }

    protected override bool From(object sender, object value, bool applyToPersistedValue)
    {
      bool result = false;

      BaseType convertedValue = this.ConvertFromObject(value);
      string codeValue = this.enumType.GetCodeFromPossibleValue(convertedValue);
      if (!string.IsNullOrEmpty(codeValue))
      {
        result = true;
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(codeValue);
        }

        if (result)
        {
          IAttribute newValue = this.enumType.GetValueByCode(codeValue);
          this.ChangeCurrentValue(sender, codeValue, newValue, applyToPersistedValue);
        }
      }

      return result;
    }

    protected override bool FromString(object sender, string value)
    {
      bool result = false;

      // Here the input is itself a code and must resolve to an element.
      IAttribute newValue = this.enumType.GetValueByCode(value);
      if (newValue != null)
      {
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(value);
        }
        else
        {
          result = true;
        }

        if (result)
        {
          this.ChangeCurrentValue(sender, value, newValue);
        }
      }

      return result;
    }

    protected override bool FromString(object sender, string value, bool applyToPersistedValue)
    {
      bool result = false;

      IAttribute newValue = this.enumType.GetValueByCode(value);
      if (newValue != null)
      {
        if (this.RangeCheckRequired && this.Range != null)
        {
          result = this.Range.IsInRange(value);
        }
        else
        {
          result = true;
        }

        if (result)
        {
          this.ChangeCurrentValue(sender, value, newValue, applyToPersistedValue);
        }
      }

      return result;
    }

    protected override bool FromHexString(object sender, string value)
    {
      bool result = false;

      // A null hex string fails at once; otherwise the enum type maps the hex text to a code, and
      // a null or empty code fails.
      if (value != null)
      {
        string codeValue = this.enumType.GetCodeFromPossibleHexValue(value);
        if (!string.IsNullOrEmpty(codeValue))
        {
          if (this.RangeCheckRequired && this.Range != null)
          {
            result = this.Range.IsInRange(codeValue);
          }
          else
          {
            result = true;
          }

          if (result)
          {
            IAttribute newValue = this.enumType.GetValueByCode(codeValue);
            this.ChangeCurrentValue(sender, codeValue, newValue);
          }
        }
      }

      return result;
    }

    protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
    {
      bool result = false;

      if (value != null)
      {
        string codeValue = this.enumType.GetCodeFromPossibleHexValue(value);
        if (!string.IsNullOrEmpty(codeValue))
        {
          if (this.RangeCheckRequired && this.Range != null)
          {
            result = this.Range.IsInRange(codeValue);
          }
          else
          {
            result = true;
          }

          if (result)
          {
            IAttribute newValue = this.enumType.GetValueByCode(codeValue);
            this.ChangeCurrentValue(sender, codeValue, newValue, applyToPersistedValue);
          }
        }
      }

      return result;
    }

    public override bool SetDefaultValue(string defaultValue)
    {
      // Uses the code path with a null sender; through the three-argument ChangeCurrentValue the
      // default also becomes the persisted code.
      return this.FromString(null, defaultValue);
    }

    private void ChangeCurrentValue(object sender, string newCode, IAttribute newValue)
    {
      this.ChangeCurrentValue(sender, newCode, newValue, true);
    }

    private void ChangeCurrentValue(object sender, string newCode, IAttribute newValue, bool applyToPersistedValue)
    {
      // Runs when the code differs from the current one, or when persisting and the persisted code
      // differs. Example: current "A", persisted "B", new "A" with applyToPersistedValue true
      // still runs so the persisted side catches up; with false nothing happens and no
      // notification is sent.
      if (this.currentCode != newCode || (applyToPersistedValue && this.PersistedCode != newCode))
      {
        this.currentCode = newCode;
        this.currentValue = newValue;

        if (applyToPersistedValue)
        {
          // PersistedCode is set before the persisted element is updated; the setter also flags
          // the parent parameter.
          this.PersistedCode = newCode;
          this.PersistedValue.ChangeFromString(this, this.PersistedCode, false);
        }

        this.NotifyValueChanged(sender, applyToPersistedValue);
      }
    }

    /// <summary>
    /// Converts any value in the associated base type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The value converted in the associated base type.</returns>
    protected abstract BaseType ConvertFromObject(object value);

    #region Conversions

    /// <summary>
    /// Retrieves the list of possible values as string.
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<string> GetPossibleDisplayedValues()
    {
      return this.enumType.GetDisplayedValues();
    }

    /// <summary>
    /// Retrieves the displayed value of the server attribute corresponding to the code.
    /// </summary>
    /// <param name="code">The code of the server's value of the channel.</param>
    /// <returns></returns>
    public override string GetDisplayedValueFromCode(string code)
    {
      return this.enumType.GetDisplayedValue(code);
    }

    /// <summary>
    /// Transforms the discrete source value into its ascii code
    /// </summary>
    /// <returns></returns>
    public string GetCodeFromValue(string value)
    {
      return this.enumType.GetCodeFromPossibleValue(value);
    }

    /// <summary>
    /// Retrieves the current code of the server's value (attribute) corresponding to the displayed value.
    /// </summary>
    /// <param name="displayedValue"></param>
    /// <returns></returns>
    public override string GetCodeValueFromDisplayedValue(string displayedValue)
    {
      return this.enumType.GetCodeFromDisplayedValue(displayedValue);
    }

    /// <summary>
    /// Gets the child element corresponding to the specified child path.
    /// </summary>
    /// <param name="childPath">The path to the child.</param>
    /// <returns>The child element corresponding to the specified child path.</returns>
    public override IElement GetChild(string childPath)
    {
      // Falls back to the enum type only when the base lookup finds nothing and the first path
      // element is of type "ATB". Its id is then treated as a code and the matching element is
      // returned, or null for an unknown code; an empty id returns the null base result.
      IElement element = base.GetChild(childPath);
      if (element == null)
      {
        string elementType = ElementPath._GetFirstElementType(childPath);
        if (elementType == "ATB")
        {
          string elementId = ElementPath._GetFirstElementId(childPath);
          if (!string.IsNullOrEmpty(elementId))
          {
            return this.enumType.GetValueByCode(elementId);
          }
        }
      }
      return element;
    }
    #endregion
  }
}
