/*
 * Formats a drive as FAT32 by starting format directly with redirected standard input, using a
 * fixed volume label and optionally the /Q quick switch. The EventInfoText event reports the
 * command line and the result, and exceptions are also logged to BLogFile. When the caller waits,
 * the exit code is stored and the error flag is set. The code is then turned into a readable
 * message through the enExitCode names.
 */
namespace Binder.CMDBox.Format {
    using System;
	using System.Diagnostics;
	using System.Collections;
    using System.Windows.Forms;
	using Binder.CMDBox;
	using Binder.LogFile;
	using Binder.Enums;

	public class BBCMDBoxFormat {
		/// <summary>
		/// Exit codes of format are turned into message text by taking the enum name and replacing
		/// each underscore with a space.
		/// </summary>
		public enum enExitCode {
			The_format_operation_was_successful = 0,
			Incorrect_parameters_were_supplied = 1,
			Undocumented_error_code_2 = 2,
			Undocumented_error_code_3 = 3,
			A_fatal_error_occurred = 4,
			The_user_pressed_N_in_response_to_the_prompt_Proceed_with_Format__Y_or_N_to_stop_the_process = 5
		}
		public enum enFileSystem {
			FAT,
			FAT32,
			exFAT,
			NTFS, //https://de.wikipedia.org/wiki/NTFS
			UDF   //https://de.wikipedia.org/wiki/Universal_Disk_Format
		}

#pragma warning disable 414
		private bool blErrorGlobal = false;
#pragma warning restore 414
		private int iExitCode = 0;

		public delegate void InfoTextDelegate(string strText);
		public event InfoTextDelegate EventInfoText;
        public void ThrowEventInfoText(string str) {
            if(EventInfoText != null) {
                EventInfoText(str);
            }
        }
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

		//https://docs.microsoft.com/de-de/windows-server/administration/windows-commands/format
		public System.Diagnostics.Process FormatDriveFAT32(string strDriveLetter, bool blWaitForExit, bool blQuickFormat) {
			// Stays null until the start succeeds, so a failed start returns null from the catch
			// block.
			System.Diagnostics.Process proc = null;

			if(String.IsNullOrEmpty(strDriveLetter)) {
				return null;
			}
			strDriveLetter = strDriveLetter.Trim();
			// A single character such as "E" is rejected, because a drive needs letter and colon.
			if(strDriveLetter.Length < 2) {
				return null;
			}
            // Only letter and colon are kept, so "E:\" becomes "E:".
            strDriveLetter = strDriveLetter.Substring(0, 2);
			string strpar = strDriveLetter + " /FS:FAT32 /V:SDCardT412";
			if(blQuickFormat) {
				strpar += " /Q";
			}
			try {
                ThrowEventInfoText("CMD: format " + strpar);
				proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("format", strpar) { UseShellExecute = false, RedirectStandardInput = true });
				proc.StandardInput.WriteLine();   // answers the prompt of format itself, whichever window has the focus
			} catch(System.Exception ex) {
				ThrowEventInfoText("Exception occurred" + 
							"\r\n" + "Caught: " + ex.Message + 
                            "\r\n" + "Inner Exception is " + ex.InnerException +
							"\r\n" + "Stack Trace:" + 
							"\r\n" + ex.StackTrace);
				new BLogFile().LogEvents(ex);
				return null;
			}
			// Without waiting, GetExitCode and GetError keep the values from an earlier run.
			if(blWaitForExit) {
				proc.WaitForExit();
				iExitCode = proc.ExitCode;
				// Any non-zero code sets GetError, and zero clears it, so the flag reflects the
				// most recent run that was waited for.
				blErrorGlobal = (iExitCode == 0) ? false : true;

				string str = null;
				BEnums.NameByValue(typeof(enExitCode), iExitCode, out str);
				// A code with no enExitCode name falls back to a plain done message.
				if(str == null) {
                    ThrowEventInfoText("CMD: format done");
                } else {
					ThrowEventInfoText("CMD: format: " + str.Replace("_", " "));
				}
			}
			return proc;
		}
	}
}
