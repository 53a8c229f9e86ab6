/*
 * Runs one executable with redirected output and watches its standard output while it runs,
 * stopping it early when a line matches a caller-supplied error or OK list. CMDExecute configures
 * the process, optionally kills running processes with the same name, starts a periodic timer and
 * then blocks in WaitForExit. Each timer tick reads one stdout line, forwards it and checks it
 * against the lists; a match kills the process, which releases the wait. Standard error is read
 * asynchronously during the run and emitted after the rest of stdout once the process ends. The
 * fields hold per-run state, so an instance serves one run at a time, and a true result means
 * error.
 */
using System;
using System.IO;
using System.Diagnostics;
using Binder.Arrays;
using Binder.CMDBox;
using Binder.ThreadTimer;
using Binder.LogFile;
using System.Threading;
using Binder.Processes;
using Binder.CMDBox.Move;

namespace Binder.CMDBox.LowLevel
{
    public class BBCMDBoxLowLevel
    {
        private const char chdoublequote = '"';
        /// <summary>
        /// Timer period in milliseconds. Each tick reads one stdout line, so until the process ends
        /// output is relayed at most one line per tick, and the remainder is flushed afterwards.
        /// </summary>
        private const int iTimeOutMs = 500;
        private const int iTimeOutCheckMs = 50;
        private BThreadTimer btTimeOut;
        private Process prCMD;
        public delegate void CMDBoxStdOutput(string strText);
        public event CMDBoxStdOutput EventCMDBoxStdOutput;
        
        /// <summary>
        /// The exit lists and the accumulated error flag for the current run. CMDExecute resets
        /// them at the start, and the timer handler also writes the flag.
        /// </summary>
        private string[] strExitError;
        private string[] strExitOK;
        private bool blExitCodeError = false;
        /// <summary>
        /// Pending read of the whole standard error stream. It is started right after the process
        /// starts and its result is taken in ThrowEndOfCMDBoxLines.
        /// </summary>
        private System.Threading.Tasks.Task<string> tkStandardError;

#region constructor and destructor
        public BBCMDBoxLowLevel()
        {
        }
        
        /// <summary>
        /// The finalizer only detaches and disposes the timer and leaves the process alone.
        /// </summary>
        ~BBCMDBoxLowLevel()
        {
            KillThreadTimer();            
        }

#endregion
#region privates

        public void ThrowCMDBoxStdOutput(string strText)
        {
            if (EventCMDBoxStdOutput != null) EventCMDBoxStdOutput(strText);
        }

        /// <summary>
        /// Any exception from Kill is logged instead of thrown, so the timer handler that calls
        /// this keeps running.
        /// </summary>
        private void KillCMDProcess()
        {
            if (prCMD == null) return;
            try
            {
                prCMD.Kill();
            }
            catch (Exception e)
            {
                new BLogFile().LogEvents(e);
            }
        }

        /// <summary>
        /// Unhooks the handler before stopping the timer, so a late tick is not handled during
        /// teardown. This method is reached from the tick handler when the process has exited and
        /// again after WaitForExit returns.
        /// </summary>
        private void KillThreadTimer()                                             
        {
            if (btTimeOut == null) return;
            try
            {
                btTimeOut.EventTimerExpired -= new BThreadTimer.TimerExpiredEventDelegate(btTimeOut_EventTimerExpired);
                btTimeOut.Stop();
                btTimeOut.ExitAndDispose();
            }
            catch (Exception e)
            {
                new BLogFile().LogEvents(e);
            }
        }

