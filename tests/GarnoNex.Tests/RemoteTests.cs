using System.IO;
using System.Linq;
using System.Windows.Forms;
using Binder.TCPIP;
using Xunit;

namespace GarnoNex.Tests
{
    /// <summary>
    /// The remote jobs of the main window against the chamber stand-in, its dialogs answered as a user would.
    /// </summary>
    public class RemoteTests
    {
        private const string strChamber = "IP:010.077.000.002 KBF 240 Week-Chamber";

        private static fBMain Start()
        {
            Chamber.Reset();
            return Ui.NewMain();
        }

        private static void Click(fBMain f, string strMenuItem)
        {
            Ui.Field<ToolStripMenuItem>(f, strMenuItem).PerformClick();
        }

        private static ListView[] Tables(fBMain f)
        {
            return Ui.Field<ListView[]>(f, "lvParameter");
        }

        private static void Exit(fBMain f)
        {
            Click(f, "tsmFileExit");
        }

        /// <summary>
        /// Remote > Get program of the program in slot 0.
        /// </summary>
        private static void GetWorkdays(fBMain f)
        {
            using (new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Workdays")))
            {
                Click(f, "tsmRemoteProgramGet");
                Ui.WaitFor(() => Tables(f) != null && Tables(f)[0].Items.Count == 3);
            }
        }

        [Fact]
        public void FileNewReadsTheChamberAndCancelKeepsTheTables()
        {
            fBMain f = Start();
            using (new Ui.Answers(Ui.Press("OK", "Select Device")))
            {
                Click(f, "tsmFileNew");
                Ui.WaitFor(() => Tables(f) != null);
            }
            TabControl tb = Ui.Field<TabControl>(f, "tbParameter");
            Assert.Equal(new[] { "Temperature", "Humidity" }, tb.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.All(Tables(f), lv => Assert.Equal("Add new ...", lv.Items.Cast<ListViewItem>().Single().Text));
            Assert.Equal("010.077.000.002", Ui.Field<ToolStripStatusLabel>(f, "tssFTPServer").Text);

            ListView[] lvBefore = Tables(f);
            using (new Ui.Answers(Ui.Press("Cancel", "Select Device")))
                Click(f, "tsmFileNew");
            Ui.WaitFor(() => true);
            Assert.Same(lvBefore, Tables(f));
            Exit(f);
        }

        [Fact]
        public void GetFillsTheTablesAndAnEmptySlotSaysSo()
        {
            fBMain f = Start();
            GetWorkdays(f);
            Assert.Equal(new[] { "1", "23.00", "Monday - Friday", "06:00:00", "Active", "On", "Off", "Off" }, Data.Cells(Tables(f)[0].Items[0]));
            Assert.Equal("Add new ...", Tables(f)[0].Items[2].Text);
            Assert.Equal(new[] { "1", "60.00", "Monday - Friday", "06:00:00", "Active", "", "", "" }, Data.Cells(Tables(f)[1].Items[0]));
            Assert.Equal("Workdays", Ui.Field<ToolStripStatusLabel>(f, "tssProgName").Text);

            Tables(f)[0].Focus();
            Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Empty Slot 2"), Ui.Message("This program slot is empty"));
            Click(f, "tsmRemoteProgramGet");
            Ui.WaitFor(() => answers.Given == 3);
            answers.Dispose();
            Exit(f);
        }

        [Fact]
        public void SendWritesTheShownTablesIntoTheChosenSlot()
        {
            fBMain f = Start();
            GetWorkdays(f);
            ListView lv = Tables(f)[1];
            lv.Items[0].SubItems[1].Text = "75.00";

            using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Empty Slot 3"), Ui.Type("Weekend")))
            {
                Click(f, "tsmRemoteProgramSend");
                Ui.WaitFor(() => answers.Given == 3 && File.Exists(Path.Combine(Chamber.Slot(2), "ProgName.txt")));
            }
            Ui.WaitFor(() => Ui.Field<ToolStripStatusLabel>(f, "tssProgName").Text == "Weekend");
            Assert.Equal("Weekend", File.ReadAllText(Path.Combine(Chamber.Slot(2), "ProgName.txt")));
            Assert.Equal(new[] { "ID0x00010101.wpg", "ID0x00010201.wpg", "ProgName.txt" }, Chamber.SlotFiles(2));
            Assert.Equal("No.\tValue\tDay\tH:M:S\tActivity\t1|2|3\r\n0\t75.00\t8\t06000000\t1\t0\r\n",
                File.ReadAllText(Path.Combine(Chamber.Slot(2), "ID0x00010201.wpg")));
            Assert.Equal("No.\tValue\tDay\tH:M:S\tActivity\t1|2|3\r\n0\t296.15\t8\t06000000\t1\t1\r\n1\t291.15\t8\t18000000\t1\t0\r\n",
                File.ReadAllText(Path.Combine(Chamber.Slot(2), "ID0x00010101.wpg")));

            // over a slot that holds another program, after the question
            using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Workdays"), Ui.Message("Override program Workdays with Weekend"), Ui.Type("Holidays")))
            {
                Click(f, "tsmRemoteProgramSend");
                Ui.WaitFor(() => answers.Given == 4 && File.ReadAllText(Path.Combine(Chamber.Slot(0), "ProgName.txt")) == "Holidays");
            }
            Exit(f);
        }

        [Fact]
        public void SendRefusesAnotherChamberTypeAndAnEmptyName()
        {
            fBMain f = Start();
            GetWorkdays(f);
            using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Empty Slot 3"), Ui.Type("")))
            {
                Click(f, "tsmRemoteProgramSend");
                Ui.WaitFor(() => answers.Given == 3);
            }
            Ui.WaitFor(() => Ui.Field<ToolStripStatusLabel>(f, "tssProgName").Text == "Workdays");
            Assert.Empty(Chamber.SlotFiles(2));

            File.WriteAllText(Chamber.AptcomIni, File.ReadAllText(Chamber.AptcomIni).Replace("KBF 240", "MKF 720"));
            using (new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Message("Selected Chamber must be of type : KBF 240")))
                Click(f, "tsmRemoteProgramSend");
            Exit(f);
        }

        [Fact]
        public void DeleteKeepsTheSlotOnCancelAndEmptiesItOnOK()
        {
            fBMain f = Start();
            string[] strFiles = Chamber.SlotFiles(0);
            foreach (string strButton in new[] { "Cancel", "OK" })
            {
                using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Pick("Workdays"), Ui.Message("Delete program Workdays on 010.077.000.002", strButton)))
                {
                    Click(f, "tsmRemoteDeleteProgram");
                    Ui.WaitFor(() => answers.Given == 3 && !Ui.Field<Binder.ProgramWeek.BProgramWeek>(f, "objBProgWeek").enRemoteDeleteProgramStatus.ToString().StartsWith("GetProgramList"));
                }
                Assert.Equal(strButton == "OK" ? new string[0] : strFiles, Chamber.SlotFiles(0));
            }
            Exit(f);
        }

