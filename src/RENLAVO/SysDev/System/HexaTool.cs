using System;
using System.Globalization;

namespace RENLAVO.SysDev.System
{
  /// <summary>
  /// This class regroups static methods which ease hexa strings manipulations.
  /// </summary>
  public static class HexaTool
  {
    /// <summary>
    /// Converts a hexa string into an array of byte.
    /// </summary>
    /// <param name="hexaString">The hexa string to convert.</param>
    /// <returns>The array of byte.</returns>
    public static byte[] HexaStringToByteArray(String hexaString)
    {
      int arraySize = hexaString.Length / 2;
      byte[] result = new byte[arraySize];
      for (int i = 0; i < arraySize; i++)
      {
        result[i] = Byte.Parse(hexaString.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier);
      }
      return result;
    }

    /// <summary>
    /// Converts an array of byte into a hexa string.
    /// </summary>
    /// <param name="byteArray">The byte array to convert.</param>
    /// <returns>The resulting string regarding the bytes.</returns>
    public static String ByteArrayToHexaString(byte[] byteArray)
    {
      String result = "";
      byte[] bufferByte = new byte[1];
      int arraySize = byteArray.Length;
      for (int i = 0; i < arraySize; i++)
      {
        bufferByte[0] = byteArray[i];
        result += BitConverter.ToString(bufferByte);
      }
      return result;
    }
  }
}
