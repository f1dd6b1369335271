/*
 * Shared named constants: first indexes, steps and empty sizes for lists, stacks, arrays and
 * strings, values for hexadecimal parsing, file-name search pieces and Windows keyboard message
 * IDs.
 */
using System.Xml;

namespace Tools.Xml {
  public static class ConstantValues
  {
    #region Common
    public const   int    _ListFirstIndex                     = 0;
    public const   int    _ListIndexStep                      = 1;
    public const   int    _ListEmptyCount                     = 0;
    public const   int    _ListInvalidIndex                   = -1;
    
    public const   int    _StackEmptyCount                    = 0;
    
    public const   int    _ArrayFirstIndex                    = 0;
    public const   int    _ArrayIndexStep                     = 1;
    public const   int    _ArrayEmptyLength                   = 0;
    
    public const   int    _StringStartIndex                   = 0;
    public const   int    _StringIndexUnit                    = 1;
    public const   int    _StringEmptyLength                  = 0;
    /// <summary>
    /// This is the zero that string comparison methods return for equal strings.
    /// </summary>
    public const   int    _StringCompareEqualityValue         = 0;
    
    public const   int    _IntegerZeroValue                   = 0;
    public const   int    _IntegerOneValue                    = 1;
    public const   int    _IntegerTwoValue                    = 2;
    
    /// <summary>
    /// Each byte takes two characters in base 16 text, so 255 is written as FF.
    /// </summary>
    public const   int    _HexadecimalCharSize                = 2;
    public const   int    _IntegerHexadecimalBaseValue        = 16;
    
    /// <summary>
    /// Joined with the separator and extension below, these give the search pattern *.dll for
    /// assembly files.
    /// </summary>
    public const   string _FileNameSearchFullJoker            = "*";
    public const   string _FileNameExtensionSeparator         = ".";
    
    public const   string _FileNameAssemblyExtension          = "dll";
    #endregion
    
    #region Windows Key Messages IDs
    /// <summary>
    /// These are Win32 keyboard message IDs; the SYS variants are sent when Alt is held or F10 is
    /// pressed.
    /// </summary>
    public const int WM_SYSKEYDOWN = 0x0104;
    public const int WM_SYSKEYUP = 0x0105;
    public const int WM_KEYDOWN = 0x0100;
    public const int WM_KEYUP = 0x0101;
    #endregion
  }
}
