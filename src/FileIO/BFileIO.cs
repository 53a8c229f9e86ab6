/*
 * Wraps System.IO file and directory calls so that callers get status values instead of
 * exceptions: most failures are logged through BLogFile, reported to any subscriber of
 * EventMessage, and turned into null, a default value or a bool. Two bool conventions coexist: the
 * CheckIf... methods return true when the item exists, while the copy, move and delete methods
 * return true when an error occurred. Directory copying packs its options into a stCopyDirctory,
 * runs CopyDirectoryThread on a separate thread that the caller joins, and walks the tree through
 * CopyFolder and CopyFolderFileIO, which reuse CopyFile. The result comes back through the
 * blErrorCopyDirectory field. Directory creation, write-protection removal, retry settings and
 * text file work are handed to BFileIOLowLevel and BFileIOTextFile.
 */
using Binder.Converter;
using Binder.LogFile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using Binder.Exceptions;

namespace Binder.FileIO
{
	public class BFileIO
	{
		public delegate void MessageEventDelegate(string strMessage);
		public event MessageEventDelegate EventMessage;
		/// <summary>
		/// Raises EventMessage only when a handler is attached, so the text is dropped when nobody
		/// listens. Handlers run on the calling thread, which during directory copies is the worker
		/// thread started by CopyDirectoryStart.
		/// </summary>
		private void ThrowEventMessage(string strMessage)
		{
			if (this.EventMessage != null)
			{
				EventMessage(strMessage);
			}
		}

		public static readonly string strPathSeperator = Path.DirectorySeparatorChar.ToString();
		public const string strCRLF = "\r\n";
		public const char chTAB = '\t';
		public static string strEndOffFile = "End Of File";
		static string strErrorMessagePathisNULLorEmpty = "Path is NULL or empty";
		static string strErrorMessagePathNotFound = "Path not found = ";

		public BFileIO()
		{ }

		/// <summary>
		/// The new name is joined to the source's own folder, so the file never leaves its
		/// directory. A same-name call returns at once without touching the disk. An existing
		/// target is deleted first, so a rename overwrites it. If that deletion reports an error
		/// (DeleteFile returns true), the method returns null. Exceptions from File.Move, such as a
		/// missing source, are logged and give null.
		/// </summary>
		public string FileRename(string strPathFileAll, string strNameNewIncludingExtension)
		{
			try
			{
				string strTargetPathAll = BFileIO.PathCombine(BFileIO.GetPathOfFile(strPathFileAll), strNameNewIncludingExtension);
				this.ThrowEventMessage("Renaming file " + strPathFileAll + " to " + strTargetPathAll);
				if (strTargetPathAll == strPathFileAll)
					return strTargetPathAll;
				if (File.Exists(strTargetPathAll))
				{
					if (this.DeleteFile(strTargetPathAll, true) == true)
						return null;
				}
				File.Move(strPathFileAll, strTargetPathAll);
				return strTargetPathAll;
			}
			catch (Exception ex)
			{
				BLogFile fLog = new BLogFile();
				fLog.LogEvents(ex);
				return null;
			}
		}

		/// <summary>
		/// Prefixes every non-empty part with a separator and then drops the first character.
		/// Example on Windows: {"C:", "", "data", "x.txt"} builds "\C:\data\x.txt" and returns
		/// "C:\data\x.txt". Null input gives null. An empty array, or one holding only empty
		/// strings, gives an empty string. Unlike Path.Combine, a rooted later part does not
		/// discard the earlier ones.
		/// </summary>
		public static string PathCombine(string[] strPathParts)
		{
			if (strPathParts == null)
			{
				return null;
			}
			if (strPathParts.Length == 0)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < strPathParts.Length; ++i)
			{
				if (!string.IsNullOrEmpty(strPathParts[i]))
				{
					sb = sb.Append(BFileIO.strPathSeperator + strPathParts[i]);
				}
			}
			if (sb.Length > 0)
			{
				sb = sb.Remove(0, 1);
			}
			return sb.ToString();
		}

