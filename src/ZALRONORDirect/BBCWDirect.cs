/*
 * Front end for reading and writing device values by CAN ID. It defines the CAN ID info structs
 * and the access, date and time enums, checks its inputs, and hands the work to BBCWDirectTCPIP.
 * ValueReceive and ValueSend return errors in strErrorMessage of the struct rather than throwing.
 * GetAPTCOM3CfgFileInfos fetches a configuration file, splits each line into name and value, and
 * queries raw CAN ID info for every value that starts with the CAN ID prefix.
 */
namespace Binder.ZALRONORDirect {
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Binder.ZALRONORDirect.Converter;
	using Binder.Enums;
	using Binder.ValueTypes;
	using Binder.Arrays;
	using Binder.ZALRONORDirect.TCPIP;


    public class BBCWDirect {
		public const string strCRLF = "\r\n";

		public const string strPreludeCANID = "ID0x";
		/// <summary>
		/// Marks an unset CAN ID; stCANIDInfoNew puts it into every new struct so an unfilled entry
		/// can be recognized.
		/// </summary>
		public const int iNoCANID = -1;
		public enum enAccess {
			ro = 0,
			wo = 1,
			rw = 2
		}
		public enum enDate {
			DDMMYYYY = 0,
			MMDDYYYY = 1
		}
		public enum enTime {
			h24 = 0,
			AMPM = 1
		}

        /// <summary>
        /// The Enum-typed fields hold values of different enum types: GetCANIDConfigString fills
        /// enValueTyp, enAccessRW and enUnit from enValueType, enAccess and enUnitCANID.
        /// </summary>
        public struct stCANIDInfo {
            public int i32CANID;
            public String strNodeTyp;
            public String strValueName;
            public Enum enValueTyp;
            public String strConstValue;
            public String strLimitHigh;
            public String strLimitLow;
            public Enum enAccessRW;
            public int i32AccessLevel;
            public String strDoku;
            public Enum enUnit;
            public string strErrorMessage;
			public string strValue;
			public string strTextEN;
			public string strTextDE;
			public string strTextFR;
        }
        /// <summary>
        /// Integer mirror filled by ConvertstCANIDInfo2stCANIDInfoEnum2Int; it has no node type,
        /// value name or language texts.
        /// </summary>
        public struct stCANIDInfoInt32 {
            public int i32CANID;
            public int i32ValueTyp;
            public String strConstValue;
            public String strLimitHigh;
            public String strLimitLow;
            public int i32AccessRW;
            public String strDoku;
            public int i32Unit;
            public string strErrorMessage;
			public string strValue;
        }
		public static stCANIDInfo stCANIDInfoNew() {
			return new stCANIDInfo() {
				i32CANID = iNoCANID,
			};
		}
		/// <summary>
		/// Returns null for a count of zero or less; every element starts with iNoCANID.
		/// </summary>
		public static stCANIDInfo[] stCANIDInfoNew(int iCount) {
			if(iCount <= 0) {
				return null;
			}
			stCANIDInfo[] stInfo;
			stInfo = new stCANIDInfo[iCount];
			for(int i = 0; i < stInfo.Length; i++) {
				stInfo[i] = BBCWDirect.stCANIDInfoNew();
			}
			return stInfo;
		}

        /// <summary>
        /// Only checks the connection string, without opening any connection.
        /// </summary>
        public bool CheckZALRONORDirect(string strCOMPort) {
            BBCWDirectTCPIP tcpip = new BBCWDirectTCPIP();
            return tcpip.CheckZALRONORDirect(strCOMPort);
		}

