using System;
using System.Collections.Generic;
using Binder.Converter.Numbers;
using Binder.Converter.Strings;
using System.Text;
using System.Globalization;
using Binder.LogFile;
using Binder.Converter.FloatingPoint;
using Binder.Converter.TimeAndDate;
using Binder.Converter.Hex;
using Binder.Converter.Binary;
using Binder.Converter.Bytes;

namespace Binder.Converter
{
    /// <summary>
    /// This is the class for all conversion of different types whenever
    /// possible. Encoding classes
    /// are used wherever possible to avoid any errors.
    /// </summary>
    public static class BConverter
    {
        #region Constants
        /// <summary>
        /// that linebreak used in .NET, 
        /// not that linebreak used in .txt configurations
        /// </summary>
        const string strCRLF = "\r\n";
        /// <summary>
        /// This is the char for a multicolumnString separatior
        /// </summary>
        const char chTab = (char)0x09;
        #endregion
        #region Strings
        #region String2Value
        /// <summary>
        /// Converts a string to a desired value type.
        /// Returns f.e. 0 or int.MinValue on conversion error 
        /// </summary>
        /// <typeparam name="TValue">Type which will be returned.</typeparam>
        /// <param name="strValue"> String which will be converted.</param>
        /// <returns>Returns default value from TSource is return type.</returns>
        public static TValue ConvertString<TValue>(string strValue)
        {
            return BConverterStrings.ConvertString<TValue>(strValue, default(TValue));
        }
        /// <summary>
        /// Converts a string to a desired value type. 
        /// Provides a custom return value on conversion error.
        /// </summary>
        /// <typeparam name="TValue">Type from string shall be converted from.</typeparam>
        /// <param name="strValue">String which shall be converted.</param>
        /// <param name="DefaultValue">Custom return value if conversion fails.</param>
        /// <returns>Converted value of type <see cref="TValue"/> or default value.</returns>
        public static TValue ConvertString<TValue>(string strValue, TValue DefaultValue)
        {
            return BConverterStrings.ConvertString<TValue>(strValue, DefaultValue);
        }
        #endregion
        #region Values2String
        /// <summary>
        /// Generalized Method to convert Values into Strings, a type of n to string 
        /// conversion. 
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static string Convert2String<TValue>(TValue Value)
        {
            return BConverterStrings.Convert2String<TValue>(Value, null);
        }
        /// <summary>
        /// Generalized Method to convert Values into Strings, a type of n to string 
        /// conversion. 
        /// If everything fails, string return default value (strDefault)
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="Value"></param>
        /// <param name="strDefault"></param>
        /// <returns></returns>
        public static string Convert2String<TValue>(TValue Value, string strDefault)
        {
            return BConverterStrings.Convert2String<TValue>(Value, strDefault);
        }

