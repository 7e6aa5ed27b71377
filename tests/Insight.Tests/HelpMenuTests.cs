using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    public class HelpMenuTests
    {
        /// <summary>
        /// The processes running the named program (Mono runs it as "mono ... name.exe").
        /// </summary>
        private static Process[] Running(string program)
        {
            return Directory.GetDirectories("/proc").Where(d => File.Exists(Path.Combine(d, "cmdline"))
                && File.ReadAllText(Path.Combine(d, "cmdline")).Contains(program))
                .Select(d => Process.GetProcessById(int.Parse(Path.GetFileName(d)))).ToArray();
        }

        [Fact]
        public void UpdateDataSheetsAndInstallDriverStartTheirProgramsOrSayTheyAreMissing()
        {
            // The updater is looked for in the folder the program was started from, the driver
            // installer in the program's own folder.
            string programs = Path.Combine(Bench.Root, "bin", "Debug", "net48");
            string installer = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "CDM20814_Setup.exe");
            File.Delete(installer);
            using (var bench = new Bench())
            {
                bench.Menu("updateDataSheetsToolStripMenuItem").PerformClick();
                bench.Menu("installFTDIDriverToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { "Failed to launch UpdateInsight", "Cannot find drivers, try Windows update" }, bench.Messages);

                File.Copy(Path.Combine(programs, "UpdateInsight.exe"), Path.Combine(bench.Folder, "UpdateInsight.exe"));
                File.Copy(Path.Combine(programs, "CDM20814_Setup.exe"), installer);
                bench.Menu("updateDataSheetsToolStripMenuItem").PerformClick();
                bench.Menu("installFTDIDriverToolStripMenuItem").PerformClick();
                try
                {
                    // A started process shows the test host's command line until it has loaded its program.
                    bench.Pump(() => Running("UpdateInsight.exe").Any() && Running("CDM20814_Setup.exe").Any());
                    Assert.NotEmpty(Running("UpdateInsight.exe"));
                    Assert.NotEmpty(Running("CDM20814_Setup.exe"));
                    Assert.Equal(2, bench.Messages.Count);
                }
                finally
                {
                    foreach (var p in Running("UpdateInsight.exe").Concat(Running("CDM20814_Setup.exe")))
                        p.Kill();
                }
            }
        }
    }
}
