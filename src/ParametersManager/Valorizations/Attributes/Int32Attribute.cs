using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
  /// <summary>
  /// Represents a Int32 attribute
  /// </summary>
  public sealed class Int32Attribute
    : Attribute, IIncrementable
  {
    #region Constructors
    /// <summary>
    /// Creates an instance of the class
    /// </summary>
    /// <param name="type">Associated attribute data type</param>
    /// <param name="myId">Attribute identifier</param>
    /// <param name="asConstant">Whether the attribute can be modified or not</param>
    /// <param name="initialValue">Attribute initial value</param>
    public Int32Attribute(IDataType type, string myId, bool asConstant, string initialValue)
      : base( type, myId, asConstant, initialValue )
    {
      internalValue   = ( int )type.ParseStringValue( initialValue );
      persistedValue  = internalValue;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the attribute value in the internal format
    /// </summary>
    public int Value
    {
      get { return InternalValue; }
      set { ChangeValue( null, value ); }
    }

    /// <summary>
    /// Gets or sets the attribute in the storable format
    /// </summary>
    private int InternalValue
    {
      get { return internalValue; }
      set { internalValue = value; }
    }

    /// <summary>
    /// Gets or sets the attribute in the storable format
    /// </summary>
    private int PersistedValue
    {
      get { return persistedValue; }
      set
      {
        persistedValue = value;

        IParameter parameter  = Parent as IParameter;
        IElement   element    = Parent;

        while ( ( parameter == null ) && ( element != null ) )
        {
          parameter = element as IParameter;
          element   = element.Parent;
        }

        if ( parameter != null )
        {
          parameter.IsModifiedFromDefault = true;
        }
      }
    }
    #endregion

    #region Attribute members
    /// <summary>
    /// Gets a boolean value that indicates if the attribute was modified or not
    /// since its creation, or since the last 
    /// <see cref="ParametersManager.Valorizations.Attributes.Int32Attribute.ApplyChanges"/> 
    /// call
    /// </summary>
    public override bool Modified
    {
      get { return !( InternalValue == PersistedValue ); }
    }

    /// <summary>
    /// Apply internal value to persisted value
    /// <note type="important">
    /// This means that the result of the last valid operation is
    /// definitively committed to the backup store
    /// </note>
    /// </summary>
    /// <returns>True if the value was applied, false otherwise</returns>
    public override bool ApplyChanges()
    {
      PersistedValue = InternalValue;

      return true; // Everything is OK
    }

    /// <summary>
    /// Reset internal value to persisted value
    /// </summary>
    /// <returns>True if the value was reset, false otherwise</returns>
    public override bool CancelChanges()
    {
      InternalValue = PersistedValue;

      NotifyValueChanged( this, false );

      return true; // Everything is OK
    }

    /// <summary>
    /// Change the internal value
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="newValue">The value to be set</param>
    private void ChangeValue( object sender, int newValue )
    {
      if ( InternalValue != newValue )
      {
        InternalValue = newValue;
        NotifyValueChanged( sender );
      }
    }

    /// <summary>
    /// Change the internal value and persisted value if wanted
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="newValue">The value to be set</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    private void ChangeValue( object sender, int newValue, bool applyToPersistedValue )
    {
      if ( ( InternalValue != newValue ) ||
           ( applyToPersistedValue && ( PersistedValue != newValue ) ) )
      {
        InternalValue = newValue;

        if ( applyToPersistedValue )
        {
          PersistedValue = internalValue;
        }

        NotifyValueChanged( sender, applyToPersistedValue );
      }
    }

    /// <summary>
    /// Returns the string representation of the value as an hexadecimal string
    /// </summary>
    /// <returns>string representation of the value in hexadecimal format</returns>
    public override string AsHexString()
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0:x}",
        InternalValue );
    }

    /// <summary>
    /// Returns the string representation of the value writable, as an hexadecimal string
    /// </summary>
    /// <returns>string representation of the value writable in hexadecimal format</returns>
    public override string PersistedValueAsHexString()
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0:x}",
        PersistedValue );
    }

    /// <summary>
    /// Returns the string representation of the value
    /// </summary>
    /// <returns>String representation of the value</returns>
    public override string AsString()
    {
      return InternalValue.ToString( CultureInfo.InvariantCulture );
    }

    /// <summary>
    /// Returns the string representation of the value writable
    /// </summary>
    /// <returns>String representation of the value writable</returns>
    public override string PersistedValueAsString()
    {
      return PersistedValue.ToString( CultureInfo.InvariantCulture );
    }

    /// <summary>
    /// Returns the array of bytes representation of the value
    /// </summary>
    /// <returns>Array of bytes representation of the value</returns>
    public override byte[] AsBytes()
    {
      return BitConverter.GetBytes( InternalValue );
    }

    /// <summary>
    /// Returns the array of bytes representation of the value writable
    /// </summary>
    /// <returns>Array of bytes representation of the value writable</returns>
    public override byte[] PersistedValueAsBytes()
    {
      return BitConverter.GetBytes( PersistedValue );
    }

    /// <summary>
    /// Changes the attribute value from a value
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The value used to change the attribute value</param>
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool From( object sender, object value )
    {
      bool b = true;

      try
      {
        int val = ( int )Convert.ToInt64( value,
                                          CultureInfo.InvariantCulture );

        if ( RangeCheckRequired &&
             ( Range != null ) )
        {
          b = Range.IsInRange( val );
        }

        if ( b )
        {
          ChangeValue( sender, val );
          b = true; // Everything is OK
        }
      }
      catch
      {
        b = false;
      }

      return b;
    }

    /// <summary>
    /// Changes the attribute value from a value and apply it to the persisted
    /// value if wanted.
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The value used to change the attribute value</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool From( object sender, object value, bool applyToPersistedValue )
    {
      bool b = true;

      try
      {
        int val = ( int )Convert.ToInt64( value,
                                          CultureInfo.InvariantCulture );

        if ( RangeCheckRequired &&
             ( Range != null ) )
        {
          b = Range.IsInRange( val );
        }

        if ( b )
        {
          ChangeValue( sender, val, applyToPersistedValue );
          b = true; // Everything is OK
        }
      }
      catch
      {
        b = false;
      }

      return b;
    }

    /// <summary>
    /// Changes the attribute value from a string
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The string used to change the attribute value</param>
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool FromString( object sender, string value )
    {
      return ChangeValueFromString( sender, value );
    }

    /// <summary>
    /// Changes the attribute value from a string and apply it to the persisted
    /// value if wanted.
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The string used to change the attribute value</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool FromString( object sender, string value, bool applyToPersistedValue )
    {
      return ChangeValueFromString( sender, value, applyToPersistedValue );
    }

    /// <summary>
    /// Performs value changing from a string
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The string used to change the attribute value</param>
    /// <returns>True if the attribute value was changed, false otherwise</returns>
    private bool ChangeValueFromString( object sender, string value )
    {
      int val;
      bool b = int.TryParse( value, out val );

      if ( b &&
           RangeCheckRequired &&
           ( Range != null ) )
      {
        b = Range.IsInRange( val );
      }

      if ( b )
      {
        ChangeValue( sender, val );
        b = true; // Everything is OK
      }

      return b;
    }

    /// <summary>
    /// Performs value changing from a string
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The string used to change the attribute value</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    /// <returns>True if the attribute value was changed, false otherwise</returns>
    private bool ChangeValueFromString( object sender, string value, bool applyToPersistedValue )
    {
      int val;
      bool b = int.TryParse( value, out val );

      if ( b &&
           RangeCheckRequired &&
           ( Range != null ) )
      {
        b = Range.IsInRange( val );
      }

      if ( b )
      {
        ChangeValue( sender, val, applyToPersistedValue );
        b = true; // Everything is OK
      }

      return b;
    }

    /// <summary>
    /// Changes the attribute value from a hexadecimal string
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The hexadecimal string used to change the attribute value</param> 
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool FromHexString( object sender, string value )
    {
      bool b = true;

      try
      {
        int val = Convert.ToInt32( value, 16 );

        if ( RangeCheckRequired &&
             ( Range != null ) )
        {
          b = Range.IsInRange( val );
        }

        if ( b )
        {
          ChangeValue( sender, val );
          b = true; // Everything is OK
        }
      }
      catch
      {
        b = false;
      }

      return b;
    }

    /// <summary>
    /// Changes the attribute value from a hexadecimal string and apply it to the persisted
    /// value if wanted.
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="value">The hexadecimal string used to change the attribute value</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    /// <returns>True if the value was changed, false otherwise.</returns>
    protected override bool FromHexString( object sender, string value, bool applyToPersistedValue )
    {
      bool b = true;

      try
      {
        int val = Convert.ToInt32( value, 16 );

        if ( RangeCheckRequired &&
             ( Range != null ) )
        {
          b = Range.IsInRange( val );
        }

        if ( b )
        {
          ChangeValue( sender, val, applyToPersistedValue );
          b = true; // Everything is OK
        }
      }
      catch
      {
        b = false;
      }

      return b;
    }

    /// <summary>
    /// Gets the attribute internal value as an object
    /// </summary>
    /// <returns>The object representation of the value via its internal format</returns>
    public override object AsObject()
    {
      return InternalValue;
    }

    /// <summary>
    /// Returns the object representation of the value writable via its storable
    /// format
    /// </summary>
    /// <returns>The object representation of the value writable via its storable format</returns>
    public override object PersistedValueAsObject()
    {
      return PersistedValue;
    }

    /// <summary>
    /// Increments the attribute value with a step
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="step">The step used to increment the attribute value</param>
    /// <returns>True if the value was incremented, false otherwise.</returns>
    public bool Increment( object sender, object step )
    {
      return AddStep( sender, step, true );
    }

    /// <summary>
    /// Decrements the attribute value with a step
    /// </summary>
    /// <param name="sender">The sender of the notification</param>
    /// <param name="step">The step used to decrement the attribute value</param>
    /// <returns>True if the value was decremented, false otherwise.</returns>
    public bool Decrement( object sender, object step )
    {
      return AddStep( sender, step, false );
    }

    /// <summary>
    /// Performs attribute incrementation by adding positive or negative step
    /// to its current value
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="step">Step to add to current value</param>
    /// <param name="add">Indicates if we should add the step to the value or if we shall substract it</param>
    /// <returns>True if the step was added, false otherwise</returns>
    private bool AddStep( object sender, object step, bool add )
    {
      bool b  = true;
      int  st = 0;

      try
      {
        st = Convert.ToInt32( step );
      }
      catch ( Exception )
      {
        b = false;
      }

      object temp = null;

      if ( b )
      {
        try
        {
          if ( add )
          {
            temp = ( int )Math.Min( ( long )internalValue + ( long )st, int.MaxValue );
          }
          else
          {
            temp = ( int )Math.Max( ( long )internalValue - ( long )st, int.MinValue );
          }
        }
        catch ( Exception )
        {
          b = false;
        }
      }

      if ( b )
      {
        b = ChangeFrom( sender, temp );
      }

      return b;
    }
    #endregion

    #region Instance members
    /// <summary>
    /// Internal value of the Int32 attribute
    /// </summary>
    private int internalValue;

    /// <summary>
    /// Persisted value of the Int32 attribute
    /// </summary>
    private int persistedValue;
    #endregion
  }
}
