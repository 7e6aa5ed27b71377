/*
 * Checks ValueFmtr, EditPDC and MonitorPoint directly, without a window or a port, against hex
 * examples worked out by hand.
 */
using Insight;
using Xunit;

namespace Insight.Tests
{
    /// <summary>
    /// The ASCII protocol's rules (checksums, replies, position masks, sign-magnitude words,
    /// scaling) as the program's own data-sheet fields and monitor points use them.
    /// </summary>
    public class ValueFmtrTests
    {
        [Fact]
        public void PollRequestCarriesTheSumOfItsCharacters()
        {
            var format = new ValueFmtr();
            string body = format.getHex(10) + "a0003";
            // getHex(10) gives 0A; the characters of 0Aa0003 sum to 405 = 0x195, and its last two
            // hex digits, 95, follow the body.
            Assert.Equal(">0Aa000395", '>' + body + format.getCheckSum(body));
        }

        /// <summary>
        /// In replies the leading A is left out of the sum: V10144020 totals 482 = 0x1E2, so E2
        /// passes and E3 fails.
        /// </summary>
        [Theory]
        [InlineData("AV10144020E2\r", true)]
        [InlineData("AV10144020E3\r", false)]
        [InlineData("A8005??\r", true)]
        [InlineData("A\r", true)]
        [InlineData("N02\r", false)]
        [InlineData("", false)]
        public void RepliesAreCheckedByTheirChecksum(string reply, bool valid)
        {
            Assert.Equal(valid, new ValueFmtr().isValid(reply));
        }

        [Fact]
        public void EditFieldScalesReadsAndWritesThroughItsRange()
        {
            var pdc = new EditPDC("new EditPDC(1,\"T\",4,\"Setpoint\",\"F\");");
            pdc.addInfo("new RangePDC(0,1000,0,1000,1);");
            // Position 4 becomes the mask 1 << 4 = 0x0010, placed after the lowercase letter used
            // for a read.
            Assert.Equal("t0010", pdc.getReadMsg());

            // 8320 has bit 15 set and magnitude 800, which is shown as 80; -5 is written as 0032,
            // magnitude 50 with bit 15 clear.
            pdc.setData("8320");
            Assert.Equal("80", pdc.getData());

            pdc.setTxtBoxData("-5");
            Assert.Equal("T0010" + "0032", pdc.getWriteMsg());
        }

        [Fact]
        public void MonitorPointShowsSignMagnitudeWordsScaled()
        {
            var point = new MonitorPoint("Supply", "F", "A", "0001");
            point.setMin(0);
            point.setMax(1000);
            point.setScaleMin(0);
            point.setScaleMax(100);
            // Bit 15 set means positive: 0x1F4 = 500 out of 0..1000 maps to 50 out of 0..100, and
            // 0x0064 = 100 without that bit maps to -10.
            point.setRawData("81F4");
            Assert.Equal("Supply: 50  F", point.Text);
            point.setRawData("0064");
            Assert.Equal("Supply: -10  F", point.Text);
        }
    }
}
