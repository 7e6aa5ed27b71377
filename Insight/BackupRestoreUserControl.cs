/*
 * Backs up a controller's data to a .bak file, or restores such a file to the controller, over a
 * serial bus. The constructor wires a TCSbus into a BackupRestore worker and registers
 * StatusCallback and ProcessCompleteCallback, which the worker calls during and at the end of a
 * run. RefreshController reads the controller's identity and sets validController.
 * checkReadyForProcess then enables Start from the mode, the controller and any loaded file.
 * InProgress, BackupNotRestore, backupFile and validController are shared by every handler, and
 * updateButtons brings the controls in line with them after each change.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Globalization;
using System.IO;

namespace Insight
{
    public partial class BackupRestoreUserControl : UserControl
    {
        /// <summary>
        /// Bytes per transfer chunk handed to BackupRestore; the constructor quarters it on slow
        /// links, so 200 becomes 50.
        /// </summary>
        private const int DEFAULT_CHUNK_SIZE = 200;
       private OpenFileDialog openFileDialog;

        private BackupRestore backupRestore;

        private SerialPort serialPort;

        /// <summary>
        /// Set by the Browse handler for a restore or by Start for a backup; after a successful
        /// backup ProcessCompleteCallback saves it to disk.
        /// </summary>
        private ObdavioBackupFile backupFile;

        private ControllerID controllerID;

        private DateTime controllerFwDateTime;



        private int address;



        /// <summary>
        /// True from a started run until it completes or is cancelled; it switches the Start/Cancel
        /// caption and locks Refresh and Browse.
        /// </summary>
        private bool InProgress;

        /// <summary>
        /// True only after RefreshController has read a supported controller whose model matches
        /// the configuration; checkReadyForProcess refuses to enable Start without it.
        /// </summary>
        private bool validController;

        private TCSbus obdavioBus;

        public int Address
        {
            get { return address; }

            set { address = value; }
        }

        /// <summary>
        /// Makes the next Load or Enter event run a controller refresh once; setAddress sets it
        /// again so a new address is read on the next visit.
        /// </summary>
        private bool refreshOnEnter = true;

        /// <summary>
        /// True selects backup mode and false selects restore; the radio buttons set it and
        /// updateButtons mirrors it back to them.
        /// </summary>
        private bool BackupNotRestore = true;

        private FeaturesConfig featuresConfig;

        public BackupRestoreUserControl(SerialPort serialPort, string address)
        {
            // The address string is parsed as hex, so "1A" gives 26; a non-hex string throws here.
            this.Address = Int32.Parse(address, NumberStyles.HexNumber);
            this.serialPort = serialPort;
            this.InProgress = false;

            InitializeComponent();

            int chunkSize = DEFAULT_CHUNK_SIZE;
            // At 19200 baud or less, the 200-byte default becomes 50.
            if (serialPort.BaudRate <= 19200) {
                chunkSize /= 4;
            }
            this.obdavioBus = new TCSbus(serialPort, 3, 1000);
            backupRestore = new BackupRestore(this.obdavioBus, Address, chunkSize, StatusCallback, ProcessCompleteCallback);

            featuresConfig = new FeaturesConfig();

        }

        /// <summary>
        /// A NaN percentage switches the bar to marquee because progress is unknown. Otherwise a
        /// fraction from 0 to 1 is scaled onto the bar's range: with Minimum 0 and Maximum 1000,
        /// 0.42 gives 420. A fraction outside 0 to 1 gives a Value the bar rejects.
        /// </summary>
        public int StatusCallback(double percentComplete, string statusText)
        {
            if (Double.IsNaN(percentComplete))
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Continuous;
                progressBar.Value = (int)(percentComplete * (progressBar.Maximum - progressBar.Minimum)) + progressBar.Minimum;
            }
            progressBar.Text = statusText;
            upgradeStatusText.Text = statusText;
            return 0;
        }

        /// <summary>
        /// Resets the progress display and clears InProgress before anything else, so the controls
        /// are usable again whatever the outcome.
        /// </summary>
        public int ProcessCompleteCallback(bool success, string statusText)
        {
            InProgress = false;
            startCancelButton.Enabled = true;
            updateButtons();
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = progressBar.Minimum;
            progressBar.Text = string.Empty;
            upgradeStatusText.Text = string.Empty;
            if (success)
            {
                if (BackupNotRestore)
                {
                    // A backup is written to disk only after a successful run. If the write fails,
                    // the error is shown and the controller is not re-read.
                    try
                    {
                        backupFile.SaveToDisk();
                    }
                    catch (Exception ex)
                    {
                        this.statusMessage(true, "File write failure: " + ex.Message);
                        updateButtons();
                        return 0;
                    }
                }
                // The controller is re-read after a successful run. statusText is shown only if it
                // is still valid; otherwise the message from RefreshController stays.
                this.RefreshController();
                if (this.validController)
                {
                    this.statusMessage(false, statusText);
                }
            }
            else {
                this.statusMessage(true, statusText);
            }
            updateButtons();

            return 0;
        }

        /// <summary>
        /// The chosen file is loaded at once so its model and size can be shown. The tooltip gets
        /// the file's text form whether or not it loaded. An invalid file clears the three detail
        /// labels, and readiness is checked again in both cases.
        /// </summary>
        private void fileBrowseClick(object sender, EventArgs e)
        {
            this.openFileDialog = new OpenFileDialog();
            this.openFileDialog.Title = "Open OBDAVIO Backup File";
            this.openFileDialog.Filter = "Backup Files (*.bak)|*.bak";
            this.openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog().Equals(DialogResult.OK)) {

                // Load the backup file to read the Model and size
                backupFile = new ObdavioBackupFile(openFileDialog.FileName);
                progressBar.Value = 0;
                backupFile.LoadFile();

                fileDetailsToolTip.SetToolTip(FileDetailsGroupBox, backupFile.ToString());

                if (backupFile.IsValid)
                {
                    // Update the file details display on the GUI
                    fileNameValue.Text = Path.GetFileName(backupFile.FileName);
                    fileModelValue.Text = backupFile.Model.ToString();
                    fileSizeValue.Text = ObdavioStringUtils.printByteLength(backupFile.FileBytes.Length);
                }
                else {
                    MessageBox.Show("File failed to load: " + backupFile.ToString(),
                        "Load backup file failed",  MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fileNameValue.Text = string.Empty;
                    fileModelValue.Text = string.Empty;
                    fileSizeValue.Text = string.Empty;
                }

                this.checkReadyForProcess();
            }
        }

        /// <summary>
        /// Updates both this control and the worker. The controller is not read now; it is read on
        /// the next Enter.
        /// </summary>
        public void setAddress(string hexAddress) {
            this.Address = Int32.Parse(hexAddress, System.Globalization.NumberStyles.HexNumber);
            backupRestore.Address = Address;
            refreshOnEnter = true;
        }

        private void startCancelButton_Click(object sender, EventArgs e)
        {
            // Cancelling disables the button until ProcessCompleteCallback or checkReadyForProcess
            // enables it again, which stops repeated cancels.
            if (InProgress)
            {
                backupRestore.Cancel();
                InProgress = false;
                startCancelButton.Enabled = false;
            }
            else
            {
                //  BACKUP
                if (BackupNotRestore) {

                    // Prompt the user to select the backup file location
                    this.openFileDialog = new OpenFileDialog();
                    // An OpenFileDialog is used to pick a save target; with CheckFileExists false
                    // a new name may be typed.
                    this.openFileDialog.Title = "New OBDAVIO Backup File to Save";
                    this.openFileDialog.Filter = "Backup Files (*.bak)|*.bak";
                    // The suggested name joins the model, "_v", the firmware version name, "_" and
                    // a local timestamp, then ".bak".
                    this.openFileDialog.FileName = (backupRestore.GetModel() + "_v" +
                        backupRestore.GetFirmwareVersionName() +
                        "_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH.mm.ss") + ".bak");
                    this.openFileDialog.CheckFileExists = false;

                    // If the dialog is dismissed, nothing starts and the state is unchanged.
                    if (this.openFileDialog.ShowDialog().Equals(DialogResult.OK))
                    {
                        backupFile = new ObdavioBackupFile(this.openFileDialog.FileName);
                        statusMessage(false, "Backing up controller...");
                        backupRestore.StartBackup(backupFile);
                        InProgress = true;
                        updateButtons();
                    }

                } else { // RESTORE

                    statusMessage(false, "Restoring controller...");
                    // Restores the file loaded by Browse. Start is enabled for a restore only when
                    // that file is valid and its model matches the controller.
                    backupRestore.StartRestore(backupFile);
                    InProgress = true;
                    updateButtons();
                }
            }
        }

        private void updateButtons()
        {
            backupRadioButton.Checked = BackupNotRestore;
            restoreRadioButton.Checked = !BackupNotRestore;
            startCancelButton.Text = InProgress ? "Cancel" : "Start";
            refreshButton.Enabled = !InProgress;
			// Browse is available only in restore mode and only while no run is active.
			fileBrowseButton.Enabled = !InProgress && !BackupNotRestore;
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            RefreshController();
            if (validController)
            {
                checkReadyForProcess();
            }
        }

        /// <summary>
        /// Clears the display and disables Start and Refresh, then asks the bus for the controller
        /// ID. A read failure leaves controllerID null and shows the error. Type "1050" and types
        /// the feature config rejects are displayed but left invalid. Only a supported type whose
        /// model matches the configured model string, with no exception along the way, sets
        /// validController.
        /// </summary>
        private void RefreshController()
        {
            this.validController = false;
            this.startCancelButton.Enabled = false;
            refreshButton.Enabled = false;
                        
            this.statusMessage(false, "Reading controller info...");
            controllerID = null;
            controllerModelValue.Text = string.Empty;
            controllerVersionValue.Text = string.Empty;
            controllerAddressValue.Text = string.Empty;
            try
            {
                controllerID = obdavioBus.GetControllerID(Address);
            }
            catch (Exception ex)
            {
                this.statusMessage(true, "Failed to read controller info: " + ex.Message);
            }
            if (controllerID != null)
            {
                if (controllerID.type.Equals("1050"))
                {
                    controllerVersionValue.Text = "Unknown";
                    controllerModelValue.Text = "UbiquiSTAT";
                    controllerAddressValue.Text = Address.ToString();
                    statusMessage(false, "This UbiquiSTAT firmware version is not supported by Insight.");
                }
                else if (!featuresConfig.isSupported("Backup_Restore", controllerID.type, controllerID.version)) {
                    controllerVersionValue.Text = controllerID.version;
                    controllerModelValue.Text = controllerID.type;
                    controllerAddressValue.Text = Address.ToString();
                    statusMessage(false, "This controller (" + controllerID.type + ") is not supportted by this feature.\n" +
                    "Only UbiquiSTAT family controllers are supported");
                }
                else
                {
                    try
                    {
                        this.controllerFwDateTime = backupRestore.GetFirmwareVersionDate();
                        controllerVersionValue.Text = backupRestore.GetFirmwareVersionName() + " (" + controllerFwDateTime.ToShortDateString() + ")";
                        controllerModelValue.Text = backupRestore.GetModel();
                        controllerAddressValue.Text = Address.ToString();
                        // On a mismatch validController stays false; the finally block still
                        // re-enables Refresh before the return.
                        if (!backupRestore.GetModel().Equals(featuresConfig.getMatchedModelString()))
                        {
                            this.statusMessage(true, "Mismatch between Model and Configured model in the Configuration file");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.statusMessage(true, "Failed to read controller info: " + ex.Message);
                        return;
                    }
                    finally
                    {
                        refreshButton.Enabled = true;
                    }

                    // Removes the "Reading controller info..." message once the controller is
                    // accepted.
                    this.messageRichTextBox.Clear();
                    this.validController = true;
                }
            }
            refreshButton.Enabled = true;
        }

        /// <summary>
        /// Checks run in order: a valid controller first, then for a restore a valid file, then a
        /// matching model. Start stays disabled at the first check that fails, and a message tells
        /// the user what is missing.
        /// </summary>
        private void checkReadyForProcess()
        {
            this.startCancelButton.Enabled = false;
            if (this.controllerID == null || !this.validController)
            {
                statusMessage(false, "Please connect controller and click \"Refresh\".");
                return;
            }
            // Backup
            if (this.BackupNotRestore)
            {
                this.startCancelButton.Enabled = true;
                statusMessage(false, "Ready for backup.");
                return;
            }

            // Restore
            if (backupFile == null || !backupFile.IsValid)
            {
                statusMessage(false, "Please click \"Browse\" to load backup file.");
                return;
            }
            // The match is a substring test: the file's model text only has to contain the
            // controller type.
            if (!backupFile.Model.ToString().Contains(controllerID.type))
            {
                statusMessage(true, "The controller model (" + controllerID.type + ") does not match the backup file model "+
                "(" + backupFile.Model.ToString() + ")");
                return;
            }
            this.startCancelButton.Enabled = true;
            statusMessage(false, "Ready for restore.");
        }

        /// <summary>
        /// Hooked to both Load and Enter, so the first display and later returns share the same
        /// one-shot refresh.
        /// </summary>
        private void backupRestoreUserControl_Enter(object sender, EventArgs e)
        {
            if (this.refreshOnEnter)
            {
                this.refreshOnEnter = false;
                RefreshController();
                if (validController)
                {
                    checkReadyForProcess();
                }
            }
            updateButtons();
        }

        /// <summary>
        /// Replaces the whole message box with a single centred line: red bold 10pt for errors,
        /// black 8pt otherwise. ForeColor applies to the whole box. Update repaints at once, so the
        /// text shows before the synchronous bus calls that follow it.
        /// </summary>
        private void statusMessage(bool error, string message)
        {
            this.messageRichTextBox.Clear();
            this.messageRichTextBox.DeselectAll();
            this.messageRichTextBox.SelectionAlignment = HorizontalAlignment.Center;
            if (error)
            {
                this.messageRichTextBox.SelectionFont =
                    new Font(this.messageRichTextBox.SelectionFont.FontFamily, 10, FontStyle.Bold);
                this.messageRichTextBox.ForeColor = Color.Red;
            }
            else
            {
                this.messageRichTextBox.SelectionFont =
                    new Font(this.messageRichTextBox.SelectionFont.FontFamily, 8, FontStyle.Regular);
                this.messageRichTextBox.ForeColor = Color.Black;
            }
            this.messageRichTextBox.AppendText(message);
            this.messageRichTextBox.Update();
        }

        /// <summary>
        /// Switching mode re-checks readiness, since a backup needs no file but a restore does.
        /// </summary>
        private void backupRadioButton_Click(object sender, EventArgs e)
        {
            BackupNotRestore = true;
            checkReadyForProcess();
            updateButtons();
        }

        private void restoreRadioButton_Click(object sender, EventArgs e)
        {
            BackupNotRestore = false;
            checkReadyForProcess();
            updateButtons();
        }

    }
}
