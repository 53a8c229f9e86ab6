/*
 * Manages week programs stored in numbered slot folders on a chamber's FTP server under
 * Program/User<n>/ProgramWeek, and reads the chamber's configuration files from the same server.
 * Uploading writes the local program files plus a generated program-name file into a slot.
 * Deleting removes every file found in a slot. Listing copies all slot folders into a random temp
 * folder and reads each slot's name file. Device selection fills the stFTP struct that every other
 * call takes as its connection, and status text goes out through the static EventMessage event.
 * Bool results report failure as true.
 */
using System;
using Binder.Converter;
using Binder.ZALRONOR.FTP;
using Binder.TCPIP.FTP;
using Binder.FileIO;
using Binder.ZALRONORDirect;
using Binder.Ini.LowLevel;
using Binder.fDeviceSelect;
namespace Binder.ProgramWeek.FTP
{
	/// <summary>
		/// BProgramWeekFTP, Baustein (10.11.2014)
		/// </summary>
		public class BProgramWeekFTP
		{
		/// <summary>
		/// Separator for remote paths only; local paths are joined with BFileIO.PathCombine
		/// instead.
		/// </summary>
		private const string strPathSepFTP = "/";
		private const string strUser = "User";
		private const string strPathProgram = "Program";
		private const string strPathProgramWeek = "ProgramWeek";
		/// <summary>
		/// Server-relative locations of the program ini folder and of APTCOM.ini, both downloaded
		/// into temp files below.
		/// </summary>
		private const string strPathProgramIniPart = "Config/Program";
		private const string strPathAPTCOMIni = "Config/System/APTCOM.ini";
		/// <summary>
		/// Prefix of the placeholder name that ProgramListGet gives to slots without a usable name;
		/// GetEmptySlotWithNo appends the 1-based slot number.
		/// </summary>
		public const string strProgEmptyFTPSlot = "Empty Slot";
		/// <summary>
		/// Chooses which value the enum overload of GetAPTCOMIniInfos returns; its switch compares
		/// against these integer values.
		/// </summary>
		public enum enAPTCOMIniInfos
			{
			ChamberType = 0,
			ProgramController = 1,
			ControllerType = 2,
			}

		#region FTP stuff
		/// <summary>
		/// File helper of this instance; the constructor relays its messages through EventMessage.
		/// </summary>
		BFileIO bf;
		public delegate void MessageEventDelegate(string strMessage);
		/// <summary>
		/// Static, so the messages of every instance reach the same subscribers.
		/// </summary>
		public static event MessageEventDelegate EventMessage;
		public const string strMessageDeleteProgram = "Deleting program : ";
		public const string strMessageDeleteProgramDoneAndOK = "Deleting program done and OK : ";
		public const string strMessageDeleteProgramDoneAndFailed = "Deleting program failed : ";
		public const string strMessageCopyProgramDir2PC = "Copy program directory";
		public const string strMessageCopyProgramDir2PCDoneAndOK = "Copy program directory done and OK";
		public const string strMessageCopyProgramDir2PCFailed = "Copy program directory failed";
		public const string strFTPNewServerSelected = "New chamber selected";
		#endregion
			#region Events
				/// <summary>
				/// Raises EventMessage only when something is subscribed, so messages without a
				/// listener are dropped.
				/// </summary>
				private void ThrowEventMessage(string strMessage)
				{
				if (EventMessage != null)
					{
					EventMessage(strMessage);
					}
				}
			#endregion
			#region Construktor /Initial
				/// <summary>
				/// Messages raised by this instance's BFileIO are passed on to the subscribers of
				/// the static EventMessage.
				/// </summary>
				public BProgramWeekFTP()
				{
				bf = new BFileIO();
				bf.EventMessage+= new BFileIO.MessageEventDelegate( ThrowEventMessage);
				}
				
				/// <summary>
				/// Starts from the library's default struct and sets the fixed FTP account;
				/// SelectedDevice uses it only while no server is set.
				/// </summary>
				private BTCPIPFTP.stFTP FTPInit()
				{
				BTCPIPFTP.stFTP st= BTCPIPFTP.GetFTPDefaultStruct;
				st.strUser = "APTCOM";
				st.strPasswort= "<FTP_PASSWORD>";
				return st;
				}			
			#endregion

		#region Hilfs Methoden
				/// <summary>
				/// Example: user 2, slot 5 gives Program/User2/ProgramWeek/5.
				/// </summary>
				public string GetFTPPath(int iFTPUserNo, int i32SlotIndex)
				{
				return BuildPathUserProgWeekDir(iFTPUserNo)+ strPathSepFTP +i32SlotIndex.ToString();
				}

