using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes
{
  /// <summary>
  /// Representation of list of UInt32 attribute
  /// </summary>
  public sealed class ListOfUInt32Attribute
    : ListTemplateAttribute<UInt32>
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

    /// <summary>
    /// Error message
    /// </summary>
    private static readonly string _ErrorMsgBadValue = string.Concat( "{0} should be a number in range [",
                                                                      UInt32.MinValue.ToString( CultureInfo.InvariantCulture ),
                                                                      ";",
                                                                      UInt32.MaxValue.ToString( CultureInfo.InvariantCulture ),
                                                                      "]." );
    #endregion

    #region List format
    private class UInt32ListConverter
      : ListTemplateAttribute<UInt32>.ListConverter
    {
      public UInt32ListConverter()
      {
        ListStringFormatData = new ListStringFormatDataClass();
        ListStringFormatData.ListAppendFormat = _ListAppendFormat;
        ListStringFormatData.ListStartFormat = _ListStartFormat;
        ListStringFormatData.ListEndFormat = _ListEndFormat;
        ListStringFormatData.ListItemSeparator = _ItemSeparator;
      }

      public override string ConvertItemToString( UInt32 item )
      {
        return item.ToString( CultureInfo.InvariantCulture );
      }

      public override ConvertStringToItemResult ConvertStringToItem( string itemValue )
      {
        ConvertStringToItemResult res = new ConvertStringToItemResult();

        UInt32 val;

        res.IsValid = UInt32.TryParse( itemValue, out val );

        if ( !res.IsValid )
        {
          throw new ArgumentException( string.Format( CultureInfo.InvariantCulture,
                                                      _ErrorMsgBadValue,
                                                      itemValue ) );
        }
        else
        {
          res.Item = val;
        }

        return res;
      }
    }
    #endregion

    #region Constructors and serialization methods
    private static readonly ListOfUInt32Attribute.UInt32ListConverter _StringListConverter = new UInt32ListConverter();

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
    public ListOfUInt32Attribute( IDataType type, string myId, bool asConstant, string initialValue )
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
  }
}
