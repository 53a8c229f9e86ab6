using System;
using System.IO;
using System.Linq;

namespace GarnoNex.Tests
{
    /// <summary>
    /// The working copy of the chamber stand-in that stubs/chamber/netns-run.sh serves (CHAMBER_ROOT).
    /// </summary>
    static class Chamber
    {
        public static string Root
        {
            get
            {
                string strRoot = Environment.GetEnvironmentVariable("CHAMBER_ROOT");
                if (string.IsNullOrEmpty(strRoot))
                    throw new InvalidOperationException("run the tests through stubs/chamber/netns-run.sh");
                return strRoot;
            }
        }

        public static string Slot(int i32Slot)
        {
            return Path.Combine(Root, "Program", "User0", "ProgramWeek", i32Slot.ToString());
        }

        public static string[] SlotFiles(int i32Slot)
        {
            return Directory.GetFiles(Slot(i32Slot)).Select(Path.GetFileName).OrderBy(s => s).ToArray();
        }

        public static string AptcomIni
        {
            get { return Path.Combine(Root, "Config", "System", "APTCOM.ini"); }
        }

        /// <summary>
        /// Lays the chamber's files anew from stubs/chamber/data, with slots 0 to 7.
        /// </summary>
        public static void Reset()
        {
            string strData = Path.GetDirectoryName(typeof(Chamber).Assembly.CodeBase.Replace("file://", ""));
            while (!Directory.Exists(Path.Combine(strData, "stubs", "chamber", "data")))
                strData = Path.GetDirectoryName(strData);
            strData = Path.Combine(strData, "stubs", "chamber", "data");

            Directory.Delete(Path.Combine(Root, "Program"), true);
            foreach (string strFile in Directory.GetFiles(strData, "*", SearchOption.AllDirectories))
            {
                string strTarget = Path.Combine(Root, strFile.Substring(strData.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
                File.Copy(strFile, strTarget, true);
            }
            for (int i = 0; i < 8; i++)
                Directory.CreateDirectory(Slot(i));
        }
    }
}
