using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes
{
  /// <summary>
  /// Representation of list of Int16 attribute
  /// </summary>
  public sealed class ListOfInt16Attribute
    : ListTemplateAttribute<Int16>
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
                                                                      Int16.MinValue.ToString( CultureInfo.InvariantCulture ),
                                                                      ";",
                                                                      Int16.MaxValue.ToString( CultureInfo.InvariantCulture ),
                                                                      "]." );
    #endregion

    #region List format
    private class Int16ListConverter
      : ListTemplateAttribute<Int16>.ListConverter
    {
      public Int16ListConverter()
      {
        ListStringFormatData = new ListStringFormatDataClass();
        ListStringFormatData.ListAppendFormat = _ListAppendFormat;
        ListStringFormatData.ListStartFormat = _ListStartFormat;
        ListStringFormatData.ListEndFormat = _ListEndFormat;
        ListStringFormatData.ListItemSeparator = _ItemSeparator;
      }

      public override string ConvertItemToString( Int16 item )
      {
        return item.ToString( CultureInfo.InvariantCulture );
      }

      public override ConvertStringToItemResult ConvertStringToItem( string itemValue )
      {
        ConvertStringToItemResult res = new ConvertStringToItemResult();

        Int16 val;

        res.IsValid = Int16.TryParse( itemValue, out val );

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
    private static readonly ListOfInt16Attribute.Int16ListConverter _StringListConverter = new Int16ListConverter();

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
    public ListOfInt16Attribute( IDataType type, string myId, bool asConstant, string initialValue )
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
