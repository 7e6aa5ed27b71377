/*
 * Opens a controller's programming tab, waits for the shown page to read, then writes a changed
 * cooling value and reads it back. The private msgList queue is reached by reflection, and an
 * empty queue is taken to mean the write has finished.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class ProgrammingTests
    {
        [Fact]
        public void PageReadsWhenShownAndWritePagePutsItsValuesInTheController()
        {
            using (var bench = new Bench("F3:SZ1025B:0310", "F3:T:0=82D0"))
            {
                bench.OpenController();
                var tab = bench.Find<TabControl>("tabs").TabPages.OfType<ProgramTab>().Single();
                bench.Find<TabControl>("tabs").SelectedTab = tab;
                var cooling = Bench.All(tab).OfType<EditPDC>().Single().Controls.OfType<TextBox>().Single();
                var page = tab.getTabControl().SelectedTab;
                bench.Pump(() => cooling.Text != "" && Bench.All(page).OfType<Button>().All(b => b.Enabled));
                // The raw word 82D0 given to Bench has magnitude 0x2D0 = 720, which is shown as
                // 72.
                Assert.Equal("72", cooling.Text);

                cooling.Text = "65";
                Bench.All(page).OfType<Button>().Single(b => b.Text == "&Write Page").PerformClick();
                var queue = (System.Collections.ArrayList)typeof(ProgramTab).GetField("msgList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tab);
                bench.Pump(() => queue.Count == 0);
                // The box is emptied so that the next wait can end only after the read puts a
                // value back.
                cooling.Text = "";
                Bench.All(page).OfType<Button>().Single(b => b.Text == "&Read Page").PerformClick();
                bench.Pump(() => cooling.Text != "");
                Assert.Equal("65", cooling.Text);
                Assert.Empty(bench.Messages);
            }
        }
    }
}
