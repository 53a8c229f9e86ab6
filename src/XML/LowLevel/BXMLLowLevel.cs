/*
 * Reads and writes XML files addressed by tag paths whose parts are joined with the directory
 * separator, for example "Option\i32UserNo". Each method opens the file through
 * FileStreamCreateWithRetryIfInUse and loads it whole into an XmlDocument. XmlResolver is set to
 * null, so no external resources are fetched. The stream is closed before the method returns.
 * WriteValue creates a missing file, builds any missing elements along the path, and then
 * truncates the file and saves the whole document. Readers return null when the file is missing or
 * cannot be opened or loaded, and they report a missing file through EventMessage as well as the
 * log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Binder.Exceptions;
using Binder.LogFile;
using Binder.FileIO;
using Binder.FileIO.LowLevel;
using Binder.CommonStaticConstant;

namespace Binder.XML.LowLevel
{
	public static class BXMLLowLevel
	{
        public static readonly string strPathXMLRoot = Path.Combine(BCommonStaticConstant.strPathInstRoot, @"CANIDH_XML");
		public delegate void MessageEventDelegate(string strMessage);
		public static event MessageEventDelegate EventMessage;
		/// <summary>
		/// The event is raised only when a handler is subscribed, so calls with no listeners do
		/// nothing.
		/// </summary>
		private static void ThrowEventMessage(string strMessage) { if (EventMessage != null) { EventMessage(strMessage); } }

		private const string strCRLF = "\r\n";
		public const string strXMLFileHeader = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + strCRLF + strCRLF;
		public const string strRootTag = "Root";
		private const string strFileMissing = "File missing: ";

		/// <summary>
		/// Nests one element per path part around the value. "A\B" with "x" gives
		/// "&lt;A&gt;&lt;B&gt;x&lt;/B&gt;&lt;/A&gt;", and a null value gives empty content.
		/// </summary>
		private static string Convert2Tag(string strXMLPath, string strValue)
		{
			StringBuilder oSB = new StringBuilder();
			string[] strTagList = strXMLPath.Split(Path.DirectorySeparatorChar);
			for (int i32Int = 0; i32Int < strTagList.Length; i32Int++)
			{
				oSB.Append("<" + strTagList[i32Int] + ">");
			}
			if (strValue == null) { strValue = string.Empty; }
			oSB.Append(strValue);
			for (int i32Int = strTagList.Length - 1; i32Int > -1; i32Int--)
			{
				oSB.Append("</" + strTagList[i32Int] + ">");
			}
			return oSB.ToString();
		}
		/// <summary>
		/// Deletes any existing file, creates an empty one, and saves a document that holds only an
		/// empty root element. The return value is true when a step failed and false on success.
		/// </summary>
		public static bool CreateNewXMLFile(string strPath, string strRootTag, bool blUseSaveCreate)
		{
			bool blToReturn = false;
			BFileIO BFileIO = new BFileIO();
			BFileIO.DeleteFile(strPath, true, false);
			XmlDocument oXmlDocument = new XmlDocument();
			// The document is built in memory before any file work. With "Root" as the tag it
			// holds "<Root></Root>" after the header.
			oXmlDocument.InnerXml = strXMLFileHeader + strCRLF + Convert2Tag(strRootTag, null);
			if (blUseSaveCreate)
			{
				// A true result from FileCreateIncludingPath ends the call with true before
				// anything is saved.
				if (BFileIO.FileCreateIncludingPath(strPath))
				{
					new BLogFile().LogEvents("BXML.CreateNewXMLFile(): Faild file creating file: " + strPath);
					return true;
				}
			}
			else
			{
				FileStream oFSOut = null;
				try
				{
					string strDirectory = Path.GetDirectoryName(strPath);
					if (!Directory.Exists(strDirectory)) { Directory.CreateDirectory(strDirectory); }
					oFSOut = File.Create(strPath);
				}
				catch (Exception exception) { new BLogFile().LogEvents(exception); blToReturn = true; }
				if (oFSOut != null) { oFSOut.Close(); }
			}
			// The call stops here when creating the file failed, so Save is never attempted on a
			// file that may not exist.
			if (blToReturn) { return blToReturn; }
			try { oXmlDocument.Save(strPath); }
			catch (Exception exception) { new BLogFile().LogEvents(exception); blToReturn = true; }
			return blToReturn;
		}
		private static XmlNode ReadDocument(string strFilePath)
		{
			if (string.IsNullOrEmpty(strFilePath)) { return null; }
			FileStream oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			if (oFSIn == null) { new BLogFile().LogEvents("BXML.ReadDocument(): Could not open File: " + strFilePath); return null; }
			XmlDocument oXmlDocument = null;
			try
			{
				oXmlDocument = new XmlDocument();
				oXmlDocument.XmlResolver = null;
				oXmlDocument.Load(oFSIn);
			}
			catch (Exception exception) { new BLogFile().LogEvents(exception); oXmlDocument = null; }
			finally { if (oFSIn != null) { oFSIn.Close(); } }
			if (oXmlDocument == null) { return null; }
			XmlNode oXmlNode = oXmlDocument.DocumentElement;
			if (oXmlNode == null) { return null; }
			if (!oXmlNode.HasChildNodes) { return null; }
			return oXmlNode;
		}
		public static void WriteValue(string strPathXMLFile, string strTagPath, string strValue)
		{
			if (!File.Exists(strPathXMLFile))
			{
				BXMLLowLevel.CreateNewXMLFile(strPathXMLFile, BXMLLowLevel.strRootTag, true);
			}
			if (strTagPath == null) { new BLogFile().LogEvents(" BXML.LowLevel.cs WriteValue() strTagPath = null (FilePath = " + strPathXMLFile + " )"); return; }
			// FileShare.None keeps other readers and writers out while the document loads.
			FileStream oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strPathXMLFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			if (oFSIn == null) { new BLogFile().LogEvents("BXML.WriteValue(): Could not open File: " + strPathXMLFile); return; }
			XmlDocument oXmlDocument = null;
			try
			{
				oXmlDocument = new XmlDocument();
				oXmlDocument.XmlResolver = null;
				oXmlDocument.Load(oFSIn);
			}
			catch (Exception exception)
			{
				if (oFSIn != null) { oFSIn.Close(); }
				new BLogFile().LogEvents("XML Write to File: " + strPathXMLFile, exception);
				return;
			}
			// The stream is closed after loading and reopened with Truncate for saving, so the
			// file is not held open between the two steps.
			if (oFSIn != null) { oFSIn.Close(); }
			if (strValue == null) { strValue = string.Empty; }
			XmlNode oXmlNode = oXmlDocument.DocumentElement;
			// When a path part is missing, an empty element is appended to the current node and
			// the index is stepped back, so the next pass finds the new node and descends into it.
			// For example, with "Option\X" and no Option element: pass one adds Option, pass two
			// enters it, pass three adds X and pass four enters X.
			string[] strTagPathParts = strTagPath.Split(Path.DirectorySeparatorChar);
			for (int i32int = 0; i32int < strTagPathParts.Length; i32int++)
			{
				XmlNode oXmlNode1 = oXmlNode.SelectSingleNode(strTagPathParts[i32int]);
				if (oXmlNode1 == null)
				{
					if (oXmlNode == null)
					{
						new BLogFile().LogEvents("BXML.LowLevel.cs WriteValue(); XML Node Build Failed. FilePath=" + strPathXMLFile +
												 " TagPath=" + strTagPath + " Value=" + strValue);
						return;
					}
					oXmlNode.InnerXml += BXMLLowLevel.Convert2Tag(strTagPathParts[i32int], null);
					i32int--;
					continue;
				}
				oXmlNode = oXmlNode1;
			}
			// The value is plain text: the readers take it back as InnerText.
			if (oXmlNode.Name == strTagPathParts[strTagPathParts.Length - 1]) { oXmlNode.InnerText = strValue; }
			// Truncate empties the file before Save writes the full document.
			oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strPathXMLFile, FileMode.Truncate, FileAccess.ReadWrite, FileShare.None);
			if (oFSIn == null) { return; }
			try { oXmlDocument.Save(oFSIn); }
			catch (Exception exception) { new BLogFile().LogEvents(exception); }
			if (oFSIn != null) { oFSIn.Close(); }
		}

		#region Read
		private static string XMLPathTrimPathSep(string strXMLPath)
		{
			if (string.IsNullOrEmpty(strXMLPath)) { return strXMLPath; }
			strXMLPath = strXMLPath.Trim();
			if (strXMLPath.StartsWith(Path.DirectorySeparatorChar.ToString())) { strXMLPath = strXMLPath.Remove(0, 1); }
			if (strXMLPath.EndsWith(Path.DirectorySeparatorChar.ToString())) { strXMLPath = strXMLPath.Remove(strXMLPath.Length - 1, 1); }
			return strXMLPath;
		}
		/// <summary>
		/// Reads Children name list of XML Path.
		/// </summary>
		/// <param name="strXMLFilePath">File Path with name</param>
        public static string[] ReadNameListOfPath(string strXMLFilePath, string strXMLPath)
		{
			if (!File.Exists(strXMLFilePath)) { ThrowEventMessage(strFileMissing + strXMLFilePath); return null; }
			FileStream oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strXMLFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (oFSIn == null) { return null; }
			bool blError = false;
			XmlDocument oXmlDocument = new XmlDocument();
			oXmlDocument.XmlResolver = null;
			try { oXmlDocument.Load(oFSIn); }
			catch (Exception exception) { new BLogFile().LogEvents(exception); blError = true; }
			finally { if (oFSIn != null) { oFSIn.Close(); } }
			if (blError) { return null; }
			XmlNode oXmlNode = oXmlDocument.DocumentElement;
			string[] strParts = strXMLPath.Split(Path.DirectorySeparatorChar);
			for (int i32Int = 0; i32Int < strParts.Length; i32Int++)
			{
				if (oXmlNode == null) { break; }
				oXmlNode = oXmlNode[strParts[i32Int]];
			}
			// A missing file, a failed load or any absent path part yields null, never an empty
			// array.
			if (oXmlNode == null) { return null; }
			string[] strsToReturn = new string[oXmlNode.ChildNodes.Count];
			for (int i32Int = 0; i32Int < strsToReturn.Length; i32Int++)
			{
				strsToReturn[i32Int] = oXmlNode.ChildNodes.Item(i32Int).Name.Trim();
			}
			return strsToReturn;
		}
		/// <summary>
		/// Returns the names of the root element's children in document order, for example
		/// ["Option"] for the option file. The loop finds the document child that has the root's
		/// name and deep-copies it, so the names equal those of DocumentElement's children.
		/// </summary>
		public static string[] ReadTopXMLNamesOfFile(string strXMLFilePath)
		{
			if (!File.Exists(strXMLFilePath)) { ThrowEventMessage(strFileMissing + strXMLFilePath); return null; }
			FileStream oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strXMLFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (oFSIn == null) { return null; }
			bool blError = false;
			XmlDocument oXmlDocument = new XmlDocument();
			oXmlDocument.XmlResolver = null;
			try { oXmlDocument.Load(oFSIn); }
			catch (Exception exception) { new BLogFile().LogEvents(exception); blError = true; }
			finally { if (oFSIn != null) { oFSIn.Close(); } }
			if (blError) { return null; }
			XmlNode oXmlNodeDocumentElement = oXmlDocument.DocumentElement;
			if (oXmlDocument.HasChildNodes)
			{
				XmlNode XmlNodeRoot = null;
				for (int i32Int = 0; i32Int < oXmlDocument.ChildNodes.Count; i32Int++)
				{
					if (oXmlDocument.ChildNodes[i32Int].Name == oXmlNodeDocumentElement.Name)
					{
						XmlNodeRoot = oXmlDocument.ChildNodes[i32Int].CloneNode(true);
						oXmlDocument = null;
						break;
					}
				}
				if (XmlNodeRoot != null)
				{
					string[] strsToReturn = new string[XmlNodeRoot.ChildNodes.Count];
					for (int i32Int = 0; i32Int < strsToReturn.Length; i32Int++)
					{
						strsToReturn[i32Int] = XmlNodeRoot.ChildNodes[i32Int].Name;
					}
					return strsToReturn;
				}
			}
			return null;
		}

		/// <summary>
		/// The public overloads pass false, so a missing file is always reported through
		/// EventMessage.
		/// </summary>
		public static string ReadString(string strXMLFilePath, string strXMLPath)
		{
			return ReadString(strXMLFilePath, strXMLPath, false);
		}
		public static string[] ReadString(string strXMLFilePath, string[] strXMLPath)
		{
			return ReadString(strXMLFilePath, strXMLPath, false);
		}
		/// <summary>
		/// Wraps the single path in a one-element array and returns its first result.
		/// </summary>
		private static string ReadString(string strXMLFilePath, string strXMLPath, bool blFileMissingErrorShow)
		{
			string[] retVal = ReadString(strXMLFilePath, new string[] { strXMLPath }, blFileMissingErrorShow);
			if (retVal == null) { return null; }
			if (retVal.Length >= 1) { return retVal[0]; }
			return null;
		}
		private static string[] ReadString(string strXMLFilePath, string[] strXMLPath, bool blFileMissingErrorShow)
		{
			if (string.IsNullOrEmpty(strXMLFilePath) || strXMLPath == null) { return null; }
			if (!File.Exists(strXMLFilePath))
			{
				// The flag only suppresses the event; the log entry is written either way.
				if (!blFileMissingErrorShow) { ThrowEventMessage(strFileMissing + strXMLFilePath); }
				new BLogFile().LogEvents("BXML.LowLevel.cs: Read String : File Missing = " + strXMLFilePath);
				return null;
			}
			bool blError = false;
			// Results are parallel to the paths, and an entry stays null when its node is absent.
			string[] strRetVal = new string[strXMLPath.Length];
			FileStream oFSIn = null;
			try
			{
				oFSIn = new BFileIOLowLevel().FileStreamCreateWithRetryIfInUse(strXMLFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				if (oFSIn == null)
				{ new BLogFile().LogEvents("BXML.LowLevel.cs: Read String : Unable to open file stream.  File = " + strXMLFilePath); return strRetVal; }
				XmlDocument oXmlDocument = new XmlDocument();
				oXmlDocument.XmlResolver = null;
				oXmlDocument.Load(oFSIn);
				XmlNode oXmlNode = oXmlDocument.DocumentElement;
				for (int i32Int = 0; i32Int < strXMLPath.Length; i32Int++)
				{
					// The caller's array is changed in place: "Option\i32UserNo" becomes the XPath
					// "Option/i32UserNo", evaluated relative to the root element.
					strXMLPath[i32Int] = strXMLPath[i32Int].Replace(Path.DirectorySeparatorChar, '/');
					XmlNode oXmlNodeElement = oXmlNode.SelectSingleNode(strXMLPath[i32Int]);
					string strToReturn = null;
					if (oXmlNodeElement != null) 
					{
						strToReturn = oXmlNodeElement.InnerText;
						// A present but empty element gives "", not null, so callers can tell an
						// empty value from a missing one.
						if (!string.IsNullOrEmpty(strToReturn)) { strToReturn = strToReturn.Trim(); }
					}
					else
					{
						strToReturn = null;
					}
					strRetVal[i32Int] = strToReturn;
				}
			}
			catch (Exception exception) { new BLogFile().LogEvents(exception); blError = true; }
			if (oFSIn != null) {oFSIn.Close();}
			// Any exception while loading or selecting makes the whole result null, even for paths
			// that were already read.
			if (blError) { return null; }
			return strRetVal;
		}
		#endregion
	}
}
