/*
 * Converts between unsigned integers and their bits, held as bool arrays indexed from the low bit
 * or as "0b"-prefixed strings of 0 and 1.
 */
using System;
using Binder.Converter.Hex;
namespace Binder.Converter.Binary {
  public static class BConverterBinary {
    private const  string strBinMarker   = "0b";
    public static bool[] ConvertUInt16ToBoolArray(UInt16 ui16Value) {
      bool[] blArr = new bool[16];
      UInt16 ui16Offset = 0x0001;
      // Index i receives bit i, so 0x0005 gives true at indices 0 and 2.
      for(int i = 0; i < blArr.Length; i++) {
        UInt16 ui16Temp = (UInt16)(ui16Value & ui16Offset);
        blArr[i] = ui16Temp > 0 ? true : false;
        ui16Offset = (UInt16)(ui16Offset << 1);
      }
      return blArr;
    }
    public static UInt16 ConvertBoolArrayToUIn16(bool[] blArray) {
      UInt16 ui16Ret = 0;
      if(blArray == null) { return 0; }
      if(blArray.Length == 0) { return 0; }
      for(int i = 0; i < blArray.Length; i++) {
        try {
          // Each true element adds 2^i. From index 16 on, the term no longer fits a UInt16, so
          // Convert throws and the catch skips that element.
          ui16Ret += Convert.ToUInt16(Convert.ToUInt16(blArray[i]) * Math.Pow(2, i));
        } catch { }
      }
      return ui16Ret;
    }
    public static string ConvertUInt32ToBinaryString(uint ui32Value) {
      string strRet = string.Empty;
      // Prepends one digit per bit from the low end and always writes 32 digits, so 5 gives "0b",
      // 29 zeros and "101".
      for(int i = 0; i < 32; i++) {
        if((ui32Value & 0x1) > 0) {
          strRet = "1" + strRet;
        } else {
          strRet = "0" + strRet;
        }
        ui32Value = ui32Value >> 1;
      }
      return strBinMarker + strRet;
    }
    /// <summary>
    /// Returns false on success and true for null input or for any character other than 0 or 1.
    /// Only the last 32 characters count, so "0b101" yields 5.
    /// </summary>
    public static bool Convert32BitBinString2Uint(string strBinValue, out uint ui32Value) {
      ui32Value = 0;
      if(strBinValue == null) { return true; }
      strBinValue = strBinValue.ToLower();
      strBinValue = strBinValue.Replace(strBinMarker, string.Empty).Trim();
      for(int i = 0; i < strBinValue.Length; i++) {
        if(i > 31) { break; }
        if(strBinValue.Substring(strBinValue.Length - (i + 1), 1) != "0") {
          if(strBinValue.Substring(strBinValue.Length - (i + 1), 1) == "1") {
            ui32Value = ui32Value + (uint)Math.Pow(2, i);
          } else {
            return true;
          }
        }
      }
      return false;
    }
  }
}
