/*
 * Models a weekly program editor for a chamber. It keeps device and program data in
 * stProgWeekInfos, reads parameter CAN IDs and their descriptions from INI files, and runs remote
 * get, send and delete of programs over FTP, asking the user through dialogs along the way. All
 * remote actions share SelectProgramAndGetProgramSlot, which turns the user's pick from a program
 * list into a slot index. Program lists and device infos are fetched on worker threads that store
 * their results in instance fields, so a caller must wait for the returned thread before reading
 * them through the getters. Several bool results use true for failure or abort and false for
 * success, and each method notes its own meaning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Binder.ProgramWeek
{
    public class BProgramWeek
    {
        public delegate void MessageEventDelegate(string strMessage);
        /// <summary>
        /// Static, so one subscription receives messages from every instance. GetDeviceInfos raises
        /// it on its worker thread, so WinForms handlers must marshal to the UI thread before
        /// touching controls.
        /// </summary>
        public static event MessageEventDelegate EventMessage;
        /// <summary>
        /// Raises EventMessage only when a handler is attached, so a message with no subscribers is
        /// dropped.
        /// </summary>
        private void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null)
            {
                EventMessage(strMessage);
            }
        }

        /// <summary>
        /// Carries the data for one program and its device between the file, FTP and list view
        /// code. As a struct it is copied on assignment and when passed by value, but its array
        /// fields still point at the same arrays.
        /// </summary>
        public struct stProgWeekInfos
        {
            public bool blProgramController;
            public string strChamberTyp;
            public string strControllertype;
            public string strProgName;
            /// <summary>
            /// Holds one entry per program parameter. RemoteProgramGet sizes
            /// strPathLocalTempWPGFiles from this array and fills it index by index, so the two
            /// stay parallel.
            /// </summary>
            public Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo[] stCANIDInfoParameter;
            public int iFTPUserNo;
            public int iFTPProgNumber;
            public stProgramWeekLine[] stNewLine;
            public Boolean[] blTracks;
            public Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDInfoTracks;                     
            public string strPathLocalUserZip;
            public string strPathLocalFileUserZip;
            /// <summary>
            /// Indexed by enTempPath values. stProgInfosDefault allocates one slot per enTempPath
            /// member, and FilesSave writes into it.
            /// </summary>
            public string[] strPathLocalTemp;
            public string[] strPathLocalTempWPGFiles;
        }

        /// <summary>
        /// Member order is used as the array index into strPathLocalTemp, so adding or reordering
        /// members shifts those slots.
        /// </summary>
        public enum enTempPath
        {
            UnZiped,
            Zip,
            CANIDH_InfosIni,
            ProgramIni,
            APTCOM3Ini,            
        }

        /// <summary>
        /// Returns a fresh value on each read, with a newly allocated strPathLocalTemp.
        /// strControllertype and strPathLocalTempWPGFiles keep the struct default of null.
        /// </summary>
        public static stProgWeekInfos stProgInfosDefault
        {
            get
            {
                stProgWeekInfos e = new stProgWeekInfos();
                e.blProgramController = false;
                e.strChamberTyp = null;
                e.strProgName = null;
                e.stCANIDInfoParameter = null;
                e.stNewLine = null;
                e.iFTPUserNo = 0;       //0
                // Starts at -1, the same value as iNoProgNumber.
                e.iFTPProgNumber = -1;  //-1
                e.blTracks = null;
                e.stCANIDInfoTracks = Binder.ZALRONORDirect.BBCWDirect.stCANIDInfoNew();
                // Five entries, one per enTempPath member.
                e.strPathLocalTemp = new string[Enum.GetNames(typeof(enTempPath)).Length];
                e.strPathLocalUserZip = null;
                e.strPathLocalFileUserZip = null;
                return e;
            }
        }

        public enum enTracks
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// Its member count (three) sets the length of every track array built by GetTrackArrayNew.
        /// </summary>
        public enum enTrackNo
        {
            T1 = 0,
            T2 = 1,
            T3 = 2,
        }

        /// <summary>
        /// Values 0 to 6 are single days, and 7 to 12 are groups of days such as Daily or
        /// Monday_Friday.
        /// </summary>
        public enum enDayOfWeek
        {
            Monday = 0,
            Tuesday = 1,
            Wednesday = 2,
            Thursday = 3,
            Friday = 4,
            Saturday = 5,
            Sunday = 6,
            Daily = 7,
            Monday_Friday = 8,
            Sunday_Thursday = 9,
            Monday_Saturday = 10,
            Friday_Saturday = 11,
            Saturday_Sunday = 12
        }

        public enum enRemoteProgStat
        {
            Off,
            GetDeviceInfo,
            GetDeviceInfoDone,
            GetProgramList,
            GetProgramListDone,
        }
        /// <summary>
        /// Declared as System.Enum, so it holds a boxed enum value, and reading it as a specific
        /// enum needs a cast to enRemoteProgStat. All five of these progress fields start at Off.
        /// </summary>
        public Enum enRemoteProgGetStatus = enRemoteProgStat.Off;

        public Enum enRemoteProgSendStatus = enRemoteProgStat.Off;

        public enum enDeviceConfigGetStat
        {
            Off,
            GetDeviceInfo,
            GetDeviceInfoDone,            
        }
        public Enum enDeviceConfigGetStatus = enDeviceConfigGetStat.Off;

        public enum enRemoteDeleteProgramStat
        {
            Off,
            GetDeviceInfo,
            GetDeviceInfoDone,
            GetProgramList,
            GetProgramListDone,
        }
        public Enum enRemoteDeleteProgramStatus = enRemoteDeleteProgramStat.Off;
        public Enum enRemoteDeleteProgramAllStatus = enRemoteDeleteProgramStat.Off;

        public enum enActive
        {
            Inactive = 0, 
            Active = 1,
        }

        /// <summary>
        /// Cell positions in a row built by GetProgramNewLine. The three track flags take the last
        /// three positions, T1 to T3, after Active.
        /// </summary>
        public enum enColumn
        {           
            Number = 0,
            Value = 1,
            Weekday = 2,
            Time = 3,
            Active = 4,
            T1 = 5,
            T2 = 6,
            T3 = 7
        }
      
        /// <summary>
        /// Marks program infos with no FTP program chosen, and matches the default of
        /// iFTPProgNumber.
        /// </summary>
        public const int iNoProgNumber = -1;
        private const string strAddNewLine = "Add new ...";
        /// <summary>
        /// Returned by the lookup and selection helpers when nothing usable is found.
        /// GetCANIDsParameter also treats this value as an invalid converted CAN ID.
        /// </summary>
        private const int i32ErrorValue = -1;

        public const string strMessageFileOpenFaild = "Open program faild";
        public const string strMessageFileOpenOK = "Open program done and OK";

        public const string strMessageDeviceInfosGet = "Reading device infos ...";
        public const string strMessageDeviceInfosGetDoneOK = "Reading device infos done and OK";
        public const string strMessageDeviceInfosGetDoneFailed = "Reading device infos failed";
        public const string strMessageDeviceInfosGetDoneNoProgContoller = "The selected chamber has no program functionality";
        
        public const string strMessageProgramGetProgramList = "Reading progam list ...";
        public const string strMessageProgramGetProgramListDoneOK = "Reading progam list done and OK";
        public const string strMessageProgramGetProgramListDoneFailed = "Reading progam list failed";

        public const string strProgNameDefault = "WeekProgram";
        public const string strFileNameProgramIni = "Program.ini";
        public const string strFileNameAPTCOMini = "APTCOM.ini";
        public const string strFileExtensionProgWeek = "wpg";
        public const string strFileProgName = "ProgName.txt";
        /// <summary>
        /// Six headings for the eight enColumn positions, because the last heading covers all three
        /// track columns together.
        /// </summary>
        public static readonly string[] strFileHeaderLine = new string[]{ "No.", "Value", "Day", "H:M:S", "Activity", "1|2|3" };
        /// <summary>
        /// Eight widths, one per enColumn position in order, so Number gets 10 and each track
        /// column gets 5.
        /// </summary>
        public static readonly int[] iColumnProportinalWide = new int[] { 10, 20, 20, 20, 15, 5, 5, 5 };

        #region "AddNewLine"
        public static string GetAddNewLineString
        {
            get
            {
                return strAddNewLine;
            }
        }
        #endregion

        #region "LineNew"
        /// <summary>
        /// One row of a week program: the set value, the day or day group, the time of day, the
        /// active flag and an optional on/off array per track.
        /// </summary>
        public struct stProgramWeekLine
        {
            public int i32No;
            public string strValue;
            /// <summary>
            /// Typed as System.Enum; stProgramWeekLineNew stores an enDayOfWeek value in it.
            /// </summary>
            public Enum enDayOfWeek;
            public DateTime dtTimeOfDay;
            public bool blActive;
            public Boolean[] blTracks;
        }

        /// <summary>
        /// Upper bound for the CANID_000 to CANID_099 keys scanned by GetCANIDsParameter.
        /// </summary>
        private const int iParamterMaxCount = 100;

        /// <summary>
        /// Builds a default line on each read: value "0", Monday, active, no tracks.
        /// GetProgramStepNewLine starts every parameter line from this.
        /// </summary>
        public static stProgramWeekLine stProgramWeekLineNew
        {
            get
            {
                stProgramWeekLine e = new stProgramWeekLine();
                e.i32No = 0;
                e.strValue = "0";
                e.enDayOfWeek = enDayOfWeek.Monday;
                // Zero ticks, so the time-of-day part is 00:00:00.
                e.dtTimeOfDay = new DateTime(0);
                e.blActive = true;
                e.blTracks = null;
                return e;
            }
        }
        #endregion

        #region "Read Init"
        public const string strSectionAPTCOM_CONFIG = "APTCOM_CONFIG";
        public const string strKeyChamberType = "Chambertype";
        public const string strKeyProgramController = "ProgramController";
        public const string strKeyControllertype= "Controllertype";

        #endregion

        public const string strPathHelpPart = "Help";

        #region "ReadCANIDIni"
        /// <summary>
        /// Fills a CAN ID description from the INI section named by the CAN ID's string form. It
        /// starts from stCANIDInfoNew, so any key that is absent keeps that default.
        /// </summary>
        public static Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo ReadCANIDIni(string strLocalIni, int i32CANID)
        {    
            //Init
            Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDI = Binder.ZALRONORDirect.BBCWDirect.stCANIDInfoNew();
            
            //Check
            if (i32CANID <= 0)
            {
                // A zero or negative CAN ID, or an empty INI path, returns the untouched default
                // without reading the file.
                return stCANIDI;
            }
            if (string.IsNullOrEmpty(strLocalIni))
            {
                return stCANIDI;
            }
                        
            //Init Values
            stCANIDI.i32CANID = i32CANID;

            //Convert CANID to string
            string strCANID = Binder.ZALRONORDirect.Converter.BBCWDirectConverter.CANIDInt32ToString(i32CANID);            
            // If the CAN ID has no string form there is no section to read, so only i32CANID is
            // set in the result.
            if (string.IsNullOrEmpty(strCANID))
            {
                return stCANIDI;
            }
            
            // Used only to turn the INI strings for value type, access and unit into their enum
            // values.
            Binder.ZALRONORDirect.TCPIP.BBCWDirectTCPIP clsZALRONORDirectTCP = new Binder.ZALRONORDirect.TCPIP.BBCWDirectTCPIP();
            Binder.Ini.LowLevel.BIniLowLevel cls = new Binder.Ini.LowLevel.BIniLowLevel();

            //Valuetyp
            //Value E, F, I, P, S
            string strReadValue = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.ValueTyp.ToString());
            // Enum and number fields are assigned only when the key has text, and keep their
            // defaults otherwise. Plain string fields below take whatever ReadValue returns.
            if (!string.IsNullOrEmpty(strReadValue))
            {
                stCANIDI.enValueTyp = clsZALRONORDirectTCP.EnumStringValueTyp2Enum(strReadValue);
            }

            //Node type
            stCANIDI.strNodeTyp = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.NodeTyp.ToString());

            //Value name
            stCANIDI.strValueName = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.ValueName.ToString());
            
            //Access
            strReadValue = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.Access.ToString());
            if (!string.IsNullOrEmpty(strReadValue))
            {
                stCANIDI.enAccessRW = clsZALRONORDirectTCP.EnumStringAccessRW2Enum(strReadValue);
            }

            //Access level
            strReadValue = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.Accesslevel.ToString());
            if (!string.IsNullOrEmpty(strReadValue))
            {
                // A value that does not convert falls back to access level 0.
                stCANIDI.i32AccessLevel = Binder.Converter.BConverter.ConvertString2Int32(strReadValue, 0);
            }

            //Standardvalue 
            stCANIDI.strValue = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.StdValue.ToString());

            //Measure unit
            strReadValue = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.Unit.ToString());
            if (!string.IsNullOrEmpty(strReadValue))
            {
                stCANIDI.enUnit = clsZALRONORDirectTCP.EnumStringUnit2Enum(strReadValue);
            }

            //Text
            //Deutsch
            stCANIDI.strTextDE = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.TextDE.ToString());            
            //English
            stCANIDI.strTextEN = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.TextEN.ToString());
            //French
            stCANIDI.strTextFR = cls.ReadValue(strLocalIni, strCANID, Binder.ZALRONOR.FTP.BBCWFTP.enCANIDIniKeys.TextFR.ToString());

            //Get Limits
            stCANIDI.strLimitLow = new Binder.ZALRONOR.FTP.BBCWFTP().GetLimits(strLocalIni, strCANID, false);
            // GetLimits is called twice on the same section: false gives the low limit, true the
            // high limit.
            stCANIDI.strLimitHigh = new Binder.ZALRONOR.FTP.BBCWFTP().GetLimits(strLocalIni, strCANID, true);
            
            //Ok
            return stCANIDI;
        }
        #endregion

        #region "GetCANIDsParameter"
        /// <summary>
        /// Returns the parameter CAN IDs from the Prog_Week section in key order, or null when none
        /// is valid. Example: CANID_000 valid, CANID_001 invalid, CANID_002 valid and CANID_003
        /// missing gives a two-element array.
        /// </summary>
        public static int[] GetCANIDsParameter(string strPathProgramIni)
        {
            Binder.Ini.LowLevel.BIniLowLevel cls = new Binder.Ini.LowLevel.BIniLowLevel();
            Queue<int> qCANIDList = new Queue<int>();
            
            for (int i = 0; i < iParamterMaxCount; i++)
            {
                // Keys are zero-padded to three digits, so i = 7 reads CANID_007.
                string strValue = cls.ReadValue(strPathProgramIni, "Prog_Week", "CANID_" + i.ToString("D3"));
                if (string.IsNullOrEmpty(strValue))
                {
                    // The first missing or empty key ends the scan, so keys after a gap are never
                    // read.
                    break;
                }

                int iCANID = Binder.ZALRONORDirect.Converter.BBCWDirectConverter.CANIDString2Int32Value(strValue);
                // An invalid entry is skipped without ending the scan, unlike a missing key.
                if (iCANID == i32ErrorValue)
                {
                    //Not vallid CANID
                    continue;
                }

                qCANIDList.Enqueue(iCANID);
            }

            // An empty queue gives null rather than an empty array. GetProgramStepNewLine treats
            // both as no parameters.
            if (qCANIDList.Count <= 0)
            {
                return null;
            }

            // Dequeuing in this loop copies the IDs out in the order they were read.
            int[] iCANIDList = new int[qCANIDList.Count];
            for (int i = 0; i < iCANIDList.Length; i++)
            {
                iCANIDList[i] = qCANIDList.Dequeue();
            }
            
            return iCANIDList;
        }
        #endregion

        #region "GetCANIDsTrack"
        /// <summary>
        /// Reads the single CANID_Tracks key from Prog_Week. Returns -1 when the key is missing,
        /// otherwise whatever the converter gives for the string.
        /// </summary>
        public static int GetCANIDTracks(string strPathProgramIni)
        {            
            Binder.Ini.LowLevel.BIniLowLevel cls = new Binder.Ini.LowLevel.BIniLowLevel();
            string strValue = cls.ReadValue(strPathProgramIni, "Prog_Week", "CANID_Tracks");
            
            if (string.IsNullOrEmpty(strValue))
            {
                return i32ErrorValue;
            }

            return Binder.ZALRONORDirect.Converter.BBCWDirectConverter.CANIDString2Int32Value(strValue);
        }
        #endregion

        /// <summary>
        /// Asks once for confirmation, then calls ProgramDelete for every slot, using the array
        /// index as the slot number. Returns true for a null list, false when the user cancels, and
        /// otherwise the combined delete result.
        /// </summary>
        public bool RemoteDeleteProgramAll(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice, int i32UserNo, string[] strProgramList)
        {
            if (strProgramList == null)
            {
                return true;
            }

            //User question
            Binder.MessageWindow.BMessageWindow fAWM = new Binder.MessageWindow.BMessageWindow();            
            fAWM.ShowWindowOKCancelBottom("Delete all programs  on " + stFTPDevice.strServer);            
            if (!fAWM.GetOK)
            {
                return false; //User canceld action
            }

            //Delete program
            Binder.ProgramWeek.FTP.BProgramWeekFTP cls = new Binder.ProgramWeek.FTP.BProgramWeekFTP();
            bool blError = false;
            // Every slot is processed. The ProgramDelete results are ORed, so one true result from
            // any slot makes the whole result true.
            for (int iSlot = 0; iSlot < strProgramList.Length; iSlot++)
            {
                //Delete program                
                blError |= cls.ProgramDelete(stFTPDevice, i32UserNo, iSlot, strProgramList[iSlot]);
            }
            return blError;

        }

        /// <summary>
        /// Lets the user pick a slot, confirms, and returns ProgramDelete's result for it. Returns
        /// false when no slot is picked or the user cancels, and true for a slot whose list entry
        /// is empty.
        /// </summary>
        public bool RemoteDeleteProgram(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice, string strProgName, int i32UserNo, string[] strProgramList)
        {
            //Select and get program list
            int iDelSlot = SelectProgramAndGetProgramSlot(strProgName, strProgramList);
            if (iDelSlot <= i32ErrorValue)
            {
                return false;
            }
            // The name to delete comes from the chosen slot's list entry and replaces the name
            // passed in.
            strProgName = strProgramList[iDelSlot];
            if (string.IsNullOrEmpty(strProgName))
            {                
                return true; //It is an "Empty Slot"                
            }

            //User question
            Binder.MessageWindow.BMessageWindow fAWM = new Binder.MessageWindow.BMessageWindow();
            fAWM.ShowWindowOKCancelBottom("Delete program " + strProgName + " on " + stFTPDevice.strServer);
            if (!fAWM.GetOK)
            {
                return false; //User canceld action
            }

            return new Binder.ProgramWeek.FTP.BProgramWeekFTP().ProgramDelete(stFTPDevice, i32UserNo, iDelSlot, strProgName);
        }

        /// <summary>
        /// Lets the user pick a slot and copies the device's user program folder to a local temp
        /// dir. It then copies one wpg file per parameter from that slot's subfolder into a second
        /// random temp dir and records those paths in strPathLocalTempWPGFiles. Returns true when
        /// nothing is picked, and false both on success and when an empty slot was picked.
        /// </summary>
        public bool RemoteProgramGet(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice, ref stProgWeekInfos stProgInfos, string[] strProgramList)
        {            

            //Select and get program list
            int iProgramNo = SelectProgramAndGetProgramSlot(stProgInfos.strProgName, strProgramList);
            // With no selection, true is returned and stProgInfos is not touched.
            if (iProgramNo <= i32ErrorValue)
            {
                return true;
            }

            //Check program is empty
            if (strProgramList[iProgramNo].StartsWith(Binder.ProgramWeek.FTP.BProgramWeekFTP.strProgEmptyFTPSlot))
            {
                // An empty slot shows a notice and leaves stProgInfos unchanged.
                Binder.MessageWindow.BMessageWindow fAWM = new Binder.MessageWindow.BMessageWindow();
                fAWM.ShowWindowOKBottom("This program slot is empty, please selected another");                
                return false; //User wants to choose another
            }            
            // From here on, the chosen list entry becomes the program name in the caller's struct.
            stProgInfos.strProgName = strProgramList[iProgramNo];


            //Build local directory
            string strPathUserTemp = new Binder.ProgramWeek.FTP.BProgramWeekFTP().BuildPathUserProgWeekDir(stProgInfos.iFTPUserNo);
            string strPathLocalUserDir = new Binder.ProgramWeek.FTP.BProgramWeekFTP().CopyProgramWeekDirAll2PCRandomTemp(stFTPDevice, strPathUserTemp);
            // The program subfolder is named by the slot index, so slot 2 is read from a subfolder
            // named 2.
            string strPathLocalProgramDir = Binder.FileIO.BFileIO.PathCombine(strPathLocalUserDir, iProgramNo.ToString());

            //Build local wpg paths
            stProgInfos.strPathLocalTempWPGFiles = new string[stProgInfos.stCANIDInfoParameter.Length];
            string strTempRandomPath = Binder.FileIO.BFileIO.GetTempPathRandom;
            for (int iParameter = 0; iParameter < stProgInfos.stCANIDInfoParameter.Length; iParameter++)
            {
                //Copy File to Temp
                string strCANIDFile = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().ConvertCANID2FileNameWpg(stProgInfos.stCANIDInfoParameter[iParameter].i32CANID);
                // Each file name is derived from the parameter's CAN ID, and all files go flat
                // into the one random temp dir.
                new Binder.FileIO.BFileIO().CopyFile(Binder.FileIO.BFileIO.PathCombine(strPathLocalProgramDir, strCANIDFile), strTempRandomPath, true);

                //Save path temp
                stProgInfos.strPathLocalTempWPGFiles[iParameter] = Binder.FileIO.BFileIO.PathCombine(strTempRandomPath, strCANIDFile);
            }

            // The full user copy is removed. The wpg files kept in strTempRandomPath are the ones
            // later code reads.
            new Binder.FileIO.BFileIO().DeleteFolder(strPathLocalUserDir, true, false, false); //Delete temp dir

            return false;
        }

        /// <summary>
        /// Shows the program list with the current name preselected, or the first entry when the
        /// name is empty or not in the list. Returns the index of the chosen entry, or -1 when the
        /// list is null or empty, the dialog is not confirmed, the pick is empty or it cannot be
        /// found in the list again.
        /// </summary>
        private int SelectProgramAndGetProgramSlot(string strProgName, string[] strProgramList)
        {            

            //Get Current ProgName           
            int iPogramNo = 0;

            //Select FTP slot, are old name available
            if (!string.IsNullOrEmpty(strProgName))
            {
                // A name not found in the list gives a negative index, which is reset below so the
                // dialog opens on entry 0.
                iPogramNo = Binder.Arrays.BArrays.FindExactStringInArray(strProgName, strProgramList);

                if (iPogramNo < 0)
                {
                    iPogramNo = 0;
                }
            }

            //Is there a program list
            if (strProgramList == null)
            {
                return i32ErrorValue;
            }
            if (strProgramList.Length == 0)
            {
                return i32ErrorValue;
            }

            //User gui - Select FTP program slot
            Binder.XML.Option.BXMLOption clsOpt = new Binder.XML.Option.BXMLOption();

            Binder.fListSelect.BfListSelect fLS = new Binder.fListSelect.BfListSelect(
                    "Select program",
                    clsOpt.GetValue<String>(Binder.XML.Option.BXMLOption.enValue.strPathProgIcon),
                    strProgramList,
                    iPogramNo);            
            fLS.ShowDialog();

            string strSelectedString = fLS.GetSelectedString;
            if (!fLS.GetOK)
            {
                //Is user doing nothing
                return i32ErrorValue; 
            }

            if (string.IsNullOrEmpty(strSelectedString))
            {
                //Is an Emptyslot = <Empty Slot ...>
                return i32ErrorValue;
            }

            //Get program for number selection
            iPogramNo = Binder.Arrays.BArrays.FindExactStringInArray(strSelectedString, strProgramList);
            // The picked text is mapped back to its index, so the slot number equals the entry's
            // position in the list.
            if (iPogramNo < 0)
            {
                return i32ErrorValue;
            }

            //Return
            return iPogramNo;

        }

        /// <summary>
        /// Sends the current tables to a chosen device slot. It picks a slot, confirms overwriting
        /// a different program, asks for a new name, deletes the slot's content, writes the tables
        /// as wpg files to a random temp dir and copies them into the slot. Returns true when no
        /// slot is picked, the overwrite is cancelled or the delete reports true; false when the
        /// name dialog is cancelled or left empty; otherwise ProgramCopyFilsToSlot's result.
        /// </summary>
        public bool RemoteProgramSend(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice, stProgWeekInfos stProgInfo, ref string strProgName, string[] strProgList, string[][][] strTable)
        {

            //Select and get program list
            int iProgramNo = SelectProgramAndGetProgramSlot(stProgInfo.strProgName, strProgList);
            if (iProgramNo < 0)
            {
                return true;
            }

            //Check for slot overwrite [iProgramNo]
            string strProgramOld = strProgList[iProgramNo];
            // The question is asked only for an occupied slot holding a program under a different
            // name. Filling an empty slot or replacing the same name goes ahead without a prompt.
            if (!strProgramOld.StartsWith(Binder.ProgramWeek.FTP.BProgramWeekFTP.strProgEmptyFTPSlot))
            {
                if (stProgInfo.strProgName != strProgramOld)
                {
                    //Ask user overwrite existing program
                    const MessageBoxButtons enButtons = MessageBoxButtons.OKCancel;
                    if (System.Windows.Forms.MessageBox.Show("Override program " + strProgramOld + " with " + stProgInfo.strProgName + " on chamber", "Warning", enButtons) == DialogResult.Cancel)
	                {
                        return true;                        
	                }
                }
                
            }

            //Get new program name
            Binder.XML.Option.BXMLOption clsOpt = new Binder.XML.Option.BXMLOption();
            Binder.fAskString.BfAskString frmAS = new Binder.fAskString.BfAskString(
                        "Select program name",
                        clsOpt.GetValue<String>(Binder.XML.Option.BXMLOption.enValue.strPathProgIcon),
                        "Program name",
                        stProgInfo.strProgName);
            frmAS.ShowDialog();
            if (!frmAS.GetOk)
            {
                //User Cancel programing action
                return false;
            }

            //Get string
            string strProgNameNew = frmAS.GetString;
            if (string.IsNullOrEmpty(strProgNameNew))
            {
                //No string input
                return false;
            }

            //Delete program on ftp
            if (new Binder.ProgramWeek.FTP.BProgramWeekFTP().ProgramDelete(stFTPDevice,
                                                                    stProgInfo.iFTPUserNo,
                                                                    iProgramNo,
                                                                    strProgramOld))
            {
                //Faild to delete program on slot iProgramNo
                return true;
            }

            //Copy files to FTP slot iProgramNo: the tables as shown
            stProgInfo.strProgName = strProgNameNew;
            // strProgName is updated for the caller before the copy, so it holds the new name even
            // if ProgramCopyFilsToSlot then fails.
            strProgName = strProgNameNew;
            // stProgInfo is a by-value copy, so the new name and wpg paths set here reach
            // WriteWpgFiles and the copy step but not the caller's struct.
            stProgInfo.strPathLocalTempWPGFiles = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().WriteWpgFiles(stProgInfo, strTable, Binder.FileIO.BFileIO.GetTempPathRandom);
            return new Binder.ProgramWeek.FTP.BProgramWeekFTP().ProgramCopyFilsToSlot(stFTPDevice, stProgInfo, iProgramNo);
        }

        /// <summary>
        /// Clears blNewSelected before asking for a device. If SelectedDevice returns true the flag
        /// is cleared again, so a true result only comes from SelectedDevice returning false with
        /// the flag set.
        /// </summary>
        public bool SelectNewDevice(stProgWeekInfos stProgInfos, ref Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice)
        {
            stFTPDevice.blNewSelected = false;

            if (new Binder.ProgramWeek.FTP.BProgramWeekFTP().SelectedDevice(ref stFTPDevice))
            {
                stFTPDevice.blNewSelected = false;
            }

            return stFTPDevice.blNewSelected;
        }

        /// <summary>
        /// Lets the user pick a program file and loads it into stProgInfos. Returns true with the
        /// default infos when the dialog is cancelled or the file does not exist, and false after
        /// loading.
        /// </summary>
        public bool FileOpen(out stProgWeekInfos stProgInfos)
        {
            //Init
            stProgInfos = stProgInfosDefault;

            //Open file
            string stPathProgInfo = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().FileOpen();
            if (string.IsNullOrEmpty(stPathProgInfo))
            {
                //Action User Cancel               
                return true;
            }
            if (!new Binder.FileIO.BFileIO().CheckIfFileExists(stPathProgInfo))
            {
                //File not found                
                return true;
            }
            stProgInfos = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().GetProgramProgInfosViaLocalFiles(stPathProgInfo);

            //Ok
            return false;
        }

        /// <summary>
        /// Asks for a save location, which may rename the program, builds the CAN ID info INI and
        /// the wpz zip from strTable in temp paths, then saves the zip into the chosen dir. Returns
        /// false on cancel, true when the dir does not exist, otherwise FileSave's result. stpwi is
        /// a copy, but its strPathLocalTemp array is shared with the caller and must already be
        /// allocated, as stProgInfosDefault does.
        /// </summary>
        public bool FilesSave(stProgWeekInfos stpwi, string[][][] strTable, out string strFileName)
        {
            strFileName = null;            
            // The program name may be changed through ref, and the file part of the choice comes
            // back in strPathLocalFileUserZip.
            stpwi.strPathLocalUserZip = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().SelectProgramSavePathAndName(ref stpwi.strProgName, out stpwi.strPathLocalFileUserZip);

            if (string.IsNullOrEmpty(stpwi.strPathLocalUserZip))
            {
                //User action Cancel
                return false;
            }

            if (!new Binder.FileIO.BFileIO().CheckIfDirectoryExists(stpwi.strPathLocalUserZip))
            {
                return true; //Path not valid
            }
            // strFileName passes back the name, possibly changed by the dialog, because stpwi
            // itself is a copy.
            strFileName = stpwi.strProgName; //Is the fstProgName changed by the selecting Path and file

            //Save CANIDH_InfosIni.ini in temporay dir
            stpwi.strPathLocalTemp[(int)enTempPath.CANIDH_InfosIni] = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().ProgInfoStrut2CANIDH_InfosIni(stpwi);

            //Create WPZ File
            stpwi.strPathLocalTemp[(int)enTempPath.Zip] = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().BuildZipWpz(stpwi, strTable);

            //Save file to PC
            return new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().FileSave(stpwi.strPathLocalTemp[(int)enTempPath.Zip], stpwi.strPathLocalUserZip);
            
        }

        /// <summary>
        /// Written by GetDeviceInfos on its worker thread; read it through GetstProgInfos only
        /// after that thread has finished.
        /// </summary>
        stProgWeekInfos stProgInfosLocal;
        public stProgWeekInfos GetstProgInfos
        {
            get
            {
                return stProgInfosLocal;
            }
        }

        /// <summary>
        /// Set on the calling thread before the worker starts, and read by GetProgramList. A second
        /// call before the first thread reads it replaces the path.
        /// </summary>
        string strGetProgramListStartThread_strPathFTPUser;
        /// <summary>
        /// Starts GetProgramList on a new thread and returns that thread. The list is available
        /// from Get_strProgramListStartThread_strProgList once the thread has ended, for example
        /// after Join.
        /// </summary>
        public System.Threading.Thread GetProgramListStartThread(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice, int i32UserNo)
        {                        
            strGetProgramListStartThread_strPathFTPUser = new Binder.ProgramWeek.FTP.BProgramWeekFTP().BuildPathUserProgWeekDir(i32UserNo);

            System.Threading.Thread thGetProgramList = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(GetProgramList));
            thGetProgramList.Start(stFTPDevice);
            thGetProgramList.Name = "Get_program_list";
            return thGetProgramList;
        }

        /// <summary>
        /// Holds null until a GetProgramList run has assigned it, and after that keeps the latest
        /// list.
        /// </summary>
        string[] strGetProgramListStartThread_strProgList;
        public string[] Get_strProgramListStartThread_strProgList
        {
            get
            {
                return strGetProgramListStartThread_strProgList ;
            }
            
        }

        /// <summary>
        /// The thread argument is the boxed stFTP passed to Start and is unboxed back to it here.
        /// </summary>
        private void GetProgramList(object obj)
        {
            strGetProgramListStartThread_strProgList = new Binder.ProgramWeek.FTP.BProgramWeekFTP().ProgramListGet((Binder.TCPIP.FTP.BTCPIPFTP.stFTP)obj, strGetProgramListStartThread_strPathFTPUser);
        }

        /// <summary>
        /// Starts GetDeviceInfos on a new thread and returns that thread. The outcome arrives only
        /// as EventMessage messages, and the infos through GetstProgInfos.
        /// </summary>
        public System.Threading.Thread GetDeviceInfosStartThread(Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice)
        {

            System.Threading.Thread thGetDeviceInfo = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(GetDeviceInfos));
            thGetDeviceInfo.Start(stFTPDevice);
            thGetDeviceInfo.Name = "Get_device_infos";
            return thGetDeviceInfo;
           
        }

        private void GetDeviceInfos(object ob)
        {

            ThrowEventMessage(strMessageDeviceInfosGet);

            Binder.TCPIP.FTP.BTCPIPFTP.stFTP stFTPDevice = (Binder.TCPIP.FTP.BTCPIPFTP.stFTP)ob;

            // Overwrites the shared infos whatever the outcome, so GetstProgInfos returns this
            // result even after a failure message.
            this.stProgInfosLocal = new Binder.ProgramWeek.FTP.BProgramWeekFTP().GetProgramProgInfosViaFTP(stFTPDevice);

            // The no-program-controller message is raised only when a chamber type was read. With
            // no chamber type, control falls through to the parameter check.
            if (!string.IsNullOrEmpty(stProgInfosLocal.strChamberTyp))
            {
                if (!stProgInfosLocal.blProgramController)
                {
                    ThrowEventMessage(strMessageDeviceInfosGetDoneNoProgContoller);
                    return;
                }
            }

            // Missing parameter infos are reported as a failed read.
            if (stProgInfosLocal.stCANIDInfoParameter == null)
            {
                ThrowEventMessage(strMessageDeviceInfosGetDoneFailed);
                return;
            }
           
            ThrowEventMessage(strMessageDeviceInfosGetDoneOK);
        }

        /// <summary>
        /// Turns one line into display strings in enColumn order, with a one-based number: iLineNo
        /// 0 gives "1". The track cells stay null when the line has no track array.
        /// </summary>
        public static string[] GetProgramNewLine(int iLineNo, stProgramWeekLine stLine)
        {
            string[] strRow = new string[Enum.GetNames(typeof(enColumn)).Length];

            strRow[(int)enColumn.Number] = (iLineNo + 1).ToString();
            strRow[(int)enColumn.Value] = stLine.strValue;
            strRow[(int)enColumn.Weekday] = Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertDayOfWeekEnum2String(stLine.enDayOfWeek);
            strRow[(int)enColumn.Time] = Binder.Converter.TimeAndDate.BConverterTimeAndDate.ConvertDateTime2TimeString24h(stLine.dtTimeOfDay);
            strRow[(int)enColumn.Active] = Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertActive2String(stLine.blActive);

            String[] strTracks = Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertTracks2StringArray(stLine.blTracks);
            if (strTracks == null)
            {
                return strRow;
            }

            // Track strings are placed from the T1 position onward, so three flags fill positions
            // 5, 6 and 7.
            Array.Copy(strTracks, 0, strRow, (int)enColumn.T1 , strTracks.Length);

            return strRow;
            
        }

        /// <summary>
        /// Builds one default line per parameter CAN ID, each from stProgramWeekLineNew with that
        /// ID's standard value. Returns null for a null or empty array.
        /// </summary>
        public static stProgramWeekLine[] GetProgramStepNewLine(Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo[] stCANIDInfo, Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDInfoTracks)
        {
            if (stCANIDInfo == null)
            {
                return null;
            }

            if (stCANIDInfo.Length == 0)
            {
                return null;
            }

            //Create new empty list
            stProgramWeekLine[] stPWL = new stProgramWeekLine[stCANIDInfo.Length];
            for (int i = 0; i < stPWL.Length; i++)
            {
                stPWL[i] = stProgramWeekLineNew;
                stPWL[i].strValue = stCANIDInfo[i].strValue;

                // Only the first line gets a track array, and only when a tracks CAN ID above zero
                // is known; the other lines keep blTracks null.
                if (i == 0) //Are Tracks available?
                {
                    if (stCANIDInfoTracks.i32CANID > 0)
                    {
                        //Create track array
                        stPWL[i].blTracks = GetTrackArrayNew;
                    }
                }
            }

            return stPWL;
        }

        /// <summary>
        /// Returns a new array on each read, with one false flag per enTrackNo member, so lines
        /// never share a track array.
        /// </summary>
        public static bool[] GetTrackArrayNew
        {
            get
            {

                Boolean[] blTracks  =  new Boolean[Enum.GetValues(typeof(enTrackNo)).Length];
                for (int i = 0; i < blTracks.Length; i++)
                {
                    blTracks[i] = false; //Track no set
                }

               return blTracks;
            }
         
        }
    }
}
