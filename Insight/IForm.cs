/*
 * Runs the main window of a desktop tool that talks to addressed controllers over one shared
 * serial port. A timer scans addresses 0 to 255, sending one request per tick and turning each
 * valid reply into an icon, a list label and a menu entry. Choosing one of these looks up the
 * best-matching data sheet and protocol files in local folders, and loading them builds the
 * program, monitor, schedule and parameter tabs. Every tab is handed serialPort1 and the selected
 * address in currAddress, and address changes are pushed to each tab that is open. Menu items
 * toggle further tabs, launch helper programs and show a shared, lazily created message window
 * through static helpers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Deployment.Application;
using System.Net;
using LoadAndBalanceII;

namespace Insight
{
    public partial class IForm : Form
    {
        /// <summary>
        /// Holds the splash dialog last created by one of the Do*Splash methods; each call replaces
        /// it.
        /// </summary>
        private Splash sp;
        /// <summary>
        /// The selected controller's address as two-digit uppercase hex, such as "0A". It starts at
        /// "00", is set by addressCB_Changed and addTabs, and is passed to every tab built
        /// afterwards.
        /// </summary>
        private String currAddress;
        /// <summary>
        /// One radio button slot per probed COM index, filled by getPorts. Only the available ports
        /// are also added to portGB.
        /// </summary>
        private RadioButton[] comPort;
        /// <summary>
        /// A 256-entry table indexed by address. Each entry holds the address's own hex text, or
        /// "X" once a controller has answered there.
        /// </summary>
        private String[] addresses;
        /// <summary>
        /// The column step counter for icon placement. It multiplies 75 px to give an icon's Left
        /// and advances by 2 per icon.
        /// </summary>
        private int contVertPos;
        /// <summary>
        /// The pixel Top for the next icon. It grows by 100 whenever a row wraps.
        /// </summary>
        private int contHorizPos;
        /// <summary>
        /// The next address the poll timer will query. pollNetwork sets it and pollTimer_Tick
        /// advances it.
        /// </summary>
        private int pollIndex;
        /// <summary>
        /// The controllers found by the last scan, in discovery order. A controller's index here is
        /// the Name given to its icon, label and menu item.
        /// </summary>
        private ArrayList controllerList;
        /// <summary>
        /// The addresses whose replies were parsed into controllers during the current scan;
        /// pollBtn clears it.
        /// </summary>
        private ArrayList addressList;
        private ArrayList msgList;
        /// <summary>
        /// Supplies hex formatting, checksum text and response validation for the poll protocol.
        /// </summary>
        private ValueFmtr format;
        /// <summary>
        /// A comma-joined list of thermostat IDs, searched by substring to pick the thermostat
        /// icon.
        /// </summary>
        private String controllersSZ;
        /// <summary>
        /// The folder searched for protocol files (*.rtf) when a controller is selected.
        /// </summary>
        private DirectoryInfo defDirectory;
        /// <summary>
        /// The folder searched for data sheet files (*.ds) when a controller is selected.
        /// </summary>
        private DirectoryInfo dsDirectory;
        /// <summary>
        /// The working directory at launch, where updateI expects the updater executable.
        /// </summary>
        private DirectoryInfo updateDirectory;
        /// <summary>
        /// The parser for the most recently loaded protocol. Saving a protocol and building a
        /// parameter tab read from it, so it must have been set by LoadProtocol first.
        /// </summary>
        private ProtocolReader ProtoReader;
        private ZigBee ZBTab;
        private BootLoader BLTab;

        /// <summary>
        /// This control and its tab page are recreated each time the firmware menu item is checked.
        /// </summary>
        firmwareUpgradeUserControl firmwareUpgradeUC;
        /// <summary>
        /// This control and its tab page are recreated each time the backup/restore menu item is
        /// checked.
        /// </summary>
        BackupRestoreUserControl backupRestoreUC;
        /// <summary>
        /// This control and its tab page are recreated each time the display menu item is checked.
        /// </summary>
        UbiquiStatDisplayUserControl UbiquiStatDisplayUC;
        
        TabPage FwTab;
        TabPage BackupRestoreTab;
        TabPage UbiquiStatDisplayTab;
        
        /// <summary>
        /// These tab fields keep the last instance created. Membership in tabs, not null checks,
        /// decides whether a tab is treated as open.
        /// </summary>
        USBDiagnostic RecTab;
        ParamTab ParamsTab;
        MonitorDisplay monitorTab;
        ProgramTab progTab;
        Schedule scheduleTab;
        /// <summary>
        /// Set to true when the balancing form takes the port from an open state. Nothing in this
        /// form sets it back to false, so every later closing of that form reopens the port.
        /// </summary>
        bool portWasOpen;

        /// <summary>
        /// The balancing window. Its closing handler restores this form and the port.
        /// </summary>
        LoadAndBalanceII.MainForm myBalance;
        /// <summary>
        /// These statics are shared by every instance. The constructor resets all four so that a
        /// new form starts with no window and zeroed counters.
        /// </summary>
        private static ComMsg MessageWindow = null;
        private static bool MessageAlive = false;
        private static int ReOpenTrials = 0;
        private static int DisplayTrials = 0;

        /// <summary>
        /// The message window calls this when it closes, so the next message creates a new window.
        /// </summary>
        public static void setComMsgClosed()
        {
            // Clearing both fields makes addComMessage build a fresh window on its next call
            // instead of writing to the closed one.
            MessageAlive = false;
            MessageWindow = null;
        }

        //create the message window if its not open
        private static void createMessageWindow()
        {
            // The MessageAlive guard makes repeated calls harmless. Show is modeless, so the
            // caller continues while the window stays up.
            if (!MessageAlive)
            {
                MessageWindow = new ComMsg();
                MessageAlive = true;
                MessageWindow.Show();
            }
        }

        //add a new message to the message window
        public static void addComMessage(string text)
        {
            // The window is created on first use. Each message is prefixed with the local date and
            // time followed by " : ".
            if (!MessageAlive)
                createMessageWindow();
            MessageWindow.addMessage(System.DateTime.Now.ToString() + " : " + text);
        }

        /// <summary>
        /// This is a private alias that routes port status text into the shared message window.
        /// </summary>
        private static void displayMessage(string str)
        {
            addComMessage(str);
        }

        /// <summary>
        /// Makes one attempt to open the port and returns true only when Open succeeds and IsOpen
        /// confirms it. A success resets both counters, so the next run of failures is reported
        /// again from trial 1. With DisplayEvery 10, failed attempts 0, 10 and 20 are shown as
        /// trials 1, 2 and 3, and the ones between are silent.
        /// </summary>
        public static bool reOpenPortSuccess(SerialPort sport, int DisplayEvery)
        {
            try
            {
                sport.Open();
                if (sport.IsOpen)
                {
                    displayMessage("Communication Port " + sport.PortName + " has been opened successfully.");
                    ReOpenTrials = 0;
                    DisplayTrials = 0;
                    return true;
                }
            }
            catch (Exception)
            {
                // The first failure is reported, then every DisplayEvery-th failure after it.
                // ReOpenTrials counts all attempts, while DisplayTrials counts only reported ones.
                // DisplayEvery must be non-zero.
                if (ReOpenTrials % DisplayEvery == 0)
                {
                    DisplayTrials++;
                    displayMessage("Trying to open port : " + sport.PortName + ". Trial Number: " + DisplayTrials);
                }
                ReOpenTrials++;
                return false;
            }
            // This is reached when Open returns without throwing but the port is still not open.
            // Neither counter changes in that case.
            return false;
        }

        /// <summary>
        /// Disposes the given port object and reports any exception in a message box instead of
        /// passing it on.
        /// </summary>
        private static void cleanSerialPort(SerialPort sport)
        {
            try
            {
                sport.Dispose();
                sport = null;
            }
            catch (Exception)
            {
                MessageBox.Show("Exception in Cleaning Port!");
            }
        }

        /// <summary>
        /// Launches the updater executable from the launch directory with shell execution and the
        /// "runas" verb, which asks Windows to elevate it. The working directory moves there first
        /// when that folder exists.
        /// </summary>
        private void updateI()
        {
            string exceptionText = "";
            if (Directory.Exists(updateDirectory.ToString()))
                Environment.CurrentDirectory = updateDirectory.ToString();

            ProcessStartInfo procinfo;
            try
            {
                // The executable path is built by appending a backslash and file name to the
                // directory's text.
                procinfo = new ProcessStartInfo(updateDirectory  + @"\UpdateInsight.exe");
                procinfo.UseShellExecute = true;
                procinfo.Verb = "runas";
            }
            catch ( Exception)
            {
                exceptionText += "4:Faild to Create Process StartInfo \n" + updateDirectory?.ToString() + @"\UpdateInsight.exe" + "\n";
                MessageBox.Show(exceptionText + "Aborting");
                return;
            }

            try
            {
                Process.Start(procinfo);
            }
            catch (System.ComponentModel.Win32Exception err)
            {
                // Native error 1223 means the elevation prompt was declined. Every other launch
                // failure is rethrown to the menu handler.
                if (err.NativeErrorCode == 1223)
                {
                    MessageBox.Show("Why did not click Yes?");
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Decides whether the internet is reachable by requesting a fixed web page. Any exception
        /// counts as offline. The call blocks the caller until a response arrives or the request
        /// fails. The response is closed at once, because only its arrival matters.
        /// </summary>
        public static bool IsConnected()
        {
            WebRequest req = WebRequest.Create("http://www.microsoft.com");
            try
            {
                req.GetResponse().Close();
                req = null;
                return true;
            }
            catch
            {
                req = null;
                return false;
            }
        }

        /// <summary>
        /// ShowDialog blocks whichever thread calls this until the splash closes.
        /// </summary>
        private void DoInsightSplash()
        {
            sp = new Splash();
            sp.ShowDialog();
        }

        /// <summary>
        /// The dialog is shown only if constructing the splash already created its window handle.
        /// Otherwise the method returns at once and the calling thread ends.
        /// </summary>
        private void DoDsSplash()
        {
            sp = new Splash(0);
            if (sp.IsHandleCreated)
                sp.ShowDialog();
        }

        /// <summary>
        /// This matches DoDsSplash except for the constructor argument passed to Splash.
        /// </summary>
        private void DoProtoSplash()
        {
            sp = new Splash(1);
            if (sp.IsHandleCreated)
                sp.ShowDialog();
        }

        /// <summary>
        /// Runs the data sheet splash on its own thread, but only when IsConnected succeeds. The
        /// thread object is created either way and is simply never started when offline.
        /// </summary>
        private void SyncDS()
        {
            Thread s = new Thread(new ThreadStart(DoDsSplash));
            if (IsConnected())
            {                
                this.Visible = false;
                s.Start();
                // The UI thread blocks here, polling every 50 ms until the splash thread finishes,
                // while the main form stays hidden.
                while (s.IsAlive)
                {
                    Thread.Sleep(50);
                }
                this.Visible = true;
            }
            else
            {
                MessageBox.Show("Check Internet connection!");
            }
        }

        /// <summary>
        /// Works the same way as SyncDS, but runs DoProtoSplash.
        /// </summary>
        private void SyncProto()
        {
            Thread s = new Thread(new ThreadStart(DoProtoSplash));
            if (IsConnected())
            {                
                this.Visible = false;
                s.Start();
                // As in SyncDS, this polls the splash thread every 50 ms while the main form is
                // hidden.
                while (s.IsAlive)
                {
                    Thread.Sleep(50);
                }
                this.Visible = true;
            }
            else
            {
                MessageBox.Show("Check Internet connection!");
            }
        }

        /// <summary>
        /// Builds the window, resets the shared static state, sets up the folders, lists the serial
        /// ports and then handles any files named on the command line. The ports must be listed
        /// before the arguments are handled, because those handlers pick from the listed buttons.
        /// </summary>
        public IForm()
        {           
            InitializeComponent();            
            MessageWindow = null;
            MessageAlive = false;
            ReOpenTrials = 0;
            DisplayTrials = 0;
            portWasOpen = false;
            format = new ValueFmtr();
            // The scan probes COM0 through COM199.
            comPort = new RadioButton[200];
            controllerList = new ArrayList();
            addressList = new ArrayList();
            msgList = new ArrayList();
            // Sized 256 to cover every address from 0 to 255 that the scan can reach.
            addresses = new String[256];
            controllersSZ = "";
            
            String test;
            // Under a ClickOnce deployment, files are read from the deployment's data folder.
            // Otherwise they are read from the current directory.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                test = ApplicationDeployment.CurrentDeployment.DataDirectory;
            }
            else
                test = ".";

            defDirectory = new DirectoryInfo(Path.Combine(test, "Protocol"));
            dsDirectory = new DirectoryInfo(Path.Combine(test, "Datasheets"));
            updateDirectory = new DirectoryInfo(Environment.CurrentDirectory);
            // The working directory is changed after updateDirectory captures the launch
            // directory, so the updater is still found there.
            Directory.SetCurrentDirectory(test);

            pollStartAddr.KeyPress += new KeyPressEventHandler(pollStartAddr_KeyPress);
            // Probes the serial ports and fills portGB. This also closes serialPort1 if it is
            // open.
            getPorts();
            // The title shows either the deployment version or the assembly version, whichever
            // PrintableVersion can supply.
            this.Text = "OBDAVIO Insight v" + PrintableVersion();
            readThermostatList();
            currAddress = "00";
            // Addresses are initialised to their hex text; pollBtn resets them the same way.
            // Entries later overwritten with "X" are occupied.
            for (int i = 0; i < 256; i++)
                addresses[i] = i.ToString("X");

            // args[0] is the executable path, and it is tested like the other arguments. Matching
            // is by substring, so a name containing both ".ds" and ".rtf" is loaded as a data
            // sheet, because that test comes first.
            String[] args = Environment.GetCommandLineArgs();
            if (args.Length >= 1)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].Contains(".ds"))
                    {

                        // Each file on the command line opens the last detected COM port before
                        // loading, so the tabs created next have a live port.
                        if (portGB.Controls.Count > 0)
                        {
                            ((RadioButton)portGB.Controls[portGB.Controls.Count - 1]).Checked = true;
                            openPortBtn_Click(openPortBtn, null);
                        }

                        LoadDataSheet(args[i]);
                    }
                    else if (args[i].Contains(".rtf"))
                    {
                        if (portGB.Controls.Count > 0)
                        {
                            ((RadioButton)portGB.Controls[portGB.Controls.Count - 1]).Checked = true;
                            openPortBtn_Click(openPortBtn, null);
                        }
                        LoadProtocol(args[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Fills controllersSZ with a fixed list. Matching uses Contains on the whole string, so
        /// any piece of an entry matches. For example, "SZ1017" is found both as itself and inside
        /// "SZ1017A".
        /// </summary>
        private void readThermostatList()
        {
            controllersSZ = "SZ1009,SZ1017A,SZ1017,SZ1018,SZ1021,SZ1022,SZ1023,SZ1024,SZ1031,SZ1033,SZ133W,SZ118W,SZ1035,SZ1041,SZ1041A,SZ1051,SZ1053,SZ1061,SZ1062,SZ1063,SZ1064";
        }

        /// <summary>
        /// Lists the openable COM ports as radio buttons in portGB. A port counts as available when
        /// it can be opened and closed without an exception. Afterwards serialPort1 is closed and
        /// keeps the last probed name.
        /// </summary>
        private void getPorts()
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
                portStatus.Text = "Serial Port is Closed ..";
            }

            // Each port is probed by opening and closing it. Buttons stack 24 px apart starting at
            // 40 px, and probing stops once 14 ports have been listed.
            portGB.Controls.Clear();
            int y = 1;
            for (int i = 0; i < comPort.Length; i++)
            {
                bool available = true;
                comPort[i] = new RadioButton();

                try
                {
                    // Changing PortName is allowed only while the port is closed, and each probe
                    // closes it again before the next name is set.
                    serialPort1.PortName = "COM" + i.ToString();
                    serialPort1.Open();
                    serialPort1.Close();
                }
                catch (Exception)
                {
                    available = false;
                }

                // The first available port gets Top 40 (y = 1), the next 64, and so on.
                if (available)
                {
                    comPort[i].Top = (((y) * 24) + 16);
                    comPort[i].Left = 20;
                    comPort[i].AutoSize = true;
                    comPort[i].Text = "COM" + i.ToString();
                    portGB.Controls.Add(comPort[i]);
                    // The handler is attached after the button is added, so adding the button does
                    // not raise it.
                    comPort[i].CheckedChanged += new EventHandler(PortCB_CheckedChanged);
                    y++;
                }

                // Once y reaches 15, fourteen buttons are listed and probing stops, leaving the
                // higher indices untried.
                if (y >= 15)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Checking a port button switches serialPort1 to that port right away. The event also
        /// fires for the button being unchecked, which is ignored. An open failure is swallowed,
        /// and the status text then keeps its last value.
        /// </summary>
        private void PortCB_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton myRB = (RadioButton)sender;
            if (myRB.Checked)
            {
                try
                {
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                        portStatus.Text = "Serial Port is Closed";
                    }
                    serialPort1.PortName = myRB.Text;
                    serialPort1.Open();
                    portStatus.Text = "Serial Port is Open";
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Reopens serialPort1 on the checked port and clears both buffers so that stale bytes are
        /// not read as replies. Any failure shows only in the status label and on the console.
        /// </summary>
        private void openPortBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (serialPort1.IsOpen)
                    serialPort1.Close();
                // Every slot in comPort must be non-null, which getPorts ensures because it
                // creates a button for every index before it could return early. The last checked
                // button wins.
                for (int i = 0; i < comPort.Length; i++)
                {
                    if (comPort[i].Checked)
                        serialPort1.PortName = comPort[i].Text;
                }
                serialPort1.Open();
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                portStatus.Text = "Serial Port is Open";
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                portStatus.Text = "Error Opening Serial Port";
            }
        }

        /// <summary>
        /// Closes the port and shows the outcome in the status label. A failure is reported there
        /// instead of being thrown.
        /// </summary>
        private void closeSerialPort()
        {
            try
            {
                serialPort1.Close();
                portStatus.Text = "Serial Port is Closed";
            }
            catch (Exception)
            {
                portStatus.Text = "Error in Serial Port";
            }
        }

        private void closePortBtn_Click(object sender, EventArgs e)
        {
            closeSerialPort();
        }

        /// <summary>
        /// Every other entry must be plain integer text, which becomes the baud rate directly. For
        /// example, "9600" sets 9600.
        /// </summary>
        private void baudRateCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // handle UbiquiSTAT USB setting
            if (baudRateCB.Text.Contains("UbiquiSTAT"))
                serialPort1.BaudRate = 460800;
            else
                serialPort1.BaudRate = int.Parse(baudRateCB.Text);
        }

        private void getPortBtn_Click(object sender, EventArgs e)
        {
            getPorts();
        }

        /// <summary>
        /// Turns the decimal address typed or picked into the hex form that the tabs expect, then
        /// pushes it to each tab that is open. Empty text is ignored, so clearing the box keeps the
        /// previous address.
        /// </summary>
        private void addressCB_Changed(object sender, EventArgs e)
        {
            ComboBox temp = (ComboBox)sender;
            if (!temp.Text.Equals(""))
            {
                try
                {
                    // The combo text is decimal; every tab except the bootloader receives it as
                    // two-digit uppercase hex. For example, 10 becomes "0A".
                    int addr = int.Parse(addressCB.Text);
                    String x = addr.ToString("X");
                    if (x.Length < 2)
                        x = "0" + x;
                    currAddress = x;
                    // This handler may be raised by a combo other than addressCB. In that case
                    // addressCB is synced to it, which re-enters this handler once.
                    if (!temp.Name.Equals("addressCB"))
                        addressCB.Text = temp.Text;

                    // The bootloader tab alone takes the address as a decimal integer.
                    // tabs.Contains checks whether the page is currently one of the tab control's
                    // children.
                    if (tabs.Contains(BLTab))
                    {
                        BLTab.SetAddress(int.Parse(temp.Text));
                    }
                    if (tabs.Contains(monitorTab))
                        monitorTab.setAddress(x);
                    if (tabs.Contains(progTab))
                        progTab.setAddress(x);
                    if (tabs.Contains(ParamsTab))
                        ParamsTab.setAddress(x);
                    if (tabs.Contains(scheduleTab))
                    {
                        scheduleTab.setAddress(x);
                    }
                    if (tabs.Contains(FwTab))
                    {
                        firmwareUpgradeUC.setAddress(x);
                    }
                    if (tabs.Contains(BackupRestoreTab))
                    {
                        backupRestoreUC.setAddress(x);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Error Setting Address");
                }
            }
        }

        /// <summary>
        /// Pressing Enter in the start-address box starts a scan, as the poll button does.
        /// </summary>
        private void pollStartAddr_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                pollBtn.PerformClick();
        }

        /// <summary>
        /// Resets all scan state, then checks for foreign traffic before starting the timer-driven
        /// scan. The traffic check runs before the buffers are discarded, so the bytes it reads are
        /// thrown away with them.
        /// </summary>
        private void pollBtn_Click(object sender, EventArgs e)
        {
            contListPanel.Controls.Clear();
            contPanel.Controls.Clear();
            contVertPos = 0;
            contHorizPos = 0;
            controllerList.Clear();
            addressList.Clear();
            msgList.Clear();
            for (int i = 0; i < 256; i++)
                addresses[i] = i.ToString("X");

            Label traffic = new Label();
            if (serialPort1.IsOpen)
            {
                traffic.Text = "Checking for network traffic...";
                traffic.AutoSize = true;
                contListPanel.Controls.Add(traffic);

                // This blocks the UI thread for up to 2 seconds while listening for a single byte.
                if (trafficOnNetwork())
                {
                    if (MessageBox.Show("There is traffic on the network, please disconnect the qd2040 or disable the wireless module. Continue anyway (at your own rist)?.", "Network Traffic", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // Declining leaves the cleared lists and the "Checking" label in place.
                        // The timer is not started.
                        return;
                    }
                }

                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();

                traffic.Text = "Polling network please wait...";
                // The stop button is enabled only while a scan is running on an open port.
                stopPollBtn.Enabled = true;
                pollNetwork();
            }
            else
            {
                traffic.Text = "Com Port is closed. Please open it.";
            }
        }

        /// <summary>
        /// Ends a scan, whether it was stopped by the user, finished at address 255 or aborted by
        /// an error, and rebuilds the controller label list, the controller menu and the address
        /// combo from controllerList. The timer is turned off first so that no tick runs while the
        /// lists are rebuilt.
        /// </summary>
        private void stopPollBtn_Click(object sender, EventArgs e)
        {
            // The progress bar returns to empty for the next scan.
            pollBar.Value = 0;
            contListPanel.Controls.Clear();
            controllerTSMI.DropDownItems.Clear();
            addressCB.Items.Clear();
            pollTimer.Enabled = false;
            int y = 0;
            foreach (OBDAVIOController contr in controllerList)
            {
                Label contLabel = new Label();
                contLabel.Name = y + "";
                // Controllers store their address as hex. It is converted to decimal here because
                // addressCB and the labels show decimal addresses.
                int addr = int.Parse(contr.getAddress(), System.Globalization.NumberStyles.HexNumber);
                addressCB.Items.Add(addr + "");
                contLabel.Text = contr.getID() + " Version " + contr.getVersion() + " Address " + addr;
                contLabel.AutoSize = true;
                contLabel.Click += new EventHandler(contLabel_Click);
                contListPanel.Controls.Add(contLabel);
                contr.setAvailableAddresses(addresses);
                ToolStripMenuItem subitem = new ToolStripMenuItem(contr.getID() + " Address " + addr);
                subitem.Name = y + "";
                subitem.Click += new EventHandler(contItem_Click);
                controllerTSMI.DropDownItems.Add(subitem);
                // The label, the menu item and the controller all share the index y as their Name.
                // addTabs parses that name back into an index into controllerList, so they must
                // stay in the same order.
                contr.Name = y + "";
                y++;
            }
        }

        /// <summary>
        /// Switches to another controller while keeping the user's place. It remembers the selected
        /// tab's text, and for a program tab the selected inner page, rebuilds the tabs through
        /// addTabs, and then reselects pages by matching text. If the inner page is gone, only the
        /// outer tab is reselected.
        /// </summary>
        private void contItem_Click(object sender, EventArgs e)
        {
            String tName = tabs.SelectedTab.Text;
            String pdtName = "";
            // The exact type is compared, so a subclass of ProgramTab would not match.
            if (tabs.SelectedTab.GetType() == typeof(ProgramTab))
            {
                pdtName = ((ProgramTab)tabs.SelectedTab).getTabControl().SelectedTab.Text;
            }
            ToolStripMenuItem tempSender = (ToolStripMenuItem)sender;
            addTabs(int.Parse(tempSender.Name));
            for (int i = 0; i < tabs.TabPages.Count; i++)
            {
                if (tabs.TabPages[i].Text.Equals(tName))
                {
                    tabs.SelectedTab = tabs.TabPages[i];
                    if (tabs.SelectedTab.GetType() == typeof(ProgramTab))
                    {
                        TabControl temp = ((ProgramTab)tabs.SelectedTab).getTabControl();
                        for (int j = 0; j < temp.TabCount; j++)
                        {
                            if (temp.TabPages[j].Text.Equals(pdtName))
                            {
                                temp.SelectedTab = temp.TabPages[j];
                                return;
                            }
                        }
                        return;
                    }
                    else return;
                }
            }
        }

        /// <summary>
        /// The label's Name is its index in controllerList, the same index its menu item and icon
        /// carry.
        /// </summary>
        private void contLabel_Click(object sender, EventArgs e)
        {
            Label tempSend = (Label)sender;
            addTabs(int.Parse(tempSend.Name));
        }

        /// <summary>
        /// Applies a new poll interval in milliseconds and forwards it to the monitor, program and
        /// schedule tabs if they are open. Empty text is ignored while the user is typing.
        /// </summary>
        private void timerInterval_TextChanged(object sender, EventArgs e)
        {
            if (!timerInterval.Text.Equals(""))
            {
                try
                {
                    // A value that does not parse, or is not positive, resets the interval to 200
                    // ms.
                    pollTimer.Interval = int.Parse(timerInterval.Text);
                    // The interval is read back from pollTimer, so every tab receives the value
                    // the timer actually accepted.
                    if (tabs.Controls.Contains(monitorTab))
                        monitorTab.setMessageSpeed(pollTimer.Interval);
                    if (tabs.Controls.Contains(progTab))
                        progTab.setMessageSpeed(pollTimer.Interval);
                    if (tabs.Controls.Contains(scheduleTab))
                        scheduleTab.SetMessageSpeed(pollTimer.Interval);
                    
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    pollTimer.Interval = 200;
                    MessageBox.Show("Error Setting timer Interval");
                    timerInterval.Text = "200";
                }
            }
        }

        /// <summary>
        /// Prepares a scan and starts the timer. The first request goes out on the first tick, one
        /// interval later. Address 255 gives a bar maximum of 0, so a single tick finishes the
        /// scan.
        /// </summary>
        private void pollNetwork()
        {
            try
            {
                pollIndex = int.Parse(pollStartAddr.Text);
                if (pollIndex >= 256)
                {
                    MessageBox.Show("Address out of range! Address range is between 0 and 255.");
                    // Inputs of 256 or more are clamped to 255 instead of aborting, so only the
                    // last address is scanned. Negative or non-numeric text throws and is reported
                    // below.
                    pollIndex = 255;
                    pollStartAddr.Text = "255";
                }
                // The bar spans the addresses still to scan. Starting at 200 gives a maximum of
                // 55.
                pollBar.Maximum = 255 - pollIndex;
                // Clearing both buffers keeps leftovers from the traffic check or an earlier
                // exchange out of the first reply.
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                // Each poll read waits no longer than one timer interval, so a silent address
                // costs about one interval.
                serialPort1.ReadTimeout = pollTimer.Interval;
                pollTimer.Enabled = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Problem with poll start address");
            }
        }

        /// <summary>
        /// Performs one poll exchange for pollIndex, records a controller if the reply is valid,
        /// then either re-arms the timer for the next address or ends the scan.
        /// </summary>
        private void pollTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the length of one request/response exchange, so ticks never
            // overlap on the port. It is re-enabled below only while addresses remain.
            pollTimer.Enabled = false;
            String response = "";
            char x = ' ';
            // The poll request is '>' + hex address + "a0003" + checksum, followed by a carriage
            // return. At address 10 the body is getHex(10) + "a0003", and the checksum is computed
            // over that body only, not over the '>'.
            String controllerAddress = format.getHex(pollIndex) + "a0003";
            // For example, a body of "0Aa0003" is sent as ">0Aa0003" followed by its checksum text
            // and then "\r".
            controllerAddress = '>' + controllerAddress + format.getCheckSum(controllerAddress);

            try
            {
                serialPort1.Write(controllerAddress);
                serialPort1.Write("\r");
                // This reads until a carriage return arrives. The read timeout (set from the poll
                // interval in pollNetwork) throws to end the wait when nothing answers, and that
                // leaves a partial or empty response.
                while (x != '\r')
                {
                    // ReadChar returns one byte as an int, which is cast to char here. The
                    // carriage return is kept as the last character of the response.
                    x = (char)serialPort1.ReadChar();
                    response += x;
                }
            }
            catch (Exception) { }
            try
            {
                // An empty or timed-out response fails this check, so silent addresses are skipped
                // and the scan still advances.
                if (format.isValid(response) && response.Length > 4)
                {
                    formatResponse(response, pollIndex);
                }
                // When the bar is already at its maximum it wraps to 0 instead of overflowing.
                if (pollBar.Value == pollBar.Maximum)
                    pollBar.Value = 0;
                else
                    pollBar.Value += 1;

                pollIndex++;

                // Address 248 is always skipped during the scan: when the index steps onto it, it
                // moves straight to 249 without a request being sent.
                if (pollIndex == 248)
                {
                    pollIndex++;
                }
                // The scan ends after address 255. stopPollBtn then builds the controller list,
                // the menu and the address combo from controllerList.
                if (pollIndex < 256)
                    pollTimer.Enabled = true;
                else
                {
                    stopPollBtn.PerformClick();
                }
            }
            catch (Exception)
            {
                pollTimer.Enabled = false;
                stopPollBtn.PerformClick();
                MessageBox.Show("Error Formatting response");
            }
        }

        /// <summary>
        /// Reports whether any byte arrives on the line within 2 seconds. One byte is enough to
        /// count as traffic. Only TimeoutException counts as silence, so other port errors pass up
        /// to the caller.
        /// </summary>
        private bool trafficOnNetwork()
        {
            // The caller's timeout is saved and restored on both paths, because the poll relies on
            // its own shorter timeout.
            int saverTimeout = serialPort1.ReadTimeout;
            serialPort1.ReadTimeout = 2000;
            serialPort1.DiscardInBuffer();
            serialPort1.DiscardOutBuffer();
            try
            {
                /* throw out the response - we are just trying to determine whether or not there's any traffic on the wire */
                serialPort1.ReadChar();
            }
            catch (TimeoutException)
            {
                serialPort1.ReadTimeout = saverTimeout;
                return false;
            }
            serialPort1.ReadTimeout = saverTimeout;
            return true;
        }

        /// <summary>
        /// Shows a duplicate-address warning when the reply contains "DUPLICATE", then still parses
        /// the reply. Any parse failure is rethrown, which stops the scan in pollTimer_Tick.
        /// </summary>
        private void formatResponse(String response, int controllerAddress)
        {
            if (response.Contains("DUPLICATE"))
            {
                MessageBox.Show("There may be duplicate OBDAVIO addresses present on your wireless network at address " + controllerAddress + Environment.NewLine + "Please check all network addresses for duplicates and try again.");
            }
            try
            {
                // The last three characters are dropped before parsing. These are the two checksum
                // characters plus the trailing '\r' that the read loop appended.
                addControllerButton(response.Substring(0, response.Length - 3), controllerAddress);
                addressList.Add(controllerAddress);
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// Turns one trimmed reply into a controller icon. It marks the address as taken, splits
        /// the reply into ID and version, attaches the write handler, chooses an icon by ID and
        /// places it on the grid. On any failure it stops the scan, warns the user and rethrows.
        /// </summary>
        private void addControllerButton(String response, int address)
        {
            try
            {
                // The answering address is marked "X" in the free-address table.
                // setAvailableAddresses later passes that table to every controller.
                addresses[address] = "X";
                OBDAVIOController temp;
                // Short replies carry only an ID and get the default version "0100". Longer
                // replies hold the version at positions 2–5 and the ID from position 6 on.
                if (response.Length < 8)
                {
                    // For example, a 6-character reply yields a 5-character ID, taken from
                    // position 1 onward.
                    temp = new OBDAVIOController(address + "", response.Substring(1), "0100");
                }
                else
                    temp = new OBDAVIOController(address + "", response.Substring(6), response.Substring(2, 4));

                // Writes the controller asks for are routed through this form's single port
                // handler.
                temp.OnSerialWriteRequest += new SerialWriteRequest(myController_OnSerialWriteRequest);
                temp.Left = (75 * contVertPos);
                temp.Top = contHorizPos;
                // IDs that start with "40" or "41" get a model-specific icon, with ub_ico as the
                // fallback. Other known thermostat IDs are matched against controllersSZ with any
                // 'W' trimmed from both ends.
                if (temp.getID().StartsWith("40") || temp.getID().StartsWith("41"))
                {
                    if (temp.getID().Equals("4010"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_10;
                    else if (temp.getID().Equals("4020"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_20;
                    else if (temp.getID().Equals("4040"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_40;
                    else if (temp.getID().Equals("4050"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_50;
                    else if (temp.getID().Equals("4060"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_60;
                    else if (temp.getID().Equals("4011"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4011;
                    else if (temp.getID().Equals("4021"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4021;
                    else if (temp.getID().Equals("4041"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4041;
                    else if (temp.getID().Equals("4051"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4051;
                    else if (temp.getID().Equals("4061"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4061;
                    else if (temp.getID().Equals("4110"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4110;
                    else if (temp.getID().Equals("4120"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4120;
                    else if (temp.getID().Equals("4140"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4140;
                    else if (temp.getID().Equals("4150"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4150;
                    else if (temp.getID().Equals("4160"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4160;
                    else if (temp.getID().Equals("4111"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4111;
                    else if (temp.getID().Equals("4121"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4121;
                    else if (temp.getID().Equals("4141"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4141;
                    else if (temp.getID().Equals("4151"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4151;
                    else if (temp.getID().Equals("4161"))
                        temp.Image = global::Insight.Properties.Resources.ub_ico_4161;
                    else
                        temp.Image = global::Insight.Properties.Resources.ub_ico;
                }
                else if (temp.getID().Equals("1050"))
                {
                    temp.Image = global::Insight.Properties.Resources.ub_ico;
                }
                else if (controllersSZ.Contains(temp.getID().Trim(new char[] { 'W' })))
                {
                    temp.Image = global::Insight.Properties.Resources.Thermostat;
                }
                else
                    temp.Image = global::Insight.Properties.Resources.LightController;
                // Icons are placed 75 px per column step, advancing two steps at a time. Once the
                // next position would pass 600 px, the row wraps 100 px down.
                if ((contVertPos + 2) * (75) > 600)
                {
                    contVertPos = 0;
                    contHorizPos += 100;
                }
                else
                    contVertPos += 2;
                temp.Click += new EventHandler(Controller_Click);
                controllerList.Add(temp);
                contPanel.Controls.Add(temp);
                contPanel.Show();
            }
            catch (Exception ex)
            {
                System.Console.Write(ex);
                stopPollBtn.PerformClick();
                pollTimer.Enabled = false;
                MessageBox.Show("Com error, your AB Com lines may be swapped! Check you Com lines or try slowing down polling speed.");
                // The exception is rethrown so that pollTimer_Tick's handler also stops the scan
                // and reports the failure.
                throw ex;

            }
        }

        /// <summary>
        /// A write requested by a controller icon. If the port is closed the message is dropped
        /// without any notice.
        /// </summary>
        void myController_OnSerialWriteRequest(object sender, String message)
        {
            // Any write a controller icon requests stops an active poll first, so poll traffic
            // does not interleave with it. Both buffers are discarded before the write.
            stopPollBtn.PerformClick();
            if (serialPort1.IsOpen)
            {
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                serialPort1.Write(message);
            }
        }

        /// <summary>
        /// Clicking an icon stops any running scan and opens that controller's tabs by the index
        /// stored in its Name.
        /// </summary>
        private void Controller_Click(object sender, EventArgs e)
        {
            if (pollTimer.Enabled)
                stopPollBtn.PerformClick();
            OBDAVIOController tempSender = (OBDAVIOController)sender;
            addTabs(int.Parse(tempSender.Name));
        }

        /// <summary>
        /// Opens the tabs for the controller at the given index in controllerList. It checks the
        /// matching menu item, sets the address combo and window title, then picks and loads a data
        /// sheet and then a protocol file. Each file is chosen by matching the controller's ID and
        /// version against file names. If nothing matches, the user is offered a file dialog.
        /// </summary>
        private void addTabs(int contNum)
        {
            OBDAVIOController sController = (OBDAVIOController)controllerList[contNum];
            // temp holds the file currently being examined. dataFile is the best versioned match
            // and javaFile is an unversioned match by ID. All three start out invalid.
            obdavioFile temp = default(obdavioFile);
            temp.isValid = false;
            obdavioFile dataFile = default(obdavioFile);
            dataFile.isValid = false;
            obdavioFile javaFile = default(obdavioFile);
            javaFile.isValid = false;
            Boolean foundIt = false;
            // Exactly the menu item whose Name equals contNum is checked, and all the others are
            // unchecked.
            foreach (ToolStripMenuItem item in controllerTSMI.DropDownItems)
            {
                if (item.Name.Equals(contNum + ""))
                    item.Checked = true;
                else item.Checked = false;
            }
            // The combo shows the decimal address, while currAddress keeps the controller's hex
            // text.
            addressCB.Text = int.Parse(sController.getAddress(), System.Globalization.NumberStyles.HexNumber) + "";
            currAddress = sController.getAddress();
            if (pollTimer.Enabled)
                stopPollBtn.PerformClick();
            this.Text = "OBDAVIO Insight " + PrintableVersion() + " ---   Controller " + sController.getID() + " Version " + sController.getVersion() + " Address: " + addressCB.Text;

            try
            {                                
                // Data sheet names are taken up to the first '.' and must contain "controller",
                // because the model is the part before it. A name without it makes Substring
                // throw, which lands in the outer catch.
                FileInfo[] f = dsDirectory.GetFiles("*.ds");
                foreach (FileInfo i in f)
                {
                    String name = i.Name.Substring(0, i.Name.IndexOf("."));
                    temp.path = i.FullName;
                    temp.name = name.Substring(0, name.IndexOf("controller"));
                    temp.version = 0;
                    // Names with a 'V' but without "VRS" or "MC20" carry a version after the first
                    // 'V'. A non-numeric suffix counts as version 0.
                    if ((i.Name.Contains("V")) && (!i.Name.Contains("VRS")) && (!i.Name.Contains("MC20")))
                    {
                        try
                        {
                            temp.version = int.Parse(name.Substring(name.IndexOf("V") + 1));
                        }
                        catch (Exception)
                        {
                            temp.version = 0;
                        }
                    }
                    else if (name.Contains(sController.getID().Trim(new char[] { 'W' })))
                    {
                        javaFile.path = i.FullName;
                        javaFile.name = temp.name;
                        javaFile.isValid = true;
                    }
                    // Versioned selection: an exact version match wins and ends the search.
                    // Otherwise the highest version below the controller's is used, and versions
                    // above it are never chosen.
                    if (temp.name.Contains(sController.getID().Trim(new char[] { 'W' })))
                    {
                        if (temp.version == sController.getIntVersion())
                        {
                            dataFile.path = temp.path;
                            dataFile.name = temp.name;
                            dataFile.isValid = true;
                            foundIt = true;
                        }
                        else if (temp.version < sController.getIntVersion())
                        {
                            if (dataFile.isValid)
                            {
                                // dataFile.version records the current candidate's version, so
                                // only a higher lower-version candidate replaces it.
                                if (temp.version > dataFile.version)
                                {
                                    dataFile.path = temp.path;
                                    dataFile.name = temp.name;
                                    dataFile.version = temp.version;
                                    dataFile.isValid = true;
                                }
                            }
                            else
                            {
                                dataFile.path = temp.path;
                                dataFile.name = temp.name;
                                dataFile.version = temp.version;
                                dataFile.isValid = true;
                            }
                        }
                        if (foundIt)
                            break;
                    }
                }
                if (dataFile.isValid)
                {
                    // A versioned match is preferred over the unversioned fallback.
                    LoadDataSheet(dataFile.path);
                }
                else
                {
                    if (javaFile.isValid)
                    {
                        LoadDataSheet(javaFile.path);
                    }
                    else if (MessageBox.Show("Unable to locate datasheet. Would you like to search for file yourself?", "Datasheet not found!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        OpenFile();
                    }
                }

                // This second pass repeats the selection for protocol files in defDirectory and
                // reuses the same three records.
                FileInfo[] f2 = defDirectory.GetFiles("*.rtf");
                // The match state is reset so that the protocol search does not inherit the data
                // sheet result. temp.version is reset on each file.
                dataFile.isValid = false;
                javaFile.isValid = false;
                temp.path = "";
                foundIt = false;

                // The working directory is moved to the protocol folder before any protocol is
                // loaded or any dialog opens.
                Directory.SetCurrentDirectory(defDirectory.FullName);
                foreach (FileInfo i in f2)
                {
                    String name = i.Name.Substring(0, i.Name.IndexOf("."));
                    temp.path = i.FullName;
                    temp.name = name;
                    temp.version = 0;
                    // For protocol files, both the model name and the version come from the text
                    // around the first 'V'. Names containing '~' are ignored throughout.
                    if (i.Name.Contains("V"))
                    {
                        try
                        {
                            temp.name = name.Substring(0, name.IndexOf("V"));
                            temp.version = int.Parse(name.Substring(name.IndexOf("V") + 1));
                        }
                        catch (Exception)
                        {
                            temp.version = 0;
                        }
                    }
                    else if ((name.Contains(sController.getID().Trim(new char[] { 'W' }))) && (!name.Contains("~")))
                    {
                        javaFile.path = i.FullName;
                        javaFile.name = temp.name;
                        javaFile.isValid = true;
                    }
                    if ((temp.name.Contains(sController.getID().Trim(new char[] { 'W' }))) && (!name.Contains("~")))
                    {
                        if (temp.version == sController.getIntVersion())
                        {
                            dataFile.isValid = true;
                            dataFile.path = temp.path;
                            dataFile.name = temp.name;
                            dataFile.version = temp.version;
                            foundIt = true;
                        }
                        else if ((temp.version < sController.getIntVersion()) && (!foundIt))
                        {
                            if (dataFile.isValid)
                            {
                                if (temp.version > dataFile.version)
                                {
                                    dataFile.path = temp.path;
                                    dataFile.name = temp.name;
                                    dataFile.version = temp.version;
                                    dataFile.isValid = true;
                                }
                            }
                            else
                            {
                                dataFile.path = temp.path;
                                dataFile.name = temp.name;
                                dataFile.version = temp.version;
                                dataFile.isValid = true;
                            }
                        }
                        if (foundIt)
                            break;
                    }
                }
                if (dataFile.isValid)
                {
                    LoadProtocol(dataFile.path);
                }
                else
                {
                    if (javaFile.isValid)
                    {
                        LoadProtocol(javaFile.path);
                    }
                    else if (MessageBox.Show("Unable to locate the correct protocol version. Would you like to search for the protocol yourself? Select No to use the default version.", "Protocol not found!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Directory.SetCurrentDirectory(defDirectory.FullName);
                        OpenFile();
                    }
                }
            }
            catch (Exception)
            {
                if (MessageBox.Show("Unable to locate file. Would you like to search for file yourself?", "File not found!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    OpenFile();
            }
        }

        /// <summary>
        /// Loads an RTF protocol into the protocol text box, parses it, and passes its parameters
        /// to the parameter tab if that tab is open. It then either adds read-only points to the
        /// existing monitor or creates a monitor from the protocol. Any failure shows one generic
        /// message.
        /// </summary>
        private void LoadProtocol(String rftFileName)
        {
            try
            {
                StreamReader reader = new StreamReader(rftFileName);
                rtfBox.LoadFile(reader.BaseStream, System.Windows.Forms.RichTextBoxStreamType.RichText);
                reader.Close();
                // The protocol is parsed from the RichTextBox's plain text, not from the raw RTF.
                // The parsed parameters feed the Params and Monitor tabs.
                ProtoReader = new ProtocolReader(rtfBox.Text.ToString());
                // The file name is kept so that saving the edited protocol can write it back to
                // the same path.
                ProtoReader.setFileName(rftFileName);

                if (tabs.Controls.Contains(ParamsTab))
                {
                    ParamsTab.setParamList(ProtoReader.GetParamList());
                    ParamsTab.setAddress(currAddress);
                    ParamsTab.setSerialPort(serialPort1);
                }
                // An existing monitor tab gains the protocol's read-only points. Without one, a
                // monitor is built from the protocol alone.
                if (tabs.Controls.Contains(monitorTab))
                {
                    monitorTab.addAdditonalPoints(ProtoReader.GetReadOnlyParams());
                }
                else
                {
                    // This notice appears only when a program tab exists without a monitor,
                    // meaning the data sheet had no monitor section.
                    if (tabs.Controls.Contains(progTab))
                        MessageBox.Show("Please update datasheets to gain more monitoring functionality. Help --> Update Datasheets");
                    monitorTab = new MonitorDisplay(ProtoReader.GetReadOnlyParams(), serialPort1, currAddress, "");
                    tabs.Controls.Add(monitorTab);
                }

            }
            catch (Exception)
            {
                MessageBox.Show("Error loading protocol, make sure it is not already open.", "Cannot open protocol document");
            }
        }

        /// <summary>
        /// Reads a data sheet line by line and builds the schedule tab, the monitor tab, the
        /// initial commands and the program display sections, then always rebuilds the program tab.
        /// A line is tested against each marker in turn, so one line can trigger more than one of
        /// the blocks below.
        /// </summary>
        public void LoadDataSheet(String file)
       {            
            ArrayList pdcList = new ArrayList();
            // Any previous schedule tab is removed first, so that a new SchedType line adds
            // exactly one tab per loaded sheet.
            if (tabs.Controls.Contains(scheduleTab))
            {
                tabs.Controls.Remove(scheduleTab);
            }
            if (pdcList.Count > 0)
            {
                pdcList.Clear();
            }
            StreamReader br = new StreamReader(file);
            // This placeholder never enters pdcList. The wasHalf flag keeps addProgramDisplay
            // lines that come before the first section from reaching it.
            ProgramDisplay current = new ProgramDisplay("x", "0");
            // Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF file. The
            // marker tests use Contains, so they still match.
            String[] tempax = br.ReadToEnd().Split('\n');
            br.Close();
            Boolean wasHalf = false;
            String half = "";
            ArrayList PdtHalf = new ArrayList();
            InitialCommand initCmnds = new InitialCommand();
            for (int j = 0; j < tempax.Length; j++)
            {
                String dataLine = tempax[j];
                // Each line is rewritten by ReplaceSpecialExtended before any marker test.
                dataLine = ExtCmndSpecialFix.ReplaceSpecialExtended(dataLine);
                try
                {
                    if (dataLine.Contains("SchedType"))
                    {
                        Scheduler scheduler;
                        // When the file path contains "SZ2141", that fixed type is used and the
                        // line's own value is ignored.
                        if (file.Contains("SZ2141"))
                            scheduler = new Scheduler(currAddress, serialPort1, "SZ2141");
                        else
                        {
                            // The value after the first '=' is trimmed of spaces and then of ';'.
                            // For example, "SchedType = ABC;" gives "ABC".
                            String schedLine = dataLine.Substring(dataLine.IndexOf('=') + 1).Trim().Trim(new char[]{';'});
                            scheduler = new Scheduler(currAddress, serialPort1,schedLine);
                        }
                        // No schedule tab is added when the scheduler reports that it has no
                        // schedule.
                        if (scheduler.hasSchedule())
                        {
                            scheduleTab = scheduler.getSchedule();
                            tabs.Controls.Add(scheduleTab);
                            scheduleTab.SetMessageSpeed(pollTimer.Interval);
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.Write(ex);
                    MessageBox.Show("Error Creating Schedule");
                }
                // Command lines are collected outside the try blocks and applied to the program
                // tab once the whole file has been read.
                if (dataLine.Contains("addProgCmnd"))
                {
                    initCmnds.addProgCmnd(dataLine);                    
                }
                try
                {
                    if (dataLine.Contains("<MonitorDisplay>"))
                    {
                        // Every line up to the closing tag is collected as monitor content. A
                        // missing closing tag runs j past the end and throws, which is caught
                        // below.
                        while (j < tempax.Length)
                        {
                            j++;
                            dataLine = tempax[j];
                            dataLine = ExtCmndSpecialFix.ReplaceSpecialExtended(dataLine);
                            if (dataLine.Contains("</MonitorDisplay>"))
                                break;
                            PdtHalf.Add(dataLine);
                        }
                        // A monitor section replaces any monitor that is open, including one built
                        // from a protocol.
                        if (tabs.Controls.Contains(monitorTab))
                            tabs.Controls.Remove(monitorTab);
                        monitorTab = new MonitorDisplay(PdtHalf, serialPort1, currAddress, "", "");
                        tabs.Controls.Add(monitorTab);
                        monitorTab.setMessageSpeed(pollTimer.Interval);
                    }
                    // For example, a line ending in ",a,[Title],2" gives the title "Title" and,
                    // from the single character after the last comma, the second argument "2".
                    if (dataLine.Contains("ProgramDisplaySection"))
                    {
                        wasHalf = true;
                        String temp = dataLine.Substring(dataLine.IndexOf(",") + 1);
                        temp = temp.Substring(temp.IndexOf(",") + 1);
                        // This takes the third comma-separated field and strips its first and last
                        // characters. A section marked HALF stores this title so that later
                        // sections with an empty title reuse it.
                        temp = temp.Substring(1, temp.LastIndexOf(",") - 2);
                        if (dataLine.Contains("HALF") && (!temp.Trim().Equals("")))
                        {
                            half = temp;
                        }
                        if (!temp.Equals(""))
                            current = new ProgramDisplay(temp, dataLine.Substring(dataLine.LastIndexOf(",") + 1, 1));
                        else
                            current = new ProgramDisplay(half, dataLine.Substring(dataLine.LastIndexOf(",") + 1, 1));
                        pdcList.Add(current);
                    }
                    else if (wasHalf && dataLine.Contains("addProgramDisplay"))
                    {
                        try
                        {
                            String temp = dataLine.Trim();
                            temp = temp.Substring(temp.IndexOf("(") + 1);
                            temp = temp.Substring(0, temp.LastIndexOf(';'));
                            current.addPDC(temp);
                        }
                        catch (Exception ex)
                        {
                            // The failing line is shown first, then the exception.
                            MessageBox.Show(dataLine);
                            MessageBox.Show("Error adding PDC to programDisplay\n\r" + ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception Making programDisplays:\n" + ex);
                }
            }
            // The program tab is rebuilt even when the file had no sections, and it then gets an
            // empty list.
            if (tabs.Controls.Contains(progTab))
                tabs.Controls.Remove(progTab);
            progTab = new ProgramTab(pdcList, serialPort1, currAddress);
            tabs.Controls.Add(progTab);
            // The program tab is given half the poll interval as its message speed, while other
            // tabs get the full interval.
            progTab.setMessageSpeed(pollTimer.Interval / 2);
            progTab.initializeDefaults(initCmnds);
            
        }

        /// <summary>
        /// Opens a file dialog starting in the executable's folder and loads the chosen file. Data
        /// sheets are recognised by ".ds" or ".java" in the name, protocols by ".rtf". Any other
        /// choice is ignored.
        /// </summary>
        private void OpenFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            dialog.Filter = "";
            dialog.Title = "Open Protocol Document or Data Sheet";
            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                String filename = dialog.FileName;
                // The file name is taken after the last backslash, so matching ignores folder
                // names.
                String name = filename.Substring(filename.LastIndexOf("\\") + 1);
                if (name.Contains(".ds") || name.Contains(".java"))
                {
                    LoadDataSheet(filename);
                }
                else if (name.Contains(".rtf"))
                {
                    LoadProtocol(filename);
                }
            }
        }

        /// <summary>
        /// Shows or hides the protocol text tab according to the menu item's checked state.
        /// </summary>
        private void protocolTSMI_Click(object sender, EventArgs e)
        {
            if (protocolTSMI.Checked)
                tabs.Controls.Add(ProtoTab);
            else
                tabs.Controls.Remove(ProtoTab);
        }

        /// <summary>
        /// Unlocks the protocol text for editing, first asking for a file when none is loaded, and
        /// swaps which of the edit and save items is enabled.
        /// </summary>
        private void editProtocolTSMI_Click(object sender, EventArgs e)
        {
            if (rtfBox.Text.ToString().Trim() == "")
                OpenFile();
            if (!tabs.Controls.Contains(ProtoTab))
                tabs.Controls.Add(ProtoTab);
            rtfBox.ReadOnly = false;
            rtfBox.BackColor = Color.White;
            editProtocolTSMI.Enabled = false;
            saveProtocolTSMI.Enabled = true;
        }

        /// <summary>
        /// Locks the text again, writes it back over the file it came from, and reloads it. A
        /// failure while saving or reloading shows a permission message.
        /// </summary>
        private void saveProtocolTSMI_Click(object sender, EventArgs e)
        {
            rtfBox.ReadOnly = true;
            rtfBox.BackColor = Color.LightGray;
            editProtocolTSMI.Enabled = true;
            saveProtocolTSMI.Enabled = false;
            try
            {
                // The edited text is saved over the file it was loaded from and then reloaded, so
                // the parameter and monitor tabs see the changes.
                rtfBox.SaveFile(ProtoReader.getFileName());
                LoadProtocol(ProtoReader.getFileName());
            }
            catch (Exception)
            {
                MessageBox.Show("You do not have permission to modify the file!");
            }
        }

        /// <summary>
        /// Each check creates a new ZigBee tab on the shared port. Unchecking removes the last one
        /// created.
        /// </summary>
        private void zigbeeTSMI_Click(object sender, EventArgs e)
        {
            if (zigbeeTSMI.Checked)
            {
                ZBTab = new ZigBee(serialPort1, this.Width);
                tabs.Controls.Add(ZBTab);
                if (!serialPort1.IsOpen)
                {
                    MessageBox.Show("Please Open Serial Port");
                }
            }
            else if (tabs.Contains(ZBTab))
                tabs.Controls.Remove(ZBTab);

        }

        /// <summary>
        /// Hands the serial port to the balancing window, hides this window and shows that one. The
        /// port is closed first, and the loop waits in 500 ms steps until IsOpen reports it closed.
        /// </summary>
        private void sz1025BTSMI_Click(object sender, EventArgs e)
        {
            // The port is released so the balancing form can use it. It is reopened on close only
            // if it was open here.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
                portWasOpen = true;
            }
            while (serialPort1.IsOpen)
            {
                Thread.Sleep(500);
            }
            myBalance = new LoadAndBalanceII.MainForm();
            myBalance.FormClosing += new FormClosingEventHandler(myBalance_FormClosing);
            this.Hide();
            myBalance.Show();
        }

        /// <summary>
        /// Shows this window again, disposes the balancing form and reopens the port with its
        /// previous name if portWasOpen is set.
        /// </summary>
        void myBalance_FormClosing(object sender, FormClosingEventArgs e)
        {
           
            this.Show();
            myBalance.Dispose();
            try
            {
                if (portWasOpen)
                {
                    serialPort1.Open();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error opening serial port");
            }
        }

        /// <summary>
        /// Checking creates a new diagnostic tab. Unchecking removes it if it is present.
        /// </summary>
        private void recoverTSMI_Click(object sender, EventArgs e)
        {
            if (recoverTSMI.Checked)
            {
                RecTab = new USBDiagnostic(this.Width);
                tabs.Controls.Add(RecTab);
            }
            else
            {
                if (tabs.Contains(RecTab))
                    tabs.Controls.Remove(RecTab);
            }
        }

        /// <summary>
        /// Toggles the parameter tab by whether it is present, not by the menu item's check state.
        /// </summary>
        private void parametersTSMI_Click(object sender, EventArgs e)
        {
            if (tabs.Controls.Contains(ParamsTab))
                tabs.Controls.Remove(ParamsTab);
            else
            {
                // The parameter list comes only from a loaded protocol. An empty protocol box
                // yields an empty parameter tab.
                if (!rtfBox.Text.Equals(""))
                    ParamsTab = new ParamTab(ProtoReader.GetParamList(), serialPort1, currAddress);
                else
                    ParamsTab = new ParamTab();
                tabs.Controls.Add(ParamsTab);
            }
        }

        /// <summary>
        /// Adds a fresh bootloader tab, selects it and shows a warning. Any earlier page with the
        /// same key is removed first. The closed-port notice does not stop the tab from being
        /// created. The address comes from addressCB as a decimal number.
        /// </summary>
        private void bootloaderTSMI_Click(object sender, EventArgs e)
        {
            if (bootloaderTSMI.Checked)
            {
                if (!serialPort1.IsOpen)
                {
                    MessageBox.Show("Serial Port is closed, open it!");
                }
                BLTab = new BootLoader(serialPort1, this.Width);
                // An existing bootloader tab with the same name is removed first, so that toggling
                // does not stack duplicates.
                if (tabs.TabPages.ContainsKey(BLTab.Name))
                {
                    tabs.TabPages.Remove(BLTab);
                }
                tabs.TabPages.Add(BLTab);
                // The bootloader gets a fixed message speed of 200 instead of the poll interval.
                BLTab.SetMessageSpeed(200);
                BLTab.SetAddress(int.Parse(addressCB.Text));
                tabs.SelectedTab = BLTab;
                MessageBox.Show("****************************WARNING**************************** \r\n" 
                    + "The Bootloader is designed to be used on a SINGLE controller, not a group of networked controls. \r\n"
                    + "Be sure to be plugged directly into a single controller that is NOT connected to a network when using the Bootloader. \r\n"
                    + "Also, if the controller is a wireless device, the wireless chip MUST BE DISABLED when using the Bootloader. \r\n" 
                    + "Attempting to use the Bootloader when a device is connected to a network OR with the wireless chip enabled can corrupt the controller's EPROM thereby rendering the controller non-functional. \r\n" 
                    + "THIS IS NOT COVERED UNDER THE PRODUCT WARRANTY and would require sending the controller back to OBDAVIO for re-programming AT YOUR COST.");
            }
            else
            {
                if (tabs.Contains(BLTab))
                    tabs.TabPages.Remove(BLTab);
            }
        }

        private void openTSMI_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        /// <summary>
        /// Stops the poll timer and closes the port before exiting.
        /// </summary>
        private void exitTSMI_Click(object sender, EventArgs e)
        {
            try
            {
                pollTimer.Enabled = false;
                serialPort1.Close();
            }
            catch (Exception)
            {
                Application.Exit();
            }
            Application.Exit();
        }

        /// <summary>
        /// Opens the help file through the shell from the executable's folder. A failure shows a
        /// short notice.
        /// </summary>
        private void insightHelpTSMI_Click(object sender, EventArgs e)
        {
            try
            {
                Process helpProcess = new Process();
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                Process.Start("insight_help.chm");
            }
            catch (Exception)
            {
                MessageBox.Show("No help available");
            }
        }

        /// <summary>
        /// Supplies the version text used in the window title and the About box.
        /// </summary>
        public string PrintableVersion()
        {
            try
            {
                // Outside a ClickOnce deployment, CurrentDeployment throws, and the assembly
                // version is shown instead.
                return ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            }
            catch { return Application.ProductVersion; }
        }

        /// <summary>
        /// Shows the product name and version together with the date, short ID and status from
        /// VersionControl.
        /// </summary>
        private void aboutTSMI_Click(object sender, EventArgs e)
        {
            VersionControl vc = new VersionControl();
            MessageBox.Show(Application.ProductName + " version " + PrintableVersion()
                + "\n" + Application.CompanyName 
                + " 2019" 
                + "\n\nDate: "+vc.DateTime.ToShortDateString() 
                + "\nID: " + vc.ChangesetIDShort() 
                + "\n" + vc.Status, "About " + Application.ProductName,MessageBoxButtons.OK);
        }

        private void networkPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Each check creates a new firmware control with the current port and address and selects
        /// its new page. Unchecking removes that page. Later address changes reach it through
        /// addressCB_Changed.
        /// </summary>
        private void firmwareUpgraderCheckStateChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem temp = (ToolStripMenuItem)sender;
            if (temp.CheckState.Equals(CheckState.Checked))
            {
                firmwareUpgradeUC = new firmwareUpgradeUserControl(serialPort1, currAddress);
                FwTab = new TabPage(temp.Text);
                tabs.TabPages.Add(FwTab);
                tabs.SelectedTab = FwTab;
                FwTab.Controls.Add(firmwareUpgradeUC);
            }
            else
            {
                tabs.TabPages.Remove(FwTab);
            }
        }

        /// <summary>
        /// Works the same way as the firmware item, but for the backup/restore control.
        /// </summary>
        private void backupRestoreToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem temp = (ToolStripMenuItem)sender;
            if (temp.CheckState.Equals(CheckState.Checked))
            {
                backupRestoreUC = new BackupRestoreUserControl(serialPort1, currAddress);
                BackupRestoreTab = new TabPage(temp.Text);
                tabs.TabPages.Add(BackupRestoreTab);
                tabs.SelectedTab = BackupRestoreTab;
                BackupRestoreTab.Controls.Add(backupRestoreUC);
            }
            else
            {
                tabs.TabPages.Remove(BackupRestoreTab);
            }
        }

        /// <summary>
        /// Works the same way as the firmware item, but for the display control. addressCB_Changed
        /// does not update its address.
        /// </summary>
        private void ubiquiSTATDisplayToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem temp = (ToolStripMenuItem)sender;
            if (temp.CheckState.Equals(CheckState.Checked))
            {
                UbiquiStatDisplayUC = new UbiquiStatDisplayUserControl(serialPort1, currAddress);
                UbiquiStatDisplayTab = new TabPage(temp.Text);
                tabs.TabPages.Add(UbiquiStatDisplayTab);
                tabs.SelectedTab = UbiquiStatDisplayTab;
                UbiquiStatDisplayTab.Controls.Add(UbiquiStatDisplayUC);
            }
            else
            {
                tabs.TabPages.Remove(UbiquiStatDisplayTab);
            }
        }

        /// <summary>
        /// Runs the driver installer from the executable's folder. If the process reports
        /// Responding as false right after launch, Start is called a second time.
        /// </summary>
        private void installFTDIDriverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process FTDIsetup = new Process();
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                FTDIsetup.StartInfo.FileName = "CDM20814_Setup.exe";
                FTDIsetup.Start();
                if (!FTDIsetup.Responding)
                    FTDIsetup.Start();
            }
            catch (Exception)
            {
                MessageBox.Show("Cannot find drivers, try Windows update");
            }
        }

        /// <summary>
        /// Runs updateI. Any exception that escapes it, including launch failures it rethrows, is
        /// reported here as a failed update launch.
        /// </summary>
        private void updateDataSheetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                updateI();
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to launch UpdateInsight", "Update Exception");
            }
        }
    }
}
