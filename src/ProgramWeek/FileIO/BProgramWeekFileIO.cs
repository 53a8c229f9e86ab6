/*
 * Loads and saves week programs stored as .wpz zip archives. On open, the archive is unpacked into
 * a temp folder, the controller and chamber type are read from the unpacked ini files, the
 * parameter CAN IDs come from the program ini, and each CAN ID is matched to one .wpg file; the
 * result is one stProgWeekInfos struct, or the default struct if any step fails. On save,
 * ProgInfoStrut2CANIDH_InfosIni writes the CAN ID ini, BuildZipWpz copies the ini files and writes
 * the name and .wpg files into a temp folder before zipping it, and SelectProgramSavePathAndName
 * and FileSave copy the zip to the user's choice. Messages from the file helper are passed on
 * through the static EventMessage event.
 */
using System;
using System.Linq;
using Binder;
using Binder.ZALRONORDirect;
using Binder.Converter;
using Binder.ZALRONORDirect.Converter;
using System.Windows.Forms;
using Binder.XML.Option;
using Binder.ZALRONOR.FTP;
using System.Xml.Serialization;
using Binder.LogFile;
using Binder.ProgramWeek.Converter;
using Binder.Converter.Strings;
using Binder.Arrays;
using Binder.FileIO;
using Binder.FileIO.Forms;
using Binder.Ini.LowLevel;
using Binder.ValueTypes;

namespace Binder.ProgramWeek.FileIO
{
   /// <summary>
   /// Several methods here return true on failure and false on success, the same way as the file
   /// helper results they pass on.
   /// </summary>
   internal class BProgramWeekFileIO
   {
      //************************************************************************
      public delegate void MessageEventDelegate(string strMessage);

      //************************************************************************
      public static event MessageEventDelegate EventMessage;

      //************************************************************************
      public enum enProgInfoIniKeys
      {
         /// <summary>
         /// Key prefix for the track flags in the CAN ID ini: Track0, Track1 and so on, one per
         /// entry in blTracks.
         /// </summary>
         Track,
         /// <summary>
         /// Key for the chamber type, written to a section named after the ini file itself.
         /// </summary>
         ChamberTyp
      }

      //************************************************************************
      public const string strFileExtensionProgWeekZip = "wpz";
      /// <summary>
      /// Name of the ini inside the archive with one section per CAN ID; it is read back on open
      /// and written again on save.
      /// </summary>
      public const string strFileCANIDH_InfosIni = "CANIDH_Infos.ini";
      /// <summary>
      /// Default program folder, "Programs" next to the executable, used by the dialogs when the
      /// last-used path no longer exists.
      /// </summary>
      public readonly string strProgPathDefault;

      //************************************************************************
      /// <summary>
      /// ThrowEventMessage
      /// </summary>
      /// <param name="strMessage"></param>
      //************************************************************************
      private void ThrowEventMessage(string strMessage)
      {
         // EventMessage is static, so handlers attached once receive messages from every instance.
         if (EventMessage != null)
            EventMessage(strMessage);
      }

      /// <summary>
      /// File helper created in the constructor; its messages are forwarded through
      /// ThrowEventMessage to EventMessage.
      /// </summary>
      private BFileIO bf;

      //************************************************************************
      /// <summary>
      /// BProgramWeekFileIO
      /// </summary>
      //************************************************************************
      public BProgramWeekFileIO()
      {
         // actual Path
         strProgPathDefault = BFileIO.GetExePath + System.IO.Path.DirectorySeparatorChar + "Programs";

         // fileIO
         this.bf = new BFileIO();

         // create events
         this.bf.EventMessage += new BFileIO.MessageEventDelegate(ThrowEventMessage);
      }

