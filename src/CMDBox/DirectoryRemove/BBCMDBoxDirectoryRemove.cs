/*
 * Deletes a directory tree by starting cmd with rmdir /S /Q, after the path passes
 * BBCMDBox.TrimDirectoryOrFilePathForCMD and a Directory.Exists check. Progress and exceptions go
 * out through the EventInfoText event, and exceptions are also written to BLogFile. The started
 * Process is returned, and the exit code is stored for GetExitCode only when the caller waits for
 * exit.
 */
namespace Binder.CMDBox.DirectoryRemove {
    using System;
	using System.Diagnostics;
	using System.Collections;
	using Binder.CMDBox;
	using Binder.LogFile;

	public class BBCMDBoxDirectoryRemove {
		public delegate void InfoTextDelegate(string strText);
		public event InfoTextDelegate EventInfoText;
        public void ThrowEventInfoText(string str) {
            if(EventInfoText != null) {
                EventInfoText(str);
            }
        }
#pragma warning disable 414
		private bool blErrorGlobal = false;
#pragma warning restore 414
		private int iExitCode = 0;

		public bool GetError {
			get {
				return blErrorGlobal;
			}
		}
		public int GetExitCode {
			get {
				return iExitCode;
			}
		}

		/// <summary>
		/// Returns null for a null or empty path, for a path that trimming empties, for a directory
		/// that does not exist, or when the start throws; otherwise returns the started process.
		/// </summary>
		public System.Diagnostics.Process DirectoryRemove(string strPath, bool blHideWindow, bool blWaitForExit) {
			Process proc = new Process();

			if(String.IsNullOrEmpty(strPath)) {
				return null;
			}
			strPath = BBCMDBox.TrimDirectoryOrFilePathForCMD(strPath);
            if(String.IsNullOrEmpty(strPath)) {
				return null;
			}
            // Quotes are removed only for the existence check, because the trimmed path may carry
            // them for the command line; strPath keeps them.
            if(!System.IO.Directory.Exists(strPath.Replace("\"", String.Empty))) {
                return null;
            }
            // /S removes all subdirectories and files, and /Q suppresses the confirmation prompt.
            string strpar = "/S /Q " + strPath;
			try {
                ThrowEventInfoText("CMD: rmdir " + strpar);

				if(blHideWindow) {
					proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				}
				proc.StartInfo.FileName = "cmd";
				proc.StartInfo.Arguments = "/C rmdir" + strpar;
				proc.Start();
			} catch(System.Exception ex) {
				ThrowEventInfoText("Exception occurred" + 
							"\r\n" + "Caught: " + ex.Message + 
							"\r\n" + "Inner Exception is " + ex.InnerException + 
							"\r\n" + "Stack Trace:" + 
							"\r\n" + ex.StackTrace);
				new BLogFile().LogEvents(ex);
                return null;
			}
			if(blWaitForExit) {
				proc.WaitForExit();
				// When blWaitForExit is false, iExitCode keeps the value from an earlier call.
				iExitCode = proc.ExitCode;

                ThrowEventInfoText("CMD: rmdir done. Exit Code = " + iExitCode.ToString());
			} else {
                ThrowEventInfoText("CMD: rmdir running in background");
			}
			return proc;
		}
	}
}
