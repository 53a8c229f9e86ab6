/*
 * Moves a source directory to a destination by starting cmd with a move command, optionally
 * blocking until it finishes. Both paths are normalised into quoted form, the source must exist as
 * a directory, and progress or failure text goes out through EventInfoText. The exit code and
 * error flag are set only when the caller waits. Otherwise the started Process is returned for the
 * caller to watch.
 */
using System;
using System.Diagnostics;
using System.IO;
using Binder.Arrays;
using Binder.CMDBox;
using Binder.LogFile;

namespace Binder.CMDBox.Move
{
    public class BBCMDBoxMove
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
        /// Set only when Move waits for exit. They stay false and 0 after a background start or an
        /// early return.
        /// </summary>
        private bool blErrorGlobal = false;
        private int iExitCode = 0;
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
        public Process Move(string strSourcePath, string strDestPath, bool blWaitForExit)
        {
            Process p = null;

            // A null or empty path returns null without any event. A missing source also returns
            // null but raises a message first.
            if (string.IsNullOrEmpty(strSourcePath) || string.IsNullOrEmpty(strDestPath)) return null;
            strSourcePath = BBCMDBox.TrimDirectoryOrFilePathForCMD(strSourcePath);
            strDestPath = BBCMDBox.TrimDirectoryOrFilePathForCMD(strDestPath);
            if (string.IsNullOrEmpty(strSourcePath) || string.IsNullOrEmpty(strDestPath)) return null;
            // Quotes are removed only for this check. A source that names a file rather than a
            // directory is reported as not found.
            if (!Directory.Exists(strSourcePath.Replace("\"", string.Empty)))
            {
                ThrowEventInfoText("Source path not found error : " + strSourcePath);
                return null;
            }
            // With paths C:\a and D:\b the arguments read /Y "C:\a" "D:\b", and cmd receives them
            // after /C and move.
            string strCMDArguments = "/Y " + strSourcePath + " " + strDestPath;
            try
            {
                ThrowEventInfoText("CMD: move " + strCMDArguments);
                p = Process.Start("cmd", "/C move" + strCMDArguments);
            }
            catch (Exception e)
            {
                // A failed start is reported in full through the event and logged, and the method
                // returns null to signal it.
                ThrowEventInfoText("Exception occurred\r\nCaught: " + e.Message + "\r\nInner Exception is " +
                    e.InnerException + "\r\nStack Trace:\r\n" + e.StackTrace);
                new BLogFile().LogEvents(e);
                return null;
            }
            if (blWaitForExit)
            {
                p.WaitForExit();
                iExitCode = p.ExitCode;
                // Any nonzero exit code counts as an error.
                blErrorGlobal = (iExitCode != 0);
                ThrowEventInfoText("CMD: move done. Exit Code = " + iExitCode.ToString());
            }
            else
            {
                ThrowEventInfoText("CMD: move running in background");
            }
            return p;
        }
    }
}