        /// <summary>
        /// Path.Combine throws for null arguments and, depending on the framework, for invalid
        /// characters; those cases come back as null, so callers must check the result.
        /// </summary>
        public static string PathCombine(string strPath, string strPath2Add)
        {
            try
            {
                return Path.Combine(strPath, strPath2Add);
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Each read returns a new name directly inside the system temp folder, made of the current
		/// tick count plus one random letter from 'a' to 'z'. Nothing is created on disk. Two reads
		/// in the same tick can give the same name when the letter repeats.
		/// </summary>
		public static string GetTempPathRandom
		{
			get
			{
				Random rnd = new Random();
				Char ch = (Char)rnd.Next(97, 123);
				return BFileIO.GetTempPathOfSystem + DateTime.Now.Ticks.ToString() + ch.ToString();
			}
		}

		/// <summary>
		/// CodeBase is a URI, so the directory part taken from it still starts with the "file:"
		/// scheme. The two Replace calls strip that prefix, trying the form with a trailing
		/// separator first so the separator goes too.
		/// </summary>
		public static string GetExePath
		{
			get
			{
				string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				if (strPath == null)
				{
					return null;
				}
				return strPath.Replace("file:\\", "").Replace("file:", "");
			}
		}

		/// <summary>
		/// Any exception, for example from a malformed path, is always raised as a message and
		/// logged only when blLogError is set. The method then returns the default DateTime, which
		/// callers can test for.
		/// </summary>
		public DateTime GetFileLastModified(string strFilePath, bool blLogError)
		{
			DateTime dtSave = new DateTime();
			try
			{
				dtSave = File.GetLastWriteTime(strFilePath);
			}
			catch (Exception ex)
			{
				if (blLogError == true)
				{
					new BLogFile().LogEvents(ex);
				}
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
			}
			return dtSave;
		}

		/// <summary>
		/// Returns the first usable directory among strPath and strPathDefault, creating them when
		/// asked. Returns null if neither exists afterwards.
		/// </summary>
		public string CheckIfDirectoryExists(string strPath, string strPathDefault, bool blCreatDirIfMissing)
		{
			string strError;
			string strPathExisting;
			CheckIfDirectoryExists(strPath, strPathDefault, blCreatDirIfMissing, out strPathExisting, out strError, false);
			return strPathExisting;
		}

		public string CheckIfDirectoryExists(string strPath, string strPathDefault)
		{
			string strError;
			string strPathExisting;
			CheckIfDirectoryExists(strPath, strPathDefault, false, out strPathExisting, out strError, false);
			return strPathExisting;
		}

		/// <summary>
		/// Returns true only for an existing strPath. Otherwise strError holds the last text from
		/// DirectoryExists, or stays null when strPath was null or empty.
		/// </summary>
		public bool CheckIfDirectoryExists(string strPath, out string strError, bool blLogError)
		{
			string strPathExisting;
			return CheckIfDirectoryExists(strPath, null, false, out strPathExisting, out strError, blLogError);
		}

		public bool CheckIfDirectoryExists(string strPath)
		{
			string strError;
			string strPathExisting;
			return CheckIfDirectoryExists(strPath, null, false, out strPathExisting, out strError, false);
		}

		public bool CheckIfDirectoryExists(string strPath, bool blCreatDirIfMissing)
		{
			string strError;
			string strPathExisting;
			return CheckIfDirectoryExists(strPath, null, blCreatDirIfMissing, out strPathExisting, out strError, false);
		}

		/// <summary>
		/// Shared worker for every overload. The primary path is tried first, then the default. For
		/// each one the code checks, creates the folder when blCreatDirIfMissing is set, and checks
		/// again, because the result of the creation call is not used. Example: if strPath is
		/// missing and cannot be created but strPathDefault exists, the result is true with
		/// strPathExisting = strPathDefault. A null or empty candidate is reported instead of
		/// tested. On total failure strPathExisting is reset to null, so a path is never returned
		/// unless it was found.
		/// </summary>
		private bool CheckIfDirectoryExists(string strPath, string strPathDefault, bool blCreatDirIfMissing, out string strPathExisting, out string strError, bool blLogError)
		{
			strError = null;
			strPathExisting = null;
			if (!string.IsNullOrEmpty(strPath))
			{
				strPathExisting = strPath;
				if (DirectoryExists(strPathExisting, out strError, blLogError) == true)
				{
					return true;
				}
				if (blCreatDirIfMissing == true)
				{
					new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPathExisting, false, true);
				}
				if (DirectoryExists(strPathExisting, out strError, blLogError) == true)
				{
					return true;
				}
			}
			else
			{
				if (blLogError == true)
				{
					BLogFile fLog = new BLogFile();
					fLog.LogEvents(strErrorMessagePathisNULLorEmpty);
				}
				this.ThrowEventMessage(strErrorMessagePathisNULLorEmpty);
			}
			if (!string.IsNullOrEmpty(strPathDefault))
			{
				strPathExisting = strPathDefault;
				if (DirectoryExists(strPathExisting, out strError, blLogError) == true)
				{
					return true;
				}
				if (blCreatDirIfMissing == true)
				{
					new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPathExisting, false, true);
				}
				if (DirectoryExists(strPathExisting, out strError, blLogError) == true)
				{
					return true;
				}
			}
			else
			{
				string str = "Default " + strErrorMessagePathisNULLorEmpty;
				if (blLogError == true)
				{
					new BLogFile().LogEvents(str);
				}
				this.ThrowEventMessage(str);
			}
			strPathExisting = null;
			return false;
		}

		/// <summary>
		/// A missing directory and an exception both become a message in strError, which is raised
		/// and, if requested, logged. So every negative check produces a message, even when the
		/// caller then falls back to a default.
		/// </summary>
		private bool DirectoryExists(string strDir, out string strError, bool blLogError)
		{
			strError = null;
			try
			{
				if (Directory.Exists(strDir) == true)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				strError = "Check If Directory Exists: " + strDir + "  " + BExceptions.Exeption2StringLine(ex);
				if (blLogError == true)
				{
					new BLogFile().LogEvents(strError);
				}
				this.ThrowEventMessage(strError);
				return false;
			}
			strError = BFileIO.strErrorMessagePathNotFound + strDir;
			if (blLogError == true)
			{
				BLogFile fLog = new BLogFile();
				fLog.LogEvents(strError);
			}
			this.ThrowEventMessage(strError);
			return false;
		}

		public bool CheckIfFileExists(string strPathFile)
		{
			return CheckIfFileExistsLowLevel(strPathFile, false);
		}

		/// <summary>
		/// Substitutes strPathDefault whenever strPathFile is null, empty or not an existing file.
		/// The default itself is not checked, so the result may still name a missing file.
		/// </summary>
		public string CheckIfFileExists(string strPathFile, string strPathDefault, bool blLogError)
		{
			if (string.IsNullOrEmpty(strPathFile))
			{
				return strPathDefault;
			}
			if (CheckIfFileExistsLowLevel(strPathFile, blLogError) != true)
			{
				return strPathDefault;
			}
			else
			{
				return strPathFile;
			}
		}

		public bool CheckIfFileExists(string strPathFile, bool blLogError)
		{
			return CheckIfFileExistsLowLevel(strPathFile, blLogError);
		}

		/// <summary>
		/// Only the null-or-empty case is logged as a missing file. A well-formed path that does
		/// not exist returns false without logging. Exceptions from File.Exists also give false and
		/// are logged only when blLogError is set.
		/// </summary>
		private bool CheckIfFileExistsLowLevel(string strPathFile, bool blLogError)
		{
			if (string.IsNullOrEmpty(strPathFile))
			{
				if (blLogError == true)
				{
					BLogFile fLog = new BLogFile();
					fLog.LogEventsFileMissing(strPathFile);
				}
				return false;
			}
			try
			{
				if (File.Exists(strPathFile) == true)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				if (blLogError == true)
				{
					new BLogFile().LogEvents(ex);
				}
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return false;
			}
			return false;
		}

