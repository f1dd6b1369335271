using System;
using System.Collections;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes
{
  /// <summary>
  /// <para>
  /// Describes the list items formatization data
  /// </para>
  /// <para>
  /// Internally, all lists share the same format, but this format is likely to vary
  /// from a list to another, it's why data about combination of strings are used so.
  /// </para>
  /// </summary>
  public class ListBaseAttributeConstants
  {
    /// <summary>
    /// Allows appending specific attribute as a constant default list item format string
    /// </summary>
    public const string _ListAppendFormatDefault = "+";

    /// <summary>
    /// Allows defining the end of default list item format string
    /// </summary>
    public const string _ListEndFormatDefault = "}";

    /// <summary>
    /// Allows defining default list item format string
    /// </summary>
    public const string _ListItemSeparatorDefault = "§";

    /// <summary>
    /// Allows defining the start of default list item format string
    /// </summary>
    public const string _ListStartFormatDefault = "{";
  }

  /// <summary>
  /// List base attribute kind to store raw list items
  /// </summary>
  public abstract class ListBaseAttribute
    : Attribute
  {
    #region Constructors

    /// <summary>
    /// Constructs the attribute with its type, value and attribute identifier
    /// </summary>
    /// <param name="type">Attribute data type</param>
    /// <param name="myId">Attribute id</param>
    /// <param name="asConstant">
    /// 	<para><b>True</b> if the value is a constant</para>
    /// 	<para><b>False</b> otherwise</para>
    /// </param>
    /// <param name="initialValue">Attribute initial value</param>
    protected ListBaseAttribute( IDataType type, string myId, bool asConstant, string initialValue )
      : base( type, myId, asConstant, initialValue )
    {
    }
    #endregion

    #region List management
    #region Properties
    /// <summary>
    /// Gets the number of items in the list
    /// </summary>
    public abstract int Count
    {
      get;
    }
    #endregion

    #region Item management

    /// <summary>
    /// Returns the item at index position
    /// </summary>
    /// <param name="position">Position of the item</param>
    /// <returns>The item value in the list</returns>
    public abstract string GetItemAsString( int position );

    /// <summary>
    /// Returns a boolean value indicating if the list contains the item
    /// </summary>
    /// <param name="value">The value to find in the list</param>
    /// <returns>True if the item was found, false otherwise.</returns>
    public abstract bool ContainsAsString( string value );

    /// <summary>
    /// Returns the index of the first occurrence of the item
    /// </summary>
    /// <param name="value">The value to find in the list</param>
    /// <returns>Position of the item in the list if it exists, otherwise the special value, -1</returns>
    public abstract int IndexOfAsString( string value );

    /// <summary>
    /// Returns the index of the first occurrence of the item, at the position given with startIndex
    /// </summary>
    /// <param name="value">Value to find</param>
    /// <param name="startIndex">Position to start the search</param>
    /// <returns>Position of the item in the list if it exists, otherwise the special value, -1</returns>
    public abstract int IndexOfAsString( string value, int startIndex );
    #endregion

    #region List manipulation
    /// <summary>
    /// Gets the attribute internal value as an IList
    /// </summary>
    /// <returns>The object representation of the value via its internal format</returns>
    public abstract IList AsList();

    /// <summary>
    /// Returns the object representation of the value writable via its storable format
    /// </summary>
    /// <returns>The object representation of the value writable via its storable format</returns>
    public abstract IList PersistedValueAsList();

    /// <summary>
    /// Removes the item at the index position
    /// </summary>
    /// <param name="position">Position in the list to remove</param>
    public abstract void RemoveAt( int position );

    /// <summary>
    /// Removes the item at the index position
    /// </summary>
    /// <param name="position">Position in the list to remove</param>
    /// <param name="applyToPersistedValue">Apply the change to the persisted value</param>
    public abstract void RemoveAt( int position, bool applyToPersistedValue );
    #endregion
    #endregion

    #region Constants

    /// <summary>
    /// Indicates that the item was not found
    /// </summary>
    protected const int _ReturnCodeItemNotFound = -1;
    #endregion
  }
}
