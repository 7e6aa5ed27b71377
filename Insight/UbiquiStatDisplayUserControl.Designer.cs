namespace Insight
{
    partial class UbiquiStatDisplayUserControl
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
            this.statusText = new System.Windows.Forms.Label();
            this.messageRichTextBox = new System.Windows.Forms.RichTextBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.fileLabel = new System.Windows.Forms.Label();
            this.fileDetailsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.controllerAddressValue = new System.Windows.Forms.Label();
            this.fileDetailsValue = new System.Windows.Forms.Label();
            this.fileNameValue = new System.Windows.Forms.Label();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.addressLabel = new System.Windows.Forms.Label();
            this.controllerModelValue = new System.Windows.Forms.Label();
            this.controllerVersionValue = new System.Windows.Forms.Label();
            this.previewLabel = new System.Windows.Forms.Label();
            this.controllerVersionLabel = new System.Windows.Forms.Label();
            this.controllerDetailsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.controllerModelLabel = new System.Windows.Forms.Label();
            this.controllerDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.previewPictureBox = new System.Windows.Forms.PictureBox();
            this.FileDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.startCancelButton = new System.Windows.Forms.Button();
            this.fileBrowseButton = new System.Windows.Forms.Button();
            this.upgradeProgressBar = new System.Windows.Forms.ProgressBar();
            this.AboutScreen_textBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Mode_label = new System.Windows.Forms.Label();
            this.ModeNone_radioButton = new System.Windows.Forms.RadioButton();
            this.ModeOBDAVIO_radioButton = new System.Windows.Forms.RadioButton();
            this.Custom_radioButton = new System.Windows.Forms.RadioButton();
            this.controllerDetailsTableLayoutPanel.SuspendLayout();
            this.controllerDetailsGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
            this.FileDetailsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusText
            // 
            this.statusText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusText.Location = new System.Drawing.Point(260, 603);
            this.statusText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.statusText.Name = "statusText";
            this.statusText.Size = new System.Drawing.Size(338, 40);
            this.statusText.TabIndex = 30;
            // 
            // messageRichTextBox
            // 
            this.messageRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageRichTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.messageRichTextBox.Location = new System.Drawing.Point(4, 5);
            this.messageRichTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.messageRichTextBox.Name = "messageRichTextBox";
            this.messageRichTextBox.ReadOnly = true;
            this.messageRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.messageRichTextBox.Size = new System.Drawing.Size(705, 100);
            this.messageRichTextBox.TabIndex = 28;
            this.messageRichTextBox.Text = "";
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(4, 114);
            this.refreshButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(112, 35);
            this.refreshButton.TabIndex = 27;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // fileLabel
            // 
            this.fileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileLabel.AutoSize = true;
            this.fileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileLabel.Location = new System.Drawing.Point(4, 0);
            this.fileLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(139, 26);
            this.fileLabel.TabIndex = 10;
            this.fileLabel.Text = "File Name:";
            this.fileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileDetailsToolTip
            // 
            this.fileDetailsToolTip.AutoPopDelay = 20000;
            this.fileDetailsToolTip.InitialDelay = 500;
            this.fileDetailsToolTip.ReshowDelay = 100;
            this.fileDetailsToolTip.ToolTipTitle = "Firmware File Details";
            // 
            // controllerAddressValue
            // 
            this.controllerAddressValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerAddressValue.AutoSize = true;
            this.controllerAddressValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerAddressValue.Location = new System.Drawing.Point(154, 64);
            this.controllerAddressValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.controllerAddressValue.Name = "controllerAddressValue";
            this.controllerAddressValue.Size = new System.Drawing.Size(388, 31);
            this.controllerAddressValue.TabIndex = 25;
            this.controllerAddressValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileDetailsValue
            // 
            this.fileDetailsValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileDetailsValue.AutoSize = true;
            this.fileDetailsValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileDetailsValue.Location = new System.Drawing.Point(151, 26);
            this.fileDetailsValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fileDetailsValue.Name = "fileDetailsValue";
            this.fileDetailsValue.Size = new System.Drawing.Size(391, 26);
            this.fileDetailsValue.TabIndex = 27;
            this.fileDetailsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileNameValue
            // 
            this.fileNameValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameValue.AutoSize = true;
            this.fileNameValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileNameValue.Location = new System.Drawing.Point(151, 0);
            this.fileNameValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fileNameValue.Name = "fileNameValue";
            this.fileNameValue.Size = new System.Drawing.Size(391, 26);
            this.fileNameValue.TabIndex = 26;
            this.fileNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // detailsLabel
            // 
            this.detailsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.detailsLabel.Location = new System.Drawing.Point(4, 26);
            this.detailsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(139, 26);
            this.detailsLabel.TabIndex = 12;
            this.detailsLabel.Text = "File Details:";
            this.detailsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // addressLabel
            // 
            this.addressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addressLabel.AutoSize = true;
            this.addressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addressLabel.Location = new System.Drawing.Point(4, 64);
            this.addressLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(142, 31);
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
            this.controllerModelValue.Location = new System.Drawing.Point(154, 0);
            this.controllerModelValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.controllerModelValue.Name = "controllerModelValue";
            this.controllerModelValue.Size = new System.Drawing.Size(388, 32);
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
            this.controllerVersionValue.Location = new System.Drawing.Point(154, 32);
            this.controllerVersionValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.controllerVersionValue.Name = "controllerVersionValue";
            this.controllerVersionValue.Size = new System.Drawing.Size(388, 32);
            this.controllerVersionValue.TabIndex = 24;
            this.controllerVersionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // previewLabel
            // 
            this.previewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.previewLabel.AutoSize = true;
            this.previewLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.previewLabel.Location = new System.Drawing.Point(4, 52);
            this.previewLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Size = new System.Drawing.Size(139, 77);
            this.previewLabel.TabIndex = 14;
            this.previewLabel.Text = "Preview:";
            this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerVersionLabel
            // 
            this.controllerVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerVersionLabel.AutoSize = true;
            this.controllerVersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerVersionLabel.Location = new System.Drawing.Point(4, 32);
            this.controllerVersionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.controllerVersionLabel.Name = "controllerVersionLabel";
            this.controllerVersionLabel.Size = new System.Drawing.Size(142, 32);
            this.controllerVersionLabel.TabIndex = 19;
            this.controllerVersionLabel.Text = "Firmware Version:";
            this.controllerVersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.controllerDetailsTableLayoutPanel.Location = new System.Drawing.Point(9, 32);
            this.controllerDetailsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.controllerDetailsTableLayoutPanel.Name = "controllerDetailsTableLayoutPanel";
            this.controllerDetailsTableLayoutPanel.RowCount = 3;
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.controllerDetailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.controllerDetailsTableLayoutPanel.Size = new System.Drawing.Size(546, 95);
            this.controllerDetailsTableLayoutPanel.TabIndex = 14;
            // 
            // controllerModelLabel
            // 
            this.controllerModelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controllerModelLabel.AutoSize = true;
            this.controllerModelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controllerModelLabel.Location = new System.Drawing.Point(4, 0);
            this.controllerModelLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.controllerModelLabel.Name = "controllerModelLabel";
            this.controllerModelLabel.Size = new System.Drawing.Size(142, 32);
            this.controllerModelLabel.TabIndex = 18;
            this.controllerModelLabel.Text = "Product Model:";
            this.controllerModelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // controllerDetailsGroupBox
            // 
            this.controllerDetailsGroupBox.Controls.Add(this.controllerDetailsTableLayoutPanel);
            this.controllerDetailsGroupBox.Location = new System.Drawing.Point(146, 114);
            this.controllerDetailsGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.controllerDetailsGroupBox.Name = "controllerDetailsGroupBox";
            this.controllerDetailsGroupBox.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.controllerDetailsGroupBox.Size = new System.Drawing.Size(564, 137);
            this.controllerDetailsGroupBox.TabIndex = 29;
            this.controllerDetailsGroupBox.TabStop = false;
            this.controllerDetailsGroupBox.Text = "Controller Details";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.92308F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.07692F));
            this.tableLayoutPanel1.Controls.Add(this.fileDetailsValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.fileNameValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.fileLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.detailsLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.previewLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.previewPictureBox, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(9, 28);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(546, 129);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // previewPictureBox
            // 
            this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewPictureBox.InitialImage = null;
            this.previewPictureBox.Location = new System.Drawing.Point(151, 57);
            this.previewPictureBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.previewPictureBox.Name = "previewPictureBox";
            this.previewPictureBox.Size = new System.Drawing.Size(257, 67);
            this.previewPictureBox.TabIndex = 28;
            this.previewPictureBox.TabStop = false;
            // 
            // FileDetailsGroupBox
            // 
            this.FileDetailsGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.FileDetailsGroupBox.Location = new System.Drawing.Point(146, 302);
            this.FileDetailsGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.FileDetailsGroupBox.Name = "FileDetailsGroupBox";
            this.FileDetailsGroupBox.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.FileDetailsGroupBox.Size = new System.Drawing.Size(564, 178);
            this.FileDetailsGroupBox.TabIndex = 26;
            this.FileDetailsGroupBox.TabStop = false;
            this.FileDetailsGroupBox.Text = "File Details";
            // 
            // startCancelButton
            // 
            this.startCancelButton.Enabled = false;
            this.startCancelButton.Location = new System.Drawing.Point(4, 552);
            this.startCancelButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.startCancelButton.Name = "startCancelButton";
            this.startCancelButton.Size = new System.Drawing.Size(112, 32);
            this.startCancelButton.TabIndex = 24;
            this.startCancelButton.Text = "Start";
            this.startCancelButton.UseVisualStyleBackColor = true;
            this.startCancelButton.Click += new System.EventHandler(this.startCancelButton_Click);
            // 
            // fileBrowseButton
            // 
            this.fileBrowseButton.Location = new System.Drawing.Point(4, 302);
            this.fileBrowseButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fileBrowseButton.Name = "fileBrowseButton";
            this.fileBrowseButton.Size = new System.Drawing.Size(112, 35);
            this.fileBrowseButton.TabIndex = 23;
            this.fileBrowseButton.Text = "Browse...";
            this.fileBrowseButton.UseVisualStyleBackColor = true;
            this.fileBrowseButton.Click += new System.EventHandler(this.fileBrowseClick);
            // 
            // upgradeProgressBar
            // 
            this.upgradeProgressBar.Location = new System.Drawing.Point(146, 553);
            this.upgradeProgressBar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.upgradeProgressBar.MarqueeAnimationSpeed = 50;
            this.upgradeProgressBar.Maximum = 1000;
            this.upgradeProgressBar.Name = "upgradeProgressBar";
            this.upgradeProgressBar.Size = new System.Drawing.Size(564, 31);
            this.upgradeProgressBar.TabIndex = 25;
            // 
            // AboutScreen_textBox
            // 
            this.AboutScreen_textBox.Location = new System.Drawing.Point(306, 498);
            this.AboutScreen_textBox.Name = "AboutScreen_textBox";
            this.AboutScreen_textBox.Size = new System.Drawing.Size(395, 26);
            this.AboutScreen_textBox.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(151, 501);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 20);
            this.label1.TabIndex = 32;
            this.label1.Text = "About Screen Text";
            // 
            // Mode_label
            // 
            this.Mode_label.AutoSize = true;
            this.Mode_label.Location = new System.Drawing.Point(146, 260);
            this.Mode_label.Name = "Mode_label";
            this.Mode_label.Size = new System.Drawing.Size(53, 20);
            this.Mode_label.TabIndex = 33;
            this.Mode_label.Text = "Mode:";
            // 
            // ModeNone_radioButton
            // 
            this.ModeNone_radioButton.AutoSize = true;
            this.ModeNone_radioButton.Location = new System.Drawing.Point(221, 260);
            this.ModeNone_radioButton.Name = "ModeNone_radioButton";
            this.ModeNone_radioButton.Size = new System.Drawing.Size(72, 24);
            this.ModeNone_radioButton.TabIndex = 34;
            this.ModeNone_radioButton.TabStop = true;
            this.ModeNone_radioButton.Text = "None";
            this.ModeNone_radioButton.UseVisualStyleBackColor = true;
            this.ModeNone_radioButton.Click += new System.EventHandler(this.ModeNone_radioButton_Click);
            // 
            // ModeOBDAVIO_radioButton
            // 
            this.ModeOBDAVIO_radioButton.AutoSize = true;
            this.ModeOBDAVIO_radioButton.Location = new System.Drawing.Point(299, 260);
            this.ModeOBDAVIO_radioButton.Name = "ModeOBDAVIO_radioButton";
            this.ModeOBDAVIO_radioButton.Size = new System.Drawing.Size(131, 24);
            this.ModeOBDAVIO_radioButton.TabIndex = 35;
            this.ModeOBDAVIO_radioButton.TabStop = true;
            this.ModeOBDAVIO_radioButton.Text = "OBDAVIO (Default)";
            this.ModeOBDAVIO_radioButton.UseVisualStyleBackColor = true;
            this.ModeOBDAVIO_radioButton.Click += new System.EventHandler(this.ModeOBDAVIO_radioButton_Click);
            // 
            // Custom_radioButton
            // 
            this.Custom_radioButton.AutoSize = true;
            this.Custom_radioButton.Location = new System.Drawing.Point(436, 260);
            this.Custom_radioButton.Name = "Custom_radioButton";
            this.Custom_radioButton.Size = new System.Drawing.Size(89, 24);
            this.Custom_radioButton.TabIndex = 36;
            this.Custom_radioButton.TabStop = true;
            this.Custom_radioButton.Text = "Custom";
            this.Custom_radioButton.UseVisualStyleBackColor = true;
            this.Custom_radioButton.Click += new System.EventHandler(this.Custom_radioButton_Click);
            // 
            // UbiquiStatDisplayUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Custom_radioButton);
            this.Controls.Add(this.ModeOBDAVIO_radioButton);
            this.Controls.Add(this.ModeNone_radioButton);
            this.Controls.Add(this.Mode_label);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.AboutScreen_textBox);
            this.Controls.Add(this.statusText);
            this.Controls.Add(this.messageRichTextBox);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.controllerDetailsGroupBox);
            this.Controls.Add(this.FileDetailsGroupBox);
            this.Controls.Add(this.startCancelButton);
            this.Controls.Add(this.fileBrowseButton);
            this.Controls.Add(this.upgradeProgressBar);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UbiquiStatDisplayUserControl";
            this.Size = new System.Drawing.Size(732, 687);
            this.Load += new System.EventHandler(this.UbiquiStatDisplayUserControl_Load);
            this.controllerDetailsTableLayoutPanel.ResumeLayout(false);
            this.controllerDetailsTableLayoutPanel.PerformLayout();
            this.controllerDetailsGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
            this.FileDetailsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label statusText;
        private System.Windows.Forms.RichTextBox messageRichTextBox;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.Label fileLabel;
        private System.Windows.Forms.ToolTip fileDetailsToolTip;
        private System.Windows.Forms.Label controllerAddressValue;
        private System.Windows.Forms.Label fileDetailsValue;
        private System.Windows.Forms.Label fileNameValue;
        private System.Windows.Forms.Label detailsLabel;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label controllerModelValue;
        private System.Windows.Forms.Label controllerVersionValue;
        private System.Windows.Forms.Label previewLabel;
        private System.Windows.Forms.Label controllerVersionLabel;
        private System.Windows.Forms.TableLayoutPanel controllerDetailsTableLayoutPanel;
        private System.Windows.Forms.Label controllerModelLabel;
        private System.Windows.Forms.GroupBox controllerDetailsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox FileDetailsGroupBox;
        private System.Windows.Forms.Button startCancelButton;
        private System.Windows.Forms.Button fileBrowseButton;
        private System.Windows.Forms.ProgressBar upgradeProgressBar;
        private System.Windows.Forms.PictureBox previewPictureBox;
        private System.Windows.Forms.TextBox AboutScreen_textBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Mode_label;
        private System.Windows.Forms.RadioButton ModeNone_radioButton;
        private System.Windows.Forms.RadioButton ModeOBDAVIO_radioButton;
        private System.Windows.Forms.RadioButton Custom_radioButton;
    }
}
