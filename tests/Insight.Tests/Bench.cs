using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Insight.Tests
{
    /// <summary>
    /// The program as a user starts it: a fresh working folder (Datasheets/, Protocol/), the device
    /// stand-in playing controllers on a pseudo-terminal linked there as COM5, and the main window.
    /// Each argument is a controller (ADDRESS:MODEL:VERSION), a starting word
    /// (ADDRESS:PARAMETER:POSITION=WORD), or --zigbee for a ZigBee gateway and nodes.
    /// </summary>
    internal sealed class Bench : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Folder;
        public readonly IForm Form;
        /// <summary>
        /// The texts of the message boxes the program showed, each answered with Answer.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.No;
        /// <summary>
        /// How many 50 ms ticks a message box stays before it is answered.
        /// </summary>
        public int Patience;
        private readonly Dictionary<Form, int> boxAges = new Dictionary<Form, int>();
        /// <summary>
        /// The file that the next open or save dialog picks, once it has been shown for a tick.
        /// </summary>
        public string FileToChoose;
        private readonly HashSet<Form> shownDialogs = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Process device;
        private readonly string oldFolder = Directory.GetCurrentDirectory();

        static Bench()
        {
            // The program reads features_config.json from its executable's folder: under the test
            // host, that is the host's.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "features_config.json"),
                Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "features_config.json"), true);
            // Mono's file dialogs start on the desktop folder and complain when it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public Bench(params string[] controllers) : this(true, controllers)
        {
        }

        /// <summary>
        /// With mainWindow false, only the working folder and the device stand-in.
        /// </summary>
        public Bench(bool mainWindow, params string[] controllers)
        {
            Folder = Path.Combine(Path.GetTempPath(), "insight-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "Datasheets"));
            Directory.CreateDirectory(Path.Combine(Folder, "Protocol"));
            string args = Path.Combine(Root, "stubs", "device.py") + " --link " + Path.Combine(Folder, "COM5")
                + " --link " + Path.Combine(Folder, "Protocol", "COM5")
                + string.Concat(controllers.Select(c => c == "--zigbee" ? " " + c : (c.Contains("=") ? " --word " : " --controller ") + c));
            device = Process.Start(new ProcessStartInfo("python3", args) { UseShellExecute = false, RedirectStandardOutput = true });
            device.StandardOutput.ReadLine();
            Directory.SetCurrentDirectory(Folder);
            answerer.Tick += AnswerMessageBoxes;
            answerer.Start();
            if (!mainWindow)
                return;
            Form = new IForm();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Puts the test's own data sheet (.ds) or protocol (.rtf) where the program looks for it.
        /// </summary>
        public string Provide(string file)
        {
            string target = Path.Combine(Folder, file.EndsWith(".ds") ? "Datasheets" : "Protocol", file);
            File.Copy(Path.Combine(Root, "tests", "Insight.Tests", "Data", file), target);
            return target;
        }

        /// <summary>
        /// Opens COM5, polls, and opens the first controller found, with the test's SZ1025B data
        /// sheet and protocol where the program looks for them.
        /// </summary>
        public void OpenController()
        {
            Provide("SZ1025BcontrollerV310.ds");
            Provide("SZ1025BV0310.rtf");
            OpenPort();
            Poll(240);
            Menu("controllerTSMI").DropDownItems[0].PerformClick();
        }

        /// <summary>
        /// With the port let go, asks the stand-in as a controller would: the reply's first five
        /// characters.
        /// </summary>
        public static string Ask(string request)
        {
            using (var port = new System.IO.Ports.SerialPort("COM5") { ReadTimeout = 1000 })
            {
                port.Open();
                port.Write(request + "??\r");
                return port.ReadTo("\r").Substring(0, 5);
            }
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Every control inside the given one, at any depth.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var inner in All(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// The control as a user reaches it: it has a size and, scrolled into view where a control
        /// around it scrolls, lies within each control around it up to its tab page.
        /// </summary>
        public static T Shown<T>(T control) where T : Control
        {
            Assert.True(control.Width > 0 && control.Height > 0, control.Name + " has no size");
            var around = new List<Control>();
            for (Control parent = control.Parent; parent != null && !(around.LastOrDefault() is TabPage); parent = parent.Parent)
                around.Add(parent);
            var scroller = around.OfType<ScrollableControl>().FirstOrDefault(s => s.AutoScroll);
            if (scroller != null)
            {
                // Mono's ScrollControlIntoView places a nested control by its parent's coordinates.
                var at = scroller.PointToClient(control.Parent.PointToScreen(control.Location));
                scroller.AutoScrollPosition = new System.Drawing.Point(at.X - scroller.AutoScrollPosition.X, at.Y - scroller.AutoScrollPosition.Y);
                Application.DoEvents();
            }
            var place = control.Parent.RectangleToScreen(control.Bounds);
            foreach (var parent in around)
                Assert.True(parent.RectangleToScreen(parent.ClientRectangle).Contains(place), control.Name + " lies outside " + parent.Name);
            return control;
        }

        public ToolStripMenuItem Menu(string name)
        {
            return Items(Find<MenuStrip>("mainStrip").Items).Single(i => i.Name == name);
        }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            foreach (var item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (var inner in Items(item.DropDownItems))
                    yield return inner;
            }
        }

        /// <summary>
        /// Runs the window's message loop until done() holds, failing after the timeout.
        /// </summary>
        public void Pump(Func<bool> done, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("The window did not get there in " + seconds + " s");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Runs the window's message loop for a while.
        /// </summary>
        public void Wait(double seconds)
        {
            var watch = Stopwatch.StartNew();
            Pump(() => watch.Elapsed.TotalSeconds >= seconds, (int)seconds + 5);
        }

        /// <summary>
        /// Opens COM5 on the Port tab, as a user picks it.
        /// </summary>
        public void OpenPort()
        {
            Find<GroupBox>("portGB").Controls.OfType<RadioButton>().Single(r => r.Text == "COM5").Checked = true;
            Find<Button>("openPortBtn").PerformClick();
            Assert.Equal("Serial Port is Open", Find<Label>("portStatus").Text);
        }

        /// <summary>
        /// Polls from the given address with a short timeout until the scan ends.
        /// </summary>
        public void Poll(int from)
        {
            Find<TabControl>("NetTabs").SelectedTab = Find<TabPage>("pollTab");
            Find<TextBox>("pollStartAddr").Text = from.ToString();
            Find<TextBox>("timerInterval").Text = "20";
            // The scan's end rebuilds the Controllers menu.
            Menu("controllerTSMI").DropDownItems.Clear();
            Find<Button>("pollBtn").PerformClick();
            Pump(() => Menu("controllerTSMI").DropDownItems.Count > 0, 60);
        }

        private void AnswerMessageBoxes(object sender, EventArgs e)
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
            {
                boxAges[box] = boxAges.TryGetValue(box, out int age) ? age + 1 : 1;
                if (boxAges[box] <= Patience)
                    continue;
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
            }
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToArray())
            {
                if (shownDialogs.Add(dialog))
                    continue;
                if (FileToChoose == null)
                {
                    ((Button)dialog.CancelButton).PerformClick();
                    continue;
                }
                var owner = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
                string file = FileToChoose;
                FileToChoose = null;
                dialog.BeginInvoke((Action)(() =>
                {
                    name.Text = file;
                    ((Button)dialog.AcceptButton).PerformClick();
                }));
            }
        }

        /// <summary>
        /// The device stand-in goes away, as a line does when the adapter is pulled.
        /// </summary>
        public void StopDevice()
        {
            device.Kill();
            device.WaitForExit();
        }

        public void Dispose()
        {
            answerer.Dispose();
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
            }
            Directory.SetCurrentDirectory(oldFolder);
            if (!device.HasExited)
                device.Kill();
            device.WaitForExit();
            Directory.Delete(Folder, true);
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Insight.csproj")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
