/*
 * Static helpers that convert between integer CAN IDs and the text form "ID0x" followed by eight
 * hex digits, with -1 meaning no CAN ID.
 */
namespace Binder.ZALRONORDirect.Converter {
	using System;
	using Binder.Converter;

	public static class BBCWDirectConverter {
		public const string strPreludeHex = "0x";
        public const int iNoCANID = -1;
        public const string strPreludeCANID = "ID0x";
		public const int iHexDigits = 8;
		public readonly static string str8HexDigits = "X" + iHexDigits.ToString();

        /// <summary>
        /// Any value of -1 or below gives null; 0x1A becomes "ID0x0000001A".
        /// </summary>
        public static string CANIDInt32ToString(int i32CANID) {
            if(i32CANID <= iNoCANID) {
                return null;
            }
            return strPreludeCANID + i32CANID.ToString(str8HexDigits);
        }
        /// <summary>
        /// Checks the prefix without regard to case and requires exactly 12 characters after
        /// trimming. The digits themselves are not checked, so "ID0xZZZZZZZZ" passes.
        /// </summary>
        public static bool StringIsCANID(string str) {
            if(String.IsNullOrEmpty(str)) {
                return false;
            }
			str = str.Trim();
			if(String.IsNullOrEmpty(str)) { 
				return false;
			}
            str = str.ToLower();
            string strCANID = strPreludeCANID.ToLower();
            if(!str.StartsWith(strCANID)) {
                return false;
            }
            return str.Length == (iHexDigits + strPreludeCANID.Length);
        }
        public static int CANIDString2Int32Value(string strCANID) {
            if(String.IsNullOrEmpty(strCANID)) {
                return iNoCANID;
            }
            strCANID = strCANID.Trim();
            if(String.Empty == strCANID) {
                return iNoCANID;
            }
			// Replace is case sensitive, so a lower-case "id0x" prefix is not removed before the
			// hex conversion.
			strCANID = strCANID.Replace(strPreludeCANID, String.Empty);
            return BConverter.ConvertHexString2Int32(strCANID, iNoCANID);
        }
	}
}
