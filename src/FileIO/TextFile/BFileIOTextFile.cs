using System;
using System.IO;
using System.Text;
using Binder.LogFile;
using Exceptions = Binder.Exceptions.BExceptions;
using Binder.FileIO.LowLevel;
namespace Binder.FileIO.TextFile
{
    public class BFileIOTextFile
    {
        #region members
        BFileIOLowLevel bfLow;
        public delegate void MessageEventDelegate(string strMessage);
        public event MessageEventDelegate EventMessage;

        private void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null)
                EventMessage(strMessage);
        }
        #endregion

        public BFileIOTextFile()
        {
            bfLow = new BFileIOLowLevel();
            bfLow.EventMessage += new BFileIOLowLevel.MessageEventDelegate(ThrowEventMessage);
        }
        public string[] TextFile2StringArray(string strFilePath)
        {
            return TextFile2StringArray(strFilePath, false);
        }
        
        public string[] TextFile2StringArray(string strFilePath, bool blAnsi)
        {
            if (strFilePath == null)
                return null;
            if (strFilePath == string.Empty)
                return null;

            lock (this)
            {
                string strText = ReadFileText(strFilePath, blAnsi);
                if (strText == null)
                    return null;
                string[] strA = strText.Split('\r');
                for (int i = 0; i < strA.Length; i++)
                {
                    strA[i] = strA[i].Trim();
                }
                return strA;
            }
        }

        public bool TextFileAddLine(string strFilePath, string strLine)
        {
            bool blReturn = false;
            if (string.IsNullOrEmpty(strFilePath) || string.IsNullOrEmpty(strLine))
                return true;

            lock (this)
            {
                if (FileCreateIncludingPath(strFilePath, false, true))
                    return true;
                if (System.IO.File.Exists(strFilePath))
                    bfLow.FileAttributeRemoveWriteProtected(strFilePath);
                FileStream fs = null;
                StreamWriter sw = null;
                try
                {
                    fs = bfLow.FileStreamCreateWithRetryIfInUse(strFilePath, FileMode.Append, FileAccess.Write, FileShare.None);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(strLine);
                    sw.Flush();
                }
                catch (Exception ex)
                {
                    new BLogFile().LogEvents(ex);
                    blReturn = true;
                }
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
            return blReturn;
        }
        
        public string ReadFileText(string strPathFile, bool blASCII)
        {
            return ReadFileText(strPathFile, blASCII, false);
        }
        
        public string ReadFileText(string strPathFile, bool blASCII, bool blTrim)
        {
            FileStream fs = null;
            StreamReader sr = null;
            string strFileText = null;
            if (strPathFile.StartsWith("\""))
                strPathFile = strPathFile.Replace("\"", string.Empty);
       
            try
            {
                fs = new FileStream(strPathFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                sr = bfLow.StreamReaderGet(fs, blASCII);
                strFileText = sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                strFileText = null;
            }
            if (sr != null)
                sr.Close();
            if (fs != null)
                fs.Close();

            if ((strFileText != null) && blTrim)
                strFileText = strFileText.Trim();
            return strFileText;
        }
        
        public bool FileCreateIncludingPath(string strPathFull)
        {
            return FileCreateIncludingPath(strPathFull, true, true);
        }
        
        public bool FileCreateIncludingPath(string strPathFull, bool blLog)
        {
            return FileCreateIncludingPath(strPathFull, true, blLog);
        }
        
        public bool FileCreateIncludingPath(string strPathFull, bool blDeletedOldFile, bool blLog)
        {
            if (strPathFull == null)
                return true;

            if (File.Exists(strPathFull))
            {
                if (blDeletedOldFile)
                    if (new BFileIO().DeleteFile(strPathFull, true, false) == true)
                        return true;
                return false;
            }
            else
            {
                string strPath = Directory.GetParent(strPathFull).ToString();
                bool blError = false;

                if (bfLow.CreateDirectory(strPath, false, blLog) != null)
                {
                    FileStream fs = null;
                    try
                    {
                        fs = new FileStream(strPathFull, FileMode.Create, FileAccess.Write, FileShare.None);
                    }
                    catch (Exception ex)
                    {
                        if (blLog)
                            new BLogFile().LogEvents(ex);
                        blError = true;
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Close();
                    }
                }
                return blError;
            }
        }

        public bool WriteTextFile(string strFilePath, string strFileText, bool blAppend, bool blANSI)
        {
            if (string.IsNullOrEmpty(strFilePath)) 
                return true;

            if (strFilePath.StartsWith("\""))
                strFilePath = strFilePath.Replace("\"", string.Empty);

            lock (this)
            {
                if (bfLow.CreateDirectory(Path.GetDirectoryName(strFilePath), false) == null)
                    return true;

                FileMode fm = FileMode.Create;
                if (blAppend)
                    fm = FileMode.Append;
               
                if (File.Exists(strFilePath))
                    bfLow.FileAttributeRemoveWriteProtected(strFilePath);
               
                bool blReturn = false;

                FileStream fs = null;
                
                fs = bfLow.FileStreamCreateWithRetryIfInUse(strFilePath, fm, System.IO.FileAccess.Write, FileShare.None);

                if (fs != null)
                {
                    StreamWriter sw = null;
                    try
                    {
                        if (blANSI)
                            sw = new StreamWriter(fs, Encoding.GetEncoding(BFileIOLowLevel.iCodePageLatin1Windows));
                        else
                            sw = new StreamWriter(fs);

                        sw.Write(strFileText);
                        sw.Flush();
                    }
                    catch (Exception ex)
                    {
                        blReturn = true;
                        new BLogFile().LogEvents("File Path:" + strFilePath, ex);
                    }
                    finally
                    {
                        if (sw != null)
                            sw.Close();
                        if (fs != null)
                            fs.Close();
                    }
                }
            
                return blReturn;
            }
        }
    }
}
