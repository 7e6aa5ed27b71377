/*
 * Builds controllers through ControllerFactory and checks the PDC fields on their first program
 * tab, with no window or serial port. Read plays the controller: it answers every message in the
 * tab's read list from a small table of words keyed by letter and bit number. Each test sets only
 * the words it needs and lets the rest default. It then compares a field's text, colour,
 * visibility or data with the write message that field would send.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LoadAndBalanceII;
using Xunit;

namespace LoadAndBalanceII.Tests
{
    /// <summary>
    /// The balance part's models as ControllerFactory makes them: their program displays, the
    /// modifiers the controller applies, and the messages and scaling of their PDCs.
    /// </summary>
    public class BalanceModelTests
    {
        private static ProgramDisplaySection Program(string controller)
        {
            return ControllerFactory.Instance.getController(controller).getProgramTabs()[0];
        }

        private static T Field<T>(ProgramDisplaySection tab, string name) where T : PDC
        {
            // A name matches only when a space follows it at the start of the PDC's ToString.
            // Single throws unless exactly one field of type T matches.
            return Insight.Tests.Bench.All(tab).OfType<T>().Single(p => p.ToString().StartsWith(name + " "));
        }

        /// <summary>
        /// Answers the tab's read list from the given words ("U0" = "8008"), 8000 otherwise.
        /// </summary>
        private static void Read(ProgramDisplaySection tab, Dictionary<string, string> words)
        {
            // Each read message is a letter and a hex bit mask. The key is the upper-case letter
            // plus the mask's bit number, so "o0004" becomes "O2" and a mask of 0400 becomes bit
            // 10.
            string[] replies = tab.getReadMessageList().Select(m =>
            {
                int mask = int.Parse(m.Substring(1), System.Globalization.NumberStyles.HexNumber);
                string key = m.Substring(0, 1).ToUpper() + System.Math.Log(mask, 2);
                // Words missing from the table are answered as 8000.
                return "A" + (words.ContainsKey(key) ? words[key] : "8000") + "??\r";
            }).ToArray();
            tab.ProcessReadResponse(replies);
        }

        [Fact]
        public void AirflowSetpointScalesByTheDuctAndReadsBackWhatItWrites()
        {
            var tab = Program("COM5:243:SZ1025B:310");
            // Round duct of 8 inches, K factor 1.00: the airflow range is 0 to about 1398 CFM.
            Read(tab, new Dictionary<string, string> { { "U1", "8008" }, { "N3", "8200" }, { "N2", "8001" } });
            var maxHeat = Field<EditPDC>(tab, "Max Heat Airflow");
            Assert.Equal("700", maxHeat.Text);
            // The write message pairs the upper-case letter and N3's mask (0008) with the word
            // that was read. When the text changes, the word is worked out again from the new
            // value.
            Assert.Equal("N0008" + "8200", maxHeat.getOBDAVIOWriteMsg());

            maxHeat.Text = "1000";
            Assert.Equal("N0008" + "82DC", maxHeat.getOBDAVIOWriteMsg());
        }

        [Fact]
        public void SignMagnitudeWordsScaleBothWays()
        {
            var tab = Program("COM5:243:SZ1025B:310");
            // Only R10 is given, as 01FF. The field shows -25 and writes that word back unchanged
            // under mask 0400.
            Read(tab, new Dictionary<string, string> { { "R10", "01FF" } });
            var calibration = Field<TempPDC>(tab, "Setpoint Calibration");
            Assert.Equal("-25", calibration.Text);
            Assert.Equal("R0400" + "01FF", calibration.getOBDAVIOWriteMsg());

            // A differential offset (SZ1018's calibration): raw 0 is no offset, and a value read
            // is written back as the same word.
            tab = Program("COM5:243:SZ1018:310");
            var offset = Insight.Tests.Bench.All(tab).OfType<TempPDC>().Single(p => p.ToString() == "Calibration Offset C11");
            // With an empty table every word is 8000, which this field shows as 0.
            Read(tab, new Dictionary<string, string>());
            Assert.Equal("0", offset.Text);
            Read(tab, new Dictionary<string, string> { { "C11", "0005" } });
            Assert.Equal("-2.9", offset.Text);
            Assert.Equal("C0800" + "0005", offset.getOBDAVIOWriteMsg());
        }

        [Fact]
        public void ControllerHighlightsValuesOutOfRangeAndHidesFieldsByTheirConditions()
        {
            var tab = Program("COM5:243:SZ1025B:310");
            Read(tab, new Dictionary<string, string>());
            var high = Field<TempPDC>(tab, "High");
            // 95 turns the field orange and 70 clears it, so the controller recolours the field on
            // each text change.
            high.Text = "95";
            Assert.Equal(Color.Orange, high.BackColor);
            high.Text = "70";
            Assert.NotEqual(Color.Orange, high.BackColor);

            var remote = Field<TempPDC>(tab, "Remote Zone");
            // Remote Zone stays hidden until S10 reads 8001. Setpoint Source then writes that same
            // word back.
            Assert.False(remote.IsVisible);
            Read(tab, new Dictionary<string, string> { { "S10", "8001" } });
            Assert.True(remote.IsVisible);
            Assert.Equal("S0400" + "8001", Field<SelectPDC>(tab, "Setpoint Source").getOBDAVIOWriteMsg());
        }

        [Fact]
        public void CheckFieldsReadAndWriteTheirBit()
        {
            var tab = Program("COM5:243:SZ1018:310");
            // The field is found before any read. The read list uses the lower-case letter, and
            // the write message uses the upper-case one with the same mask 0004.
            var check = Field<CheckPDC>(tab, "Enable Discharge Air Function");
            Assert.Contains("o0004", tab.getReadMessageList());
            Read(tab, new Dictionary<string, string> { { "O2", "8001" } });
            Assert.Equal(1.0, check.getData());
            Assert.Equal("O0004" + "8001", check.getOBDAVIOWriteMsg());
        }
    }
}