        /// <summary>
        /// The CAN ID is checked before the connection string, so an invalid ID reports its own
        /// error even when both are bad.
        /// </summary>
        public stCANIDInfo ValueReceive(string strIPPortMACString, string strCANIDHex) {
            stCANIDInfo stCANIDInfoReturn = BBCWDirect.stCANIDInfoNew();
			stCANIDInfoReturn.i32CANID = BBCWDirectConverter.CANIDString2Int32Value(strCANIDHex);
			if(stCANIDInfoReturn.i32CANID == BBCWDirect.iNoCANID) {
                stCANIDInfoReturn.strErrorMessage = "CANID is Null, Empty or invalied";
                return stCANIDInfoReturn;
			}
			if(String.IsNullOrEmpty(strIPPortMACString)) {
                stCANIDInfoReturn.strErrorMessage = "COM Port is null or empty"; 
                return stCANIDInfoReturn;
			}
            BBCWDirectTCPIP tcpip = new BBCWDirectTCPIP();
			// The struct from the TCP layer replaces the local one entirely, and a null write
			// value selects a read.
			stCANIDInfoReturn = tcpip.ZALRONORDirectSendReceiveValue(strIPPortMACString, strCANIDHex, null);
            return stCANIDInfoReturn;
		}
        public stCANIDInfo ValueSend(string strIPPortMACString, string strCANIDHex, string strWriteValue) {
            stCANIDInfo stCANIDInfoReturn = BBCWDirect.stCANIDInfoNew();
			stCANIDInfoReturn.i32CANID = BBCWDirectConverter.CANIDString2Int32Value(strCANIDHex);
			if(stCANIDInfoReturn.i32CANID == BBCWDirect.iNoCANID) {
				stCANIDInfoReturn.strErrorMessage = "CANID is Null, Empty or invalied";
				return stCANIDInfoReturn;
			}
			if(String.IsNullOrEmpty(strIPPortMACString)) {
				stCANIDInfoReturn.strErrorMessage = "COM Port is null or empty";
				return stCANIDInfoReturn;
			}
            // An empty string passes this check, but ZALRONORDirectSendReceiveValue treats an
            // empty write value like null and performs a read.
            if(strWriteValue == null) {
                stCANIDInfoReturn.strErrorMessage = "Write value is null";
                return stCANIDInfoReturn;
            }
            BBCWDirectTCPIP tcpip = new BBCWDirectTCPIP();
            stCANIDInfoReturn = tcpip.ZALRONORDirectSendReceiveValue(strIPPortMACString, strCANIDHex, strWriteValue);
            return stCANIDInfoReturn;
		}
		/// <summary>
		/// All out arrays stay null until the file arrives. strNameOrValue and strValue run
		/// parallel to the file lines, and strCANIDInfo gets one entry per value starting with
		/// "ID0x".
		/// </summary>
		public string GetAPTCOM3CfgFileInfos(string strCOMPort, out string[] strFile2StringArray, out string[] strNameOrValue, out string[] strValue, out string[] strCANIDInfo) {
			strFile2StringArray = null;
			strNameOrValue = null;
			strValue = null;
			strCANIDInfo = null;
			BBCWDirectTCPIP tcpip = new BBCWDirectTCPIP();
			string strError = tcpip.ZALRONORDirectGetAPTCOM3ConfigFile(strCOMPort, out strFile2StringArray);
			// When the file is missing, a fixed message is returned instead of the error text from
			// the fetch.
			if(strFile2StringArray == null) {
				return "Empty or incorrect ChamberZALRONORDirect.cfg File";
			}
			strNameOrValue = new string[strFile2StringArray.Length];
			strValue = new string[strFile2StringArray.Length];
			int icount = 0;
			for(int i = 0; i < strFile2StringArray.Length; i++) {
				// With more than one '=', only the first two parts are kept: "a=b=c" gives name
				// "a" and value "b".
				string[] strNameAndValue = strFile2StringArray[i].Split('=');
				if(strNameAndValue == null) {
					strNameOrValue[i] = String.Empty;
					strValue[i] = String.Empty;
				} else {
					switch(strNameAndValue.Length) {
						case 0:
							strNameOrValue[i] = String.Empty;
							strValue[i] = String.Empty;
							break;
						case 1:
							strNameOrValue[i] = strNameAndValue[0].Trim();
							strValue[i] = String.Empty;
							break;
						case 2:
						default:
							strNameOrValue[i] = strNameAndValue[0].Trim();
							strValue[i] = strNameAndValue[1].Trim();
							// The check trims the start of the raw value, so it agrees with the
							// trimmed strValue tested in the second pass and keeps icount equal to
							// the array size.
							if(strNameAndValue[1].TrimStart().StartsWith(strPreludeCANID)) {
								icount++;
							}
							break;

					}
				}
			}
			strCANIDInfo = new string[icount];
			icount = 0;
			for(int i = 0; i < strFile2StringArray.Length; i++) {
				if(strValue[i].StartsWith(strPreludeCANID)) {
					string str = null;
					// A true result from the raw query is treated as failure; the loop stops,
					// later entries stay null, and strError carries the message.
					if(tcpip.GetCANIDIDConfigStringRAW(strCOMPort, strValue[i], out str, out strError)) {
						break;
					}
					// Text before ":Befehl" is removed together with the colon, so "xx:Befehl..."
					// becomes "Befehl...". If the marker is at index 0 or absent, the text is kept
					// whole.
					int n = str.IndexOf(":Befehl");
					if(n > 0) {
						str = str.Remove(0, n + 1);
					}
					strCANIDInfo[icount] = str + strCRLF;
					icount++;
				}
			}
			// Holds the error of the last raw query, or the fetch result when no value carried the
			// CAN ID prefix.
			return strError;
		}

    }
}
