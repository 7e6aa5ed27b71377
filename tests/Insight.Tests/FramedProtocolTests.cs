/*
 * Drives the main form's Advanced tabs that use the framed protocol, against the device each Bench
 * is built with. Every test opens its tab the same way, then clicks buttons and uses Pump to wait
 * until an enabled state, label or message text shows that the tab's background work has finished.
 * Backup and restore are checked as a round trip: a saved backup is altered, its CRCs are rebuilt,
 * it is restored, and it is backed up again for a byte comparison. The display test reads the
 * image and about text back over its own TCSbus on the form's serial port. The firmware test
 * builds descriptor files with FirmwareFile.
 */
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
        /// <summary>
        /// Opens the port, polls, picks the first controller from the controller menu, then opens
        /// the tab from the given menu item. The returned control is the first child of the
        /// selected tab page, and the tab's buttons and labels are searched for under it.
        /// </summary>
        private static Control OpenTab(Bench bench, string menu)
        {
            bench.OpenPort();
            bench.Poll(240);
            bench.Menu("controllerTSMI").DropDownItems[0].PerformClick();
            bench.Messages.Clear(); // no data sheet or protocol for this controller
            bench.Menu(menu).PerformClick();
            return bench.Find<TabControl>("tabs").SelectedTab.Controls[0];
        }

        /// <summary>
        /// Waits for the button to become enabled before clicking, because PerformClick does
        /// nothing on a disabled button, and these tabs enable their buttons only after their own
        /// work is done.
        /// </summary>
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
                // The model label is filled in only after the tab has read the controller, so the
                // test waits for it to become non-empty before asserting.
                bench.Pump(() => model.Text != "");
                Assert.Equal("US4020", model.Text);
                Assert.StartsWith("V1014 (", Bench.All(tab).Single(c => c.Name == "controllerVersionValue").Text);

                string backup = Path.Combine(bench.Folder, "first.bak");
                bench.FileToChoose = backup;
                Click(bench, tab, "startCancelButton");
                bench.Pump(() => File.Exists(backup));
                // Loading the saved file through ObdavioBackupFile shows that it passes that
                // class's validity check and records the US4020 model.
                var saved = new ObdavioBackupFile(backup);
                saved.LoadFile();
                Assert.True(saved.IsValid);
                Assert.Equal(ObdavioControllerModel.US4020, saved.Model);

                // Changed settings, with the header's data and header CRCs made anew.
                byte[] changed = File.ReadAllBytes(backup);
                // Byte 20 lies past the 16-byte header, so flipping all of its bits changes the
                // settings data. Both CRCs below therefore have to be made again.
                changed[20] ^= 0xFF;
                var crc = new Crc16Ccitt();
                // The data CRC runs over everything from offset 16 to the end and is stored at
                // offset 12, in the byte order BitConverter uses.
                System.BitConverter.GetBytes(crc.ComputeChecksum(changed, 16, changed.Length - 16)).CopyTo(changed, 12);
                // The header CRC is computed over the bytes before offset 14, which include the
                // data CRC just stored, so it must come after that step.
                System.BitConverter.GetBytes(crc.ComputeChecksum(changed, 14)).CopyTo(changed, 14);
                File.WriteAllBytes(backup, changed);

                ((RadioButton)Bench.All(tab).Single(c => c.Name == "restoreRadioButton")).PerformClick();
                bench.FileToChoose = backup;
                // In restore mode the browse button takes the path from FileToChoose, and Start
                // then restores that file.
                Click(bench, tab, "fileBrowseButton");
                Click(bench, tab, "startCancelButton");
                var message = Bench.All(tab).Single(c => c.Name == "messageRichTextBox");
                // The restore's end is seen only in the message box text, since it produces no
                // file to wait on.
                bench.Pump(() => message.Text.Contains("Restore complete."), 40);

                ((RadioButton)Bench.All(tab).Single(c => c.Name == "backupRadioButton")).PerformClick();
                string again = Path.Combine(bench.Folder, "again.bak");
                bench.FileToChoose = again;
                Click(bench, tab, "startCancelButton");
                bench.Pump(() => File.Exists(again));
                // A second backup must give back exactly the altered bytes, CRCs included. This
                // shows the restore wrote the changed settings to the controller.
                Assert.Equal(changed, File.ReadAllBytes(again));
                Assert.Empty(bench.Messages);
            }
        }
    
        /// <summary>
        /// The device here reports 1013 where the other tests use 1014. The tab must say so in its
        /// message box and keep Start disabled.
        /// </summary>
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
    
        [Fact]
        public void DisplayImageOfTheRightSizeIsSentAndTheBrandingModeSet()
        {
            using (var bench = new Bench("F1:4020:1014:US4020"))
            {
                var tab = OpenTab(bench, "ubiquiSTATDisplayToolStripMenuItem");
                // Refresh reads the current branding settings. The Custom choice becomes enabled
                // only once they have arrived, and the mode read back at first is the OBDAVIO one.
                Click(bench, tab, "refreshButton");
                var custom = (RadioButton)Bench.All(tab).Single(c => c.Name == "Custom_radioButton");
                bench.Pump(() => custom.Enabled);
                Assert.True(((RadioButton)Bench.All(tab).Single(c => c.Name == "ModeOBDAVIO_radioButton")).Checked);

                custom.PerformClick();
                string small = Path.Combine(bench.Folder, "small.png"), image = Path.Combine(bench.Folder, "logo.png");
                new System.Drawing.Bitmap(10, 10).Save(small, System.Drawing.Imaging.ImageFormat.Png);
                // 172 x 45 is the only size the tab takes, as the message for the 10 x 10 image
                // states.
                new System.Drawing.Bitmap(172, 45).Save(image, System.Drawing.Imaging.ImageFormat.Png);
                bench.FileToChoose = small;
                Click(bench, tab, "fileBrowseButton");
                // The wrong size is reported in a message box as soon as the file is chosen,
                // before anything is sent.
                bench.Pump(() => bench.Messages.Count > 0);
                Assert.Equal("Image file dimensions 10 x 10 are invalid; must be 172 x 45", bench.Messages.Single());

                bench.FileToChoose = image;
                Click(bench, tab, "fileBrowseButton");
                Bench.All(tab).Single(c => c.Name == "AboutScreen_textBox").Text = "Call 555-0100";
                Click(bench, tab, "startCancelButton");
                var message = Bench.All(tab).Single(c => c.Name == "messageRichTextBox");
                // The send has finished once the button's text is back to Start and the message
                // box has moved on from the loading notice.
                bench.Pump(() => Bench.All(tab).Single(c => c.Name == "startCancelButton").Text == "Start" && message.Text != "Loading image to controller...");

                // The form's private serial port is fetched by reflection so that a separate
                // TCSbus on the same port can read back what the tab sent.
                var port = (System.IO.Ports.SerialPort)typeof(IForm).GetField("serialPort1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bench.Form);
                var bus = new TCSbus(port, 3, 1000);
                // The user image file read back must equal the PNG file's bytes, so the file
                // reaches the controller unchanged.
                Assert.Equal(File.ReadAllBytes(image), bus.ReadFile(0xF1, ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_IMAGE_FILE, 200, null));
                Assert.Equal("Call 555-0100", bus.ReadProperty(0xF1, ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_BRANDING_ABOUT_TEXT_CSV, BACnet.BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE));

                ((RadioButton)Bench.All(tab).Single(c => c.Name == "ModeNone_radioButton")).PerformClick();
                // Start applies the None mode, and the refresh after it reads the mode back from
                // the controller.
                Click(bench, tab, "startCancelButton");
                Click(bench, tab, "refreshButton");
                bench.Pump(() => custom.Enabled);
                Assert.True(((RadioButton)Bench.All(tab).Single(c => c.Name == "ModeNone_radioButton")).Checked);

                // An upload cancelled part way leaves the custom image mode off.
                var noise = new System.Drawing.Bitmap(172, 45);
                // A fixed seed gives the same noise on every run. Random pixels compress poorly,
                // so this PNG is much larger than the blank one, and the transfer is still running
                // when Cancel is clicked.
                var random = new System.Random(1);
                for (int x = 0; x < 172; x++)
                    for (int y = 0; y < 45; y++)
                        noise.SetPixel(x, y, System.Drawing.Color.FromArgb(random.Next()));
                noise.Save(image, System.Drawing.Imaging.ImageFormat.Png);
                custom.PerformClick();
                bench.FileToChoose = image;
                Click(bench, tab, "fileBrowseButton");
                Click(bench, tab, "startCancelButton");
                var progress = (ProgressBar)Bench.All(tab).Single(c => c.Name == "upgradeProgressBar");
                // Cancel is clicked only once the progress bar has moved, so it interrupts a
                // transfer that is under way.
                bench.Pump(() => progress.Value > 0);
                // While a transfer runs, the same Start button acts as Cancel.
                Click(bench, tab, "startCancelButton");
                bench.Pump(() => message.Text == "Transfer Cancelled.");
                Click(bench, tab, "refreshButton");
                bench.Pump(() => custom.Enabled);
                Assert.True(((RadioButton)Bench.All(tab).Single(c => c.Name == "ModeNone_radioButton")).Checked);
            }
        }
    
        /// <summary>
        /// A firmware file: the 64-byte descriptor (revision 1, version name, time stamp, model,
        /// image length and CRC, descriptor CRC) and the image.
        /// </summary>
        private static byte[] FirmwareFile(string versionName, byte[] image)
        {
            var crc = new Crc16Ccitt();
            var file = new byte[64 + image.Length];
            // Layout written here: revision at 0, the ASCII version name from 1, time stamp at 36,
            // model at 41, image length at 43, image CRC at 47 and descriptor CRC at 62. All other
            // descriptor bytes stay zero.
            file[0] = 1;
            System.Text.Encoding.ASCII.GetBytes(versionName).CopyTo(file, 1);
            System.BitConverter.GetBytes(1577836800u).CopyTo(file, 36);
            System.BitConverter.GetBytes((ushort)4020).CopyTo(file, 41);
            System.BitConverter.GetBytes((uint)image.Length).CopyTo(file, 43);
            System.BitConverter.GetBytes(crc.ComputeChecksum(image)).CopyTo(file, 47);
            // The descriptor CRC covers the first 62 bytes, so it is computed after every other
            // descriptor field has been written.
            System.BitConverter.GetBytes(crc.ComputeChecksum(file, 62)).CopyTo(file, 62);
            image.CopyTo(file, 64);
            return file;
        }

        [Fact]
        public void FirmwareUpgraderSendsTheFileAndTheControllerRunsItsVersion()
        {
            using (var bench = new Bench("F1:4020:1014:US4020"))
            {
                var tab = OpenTab(bench, "firmwareUpgraderToolStripMenuItem");
                var version = Bench.All(tab).Single(c => c.Name == "controllerVersionValue");
                bench.Pump(() => version.Text != "");
                Assert.StartsWith("V1014 (", version.Text);

                string bad = Path.Combine(bench.Folder, "bad.bin"), good = Path.Combine(bench.Folder, "good.bin");
                byte[] file = FirmwareFile("V02.000", new byte[1000]);
                File.WriteAllBytes(good, file);
                // The good file was written before this change. Flipping one bit of the version
                // name at byte 5 makes the descriptor no longer match its CRC, and the tab refuses
                // this copy with a descriptor error.
                file[5] ^= 1;
                File.WriteAllBytes(bad, file);
                bench.FileToChoose = bad;
                Click(bench, tab, "fileBrowseButton");
                bench.Pump(() => bench.Messages.Count > 0);
                Assert.Equal("File failed to load: File descriptor invalid", bench.Messages.Single());
                Assert.False(Bench.All(tab).Single(c => c.Name == "startCancelButton").Enabled);

                bench.FileToChoose = good;
                Click(bench, tab, "fileBrowseButton");
                Assert.Contains("Version:\tV02.000", Bench.All(tab).Single(c => c.Name == "fileDetailsValue").Text);
                Click(bench, tab, "startCancelButton");
                var message = Bench.All(tab).Single(c => c.Name == "messageRichTextBox");
                // After the upgrade, the version label must start with the name written into the
                // descriptor. This shows the controller now reports the new firmware's version.
                bench.Pump(() => message.Text == "Upgrade complete.", 30);
                Assert.StartsWith("V02.000 (", version.Text);
            }
        }
    }
}
