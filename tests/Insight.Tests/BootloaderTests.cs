using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class BootloaderTests
    {
        /// <summary>
        /// An Intel HEX data record (type 0) with its checksum.
        /// </summary>
        private static string Record(int address, byte[] data)
        {
            byte[] bytes = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray();
            return ":" + string.Concat(bytes.Select(b => b.ToString("X2"))) + ((byte)-bytes.Sum(b => b)).ToString("X2");
        }

        /// <summary>
        /// Program memory read back with the bootloader's read command (0): the reply's "A" and
        /// the bytes in hex, without the reply's checksum.
        /// </summary>
        private static string ReadBack(SerialPort port, int address, int count)
        {
            byte[] read = { 0xF3, 0, 0, (byte)(address >> 8), (byte)address, (byte)count };
            port.Write(">" + string.Concat(read.Select(b => b.ToString("X2"))) + ((byte)-read.Sum(b => b)).ToString("X2") + "\r");
            return port.ReadTo("\r").Substring(0, 1 + 2 * count);
        }

        [Fact]
        public void EraseAndProgramPutsTheHexFileInProgramMemory()
        {
            using (var bench = new Bench("F3:SZ1018:0310"))
            {
                bench.OpenPort();
                bench.Poll(240);
                bench.Menu("controllerTSMI").DropDownItems[0].PerformClick();
                bench.Messages.Clear(); // no data sheet or protocol for this controller
                bench.Menu("bootloaderTSMI").PerformClick();
                var tab = bench.Find<TabControl>("tabs").SelectedTab;
                var status = Bench.All(tab).Single(c => c.Name == "stsLabel");

                byte[] data = Enumerable.Range(0, 32).Select(i => (byte)(i * 7)).ToArray();
                string hex = Path.Combine(bench.Folder, "program.hex");
                // The last record starts in a later 64-address block and runs on into the next one.
                byte[] across = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                File.WriteAllLines(hex, new[] { Record(0x400, data.Take(16).ToArray()), Record(0x410, data.Skip(16).ToArray()), Record(0x478, across), ":00000001FF" });
                ((Button)Bench.All(tab).Single(c => c.Name == "switchToBldr")).PerformClick();
                bench.FileToChoose = hex;
                ((Button)Bench.All(tab).Single(c => c.Name == "opnFileBtn")).PerformClick();
                ((Button)Bench.All(tab).Single(c => c.Name == "eraseProgBtn")).PerformClick();
                Assert.StartsWith("done Sent", status.Text);

                var port = (SerialPort)typeof(IForm).GetField("serialPort1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bench.Form);
                Assert.Equal("A" + string.Concat(data.Select(b => b.ToString("X2"))), ReadBack(port, 0x400, 32));
                Assert.Equal("A" + string.Concat(across.Select(b => b.ToString("X2"))), ReadBack(port, 0x478, 16));

                // Erase All, from its button under the file's text, blanks program memory.
                ((Button)Bench.All(tab).Single(c => c.Name == "eraseBtn")).PerformClick();
                Assert.Equal("Erasing Success", status.Text);
                Assert.Equal("A" + new string('F', 32), ReadBack(port, 0x478, 16));

                ((Button)Bench.All(tab).Single(c => c.Name == "resetBtn")).PerformClick();
                Assert.Equal("Reset Success", status.Text);
                bench.Answer = DialogResult.Yes;
                ((Button)Bench.All(tab).Single(c => c.Name == "usrProgBtn")).PerformClick();
                Assert.Equal("Success", status.Text);
            }
        }
    }
}
