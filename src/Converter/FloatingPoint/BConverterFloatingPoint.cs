/*
 * Converts single-precision floats to raw bits and formatted text, and builds them from decimals
 * or byte arrays, answering failures with a fallback value.
 */
using System;
namespace Binder.Converter.FloatingPoint {
  public static class BConverterFloatingPoint {
    public static UInt32 Float2UIn32IEEEReprensentation(float flValue) {
      try {
        // Reinterprets the float's bits, so 1.0f gives 0x3F800000.
        return BitConverter.ToUInt32(BitConverter.GetBytes(flValue), 0);
      } catch(Exception ex) { new Binder.LogFile.BLogFile().LogEvents(ex); return 0; }
    }
    public static string ConvertFloat2String(float flValue, string strFormat_NullIfMaxPrecision) {
      if(Single.IsNaN(flValue) == true) { return ""; }
      // A null format uses "R" so the text parses back to the same float. NaN gives an empty
      // string before any formatting.
      if(strFormat_NullIfMaxPrecision == null) { return flValue.ToString("R"); }
      return flValue.ToString(strFormat_NullIfMaxPrecision);
    }
    public static string ConvertFloat2StringAndRound(float flValue, int iDigit_Minus1IfNotUsed) {
      if(Single.IsNaN(flValue) == true) { return ""; }
      if(iDigit_Minus1IfNotUsed >= 0) {
        try {
          // Math.Round accepts only 0 to 15 digits. Larger counts throw, which is logged and
          // returns an empty string.
          flValue = (float)Math.Round(flValue, iDigit_Minus1IfNotUsed, MidpointRounding.AwayFromZero);  // Needed because of stupid value for example 4 is 3,999999 .
        } catch(Exception ex) { new Binder.LogFile.BLogFile().LogEvents(ex); return string.Empty; }
      }
      return BConverter.Convert2String<float>(flValue);
    }
    public static float ConvertDecimal2Float(decimal dc, float flDefault) {
      try {
        return Convert.ToSingle(dc);
      } catch { return flDefault; }
    }
    public static float ConvertBytes2Float(Byte[] bt, float flDefault) {
      if(bt == null) { return flDefault; }
      // Only exactly four bytes are read, in the machine's byte order.
      if(bt.Length != 4) { return flDefault; }
      try {
        return BitConverter.ToSingle(bt, 0);
      } catch { return flDefault; }
    }
  }
}
