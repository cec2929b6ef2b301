/*
 * Converts text to and from UTF-8 Base64 and computes a 32-bit integer hash of a string. The
 * Base64 helpers rethrow any failure as a plain Exception whose message starts with the helper's
 * name. HashString mixes the characters four at a time and then runs a final scrambling pass.
 */
using System;
using System.Text;

namespace WelveVex
{
  /// <summary>
  /// Summary description for TextConverter.
  /// </summary>
  public class TextConverter
  {
    public TextConverter()
    {
      
    }
    /// <summary>
    /// takes encoded data and decodes it into a string
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string base64Decode(string data)
    {
      // Invalid Base64 raises FormatException and null raises ArgumentNullException; both arrive
      // wrapped. An empty string decodes to an empty byte array and so to an empty string.
      try
      {
        System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
        System.Text.Decoder utf8Decode = encoder.GetDecoder();

        // Decode and return value
        byte[] todecode_byte = Convert.FromBase64String(data);
        // Counts the characters first so the array is exactly sized before decoding into it.
        int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
        char[] decoded_char = new char[charCount];
        utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
        return new String(decoded_char);
      }
      catch (Exception e)
      {
        throw new Exception("Error in base64Decode" + e.Message);
      }
    }
    /// <summary>
    /// Takes a string and returns base64 encoded data
    /// </summary>
    /// <param name="data"></param>
    /// <returns>base64 encoded data</returns>
    /// <remarks></remarks>
    public static string base64Encode(string data)
    {
      try
      {
        // Example: "Hi" becomes the bytes 0x48 0x69, which encode as "SGk=". A null input fails in
        // GetBytes and is rethrown wrapped.
        byte[] encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
        return Convert.ToBase64String(encData_byte);
      }
      catch (Exception e)
      {
        throw new Exception("Error in base64Encode" + e.Message);
      }
    }

    /// <summary>
    /// Null hashes to 0. The loop consumes four characters per pass, the switch folds in the one to
    /// three left over, and the final shifts spread the bits across the result. Example: a
    /// 7-character string gives rem = 7 &amp; 3 = 3 and one loop pass over positions 0 to 3, after
    /// which case 3 reads positions 4 to 6.
    /// </summary>
    public static int HashString(string str)
    {
      if (str == null)
          return 0;

      int len = str.Length;
      // Fixed seed, so an empty string still goes through the final mixing from this value rather
      // than returning 0.
      int accumulator = 0x12345678;

      int tmp;
      int rem = len & 3;
      int pos = 0;
      len >>= 2;
      while (len-- > 0)
      {
        accumulator += str[pos + 1] << 8 + str[pos];
        tmp = (str[pos + 3] << 8 + str[pos + 2]) << 11 ^ accumulator;
        accumulator= accumulator<<16 ^ tmp;
        pos += 4;
        accumulator += accumulator >> 11;
      }
      switch (rem)
      {
        case 3 : accumulator += str[pos+1] << 8 + str[pos];
          accumulator ^= accumulator << 16;
          accumulator ^= str[pos+2] << 18;
          accumulator += accumulator >> 11;
          break;
        case 2 :
          accumulator += str[pos+1] << 8 + str[pos];
          accumulator ^= accumulator << 11;
          accumulator += accumulator >> 17;
          break;
        case 1 :
          accumulator += str[pos];
          accumulator ^= accumulator << 10;
          accumulator += accumulator >> 1;
          break;
        default : break;
      }

      // Final mixing steps, where each shift-and-combine spreads a change in any character across
      // the whole value. Int arithmetic here wraps on overflow in the default unchecked context.
      accumulator ^= accumulator << 3;
      accumulator += accumulator >> 5;
      accumulator ^= accumulator << 2;
      accumulator += accumulator >> 15;
      accumulator ^= accumulator << 10;

      return accumulator;
    }
  }
}