        /// <summary>
        /// Generalized Method to convert Values into Currency Stirngs, a type of n to string 
        /// conversion. 
        /// If everything fails, string return default value (strDefault)
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="Value"></param>
        /// <param name="strDefault"></param>
        /// <param name="i32CurrencyDecimalDigits">Maximum number of decimals delimited by a digit separator in the 
        /// decimal part of the floating value</param>
        /// <returns></returns>
        public static string Convert2String<TValue>(TValue Value, string strDefault, int i32CurrencyDecimalDigits)
        {
            return BConverterStrings.Convert2String<TValue>(Value, strDefault, i32CurrencyDecimalDigits);
        }
        #endregion
        #region UTF8 Stuff
        /// <summary>
        /// Converts UTF8 to ANSCII.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UTF8_2_ANSCII(string str)
        {
            return BConverterStrings.UTF8_2_ANSCII(str);
        } 
        #endregion
        #region Int32
        /// <summary>
        /// Converts string into int. In case of conversion error,
        /// int32 is set to Default value.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int ConvertString2Int32(string strValue, int iDefault)
        {
            if (string.IsNullOrEmpty(strValue)) { return iDefault; }
            try { return Convert.ToInt32(strValue); }
            catch { return iDefault; }
        }
        #endregion
        #region Int16
        /// <summary>
        /// Converts strings into int16.
        /// In case of conversion error, default value is
        /// used as return. 
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="i16Default"></param>
        /// <returns></returns>
        public static short ConvertString2Int16(string strValue, Int16 i16Default)
        {
            if (string.IsNullOrEmpty(strValue)) { return i16Default; }
            try { return Convert.ToInt16(strValue); }
            catch { return i16Default; }
        }
        #endregion
        #region UInt16
        /// <summary>
        /// In case of error ui16Default is the return value
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="ui16Default"></param>
        /// <returns></returns>
        public static UInt16 ConvertString2UInt16(string strValue, UInt16 ui16Default)
        {
            if (string.IsNullOrEmpty(strValue)) { return ui16Default; }
            try { return Convert.ToUInt16(strValue); }
            catch { return ui16Default; }
        }
        #endregion
        #region UInt32
        /// <summary>
        /// In case of error ui32Default is the Value.
        /// Returns ui32Default on error.
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="ui32Default"></param>
        /// <returns></returns>
        public static UInt32 ConvertString2UInt32(string strValue, UInt32 ui32Default)
        {
            if (string.IsNullOrEmpty(strValue)) { return ui32Default; }
            try { return Convert.ToUInt32(strValue); }
            catch { return ui32Default; }
        }
        #endregion
        #region Multlinestring to singleStringLines
        /// <summary>
        /// Converts a multi-lined strings into separate lines (lines are Arrays)
        /// </summary>
        /// <param name="str">Multiple lines of strings divided by CRLF.</param>
        /// <returns>Null or a String[] containin all lines as single elements in a array</returns>
        public static string[] ConvertCRLFString2StringArray(string str)
        {
            if (string.IsNullOrEmpty(str)) { return null; }

            string[] strs = str.Replace(strCRLF, Convert.ToString(chZero)).Split(new char[] { chZero });
            if (strs == null) { return null; }
            
            return strs;
        }
        public static string[] ConvertTABString2StringArray(string strTAB)
        {
            if (string.IsNullOrEmpty(strTAB)) { return null; }

            string[] strs = strTAB.Split(new char[] { chTab });
            if (strs == null) { return null; }

            return strs;
        }

        #endregion
        #region byte
        public static byte ConvertDecimal2byte(decimal dz, byte btDefault)
        {
            try { return decimal.ToByte(dz); }
            catch { return btDefault; }
        }
        #endregion
        #region ConvertVersionString2Uint
        public static uint ConvertVersionString2Uint(string strVersionNo)
        {
            if (string.IsNullOrEmpty(strVersionNo)) { return 0; }

            string[] strsVersion = strVersionNo.Split('.');
            if (strsVersion == null) { return 0; }

            uint uiVersion = 0;
            Array.Reverse(strsVersion);
            for (int i = 0; i < strsVersion.Length; i++)
            {
                uint uiFact = (uint)Math.Pow(10.0, (double)i*3);
                try { uiVersion += Convert.ToUInt32(strsVersion[i]) * uiFact; }
                catch
                {
                    switch (i)
                    {
                        case 1: { uiVersion += uiFact;  break; }
                        case 2: { uiVersion += uiFact*3; break; }
                        default: break; 
                    }
                }
            }
            return uiVersion;
        }
        #endregion
        #endregion
        #region FloatingPoint
        public static uint Float2UIn32IEEEReprensentation(float flValue)
        {
            return BConverterFloatingPoint.Float2UIn32IEEEReprensentation(flValue);
        }
        /// <summary>
        /// Kein Wert Decimals => MaxPrecision
        /// </summary>
        /// <param name="flValue"></param>
        /// <param name="strFormat_NullIfMaxPrecision"></param>
        /// <returns></returns>
        public static string ConvertFloat2String(float flValue, string strFormat_NullIfMaxPrecision)
        {return BConverterFloatingPoint.ConvertFloat2String(flValue, strFormat_NullIfMaxPrecision);}
        /// <summary>
        /// Kein Wert Decimals => MaxPrecision
        /// </summary>
        /// <param name="flValue"></param>
        /// <param name="iDigit_Minus1IfNotUsed"></param>
        /// <returns></returns>
        public static string ConvertFloat2StringAndRound(float flValue, int iDigit_Minus1IfNotUsed)
        { return BConverterFloatingPoint.ConvertFloat2StringAndRound(flValue, iDigit_Minus1IfNotUsed); }
        
