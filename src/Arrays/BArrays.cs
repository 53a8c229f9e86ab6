/*
 * Static helpers for string arrays, with one helper for short arrays and one that sorts jagged
 * arrays by a column. Most lookups scan from index 0 and return the first matching index, or -1
 * (iNotFound) when nothing matches or the input is null. The removal and joining helpers build new
 * arrays or strings and often return null to mean nothing is left. StringTabLine2Array hands its
 * fields to FindExactStringInStringArrayAndRemove to drop empty entries. The public
 * StringRemoveValueInArray copies its input before passing it to a private ref overload, so the
 * caller's array is not changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Binder.Arrays
{
	public static class BArrays
	{
		public const string strCRLF = "\r\n";
		public const char chLF = '\n';
		public static readonly string strLF = chLF.ToString();
		public const char chTAB = '\t';
		public static readonly string strTAB = chTAB.ToString();
		/// <summary>
		/// Shared "not found" result; some methods below return the literal -1 instead, which is
		/// the same value.
		/// </summary>
		public const int iNotFound = -1;

		/// <summary>
		/// Finds a String in a String Array with Case.
		/// </summary>
		/// <param name="strArray"></param>
		/// <param name="FindString"></param>
		/// <returns>-1 if not found index if found</returns>
		public static int FindStringInStringArrayStartsWith(string[] strArray, string FindString)
		{
			if (strArray != null)
			{
				for (int i = 0; i < strArray.Length; i++)
				{
					// Uses culture-sensitive StartsWith and stops at the first hit, so for
					// ["ab","abc"] and "ab" the result is 0.
					if (strArray[i].StartsWith(FindString))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Sorts 2D-Array by Column... Data[Individual][Col]
		/// </summary>
		/// <param name="data">generic to enable multi-type</param>
		/// <param name="col">the column to sort on</param>
		public static void Sort2D_byColumn<T>(T[][] data, int col)
		{
			// Comparer<T>.Default orders values through their IComparable implementation;
			// Array.Sort is not stable, so rows with equal keys may swap places.
			System.Collections.Generic.Comparer<T> comparer = System.Collections.Generic.Comparer<T>.Default;
			// Rows are compared only on their col entry; the outer array is reordered in place and
			// the rows themselves are left as they are.
			System.Array.Sort(data, (x, y) => comparer.Compare(x[col], y[col]));
		}

		/// <summary>
		/// Reverse direction of FindStringInStringArrayStartsWith: it asks whether strString begins
		/// with an element, so ["ab","x"] with "abc" gives 0.
		/// </summary>
		public static int FindMatchingStringArrayValueStringStartsWith(string[] strArray, string strString, bool blAddEquals)
		{
			if (strArray != null)
			{
				for (int i = 0; i < strArray.Length; i++)
				{
					if (strString.StartsWith(strArray[i]))
					{
						return i;
					}
					else if (strString.Equals(strArray[i]) & blAddEquals)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public static string StringArray2TabLine(string[] strArray, bool blEndWithCRLF)
		{
			StringBuilder strbSB = new StringBuilder();
			int i;
			// The loop stops before the last element, so a tab goes only between items; the step
			// after the loop appends the last one. ["a","b","c"] yields "a\tb\tc", and an empty
			// array yields "" (plus CRLF if requested).
			for (i = 0; i <= strArray.Length - 2; i++)
			{
				strbSB.Append(strArray[i] + BArrays.strTAB);
			}
			if (i < strArray.Length)
			{
				strbSB.Append(strArray[i]);
			}
			if (blEndWithCRLF)
			{
				strbSB.Append(strCRLF);
			}
			return strbSB.ToString();
		}

		public static string[] StringTabLine2Array(string strLineWithTabsToSeperate)
		{
			// Splits on tabs, trims every field and then drops the fields that became empty, so
			// "a\t \tb" gives ["a","b"].
			string[] strNewArray = strLineWithTabsToSeperate.Split(new char[] { BArrays.chTAB });
			if (strNewArray == null)
			{
				return null;
			}
			int i;
			for (i = 0; i < strNewArray.Length; i++)
			{
				strNewArray[i] = strNewArray[i].Trim();
			}
			return BArrays.FindExactStringInStringArrayAndRemove(strNewArray, "");
		}

		public static string[] FindExactStringInStringArrayAndRemove(string[] strArray, string strFindString)
		{
			if (strArray == null)
			{
				return null;
			}
			// Each call removes only the first occurrence, then recurses on the shorter array
			// until IndexOf finds none. For ["a","","b",""] and "" the first pass gives
			// ["a","b",""], the second gives ["a","b"], and the third returns that array
			// unchanged.
			int iIndexDeleteString = Array.IndexOf(strArray, strFindString);
			if (iIndexDeleteString < 0)
			{
				return strArray;
			}
			int iOffsetForArraySetup;
			int i;
			iOffsetForArraySetup = 0;
			string[] strNewArray = new string[strArray.Length - 1];
			for (i = 0; i < strArray.Length; i++)
			{
				if (i == iIndexDeleteString)
				{
					// Once the deleted index has been passed, later elements move one slot to the
					// left.
					iOffsetForArraySetup = 1;
				}
				else
				{
					strNewArray[i - iOffsetForArraySetup] = strArray[i];
				}
			}
			return BArrays.FindExactStringInStringArrayAndRemove(strNewArray, strFindString);
		}

		public static string[] StringArrayAddArray(string[] strArray, string[] strArray2Add)
		{
			// When there is nothing to append, the first array itself is returned, which may be
			// null and is not a copy.
			if (strArray2Add == null)
			{
				return strArray;
			}
			if (strArray2Add.Length == 0)
			{
				return strArray;
			}
			// A null first array counts as empty, so the result is a new copy of strArray2Add.
			if (strArray == null)
			{
				strArray = new string[0];
			}
			string[] strNewArray = new string[strArray.Length + strArray2Add.Length];
			try
			{
				if (strArray.Length > 0)
				{
					Array.Copy(strArray, strNewArray, strArray.Length); 
				}
				Array.Copy(strArray2Add, 0, strNewArray, strArray.Length, strArray2Add.Length);
			}
			catch
			{
				return null;
			}
			return strNewArray;
		}

		/// <summary>
		/// Sorts in place with the default string comparer; it returns true when nothing was sorted
		/// (null or empty input) or Sort threw, and false on success.
		/// </summary>
		public static bool sortStringArray(ref string[] strArray)
		{
			if (strArray == null)
			{
				return true;
			}
			if (strArray.Length == 0)
			{
				return true;
			}
			try
			{
				Array.Sort(strArray);
				return false;
			}
			catch 
			{
				return true;
			}
		}

		/// <summary>
		/// FindExactStringInArray case sensitive
		/// </summary>
		/// <param name="str"></param>
		/// <param name="strArray"></param>
		/// <param name="iDefault"></param>
		/// <returns></returns>
		public static int FindExactStringInArray(string str, string[] strArray, int iDefault)
		{
			int i = iDefault;
			try
			{
				// Array.IndexOf throws on a null array; the catch turns that into iDefault, which
				// is also returned when the string is not found.
				i = Array.IndexOf(strArray, str);
				if (i < 0)
				{
					return iDefault;
				}
				return i;
			}
			catch {
				return iDefault;
			}
		}

		/// <summary>
		/// FindExactStringInArray case sensitive
		/// </summary>
		/// <param name="str"></param>
		/// <param name="strArray"></param>
		/// <returns></returns>
		public static int FindExactStringInArray(string str, string[] strArray)
		{
			try
			{
				// Elements are compared with Equals, which is case-sensitive; a null array throws
				// ArgumentNullException, which is caught and reported as -1.
				return Array.IndexOf(strArray, str);
			}
			catch
			{
				return -1;
			}
		}

		public static int FindFirstStringPartinStringArray(string str, string[] strArray)
		{
			// This is a substring search (Contains), not an equality test; a null or empty str
			// returns iNotFound instead of matching the first element.
			if (string.IsNullOrEmpty(str))
			{
				return iNotFound;
			}
			if (strArray == null)
			{
				return iNotFound;
			}
			for (int i = 0; i < strArray.Length; i++)
			{
				if (strArray[i] != null)
				{
					if (strArray[i].Contains(str))
					{
						return i;
					}
				}
			}
			return iNotFound;
		}

		/// <summary>
		/// Get's the Numer of String which starts with a string!
		/// </summary>
		/// <param name="strArray"></param>
		/// <param name="strStartsWith"></param>
		/// <returns></returns>
		public static int GetCountStartsWith(string[] strArray, string strStartsWith, bool blTrimArrayValuesBeforeCompare, bool blIgnoreCaseSensitive)
		{
			if (strArray == null)
			{
				// Returns -1 for a null array, an empty prefix, an empty array or no matches, and
				// otherwise the number of matches, so it never returns 0.
				return -1;
			}
			if (string.IsNullOrEmpty(strStartsWith))
			{
				return iNotFound;
			}
			if (strArray.Length <= 0)
			{
				return iNotFound;
			}
			// The counter starts at -1 so that "no match" stays recognizable; the final
			// pre-increment turns it into the true count. With two matches it goes -1→0→1 and the
			// method returns 2.
			int iCount = -1;
			for (int i = 0; i < strArray.Length; i++)
			{
				if (!string.IsNullOrEmpty(strArray[i]))
				{
					string strValue = strArray[i];
					if (blTrimArrayValuesBeforeCompare)
					{
						strValue = strValue.Trim();
					}
					// Lower-casing both the element and the prefix makes the test
					// case-insensitive; the prefix itself is never trimmed.
					if (blIgnoreCaseSensitive)
					{
						strValue = strValue.ToLower();
					}
					if (strValue.StartsWith(blIgnoreCaseSensitive ? strStartsWith.ToLower() : strStartsWith))
					{
						++iCount;
					}
				}
			}
			if (iCount == -1) return iNotFound;
			return ++iCount;
		}

		/// <summary>
		/// Tests the value against each possibility as a prefix and returns the index of the first
		/// one it starts with; "abc" with ["x","ab","a"] gives 1.
		/// </summary>
		public static int StringStartsWith(string strValueToTest, string[] strArrayPossibilities, bool blTrimArrayValuesBeforeCompare, bool blIgnoreCaseSensitive)
		{
			if (string.IsNullOrEmpty(strValueToTest))
			{
				return iNotFound;
			}
			if (strArrayPossibilities == null)
			{
				return iNotFound;
			}
			if (strArrayPossibilities.Length <= 0)
			{
				return iNotFound;
			}
			// Trimming and lower-casing are applied to both sides so they are compared alike.
			if (blTrimArrayValuesBeforeCompare)
			{
				strValueToTest = strValueToTest.Trim();
			}
			if (blIgnoreCaseSensitive)
			{
				strValueToTest = strValueToTest.ToLower();
			}
			for (int i = 0; i < strArrayPossibilities.Length; i++)
			{
				// Null or empty possibilities are skipped, since an empty prefix would match any
				// value.
				if (!string.IsNullOrEmpty(strArrayPossibilities[i]))
				{
					string strPossibility = strArrayPossibilities[i];
					if (blTrimArrayValuesBeforeCompare)
					{
						strPossibility = strPossibility.Trim();
					}
					if (blIgnoreCaseSensitive)
					{
						strPossibility = strPossibility.ToLower();
					}
					if (strValueToTest.StartsWith(strPossibility))
					{
						return i;
					}
				}
			}
			return iNotFound;
		}

		/// <summary>
		/// Spec's used if parameters are null: strStartString = string.Empty , strEndString = string.Empty , strSeparation = string.Empty ,
		/// </summary>
		public static string ArrayString2StringLine(string[] strArray, string strStartString, string strSeparation, string strEndString, bool blTrimArrayValue)
		{
			if (strArray == null)
			{
				return null;
			}
			if (strArray.Length <= 0)
			{
				return null;
			}
			if (strStartString == null)
			{
				strStartString = string.Empty;
			}
			if (strEndString == null)
			{
				strEndString = string.Empty;
			}
			if (strSeparation == null)
			{
				strSeparation = string.Empty;
			}
			StringBuilder strbStringBuilder = new StringBuilder();
			strbStringBuilder = strbStringBuilder.Append(strStartString);
			for (int i = 0; i < strArray.Length; i++)
			{
				// Trimming writes back into the caller's array, so the input is modified.
				if (blTrimArrayValue)
				{
					strArray[i] = strArray[i].Trim();
				}
				strbStringBuilder = strbStringBuilder.Append(strArray[i] + strSeparation);
			}
			// Each element was followed by a separator, so the last one is cut here. ["a","b"]
			// with "[", ",", "]" builds "[a,b," and then "[a,b" before the end string gives
			// "[a,b]"; an empty separator removes nothing.
			strbStringBuilder = strbStringBuilder.Remove(strbStringBuilder.Length - strSeparation.Length, strSeparation.Length);
			strbStringBuilder = strbStringBuilder.Append(strEndString);
			return strbStringBuilder.ToString();
		}

		/// <summary>
		/// Returns a new array without any element equal to i16RemoveValue; null or empty input, or
		/// a result with nothing left, gives null.
		/// </summary>
		public static short[] Int16RemoveValueInArray(short[] i16Array, int i16RemoveValue)
		{
			if (i16Array == null)
			{
				return null;
			}
			if (i16Array.Length == 0)
			{
				return null;
			}
			// A non-generic Queue keeps the surviving values in order as boxed shorts, which is
			// why they are cast back when dequeued.
			Queue OldValue = new Queue();
			for (int i = 0; i < i16Array.Length; i++)
			{
				if (i16Array[i] != i16RemoveValue)
				{
					OldValue.Enqueue(i16Array[i]);
				}
			}
			if (OldValue.Count <= 0)
			{
				return null;
			}
			short[] NewArray = new short[OldValue.Count];
			int iNewQueueCount = OldValue.Count;
			for (int i = 0; i < iNewQueueCount; i++)
			{
				NewArray[i] = (short)OldValue.Dequeue();
				if (OldValue.Count <= 0)
				{
					break;
				}
			}
			return NewArray;
		}

		/// <summary>
		/// Drops elements equal to strValue (string == compares contents, and a null strValue drops
		/// null entries), then optionally trims and drops empty strings. It returns true and leaves
		/// strArray as it is when the input is null or nothing survives; otherwise it replaces
		/// strArray with the filtered array and returns false.
		/// </summary>
		private static bool StringRemoveValueInArray(ref string[] strArray, string strValue, bool blRemoveEmptyStrings, bool blTrim)
		{
			if (strArray == null)
			{
				return true;
			}
			List<string> strNewStringList = new List<string>(strArray.Length);
			for (int i = 0; i < strArray.Length; i++)
			{
				// The equality test runs before trimming, so " x " is kept when strValue is "x".
				if (strArray[i] != strValue)
				{
					if ((blTrim) && (!string.IsNullOrEmpty(strArray[i])))
					{
						// The trimmed value is written back into the array passed by ref.
						strArray[i] = strArray[i].Trim();
					}
					// Empty strings, including ones that became empty through trimming, are
					// skipped only when blRemoveEmptyStrings is set.
					if ((strArray[i] == string.Empty) & (blRemoveEmptyStrings))
					{
					}
					else
					{
						strNewStringList.Add(strArray[i]);
					}
				}
			}
			if (strNewStringList.Count <= 0)
			{
				return true;
			}
			else
			{
				strArray = strNewStringList.ToArray();
				return false;
			}
		}

		public static string[] StringRemoveValueInArray(string[] strArray, string strValue, bool blRemoveEmptyStrings, bool blTrim)
		{
			if (strArray == null)
			{
				return null;
			}
			string[] strArrayBack = new string[strArray.Length];
			// Working on a copy means the trim write-back in the private overload changes only the
			// copy; a true result there becomes null here.
			Array.Copy(strArray, strArrayBack, strArray.Length);
			if (StringRemoveValueInArray(ref strArrayBack, strValue, blRemoveEmptyStrings, blTrim))
			{
				return null;
			}
			else
			{
				return strArrayBack;
			}
		}

		private static bool StringRemoveNullsInArray(ref string[] strArray, bool blRemoveEmptyStrings, bool blTrim)
		{
			// Passing null as the value removes the null entries.
			return StringRemoveValueInArray(ref strArray, null, blRemoveEmptyStrings, blTrim);
		}

		public static string[] StringRemoveNullsInArray(string[] strArray, bool blRemoveEmptyStrings, bool blTrim)
		{
			return StringRemoveValueInArray(strArray, null, blRemoveEmptyStrings, blTrim);
		}

		#region "StringPartFindInStringArray"
		public static bool StringPartFindInStringArray(string[] strArray, string strPart)
		{
			// These shorter overloads throw away the unwanted out values and forward to the
			// four-argument form.
			int iIndexArray = -1;
			int iIndexString = -1;
			return StringPartFindInStringArray(strArray, strPart, out iIndexArray, out iIndexString);
		}

		public static bool StringPartFindInStringArray(string[] strArray, string strPart, out int iIndexArray)
		{
			int iIndexString = -1;
			return StringPartFindInStringArray(strArray, strPart, out iIndexArray, out iIndexString);
		}

		public static bool StringPartFindInStringArray(string[] strArray, string strPart, out int iIndexArray, out int iIndexString)
		{
			// Both outs stay -1 when nothing is found or an input is null; on a match,
			// iIndexString is the character position of the first occurrence inside that element.
			iIndexArray = -1;
			iIndexString = -1;
			bool blFound = false;
			if ((strArray == null) || (strPart == null))
			{
				return false;
			}
			for (int i = 0; i < strArray.Length; i++)
			{
				// Null elements are skipped; an empty strPart matches the first non-null element
				// at position 0, because Contains("") is true.
				if (strArray[i] != null)
				{
					blFound = strArray[i].Contains(strPart);
					if (blFound)
					{
						iIndexArray = i;
						iIndexString = strArray[i].IndexOf(strPart);
						break;
					}
				}
			}
			return blFound;
		}
		#endregion

		#region "StringFindFirstStartsWith"
		/// <summary>
		/// Returns the first element that starts with strStartsWith, or that element with the
		/// prefix cut off when blRemoveFromStringIfFound is set; it returns null for null inputs or
		/// no match.
		/// </summary>
		public static string StringFindFirstStartsWith(string[] strArray, bool blIgnoreCapitalLetters, string strStartsWith, bool blRemoveFromStringIfFound)
		{
			if (strArray == null)
			{
				return null;
			}
			if (strStartsWith == null)
			{
				return null;
			}
			int iFoundIndex = -1;
			for (int i = 0; i < strArray.Length; i++)
			{
				if (blIgnoreCapitalLetters)
				{
					if (strArray[i].ToLower().StartsWith(strStartsWith.ToLower()))
					{
						iFoundIndex = i;
						break;
					}
				}
				else
				{
					if (strArray[i].StartsWith(strStartsWith))
					{
						iFoundIndex = i;
						break;
					}
				}

			}
			if (iFoundIndex < 0)
			{
				return null;
			}
			if (blRemoveFromStringIfFound == false)
			{
				return strArray[iFoundIndex];
			}
			if (blIgnoreCapitalLetters)
			{
				// In case-insensitive mode the prefix is located again in the lowered element,
				// normally at position 0, so "HelloWorld" with "hello" returns "World".
				int iIndex = strArray[iFoundIndex].ToLower().IndexOf(strStartsWith.ToLower());
				if (iIndex < 0)
				{
					return strArray[iFoundIndex];
				}
				return strArray[iFoundIndex].Remove(iIndex, strStartsWith.Length);
			}
			else
			{
				// A case-sensitive match always begins at index 0, so the prefix length is removed
				// from the start.
				return strArray[iFoundIndex].Remove(0, strStartsWith.Length);
			}
		} 
		#endregion

	}
}
