/*
 * Backs up or restores a device's user backup file on a BackgroundWorker and reports progress and
 * the result through two callbacks given at construction. StartBackup or StartRestore stores the
 * file and the mode, then starts the worker. DoWork moves the device into a start-backup or
 * start-restore state, moves the bytes in chunkSize pieces over the bus and always sends the
 * matching end state. ReportProgress payloads reach ProgressChanged, which passes percent and text
 * to statusCallback. RunWorkerCompleted turns an error, a cancellation or success into one
 * completeCallback call. The mode field and BackupFile are shared between the start call and the
 * worker thread.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
namespace Insight
{
    class BackupRestoreStatus
    {
        public String statusText;
        /// <summary>
        /// NaN when built with the text-only constructor, so statusCallback can receive NaN and
        /// must handle it.
        /// </summary>
        public double percentComplete;

        public BackupRestoreStatus(String statusText)
            :this(statusText, double.NaN)
        {

        }
        public BackupRestoreStatus(String statusText, double percentComplete)
        {
            this.statusText = statusText;
            this.percentComplete = percentComplete;
        }



    }
    class BackupRestore
    {
        private const int POLLING_PERIOD_MS = 250;
        private const int RESTOTE_TO_RESTART_TIME_SECONDS = 10;
        private bool BackupNotRestore;
        private TCSbus obdavioBus;       
        private int address;
        private int chunkSize;
        private BackgroundWorker bw;
        /// <summary>
        /// Callback return values are ignored.
        /// </summary>
        private Func<double, string, int> statusCallback;
        private Func<bool, string, int> completeCallback;
        private ObdavioBackupFile backupFile;

        public int Address
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }


        internal ObdavioBackupFile BackupFile
        {
            get
            {
                return this.backupFile;
            }
            set
            {
                this.backupFile = value;
            }
        }

        public BackupRestore(TCSbus obdavioBus, int address, int chunkSize, Func<double, string, int> statusCallback, Func<bool, string, int> completeCallback)
        {
            this.Address = address;
            this.chunkSize = chunkSize;
            this.statusCallback = statusCallback;
            this.completeCallback = completeCallback;
            this.obdavioBus = obdavioBus;
            this.bw = new BackgroundWorker();
            bw.DoWork += BackgroundWorker_DoWork;
            bw.ProgressChanged += BackgroundWorker_ProgressChanged;
            bw.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
        }

        public string GetModel()
        {
            return (string)this.obdavioBus.ReadProperty(this.Address, ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
                BACnet.BACnetEnums.BACNET_PROPERTY_ID.PROP_MODEL_NAME);
        }
        public String GetFirmwareVersionName()
        {
            return (string)this.obdavioBus.ReadProperty(this.Address, ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL,
                BACnet.BACnetEnums.BACNET_PROPERTY_ID.PROP_FIRMWARE_REVISION);
        }

        public DateTime GetFirmwareVersionDate()
        {
            return (DateTime)obdavioBus.ReadProperty(this.Address, ObdavioBACnetObjectInstance.SRVBN_OBJINST_DEVICE_INTERNAL, 
                BACnet.BACnetEnums.BACNET_PROPERTY_ID.SRVBN_PROP_FIRMWARE_VERSION_DATE);
        }

        public void ReinitializeDeviceStartBackup()
        {
            this.obdavioBus.ReinitializeDevice(this.Address,
                BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_START_BACKUP, "<REINIT_PASSWORD>");

        }

        public void ReinitializeDeviceEndBackup()
        {
            this.obdavioBus.ReinitializeDevice(this.Address,
                BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_END_BACKUP, "<REINIT_PASSWORD>");
        }

        public void ReinitializeDeviceStartRestore()
        {
            this.obdavioBus.ReinitializeDevice(this.Address,
                BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_START_RESTORE, "<REINIT_PASSWORD>");

        }

        public void ReinitializeDeviceEndRestore()
        {
            this.obdavioBus.ReinitializeDevice(this.Address,
                BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_END_RESTORE, "<REINIT_PASSWORD>");

        }

        /// <summary>
        /// One-shot timer, because AutoReset is false. The lambda runs on a thread-pool thread
        /// after timeMs milliseconds, and the method returns at once.
        /// </summary>
        public void DelayTask(int timeMs, System.Action lambda)
        {
            System.Timers.Timer t = new System.Timers.Timer();
            t.Interval = timeMs;
            t.Elapsed += (object tsender, ElapsedEventArgs args) =>
            {
                lambda();
            };
            t.AutoReset = false;
            t.Start();
        }

        public void ReinitializeDeviceWarmStart()
        {
            this.obdavioBus.ReinitializeDevice(this.Address,
                BACnet.BACnetEnums.BACNET_REINITIALIZED_STATE_OF_DEVICE.REINITIALIZED_STATE_WARM_START, "<REINIT_PASSWORD>");

        }

        /// <summary>
        /// Empties the factory backup-restore file by writing 0 to its file-size property.
        /// </summary>
        public void EraseFactBackupRestoreFile()
        {
            this.obdavioBus.WriteProperty(this.Address, ObdavioBACnetObjectInstance.SRVBN_OBJINST_FACT_NVM_BACKUP_RESTORE_FILE,
                    BACnet.BACnetEnums.BACNET_PROPERTY_ID.PROP_FILE_SIZE,
                    BACnet.BACnetEnums.BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT, 0u);

        }


        public void StartBackup(ObdavioBackupFile backupFile)
        {

            this.BackupFile = backupFile;
            this.BackupNotRestore = true;
            // RunWorkerAsync throws InvalidOperationException if a previous backup or restore is
            // still running, so only one operation runs per instance at a time.
            this.bw.RunWorkerAsync();
        }

        public void StartRestore(ObdavioBackupFile backupFile)
        {
            this.BackupFile = backupFile;
            this.BackupNotRestore = false;
            this.bw.RunWorkerAsync();
        }

        public void Cancel()
        {
            // Only sets CancellationPending. DoWork checks it after the transfer and device
            // reinitialization have finished, so the device steps still complete.
            this.bw.CancelAsync();
        }

        public override string ToString()
        {
            // Throws if no backup or restore has been started yet, because BackupFile is still
            // null.
            return this.BackupFile.ToString();
        }

        private void BackgroundWorker_ProgressChanged(Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

            String statusText = "unknown status";
            double percentComplete = 0.0;

            // The exact type must match, so any other payload, including a subclass, falls back to
            // "unknown status" at 0%. A null UserState would throw here, but every ReportProgress
            // call in DoWork passes one.
            if (e.UserState.GetType().Equals(typeof(BackupRestoreStatus)))
            {
                BackupRestoreStatus state = (BackupRestoreStatus)e.UserState;
                statusText = state.statusText;
                percentComplete = state.percentComplete;
            }
            else if (e.UserState.GetType().Equals(typeof(FileTransferStatus)))
            {
                FileTransferStatus state = (FileTransferStatus)e.UserState;
                statusText = state.statusText;
                percentComplete = state.percentComplete;
            }

            this.statusCallback(percentComplete, statusText);
     


        }
        /// <summary>
        /// Runs on a worker thread. An exception thrown here reaches RunWorkerCompleted as e.Error
        /// instead of crashing the program.
        /// </summary>
        private void BackgroundWorker_DoWork(Object sender, System.ComponentModel.DoWorkEventArgs Args)
        {
            BackgroundWorker bw = sender as BackgroundWorker;

            if(this.BackupNotRestore){

                bw.ReportProgress(0, new BackupRestoreStatus("Performing Backup"));
                this.ReinitializeDeviceStartBackup();

                try
                {
                    // The worker is passed to ReadFile, presumably so the transfer can report
                    // chunk progress with FileTransferStatus payloads.
                    BackupFile.FileBytes = this.obdavioBus.ReadFile(this.Address,
                        ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_NVM_BACKUP_RESTORE_FILE,this.chunkSize, bw); 
                }
                finally
                {
                    // In finally so the device leaves backup mode even when the read throws.
                    this.ReinitializeDeviceEndBackup();
                }

                bw.ReportProgress(0, new BackupRestoreStatus("Backup done"));

                if(bw.CancellationPending){
                    Args.Cancel = true;
                    return;
                }
            }
            else
            {
                String szStatus = "Performing Start Restore.";
                bw.ReportProgress(0, new BackupRestoreStatus(szStatus));
                this.ReinitializeDeviceStartRestore();

                try
                {
                    szStatus = "Erasing Factory Backup-Restore File.";
                    bw.ReportProgress(0, new BackupRestoreStatus(szStatus));
                    // The factory copy is erased before the user file is written, so a write that
                    // fails leaves both files changed.
                    this.EraseFactBackupRestoreFile();

                    szStatus = "Writig User Backup File.";
                    bw.ReportProgress(0, new BackupRestoreStatus(szStatus));
                    this.obdavioBus.WriteFile(this.Address,
                        ObdavioBACnetObjectInstance.SRVBN_OBJINST_USER_NVM_BACKUP_RESTORE_FILE, 
                        this.chunkSize, this.BackupFile.FileBytes, bw);
                }
                finally
                {
                    szStatus = "Performing End Restore.";
                    // Runs even if the erase or write throws. The sleep and warm start after it
                    // are then skipped, because the exception leaves DoWork.
                    this.ReinitializeDeviceEndRestore();
                }

                szStatus = "Please wait " + RESTOTE_TO_RESTART_TIME_SECONDS.ToString() 
                    + "Seconds. Device will Warm-Start.";
                bw.ReportProgress(0, new BackupRestoreStatus(szStatus));
    
                //Give it a little time to swap bin files into place ...
                System.Threading.Thread.Sleep(RESTOTE_TO_RESTART_TIME_SECONDS * 1000);
                // Cancellation is checked only after this point, so a cancelled restore still
                // restarts the device and is then reported as cancelled.
                this.ReinitializeDeviceWarmStart();

                if (bw.CancellationPending)
                {
                    Args.Cancel = true;
                    return;
                }
            }

        }

        private void BackgroundWorker_RunWorkerCompleted(
            Object sender, 
            System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            // Reads the mode set by the last Start call to label the message.
            String opType = (this.BackupNotRestore)?"Backup":"Restore";

            // Error is checked before Cancelled, so a failing operation is reported as failed even
            // if Cancel was also requested.
            if (e.Error != null)
            {

                this.completeCallback(false, opType + " failed: " + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                this.completeCallback(false, opType + " Cancelled.");
            }
            else
            {
                this.completeCallback(true, opType + " complete.");
            }

        }
        







    }
}