        public static float ConvertDecimal2Float(decimal dc, float flDefault)
        { return BConverterFloatingPoint.ConvertDecimal2Float(dc, flDefault); }
        public static float ConvertBytes2Float(byte[] bt, float flDefault)
        { return  BConverterFloatingPoint.ConvertBytes2Float(bt, flDefault); }
        #endregion
        #region Strings-And-Queues
        #region Convert2StringArray (String/Uint)
        #region = String
        /// <summary>
        /// Remove elements inside the queue and inserts them into string[] array.
        /// </summary>
        /// <param name="qu">Queue of elements to be inserted into the array.</param>
        /// <returns>Null (no Elements in Queue) or Array with Elements from Queue.</returns>
        public static string[] Queue2Array(System.Collections.Generic.Queue<string> qu)
        {
            if (qu == null) { return null; }
            if (qu.Count < 1) { return null; }
            string[] strs = new string[qu.Count];
            for (int i = 0; i < strs.Length; i++) { strs[i] = qu.Dequeue(); }
            return strs;
        }
        #endregion
        #region = Int
        /// <summary>
        /// Remove elements inside the queue and inserts them into int[] array.
        /// </summary>
        /// <param name="qu">Queue of elements to be inserted into the array.</param>
        /// <returns>Null (no Elements in Queue) or Array with Elements from Queue.</returns>
        public static uint[] Queue2Array(System.Collections.Generic.Queue<uint> qu)
        {
            if (qu == null) { return null; }
            if (qu.Count < 1) { return null; }
            uint[] ui32 = new uint[qu.Count];
            for (int i = 0; i < ui32.Length; i++) { ui32[i] = qu.Dequeue(); }
            return ui32;
        }
        #endregion
        #endregion

