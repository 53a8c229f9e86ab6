using System;

namespace Binder.DateAndTime
{
    #region Enums
    public class BDateAndTime
    {
        #region Enums
        /// <summary>
        /// Determines which component of the the full timing shall be euqal
        /// (0: All)
        /// (1: ticks/10 : 1 microsecond)
        /// (4: ticks/10000 : 1 milliseconds)
        /// (7: ticks/10000000 : 1 second)
        /// </summary>
        public enum enSignificant { Full=0, Microseconds=1, Milliseconds=4,  Seconds=7 };

        /// <summary>
        /// Determines the relationship between dates to compare (A: First)   (B: Second)
        /// 0: A is more recent than B.
        /// 1: A is equal B.
        /// 2: A is older than B.
        /// </summary>
        public enum enCompareMode { FirstIsNew = 0, IsEqual = 1, FirstIsOlder = 2 };
        #endregion
        #region Events
        #region Declarations
        public delegate void InfoTextDelegate(string strText);
        public event InfoTextDelegate EventInfoText;
        #endregion
        
        #region Hooks
        private void ThrowEventInfoText(string str)
        {
            if(EventInfoText!=null) { EventInfoText(str); }
        }
        #endregion
        #endregion
        #endregion
        #region methods
        #region Public
        /// <summary>
        /// Build a string file from a date and time
        /// </summary>
        /// <param name="dt">containing DateTime</param>
        /// <returns>yyyyMMdd_HHmmssfff</returns>
        public static string DateTime2String(DateTime dt)
        {
            return dt.Year.ToString("D4") + dt.Month.ToString("D2") + dt.Day.ToString("D2") + "_"
                    + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2") + dt.Millisecond.ToString("D3");
        }
        /// <summary>
        /// DateTime.Substraction
        /// </summary>
        /// <param name="dtMinuend"></param>
        /// <param name="dtSubtrahend"></param>
        /// <returns></returns>
        public static DateTime Substraction(DateTime dtMinuend, DateTime dtSubtrahend)
        {
            long lg = dtMinuend.Ticks - dtSubtrahend.Ticks;
            if (lg <= 0) { return new DateTime(); }
            return new DateTime(lg);
        }
        /// <summary>
        /// Summe der Ticks zweier Zeitpunkte
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static DateTime Addition(DateTime dt1, DateTime dt2)
        {
            long lg = dt1.Ticks + dt2.Ticks;
            if (lg <= 0) { return new DateTime(); }
            return new DateTime(lg);
        }
        #region Compare
        #region Compare
        /// <summary>
        /// Vergleicht Zwei Dateien verschiedener Pfade, obs ie match oder geordnet sind
        /// hinsichtlic ihres Datum/Zeit
        /// </summary>
        /// <param name="strFullPathFile">voller Pfade von A und B (d.H. mit partiellem pfad und Dateiname)</param>
        /// <param name="iCompare">Legt fest worauf der Vergleich sich beziehen sloll (es wird runter geteielt in der Milli, 10Milli, etc):</param>
        /// <param name="enCompareMode"></param>
        /// <returns>false tritt auf, wenn der vergleich nicht gewollt wird</returns>
        public static bool Compare(string strPathFirst, string strPathSecond, System.Enum enSignificants, System.Enum enCompareModes)
        {
            if (string.IsNullOrEmpty(strPathFirst) || string.IsNullOrEmpty(strPathSecond)) { return false; }
            // Wenn die Datei im Zielpfad nicht  vorhanden ist, so soll das Zuweisen der Daten trotzdem wahr sein (true)
            bool blFileFirstExist = System.IO.File.Exists(strPathFirst);
            bool blFileSecondExist = System.IO.File.Exists(strPathSecond);
            if (!blFileFirstExist && !blFileSecondExist) 
            {
                if (enCompareModes.Equals(enCompareMode.IsEqual)) { return true; }
                return false; 
            }
            if( blFileFirstExist && !blFileSecondExist) 
            {
                if (enCompareModes.Equals(enCompareMode.FirstIsNew)) { return true; }
                return false;
            }
            if (!blFileFirstExist && blFileSecondExist)
            {
                if(enCompareModes.Equals(enCompareMode.FirstIsOlder)) { return true; }
                return false;
            }
            DateTime dtFirst = System.IO.File.GetLastWriteTime(strPathFirst);
            DateTime dtSecond = System.IO.File.GetLastWriteTime(strPathSecond);
            return Compare(dtFirst, dtSecond, enSignificants, enCompareModes);
        }
        /// <summary>
        /// Vergleicht Zwei Dateien verschiedener Pfade, obs ie match oder geordnet sind
        /// hinsichtlic ihres Datum/Zeit
        /// </summary>
        /// <param name="strFullPathFile">voller Pfade von A und B (d.H. mit partiellem pfad und Dateiname)</param>
        /// <param name="iCompare">Legt fest worauf der Vergleich sich beziehen sloll (es wird runter geteielt in der Milli, 10Milli, etc):</param>
        /// <param name="enCompareMode"></param>
        /// <returns>false tritt auf, wenn der vergleich nicht gewollt wird</returns>
        public static bool Compare(DateTime dtFirst, DateTime dtSecond, Enum enSignificants, Enum enCompareModes)
        {
            long lgPower10 = (long)Math.Pow(10.0, (double)Convert.ToInt32(enSignificants));
            long lg_1 = dtFirst.Ticks / lgPower10;
            long lg_2 = dtSecond.Ticks / lgPower10;

            switch (Convert.ToInt32(enCompareModes))
            {
                case (int)enCompareMode.FirstIsNew: if (lg_1 > lg_2) { return true; } break;
                case (int)enCompareMode.IsEqual: if (lg_1 == lg_2) { return true; } break;
                case (int)enCompareMode.FirstIsOlder: if (lg_1 < lg_2) { return true; } break;
                default: new Binder.LogFile.BLogFile().LogEvents("BDateAndTime().Compare undefined compare mode detected"); return false;
            }
            return false;
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
