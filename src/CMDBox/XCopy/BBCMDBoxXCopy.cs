/*
 * Copies the full contents of a source directory into a destination by starting xcopy directly,
 * optionally blocking until it finishes. The source must exist as a directory, and progress text
 * goes out through EventInfoText. After a waited run, the exit code is turned into a readable
 * message through the enExitCode names. The exit code and error flag are recorded only when the
 * caller waits; otherwise the running Process is returned.
 */
using System;
using System.Diagnostics;
using System.IO;
using Binder.Arrays;
using Binder.CMDBox;
using Binder.Enums;
using Binder.LogFile;

namespace Binder.CMDBox.XCopy
{
    public class BBCMDBoxXCopy
    {
        #region delegates
        public delegate void InfoTextDelegate(string strText);
        #endregion

        #region Events
        public event InfoTextDelegate EventInfoText;
        #endregion

        #region Memberfunctions
        public void ThrowEventInfoText(string str)
        {
            if (EventInfoText != null) EventInfoText(str);
        }
        #endregion

        #region globals

        /// <summary>
        /// Set only when XCopyAll waits for exit. They stay false and 0 after a background start or
        /// an early return.
        /// </summary>
        private bool blErrorGlobal = false;
        private int iExitCode = 0;
        #endregion

        #region enums
        /// <summary>
        /// exit codes of xcopy
        /// </summary>
        public enum enExitCode 
        { 
            /// <summary>
            /// Members are valued by xcopy exit code, so a code can be turned back into a message.
            /// A code with no member gets the plain done message instead.
            /// </summary>
            File_copy_OK = 0,
            No_files_were_found_to_copy = 1,
            The_user_pressed_Ctrl_C_to_terminate_xcopy = 2,
            Undocumented_error = 3,
            Various_errors_including_insufficient_memory_or_disk_space_an_invalid_drive_name_or_invalid_syntax = 4,
            Disk_write_error_occurred = 5        
        }
        #endregion

        #region Properties
        public bool GetError
        {
            get
            {
                return blErrorGlobal;
            }
        }
        public int GetExitCode
        {
            get
            {
                return iExitCode;
            }
        }
        
        #endregion
        #region contructors
        #endregion

        #region privates
        #endregion
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strSourcePath"></param>
        /// <param name="strDestPath"></param>
        /// <param name="blWaitForExit"></param>
        public Process XCopyAll(string strSourcePath, string strDestPath, bool blWaitForExit)
        {
            Process p = null;

            if (string.IsNullOrEmpty(strSourcePath) || string.IsNullOrEmpty(strDestPath)) return null;
            // Only whitespace is trimmed here. Quotes are handled when the argument line is built.
            strSourcePath = strSourcePath.Trim();
            strDestPath = strDestPath.Trim();
            if (string.IsNullOrEmpty(strSourcePath) || string.IsNullOrEmpty(strDestPath)) return null;
            // Quotes are removed only for this check. A source that is a file rather than a
            // directory is reported as not found.
            if (!Directory.Exists(strSourcePath.Replace("\"",string.Empty)))
            {
                ThrowEventInfoText("Source path not found : " + strSourcePath);
                return null;
            }
            // For C:\src and D:\dst this gives "C:\src\*.*" "D:\dst" /E /F /H /R /Y. The switches
            // copy subfolders including empty ones (/E), list full names (/F), include hidden and
            // system files (/H), overwrite read-only files (/R) and skip the overwrite prompt
            // (/Y). Quotes already in the source are removed after the wildcard is added.
            string strCMDArguments = BBCMDBox.TrimDirectoryOrFilePathForCMD(strSourcePath + @"\*.*") + " " + BBCMDBox.TrimDirectoryOrFilePathForCMD(strDestPath) + " /E /F /H /R /Y";
            try
            {
                ThrowEventInfoText("CMD: xcopy " + strCMDArguments);
                p = Process.Start("xcopy", strCMDArguments);
            }
            catch (Exception e)
            {
                ThrowEventInfoText("Exception occurred\r\nCaught: " + e.Message + "\r\nInner Exception is " +
                    e.InnerException + "\r\nStack Trace:\r\n" + e.StackTrace);
                new BLogFile().LogEvents(e);
                return null;
            }
            if (blWaitForExit)
            {
                p.WaitForExit();
                iExitCode = p.ExitCode;
                // Any nonzero code counts as an error, including 1, which means no files were
                // found.
                blErrorGlobal = (iExitCode != 0);
                string strExitCode = null;
                // A null name from the lookup gives the plain done message. Otherwise the member
                // name is shown with underscores turned into spaces, e.g. code 5 reads Disk write
                // error occurred.
                BEnums.NameByValue(typeof(enExitCode), iExitCode, out strExitCode);
                if (strExitCode == null)
                    ThrowEventInfoText("CMD: xcopy done");
                else
                    ThrowEventInfoText("CMD: xcopy: " + strExitCode.Replace("_", " "));
            }
            return p;
        }
    }
}
