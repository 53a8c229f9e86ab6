/*
 * Converts text into tables, ASCII-only strings and typed values, and formats values back to text.
 * ConvertString picks its target by the runtime type of the default value. It routes prefixed hex,
 * binary and identifier strings through BConverter first, and falls back to the default whenever
 * parsing fails. Convert2String prints floating values through decimal with invariant number
 * formatting.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Binder.Converter.Bytes;
using Binder.Converter.Hex;
using Binder.Converter.TimeAndDate;
namespace Binder.Converter.Strings {
  public static class BConverterStrings {
    public static string[][] ConvertStringTo2DStringArray(string str, string strSepRow, string strSepColumn) {
      if(string.IsNullOrEmpty(str) == true) { return null; }
      if(string.IsNullOrEmpty(strSepRow) == true) { return null; }
      if(string.IsNullOrEmpty(strSepColumn) == true) { return null; }
      // Regex.Escape makes both separators literal, so characters such as "|" or "." split only
      // where they actually appear.
      string[] strRowCollOne = System.Text.RegularExpressions.Regex.Split(str, System.Text.RegularExpressions.Regex.Escape(strSepRow));
      if(strRowCollOne == null) { return null; }
      if(strRowCollOne.Length == 0) { return null; }
      int i32NumberofNullRows = 0;
      string[][] strArrReturnIfReady = new string[strRowCollOne.Length][];
      for(int i32rowCounter = 0; i32rowCounter < strRowCollOne.Length; i32rowCounter++) {
        if(strRowCollOne[i32rowCounter] != null) {
          // Rows are trimmed and blank ones dropped, with later rows moved up by the count of
          // dropped rows. Columns keep their spaces, so "a; b|  |c" split by "|" and ";" gives
          // [["a"," b"],["c"]].
          string strSingleRow = strRowCollOne[i32rowCounter].Trim();
          if(string.IsNullOrEmpty(strSingleRow) == false) {
            string[] strColumnsSingleRow = System.Text.RegularExpressions.Regex.Split(strSingleRow, System.Text.RegularExpressions.Regex.Escape(strSepColumn));
            if((strColumnsSingleRow != null) && ((strColumnsSingleRow.Length > 0))) {
              strArrReturnIfReady[i32rowCounter - i32NumberofNullRows] = new string[strColumnsSingleRow.Length];
              Array.Copy(strColumnsSingleRow, strArrReturnIfReady[i32rowCounter - i32NumberofNullRows], strColumnsSingleRow.Length);
              continue;
            }
          }
        }
        i32NumberofNullRows++;
      }
      if(i32NumberofNullRows > 0) {
        // Shrinks the array by the number of dropped rows, removing the unused slots at its end.
        // If every row is blank, the result is an empty array, not null.
        Array.Resize(ref strArrReturnIfReady, strArrReturnIfReady.Length - i32NumberofNullRows);
      }
      return strArrReturnIfReady;
    }
    public static string UTF8_2_ANSCII(string str) {
      System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
      // ASCIIEncoding replaces each character outside ASCII with "?", so "é" comes back as "?".
      byte[] byteArray = asciiEncoding.GetBytes(str);
      return asciiEncoding.GetString(byteArray);
    }
    public static TValue ConvertString<TValue>(string strValue, TValue DefaultValue) {
      if(string.IsNullOrEmpty(strValue) == true) { return DefaultValue; }
      if((typeof(TValue)) == (typeof(string))) {
        if(strValue == null) { return DefaultValue; }
        return (TValue)Convert.ChangeType(strValue, typeof(string));
      }
      strValue = strValue.ToLower();
      // A converted prefix becomes decimal text, which the branches below parse as an ordinary
      // number.
      if(strValue.StartsWith("0x") == true || strValue.StartsWith("0b") == true || strValue.StartsWith("id0x") == true) { strValue = BConverter.ConvertStringHexOrBinOrCANID2UInt32(strValue).ToString(); }
      // For numeric targets, true and false become 1 and 0; a bool target keeps the words.
      if(strValue == "true" && (typeof(TValue) != typeof(bool))) { strValue = "1"; }
      if(strValue == "false" && (typeof(TValue) != typeof(bool))) { strValue = "0"; }
      try {
        // The branches test DefaultValue, not TValue, so a null default never matches and is
        // logged below. Floating types read a comma as the decimal point under the invariant
        // culture: "3,5" gives 3.5. By contrast, "1,234.5" turns into "1.234.5", fails, and
        // returns the default.
        if(DefaultValue is float) { return (TValue)Convert.ChangeType((strValue.Replace(",", ".")), typeof(float), System.Globalization.CultureInfo.InvariantCulture.NumberFormat); }
        if(DefaultValue is double) { return (TValue)Convert.ChangeType((strValue.Replace(",", ".")), typeof(double), System.Globalization.CultureInfo.InvariantCulture.NumberFormat); }
        if(DefaultValue is decimal) { return (TValue)Convert.ChangeType((strValue.Replace(",", ".")), typeof(decimal), System.Globalization.CultureInfo.InvariantCulture.NumberFormat); }
        if(DefaultValue is sbyte) { return (TValue)Convert.ChangeType(strValue, typeof(sbyte)); }
        if(DefaultValue is Int16) { return (TValue)Convert.ChangeType(strValue, typeof(Int16)); }
        if(DefaultValue is Int32) { return (TValue)Convert.ChangeType(strValue, typeof(Int32)); }
        if(DefaultValue is Int64) { return (TValue)Convert.ChangeType(strValue, typeof(Int64)); }
        if(DefaultValue is byte) { return (TValue)Convert.ChangeType(strValue, typeof(byte)); }
        if(DefaultValue is UInt16) { return (TValue)Convert.ChangeType(strValue, typeof(UInt16)); }
        if(DefaultValue is UInt32) { return (TValue)Convert.ChangeType(strValue, typeof(UInt32)); }
        if(DefaultValue is UInt64) { return (TValue)Convert.ChangeType(strValue, typeof(UInt64)); }
        if(DefaultValue is DateTime) { return (TValue)Convert.ChangeType(strValue, typeof(DateTime), System.Globalization.CultureInfo.InvariantCulture.NumberFormat); }
        if(DefaultValue is bool) { return (TValue)Convert.ChangeType(BConverterStrings.ConvertString2Bool(strValue), typeof(bool)); }
      } catch { return DefaultValue; }
      // Reached only when no branch matched the default's type. Parse failures, including
      // overflow, return the default in the catch above without logging.
      new Binder.LogFile.BLogFile().LogEvents("VarType not defined in BConverter().Convert<TValue> : " + typeof(TValue).ToString());
      return DefaultValue;
    }
    private static bool ConvertString2Bool(string strValue) {
      if(string.IsNullOrEmpty(strValue) == true) { return false; }
      // The input is first replaced by the decimal text returned by
      // BConverter.ConvertStringHexOrBinOrCANID2UInt32, and a nonzero number gives true.
      // Convert.ToBoolean and the literal words are tried only if that text is not a number.
      strValue = BConverter.ConvertStringHexOrBinOrCANID2UInt32(strValue).ToString();
      if(string.IsNullOrEmpty(strValue) == true) { return false; }
      try {
        return (Convert.ToUInt32(strValue) != 0);
      } catch { }
      try {
        return (Convert.ToBoolean(strValue));
      } catch { }
      strValue = strValue.ToLower();
      if(strValue == "false") { return false; }
      if(strValue == "true") { return true; }
      new Binder.LogFile.BLogFile().LogEvents("Convert to Boolean not possible for string: " + strValue);
      return false;
    }
    public static string Convert2String<TValue>(TValue Value, string strDefault) { return BConverterStrings.Convert2String(Value, strDefault, System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalDigits); }
    public static string Convert2String<TValue>(TValue Value, string strDefault, int i32NumberDecimalDigitsFloatingPoint) {
      try {
        if(Value is float && (float.IsNaN(Convert.ToSingle(Value))) == true) { return strDefault; }
        if(Value is double && (double.IsNaN(Convert.ToDouble(Value))) == true) { return strDefault; }
        if(Value is float || (Value is double || Value is decimal)) {
          // Converting to decimal throws for infinities and for values beyond decimal range; this
          // is logged and returns the default.
          decimal dc = Convert.ToDecimal(Value);
          // Culture "" is the invariant culture, so "N" groups thousands with "," and uses "." for
          // decimals: 1234.5f with 2 digits gives "1,234.50".
          System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo("").NumberFormat;
          nfi.NumberDecimalDigits = i32NumberDecimalDigitsFloatingPoint;
          string strConv = dc.ToString("N", nfi);
          if(string.IsNullOrEmpty(strConv)) { return strDefault; }
          return strConv;
        }
        // Other types use their own ToString. A null Value throws there and also ends in the
        // default.
        return Value.ToString();
      } catch(Exception ex) {
        new Binder.LogFile.BLogFile().LogEvents(ex);
        return strDefault;
      }
    }
  }
}
