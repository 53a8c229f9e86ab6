/*
 * Keeps application options as child elements of an Option element, in an XML file named after the
 * product and placed beside the executable. The first instance fixes the file path for the whole
 * process and writes a file of defaults if none exists. The public GetValue finds the position of
 * the enum name among the enValue names and reads that element through BXMLLowLevel. A missing
 * element is written back with its default, which is then returned. strValueDefault must keep the
 * same order and length as enValue, because the two are matched only by index.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Binder.CommonStaticConstant;
using Binder.LogFile;
using Binder.XML.LowLevel;
using Binder.Converter;

namespace Binder.XML.Option
{
	class BXMLOption
	{
		public enum enValue
		{
			strPathApplication,
			i32UserNo,
			strProgNameDefault,
			strPathProgPCLastUsed,
			strPathProgIcon,
			i32FloatPrecision,
			i32ProgamMaxCount,
			i32StepsPerProgramMaxCount
		};
		/// <summary>
		/// Defaults are parallel to the enValue names. For example, i32FloatPrecision is at index
		/// 5, so its default is "2".
		/// </summary>
		private static readonly string[] strValueDefault = { BCommonStaticConstant.GetExePath, 
																	   "0",
											 "WeekProgram",
											 Path.Combine(BCommonStaticConstant.GetExePath, "Programs"),
											 Path.Combine(BCommonStaticConstant.strPathImageLocal, "Programeditor.ico"),
																	   "2",
																	   "8",
																	   "30" };
		private static readonly string[] strValues = Enum.GetNames(typeof(enValue));
		/// <summary>
		/// Static, so every instance shares the path set by the first constructor call.
		/// </summary>
		private static string strPathOptionXml = null;
		private const string strXMLPathOption = "Option";
		/// <summary>
		/// The root tag is the product name with its spaces removed, because XML element names
		/// cannot hold spaces: "Program Editor" becomes "ProgramEditor".
		/// </summary>
		private static readonly string strXMLRoot = Application.ProductName.Trim().Replace(" ", "");
		public BXMLOption()
		{
			if (strPathOptionXml == null)
			{
				strPathOptionXml = Path.Combine(BCommonStaticConstant.GetExePath, Application.ProductName + ".xml");
				if (!File.Exists(strPathOptionXml))
				{
					CreateOptionFile(strPathOptionXml);
				}
			}
		}
		private void CreateOptionFile(string strPathXMLFile)
		{
			FileStream oFS = null;
			StreamWriter oSW = null;
			try
			{
				// CreateNew throws if the file already exists. The exception is caught and logged,
				// and nothing is written.
				oFS = new FileStream(strPathXMLFile, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
				oSW = new StreamWriter(oFS, Encoding.UTF8);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder = stringBuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n\r\n");
				stringBuilder = stringBuilder.Append("<" + strXMLRoot + ">\r\n");
				stringBuilder = stringBuilder.Append("\t<Option>\r\n");
				for (int i32Int = 0; i32Int < strValues.Length; i32Int++)
				{
					// Each option becomes one element named after the enum member, holding its
					// default text.
					stringBuilder.Append("\t\t<" + strValues[i32Int] + ">" + System.Security.SecurityElement.Escape(strValueDefault[i32Int]) + "</" + strValues[i32Int] + ">\r\n");
				}
				stringBuilder = stringBuilder.Append("\t</Option>\r\n");
				stringBuilder = stringBuilder.Append("</" + strXMLRoot + ">\r\n");
				oSW.Write(stringBuilder.ToString());
				oSW.Flush();
			}
			catch (Exception exception) { new BLogFile().LogEvents(exception); }
			// Closing comes after the catch, so the writer and the stream are closed on both the
			// success path and the failure path.
			if (oSW != null) { oSW.Close(); }
			if (oFS != null) { oFS.Close(); }
		}

		/// <summary>
		/// Any enum member whose name is not one of the enValue names returns default(TValue). The
		/// cast through object requires TValue to match the case's type, so
		/// GetValue&lt;int&gt;(enValue.i32UserNo) works, while GetValue&lt;string&gt; on it throws
		/// InvalidCastException.
		/// </summary>
		public TValue GetValue<TValue>(Enum enValueName)
		{
			int i32Ind = Array.IndexOf(strValues, enValueName.ToString());
			// The upper bound also catches an enValue name that has no entry in the defaults
			// table.
			if (i32Ind < 0 || i32Ind > (strValueDefault.Length - 1))
			{
				new BLogFile().LogEvents("No default Value found for " + enValueName.ToString() + " Using default for variable typ");
				return default(TValue);
			}
			switch (i32Ind)
			{
				case (0):{return (TValue)(object)GetValue<string>(enValue.strPathApplication, BConverter.ConvertString<string>(strValueDefault[i32Ind]));}
				case (1):{return (TValue)(object)GetValue<int>(enValue.i32UserNo, BConverter.ConvertString<int>(strValueDefault[i32Ind]));}
				case (2): { return (TValue)(object)GetValue<string>(enValue.strProgNameDefault, BConverter.ConvertString<string>(strValueDefault[i32Ind])); }
				case (3): { return (TValue)(object)GetValue<string>(enValue.strPathProgPCLastUsed, BConverter.ConvertString<string>(strValueDefault[i32Ind])); }
				case (4):{return (TValue)(object)GetValue<string>(enValue.strPathProgIcon, BConverter.ConvertString<string>(strValueDefault[i32Ind]));}
				case (5):{return (TValue)(object)GetValue<int>(enValue.i32FloatPrecision, BConverter.ConvertString<int>(strValueDefault[i32Ind]));}
				case (6):{return (TValue)(object)GetValue<int>(enValue.i32ProgamMaxCount, BConverter.ConvertString<int>(strValueDefault[i32Ind]));}
				case (7):{return (TValue)(object)GetValue<int>(enValue.i32StepsPerProgramMaxCount, BConverter.ConvertString<int>(strValueDefault[i32Ind]));}
				default:break;
			}
			return default(TValue);
		}
		private TValue GetValue<TValue>(Enum enValueName, TValue DefaultValue)
		{
			// The tag path is "Option" plus the separator plus the member name, for example
			// "Option\i32UserNo", and ReadString turns it into an XPath below the root.
			string str = BXMLLowLevel.ReadString(strPathOptionXml, strXMLPathOption + Path.DirectorySeparatorChar + enValueName.ToString());
			if (str == null)
			{
				// Writing the default back means a later read finds the element in the file.
				this.SetValue<TValue>(enValueName, DefaultValue);
				return DefaultValue;
			}
			else
			{
				return BConverter.ConvertString<TValue>(str, DefaultValue);
			}
		}
		public void SetValue<TValue>(Enum enValueName, TValue Value)
		{
			// A null value is skipped, so it never clears an existing element.
			if (Value == null) { return; }
			BXMLLowLevel.WriteValue(strPathOptionXml, strXMLPathOption + Path.DirectorySeparatorChar + enValueName.ToString(), Value.ToString());
		}
	}
}
