/*
 * Speaks the device's text protocol over TCP and finds devices by UDP broadcast. Commands are an
 * enCommands name, then ":" with arguments, then CRLF, and they are sent through
 * BTCPIPTCPLowLevel.ZALRONORDirectSendReceive, whose true result is treated as failure. A value
 * read or write first fetches the CAN ID's key=value configuration and replaces limits that name
 * another CAN ID with that ID's current value. It then sends the get or write command and takes
 * the third colon-separated field of the reply. Discovery broadcasts GetConfigDirect on UDP port
 * 9001, keeps unique replies and turns them into "IP:" strings.
 */
namespace Binder.ZALRONORDirect.TCPIP {
	using System;
	using System.Collections;
	using System.IO;
	using System.Net.Sockets;
	using System.Windows.Forms;
	using System.Threading;
	using Binder.Arrays;
	using Binder.Converter;
	using Binder.TCPIP.TCPLowLevel;
	using Binder.TCPIP.UDPLowLevel;
	using Binder.Enums;
	using Binder.Converter.Units;
	using Binder.ValueTypes;

	public class BBCWDirectTCPIP {
		/// <summary>
		/// Each name plus "=" selects a line in the configuration reply.
		/// </summary>
		public enum enCANIDInfoKeys {
			HexAdress = 0,
			VarType = 1,
			ReadWords = 2,
			ConstValue = 3,
			LimitLow = 4,
			LimitHigh = 5,
			ReadWrite = 6,
			Doku = 7,
			Unit = 8
		}
		public enum enCommands {
			GetConfigDirect = 0,
			CANIDGetValue = 1,
			CANIDWriteValue = 2,
			ZALRONORDirectGetCANIDInfo = 3,
			ConfigGetAPTCOMPolling = 4
		}

        private const Char chTab = '\t';
		private const string strPreludeHex = "0x";
        private const int iNoCANID = -1;

        /// <summary>
        /// Convert.ToInt32 turns a null Enum into 0, so a struct straight from stCANIDInfoNew
        /// converts without error.
        /// </summary>
        public BBCWDirect.stCANIDInfoInt32 ConvertstCANIDInfo2stCANIDInfoEnum2Int(BBCWDirect.stCANIDInfo stEnum) {
			BBCWDirect.stCANIDInfoInt32 stInt32 = new BBCWDirect.stCANIDInfoInt32() {
                i32CANID = stEnum.i32CANID,
				i32ValueTyp = Convert.ToInt32(stEnum.enValueTyp),
				strConstValue = stEnum.strConstValue,
				strLimitHigh = stEnum.strLimitHigh,
				strLimitLow = stEnum.strLimitLow,
				i32AccessRW = Convert.ToInt32(stEnum.enAccessRW),
				strDoku = stEnum.strDoku,
				i32Unit = Convert.ToInt32(stEnum.enUnit),
                strErrorMessage = stEnum.strErrorMessage,
                strValue = stEnum.strValue
            };
			return stInt32;
		}

		public bool CheckZALRONORDirect(string strCOMPort) {
			if(String.IsNullOrEmpty(strCOMPort)) {
				return false;
			}
            return strCOMPort.ToUpper().Contains("BCWDIRECT");
		}

		/// <summary>
		/// Returns null when no device answered, or when a reply is malformed in
		/// UDPRaw2APTCOM3String.
		/// </summary>
		public string[] GetZALRONORDirectDevices() {
            string[] strRawData = GetUDPData();
            if(strRawData == null) {
                return null;
            }
			string[] strAPTCOM3Data = UDPRaw2APTCOM3String(strRawData);
            return strAPTCOM3Data;
		}

		public Enum EnumStringValueTyp2Enum(string strVarTyp) {
			return GetInternalVarTyp(strVarTyp);
		}

