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
        }
    }
}
