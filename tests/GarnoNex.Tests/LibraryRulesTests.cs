using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Binder.CMDBox;
using Binder.ProgramWeek;
using Binder.ProgramWeek.FileIO;
using Binder.ZALRONORDirect;
using Xunit;

namespace GarnoNex.Tests
{
    /// <summary>
    /// The rules of the library parts that the jobs rest on, each through the program's own callers.
    /// </summary>
    public class LibraryRulesTests
    {
        [Fact]
        public void IniReaderFindsCANIDsAndParameterInfos()
        {
            string strDir = Data.NewTempDir();
            string strProgramIni = Path.Combine(strDir, "Program.ini");
            File.WriteAllText(strProgramIni,
                "; parameters of the week program\r\n[Other]\r\nCANID_000=ID0x00000009\r\n" +
                "[prog_week]\r\n CANID_000 = ID0x00010101 \r\nCANID_001=nonsense\r\nCANID_002=ID0x00010201\r\nCANID_004=ID0x00010401\r\nCANID_Tracks=ID0x00010301\r\n");
            Assert.Equal(new[] { 0x00010101, 0x00010201 }, BProgramWeek.GetCANIDsParameter(strProgramIni));
            Assert.Equal(0x00010301, BProgramWeek.GetCANIDTracks(strProgramIni));
            Assert.Null(BProgramWeek.GetCANIDsParameter(Path.Combine(strDir, "missing.ini")));

            string strCANIDIni = Path.Combine(strDir, "00010100.ini");
            File.WriteAllText(strCANIDIni,
                "[ID0x00010101]\r\nValueTyp=float\r\nTextEN=Temperature\r\nStdValue=296.15\r\nLimitLow=ID0x00010102\r\nLimitHigh=453.15\r\nUnit=1\r\n" +
                "[ID0x00010102]\r\nStdValue=233.15\r\n");
            BBCWDirect.stCANIDInfo st = BProgramWeek.ReadCANIDIni(strCANIDIni, 0x00010101);
            Assert.Equal("Temperature", st.strTextEN);
            Assert.Equal("296.15", st.strValue);
            Assert.Equal("233.15", st.strLimitLow);
            Assert.Equal("453.15", st.strLimitHigh);
            Assert.Equal(Binder.Converter.Units.BConverterUnits.enUnitCANID.Temperature, st.enUnit);
            Assert.Equal(Binder.ValueTypes.BValueTypes.enValueType.TypeFloat32, st.enValueTyp);
            Assert.Null(st.strTextDE);
        }

        [Fact]
        public void IniWriterStoresParameterInfosThatReadBack()
        {
            BProgramWeek.stProgWeekInfos pwi = BProgramWeek.stProgInfosDefault;
            pwi.strChamberTyp = "KBF 240";
            pwi.stCANIDInfoParameter = BBCWDirect.stCANIDInfoNew(2);
            pwi.stCANIDInfoParameter[0] = Data.Parameter(0x00010101, "Temperature", "296.15", "233.15", "453.15", 1);
            pwi.stCANIDInfoParameter[1] = Data.Parameter(0x00010201, "Humidity", "50", "10", "98", 2);

            string strIni = new BProgramWeekFileIO().ProgInfoStrut2CANIDH_InfosIni(pwi);

            BBCWDirect.stCANIDInfo st = BProgramWeek.ReadCANIDIni(strIni, 0x00010201);
            Assert.Equal("Humidity", st.strTextEN);
            Assert.Equal("50", st.strValue);
            Assert.Equal("98", st.strLimitHigh);
            Assert.Equal(Binder.Converter.Units.BConverterUnits.enUnitCANID.Percent, st.enUnit);
            Assert.Equal("KBF 240", new Binder.Ini.LowLevel.BIniLowLevel().ReadValue(strIni, "CANIDH_Infos.ini", "ChamberTyp"));
        }