				public string BuildPathUserProgWeekDir(int iUserNo)
				{
				return strPathProgram + strPathSepFTP+ strUser + iUserNo.ToString() + strPathSepFTP+ strPathProgramWeek;
				}
		#endregion

			/// <summary>
			/// Uploads each existing local program file under its bare file name into the slot
			/// folder, then the program-name file. Errors are joined with a non-short-circuit OR,
			/// so a failed upload does not stop the rest, and any failure makes the result true. A
			/// null file list returns true at once, before anything is uploaded.
			/// </summary>
			public bool ProgramCopyFilsToSlot( BTCPIPFTP.stFTP st, BProgramWeek.stProgWeekInfos stProgInfo, int i32SlotIndex)
			{
			bool blError = false;
			string strPathFTPUserProgHere = GetFTPPath(stProgInfo.iFTPUserNo, i32SlotIndex);
			if (stProgInfo.strPathLocalTempWPGFiles == null)
				{
				return true;
				}
				//Dateien
				for (int i=0; i < stProgInfo.strPathLocalTempWPGFiles.Length; i++)
						{
						// Empty entries and local files that do not exist are skipped without
						// counting as errors.
						if (!string.IsNullOrEmpty(stProgInfo.strPathLocalTempWPGFiles[i]) && bf.CheckIfFileExists( stProgInfo.strPathLocalTempWPGFiles[i]))
							{
							string strRemoteFilename = strPathFTPUserProgHere+ strPathSepFTP + BFileIO.GetFileName( stProgInfo.strPathLocalTempWPGFiles[i],null,false);
							blError = blError |new BTCPIPFTP().FileUpload(st  , stProgInfo.strPathLocalTempWPGFiles[i], strRemoteFilename);
							}
						}
				//Programnamen
				string strTempProgName = BuildProgNameFile2SsystemTemp( stProgInfo.strProgName);
				// The name file keeps the name BProgramWeek.strFileProgName, which ProgramListGet
				// looks for in each slot folder.
				string strFTPProgName= strPathFTPUserProgHere+ strPathSepFTP + BFileIO.GetFileName( strTempProgName,null,false);
				blError = blError | new BTCPIPFTP().FileUpload(st, strTempProgName, strFTPProgName);
			return blError;
			}

			/// <summary>
			/// Writes the program name, or BProgramWeek.strProgNameDefault when it is null or
			/// empty, into a file in a fresh random temp folder. Returns null when WriteTextFile
			/// reports failure with true, otherwise the file's full path.
			/// </summary>
			private string BuildProgNameFile2SsystemTemp(string strProgName)
			{
			if (string.IsNullOrEmpty(strProgName))
				{
				strProgName = BProgramWeek.strProgNameDefault;
				}
			BFileIO bfio = new BFileIO();
			string strTempFile = BFileIO.PathCombine( BFileIO.GetTempPathRandom,BProgramWeek.strFileProgName);
			if (bfio.WriteTextFile(strTempFile, strProgName, false, true))
				{
				return null;
				}
				return strTempFile;
			}

			/// <summary>
			/// Lists the files in the slot and deletes each one. A null or empty file list returns
			/// false and raises no message. Each delete is tried even after a failure, with a 10 ms
			/// pause between deletes. The outcome is announced by message and returned as true if
			/// any delete failed.
			/// </summary>
			public bool ProgramDelete(BTCPIPFTP.stFTP st, int iFTPUserNo, int i32SlotIndex, string strProgName)
				{
				string strPathSlot= GetFTPPath(iFTPUserNo, i32SlotIndex);
				string[] FTPProgramFiles = new BTCPIPFTP().GetPathFiles(st,strPathSlot);
				//Kein Programm auf dem FTP Server Vorhanden 
				if (FTPProgramFiles == null)
					{
					return false;
					}
				if (FTPProgramFiles.Length == 0)
					{
					return false;
					}
					ThrowEventMessage("Deleting program :  "+strProgName+" ... ");
					bool blError= false ;
					for (int i= 0; i < FTPProgramFiles.Length; i++)
						{
						blError= blError | new BTCPIPFTP().FileDelete(st, strPathSlot + strPathSepFTP +FTPProgramFiles[i]);
						System.Threading.Thread.Sleep(10);
						}
					if (blError)
				    {
						ThrowEventMessage(strMessageDeleteProgramDoneAndFailed+strProgName);
					}
					else
					{
					ThrowEventMessage(strMessageDeleteProgramDoneAndOK+strProgName);
					}
					return blError;
				}

