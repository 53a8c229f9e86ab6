using System;
using System.Diagnostics;
using System.Threading;
using Binder.LogFile;
using Binder.MessageWindow;
using System.IO;
using Binder.FileIO;

namespace Binder.ExeStarter
{
    public class BExeStarter
    {
        public delegate void MessageEventDelegate(string strMessage);
        public event MessageEventDelegate EventMessage;

        private Process pr;
        private int iExitCode;
        private bool blAlive;

        struct stExeStart
        {
            public string strPathExe;
            public string strArguments;
            public bool blWaitForExit;
            public bool blErrorWindow;
            public bool blLog;
        }

        public BExeStarter()
        {
        }

        public bool GetAlive
        {
            get { return blAlive; }
        }

        public int GetExitCode
        {
            get { return iExitCode; }
        }

        private void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null)
                EventMessage(strMessage);
        }

        public void OpenWithDefauldApplication(string str, bool blLog)
        {
            if (string.IsNullOrEmpty(str))
                return;

            try
            {
                Process.Start(str);
            }
            catch (Exception ex)
            {
                if (blLog)
                    new BLogFile().LogEvents(ex);
            }
        }

        public int ExeStart(string strPathExe)
        {
            this.ExeStartThread(strPathExe, null, true, true, true);
            return iExitCode;
        }

        public int ExeStart(string strPathExe, string strArguments)
        {
            this.ExeStartThread(strPathExe, strArguments, true, true, true);
            return iExitCode;
        }

        public int ExeStart(string strPathExe, string strArguments, bool blWaitForExit)
        {
            this.ExeStartThread(strPathExe, strArguments, blWaitForExit, true, true);
            return iExitCode;
        }

        public int ExeStart(string strPathExe, string strArguments, bool blWaitForExit, bool blErrorWindow)
        {
            this.ExeStartThread(strPathExe, strArguments, blWaitForExit, blErrorWindow, true);
            return iExitCode;
        }

        public int ExeStart(string strPathExe, string strArguments, bool blWaitForExit, bool blErrorWindow, bool blLog)
        {
            this.ExeStartThread(strPathExe, strArguments, blWaitForExit, blErrorWindow, blLog);
            return iExitCode;
        }

        private void ExeStartThread(string strPathExe, string strArguments, bool blWaitForExit, 
            bool blErrorWindow, bool blLog)
        {
            stExeStart st = new stExeStart();
            if (string.IsNullOrEmpty(strPathExe))
                return;
            
            st.strPathExe = strPathExe.Trim();
            st.strArguments = strArguments;
            st.blWaitForExit = blWaitForExit;
            st.blErrorWindow = blErrorWindow;
            st.blLog = blLog;

            object ob = st;
            try
            {
                Thread ExeThreadT = new Thread(ExeThread);
                ExeThreadT.Start(ob);
                if (blWaitForExit)
                    ExeThreadT.Join();
            }
            catch(Exception ex)
            {
                this.ErrorHandle(ex, st);                
            }
        }
       
        private void ExeThread(object ob)
        {
             stExeStart st = (stExeStart)ob;
             ProcessStartInfo Psi = new ProcessStartInfo(st.strPathExe);   
             Psi.CreateNoWindow = true;

             if ((st.strPathExe.ToLower() != "cmd") && (st.strPathExe.ToLower() != "cmd.exe") &&
                 (!File.Exists(st.strPathExe)))
             {
                this.ErrorHandle("BExeStarter().ExeThread() Executable file not found " + st.strPathExe, st);
                return;
             }

            if (!string.IsNullOrEmpty(st.strArguments))
                 Psi.Arguments = st.strArguments;
             
                 //Can Cause Problems with very Long Error Texts
             Psi.ErrorDialog = true;  
             string strWorkDir = Directory.GetParent(st.strPathExe).ToString();
             string strTargetTest = strWorkDir + Path.DirectorySeparatorChar + "CanBeDeleted.tmp";
             if (new BFileIO().FileCreateIncludingPath(strTargetTest, false))
                 Psi.WorkingDirectory = Environment.GetEnvironmentVariable("TEMP");
             else
             {
                 new BFileIO().DeleteFile(strTargetTest, false, false);
                 Psi.WorkingDirectory = Directory.GetParent(st.strPathExe).ToString();
             }
            
             ThrowEventMessage("Working directory " + Psi.WorkingDirectory);
            
             try
             {
                 ThrowEventMessage("Starting Process: " + st.strPathExe + st.strArguments);
                 ThrowEventMessage("Waiting for Process = " + st.blWaitForExit.ToString());
                 blAlive = true;
                 iExitCode = 0;
                 
                 //starting new process ==========================
                 pr = Process.Start(Psi);

                 if (pr == null)
                     return;
               
                 if (st.blWaitForExit)
                 {
                     int iTimerSec = 0;
                     do
                     {
                         iTimerSec++;
                         Thread.Sleep(1000); 
                     }while(!pr.HasExited);
                     ThrowEventMessage("Waiting done. Process has exited. Exit Code = " + pr.ExitCode.ToString());
                     iExitCode = pr.ExitCode;
                 }
                     
                 blAlive = false;
             }
             catch (Exception ex)
             {
                 ErrorHandle(ex, st);
             }
         }
       
        private bool ErrorHandle(string str, stExeStart st)
        {
            if (st.blErrorWindow)
                new BMessageWindow().ShowWindowError(str);
            if(st.blLog)
                new BLogFile().LogEvents(str);
            return true;
        }

        private bool ErrorHandle(Exception ex, stExeStart st)
        {
            if (st.blErrorWindow)
                new BMessageWindow().ShowWindowError(ex);
            if (st.blLog)
                new BLogFile().LogEvents(ex); 
            return true;
        }
    }
}