        [Fact]
        public void CMDExecuteEndsTheRunningInstanceOfTheSameScript()
        {
            string strScript = Path.Combine(Data.NewTempDir(), "gnxkilltest.sh");
            File.WriteAllText(strScript, "#!/bin/sh\nif [ \"$1\" = wait ]; then while :; do sleep 0.1; done; fi\necho done\n");
            Process.Start("chmod", "+x \"" + strScript + "\"").WaitForExit();
            Process prRunning = Process.Start(new ProcessStartInfo(strScript, "wait") { UseShellExecute = false });
            System.Threading.Thread.Sleep(300);

            bool blError = new BBCMDBox().CMDExecute(new BBCMDBox.stCMDBox() { strFilePath = strScript }, null, null, false);

            Assert.False(blError);
            Assert.True(prRunning.WaitForExit(5000));

            // more on the error stream than a pipe holds: read while the script runs, not only after
            File.WriteAllText(strScript, "#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' e >&2\necho done\n");
            System.Threading.Tasks.Task<bool> tkFlood = System.Threading.Tasks.Task.Run(() => new BBCMDBox().CMDExecute(new BBCMDBox.stCMDBox() { strFilePath = strScript }, null, null, true));
            Assert.True(tkFlood.Wait(20000));
            Assert.False(tkFlood.Result);

            // an error string ends the first command; the next one of the same instance is judged on its own
            Binder.CMDBox.LowLevel.BBCMDBoxLowLevel clCMD = new Binder.CMDBox.LowLevel.BBCMDBoxLowLevel();
            File.WriteAllText(strScript, "#!/bin/sh\necho ERROR disk full\nsleep 2\n");
            Assert.True(clCMD.CMDExecute(new BBCMDBox.stCMDBox() { strFilePath = strScript }, new[] { "ERROR" }, null, true));
            File.WriteAllText(strScript, "#!/bin/sh\necho done\n");
            Assert.False(clCMD.CMDExecute(new BBCMDBox.stCMDBox() { strFilePath = strScript }, new[] { "ERROR" }, null, true));
        }

        [Fact]
        public void FileIOKeepsTheDataItCannotCopyOrRenameAndReportsTheFailure()
        {
            Binder.FileIO.BFileIO bf = new Binder.FileIO.BFileIO();
            string strDir = Data.NewTempDir();

            // a rename to the name the file has keeps the file
            string strFile = Path.Combine(strDir, "Night.txt");
            File.WriteAllText(strFile, "steps");
            Assert.Equal(strFile, bf.FileRename(strFile, "Night.txt"));
            Assert.Equal("steps", File.ReadAllText(strFile));

            // the folder of a file named like the folder it lies in
            Assert.Equal(Path.Combine(strDir, "data"), Binder.FileIO.BFileIO.GetPathOfFile(Path.Combine(strDir, "data", "data")));

            // deleting the last file of a folder keeps the folder while a subfolder holds files
            string strKept = Path.Combine(strDir, "Prog", "Sub", "kept.wpg");
            Directory.CreateDirectory(Path.GetDirectoryName(strKept));
            File.WriteAllText(strKept, "0");
            File.WriteAllText(Path.Combine(strDir, "Prog", "last.ini"), "");
            bf.DeleteFileList(new[] { Path.Combine(strDir, "Prog", "last.ini") }, true);
            Assert.True(File.Exists(strKept));

            // a folder whose name has a dot is copied under its whole name
            string strSource = Path.Combine(strDir, "Night.v2");
            Directory.CreateDirectory(Path.Combine(strSource, "Sub"));
            File.WriteAllText(Path.Combine(strSource, "Sub", "ProgName.txt"), "Night");
            string strDest = Data.NewTempDir();
            Assert.False(bf.CopyDirectory(strSource, strDest, null, true, Binder.FileIO.BFileIO.enHandleExistingDestinationFiles.Overwirte));
            Assert.Equal("Night", File.ReadAllText(Path.Combine(strDest, "Night.v2", "Sub", "ProgName.txt")));

            // a file of a subfolder that cannot be copied (its target links into no folder) fails the copy
            string strBlocked = Data.NewTempDir();
            Directory.CreateDirectory(Path.Combine(strBlocked, "Night.v2", "Sub"));
            Process.Start("ln", "-s /nonexistent/folder/ProgName.txt \"" + Path.Combine(strBlocked, "Night.v2", "Sub", "ProgName.txt") + "\"").WaitForExit();
            Assert.True(bf.CopyDirectory(strSource, strBlocked, null, true, Binder.FileIO.BFileIO.enHandleExistingDestinationFiles.Overwirte));

            // 7-Zip cannot write the archive below a file
            Assert.True(new Binder.SevenZip.BSevenZip().ZipBuildOfDirectory(strSource, Path.Combine(strFile, "Night.wpz")));
        }