		#region Internal Methods
		/// <summary>
		/// Matching ignores case. The CAN ID type strings of BValueTypes are tried first, and index
		/// i maps to the i-th enValueType name, so both lists must be in the same order. Next the
		/// enum names are tried. A null, empty or unknown type gives TypeInt32.
		/// </summary>
		private Enum GetInternalVarTyp(string strVarTyp) {
			if(!String.IsNullOrEmpty(strVarTyp)) {
				strVarTyp = strVarTyp.ToLower();
                string[] strEnum = null;
                for(int i = 0; i < BValueTypes.GetValueTypeCANIDLenght; i++) {
                    if(strVarTyp == BValueTypes.GetCANIDValueTypeString(i).ToLower()) {
                        return (Enum)Enum.Parse(typeof(BValueTypes.enValueType), Enum.GetNames(typeof(BValueTypes.enValueType))[i]);
                    }
                }
                strEnum = Enum.GetNames(typeof(BValueTypes.enValueType));
                for(int i = 0; i < strEnum.Length; i++) {
					if(strVarTyp == strEnum[i].ToLower()) {
						return (Enum)Enum.Parse(typeof(BValueTypes.enValueType), Enum.GetNames(typeof(BValueTypes.enValueType))[i]);
					}
				}
			}
			return (Enum)BValueTypes.enValueType.TypeInt32;
		}	
		public bool GetCANIDIDConfigStringRAW(string strCOMPort, string strCANIDHex, out string strReceive, out string strErrorMessage) {
			strReceive = null;
			strErrorMessage = null;
			// The CAN ID is sent with its "ID0x" prefix, e.g.
			// "ZALRONORDirectGetCANIDInfo:ID0x00000123\r\n". CANIDGetValue and CANIDWriteValue
			// strip that prefix.
			string strCommand = enCommands.ZALRONORDirectGetCANIDInfo.ToString() + ":" + strCANIDHex + BBCWDirect.strCRLF;
			return new BTCPIPTCPLowLevel().ZALRONORDirectSendReceive(strCOMPort, strCommand, out strReceive, out strErrorMessage);
		}
        private BBCWDirect.stCANIDInfo GetCANIDConfigString(string strCOMPort, string strCANIDHex) {
			BBCWDirect.stCANIDInfo stZALRONORDirect = BBCWDirect.stCANIDInfoNew();
			string strCANIDConfig = null;
			// A transport error is written straight into the struct's strErrorMessage, which the
			// caller checks.
			if(GetCANIDIDConfigStringRAW(strCOMPort, strCANIDHex, out strCANIDConfig, out stZALRONORDirect.strErrorMessage)) {
				return stZALRONORDirect;
			}
			string[] strReceiced = BArrays.StringRemoveNullsInArray(BConverter.ConvertCRLFString2StringArray(strCANIDConfig.Trim()), true, true);
			// A HexAdress that does not convert leaves iNoCANID and ends with "Abnormal CANID".
			stZALRONORDirect.i32CANID = BConverter.ConvertHexString2Int32(BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.HexAdress.ToString() + "=", true), BBCWDirect.iNoCANID);
			if(stZALRONORDirect.i32CANID == BBCWDirect.iNoCANID) {
				stZALRONORDirect.strErrorMessage = "Abnormal CANID";
				return stZALRONORDirect;
			}
			stZALRONORDirect.enValueTyp =  GetInternalVarTyp(BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.VarType.ToString() + "=", true));
            stZALRONORDirect.strConstValue = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.ConstValue.ToString() + "=", true);
			string strErrorMessage = null;
            stZALRONORDirect.strLimitLow = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.LimitLow.ToString() + "=", true);
			// A limit naming another CAN ID is replaced by that ID's current value through a
			// separate CANIDGetValue request.
			if(stZALRONORDirect.strLimitLow.StartsWith(BBCWDirect.strPreludeCANID)) {
				stZALRONORDirect.strLimitLow = GetCANIDValueOnly(strCOMPort, stZALRONORDirect.strLimitLow, out strErrorMessage);
				stZALRONORDirect.strErrorMessage = strErrorMessage;
			}
            stZALRONORDirect.strLimitHigh = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.LimitHigh.ToString() + "=", true);
			if(stZALRONORDirect.strLimitHigh.StartsWith(BBCWDirect.strPreludeCANID)) {
				stZALRONORDirect.strLimitHigh = GetCANIDValueOnly(strCOMPort, stZALRONORDirect.strLimitHigh, out strErrorMessage);
			}
			// The first error wins: a low-limit error is stored at once, and a high-limit error is
			// kept only when nothing is stored yet.
			stZALRONORDirect.strErrorMessage = stZALRONORDirect.strErrorMessage ?? strErrorMessage;
			string strRW = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.ReadWrite.ToString() + "=", true).ToLower();
            stZALRONORDirect.enAccessRW = EnumStringAccessRW2Enum(strRW);
			stZALRONORDirect.strDoku = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.Doku.ToString() + "=", true);
			string strUnit = BArrays.StringFindFirstStartsWith(strReceiced, true, enCANIDInfoKeys.Unit.ToString() + "=", true);
			stZALRONORDirect.enUnit = EnumStringUnit2Enum(strUnit);
			return stZALRONORDirect;
		}

		/// <summary>
		/// The unit text is taken as an index into the enUnitCANID names, so "2" selects the third
		/// name. An index outside the names is caught and gives None.
		/// </summary>
		public Enum EnumStringUnit2Enum(string strUnit) {
			int i32EnumUnit = BConverter.ConvertString2Int32(strUnit, 0);
			try {
				return (Enum)Enum.Parse(typeof(BConverterUnits.enUnitCANID), Enum.GetNames(typeof(BConverterUnits.enUnitCANID))[i32EnumUnit]);
			} catch {
				return (Enum)BConverterUnits.enUnitCANID.None;
			}
		}
		/// <summary>
		/// Lowering the input matches the lower-case names ro, wo and rw. Anything else, including
		/// null, whose ToLower throws inside the try, falls back to ro.
		/// </summary>
		public Enum EnumStringAccessRW2Enum(string strRW) {
			try {
				return (Enum)Enum.Parse(typeof(BBCWDirect.enAccess), strRW.ToLower());
			} catch {
				return (Enum)BBCWDirect.enAccess.ro;
			}
		}
		/// <summary>
		/// For "ID0x00000123" this sends "CANIDGetValue:00000123\r\n". It returns null on failure,
		/// with strErrorMessage holding the transport error or "Missing Value".
		/// </summary>
		private string GetCANIDValueOnly(string strCOMPort, string strCANIDHex, out string strErrorMessage) {
			strErrorMessage = null;
			string strCommand = enCommands.CANIDGetValue.ToString() + ":" + strCANIDHex.Replace(BBCWDirect.strPreludeCANID, String.Empty) + BBCWDirect.strCRLF;
			string strReceived = null;
			if(new BTCPIPTCPLowLevel().ZALRONORDirectSendReceive(strCOMPort, strCommand, out strReceived, out strErrorMessage)) {
				return null;
			}
			string strValue = GetValue(strReceived);
			if(String.IsNullOrEmpty(strValue)) {
				strErrorMessage = "Missing Value";
				return null;
			}
			return strValue;
		}
		public string ZALRONORDirectGetAPTCOM3ConfigFile(string strCOMPort, out string[] strFile2StringArray) {
			string strError = null;
			string strReceived = null;
			string strKommando = enCommands.ConfigGetAPTCOMPolling.ToString();
			string strCommand;
			strFile2StringArray = null;
			if(String.IsNullOrEmpty(strCOMPort)) { 
				return "COM Port or CANID incorrect";
			}
			// The command takes an argument slot, so the fixed text "dummy" fills it.
			strCommand = strKommando + ":" + "dummy" + BBCWDirect.strCRLF;
			if(new BTCPIPTCPLowLevel().ZALRONORDirectSendReceive(strCOMPort, strCommand, out strReceived, out strError)) {
				return strError;
			}

			// Text before "ChamberName=" is dropped; a reply starting with it or lacking it stays
			// whole.
			int i32OffSetAPTCOM = strReceived.IndexOf("ChamberName=");
			if(i32OffSetAPTCOM > 0) {
				strReceived = strReceived.Remove(0, i32OffSetAPTCOM);
			}

			strFile2StringArray = BConverter.ConvertCRLFString2StringArray(strReceived);
			if(strFile2StringArray == null) {
				return "File text can not be converted to an array, perhaps CRLFs are missing";
			}
			for(int i = 0; i < strFile2StringArray.Length; i++) {
				strFile2StringArray[i] = strFile2StringArray[i].Trim();
			}
            // Null means success, and the caller then reads strFile2StringArray.
            return null;
		}
		/// <summary>
		/// Normalizes the CAN ID text: "0x123" becomes "123" and then "ID0x123", while "123" gets
		/// the prefix directly. The configuration is then fetched before each read or write, so its
		/// value type is known and any error stops the request.
		/// </summary>
		public BBCWDirect.stCANIDInfo ZALRONORDirectSendReceiveValue(string strCOMPort, string strCANIDHex, string strWriteValue_NullIfRead) {
			BBCWDirect.stCANIDInfo stZALRONORDirect = BBCWDirect.stCANIDInfoNew();
			if(String.IsNullOrEmpty(strCOMPort) || String.IsNullOrEmpty(strCANIDHex)) { 
				stZALRONORDirect.strErrorMessage = "COM Port or CANID incorrect";
				return stZALRONORDirect;
			}
			if(!strCANIDHex.StartsWith(BBCWDirect.strPreludeCANID) && strCANIDHex.StartsWith(strPreludeHex)) {
				strCANIDHex = strCANIDHex.Replace(strPreludeHex, String.Empty);
			}
			if(!strCANIDHex.StartsWith(BBCWDirect.strPreludeCANID)) { 
				strCANIDHex = BBCWDirect.strPreludeCANID + strCANIDHex;
			}
			stZALRONORDirect = GetCANIDConfigString(strCOMPort, strCANIDHex);
            if(stZALRONORDirect.strErrorMessage != null) {
                return stZALRONORDirect;
            }
			Enum enCommand = (Enum)enCommands.CANIDGetValue;
			if(!String.IsNullOrEmpty(strWriteValue_NullIfRead)) {
				enCommand = (Enum)enCommands.CANIDWriteValue;
			}
			// For float writes a decimal comma becomes a dot, so "12,5" is sent as "12.5".
			if(Enum.Equals(enCommand, enCommands.CANIDWriteValue) && Enum.Equals(stZALRONORDirect.enValueTyp, BValueTypes.enValueType.TypeFloat32)) {
				strWriteValue_NullIfRead = strWriteValue_NullIfRead.Replace(",", ".");
			}
			string strCommand = null;
			if(Enum.Equals(enCommand, enCommands.CANIDWriteValue)) {
				// e.g. "CANIDWriteValue:123:12.5\r\n".
				strCommand = enCommand.ToString() + ":" + strCANIDHex.Replace(BBCWDirect.strPreludeCANID, String.Empty) + ":" + strWriteValue_NullIfRead + BBCWDirect.strCRLF;
			} else {
				strCommand = enCommand.ToString() + ":" + strCANIDHex.Replace(BBCWDirect.strPreludeCANID, String.Empty) + BBCWDirect.strCRLF;
			}
			string strReceived = null;
			if(new BTCPIPTCPLowLevel().ZALRONORDirectSendReceive(strCOMPort, strCommand, out strReceived, out stZALRONORDirect.strErrorMessage)) {
				return stZALRONORDirect;
			}
            // A write reply is parsed the same way, so a reply without a third field also reports
            // "Missing Value".
            stZALRONORDirect.strValue = GetValue(strReceived);
            if(String.IsNullOrEmpty(stZALRONORDirect.strValue)) {
                stZALRONORDirect.strErrorMessage = "Missing Value";
            }
			return stZALRONORDirect;
		}
		/// <summary>
		/// Takes the third colon-separated field, so "CANIDGetValue:123:21.5" gives "21.5". With
		/// fewer than three fields it returns null, and a value that itself contains a colon is cut
		/// at that colon.
		/// </summary>
		private string GetValue(string strReceived) {
			if(String.IsNullOrEmpty(strReceived)) {
				return null;
			}
			string[] strSplit = strReceived.Split(':');
			if(strSplit == null) {
				return null;
			}
			if(strSplit.Length < 3) {
				return null;
			}
			return strSplit[2].Trim();
		}
        /// <summary>
        /// Each raw entry is "&lt;ip&gt;\t&lt;hex payload&gt;". The payload is decoded to text,
        /// everything before its first space is dropped, and the rest is prefixed with
        /// "IP:&lt;ip&gt; ", with tabs turned into spaces and CR/LF removed. A non-null entry
        /// without exactly one tab makes the whole result null, while null entries and payloads
        /// without a space stay null.
        /// </summary>
        private string[] UDPRaw2APTCOM3String(string[] strRawData) {
            string[] strAPTCOM3String = new string[strRawData.Length];
            for(int i = 0; i < strAPTCOM3String.Length; i++) {
                if(strRawData[i] != null) {
                    string[] strHexIpPort = strRawData[i].Split(BBCWDirectTCPIP.chTab);
                    if(strHexIpPort == null) {
                        return null;
                    }
                    if(strHexIpPort.Length != 2) {
                        return null;
                    }
                    string strAPTCOM3 = BConverter.ConvertHexString2String(strHexIpPort[1]).Trim();
                    int iIndex = strAPTCOM3.IndexOf(" ");
                    if(iIndex < 0) { //no content
                        strAPTCOM3String[i] = null;
                    } else {
                        strAPTCOM3 = strAPTCOM3.Substring(iIndex, strAPTCOM3.Length - iIndex);
                        strAPTCOM3String[i] = "IP:" + strHexIpPort[0].Trim() + " " + strAPTCOM3.Trim();
                        strAPTCOM3 = null;
                        strAPTCOM3String[i] = strAPTCOM3String[i].Replace("\t", " ").Replace("\n", String.Empty).Replace("\r", String.Empty);
                    }
                }
            }
            return strAPTCOM3String;
        }
        /// <summary>
        /// Sends the broadcast twice on the same port and waits 1000 ms after each send. It then
        /// stops every listener thread, polling up to 1000 times 10 ms per thread. Replies from a
        /// round with an error string are dropped and duplicates skipped. Exceptions are swallowed,
        /// so whatever was collected is still returned, sorted.
        /// </summary>
        private string[] GetUDPData() {
			int[] iPorts = new int[] { 9001, 9001 };
			string[] strMessage = new string[] { enCommands.GetConfigDirect.ToString(), enCommands.GetConfigDirect.ToString() };
            int[] iThreadInitTimeMS = new int[] { 1000, 1000 };
            Queue qZALRONORDirectTCPIP = new Queue();
            try {
                for(int i = 0; i < iPorts.Length; i++) {
                    BTCPIPUDPLowLevel ip = new BTCPIPUDPLowLevel();
                    Thread[] thrd = ip.UDPSendBroatcastAndReceiveAnswer(iPorts[i], strMessage[i] + BBCWDirect.strCRLF);
                    Thread.Sleep(iThreadInitTimeMS[i]);
                    for(int j = 0; j < thrd.Length; j++) {
                        for(int x = 0; x < 1000; x++) {
                            // The stop request is repeated on every poll until the thread has
                            // ended.
                            ip.SetStopListener(j);
                            if(thrd[j].IsAlive == false) { break; }
                            Thread.Sleep(10);
                        }
                    }
                    if(ip.GetErrorString == null) {
                        string[] strIPMessage = ip.GetReceiceStrings;
                        if(strIPMessage != null) {
                            for(int j = 0; j < strIPMessage.Length; j++) {
                                if(!qZALRONORDirectTCPIP.Contains(strIPMessage[j])) { //no Multiples allowed
                                    qZALRONORDirectTCPIP.Enqueue(strIPMessage[j]);
                                }
                            }
                        }
                    }
                    thrd = null;
                    ip = null;
                }
            } catch { }
            if(qZALRONORDirectTCPIP.Count <= 0) {
                return null;
            }
            string[] strZALRONORDirect = new string[qZALRONORDirectTCPIP.Count];
            for(int i = 0; i < strZALRONORDirect.Length; i++) {
                strZALRONORDirect[i] = qZALRONORDirectTCPIP.Dequeue().ToString();
            }
            Array.Sort(strZALRONORDirect);
            qZALRONORDirectTCPIP = null;
            return strZALRONORDirect;
        }
        #endregion
    }
}
