/*
 * Runs a firmware upgrade of one controller from a tab. The user reads the controller's model and
 * versions, browses for a firmware file, then starts or cancels the upgrade. One FirmwareUpgrader,
 * built in the constructor over the given serial port, does both the reads and the upgrade. It
 * reports back through StatusCallback for progress and through ProcessCompleteCallback when it
 * ends. The InProgress flag and the loaded firmwareFile together decide which buttons
 * updateButtons enables. The controller is read again on the first Load or Enter after
 * construction or after an address change, and after a successful upgrade.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// The Firmware Upgrader tab: shows the controller's firmware, loads a firmware file and shows
    /// its descriptor, and runs FirmwareUpgrader on it with its status and progress.
    /// </summary>
    public partial class firmwareUpgradeUserControl : UserControl
    {
        private const int DEFAULT_CHUNK_SIZE = 200;
        private OpenFileDialog openFileDialog;

        private FirmwareUpgrader firmwareUpgrader;

        private SerialPort serialPort;

        private ObdavioFirmwareFile firmwareFile;

        private int address;

        /// <summary>
        /// True from Start until ProcessCompleteCallback. While set, the one button acts as Cancel
        /// and Refresh and Browse are locked.
        /// </summary>
        private bool InProgress;

        /// <summary>
        /// Set by the constructor and setAddress so that the next Load or Enter reads the
        /// controller once; that read clears it.
        /// </summary>
        private bool refreshOnEnter = true;

        public int Address
        {
            get { return address; }

            set { address = value; }
        }

        public firmwareUpgradeUserControl(SerialPort serialPort, string address)
        {
            // The address arrives as hex text, so "1F" gives 31.
            this.Address = Int32.Parse(address, NumberStyles.HexNumber);
            this.serialPort = serialPort;
            this.InProgress = false;

            InitializeComponent();

            int chunkSize = DEFAULT_CHUNK_SIZE;
            // A slow line takes a quarter of the chunk, as the backup tab does.
            if (serialPort.BaudRate <= 19200) {
                // 200 / 4 gives chunks of 50 at 19200 baud or below.
                chunkSize /= 4;
            }
            // The two callbacks are handed over here, and all progress and completion reach this
            // control through them.
            firmwareUpgrader = new FirmwareUpgrader(new TCSbus(serialPort, 3, 1000), Address, chunkSize, StatusCallback, ProcessCompleteCallback);
        }

        public int StatusCallback(double percentComplete, string statusText)
        {
            // NaN means the amount done is unknown, so the bar shows the moving marquee.
            if (Double.IsNaN(percentComplete))
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Continuous;
                // The value is taken as a fraction of the bar: with Minimum 0 and Maximum 1000,
                // 0.25 gives 250.
                progressBar.Value = (int)(percentComplete * (progressBar.Maximum - progressBar.Minimum)) + progressBar.Minimum;
            }
            upgradeStatusText.Text = statusText;
            return 0;
        }

        public int ProcessCompleteCallback(bool success, string statusText)
        {
            // Returns the tab to idle, with an empty bar and status, before the outcome is shown.
            InProgress = false;
            updateButtons();
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = progressBar.Minimum;
            upgradeStatusText.Text = string.Empty;
            if (success)
            {
                // The controller now runs the new firmware: show it as it stands.
                this.RefreshController();
            }
            // Written last because RefreshController writes and clears this same box; shown
            // earlier, the outcome would be lost.
            this.statusMessage(!success, statusText);
            return 0;
        }

        public void setAddress(string hexAddress)
        {
            this.Address = Int32.Parse(hexAddress, NumberStyles.HexNumber);
            // The upgrader keeps its own address, so both must change together.
            firmwareUpgrader.Address = Address;
            refreshOnEnter = true;
        }

        private void fileBrowseClick(object sender, EventArgs e)
        {
            this.openFileDialog = new OpenFileDialog();
            this.openFileDialog.Title = "Open OBDAVIO Firmware File";
            this.openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
                firmwareFile = new ObdavioFirmwareFile(openFileDialog.FileName);
                // The details show the file's text whether or not it loaded as valid.
                fileDetailsValue.Text = firmwareFile.ToString();
                if (firmwareFile.IsValid)
                {
                    fileNameValue.Text = Path.GetFileName(firmwareFile.FileName);
                    statusMessage(false, "Ready to upgrade to version " + firmwareFile.VersionName + ".");
                }
                else
                {
                    MessageBox.Show("File failed to load: " + firmwareFile.ToString(),
                        "Load firmware file failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fileNameValue.Text = string.Empty;
                    // Dropped so that updateButtons leaves Start disabled.
                    firmwareFile = null;
                }
                updateButtons();
            }
        }

        private void startCancelButton_Click(object sender, EventArgs e)
        {
            if (InProgress)
            {
                // The button stays off until ProcessCompleteCallback, as the upgrade winds down.
                firmwareUpgrader.Cancel();
                startCancelButton.Enabled = false;
            }
            else
            {
                statusMessage(false, "Upgrading controller...");
                // Start runs only with a loaded file, since updateButtons enables the button
                // otherwise only while an upgrade is running.
                firmwareUpgrader.Start(firmwareFile);
                InProgress = true;
                updateButtons();
            }
        }

        private void updateButtons()
        {
            startCancelButton.Text = InProgress ? "Cancel" : "Start";
            // Enabled while running so that Cancel works; otherwise enabled only with a valid file
            // loaded.
            startCancelButton.Enabled = InProgress || firmwareFile != null;
            refreshButton.Enabled = !InProgress;
            fileBrowseButton.Enabled = !InProgress;
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            RefreshController();
        }

        private void RefreshController()
        {
            controllerModelValue.Text = string.Empty;
            controllerVersionValue.Text = string.Empty;
            bootloaderVersionValue.Text = string.Empty;
            // Shown in decimal, though it was entered as hex.
            controllerAddressValue.Text = Address.ToString();
            this.statusMessage(false, "Reading controller info...");
            try
            {
                // A failing read leaves it and the later labels empty, as they were cleared above.
                controllerModelValue.Text = firmwareUpgrader.GetModel();
                controllerVersionValue.Text = firmwareUpgrader.GetFirmwareVersionName() + " (" + firmwareUpgrader.GetFirmwareVersionDate().ToShortDateString() + ")";
                bootloaderVersionValue.Text = firmwareUpgrader.GetBootloaderVersionName();
                // Removes the "Reading controller info..." message only once all three reads
                // succeed.
                this.messageRichTextBox.Clear();
            }
            catch (Exception ex)
            {
                this.statusMessage(true, "Failed to read controller info: " + ex.Message);
            }
        }

        private void firmwareUpgradeUserControl_Enter(object sender, EventArgs e)
        {
            if (this.refreshOnEnter)
            {
                this.refreshOnEnter = false;
                RefreshController();
            }
            updateButtons();
        }

        private void statusMessage(bool error, string message)
        {
            this.messageRichTextBox.Clear();
            this.messageRichTextBox.ForeColor = error ? Color.Red : Color.Black;
            this.messageRichTextBox.AppendText(message);
            // Repaints at once, so the message appears before the reads that follow it in
            // RefreshController.
            this.messageRichTextBox.Update();
        }

        private Label controllerModelValue = new Label();
        private Label controllerVersionValue = new Label();
        private Label bootloaderVersionValue = new Label();
        private Label controllerAddressValue = new Label();
        private Label fileNameValue = new Label();
        private Label fileDetailsValue = new Label();
        private Label upgradeStatusText = new Label();
        private Button refreshButton = new Button();
        private Button fileBrowseButton = new Button();
        private Button startCancelButton = new Button();
        private ProgressBar progressBar = new ProgressBar();
        private RichTextBox messageRichTextBox = new RichTextBox();

        /// <summary>
        /// Builds seven label rows, then the buttons, progress bar and message box, each spanning
        /// both columns in the rows below them. Load and Enter both run the same handler.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoScroll = true };
            string[] labels = { "Product:", "Firmware:", "Bootloader:", "Network Address:", "File:", "Details:", "" };
            Control[] values = { controllerModelValue, controllerVersionValue, bootloaderVersionValue,
                controllerAddressValue, fileNameValue, fileDetailsValue, upgradeStatusText };
            for (int i = 0; i < labels.Length; i++)
            {
                layout.Controls.Add(new Label { Text = labels[i], AutoSize = true }, 0, i);
                values[i].AutoSize = true;
                layout.Controls.Add(values[i], 1, i);
            }
            controllerModelValue.Name = "controllerModelValue";
            controllerVersionValue.Name = "controllerVersionValue";
            bootloaderVersionValue.Name = "bootloaderVersionValue";
            controllerAddressValue.Name = "controllerAddressValue";
            fileNameValue.Name = "fileNameValue";
            fileDetailsValue.Name = "fileDetailsValue";
            upgradeStatusText.Name = "upgradeStatusText";

            var buttons = new FlowLayoutPanel { AutoSize = true };
            refreshButton.Name = "refreshButton";
            refreshButton.Text = "Refresh";
            refreshButton.Click += new EventHandler(this.refreshButton_Click);
            fileBrowseButton.Name = "fileBrowseButton";
            fileBrowseButton.Text = "Browse...";
            fileBrowseButton.Click += new EventHandler(this.fileBrowseClick);
            startCancelButton.Name = "startCancelButton";
            startCancelButton.Text = "Start";
            startCancelButton.Enabled = false;
            startCancelButton.Click += new EventHandler(this.startCancelButton_Click);
            buttons.Controls.AddRange(new Control[] { refreshButton, fileBrowseButton, startCancelButton });
            layout.Controls.Add(buttons, 0, labels.Length);
            layout.SetColumnSpan(buttons, 2);

            progressBar.Name = "progressBar";
            progressBar.Maximum = 1000;
            progressBar.Width = 400;
            layout.Controls.Add(progressBar, 0, labels.Length + 1);
            layout.SetColumnSpan(progressBar, 2);
            messageRichTextBox.Name = "messageRichTextBox";
            messageRichTextBox.ReadOnly = true;
            messageRichTextBox.Size = new Size(400, 60);
            layout.Controls.Add(messageRichTextBox, 0, labels.Length + 2);
            layout.SetColumnSpan(messageRichTextBox, 2);

            this.Controls.Add(layout);
            this.Dock = DockStyle.Fill;
            this.Name = "firmwareUpgradeUserControl";
            this.Load += new EventHandler(this.firmwareUpgradeUserControl_Enter);
            this.Enter += new EventHandler(this.firmwareUpgradeUserControl_Enter);
        }
    }
}