        /// <summary>
        /// Moves the directory under a time-stamped name in a temporary folder, then asks BBCMDBox
        /// to remove the moved copy, which frees the original path as soon as the move completes.
        /// Nothing happens for an empty or non-existent source.
        /// </summary>
        public static void MoveDirectoryAndRemoveInBackground(string strDirectory2BeDeleted, string strTmpDir_UserTmpDirIfNull)
        {
			if (string.IsNullOrEmpty(strDirectory2BeDeleted))
                return;
			if (!Directory.Exists(strDirectory2BeDeleted))
				return;
			// With no folder given, the system temp path is used. A missing folder is created. If
			// creation returns null or empty, the code falls back to the system temp path again.
			if (string.IsNullOrEmpty(strTmpDir_UserTmpDirIfNull))
			{
				strTmpDir_UserTmpDirIfNull = Path.GetTempPath(); 
			}
			if(!Directory.Exists(strTmpDir_UserTmpDirIfNull))
			{
				strTmpDir_UserTmpDirIfNull = new BFileIO().CreateDirectory(strTmpDir_UserTmpDirIfNull, false);
			}
			if (string.IsNullOrEmpty(strTmpDir_UserTmpDirIfNull))
			{ 
				strTmpDir_UserTmpDirIfNull = Path.GetTempPath(); 
			}
			// The name has 17 digits: four for the year, two each for month, day, hour, minute and
			// second, and three for milliseconds. Two calls within the same millisecond target the
			// same folder.
			DateTime dt = System.DateTime.Now;
			string strName = 
				dt.Year.ToString("D4")+
				dt.Month.ToString("D2")+
				dt.Day.ToString("D2")+
				dt.Hour.ToString("D2")+
				dt.Minute.ToString("D2")+
				dt.Second.ToString("D2")+
				dt.Millisecond.ToString("D3");
			string strDirTmp = strTmpDir_UserTmpDirIfNull + Path.DirectorySeparatorChar + strName;

			// The move must finish before DirectoryRemove runs, because removal targets the moved
			// location, not the original path.
			new Binder.CMDBox.BBCMDBox().Move(strDirectory2BeDeleted, strDirTmp, true);
			new Binder.CMDBox.BBCMDBox().DirectoryRemove(strDirTmp, true, false);
		}

		/// <summary>
		/// Same joining as PathCombine(string[]), but the separator goes only between parts, and an
		/// input with no non-empty parts gives null. Example on Windows: {"a", null, "b"} gives
		/// "a\b", and {"", null} gives null.
		/// </summary>
		public static string StringArray2Path(string[] strArray)
		{
			if(strArray == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < strArray.Length; ++i)
			{
				if (!string.IsNullOrEmpty(strArray[i]))
				{
					if (sb.Length > 0)
					{
						sb = sb.Append(Path.DirectorySeparatorChar);
					}
					sb = sb.Append(strArray[i]);
				}
			}
			if (sb.Length > 0)
			{
				return sb.ToString();
			}
			return null;
		}

		public static string GetTempPathOfSystem
		{
			get
			{
				return Path.GetTempPath();
			}
		}

		/// <summary>
		/// Returns strDefaultFilename for empty input and also when the path has no file-name part,
		/// such as "C:\data\". For "C:\data\report.txt" the result is "report" with
		/// blWithOutExtension set, or "report.txt" without it.
		/// </summary>
		public static string GetFileName(string strFilePath, string strDefaultFilename, bool blWithOutExtension)
		{
			if (string.IsNullOrEmpty(strFilePath))
			{
				return strDefaultFilename;
			}
			string strValue = null;
			if (blWithOutExtension == true)
			{
				strValue = Path.GetFileNameWithoutExtension(strFilePath);
			}
			else
			{
				strValue = Path.GetFileName(strFilePath);
			}
			if (string.IsNullOrEmpty(strValue))
			{
				return strDefaultFilename;
			}
			return strValue;
		}

		/// <summary>
		/// Cuts the path at the last occurrence of the separator plus the file name. Example:
		/// "C:\data\x.txt" searches for "\x.txt" and returns "C:\data". For "C:\data\" the file
		/// name is empty, so only the trailing separator is removed, giving "C:\data". A bare
		/// "x.txt" has no match and is returned unchanged.
		/// </summary>
		public static string GetPathOfFile(string strPathFile)
		{
			if (string.IsNullOrEmpty(strPathFile))
			{
				return null;
			}
			else
			{
				int i32Index = strPathFile.LastIndexOf(BFileIO.strPathSeperator + Path.GetFileName(strPathFile));
				return (i32Index < 0) ? strPathFile : strPathFile.Remove(i32Index);
			}
		}

		/// <summary>
		/// Example: "C:\data\logs" has parent "C:\data", so "C:\data\" is replaced away, leaving
		/// "logs". A root such as "C:\", a bare name, or a path ending in a separator gives null,
		/// because the parent is missing or nothing is left.
		/// </summary>
		public static string GetPathDeepestPart(string strPath)
		{
			if (string.IsNullOrEmpty(strPath))
			{
				return null;
			}
			string strPathUpper = Path.GetDirectoryName(strPath);
			if (string.IsNullOrEmpty(strPathUpper))
			{
				return null;
			}
			strPath = strPath.Replace(strPathUpper + BFileIO.strPathSeperator, string.Empty);
			if (string.IsNullOrEmpty(strPath))
			{
				return null;
			}
			return strPath;
		}