		/// <summary>
		/// Builds a slot-ordered array of program names for a user folder such as the result of
		/// BuildPathUserProgWeekDir. Each slot folder's name file is read and trimmed. A missing,
		/// empty or whitespace-only name becomes a placeholder, so index 0 without a name gives
		/// "Empty Slot 1". Returns null when the temp folder or its folder list is missing;
		/// otherwise the temp copy is deleted before returning.
		/// </summary>
		public string[] ProgramListGet(BTCPIPFTP.stFTP stFTPDevice, string strPathFTPUser)
				{
				string[] strProgNames;
				ThrowEventMessage(BProgramWeek.strMessageProgramGetProgramList);
				//Kopieren der Programm Dateien am Klimagerät auf den PC
				string strPathFTPProgsTemp= CopyProgramWeekDirAll2PCRandomTemp(stFTPDevice, strPathFTPUser);
				if (!bf.CheckIfDirectoryExists(strPathFTPProgsTemp))
					{
					return null;
					}
				string[] strProgDirs=bf.GetDirectories(strPathFTPProgsTemp);
				if (strProgDirs== null)
					{
					return null;
					}
				Array.Sort(strProgDirs); // the slot's number is its index: Windows lists folders sorted, Mono as stored
				strProgNames= new string[strProgDirs.Length];
				for (int i= 0; i <strProgDirs.Length ; i++)
					{
					// Placeholder first, so the slot holds a value whichever branch follows.
					strProgNames[i]= GetEmptySlotWithNo(i);
					string strProgNameTempFile= BFileIO.PathCombine( strProgDirs[i], BProgramWeek.strFileProgName);
					if (bf.CheckIfFileExists(strProgNameTempFile))
						{
						strProgNames[i]= bf.ReadFileText(strProgNameTempFile, true);
						if (string.IsNullOrEmpty(strProgNames[i]))
							{
							strProgNames[i]= GetEmptySlotWithNo(i);
							}
						// Trimming comes after the first empty check, so a name of only spaces is
						// caught by the second check.
						strProgNames[i]= strProgNames[i].Trim();
						if (string.IsNullOrEmpty(strProgNames[i]))
							{
							strProgNames[i]= GetEmptySlotWithNo(i);
							}
						}
						else
						{
						strProgNames[i]= GetEmptySlotWithNo(i);
						}
					}
				bf.DeleteFolder(strPathFTPProgsTemp ,true, false, false);
				ThrowEventMessage(BProgramWeek.strMessageProgramGetProgramListDoneOK);
				return strProgNames;
				}

		/// <summary>
		/// Lists the slot folders under the user folder and copies each into one new random temp
		/// folder, returning that folder's path. Returns null, with a failure message, when the
		/// remote folder list cannot be read.
		/// </summary>
		public string CopyProgramWeekDirAll2PCRandomTemp(BTCPIPFTP.stFTP stFTPDevice, string strPathFTPUser)
				{
				ThrowEventMessage(strMessageCopyProgramDir2PC);
				string strPathFTPProgsTemp = BFileIO.GetTempPathRandom;
				string[] strDirectorysSlot= new BTCPIPFTP().GetPathDirectorys(stFTPDevice, strPathFTPUser);
				
				if (strDirectorysSlot== null)
					{
					ThrowEventMessage(strMessageCopyProgramDir2PCFailed);
					return null;
					}
				for (int i=0; i < strDirectorysSlot.Length; i++)
						{
						ThrowEventMessage("Copy program directory "+i.ToString());
						new BTCPIPFTP().DirectoryCopy2PC(stFTPDevice,strPathFTPUser +strPathSepFTP +strDirectorysSlot[i], strPathFTPProgsTemp);
						}

				ThrowEventMessage(strMessageCopyProgramDir2PCDoneAndOK);
				return strPathFTPProgsTemp;
				}

		private string GetEmptySlotWithNo (int iNo)
				{
				// Turns the 0-based index into a 1-based label.
				return strProgEmptyFTPSlot + " " + (iNo+1).ToString();
				}

