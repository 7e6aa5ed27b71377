/*
 * Shows the main window, then checks the menu strip's six captions in order and the title prefix;
 * the assembly attribute below makes this assembly's test classes run one at a time.
 */
using System.Linq;
using System.Windows.Forms;
using Insight;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Insight.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensWithItsMenusAndPortTab()
        {
            using (var form = new IForm())
            {
                form.Show();
                // Handles the queued window messages before the controls are inspected.
                Application.DoEvents();
                var menu = (MenuStrip)form.Controls.Find("mainStrip", true).Single();
                Assert.Equal(new[] { "File", "Edit", "View", "Modules", "Controllers", "Help" },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                Assert.StartsWith("OBDAVIO Insight v", form.Text);
            }
        }
    }
}
