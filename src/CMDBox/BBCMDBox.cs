/*
 * Runs command-line work from one entry point: a generic executable run with output watching, plus
 * move, xcopy, FAT32 format and directory removal. Each call creates a fresh helper object and
 * forwards that helper's text events to this object's own events. It unsubscribes when the call
 * ends. After Move, XCopyAll, FormatDriveFAT32 or DirectoryRemove, the helper's error flag and
 * exit code are copied into fields that GetError and GetExitCode expose, so these properties
 * describe only the latest of those four calls. CMDExecute returns its result directly and leaves
 * both fields untouched.
 */
using System;
using Binder.LogFile;
using Binder.Processes;
using Binder.Enums;
using Binder.CMDBox.LowLevel;
using Binder.CMDBox.XCopy;
using Binder.CMDBox.Move;
using Binder.CMDBox.Format;
using Binder.CMDBox.DirectoryRemove;

namespace Binder.CMDBox
{
    public class BBCMDBox
    {
#region delegates
        public delegate void InfoTextDelegate(string strText);
        public delegate void CMDBoxStdOutput(string strText);
#endregion

#region Events
        /// <summary>
        /// Raised by CMDExecute with the launched command text and each trimmed, non-blank output
        /// line relayed from BBCMDBoxLowLevel.
        /// </summary>
        public event CMDBoxStdOutput EventCMDBoxStdOutput;
        /// <summary>
        /// Raised with the text that the move, xcopy, format and removal helpers send while one of
        /// them runs. Callers can also raise it through ThrowEventInfoText.
        /// </summary>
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
        /// Result of the last Move, XCopyAll, FormatDriveFAT32 or DirectoryRemove call. The values
        /// start as false and 0 and are overwritten by each of those calls.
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
        /// <summary>
        /// function that is NOT thread safe - it own a window to show
        /// </summary>
        private void ThrowEvenEventCMDBoxStdOutput(string str)
        {
            // Handlers run synchronously inside the runner, so a slow handler delays its output
            // polling and the kill on a matching exit string.
            if (EventCMDBoxStdOutput != null)
                EventCMDBoxStdOutput(str);
        }
#endregion

#region publics
#region public structures
        /// <summary>
        /// Describes the program to run. strFilePath must name an existing file or the run fails at
        /// once. A null strCommandLineArguments means no arguments are passed.
        /// </summary>
        public struct stCMDBox
        {
            public string strFilePath;
            public string[] strCommandLineArguments;
        }
#endregion

        /// <summary>
        /// gives the end of the command line excecution back; thread safe
        /// </summary>
        /// <param name="st"></param>
        /// <param name="strCMDExitError"></param>
        /// <param name="strCMDExitOK"></param>
        /// <param name="blMultiStart"></param>
        /// <returns>error or no error</returns>
        public bool CMDExecute(stCMDBox st, string[] strCMDExitError, string[] strCMDExitOK, bool blMultiStart)
        {
            // A new runner per call keeps exit lists and process state of separate runs apart. Its
            // result is true for error and false for success.
            BBCMDBoxLowLevel clCMD = new BBCMDBoxLowLevel();
            clCMD.EventCMDBoxStdOutput += new BBCMDBoxLowLevel.CMDBoxStdOutput(ThrowEvenEventCMDBoxStdOutput);
            bool blError = clCMD.CMDExecute(st, strCMDExitError, strCMDExitOK, blMultiStart);
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so this detaches the handler added above.
            clCMD.EventCMDBoxStdOutput -= new BBCMDBoxLowLevel.CMDBoxStdOutput(ThrowEvenEventCMDBoxStdOutput);
            return blError;
        }

