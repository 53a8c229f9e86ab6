/*
 * Maps an Int32 onto UInt16: zero or negative gives 0, and anything above 65535 gives the default.
 */
using System;
namespace Binder.Converter.Numbers {
  public static class BConverterNumbers {
    public static UInt16 ConvertInt32ToUInt16(Int32 i32Value, UInt16 ui16Default) {
      if(i32Value <= 0) { return 0; }
      try {
        return Convert.ToUInt16(i32Value);
      } catch { return ui16Default; }
    }
  }
}
