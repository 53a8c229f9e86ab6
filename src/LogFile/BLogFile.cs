/*
 * Appends timestamped lines to the log file <product name>.log in the program's folder. Every
 * instance writes to the same file, one line per event, under a lock shared by all threads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Binder.CommonStaticConstant;

namespace Binder.LogFile
{
    public class BLogFile
    {
        private static readonly object obLock = new object();

        public void LogEvents(string strEvent)
        {
            LogEventsDirect2File(strEvent);
        }

        public void LogEvents(Exception ex)
        {
            LogEventsDirect2File(ex);
        }

        public void LogEvents(string strEvent, Exception ex)
        {
            LogEventsDirect2File(strEvent + " " + ex);
        }

        public void LogEventsFileMissing(string strPathFile)
        {
            LogEventsDirect2File("File missing: " + strPathFile);
        }

        public void LogEventsDirect2File(Exception ex)
        {
            LogEventsDirect2File(ex == null ? null : ex.ToString());
        }

        private void LogEventsDirect2File(string strEvent)
        {
            try
            {
                lock (obLock)
                {
                    File.AppendAllText(Path.Combine(BCommonStaticConstant.GetExePath, Application.ProductName + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + strEvent + BCommonStaticConstant.strCRLF);
                }
            }
            catch
            {
            }
        }
    }
}
