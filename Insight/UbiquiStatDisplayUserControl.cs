/*
 * Reads a controller's identity over the serial bus, checks that it supports a custom display
 * image, and lets the user choose a branding mode (none, default, or custom with a 172 x 45 image
 * and about-screen text) to send to it. RefreshController must succeed, setting validFeature,
 * before any mode or Start control is enabled. Start either sends the chosen mode at once or, for
 * custom, hands the image to UbiquiStatImageLoader, which reports back through StatusCallback and
 * ProgramCompleteCallback. The flags validFeature, validImageLoaded and programmingInProgress,
 * together with ubiquiStatImageMode, are the shared state that updateButtonStates turns into
 * control states.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using LoadAndBalanceII;

namespace Insight
{
    public partial class UbiquiStatDisplayUserControl : UserControl
    {
        /// <summary>
        /// A chosen image must match this height and UBIQUISTAT_IMAGE_WIDTH exactly;
        /// fileBrowseClick rejects any other size.
        /// </summary>
        private const int UBIQUISTAT_IMAGE_HEIGHT = 45; // pixels
        private const int UBIQUISTAT_IMAGE_WIDTH = 172; // pixels
        /// <summary>
        /// Chunk size handed to the image loader; the constructor quarters it on slow links.
        /// </summary>
        private const int DEFAULT_CHUNK_SIZE = 200;
        private OpenFileDialog openFileDialog = null;
        private SerialPort serialPort = null;
        private UbiquistatImageFile imageFile = null;
        private UbiquiStatImageLoader ubiquiStatImageLoader = null;
        private bool refreshOnEnter = true;
        private DateTime controllerFwDateTime = new DateTime();
        private ControllerID controllerID = null;
        /// <summary>
        /// Parsed from a hexadecimal string in the constructor and used both as the bus address for
        /// the loader and as the decimal text shown in the details panel.
        /// </summary>
        private int address;
        public int Address { get { return address; } set { address = value; } }
        private TCSbus obdavioBus;
        private bool programmingInProgress = false;
        private bool validController = false;
        private bool validFeature = false;
        private bool validImageLoaded = false;
        
        /// <summary>
        /// Set by the radio button handlers, by GetBrandingMode during a refresh, and to CUSTOM
        /// after a successful image load; updateButtonStates reads it to check the radio buttons
        /// and enable the file controls.
        /// </summary>
        UbiquiStatImageMode ubiquiStatImageMode = UbiquiStatImageMode.NONE;
        FeaturesConfig featuresConfig = null;
        public UbiquiStatDisplayUserControl(SerialPort serialPort, string address)
        {
            // The address string is read as hex, so "1A" gives 26; a string that is not hex makes
            // Int32.Parse throw before any field below is set.
            Address = Int32.Parse(address, System.Globalization.NumberStyles.HexNumber);
            this.serialPort = serialPort;

            this.programmingInProgress = false;

            // Must run before the lines below, which write to controls that InitializeComponent
            // creates.
            InitializeComponent();
 
            int chunkSize = DEFAULT_CHUNK_SIZE;
            // At 19200 baud or slower the chunk drops from 200 to 50; at 38400 it stays 200.
            if (serialPort.BaudRate <= 19200)
            {
                chunkSize = (int)(chunkSize / 4);
            }
            
            obdavioBus = new TCSbus(serialPort, 3, 1000);

            fileDetailsValue.Text = "Load file with dimensions " + UBIQUISTAT_IMAGE_WIDTH.ToString() + " x " + UBIQUISTAT_IMAGE_HEIGHT.ToString();

            // The two callbacks are how the loader reports progress and the end of a load back to
            // this control.
            ubiquiStatImageLoader = new UbiquiStatImageLoader(obdavioBus, Address, chunkSize,
                new Func<double, string, int>(StatusCallback), new Func<bool, string, int>(ProgramCompleteCallback));
            featuresConfig = new FeaturesConfig();
            // With every flag still false this disables the mode buttons, Start and Browse until a
            // refresh succeeds.
            updateButtonStates();
            return;
        }

        /// <summary>
        /// A NaN fraction means progress is unknown and switches the bar to marquee; otherwise the
        /// fraction is scaled onto the bar range, so 0.25 with the designer's Maximum of 1000 and
        /// Minimum of 0 gives 250. A fraction outside 0 to 1 gives a value the ProgressBar rejects
        /// with an exception.
        /// </summary>
        public int StatusCallback(double percentComplete, string statusText)
        {
            if (double.IsNaN(percentComplete))
            {
                upgradeProgressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                upgradeProgressBar.Style = ProgressBarStyle.Continuous;
                upgradeProgressBar.Value = (int)(percentComplete * (upgradeProgressBar.Maximum - upgradeProgressBar.Minimum)) + upgradeProgressBar.Minimum;
            }

            // The label is written only when the text changes, so repeated identical reports leave
            // it untouched.
            if (!this.statusText.Text.Equals(statusText))
            {
                this.statusText.Text = statusText;
            }

            return 0;
        }

        /// <summary>
        /// Runs when a load ends: clears the in-progress flag, resets the bar and status label,
        /// then on success sends the about-screen text and marks the mode as custom, and shows the
        /// loader's message either as normal text or as an error.
        /// </summary>
        public int ProgramCompleteCallback(bool success, string statusText)
        {
            programmingInProgress = false;

            startCancelButton.Enabled = true;
            
            
            updateButtonStates();

            // remove the progress bar when finished
            upgradeProgressBar.Style = ProgressBarStyle.Continuous;
            upgradeProgressBar.Value = upgradeProgressBar.Minimum;
            upgradeProgressBar.Text = String.Empty;
            this.statusText.Text = String.Empty;

            if (success)
            {
                // write about screen message to controller
                ubiquiStatImageLoader.SetBrandAboutText(AboutScreen_textBox.Text);
                ubiquiStatImageMode = UbiquiStatImageMode.CUSTOM;
                
                statusMessage(false, statusText);
            }
            else
            {
                statusMessage(true, statusText);
            }

            return 0;
        }
        /// <summary>
        /// validImageLoaded is cleared before the dialog opens, so cancelling it or picking a
        /// wrongly sized image leaves Start unable to run a custom load through updateButtonStates.
        /// </summary>
        private void fileBrowseClick(object sender, EventArgs e)
        {
            validImageLoaded = false;
            openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open Image File";
            openFileDialog.Filter = "Image Files (*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif|All files (*.*)|*.*";
            openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog().Equals(DialogResult.OK) )
            {
                // imageFile is replaced even when the size check below rejects it; Start is then
                // disabled so the rejected image is not sent.
                imageFile = new UbiquistatImageFile(openFileDialog.FileName);

                if ((imageFile.Image.Height != UBIQUISTAT_IMAGE_HEIGHT) || (imageFile.Image.Width != UBIQUISTAT_IMAGE_WIDTH) )
                {
                    MessageBox.Show("Image file dimensions " + imageFile.Image.Width.ToString() + " x " + imageFile.Image.Height.ToString() + 
                                    " are invalid; must be " + UBIQUISTAT_IMAGE_WIDTH.ToString() + " x " + UBIQUISTAT_IMAGE_HEIGHT.ToString(), 
                                    "Invalid Image File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fileNameValue.Text = String.Empty;
                    fileDetailsValue.Text = "Load file with dimensions " + UBIQUISTAT_IMAGE_WIDTH.ToString() + " x " + UBIQUISTAT_IMAGE_HEIGHT.ToString();
                    startCancelButton.Enabled = false;
                    return;
                }
                
                previewPictureBox.Image = imageFile.Image;
                fileNameValue.Text = System.IO.Path.GetFileName(imageFile.FileName);
                fileDetailsValue.Text = imageFile.Image.Width.ToString() + " x " + imageFile.Image.Height.ToString() + " pixels";
                startCancelButton.Enabled = true;
                
                // set the tip text for the details
                fileDetailsToolTip.SetToolTip(FileDetailsGroupBox, imageFile.ToString());
                validImageLoaded = true;
            }
            
            
        }
        
        /// <summary>
        /// The same button starts and cancels: while a load runs it cancels, otherwise it starts a
        /// custom image load or sends a non-custom mode directly with no progress reporting.
        /// </summary>
        private void startCancelButton_Click(object sender, EventArgs e)
        {
            if (programmingInProgress)
            {
                // stop the load process
                ubiquiStatImageLoader.Cancel();
                programmingInProgress = false;

                updateButtonStates();
                // Runs after updateButtonStates, which may have enabled Start, so the button stays
                // disabled after a cancel.
                startCancelButton.Enabled = false;
                return;
            }
            else
            {
                // set the mode
                if (ubiquiStatImageMode == UbiquiStatImageMode.CUSTOM)
                {
                    statusMessage(false, "Loading image to controller...");
                    // imageFile is valid here because in CUSTOM mode updateButtonStates enables
                    // Start only when validImageLoaded is true.
                    ubiquiStatImageLoader.Start(imageFile);
                    programmingInProgress = true;
                }
                else
                {
                    ubiquiStatImageLoader.SetImageMode(ubiquiStatImageMode);
                }
            }
            
            // With programmingInProgress now true the button reads "Cancel" and Refresh is
            // disabled.
            updateButtonStates();
        }
        /// <summary>
        /// The box is cleared before the alignment and font are set so they apply to the appended
        /// message; errors show in 10 pt bold red, other messages in 8 pt regular black. Update
        /// forces a repaint at once, so a message such as "Reading controller info..." appears
        /// before the bus call that follows it in RefreshController.
        /// </summary>
        private void statusMessage(bool Error, string message)
        {
            messageRichTextBox.Clear();
            messageRichTextBox.DeselectAll();
            messageRichTextBox.SelectionAlignment = HorizontalAlignment.Center;

            if (Error)
            {
                messageRichTextBox.SelectionFont = new Font(messageRichTextBox.SelectionFont.FontFamily,
                    10, FontStyle.Bold);
                messageRichTextBox.ForeColor = Color.Red;
            }
            else
            {
                messageRichTextBox.SelectionFont = new Font(messageRichTextBox.SelectionFont.FontFamily,
                    8, FontStyle.Regular);
                messageRichTextBox.ForeColor = Color.Black;
            }

            messageRichTextBox.AppendText(message);
            messageRichTextBox.Update();
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            RefreshController();
        }
        /// <summary>
        /// Resets the controller flags and detail labels, then reads the controller ID; a failed
        /// read leaves controllerID null and only re-enables Refresh. A readable ID takes one of
        /// three paths: type "1050" is reported as unsupported, a type and version not supported by
        /// featuresConfig is reported as outside this feature, and anything else goes on to query
        /// the loader for firmware, model and image support.
        /// </summary>
        private void RefreshController()
        {
            validFeature = false;
            validController = false;
            startCancelButton.Enabled = false;
            refreshButton.Enabled = false;

            statusMessage(false, "Reading controller info...");
            
            controllerID = null;
            controllerModelValue.Text = String.Empty;
            controllerVersionValue.Text = String.Empty;
            controllerAddressValue.Text = String.Empty;

            try
            {
                controllerID = obdavioBus.GetControllerID(Address);
            }
            catch (Exception e)
            {
                statusMessage(true, "Failed to read controller info: " + e.Message);
            }
            if (controllerID != null)
            {
                if (controllerID.type.Equals("1050"))
                {
                    controllerVersionValue.Text = "Unknown";
                    controllerModelValue.Text = "UbiquiSTAT";
                    controllerAddressValue.Text = Address.ToString();
                    statusMessage(true, "This UbiquiSTAT firmware version is not supported by Insight.");
                }
                else if (!featuresConfig.isSupported("Stat_Display", controllerID.type, controllerID.version))
                {
                    controllerVersionValue.Text = controllerID.version;
                    controllerModelValue.Text = controllerID.type;
                    controllerAddressValue.Text = Address.ToString();
                    statusMessage(false, "This controller (" + controllerID.type + ") is not supportted by this feature." + "\n" +
                        "Only UbiquiSTAT family controllers are supported");
                }
                else
                {
                    controllerVersionValue.Text = controllerID.version;
                    controllerModelValue.Text = controllerID.type;
                    controllerAddressValue.Text = Address.ToString() + " -- configure supported";
                    
                    try
                    {

                        // These loader queries can throw; the catch below shows the error and
                        // returns with validFeature still false.
                        controllerFwDateTime = ubiquiStatImageLoader.GetFirmwareVersionDate();
                        controllerVersionValue.Text = ubiquiStatImageLoader.GetFirmwareVersionName() + " (" + controllerFwDateTime.ToShortDateString() + ")";
                        controllerModelValue.Text = ubiquiStatImageLoader.GetModel() + "- vs -" + featuresConfig.getMatchedModelString();
                        controllerAddressValue.Text = Address.ToString();

                        // When the controller's model differs from the configured model the
                        // refresh stops here with validController and validFeature false.
                        if (!ubiquiStatImageLoader.GetModel().Equals(featuresConfig.getMatchedModelString()))
                        {
                            statusMessage(true, "Mismatch between Model and Configured model in the Configuration file");
                            return;
                        }

                    }
                    catch (Exception e)
                    {
                        statusMessage(true, "Failed to read controller info: " + e.Message);
                        return;
                    }
                    finally
                    {
                        // Runs on every exit from the try, including both early returns, so
                        // Refresh is re-enabled even on failure.
                        refreshButton.Enabled = true;
                    }




                    // The box is cleared here, before the support check.
                    messageRichTextBox.Clear();
                    // Set once the identity and model checks pass, even when the firmware lacks
                    // image support below.
                    validController = true;

                    if (!ubiquiStatImageLoader.SupportsDisplayImage())
                    {
                        statusMessage(true, "The controller firmware does not support the custom display image" + "\n" +
                            "Please upgrade firmware.");
                    }
                    else
                    {
                        validFeature = true;
                        // Reading the controller's current mode and about text makes the radio
                        // buttons and text box start from what the controller already has.
                        ubiquiStatImageMode = ubiquiStatImageLoader.GetBrandingMode();
                        AboutScreen_textBox.Text = ubiquiStatImageLoader.GetBrandAboutText();
                    }


                }
            }

            // Reached on the paths that do not return early, where updateButtonStates applies the
            // new flags.
            refreshButton.Enabled = true;
            updateButtonStates();

        }
        private void UbiquiStatDisplayUserControl_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// For each of the three mode values exactly one radio button ends up checked.
        /// </summary>
        private void setBrandButtonsCheck()
        {
            ModeNone_radioButton.Checked = (ubiquiStatImageMode == UbiquiStatImageMode.NONE);
            ModeOBDAVIO_radioButton.Checked = (ubiquiStatImageMode == UbiquiStatImageMode.OBDAVIO_DEFAULT);
            Custom_radioButton.Checked = (ubiquiStatImageMode == UbiquiStatImageMode.CUSTOM);
        }
        /// <summary>
        /// Recomputes every control's state from the shared flags and the current mode; each
        /// handler that changes one of them calls it afterwards. In CUSTOM mode Start needs a valid
        /// image; in the other modes it is enabled whenever the feature is supported.
        /// </summary>
        private void updateButtonStates()
        {
            startCancelButton.Text = programmingInProgress ? "Cancel" : "Start";

            setBrandButtonsCheck();


            if (validFeature)
            {
                ModeNone_radioButton.Enabled = true;
                ModeOBDAVIO_radioButton.Enabled = true;
                Custom_radioButton.Enabled = true;

                AboutScreen_textBox.Enabled = true;
                refreshButton.Enabled = !programmingInProgress;
                fileBrowseButton.Enabled = !programmingInProgress;
                fileBrowseButton.Enabled = (ubiquiStatImageMode == UbiquiStatImageMode.CUSTOM);
                AboutScreen_textBox.Enabled = (ubiquiStatImageMode == UbiquiStatImageMode.CUSTOM);

                if (ubiquiStatImageMode == UbiquiStatImageMode.CUSTOM)
                    startCancelButton.Enabled = validImageLoaded;
                else
                    startCancelButton.Enabled = true;
            }
            else
            {
                AboutScreen_textBox.Enabled = false;
                
                ModeNone_radioButton.Enabled = false;
                ModeOBDAVIO_radioButton.Enabled = false;
                Custom_radioButton.Enabled = false;

                startCancelButton.Enabled = false;
                fileBrowseButton.Enabled = false;
            }
        }

        /// <summary>
        /// Changes only the local mode and control states; nothing goes to the controller until
        /// Start is clicked.
        /// </summary>
        private void ModeNone_radioButton_Click(object sender, EventArgs e)
        {
            ubiquiStatImageMode = UbiquiStatImageMode.NONE;
            updateButtonStates();
        }

        private void ModeOBDAVIO_radioButton_Click(object sender, EventArgs e)
        {
            ubiquiStatImageMode = UbiquiStatImageMode.OBDAVIO_DEFAULT;
            updateButtonStates();
        }

        private void Custom_radioButton_Click(object sender, EventArgs e)
        {
            // Choosing custom enables Browse and the about-screen text box, and Start waits for a
            // validly sized image.
            ubiquiStatImageMode = UbiquiStatImageMode.CUSTOM;
            updateButtonStates();
        }
    }
}
