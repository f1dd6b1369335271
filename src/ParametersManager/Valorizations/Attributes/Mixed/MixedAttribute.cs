/*
 * Combines a discrete enumerated value and a free numeric value of one base type by holding an
 * inner EnumAttribute and an inner numeric attribute built from the MixedType's two data types.
 * Each setter tries the enum side first, then, for string inputs, the text as a raw possible value
 * mapped to a code, and falls back to the numeric side when neither succeeds. currentCode records
 * the outcome: a code makes the enum side answer every accessor, null makes the numeric side
 * answer. internalValue and persistedValue cache written and committed text for ApplyChanges,
 * CancelChanges and Modified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
  public abstract class MixedAttribute<BaseType> : AbstractMixedAttribute where BaseType : IComparable
  {
    /// <summary>
    /// Discrete side; its code becomes currentCode when a value resolves to an enum code.
    /// </summary>
    protected readonly EnumAttribute<BaseType> enumAttribute;
    private readonly EnumType<BaseType> enumDataType;
    private readonly DataType numericDataType;
    /// <summary>
    /// Numeric side; its value, captured before each setter runs, is the baseline for change
    /// detection.
    /// </summary>
    protected readonly Attribute numericAttribute;
    /// <summary>
    /// Text last committed; CancelChanges restores the mode from it and Modified compares the enum
    /// side with it.
    /// </summary>
    private string persistedValue;
    /// <summary>
    /// Text last written by a setter; UpdatePersistedValue acts only when new text differs from it.
    /// </summary>
    private string internalValue;
    /// <summary>
    /// Only its Range is used, by UpdateRange, to turn "+[low;high]" text into a NumericRange.
    /// </summary>
    protected readonly Attribute createValueRangeAttribute;
    /// <summary>
    /// Null while the numeric side is active, otherwise the active enum code; changed only by
    /// NotifyMixedAttributeChanged and CancelChanges.
    /// </summary>
    private string currentCode;
    private bool numricToEnumChange;

    protected MixedAttribute(MixedType<BaseType> mixedDataType, string myId, bool asConstant, string myInitialValue)
      : base(mixedDataType, myId, asConstant, myInitialValue)
    {
      // valuesRange aggregates allowed and forbidden entries across both sides and exists only
      // when range checking is required; UpdateRange works under the same condition.
      if (this.RangeCheckRequired)
      {
        this.valuesRange = new Range();
      }

      this.numericDataType = mixedDataType.NumericDataType;

      // Inner attribute ids are derived from myId with fixed prefixes, giving each inner attribute
      // its own id.
      StringBuilder sb = new StringBuilder("inner_");
      sb.Append(myId);
      this.numericAttribute = this.numericDataType.InstantiateAttribute(sb.ToString(), false, this.numericDataType.GetDefaultValue());
      // The numeric side starts with its data type's own range until UpdateRange replaces it.
      this.numericAttribute.UpdateRange(this.numericDataType.GetRange());

      StringBuilder sb2 = new StringBuilder("For_");
      sb2.Append(myId);
      sb2.Append(".CreateValueRange_Purpose");
      this.createValueRangeAttribute = this.numericDataType.InstantiateAttribute(sb2.ToString(), false, this.numericDataType.GetDefaultValue());

      this.enumDataType = mixedDataType.EnumDataType;
      StringBuilder enumAttributeNamebuilder = new StringBuilder("enum_");
      enumAttributeNamebuilder.Append(myId);
      // The cast throws InvalidCastException unless the enum data type instantiates an
      // EnumAttribute of the same base type.
      this.enumAttribute = (EnumAttribute<BaseType>)this.enumDataType.InstantiateAttribute(enumAttributeNamebuilder.ToString(), false, this.enumDataType.GetDefaultValue());
      this.enumAttribute.UpdateRange(this.enumDataType.GetRange());
      mixedDataType.DisplayedValueChanged += new MixedType<BaseType>.OnDisplayedValueChanged(this.mixedDataType_DisplayedValueChanged);

      // internalValue equals the initial text before FromString runs, so recording that same text
      // is a no-op. persistedValue changes only if the value resolves to different text, such as a
      // code found through a possible value, and a Parent is set.
      this.persistedValue = myInitialValue;
      this.internalValue = this.persistedValue;
      // Passing true makes the inner attributes persist the initial value as well.
      this.FromString(this, myInitialValue, true);

      // Marks the nearest IParameter ancestor as modified, walking the Parent chain in the loop
      // header.
      IParameter parameter = this.Parent as IParameter;
      for (IElement parent = this.Parent; parameter == null && parent != null; parameter = parent as IParameter, parent = parent.Parent)
      {
      }

      if (parameter != null)
      {
        parameter.IsModifiedFromDefault = true;
      }
    }

    private void mixedDataType_DisplayedValueChanged(string code)
    {
      // Forwards a label change only for the active code, with the data type as sender; in numeric
      // mode currentCode is null, so no label change is forwarded.
      if (code == this.currentCode)
      {
        this.NotifyValueChanged(this.DataType);
      }
    }

    public override bool NumericAttributeCheckRangeChecked
    {
      get
      {
        // Reports true when there is no numeric attribute; the setter then does nothing.
        return this.numericAttribute == null || this.numericAttribute.Range.CheckRangeEnabled;
      }
      set
      {
        if (this.numericAttribute != null)
        {
          this.numericAttribute.Range.CheckRangeEnabled = value;
        }
      }
    }
    #region Conversions

    /// <summary>
    /// Retrieves the list of possible values as string.
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<string> GetPossibleDisplayedValues()
    {
      return this.enumAttribute.GetPossibleDisplayedValues();
    }

    /// <summary>
    /// Retrieves the displayed value of the server attribute corresponding to the code.
    /// </summary>
    /// <param name="code">The code of the server's value of the channel.</param>
    /// <returns></returns>
    public override string GetDisplayedValueFromCode(string code)
    {
      return this.enumAttribute.GetDisplayedValueFromCode(code);
    }

    /// <summary>
    /// Transforms the discrete source value into its ascii code
    /// </summary>
    /// <returns></returns>
    public override string GetCodeFromValue(string value)
    {
      return this.enumAttribute.GetCodeFromValue(value);
    }

    /// <summary>
    /// Retrieves the current code of the server's value (attribute) corresponding to the displayed value.
    /// </summary>
    /// <param name="displayedValue"></param>
    /// <returns></returns>
    public override string GetCodeValueFromDisplayedValue(string displayedValue)
    {
      return this.enumAttribute.GetCodeValueFromDisplayedValue(displayedValue);
    }

    /// <summary>
    /// Notifies the value changed if the value is different of the current cached value.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newCode">The new code.</param>
    /// <param name="applyToPersistedValue">if set to <c>true</c> [apply to persisted value].</param>
    private void NotifyMixedAttributeChanged(object sender, BaseType oldValue, string newCode, bool applyToPersistedValue)
    {
      // Notifies, and switches mode through currentCode, when the code changes or the numeric
      // value moved from the value captured before the setter ran. Example: numeric 5 becoming 7
      // with newCode null notifies even if currentCode was already null; code "X" replacing null
      // notifies and switches to discrete mode.
      if (this.currentCode != newCode || oldValue.CompareTo(this.numericAttribute.AsObject()) != 0)
      {
        this.currentCode = newCode;
        this.NotifyValueChanged(sender, applyToPersistedValue);
      }
    }
    #endregion

    public override IElement GetChild(string childPath)
    {
      // Same fallback as the enum attribute: an "ATB" path element whose id resolves to a code
      // through the enum data type.
      IElement child = base.GetChild(childPath);
      if (child == null)
      {
        string elementType = ElementPath._GetFirstElementType(childPath);
        if (elementType == "ATB")
        {
          string elementId = ElementPath._GetFirstElementId(childPath);
          if (!string.IsNullOrEmpty(elementId))
          {
            return this.enumDataType.GetValueByCode(elementId);
          }
        }
      }
      return child;
    }

    #region Value Access

    public override string AsDisplayedValue()
    {
      // Every value accessor picks the enum side when currentCode is set and the numeric side
      // otherwise; PersistedValue variants follow the current mode, not the mode at the last
      // apply.
      if (this.currentCode != null)
      {
        return this.enumAttribute.AsDisplayedValue();
      }
      return this.numericAttribute.AsDisplayedValue();
    }

    public override string PersistedValueAsDisplayedValue()
    {
      return (this.currentCode == null) ? this.numericAttribute.PersistedValueAsDisplayedValue() : this.enumAttribute.PersistedValueAsDisplayedValue();
    }

    public override string AsHexString()
    {
      return (this.currentCode == null) ? this.numericAttribute.AsHexString() : this.enumAttribute.AsHexString();
    }

    public override string PersistedValueAsHexString()
    {
      return (this.currentCode == null) ? this.numericAttribute.PersistedValueAsHexString() : this.enumAttribute.PersistedValueAsHexString();
    }

    public override object AsObject()
    {
      return (this.currentCode == null) ? this.numericAttribute.AsObject() : this.enumAttribute.AsObject();
    }

    public override object PersistedValueAsObject()
    {
      return (this.currentCode == null) ? this.numericAttribute.PersistedValueAsObject() : this.enumAttribute.PersistedValueAsObject();
    }

    public override string AsString()
    {
      // In discrete mode this is currentCode itself, not a value read back from the enum
      // attribute.
      string text = this.currentCode;
      if (text == null)
      {
        text = this.numericAttribute.AsString();
      }
      return text;
    }

    public override string PersistedValueAsString()
    {
      string text = this.currentCode;
      if (text == null)
      {
        text = this.numericAttribute.PersistedValueAsString();
      }
      return text;
    }

    public override byte[] AsBytes()
    {
      return (this.currentCode == null) ? this.numericAttribute.AsBytes() : this.enumAttribute.AsBytes();
    }

    public override byte[] PersistedValueAsBytes()
    {
      return (this.currentCode == null) ? this.numericAttribute.PersistedValueAsBytes() : this.enumAttribute.PersistedValueAsBytes();
    }
    #endregion

    public override bool ApplyChanges()
    {
      bool result = false;
      // Applies the enum side only in discrete mode but always applies the numeric side. The
      // non-short-circuit | makes the numeric ApplyChanges run even after the enum side returned
      // true, and persistedValue takes the persisted text of whichever side is active.
      if (this.enumAttribute != null && this.numericAttribute != null)
      {
        //Only state attributes can have a discrete value.
        if (this.currentCode != null)
        {
          result = this.enumAttribute.ApplyChanges();

          this.persistedValue = this.enumAttribute.PersistedValueAsString();
        }
        result = this.numericAttribute.ApplyChanges() | result;
        if (this.currentCode == null)
        {
          this.persistedValue = this.numericAttribute.PersistedValueAsString();
        }
        this.numricToEnumChange = false;
      }

      return result;
    }

    public override bool CancelChanges()
    {

      // Cancels like ApplyChanges, then rebuilds the mode from persistedValue, and always notifies
      // with applyToPersistedValue false. Example: persistedValue "12" that is not an enum code
      // gives currentCode null, so numeric mode. The mode and internalValue are reset even when an
      // inner attribute is missing.
      bool result = false;
      if (this.enumAttribute != null && this.numericAttribute != null)
      {
        //Only state attributes can have a discrete value.
        if (this.currentCode != null)
        {
          result = this.enumAttribute.CancelChanges();
        }
        result = (this.numericAttribute.CancelChanges() | result);
      }
      this.internalValue = this.persistedValue;
      this.numricToEnumChange = false;
      this.currentCode = (this.persistedValue != null && this.enumDataType.GetValueByCode(this.persistedValue) != null) ? this.persistedValue : null;
      this.NotifyValueChanged(this, false);
      return result;
    }

    public override bool Modified
    {
      get
      {
        // Discrete mode counts as modified when the enum side's persisted code differs from
        // persistedValue or the enum side reports changes; numeric mode defers to the numeric side
        // and is false with no numeric attribute.
        bool modified = false;
        if (this.currentCode != null)
        {
          modified = !this.enumAttribute.PersistedValueAsString().Equals(this.persistedValue) || this.enumAttribute.Modified;
        }
        else if (this.numericAttribute != null)
        {
          modified = this.numericAttribute.Modified;
        }

        return modified;
      }
    }

    public override void UpdateRange(string newRange)
    {
      // Does nothing unless range checking is required; all four ranges are cleared first, so
      // entries from the previous string are dropped.
      if (this.RangeCheckRequired)
      {
        if (this.valuesRange != null)
        {
          this.valuesRange.Clear();
        }
        if (this.createValueRangeAttribute != null && this.createValueRangeAttribute.Range != null)
        {
          this.createValueRangeAttribute.Range.Clear();
        }
        if (this.numericAttribute != null && this.numericAttribute.Range != null)
        {
          this.numericAttribute.Range.Clear();
        }
        if (this.enumAttribute != null && this.enumAttribute.Range != null)
        {
          this.enumAttribute.Range.Clear();
        }
        // Each match is a '+' (allowed) or '-' (forbidden) sign, optionally followed by a
        // [low;high] interval or a {a§b} set, with no nesting. Example: "+[0;10]-{5}" gives an
        // allowed interval 0..10 and a forbidden value 5; a bare sign adds nothing.
        Regex regex = new Regex(@"(?:(?<allowed>\+)|(?<forbidden>-))(?:(?:\[(?<valuerange>[^\[\]\{\}]*)\])|(?:\{(?<setrange>[^\[\]\{\}]*)\}))?");
        foreach (Match match in regex.Matches(newRange))
        {
          Group allowed = match.Groups["allowed"];
          Group forbidden = match.Groups["forbidden"];
          // The pattern makes exactly one sign group capture, so the branches below always decide
          // isAllowed.
          bool isAllowed = false;
          if (allowed.Captures.Count > 0)
          {
            isAllowed = true;
          }
          else if (forbidden.Captures.Count > 0)
          {
            isAllowed = false;
          }
          Group valueRange = match.Groups["valuerange"];
          Group setRange = match.Groups["setrange"];
          if (valueRange.Captures.Count > 0)
          {
            try
            {
              // Empty pieces are dropped, so "[;10]" leaves a single limit and limits[1] throws;
              // the empty catch skips that token while later tokens still apply.
              string[] limits = valueRange.Captures[0].Value.Split(new char[]
              {
                ';'
              }, StringSplitOptions.RemoveEmptyEntries);
              // Example: "[0;10]" becomes "+[0;10]", which the helper attribute parses; its first
              // allowed entry is added, with the token's sign, to both the aggregate and the
              // numeric range.
              string rangeToUpdate = "+[" + limits[0] + ";" + limits[1] + "]";
              this.createValueRangeAttribute.UpdateRange(rangeToUpdate);
              NumericRange range = this.createValueRangeAttribute.Range.AllowedValues[0] as NumericRange;
              if (isAllowed)
              {
                this.valuesRange.AddAllowedValueRange(range);
                this.numericAttribute.Range.AddAllowedRange(range);
              }
              else
              {
                this.valuesRange.AddForbiddenValueRange(range);
                this.numericAttribute.Range.AddForbiddenRange(range);
              }
            }
            catch
            {
            }
          }
          else if (setRange.Captures.Count > 0)
          {
            try
            {
              // Members are separated by '§'. Each is parsed with the mixed data type: string
              // results go to the enum range, others to the numeric range, and the aggregate
              // stores all. A parse failure throws and the catch skips the rest of that set.
              string[] values = setRange.Captures[0].Value.Split(new char[]
              {
                '§'
              }, StringSplitOptions.RemoveEmptyEntries);
              string[] array = values;
              for (int i = 0; i < array.Length; i++)
              {
                string value = array[i];

                object parsedValue = this.DataType.ParseStringValue(value);
                if (isAllowed)
                {
                  this.valuesRange.AddRawAllowedValue(parsedValue);
                  if (parsedValue is string)
                  {
                    // adding value in the dicrete range
                    this.enumAttribute.Range.AddAllowedValue(parsedValue);
                  }
                  else
                  {
                    // adding value in the numeric range
                    this.numericAttribute.Range.AddAllowedValue(parsedValue);
                  }
                }
                else
                {
                  this.valuesRange.AddRawForbiddenValue(parsedValue);
                  if (parsedValue is string)
                  {
                    // adding value in the dicrete range
                    this.enumAttribute.Range.AddForbiddenValue(parsedValue);
                  }
                  else
                  {
                    // adding value in the numeric range
                    this.numericAttribute.Range.AddForbiddenValue(parsedValue);
                  }
                }
              }
            }
            catch
            {
            }
          }
        }
      }
    }

    protected override bool FromDisplayedValue(object sender, string displayedValue)
    {
      // Captured before any inner change so NotifyMixedAttributeChanged can detect numeric
      // movement.
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Tries, in order, the text as an enum label, as a raw possible value mapped to a code, then
      // as a numeric display string. When an enum path succeeds, the numeric side is set to the
      // enum value's object and changed takes the numeric result. On the numeric path newCode
      // stays null, so success switches to numeric mode.
      bool changed = this.enumAttribute.ChangeFromDisplayedString(sender, displayedValue);
      if (!changed)
      {
        string possibleValueToCode = this.enumDataType.GetCodeFromPossibleValue(displayedValue);
        if (possibleValueToCode != null)
        {
          // The value is a possible one, and may have been changed.
          changed = this.enumAttribute.ChangeFromString(sender, possibleValueToCode);
          // Recorded before it is known whether the enum side accepted the code; the numeric
          // fallback below overwrites it.
          this.UpdatePersistedValue(this.IsDirectMode, possibleValueToCode);
        }

        if (!changed)
        {
          // The numeric attempt uses this as sender rather than the caller's sender.
          changed = this.numericAttribute.ChangeFromDisplayedString(this, displayedValue);
          // Persistence follows IsDirectMode here, while the final notification always passes
          // true.
          this.UpdatePersistedValue(this.IsDirectMode, displayedValue);
        }
        else
        {
          newCode = this.enumAttribute.AsString();
          // The value maps a value for the numeric, and may have been changed.
          changed = this.numericAttribute.ChangeFrom(sender, this.enumAttribute.AsObject());

          this.UpdatePersistedValue(this.IsDirectMode, newCode);
        }
      }
      else
      {
        newCode = this.enumAttribute.AsString();
        // The value maps a value for the numeric, and may have been changed.
        changed = this.numericAttribute.ChangeFrom(sender, this.enumAttribute.AsObject());

        this.UpdatePersistedValue(this.IsDirectMode, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, true);
      }

      return changed;
    }

    protected override bool FromDisplayedValue(object sender, string displayedValue, bool applyToPersistedValue)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Same order as the two-argument form, with the caller's flag governing both inner
      // attributes, the cached text and the notification.
      bool changed = this.enumAttribute.ChangeFromDisplayedString(sender, displayedValue, applyToPersistedValue);
      if (!changed)
      {
        string possibleValueToCode = this.enumDataType.GetCodeFromPossibleValue(displayedValue);
        if (possibleValueToCode != null)
        {
          // The value is a possible one, and may have been changed.
          changed = this.enumAttribute.ChangeFromString(sender, possibleValueToCode, applyToPersistedValue);
          this.UpdatePersistedValue(applyToPersistedValue, possibleValueToCode);
        }

        if (!changed)
        {
          changed = this.numericAttribute.ChangeFromDisplayedString(this, displayedValue, applyToPersistedValue);
          this.UpdatePersistedValue(applyToPersistedValue, displayedValue);
        }
        else
        {
          newCode = this.enumAttribute.AsString();
          // The value maps a value for the numeric, and may have been changed.
          changed = this.numericAttribute.ChangeFrom(sender, this.enumAttribute.AsObject(), applyToPersistedValue);

          this.UpdatePersistedValue(applyToPersistedValue, newCode);
        }
      }
      else
      {
        newCode = this.enumAttribute.AsString();
        // The value maps a value for the numeric, and may have been changed.
        changed = this.numericAttribute.ChangeFrom(sender, this.enumAttribute.AsObject(), applyToPersistedValue);
        this.UpdatePersistedValue(applyToPersistedValue, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, applyToPersistedValue);
      }

      return changed;
    }

    protected override bool From(object sender, object value)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Tries the enum side with the raw object and falls back to the numeric side. On the numeric
      // path value.ToString() is recorded, so value must be non-null there; on the enum path
      // changed is the enum result alone.
      bool changed = this.enumAttribute.ChangeFrom(sender, value);
      if (!changed)
      {
        // The value is not a possible value, so we need to convert it.
        changed = this.numericAttribute.ChangeFrom(this, value);
        this.UpdatePersistedValue(this.IsDirectMode, value.ToString());
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(this.IsDirectMode, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, true);
      }

      return changed;
    }

    /// <summary>
    /// Updates the cached value.
    /// <param name="applyToPersistedValue">If <c>True</c>, updates the persisted value.</param>
    /// <param name="currentValue">The current value to optionaly persist.</param>
    /// </summary>
    private void UpdatePersistedValue(bool applyToPersistedValue, string currentValue)
    {
      // Example: internalValue "5" and new "5" changes nothing even when persisting. New "6" with
      // applyToPersistedValue true and a Parent sets both fields to "6"; without a Parent only
      // internalValue changes.
      if (this.internalValue != currentValue)
      {
        this.internalValue = currentValue;
        if (applyToPersistedValue && this.Parent != null)
        {
          this.persistedValue = currentValue;
        }
      }
    }

    protected override bool From(object sender, object value, bool applyToPersistedValue)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Same as the two-argument From, with the caller's flag for persistence and notification.
      bool changed = this.enumAttribute.ChangeFrom(sender, value, applyToPersistedValue);
      if (!changed)
      {
        // The value is not a possible value, so we need to convert it.
        changed = this.numericAttribute.ChangeFrom(this, value, applyToPersistedValue);

        this.UpdatePersistedValue(applyToPersistedValue, value.ToString());
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(applyToPersistedValue, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, applyToPersistedValue);
      }

      return changed;
    }

    protected override bool FromHexString(object sender, string value)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // On fallback the raw hex text, not a code, becomes internalValue.
      bool changed = this.enumAttribute.ChangeFromHexString(sender, value);
      if (!changed)
      {
        // The value is not a possible value, so we need to convert it.
        changed = this.numericAttribute.ChangeFromHexString(this, value);
        this.UpdatePersistedValue(this.IsDirectMode, value);
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(this.IsDirectMode, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, true);
      }

      return changed;
    }

    protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Three-argument counterpart; the caller's flag is passed to both inner attributes and the
      // notification.
      bool changed = this.enumAttribute.ChangeFromHexString(sender, value, applyToPersistedValue);
      if (!changed)
      {
        // The value is not a possible value, so we need to convert it.
        changed = this.numericAttribute.ChangeFromHexString(this, value, applyToPersistedValue);
        this.UpdatePersistedValue(applyToPersistedValue, value);
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(applyToPersistedValue, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, applyToPersistedValue);
      }

      return changed;
    }

    protected sealed override bool FromString(object sender, string value)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Tries the text as a code, then as a possible value mapped to a code, then as a numeric
      // string. Unlike FromDisplayedValue, a successful enum path leaves the numeric side
      // untouched, so changed is the enum result. Being sealed, this order is what the constructor
      // and SetDefaultValue always run.
      bool changed = this.enumAttribute.ChangeFromString(sender, value);
      if (!changed)
      {
        string possibleValueToCode = this.enumDataType.GetCodeFromPossibleValue(value);
        if (possibleValueToCode != null)
        {
          // The value is a possible one, and may have been changed.
          changed = this.enumAttribute.ChangeFromString(sender, possibleValueToCode);
          this.UpdatePersistedValue(this.IsDirectMode, possibleValueToCode);
        }

        if (!changed)
        {
          // The value is not a possible value, so we need to convert it.
          changed = this.numericAttribute.ChangeFromString(this, value);
          this.UpdatePersistedValue(this.IsDirectMode, value);
        }
        else
        {
          newCode = this.enumAttribute.AsString();
          this.UpdatePersistedValue(this.IsDirectMode, newCode);
        }
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(this.IsDirectMode, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, true);
      }

      return changed;
    }

    protected sealed override bool FromString(object sender, string value, bool applyToPersistedValue)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      string newCode = null;
      // Three-argument counterpart; the caller's flag controls persistence for every attempt and
      // the notification.
      bool changed = this.enumAttribute.ChangeFromString(sender, value, applyToPersistedValue);
      if (!changed)
      {
        string possibleValueToCode = this.enumDataType.GetCodeFromPossibleValue(value);
        if (possibleValueToCode != null)
        {
          // The value is a possible one, and may have been changed.
          changed = this.enumAttribute.ChangeFromString(sender, possibleValueToCode, applyToPersistedValue);
          this.UpdatePersistedValue(applyToPersistedValue, possibleValueToCode);
        }

        if (!changed)
        {
          // The value is not a possible value, so we need to convert it.
          changed = this.numericAttribute.ChangeFromString(this, value, applyToPersistedValue);
          this.UpdatePersistedValue(applyToPersistedValue, value);
        }
        else
        {
          newCode = this.enumAttribute.AsString();
          this.UpdatePersistedValue(applyToPersistedValue, newCode);
        }
      }
      else
      {
        // The value is a possible one, and may have been changed.
        newCode = this.enumAttribute.AsString();
        this.UpdatePersistedValue(applyToPersistedValue, newCode);
      }

      if (changed)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, newCode, applyToPersistedValue);
      }

      return changed;
    }

    public override bool SetDefaultValue(string defaultValue)
    {
      // Goes through the sealed FromString with a null sender, so persistence follows
      // IsDirectMode.
      return this.FromString(null, defaultValue);
    }

    public override bool Increment(object sender, object step)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      // The numeric attribute must implement IIncrementable, otherwise InvalidCastException. The
      // stepped value is then fed back through ChangeFrom so a value matching an enum possible
      // value can select its code.
      bool result = ((IIncrementable)this.numericAttribute).Increment(sender, step);
      if (result)
      {
        result = this.ChangeFrom(sender, this.numericAttribute.AsObject());
      }

      if (result)
      {
        // Passing currentCode itself leaves the code comparison equal, so only numeric movement
        // since the start triggers this notification.
        this.NotifyMixedAttributeChanged(sender, oldValue, this.currentCode, true);
      }

      return result;
    }

    public override bool Decrement(object sender, object step)
    {
      BaseType oldValue = (BaseType)this.numericAttribute.AsObject();
      // Mirror of Increment: steps down, re-routes the new value through ChangeFrom and notifies
      // only on numeric movement.
      bool result = ((IIncrementable)this.numericAttribute).Decrement(sender, step);
      if (result)
      {
        result = this.ChangeFrom(sender, this.numericAttribute.AsObject());
      }

      if (result)
      {
        this.NotifyMixedAttributeChanged(sender, oldValue, this.currentCode, true);
      }

      return result;
    }
  }
}
