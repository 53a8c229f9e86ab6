using System;

namespace Binder.Enums
{
    public static class BEnums
    {
        #region index
        /// <summary>
        /// If return value is -1 the result is nto found or in crorect.
        /// </summary>
        public const int i32Index_NotFound = -1;
        #endregion
        #region Events
        #region Messages
        #region Declarations
        /// <param name="strMessage"></param>
        public delegate void MessageEventDelegate(string strMessage);
        /// <summary>
        /// When set this event produces an error message.
        /// </summary>
        public static event MessageEventDelegate EventMessage;
        #endregion
        /// <param name="strMessage">Wir der der Error-Message.</param>
        private static void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null) { EventMessage(strMessage); }
        }
        #endregion
        #endregion
        #region Methods
        #region Public
        #region GetEnumOfEnums
        /// <summary>
        /// Use the name of an enum of enums from a string to get the 
        /// enum represented byit.
        /// Tis method is co useful when creating dynamic interfaces.
        /// </summary>
        /// <param name="enType">Type of the enum of enums to search in.</param>
        /// <param name="strEnumName">Name of the enum as string to get the enum from.</param>
        /// <param name="enDefault">Default enum when no enum of that name is fund.</param>
        /// <param name="blIgnoreCase">Set True to ignore upper and lower case charcaters.</param>
        /// <returns>Determines Enum from name of the enum.</returns>
        public static System.Enum GetEnumOfEnums(System.Type enType, string strEnumName, System.Enum enDefault, bool blIgnoreCase)
        {
            if (string.IsNullOrEmpty(strEnumName)) { return enDefault; }
            int i32Value; if( ValueByName(enType, strEnumName, out i32Value, i32Index_NotFound, blIgnoreCase)) { return enDefault; }
            return (System.Enum)System.Enum.ToObject(enType, i32Value);
        }
        #endregion
        #region Enum2Enum
        #region Int2Enum
        public static System.Enum Index2Enum(System.Type enType, int iIndex, System.Enum enDefault)
        {
            if (iIndex < 0) { return enDefault; }
            try
            {
                return (Enum)Enum.GetValues(enType).GetValue(iIndex);
            }
            catch { return enDefault; }
        }
        #endregion
        #endregion
        #region Hex/Int/Dec/ValueByName
        /// <summary>
        /// Low-level, including index not found (-1), generic method
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static int ValueByName(System.Type tpEnum, string strName, int i32Default, bool blIgnoreCase)
        {
            int i32Value;
            ValueByNameLowLevel(tpEnum, strName, out i32Value, i32Default, blIgnoreCase);
            return i32Value;
        }
        /// <summary>
        /// Low-level, including index not found (-1), generic method
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static bool ValueByName(System.Type tpEnum, string strName, out int i32Value)
        {
            return ValueByNameLowLevel(tpEnum, strName, out i32Value, i32Index_NotFound, true);
        }
        /// <summary>
        /// Low-level, including index not found (-1), generic method
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="strName"></param>
        /// <param name="i32Value"></param>
        /// <returns></returns>
        public static bool ValueByName(System.Type tpEnum, string strName, out int i32Value, int i32Default, bool blIgnoreCase)
        {
            return ValueByNameLowLevel(tpEnum, strName, out i32Value, i32Default, blIgnoreCase);
        }

        /// <summary>
        /// Low-level, including index not found (-1)
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="strName"></param>
        /// <param name="i32Value"></param>
        /// <param name="i32Default"></param>
        /// <returns></returns>
        private static bool ValueByNameLowLevel(System.Type tpEnum, string strName, out int i32Value, int i32Default, bool blIgnoreCase)
        {
            i32Value = i32Default;
            if (string.IsNullOrEmpty(strName)) { return true; }

            if (blIgnoreCase) { strName = strName.Trim().ToLower(); }
            string[] strs = System.Enum.GetNames(tpEnum);
            if (blIgnoreCase) { for (int i = 0; i < strs.Length; i++) { strs[i] = strs[i].ToLower(); } }
            int i32Index = Array.IndexOf<string>(strs, strName);
            if (i32Index < 0) { return true; }
            try
            {
                int[] i32s = (int[])Enum.GetValues(tpEnum);
                i32Value = i32s[i32Index];
                return false;
            }
            catch { return true; }
        }
        #endregion
        #region NameByValue
        /// <summary>
        ///  Low-Level
        /// </summary>
        /// <param name="tpEnum"></param>
        /// <param name="i32Value"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static bool NameByValue(System.Type tpEnum, int i32Value, out string strName)
        {
            strName = null;
            int i32Index = -1;
            try
            {
                i32Index = Array.IndexOf<int>((int[])Enum.GetValues(tpEnum), i32Value);
                if (i32Index < 0) { return true; }
            }
            catch
            {
                return true;
            }
            string[] strs = System.Enum.GetNames(tpEnum);
            strName = strs[i32Index];
            return false;
        }
        #endregion
        #endregion
        #endregion
    }
}
