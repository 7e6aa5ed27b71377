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
    class FirmwareUpgradeStatus
    {
        public string statusText;
        public double percentComplete;

        public FirmwareUpgradeStatus(string statusText) : this(statusText, Double.NaN)
        {
        }

        public FirmwareUpgradeStatus(string statusText, double percentComplete)
        {
            this.statusText = statusText;
            this.percentComplete = percentComplete;
        }
    }

    /// <summary>
    /// Runs a firmware upgrade in the background: erase, write, warm restart, then check that the
    /// version read back equals the file's version.
    /// </summary>
    class FirmwareUpgrader
    {
        private const int POLLING_PERIOD_MS = 250;
        private const int ERASE_FIRMWARE_FILE_TIMEOUT_MS = 60000;
        private const int REINTIALIZE_TIMEOUT_MS = 120000;

        //  firmwareFile        This is where the firmware file gets loaded once upon start, and it stays put
        //                   for the continuation of  this class object scorpe (which is active as a job is running.)
        //  obdavioBus            pointer to the bus that runs all the PDUs.

        private ObdavioFirmwareFile firmwareFile;
        private TCSbus obdavioBus;
        private int address;
        private int chunkSize;

        private BackgroundWorker bw;     //.NET provides background worker threads, that allow blocking.  This is what runs the
                                         // firmware upgrade, primarily the WriteFile() method on the OBDAVIODevice that is being upgraded.

        private Func<double, string, int> statusCallback;   //This is an interesting way of calling things.  You can pass functions by ...
                                                            //...for this class to call on demand.
        private Func<bool, string, int> completeCallback;  //Actually they are delegates to callback syatus methods in the MainWondow, so this class can interact with the UI state.


        internal ObdavioFirmwareFile FirmwareFile
        {
            get
            {
                return firmwareFile;
            }
            set
            {
                firmwareFile = value;
            }
        }

        public int Address {
            get { return address; }
            set { address = value;  }
        }

        public FirmwareUpgrader(
            // These are given in the constructor so we can move out of MainWindow instance, 
        // and turn this into its own class. None of the other class objects in Insight (other than MainForm itself) is the absolute authority on the 
        // TCSbus which is the conduit for the firmware files and sockets.  So we pass this in the instantiation, and our local instantiation
        // can move to the private local memebr  obdavioBus.
            TCSbus obdavioBus, //  This should be the instance for this class usage.  Presumably the same OBDAVIOBus everyone known as OBDAVIOBus is using.
            int address,
            int chunkSize, // Parameterize chunk size, to enable the CLI to use a different value
            Func<double, string, int> statusCallback, // Parameterize status callback, to enable the CLI use different output handling.
            Func<bool, string, int> completeCallback)
        {
            Address = address;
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

        public string GetBootloaderVersionName()
        {
            return (string)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
              BACnetEnums.BACNET_PROPERTY_ID.SRVBN_PROP_BOOTLOADER_VERSION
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

        public void WriteDisplayInfoText(string text)
        {
            obdavioBus.WriteProperty(
                Address,
                ObdavioBACnetObjectInstance.SRVBN_OBJINST_DISPLAY_INFO_TEXT_CSV,
                BACnetEnums.BACNET_PROPERTY_ID.PROP_PRESENT_VALUE,
                BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING,
                text
           );
        }

        public uint GetFirmwareFileSize()
        {
            return (uint)obdavioBus.ReadProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_FW_UPGRADE_FILE,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_FILE_SIZE
            );
        }

        // PROP_FILE_SIZE: Based on BACnet standard, File type object, allowable value: 0.  <--This is the only value supported:  We erased by writing 0 to it! 
        public void EraseFirmwareFile()
        {
            obdavioBus.WriteProperty(
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_FW_UPGRADE_FILE,
              BACnetEnums.BACNET_PROPERTY_ID.PROP_FILE_SIZE,
              BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT,
              (uint)0
            );
        }

        // ____________________________
        // ReinitializeDevice:
        //       call this to force a OBDAVIO device restart to take new firmware!
        //======================
        public void ReinitializeDevice()
        {
            // A warm start makes the controller run the new image. The fixed password string must
            // match what the device accepts.
            obdavioBus.ReinitializeDevice(
              Address,      // Address

              // the rest of the params are part of BACnet PDU.
              BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_WARM_START,  // State MUST be = Reinitialized_State_Warm_Start for stand-alone warm starts
              "DEVICE_PASSWORD"                                                                  // Password
              );
        }
        // beginning the firmware upgrade process - start by erasing teh old file.
        public void Start(ObdavioFirmwareFile firmwareFile)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is still running, so a
            // second Start during an upgrade fails.
            this.firmwareFile = firmwareFile;
            bw.RunWorkerAsync();    //Start up the worker thread to do all the time-consuming steps. Things like
                                    // Transfer the firmware file.
                                    // Stuff like this background worker thread is what the .NET framework provides
                                    // to address multi-threading and blocking,
        }

        public void Cancel()
        {
            bw.CancelAsync();  
        }

        public override string ToString()
        {
            return firmwareFile.ToString();
        }

        void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string statusText = "unknown status";
            double percentComplete = 0;
            // Runs on the thread that called Start. Other state types are reported as "unknown
            // status" at 0 percent.
            if (e.UserState.GetType().Equals(typeof(FirmwareUpgradeStatus)))
            {
                FirmwareUpgradeStatus status = (FirmwareUpgradeStatus)e.UserState;
                statusText = status.statusText;
                percentComplete = status.percentComplete;
            }
            else if (e.UserState.GetType().Equals(typeof(FileTransferStatus)))
            {
                FileTransferStatus status = (FileTransferStatus)e.UserState;
                statusText = status.statusText;
                percentComplete = status.percentComplete;
            }

            statusCallback.Invoke(percentComplete, statusText);
        }

        // This method is where the primary action are taking place. 
        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs Args )
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            string newVersion = "";

            Stopwatch stopwatch = new Stopwatch();

            // Erase the firmware file
            worker.ReportProgress(0, new FirmwareUpgradeStatus("Erasing firmware file"));   //Create a message that a POI can display.
            // The note shown on the controller screen is cleared only on cancel. On success or
            // failure it is left as is.
            WriteDisplayInfoText("Upgrading firmware:\nv"+firmwareFile.VersionName);

            EraseFirmwareFile();   //1) Erase the firmware image, 2) Send the new image via WriteFile(),  3) reinitialize the device
                                   //4) Get the newly running firmware image.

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

                if (stopwatch.ElapsedMilliseconds >= ERASE_FIRMWARE_FILE_TIMEOUT_MS)
                {
                    throw new Exception("Timeout while attempting to erase file");
                }

                // We are deleting the existing file. Only the TCSbus "unknown file size" error is expected
                // while the erase is in progress; other faults expose their exceptions.
                try     
                { 
                    // An unknown-file-size error while erasing is treated as "not done yet". Other
                    // bus errors end the upgrade.
                    if (GetFirmwareFileSize() == 0)  
                    {
                        break;
                    }
                }
                catch (TCSbusException exc)  // TCSbus should be the only instance we need to handle here. ALl else will be accepted as Fault that this method cannot handle.
                {
                    if (exc.errorCode != ObdavioErrorCode.SRVBN_ERR_PROPERTY_UNKNOWN_FILE_SIZE)
                    {
                        throw exc;  // Fault, let the exception hit our caller.
                    }
                    // otherwise loop back and test again if the firmware file size is zero
                }
                Thread.Sleep(POLLING_PERIOD_MS); //Retry until we are successful in GetFirmwareFileSize()
            }

            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }

            // Transfer the firmware file
            worker.ReportProgress(0, new FirmwareUpgradeStatus("Upgrading firmware to version " + firmwareFile.VersionName));
            obdavioBus.WriteFile(  //WriteFile () is our primary action to write the files to the OBDAVIO devices.
              Address,
              ObdavioBACnetObjectInstance.SRVBN_OBJINST_FW_UPGRADE_FILE,
              chunkSize, 
              firmwareFile.FileBytes, 
              worker
            );

            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }

            // Reinitialize the device
            worker.ReportProgress(0, new FirmwareUpgradeStatus("Restarting controller..."));
            // Cancellation is checked only after the request is sent, so once a restart starts it
            // cannot be undone.
            ReinitializeDevice();
            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }
            // Gives the controller a second to go down before polling, so the old firmware does
            // not answer the version read.
            Thread.Sleep(1000);

            // Wait for the device to reinitialize
            stopwatch.Reset();
            stopwatch.Start();
            while (true)
            {
                if (worker.CancellationPending)  //If we are done with the load, or something went wrong
                {
                    Args.Cancel = true;
                    break;
                }

                if (stopwatch.ElapsedMilliseconds >= REINTIALIZE_TIMEOUT_MS)
                {
                    throw new Exception("Timeout while restarting controller");
                }

                // Send timeouts are expected while the controller restarts, so polling goes on for
                // up to 120 seconds. Other bus errors end the upgrade.
                try  //If we can't get the firmware version because of a send timeout, wait some more for recovery...  
                {
                    newVersion = GetFirmwareVersionName();
                    break;
                }
                catch (TCSbusException exc)
                {
                    if (exc.errorCode != ObdavioErrorCode.SRV_BNDLTCS_SEND_TIMEOUT_ERR)
                    {
                        throw exc;
                    }
                }

                Thread.Sleep(POLLING_PERIOD_MS);
            }

            if (worker.CancellationPending)
            {
                Args.Cancel = true;
                return;
            }

            // Compare firmware version strings to see if upgrade succeeded
            if (!newVersion.Equals(firmwareFile.VersionName))
            {
                throw new Exception(
                  "Controller firmware version \"" + newVersion
                  + "\" does not match file version \"" + firmwareFile.VersionName + "\""
                );
            }
        }   //Back Ground worker method

        void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                completeCallback.Invoke(false, "Upgrade failed: " + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                completeCallback.Invoke(false, "Upgrade Cancelled.");
                // Errors from clearing the text are ignored, because the bus may be unusable after
                // a cancel.
                try
                {
                    WriteDisplayInfoText("");  //Get rid of a warning message oon the thermostat. this is best-effort type action.
                }
                catch (Exception)
                {                }
            }
            else
            {
                completeCallback.Invoke(true, "Upgrade complete.");
            }
        }
    }
}
