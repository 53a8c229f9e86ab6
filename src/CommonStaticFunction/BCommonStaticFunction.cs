using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using Binder.Processes;
using Binder.CommonStaticConstant;
using Binder.LogFile;

namespace Binder.CommonStaticFunction
{
    internal static class BCommonStaticFunction
    {
        #region delegates
        public delegate void MessageEventDelegate(string strMessage);
        #endregion

        #region Events
        public static event MessageEventDelegate EventMessage;
        #endregion

        #region privates
        #region private enums
        private enum enFormats
        {
            JPG = 0,
            PNG,
            BMP,
            GIF,
            EXIF,
            TIFF
        }
        #endregion

        private static void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null) EventMessage(strMessage);
        }
        #endregion

        #region public functions

        /// <summary>
        /// minimize all open windows
        /// </summary>
        public static void WindowMinimizeAll()
        {
            try
            {
                Type _t = Type.GetTypeFromProgID("Shell.Application");
                object oWin = Activator.CreateInstance(_t);
                _t.InvokeMember("MinimizeAll",
                    BindingFlags.InvokeMethod, null, oWin, null);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
            }
        }

        /// <summary>
        /// undo minimize all
        /// </summary>
        public static void WindowMinimizeAllUndo()
        {
            try
            {
                Type _t = Type.GetTypeFromProgID("Shell.Application");
                object oWin = Activator.CreateInstance(_t);
                _t.InvokeMember("UndoMinimizeAll",
                    BindingFlags.InvokeMethod, null, oWin, null);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
            }
        }

        /// <summary>
        /// retrieves the respective enum at the position of iIndex of the enType
        /// </summary>
        /// <param name="enType">enum type of interest</param>
        /// <param name="iIndex">index of the enum listing</param>
        /// <param name="enDefault">default vaule if index is not in range</param>
        /// <returns></returns>
        public static Enum GetEnumOfIndex(Type enType, int iIndex, Enum enDefault)
        {
            if (iIndex < 0) return enDefault;
            try
            {
                return (Enum)Enum.GetValues(enType).GetValue(iIndex);
            }
            catch
            {
                return enDefault;
            }
        }

       

        /// <summary>
        /// retrieve the respective enum according to the childtext of the passed combobox
        /// </summary>
        /// <param name="cbBox"></param>
        /// <param name="enType"></param>
        /// <param name="enEnum"></param>
        /// <returns></returns>
        public static bool GetEnumOfComboBoxSelectedByTextCompare(ComboBox cbBox, Type enType, out Enum enEnum)
        {
            enEnum = null;
            try
            {
                if (cbBox == null) return true;
                if (string.IsNullOrEmpty(cbBox.Text)) return true;
                string strValue = cbBox.Text;
                string[] strNames = Enum.GetNames(enType);
                if (strNames == null) return true;
                int iIndex = Array.IndexOf<string>(strNames, strValue);
                if (iIndex < 0) return true;
                Array aArray = Enum.GetValues(enType);
                if (iIndex >= aArray.Length) return true;
                enEnum = (Enum)aArray.GetValue(iIndex);
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// checks whether a thread is truely running
        /// </summary>
        /// <param name="thThread"></param>
        /// <returns></returns>
        public static bool GetThreadIsRunning(Thread thThread)
        {
            if (thThread == null) return false;
            switch (thThread.ThreadState)
            {
                case System.Threading.ThreadState.Unstarted:
                case System.Threading.ThreadState.Stopped:
                case System.Threading.ThreadState.Suspended:
                case System.Threading.ThreadState.Aborted:
                    return false;
                default:
                    return thThread.IsAlive;
            }
        }

        /// <summary>
        /// replaces a text version number in a uint value, max number of digits is 3
        /// </summary>
        /// <param name="strVersionNo"></param>
        /// <returns></returns>
        public static uint ConvertVersionString2Uint(string strVersionNo)
        {
            if (string.IsNullOrEmpty(strVersionNo)) return 0;
            string[] strArray = strVersionNo.Split('.');
            if (strArray == null) return 0;
            uint uiVersionOut = 0;
            Array.Reverse(strArray);   // to have [0] hold the least value
            for (int i = 0; i < strArray.Length; i++)
            {
                uint uiTmp = (uint)Math.Pow(10, i * 3);
                try
                {
                    uiVersionOut += (Convert.ToUInt32(strArray[i]) * uiTmp);
                }
                catch
                {
                    switch (i)
                    {
                        case 1: uiVersionOut += uiTmp; break;
                        case 2: uiVersionOut += (3 * uiTmp); break;
                    }
                }
            }
            return uiVersionOut;
        }

        /// <summary>
        /// start a process using explorer
        /// </summary>
        /// <param name="str"></param>
        public static void OpenWithDefauldApplication(string str)
        {
            if (string.IsNullOrEmpty(str)) return;
            try
            {
                Process.Start(str);
            }
            catch (Exception e)
            {
                new BLogFile().LogEvents(e);
            }
        }

        /// <summary>
        /// takes a string and replaces CAN IDentifiers by the value or a passed number-string array
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strArrayByNumer_NullIfNotUsed">e.g. "Test {0} String" -> {"abc"} = "Test string "</param>
        /// <returns></returns>
        public static string StringReplaceCANIDByValueOrNumberByArray(string str, string[] strArrayByNumer_NullIfNotUsed)
        {
            if (str == null || strArrayByNumer_NullIfNotUsed == null) return str;
            int iMaxLen = str.Length;
            for (int i = 0; i < strArrayByNumer_NullIfNotUsed.Length; i++)
            {
                if (strArrayByNumer_NullIfNotUsed[i] != null) iMaxLen += strArrayByNumer_NullIfNotUsed[i].Length;
            }
            StringBuilder sbResult = new StringBuilder(str, iMaxLen);
            for (int i = 0; i < strArrayByNumer_NullIfNotUsed.Length; i++)
            {
                if (strArrayByNumer_NullIfNotUsed[i] != null)
                {
                    try
                    {
                        sbResult.Replace("{" + i.ToString() + "}", strArrayByNumer_NullIfNotUsed[i]);
                    }
                    catch
                    {
                    }
                }
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// converts a float into an int by rounding the number; infinite values and not a number values are returned as 0
        /// </summary>
        /// <param name="flValue"></param>
        /// <returns>the converted value of type int</returns>
        public static int RoundFloat2Int32(float flValue)
        {
            if (float.IsInfinity(flValue) || float.IsNaN(flValue)) return 0;
            return (int)Math.Round(flValue);
        }

        /// <summary>
        /// converts a float into a long by rounding the number; infinite values and not a number values are returned as 0
        /// </summary>
        /// <param name="flValue"></param>
        /// <returns>the converted value of type long</returns>
        public static long RoundFloat2SignedLong(float flValue)
        {
            if (float.IsInfinity(flValue) || float.IsNaN(flValue)) return 0;
            return (long)Math.Round(flValue);
        }

        /// <summary>
        /// converts a string array into a string; each array value is seperated by a Tab char; TABs are in the strings are kept
        /// </summary>
        /// <param name="strArray"></param>
        /// <returns></returns>
        public static string StringArray2TabLine(string[] strArray, bool blEndWithCRLF)
        {
            StringBuilder sb = new StringBuilder();
            int i;
            for (i = 0; i < (strArray.Length - 1); i++)
            {
                sb.Append(strArray[i] + BCommonStaticConstant.strTAB);
            }
            if (i < strArray.Length) sb.Append(strArray[i]);
            if (blEndWithCRLF) sb.Append(BCommonStaticConstant.strCRLF);
            return sb.ToString();
        }

        /// <summary>
        /// takes a Tab seperated line and inserts it into a string array; erases all empty lines
        /// </summary>
        /// <param name="strLineWithTabsToSeperate"></param>
        /// <returns>string array where each field divided by a Tab is stored in a cell</returns>
        public static string[] StringTabLine2Array(string strLineWithTabsToSeperate)
        {
            string[] strArray = strLineWithTabsToSeperate.Split(BCommonStaticConstant.chTAB);
            if (strArray == null) return null;
            for (int i = 0; i < strArray.Length; i++)
            {
                strArray[i] = strArray[i].Trim();
            }

            return FindExactStringInStringArrayAndRemove(strArray, "");

        }

        /// <summary>
        /// sets all values fo the passed referenced string array to null with no regard for its length
        /// </summary>
        /// <param name="strArray"></param>
        public static void StringArrayClear(ref string[] strArray)
        {
            for (int i = 0; i < strArray.Length; i++)
            {
                strArray[i] = null;
            }
        }

        /// <summary>
        /// find the passed string in the given string array and removes all of the same content from the string array
        /// *
        /// ******
        /// ** reduces array length by the number found - therefore the calling function should use strArray = asdFunctionCall(...
        /// **************
        /// *
        /// </summary>
        /// <param name="strArray"></param>
        /// <param name="strFindString"></param>
        /// <returns></returns>
        public static string[] FindExactStringInStringArrayAndRemove(string[] strArray, string strFindString)
        {
            if (strArray == null) return null;
            int iIndex = Array.IndexOf<string>(strArray, strFindString);
            if (iIndex < 0) return strArray;
            uint uiIndexIncrement = 0;
            string[] strArrayOut = new string[strArray.Length - 1];    // modify array size as the old string is deleted anyway
            for (uint j = 0; j < strArray.Length; j++)
            {
                if (j == iIndex)
                {
                    uiIndexIncrement = 1;    // leave out old string by incrementing the strArray only
                    continue;    
                }
                strArrayOut[j - uiIndexIncrement] = strArray[j];
            }
            return FindExactStringInStringArrayAndRemove(strArrayOut, strFindString);
        }
        
        /// <summary>
        /// find the passed string in the array of string; no cases are regarded, but equal treated
        /// </summary>
        /// <param name="strArray"></param>
        /// <param name="FindString"></param>
        /// <returns>returns index of found string or -1 if not found</returns>
        public static int FindStringInStringArrayStartsWith(string[] strArray, string FindString)
        {
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].StartsWith(FindString)) return i;
            }
            return -1;
        }

        /// <summary>
        /// walks thrue the passed string array and moves all non-null values to the 0-index if any values were null, the passed value is erased
        /// </summary>
        /// <param name="strArrayIn"></param>
        /// <returns>the corrected string array or null if the passed array was completly null</returns>
        public static string[] StringArrayClearAllNullAndResize(string[] strArrayIn)
        {
            string[] strArrayOut = new string[strArrayIn.Length];    // we never know what length the array will be
            int j = 0;  // to overlay empty values
            for (int i = 0; i < strArrayOut.Length; i++)
            {
                if (strArrayIn[i] != null)
                    strArrayOut[i - j] = strArrayIn[i];
                else
                    j++;
            }
            if (j >= strArrayIn.Length)
                return null;
            string[] strArray = new string[strArrayIn.Length - j];     // we pay it by resizing
            for (int i = 0; i < strArray.Length; i++)
            {
                strArray[i] = strArrayOut[i];
            }
            return strArray;
        }

        /// <summary>
        /// find exactly the passed string in the array of string; no cases are regarded, but equal treated
        /// </summary>
        /// <param name="strArray"></param>
        /// <param name="FindString"></param>
        /// <returns>returns index of found string or -1 if not found</returns>
        public static int FindExactStringInStringArray(string[] strArray, string FindString)
        {
            return (Array.IndexOf<string>(strArray, FindString));
        }
        
        /// <summary>
        /// retrieves the focused control of a specified form - note that some controls like panels or tables are not accepting the 
        /// focux, because they are only used as containers
        /// </summary>
        /// <param name="fForm"></param>
        /// <returns></returns>
        public static Control GetFocusedControl(Form fForm)
        {
            Control c = null;
            for (int i = 0; i < fForm.Controls.Count; i++)
            {
                if (fForm.Controls[i].Focused)
                {
                    c = fForm.Controls[i];
                    break;
                }
            }
            if (c == null) return null;
            return c;
        }

        /// <summary>
        /// create a picturebox and load the wanted png file into this box; if fi does not exist a 
        /// printout will give you a hint that the file is missing; returns null if file not found 
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static PictureBox PictureBoxInitPNG(string strFileName, int x, int y)
        {
            return PictureBoxInit(strFileName, x, y);
        }

        /// <summary>
        /// create a picturebox and load the wanted png file into this box; if fi does not exist a 
        /// printout will give you a hint that the file is missing; returns null if file not found 
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static PictureBox PictureBoxInit(string strFileName, int x, int y)
        {
            string strDir = PrictureSearchInPath(strFileName);
            if (!File.Exists(strDir))
            {
                new BLogFile().LogEvents("File not Found:" + strDir, null);
                return null;
            }
            
            Bitmap bm = new Bitmap(strDir);
            PictureBox pb = new PictureBox();
            string[] strD = strDir.Split(Path.DirectorySeparatorChar);
            pb.Name = strD[strD.Length - 1];
            pb.Size = bm.Size;
            pb.Location = new Point(x, y);
            pb.Image = bm;
            return pb;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strFileNameOrFileNameWithPath">complete path to file, if not found the local default folder will be searched</param>
        /// <returns></returns>
        private static string PrictureSearchInPath(string strFileNameOrFileNameWithPath)
        {
            string _DirectoryName = null;
            string _FileName = null;
            string _FileNameWithPath = null;
            // first we try with full path and filename
            if (File.Exists(strFileNameOrFileNameWithPath)) return strFileNameOrFileNameWithPath;
            // second we copy thepath from the full name
            _DirectoryName = Path.GetDirectoryName(strFileNameOrFileNameWithPath);
            // if no path is found, we take the standard path
            if (!Directory.Exists(_DirectoryName)) _DirectoryName = BCommonStaticConstant.strPathImageLocal;
            // now we should have a protable path and so we can try it now again
            if (!Directory.Exists(_DirectoryName)) return null;
            // almost done, just search for the filename in the path now
            _FileName = Path.GetFileName(strFileNameOrFileNameWithPath);
            _FileNameWithPath = Path.Combine(_DirectoryName, _FileName);
            if (File.Exists(_FileNameWithPath)) return _FileNameWithPath;
            // no direct hit - well no problem :), the extension could be different 
            _FileName = Path.GetFileNameWithoutExtension(_FileName);
            //now we check in the directos where all those fortmats are the key format
            var vEnums = Enum.GetNames(typeof(enFormats));
            
            for (int i = 0; i < vEnums.Length; i++)
            {
                string[] strArray = Directory.GetFiles(_DirectoryName, "*." + vEnums[i]);   // filter only files with given extension in dir
                if (strArray == null || strArray.Length == 0) continue;
                for (int j = 0; j < strArray.Length; j++)
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(strArray[j]), _FileName, StringComparison.OrdinalIgnoreCase)) return strArray[j];
                }
            }
            return null;
        }

        /// <summary>
        /// create a picturebox and load the wanted png file into this box; if fi does not exist a 
        /// printout will give you a hint that the file is missing
        /// </summary>
        /// <param name="pb"></param>
        /// <param name="strFileName"></param>
        public static void PictureBoxChangeImagePNG(ref PictureBox pb, string strFileName)
        {
            const string strExt = ".png";
            string strPath = BCommonStaticConstant.strPathImageLocal + strFileName.Trim();
            if (!strFileName.EndsWith(strExt)) strPath = strPath + strExt;
            if (!File.Exists(strPath)) 
            {
                new BLogFile().LogEvents("File not Found:" + strPath, null);
                return;
            }
            if (pb.Image != null) pb.Image.Dispose();
            pb.Image = new Bitmap(strPath);
            pb.Size = pb.Image.Size;
            string[] strD = strPath.Split(Path.DirectorySeparatorChar);
            pb.Name = strD[strD.Length - 1];
        }

        /// <summary>
        /// creates a new string array that exactly fits the size of the filled cells excluding the end null bytes
        /// WATCH OUT - this function is only usefull for strings with FIFO order
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        public static string[] StringArrayOhneEndNullWerte(string[] strInput)
        {
            int i;
            for (i = 0; i < strInput.Length; i++)
            {
                if (strInput[i] == null) break;
            }
            string[] strOut = new string[i];
            for (int j = 0; j < i; j++)
            {
                strOut[j] = strInput[j];
            }
            return strOut;
        }
        
        /// <summary>
        /// copies referenced array to output array minus given index
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public static string[] StringArrayRemoveByIndex(string[] strInput, int iIndex)
        {
            if (iIndex >= strInput.Length) return strInput;
            string[] strOut = new string[strInput.Length - 1];
            uint uiIndexIncrement = 0;
            for (uint j = 0; j < strOut.Length; j++)
            {
                if (j == iIndex)
                {
                    uiIndexIncrement = 1;    // leave out old string by incrementing the strArray only
                }
                strOut[j] = strInput[j + uiIndexIncrement];
            }
            return strOut;
        }
               
        /// <summary>
        /// get thee executive patch
        /// </summary>
        public static string GetExePath
        {
            get
            {
                return BCommonStaticConstant.GetExePath;
            }
        }

        #region DateTime-------------------------------------
        /// <summary>
        /// No ms are compared
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static bool DateTimeEqual(DateTime dt1, DateTime dt2)
        {
            if (dt1.Year != dt2.Year) return false;
            if (dt1.Month != dt2.Month) return false;
            if (dt1.Day != dt2.Day) return false;
            if (dt1.Hour != dt2.Hour) return false;
            if (dt1.Minute != dt2.Minute) return false;
            if (dt1.Second != dt2.Second) return false;
            return true;
        }
        #endregion DateTime=====================================

        #endregion functions
    }
}
