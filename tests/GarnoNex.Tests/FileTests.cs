using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Binder.ProgramWeek;
using Binder.ProgramWeek.Converter;
using Binder.ProgramWeek.FileIO;
using Binder.XML.Option;
using Xunit;

namespace GarnoNex.Tests
{
    /// <summary>
    /// Table editing and the file jobs, through the main window's own handlers.
    /// </summary>
    public class FileTests
    {
        private static void DoubleClick(fBMain f, ListView lv, int i32Row)
        {
            lv.SelectedIndices.Clear();
            lv.Items[i32Row].Selected = true;
            Ui.Call(f, "lv_DoubleClick", lv, EventArgs.Empty);
        }

        private static void Exit(fBMain f)
        {
            Ui.Field<ToolStripMenuItem>(f, "tsmFileExit").PerformClick();
        }

        [Fact]
        public void AddNewAddsNumberedStepsUpToTheMaximum()
        {
            ListView[] lv;
            fBMain f = TableTests.ShowWithTables(out lv);
            int i32Max = new BXMLOption().GetValue<int>(BXMLOption.enValue.i32StepsPerProgramMaxCount);
            new BXMLOption().SetValue(BXMLOption.enValue.i32StepsPerProgramMaxCount, 2);
            try
            {
                DoubleClick(f, lv[0], 0);
                DoubleClick(f, lv[0], 1);
                Assert.Equal(new[] { "1", "23.00", "Monday", "00:00:00", "Active", "Off", "Off", "Off" }, Data.Cells(lv[0].Items[0]));
                Assert.Equal("2", lv[0].Items[1].Text);
                Assert.Equal("Add new ...", lv[0].Items[2].Text);
                Ui.Field<TabControl>(f, "tbParameter").SelectedIndex = 1;
                DoubleClick(f, lv[1], 0);
                Assert.Equal(new[] { "1", "50", "Monday", "00:00:00", "Active", "", "", "" }, Data.Cells(lv[1].Items[0]));

                using (new Ui.Answers(Ui.Message("Maximum program steps reached.")))
                    DoubleClick(f, lv[0], 2);
                Assert.Equal(3, lv[0].Items.Count);
            }
            finally
            {
                new BXMLOption().SetValue(BXMLOption.enValue.i32StepsPerProgramMaxCount, i32Max);
            }
            Exit(f);
        }

        [Fact]
        public void EditLineClampsTheValueAndCancelChangesNothing()
        {
            ListView[] lv;
            fBMain f = TableTests.ShowWithTables(out lv);
            DoubleClick(f, lv[0], 0);

            string strTitle = null;
            using (new Ui.Answers(form =>
            {
                strTitle = form.Text;
                Ui.Field<TextBox>(form, "tbValue").Text = "500";
                Ui.Field<ComboBox>(form, "cbWeekday").SelectedItem = "Saturday - Sunday";
                Ui.Field<ComboBox>(form, "cbHour").SelectedItem = "18";
                Ui.Field<ComboBox>(form, "cbMinutes").SelectedItem = "30";
                Ui.Field<CheckBox>(form, "cbActive").Checked = false;
                Ui.Field<CheckBox>(form, "cbT1").Checked = true;
                return Ui.Press("OK")(form);
            }))
                DoubleClick(f, lv[0], 0);
            Assert.Equal("Edit Line Number = 1", strTitle);
            Assert.Equal(new[] { "1", "180.00", "Saturday - Sunday", "18:30:00", "Inactive", "On", "Off", "Off" }, Data.Cells(lv[0].Items[0]));

            string[] strBefore = Data.Cells(lv[0].Items[0]);
            using (new Ui.Answers(form => { Ui.Field<TextBox>(form, "tbValue").Text = "30"; return Ui.Press("Cancel")(form); }))
                DoubleClick(f, lv[0], 0);
            Assert.Equal(strBefore, Data.Cells(lv[0].Items[0]));
            Exit(f);
        }

