namespace Insight
{
    partial class IForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IForm));
            this.mainStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.exitTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editProtocolTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProtocolTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.protocolTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.modulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zigbeeTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.sz1025BTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.qd2040TSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.recoverTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.parametersTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareUpgraderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupRestoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ubiquiSTATDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bootloaderTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.controllerTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.insightHelpTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.installFTDIDriverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.ProtoTab = new System.Windows.Forms.TabPage();
            this.rtfBox = new System.Windows.Forms.RichTextBox();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.NetTab = new System.Windows.Forms.TabPage();
            this.NetTabs = new System.Windows.Forms.TabControl();
            this.portTab = new System.Windows.Forms.TabPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.insightPic = new System.Windows.Forms.PictureBox();
            this.networkPanel = new System.Windows.Forms.Panel();
            this.portStatus = new System.Windows.Forms.Label();
            this.getPortBtn = new System.Windows.Forms.Button();
            this.closePortBtn = new System.Windows.Forms.Button();
            this.openPortBtn = new System.Windows.Forms.Button();
            this.baudLabel = new System.Windows.Forms.Label();
            this.baudRateCB = new System.Windows.Forms.ComboBox();
            this.contAddrLabel = new System.Windows.Forms.Label();
            this.addressCB = new System.Windows.Forms.ComboBox();
            this.portGB = new System.Windows.Forms.GroupBox();
            this.pollTab = new System.Windows.Forms.TabPage();
            this.timerInterval = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.startLabel = new System.Windows.Forms.Label();
            this.pollStartAddr = new System.Windows.Forms.TextBox();
            this.contPanel = new System.Windows.Forms.Panel();
            this.stopPollBtn = new System.Windows.Forms.Button();
            this.pollBtn = new System.Windows.Forms.Button();
            this.contListPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pollStrip = new System.Windows.Forms.StatusStrip();
            this.pollLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pollBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tabs = new System.Windows.Forms.TabControl();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.updateDataSheetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainStrip.SuspendLayout();
            this.ProtoTab.SuspendLayout();
            this.NetTab.SuspendLayout();
            this.NetTabs.SuspendLayout();
            this.portTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.insightPic)).BeginInit();
            this.networkPanel.SuspendLayout();
            this.pollTab.SuspendLayout();
            this.pollStrip.SuspendLayout();
            this.tabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainStrip
            // 
            this.mainStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.modulesToolStripMenuItem,
            this.controllerTSMI,
            this.HelpTSMI});
            this.mainStrip.Location = new System.Drawing.Point(0, 0);
            this.mainStrip.Name = "mainStrip";
            this.mainStrip.Size = new System.Drawing.Size(1019, 28);
            this.mainStrip.TabIndex = 0;
            this.mainStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openTSMI,
            this.exitTSMI});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 24);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openTSMI
            // 
            this.openTSMI.Name = "openTSMI";
            this.openTSMI.Size = new System.Drawing.Size(128, 26);
            this.openTSMI.Text = "Open";
            this.openTSMI.Click += new System.EventHandler(this.openTSMI_Click);
            // 
            // exitTSMI
            // 
            this.exitTSMI.Name = "exitTSMI";
            this.exitTSMI.Size = new System.Drawing.Size(128, 26);
            this.exitTSMI.Text = "Exit";
            this.exitTSMI.Click += new System.EventHandler(this.exitTSMI_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editProtocolTSMI,
            this.saveProtocolTSMI});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(49, 24);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // editProtocolTSMI
            // 
            this.editProtocolTSMI.Name = "editProtocolTSMI";
            this.editProtocolTSMI.Size = new System.Drawing.Size(183, 26);
            this.editProtocolTSMI.Text = "Edit Protocol";
            this.editProtocolTSMI.Click += new System.EventHandler(this.editProtocolTSMI_Click);
            // 
            // saveProtocolTSMI
            // 
            this.saveProtocolTSMI.Name = "saveProtocolTSMI";
            this.saveProtocolTSMI.Size = new System.Drawing.Size(183, 26);
            this.saveProtocolTSMI.Text = "Save Protocol";
            this.saveProtocolTSMI.Click += new System.EventHandler(this.saveProtocolTSMI_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.protocolTSMI});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // protocolTSMI
            // 
            this.protocolTSMI.CheckOnClick = true;
            this.protocolTSMI.Name = "protocolTSMI";
            this.protocolTSMI.Size = new System.Drawing.Size(148, 26);
            this.protocolTSMI.Text = "Protocol";
            this.protocolTSMI.Click += new System.EventHandler(this.protocolTSMI_Click);
            // 
            // modulesToolStripMenuItem
            // 
            this.modulesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zigbeeTSMI,
            this.sz1025BTSMI,
            this.qd2040TSMI,
            this.advancedTSMI});
            this.modulesToolStripMenuItem.Name = "modulesToolStripMenuItem";
            this.modulesToolStripMenuItem.Size = new System.Drawing.Size(80, 24);
            this.modulesToolStripMenuItem.Text = "Modules";
            // 
            // zigbeeTSMI
            // 
            this.zigbeeTSMI.CheckOnClick = true;
            this.zigbeeTSMI.Name = "zigbeeTSMI";
            this.zigbeeTSMI.Size = new System.Drawing.Size(224, 26);
            this.zigbeeTSMI.Text = "Zigbee";
            this.zigbeeTSMI.Click += new System.EventHandler(this.zigbeeTSMI_Click);
            // 
            // sz1025BTSMI
            // 
            this.sz1025BTSMI.Name = "sz1025BTSMI";
            this.sz1025BTSMI.Size = new System.Drawing.Size(224, 26);
            this.sz1025BTSMI.Text = "Test And Balance";
            this.sz1025BTSMI.Click += new System.EventHandler(this.sz1025BTSMI_Click);
            // 
            // qd2040TSMI
            // 
            this.qd2040TSMI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recoverTSMI});
            this.qd2040TSMI.Name = "qd2040TSMI";
            this.qd2040TSMI.Size = new System.Drawing.Size(224, 26);
            this.qd2040TSMI.Text = "QD2040";
            // 
            // recoverTSMI
            // 
            this.recoverTSMI.CheckOnClick = true;
            this.recoverTSMI.Name = "recoverTSMI";
            this.recoverTSMI.Size = new System.Drawing.Size(152, 26);
            this.recoverTSMI.Text = "Recovery";
            this.recoverTSMI.Click += new System.EventHandler(this.recoverTSMI_Click);
            // 
            // advancedTSMI
            // 
            this.advancedTSMI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.parametersTSMI,
            this.firmwareUpgraderToolStripMenuItem,
            this.backupRestoreToolStripMenuItem,
            this.ubiquiSTATDisplayToolStripMenuItem,
            this.bootloaderTSMI});
            this.advancedTSMI.Name = "advancedTSMI";
            this.advancedTSMI.Size = new System.Drawing.Size(224, 26);
            this.advancedTSMI.Text = "Advanced";
            // 
            // parametersTSMI
            // 
            this.parametersTSMI.CheckOnClick = true;
            this.parametersTSMI.Name = "parametersTSMI";
            this.parametersTSMI.Size = new System.Drawing.Size(221, 26);
            this.parametersTSMI.Text = "Parameters";
            this.parametersTSMI.Click += new System.EventHandler(this.parametersTSMI_Click);
            // 
            // firmwareUpgraderToolStripMenuItem
            // 
            this.firmwareUpgraderToolStripMenuItem.CheckOnClick = true;
            this.firmwareUpgraderToolStripMenuItem.Name = "firmwareUpgraderToolStripMenuItem";
            this.firmwareUpgraderToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.firmwareUpgraderToolStripMenuItem.Text = "Firmware Upgrader";
            this.firmwareUpgraderToolStripMenuItem.ToolTipText = "Enable the Firmware Upgrader feature";
            this.firmwareUpgraderToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.firmwareUpgraderCheckStateChanged);
            // 
            // backupRestoreToolStripMenuItem
            // 
            this.backupRestoreToolStripMenuItem.CheckOnClick = true;
            this.backupRestoreToolStripMenuItem.Name = "backupRestoreToolStripMenuItem";
            this.backupRestoreToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.backupRestoreToolStripMenuItem.Text = "Backup / Restore";
            this.backupRestoreToolStripMenuItem.ToolTipText = "Enable the Backup & Restore feature";
            this.backupRestoreToolStripMenuItem.CheckedChanged += new System.EventHandler(this.backupRestoreToolStripMenuItem_CheckedChanged);
            // 
            // ubiquiSTATDisplayToolStripMenuItem
            // 
            this.ubiquiSTATDisplayToolStripMenuItem.CheckOnClick = true;
            this.ubiquiSTATDisplayToolStripMenuItem.Name = "ubiquiSTATDisplayToolStripMenuItem";
            this.ubiquiSTATDisplayToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.ubiquiSTATDisplayToolStripMenuItem.Text = "UbiquiSTAT Display";
            this.ubiquiSTATDisplayToolStripMenuItem.ToolTipText = "Edit the UbiquiSTAT display settings";
            this.ubiquiSTATDisplayToolStripMenuItem.CheckedChanged += new System.EventHandler(this.ubiquiSTATDisplayToolStripMenuItem_CheckedChanged);
            // 
            // bootloaderTSMI
            // 
            this.bootloaderTSMI.CheckOnClick = true;
            this.bootloaderTSMI.Name = "bootloaderTSMI";
            this.bootloaderTSMI.Size = new System.Drawing.Size(221, 26);
            this.bootloaderTSMI.Text = "SZ Bootloader";
            this.bootloaderTSMI.Click += new System.EventHandler(this.bootloaderTSMI_Click);
            // 
            // controllerTSMI
            // 
            this.controllerTSMI.Name = "controllerTSMI";
            this.controllerTSMI.Size = new System.Drawing.Size(95, 24);
            this.controllerTSMI.Text = "Controllers";
            // 
            // HelpTSMI
            // 
            this.HelpTSMI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insightHelpTSMI,
            this.installFTDIDriverToolStripMenuItem,
            this.updateDataSheetsToolStripMenuItem,
            this.aboutTSMI});
            this.HelpTSMI.Name = "HelpTSMI";
            this.HelpTSMI.Size = new System.Drawing.Size(55, 24);
            this.HelpTSMI.Text = "Help";
            // 
            // insightHelpTSMI
            // 
            this.insightHelpTSMI.Name = "insightHelpTSMI";
            this.insightHelpTSMI.Size = new System.Drawing.Size(228, 26);
            this.insightHelpTSMI.Text = "Insight Help";
            this.insightHelpTSMI.Click += new System.EventHandler(this.insightHelpTSMI_Click);
            // 
            // installFTDIDriverToolStripMenuItem
            // 
            this.installFTDIDriverToolStripMenuItem.Name = "installFTDIDriverToolStripMenuItem";
            this.installFTDIDriverToolStripMenuItem.Size = new System.Drawing.Size(228, 26);
            this.installFTDIDriverToolStripMenuItem.Text = "Install FTDI Driver";
            this.installFTDIDriverToolStripMenuItem.Click += new System.EventHandler(this.installFTDIDriverToolStripMenuItem_Click);
            // 
            // aboutTSMI
            // 
            this.aboutTSMI.Name = "aboutTSMI";
            this.aboutTSMI.Size = new System.Drawing.Size(228, 26);
            this.aboutTSMI.Text = "About";
            this.aboutTSMI.Click += new System.EventHandler(this.aboutTSMI_Click);
            // 
            // ProtoTab
            // 
            this.ProtoTab.Controls.Add(this.rtfBox);
            this.ProtoTab.Location = new System.Drawing.Point(4, 22);
            this.ProtoTab.Name = "ProtoTab";
            this.ProtoTab.Padding = new System.Windows.Forms.Padding(3);
            this.ProtoTab.Size = new System.Drawing.Size(760, 532);
            this.ProtoTab.TabIndex = 1;
            this.ProtoTab.Text = "Protocol";
            this.ProtoTab.UseVisualStyleBackColor = true;
            // 
            // rtfBox
            // 
            this.rtfBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfBox.Location = new System.Drawing.Point(3, 3);
            this.rtfBox.Name = "rtfBox";
            this.rtfBox.ReadOnly = true;
            this.rtfBox.Size = new System.Drawing.Size(754, 526);
            this.rtfBox.TabIndex = 0;
            this.rtfBox.Text = "";
            // 
            // serialPort1
            // 
            this.serialPort1.ReadTimeout = 200;
            // 
            // pollTimer
            // 
            this.pollTimer.Interval = 200;
            this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
            // 
            // NetTab
            // 
            this.NetTab.Controls.Add(this.NetTabs);
            this.NetTab.Location = new System.Drawing.Point(4, 25);
            this.NetTab.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.NetTab.Name = "NetTab";
            this.NetTab.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.NetTab.Size = new System.Drawing.Size(1011, 654);
            this.NetTab.TabIndex = 0;
            this.NetTab.Text = "Network";
            this.NetTab.UseVisualStyleBackColor = true;
            // 
            // NetTabs
            // 
            this.NetTabs.Controls.Add(this.portTab);
            this.NetTabs.Controls.Add(this.pollTab);
            this.NetTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NetTabs.Location = new System.Drawing.Point(4, 4);
            this.NetTabs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.NetTabs.Name = "NetTabs";
            this.NetTabs.SelectedIndex = 0;
            this.NetTabs.Size = new System.Drawing.Size(1003, 646);
            this.NetTabs.TabIndex = 0;
            // 
            // portTab
            // 
            this.portTab.BackColor = System.Drawing.Color.White;
            this.portTab.Controls.Add(this.pictureBox1);
            this.portTab.Controls.Add(this.insightPic);
            this.portTab.Controls.Add(this.networkPanel);
            this.portTab.Location = new System.Drawing.Point(4, 25);
            this.portTab.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.portTab.Name = "portTab";
            this.portTab.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.portTab.Size = new System.Drawing.Size(995, 617);
            this.portTab.TabIndex = 0;
            this.portTab.Text = "Port";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Insight.Properties.Resources.insight_ico_3;
            this.pictureBox1.Location = new System.Drawing.Point(459, 7);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(201, 191);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // insightPic
            // 
            this.insightPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.insightPic.Image = global::Insight.Properties.Resources.logo_reg__med_400;
            this.insightPic.Location = new System.Drawing.Point(11, 514);
            this.insightPic.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.insightPic.Name = "insightPic";
            this.insightPic.Size = new System.Drawing.Size(545, 94);
            this.insightPic.TabIndex = 1;
            this.insightPic.TabStop = false;
            // 
            // networkPanel
            // 
            this.networkPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.networkPanel.AutoScroll = true;
            this.networkPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.networkPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.networkPanel.Controls.Add(this.portStatus);
            this.networkPanel.Controls.Add(this.getPortBtn);
            this.networkPanel.Controls.Add(this.closePortBtn);
            this.networkPanel.Controls.Add(this.openPortBtn);
            this.networkPanel.Controls.Add(this.baudLabel);
            this.networkPanel.Controls.Add(this.baudRateCB);
            this.networkPanel.Controls.Add(this.contAddrLabel);
            this.networkPanel.Controls.Add(this.addressCB);
            this.networkPanel.Controls.Add(this.portGB);
            this.networkPanel.Location = new System.Drawing.Point(8, 7);
            this.networkPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.networkPanel.Name = "networkPanel";
            this.networkPanel.Size = new System.Drawing.Size(444, 505);
            this.networkPanel.TabIndex = 0;
            this.networkPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.networkPanel_Paint);
            // 
            // portStatus
            // 
            this.portStatus.AutoSize = true;
            this.portStatus.Location = new System.Drawing.Point(243, 326);
            this.portStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.portStatus.Name = "portStatus";
            this.portStatus.Size = new System.Drawing.Size(135, 17);
            this.portStatus.TabIndex = 8;
            this.portStatus.Text = "Serial Port is Closed";
            // 
            // getPortBtn
            // 
            this.getPortBtn.Location = new System.Drawing.Point(253, 277);
            this.getPortBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.getPortBtn.Name = "getPortBtn";
            this.getPortBtn.Size = new System.Drawing.Size(97, 28);
            this.getPortBtn.TabIndex = 7;
            this.getPortBtn.Text = "Get Ports";
            this.getPortBtn.UseVisualStyleBackColor = true;
            this.getPortBtn.Click += new System.EventHandler(this.getPortBtn_Click);
            // 
            // closePortBtn
            // 
            this.closePortBtn.Location = new System.Drawing.Point(253, 241);
            this.closePortBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.closePortBtn.Name = "closePortBtn";
            this.closePortBtn.Size = new System.Drawing.Size(97, 28);
            this.closePortBtn.TabIndex = 6;
            this.closePortBtn.Text = "Close Port";
            this.closePortBtn.UseVisualStyleBackColor = true;
            this.closePortBtn.Click += new System.EventHandler(this.closePortBtn_Click);
            // 
            // openPortBtn
            // 
            this.openPortBtn.Location = new System.Drawing.Point(253, 204);
            this.openPortBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.openPortBtn.Name = "openPortBtn";
            this.openPortBtn.Size = new System.Drawing.Size(97, 28);
            this.openPortBtn.TabIndex = 5;
            this.openPortBtn.Text = "Open Port";
            this.openPortBtn.UseVisualStyleBackColor = true;
            this.openPortBtn.Click += new System.EventHandler(this.openPortBtn_Click);
            // 
            // baudLabel
            // 
            this.baudLabel.AutoSize = true;
            this.baudLabel.Location = new System.Drawing.Point(249, 114);
            this.baudLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.baudLabel.Name = "baudLabel";
            this.baudLabel.Size = new System.Drawing.Size(79, 17);
            this.baudLabel.TabIndex = 4;
            this.baudLabel.Text = "Baud Rate:";
            // 
            // baudRateCB
            // 
            this.baudRateCB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.baudRateCB.FormattingEnabled = true;
            this.baudRateCB.Items.AddRange(new object[] {
            "2400",
            "4800",
            "9600",
            "14400",
            "19200",
            "38400",
            "57600",
            "76800",
            "115200",
            "UbiquiSTAT USB"});
            this.baudRateCB.Location = new System.Drawing.Point(253, 134);
            this.baudRateCB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.baudRateCB.Name = "baudRateCB";
            this.baudRateCB.Size = new System.Drawing.Size(159, 24);
            this.baudRateCB.TabIndex = 3;
            this.baudRateCB.Text = "9600";
            this.baudRateCB.SelectedIndexChanged += new System.EventHandler(this.baudRateCB_SelectedIndexChanged);
            // 
            // contAddrLabel
            // 
            this.contAddrLabel.AutoSize = true;
            this.contAddrLabel.Location = new System.Drawing.Point(249, 38);
            this.contAddrLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.contAddrLabel.Name = "contAddrLabel";
            this.contAddrLabel.Size = new System.Drawing.Size(129, 17);
            this.contAddrLabel.TabIndex = 2;
            this.contAddrLabel.Text = "Controller Address:";
            // 
            // addressCB
            // 
            this.addressCB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addressCB.FormattingEnabled = true;
            this.addressCB.Location = new System.Drawing.Point(253, 58);
            this.addressCB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.addressCB.Name = "addressCB";
            this.addressCB.Size = new System.Drawing.Size(96, 24);
            this.addressCB.TabIndex = 1;
            this.addressCB.Text = "0";
            this.addressCB.TextChanged += new System.EventHandler(this.addressCB_Changed);
            // 
            // portGB
            // 
            this.portGB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.portGB.AutoSize = true;
            this.portGB.BackColor = System.Drawing.SystemColors.Control;
            this.portGB.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.portGB.Location = new System.Drawing.Point(32, 21);
            this.portGB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.portGB.Name = "portGB";
            this.portGB.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.portGB.Size = new System.Drawing.Size(169, 447);
            this.portGB.TabIndex = 0;
            this.portGB.TabStop = false;
            this.portGB.Text = "Com Ports";
            // 
            // pollTab
            // 
            this.pollTab.Controls.Add(this.timerInterval);
            this.pollTab.Controls.Add(this.label1);
            this.pollTab.Controls.Add(this.startLabel);
            this.pollTab.Controls.Add(this.pollStartAddr);
            this.pollTab.Controls.Add(this.contPanel);
            this.pollTab.Controls.Add(this.stopPollBtn);
            this.pollTab.Controls.Add(this.pollBtn);
            this.pollTab.Controls.Add(this.contListPanel);
            this.pollTab.Controls.Add(this.pollStrip);
            this.pollTab.Location = new System.Drawing.Point(4, 25);
            this.pollTab.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pollTab.Name = "pollTab";
            this.pollTab.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pollTab.Size = new System.Drawing.Size(992, 613);
            this.pollTab.TabIndex = 1;
            this.pollTab.Text = "Poll";
            this.pollTab.UseVisualStyleBackColor = true;
            // 
            // timerInterval
            // 
            this.timerInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.timerInterval.Location = new System.Drawing.Point(864, 174);
            this.timerInterval.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.timerInterval.Name = "timerInterval";
            this.timerInterval.Size = new System.Drawing.Size(91, 22);
            this.timerInterval.TabIndex = 8;
            this.timerInterval.Text = "150";
            this.timerInterval.TextChanged += new System.EventHandler(this.timerInterval_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(860, 154);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "Timeout (ms)";
            // 
            // startLabel
            // 
            this.startLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.startLabel.AutoSize = true;
            this.startLabel.Location = new System.Drawing.Point(860, 97);
            this.startLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.startLabel.Name = "startLabel";
            this.startLabel.Size = new System.Drawing.Size(94, 17);
            this.startLabel.TabIndex = 6;
            this.startLabel.Text = "Start Address";
            // 
            // pollStartAddr
            // 
            this.pollStartAddr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pollStartAddr.Location = new System.Drawing.Point(864, 117);
            this.pollStartAddr.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pollStartAddr.Name = "pollStartAddr";
            this.pollStartAddr.Size = new System.Drawing.Size(95, 22);
            this.pollStartAddr.TabIndex = 5;
            this.pollStartAddr.Text = "0";
            // 
            // contPanel
            // 
            this.contPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contPanel.AutoScroll = true;
            this.contPanel.BackColor = System.Drawing.Color.White;
            this.contPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.contPanel.Location = new System.Drawing.Point(32, 224);
            this.contPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.contPanel.Name = "contPanel";
            this.contPanel.Size = new System.Drawing.Size(927, 334);
            this.contPanel.TabIndex = 4;
            // 
            // stopPollBtn
            // 
            this.stopPollBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.stopPollBtn.Enabled = false;
            this.stopPollBtn.Location = new System.Drawing.Point(864, 54);
            this.stopPollBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.stopPollBtn.Name = "stopPollBtn";
            this.stopPollBtn.Size = new System.Drawing.Size(100, 28);
            this.stopPollBtn.TabIndex = 3;
            this.stopPollBtn.Text = "Stop";
            this.stopPollBtn.UseVisualStyleBackColor = true;
            this.stopPollBtn.Click += new System.EventHandler(this.stopPollBtn_Click);
            // 
            // pollBtn
            // 
            this.pollBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pollBtn.Location = new System.Drawing.Point(864, 18);
            this.pollBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pollBtn.Name = "pollBtn";
            this.pollBtn.Size = new System.Drawing.Size(100, 28);
            this.pollBtn.TabIndex = 2;
            this.pollBtn.Text = "Poll Network";
            this.pollBtn.UseVisualStyleBackColor = true;
            this.pollBtn.Click += new System.EventHandler(this.pollBtn_Click);
            // 
            // contListPanel
            // 
            this.contListPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contListPanel.AutoScroll = true;
            this.contListPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.contListPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.contListPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.contListPanel.Location = new System.Drawing.Point(32, 18);
            this.contListPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.contListPanel.Name = "contListPanel";
            this.contListPanel.Size = new System.Drawing.Size(819, 179);
            this.contListPanel.TabIndex = 1;
            // 
            // pollStrip
            // 
            this.pollStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.pollStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pollLabel,
            this.pollBar});
            this.pollStrip.Location = new System.Drawing.Point(4, 578);
            this.pollStrip.Name = "pollStrip";
            this.pollStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.pollStrip.Size = new System.Drawing.Size(984, 31);
            this.pollStrip.SizingGrip = false;
            this.pollStrip.TabIndex = 0;
            this.pollStrip.Text = "statusStrip1";
            // 
            // pollLabel
            // 
            this.pollLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.pollLabel.Name = "pollLabel";
            this.pollLabel.Size = new System.Drawing.Size(75, 25);
            this.pollLabel.Text = "Polling:";
            // 
            // pollBar
            // 
            this.pollBar.Maximum = 256;
            this.pollBar.Name = "pollBar";
            this.pollBar.Size = new System.Drawing.Size(875, 23);
            this.pollBar.Step = 1;
            this.pollBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.NetTab);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Location = new System.Drawing.Point(0, 28);
            this.tabs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(1019, 683);
            this.tabs.TabIndex = 1;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "C:\\Program Files (x86)\\Insight\\insight_help.chm";
            // 
            // updateDataSheetsToolStripMenuItem
            // 
            this.updateDataSheetsToolStripMenuItem.Name = "updateDataSheetsToolStripMenuItem";
            this.updateDataSheetsToolStripMenuItem.Size = new System.Drawing.Size(228, 26);
            this.updateDataSheetsToolStripMenuItem.Text = "Update Data Sheets ";
            this.updateDataSheetsToolStripMenuItem.Click += new System.EventHandler(this.updateDataSheetsToolStripMenuItem_Click);
            // 
            // IForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1019, 711);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.mainStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainStrip;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "IForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OBDAVIO insight";
            this.mainStrip.ResumeLayout(false);
            this.mainStrip.PerformLayout();
            this.ProtoTab.ResumeLayout(false);
            this.NetTab.ResumeLayout(false);
            this.NetTabs.ResumeLayout(false);
            this.portTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.insightPic)).EndInit();
            this.networkPanel.ResumeLayout(false);
            this.networkPanel.PerformLayout();
            this.pollTab.ResumeLayout(false);
            this.pollTab.PerformLayout();
            this.pollStrip.ResumeLayout(false);
            this.pollStrip.PerformLayout();
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mainStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpTSMI;
        private System.Windows.Forms.ToolStripMenuItem modulesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem controllerTSMI;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Timer pollTimer;
        private System.Windows.Forms.TabPage ProtoTab;
        private System.Windows.Forms.RichTextBox rtfBox;
        private System.Windows.Forms.ToolStripMenuItem protocolTSMI;
        private System.Windows.Forms.ToolStripMenuItem editProtocolTSMI;
        private System.Windows.Forms.ToolStripMenuItem saveProtocolTSMI;
        private System.Windows.Forms.ToolStripMenuItem zigbeeTSMI;
        private System.Windows.Forms.ToolStripMenuItem sz1025BTSMI;
        private System.Windows.Forms.ToolStripMenuItem qd2040TSMI;
        private System.Windows.Forms.ToolStripMenuItem recoverTSMI;
        private System.Windows.Forms.ToolStripMenuItem advancedTSMI;
        private System.Windows.Forms.ToolStripMenuItem parametersTSMI;
        private System.Windows.Forms.ToolStripMenuItem bootloaderTSMI;
        private System.Windows.Forms.ToolStripMenuItem openTSMI;
        private System.Windows.Forms.ToolStripMenuItem exitTSMI;
        private System.Windows.Forms.ToolStripMenuItem aboutTSMI;
        private System.Windows.Forms.ToolStripMenuItem insightHelpTSMI;
        private System.Windows.Forms.ToolStripMenuItem firmwareUpgraderToolStripMenuItem;
        private System.Windows.Forms.TabPage NetTab;
        private System.Windows.Forms.TabControl NetTabs;
        private System.Windows.Forms.TabPage portTab;
        private System.Windows.Forms.Panel networkPanel;
        private System.Windows.Forms.Label portStatus;
        private System.Windows.Forms.Button getPortBtn;
        private System.Windows.Forms.Button closePortBtn;
        private System.Windows.Forms.Button openPortBtn;
        private System.Windows.Forms.Label baudLabel;
        private System.Windows.Forms.ComboBox baudRateCB;
        private System.Windows.Forms.Label contAddrLabel;
        private System.Windows.Forms.ComboBox addressCB;
        private System.Windows.Forms.GroupBox portGB;
        private System.Windows.Forms.TabPage pollTab;
        private System.Windows.Forms.TextBox timerInterval;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label startLabel;
        private System.Windows.Forms.TextBox pollStartAddr;
        private System.Windows.Forms.Panel contPanel;
        private System.Windows.Forms.Button stopPollBtn;
        private System.Windows.Forms.Button pollBtn;
        private System.Windows.Forms.FlowLayoutPanel contListPanel;
        private System.Windows.Forms.StatusStrip pollStrip;
        private System.Windows.Forms.ToolStripStatusLabel pollLabel;
        private System.Windows.Forms.ToolStripProgressBar pollBar;
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.PictureBox insightPic;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem backupRestoreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ubiquiSTATDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem installFTDIDriverToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateDataSheetsToolStripMenuItem;
    }
}
