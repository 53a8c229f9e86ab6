using System;

namespace Binder.Exceptions
{
    public static class BExceptions
    {
        public const string strCRLF = "\r\n";
        public static string Exeption2StringLine(string strText, Exception ex)
        {
            return strText + strCRLF + Exeption2StringLine(ex);
        }
        public static string Exeption2StringLine(Exception ex)
        {
            if (ex == null)
                return string.Empty;

            string strExcpt = "Exception occurred" + strCRLF + Exeption2String(ex) + strCRLF;

            if(ex.InnerException == null)
                return strExcpt;

            strExcpt += "Inner Exception" + strCRLF + Exeption2String(ex.InnerException) + strCRLF;

            return strExcpt;
        }

        private static string Exeption2String(Exception ex)
        {
            try
            {
                return "Caught: " + ex.Message +
                        "\r\nStack Trace: " + "\r\n" + ex.StackTrace + "\r\nSource: " + ex.Source +
                        "\r\nTarget Site: " + ex.TargetSite + "\r\nData: " + ex.Data + strCRLF;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
