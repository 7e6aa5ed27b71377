/*
 * Opens a controller's parameters tab and drives its rows through private arrays of text boxes,
 * labels and check boxes, reached with Field. A row is marked by its check box and then written or
 * read with a button. The test waits for the check box to clear before it looks at the result.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class ParametersTests
    {
        /// <summary>
        /// Looks up a private instance field by name on the owner's runtime type and casts its
        /// value to T; an unknown name makes GetField return null, and the call then throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static ParamTab OpenParameters(Bench bench, int parameter)
        {
            bench.OpenController();
            bench.Menu("parametersTSMI").PerformClick();
            var tab = bench.Find<TabControl>("tabs").TabPages.OfType<ParamTab>().Single();
            bench.Find<TabControl>("tabs").SelectedTab = tab;
            // SelectedIndex chooses which ParamBox entry the rows show; the tests use 0 and 2.
            Field<ComboBox>(tab, "ParamBox").SelectedIndex = parameter;
            return tab;
        }

        [Fact]
        public void WriteSelectedThenReadSelectedGivesTheWrittenValue()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                var tab = OpenParameters(bench, 0);
                var selected = Field<CheckBox[]>(tab, "selected");
                Field<TextBox[]>(tab, "inBox")[1].Text = "55.5";
                // 55.5 becomes magnitude 0x22B = 555 with bit 15 set, which is the same factor of
                // ten and the same sign bit that the other raw words in these tests show.
                Assert.Equal("822B", Field<TextBox[]>(tab, "inBoxRaw")[1].Text);
                selected[1].Checked = true;
                Field<Button>(tab, "Write").PerformClick();
                bench.Pump(() => !selected[1].Checked);

                selected[1].Checked = true;
                Field<Button>(tab, "Read").PerformClick();
                bench.Pump(() => !selected[1].Checked);
                Assert.Equal("822B", Field<Label[]>(tab, "outBoxRaw")[1].Text);
                Assert.Equal("55.5", Field<Label[]>(tab, "outBoxScaled")[1].Text);

                // A larger window lays the rows out again, and they stay on the tab.
                bench.Form.Height += 100;
                var variable = Field<Label[]>(tab, "varLabel")[1];
                Assert.Contains(variable, tab.Controls.Cast<Control>());
                Assert.NotEqual("", variable.Text);
                Assert.Empty(bench.Messages);
            }
        }
    
        [Fact]
        public void ExtendedParametersCarryFloats()
        {
            using (var bench = new Bench("F3:SZ1025B:0310"))
            {
                var tab = OpenParameters(bench, 2);
                var selected = Field<CheckBox[]>(tab, "selected");
                Field<TextBox[]>(tab, "inBox")[0].Text = "2.5";
                // Entry 2 carries floats: 2.5 is 0x40200000 as an IEEE 754 single.
                Assert.Equal("40200000", Field<TextBox[]>(tab, "inBoxRaw")[0].Text);
                selected[0].Checked = true;
                Field<Button>(tab, "Write").PerformClick();
                bench.Pump(() => !selected[0].Checked);
                // After the write, the raw output shows A; Trim drops the surrounding whitespace.
                Assert.Equal("A", Field<Label[]>(tab, "outBoxRaw")[0].Text.Trim());

                // Read All then leaves 2.5 in the raw output label rather than a hex word.
                Field<Button>(tab, "btnReadAll").PerformClick();
                bench.Pump(() => !selected[0].Checked);
                Assert.Equal("2.5", Field<Label[]>(tab, "outBoxRaw")[0].Text);
                Assert.Empty(bench.Messages);
            }
        }
    }
}
