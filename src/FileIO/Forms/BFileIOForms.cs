using Binder.CommonStaticFunction;
using System;
using System.IO;
using System.Windows.Forms;
namespace Binder.FileIO.Forms
{
    using Exceptions = Binder.Exceptions.BExceptions;

    class BFileIOForms
    {
        private string CheckInitDirectroy(string strInitialDirectory)
        {
            if (string.IsNullOrEmpty(strInitialDirectory))
                return BCommonStaticFunction.GetExePath;
            if (!Directory.Exists(strInitialDirectory))
                return BCommonStaticFunction.GetExePath;

            return string.Copy(strInitialDirectory);
        }
        
        public string FileOpenWindow(string strWindowTitle, string strInitialDirectory, string strDefaultExt,
            string strFileFilterName, string strFileFilter)
        {
            string strInitDir = CheckInitDirectroy(strInitialDirectory);
            return FileOpenWindow(strWindowTitle, ref strInitDir, strDefaultExt, strFileFilterName, strFileFilter);           
        }

        public string SelectFolderDialog(string strWindowTitle, string strInitialDirectory)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = strWindowTitle;
            fbd.SelectedPath = strInitialDirectory;
            fbd.ShowDialog();

            if (!Directory.Exists(fbd.SelectedPath))
                return null;

            return fbd.SelectedPath;
        }

        private string FileOpenWindow(string strWindowTitle, ref string strInitialDirectory, string strDefaultExt,
            string strFileFilterName, string strFileFilter)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            if (!string.IsNullOrEmpty(strDefaultExt))
            {
                ofd.DefaultExt = strDefaultExt.Replace(".", string.Empty);
                ofd.AddExtension = true;
            }

            if (strFileFilterName == null)
                strFileFilterName = string.Empty;

            if (strFileFilter == null)
                strFileFilter = string.Empty;

            if ((strFileFilter != string.Empty) || (strFileFilterName != string.Empty))
                ofd.Filter = strFileFilterName + " (" + strFileFilter + ") | " + strFileFilter;

            ofd.InitialDirectory = CheckInitDirectroy(strInitialDirectory);
           
            if (strWindowTitle != null)
                ofd.Title = strWindowTitle;

            if (ofd.ShowDialog() != DialogResult.OK)
                return null;

            if (!File.Exists(ofd.FileName))
                return null;

            return ofd.FileName;
        }

        public string FileSaveWindow(string strWindowTitle, string strInitialDirectory, string strDefaultFileName, 
            string strDefaultExt, string strFileFilterText, string strFileFilter)
        {
            CheckInitDirectroy(strInitialDirectory);
            return FileSaveWindow(strWindowTitle, ref strInitialDirectory,  strDefaultFileName, 
                strDefaultExt, strFileFilterText, strFileFilter);
        }

        public string FileSaveWindow(string strWindowTitle, ref string strInitialDirectory, string strDefaultFileName, 
            string strDefaultExt, string strFileFilterText, string strFileFilter)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            if (!string.IsNullOrEmpty(strDefaultExt))
            {
                sfd.DefaultExt = strDefaultExt;
                sfd.AddExtension = true;
            }

            if (!string.IsNullOrEmpty(strDefaultFileName))
                sfd.FileName = strDefaultFileName;

            if (strFileFilterText == null)
                strFileFilterText = string.Empty;

            if (strFileFilter == null)
                strFileFilter = string.Empty;

            if ((strFileFilter != string.Empty) || (strFileFilterText != string.Empty))
                sfd.Filter = strFileFilterText + " (" + strFileFilter + ") | " + strFileFilter;

            sfd.InitialDirectory = CheckInitDirectroy(strInitialDirectory);
           
            if (strWindowTitle != null)
                sfd.Title = strWindowTitle;

            if (sfd.ShowDialog() != DialogResult.OK)
                return null;

            return sfd.FileName;
        }

        public string DialogFolderSelect(System.Windows.Forms.Form fThis, 
            string strFolderPrevious, string strDescription, out string strError)
        {
            strError = null;
            var browser = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(strFolderPrevious))
                if (Directory.Exists(strFolderPrevious))
                    browser.SelectedPath = strFolderPrevious;

            if (string.IsNullOrEmpty(browser.SelectedPath))
                browser.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            if (!string.IsNullOrEmpty(strDescription))
                browser.Description = strDescription;

            DialogResult dr;
            try
            {
                if (fThis == null)
                    dr = browser.ShowDialog();
                else
                    dr = browser.ShowDialog(fThis);
            }
            catch(Exception ex)
            {
                strError = Exceptions.Exeption2StringLine(ex);
                return strFolderPrevious;
            }
            if (string.IsNullOrEmpty(browser.SelectedPath))
            {
                strError = "Folder missing";
                return strFolderPrevious;
            }
            if (!Directory.Exists(browser.SelectedPath))
            {
                strError = "Selected folder missing";
                return strFolderPrevious;
            }
                 
            if (dr == DialogResult.OK)
                return browser.SelectedPath;
  
            return strFolderPrevious;
        }
    }
}
