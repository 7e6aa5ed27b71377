using System;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using BACnet;

namespace Insight
{
    /// <summary>
    /// Progress message from the worker. NaN percent means no percentage is known.
    /// </summary>
    class UbiquiStatImageLoaderStatus
    {
        public string statusText;
        public double percentComplete;

        public UbiquiStatImageLoaderStatus(string statusText) : this(statusText, Double.NaN)
        {
        }

        public UbiquiStatImageLoaderStatus(string statusText, double percentComplete)
        {
            this.statusText = statusText;
            this.percentComplete = percentComplete;
        }
    }

    /// <summary>
    /// Uploads a display image to the controller in the background by erasing the file, writing it,
    /// then turning the custom image mode on.
    /// </summary>
    class UbiquiStatImageLoader
    {
        private const int POLLING_PERIOD_MS = 250;
        private const int ERASE_FILE_TIMEOUT_MS = 60000;

        
        private UbiquistatImageFile imageFile;  // Member of this class will be brainless i.e. all functionality here

        private TCSbus obdavioBus;
        private int address;
        private int chunkSize;

        private BackgroundWorker bw;
        private Func<double, string, int> statusCallback;
        private Func<bool, string, int> completeCallback;

        public int Address {
            get { return address; }
            set { address = value;  }
        }


        internal UbiquistatImageFile ImageFile
        {
            get
            {
                return imageFile;
            }
            set
            {
                imageFile = value;
            }
        }

        public UbiquiStatImageLoader(
            TCSbus obdavioBus, int address, int chunkSize, Func<double, string, int> statusCallback,
            Func<bool, string, int> completeCallback)
        {
            Address = address;
            // chunkSize is passed straight to TCSbus.WriteFile for each write.
            this.chunkSize = chunkSize;   // aim for big hunks to fill the bus.
            this.statusCallback = statusCallback;     // we will be using these callback; so we have to assign  them to our class'es  
            this.completeCallback = completeCallback;  //  members.

            this.obdavioBus = obdavioBus;
            this.bw = new BackgroundWorker();  //Create the worker thread. This allows the GUI to remain unblocked while the 
                                              //upgrade performs.
            this.bw.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            this.bw.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
        }

        public void SetImageMode( UbiquiStatImageMode mode)
        {
            obdavioBus.WriteProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_BRANDING_MODE_MSV,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE,
              BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT,
              (uint)mode
            );
        }