		//wählt ein neues Klimagerät aus, oder lässt den gleichen wie bevor
					public bool SelectedDevice(ref BTCPIPFTP.stFTP stFTPDevice)
						{
						// Fills in the default account while no server is chosen, then lets the
						// user pick a chamber. SelectedDeviceDialog returns false on both of its
						// paths, so blError and the result come back false here. Whether a new
						// chamber was picked is left in stFTPDevice.blNewSelected.
						if (stFTPDevice.strServer== null )
							{
							stFTPDevice= FTPInit();
							}
							stFTPDevice.blError= SelectedDeviceDialog(ref stFTPDevice);
							if (stFTPDevice.blError)
								{
								return true;
								}				
						return false;
						}
		
		/// <summary>
		/// Shows the device dialog modally with the current server preselected. blNewSelected
		/// records OK versus Cancel; only on OK is strServer replaced by the chosen IP and a
		/// message raised.
		/// </summary>
		private bool SelectedDeviceDialog(ref BTCPIPFTP.stFTP stFTP)
						{
						BfDeviceSelect frmDeviceSelect= new BfDeviceSelect(stFTP.strServer);
					frmDeviceSelect.SetIPBevor = stFTP.strServer;
						frmDeviceSelect.ShowDialog();
						//OK oder Cancel gedrückt
						stFTP.blNewSelected  = frmDeviceSelect.GetOK;
						if (!frmDeviceSelect.GetOK)
							{
							return false; 
							}
						stFTP.strServer= frmDeviceSelect.GetIPOnly;
						ThrowEventMessage(strFTPNewServerSelected);
					 
						return false;
						}

		/// <summary>
		/// Reads APTCOM.ini and returns one value chosen by the integer value of enAPTCOMIniInfo.
		/// Any enum whose value is 0, 1 or 2 selects chamber type, program controller as text, or
		/// controller type. The folder of the downloaded copy is deleted before the error check, so
		/// it is removed on failure too. Returns null on a read error or an unmatched value.
		/// </summary>
		public string GetAPTCOMIniInfos(BTCPIPFTP.stFTP stFTP, Enum enAPTCOMIniInfo)
				{
				string strPathTempLocalFileAPTCOMIni, strChamberType, strControllerType;
				bool blProgramController;
					bool blError= GetAPTCOMIniInfos(stFTP, out strPathTempLocalFileAPTCOMIni,out strChamberType, out blProgramController,  out strControllerType);
					string strTempFolder= BFileIO.GetPathOfFile(strPathTempLocalFileAPTCOMIni);
					bf.DeleteFolder(strTempFolder,true, false,false);
					if (blError)
						{
						return null;
						}
						switch (Convert.ToInt32(enAPTCOMIniInfo))
							{
							case (int) enAPTCOMIniInfos.ChamberType:
								return strChamberType;
							case (int) enAPTCOMIniInfos.ControllerType:
								return strControllerType;
							case (int) enAPTCOMIniInfos.ProgramController:
								return BConverter.Convert2String(blProgramController);
						}
						return null;
				}

		/// <summary>
		/// Downloads Config/System/APTCOM.ini into the system temp area and reads three keys from
		/// one section. Returns true when the download gives no path or the chamber type is empty,
		/// leaving the later outputs at null and false. The controller type and the
		/// program-controller flag are not checked. The temp file whose path is handed back is left
		/// for the caller to remove.
		/// </summary>
		public bool GetAPTCOMIniInfos(BTCPIPFTP.stFTP stFTP, out string strPathTempLocalFileAPTCOMIni, out string strChamberType, out bool blProgramController,  out string strControllerType)
				{
					strControllerType = null;
					strChamberType = null;
					blProgramController=false;
					strPathTempLocalFileAPTCOMIni= new BTCPIPFTP().FileDownload2SystemTmp(stFTP, strPathAPTCOMIni, true);
					if (string.IsNullOrEmpty(strPathTempLocalFileAPTCOMIni))
						{
						return true;
						}
					strChamberType = new BIniLowLevel().ReadValue(strPathTempLocalFileAPTCOMIni, BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyChamberType);
					if (string.IsNullOrEmpty(strChamberType))
						{
						return true ;
						}
					strControllerType =  new BIniLowLevel().ReadValue(strPathTempLocalFileAPTCOMIni, BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyControllertype);
					blProgramController = BConverter.ConvertString<bool> ( new BIniLowLevel().ReadValue(strPathTempLocalFileAPTCOMIni, BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyProgramController));
				return false;
				}