		/// <summary>
		/// Path.GetExtension keeps the dot, as in ".txt"; with blIncludePoint false it is removed,
		/// giving "txt". A name without an extension gives an empty string, while null or empty
		/// input gives null.
		/// </summary>
		public static string GetFileExtension(string strFilePathOrName, bool blIncludePoint)
		{
			if (string.IsNullOrEmpty(strFilePathOrName))
			{
				return null;
			}
			string strExtension = Path.GetExtension(strFilePathOrName);
			if (blIncludePoint == false)
			{
				strExtension = strExtension.Replace(".", string.Empty);
			}
			return strExtension;
		}

		public string[] GetDirectories(string strFilePath)
		{
			return GetDirectories(strFilePath, null);
		}

		/// <summary>
		/// Returns only immediate subdirectories, as full paths. Null means an empty or missing
		/// folder. Exceptions from Directory.GetDirectories, such as access denied, reach the
		/// caller.
		/// </summary>
		public string[] GetDirectories(string strFilePath, string strSearchPattern)
		{
			if (string.IsNullOrEmpty(strFilePath))
			{
				return null;
			}
			if (Directory.Exists(strFilePath) == false)
			{
				return null;
			}
			if (string.IsNullOrEmpty(strSearchPattern))
			{
				strSearchPattern = "*";
			}
			return Directory.GetDirectories(strFilePath, strSearchPattern);
		}

		public string[] GetFilesOfPath(string strFilePath, string strSeachPattern)
		{
			return GetFilesOfPath(strFilePath, strSeachPattern, false, false);
		}

		/// <summary>
		/// Lists files directly inside strFilePath only. A missing pattern becomes "*.*".
		/// GetFileNameWithoutExtension also drops the folder, so blRemoveExtensions alone returns
		/// bare names too: "C:\d\a.txt" becomes "a" either way. Exceptions, including a missing
		/// directory, are logged and give null.
		/// </summary>
		public string[] GetFilesOfPath(string strFilePath, string strSeachPattern, bool blRemovePath, bool blRemoveExtensions)
		{
			if (string.IsNullOrEmpty(strFilePath))
			{
				BLogFile fLog = new BLogFile();
				fLog.LogEvents("Error in BFileIO.GetFilesOfPath: Missing Path");
				return null;
			}
			if (string.IsNullOrEmpty(strSeachPattern))
			{
				strSeachPattern = "*.*";
			}
			try
			{
				string[] strFilePathFilterList = Directory.GetFiles(strFilePath, strSeachPattern, SearchOption.TopDirectoryOnly);
				if (blRemovePath == true)
				{
					for (int i = 0; i < strFilePathFilterList.Length; ++i)
					{
						strFilePathFilterList[i] = Path.GetFileName(strFilePathFilterList[i]);
					}
				}
				if (blRemoveExtensions == true)
				{
					for (int i = 0; i < strFilePathFilterList.Length; ++i)
					{
						strFilePathFilterList[i] = Path.GetFileNameWithoutExtension(strFilePathFilterList[i]);
					}
				}
				return strFilePathFilterList;
			}
			catch (Exception ex)
			{
				BLogFile fLog = new BLogFile();
				fLog.LogEvents(ex);
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return null;
			}
		}

		public bool CopyFile(string strSourceFile, string strDestPath, bool blLog)
		{
			return CopyFile(strSourceFile, strDestPath, null, blLog, false);
		}

		public bool CopyFile(string strSourceFile, string strDestPath, bool blLog, bool blOverWrite)
		{
			return CopyFile(strSourceFile, strDestPath, null, blLog, blOverWrite);
		}

