/*
 * Converts between DateTime values, tick counts and fixed-width time and date strings. Times are
 * written either as "HH:mm:ss" with an optional ",fff" part, or as digit-only forms for file
 * names. ConvertTimeStringForFiles2String24h turns those digit forms back into the separated form
 * that ConvertTimeString24h2DateTime reads.
 */
using System;
using Binder.Converter.Hex;
using Binder.Converter.Strings;
namespace Binder.Converter.TimeAndDate {
  public static class BConverterTimeAndDate {
    private const char chTimeSeperator = ':';
    private const char chMSecSeperator = ',';
    public static char GetTimeSeperator { get { return BConverterTimeAndDate.chTimeSeperator; } }
    /// <summary>
    /// A DateTime tick is 100 ns, so 10,000 ticks make a millisecond. Seconds are computed from
    /// whole milliseconds, dropping any remainder below one.
    /// </summary>
    public static float ConvertDateTimeTicks2Sec(long i64Ticks) { return (float)(BConverterTimeAndDate.ConvertDateTimeTicks2MSec(i64Ticks) / 1000.0); }
    public static long ConvertDateTimeTicks2MSec(long i64Ticks) { return i64Ticks / 10000L; }
    /// <summary>Is used to convert Date and Time to a timestamp in the form "yyyyMMddHHmmss", e.g. 20150916202132</summary>
    public static string ConvertDateTime2TimeStamp(DateTime dt, bool blIncludeMilliseconds) {
      string strTimeStamp = dt.Year.ToString("D4") + dt.Month.ToString("D2") + dt.Day.ToString("D2") +
                            dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2");
      if(blIncludeMilliseconds == true) {
        // Milliseconds add three digits, giving 17 characters for four-digit years.
        strTimeStamp += dt.Millisecond.ToString("D3");
      }
      return strTimeStamp;
    }
    public static string ConvertDateTime2TimeString24h(DateTime dt)     { return ConvertDateTime2TimeString24h(dt, false); }
    public static string ConvertDateTime2TimeString24h(DateTime dt, bool blIncludeMillisecond) {
      string strTimeOfDay = dt.Hour.ToString("D2") + BConverterTimeAndDate.chTimeSeperator + dt.Minute.ToString("D2") + BConverterTimeAndDate.chTimeSeperator + dt.Second.ToString("D2");
      if(blIncludeMillisecond == true) {
        strTimeOfDay += "," + dt.Millisecond.ToString("D3");
      }
      return strTimeOfDay;
    }
    public static DateTime ConvertTimeString24h2DateTime(string strTime, DateTime dtDefault) {
      if(string.IsNullOrEmpty(strTime) == true) { return dtDefault; }
      string strMilliseconds = null;
      if(strTime.Contains(BConverterTimeAndDate.chMSecSeperator.ToString()) == true) {
        int i32IndexOfAfterMsSeperator = strTime.IndexOf(BConverterTimeAndDate.chMSecSeperator);        
        // Everything after the first comma is taken as milliseconds and read as an integer, so
        // ",5" adds 5 ms and ",789" adds 789 ms.
        strMilliseconds = strTime.Substring(i32IndexOfAfterMsSeperator + 1, strTime.Length - (i32IndexOfAfterMsSeperator + 1));
        // Removes that part so the split below sees only hours, minutes and seconds.
        strTime = strTime.Replace("," + strMilliseconds, string.Empty);
      }
      string[] strTimeSplit = strTime.Split(BConverterTimeAndDate.GetTimeSeperator);
      if(strTimeSplit == null) { return dtDefault; }
      // Fewer than three fields give the default; any extra fields are ignored.
      if(strTimeSplit.Length < 3) { return dtDefault; }
      // Starts from default(DateTime), so the result carries the time on 1 January of year 1, and
      // hours of 24 or more roll into the next day.
      DateTime time = default(DateTime);
      time = time.AddHours(BConverter.ConvertString<int>(strTimeSplit[0], 0));
      time = time.AddMinutes(BConverter.ConvertString<int>(strTimeSplit[1], 0));
      time = time.AddSeconds(BConverter.ConvertString<int>(strTimeSplit[2], 0));
      if(string.IsNullOrEmpty(strMilliseconds) == false) { time = time.AddMilliseconds(BConverter.ConvertString<int>(strMilliseconds, 0)); }
      return time;
    }
    public static string ConvertTimeStringForFiles2String24h(string strTime, bool blIncludeZehtel) {
      if(string.IsNullOrEmpty(strTime) == true) { return "00:00:00"; }
      // Dispatches on length. Two digits give "HH:00:00" and four give "HH:mm:00". Lengths 6, 7,
      // or 10 and more use only the first six digits, so "1234567" gives "12:34:56".
      if(strTime.Length == 2) { return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + "00" + BConverterTimeAndDate.chTimeSeperator + "00"; }
      if(strTime.Length == 4) { return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(2, 2) + BConverterTimeAndDate.chTimeSeperator + "00"; }
      if((strTime.Length >= 6) && (strTime.Length != 8) && (strTime.Length != 9)) { return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(2, 2) + ':' + strTime.Substring(4, 2); }
      // Eight digits end in hundredths, as written by ConvertDateTime2TimeStringForFiles. They are
      // dropped unless the flag is set, in which case they are kept after a comma.
      if((strTime.Length == 8) && (blIncludeZehtel == false)) { return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(2, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(4, 2); }
      if(strTime.Length == 8) {
        return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(2, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(4, 2) + BConverterTimeAndDate.chMSecSeperator + strTime.Substring(6, 2);
      }
      if(strTime.Length == 9) {
        return strTime.Substring(0, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(2, 2) + BConverterTimeAndDate.chTimeSeperator + strTime.Substring(4, 2) + BConverterTimeAndDate.chMSecSeperator + strTime.Substring(6, 3);
      }
      // Lengths 1, 3 and 5 fall through to midnight.
      return "00:00:00";
    }
    public static string ConvertDateTime2DateStringForFiles(DateTime dt) {
      return dt.Year.ToString("D4") + dt.Month.ToString("D2") + dt.Day.ToString("D2");
    }
    public static string ConvertDateTime2TimeStringForFiles(DateTime dt, bool blIncludeZehntelSekunden) {
      string strTimeOfDay = dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2");
      // Appends hundredths of a second: 12:34:56.789 gives "12345678".
      if(blIncludeZehntelSekunden == true) { strTimeOfDay += (dt.Millisecond / 10).ToString("D2"); }
      return strTimeOfDay;
    }
    /// <summary>
    /// Seconds drop the millisecond remainder through integer division.
    /// </summary>
    public static ulong ConvertDateTime2Sec(DateTime dt, bool blIncludeDate) { return (BConverterTimeAndDate.ConvertDateTime2MSec(dt, blIncludeDate) / 1000); }
    public static ulong ConvertDateTime2MSec(DateTime dt, bool blIncludeDate) {
      // With the date included, this counts milliseconds since 1 January of year 1; without it,
      // milliseconds since midnight, so 01:00:00.250 gives 3,600,250.
      if(blIncludeDate == true) { return (ulong)(dt.Ticks / 10000L); }
      return (ulong)(((dt.Hour * 3600 + dt.Minute * 60 + dt.Second) * 1000) + dt.Millisecond);
    }
  }
}
