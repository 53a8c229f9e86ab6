/*
 * Builds the relative INI file path for a CAN ID and reads limit values from such an INI file. A
 * limit that is itself a CAN ID is resolved to the StdValue of that ID's section. enCANIDIniKeys
 * supplies the key names, and CAN ID strings serve as section names.
 */
namespace Binder.ZALRONOR.FTP {
	using System;
	using Binder.Ini.LowLevel;
	using Binder.Converter;
	using Binder.Converter.Units;
	using Binder.ZALRONORDirect;
	using Binder.ZALRONORDirect.Converter;
	using Binder.ZALRONORDirect.TCPIP;
	using Binder.ValueTypes;

	public class BBCWFTP {
		public enum enCANIDIniKeys {
			ValueTyp = 0,		//von stValueTyp
			NodeTyp,			//String
			ValueName,			//String
			Accesslevel,		//int32
			Access,				//string ro, wo, rw
			TextDE,				//String
			TextEN,				//String
			TextFR,				//String
			StdValue,			//von stValueTyp
			LimitHigh,			//von stValueTyp
			LimitLow,			//von stValueTyp
			Unit				//von enUnitCANID
		};						

		public delegate void InfoTextDelegate(string strText);
		public event InfoTextDelegate EventInfoText;
		private void ThrowEventInfoText(string str) {
			if(EventInfoText != null) {
				EventInfoText(str);
			}
		}

		private const string strPathCANIDINIs = "CANIDH_INI";
		/// <summary>
		/// Nests three directory levels by masking off more low bits at each level. For example,
		/// 0x12345678 gives CANIDH_INI/12345000/12345600/12345660.ini, because the last mask leaves
		/// 0x78 as 0x60.
		/// </summary>
		public string CANID2FilePathIni(int i32CANID) {
			return strPathCANIDINIs + "/" + 
				(i32CANID & 0xFFFFF000).ToString("X8") + "/" +
				(i32CANID & 0xFFFFFF00).ToString("X8") + "/" +
				(i32CANID & 0xFFFFFFE0).ToString("X8") + ".ini";
		}
		/// <summary>
		/// Returns "0" when the limit key is missing or empty, and the raw text when it is not a
		/// CAN ID. Otherwise it returns the referenced ID's StdValue, or null if that value is
		/// empty.
		/// </summary>
		public string GetLimits(string strLocalIni, string strCANID, bool blHighLimit) {
			string strLimit = null;
			BIniLowLevel ini = new BIniLowLevel();
			if(blHighLimit) {
				strLimit = ini.ReadValue(strLocalIni, strCANID, enCANIDIniKeys.LimitHigh.ToString());
			} else {
				strLimit = ini.ReadValue(strLocalIni, strCANID, enCANIDIniKeys.LimitLow.ToString());
			}
			if(String.IsNullOrEmpty(strLimit)) {
				return "0";
			}
			if(!BBCWDirectConverter.StringIsCANID(strLimit)) {
				return strLimit;
			}
			// The limit text is used as written as the section name, so it must match the section
			// header of the referenced ID.
			string strLimit2CANID = ini.ReadValue(strLocalIni, strLimit, enCANIDIniKeys.StdValue.ToString());
			if(String.IsNullOrEmpty(strLimit2CANID)) {
				return null;
			}
			return strLimit2CANID;
		}
	}
}
