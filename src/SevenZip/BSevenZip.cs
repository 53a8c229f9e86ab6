using System;
using System.Collections.Generic;
using Binder.LogFile;
using System.IO;
using Binder.CommonStaticConstant;
using Binder.FileIO;
using Binder.ExeStarter;

namespace Binder.SevenZip
{
	public class BSevenZip
	{
		public delegate void InfoMessageEventDelegate(string strInfoText);
		public event InfoMessageEventDelegate EventInfoText;
		private void ThrowInfoTextEvent(string strInfoText)
		{
			// With no subscribers attached, the text is dropped.
			if (EventInfoText != null)
			{
				EventInfoText(strInfoText);
			}
		}

		private static readonly string strPath7Zip = BCommonStaticConstant.strPathInstRoot + System.IO.Path.DirectorySeparatorChar + "7Zip";
		private static readonly string strPath7ZipExe = strPath7Zip + System.IO.Path.DirectorySeparatorChar + "7za.exe";
		private const string strClassName = "BSevenZip.";

		private BExeStarter bExeStarter;
		public BSevenZip()
		{
			bExeStarter = new BExeStarter();
			// Hooking the starter here means the messages of every 7-Zip run reach EventInfoText
			// listeners.
			bExeStarter.EventMessage += new BExeStarter.MessageEventDelegate(ThrowInfoTextEvent);
		}