		/// <summary>
		/// Reads the CAN ID information and, when at least one parameter entry exists, derives
		/// stNewLine from the parameter and track entries. On failure the partly filled struct is
		/// returned without stNewLine.
		/// </summary>
		public BProgramWeek.stProgWeekInfos GetProgramProgInfosViaFTP(BTCPIPFTP.stFTP stFTP)
		{
		BProgramWeek.stProgWeekInfos st= BProgramWeek.stProgInfosDefault;
		if (GetCANIDInfoWeekProg(stFTP, out st))
			{
			return st;
			}
		if (st.stCANIDInfoParameter.Length == 0)
			{
			return st;
			}
		st.stNewLine = BProgramWeek.GetProgramStepNewLine(st.stCANIDInfoParameter, st.stCANIDInfoTracks);
		return st;
		}

		/// <summary>
		/// Fills a week-program info struct. It first reads the APTCOM.ini values and temp path,
		/// ignoring that call's error result. It then reads the parameter CAN IDs from the program
		/// ini and resolves each through the controller database. The tracks CAN ID is resolved
		/// too, unless the ini gives -1 for none. Returns true when the program ini cannot be read
		/// or lists no parameter IDs, and stCANIDInfoParameter then stays null.
		/// </summary>
		public bool GetCANIDInfoWeekProg(BTCPIPFTP.stFTP stFTP, out BProgramWeek.stProgWeekInfos st)
				{
				st= BProgramWeek.stProgInfosDefault;
				st.stCANIDInfoParameter = null;
				st.stCANIDInfoTracks = BBCWDirect.stCANIDInfoNew();
				// The out arguments write straight into st, so these values stay set even when
				// later steps fail.
				GetAPTCOMIniInfos(stFTP, out st.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini], out  st.strChamberTyp, out  st.blProgramController, out  st.strControllertype);
				int [] i32CANIDs = null;
				int iCANIDTracks= -1;
				if (GetCANIDsWeekProg(stFTP, out i32CANIDs,out iCANIDTracks, out st.strPathLocalTemp[(int)BProgramWeek.enTempPath.ProgramIni]))
					{
					return true;
					}
				if (i32CANIDs.Length == 0)
					{
					return true;
					}
				st.stCANIDInfoParameter= BBCWDirect.stCANIDInfoNew(i32CANIDs.Length);
				for (int i=0; i < i32CANIDs.Length; i++)
					{
					st.stCANIDInfoParameter[i] = this.GetInfosFromControllerDataBase(i32CANIDs[i],  stFTP);
					}
				//markierte Datenklasse Für die Achsen
				if (iCANIDTracks != -1)
					{
					st.stCANIDInfoTracks  = GetInfosFromControllerDataBase(iCANIDTracks, stFTP);
					}
				return false;
				}
		/// <summary>
		/// Downloads the program ini from Config/Program and reads the parameter CAN IDs and the
		/// tracks CAN ID from it. A failed download or a null ID list returns true, and the tracks
		/// ID is read only after the parameter list exists.
		/// </summary>
		private bool GetCANIDsWeekProg (BTCPIPFTP.stFTP stFTP, out int[] i32CANIDsParameter, out int i32CANIDTracks, out string strPathProgramIni)
				{
				i32CANIDsParameter = null;
				i32CANIDTracks = -1;
				strPathProgramIni= new BTCPIPFTP().FileDownload2SystemTmp(stFTP, strPathProgramIniPart+ strPathSepFTP + BProgramWeek.strFileNameProgramIni, true);
				if (string.IsNullOrEmpty(strPathProgramIni))
					{
					return true;
					}
				i32CANIDsParameter = BProgramWeek.GetCANIDsParameter(strPathProgramIni);
					if (i32CANIDsParameter == null)
						{
						return true;
						}
					i32CANIDTracks = BProgramWeek.GetCANIDTracks(strPathProgramIni);
				return false;
				}

		/// <summary>
		/// Maps the CAN ID to its ini path in the controller database and downloads that file to a
		/// temp file. It parses the file and deletes the temp file before returning the parsed
		/// info.
		/// </summary>
		private BBCWDirect.stCANIDInfo GetInfosFromControllerDataBase(int i32CANID, BTCPIPFTP.stFTP stFTP)
				{
				BTCPIPFTP bftcp= new BTCPIPFTP();
				string strPathInDBase = new BBCWFTP().CANID2FilePathIni( i32CANID);
				string strPathDown     = bftcp.FileDownload2SystemTmp(stFTP,strPathInDBase);
				BBCWDirect.stCANIDInfo st = BProgramWeek.ReadCANIDIni( strPathDown, i32CANID);
				bf.DeleteFile( strPathDown, true,false);
				return st;
				}
		}
}