        #endregion
        #region DateAndTime
        public static UInt16 ConvertInt32ToUInt16(Int32 i32Value, UInt16 ui16Default)
        { return BConverterNumbers.ConvertInt32ToUInt16(i32Value, ui16Default); }
        private static char chZero = Convert.ToChar(0x00);
        /// <summary>
        /// DateTime.Ticks (long containing time since 0000 in 100 nanoseconds
        ///  into a DateTime (Float containing seconds)   "1,000001"
        /// </summary>
        /// <param name="i64Ticks"></param>
        /// <returns></returns>
        public static float ConvertDateTimeTicks2Sec(long i64Ticks)
        { return BConverterTimeAndDate.ConvertDateTimeTicks2Sec(i64Ticks); }
        /// <summary>
        /// Converts DateTime tick value into miliseconds
        /// and drops everything after coma.
        /// </summary>
        /// <param name="i64Ticks"></param>
        /// <returns></returns>
        public static long ConvertDateTimeTicks2MSec(long i64Ticks)
        { return BConverterTimeAndDate.ConvertDateTimeTicks2MSec(i64Ticks); }
        /// <summary>
        /// Converts DateTime to a string timestamp with following format: yyyyMMdd-HHmmss(/Milliseconds)
        /// Example: 20120920-153719(/001d)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string ConvertDateTime2TimeStamp(DateTime dt, bool blIncludeMilliseconds)
        { return BConverterTimeAndDate.ConvertDateTime2TimeStamp(dt, blIncludeMilliseconds); }
        /// <summary>
        /// Converts DateTime into milliseconds (since the day began, or since year one with the date).
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static ulong ConvertDateTime2MSec(DateTime dt, bool blIncludeDate)
        { return BConverterTimeAndDate.ConvertDateTime2MSec(dt, blIncludeDate); }
        #endregion
        #region Types (Convert C/C#/Var Based)
        /// <summary>
        /// Converts a string into an C# (Common VarType) typ which
        /// then can be converted into a string representative
        /// Examples: C.String=>C#.String, C.Uint16=>C#.uint16
        /// </summary>
        /// <param name="strTyp"></param>
        /// <returns></returns>
        public static Type ConvertString2CSharpTyp(string strTyp)
        {
            if (string.IsNullOrEmpty(strTyp)) { return null; }
            strTyp = strTyp.ToLower().Trim();
            switch (strTyp)
            {
                case "bool": return typeof(bool);
                case "uint8": return typeof(byte);
                case "int8": return typeof(sbyte);
                case "enum": return typeof(System.Enum);
                case "uint16": return typeof(System.UInt16);
                case "int16": return typeof(System.Int16);
                case "uint32": return typeof(System.UInt32);
                case "int32": return typeof(System.Int32);
                case "float": return typeof(float);
                case "string": return typeof(string);
                default: new BLogFile().LogEvents("Not C# Vriable Type fount or defind for:" + strTyp); return null;
            }
        }
        #endregion
        #region Hex&Bin&CANID
        /// <summary>
        /// Uebergibt einen Hexadezimalen String (auch Elements<0x..)
        /// Dies ist die komfortablere Variante zu ca, die Frage ob 
        /// der String eine 0x inheatl kann offen bleiben, da extra testen
        /// </summary>
        /// <param name="strHexValue"></param>
        /// <returns></returns>
        public static uint ConvertStringHexOrBinOrCANID2UInt32(string strHexValue)
        {
            return BConverterHex.ConvertStringHexOrBinOrCANID2UInt32(strHexValue);
        }
        /// <summary>
        /// Uebergibt einen Hexadezimalen String (auch Elements<0x..)
        /// Dies ist die komfortablere Variante zu ca, die Frage ob 
        /// der String eine 0x inheatl kann offen bleiben, da extra testen
        /// </summary>
        /// <param name="strHexValue"></param>
        /// <returns></returns>
        public static uint ConvertStringHexOrBinOrCANID2UInt32(string strHexValue, uint uiDefaultValue)
        {
            return BConverterHex.ConvertStringHexOrBinOrCANID2UInt32(strHexValue, uiDefaultValue);
        }
        /// <summary>
        /// Uebergibt einen Hexadezimalen String (auch Elements<0x..)
        /// Dies ist die komfortablere Variante zu ca, die Frage ob 
        /// der String eine 0x inheatl kann offen bleiben, da extra testen
        /// </summary>
        /// <param name="strValue">String can start with 0x</param>
        /// <param name="ConvertError"></param>
        /// <returns></returns>
        public static uint ConvertStringHexOrBinOrCANID2UInt32(string strValue, out bool ConvertError)
        { return BConverterHex.ConvertStringHexOrBinOrCANID2UInt32(strValue, out ConvertError); }
        public static string ConvertUInt32ToHexString(UInt32 uiValue)
        { return BConverterHex.ConvertUInt32ToHexString(uiValue); }
        public static string ConvertInt32ToHexString16Bit(Int32 i32Value)
        { return BConverterHex.ConvertInt32ToHexString16Bit(i32Value); }
        public static int ConvertHexString2Int32(string strHexValue, int iDefault)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2Int32(strHexValue, iDefault); }
        /// <summary>
        /// Ungint32max. Ungint32min.
        /// Verliert kein Bit im Vergleich zu anderen CA-Methoden
        /// Akzepiert sowohl leere Elements als null Stelligen String
        /// </summary>
        /// <param name="strHexValue"></param>
        /// <returns></returns>
        public static UInt32 ConvertHexString2UInt32(string strHexValue, UInt32 ui32Default)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2UInt32(strHexValue, ui32Default); }
        
        public static Int64 ConvertHexString2Int64(string strHexValue, Int64 i64Default)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2Int64(strHexValue, i64Default); }
        
        public static UInt64 ConvertHexString2UInt64(string strHexValue, UInt64 ui64Default)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2UInt64(strHexValue, ui64Default); }

        public static UInt16 ConvertHexString2UInt16(string strHexValue, UInt16 ui16Default)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2UInt16(strHexValue, ui16Default); }

        public static float ConvertHexString2Float(string strHexValue)
        { return Binder.Converter.Hex.BConverterHex.ConvertHexString2Float(strHexValue); }
        #endregion
        #region Bin (Binary)
        /// <summary>
        /// Reihenfolge der Bits einer Zahl aufgedröselt und an die Elements, vorgegeben.
        /// (LSB am Unterste rund gemäßkonventionell)
        /// </summary>
        /// <param name="ui16Value"></param>
        /// <returns></returns>
        public static bool[] ConvertUInt16ToBoolArray(ushort ui16Value)
        { return BConverterBinary.ConvertUInt16ToBoolArray(ui16Value); }

        public static UInt16 ConvertBoolArrayToUIn16(bool[] blArray)
        { return BConverterBinary.ConvertBoolArrayToUIn16(blArray); }
        /// <summary>
        /// Konvertiert einen UINT32 Wert in einen Binärstring mit fest 32Bit länge
        /// </summary>
        /// <param name="ui32Value"></param>
        /// <returns></returns>
        public static string ConvertUInt32ToBinaryString(UInt32 ui32Value)
        { return BConverterBinary.ConvertUInt32ToBinaryString(ui32Value); }
        /// <summary>
        /// Wandelt einen Binärstring von genau 32 Zeichen länge in UIn32 um. Nicht vorhandene Stellen werden mit hinten 0 erweitert.
        /// </summary>
        /// <param name="strBinValue"></param>
        /// <param name="ui32Value"></param>
        /// <returns></returns>
        public static bool Convert32BitBinString2Uint(string strBinValue, out UInt32 ui32Value)
        { return BConverterBinary.Convert32BitBinString2Uint(strBinValue, out ui32Value); }
        #endregion
        #region CA2String
        public static string ConvertHexString2String(string strHexString)
        { return BConverter.ConvertBytes2String(ConvertHexString2Bytes(strHexString, false)); }
        public static string ConvertString2HexString(string strValue)
        {
            if (strValue == null) { return null; }
            StringBuilder sb = new StringBuilder();
            char[] chs = strValue.ToCharArray();
            for (int i = 0; i < chs.Length; i++) { sb = sb.Append(((byte)chs[i]).ToString("X2")); }
            return sb.ToString();

        }
        #endregion
        #region Exception2ErrorString
        public static string ConvertExeption2ErrorString(Exception ex)
        {
            return ex.Message + strCRLF + ex.Source + strCRLF + ex.StackTrace + strCRLF + ex.Data.ToString();
        }
        #endregion
        #region Enum-2-String
        /// <summary>
        /// Konvertiert von einem Enum-Typen die Namen in ein string[] Array und die
        /// Werte in ein int[] Array. Beim Fehler wird NULL weitergegeben
        /// und die Fehlermeldung in strErrorMessage zurückgegeben.
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="i32Values"></param>
        /// <param name="str"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static bool ConvertEnum2Int32ValueAndStringArray(System.Type tpEnum, out int[] i32Values, out string[] str, out string strErrorMessage)
        {
            i32Values = null; str = null; strErrorMessage = null;
            try
            {
                str = Enum.GetNames(tpEnum);
                i32Values = (int[])Enum.GetValues(tpEnum);
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message + strCRLF + ex.Source +
                    strCRLF + ex.StackTrace + strCRLF;
                return true;
            }
            return false;
        }
        #endregion
        #region Enum2Generic
        /// <summary>
        /// Converts any Enum to a generic list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> ConvertEnumToList<T>()
        {
            Type enumType = typeof(T);
            if (enumType.BaseType != typeof(Enum)) { throw new ArgumentException("T must be of type System.Enum"); }

            return new List<T>(Enum.GetValues(enumType) as IEnumerable<T>);
        }
        #endregion
        #region IP-Adress
        /// <summary>
        /// Entfernt führende Nullen aus den vier Teilen eines IP-Strings (null bei ungültigem String)
        /// </summary>
        /// <param name="strIPSting"></param>
        /// <returns></returns>
        public static string IPStringRemoveZerros(string strIPSting)
        {
            string[] strs = strIPSting.Split(new char[] { '.' });
            if (strs == null) { return null; }
            if (strs.Length != 4) { return null; }
            string strIPString = string.Empty;
            for (int i = 0; i < strs.Length; i++)
            {
                try { strIPString += Convert.ToByte(strs[i]) + "."; }
                catch (Exception ex) { new BLogFile().LogEvents(ex); return null; }
            }
            strIPString = strIPString.Substring(0, strIPString.Length - 1);
            return strIPString;
        }
        /// <summary>
        /// Konvertiert einen Encode der über TCP-COMPort geht:
        /// IP:203.000.113.010 PORT:00123
        ///      
        /// Es ist zu akzepteieren in der IP das ich auch 070 allein, nicht nur 070.000 oder 070.0 schreibe
        /// </summary>
        /// <param name="strIPCOMPort"></param>
        /// <returns></returns>
        public static System.Net.IPEndPoint ConvertTCPCOMPortInfo2IPEndpoint(string strIPCOMPort)
        {
            string[] strs = strIPCOMPort.Split(new char[] { ' ' });
            if (strs == null) { return null; }
            if (strs.Length < 2) { return null; }
            int i32 = strs[0].IndexOf(":");
            if (i32 < 0) { return null; }
            string strIP = strs[0].Substring(i32 + 1, strs[0].Length - i32 - 1);
            if (string.IsNullOrEmpty(strIP)) { return null; }
            strIP = IPStringRemoveZerros(strIP);
            i32 = strs[1].IndexOf(":");
            if (i32 < 0) { return null; }
            string strPort = strs[1].Substring(i32 + 1, strs[1].Length - i32 - 1);
            if (string.IsNullOrEmpty(strPort)) { return null; }
            try
            {
                return new System.Net.IPEndPoint(ConvertStringIP2IPAddress(strIP), Convert.ToInt32(strPort));
            }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return null; }
        }
        /// <summary>
        /// einfach die IP String auswerten und als IpAdress Paarken
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public static System.Net.IPAddress ConvertStringIP2IPAddress(string strIP)
        {
            return System.Net.IPAddress.Parse(strIP);
        }

        #endregion
        #region Bytes
        #region Bytes-2-String (ANSCII)
        /// <summary>
        /// Scrheibt Bytes in ein ANSCII string um (auch unlesbare)
        /// Für bessere Lesbarkeit, auch wenn HEX denserr ist nutzen sie bitte 
        /// ConvertHexstring2Boytes
        /// Sie nutzt erst Encoding.BigEndianUnicode, danach wird
        /// Encoding.ASCII.GetString aufgerufen
        /// Falls Die Byte-Array leer oder kleiner 1 ist, so kommtn Null zurück
        /// </summary>
        /// <param name="bt"></param>
        /// <returns></returns>
        public static string ConvertBytes2String(byte[] bt)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertBytes2String(bt); }
        /// <summary>
        /// Bietet ein spezial Ruckometer, falls die Konvertierung fehlschlägt
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="strDefaultValue"></param>
        /// <returns></returns>
        public static string ConvertBytes2String(byte[] bt, string strDefaultValue)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertBytes2String(bt, strDefaultValue); }
        #endregion
        #region String2Bytes (ANSCII -> byte[])
        /// <summary>
        /// Konvertiert einen String in Bytes eines festgelegten Encodings
        /// Das ist sinnvoll bei Module-Names, bei String zum Gerät, Strings zum LCD-Interface usw.
        /// Es ist zu beachten, dass alle Strings C#-Strings sind, und das zb. in Linux nur mit UTF8 umgegangen werden kann.
        /// soll ein String also zb. zur Gerätesimulation geschickt werden, so ist er zuerst als UTF8 zu kodieren.
        /// </summary>
        /// <param name="str">String on wich the process should be performed.</param>
        /// <returns></returns>
        public static byte[] ConvertString2Bytes(string str)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertString2Bytes(str); }
        /// <summary>
        /// Konvertiert einen String in Bytes eines festgelegten Encodings
        /// Das ist sinnvoll bei Module-Names, bei String zum Gerät, Strings zum LCD-Interface usw.
        /// Es ist zu beachten, dass alle Strings C#-Strings sind, und das zb. in Linux nur mit UTF8 umgegangen werden kann.
        /// soll ein String also zb. zur Gerätesimulation geschickt werden, so ist er zuerst als UTF8 zu kodieren.
        /// </summary>
        /// <param name="str">String on wich the process should be performed.</param>
        /// <param name="enEnCode">Encoding which should be performed</param>
        /// <returns></returns>
        public static byte[] ConvertString2Bytes(string str, System.Enum enEnCode)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertString2Bytes(str, enEnCode); }

        /// <summary>
        /// Konvertiert Artbiträr zu und von Bytes mit vordefiniertem
        /// Encoding-Typ
        /// Config-Dateien sind definiert für PC-LAN zu Linux, die die UTf8-Strings
        /// auch erschaffen.
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="enEnCode"></param>
        /// <returns></returns>
        public static string ConvertBytes2String(byte[] bt, System.Enum enEnCode)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertBytes2String(bt, enEnCode); }
        #endregion
        #region Bytes2Array
        #region HexString2Bytes
        /// <summary>
        /// Spezialfunktion, konvertiert Hexstring zu in Bytes, mit zwei Methoden zum
        /// Beheben leerer Stellen im Byte-String (z.B.: u) hinzufügen von zwei 0en
        /// im Static Constructor sind verwendbar:
        /// BDefine.enHexString2BytesAddZeroInFront.xxxx defininert
        /// </summary>
        /// <param name="strHexValue"></param>
        /// <param name="blStringIsInHighToLowByteOrder">Byte-Array kommt High2Low oder umgekehrt</param>
        /// <returns></returns>
        public static byte[] ConvertHexString2Bytes(string strHexValue, bool blStringIsInHighToLowByteOrder)
        { return ConvertHexString2Bytes(strHexValue, blStringIsInHighToLowByteOrder, true); }
        /// <summary>
        /// Spezialfunktion, konvertiert Hexstring zu in Bytes, mit zwei Methoden zum
        /// Beheben leerer Stellen im Byte-String (z.B.: u) hinzufügen von zwei 
        /// im Static Constructor sind verwendbar:
        /// </summary>
        /// <param name="strHexValue"></param>
        /// <param name="blStringIsInHighToLowByteOrder">Byte-Array kommt High2Low oder umgekehrt</param>
        /// <param name="AddZeroInFrontIfCountIsUneven">
        /// Wird true übergeben wer AddZeroInFrontIfCount verwendet, ansonsten werden AddZeroToEveryHalfByteIfCount verwendet</param>
        /// <returns></returns>
        public static byte[] ConvertHexString2Bytes(string strHexValue, bool blStringIsInHighToLowByteOrder, bool AddZeroInFrontIfCountIsUneven)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertHexString2Bytes(strHexValue, blStringIsInHighToLowByteOrder, AddZeroInFrontIfCountIsUneven); }
        #endregion
        #region Bytes2HexString
        /// <summary>
        /// Standart-Methode, konvertiert bytes in Hexadezimale Strings und packt die
        /// individuellen Bytes mit Kommas nacheinander.
        /// (z.B: 15:15:15)
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="blStringInHighToLowByteOrder">anno wie die Strings interpretiert
        /// werden sollen. High2Low = fallende Bit-Anordnung</param>
        /// <returns></returns>
        public static string ConvertBytes2HexString(byte[] bt, bool blStringInHighToLowByteOrder)
        { return Binder.Converter.Bytes.BConverterBytes.ConvertBytes2HexString(bt, blStringInHighToLowByteOrder); }
        #endregion
        #endregion
        #endregion
        #region ComaString2Values
        #region FloatingPoint
        #region FloasString2Value
        /// <summary>
        /// Gibt float.NaN zurück, falls die Konvertierung fehlschlägt.
        /// "," wird als Dezimaltrenner wie "." behandelt.
        /// </summary>
        /// <param name="strFloatValue"></param>
        /// <returns></returns>
        public static float ConvertFloatString2Single(string strFloatValue)
        {
            return ConvertFloatString2Single(strFloatValue, float.NaN);
        }
        /// <summary>
        /// Gibt flDefault zurück, falls die Konvertierung fehlschlägt.
        /// "," wird als Dezimaltrenner wie "." behandelt (Invariant-Culture).
        /// </summary>
        /// <param name="strFloatValue"></param>
        /// <param name="flDefault"></param>
        /// <returns></returns>
        public static float ConvertFloatString2Single(string strFloatValue, float flDefault)
        {
            try
            {
                string strTemp = strFloatValue.Replace(",", ".");
                if (!strTemp.Contains(".")) { strTemp += ".0"; }// erlaubt vollen Bereich auch wenn letzte null fehlt
                return Convert.ToSingle(strTemp, CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return flDefault; }
        }

        public static double ConvertFloatString2Double(string strFloatValue)
        { return ConvertFloatString2Double(strFloatValue, double.NaN); }
        /// <summary>
        /// Gibt dbDefault zurück, falls die Konvertierung fehlschlägt.
        /// "," wird als Dezimaltrenner wie "." behandelt (Invariant-Culture).
        /// </summary>
        /// <param name="strFloatValue"></param>
        /// <returns></returns>
        public static double ConvertFloatString2Double(string strFloatValue, double dbDefault)
        {
            try
            { return Convert.ToDouble(strFloatValue.Replace(",", "."), CultureInfo.InvariantCulture.NumberFormat); }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return dbDefault; }
        }

        public static decimal ConvertFloatString2Decimal(string strFloatValue)
        {
            try
            { return Convert.ToDecimal(strFloatValue.Replace(",", "."), CultureInfo.InvariantCulture.NumberFormat); }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return Decimal.Zero; }
        }
        #endregion
        #region Value2FloatString
        /// <summary>
        /// Wandelt den Floating-Point-Wert in einen String mit "." als Dezimaltrenner (Invariant-Culture).
        /// </summary>
        /// <param name="flValue"></param>
        /// <returns></returns>
        public static string ConvertFloat2DecimalPointString(float flValue)
        {
            try { return Convert.ToString(flValue, CultureInfo.InvariantCulture.NumberFormat); }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return null; }
        }
        /// <summary>
        ///   wie ConvertFloat2DecimalPointString(flt)
        /// </summary>
        /// <param name="dbValue"></param>
        /// <returns></returns>
        public static string ConvertFloat2DecimalPointString(Double dbValue)
        {
            try
            { return Convert.ToString(dbValue, CultureInfo.InvariantCulture.NumberFormat); }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return null; }
        }
        public static string ConvertFloat2DecimalPointString(decimal dcValue)
        {
            try
            { return Convert.ToString(dcValue, CultureInfo.InvariantCulture.NumberFormat); }
            catch (Exception ex) { new BLogFile().LogEvents(ex); return null; }
        }
        #endregion
        #endregion
        #endregion
    }
}
