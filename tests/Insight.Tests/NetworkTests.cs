/*
 * Drives the network side of the main window through Bench: opening and closing the serial port,
 * polling, opening a controller, changing its address, editing its protocol and loading a data
 * sheet with File > Open. Reflection reaches members that are not public, such as IForm's serial
 * port field and the protected key-press handler.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void PollNetworkListsTheControllersThatAnswer()
        {
            // The assertions expect the controllers given as F1 and F3 to appear at addresses 241
            // and 243, the decimal values of hex F1 and F3.
            using (var bench = new Bench("F1:4020:1014", "F3:SZ1025B:0310"))
            {
                bench.OpenPort();
                bench.Poll(240);
                // One poll fills three places that are checked together: the controller menu, the
                // address combo box and the list panel, which alone adds the version.
                Assert.Equal(new[] { "4020 Address 241", "SZ1025B Address 243" },
                    bench.Menu("controllerTSMI").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                Assert.Equal(new[] { "241", "243" }, bench.Find<ComboBox>("addressCB").Items.Cast<string>().ToArray());
                Assert.Equal(new[] { "4020 Version 1014 Address 241", "SZ1025B Version 0310 Address 243" },
                    bench.Find<Panel>("contListPanel").Controls.Cast<Control>().Select(c => c.Text).ToArray());
                Assert.Equal(2, bench.Find<Panel>("contPanel").Controls.OfType<OBDAVIOController>().Count());
            }
        }

        [Fact]
        public void OpeningAControllerLoadsItsDataSheetAndProtocol()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                bench.OpenController();
                // Opening a controller adds its Monitoring, Schedules and Programming pages after
                // the Network page.
                Assert.Equal(new[] { "Network", "Monitoring", "Schedules", "Programming" },
                    bench.Find<TabControl>("tabs").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                bench.Menu("protocolTSMI").PerformClick();
                Assert.StartsWith("Protocol for SZ1025B V0310", bench.Find<RichTextBox>("rtfBox").Text);
                Assert.EndsWith("Controller SZ1025B Version 0310 Address: 243", bench.Form.Text);
            }
        }
    
        [Fact]
        public void ChangeAddressMovesTheControllerToTheNewAddress()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                bench.OpenPort();
                bench.Poll(240);
                var icon = bench.Find<Panel>("contPanel").Controls.OfType<OBDAVIOController>().Single();
                // After this menu item is clicked, the icon holds a ComboBox, which the test fills
                // with the new address.
                icon.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Change Address").PerformClick();
                var box = icon.Controls.OfType<ComboBox>().Single();
                box.Text = "250";
                bench.Answer = DialogResult.Yes;
                // OnKeyPress is protected on Control, so it is invoked by reflection with a
                // carriage return to act as Enter; Answer was set to Yes first, and Messages must
                // then hold only the confirmation question.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(box, new object[] { new KeyPressEventArgs('\r') });
                Assert.Equal(new[] { "Are you sure you want to change the controller address?" }, bench.Messages);

                // A second poll must list the controller only at 250, not at its old address 243.
                bench.Poll(240);
                Assert.Equal(new[] { "SZ1025B Address 250" },
                    bench.Menu("controllerTSMI").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            }
        }
    
        [Fact]
        public void EditedProtocolIsSavedOverItsFileAndReloaded()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                bench.Provide("SZ1025BcontrollerV310.ds");
                // Provide returns a path, and a later assertion reads the saved protocol back from
                // that path.
                string protocol = bench.Provide("SZ1025BV0310.rtf");
                bench.OpenPort();
                bench.Poll(240);
                bench.Menu("controllerTSMI").DropDownItems[0].PerformClick();
                bench.Menu("editProtocolTSMI").PerformClick();
                var text = bench.Find<RichTextBox>("rtfBox");
                Assert.False(text.ReadOnly);
                text.Text = text.Text.Replace("Setpoints", "Set points");
                bench.Menu("saveProtocolTSMI").PerformClick();
                // Saving makes the box read-only again; the checks then find the edit both in the
                // file on disk and in the reloaded text.
                Assert.True(text.ReadOnly);
                Assert.Contains("Set points", System.IO.File.ReadAllText(protocol));
                Assert.Contains("Parameter \"T\" : Set points", text.Text);
                Assert.Empty(bench.Messages);
            }
        }

        [Fact]
        public void PortTabOpensClosesAndSetsTheBaudRate()
        {
            using (var bench = new Bench())
            {
                // serialPort1 is a private field of IForm, read by reflection so that the port's
                // own IsOpen and BaudRate can be checked.
                var port = (System.IO.Ports.SerialPort)typeof(IForm).GetField("serialPort1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bench.Form);
                bench.OpenPort();
                Assert.True(port.IsOpen);
                bench.Find<ComboBox>("baudRateCB").SelectedItem = "19200";
                Assert.Equal(19200, port.BaudRate);
                bench.Find<Button>("closePortBtn").PerformClick();
                Assert.False(port.IsOpen);
                Assert.Equal("Serial Port is Closed", bench.Find<Label>("portStatus").Text);
            }
        }
    
        [Fact]
        public void FileOpenLoadsADataSheet()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                bench.OpenPort();
                // FileToChoose is set before the Open item is clicked, and the resulting tab pages
                // must match those from opening the controller directly.
                bench.FileToChoose = bench.Provide("SZ1025BcontrollerV310.ds");
                bench.Menu("openTSMI").PerformClick();
                Assert.Equal(new[] { "Network", "Monitoring", "Schedules", "Programming" },
                    bench.Find<TabControl>("tabs").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
            }
        }
    }
}
