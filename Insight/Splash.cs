/*
 * A borderless splash form that shows the logo and, when built with an update option, downloads an
 * archive into the local install folder. Option 0 fetches datasheets and option 1 fetches
 * protocols, each into its folder under Program Files. The constructor thread polls the
 * asynchronous download once a second while animating a progress bar, then extracts the archive
 * and deletes it. The progress handler and the polling loop share the timeOut counter: the loop
 * raises it and the handler resets it to zero. Each download path ends in a message box and
 * disposal of the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using System.Drawing;
using ICSharpCode.SharpZipLib.Zip;

namespace Insight
{
    internal class Splash : Form
    {
        #region Data Members

        private StatusStrip statusStrip1;
        private ToolStripStatusLabel SplashLabel;
        private ToolStripProgressBar SplashProgressBar;
        private WebClient webclient;
        private int Mode;          
        /// <summary>
        /// Seconds counted by the polling loop, compared against maxTimeOut and reset to zero by
        /// the progress handler.
        /// </summary>
        private int timeOut;
        /// <summary>
        /// Also becomes the progress bar's Maximum in initComponents; field initializers run before
        /// constructor bodies, so the bar is sized to 30 by then.
        /// </summary>
        private int maxTimeOut = 30;
        /// <summary>
        /// Install folder for datasheets, left empty when neither Program Files location exists.
        /// </summary>
        private string dsLoc;
        private string protoLoc;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the logo-only variant: the status strip is taken off, so no label or progress bar
        /// appears.
        /// </summary>
        public Splash()
        {
            initComponents();
            this.Controls.Remove(statusStrip1); 
            this.AutoSize = true;
        }

        /// <summary>
        /// Picks the target folders, then runs the selected update to completion before the
        /// constructor returns.
        /// </summary>
        public Splash(int updateOptions)
        {
            initComponents();
            this.timeOut = 0;
            Mode = updateOptions;
           
            this.Controls.Add(statusStrip1);
            statusStrip1.Dock = DockStyle.Bottom;
            this.AutoSize = true;
            webclient = new WebClient();
            this.Visible = true;

            // Moves the bar one step in so the form shows activity before the blocking wait
            // starts.
            SplashProgressBar.Value++;
            dsLoc = "";
            protoLoc = "";
            // The (x86) folder is checked first, so it wins when both install folders exist.
            if(Directory.Exists("C:\\Program Files (x86)\\Insight\\DataSheets")){
                dsLoc = "C:\\Program Files (x86)\\Insight\\DataSheets";
            }else if(Directory.Exists("C:\\Program Files\\Insight\\DataSheets")){
                dsLoc = "C:\\Program Files\\Insight\\DataSheets";
            }else{
                MessageBox.Show("Cannot find Datasheet directory in Program Files or Program Files (x86), exiting");
                this.Dispose();
            }

            if (Directory.Exists("C:\\Program Files (x86)\\Insight\\Protocol"))
            {
                protoLoc = "C:\\Program Files (x86)\\Insight\\Protocol";
            }
            else if (Directory.Exists("C:\\Program Files\\Insight\\Protocol"))
            {
                protoLoc = "C:\\Program Files\\Insight\\Protocol";
            }
            else
            {
                MessageBox.Show("Cannot find Protocol directory in Program Files or Program Files (x86), exiting");
                this.Dispose();
            }
            // The handler is subscribed before the download starts, so progress reported from the
            // start reaches it.
            webclient.DownloadProgressChanged += webclient_DownloadProgressChanged;
            if (updateOptions == 0)
            {
                try
                {
                    Uri dsUpdateFile = new Uri("https://updates.example/insight/DataSheets/DS.zip");
                    // DownloadFileAsync returns immediately; the loop below waits by polling
                    // IsBusy.
                    webclient.DownloadFileAsync(dsUpdateFile, dsLoc + "\\DS.zip");

                    // At most 30 one-second polls run without a reset. Because Maximum is also 30,
                    // the bar wraps from 30 back to 0 on the next poll.
                    while (webclient.IsBusy && timeOut < maxTimeOut)
                    {
                        if (SplashProgressBar.Value < SplashProgressBar.Maximum)
                        {
                            SplashProgressBar.Value++;
                        }
                        else
                        {
                            SplashProgressBar.Value = 0;
                        }
                        Refresh();
                        timeOut++;
                        Thread.Sleep(1000);
                    }
                    // Worked example: if the download finishes after 5 polls, timeOut becomes 6,
                    // which is below 30, so extraction runs. A loop that stopped at the limit
                    // leaves 30, which this line turns into 31, so the timeout branch runs.
                    timeOut++;
                    if (timeOut >= maxTimeOut)
                    {
                        MessageBox.Show("Error updating, timeout expired. Please check internet connection.");
                        this.Dispose();
                    }
                    else
                    {
                        // Fills the bar before extraction so the finished download is visible
                        // while the archive is unpacked.
                        SplashProgressBar.Value = SplashProgressBar.Maximum;
                        this.Refresh();
                        unZipDSFiles();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Web server busy, or insufficient permission level!");
                    this.Dispose();
                }
            }
            else if (updateOptions == 1)
            {
                try
                {
                    Uri protoUpdateFile = new Uri("https://updates.example/insight/Protocol/Protocol.zip");
                    webclient.DownloadFileAsync(protoUpdateFile, protoLoc + "\\Protocol.zip");
                    while (webclient.IsBusy && timeOut < maxTimeOut)
                    {
                        if (SplashProgressBar.Value < SplashProgressBar.Maximum)
                        {
                            SplashProgressBar.Value++;
                        }
                        else
                        {
                            SplashProgressBar.Value = 0;
                        }
                        Refresh();
                        timeOut++;
                        Thread.Sleep(1000);
                    }
                    timeOut++;
                    if (timeOut >= maxTimeOut)
                    {
                        MessageBox.Show("Error updating, timeout expired. Please check internet connection.");
                        this.Dispose();
                    }
                    else
                    {
                        SplashProgressBar.Value = SplashProgressBar.Maximum;
                        this.Refresh();
                        unZipProtoFiles();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Web server busy, or insufficient permission level!");
                    this.Dispose();
                }
            }
        }

        
        #endregion

        #region Methods

        /// <summary>
        /// Each progress report restarts the idle count, so an active download is not cut off by
        /// the 30-second limit.
        /// </summary>
        private void webclient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e){
            timeOut = 0;
        }

        /// <summary>
        /// Advances the bar one step on click, using the same wrap-to-zero rule as the polling
        /// loop.
        /// </summary>
        private void SplashProgressBar_Click(object sender, EventArgs e)
        {
            if (SplashProgressBar.Value < SplashProgressBar.Maximum)
            {
                SplashProgressBar.Value++;
            }
            else SplashProgressBar.Value = 0;
        }

        /// <summary>
        /// Extracts DS.zip into dsLoc, deletes the archive and reports the result. The delete runs
        /// only after extraction succeeds, so a failure leaves DS.zip on disk. The form is disposed
        /// on both success and failure.
        /// </summary>
        private void unZipDSFiles()
        {
            try
            {
                extractZip(dsLoc + "\\DS.zip", dsLoc);
                File.Delete(dsLoc+"\\DS.zip");
                MessageBox.Show("Datasheets updated successfully!");
                this.Dispose();
            }
            catch (Exception)
            {
                MessageBox.Show("Error Updating Datasheets");
                this.Dispose();
            }
        }

        /// <summary>
        /// Protocol counterpart of unZipDSFiles, working on Protocol.zip in protoLoc.
        /// </summary>
        private void unZipProtoFiles()
        {
            try
            {
                extractZip(protoLoc + "\\Protocol.zip", protoLoc);
                File.Delete(protoLoc + "\\Protocol.zip");
                MessageBox.Show("Protocols updated successfully!");
                this.Dispose();
            }
            catch (Exception)
            {
                MessageBox.Show("Error Updating Protocols");
                this.Dispose();
            }
        }

        /// <summary>
        /// Writes every file and directory entry under targetDir. It throws before writing any
        /// entry that would resolve outside that folder.
        /// </summary>
        private static void extractZip(string zipPath, string targetDir)
        {
            string baseDir = Path.GetFullPath(targetDir);
            // The trailing separator keeps the prefix test exact. Without it, "C:\X\DataSheets"
            // would also match "C:\X\DataSheetsOld\a.txt".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            using (ZipFile zip = new ZipFile(zipPath))
            {
                foreach (ZipEntry entry in zip)
                {
                    // GetFullPath collapses ".." segments. An entry named "..\a.txt" therefore
                    // resolves to the parent of baseDir and fails the check below.
                    string dest = Path.GetFullPath(Path.Combine(baseDir, entry.Name));
                    // Windows paths are case-insensitive, so the prefix comparison ignores case.
                    if (!dest.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("Archive entry outside target directory: " + entry.Name);
                    }
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(dest);
                        continue;
                    }
                    // Entries that are neither a directory nor a file are skipped.
                    if (!entry.IsFile)
                    {
                        continue;
                    }
                    // Parent folders are created here because an archive may list files without
                    // separate directory entries.
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    using (Stream input = zip.GetInputStream(entry))
                    using (FileStream output = File.Create(dest))
                    {
                        // File.Create overwrites an existing file of the same name, so updated
                        // files replace the old ones.
                        input.CopyTo(output);
                    }
                }
            }
        }

        #endregion

        #region Form Methods
        /// <summary>
        /// Creates the status strip, label and progress bar and sets the form's layout. Both
        /// constructors call this first.
        /// </summary>
        private void initComponents()
        {
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.SplashLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.SplashProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            
            //
            // statusStrip1
            //
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SplashLabel,this.SplashProgressBar});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(344, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            //
            // SplashLabel
            //
            this.SplashLabel.BackColor = System.Drawing.Color.Transparent;
            this.SplashLabel.Name = "SplashLabel";
            this.SplashLabel.Size = new System.Drawing.Size(65, 17);
            this.SplashLabel.Text = "Updating ...";
            //
            // SplashProgressBar
            //
            this.SplashProgressBar.Name = "SplashProgressBar";
            this.SplashProgressBar.Size = new System.Drawing.Size(265, 16);
            this.SplashProgressBar.Click += new System.EventHandler(this.SplashProgressBar_Click);
            // Ties one bar step to one poll of the download loop.
            this.SplashProgressBar.Maximum = this.maxTimeOut;
            //
            // this
            //
            this.BackgroundImage = global::Insight.Properties.Resources.InsightLogo;
            this.Size = new System.Drawing.Size(344, 134);
            this.Controls.Add(this.statusStrip1);
            // Borderless, hidden from the taskbar and centered on screen, as a splash screen.
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SplashScreen";
        }

        #endregion
    }
}