		/// <summary>
		/// Zips a local directory
		/// </summary>
		/// <param name="strDirectory2Zip">locaal System Path --> a Folder gets Zipped including the folder itself</param>
		/// <param name="strZipFileDestination">Including the ZIP Filename!! if File already exists --> deletes file</param>
		/// <returns>True if error</returns>
		public bool ZipBuildOfDirectory(string strDirectory2Zip, string strZipFileDestination)
		{
			try
			{
				// An existing archive is deleted first because the "a" command would add to it
				// instead of creating a new one.
				if (File.Exists(strZipFileDestination))
				{
					BFileIO fileIO = new BFileIO();
					fileIO.DeleteFile(strZipFileDestination, false, false);
				}
				// "a" adds files, -tzip forces the zip format and -r recurses; both paths are
				// quoted so spaces survive.
				string strParameters = " a -tzip \"" + strZipFileDestination + "\" \"" + strDirectory2Zip + "\" -r";
				new BLogFile().LogEvents("Starting 7zip : " + strPath7ZipExe + strParameters);
				if (bExeStarter.ExeStart(strPath7ZipExe, strParameters, true, false, true) != 0)
					return true;
			}
			catch (Exception err)
			{
				new BLogFile().LogEvents(err);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Extracts a zip file and copies its content into a local directory
		/// </summary>
		/// <param name="strPathZipFile">the zip file to extract</param>
		/// <param name="strPathDestination">the directory the extracted folders and files get copied to</param>
		/// <returns>True if error</returns>
		public bool ZipGetFilesWithFullPath(string strPathZipFile, string strPathDestination, out string[] strPathLocalZipFiles)
		{
			strPathLocalZipFiles = null;
			// The temp folder name ends in the current tick count, so each call extracts into its
			// own folder.
			string strTempDirBuild = BFileIO.GetTempPathOfSystem + DateTime.Now.Ticks;
			BFileIO mfIO = new BFileIO();
			try
			{
				// "x" extracts with full paths; -o must be followed directly by the output folder,
				// with no space.
				string strParameters = " x -tzip \"" + strPathZipFile + "\" -o\"" + strTempDirBuild + "\"";
				new BLogFile().LogEvents("Starting 7zip : " + strPath7ZipExe + strParameters);
				if (bExeStarter.ExeStart(strPath7ZipExe, strParameters, true, false, true) != 0)
					return true;

				// Only the top-level folders and files of the extraction are copied, and each
				// recorded path is the destination plus that entry's name.
				List<string> strListPathsBuild = new List<string>();
				string[] strDirs = new BFileIO().GetDirectories(strTempDirBuild, null);
				if (strDirs != null)
				{
					for (int i = 0; i < strDirs.Length; i++)
					{
						mfIO.CopyDirectory(strDirs[i], strPathDestination, null, true, BFileIO.enHandleExistingDestinationFiles.Overwirte);
						strListPathsBuild.Add(strPathDestination + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(strDirs[i]));
					}
				}

				string[] strBuildFiles = new BFileIO().GetFilesOfPath(strTempDirBuild, null);
				if (strBuildFiles != null)
				{
					for (int i = 0; i < strBuildFiles.Length; i++)
					{
						mfIO.CopyFile(strBuildFiles[i], strPathDestination, true, false);
						strListPathsBuild.Add(strPathDestination + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(strBuildFiles[i]));
					}
				}

				// The out array stays null when the archive held nothing.
				if (strListPathsBuild.Count > 0)
				{
					strPathLocalZipFiles = strListPathsBuild.ToArray();
				}
			}
			catch (Exception err)
			{
				new BLogFile().LogEvents(err);
				return true;
			}
			finally
			{
				// The temp folder is deleted on every exit, including the early return on a failed
				// exit code and after an exception.
				mfIO.DeleteFolder(strTempDirBuild, true, true, false);
			}
			
			return false;
		}




		#region "Free Install Builder Stuff --> SFX"

		/// <summary>
		/// Only for system Tests at this time
		/// </summary>
		/// <param name="strDirectory2Zip"> full Path and the final directory will be also zipped!!!!</param>
		/// <param name="strDirectoryZipFileDestination"></param>
		/// <returns></returns>
		public bool Build7ZipSelfExtractOfDirectory(string strDirectory2Zip, string strDirectoryZipFileDestination)
		{
			BLogFile BLOGF = new BLogFile();
			// Both directories must already exist; otherwise the failure is logged and true is
			// returned.
			if (string.IsNullOrEmpty(strDirectory2Zip) || string.IsNullOrEmpty(strDirectoryZipFileDestination)
				||(System.IO.Directory.Exists(strDirectory2Zip) == false) || (System.IO.Directory.Exists(strDirectoryZipFileDestination) == false))
			{
				BLOGF.LogEvents("BSevenZip.Build7ZipSelfExtractOfDirectory Parameter missing or Null");
				return true;
			}
			else
			{
				// The exe takes the name of the directory's last path segment and is built in the
				// system temp folder first.
				string strFileName = System.IO.Path.GetFileNameWithoutExtension(strDirectory2Zip) + ".exe";
				string strTempPath = System.IO.Path.GetTempPath() + strFileName;
				BFileIO fileIO = new BFileIO();
				fileIO.DeleteFile(strTempPath, false, false);
				// -sfx makes 7-Zip write a self-extracting executable instead of a plain archive.
				string strParameters = " a -sfx " + "\"" + strTempPath + "\"" + " \"" + strDirectory2Zip + "\"";
				BLOGF.LogEvents("Starting 7zip : " + strPath7ZipExe + strParameters);
				if (bExeStarter.ExeStart(strPath7ZipExe, strParameters, true, false, true) != 0)
					return true;
				// Any exe of the same name at the destination is deleted before the temp file is
				// moved there.
				fileIO.DeleteFile(strDirectoryZipFileDestination + System.IO.Path.DirectorySeparatorChar + strFileName, false, false);
				fileIO.MoveFile(strTempPath, strDirectoryZipFileDestination, true);
				return false;
			}
		}






	
		/// <summary>
		/// Only for system Tests at this time
		/// </summary>
		/// <param name="strPathDirectory2Zip"></param>
		/// <param name="strPath7ZipConfigFile"></param>
		/// <param name="strPathExeFileFull"></param>
		/// <returns></returns>
		public bool Build7ZipInstallerExe(string strPathDirectory2Zip, string strPath7ZipConfigFile, out string strPathExeFileFull)
		{
			string strSystemTempDirectory = System.IO.Path.GetTempPath();
			BFileIO fileIO = new BFileIO();
			string strPathToSevenZipArchive = strSystemTempDirectory + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(strPathDirectory2Zip) + ".7z";

			// Leftover archive and exe files from an earlier run are deleted so they cannot be
			// reused.
			if (File.Exists(strPathToSevenZipArchive))
			{
				fileIO.DeleteFile(strPathToSevenZipArchive, false, false);
			}
			strPathExeFileFull = strPathToSevenZipArchive.Replace(".7z", ".exe");
			if (File.Exists(strPathExeFileFull))
			{
				fileIO.DeleteFile(strPathExeFileFull, false, false);
			}
			
			// Hard compress a directory with 7 containing all subdirectory and empty files
			int iExitCode = bExeStarter.ExeStart(strPath7ZipExe, " a -slt -mx9 -mmt -aoa -r \"" + strPathToSevenZipArchive + "\" \"" + strPathDirectory2Zip + "\"", true, true, true);
			if (iExitCode != 0)
			{ return true; }

			// The installer exe is made by having cmd's copy /b join the 7zS.sfx module, the
			// config file and the archive byte for byte, in the order that sfx module expects.
			string strCmdPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + Path.DirectorySeparatorChar + "cmd.exe";
			// /C makes cmd run the copy command and then exit.
			string argParsers = "/C";

			// Creates the Exe
			iExitCode = bExeStarter.ExeStart(strCmdPath, argParsers + " copy /b \"" + strPath7Zip + Path.DirectorySeparatorChar + "7zS.sfx\" + \"" + strPath7ZipConfigFile + "\" + \"" + strPathToSevenZipArchive + "\" \"" + strPathExeFileFull + "\"", true, true, true);

			// The temporary .7z is deleted whether or not the copy worked; only the copy's exit
			// code decides the result.
			fileIO.DeleteFile(strPathToSevenZipArchive, false, false);
			return (iExitCode != 0);
		}


		#endregion


	}
}
