using System.IO;
using System.Windows.Forms;
using Binder.ProgramWeek;
using Binder.ProgramWeek.ListViewAndTabs;
using Xunit;

namespace GarnoNex.Tests
{
    /// <summary>
    /// The parameter tables of the main window, filled and edited through the window's own methods.
    /// </summary>
    public class TableTests
    {
        internal static fBMain ShowWithTables(out ListView[] lvParameter)
        {
            fBMain f = Ui.NewMain();

            BProgramWeek.stProgWeekInfos stProgInfos = BProgramWeek.stProgInfosDefault;
            stProgInfos.blProgramController = true;
            stProgInfos.stCANIDInfoParameter = new[] {
                Data.Parameter(0x00010101, "Temperature", "296.15", "233.15", "453.15", 1),
                Data.Parameter(0x00010201, "Humidity", "50", "10", "98", 2) };
            stProgInfos.stCANIDInfoTracks = Data.Parameter(0x00010301, "Tracks", "0", "0", "7", 0);
            stProgInfos.stNewLine = BProgramWeek.GetProgramStepNewLine(stProgInfos.stCANIDInfoParameter, stProgInfos.stCANIDInfoTracks);
            Ui.SetField(f, "stProgInfos", stProgInfos);
            Ui.Call(f, "ParamterTabsInit", new object[] { stProgInfos.stCANIDInfoParameter });
            lvParameter = Ui.Field<ListView[]>(f, "lvParameter");
            return f;
        }

        [Fact]
        public void LoadedStepsFillRowsOfEightCellsAndEndWithOneAddNewRow()
        {
            ListView[] lvParameter;
            fBMain f = ShowWithTables(out lvParameter);
            Assert.Equal(2, lvParameter.Length);
            Assert.Equal("Add new ...", lvParameter[0].Items[0].Text);

            string strDir = Data.NewTempDir();
            string[] strWpg = { Path.Combine(strDir, "ID0x00010101.wpg"), Path.Combine(strDir, "ID0x00010201.wpg") };
            File.WriteAllText(strWpg[0], "No.\tValue\tDay\tH:M:S\tActivity\t1|2|3\r\n0\t296.15\t8\t06000000\t1\t5\r\n1\t300.15\t12\t18300000\t0\t0\r\n");
            File.WriteAllText(strWpg[1], "No.\tValue\tDay\tH:M:S\tActivity\t1|2|3\r\n0\t60\t7\t12000000\t1\t0\r\n");
            for (int i = 0; i < 2; i++)
                new BProgramWeekListViewAndTabs().AddLinesToTabs(ref lvParameter[i], Ui.Field<BProgramWeek.stProgWeekInfos>(f, "stProgInfos").stCANIDInfoParameter[i], i, strWpg);

            Assert.Equal(new[] { "1", "23.00", "Monday - Friday", "06:00:00", "Active", "On", "Off", "On" }, Data.Cells(lvParameter[0].Items[0]));
            Assert.Equal(new[] { "2", "27.00", "Saturday - Sunday", "18:30:00", "Inactive", "Off", "Off", "Off" }, Data.Cells(lvParameter[0].Items[1]));
            Assert.Equal("Add new ...", lvParameter[0].Items[2].Text);
            Assert.Equal(3, lvParameter[0].Items.Count);
            Assert.Equal(new[] { "1", "60.00", "Daily", "12:00:00", "Active", "", "", "" }, Data.Cells(lvParameter[1].Items[0]));
            Assert.Equal(2, lvParameter[1].Items.Count);

            lvParameter[0].Items.Insert(0, new ListViewItem("x"));
            string[][][] strTable = BMainMethodes.ConvertListViewItems2StringArray(lvParameter);
            Assert.Equal(new[] { "1", "23.00", "Monday - Friday", "06:00:00", "Active", "On", "Off", "On" }, strTable[0][1]);
            lvParameter[0].Items.RemoveAt(0);
            strTable = BMainMethodes.ConvertListViewItems2StringArray(lvParameter);
            Assert.Equal(2, strTable[0].Length);
            Assert.Single(strTable[1]);
            Ui.Field<ToolStripMenuItem>(f, "tsmFileExit").PerformClick();
        }

        [Fact]
        public void DialogsWithoutDataCloseWhenShown()
        {
            Binder.fListSelect.BfListSelect fList = new Binder.fListSelect.BfListSelect("Select program", null, new string[0], 0);
            fList.ShowDialog();
            Assert.False(fList.GetOK);

            Binder.fProgWeekEditLine.BfProgWeekEditLine fEdit = new Binder.fProgWeekEditLine.BfProgWeekEditLine(null, Data.Parameter(0x00010101, "Temperature", "296.15", "233.15", "453.15", 1));
            fEdit.ShowDialog();
            Assert.False(fEdit.GetOK);
        }
    }
}
