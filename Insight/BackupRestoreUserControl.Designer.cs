namespace Insight
{
    partial class BackupRestoreUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.controllerDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.controllerDetailsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.controllerVersionLabel = new System.Windows.Forms.Label();
            this.controllerModelLabel = new System.Windows.Forms.Label();
            this.addressLabel = new System.Windows.Forms.Label();
            this.controllerModelValue = new System.Windows.Forms.Label();
            this.controllerVersionValue = new System.Windows.Forms.Label();
            this.controllerAddressValue = new System.Windows.Forms.Label();
            this.messageRichTextBox = new System.Windows.Forms.RichTextBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.upgradeStatusText = new System.Windows.Forms.Label();
            this.FileDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.fileModelValue = new System.Windows.Forms.Label();
            this.fileNameValue = new System.Windows.Forms.Label();
            this.fileLabel = new System.Windows.Forms.Label();
            this.modelLabel = new System.Windows.Forms.Label();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.fileSizeValue = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.startCancelButton = new System.Windows.Forms.Button();
            this.fileBrowseButton = new System.Windows.Forms.Button();
            this.backupRadioButton = new System.Windows.Forms.RadioButton();
            this.restoreRadioButton = new System.Windows.Forms.RadioButton();
            this.fileDetailsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.operationGroupBox = new System.Windows.Forms.GroupBox();
            this.controllerDetailsGroupBox.SuspendLayout();
            this.controllerDetailsTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.FileDetailsGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.operationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // controllerDetailsGroupBox
            // 
            this.controllerDetailsGroupBox.Controls.Add(this.controllerDetailsTableLayoutPanel);
            this.controllerDetailsGroupBox.Location = new System.Drawing.Point(97, 133);
            this.controllerDetailsGroupBox.Name = "controllerDetailsGroupBox";
            this.controllerDetailsGroupBox.Size = new System.Drawing.Size(376, 89);
            this.controllerDetailsGroupBox.TabIndex = 24;
            this.controllerDetailsGroupBox.TabStop = false;
            this.controllerDetailsGroupBox.Text = "Controller Details";
            // 
            // controllerDetailsTableLayoutPanel
            // 
            this.controllerDetailsTableLayoutPanel.ColumnCount = 2;
            this.controllerDetailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.47253F));
            this.controllerDetailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.52747F));
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.controllerVersionLabel, 0, 1);
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.controllerModelLabel, 0, 0);
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.addressLabel, 0, 2);
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.controllerModelValue, 1, 0);
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.controllerVersionValue, 1, 1);
            this.controllerDetailsTableLayoutPanel.Controls.Add(this.controllerAddressValue, 1, 2);
            this.controllerDetailsTableLayoutPanel.Location = new System.Drawing.Point(6, 21);
            this.controllerDetailsTableLayoutPanel.Name = "controllerDetailsTableLayoutPanel";
            this.controllerDetailsTableLayoutPanel.RowCount = 3;
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.controllerDetailsTableLayoutPanel.Size = new System.Drawing.Size(364, 62);
            this.controllerDetailsTableLayoutPanel.TabIndex = 14;
            // 
            // controllerVersionLabel
            // 
            this.controllerVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerVersionLabel.AutoSize = true;
            this.controllerVersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerVersionLabel.Location = new System.Drawing.Point(3, 21);
            this.controllerVersionLabel.Name = "controllerVersionLabel";
            this.controllerVersionLabel.Size = new System.Drawing.Size(94, 21);
            this.controllerVersionLabel.TabIndex = 19;
            this.controllerVersionLabel.Text = "Firmware Version:";
            this.controllerVersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerModelLabel
            // 
            this.controllerModelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerModelLabel.AutoSize = true;
            this.controllerModelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerModelLabel.Location = new System.Drawing.Point(3, 0);
            this.controllerModelLabel.Name = "controllerModelLabel";
            this.controllerModelLabel.Size = new System.Drawing.Size(94, 21);
            this.controllerModelLabel.TabIndex = 18;
            this.controllerModelLabel.Text = "Product Model:";
            this.controllerModelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // addressLabel
            // 
            this.addressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.addressLabel.AutoSize = true;
            this.addressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addressLabel.Location = new System.Drawing.Point(3, 42);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(94, 20);
            this.addressLabel.TabIndex = 21;
            this.addressLabel.Text = "Network Address:";
            this.addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerModelValue
            // 
            this.controllerModelValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerModelValue.AutoSize = true;
            this.controllerModelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerModelValue.Location = new System.Drawing.Point(103, 0);
            this.controllerModelValue.Name = "controllerModelValue";
            this.controllerModelValue.Size = new System.Drawing.Size(258, 21);
            this.controllerModelValue.TabIndex = 23;
            this.controllerModelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerVersionValue
            // 
            this.controllerVersionValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerVersionValue.AutoSize = true;
            this.controllerVersionValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerVersionValue.Location = new System.Drawing.Point(103, 21);
            this.controllerVersionValue.Name = "controllerVersionValue";
            this.controllerVersionValue.Size = new System.Drawing.Size(258, 21);
            this.controllerVersionValue.TabIndex = 24;
            this.controllerVersionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerAddressValue
            // 
            this.controllerAddressValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerAddressValue.AutoSize = true;
            this.controllerAddressValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerAddressValue.Location = new System.Drawing.Point(103, 42);
            this.controllerAddressValue.Name = "controllerAddressValue";
            this.controllerAddressValue.Size = new System.Drawing.Size(258, 20);
            this.controllerAddressValue.TabIndex = 25;
            this.controllerAddressValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // messageRichTextBox
            // 
            this.messageRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageRichTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.messageRichTextBox.Location = new System.Drawing.Point(3, 9);
            this.messageRichTextBox.Name = "messageRichTextBox";
            this.messageRichTextBox.ReadOnly = true;
            this.messageRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.messageRichTextBox.Size = new System.Drawing.Size(470, 65);
            this.messageRichTextBox.TabIndex = 23;
            this.messageRichTextBox.Text = "";
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(3, 133);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(75, 23);
            this.refreshButton.TabIndex = 22;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.upgradeStatusText, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(97, 346);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(376, 18);
            this.tableLayoutPanel2.TabIndex = 29;
            // 
            // upgradeStatusText
            // 
            this.upgradeStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.upgradeStatusText.AutoSize = true;
            this.upgradeStatusText.Location = new System.Drawing.Point(3, 0);
            this.upgradeStatusText.Name = "upgradeStatusText";
            this.upgradeStatusText.Size = new System.Drawing.Size(370, 18);
            this.upgradeStatusText.TabIndex = 22;
            this.upgradeStatusText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FileDetailsGroupBox
            // 
            this.FileDetailsGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.FileDetailsGroupBox.Location = new System.Drawing.Point(97, 231);
            this.FileDetailsGroupBox.Name = "FileDetailsGroupBox";
            this.FileDetailsGroupBox.Size = new System.Drawing.Size(376, 85);
            this.FileDetailsGroupBox.TabIndex = 28;
            this.FileDetailsGroupBox.TabStop = false;
            this.FileDetailsGroupBox.Text = "File Details";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.92308F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.07692F));
            this.tableLayoutPanel1.Controls.Add(this.fileModelValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.fileNameValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.fileLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.modelLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.sizeLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.fileSizeValue, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(364, 59);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // fileModelValue
            // 
            this.fileModelValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileModelValue.AutoSize = true;
            this.fileModelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileModelValue.Location = new System.Drawing.Point(101, 19);
            this.fileModelValue.Name = "fileModelValue";
            this.fileModelValue.Size = new System.Drawing.Size(260, 19);
            this.fileModelValue.TabIndex = 27;
            this.fileModelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileNameValue
            // 
            this.fileNameValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameValue.AutoSize = true;
            this.fileNameValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileNameValue.Location = new System.Drawing.Point(101, 0);
            this.fileNameValue.Name = "fileNameValue";
            this.fileNameValue.Size = new System.Drawing.Size(260, 19);
            this.fileNameValue.TabIndex = 26;
            this.fileNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileLabel
            // 
            this.fileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileLabel.AutoSize = true;
            this.fileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileLabel.Location = new System.Drawing.Point(3, 0);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(92, 19);
            this.fileLabel.TabIndex = 10;
            this.fileLabel.Text = "File Name:";
            this.fileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // modelLabel
            // 
            this.modelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.modelLabel.AutoSize = true;
            this.modelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modelLabel.Location = new System.Drawing.Point(3, 19);
            this.modelLabel.Name = "modelLabel";
            this.modelLabel.Size = new System.Drawing.Size(92, 19);
            this.modelLabel.TabIndex = 12;
            this.modelLabel.Text = "Product Model:";
            this.modelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sizeLabel
            // 
            this.sizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sizeLabel.AutoSize = true;
            this.sizeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sizeLabel.Location = new System.Drawing.Point(3, 38);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size(92, 21);
            this.sizeLabel.TabIndex = 16;
            this.sizeLabel.Text = "File Size:";
            this.sizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileSizeValue
            // 
            this.fileSizeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSizeValue.AutoSize = true;
            this.fileSizeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileSizeValue.Location = new System.Drawing.Point(101, 38);
            this.fileSizeValue.Name = "fileSizeValue";
            this.fileSizeValue.Size = new System.Drawing.Size(260, 21);
            this.fileSizeValue.TabIndex = 29;
            this.fileSizeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(97, 325);
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Maximum = 1000;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(376, 23);
            this.progressBar.TabIndex = 27;
            // 
            // startCancelButton
            // 
            this.startCancelButton.Enabled = false;
            this.startCancelButton.Location = new System.Drawing.Point(3, 325);
            this.startCancelButton.Name = "startCancelButton";
            this.startCancelButton.Size = new System.Drawing.Size(75, 23);
            this.startCancelButton.TabIndex = 26;
            this.startCancelButton.Text = "Start";
            this.startCancelButton.UseVisualStyleBackColor = true;
            this.startCancelButton.Click += new System.EventHandler(this.startCancelButton_Click);
            // 
            // fileBrowseButton
            // 
            this.fileBrowseButton.Location = new System.Drawing.Point(3, 231);
            this.fileBrowseButton.Name = "fileBrowseButton";
            this.fileBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.fileBrowseButton.TabIndex = 25;
            this.fileBrowseButton.Text = "Browse...";
            this.fileBrowseButton.UseVisualStyleBackColor = true;
            this.fileBrowseButton.Click += new System.EventHandler(this.fileBrowseClick);
            // 
            // backupRadioButton
            // 
            this.backupRadioButton.AutoSize = true;
            this.backupRadioButton.Checked = true;
            this.backupRadioButton.Location = new System.Drawing.Point(6, 15);
            this.backupRadioButton.Name = "backupRadioButton";
            this.backupRadioButton.Size = new System.Drawing.Size(62, 17);
            this.backupRadioButton.TabIndex = 30;
            this.backupRadioButton.TabStop = true;
            this.backupRadioButton.Text = "Backup";
            this.backupRadioButton.UseVisualStyleBackColor = true;
            this.backupRadioButton.Click += new System.EventHandler(this.backupRadioButton_Click);
            // 
            // restoreRadioButton
            // 
            this.restoreRadioButton.AutoSize = true;
            this.restoreRadioButton.Location = new System.Drawing.Point(74, 15);
            this.restoreRadioButton.Name = "restoreRadioButton";
            this.restoreRadioButton.Size = new System.Drawing.Size(62, 17);
            this.restoreRadioButton.TabIndex = 31;
            this.restoreRadioButton.TabStop = true;
            this.restoreRadioButton.Text = "Restore";
            this.restoreRadioButton.UseVisualStyleBackColor = true;
            this.restoreRadioButton.Click += new System.EventHandler(this.restoreRadioButton_Click);
            // 
            // operationGroupBox
            // 
            this.operationGroupBox.Controls.Add(this.backupRadioButton);
            this.operationGroupBox.Controls.Add(this.restoreRadioButton);
            this.operationGroupBox.Location = new System.Drawing.Point(3, 80);
            this.operationGroupBox.Name = "operationGroupBox";
            this.operationGroupBox.Size = new System.Drawing.Size(146, 43);
            this.operationGroupBox.TabIndex = 32;
            this.operationGroupBox.TabStop = false;
            this.operationGroupBox.Text = "Operation";
            // 
            // BackupRestoreUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.operationGroupBox);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.FileDetailsGroupBox);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.startCancelButton);
            this.Controls.Add(this.fileBrowseButton);
            this.Controls.Add(this.controllerDetailsGroupBox);
            this.Controls.Add(this.messageRichTextBox);
            this.Controls.Add(this.refreshButton);
            this.Name = "BackupRestoreUserControl";
            this.Size = new System.Drawing.Size(482, 377);
            this.Load += new System.EventHandler(this.backupRestoreUserControl_Enter);
            this.Enter += new System.EventHandler(this.backupRestoreUserControl_Enter);
            this.controllerDetailsGroupBox.ResumeLayout(false);
            this.controllerDetailsTableLayoutPanel.ResumeLayout(false);
            this.controllerDetailsTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.FileDetailsGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.operationGroupBox.ResumeLayout(false);
            this.operationGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox controllerDetailsGroupBox;
        private System.Windows.Forms.TableLayoutPanel controllerDetailsTableLayoutPanel;
        private System.Windows.Forms.Label controllerVersionLabel;
        private System.Windows.Forms.Label controllerModelLabel;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label controllerModelValue;
        private System.Windows.Forms.Label controllerVersionValue;
        private System.Windows.Forms.Label controllerAddressValue;
        private System.Windows.Forms.RichTextBox messageRichTextBox;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label upgradeStatusText;
        private System.Windows.Forms.GroupBox FileDetailsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label fileSizeValue;
        private System.Windows.Forms.Label fileModelValue;
        private System.Windows.Forms.Label fileNameValue;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label fileLabel;
        private System.Windows.Forms.Label modelLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button startCancelButton;
        private System.Windows.Forms.Button fileBrowseButton;
        private System.Windows.Forms.RadioButton backupRadioButton;
        private System.Windows.Forms.RadioButton restoreRadioButton;
        private System.Windows.Forms.ToolTip fileDetailsToolTip;
        private System.Windows.Forms.GroupBox operationGroupBox;
    }
}
