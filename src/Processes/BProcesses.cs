/*
 * Finds running processes by name and ends them. Where the system keeps the command name in
 * /proc/<id>/comm (Linux), that name is compared, so a script is found by its own file name and not
 * by the name of its interpreter.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Binder.Processes
{
    public class BProcesses
    {
        /// <summary>
        /// Ends the running processes of that name (without extension).
        /// </summary>
        /// <returns>true when a running process was found and ended</returns>
        public bool FindAndKillProcess(string strProcessNameNoExt, bool blWaitForExit)
        {
            bool blKilled = false;
            foreach (Process pr in Process.GetProcesses())
            {
                try
                {
                    string strPathComm = "/proc/" + pr.Id + "/comm";
                    string strName = File.Exists(strPathComm) ? File.ReadAllText(strPathComm).Trim() : pr.ProcessName;
                    if (!string.Equals(Path.GetFileNameWithoutExtension(strName), strProcessNameNoExt, StringComparison.OrdinalIgnoreCase) || pr.HasExited)
                        continue;
                    pr.Kill();
                    if (blWaitForExit)
                        pr.WaitForExit();
                    blKilled = true;
                }
                catch (Exception ex)
                {
                    new Binder.LogFile.BLogFile().LogEvents(ex);
                }
            }
            return blKilled;
        }
    }
}
