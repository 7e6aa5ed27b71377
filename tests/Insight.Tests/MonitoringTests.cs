/*
 * Opens a controller through Bench, selects its single MonitorDisplay page, and checks that a
 * monitor point shows the value Bench was given, both as label text and as a plotted graph point.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class MonitoringTests
    {
        private static MonitorDisplay OpenMonitoring(Bench bench)
        {
            bench.OpenController();
            var tab = bench.Find<TabControl>("tabs").TabPages.OfType<MonitorDisplay>().Single();
            bench.Find<TabControl>("tabs").SelectedTab = tab;
            return tab;
        }

        [Fact]
        public void MonitoringShowsTheControllersValuesScaled()
        {
            using (var bench = new Bench("F3:SZ1025B:0310", "F3:A:0=81F4"))
            {
                var tab = OpenMonitoring(bench);
                var point = tab.Controls.OfType<MonitorPoint>().First();
                // Waits until the label has a colon and no timeout text; 81F4 carries magnitude
                // 0x1F4 = 500, which the expected label shows as 50.
                bench.Pump(() => point.Text.Contains(":") && !point.Text.Contains("Timeout"));
                Assert.Equal("Supply Air: 50  F", point.Text);
                Assert.Empty(bench.Messages);
            }
        }
    
        [Fact]
        public void GraphPointDrawsTheValuesOverTime()
        {
            using (var bench = new Bench("F3:SZ1025B:0310", "F3:A:0=81F4"))
            {
                var point = OpenMonitoring(bench).Controls.OfType<MonitorPoint>().First();
                point.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Graph Point").PerformClick();
                // The graph is searched for among the controls of every open form, and Single
                // requires exactly one ZedGraph control among them.
                var graph = Application.OpenForms.Cast<Form>().SelectMany(Bench.All).OfType<ZedGraph.ZedGraphControl>().Single();
                // Two points are awaited because the assertion reads index 1.
                bench.Pump(() => graph.GraphPane.CurveList[0].Points.Count >= 2);
                Assert.Equal(50, graph.GraphPane.CurveList[0].Points[1].Y);
                Assert.Empty(bench.Messages);
            }
        }
    }
}
