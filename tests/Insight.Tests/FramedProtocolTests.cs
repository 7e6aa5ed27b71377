using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    /// <summary>
    /// The Advanced tabs that speak the framed (DR2) protocol, against a display thermostat that
    /// features_config.json lists.
    /// </summary>
    public class FramedProtocolTests
    {
        private static Control OpenTab(Bench bench, string menu)
        {
            bench.OpenPort();
            bench.Poll(240);
            bench.Menu("controllerTSMI").DropDownItems[0].PerformClick();
            bench.Messages.Clear(); // no data sheet or protocol for this controller
            bench.Menu(menu).PerformClick();
            return bench.Find<TabControl>("tabs").SelectedTab.Controls[0];
        }

        private static void Click(Bench bench, Control tab, string button)
        {
            var b = Bench.All(tab).OfType<Button>().Single(c => c.Name == button);
            bench.Pump(() => b.Enabled);
            b.PerformClick();
        }

        [Fact]
        public void BackupSavesTheUserFileAndRestorePutsItBack()
        {
            using (var bench = new Bench("F1:4020:1014:US4020"))
            {
                var tab = OpenTab(bench, "backupRestoreToolStripMenuItem");
                var model = Bench.All(tab).Single(c => c.Name == "controllerModelValue");
                bench.Pump(() => model.Text != "");
                Assert.Equal("US4020", model.Text);
                Assert.StartsWith("V1014 (", Bench.All(tab).Single(c => c.Name == "controllerVersionValue").Text);

                string backup = Path.Combine(bench.Folder, "first.bak");
                bench.FileToChoose = backup;
                Click(bench, tab, "startCancelButton");
                bench.Pump(() => File.Exists(backup));
                var saved = new ObdavioBackupFile(backup);
                saved.LoadFile();
                Assert.True(saved.IsValid);
                Assert.Equal(ObdavioControllerModel.US4020, saved.Model);

                // Changed settings, with the header's data and header CRCs made anew.
                byte[] changed = File.ReadAllBytes(backup);
                changed[20] ^= 0xFF;
                var crc = new Crc16Ccitt();
                System.BitConverter.GetBytes(crc.ComputeChecksum(changed, 16, changed.Length - 16)).CopyTo(changed, 12);
                System.BitConverter.GetBytes(crc.ComputeChecksum(changed, 14)).CopyTo(changed, 14);
                File.WriteAllBytes(backup, changed);

                ((RadioButton)Bench.All(tab).Single(c => c.Name == "restoreRadioButton")).PerformClick();
                bench.FileToChoose = backup;
                Click(bench, tab, "fileBrowseButton");
                Click(bench, tab, "startCancelButton");
                var message = Bench.All(tab).Single(c => c.Name == "messageRichTextBox");
                bench.Pump(() => message.Text.Contains("Restore complete."), 40);

                ((RadioButton)Bench.All(tab).Single(c => c.Name == "backupRadioButton")).PerformClick();
                string again = Path.Combine(bench.Folder, "again.bak");
                bench.FileToChoose = again;
                Click(bench, tab, "startCancelButton");
                bench.Pump(() => File.Exists(again));
                Assert.Equal(changed, File.ReadAllBytes(again));
                Assert.Empty(bench.Messages);
            }
        }
    
        [Fact]
        public void AVersionThatTheFeaturesFileDoesNotListIsRefused()
        {
            using (var bench = new Bench("F1:4020:1013:US4020"))
            {
                var tab = OpenTab(bench, "backupRestoreToolStripMenuItem");
                var message = Bench.All(tab).Single(c => c.Name == "messageRichTextBox");
                bench.Pump(() => message.Text.Contains("not supportted"));
                Assert.False(Bench.All(tab).Single(c => c.Name == "startCancelButton").Enabled);
            }
        }
    }
}
