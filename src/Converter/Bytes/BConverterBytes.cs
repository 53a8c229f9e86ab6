/*
 * Converts between strings and byte arrays in a chosen text encoding, and between byte arrays and
 * hex digit strings. The encoding overloads pick an Encoding by the integer value of whatever Enum
 * is passed in. When no case matches they fall back to Encoding.Default, and on an exception they
 * log it through BLogFile and return null. The two hex methods run in opposite directions, each
 * with a flag that reverses byte order so a high-to-low string maps to a low-to-high array.
 */
using System;
using System.Text;
namespace Binder.Converter.Bytes {
  public static class BConverterBytes {
    /// <summary>
    /// Member order sets the integer values that the switches compare against.
    /// </summary>
    public enum enEncode { ASCII, UTF8, UTF7, UTF32, UNICODE, BIGENDIANUNICODE, DEFAULT };
    public static string ConvertBytes2String(byte[] bt) { return BConverterBytes.ConvertBytes2String(bt, enEncode.DEFAULT); }
    public static string ConvertBytes2String(byte[] bt, string strDefaultValue) {
      string strValue = BConverterBytes.ConvertBytes2String(bt, enEncode.DEFAULT);
      // Null comes back only for null input or a logged decoding error, and both cases give the
      // caller's default.
      if(strValue == null) { return strDefaultValue; }
      return strValue;
    }
    public static byte[] ConvertString2Bytes(string str) { return BConverterBytes.ConvertString2Bytes(str, enEncode.DEFAULT); }
    public static byte[] ConvertString2Bytes(string str, Enum enEnCode) {
      if(str == null) { return null; }
      try {
        switch(Convert.ToInt32(enEnCode)) {
          case (int)enEncode.DEFAULT: { return Encoding.Default.GetBytes(str); }
          case (int)enEncode.UTF7: { return Encoding.UTF7.GetBytes(str); }
          case (int)enEncode.UTF8: { return Encoding.UTF8.GetBytes(str); }
          case (int)enEncode.UTF32: { return Encoding.UTF32.GetBytes(str); }
          case (int)enEncode.ASCII: { return Encoding.ASCII.GetBytes(str); }
          case (int)enEncode.BIGENDIANUNICODE: { return Encoding.BigEndianUnicode.GetBytes(str); }
          case (int)enEncode.UNICODE: { return Encoding.Unicode.GetBytes(str); }
        }
      } catch(Exception ex) { new Binder.LogFile.BLogFile().LogEvents(ex); return null; }
      return (Encoding.Default.GetBytes(str));
    }
    public static string ConvertBytes2String(byte[] bt, Enum enEnCode) {
      if(bt == null) { return null; }
      try {
        switch(Convert.ToInt32(enEnCode)) {
          case (int)enEncode.DEFAULT: { return Encoding.Default.GetString(bt); }
          case (int)enEncode.UTF7: { return Encoding.UTF7.GetString(bt); }
          case (int)enEncode.UTF8: { return Encoding.UTF8.GetString(bt); }
          case (int)enEncode.UTF32: { return Encoding.UTF32.GetString(bt); }
          case (int)enEncode.ASCII: { return Encoding.ASCII.GetString(bt); }
          case (int)enEncode.BIGENDIANUNICODE: { return Encoding.BigEndianUnicode.GetString(bt); }
          case (int)enEncode.UNICODE: { return Encoding.Unicode.GetString(bt); }
        }
      } catch(Exception ex) { new Binder.LogFile.BLogFile().LogEvents(ex); return null; }
      return Encoding.Default.GetString(bt);
    }
    public static byte[] ConvertHexString2Bytes(string strHexValue, bool blStringIsInHighToLowByteOrder) {
      return BConverterBytes.ConvertHexString2Bytes(strHexValue, blStringIsInHighToLowByteOrder, true);
    }
    public static byte[] ConvertHexString2Bytes(string strHexValue, bool blStringIsInHighToLowByteOrder, bool AddZeroInFrontIfCountIsUneven) {
      if(string.IsNullOrEmpty(strHexValue) == true) { return null; }
      strHexValue = strHexValue.Trim();
      // Spaces and dashes are removed first, so "01 23" and "01-23" read the same as "0123".
      if(strHexValue.Contains(' '.ToString()) == true) { strHexValue = strHexValue.Replace(' '.ToString(), string.Empty); }
      if(strHexValue.Contains('-'.ToString()) == true) { strHexValue = strHexValue.Replace('-'.ToString(), string.Empty); }
      if(string.IsNullOrEmpty(strHexValue) == true) { return null; }      
      Int32 i32Rest = 0;
      // An odd digit count is padded with one zero in front or at the end: "123" becomes "0123",
      // giving {0x01, 0x23}, or "1230", giving {0x12, 0x30}.
      Math.DivRem(strHexValue.Length, 2, out i32Rest);
      if(i32Rest > 0) {
        if(AddZeroInFrontIfCountIsUneven) { strHexValue = "0" + strHexValue; } else { strHexValue = strHexValue + "0"; }
      }
      Byte[] bt = null;
      try {
        bt = new Byte[strHexValue.Length / 2];
        Int32 i32Index = 0;
        // Reads two hex digits per byte. Any non-hex pair makes Byte.Parse throw, which is logged
        // and yields null.
        for(int i = 0; i < bt.Length; i++) { bt[i] = Byte.Parse(strHexValue.Substring(i32Index, 2), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture); i32Index = i32Index + 2; }
      } catch(Exception ex) { new Binder.LogFile.BLogFile().LogEvents(ex); return null; }
      // With the flag set the array is reversed, so "0123" returns {0x23, 0x01}.
      if(blStringIsInHighToLowByteOrder) { Array.Reverse(bt); }
      return bt;
    }
    public static string ConvertBytes2HexString(byte[] bt, bool blStringInHighToLowByteOrder) {
      // Works on a copy so the caller's array keeps its order. BitConverter.ToString gives
      // "01-23", and the dashes are stripped to leave "0123".
      if(blStringInHighToLowByteOrder) { bt = (byte[])bt.Clone(); Array.Reverse(bt); }
      return BitConverter.ToString(bt, 0, bt.Length).Replace("-", string.Empty);
    }
  }
}