        [Fact]
        public void DeleteAllEmptiesEverySlot()
        {
            fBMain f = Start();
            File.Copy(Path.Combine(Chamber.Slot(0), "ProgName.txt"), Path.Combine(Chamber.Slot(5), "ProgName.txt"));
            using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Message("Delete all programs  on 010.077.000.002")))
            {
                Click(f, "tsmRemoteDeleteAllProgs");
                Ui.WaitFor(() => answers.Given == 2 && Enumerable.Range(0, 8).All(i => Chamber.SlotFiles(i).Length == 0));
            }
            Exit(f);
        }

        [Fact]
        public void ChamberWithoutProgramControllerIsRefused()
        {
            fBMain f = Start();
            File.WriteAllText(Chamber.AptcomIni, File.ReadAllText(Chamber.AptcomIni).Replace("ProgramController=True", "ProgramController=False"));
            using (Ui.Answers answers = new Ui.Answers(Ui.Press("OK", "Select Device"), Ui.Message("The selected chamber has no program functionality")))
            {
                Click(f, "tsmFileNew");
                Ui.WaitFor(() => answers.Given == 2);
            }
            Ui.WaitFor(() => Ui.Field<TabControl>(f, "tbParameter").TabPages.Count == 0);
            Exit(f);
        }

        [Fact]
        public void LibraryDeviceSearchesListTheChamber()
        {
            BTCPIP tcpip = new BTCPIP();
            Assert.Equal(new[] { strChamber }, tcpip.GetZALRONORDirect);
            Assert.Matches("^IP:010.077.000.002 Port:10001 MAC:([0-9a-f]{2}:){5}[0-9a-f]{2}$", Assert.Single(tcpip.GetXPorts));
            Assert.Matches("^IP:010.077.000.002 Port:8000 MAC:([0-9a-f]{2}:){5}[0-9a-f]{2}$", Assert.Single(tcpip.GetWutCOMServer));

            // one search instance used twice: its listener stopped by index, then a new broadcast that is answered
            Binder.TCPIP.UDPLowLevel.BTCPIPUDPLowLevel udp = new Binder.TCPIP.UDPLowLevel.BTCPIPUDPLowLevel();
            for (int i = 0; i < 2; i++)
            {
                System.Threading.Thread[] th = udp.UDPSendBroatcastAndReceiveAnswer(9001, "GetConfigDirect\r\n");
                System.Threading.Thread.Sleep(1000);
                udp.SetStopListener(0);
                Assert.True(th[0].Join(5000));
                Assert.StartsWith("010.077.000.002\t", Assert.Single(udp.GetReceiceStrings));
            }
        }
    }
}
