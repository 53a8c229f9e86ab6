using System.IO;
using Binder.ZALRONORDirect;

namespace GarnoNex.Tests
{
    static class Data
    {
        public static string NewTempDir()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "gnxtest" + Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        public static BBCWDirect.stCANIDInfo Parameter(int i32CANID, string strTextEN, string strStdValue, string strLimitLow, string strLimitHigh, int i32Unit)
        {
            BBCWDirect.stCANIDInfo st = BBCWDirect.stCANIDInfoNew();
            st.i32CANID = i32CANID;
            st.strTextEN = strTextEN;
            st.strValue = strStdValue;
            st.strLimitLow = strLimitLow;
            st.strLimitHigh = strLimitHigh;
            st.enUnit = (Binder.Converter.Units.BConverterUnits.enUnitCANID)i32Unit;
            st.enValueTyp = Binder.ValueTypes.BValueTypes.enValueType.TypeFloat32;
            st.enAccessRW = BBCWDirect.enAccess.rw;
            return st;
        }

        public static string[] Cells(System.Windows.Forms.ListViewItem item)
        {
            string[] strCells = new string[item.SubItems.Count];
            for (int i = 0; i < strCells.Length; i++)
                strCells[i] = item.SubItems[i].Text;
            return strCells;
        }
    }
}