      //************************************************************************
      /// <summary>
      /// GetParameterFile
      /// </summary>
      /// <param name="i32CANID"></param>
      /// <param name="strPathFilesWpg"></param>
      /// <returns></returns>
      //************************************************************************
      public string[][] GetParameterFile(int i32CANID, string[] strPathFilesWpg)
      {
         // find file for CANID
         int i32Index = BArrays.FindFirstStringPartinStringArray(BBCWDirectConverter.CANIDInt32ToString(i32CANID), strPathFilesWpg);
         // Picks the first path that contains the CAN ID's string form; a negative index means no
         // file for this CAN ID.
         if (i32Index >= 0)
         {
            string strPathParameterFile = strPathFilesWpg[i32Index];

            // read file
            // exists in a temp path
            string strParameterFile = this.bf.ReadFileText(strPathParameterFile, true, false);
            // The text is split into rows by CRLF and columns by tab, the format
            // ConvertListViewTableArray2WpgFileText writes, so row 0 is the header.
            if (!string.IsNullOrEmpty(strParameterFile))
            {
               // convert 2D array
               return BConverterStrings.ConvertStringTo2DStringArray(strParameterFile, "\r\n", "\t");
            }
         }
         // No matching file, or an empty one, gives null.
         return null;
      }

      //************************************************************************
      /// <summary>
      /// GetProgramProgInfosViaLocalFiles
      /// </summary>
      /// <param name="strPathLocal"></param>
      /// <returns></returns>
      //************************************************************************
      public BProgramWeek.stProgWeekInfos GetProgramProgInfosViaLocalFiles(string strPathLocal)
      {
         // Filled step by step; each check below must pass in turn, and any failure falls through
         // to the end, where the default struct is returned instead of this partial one.
         BProgramWeek.stProgWeekInfos pwi = BProgramWeek.stProgInfosDefault;

         // check input
         if (string.IsNullOrEmpty(strPathLocal))
         {
            // A null path is made empty so that the failure log below can append it.
            strPathLocal = string.Empty;
         }
         else
         {
            // save path of original file
            pwi.strPathLocalFileUserZip = strPathLocal;

            // unzip
            pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped] = new BProgramWeekFileIO().FileUnzip(pwi.strPathLocalFileUserZip);
            // The unzip gives the temp folder, or null, and every later file is looked for inside
            // it.
            if (!string.IsNullOrEmpty(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped]))
            {
               // look for an APTCOM.INI
               string strAPTCOMIni = BFileIO.PathCombine(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], BProgramWeek.strFileNameAPTCOMini);
               // Without the configuration ini, the archive is not taken as a week program.
               if (this.bf.CheckIfFileExists(strAPTCOMIni))
               {
                  // APTCOM.ini exists
                  pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini] = strAPTCOMIni;

