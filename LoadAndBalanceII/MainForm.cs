using System;
using System.Collections;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;

namespace LoadAndBalanceII
{
    /// <summary>
    /// The Test And Balance window that the main window opens from Modules: zones as tabs, each
    /// over a serial port whose supported controllers it finds, saved to and opened from a zone
    /// file. A controller's Program Controller menu opens its program tabs.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Controllers at addresses below this count are addressed as 00 (Controller.FakeAddress).
        /// </summary>
        public static int FakeContCount;

        private const int POLL_TIMEOUT_MS = 30;

        private TabControl zoneTabs = new TabControl();
        private ToolStripComboBox portBox = new ToolStripComboBox();
        private Splash splash = new Splash();

        public MainForm()
        {
            Text = "Test And Balance";
            // Wide enough for a zone's 1192-pixel function tabs, where its designer sets the two
            // override panels side by side.
            Size = new Size(1214, 700);
            zoneTabs.Name = "zoneTabs";
            zoneTabs.Dock = DockStyle.Fill;
            portBox.Name = "portBox";
            portBox.DropDownStyle = ComboBoxStyle.DropDownList;
            portBox.Items.AddRange(availablePorts());
            if (portBox.Items.Count > 0)
                portBox.SelectedIndex = 0;

            MenuStrip menu = new MenuStrip();
            menu.Name = "menu";
            menu.Items.Add(new ToolStripMenuItem("File", null,
                new ToolStripMenuItem("New Zone", null, newZone_Click, "newZoneItem"),
                new ToolStripMenuItem("Open Zones...", null, open_Click, "openItem"),
                new ToolStripMenuItem("Save Zones...", null, save_Click, "saveItem")));
            menu.Items.Add(new ToolStripMenuItem("Zone", null,
                new ToolStripMenuItem("Pause", null, pause_Click, "pauseItem"),
                new ToolStripMenuItem("Resume", null, resume_Click, "resumeItem")));
            menu.Items.Add(new ToolStripLabel("Port:"));
            menu.Items.Add(portBox);
            Controls.Add(zoneTabs);
            Controls.Add(menu);
            MainMenuStrip = menu;

            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            splash.Show();
            Shown += new EventHandler(MainForm_Shown);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            splash.Close();
        }

        /// <summary>
        /// The ports that open, probed by name as the main window does (COM0 to COM199).
        /// </summary>
        private static string[] availablePorts()
        {
            ArrayList ports = new ArrayList();
            for (int i = 0; i < 200; i++)
            {
                try
                {
                    SerialPort probe = new SerialPort("COM" + i);
                    probe.Open();
                    probe.Close();
                    ports.Add(probe.PortName);
                }
                catch (Exception)
                {
                }
            }
            return (string[])ports.ToArray(typeof(string));
        }

        /// <summary>
        /// Polls every address with the identification request, as the main window does, and
        /// makes the controllers whose model and version the balance part supports.
        /// </summary>
        private static ArrayList findControllers(SerialPort port)
        {
            Insight.ValueFmtr format = new Insight.ValueFmtr();
            ControllerFactory factory = ControllerFactory.Instance;
            ArrayList controllers = new ArrayList();
            port.ReadTimeout = POLL_TIMEOUT_MS;
            for (int address = 0; address < 256; address++)
            {
                // Address 248 is skipped, as in the main window's poll.
                if (address == 248)
                    continue;
                string request = format.getHex(address) + "a0003";
                port.DiscardInBuffer();
                port.Write(">" + request + format.getCheckSum(request) + "\r");
                string reply;
                try
                {
                    reply = port.ReadTo("\r");
                }
                catch (TimeoutException)
                {
                    continue;
                }
                int version;
                // 'A', the version at 2 to 5, the model from 6 on, and the checksum.
                if (!format.isValid(reply) || reply.Length < 9 || !int.TryParse(reply.Substring(2, 4), out version))
                    continue;
                string model = reply.Substring(6, reply.Length - 8);
                if (factory.IsSupported(model, version))
                    controllers.Add(factory.getController(port.PortName + ":" + address + ":" + model + ":" + version));
            }
            return controllers;
        }

