/*
 * Main window of a week-program editor that builds one parameter tab per parameter entry and runs
 * remote operations (get, send, delete one, delete all programs) against a device chosen by the
 * user. Menu handlers set a status enum on objBProgWeek and start a background read. Progress
 * messages from the library classes arrive through static events in SetMessageText, which moves
 * those enums on known message strings. A one-second UI timer then reads the enums and starts the
 * next step: build tabs, read the program list, and finally get, send or delete. A shared counter
 * keeps the status-bar progress bar animating while it is above zero.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Binder;
using Binder.TCPIP.FTP;
using Binder.ProgramWeek;
using Binder.ListViewTools;
using System.Reflection;
using System.Threading;
using Binder.Converter;
using Binder.Threadings;
using Binder.XML.Option;
using Binder.FileIO;
using Binder.MessageWindow;
using Binder.LogFile;
using Binder.ProgramWeek.ListViewAndTabs;
using Binder.CommonStaticFunction;
using Binder.ZALRONORDirect;
using Binder.ProgramWeek.FTP;
using Binder.ProgramWeek.FileIO;
using Binder.ThreadTimer;
using System.Drawing;

namespace GarnoNex
{
    public partial class fBMain : Form
    {
        #region primary definitions on startup
        /// <summary>
        /// Period in milliseconds shared by the one-second thread timer and the UI-thread cyclic
        /// timer created in InitCyclic.
        /// </summary>
        const int ibttimer1Sec = 1000;
        /// <summary>
        /// Period in milliseconds of the progress-bar animation timer, so the bar moves four times
        /// per second while work is counted as running.
        /// </summary>
        const int ibttimerMsec = 250;

        /// <summary>
        /// Device picked through SelectNewDevice, shared by every remote flow; its strServer and
        /// blNewSelected are read when background reads start. The send flow only writes it after
        /// the chamber type check passes.
        /// </summary>
        private BTCPIPFTP.stFTP stFTPDevice;

        /// <summary>
        /// Current program state: parameter list, program name, temp paths and FTP user number. It
        /// is replaced from objBProgWeek when device infos arrive, reset to the default on some
        /// failure messages, and filled by FileOpen or RemoteProgramGet.
        /// </summary>
        BProgramWeek.stProgWeekInfos stProgInfos;

        /// <summary>
        /// One list view per parameter tab, indexed like the tabs and named with that index. It
        /// stays null until ParamterTabsInit builds tabs, and the cyclic tick enables Save and Send
        /// only once it is non-null.
        /// </summary>
        ListView[] lvParameter;

        /// <summary>
        /// Per-tab clipboard holding the row strings taken by Copy or Cut, indexed by list view
        /// number; a null entry keeps Paste disabled for that tab.
        /// </summary>
        string[][] strLineCopyPaste;

        /// <summary>
        /// Thread timer whose handler only stops and restarts it.
        /// </summary>
        BThreadTimer bttimer1Sec;

        /// <summary>
        /// Thread timer that drives the progress-bar animation through
        /// ttimerProcessBar_EventTimerExpired.
        /// </summary>
        BThreadTimer bttimerProcessBar;

        /// <summary>
        /// Created in fBMain_Shown. Its status enums are the shared state that the menu handlers,
        /// SetMessageText and the cyclic tick hand between each other.
        /// </summary>
        BProgramWeek objBProgWeek;

        /// <summary>
        /// Windows Forms timer, so its Tick runs on the UI thread and the state machine in
        /// thCheckCyclic1Sec_Tick can touch controls directly.
        /// </summary>
        System.Windows.Forms.Timer thFormCheckCyclic1Sec;

        /// <summary>
        /// One slot per enThreadsMain value, four in all. This class fills only the ReadDevice and
        /// ProgramListGet slots, and ProgramExit kills every slot.
        /// </summary>
        Thread[] thMain = new Thread[Enum.GetNames(typeof(enThreadsMain)).Length];
        #endregion

        /// <summary>
        /// Only the designer layout and two event hookups happen here. Fields such as objBProgWeek
        /// and the timers are created in fBMain_Shown, so they are null before the form is first
        /// shown.
        /// </summary>
        public fBMain()
        {
            InitializeComponent();

            this.Shown += new EventHandler(fBMain_Shown);
            this.FormClosed += new FormClosedEventHandler(fBMain_FormClosed);

            return;
        }

        /// <summary>
        /// Order of setup: icon, program objects, cleared status labels, caption version, disabled
        /// Save/Send, the cyclic timer, the library event subscriptions, and last the two thread
        /// timers.
        /// </summary>
        private void fBMain_Shown(object ob, EventArgs ee)
        {
            string strPathIcon = new BXMLOption().GetValue<string>(BXMLOption.enValue.strPathProgIcon);

            BFileIO objBFileIO = new BFileIO();

            // The icon path comes from the XML options, and the icon is changed only if that file
            // exists; otherwise the default form icon stays.
            if (objBFileIO.CheckIfFileExists(strPathIcon))
            {
                base.Icon = new Icon(strPathIcon);
            }

            objBProgWeek = new BProgramWeek();

            // Starting from the default program infos gives later reads of stProgInfos (temp
            // paths, parameter list) a defined value before any device or file is loaded.
            stProgInfos = BProgramWeek.stProgInfosDefault;

            InvokeTssFTPServerSetText(string.Empty);
            InvokeTssMessageSetText(string.Empty);
            InvokeTssProgNameSetText(string.Empty);

            // add programversion to form caption
            this.Text = this.Text + "  V " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Both items stay disabled until the cyclic tick finds list views built.
            tsmRemoteProgramSend.Enabled = false;
            tsmFileSave.Enabled = false;

            // The cyclic timer starts before EventsInit, but its first tick comes one interval
            // later, after the subscriptions below are in place.
            InitCyclic();

            new BXMLOption();

            // From here on, messages raised by the library classes reach SetMessageText.
            EventsInit();

            // SetMessageText also advances the progress bar by one step, so each message moves the
            // bar.
            SetMessageText("Started");

            // create threadtimer for event 1sec periodically
            this.bttimer1Sec = new BThreadTimer();
            // set timer periode in msec
            this.bttimer1Sec.SetPeriode = ibttimer1Sec;
            // 1sec event handler
            this.bttimer1Sec.EventTimerExpired += new BThreadTimer.TimerExpiredEventDelegate(this.bttimer1Sec_EventTimerExpired);

            this.bttimer1Sec.Start();

            // create threadtimer for status bar progress process
            this.bttimerProcessBar = new BThreadTimer();
            // set timer periode in msec
            this.bttimerProcessBar.SetPeriode = ibttimerMsec;
            // message event handler
            this.bttimerProcessBar.EventTimerExpired += new BThreadTimer.TimerExpiredEventDelegate(this.ttimerProcessBar_EventTimerExpired);

            this.bttimerProcessBar.Start();

            return;
        }

        /// <summary>
        /// Handles double-clicks on any parameter list view: a double-click on the add-new row
        /// appends a step, and one on any other row edits it.
        /// </summary>
        private void lv_DoubleClick(object ob, EventArgs ee)
        {
            try
            {
                ListView lv = (ListView)ob;

                // The list view Name holds its tab index, set in ParamterTabsInit; a name that
                // does not parse gives -1 and the click is ignored.
                int i = BConverter.ConvertString<int>(lv.Name, -1);

                if (i < 0)
                {
                    return;
                }

                // If nothing is selected, SelectedItems[0] throws and the exception is logged by
                // the catch below, so the click has no effect.
                if (lv.SelectedItems[0].Text == BProgramWeek.GetAddNewLineString)
                {
                    // The row count includes the add-new row. With a maximum of 10, a count of 11
                    // means 10 steps exist and adding is refused, while a count of 10 still allows
                    // the tenth step.
                    if (lv.Items.Count > new BXMLOption().GetValue<int>(BXMLOption.enValue.i32StepsPerProgramMaxCount))   // the steps and the "Add new ..." line
                    {
                        new BMessageWindow().ShowWindowOKBottom(this.strMessageStepsPerProgramMaxReached);

                        return;
                    }

                    // The new row is built from the stNewLine template and the parameter info of
                    // the same tab index.
                    new BMainMethodes().LineAddNew(ref lv, stProgInfos.stNewLine, stProgInfos.stCANIDInfoParameter[i]);
                    SetMessageText("Add new line");
                }
                else
                {
                    SetMessageText("Edit line");

                    // The selected row is edited against the parameter info of its tab.
                    new BMainMethodes().LineEdit(ref lv, stProgInfos.stCANIDInfoParameter[i]);
                }

                return;
            }
            catch (Exception ex)
            {
                // Any failure while adding or editing is only logged; the list view keeps whatever
                // state it reached.
                new BLogFile().LogEvents(ex);
            }


            return;
        }

        /// <summary>
        /// Picks a device and starts reading its infos in the background; the tabs are built later
        /// by the cyclic tick once the read reports done.
        /// </summary>
        private void tsmFileNew_Click(object sender, EventArgs e)
        {
            this.SetMessageText(this.strMessageClickedNew);

            if (objBProgWeek.SelectNewDevice(stProgInfos, ref this.stFTPDevice) == false)
            {
                return;
            }

            ThreadStartDeviceReadInfos(stFTPDevice.strServer);

            return;
        }

        private void tsmFileOpen_Click(object sender, EventArgs e)
        {
            // A true result ends the handler with the tabs untouched; only a false result goes on
            // to show the loaded program.
            if (objBProgWeek.FileOpen(out stProgInfos) == true)
            {
                return;
            }

            this.InvokeTssProgNameSetText(stProgInfos.strProgName);

            // Tabs are rebuilt first, so each list view exists before rows are added to it; the
            // rebuild takes its tab count from stProgInfos itself.
            this.ParamterTabsInit(stProgInfos.stCANIDInfoParameter);

            // With no parameter list, the rebuild above only clears the tabs and there is nothing
            // to fill.
            if (stProgInfos.stCANIDInfoParameter == null)
            {
                return;
            }

            for (int i = 0; i < stProgInfos.stCANIDInfoParameter.Length; i++)
            {
                // Fills tab i from parameter entry i, using the temp folder that holds the local
                // program files.
                new BProgramWeekListViewAndTabs().AddLinesToTabs(ref lvParameter[i], stProgInfos.stCANIDInfoParameter[i], i, stProgInfos.strPathLocalTempWPGFiles);
            }

            return;
        }

        private void tsmFileSave_Click(object sender, EventArgs e)
        {
            if (this.tbParameter == null)
            {
                return;
            }

            // All list views are flattened to string arrays for saving, and the saved name comes
            // back through the out argument. A true result returns before the name label is
            // updated.
            if (objBProgWeek.FilesSave(stProgInfos, BMainMethodes.ConvertListViewItems2StringArray(lvParameter), out stProgInfos.strProgName) == true)
            {
                return;
            }

            InvokeTssProgNameSetText(stProgInfos.strProgName);

            return;
        }

        private void tsmFileExit_Click(object sender, EventArgs e)
        {
            ProgramExit();

            return;
        }

        /// <summary>
        /// The progress counter is raised around killing the worker threads, then the three timers
        /// are stopped before Close, so no tick runs on a closed form when exiting through the
        /// menu.
        /// </summary>
        private void ProgramExit()
        {
            this.ProcessbarStart();

            // kill all threads
            for (int i = 0; i < this.thMain.Length; i++)
                BThreadings.Kill(ref this.thMain[i]);

            this.ProcessbarStop();

            this.thFormCheckCyclic1Sec.Stop();
            this.bttimer1Sec.Stop();
            this.bttimerProcessBar.Stop();

            this.Close();

            return;
        }

        /// <summary>
        /// FormClosed fires on every way of closing the form, so the temp program files are removed
        /// whether or not the Exit menu was used.
        /// </summary>
        private void fBMain_FormClosed(object ob, EventArgs ea)
        {
            // delete temporary created programfiles
            new BProgramWeekFileIO().DeleteTempFilesAll(stProgInfos.strPathLocalTemp, stProgInfos.strPathLocalTempWPGFiles);

            return;
        }

        /// <summary>
        /// Send flow: pick a device, compare its chamber type with the loaded program, then read
        /// its program list. When the list read reports done, the cyclic tick performs the send.
        /// </summary>
        private void tsmRemoteProgramSend_Click(object sender, EventArgs e)
        {
            this.SetMessageText(strRemoteProgramSend);

            // get "GetDeviceInfo" stat
            objBProgWeek.enRemoteProgSendStatus = BProgramWeek.enRemoteProgStat.GetDeviceInfo;

            // select target ip
            BTCPIPFTP.stFTP stFTPDevice = this.stFTPDevice;
            // The selection goes into a local copy, so a device rejected by the chamber check does
            // not replace the stored device.
            if (objBProgWeek.SelectNewDevice(stProgInfos, ref stFTPDevice) == false)
            {
                return;
            }

            // get ChamberTyp from ini server file
            string strChamberType = new BProgramWeekFTP().GetAPTCOMIniInfos(stFTPDevice, BProgramWeekFTP.enAPTCOMIniInfos.ChamberType);
            // If either chamber type is empty the handler returns silently, leaving the send
            // status at GetDeviceInfo, which the cyclic tick does not act on.
            if (string.IsNullOrEmpty(strChamberType) || string.IsNullOrEmpty(stProgInfos.strChamberTyp))
            {
                return;
            }
            // The comparison is ordinal and case-sensitive, so the types must match exactly.
            if (!string.Equals(strChamberType, stProgInfos.strChamberTyp))
            {
                MessageBox.Show("Selected Chamber must be of type : " + stProgInfos.strChamberTyp);
                return;
            }

            // Only a device that passed the chamber check becomes the shared device used by the
            // tick's send step.
            this.stFTPDevice = stFTPDevice;

            // get ProgramList from device
            objBProgWeek.enRemoteProgSendStatus = BProgramWeek.enRemoteProgStat.GetProgramList;
            // Unlike the get and delete flows, sending skips the device info read and goes
            // straight to the program list.
            ThreadStartProgramListGet(stFTPDevice.strServer);

            InvokeTssFTPServerSetText(stFTPDevice.strServer);

            return;
        }

        /// <summary>
        /// Get flow: device infos are read first; the tick then builds tabs, starts the program
        /// list read, and after that calls RemoteProgramGet.
        /// </summary>
        private void tsmRemoteProgramGet_Click(object sender, EventArgs e)
        {
            this.SetMessageText(strRemoteProgramGet);

            // get "GetDeviceInfo" stat
            objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.GetDeviceInfo;

            // select target ip
            if (objBProgWeek.SelectNewDevice(stProgInfos, ref this.stFTPDevice) == false)
            {
                return;
            }

            ThreadStartDeviceReadInfos(stFTPDevice.strServer);

            return;
        }

        /// <summary>
        /// Delete-all flow: same device info read as the get flow; the tick then reads the program
        /// list and deletes every program found in it.
        /// </summary>
        private void tsmRemoteDeleteAllProgs_Click(object sender, EventArgs e)
        {
            this.SetMessageText(this.strRemoteDeleteProgramAll);

            // get "GetDeviceInfo" stat
            objBProgWeek.enRemoteDeleteProgramAllStatus = BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfo;

            // select target ip
            if (objBProgWeek.SelectNewDevice(stProgInfos, ref this.stFTPDevice) == false)
            {
                return;
            }

            ThreadStartDeviceReadInfos(stFTPDevice.strServer);

            return;
        }

        /// <summary>
        /// Delete flow: after device infos and the program list, the tick deletes the program named
        /// in stProgInfos.strProgName.
        /// </summary>
        private void tsmRemoteDeleteProgram_Click(object sender, EventArgs e)
        {
            this.SetMessageText(this.strRemoteDeleteProgram);

            // get "GetDeviceInfo" stat
            objBProgWeek.enRemoteDeleteProgramStatus = BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfo;

            // select target ip
            if (objBProgWeek.SelectNewDevice(stProgInfos, ref this.stFTPDevice) == false)
            {
                return;
            }

            ThreadStartDeviceReadInfos(stFTPDevice.strServer);

            return;
        }

        /// <summary>
        /// Wired to the server status label in the designer; a click has no effect.
        /// </summary>
        private void tssFTPServer_Click(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Wired to the progress bar in the designer; a click has no effect.
        /// </summary>
        private void tspbRunning_Click(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Looks in the help folder under the executable path for PDFs matching the wildcard
        /// pattern and opens the first match with the default application. No folder result or no
        /// match does nothing, and any exception is swallowed.
        /// </summary>
        private void tsmHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // get path to help
                string path = BFileIO.PathCombine(BCommonStaticFunction.GetExePath, BProgramWeek.strPathHelpPart);

                // get pdf handbook
                string[] strFile = new BFileIO().GetFilesOfPath(path, "APT-COM 3 WeekProgramEditor for ZALRONOR*.pdf");
                if (strFile == null)
                {
                    return;
                }

                if (strFile.Length == 0)
                {
                    return;
                }

                // open the pdf
                BCommonStaticFunction.OpenWithDefauldApplication(strFile[0]);
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// Because this is a UI-thread timer, every state change made by the tick is serialized
        /// with the menu handlers.
        /// </summary>
        private void InitCyclic()
        {
            this.thFormCheckCyclic1Sec = new System.Windows.Forms.Timer();
            this.thFormCheckCyclic1Sec.Interval = ibttimer1Sec;
            this.thFormCheckCyclic1Sec.Tick += new EventHandler(this.thCheckCyclic1Sec_Tick);
            this.thFormCheckCyclic1Sec.Start();

            return;
        }

        /// <summary>
        /// Polls the status enums once per second and starts whichever next step is due. Each flow
        /// has its own check, so several can advance in the same tick.
        /// </summary>
        private void thCheckCyclic1Sec_Tick(object ob, EventArgs e)
        {
            // Stopping the timer first keeps a long remote step from letting further ticks pile
            // up; it is restarted at the end.
            thFormCheckCyclic1Sec.Stop();

            // get devicetype
            if (object.Equals(objBProgWeek.enDeviceConfigGetStatus, BProgramWeek.enDeviceConfigGetStat.GetDeviceInfoDone))
            {
                objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.Off;

                this.ParamterTabsInit(stProgInfos.stCANIDInfoParameter);

                if (object.Equals(objBProgWeek.enRemoteProgGetStatus, BProgramWeek.enRemoteProgStat.GetDeviceInfo))
                {
                    objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.GetDeviceInfoDone;

                    // start reading programlist
                    objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.GetProgramList;
                    // The program list read runs in the background; its success message sets this
                    // flow to GetProgramListDone for a later tick.
                    ThreadStartProgramListGet(stFTPDevice.strServer);
                }

                if (object.Equals(objBProgWeek.enRemoteDeleteProgramStatus, BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfo))
                {
                    objBProgWeek.enRemoteDeleteProgramStatus = BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfoDone;

                    // start reading programlist
                    objBProgWeek.enRemoteDeleteProgramStatus = BProgramWeek.enRemoteDeleteProgramStat.GetProgramList;
                    // Same hand-off for the delete flow: a successful list read moves it to
                    // GetProgramListDone.
                    ThreadStartProgramListGet(stFTPDevice.strServer);
                }

                if (object.Equals(objBProgWeek.enRemoteDeleteProgramAllStatus, BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfo))
                {
                    objBProgWeek.enRemoteDeleteProgramAllStatus = BProgramWeek.enRemoteDeleteProgramStat.GetDeviceInfoDone;

                    // start reading programlist
                    objBProgWeek.enRemoteDeleteProgramAllStatus = BProgramWeek.enRemoteDeleteProgramStat.GetProgramList;
                    // Same hand-off for the delete-all flow.
                    ThreadStartProgramListGet(stFTPDevice.strServer);
                }
            }

            // Deletes every program in the fetched list on the shared device, then clears the
            // program name label.
            if (object.Equals(objBProgWeek.enRemoteDeleteProgramAllStatus, BProgramWeek.enRemoteDeleteProgramStat.GetProgramListDone))
            {
                objBProgWeek.RemoteDeleteProgramAll(stFTPDevice, stProgInfos.iFTPUserNo, objBProgWeek.Get_strProgramListStartThread_strProgList);

                tssProgName.Text = string.Empty;
                tssFTPServer.Text = stFTPDevice.strServer;

                objBProgWeek.enRemoteDeleteProgramAllStatus = BProgramWeek.enRemoteDeleteProgramStat.Off;
            }

            // Deletes the program named in stProgInfos from the device, using the fetched list,
            // then clears the name label.
            if (object.Equals(objBProgWeek.enRemoteDeleteProgramStatus, BProgramWeek.enRemoteDeleteProgramStat.GetProgramListDone))
            {
                objBProgWeek.RemoteDeleteProgram(stFTPDevice, stProgInfos.strProgName, stProgInfos.iFTPUserNo, objBProgWeek.Get_strProgramListStartThread_strProgList);

                tssProgName.Text = string.Empty;
                tssFTPServer.Text = stFTPDevice.strServer;

                objBProgWeek.enRemoteDeleteProgramStatus = BProgramWeek.enRemoteDeleteProgramStat.Off;
            }

            if (object.Equals(objBProgWeek.enRemoteProgGetStatus, BProgramWeek.enRemoteProgStat.GetProgramListDone))
            {
                // stProgInfos is filled by reference, and each existing tab is then loaded from
                // it; the tabs were built earlier in the same flow when device infos arrived.
                objBProgWeek.RemoteProgramGet(stFTPDevice, ref stProgInfos, objBProgWeek.Get_strProgramListStartThread_strProgList);

                for (int i = 0; i < stProgInfos.stCANIDInfoParameter.Length; i++)
                {
                    new BProgramWeekListViewAndTabs().AddLinesToTabs(ref lvParameter[i], stProgInfos.stCANIDInfoParameter[i], i, stProgInfos.strPathLocalTempWPGFiles);
                }

                this.tssProgName.Text = stProgInfos.strProgName;
                tssFTPServer.Text = stFTPDevice.strServer;

                objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.Off;
            }

            if (object.Equals(objBProgWeek.enRemoteProgSendStatus, BProgramWeek.enRemoteProgStat.GetProgramListDone))
            {
                // Sends the current contents of all list views; the program name may be changed
                // through the ref argument, so the label is refreshed from it.
                objBProgWeek.RemoteProgramSend(stFTPDevice, stProgInfos, ref stProgInfos.strProgName, objBProgWeek.Get_strProgramListStartThread_strProgList, BMainMethodes.ConvertListViewItems2StringArray(lvParameter));

                tssProgName.Text = stProgInfos.strProgName;
                tssFTPServer.Text = stFTPDevice.strServer;

                objBProgWeek.enRemoteProgSendStatus = BProgramWeek.enRemoteProgStat.Off;
            }

            // Save and Send become available as soon as list views exist, and are disabled again
            // when the list view array is null.
            tsmFileSave.Enabled = (lvParameter != null);
            tsmRemoteProgramSend.Enabled = (lvParameter != null);

            thFormCheckCyclic1Sec.Start();

            return;
        }

        /// <summary>
        /// Subscribes SetMessageText to the static message events of five library classes. Its
        /// status-bar writes go through the Invoke helpers, which marshal to the UI thread when
        /// called from another thread.
        /// </summary>
        private void EventsInit()
        {
            BProgramWeek.EventMessage += new BProgramWeek.MessageEventDelegate(SetMessageText);
            BProgramWeekFileIO.EventMessage += new BProgramWeekFileIO.MessageEventDelegate(SetMessageText);
            BProgramWeekListViewAndTabs.EventMessage += new BProgramWeekListViewAndTabs.MessageEventDelegate(SetMessageText);
            BProgramWeekFTP.EventMessage += new BProgramWeekFTP.MessageEventDelegate(SetMessageText);
            BThreadings.EventMessage += new BThreadings.MessageEventDelegate(SetMessageText);

            return;
        }

        /// <summary>
        /// Starts the device info read for the shared device. Any earlier read thread is killed
        /// first, with one progress count released to balance the start that read had raised.
        /// </summary>
        private void ThreadStartDeviceReadInfos(string strIP)
        {
            if (thMain[(int)enThreadsMain.ReadDevice] != null)
            {
                BThreadings.Kill(ref thMain[(int)enThreadsMain.ReadDevice]);
                ProcessbarStop();
            }

            // The config status is reset, so a done state left from an earlier read cannot trigger
            // the tick.
            if (!object.Equals(objBProgWeek.enDeviceConfigGetStatus, BProgramWeek.enDeviceConfigGetStat.Off))
            {
                objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.Off;
            }

            // If the selection dialog did not mark a new device, the status stays Off. The tick
            // then never sees done, and the calling flow stays at GetDeviceInfo.
            if (stFTPDevice.blNewSelected == false)
            {
                return;
            }

            objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.GetDeviceInfo;

            stFTPDevice.strServer = strIP;
            InvokeTssFTPServerSetText(stFTPDevice.strServer);

            // GetDeviceInfo is set before the thread starts, so the thread's success message can
            // move it to GetDeviceInfoDone.
            thMain[(int)enThreadsMain.ReadDevice] = objBProgWeek.GetDeviceInfosStartThread(stFTPDevice);

            return;
        }

        /// <summary>
        /// Starts the program list read for the given server, killing any earlier list thread
        /// first. Unlike the device read, it does not check blNewSelected.
        /// </summary>
        private void ThreadStartProgramListGet(string strIP)
        {
            if (thMain[(int)enThreadsMain.ProgramListGet] != null)
            {
                BThreadings.Kill(ref thMain[(int)enThreadsMain.ProgramListGet]);
                ProcessbarStop();
            }

            stFTPDevice.strServer = strIP;
            InvokeTssFTPServerSetText(stFTPDevice.strServer);

            thMain[(int)enThreadsMain.ProgramListGet] = objBProgWeek.GetProgramListStartThread(stFTPDevice, stProgInfos.iFTPUserNo);

            return;
        }

        /// <summary>
        /// Gives a list view a fresh context menu with one item per enContextMenuItems name in
        /// declaration order (Cut, Copy, Paste), so each item's index equals its enum value. The
        /// menu Name stores the list view number, with negative numbers clamped to 0, so handlers
        /// can find their list view.
        /// </summary>
        private void ContextMenuBuild(ref ListView lvPara, int i32ListViewNo)
        {
            if (lvPara == null)
            {
                return;
            }

            if (i32ListViewNo < 0)
            {
                i32ListViewNo = 0;
            }

            lvPara.ContextMenuStrip = new ContextMenuStrip();
            lvPara.ContextMenuStrip.Items.Clear();

            string[] strTemp = Enum.GetNames(typeof(enContextMenuItems));
            for (int i = 0; i < strTemp.Length; i++)
            {
                lvPara.ContextMenuStrip.Items.Add(strTemp[i]);
            }

            lvPara.ContextMenuStrip.Name = i32ListViewNo.ToString();
            lvPara.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
            lvPara.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

            return;
        }

        /// <summary>
        /// The menu Name maps back to the list view index, and 0 is used if it does not parse.
        /// Items are recognized by their text, which equals the enum name.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object obj, ToolStripItemClickedEventArgs tsiea)
        {
            int i32ListViewNo = BConverter.ConvertString<int>((obj as ContextMenuStrip).Name, 0);

            if (lvParameter[i32ListViewNo].SelectedIndices.Count == 0)
            {
                return;
            }

            if (string.Equals(tsiea.ClickedItem.Text, enContextMenuItems.Copy.ToString())
                || string.Equals(tsiea.ClickedItem.Text, enContextMenuItems.Cut.ToString()))
            {
                // Copy and Cut both store the first selected row's strings in this tab's
                // clipboard; if no row data comes back, Cut deletes nothing.
                strLineCopyPaste[i32ListViewNo] = BListViewTools.RowGetAll(lvParameter[i32ListViewNo], lvParameter[i32ListViewNo].SelectedIndices[0]);
                if (strLineCopyPaste[i32ListViewNo] == null)
                {
                    return;
                }

                if (string.Equals(tsiea.ClickedItem.Text, enContextMenuItems.Cut.ToString()))
                {
                    RowCut(i32ListViewNo, lvParameter[i32ListViewNo].SelectedIndices[0]);
                }
            }
            else if (string.Equals(tsiea.ClickedItem.Text, enContextMenuItems.Paste.ToString()))
            {
                // Paste inserts the stored row at the first selected index and renumbers the
                // steps.
                RowPaste(i32ListViewNo, lvParameter[i32ListViewNo].SelectedIndices[0]);
            }

            return;
        }

        /// <summary>
        /// Sets item states each time the menu opens. A list holding one row or none disables every
        /// item. Otherwise Copy and Cut are enabled, and Paste is enabled only if this tab's
        /// clipboard holds a row.
        /// </summary>
        private void ContextMenuStrip_Opening(object obj, System.ComponentModel.CancelEventArgs ea)
        {
            int i32ListViewNo = BConverter.ConvertString<int>((obj as ContextMenuStrip).Name, 0);

            if (lvParameter[i32ListViewNo].Items.Count <= 1)
            {
                ContextMenuStripItemDisableAll(lvParameter[i32ListViewNo].ContextMenuStrip);
                return;
            }

            ContextMenuStripItemVisualByEnum(lvParameter[i32ListViewNo].ContextMenuStrip, enContextMenuItems.Copy, true);
            ContextMenuStripItemVisualByEnum(lvParameter[i32ListViewNo].ContextMenuStrip, enContextMenuItems.Cut, true);
            ContextMenuStripItemVisualByEnum(lvParameter[i32ListViewNo].ContextMenuStrip, enContextMenuItems.Paste, (strLineCopyPaste[i32ListViewNo] != null));

            return;
        }

        private void ContextMenuStripItemDisableAll(ContextMenuStrip cms)
        {
            // An empty menu needs no change.
            if (cms.Items.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < cms.Items.Count; i++)
            {
                cms.Items[i].Enabled = false;
            }

            return;
        }

        /// <summary>
        /// Uses the enum value as the menu item index, relying on the build order in
        /// ContextMenuBuild. Values outside 0 to the enum count minus one are ignored; Paste has
        /// value 2, so it targets Items[2].
        /// </summary>
        private void ContextMenuStripItemVisualByEnum(ContextMenuStrip cms, Enum enItem, bool blEnable)
        {
            int i32Index = Convert.ToInt32(enItem);
            if (i32Index < 0)
            {
                return;
            }

            if (i32Index >= Enum.GetValues(typeof(enContextMenuItems)).Length)
            {
                return;
            }

            cms.Items[i32Index].Enabled = blEnable;

            return;
        }

        /// <summary>
        /// After the row is removed, the remaining steps are renumbered so no gaps remain.
        /// </summary>
        private void RowCut(int i32ListViewNo, int iRowNo)
        {
            BListViewTools.RowDeleteByNo(ref lvParameter[i32ListViewNo], iRowNo);

            CorrectStepNumber(ref lvParameter[i32ListViewNo]);

            return;
        }

        /// <summary>
        /// The pasted row keeps its copied number until the renumbering below.
        /// </summary>
        private void RowPaste(int i32ListViewNo, int iRowNo)
        {
            BListViewTools.RowInsertByNo(ref lvParameter[i32ListViewNo], iRowNo, strLineCopyPaste[i32ListViewNo]);

            CorrectStepNumber(ref lvParameter[i32ListViewNo]);

            return;
        }

        /// <summary>
        /// Renumbers every row except the last as 1, 2, 3 and so on. With 4 rows, rows 0 to 2 get
        /// 1, 2, 3 and the last row is left as is; a list of 1 row or fewer is untouched.
        /// </summary>
        private void CorrectStepNumber(ref ListView lv)
        {
            if (lv == null)
            {
                return;
            }

            if (lv.Items.Count <= 1)
            {
                return;
            }
 
            for (int i = 0; i < (lv.Items.Count - 1); i++)
            {
                try
                {
                    // ListViewItem.Text and SubItems[0].Text refer to the same first column, and a
                    // failure on one row is ignored so the others are still numbered.
                    lv.Items[i].Text = (i+1).ToString();
                    lv.Items[i].SubItems[0].Text = (i+1).ToString();
                }
                catch
                {
                }
            }

            return;
        }

        /// <summary>
        /// Central sink for every status message. It advances the progress bar, shows the text in
        /// green or red, and for known message constants moves the status enums and the progress
        /// counter.
        /// </summary>
        private void SetMessageText(string strMessage)
        {
            ProcessbarAddOneStep();

            try
            {
                InvokeTssMessageSetText(strMessage);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
            }

            switch (strMessage)
            {
                // Device infos arrived: stProgInfos is taken from objBProgWeek and the config
                // status is marked done, so the next tick builds tabs and continues the waiting
                // flow. One progress count is released, balancing the start raised by
                // strMessageDeviceInfosGet.
                case BProgramWeek.strMessageDeviceInfosGetDoneOK:
                    stProgInfos = objBProgWeek.GetstProgInfos;
                    objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.GetDeviceInfoDone;
                    ProcessbarStop();
                    break;

                // No program controller, or a file failed to open: the message is shown, a get
                // flow already reading its list is cancelled, and stProgInfos returns to the
                // default. The config status always ends at GetDeviceInfoDone, so the tick
                // rebuilds the tabs from the defaults.
                case BProgramWeek.strMessageDeviceInfosGetDoneNoProgContoller:
                case BProgramWeek.strMessageFileOpenFaild:
                    MessageBox.Show(strMessage);

                    if (object.Equals(objBProgWeek.enRemoteProgGetStatus, BProgramWeek.enRemoteProgStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.Off;
                    }

                    if (object.Equals(objBProgWeek.enDeviceConfigGetStatus, BProgramWeek.enDeviceConfigGetStat.GetDeviceInfo))
                    {
                        objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.Off;
                    }

                    stProgInfos = BProgramWeek.stProgInfosDefault;
                    objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.GetDeviceInfoDone;

                    ProcessbarStop();
                    break;

                // Device info read failed: a get flow reading its list is cancelled and a pending
                // config read goes back to Off. Flows still at GetDeviceInfo are not advanced.
                case BProgramWeek.strMessageDeviceInfosGetDoneFailed:
                    if (object.Equals(objBProgWeek.enRemoteProgGetStatus, BProgramWeek.enRemoteProgStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.Off;
                    }

                    if (object.Equals(objBProgWeek.enDeviceConfigGetStatus, BProgramWeek.enDeviceConfigGetStat.GetDeviceInfo))
                    {
                        objBProgWeek.enDeviceConfigGetStatus = BProgramWeek.enDeviceConfigGetStat.Off;
                    }

                    ProcessbarStop();
                    break;

                // The tab rebuild sends these two messages itself, so they bracket it with one
                // start and one stop of the progress counter.
                case strMessageParameterTabsInitEnd:
                    ProcessbarStop();
                    break;

                case strMessageParameterTabsInitStart:
                    ProcessbarStart();
                    break;

                // A finished program list advances only the first flow found at GetProgramList,
                // checked in the order get, send, delete, delete all.
                case BProgramWeek.strMessageProgramGetProgramListDoneOK:
                    if (object.Equals(objBProgWeek.enRemoteProgGetStatus, BProgramWeek.enRemoteProgStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteProgGetStatus = BProgramWeek.enRemoteProgStat.GetProgramListDone;
                    }
                    else if (object.Equals(objBProgWeek.enRemoteProgSendStatus, BProgramWeek.enRemoteProgStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteProgSendStatus = BProgramWeek.enRemoteProgStat.GetProgramListDone;
                    }
                    else if (object.Equals(objBProgWeek.enRemoteDeleteProgramStatus, BProgramWeek.enRemoteDeleteProgramStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteDeleteProgramStatus = BProgramWeek.enRemoteDeleteProgramStat.GetProgramListDone;
                    }
                    else if (object.Equals(objBProgWeek.enRemoteDeleteProgramAllStatus, BProgramWeek.enRemoteDeleteProgramStat.GetProgramList))
                    {
                        objBProgWeek.enRemoteDeleteProgramAllStatus = BProgramWeek.enRemoteDeleteProgramStat.GetProgramListDone;
                    }

                    break;

                // Refreshes the server label from the shared device after a new server is
                // selected.
                case BProgramWeekFTP.strFTPNewServerSelected:
                    InvokeTssFTPServerSetText(this.stFTPDevice.strServer);
                    break;

                case BProgramWeek.strMessageDeviceInfosGet:
                    ProcessbarStart();
                    break;

                case BProgramWeek.strMessageFileOpenOK:
                    ProcessbarStop();
                    break;

                default:
                    break;
            }

            return;
        }

        /// <summary>
        /// Counts running operations; the animation timer keeps stepping the bar while the count is
        /// above zero.
        /// </summary>
        private void ProcessbarStart()
        {
            i32StatusBarRunningCounter++;

            return;
        }

        /// <summary>
        /// The count never drops below zero: one stop too many turns 0 into -1, which is set back
        /// to 0.
        /// </summary>
        private void ProcessbarStop()
        {
            i32StatusBarRunningCounter--;
            if (i32StatusBarRunningCounter < i32StatusBarRunningCounterOff)
            {
                i32StatusBarRunningCounter = i32StatusBarRunningCounterOff;
            }

            return;
        }

        /// <summary>
        /// Every 250 ms the bar takes one step while work is counted as running, and is held full
        /// when idle. The timer is stopped around the work and restarted after it, and any
        /// exception is swallowed.
        /// </summary>
        private void ttimerProcessBar_EventTimerExpired()
        {
            try
            {
                if (bttimerProcessBar == null)
                {
                    return;
                }

                bttimerProcessBar.Stop();

                if (i32StatusBarRunningCounter > i32StatusBarRunningCounterOff)
                {
                    ProcessbarAddOneStep();
                }
                else
                {
                    InvokeTspbRunningSetValue(tspbRunning.Maximum);
                }

                bttimerProcessBar.Start();
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// Moves the bar by its Step of 5 and wraps to the minimum after the maximum. With the
        /// default range 0 to 100, 95 becomes 100 and the next step, 105, wraps to 0.
        /// </summary>
        private void ProcessbarAddOneStep()
        {
            int i32Next = tspbRunning.Value + tspbRunning.Step;

            if (i32Next > tspbRunning.Maximum)
            {
                i32Next = tspbRunning.Minimum;
            }

            this.InvokeTspbRunningSetValue(i32Next);

            return;
        }

        /// <summary>
        /// Its only effect is to restart the timer for the next period.
        /// </summary>
        private void bttimer1Sec_EventTimerExpired()
        {
            // stop threadtimer
            this.bttimer1Sec.Stop();

            // restart threadtimer
            this.bttimer1Sec.Start();

            return;
        }

        /// <summary>
        /// When called off the UI thread, it calls itself again through Invoke, which waits for the
        /// UI thread, and returns. On the UI thread it sets the label and repaints the status strip
        /// at once.
        /// </summary>
        private void InvokeTssFTPServerSetText(string strText)
        {
            if (ssStatus.InvokeRequired == true)
            {
                ssStatus.Invoke(new InvokeTssFTPServerSetTextDelegate(InvokeTssFTPServerSetText), new object[] { strText });
                return;
            }
            tssFTPServer.Text = strText;
            ssStatus.Refresh();

            return;
        }

        /// <summary>
        /// Same marshalling pattern for the program name label.
        /// </summary>
        private void InvokeTssProgNameSetText(string strText)
        {
            if (ssStatus.InvokeRequired == true)
            {
                ssStatus.Invoke(new InvokeTssProgNameSetTextDelegate(InvokeTssProgNameSetText), new object[] { strText });
                return;
            }
            tssProgName.Text = strText;
            ssStatus.Refresh();

            return;
        }

        /// <summary>
        /// Same marshalling pattern for the message label, which also gets its colour from the
        /// message text.
        /// </summary>
        private void InvokeTssMessageSetText(string strText)
        {
            if (ssStatus.InvokeRequired == true)
            {
                ssStatus.Invoke(new InvokeTssMessageSetTextDelegate(InvokeTssMessageSetText), new object[] { strText });
                return;
            }

            tssMessage.Text = strText;

            tssMessage.ForeColor = GetFrontCoolorText(strText);

            ssStatus.Refresh();

            return;
        }

        /// <summary>
        /// Red when the message contains "failed" or "error" in any letter case, for example
        /// "Upload ERROR"; green otherwise, including for an empty or null message.
        /// </summary>
        private Color GetFrontCoolorText(string strMessage)
        {
            if (string.IsNullOrEmpty(strMessage))
            {
                return this.coOK;
            }

            string sLower = strMessage.ToLower();
            if (sLower.Contains("failed") || sLower.Contains("error"))
            {
                return this.coError;
            }

            return this.coOK;
        }

        private void InvokeSsstatusRefresh()
        {
            if (ssStatus.InvokeRequired == true)
            {
                ssStatus.Invoke(new InvokeSsstatusRefreshDelegate(InvokeSsstatusRefresh));
                return;
            }
            ssStatus.Refresh();

            return;
        }

        private void InvokeTspbRunningSetValue(int iValue)
        {
            // The hosted ProgressBar control answers InvokeRequired for the tool strip item.
            Control ctrl = tspbRunning.Control;

            if (ctrl.InvokeRequired == true)
            {
                ctrl.Invoke(new InvokeTspbRunningSetValueDelegate(InvokeTspbRunningSetValue), new object[] { iValue });
                return;
            }

            // The value is clamped into the bar's range, because setting ProgressBar.Value outside
            // Minimum..Maximum throws ArgumentOutOfRangeException.
            if (iValue > tspbRunning.Maximum)
            {
                tspbRunning.Value = tspbRunning.Maximum;
            }
            else if (iValue < tspbRunning.Minimum)
            {
                tspbRunning.Value = tspbRunning.Minimum;
            }
            else
            {
                tspbRunning.Value = iValue;
            }

            return;
        }

        /// <summary>
        /// Rebuilds the parameter tabs. The tab count comes from the stProgInfos field, not from
        /// the argument, and is zero when that list is null or blProgramController is false; zero
        /// clears all tabs and the server label.
        /// </summary>
        private void ParamterTabsInit(BBCWDirect.stCANIDInfo[] stCANIDInfoParameter)
        {
            SetMessageText(strMessageParameterTabsInitStart);

            int i32Count = 0;

            if (stProgInfos.stCANIDInfoParameter != null)
            {
                if (stProgInfos.blProgramController == true)
                {
                    i32Count = stProgInfos.stCANIDInfoParameter.Length;
                }
            }

            if (i32Count <= 0)
            {
                new BProgramWeekListViewAndTabs().ClearTabsAndListViews(ref lvParameter, ref tbParameter);
                tssFTPServer.Text = string.Empty;
            }
            else
            {
                // A new list view array drops every old list view, so the cyclic tick's null check
                // for enabling Save and Send sees tabs present.
                this.lvParameter = new ListView[i32Count];
                this.tbParameter.Focus(); // else Mono moves the focus of a removed table onto the emptied tab control, which throws
                this.tbParameter.TabPages.Clear();

                for (int j = 0; j < i32Count; j++)
                {
                    this.tbParameter.TabPages.Add(new TabPage());
                    this.tbParameter.TabPages[j].Text = stCANIDInfoParameter[j].strTextEN;
                    // Each tab gets a new table named with its index; that name is what
                    // lv_DoubleClick and the context menu use to find the parameter entry. The
                    // true flag goes only to the first table's setup.
                    this.lvParameter[j] = new BMainMethodes().GetListViewTableNewDefault();

                    this.tbParameter.TabPages[j].Controls.Add(this.lvParameter[j]);
                    this.lvParameter[j].Name = j.ToString();
                    new BMainMethodes().TableStartUp(ref lvParameter[j], j == 0);

                    BListViewTools.RowDeleteAll(ref lvParameter[j]);
                    // Each table starts empty except for the add-new row, which lv_DoubleClick
                    // detects by its text.
                    new BProgramWeekListViewAndTabs().AddAddNewLine(ref lvParameter[j], 0);

                    lvParameter[j].DoubleClick += new EventHandler(this.lv_DoubleClick);
                    lvParameter[j].Dock = DockStyle.Fill;
                    ContextMenuBuild(ref lvParameter[j], j);
                }
                
                // The clipboards start empty, one per new tab, so Paste stays disabled until
                // something is copied.
                strLineCopyPaste = new string[i32Count][];
            }

            SetMessageText(strMessageParameterTabsInitEnd);

            return;
        }

        /// <summary>
        /// Delegate types used by the Invoke helpers to call themselves again on the UI thread.
        /// </summary>
        private delegate void InvokeTssMessageSetTextDelegate(string strText);
        private delegate void InvokeTssProgNameSetTextDelegate(string strText);
        private delegate void InvokeTssFTPServerSetTextDelegate(string strText);
        private delegate void InvokeTspbRunningSetValueDelegate(int iValue);
        private delegate void InvokeSsstatusRefreshDelegate();

        /// <summary>
        /// The declaration order sets each menu item's index, which
        /// ContextMenuStripItemVisualByEnum uses.
        /// </summary>
        private enum enContextMenuItems { Cut, Copy, Paste };

        /// <summary>
        /// Values are indexes into thMain, and their count sets its length.
        /// </summary>
        private enum enThreadsMain : int
        {
            ReadDevice
            , ProgramListGet
            , RemoteProgDelete
            , RemoteAllProgDelete
        };

        // the programm messages
        private string strMessageStepsPerProgramMaxReached = "Maximum program steps reached.";
        private string strMessageClickedNew = "New program";

        private const string strRemoteProgramSend = "Send program ...";
        private const string strRemoteProgramGet = "Get program ...";

        private string strRemoteDeleteProgramAll = "Delete all programs ...";

        private string strRemoteDeleteProgram = "Delete program ...";

        // the status of the tssStatus
        private int i32StatusBarRunningCounter;

        /// <summary>
        /// Lower bound of the running counter; a count at this value means idle and a full bar.
        /// </summary>
        private const int i32StatusBarRunningCounterOff = 0;

        /// <summary>
        /// These must be constants to serve as case labels in SetMessageText.
        /// </summary>
        private const string strMessageParameterTabsInitStart = "Init tables ... ";
        private const string strMessageParameterTabsInitEnd = "Init tables done";

        /// <summary>
        /// Message colours chosen by GetFrontCoolorText.
        /// </summary>
        private Color coOK = Color.Green;
        private Color coError = Color.Red;
    }
}
