/*
 * Maps controller value-type numbers to their names and looks up enValueType members from type
 * names. strValueTypeCANIDH follows enValueType shifted by one, because TypeUnkown is -1 and takes
 * index 0. GetCANIDValueTypeString adds one to a type number before indexing the table.
 * GetValueTypeIntegerByName goes from name to value through BEnums and adds the "Type" prefix to
 * bare names. Both public wrappers start from TypeUnkown and -1 and keep those values when no
 * match is found.
 */
using System;
using Binder.Enums;

namespace Binder.ValueTypes
{
    public static class BValueTypes
    {
		/// <summary>
		/// Each entry must sit at its enValueType member's value plus one. Adding a member without
		/// adding an entry at the same place shifts every later name.
		/// </summary>
		private static string[] strValueTypeCANIDH = {	"Unkown"         ,//TypeUnkown = -1
														"unsignedbyte"   ,//TypeUInt8, = 0,
														"signedbyte"     ,//TypeInt8,
														"float"          ,//TypeFloat32,
														"floatLowHigh"   ,//TypeFloat32LowHigh,
														"longsignedint"  ,//TypeInt32,
														"longunsignedint",//TypeUInt32,
														"longunsignedintLowHigh",//TypeUInt32LowHigh,
														"binary"         ,//TypeBinaryUInt32,
														"binary16"       ,//TypeBinaryUInt16,
														"hex"            ,//TypeHexUInt32,
														"hex16"          ,//TypeHexUInt16,
														"boolean"        ,//TypeBoolean1,
														"enum"           ,//TypeEnumUInt16,
														"string"         ,//TypeString,
														"date"           ,//TypeDateInt32,
														"timeabs"        ,//TypeTimeAbsUInt32,
														"timeabsLowHigh" ,//TypeTimeAbsUInt32LowHigh,
														"version"        ,//TypeVersionUInt32,
														"seconds"        ,//TypeSecondsUInt32,
														"secondsLowHigh" ,//TypeSecondsUInt32LowHigh,
														"signedint"      ,//TypeInt16,
														"unsignedint"    ,//TypeUInt16,
														"partno"         ,//TypePartNoUInt32,
														"passwordUser"   ,//TypePUserString,
														"passwordService",//TypePServieUInt32,
														"CANID"          ,//TypeCANIDUInt29,
														"NodeID"         ,//TypeNodeIDUInt32,
														"Int16Div10"     ,//TypeInt16Div10
														"UTF8"     ,//TypeUTF8
														"WordUInt16"     ,//TypeWordUInt16
														"WordInt16"      //TypeWordInt16
														};
		/// <summary>
		/// The number is shifted by one to skip past the TypeUnkown slot. For example, 2
		/// (TypeFloat32) reads index 3, "float", and -1 reads index 0, "Unkown". Numbers past the
		/// end fall back to index 0 as well.
		/// </summary>
		public static string GetCANIDValueTypeString(int iNo)
		{
			iNo++;
			if (iNo >= strValueTypeCANIDH.Length) { return strValueTypeCANIDH[(int)enValueType.TypeUnkown + 1]; }
			return strValueTypeCANIDH[iNo];
		}
		/// <summary>
		/// The count includes the Unkown entry, so it is one more than the number of non-negative
		/// types.
		/// </summary>
		public static int GetValueTypeCANIDLenght { get { return strValueTypeCANIDH.Length; } }


		private const string strType = "Type";
		public enum enValueType {TypeUnkown = -1,
								TypeUInt8 = 0,
								TypeInt8,
								TypeFloat32,
								TypeFloat32LowHigh,
								TypeInt32,
								TypeUInt32,
								TypeUInt32LowHigh,
								TypeBinaryUInt32,
								TypeBinaryUInt16,
								TypeHexUInt32,
								TypeHexUInt16,
								TypeBoolean1,
								TypeEnumUInt16,
								TypeString,
								TypeDateInt32,
								TypeTimeAbsUInt32,
								TypeTimeAbsUInt32LowHigh,
								TypeVersionUInt32,
								TypeSecondsUInt32,
								TypeSecondsUInt32LowHigh,
								TypeInt16,
								TypeUInt16,
								TypePartNoUInt32,
								TypePUserString,
								TypePServieUInt32,
								TypeCANIDUInt29,
								TypeNodeIDUInt32,
								TypeInt16Div10,
								TypeUTF8,
								TypeWordUInt16,
								TypeWordInt16
								};

		/// <summary>
		/// Both outputs start as TypeUnkown and -1. An empty or blank name returns true with those
		/// values. A bare name gets the prefix, so "Float32" becomes "TypeFloat32", while
		/// "typefloat32" already starts with "type" case-insensitively and is left as it is. When
		/// ValueByName returns true, the method returns at once and enValue stays TypeUnkown.
		/// enValue is looked up only on the path that returns false.
		/// </summary>
		public static bool GetValueTypeIntegerByName(string strValueTypeName, out Enum enValue, out int i32Value)
		{
			enValue = enValueType.TypeUnkown;
			int i32Unkown = Convert.ToInt32(enValue);
			i32Value = i32Unkown;
			if (string.IsNullOrEmpty(strValueTypeName)) { return true; }
			strValueTypeName = strValueTypeName.Trim();
			if (string.IsNullOrEmpty(strValueTypeName)) { return true; }
			if (!strValueTypeName.ToLower().StartsWith(strType.ToLower())) { strValueTypeName = strType + strValueTypeName; }
			if (BEnums.ValueByName(typeof(enValueType), strValueTypeName, out i32Value, i32Unkown, true)) { return true; }
			enValue = BEnums.GetEnumOfEnums(typeof(enValueType), strValueTypeName, enValue, true);
			return false;
		}
		/// <summary>
		/// Discards the success flag and gives only the number, which is -1 when nothing matched.
		/// </summary>
		public static int GetValueTypeIntegerByName(string strValueTypeName)
		{
			Enum enValue = enValueType.TypeUnkown;
			int i32Value = -1;
			GetValueTypeIntegerByName(strValueTypeName, out enValue, out i32Value);
			return i32Value;
		}
		/// <summary>
		/// Returns the enum found by the lookup, which stays TypeUnkown unless the path that
		/// returns false sets it.
		/// </summary>
		public static Enum GetValueTypeEnumByName(string strValueTypeName)
		{
			Enum enValue = enValueType.TypeUnkown;
			int i32Value = -1;
			GetValueTypeIntegerByName(strValueTypeName, out enValue, out i32Value);
			return enValue;
		}

    }
}