        private Zone currentZone()
        {
            return (Zone)zoneTabs.SelectedTab;
        }

        private void addZone(Zone zone)
        {
            zoneTabs.TabPages.Add(zone);
            zoneTabs.SelectedTab = zone;
            zone.CloseClick += new ClosePress(zone_CloseClick);
            foreach (Controller c in zone.getControllerList())
                c.ProgrammingEvent += new ProgramClick(controller_ProgrammingEvent);
        }

        private void newZone_Click(object sender, EventArgs e)
        {
            SerialPort port = new SerialPort(portBox.Text);
            try
            {
                port.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot open " + portBox.Text + ": " + ex.Message);
                return;
            }
            Cursor = Cursors.WaitCursor;
            ArrayList controllers = findControllers(port);
            Cursor = Cursors.Default;
            Zone zone = new Zone(new ArrayList { port });
            zone.Text = port.PortName;
            foreach (Controller c in controllers)
            {
                // Zone leaves placing to its owner: controllers go side by side, in rows.
                c.Location = new Point(zone.CurrentControllerX, zone.CurrentControllerY);
                zone.addController(c);
                zone.CurrentControllerX += c.Width + 10;
                if (zone.CurrentControllerX > 800)
                {
                    zone.CurrentControllerX = 0;
                    zone.CurrentControllerY += 250;
                    zone.CurrentControllerRow++;
                }
            }
            addZone(zone);
            zone.Start();
        }

        private void save_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Zone Files (*.xml)|*.xml";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(dialog.FileName, settings))
            {
                writer.WriteStartElement("Zones");
                foreach (Zone zone in zoneTabs.TabPages)
                    zone.writeXML(writer);
                writer.WriteEndElement();
            }
        }

        private void open_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Zone Files (*.xml)|*.xml";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            XmlDocument document = new XmlDocument();
            document.Load(dialog.FileName);
            string[] ports = availablePorts();
            foreach (XmlNode node in document.DocumentElement.SelectNodes("Zone"))
                addZone(new Zone(node, ports));
        }

        private void pause_Click(object sender, EventArgs e)
        {
            if (currentZone() != null)
                currentZone().Pause();
        }

        private void resume_Click(object sender, EventArgs e)
        {
            if (currentZone() != null)
                currentZone().Resume();
        }

        /// <summary>
        /// The zone has stopped its timers and let its ports go.
        /// </summary>
        private void zone_CloseClick(object sender, EventArgs e)
        {
            Zone zone = (Zone)sender;
            // Under Mono, removing the tab that holds the focus fails: the focus moves first.
            ActiveControl = zoneTabs;
            zoneTabs.TabPages.Remove(zone);
            zone.Dispose();
        }

        /// <summary>
        /// Opens the controller's program tabs in a window of their own; they stay the
        /// controller's when it closes.
        /// </summary>
        private void controller_ProgrammingEvent(object sender, EventArgs e)
        {
            Controller controller = (Controller)sender;
            Form window = new Form();
            window.Text = "Program " + controller.ControllerName;
            window.Size = new Size(800, 600);
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            foreach (ProgramDisplaySection tab in controller.getProgramTabs())
                tabs.TabPages.Add(tab);
            window.Controls.Add(tabs);
            // The tabs go back scrolled to their top: Mono measures a scrolled tab's content from
            // where it stands, and a zone's Group Program would not scroll to the template's end.
            window.FormClosing += delegate
            {
                foreach (ProgramDisplaySection tab in tabs.TabPages)
                    tab.AutoScrollPosition = Point.Empty;
                tabs.TabPages.Clear();
            };
            window.Show(this);
        }

        /// <summary>
        /// The zones stop polling; disposing them lets their ports go, so that the main window
        /// can open its port again.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (Zone zone in zoneTabs.TabPages)
                zone.Pause();
        }
    }
}
