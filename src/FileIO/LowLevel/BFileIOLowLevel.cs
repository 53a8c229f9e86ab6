using System;
using System.IO;
using Binder.MessageWindow;
using Binder.LogFile;
using System.Runtime.InteropServices;
using System.Text;


namespace Binder.FileIO.LowLevel
{
    using Exceptions = Binder.Exceptions.BExceptions;

    public class BFileIOLowLevel
    {
        public static int iFileRetries = 10;
        public static int iFileThreadSleepBetweenRetriesMS = 100;
        public static int iCodePageLatin1Windows = 1252;

        public delegate void MessageEventDelegate(string strMessage);
        public event MessageEventDelegate EventMessage;

        private void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null)
                EventMessage(strMessage);
        }

        public bool StreamSave(Stream Stream2Write, string strPathDestination)
        {
            bool blError = false;

            int iBuffSize = 2048; 									          
            int iBytesRead;			// Number of bytes read from Stream.    
            byte[] abBuffer;		// Buffer to hold the bytes.    
            abBuffer = new byte[iBuffSize];

            FileStream fs = null;
            try
            {
                if (this.CreateDirectoryOfFilePath(strPathDestination, false) == null)
                    return true;

                fs = new FileStream(strPathDestination, FileMode.Create, FileAccess.Write, FileShare.None);
                // get first read.
                iBytesRead = Stream2Write.Read(abBuffer, 0, iBuffSize);

                // Read all Stream 
                while (iBytesRead > 0)
                {// Write all Stream 
                    fs.Write(abBuffer, 0, iBytesRead);
                    // Read them.
                    iBytesRead = Stream2Write.Read(abBuffer, 0, iBuffSize);
                }
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
                blError = true;
            }

            try
            {
                fs.Close();
            }
            catch
            {
            }
            return blError;
        }
        public string GetFilePathOfFile(string strFilePath)
        {
            try
            {
                return Directory.GetParent(strFilePath).FullName;
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
                return null;
            }
        }

        public string CreateDirectoryOfFilePath(string strFilePath, bool blDeletedIfExists)
        {
            string strDirectory = this.GetFilePathOfFile(strFilePath);
            return this.CreateDirectory(strDirectory, blDeletedIfExists);
        }

        public string CreateDirectory(string strPath, bool blDeletedIfExists)
        {
            return this.CreateDirectory(strPath, blDeletedIfExists, true);
        }

        public string CreateDirectory(string strPath, bool blDeletedIfExists, bool blLog)
        {
            try
            {
                if (Directory.Exists(strPath))
                {
                    if (blDeletedIfExists)
                    {
                        Directory.Delete(strPath, true);
                        do
                        {
                            System.Threading.Thread.Sleep(100);    
                        }while(Directory.Exists(strPath));
                    }
                    else
                        return strPath;  // Directory was found
                }

                // Try to Create Directory
                Directory.CreateDirectory(strPath);
                for (int i = 0; i < 100; i++)
                {
                    if (Directory.Exists(strPath))
                        break;
                    System.Threading.Thread.Sleep(100);
                }

                if (!Directory.Exists(strPath))
                    return null;           
            }
            catch (Exception ex)
            {
                if (blLog)
                    new BLogFile().LogEvents(ex);
                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
                return null;
            }
            return strPath;  // Directory exists or has been created
        }
        public void FileAttributeRemoveWriteProtected(string strFilePath)
        {
            if ((File.GetAttributes(strFilePath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                return;
           
            try
            {
                File.SetAttributes(strFilePath, File.GetAttributes(strFilePath) & ~FileAttributes.ReadOnly);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
            }
        }

        public bool FileDelete(string strFilePath)
        {
            return FileDelete(strFilePath, true);
        }

        public bool FileDelete(string strFilePath, bool blDeleteWriteProtected)
        {
            if (string.IsNullOrEmpty(strFilePath))
                return true;

            if (!File.Exists(strFilePath))
                return false;

            try
            {
                if (blDeleteWriteProtected)
                    this.FileAttributeRemoveWriteProtected(strFilePath);
                File.Delete(strFilePath);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
                return true;
            }
            return false;
        }

        public StreamReader StreamReaderGet(FileStream fs, bool blASCII)
        {
            StreamReader sr = null;

            try
            {
                if (blASCII)
                    sr = new StreamReader(fs, System.Text.Encoding.GetEncoding(iCodePageLatin1Windows));
                else
                    sr = new StreamReader(fs);
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents(ex);
                
                if (sr != null)
                    sr.Close();

                ThrowEventMessage(Exceptions.Exeption2StringLine(ex));
                return null; 
            }
            return sr;
        }

        public FileStream FileStreamCreateWithRetryIfInUse(string strFilePathComplete, 
            FileMode fmFileMode, FileAccess faFileAccess, FileShare fsFileShare)
        {
            FileStream fStream = null;
            Exception exInUse = null;
            if (strFilePathComplete == null)
                return null;

            bool blFoundIfInUse = false;

            // to OverComeFileInUse, try accessing the File multiple times before throwing an Exception
            for (int i = 0; i < BFileIOLowLevel.iFileRetries; i++)
            {
                try
                {
                    fStream = new FileStream(strFilePathComplete, fmFileMode, faFileAccess, fsFileShare);
                    
                    if (blFoundIfInUse)
                        new BLogFile().LogEvents("File locked solved: " + strFilePathComplete);
                    blFoundIfInUse = false;
                }
                catch (ArgumentNullException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("Path is null", ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (NotSupportedException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("path refers to a non-file device, such as \"con:\", \"com1:\", \"lpt1:\", etc. in a non-NTFS environment.", ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (FileNotFoundException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("File not found:" + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (DirectoryNotFoundException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("The specified path is invalid, such as being on an" +
                        " unmapped drive." + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (PathTooLongException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("The specified path, file name, or both exceed the" +
                        " system-defined maximum length. For example, on Windows-based platforms, paths must be less than 248 characters, and" +
                        " file names must be less than 260 characters." + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("mode contains an invalid value" + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (ArgumentException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("path is an empty string (\"\"), contains only white space, or contains one or more invalid characters" +
                        " or path refers to a non-file device, such as \"con:\", \"com1:\", \"lpt1:\", etc. in an NTFS environment.", ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (System.Security.SecurityException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("The caller does not have the required permission." + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (UnauthorizedAccessException ex)
                {
                    string strException = Exceptions.Exeption2StringLine("The access requested is not permitted by the operating system for the specified path, such as when " +
                        "access is Write or ReadWrite and the file or directory is set for read-only access. " + strFilePathComplete, ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;

                }
                catch (IOException ex)
                {
                    if (this.FileIsLocked(ex))
                    {
                        blFoundIfInUse = true;
                        new BLogFile().LogEvents("File is locked :" + strFilePathComplete + "\r\nAccess Retry " + (i + 1) + " of " + BFileIOLowLevel.iFileRetries.ToString() + " failed.\r\nThread sleep for " + BFileIOLowLevel.iFileThreadSleepBetweenRetriesMS.ToString() + " mSec", ex);
                        exInUse = ex;
                        System.Threading.Thread.Sleep(BFileIOLowLevel.iFileThreadSleepBetweenRetriesMS);

                        try
                        {
                            if (fStream != null)
                                fStream.Close();
                        }
                        finally
                        {
                            fStream = default(FileStream);
                        }

                        continue;

                    }

                    string strException = Exceptions.Exeption2StringLine("An I/O error occurred", ex);
                    new BLogFile().LogEvents(strException);
                    if (fStream != null)
                        fStream.Close();
                    ThrowEventMessage(strException);
                    return null;
                }
                catch (Exception ex)
                {
                    new BLogFile().LogEvents("Unkown File IO Exception", ex);
                    exInUse = ex;
                    break;
                }

                exInUse = null;
                break;
            }
            if (exInUse != null)
            {
                string strException = Exceptions.Exeption2StringLine("File Access Faild. FileName =" + strFilePathComplete, exInUse);
                new BLogFile().LogEvents(strException);
                ThrowEventMessage(strException);
                if (fStream != null)
                {
                    fStream.Close();
                    fStream = null;
                }
            }

            return fStream;
        }

        public bool FileIsLocked(IOException exception)
        {
            int errorCode = Marshal.GetHRForException(exception) & ((1 << 16) - 1);
            return errorCode == 32 || errorCode == 33;
        }
    }
}
