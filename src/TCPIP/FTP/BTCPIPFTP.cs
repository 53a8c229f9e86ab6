/*
 * FTP client of the library (FtpWebRequest): downloads, uploads, deletes and lists the files of a
 * device. Remote paths are relative to the FTP root, with '/' between their parts. The server may
 * be given as a zero padded IPv4 address ("010.077.000.002"), as the device search lists it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Binder.FileIO;
using Binder.LogFile;

namespace Binder.TCPIP.FTP
{
    public class BTCPIPFTP
    {
        public struct stFTP
        {
            public string strServer;
            public string strUser;
            public string strPasswort;
            public bool blError;
            public bool blNewSelected;
        }

        public static stFTP GetFTPDefaultStruct
        {
            get { return new stFTP(); }
        }

        /// <summary>
        /// One line of a directory listing, in Unix form ("drwxr-xr-x 2 user group 4096 Dec 18 12:41 name") or in DOS form ("12-18-26 12:41PM &lt;DIR&gt; name").
        /// </summary>
        private static readonly Regex rxListLine = new Regex(
            @"^(?:(?<type>[-dl])\S*\s+\d+\s+\S+\s+\S+\s+\d+\s+\S+\s+\S+\s+\S+|\S+\s+\S+\s+(?<type><DIR>|\d+))\s+(?<name>.+)$");

        public string FileDownload2SystemTmp(stFTP st, string strRemotePath)
        {
            return FileDownload2SystemTmp(st, strRemotePath, false);
        }

        /// <summary>
        /// Downloads a file into a new temporary folder.
        /// </summary>
        /// <param name="blKeepFileName">true: the local file has the remote file's name</param>
        /// <returns>the local path, or null on error</returns>
        public string FileDownload2SystemTmp(stFTP st, string strRemotePath, bool blKeepFileName)
        {
            string strName = blKeepFileName ? Path.GetFileName(strRemotePath) : Path.GetRandomFileName();
            string strPathLocal = Path.Combine(BFileIO.GetTempPathRandom, strName);
            return FileDownload(st, strRemotePath, strPathLocal) ? null : strPathLocal;
        }

        /// <returns>true on error</returns>
        public bool FileUpload(stFTP st, string strPathLocal, string strRemotePath)
        {
            try
            {
                byte[] btFile = File.ReadAllBytes(strPathLocal);
                FtpWebRequest request = Request(st, strRemotePath, WebRequestMethods.Ftp.UploadFile);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(btFile, 0, btFile.Length);
                request.GetResponse().Close();
                return false;
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents("FTP upload " + strRemotePath, ex);
                return true;
            }
        }

        /// <returns>true on error</returns>
        public bool FileDelete(stFTP st, string strRemotePath)
        {
            try
            {
                Request(st, strRemotePath, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
                return false;
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents("FTP delete " + strRemotePath, ex);
                return true;
            }
        }

        /// <summary>
        /// The names of the files in the remote folder, or null on error.
        /// </summary>
        public string[] GetPathFiles(stFTP st, string strRemoteDir)
        {
            return GetPathEntries(st, strRemoteDir, false);
        }

        /// <summary>
        /// The names of the folders in the remote folder, or null on error.
        /// </summary>
        public string[] GetPathDirectorys(stFTP st, string strRemoteDir)
        {
            return GetPathEntries(st, strRemoteDir, true);
        }

        /// <summary>
        /// Copies the files of the remote folder into strPathLocal/&lt;name of the remote folder&gt;/.
        /// </summary>
        /// <returns>true on error</returns>
        public bool DirectoryCopy2PC(stFTP st, string strRemoteDir, string strPathLocal)
        {
            string strPathLocalDir = Path.Combine(strPathLocal, strRemoteDir.TrimEnd('/').Split('/').Last());
            Directory.CreateDirectory(strPathLocalDir);

            string[] strFiles = GetPathFiles(st, strRemoteDir);
            if (strFiles == null)
                return true;

            bool blError = false;
            foreach (string strFile in strFiles)
                blError |= FileDownload(st, strRemoteDir.TrimEnd('/') + "/" + strFile, Path.Combine(strPathLocalDir, strFile));
            return blError;
        }

        private bool FileDownload(stFTP st, string strRemotePath, string strPathLocal)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strPathLocal));
                using (WebResponse response = Request(st, strRemotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream fs = File.Create(strPathLocal))
                    stream.CopyTo(fs);
                return false;
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents("FTP download " + strRemotePath, ex);
                return true;
            }
        }

        private string[] GetPathEntries(stFTP st, string strRemoteDir, bool blDirectories)
        {
            try
            {
                List<string> lstNames = new List<string>();
                using (WebResponse response = Request(st, strRemoteDir.TrimEnd('/') + "/", WebRequestMethods.Ftp.ListDirectoryDetails).GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string strLine;
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        Match m = rxListLine.Match(strLine.Trim());
                        string strName = m.Groups["name"].Value;
                        bool blDirectory = m.Groups["type"].Value == "d" || m.Groups["type"].Value == "<DIR>";
                        if (m.Success && blDirectory == blDirectories && strName != "." && strName != "..")
                            lstNames.Add(strName);
                    }
                }
                return lstNames.ToArray();
            }
            catch (Exception ex)
            {
                new BLogFile().LogEvents("FTP list " + strRemoteDir, ex);
                return null;
            }
        }

        private FtpWebRequest Request(stFTP st, string strRemotePath, string strMethod)
        {
            string strHost = Binder.Converter.BConverter.IPStringRemoveZerros(st.strServer);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + strHost + "/" + strRemotePath.TrimStart('/')));
            request.Method = strMethod;
            request.Credentials = new NetworkCredential(st.strUser, st.strPasswort);
            request.KeepAlive = false;
            return request;
        }
    }
}
