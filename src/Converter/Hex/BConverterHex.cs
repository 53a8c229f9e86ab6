/*
 * Parses hex, binary and "ID0x"-prefixed strings into integers, and formats integers as "0x" hex
 * text. The main parser strips an "ID0x" or "0x" prefix, hands long "0b" strings to
 * BConverterBinary, maps "true" and "false" to 1 and 0, and otherwise parses hex. Its overloads
 * report failure either through an out flag or by returning a default value. The other parsers
 * return the caller's default on empty or unparsable input.
 */
using System;
namespace Binder.Converter.Hex {
  public static class BConverterHex {
    private const  string strHexMarker   = "0x";
    private const  string strBinMarker   = "0b";
    private const  string strCANIDPrelude = "ID0x";
    public static uint ConvertStringHexOrBinOrCANID2UInt32(string strHexValue) {
      return BConverterHex.ConvertStringHexOrBinOrCANID2UInt32(strHexValue, 0);
    }
    public static uint ConvertStringHexOrBinOrCANID2UInt32(string strHexValue, uint uiDefaultValue) {
      if(string.IsNullOrEmpty(strHexValue)) { return uiDefaultValue; }
      bool blError = false;
      uint ui32Value = BConverterHex.ConvertStringHexOrBinOrCANID2UInt32(strHexValue, out blError);
      // Errors flagged by the parser give the caller's default instead of 0.
      if(blError) { return uiDefaultValue; }
      return ui32Value;
    }
    public static uint ConvertStringHexOrBinOrCANID2UInt32(string strValue, out bool ConvertError) {
      ConvertError = false;
      if(string.IsNullOrEmpty(strValue)) {
        ConvertError = true;
        return 0;
      }
      Int32 i32Position = strValue.IndexOf(":");
      // Any colon makes the input fail before parsing.
      if(i32Position >= 0) { ConvertError = true; return 0; }
      strValue = strValue.ToLower();
      if(strValue.StartsWith(strCANIDPrelude.ToLower()) == true) {
        strValue = strValue.Replace(strCANIDPrelude.ToLower(), "");
      } else if(strValue.StartsWith(strHexMarker) == true) {
        strValue = strValue.Replace(strHexMarker, "");
      } else if(strValue.StartsWith(strBinMarker) == true && strValue.Length >= 10) {
        uint ui32BinValue = 0;
        if(Binder.Converter.Binary.BConverterBinary.Convert32BitBinString2Uint(strValue, out ui32BinValue) == false) {
          return ui32BinValue;
        }
      } else {
        if(strValue == "true") { return 1; }
        if(strValue == "false") { return 0; }
      }
      try {
        // HexNumber allows surrounding white space but no prefix, so "1F" gives 31. Text with more
        // than eight significant digits overflows into the logged error path.
        return uint.Parse(strValue, System.Globalization.NumberStyles.HexNumber);
      } catch (Exception ex) {
        string strError = string.Empty;
        if(string.IsNullOrEmpty(strValue)) { strError = "strValue == Null or Empty"; } else { strError = "strValue == " + strValue; }
        new Binder.LogFile.BLogFile().LogEvents(strError, ex);
        ConvertError = true;
      }
      return 0;
    }
    public static string ConvertInt32ToHexString16Bit(Int32 i32Value) {
      try {
        // Values outside 0..65535 make Convert.ToUInt16 throw and give "0x0000"; 300 gives
        // "0x012C".
        UInt16 ui16Sat = Convert.ToUInt16(i32Value);
        return strHexMarker + ui16Sat.ToString("X4");
      } catch(Exception) { return "0x0000"; }
    }
    /// <summary>
    /// Always writes eight uppercase digits, so 255 gives "0x000000FF".
    /// </summary>
    public static string ConvertUInt32ToHexString(uint uiValue) { return strHexMarker + uiValue.ToString("X8"); }
    public static int ConvertHexString2Int32(string strHexValue, int iDefault) {
      if(string.IsNullOrEmpty(strHexValue)) { return iDefault; }
      // Removes the marker wherever it occurs, in either case.
      strHexValue = strHexValue.Replace(BConverterHex.strHexMarker, string.Empty);
      strHexValue = strHexValue.Replace("0X", string.Empty);
      try {
        // AllowHexSpecifier reads the digits as a two's-complement bit pattern, so "FFFFFFFF"
        // gives -1.
        return int.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
      } catch { return iDefault; }
    }
    public static uint ConvertHexString2UInt32(string strHexValue, uint ui32Default) {
      if(string.IsNullOrEmpty(strHexValue)) { return ui32Default; }
      strHexValue = strHexValue.Replace(BConverterHex.strHexMarker, string.Empty);
      strHexValue = strHexValue.Replace("0X", string.Empty);
      // Keeps only the last eight digits, so "123456789" parses as 0x23456789.
      if(strHexValue.Length > 8) { strHexValue = strHexValue.Substring(strHexValue.Length - 8, 8); }
      try {
        return uint.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
      } catch { return ui32Default; }
    }
    public static long ConvertHexString2Int64(string strHexValue, long i64Default) {
      if(string.IsNullOrEmpty(strHexValue)) { return i64Default; }
      strHexValue = strHexValue.Replace(BConverterHex.strHexMarker, string.Empty);
      strHexValue = strHexValue.Replace("0X", string.Empty);
      try {
        return long.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
      } catch { return i64Default; }
    }
    public static ulong ConvertHexString2UInt64(string strHexValue, ulong ui64Default) {
      if(string.IsNullOrEmpty(strHexValue)) { return ui64Default; }
      strHexValue = strHexValue.Replace(BConverterHex.strHexMarker, string.Empty);
      strHexValue = strHexValue.Replace("0X", string.Empty);
      try {
        return ulong.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
      } catch { return ui64Default; }
    }
    public static ushort ConvertHexString2UInt16(string strHexValue, ushort ui16Default) {
      // Unlike its siblings, this method strips no marker, so "0x1F" fails and returns the
      // default.
      if(string.IsNullOrEmpty(strHexValue)) { return ui16Default; }
      try {
        return ushort.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
      } catch { return ui16Default; }
    }
    public static float ConvertHexString2Float(string strHexValue) {
      try {
        // The parsed value's bytes are reversed before ToSingle. On a little-endian machine,
        // "0000803F" becomes the bytes 00 00 80 3F and gives 1.0f, so the string lists the float's
        // bytes in memory order. Null or invalid text gives NaN.
        Byte[] bytes = BitConverter.GetBytes(uint.Parse(strHexValue, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture));
        return (BitConverter.ToSingle(new Byte[] { bytes[3], bytes[2], bytes[1], bytes[0] }, 0));
      } catch { return float.NaN; }
    }
  }
}