        private enum enGap { None = 1, Temperature = 5 }

        [Fact]
        public void ConvertersAndArrayHelpersGiveTheDocumentedResults()
        {
            Assert.Equal(2, Binder.CommonStaticFunction.BCommonStaticFunction.RoundFloat2Int32(2.45f));
            Assert.Equal(2L, Binder.CommonStaticFunction.BCommonStaticFunction.RoundFloat2SignedLong(2.45f));
            Assert.Equal("0.10", Binder.Converter.BConverter.ConvertFloat2StringAndRound(0.149f, 1));
            Assert.Equal(BProgramWeek.enDayOfWeek.Friday, Binder.CommonStaticFunction.BCommonStaticFunction.GetEnumOfIndex(typeof(BProgramWeek.enDayOfWeek), 99, BProgramWeek.enDayOfWeek.Friday));
            Assert.Equal(enGap.Temperature, Binder.Enums.BEnums.GetEnumOfEnums(typeof(enGap), "Temperature", enGap.None, true));
            Assert.Equal(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("10.77.0.2"), 10001), Binder.Converter.BConverter.ConvertTCPCOMPortInfo2IPEndpoint("IP:010.077.000.002 Port:10001"));
            Assert.True(Binder.Converter.BConverter.ConvertDateTime2MSec(new DateTime(2026, 12, 18), true) > uint.MaxValue);

            byte[] bt = { 1, 2 };
            Assert.Equal("0201", Binder.Converter.BConverter.ConvertBytes2HexString(bt, true));
            Assert.Equal(new byte[] { 1, 2 }, bt);

            string[] strLines = { " ID0x1", "id0x2" };
            Assert.Equal(2, Binder.Arrays.BArrays.GetCountStartsWith(strLines, "ID0x", true, true));
            Assert.Equal(-1, Binder.Arrays.BArrays.StringStartsWith("xerror", new[] { " Error" }, true, true));
            Assert.Equal(new[] { " ID0x1", "id0x2" }, strLines);
            Assert.Equal("0x0ID", Binder.Arrays.BArrays.StringFindFirstStartsWith(new[] { "ID0x0ID" }, false, "ID", true));
            Assert.Equal(new[] { "a", "b" }, Binder.Arrays.BArrays.StringTabLine2Array("a\t\tb\t"));
            Assert.Equal(new[] { "a", "b" }, Binder.CommonStaticFunction.BCommonStaticFunction.StringTabLine2Array("a\t\tb\t"));
            Assert.Equal("\r\n", Binder.Arrays.BArrays.StringArray2TabLine(new string[0], true));
        }

        [Fact]
        public void KillEndsABackgroundThread()
        {
            System.Threading.Thread th = new System.Threading.Thread(() => { while (true) System.Threading.Thread.Sleep(10); }) { IsBackground = true };
            th.Start();
            Stopwatch sw = Stopwatch.StartNew();
            Binder.Threadings.BThreadings.Kill(ref th);
            Assert.Null(th);
            Assert.True(sw.ElapsedMilliseconds < 10000);
        }
    }
}
