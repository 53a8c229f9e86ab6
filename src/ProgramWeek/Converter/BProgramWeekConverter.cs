/*
 * Converts week-program rows between three forms: the user's table row (one string per column,
 * with readable day, time, active and track texts), the stProgramWeekLine struct, and the
 * tab-separated line stored in a .wpg file. Writing goes from the user row through
 * ConvertStringProgLineUser2StructProgLine into ConvertStringProgLine2FileLine, and
 * ConvertListViewTableArray2WpgFileText joins those lines under a header. Reading goes the other
 * way, from file columns straight to user strings in ConvertStringProgLineFileLine2UserLine.
 * Numbers are zero-based in the file and one-based for the user. The three track flags are packed
 * into one bitmask in the file and spread over three columns for the user. Value columns pass
 * through the unit conversion for the CAN ID, using the float precision from the XML options.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Binder;
using Binder.ZALRONORDirect;
using Binder.ProgramWeek;
using Binder.Converter.TimeAndDate;
using Binder.Converter.Units;
using Binder.XML.Option;
using Binder.Converter;
using Binder.ZALRONORDirect.Converter;
using Binder.Arrays;
using Binder.Enums;

namespace Binder.ProgramWeek.Converter
{
   internal static class BProgramWeekConverter
   {
      /// <summary>
      /// Marks a row that could not be parsed: ConvertStringProgLineUser2StructProgLine sets i32No
      /// to this value and returns early, so callers can test the number alone.
      /// </summary>
      public const int iError = -1;

      /// <summary>
      /// Line end and tab, used both when building file text and when joining the header line, so a
      /// written .wpg file is CRLF-separated and tab-delimited.
      /// </summary>
      private const string strCRLF = "\r\n";
      private const char chTAB = '\t';
      /// <summary>
      /// String form of chTAB, because the array-join helper and StringBuilder.Append are given a
      /// string separator.
      /// </summary>
      private readonly static string strTAB = chTAB.ToString();

      /// <summary>
      /// Enum names cannot contain " - ", so day names keep "_" in the enum and show " - " to the
      /// user; these two constants swap one for the other in both directions.
      /// </summary>
      public const string strTile = " - ";
      public const string strUnderline = "_";

      //************************************************************************
      /// <summary>
      /// ConvertDayOfWeekI32String2Enum
      /// </summary>
      /// <param name="strInt32Value"></param>
      /// <returns></returns>
      //************************************************************************
      public static Enum ConvertDayOfWeekI32String2Enum(string strInt32Value)
      {
         // An empty file value gives index 0; a text that does not convert also falls back to 0,
         // the value passed as default to ConvertString.
         int i32No = 0;
         if (!string.IsNullOrEmpty(strInt32Value))
            i32No = BConverter.ConvertString<int>(strInt32Value, i32No);

         // The integer is taken as an index into enDayOfWeek, with Monday passed as the fallback
         // enum.
         return BEnums.Index2Enum(typeof(BProgramWeek.enDayOfWeek), i32No, BProgramWeek.enDayOfWeek.Monday);
      }

      //************************************************************************
      /// <summary>
      /// ConvertDayOfWeekToUserString
      /// </summary>
      /// <param name="enDayOfWeek"></param>
      /// <returns></returns>
      //************************************************************************
      private static string ConvertDayOfWeekToUserString(Enum enDayOfWeek)
      {
         // Display form of a day: each "_" in the enum name becomes " - ", the reverse of
         // ConvertDayOfWeekUserString2Enum.
         return enDayOfWeek.ToString().Replace(strUnderline, strTile);
      }

      //************************************************************************
      /// <summary>
      /// ConvertDayOfWeekUserString2Enum
      /// </summary>
      /// <param name="strDayOfWeek"></param>
      /// <param name="enDefault"></param>
      /// <returns></returns>
      //************************************************************************
      private static Enum ConvertDayOfWeekUserString2Enum(string strDayOfWeek, Enum enDefault)
      {
         if (string.IsNullOrEmpty(strDayOfWeek))
            return enDefault;

         // Undoes the display swap before the name lookup, so a user string " - " maps back to the
         // "_" in the enum name; enDefault is passed on as the fallback.
         return BEnums.GetEnumOfEnums(typeof(BProgramWeek.enDayOfWeek), strDayOfWeek.Replace(strTile, strUnderline), enDefault, true);
      }

      //************************************************************************
      /// <summary>
      /// ConvertListViewTableArray2WpgFileText
      /// </summary>
      /// <returns></returns>
      //************************************************************************
      public static string ConvertListViewTableArray2WpgFileText(BBCWDirect.stCANIDInfo stCANInfo, string[][] strValues)
      {
         // Builds the full .wpg text: the header from BProgramWeek.strFileHeaderLine, tab-joined
         // and ended with CRLF, then one CRLF-ended line per table row.
         StringBuilder sbLine = new StringBuilder();

         // add first Line
         sbLine = sbLine.Append(BArrays.ArrayString2StringLine(BProgramWeek.strFileHeaderLine, string.Empty, strTAB, strCRLF, true));

         // lines
         for (int i = 0; i < strValues.Length; i++)
         {
            // Each row goes through the struct form, so empty values take the CAN ID's standard
            // value and a missing track set is written as 0.
            sbLine = sbLine.Append(ConvertStringProgLine2FileLine(strValues[i], stCANInfo));
         }

         if (sbLine == null)
            return null;

         if (sbLine.Length <= 0)
            return null;

         // When strValues is empty the result holds only the header line.
         return sbLine.ToString();
      }

      //************************************************************************
      /// <summary>
      /// ConvertStringProgLineFileLine2UserLine
      /// </summary>
      /// <param name="strLine"></param>
      /// <param name="stCANInfo"></param>
      /// <param name="blTrackInclude"></param>
      /// <returns></returns>
      //************************************************************************
      public static string[] ConvertStringProgLineFileLine2UserLine(string[] strLine, BBCWDirect.stCANIDInfo stCANInfo, bool blTrackInclude)
      {
         // no Line
         if (strLine == null)
            return null;

         // no Parameter
         if (strLine.Length == 0)
            return null;

         // convert
         string[] strUserLine = new string[strLine.Length + 2];

         // The result has two more slots than the input, because the single track column in the
         // file becomes the three columns T1, T2 and T3; those extra slots stay null unless the
         // track column is present and blTrackInclude is set.
         for (int i = 0; i < strLine.Length; i++)
         {
            // no value in line
            if (string.IsNullOrEmpty(strLine[i]))
            {
               // An empty file value becomes an empty user cell; any switch case is skipped for
               // it, so an empty track column gives no T1..T3 texts.
               strUserLine[i] = string.Empty;
               continue;
            }

            switch (i)
            {
               // No
               case (int)BProgramWeek.enColumn.Number:
                  // The file stores numbers from zero and the user sees them from one: file "0"
                  // becomes "1", and a number that does not parse counts as 0 and shows as "1".
                  strUserLine[i] = (BConverter.ConvertString<int>(strLine[i], 0) + 1).ToString();
                  break;

               // Value
               case (int)BProgramWeek.enColumn.Value:
                  // Starts from the raw internal value; the unit helper then rewrites it in place
                  // into the user's unit for stCANInfo.enUnit.
                  strUserLine[i] = strLine[i];

                  // user percantage value
                  BConverterUnits.UnitCheckAndChangeInternal2UserView(ref strUserLine[i], stCANInfo.enUnit, new BXMLOption().GetValue<int>(BXMLOption.enValue.i32FloatPrecision));

                  // Parses the converted text as decimal, with the CAN ID's standard value
                  // (strValue) given as the fallback, and formats it again with the configured
                  // float precision.
                  decimal dValNew = BConverter.ConvertString<decimal>(strUserLine[i], BConverter.ConvertString<decimal>(stCANInfo.strValue));
                  strUserLine[i] = BConverter.Convert2String<decimal>(dValNew, stCANInfo.strValue, new BXMLOption().GetValue<int>(BXMLOption.enValue.i32FloatPrecision));
                  break;

               // Days of week
               case (int)BProgramWeek.enColumn.Weekday:
                  // The file holds the day as an integer index, shown to the user through the enum
                  // name with "_" replaced by " - ".
                  Enum enDay = ConvertDayOfWeekI32String2Enum(strLine[i]);
                  strUserLine[i] = ConvertDayOfWeekToUserString(enDay);
                  break;

               // time of day
               case (int)BProgramWeek.enColumn.Time:
                  // Turns the file's time text into a 24-hour time string for display.
                  strUserLine[i] = BConverterTimeAndDate.ConvertTimeStringForFiles2String24h(strLine[i], false);
                  break;

               // active
               case (int)BProgramWeek.enColumn.Active:
                  // The file holds the active flag as text parsed to bool; it is shown as the name
                  // of enActive.Active or enActive.Inactive.
                  strUserLine[i] = ConvertActive2String(BConverter.ConvertString<bool>(strLine[i]));
                  break;

               // tracks
               case (int)BProgramWeek.enColumn.T1:
                  // In the file the T1 column carries a bitmask of all three tracks; bit 0 is
                  // track 1, bit 1 track 2 and bit 2 track 3.
                  if (blTrackInclude)
                  {
                     // Example: a file value of 5 (binary 101) gives T1 on, T2 off and T3 on; a
                     // value that does not parse becomes 0, so all three tracks are shown off.
                     uint ui32Pow = BConverter.ConvertString<ushort>(strLine[i], 0);
                     bool b = ((ui32Pow & (1 << 0)) > 0);
                     strUserLine[(int)BProgramWeek.enColumn.T1] = ConvertTrack2String(b);

                     // Track 2
                     b = ((ui32Pow & (1 << 1)) > 0);
                     // Writes straight to the T2 slot, one of the two extra slots added when the
                     // array was sized.
                     strUserLine[(int)BProgramWeek.enColumn.T2] = ConvertTrack2String(b);

                     // Track 3
                     b = ((ui32Pow & (1 << 2)) > 0);
                     // Writes straight to the T3 slot; track bits above bit 2 are not read.
                     strUserLine[(int)BProgramWeek.enColumn.T3] = ConvertTrack2String(b);
                  }
                  // With blTrackInclude false the track columns keep their initial null.
                  break;

               // no valid line
               default:
                  break;
            }
         }

         // Null is returned only for a null or empty input line; columns beyond T1 are left at
         // their initial value, because the default case does nothing.
         return strUserLine;
      }

      //************************************************************************
      /// <summary>
      /// ConvertStringProgLine2FileLine
      /// </summary>
      /// <param name="strLine"></param>
      /// <param name="stCANInfo"></param>
      /// <returns></returns>
      //************************************************************************
      private static string ConvertStringProgLine2FileLine(string[] strLine, BBCWDirect.stCANIDInfo stCANInfo)
      {
         // init struct
         BProgramWeek.stProgramWeekLine st = BProgramWeekConverter.ConvertStringProgLineUser2StructProgLine(strLine, stCANInfo.strValue);

         // all string equal to false
         StringBuilder sbLine = new StringBuilder();

         // No
         sbLine = sbLine.Append((st.i32No - 1).ToString());
         // The number written just above is the user's one-based number minus one, so user row 1
         // is stored as 0, matching the +1 applied when reading.
         sbLine = sbLine.Append(strTAB);

         // internal percentage value
         BConverterUnits.UnitCheckAndChangeUser2Internal(ref st.strValue, stCANInfo.enUnit, new BXMLOption().GetValue<int>(BXMLOption.enValue.i32FloatPrecision));

         // The user's value is first changed in place to the internal unit, then parsed as decimal
         // with the CAN ID's standard value as fallback, and formatted with the configured float
         // precision.
         decimal dValNew = BConverter.ConvertString<decimal>(st.strValue, BConverter.ConvertString<decimal>(stCANInfo.strValue));
         sbLine = sbLine.Append(BConverter.Convert2String<decimal>(dValNew, stCANInfo.strValue, new BXMLOption().GetValue<int>(BXMLOption.enValue.i32FloatPrecision)));
         sbLine = sbLine.Append(strTAB);

         // Day
         sbLine = sbLine.Append(Convert.ToInt32(st.enDayOfWeek).ToString());
         // The day is written as its enum integer, the form ConvertDayOfWeekI32String2Enum reads
         // back.
         sbLine = sbLine.Append(strTAB);

         // Time of day
         sbLine = sbLine.Append(BConverterTimeAndDate.ConvertDateTime2TimeStringForFiles(st.dtTimeOfDay, true));
         // The time is written in the file time format produced by the date helper.
         sbLine = sbLine.Append(strTAB);

         // Active
         sbLine = sbLine.Append(Convert.ToInt32(st.blActive).ToString());
         // Active is written as 1 or 0.
         sbLine = sbLine.Append(strTAB);

         // Tracks
         if (st.blTracks == null)
         {
            // A missing track array is written as mask 0, all tracks off.
            sbLine = sbLine.Append("0");
         }
         else if (st.blTracks.Length < 3)
         {
            // Fewer than three flags are also written as 0, not as a partial mask.
            sbLine = sbLine.Append("0");
         }
         else
         {
            // track 1 - 3
            int i32Pow = (4 * Convert.ToInt32(st.blTracks[2])) + (2 * Convert.ToInt32(st.blTracks[1])) + Convert.ToInt32(st.blTracks[0]);
            // Example: tracks {true, false, true} give 4*1 + 2*0 + 1 = 5, the same mask the reader
            // splits into bits again; flags beyond index 2 are ignored.
            sbLine = sbLine.Append(i32Pow.ToString());
         }

         // Each file line ends with CRLF, so lines can be appended one after another.
         return sbLine.ToString() + strCRLF;
      }

      //************************************************************************
      /// <summary>
      /// ConvertStructProgLine2StringProgLine
      /// </summary>
      /// <param name="st"></param>
      /// <returns></returns>
      //************************************************************************
      public static string[] ConvertStructProgLine2StringProgLine(BProgramWeek.stProgramWeekLine st)
      {
         // Rejects numbers below 1, since this form is one-based and the number is used as it is,
         // without the file offset.
         if (st.i32No - 1 < 0)
            return null;

         // A row without a value cannot be shown and gives null as well.
         if (string.IsNullOrEmpty(st.strValue))
            return null;

         if ((Convert.ToInt32(st.enDayOfWeek) < 0) && (Convert.ToInt32(st.enDayOfWeek) >= Enum.GetNames(typeof(BProgramWeek.enDayOfWeek)).Length))
            return null;

         // no track
         return BArrays.StringArrayAddArray(new string[]
            { 
               st.i32No.ToString(),
               st.strValue, 
               ConvertDayOfWeekEnum2String(st.enDayOfWeek),  
               BConverterTimeAndDate.ConvertDateTime2TimeString24h(st.dtTimeOfDay),  
               ConvertActive2String(st.blActive), 
            } , 
            ConvertTrackBool2StringArray(st.blTracks));
      }

      //************************************************************************
      /// <summary>
      /// ConvertTrackBool2StringArray
      /// </summary>
      /// <param name="blTrack"></param>
      /// <returns></returns>
      //************************************************************************
      private static string[] ConvertTrackBool2StringArray(bool[] blTrack)
      {
         // no array
         if (blTrack == null)
            return null;

         // no Elements
         if (blTrack.Length == 0)
            return null;

         // Creating new COnvertString
         string[] strTrack = new string[blTrack.Length];
         // One display text per flag; the result has as many entries as the input, so track
         // columns follow the length of blTracks.
         for (int i = 0; i < strTrack.Length; i++)
         {
            // single value
            strTrack[i] = ConvertTrack2String(blTrack[i]);
         }

         // Null or empty input gives null, which is passed as the track part of the string row.
         return strTrack;
      }

      //************************************************************************
      /// <summary>
      /// TrackStringValueConvert
      /// </summary>
      /// <param name="strTrack"></param>
      /// <param name="blTracks"></param>
      /// <param name="iTrackNo"></param>
      /// <returns></returns>
      //************************************************************************
      private static bool[] TrackStringValueConvert(string strTrack, bool[] blTracks, int iTrackNo)
      {
         // no input: the tracks set so far stay
         if (string.IsNullOrEmpty(strTrack) || (iTrackNo < 0))
            return blTracks;

         // track is not initialized
         if (blTracks == null)
         {
            // First track column seen: start from a fresh array from
            // BProgramWeek.GetTrackArrayNew.
            blTracks = BProgramWeek.GetTrackArrayNew;
         }

         // length to small of array
         if (blTracks.Length != BProgramWeek.GetTrackArrayNew.Length)
         {
            // An array of another length is replaced by a fresh one, which drops flags set before.
            blTracks = BProgramWeek.GetTrackArrayNew;
         }

         // A track number beyond the array gives null, so the tracks gathered so far are lost.
         if (iTrackNo >= blTracks.Length)
            return null;

         // Only the flag for iTrackNo changes; the others keep the values set by earlier columns
         // of the same row.
         blTracks[iTrackNo] = ConvertTrackString2Bool(strTrack);

         // The array is returned so the caller stores it back in st.blTracks; T1, T2 and T3 thus
         // fill one shared array in column order.
         return blTracks;
      }

      //************************************************************************
      /// <summary>
      /// ConvertStringProgLineUser2StructProgLine
      /// </summary>
      /// <param name="strLine"></param>
      /// <param name="strStdValue"></param>
      /// <returns></returns>
      //************************************************************************
      public static BProgramWeek.stProgramWeekLine ConvertStringProgLineUser2StructProgLine(
            string[] strLine, string strStdValue)
      {
         // Starts from the default line, so columns the input does not have keep their default
         // values; strLine must not be null because its Length is read.
         BProgramWeek.stProgramWeekLine st = BProgramWeek.stProgramWeekLineNew;

         // no track info in array
         bool blError = false;

         // The array index is taken as the column: position i is read as enColumn value i.
         for (int i = 0; i < strLine.Length; i++)
         {
            switch (i)
            {
               // temp No
               case (int)BProgramWeek.enColumn.Number:
                  // A number that does not parse becomes iError.
                  st.i32No = BConverter.ConvertString<int>(strLine[i], iError);
                  // Any number at or below iError stops the scan at once; 0 is accepted here.
                  blError = (st.i32No <= iError);
                  break;

               // Value
               case (int)BProgramWeek.enColumn.Value:
                  // uses stdValue
                  if (string.IsNullOrEmpty(strLine[i]))
                  {
                     // An empty value cell takes the CAN ID's standard value passed in by the
                     // caller.
                     st.strValue = strStdValue;
                  }
                  else
                  {
                     st.strValue = strLine[i];
                  }
                  break;

               // Days of week
               case (int)BProgramWeek.enColumn.Weekday:
                  // An empty or unknown day text falls back to Monday.
                  st.enDayOfWeek = ConvertDayOfWeekUserString2Enum(strLine[i], BProgramWeek.enDayOfWeek.Monday);
                  break;

               // time of day
               case (int)BProgramWeek.enColumn.Time:
                  // A time that does not parse falls back to DateTime tick 0, which is midnight.
                  st.dtTimeOfDay = BConverterTimeAndDate.ConvertTimeString24h2DateTime(strLine[i], new DateTime(0));
                  break;

               // active
               case (int)BProgramWeek.enColumn.Active:
                  // Any non-empty text other than the exact name of enActive.Inactive counts as
                  // active.
                  st.blActive = ConvertActiveString2Bool(strLine[i]);
                  break;

               case (int)BProgramWeek.enColumn.T1:
                  // Each track column sets its own flag in st.blTracks, which
                  // TrackStringValueConvert creates on first use.
                  st.blTracks = TrackStringValueConvert(strLine[i], st.blTracks, (int)BProgramWeek.enTrackNo.T1);
                  break;

               case (int)BProgramWeek.enColumn.T2:
                  st.blTracks = TrackStringValueConvert(strLine[i], st.blTracks, (int)BProgramWeek.enTrackNo.T2);
                  break;

               case (int)BProgramWeek.enColumn.T3:
                  st.blTracks = TrackStringValueConvert(strLine[i], st.blTracks, (int)BProgramWeek.enTrackNo.T3);
                  break;

               // A column past T3 marks the whole line as invalid.
               default:
                  blError = true;
                  break;
            }

            // no valid line!
            if (blError)
            {
               // On error the struct is returned with the fields read so far, but with i32No set
               // to iError so callers can tell it apart.
               st.i32No = iError;
               return st;
            }
         }

         // A valid line keeps the user's one-based number; ConvertStringProgLine2FileLine
         // subtracts one when writing.
         return st;
      }

      //************************************************************************
      /// <summary>
      /// ConvertTracks2StringArray
      /// </summary>
      /// <param name="blTracks"></param>
      /// <returns></returns>
      //************************************************************************
      public static string[] ConvertTracks2StringArray(bool[] blTracks)
      {
         // input empty
         if (blTracks == null)
            return null;

         // to large
         if (blTracks.Length != 3)
            return null;

         // sized generated string array
         string[] strTracks = new string[blTracks.Length];

         // enum to string
         string[] strTrackTexts = Enum.GetNames(typeof(BProgramWeek.enTracks));
         // Only exactly three flags are accepted; other lengths give null.
         for (int i = 0; i < strTracks.Length; i++)
         {
            // The flag picks a name from enTracks by position: false takes the first name and true
            // the second.
            strTracks[i] = strTrackTexts[Convert.ToInt32(blTracks[i])];
         }

         return strTracks;
      }

      //************************************************************************
      /// <summary>
      /// ConvertTrack2String
      /// </summary>
      /// <param name="blTrack"></param>
      /// <returns></returns>
      //************************************************************************
      public static string ConvertTrack2String(bool blTrack)
      {
         // Same lookup as in ConvertTracks2StringArray: the track text depends on the order of
         // names in enTracks, index 0 for false and 1 for true.
         string[] strTrackText = Enum.GetNames(typeof(BProgramWeek.enTracks));

         // Convert.ToInt32 maps false to 0 and true to 1.
         int i32Index = Convert.ToInt32(blTrack);
         return strTrackText[i32Index];
      }

      //************************************************************************
      /// <summary>
      /// ConvertTrackString2Bool
      /// </summary>
      /// <param name="strTrack"></param>
      /// <returns></returns>
      //************************************************************************
      public static bool ConvertTrackString2Bool(string strTrack)
      {
         if (string.IsNullOrEmpty(strTrack))
            return false;

         // Comparison ignores case, so "on", "ON" and "On" all give true if the enTracks.On name
         // is "On"; every other text is false.
         return (string.Equals(strTrack.ToLower(), BProgramWeek.enTracks.On.ToString().ToLower()));
      }

      //************************************************************************
      /// <summary>
      /// ConvertActive2String
      /// </summary>
      /// <param name="blActive"></param>
      /// <returns></returns>
      //************************************************************************
      public static string ConvertActive2String(bool blActive)
      {
         // Gives the enActive name that ConvertActiveString2Bool reads back; that reader tests
         // only for the exact Inactive name.
         if (blActive)
         {
            return BProgramWeek.enActive.Active.ToString();
         }
         else
         {
            return BProgramWeek.enActive.Inactive.ToString();
         }
      }

      //************************************************************************
      /// <summary>
      /// ConvertActiveString2Bool
      /// </summary>
      /// <param name="strActive"></param>
      /// <returns></returns>
      //************************************************************************
      public static bool ConvertActiveString2Bool(string strActive)
      {
         // init
         if (string.IsNullOrEmpty(strActive))
            return false;

         // no
         if (strActive == BProgramWeek.enActive.Inactive.ToString())
            return false;

         // yes
         return true;
      }

      //************************************************************************
      /// <summary>
      /// ConvertDayOfWeekEnum2String
      /// </summary>
      /// <param name="enDayOfWeek"></param>
      /// <returns></returns>
      //************************************************************************
      public static string ConvertDayOfWeekEnum2String(Enum enDayOfWeek)
      {
         // Same conversion as the private ConvertDayOfWeekToUserString, public for building string
         // rows.
         return enDayOfWeek.ToString().Replace(strUnderline, strTile);
      }

      //ENDCLASS
   }
}