        public void SetBrandAboutText(string text)
        {
            obdavioBus.WriteProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_BRANDING_ABOUT_TEXT_CSV,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE,
              BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING,
              text
            );
        }

        public string GetBrandAboutText()
        {
            return (string)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_BRANDING_ABOUT_TEXT_CSV,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE
            );
        }

        public string GetFirmwareVersionName()
        {
            return (string)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_FIRMWARE_REVISION
              );
        }

        public DateTime GetFirmwareVersionDate()
        {
            return (DateTime)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
              BACnetEnums.BACNET_PROPERTY_ID.SRVBN_PROP_FIRMWARE_VERSION_DATE
              );
        }

        public string GetModel()
        {
            return (string)obdavioBus.ReadProperty(
               Address,
               ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
               BACnetEnums.BACNET_PROPERTY_ID.PROP_MODEL_NAME
              );
        }

        public UbiquiStatImageMode GetBrandingMode()
        {

            return (UbiquiStatImageMode)(uint)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_BRANDING_MODE_MSV,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE
            );
        }

        /// <summary>
        /// Uses the branding-mode read as a probe. Any exception, including a bus fault, is taken
        /// to mean no image support.
        /// </summary>
        public bool SupportsDisplayImage()
        {
            bool ImageSupported = true;
            try
            {
                GetBrandingMode();
            }
            catch (Exception)
            {
                ImageSupported = false;
            }
            return ImageSupported;
        }

        public uint GetImageFileSize()
        {
            return (uint)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_IMAGE_FILE,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_FILE_SIZE
            );
        }

        /// <summary>
        /// The file is erased by writing 0 to its size property.
        /// </summary>
        public void EraseImageFile()
        {
            obdavioBus.WriteProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_IMAGE_FILE,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_FILE_SIZE,
              BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT,
              (uint)0
            );
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if the worker is still running, so only
        /// one transfer at a time.
        /// </summary>
        public void Start(UbiquistatImageFile imageFile)
        {
            ImageFile = imageFile;
            bw.RunWorkerAsync();    //Start up the worker thread to do all the time-consuming steps. Things like
                                    // Transfer the image file.
                                    // Stuff like this background worker thread is what the .NET framework provides
                                    // to address multi-threading and blocking,
        }

        public void Cancel()
        {
            bw.CancelAsync();  
        }

        /// <summary>
        /// Throws if Start() has not supplied a file yet.
        /// </summary>
        public override string ToString()
        {
            return imageFile.ToString();
        }

        void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string statusText = "unknown status";
            double percentComplete = 0;
            // Runs on the thread that called Start. Any other state type is reported as "unknown
            // status" at 0 percent, and a null UserState would throw.
            if (e.UserState.GetType().Equals(typeof(UbiquiStatImageLoaderStatus)))
            {
                UbiquiStatImageLoaderStatus status = (UbiquiStatImageLoaderStatus)e.UserState;
                statusText = status.statusText;
                percentComplete = status.percentComplete;
            }
            else if (e.UserState.GetType().Equals(typeof(FileTransferStatus)))
            {
                FileTransferStatus status = (FileTransferStatus)e.UserState;
                statusText = status.statusText;
                percentComplete = status.percentComplete;
            }

            // The callbacks' int return value is ignored.
            statusCallback.Invoke(percentComplete, statusText);
        }

        // This method is where the primary action are taking place. 
        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs Args )
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            Stopwatch stopwatch = new Stopwatch();

            // Erase the image file
            worker.ReportProgress(0, new UbiquiStatImageLoaderStatus("Erasing image file"));   //Create a message that a POI can display.

            // Image mode is cleared before erasing so the display does not use a file that is
            // being removed.
            SetImageMode(UbiquiStatImageMode.NONE);
            EraseImageFile();   //1) Erase the image file, 2) Send the new image via WriteFile()

            // Wait for the erase file command to complete
            stopwatch.Reset();
            stopwatch.Start();
            while (true)
            {
                if (worker.CancellationPending)  //If we are done with the load, or something went wrong
                {
                    Args.Cancel = true;
                    break;
                }

                // The timeout and the exception end the worker. The exception then appears as
                // e.Error in RunWorkerCompleted.
                if (stopwatch.ElapsedMilliseconds >= ERASE_FILE_TIMEOUT_MS)
                {
                    throw new Exception("Timeout while attempting to erase file");
                }

                // We are deleting the existing file. Only the TCSbus "unknown file size" error is expected
                // while the erase is in progress; other faults expose their exceptions.
                try    
                {
                    // An unknown-file-size error while erasing is treated as "not done yet". Other
                    // bus errors end the upload.
                    if (GetImageFileSize() == 0)
                    {
                        break;
                    }
                }
                catch (TCSbusException exc)
                {
                    if (exc.errorCode != ObdavioErrorCode.SRVBN_ERR_PROPERTY_UNKNOWN_FILE_SIZE)
                    {
                        throw exc;  // Fault, let the exception hit our caller.
                    }
                    // otherwise loop back and test again if the image file size is zero
                }
                Thread.Sleep(POLLING_PERIOD_MS); //Retry until we are successful in GetImageFileSize()
            }

            // Also catches a cancel that broke out of the polling loop.
            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }

            // Transfer the image file
            worker.ReportProgress(0, new UbiquiStatImageLoaderStatus("Transferring new file"));
            // The worker is passed in, which lets WriteFile report FileTransferStatus progress and
            // see cancellation.
            obdavioBus.WriteFile(  //WriteFile () is our primary action to write the files to the OBDAVIO devices.
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_IMAGE_FILE,
              chunkSize, imageFile.FileBytes(), worker
            );
            // A transfer cancelled part way returns before the custom image mode is set.
            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }

            SetImageMode(UbiquiStatImageMode.CUSTOM);
        }   //Back Ground worker method

        /// <summary>
        /// Error is checked first, so a failure in any step is reported as failed rather than
        /// cancelled.
        /// </summary>
        void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                completeCallback.Invoke(false, "Transfer failed: " + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                completeCallback.Invoke(false, "Transfer Cancelled.");
            }
            else 
            {
                completeCallback.Invoke(true, "Transfer complete.");
            }
        }
    }
}
