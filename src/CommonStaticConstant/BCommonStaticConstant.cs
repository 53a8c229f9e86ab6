using System;
using System.IO;
using System.Reflection;

namespace Binder.CommonStaticConstant
{
    public static class BCommonStaticConstant
    {
        public const string strCRLF = "\r\n";
        public const char chLF = '\n';
        public const char chTAB = '\t';
        public static readonly string strLF = chLF.ToString();
        public static readonly string strTAB = chTAB.ToString();

        /// <summary>
        /// get thee executive patch
        /// </summary>
        public static string GetExePath
        {
            get
            {
                string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                if (strPath == null) return null;
                return strPath.Replace(@"file:\",string.Empty).Replace("file:", string.Empty);
            }

        }

        /// <summary>
        /// the installation root path
        /// </summary>
        public static readonly string strPathInstRoot = GetExePath;

        /// <summary>
        /// the default local path to all image files
        /// </summary>
        public static readonly string strPathImageLocal = Path.Combine(strPathInstRoot, "Images");    
    }
}
