/*
 * Runs the ZigBee tab against a Bench built with --zigbee. It lists a node's children, reads a
 * firmware version, sets and then reads back a PAN ID, and finally starts a network poll. Press
 * waits until a button is enabled before clicking it, so each request starts only after the tab
 * enables that button again.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class ZigbeeTests
    {
        [Fact]
        public void GetsShowANodesSettingsAndASetChangesWhatTheNextGetReturns()
        {
            using (var bench = new Bench("--zigbee"))
            {
                bench.OpenPort();
                bench.Menu("zigbeeTSMI").PerformClick();
                var tab = bench.Find<TabControl>("tabs").TabPages.OfType<ZigBee>().Single();
                bench.Find<TabControl>("tabs").SelectedTab = tab;
                // Control returns the first descendant of the tab that has the given type and
                // Name.
                T Control<T>(string name) where T : Control => Bench.All(tab).OfType<T>().First(c => c.Name == name);
                void Press(string name)
                {
                    var button = Control<Button>(name);
                    bench.Pump(() => button.Enabled);
                    button.PerformClick();
                }

                Press("btnGetZigbeeChildren");
                bench.Pump(() => Control<ListBox>("lstZigbeeChildren").Items.Count == 2);
                Assert.Equal(new[] { "1A2B", "3C4D" }, Control<ListBox>("lstZigbeeChildren").Items.Cast<string>().ToArray());

                Control<NumericUpDown>("numZigbeeAddress").Value = 0x1A2B;
                Press("btnGetFirmwareVersion");
                bench.Pump(() => Control<TextBox>("tboxFirmwareVersion").Text != "");
                Assert.Equal("V1.05", Control<TextBox>("tboxFirmwareVersion").Text);

                Control<NumericUpDown>("numPanID").Value = 0x4321;
                Press("btnSetPanID");
                bench.Wait(1);
                Press("btnGetPanID");
                bench.Pump(() => Control<NumericUpDown>("numPanID").Value != 0);
                Assert.Equal(0x4321, Control<NumericUpDown>("numPanID").Value);
                Assert.Empty(bench.Messages);

                // Poll Network: the Network_View window finds the gateway's two nodes while the
                // program asks the user to wait.
                bench.Patience = 60;
                Control<NumericUpDown>("numZigbeeAddress").Value = 0;
                Press("btnPollZigbee");
                // Messages must hold the wait notice and then the two-routers text, in that order,
                // and a Network_View form must be open and visible.
                Assert.Equal(new[] { "Please wait until window loads!", "2 Routers" }, bench.Messages);
                Assert.True(Application.OpenForms.OfType<Network_View>().Single().Visible);
            }
        }
    }
}