        [Fact]
        public void CutCopyPasteRenumberTheSteps()
        {
            ListView[] lv;
            fBMain f = TableTests.ShowWithTables(out lv);
            ContextMenuStrip cms = lv[0].ContextMenuStrip;
            Ui.Call(f, "ContextMenuStrip_Opening", cms, new CancelEventArgs());
            Assert.All(cms.Items.Cast<ToolStripItem>(), item => Assert.False(item.Enabled));

            DoubleClick(f, lv[0], 0);
            DoubleClick(f, lv[0], 1);
            lv[0].Items[0].SubItems[3].Text = "07:00:00";
            Action<int, string> menu = (i32Row, strItem) =>
            {
                lv[0].SelectedIndices.Clear();
                lv[0].Items[i32Row].Selected = true;
                Ui.Call(f, "ContextMenuStrip_Opening", cms, new CancelEventArgs());
                Ui.Call(f, "ContextMenuStrip_ItemClicked", cms, new ToolStripItemClickedEventArgs(cms.Items.Cast<ToolStripItem>().Single(i => i.Text == strItem)));
            };

            menu(0, "Copy");
            Ui.Call(f, "ContextMenuStrip_Opening", cms, new CancelEventArgs());
            Assert.True(cms.Items[2].Enabled);
            menu(2, "Paste");
            Assert.Equal(new[] { "1", "2", "3", "Add new ..." }, lv[0].Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("07:00:00", lv[0].Items[2].SubItems[3].Text);

            menu(0, "Cut");
            Assert.Equal(new[] { "1", "2", "Add new ..." }, lv[0].Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("00:00:00", lv[0].Items[0].SubItems[3].Text);
            Exit(f);
        }

        /// <summary>
        /// File > Save's steps after its dialog, for the tables shown: the path of the saved Night.wpz.
        /// </summary>
        private static string SaveNight(fBMain f, ListView[] lv, string strSaveDir = null)
        {
            BProgramWeek.stProgWeekInfos stpwi = Ui.Field<BProgramWeek.stProgWeekInfos>(f, "stProgInfos");
            string strDir = Data.NewTempDir();
            stpwi.strChamberTyp = "KBF 240";
            stpwi.strProgName = "Night";
            stpwi.strPathLocalTemp[4] = Path.Combine(strDir, "APTCOM.ini");
            File.WriteAllText(stpwi.strPathLocalTemp[4], "[APTCOM_CONFIG]\r\nChambertype=KBF 240\r\nControllertype=MB2\r\nProgramController=True\r\n");
            stpwi.strPathLocalTemp[3] = Path.Combine(strDir, "Program.ini");
            File.WriteAllText(stpwi.strPathLocalTemp[3], "[Prog_Week]\r\nCANID_000=ID0x00010101\r\nCANID_001=ID0x00010201\r\nCANID_Tracks=ID0x00010301\r\n");
            strSaveDir = strSaveDir ?? Path.Combine(Data.NewTempDir(), "R&D");
            Directory.CreateDirectory(strSaveDir);

            BProgramWeekFileIO fio = new BProgramWeekFileIO();
            stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.CANIDH_InfosIni] = fio.ProgInfoStrut2CANIDH_InfosIni(stpwi);
            stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.Zip] = fio.BuildZipWpz(stpwi, BMainMethodes.ConvertListViewItems2StringArray(lv));
            Assert.False(fio.FileSave(stpwi.strPathLocalTemp[(int)BProgramWeek.enTempPath.Zip], strSaveDir));
            Assert.Equal(strSaveDir, new BXMLOption().GetValue<string>(BXMLOption.enValue.strPathProgPCLastUsed));
            return Path.Combine(strSaveDir, "Night.wpz");
        }

        /// <summary>
        /// File > Open, its dialog answered with the file, then the further answers.
        /// </summary>
        private static void Open(fBMain f, string strFile, params Func<Form, bool>[] answers)
        {
            using (new Ui.Answers(new[] { Ui.OpenFile(strFile) }.Concat(answers).ToArray()))
                Ui.Field<ToolStripMenuItem>(f, "tsmFileOpen").PerformClick();
        }

