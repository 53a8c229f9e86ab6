/*
 * Reads and writes values of ini files ("[Section]" lines followed by "Key=Value" lines) in
 * managed code. Section and key names compare without regard to case, and blanks around names and
 * values are dropped. Lines starting with ';' are comments.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Binder.Ini.LowLevel
{
    public class BIniLowLevel
    {
        /// <summary>
        /// Returns the value, or null where the file, the section or the key is missing.
        /// </summary>
        public string ReadValue(string strPathIni, string strSection, string strKey)
        {
            try
            {
                if (string.IsNullOrEmpty(strPathIni) || !File.Exists(strPathIni))
                    return null;

                List<string> lstLines = new List<string>(File.ReadAllLines(strPathIni));
                int i32Line = FindKey(lstLines, strSection, strKey, out int i32SectionEnd);
                if (i32Line < 0)
                    return null;

                return lstLines[i32Line].Substring(lstLines[i32Line].IndexOf('=') + 1).Trim();
            }
            catch (Exception ex)
            {
                new Binder.LogFile.BLogFile().LogEvents("Ini read " + strPathIni, ex);
                return null;
            }
        }

        /// <summary>
        /// Sets the value, adding the file, the section or the key where missing; a null value removes the key.
        /// </summary>
        /// <returns>true on error</returns>
        public bool WriteValue(string strPathIni, string strSection, string strKey, string strValue)
        {
            try
            {
                List<string> lstLines = new List<string>();
                if (File.Exists(strPathIni))
                    lstLines.AddRange(File.ReadAllLines(strPathIni));

                int i32Line = FindKey(lstLines, strSection, strKey, out int i32SectionEnd);
                string strLine = strKey + "=" + strValue;
                if (i32Line >= 0)
                {
                    if (strValue == null)
                        lstLines.RemoveAt(i32Line);
                    else
                        lstLines[i32Line] = strLine;
                }
                else if (strValue != null)
                {
                    if (i32SectionEnd < 0)
                    {
                        lstLines.Add("[" + strSection + "]");
                        i32SectionEnd = lstLines.Count;
                    }
                    lstLines.Insert(i32SectionEnd, strLine);
                }

                File.WriteAllLines(strPathIni, lstLines);
                return false;
            }
            catch (Exception ex)
            {
                new Binder.LogFile.BLogFile().LogEvents("Ini write " + strPathIni, ex);
                return true;
            }
        }

        /// <summary>
        /// Index of the key's line, or -1; i32SectionEnd is the index after the section's last entry, or -1 without the section.
        /// </summary>
        private int FindKey(List<string> lstLines, string strSection, string strKey, out int i32SectionEnd)
        {
            i32SectionEnd = -1;
            bool blInSection = false;
            for (int i = 0; i < lstLines.Count; i++)
            {
                string strLine = lstLines[i].Trim();
                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    blInSection = string.Equals(strLine.Substring(1, strLine.Length - 2).Trim(), strSection, StringComparison.OrdinalIgnoreCase);
                    if (blInSection)
                        i32SectionEnd = i + 1;
                    continue;
                }
                if (!blInSection || strLine.Length == 0 || strLine.StartsWith(";"))
                    continue;

                i32SectionEnd = i + 1;
                int i32Equal = strLine.IndexOf('=');
                if (i32Equal > 0 && string.Equals(strLine.Substring(0, i32Equal).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
