using System.IO;
using System.Linq;
using System.Windows.Forms;
using Insight;
using Insight.Tests;
using Xunit;

namespace LoadAndBalanceII.Tests
{
    /// <summary>
    /// Test And Balance, opened from the main window's Modules menu.
    /// </summary>
    public class BalanceWindowTests
    {
        private static MainForm Open(Bench bench)
        {
            bench.OpenPort();
            bench.Menu("sz1025BTSMI").PerformClick();
            return Application.OpenForms.OfType<MainForm>().Single();
        }

        private static void Click(MainForm balance, string item)
        {
            // Only items directly under top-level items are searched, so top-level items and
            // deeper submenus cannot be clicked here.
            Bench.All(balance).OfType<MenuStrip>().Single().Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(m => m.Name == item).PerformClick();
        }

        private static Zone OnlyZone(MainForm balance)
        {
            // Cast throws if a page is not a Zone, and Single fails unless exactly one zone is
            // open.
            return Bench.All(balance).OfType<TabControl>().First().TabPages.Cast<Zone>().Single();
        }

        [Fact]
        public void NewZoneFindsTheSupportedControllersAndTheZoneFileBringsThemBack()
        {
            // Controllers answer at F3, F4 and F5, with a starting word for F4. The 4020 at F5 is
            // absent from the expected list, and each name carries its address in decimal (F3 is
            // 243).
            using (var bench = new Bench("F3:SZ1025B:0310", "F4:SZ1018:0310", "F5:4020:1014", "F4:L:0=80FF"))
            {
                var balance = Open(bench);
                // Opening the module hides the main window, and closing it at the end shows the
                // main window again.
                Assert.False(bench.Form.Visible);
                Click(balance, "newZoneItem");
                var zone = OnlyZone(balance);
                Assert.Equal(new[] { "SZ1025B-5-243", "SZ1018-5-244" }, zone.getControllerList().Select(c => c.ControllerName).ToArray());
                var sz1018 = zone.getControllerList()[1];
                bench.Pump(() => Bench.All(sz1018).Any(c => c.Text == "90 °F"));

                string file = Path.Combine(bench.Folder, "zones.xml");
                // Bench's timer fills the save dialog with this file once the dialog has been open
                // for one tick.
                bench.FileToChoose = file;
                Click(balance, "saveItem");
                Assert.Contains("<SerialPort>COM5</SerialPort>", File.ReadAllText(file));
                var place = sz1018.Location;

                Bench.All(zone).OfType<SplitContainer>().First().ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Close Zone").PerformClick();
                Assert.Empty(Bench.All(balance).OfType<TabControl>().First().TabPages);

                bench.FileToChoose = file;
                Click(balance, "openItem");
                // The open dialog is answered through BeginInvoke, so the loop pumps until Bench
                // has taken FileToChoose and a Zone exists.
                bench.Pump(() => bench.FileToChoose == null && Bench.All(balance).OfType<Zone>().Any());
                zone = OnlyZone(balance);
                Assert.Equal(new[] { "SZ1025B-5-243", "SZ1018-5-244" }, zone.getControllerList().Select(c => c.ControllerName).ToArray());
                Assert.Equal(place, zone.getControllerList()[1].Location);
                bench.Pump(() => Bench.All(zone.getControllerList()[1]).Any(c => c.Text == "90 °F"));

                balance.Close();
                Assert.True(bench.Form.Visible);
                Assert.Equal("Serial Port is Open", bench.Find<Label>("portStatus").Text);
                // serialPort1 is private to IForm, so reflection reads it to confirm the port
                // stayed open after the module closed.
                var port = (System.IO.Ports.SerialPort)typeof(IForm).GetField("serialPort1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bench.Form);
                Assert.True(port.IsOpen);
                Assert.Empty(bench.Messages);
            }
        }
    
        [Fact]
        public void OneControllerIsProgrammedAndAGroupGetsTheFirstOnesValues()
        {
            // The starting word sets F4's O word at bit 2 to 8001, which the first check field
            // shows as ticked.
            using (var bench = new Bench("F4:SZ1018:0310", "F6:SZ1018:0310", "F4:O:2=8001"))
            {
                var balance = Open(bench);
                Click(balance, "newZoneItem");
                var zone = OnlyZone(balance);
                var first = zone.getControllerList()[0];
                var tab = first.getProgramTabs()[0];
                bench.Pump(() => !tab.ReadRequired);

                // A controller's Program Controller menu opens its program tabs; Write puts a change there.
                first.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Program Controller").PerformClick();
                var window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Program SZ1018-5-244");
                var minimum = (CheckBox)Bench.All(tab).OfType<CheckPDC>().Single(p => p.ToString().StartsWith("Enable Minimum Position")).Controls[0];
                Assert.True(((CheckBox)Bench.All(tab).OfType<CheckPDC>().First().Controls[0]).Checked);
                // Shown asserts that the check box has a size and lies within its containers
                // before it is ticked.
                Bench.Shown(minimum).Checked = true;
                Bench.Shown(Bench.All(tab).OfType<Button>().Single(b => b.Text == "Write")).PerformClick();
                bench.Wait(2);
                window.Close();

                // Group program: the second controller ticked gets the first one's values.
                var functions = Bench.All(zone).OfType<TabControl>().Single(t => t.Name == "functionTabs");
                functions.SelectedTab = functions.TabPages["programTab"];
                var group = Bench.All(zone).OfType<CheckBox>().Single(c => c.Text == "SZ1018-5-246");
                Bench.Shown(group).Checked = true;
                // The same check box must still be reachable with the zone's program tab selected.
                Bench.Shown(minimum);
                Bench.Shown(Bench.All(zone).OfType<Button>().First(b => b.Text == "Write All")).PerformClick();
                bench.Wait(3);
                functions.SelectedTab = functions.TabPages["monitorTab"];
                // Closing the zone releases COM5, which Ask then opens for itself.
                Bench.All(zone).OfType<SplitContainer>().First().ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Close Zone").PerformClick();
                Assert.Equal("A8001", Bench.Ask(">F4y1000"));
                Assert.Equal("A8001", Bench.Ask(">F6o0004"));
                Assert.Equal("A8001", Bench.Ask(">F6y1000"));
                balance.Close();
            }
        }
    
        [Fact]
        public void AZoneFileNamingAMissingPortIsMappedToOneThatIsThere()
        {
            using (var bench = new Bench("F4:SZ1018:0310", "F4:L:0=80FF"))
            {
                var balance = Open(bench);
                string file = Path.Combine(bench.Folder, "zones.xml");
                // The file names COM9, a port missing here, so opening the file asks for a
                // replacement port.
                File.WriteAllText(file, "<Zones><Zone><Name>Lab</Name><Controllers><Panel1><Controller><Name>SZ1018-9-244</Name>"
                    + "<SerialPort>COM9</SerialPort><Address>F4</Address><Type>SZ1018</Type><Location.X>0</Location.X>"
                    + "<Location.Y>0</Location.Y></Controller></Panel1><Panel2/></Controllers></Zone></Zones>");
                bench.FileToChoose = file;
                Click(balance, "openItem");
                // The PortMapper can sit inside any open form, so the controls of every form are
                // searched until it appears.
                bench.Pump(() => Application.OpenForms.Cast<Form>().SelectMany(Bench.All).OfType<PortMapper>().Any());
                var mapper = Application.OpenForms.Cast<Form>().SelectMany(Bench.All).OfType<PortMapper>().Single();
                Bench.All(mapper).OfType<ComboBox>().Single().Text = "COM5";
                ((Button)Bench.All(mapper).Single(c => c.Name == "submitBtn")).PerformClick();

                var controller = OnlyZone(balance).getControllerList().Single();
                Assert.Equal("COM5", controller.PortName);
                bench.Pump(() => Bench.All(controller).Any(c => c.Text == "90 °F"));
                // Pause and resume are clicked in turn. The final check is that no message box was
                // shown at any point.
                Click(balance, "pauseItem");
                Click(balance, "resumeItem");
                balance.Close();
                Assert.Empty(bench.Messages);
            }
        }
    }
}