                  // chambertype
                  pwi.strControllertype = new BIniLowLevel().ReadValue(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini], BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyControllertype);
                  // The controller type must be present before the programmable flag is read.
                  if (!string.IsNullOrEmpty(pwi.strControllertype))
                  {
                     // user programmable
                     pwi.blProgramController = BConverter.ConvertString<bool>(new BIniLowLevel().ReadValue(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini], BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyProgramController));
                     // Only a controller marked as user programmable goes on; a flag that does not
                     // parse as bool stops the load.
                     if (pwi.blProgramController)
                     {
                        // Chambertype
                        pwi.strChamberTyp = new BIniLowLevel().ReadValue(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini], BProgramWeek.strSectionAPTCOM_CONFIG, BProgramWeek.strKeyChamberType);
                        // The chamber type must be present; the program ini path is then built
                        // inside the unpacked folder.
                        if (!string.IsNullOrEmpty(pwi.strChamberTyp))
                        {
                           // Program.ini
                           pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.ProgramIni] = System.IO.Path.Combine(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], BProgramWeek.strFileNameProgramIni);

                           // CANIDs in Parameter
                           int[] i32CANIDs = BProgramWeek.GetCANIDsParameter(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.ProgramIni]);
                           // At least one parameter CAN ID is needed; each one gets a fresh info
                           // entry, in the order BProgramWeek.GetCANIDsParameter returned them.
                           if ((i32CANIDs != null) && (i32CANIDs.Length > 0))
                           {
                              // Setup empty ProgramWeekInfo Array
                              pwi.stCANIDInfoParameter = BBCWDirect.stCANIDInfoNew(i32CANIDs.Length);

                              // enter all CANIDs
                              for (int i = 0; i < pwi.stCANIDInfoParameter.Length; i++)
                              {
                                 // Only the CAN ID is set here; the other fields stay at the
                                 // values stCANIDInfoNew gives them.
                                 pwi.stCANIDInfoParameter[i].i32CANID = i32CANIDs[i];
                              }

                              //*************************************************
                              // number of tracks / CANID for Tracks
                              pwi.stCANIDInfoTracks = BBCWDirect.stCANIDInfoNew();
                              // The tracks use their own CAN ID, read from the program ini.
                              pwi.stCANIDInfoTracks.i32CANID = BProgramWeek.GetCANIDTracks(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.ProgramIni]);

                              //*************************************************
                              // CANIDH_Infos.ini file
                              pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.CANIDH_InfosIni] = BFileIO.PathCombine(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], strFileCANIDH_InfosIni);
                              // GetCANIDInfos reads every entry from the CAN ID ini and returns
                              // false for any non-empty parameter list, so the .wpg file matching
                              // below runs on each successful open.
                              if (!GetCANIDInfos(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.CANIDH_InfosIni], ref pwi.stCANIDInfoParameter, ref pwi.stCANIDInfoTracks))
                              {
                                 // infos not included
                                 // find Files of path
                                 string[] strFiles = bf.GetFilesOfPath(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], "*." + BProgramWeek.strFileExtensionProgWeek);
                                 // There must be exactly one .wpg file per parameter CAN ID; any
                                 // other count stops the load.
                                 if ((strFiles != null) && (strFiles.Length == pwi.stCANIDInfoParameter.Length))
                                 {
                                    // The file paths are stored in CAN ID order, not in the order
                                    // the folder listing returned them.
                                    pwi.strPathLocalTempWPGFiles = new string[pwi.stCANIDInfoParameter.Length];

                                    // Stays true only if every CAN ID finds a file whose path
                                    // contains its string form.
                                    bool blAllFound = true;
                                    for (int i = 0; i < strFiles.Length; i++)
                                    {
                                       // find CANID
                                       int i32Index = BArrays.FindFirstStringPartinStringArray(BBCWDirectConverter.CANIDInt32ToString(pwi.stCANIDInfoParameter[i].i32CANID), strFiles);
                                       // A missing file for any CAN ID stops the load, although
                                       // the count matched.
                                       if (i32Index < 0)
                                       {
                                          blAllFound = false;
                                          break;
                                       }

                                       // store
                                       pwi.strPathLocalTempWPGFiles[i] = strFiles[i32Index];
                                    }

                                    // Past this check every CAN ID has a .wpg path at the same
                                    // index.
                                    if (blAllFound)
                                    {
                                       //************************************************
                                       // read program name
                                       pwi.strProgName = GetProgName(pwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped]);
                                       // An empty or missing name file falls back to
                                       // BProgramWeek.strProgNameDefault.
                                       if (string.IsNullOrEmpty(pwi.strProgName))
                                          pwi.strProgName = BProgramWeek.strProgNameDefault;

                                       //************************************************
                                       // get first programming line from all values
                                       pwi.stNewLine = BProgramWeek.GetProgramStepNewLine(pwi.stCANIDInfoParameter, pwi.stCANIDInfoTracks);

                                       //************************************************
                                       // DATA valid
                                       ThrowEventMessage(BProgramWeek.strMessageFileOpenOK);
                                       // The only successful exit, after the OK message has been
                                       // raised.
                                       return pwi;
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }

         // there is some wrong :(
         ThrowEventMessage(BProgramWeek.strMessageFileOpenFaild);
         // Each failure raises the message and writes the path to the log.
         new BLogFile().LogEvents(BProgramWeek.strMessageFileOpenFaild + " " + strPathLocal);
         // Callers get the default struct, not the partly filled one, after a failure.
         return BProgramWeek.stProgInfosDefault;
      }

      //************************************************************************
      /// <summary>
      /// GetCANIDInfos
      /// </summary>
      /// <param name="strPathCANIDH_InfosIni"></param>
      /// <param name="stCANIDInfoParameter"></param>
      /// <param name="stCANIDInfoTracks"></param>
      /// <returns></returns>
      //************************************************************************
      private bool GetCANIDInfos(string strPathCANIDH_InfosIni, ref BBCWDirect.stCANIDInfo[] stCANIDInfoParameter, ref BBCWDirect.stCANIDInfo stCANIDInfoTracks)
      {
         // Null or empty parameter lists return true at once, without reading the ini.
         if (stCANIDInfoParameter == null)
            return true;

         if (stCANIDInfoParameter.Length == 0)
            return true;

         for (int i = 0; i < stCANIDInfoParameter.Length; i++ )
         {
            // The helper returns false in every case, so this loop reads all entries, replacing
            // each one with what ReadCANIDIni returns for its CAN ID.
            if(GetCANIDInfosFromCANIDH_InfosIniFile(strPathCANIDH_InfosIni, out stCANIDInfoParameter[i], stCANIDInfoParameter[i].i32CANID))
               return true;
         }

         // The track entry is read the same way, after the parameter entries.
         if (GetCANIDInfosFromCANIDH_InfosIniFile(strPathCANIDH_InfosIni, out stCANIDInfoTracks, stCANIDInfoTracks.i32CANID))
            return true;

         // Reached for every non-empty list, after all entries and the track entry have been read.
         return false;
      }

      //************************************************************************
      /// <summary>
      /// GetCANIDInfosFromCANIDH_InfosIniFile
      /// </summary>
      /// <param name="strPathCANIDH_InfosIni"></param>
      /// <param name="stCANIDInfoParameter"></param>
      /// <param name="i32CANID"></param>
      /// <returns></returns>
      //************************************************************************
      private bool GetCANIDInfosFromCANIDH_InfosIniFile(string strPathCANIDH_InfosIni, out BBCWDirect.stCANIDInfo stCANIDInfoParameter, int i32CANID)
      {
         // The out entry is replaced as a whole, so fields set before, such as the CAN ID, come
         // from ReadCANIDIni from now on.
         stCANIDInfoParameter = BProgramWeek.ReadCANIDIni(strPathCANIDH_InfosIni, i32CANID);
         // Returns false whatever ReadCANIDIni returned.
         return false;
      }

      //************************************************************************
      /// <summary>
      /// GetProgName
      /// </summary>
      /// <param name="strPathLocal"></param>
      /// <returns></returns>
      //************************************************************************
      private string GetProgName(string strPathLocal)
      {
         // The name file is looked up with BProgramWeek.strFileProgName as the search pattern;
         // only the first match is read.
         string[] strProgName = this.bf.GetFilesOfPath(strPathLocal, BProgramWeek.strFileProgName);
         if(strProgName == null)
            return null;

         if(strProgName.Length == 0)
            return null;


         // Its whole text becomes the program name.
         return bf.ReadFileText(strProgName[0], true, true);
      }

      //************************************************************************
      /// <summary>
      /// FileUnzip
      /// </summary>
      /// <param name="strFilePathZip"></param>
      /// <returns></returns>
      //************************************************************************
      public string FileUnzip(string strFilePathZip)
      {
         // extracted files
         string[] strPathZip;
         // A true result from the zip helper counts as failure; files go to a random temp path.
         if (new Binder.SevenZip.BSevenZip().ZipGetFilesWithFullPath(strFilePathZip, BFileIO.GetTempPathRandom, out strPathZip))
            return null;

         // no files
         if (strPathZip == null)
            return null;

         // no files
         if (strPathZip.Length == 0)
            return null;

         // path empty
         if (string.IsNullOrEmpty(strPathZip[0]))
            return null;

         // check if exists
         if (!System.IO.Directory.Exists(strPathZip[0]))
            return null;

         // The first extracted path is returned and must be an existing folder; callers use it as
         // the unpacked root.
         return strPathZip[0];
      }

      //************************************************************************
      /// <summary>
      /// ProgInfoStrut2CANIDH_InfosIni
      /// </summary>
      /// <param name="pwi"></param>
      /// <returns></returns>
      //************************************************************************
      public string ProgInfoStrut2CANIDH_InfosIni(BProgramWeek.stProgWeekInfos pwi)
      {
         // Built in a random temp folder; any old file of that name there is deleted first, so no
         // keys from an earlier write remain.
         string strPathCANIDH_InfosININew = BFileIO.PathCombine(BFileIO.GetTempPathRandom, strFileCANIDH_InfosIni);

         // delete file if it exists
         bf.DeleteFile(strPathCANIDH_InfosININew, false, false);

         // create file
         bf.FileCreateIncludingPath(strPathCANIDH_InfosININew);

         // write File
         BIniLowLevel bil = new BIniLowLevel();

         // chamber TYP 
         bil.WriteValue(strPathCANIDH_InfosININew, strFileCANIDH_InfosIni, enProgInfoIniKeys.ChamberTyp.ToString(), pwi.strChamberTyp);

         // write Tracks
         if (pwi.blTracks != null)
            for (int i = 0; i < pwi.blTracks.Length; i++)
            {
               // write CANIDs
               bil.WriteValue(strPathCANIDH_InfosININew, strFileCANIDH_InfosIni, enProgInfoIniKeys.Track.ToString() + i.ToString(), pwi.blTracks[i].ToString());
            }

         // write Parameter
         if (pwi.stCANIDInfoParameter != null)
            for (int i = 0; i < pwi.stCANIDInfoParameter.Length; i++)
            {
               // write CANIDs
               Write2CANIDInfo2File(strPathCANIDH_InfosININew, pwi.stCANIDInfoParameter[i]);
            }

         // write tracks CANID 
         if (pwi.stCANIDInfoTracks.i32CANID != -1)
         {
            // A track CAN ID of -1 means no track entry, and its section is then left out.
            Write2CANIDInfo2File(strPathCANIDH_InfosININew, pwi.stCANIDInfoTracks);
         }

         // return path
         return strPathCANIDH_InfosININew;
      }

      //************************************************************************
      /// <summary>
      /// Write2CANIDInfo2File
      /// </summary>
      /// <param name="strPathIni"></param>
      /// <param name="st"></param>
      /// <returns></returns>
      //************************************************************************
      private bool Write2CANIDInfo2File(string strPathIni, BBCWDirect.stCANIDInfo st)
      {
         // Every key goes to a section named by the CAN ID's string form, so several CAN IDs fit
         // in one ini without clashing.
         BIniLowLevel bil = new BIniLowLevel();

         // The value type is stored as the string from GetCANIDValueTypeString for its integer
         // value.
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.ValueTyp.ToString(), BValueTypes.GetCANIDValueTypeString(Convert.ToInt32(st.enValueTyp)));
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.NodeTyp.ToString(), st.strNodeTyp);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.ValueName.ToString(), st.strValueName);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.Accesslevel.ToString(), st.i32AccessLevel.ToString());
         // Access is stored as the enum name, not as its number.
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.Access.ToString(), st.enAccessRW.ToString());
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.TextDE.ToString(), st.strTextDE);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.TextEN.ToString(), st.strTextEN);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.TextFR.ToString(), st.strTextFR);
         // The CAN ID's standard value goes under the StdValue key.
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.StdValue.ToString(), st.strValue);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.LimitHigh.ToString(), st.strLimitHigh);
         bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.LimitLow.ToString(), st.strLimitLow);
         // Twelve keys in all; the unit is stored as its integer value, and only the result of
         // this last write is returned.
         return bil.WriteValue(strPathIni, BBCWDirectConverter.CANIDInt32ToString(st.i32CANID), BBCWFTP.enCANIDIniKeys.Unit.ToString(), Convert.ToInt32(st.enUnit).ToString());

      }

      //************************************************************************
      /// <summary>
      /// FileOpen
      /// </summary>
      /// <returns></returns>
      //************************************************************************
      public string FileOpen()
      {
         // get last path
         BXMLOption xmlOption = new BXMLOption();
         // Starts at the last-used folder and falls back to strProgPathDefault when it no longer
         // exists.
         string strPath = xmlOption.GetValue<string>(BXMLOption.enValue.strPathProgPCLastUsed);
         strPath = bf.CheckIfDirectoryExists(strPath, strProgPathDefault, true);

         // message window
         string strPathFile = new BFileIOForms().FileOpenWindow("Select Week Program", strPath, strFileExtensionProgWeekZip, "Week Program File", "*." + strFileExtensionProgWeekZip);
         // A cancelled dialog gives an empty path and null.
         if (string.IsNullOrEmpty(strPathFile))
            return null;

         // The path is returned only if the file exists.
         if (!System.IO.File.Exists(strPathFile))
            return null;

         return strPathFile;
      }

      //************************************************************************
      /// <summary>
      /// BuildZipWpz
      /// </summary>
      /// <param name="stpwi"></param>
      /// <param name="strTable"></param>
      /// <returns></returns>
      //************************************************************************
      public string BuildZipWpz(BProgramWeek.stProgWeekInfos stpwi, string[][][] strTable)
      {
         // create a temp dir
         BFileIO bf = new BFileIO();
         // The temp folder is named after the program, so the folder inside the zip carries that
         // name.
         stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped] = System.IO.Path.Combine(BFileIO.GetTempPathRandom, stpwi.strProgName);
         // A null result from CreateDirectory stops the build.
         if (bf.CreateDirectory(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], true, true) == null)
            return null;

         // copy all files in the temp path
         bf.CopyFile(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.CANIDH_InfosIni], stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], true);
         // The copy results are not checked, so a missing ini path does not stop the build.
         bf.CopyFile(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.APTCOM3Ini], stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], true);
         // Copies the program ini, the last of the three ini files gathered from the unpacked
         // paths.
         bf.CopyFile(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.ProgramIni], stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], true);

         // ProgName.txt
         if (bf.WriteTextFile(BFileIO.PathCombine(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], BProgramWeek.strFileProgName), stpwi.strProgName, false, true))
            return null;

         // write parameter files
         stpwi.strPathLocalTempWPGFiles = WriteWpgFiles(stpwi, strTable, stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped]);

         // zip
         stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.Zip] = BFileIO.PathCombine(BFileIO.GetTempPathRandom, stpwi.strProgName + "." + BProgramWeekFileIO.strFileExtensionProgWeekZip);
         // The zip goes into another random temp folder as <program name>.wpz; its result is not
         // checked.
         new Binder.SevenZip.BSevenZip().ZipBuildOfDirectory(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.UnZiped], stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.Zip]);

         // Gives the temp zip path that FileSave later copies to the destination.
         return stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.Zip];
      }

      //************************************************************************
      /// <summary>
      /// WriteWpgFiles: one wpg file per parameter table into strPath
      /// </summary>
      /// <param name="stpwi"></param>
      /// <param name="strTable"></param>
      /// <param name="strPath"></param>
      /// <returns>the paths of the wpg files</returns>
      //************************************************************************
      public string[] WriteWpgFiles(BProgramWeek.stProgWeekInfos stpwi, string[][][] strTable, string strPath)
      {
         // clear temp internal files we don't need with program
         string[] strPathWpgFiles = new string[stpwi.stCANIDInfoParameter.Length];

         // Table i belongs to parameter CAN ID i; the result array is sized by the parameter
         // count, so strTable must not hold more tables than there are parameters.
         for (int i = 0; i < strTable.Length; i++)
         {
            // The text is built with the matching CAN ID's unit and standard value.
            string strFileText = BProgramWeekConverter.ConvertListViewTableArray2WpgFileText(stpwi.stCANIDInfoParameter[i], strTable[i]);
            // Each file is named <CAN ID>.<wpg extension>, the name GetParameterFile and the open
            // path search for.
            strPathWpgFiles[i] = BFileIO.PathCombine(strPath, ConvertCANID2FileNameWpg(stpwi.stCANIDInfoParameter[i].i32CANID));
            // Write results are not checked; the path is returned whether or not the write
            // succeeded.
            this.bf.WriteTextFile(strPathWpgFiles[i], strFileText, false, true);
         }

         return strPathWpgFiles;
      }

      //************************************************************************
      /// <summary>
      /// DeleteTempFilesAll
      /// </summary>
      /// <param name="strTemp"></param>
      /// <param name="strTempWpg"></param>
      //************************************************************************
      public void DeleteTempFilesAll(string[] strTemp, string[] strTempWpg)
      {
         // Both lists go to the file helper for deletion with the same flag.
         bf.DeleteFileList(strTemp, true);
         bf.DeleteFileList(strTempWpg, true);
      }

      //************************************************************************
      /// <summary>
      /// ConvertCANID2FileNameWpg
      /// </summary>
      /// <param name="i32CANID"></param>
      /// <returns></returns>
      //************************************************************************
      public string ConvertCANID2FileNameWpg(int i32CANID)
      {
         // Example: a CAN ID whose string form is "X" becomes "X." followed by
         // BProgramWeek.strFileExtensionProgWeek.
         return BBCWDirectConverter.CANIDInt32ToString(i32CANID) + "." + BProgramWeek.strFileExtensionProgWeek;
      }

      //************************************************************************
      /// <summary>
      /// SelectProgramSavePathAndName
      /// </summary>
      /// <param name="strProgName"></param>
      /// <param name="strPathFileDest"></param>
      /// <returns></returns>
      //************************************************************************
      public string SelectProgramSavePathAndName(ref string strProgName, out string strPathFileDest)
      {
         // get last path
         BXMLOption xmlOption = new BXMLOption();
         // Same start folder rule as FileOpen.
         string strPath = xmlOption.GetValue<string>(BXMLOption.enValue.strPathProgPCLastUsed);
         strPath = bf.CheckIfDirectoryExists(strPath, strProgPathDefault, true);

         // check if some name is given
         if (string.IsNullOrEmpty(strProgName))
            strProgName = xmlOption.GetValue<string>(BXMLOption.enValue.strProgNameDefault);

         // message window
         strPathFileDest = new BFileIOForms().FileSaveWindow("Save Week Program", strPath, strProgName, strFileExtensionProgWeekZip, "Week Program File", "*." + strFileExtensionProgWeekZip);
         // A cancelled dialog gives null, with strPathFileDest left empty or null.
         if (string.IsNullOrEmpty(strPathFileDest))
            return null;

         // delete file
         if (bf.CheckIfFileExists(strPathFileDest))
         {
            // An existing file is deleted before saving; a true result, meaning failure, stops the
            // save.
            if (bf.DeleteFile(strPathFileDest, true))
               return null;
         }

         // The check has no dot: "a.wpz" stays as is and "a" becomes "a.wpz".
         if (!strPathFileDest.EndsWith(strFileExtensionProgWeekZip))
            strPathFileDest += "." + strFileExtensionProgWeekZip;

         // new path
         string strPathNew = BFileIO.GetPathOfFile(strPathFileDest);
         // The folder of the chosen file must exist, or null is returned.
         if (string.IsNullOrEmpty(strPathNew))
            return null;

         if (!System.IO.Directory.Exists(strPathNew))
            return null;

         // get new name
         strProgName = BFileIO.GetFileName(strPathFileDest, strProgName, true);

         // strProgName now holds the chosen file name; the folder is returned and the full file
         // path is in strPathFileDest.
         return strPathNew;
      }

      //************************************************************************
      /// <summary>
      /// FileSave
      /// </summary>
      /// <param name="strPathLocalTmpZip"></param>
      /// <param name="strPathDest"></param>
      /// <returns></returns>
      //************************************************************************
      public bool FileSave(string strPathLocalTmpZip, string strPathDest)
      {
         // check input
         if (string.IsNullOrEmpty(strPathLocalTmpZip) || string.IsNullOrEmpty(strPathDest))
            return true;

         // source file missing
         if (!bf.CheckIfFileExists(strPathLocalTmpZip))
            return true;

         // copy to destination; the save dialog has asked before an existing file is replaced
         if (bf.CopyFile(strPathLocalTmpZip, strPathDest, null, true, true))
            return true;

         // remember last path
         if (bf.CheckIfDirectoryExists(strPathDest))
            new BXMLOption().SetValue<string>(BXMLOption.enValue.strPathProgPCLastUsed, strPathDest);

         // False means success; the last-used path is stored only when strPathDest names an
         // existing folder.
         return false;
      }
      //ENDCLASS
   }
}