		/// <summary>
		/// Returns true on failure and false on success. A missing destination folder is created.
		/// The file keeps its source name unless a name with extension is given. An empty argument,
		/// a missing source file, or a folder that cannot be created all end in the generic error
		/// message. With blOverWrite false, an existing target makes File.Copy throw, which also
		/// gives true.
		/// </summary>
		public bool CopyFile(string strSourceFile, string strDestPath, string strDestFileNameWithExtension_NullForSourceFileName, bool blLog, bool blOverWrite)
		{
			string strInfo = "Copy file " + strSourceFile + " to ";
			if (string.IsNullOrEmpty(strDestFileNameWithExtension_NullForSourceFileName))
			{
				strInfo += strDestPath;
			}
			else
			{
				strInfo += BFileIO.PathCombine(strDestPath, strDestFileNameWithExtension_NullForSourceFileName);
			}
			this.ThrowEventMessage(strInfo);
			// The non-short-circuit | evaluates both checks. Either empty argument takes this
			// empty branch and falls through to the shared error return.
			if (string.IsNullOrEmpty(strSourceFile) | string.IsNullOrEmpty(strDestPath) == true)
			{
			}
			else
			{
				if (File.Exists(strSourceFile))
				{
					// Creation is tried only for a missing folder; a null result from
					// BFileIOLowLevel.CreateDirectory counts as failure.
					if (Directory.Exists(strDestPath) == true || new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strDestPath, false) != null)
					{
						try
						{
							string strSaveFileName = null;
							if (string.IsNullOrEmpty(strDestFileNameWithExtension_NullForSourceFileName) == true)
							{
								strSaveFileName = BFileIO.PathCombine(strDestPath, Path.GetFileName(strSourceFile));
							}
							else
							{
								strSaveFileName = BFileIO.PathCombine(strDestPath, strDestFileNameWithExtension_NullForSourceFileName);
							}
							File.Copy(strSourceFile, strSaveFileName, blOverWrite);
						}
						catch (Exception ex)
						{
							if (blLog == true)
							{
								new BLogFile().LogEvents(ex);
							}
							this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
							return true;
						}
						return false;
					}
				}
			}
			this.ThrowEventMessage("Copy File Error: Source or Destination Error");
			return true;
		}

		/// <summary>
		/// Same return convention and checks as CopyFile, but the file always keeps its name. An
		/// existing file of that name at the destination makes File.Move throw, which gives true.
		/// </summary>
		public bool MoveFile(string strSourceFile, string strDestPath, bool blLog)
		{
			this.ThrowEventMessage("Moving file " + strSourceFile + " to " + strDestPath);
			if (string.IsNullOrEmpty(strSourceFile) | string.IsNullOrEmpty(strDestPath) == true)
			{
			}
			else
			{
				if (File.Exists(strSourceFile))
				{
					if (Directory.Exists(strDestPath) == true || new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strDestPath, false) != null)
					{
						try
						{
							File.Move(strSourceFile, strDestPath + Path.DirectorySeparatorChar + Path.GetFileName(strSourceFile));
						}
						catch (Exception ex)
						{
							if (blLog == true)
							{
								new BLogFile().LogEvents(ex);
							}
							this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
							return true;
						}
						return false;
					}
				}
			}
			this.ThrowEventMessage("Move File Error: Source or Destination Error");
			return true;
		}

		public string ReadFileText(string strPathFile, bool blASCII)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().ReadFileText(strPathFile, blASCII, false);
		}

		public string ReadFileText(string strPathFile, bool blASCII, bool blTrim)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().ReadFileText(strPathFile, blASCII, blTrim);
		}

		public string GetFileVersion(string strFilePath)
		{
			uint uiVersion = 0;
			return GetFileVersion(strFilePath, out uiVersion);
		}

		public string GetFileVersion(string strFilePath, out uint uiVersion)
		{
			uiVersion = 0;
			if (!File.Exists(strFilePath))
			{
				return null;
			}
			FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(strFilePath);
			string strVersion = myFileVersionInfo.FileMajorPart.ToString() + "." + myFileVersionInfo.FileMinorPart.ToString() + "." + myFileVersionInfo.FileBuildPart.ToString();
			uiVersion = BConverter.ConvertVersionString2Uint(strVersion);
			return strVersion;
		}

		/// <summary>
		/// Returns false when the folder is missing or nothing matches. Otherwise it returns the OR
		/// of every DeleteFile result, so one failure makes it true while the remaining files are
		/// still tried. An exception while listing, for example for a null pattern, gives true.
		/// </summary>
		public bool DeleteFilesByName(string strPath, string strSearchPattern, bool blErrorLog, bool blShowErrorMessageWindow)
		{
			bool blError = false;
			try
			{
				if (!Directory.Exists(strPath))
				{
					return false;
				}
				string[] strFileList = Directory.GetFiles(strPath, strSearchPattern, SearchOption.TopDirectoryOnly);
				if (strFileList == null)
				{
					return false;
				}
				if (strFileList.Length == 0)
				{
					return false;
				}
				for (int i = 0; i < strFileList.Length; ++i)
				{
					blError |= this.DeleteFile(strFileList[i], blErrorLog, blShowErrorMessageWindow);
				}
			}
			catch (Exception ex)
			{
				if (blErrorLog == true)
				{
					new BLogFile().LogEvents(ex);
				}
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return true;
			}
			return blError;
		}

		/// <summary>
		/// Returns true only when Directory.Move throws, for example when the destination already
		/// exists.
		/// </summary>
		public bool MoveDirectory(string strPathSource, string strPathDest, bool blErrorLog)
		{
			bool blError = false;
			try
			{
				Directory.Move(strPathSource, strPathDest);
			}
			catch (Exception ex)
			{
				if (blErrorLog == true)
				{
					new BLogFile().LogEvents(ex);
				}
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return true;
			}
			return blError;
		}

		/// <summary>
		/// Per-file errors are ignored and null or empty entries are skipped. With the flag set,
		/// the file's folder is deleted recursively once no files remain at any depth, so empty
		/// subfolders inside it go too.
		/// </summary>
		public void DeleteFileList(string[] strList, bool blDeleteDirectoryIfEmptyAfterDeletingFile)
		{
			if (strList == null)
			{
				return;
			}
			if (strList.Length == 0)
			{
				return;
			}
			for (int i = 0; i < strList.Length ; ++i )
			{
				if (string.IsNullOrEmpty(strList[i]))
				{
					continue;
				}
				DeleteFile(strList[i], false, false);
				if (blDeleteDirectoryIfEmptyAfterDeletingFile == true)
				{
					string strPathOfFile = GetPathOfFile(strList[i]);
					if (string.IsNullOrEmpty(strPathOfFile))
					{
						continue;
					}
					if (!Directory.Exists(strPathOfFile))
					{
						continue;
					}
					if (Directory.GetFiles(strPathOfFile, "*", SearchOption.AllDirectories).Length == 0)
					{
						DeleteFolder(strPathOfFile, true, true, false);
					}
				}
			}
		}

		public bool DeleteFile(string strPathFile, bool blErrorLog)
		{
			return this.DeleteFile(strPathFile, blErrorLog, false);
		}

		/// <summary>
		/// Returns true on failure. A missing file counts as success, both at the start and when it
		/// vanishes between retries. Write protection is removed before each attempt, because
		/// File.Delete refuses read-only files. Up to iFileRetries attempts are made, with a sleep
		/// after every failure, including the last. Each failure is logged when asked, but only the
		/// last one is raised as a message.
		/// </summary>
		public bool DeleteFile(string strPathFile, bool blErrorLog, bool blShowErrorMessageWindow)
		{
			if (string.IsNullOrEmpty(strPathFile))
			{
				this.ThrowEventMessage("Delete File: Invalid Filename");
				return true;
			}
			bool blError = false;
			for (int i = 0; i < Binder.FileIO.LowLevel.BFileIOLowLevel.iFileRetries; ++i)
			{
				try
				{
					if (!File.Exists(strPathFile))
					{
						return false;
					}
					this.FileAttributeRemoveWriteProtected(strPathFile);
					File.Delete(strPathFile);
					// Reset so that an earlier failed attempt cannot turn a later success into an
					// error result.
					blError = false;
				}
				catch (Exception ex)
				{
					if (blErrorLog == true)
					{
						new BLogFile().LogEvents(ex);
					}
					if (i >= Binder.FileIO.LowLevel.BFileIOLowLevel.iFileRetries - 1)
					{
						this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
					}
					blError = true;
					Thread.Sleep(Binder.FileIO.LowLevel.BFileIOLowLevel.iFileThreadSleepBetweenRetriesMS);
					continue;
				}
				break;
			}
			return blError;
		}

		/// <summary>
		/// Mirrors DeleteFile for folders: false when the folder is deleted or already absent.
		/// Without blRecursive, a non-empty folder throws on every attempt and ends as an error.
		/// </summary>
		public bool DeleteFolder(string strPath, bool blRecursive, bool blErrorLog, bool blShowErrorMessageWindow)
		{
			if (string.IsNullOrEmpty(strPath))
			{
				this.ThrowEventMessage("Invalid Directory");
				return true;
			}
			bool blError = false;
			for (int i = 0; i < Binder.FileIO.LowLevel.BFileIOLowLevel.iFileRetries; ++i)
			{
				try
				{
					if (!Directory.Exists(strPath))
					{
						return false;
					}
					this.ThrowEventMessage("Deleting Directory " + strPath);
					Directory.Delete(strPath, blRecursive);
					blError = false;
				}
				catch (Exception ex)
				{
					if (blErrorLog == true)
					{
						new BLogFile().LogEvents(ex);
					}
					if (i >= Binder.FileIO.LowLevel.BFileIOLowLevel.iFileRetries - 1)
					{
						this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
					}
					blError = true;
					Thread.Sleep(Binder.FileIO.LowLevel.BFileIOLowLevel.iFileThreadSleepBetweenRetriesMS);
					continue;
				}
				break;
			}
			return blError;
		}

		public string[] TextFile2StringArray(string strFilePath)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().TextFile2StringArray(strFilePath, false);
		}

		public string[] TextFile2StringArray(string strFilePath, bool blAnsi)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().TextFile2StringArray(strFilePath, blAnsi);
		}

		public bool TextFileAddLine(string strFilePath, string strLine)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().TextFileAddLine(strFilePath, strLine);
		}
		
		/// <summary>
		/// Copies the tree, skipping destination files whose write time is the same or later and
		/// files whose extension is listed. Extensions must be given without the dot. The copy
		/// result is not returned.
		/// </summary>
		public void UpdateFolderFiles(string strPathSource, string strPathDestination, string[] strExcludeFilesWithExtension)
		{
			if (string.IsNullOrEmpty(strPathSource) || string.IsNullOrEmpty(strPathDestination))
			{ 
				new BLogFile().LogEvents("BFileIO().UpdateFolderFiles: source or destination path is null or empty");
				return;
			}
			if (!Directory.Exists(strPathSource))
			{ 
				new BLogFile().LogEvents("BFileIO().UpdateFolderFiles: source path not found: " + strPathSource);
				return;
			}
			CopyDirectoryStart(strPathSource, null, strPathDestination, true, (short)enHandleExistingDestinationFiles.OverwriteIfSourceIsNewer, strExcludeFilesWithExtension);
		}

		/// <summary>
		/// Returns true on failure. The resolved destination is created first; a null or empty
		/// result from that step stops the copy. The pattern filters files in every folder visited,
		/// but not the folders themselves.
		/// </summary>
		public bool CopyDirectory(string strPathSource, string strSearchPattern_NullForAll, string strPathDestinationRoot, string strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root, 
			bool blIncludeSubFolders, enHandleExistingDestinationFiles enHandleExisting)
		{  

			string strPathDestinationFull = GetDestinationFullPath(strPathSource, strPathDestinationRoot, strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root);
			if (string.IsNullOrEmpty(new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPathDestinationFull, false)))
			{
				return true;
			}
			return CopyDirectoryStart(strPathSource, strSearchPattern_NullForAll, strPathDestinationFull, blIncludeSubFolders, (short)enHandleExisting, null);
		}

		public bool CopyDirectory(string strPathSource, string strPathDestinationRoot, string strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root,
			bool blIncludeSubFolders, enHandleExistingDestinationFiles enHandleExisting)
		{
			string strPathDestinationFull = GetDestinationFullPath(strPathSource, strPathDestinationRoot, strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root);
			if (string.IsNullOrEmpty(new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPathDestinationFull, false)))
			{
				return true;
			}
			return CopyDirectoryStart(strPathSource, null, strPathDestinationFull, blIncludeSubFolders, (short)enHandleExisting, null);
		}

		/// <summary>
		/// Example with source "C:\data\logs" and root "D:\bak": null gives "D:\bak\logs", an empty
		/// string gives "D:\bak", and "arch" gives "D:\bak\arch".
		/// </summary>
		private string GetDestinationFullPath(string strPathSource, string strPathDestinationRoot, string strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root)
		{
			string strPathDestinationFull = null;
			if (strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root == null)
			{
				strPathDestinationFull = strPathDestinationRoot +
												Path.DirectorySeparatorChar +
												Path.GetFileName(strPathSource);
			}
			else if (strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root == string.Empty)
			{
				strPathDestinationFull = strPathDestinationRoot;
			}
			else
			{
				strPathDestinationFull = strPathDestinationRoot +
												Path.DirectorySeparatorChar +
												strDestSubFolder_NullIfTheSameOrEmptyIfCopy2Root;
			}
			return strPathDestinationFull;
		}

		/// <summary>
		/// Runs the copy on a new thread and blocks in Join, so the call is synchronous for its
		/// caller. The result is read from blErrorCopyDirectory after Join returns, and that field
		/// is shared by every copy run through this instance. Empty folders are always recreated.
		/// </summary>
		private bool CopyDirectoryStart(string sourceFolder, string strSearchPattern_NullForAll, string destFolder, bool blIncludeSubFolders, short shHandleExistingFiles, string[] strExcludeExtension)
		{
			stCopyDirctory s = new stCopyDirctory();
			s.sourceFolder = sourceFolder;
			s.strSearchPattern_NullForAll = strSearchPattern_NullForAll;
			s.destFolder = destFolder;
			s.blIncludeSubFolders = blIncludeSubFolders;
			s.shHandleExistingFiles = shHandleExistingFiles;
			s.strExcludeExtension_NullForNone = strExcludeExtension;
			s.blCopyEmptyFolders = true;
			Thread t = new Thread(new ParameterizedThreadStart(CopyDirectoryThread));
			t.Start(s);
			t.Join();
			return blErrorCopyDirectory;
		}

		bool blErrorCopyDirectory;
		/// <summary>
		/// Resets the result, rejects an empty or missing source, creates the destination, then
		/// walks the tree. All exceptions are caught here, because one escaping a worker thread
		/// would end the process instead of reaching the caller.
		/// </summary>
		private void CopyDirectoryThread(object ob)
		{
			blErrorCopyDirectory = false;
			stCopyDirctory stCopyDirectory = (stCopyDirctory)ob;
			if (string.IsNullOrEmpty(stCopyDirectory.sourceFolder))
			{
				string strError = "BFileIO.CopyDirectory() Error: Source Folder is Null or Empty";
				new BLogFile().LogEvents(strError);
				this.ThrowEventMessage(strError);
				blErrorCopyDirectory = true;
				return;
			}
			if (!Directory.Exists(stCopyDirectory.sourceFolder))
			{
				string strError = "BFileIO.CopyDirectory() Error: Source Folder not found: " + stCopyDirectory.sourceFolder;
				new BLogFile().LogEvents(strError);
				this.ThrowEventMessage(strError);
				blErrorCopyDirectory = true;
				return;
			}
			if (!Directory.Exists(stCopyDirectory.destFolder))
			{
				try
				{
					Directory.CreateDirectory(stCopyDirectory.destFolder);
				}
				catch (Exception ex)
				{
					new BLogFile().LogEvents(ex);
					blErrorCopyDirectory = true;
					this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
					return;
				}
			}
			try
			{
				blErrorCopyDirectory = CopyFolder(stCopyDirectory);
			}
			catch (Exception ex)
			{
				new BLogFile().LogEvents(ex);
				blErrorCopyDirectory = true;
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
			}
		}

		struct stCopyDirctory { public string sourceFolder, strSearchPattern_NullForAll, destFolder; public bool blIncludeSubFolders; public short shHandleExistingFiles; 
			public string[] strExcludeExtension_NullForNone; public bool blCopyEmptyFolders; }
		/// <summary>
		/// Works depth first: every subfolder is copied before this folder's files, and the first
		/// error stops the whole walk with true. A folder with no matching files is only created at
		/// the destination, so a pattern that matches nothing still reproduces the folder tree.
		/// </summary>
		private bool CopyFolder(stCopyDirctory st)
		{
			if (!Directory.Exists(st.sourceFolder))
			{
				string strError = "BFileIO.CopyFolder Error: Source Folder Not Exisits " + st.sourceFolder;
				new BLogFile().LogEvents(strError);
				this.ThrowEventMessage(strError);
				return true;
			}
			string[] files = null;
			string[] subdirectoryEntries = null;
			if (st.blIncludeSubFolders)
			{
				subdirectoryEntries = Directory.GetDirectories(st.sourceFolder);
			}
			if (subdirectoryEntries != null && subdirectoryEntries .Length > 0)
			{
				for (int index = 0; index < subdirectoryEntries.Length; index += 1)
				{
					stCopyDirctory stLocal = new stCopyDirctory();
					stLocal.sourceFolder = subdirectoryEntries[index];
					stLocal.strSearchPattern_NullForAll = st.strSearchPattern_NullForAll;
					stLocal.destFolder = Path.Combine(st.destFolder, Path.GetFileName(subdirectoryEntries[index]));
					stLocal.blIncludeSubFolders = st.blIncludeSubFolders;
					stLocal.shHandleExistingFiles = st.shHandleExistingFiles;
					stLocal.strExcludeExtension_NullForNone = st.strExcludeExtension_NullForNone;
					stLocal.blCopyEmptyFolders = true;
					if (this.CopyFolder(stLocal) == true)
					{
						return true;
					}
				}
			}

			files = null;
			if (st.strSearchPattern_NullForAll != null)
			{
				files = Directory.GetFiles(st.sourceFolder, st.strSearchPattern_NullForAll);
			}
			else
			{
				files = Directory.GetFiles(st.sourceFolder);
			}
			if(files == null)
			{
				files = new string[0];
			}
			if (files.Length == 0 && st.blCopyEmptyFolders == true)
			{
				if (!Directory.Exists(st.destFolder))
				{
					try
					{
						Directory.CreateDirectory(st.destFolder);
					}
					catch (Exception ex)
					{
						new BLogFile().LogEvents(ex);
						this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
						return true;
					}

				}
				return false;
			}
			// Pauses 5 ms after every file, excluded ones included, so 200 files add about one
			// second.
			for (int index = 0; index < files.Length; index += 1)
			{
				bool bExclude = false;
				if (st.strExcludeExtension_NullForNone != null)
				{
					bExclude = ExcludeThisFileByExtension(files[index], st.strExcludeExtension_NullForNone);
				}
				if (bExclude == false)
				{
					if (this.CopyFolderFileIO(files[index], st.destFolder, st.shHandleExistingFiles) == true)
					{
						return true;
					}
				}
				Thread.Sleep(5);
			}
			return false;
		}

		/// <summary>
		/// The comparison ignores case and removes the dot from the file's extension only. List
		/// entries are lower-cased and trimmed but keep any dot, so "TXT" excludes "a.txt" while
		/// ".txt" excludes nothing.
		/// </summary>
		private bool ExcludeThisFileByExtension(string strSourceFile, string[] strExcludeExtension_NullForNone)
		{
			bool bExclude = false;
			for (int i = 0; i < strExcludeExtension_NullForNone.Length; ++i)
			{
				if (Path.GetExtension(strSourceFile.ToLower()).Replace(".", string.Empty).Trim() == strExcludeExtension_NullForNone[i].ToLower().Trim())
				{
					bExclude = true;
					this.ThrowEventMessage("File excluded by extension filter (*." + strExcludeExtension_NullForNone[i] + ") : " + strSourceFile);
					break;
				}
			}
			return bExclude;
		}

		/// <summary>
		/// Returns true only on failure; skipping an existing file counts as success.
		/// </summary>
		private bool CopyFolderFileIO(string strSourcePathAll, string strDestFolder, short shHandleExistingFiles)
		{
			if (!Directory.Exists(strDestFolder))
			{
				try
				{
					Directory.CreateDirectory(strDestFolder);
				}
				catch (Exception ex)
				{
					new BLogFile().LogEvents(ex);
					this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
					return true;
				}
			}
			string strDestFile = System.IO.Path.Combine(strDestFolder, Path.GetFileName(strSourcePathAll));
			// Overwirte copies anyway and Unchange keeps the existing file.
			// OverwriteIfSourceIsNewer copies only when the source's write time is strictly later,
			// so equal times keep the file. Any other value skips the file without a message.
			if (File.Exists(strDestFile))
			{
				switch (shHandleExistingFiles)
				{ 
					case (short)enHandleExistingDestinationFiles.Overwirte:
					{ 
						break;
					}
					case (short)enHandleExistingDestinationFiles.Unchange:
					{
						this.ThrowEventMessage("Existing file unchanged : " + strDestFile);
						return false;
					}
					case (short)enHandleExistingDestinationFiles.OverwriteIfSourceIsNewer:
					{ 
						DateTime fileCrSource = System.IO.File.GetLastWriteTime(strSourcePathAll);
						DateTime fileCrDest = System.IO.File.GetLastWriteTime(strDestFile);
						if (fileCrSource.Ticks <= fileCrDest.Ticks)
						{
							this.ThrowEventMessage("Existing file is newer or the same than the file to copy. Existing file : " + strDestFile + " unchanged");
							return false;
						}
						break;
					}
					default:
						return false;
				}
			}
			try
			{
				// CopyFile is called with logging and overwrite on; its true means failure. Write
				// protection is then cleared on the copied file.
				if (CopyFile(strSourcePathAll, strDestFolder, null, true, true) == true)
				{
					return true;
				}
				FileAttributeRemoveWriteProtected(strDestFile);
			}
			catch (Exception ex)
			{
				new BLogFile().LogEvents(ex);
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Cast to short where it is passed and compared, so the order fixes the values: Unchange
		/// 0, Overwirte 1, OverwriteIfSourceIsNewer 2.
		/// </summary>
		public enum enHandleExistingDestinationFiles : short {Unchange, Overwirte, OverwriteIfSourceIsNewer};

		public void FileAttributeRemoveWriteProtected(string strFilePath)
		{
			new Binder.FileIO.LowLevel.BFileIOLowLevel().FileAttributeRemoveWriteProtected(strFilePath);
		}

		public string CreateDirectory(string strPath, bool blDeletedIfExists)
		{
			return new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPath, blDeletedIfExists, true);
		}

		public string CreateDirectory(string strPath, bool blDeletedIfExists, bool blLog)
		{
			return new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(strPath, blDeletedIfExists, blLog);
		}

		/// <summary>
		/// Creates an empty file, together with its folder, when it is missing, and leaves an
		/// existing file untouched. A null path is always logged. Returns the path, or null when
		/// the folder or the file cannot be created.
		/// </summary>
		public string BuildFileIfNotExits(string strFilePathAll, bool blErrorLog, bool blErrorMessageShown)
		{
			if (strFilePathAll == null)
			{
				string strError = "Filepath = null in BFileIO().BuildFileIfNotExits(string strFilePathAll)";
				new BLogFile().LogEvents(strError);
				this.ThrowEventMessage(strError);
				return null;
			}
			if (string.IsNullOrEmpty(new Binder.FileIO.LowLevel.BFileIOLowLevel().CreateDirectory(Path.GetDirectoryName(strFilePathAll), false)))
			{
				return null;
			}
			try
			{
				if (!File.Exists(strFilePathAll))
				{
					// CreateNew throws if the file appears after the Exists check; the catch then
					// returns null instead of overwriting the file.
					FileStream fs = new FileStream(strFilePathAll, FileMode.CreateNew, FileAccess.Write, FileShare.None);
					if (fs != null)
					{
						fs.Close();
					}
				}
			}
			catch (Exception ex)
			{
				if (blErrorLog == true)
				{
					new BLogFile().LogEvents(ex);
				}
				this.ThrowEventMessage(BExceptions.Exeption2StringLine(ex));
				return null;
			}
			return strFilePathAll;
		}

		public bool FileCreateIncludingPath(string strPathFull)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().FileCreateIncludingPath(strPathFull, true, true);
		}

		public bool FileCreateIncludingPath(string strPathFull, bool blLog)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().FileCreateIncludingPath(strPathFull, true,  blLog);
		}

		public bool WriteTextFile(string strFilePath, string strFileText, bool blAppend, bool blANSI)
		{
			return new Binder.FileIO.TextFile.BFileIOTextFile().WriteTextFile(strFilePath, strFileText, blAppend, blANSI);
		}
	}
}