        [Fact]
        public void SavedWpzOpensWithTheSameSteps()
        {
            ListView[] lv;
            fBMain f = TableTests.ShowWithTables(out lv);
            DoubleClick(f, lv[0], 0);
            DoubleClick(f, lv[0], 1);
            lv[0].Items[1].SubItems[1].Text = "-10.50";
            Ui.Field<TabControl>(f, "tbParameter").SelectedIndex = 1;
            DoubleClick(f, lv[1], 0);
            string[][][] strTable = BMainMethodes.ConvertListViewItems2StringArray(lv);
            string strFile = SaveNight(f, lv);

            Process pr = Process.Start(new ProcessStartInfo("7za", "l -slt \"" + strFile + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string[] strEntries = pr.StandardOutput.ReadToEnd().Split('\n').Where(l => l.StartsWith("Path = Night")).Select(l => l.Substring(7).Trim()).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "Night", "Night/APTCOM.ini", "Night/CANIDH_Infos.ini", "Night/ID0x00010101.wpg", "Night/ID0x00010201.wpg", "Night/ProgName.txt", "Night/Program.ini" }, strEntries);

            Open(f, strFile);
            Assert.Equal("Night", Ui.Field<ToolStripStatusLabel>(f, "tssProgName").Text);
            Assert.Equal(new[] { "Temperature", "Humidity" }, Ui.Field<TabControl>(f, "tbParameter").TabPages.Cast<TabPage>().Select(p => p.Text));
            string[][][] strOpened = BMainMethodes.ConvertListViewItems2StringArray(Ui.Field<ListView[]>(f, "lvParameter"));
            Assert.Equal(strTable[0], strOpened[0]);
            Assert.Equal(new[] { new[] { "1", "50.00", "Monday", "00:00:00", "Active", "", "", "" } }, strOpened[1]);

            // saved again over the same file: the file holds the new steps
            lv = Ui.Field<ListView[]>(f, "lvParameter");
            lv[0].Items[0].SubItems[1].Text = "30.00";
            SaveNight(f, lv, Path.GetDirectoryName(strFile));
            Open(f, strFile);
            Assert.Equal("30.00", Ui.Field<ListView[]>(f, "lvParameter")[0].Items[0].SubItems[1].Text);
            Exit(f);
        }

        /// <summary>
        /// A zip without a week program: the message, no tables, and the window opens a good file after it.
        /// </summary>
        [Fact]
        public void OpenOfAFileThatIsNoWeekProgramFails()
        {
            ListView[] lv;
            fBMain f = TableTests.ShowWithTables(out lv);
            DoubleClick(f, lv[0], 0);
            string strGood = SaveNight(f, lv);
            string strDir = Data.NewTempDir();
            File.WriteAllText(Path.Combine(strDir, "notes.txt"), "no week program");
            Process.Start(new ProcessStartInfo("7za", "a -tzip \"" + Path.Combine(strDir, "notes.wpz") + "\" \"" + Path.Combine(strDir, "notes.txt") + "\"") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();

            lv[0].Focus();
            Open(f, Path.Combine(strDir, "notes.wpz"), Ui.Message("Open program faild"));
            Assert.False(f.IsDisposed);
            Assert.Empty(Ui.Field<TabControl>(f, "tbParameter").TabPages);
            Assert.Null(Ui.Field<ListView[]>(f, "lvParameter"));

            Open(f, strGood);
            Assert.Equal(new[] { "1", "23.00", "Monday", "00:00:00", "Active", "Off", "Off", "Off" }, Data.Cells(Ui.Field<ListView[]>(f, "lvParameter")[0].Items[0]));
            Exit(f);
        }

        [Fact]
        public void WpgLinesCarryNumberInternalValueDayTimeActiveAndTrackBits()
        {
            Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stTemperature = Data.Parameter(0x00010101, "Temperature", "296.15", "233.15", "453.15", 1);
            string strWpg = BProgramWeekConverter.ConvertListViewTableArray2WpgFileText(stTemperature, new[] {
                new[] { "1", "23.00", "Monday - Friday", "06:00:00", "Active", "On", "Off", "On" },
                new[] { "2", "-10.50", "Daily", "23:59:58", "Inactive", "Off", "On", "On" },
                new[] { "3", "0", "Sunday", "00:00:01", "Active" } });
            Assert.Equal("No.\tValue\tDay\tH:M:S\tActivity\t1|2|3\r\n" +
                "0\t296.15\t8\t06000000\t1\t5\r\n" +
                "1\t262.65\t7\t23595800\t0\t6\r\n" +
                "2\t273.15\t6\t00000100\t1\t0\r\n", strWpg);

            Assert.Equal(new[] { "2", "-10.50", "Daily", "23:59:58", "Inactive", "Off", "On", "On" },
                BProgramWeekConverter.ConvertStringProgLineFileLine2UserLine("1\t262.65\t7\t23595800\t0\t6".Split('\t'), stTemperature, true));
            Assert.Equal(new[] { "2", "-10.50", "Daily", "23:59:58", "Inactive", null, null, null },
                BProgramWeekConverter.ConvertStringProgLineFileLine2UserLine("1\t262.65\t7\t23595800\t0\t6".Split('\t'), stTemperature, false));
        }
    }
}
