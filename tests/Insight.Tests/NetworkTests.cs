using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void PollNetworkListsTheControllersThatAnswer()
        {
            using (var bench = new Bench("F1:4020:1014", "F3:SZ1025B:0310"))
            {
                bench.OpenPort();
                bench.Poll(240);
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
                bench.Provide("SZ1025BcontrollerV310.ds");
                bench.Provide("SZ1025BV0310.rtf");
                bench.OpenPort();
                bench.Poll(240);
                bench.Menu("controllerTSMI").DropDownItems[0].PerformClick();
                Assert.Equal(new[] { "Network", "Monitoring", "Programming" },
                    bench.Find<TabControl>("tabs").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                bench.Menu("protocolTSMI").PerformClick();
                Assert.StartsWith("Protocol for SZ1025B V0310", bench.Find<RichTextBox>("rtfBox").Text);
                Assert.EndsWith("Controller SZ1025B Version 0310 Address: 243", bench.Form.Text);
            }
        }
    }
}