        private void btTimeOut_EventTimerExpired()
        {
            if (btTimeOut == null) return;
            // Stopping the timer first keeps ticks from piling up while ReadLine blocks waiting
            // for a line.
            btTimeOut.Stop();
            string strStandardOutput = null;

// kill thread and timer is process already finished

            if (prCMD.HasExited) KillThreadTimer();

            // ReadLine blocks until a full line arrives or the stream ends. At the end of the
            // stream it yields null, which the check below skips.
            try
            {
                strStandardOutput = prCMD.StandardOutput.ReadLine();
            }
            catch (Exception e)
            {
                new BLogFile().LogEvents(e);
            }

// got some valid data - print it and check for errors

            if (!string.IsNullOrEmpty(strStandardOutput) && strStandardOutput.Trim().Length > 0)
            {
                ThrowCMDBoxStdOutput(strStandardOutput.Trim());
                // The compound OR reads the old flag before the call, so an error seen on an
                // earlier line stays set even when this line matches nothing.
                blExitCodeError |= KillIfStringFound(strStandardOutput);
            }
            if (!prCMD.HasExited) btTimeOut.Start();   // a finished process had its timer disposed above
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strStandardOutput"></param>
        private bool KillIfStringFound(string strStandardOutput)
        {
            // The error list is checked first, so a line matching both lists sets the error flag.
            // Any match kills the process, which lets the WaitForExit in CMDExecute return. An OK
            // match therefore ends the run with false unless an error was seen on an earlier line.
            if (!string.IsNullOrEmpty(strStandardOutput.Trim()))
            {
                // The out argument overwrites the field with only this line's result. The caller's
                // OR then restores any earlier true.
                if (CheckForExitStrings(strExitError, strExitOK, strStandardOutput.Trim(), out blExitCodeError))
                {
                    KillCMDProcess();
                    return blExitCodeError;
                }
            }
            return blExitCodeError;
        }

        #endregion
        /// <summary>
        /// Start a command prompt tasks
        /// </summary>
        /// <param name="st"></param>
        /// <param name="strCMDExitError"></param>
        /// <param name="strCMDExitOK"></param>
        /// <param name="blMultiStart"></param>
        public bool CMDExecute(BBCMDBox.stCMDBox st, string[] strCMDExitError, string[] strCMDExitOK, bool blMultiStart)
        {
            // Replaces whatever a previous run on this instance left behind.
            strExitError = strCMDExitError;
            strExitOK = strCMDExitOK;
            blExitCodeError = false;

            prCMD = new Process();
            prCMD.StartInfo.FileName = System.IO.Path.GetFileName(st.strFilePath);
            prCMD.StartInfo.UseShellExecute = false;
            prCMD.StartInfo.CreateNoWindow = true;
            prCMD.StartInfo.RedirectStandardOutput = true;
            prCMD.StartInfo.RedirectStandardError = true;
            st.strFilePath = st.strFilePath.Trim();
            // A missing file returns true, the error result, before anything starts. The quote
            // checks below then wrap the path, e.g. C:\t\a.exe becomes "C:\t\a.exe", and the
            // quotes are stripped again when FileName is set.
            if (!File.Exists(st.strFilePath)) return true;   // filepath is wrong
            if (!st.strFilePath.StartsWith(chdoublequote.ToString())) st.strFilePath = chdoublequote + st.strFilePath;
            if (!st.strFilePath.EndsWith(chdoublequote.ToString())) st.strFilePath = st.strFilePath + chdoublequote;

            // Arguments stay empty when the array is null.
            if (st.strCommandLineArguments != null)
                prCMD.StartInfo.Arguments = BArrays.ArrayString2StringLine(st.strCommandLineArguments, "", " ", "", true);
            prCMD.StartInfo.FileName = st.strFilePath.Trim(chdoublequote);
            // Unless several instances are allowed, processes with the file's name without
            // extension are killed through BProcesses. This repeats every 10 ms for as long as
            // that call returns true.
            if (!blMultiStart)
            {
                while (CheckForRunningProcessAndKillIfRunning(st.strFilePath))
                {
                    Thread.Sleep(10);
                }
            }

            // The handler is attached before the process starts, and the timer itself starts only
            // once the process exists. The command line, e.g. app.exe /x, is announced before
            // launch.
            btTimeOut = new BThreadTimer();
            btTimeOut.SetPeriode = iTimeOutMs;
            btTimeOut.EventTimerExpired += new BThreadTimer.TimerExpiredEventDelegate(btTimeOut_EventTimerExpired);
            string strInfo = prCMD.StartInfo.FileName;
            if (!string.IsNullOrEmpty(prCMD.StartInfo.Arguments))
            {
                strInfo += " " + prCMD.StartInfo.Arguments;
            }
            ThrowCMDBoxStdOutput(strInfo);

            prCMD.Start();
            tkStandardError = prCMD.StandardError.ReadToEndAsync();   // read while it runs: a full pipe would block the process
            btTimeOut.Start();
            // Blocks until the process exits on its own or is killed by the tick handler after an
            // exit string matches.
            prCMD.WaitForExit();
            // The timer is torn down before the final flush, so the tick handler no longer reads
            // stdout alongside ReadToEnd.
            KillThreadTimer();
            ThrowEndOfCMDBoxLines();
            // A false result from this bounded wait also makes the run count as an error.
            blExitCodeError |= (!prCMD.WaitForExit(5000));
            return blExitCodeError;    // if no break conditions were found
        }

        /// <summary>
        /// reads the rest of the lines of the cmd.exe program which will usually not detect an exit code
        /// </summary>
        private void ThrowEndOfCMDBoxLines()
        {
            // The remaining stdout is read first and then the collected stderr, so all stdout
            // lines are forwarded before any stderr line.
            string[] strStdOutErr = new string[2];    // 0 = stdout; 1 = stderr
            strStdOutErr[0] = prCMD.StandardOutput.ReadToEnd();
            strStdOutErr[1] = tkStandardError.Result;
            for (int j = 0; j < 2; j++)
            {
                if (!string.IsNullOrEmpty(strStdOutErr[j]))
                {
                    // Splitting on carriage return leaves a leading line feed on later pieces,
                    // which Trim removes. For example "a\r\nb\r\n" splits into "a", "\nb" and
                    // "\n"; a and b are forwarded and the blank piece is dropped.
                    string[] str = strStdOutErr[j].Split('\r');
                    if (str != null && str.Length > 0)
                    {
                        for (int i = 0; i < str.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(str[i].Trim()))
                            {
                                ThrowCMDBoxStdOutput(str[i].Trim());
                            }
                        }
                    }
                }
            }
        }

#region privates

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        private bool CheckForRunningProcessAndKillIfRunning(string strFilePath)
        {
            // Quotes are stripped before the name is taken, e.g. "C:\t\app.exe" gives app. An
            // empty name returns false, which ends the waiting loop in CMDExecute.
            if (strFilePath.Contains(chdoublequote.ToString())) strFilePath = strFilePath.Replace(chdoublequote.ToString(), string.Empty);
            string strProcessnameNoExt = Path.GetFileNameWithoutExtension(strFilePath);
            if (string.IsNullOrEmpty(strProcessnameNoExt)) return false;
            return new BProcesses().FindAndKillProcess(strProcessnameNoExt, false);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strExitError"></param>
        /// <returns>true if break condition is met</returns>
        private bool CheckErrorBreak(string str, string[] strExitError)
        {
            // A null or empty list, or an empty line, never matches. Otherwise a non-negative
            // index from BArrays.StringStartsWith counts as a match.
            if (strExitError == null) return false;
            if (strExitError.Length == 0) return false;
            if (string.IsNullOrEmpty(str)) return false;
            return (BArrays.StringStartsWith(str, strExitError, true, true) >= 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strExitOK"></param>
        /// <returns>true if break condition is met</returns>
        private bool CheckOKBreak(string str, string[] strExitOK)
        {
            // Uses the same rules as CheckErrorBreak, applied to the OK list.
            if (strExitOK == null) return false;
            if (strExitOK.Length == 0) return false;
            if (string.IsNullOrEmpty(str)) return false;
            return (BArrays.StringStartsWith(str, strExitOK, true, true) >= 0);
        }

        /// <summary>
        /// returns true if either a ok break condition or an error break condition has been fuond; strExitError gets priority
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool CheckForExitStrings(string[] strExitError, string[] strExitOK, string str, out bool blError)
        {
            // The possible outcomes are: an error match returns true with blError true; an OK
            // match returns true with blError false; no match returns false with blError false.
            blError = false;
            if (CheckErrorBreak(str, strExitError))
            {
                blError = true;
                return true;
            }
            return (CheckOKBreak(str, strExitOK));
        }
#endregion
    }
}
