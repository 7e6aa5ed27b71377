/*
 * Walks through one controller's schedule pages in turn: a Monday start time, a holiday's periods,
 * and the clock. Each part changes or clears a field, reads it again and compares. Reads and
 * writes go through the private msgList queue, found by reflection, and the waits watch for it to
 * empty. Buttons are found by a numeric Name per action.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void SchedulesAreReadAndWrittenAndTheClockSetToPcTime()
        {
            using (var bench = new Bench("F3:SZ1025B:0310", "F3:E:0=81E0", "F3:P:6=8014"))
            {
                bench.OpenController();
                var tab = bench.Find<TabControl>("tabs").TabPages.OfType<Schedule>().Single();
                bench.Find<TabControl>("tabs").SelectedTab = tab;
                var pages = Bench.All(tab).OfType<TabControl>().First();
                var schedules = pages.TabPages.Cast<TabPage>().Single(p => p.Text == "Schedules");
                pages.SelectedTab = schedules;
                var monday = Bench.All(schedules).OfType<TimeField>().First().Controls.OfType<TextBox>().Single();
                bench.Pump(() => monday.Text != "");
                // Bench was given the E word 81E0, which has magnitude 0x1E0 = 480 and appears as
                // 480 minutes past midnight, 08:00.
                Assert.Equal("08:00", monday.Text);

                var write = Bench.All(schedules).OfType<Button>().Single(b => b.Name == "1");
                bench.Pump(() => write.Enabled);
                monday.Text = "09:30";
                write.PerformClick();
                // The panel that holds a StatusStrip serves as the writing indicator, and the wait
                // ends when that panel is hidden.
                var writing = Bench.All(schedules).OfType<Panel>().Single(p => p.Controls.OfType<StatusStrip>().Any());
                bench.Pump(() => !writing.Visible);
                Bench.All(schedules).OfType<Button>().Single(b => b.Name == "0").PerformClick();
                bench.Pump(() => monday.Text == "09:30");

                // Holiday 1: two periods (month, day, days) written read back.
                var queue = (System.Collections.ArrayList)typeof(Schedule).GetField("msgList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tab);
                var holiday = pages.TabPages.Cast<TabPage>().Single(p => p.Text == "Holiday 1");
                pages.SelectedTab = holiday;
                var periods = Bench.All(holiday).OfType<HTextBox>().Take(6).ToArray();
                var written = new[] { "12", "25", "2", "7", "4", "1" };
                // Take(6) limits the check to the fields of the first two periods, and the initial
                // read must finish before they are overwritten.
                bench.Pump(() => queue.Count == 0 && periods.All(p => p.Text != ""));
                for (int i = 0; i < periods.Length; i++)
                    periods[i].Text = written[i];
                Bench.All(holiday).OfType<Button>().Single(b => b.Name == "3").PerformClick();
                bench.Pump(() => queue.Count == 0);
                Bench.All(holiday).OfType<Button>().Single(b => b.Name == "2").PerformClick();
                bench.Pump(() => queue.Count == 0 && periods.All(p => p.Text != ""));
                Assert.Equal(written, periods.Select(p => p.Text).ToArray());

                // The clock page is found by its To PC Time button, not by its page text.
                var clock = pages.TabPages.Cast<TabPage>().Single(p => Bench.All(p).Any(c => c.Text == "To PC Time"));
                pages.SelectedTab = clock;
                Bench.All(clock).OfType<Button>().Single(b => b.Text == "To PC Time").PerformClick();
                var date = Bench.All(clock).OfType<TextBox>().Single(t => t.Name == "Date");
                var read = Bench.All(clock).OfType<Button>().Single(b => b.Name == "6");
                bench.Pump(() => queue.Count == 0);
                // Clearing the date first makes the next wait depend on a fresh read.
                date.Text = "";
                read.PerformClick();
                bench.Pump(() => date.Text != "");
                // The clock read goes on to read the standalone-holiday flag.
                bench.Pump(() => queue.Count == 0);
                // The date is expected in MM-dd-yy form, and the Day combo box must show the
                // English DayOfWeek name.
                Assert.Equal(System.DateTime.Now.ToString("MM-dd-yy"), date.Text);
                Assert.Equal(System.DateTime.Now.DayOfWeek.ToString(), Bench.All(clock).OfType<ComboBox>().Single(c => c.Name == "Day").Text);
                Assert.Empty(bench.Messages);
            }
        }
    }
}