        /// <summary>
        /// All directory and file paths need to be trimmed of double quotes
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static string TrimDirectoryOrFilePathForCMD(string strPath)
        {
            // Removes every double quote, trims whitespace and wraps the result in quotes, e.g. `
            // C:\My "Dir" ` becomes `"C:\My Dir"`. An empty input yields just the two quote
            // characters.
            if (strPath == null) return null;
            return "\"" + strPath.Replace("\"",string.Empty).Trim() + "\"";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strSourcePath"></param>
        /// <param name="strDestPath"></param>
        /// <param name="blWaitForExit"></param>
        public bool Move(string strSourcePath, string strDestPath, bool blWaitForExit)
        {
            // The Process returned by the helper is discarded and only its flags are read. When
            // blWaitForExit is false the helper never sets those flags, so the stored error resets
            // to false and the exit code to 0 even though the move is still running.
            BBCMDBoxMove clMove = new BBCMDBoxMove();
            clMove.EventInfoText += new BBCMDBoxMove.InfoTextDelegate(ThrowEventInfoText);
            clMove.Move(strSourcePath, strDestPath, blWaitForExit);
            blErrorGlobal = clMove.GetError;
            iExitCode = clMove.GetExitCode;
            clMove.EventInfoText -= new BBCMDBoxMove.InfoTextDelegate(ThrowEventInfoText);
            return clMove.GetError;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strSourcePath"></param>
        /// <param name="strDestPath"></param>
        /// <param name="blWaitForExit"></param>
        public bool XCopyAll(string strSourcePath, string strDestPath, bool blWaitForExit)
        {
            // Same pattern as Move. Without waiting, the stored error and exit code become false
            // and 0 even if xcopy later fails.
            BBCMDBoxXCopy clXCopy = new BBCMDBoxXCopy();
            clXCopy.EventInfoText += new BBCMDBoxXCopy.InfoTextDelegate(ThrowEventInfoText);
            clXCopy.XCopyAll(strSourcePath, strDestPath, blWaitForExit);
            blErrorGlobal = clXCopy.GetError;
            iExitCode = clXCopy.GetExitCode;
            clXCopy.EventInfoText -= new BBCMDBoxXCopy.InfoTextDelegate(ThrowEventInfoText);
            return clXCopy.GetError;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strDriveLetter"></param>
        /// <param name="blWaitForExit"></param>
        /// <param name="blQuickFormat"></param>
        public bool FormatDriveFAT32(string strDriveLetter, bool blWaitForExit, bool blQuickFormat)
        {
            // Follows the same subscribe, run, copy flags, unsubscribe pattern as Move. The
            // meaning of blQuickFormat and blWaitForExit is decided inside BBCMDBoxFormat.
            BBCMDBoxFormat clFormat = new BBCMDBoxFormat();
            clFormat.EventInfoText += new BBCMDBoxFormat.InfoTextDelegate(ThrowEventInfoText);
            clFormat.FormatDriveFAT32(strDriveLetter, blWaitForExit, blQuickFormat);
            blErrorGlobal = clFormat.GetError;
            iExitCode = clFormat.GetExitCode;
            clFormat.EventInfoText -= new BBCMDBoxFormat.InfoTextDelegate(ThrowEventInfoText);
            return clFormat.GetError;
        }

        /// <summary>
        /// Format removal will truly erase the files on a harrdrive
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="blHideWindow"></param>
        /// <param name="blWaitForExit"></param>
        /// <returns>returns true if exitcode is ok</returns>
        public bool DirectoryRemove(string strPath, bool blHideWindow, bool blWaitForExit)
        {
            // The returned value is the helper's GetError, which is the same value stored in
            // blErrorGlobal.
            BBCMDBoxDirectoryRemove clDirectoryRemove = new BBCMDBoxDirectoryRemove();
            clDirectoryRemove.EventInfoText += new BBCMDBoxDirectoryRemove.InfoTextDelegate(ThrowEventInfoText);
            clDirectoryRemove.DirectoryRemove(strPath, blHideWindow, blWaitForExit);
            blErrorGlobal = clDirectoryRemove.GetError;
            iExitCode = clDirectoryRemove.GetExitCode;
            clDirectoryRemove.EventInfoText -= new BBCMDBoxDirectoryRemove.InfoTextDelegate(ThrowEventInfoText);
            return clDirectoryRemove.GetError;
        }


#endregion
    }
}
