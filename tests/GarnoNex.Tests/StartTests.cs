using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarnoNex.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsWritesOptionsAndExits()
        {
            fBMain f = Ui.NewMain();

            Assert.Equal("ZALRONOR Week Program Editor  V 1.0.0.0", f.Text);
            string strMenus = "";
            foreach (ToolStripItem item in Ui.Field<MenuStrip>(f, "msMenue").Items)
                strMenus += item.Text + " ";
            Assert.Equal("File Remote Help ", strMenus);

            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(Binder.CommonStaticConstant.BCommonStaticConstant.GetExePath, "GarnoNex.xml"));
            Assert.Equal("GarnoNex", xml.DocumentElement.Name);
            Assert.Equal("30", xml.SelectSingleNode("//Option/i32StepsPerProgramMaxCount").InnerText);
            Assert.Equal(Path.Combine(Binder.CommonStaticConstant.BCommonStaticConstant.GetExePath, "Images", "Programeditor.ico"), xml.SelectSingleNode("//Option/strPathProgIcon").InnerText);

            Ui.Field<ToolStripMenuItem>(f, "tsmFileExit").PerformClick();
            Assert.True(f.IsDisposed);
            Assert.False(Ui.Field<Timer>(f, "thFormCheckCyclic1Sec").Enabled);
        }
    }
}
