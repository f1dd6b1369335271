using System.Text.RegularExpressions;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes.Ranges;

namespace ParametersManager.Valorizations.Attributes
{
  /// <summary>
  /// Representation of list of strings attribute
  /// </summary>
  public sealed class ListOfStringsAttribute
    : ListTemplateAttribute<string>
  {
    #region Constants
    /// <summary>
    /// List append format  
    /// </summary>
    public const string _ListAppendFormat = ListBaseAttributeConstants._ListAppendFormatDefault;

    /// <summary>
    /// List start format character  
    /// </summary>
    public const string _ListStartFormat = ListBaseAttributeConstants._ListStartFormatDefault;

    /// <summary>
    /// List end format character  
    /// </summary>
    public const string _ListEndFormat = ListBaseAttributeConstants._ListEndFormatDefault;

    /// <summary>
    /// List item separator  
    /// </summary>
    public const string _ItemSeparator = ListBaseAttributeConstants._ListItemSeparatorDefault;
    #endregion

    #region List format
    private class StringsListConverter
      : ListTemplateAttribute<string>.ListConverter
    {
      public StringsListConverter()
      {
        ListStringFormatData = new ListStringFormatDataClass();
        ListStringFormatData.ListAppendFormat = _ListAppendFormat;
        ListStringFormatData.ListStartFormat = _ListStartFormat;
        ListStringFormatData.ListEndFormat = _ListEndFormat;
        ListStringFormatData.ListItemSeparator = _ItemSeparator;
      }

      public override string ConvertItemToString( string item )
      {
        return item;
      }

      public override ConvertStringToItemResult ConvertStringToItem( string itemValue )
      {
        return new ConvertStringToItemResult( true, itemValue );
      }
    }
    #endregion

    #region Constructors and serialization methods
    private static readonly ListOfStringsAttribute.StringsListConverter _StringListConverter = new StringsListConverter();

    /// <summary>
    /// Constructs the attribute
    /// </summary>
    /// <param name="type">Attribute data type</param>
    /// <param name="myId">Attribute id</param>
    /// <param name="asConstant">
    /// 	<para><b>True</b> if the value is a constant</para>
    /// 	<para><b>False</b> otherwise</para>
    /// </param>
    /// <param name="initialValue">Attribute initial value</param>
    public ListOfStringsAttribute( IDataType type, string myId, bool asConstant, string initialValue )
      : base( _StringListConverter, type, myId, asConstant, initialValue )
    {
      // Nothing to go on
    }

    /// <summary>
    /// Determines whether a string can be parsed
    /// </summary>
    /// <param name="value">Value to parse</param>
    /// <returns>True if the string can be parsed, false otherwise</returns>
    public static bool _CanParse( string value )
    {
      return _StringListConverter.ConvertStringToListData( value, true ).IsValid;
    }
    #endregion

    #region Data item management
    /// <summary>
    /// Determines whether a given string is within currently allowed
    /// range of values or not
    /// </summary>
    /// <param name="listItem">the string to compare with</param>
    /// <returns>
    /// 	<para>true if the value is within range</para>
    /// 	<para>false otherwise</para>
    /// </returns>
    protected override bool IsInRange( string listItem )
    {
      bool b = true;

      if ( RangeCheckRequired &&
           ( Range != null ) )
      {
        foreach ( IValueRange vRange in Range.ForbiddenValues )
        {
          SetRange sRange = ( SetRange )vRange;

          foreach ( object tmp in sRange.Values )
          {
            Regex r = new Regex( ( string )tmp );

            if ( r.Match( listItem ).Success )
            {
              b = false;
              break;
            }
          }

          if ( !b )
          {
            break;
          }
        }

        // Check if it doesn't match any fobidden value
        // Check if it match one allowed value
        if ( b )
        {
          b = false;

          foreach ( IValueRange vRange in Range.AllowedValues )
          {
            SetRange sRange = ( SetRange )vRange;

            foreach ( object tmp in sRange.Values )
            {
              Regex r = new Regex( ( string )tmp );

              if ( r.Match( listItem ).Success )
              {
                b = true;
                break;
              }
            }

            if ( b )
            {
              break;
            }
          }
        }
      }

      return b;
    }
    #endregion
  }
}
