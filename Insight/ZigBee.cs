/*
 * Builds a WinForms tab page that queries and configures wireless nodes over a serial port by
 * exchanging short ASCII frames. Each button builds a request string: a start character, a
 * four-hex-digit destination address, a command letter (lower case for a get, upper case for a
 * set), a two-hex-digit command code and, for some sets, a hex parameter. It appends the string to
 * reqList and starts the timer. Each timer tick sends one queued request through sendCommand,
 * which adds a checksum, writes the frame, reads the reply up to a carriage return and keeps a
 * validated reply in respList. When the queue runs out, processZBCommnadResponse pairs each
 * request with the reply at the same index and fills the result controls, and then both lists are
 * emptied. The mode radio buttons and the address box switch which controls are enabled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Insight
{
  /// <summary>
  /// Every control is created and laid out in code rather than by a designer. The tab page needs an
  /// open or openable SerialPort from its owner, and it shares that port with the network view it
  /// creates.
  /// </summary>
  internal class ZigBee : TabPage
    {
      /// <summary>
      /// This is a WinForms timer, so Tick runs on the UI thread. That is why sendCommand can write
      /// to txtOutput directly, and it is also why the UI does not respond while a send waits for
      /// its reply.
      /// </summary>
      private System.Windows.Forms.Timer ZigBeeTimer;

      /// <summary>
      /// Every request starts with this character. sendCommand leaves it out of the checksum by
      /// reading the address from index 1 onward.
      /// </summary>
      private static string ZBSTARTINGCHAR = "%";
      /// <summary>
      /// Lower case "z" marks a get and upper case "Z" marks a set. Both sendCommand and
      /// processZBCommnadResponse decide get or set by comparing the character at index 5 of a
      /// request with this letter.
      /// </summary>
      private static string ZBCOMMANDLETTER = "z";

      // A class to format value types
      private ValueFmtr format;

      private System.Windows.Forms.Panel gbZigBee;
      private System.Windows.Forms.Label lblZBNetwork;

      private System.Windows.Forms.TabControl tabMain;
      private System.Windows.Forms.TabPage tabNodeData;
      private System.Windows.Forms.TextBox txtScrAddLQI;
      private System.Windows.Forms.Label lblSrcAddrLQI;
      private System.Windows.Forms.Button btnGetLQI;
      private System.Windows.Forms.TextBox txtLQI;
      private System.Windows.Forms.Label lblLQI;
      private System.Windows.Forms.ListBox lstOBDAVIOChildren;
      private System.Windows.Forms.ListBox lstZigbeeChildren;
      private System.Windows.Forms.Button btnRefreshOBDAVIODevices;
      private System.Windows.Forms.Button btnGetAttachedOBDAVIODevices;
      private System.Windows.Forms.Label lblAttachedOBDAVIODevices;
      private System.Windows.Forms.Button btnGetZigbeeChildren;
      private System.Windows.Forms.Label lblZigbeeChildren;
      private System.Windows.Forms.Button btnGetDeviceType;
      private System.Windows.Forms.TextBox tboxDeviceType;
      private System.Windows.Forms.Label lblGetDeviceType;
      private System.Windows.Forms.Button btnGetFirmwareVersion;
      private System.Windows.Forms.TextBox tboxFirmwareVersion;
      private System.Windows.Forms.Label lblFirmwareVersion;
      private System.Windows.Forms.TabPage tabConfigureNode;
      private System.Windows.Forms.TextBox txtOperatingCh;
      private System.Windows.Forms.Button btnGetOperatingCh;
      private System.Windows.Forms.Label lblOperatingCh;
      private System.Windows.Forms.Label lblRoutersOnly;
      private System.Windows.Forms.TextBox txtIEEEAddress;
      private System.Windows.Forms.NumericUpDown numDiscoveryInterval;
      private System.Windows.Forms.Button btnSetDiscoveryInterval;
      private System.Windows.Forms.Button btnGetDiscoveryInterval;
      private System.Windows.Forms.Label lblDiscoveryInterval;
      private System.Windows.Forms.Button btnSetChannelList;
      private System.Windows.Forms.Button btnGetChannelList;
      private System.Windows.Forms.GroupBox grpChannelList;
      private System.Windows.Forms.CheckBox cbox25;
      private System.Windows.Forms.CheckBox cbox24;
      private System.Windows.Forms.CheckBox cbox23;
      private System.Windows.Forms.CheckBox cbox22;
      private System.Windows.Forms.CheckBox cbox21;
      private System.Windows.Forms.CheckBox cbox20;
      private System.Windows.Forms.CheckBox cbox19;
      private System.Windows.Forms.CheckBox cbox18;
      private System.Windows.Forms.CheckBox cbox17;
      private System.Windows.Forms.CheckBox cbox16;
      private System.Windows.Forms.CheckBox cbox15;
      private System.Windows.Forms.CheckBox cbox14;
      private System.Windows.Forms.CheckBox cbox13;
      private System.Windows.Forms.CheckBox cbox12;
      private System.Windows.Forms.CheckBox cbox11;
      private System.Windows.Forms.Button btnGetIEEEAddress;
      private System.Windows.Forms.Label lblIEEEAddress;
      private System.Windows.Forms.NumericUpDown numPanID;
      private System.Windows.Forms.Button btnSetPanID;
      private System.Windows.Forms.Button btnGetPanID;
      private System.Windows.Forms.Label lblPanID;
      private System.Windows.Forms.TabPage tabReset;
      private System.Windows.Forms.Label lblSWRNote;
      private System.Windows.Forms.Label lblCTSWRNote;
      private System.Windows.Forms.Label lblNRNote;
      private System.Windows.Forms.Button btnSoftwareReset;
      private System.Windows.Forms.Button btnClearSWReset;
      private System.Windows.Forms.Button btnResetNetwork;
      private System.Windows.Forms.Button btnPollZigbee;
      private System.Windows.Forms.Label lblSANote;
      private System.Windows.Forms.NumericUpDown numZigbeeAddress;
      private System.Windows.Forms.Label lblZigbeeAddress;
      private System.Windows.Forms.Button btnZBStop;
      private System.Windows.Forms.Button btnGetShortAdd;
      private System.Windows.Forms.TreeView TLChildern;
      private System.Windows.Forms.GroupBox gbZBMode;
      private System.Windows.Forms.RadioButton rbNetwork;
      private System.Windows.Forms.RadioButton rbSingleController;
      private System.Windows.Forms.RadioButton rbGateway;
      private System.Windows.Forms.TextBox txtOutput;
      private System.ComponentModel.IContainer components = null;
      /// <summary>
      /// Request strings in the order the buttons were clicked. Entries are consumed by index
      /// through currCount and are not removed until the whole queue has been processed.
      /// </summary>
      private ArrayList reqList;
      /// <summary>
      /// Replies kept in step with reqList, one entry per sent request. The timer handler pads with
      /// an empty string when no valid reply arrived, so reqList[i] and respList[i] always belong
      /// together.
      /// </summary>
      private ArrayList respList;
      /// <summary>
      /// Index of the next request to send. It returns to 0 once every queued request has been sent
      /// and processed.
      /// </summary>
      private int currCount;
      /// <summary>
      /// Set to 1 by the get handlers and to 2 by the set handlers.
      /// </summary>
      private int SerialMode;
      private SerialPort Serial_Port;
      private int rspCount;
      /// <summary>
      /// Root of the network tree, taken from pollView after a poll and added to TLChildern.
      /// </summary>
      private TreeNode node = new TreeNode();
      /// <summary>
      /// Width given to the wide controls (tabMain and txtOutput). It is the form or page width
      /// less a 38-pixel margin, and it is recomputed on every resize.
      /// </summary>
      private int FormWidth;
      private Button btnClearLog;
      /// <summary>
      /// Network view built on the same SerialPort object. It runs the network poll and supplies
      /// the tree root and the node count.
      /// </summary>
      private Network_View pollView = null;
      private Panel pnlZBMode;
      private Panel pnlZBTree;
      private Panel pnlZBChildern;
      private Panel pnlZBChannels;
      /// <summary>
      /// All controls must exist before DrawControls(false) runs, because that call positions them,
      /// wires their events and nests them in panels. The resize handler is attached first, but
      /// layout only adapts once the page is actually resized.
      /// </summary>
      public ZigBee(SerialPort Serial, int FormW)
      {
        //initialize the serial port
        Serial_Port = Serial;
        // This changes the port object that was passed in, so the owner and pollView see one stop
        // bit from then on as well.
        Serial_Port.StopBits = System.IO.Ports.StopBits.One;
        // For example, a FormW of 800 gives 762, and that becomes the width of tabMain and
        // txtOutput.
        FormWidth = FormW - 38;

      // Initilize the request and response list array's
      this.reqList = new ArrayList();
      this.respList = new ArrayList();

      this.Text = "ZigBee Wireless";
      this.Name = "TabZB";

      // The view gets the same port instance, so its polling and this page's commands share one
      // serial line.
      this.pollView = new Network_View(Serial);

      // rspCount starts at zero here, and the timer handler resets it after each batch.
      this.format = new ValueFmtr();
      this.rspCount = 0;

      // Create the controls
      this.ZigBeeTimer = new System.Windows.Forms.Timer();
      this.gbZigBee = new System.Windows.Forms.Panel();
      this.TLChildern = new System.Windows.Forms.TreeView();
      this.lblZBNetwork = new System.Windows.Forms.Label();
      this.tabMain = new System.Windows.Forms.TabControl();
      this.tabNodeData = new System.Windows.Forms.TabPage();
      this.txtScrAddLQI = new System.Windows.Forms.TextBox();
      this.lblSrcAddrLQI = new System.Windows.Forms.Label();
      this.btnGetLQI = new System.Windows.Forms.Button();
      this.txtLQI = new System.Windows.Forms.TextBox();
      this.lblLQI = new System.Windows.Forms.Label();
      this.lstOBDAVIOChildren = new System.Windows.Forms.ListBox();
      this.lstZigbeeChildren = new System.Windows.Forms.ListBox();
      this.btnRefreshOBDAVIODevices = new System.Windows.Forms.Button();
      this.btnGetAttachedOBDAVIODevices = new System.Windows.Forms.Button();
      this.lblAttachedOBDAVIODevices = new System.Windows.Forms.Label();
      this.btnGetZigbeeChildren = new System.Windows.Forms.Button();
      this.lblZigbeeChildren = new System.Windows.Forms.Label();
      this.btnGetDeviceType = new System.Windows.Forms.Button();
      this.tboxDeviceType = new System.Windows.Forms.TextBox();
      this.lblGetDeviceType = new System.Windows.Forms.Label();
      this.btnGetFirmwareVersion = new System.Windows.Forms.Button();
      this.tboxFirmwareVersion = new System.Windows.Forms.TextBox();
      this.lblFirmwareVersion = new System.Windows.Forms.Label();
      this.tabConfigureNode = new System.Windows.Forms.TabPage();
      this.txtOperatingCh = new System.Windows.Forms.TextBox();
      this.btnGetOperatingCh = new System.Windows.Forms.Button();
      this.lblOperatingCh = new System.Windows.Forms.Label();
      this.lblRoutersOnly = new System.Windows.Forms.Label();
      this.txtIEEEAddress = new System.Windows.Forms.TextBox();
      this.numDiscoveryInterval = new System.Windows.Forms.NumericUpDown();
      this.btnSetDiscoveryInterval = new System.Windows.Forms.Button();
      this.btnGetDiscoveryInterval = new System.Windows.Forms.Button();
      this.lblDiscoveryInterval = new System.Windows.Forms.Label();
      this.btnSetChannelList = new System.Windows.Forms.Button();
      this.btnGetChannelList = new System.Windows.Forms.Button();
      this.grpChannelList = new System.Windows.Forms.GroupBox();
      this.cbox25 = new System.Windows.Forms.CheckBox();
      this.cbox24 = new System.Windows.Forms.CheckBox();
      this.cbox23 = new System.Windows.Forms.CheckBox();
      this.cbox22 = new System.Windows.Forms.CheckBox();
      this.cbox21 = new System.Windows.Forms.CheckBox();
      this.cbox20 = new System.Windows.Forms.CheckBox();
      this.cbox19 = new System.Windows.Forms.CheckBox();
      this.cbox18 = new System.Windows.Forms.CheckBox();
      this.cbox17 = new System.Windows.Forms.CheckBox();
      this.cbox16 = new System.Windows.Forms.CheckBox();
      this.cbox15 = new System.Windows.Forms.CheckBox();
      this.cbox14 = new System.Windows.Forms.CheckBox();
      this.cbox13 = new System.Windows.Forms.CheckBox();
      this.cbox12 = new System.Windows.Forms.CheckBox();
      this.cbox11 = new System.Windows.Forms.CheckBox();
      this.btnGetIEEEAddress = new System.Windows.Forms.Button();
      this.lblIEEEAddress = new System.Windows.Forms.Label();
      this.numPanID = new System.Windows.Forms.NumericUpDown();
      this.btnSetPanID = new System.Windows.Forms.Button();
      this.btnGetPanID = new System.Windows.Forms.Button();
      this.lblPanID = new System.Windows.Forms.Label();
      this.tabReset = new System.Windows.Forms.TabPage();
      this.lblSWRNote = new System.Windows.Forms.Label();
      this.lblCTSWRNote = new System.Windows.Forms.Label();
      this.lblNRNote = new System.Windows.Forms.Label();
      this.btnSoftwareReset = new System.Windows.Forms.Button();
      this.btnClearSWReset = new System.Windows.Forms.Button();
      this.btnResetNetwork = new System.Windows.Forms.Button();
      this.btnPollZigbee = new System.Windows.Forms.Button();
      this.lblSANote = new System.Windows.Forms.Label();
      this.numZigbeeAddress = new System.Windows.Forms.NumericUpDown();
      this.lblZigbeeAddress = new System.Windows.Forms.Label();
      this.btnZBStop = new System.Windows.Forms.Button();
      this.btnGetShortAdd = new System.Windows.Forms.Button();
      this.btnClearLog = new System.Windows.Forms.Button();
      this.gbZBMode = new System.Windows.Forms.GroupBox();
      this.rbNetwork = new System.Windows.Forms.RadioButton();
      this.rbSingleController = new System.Windows.Forms.RadioButton();
      this.rbGateway = new System.Windows.Forms.RadioButton();
      this.txtOutput = new System.Windows.Forms.TextBox();
      this.pnlZBMode = new Panel();
      this.pnlZBTree = new Panel();
      this.pnlZBChannels = new Panel();
      this.pnlZBChildern = new Panel();

      // On each resize the handler recomputes FormWidth and calls DrawControls(true), which only
      // repositions controls.
      this.Resize += new EventHandler(ZigBee_Resize);

      // The false argument selects the one-time path that sets properties, wires every event
      // handler and configures the timer.
      DrawControls(false);
    }

    /// <summary>
    /// With Resize false, the method does the full first-time setup: properties, event wiring, the
    /// timer interval and Tick handler, and the panel nesting. With Resize true, it only moves the
    /// right-hand panels and resizes the wide controls to FormWidth. Handlers are attached only on
    /// the first path, so repeated resizes never stack duplicate Click or Tick handlers.
    /// </summary>
    private void DrawControls(bool Resize)
    {

      // The panel's children are removed and then added again on both paths, so the order in which
      // they are added decides their z-order each time.
      this.gbZigBee.Controls.Clear();
      if (!Resize)
      {
        ZigBeeTimer.Interval = 90;                                                        //adjust timer so response will be returned before new command is sent
        // The Tick handler is attached only once here. Clicks only set Enabled, so the handler
        // never runs twice per tick.
        ZigBeeTimer.Tick += new System.EventHandler(this.ZigBeeTimer_Tick);

        // The left panel holds the destination address box and the button that reads the local
        // short address.
        this.pnlZBMode.Name = "pnlZBMode";
        this.pnlZBMode.Left = 15;
        this.pnlZBMode.Top = 15;
        this.pnlZBMode.Size = new Size(350, 200);
        this.pnlZBMode.Controls.Add(this.btnGetShortAdd);
        this.pnlZBMode.Controls.Add(this.lblSANote);
        this.pnlZBMode.Controls.Add(this.numZigbeeAddress);
        this.pnlZBMode.Controls.Add(this.lblZigbeeAddress);

        // The right panel holds the network tree and the poll and stop buttons. Its Left of 405 is
        // replaced by a computed offset when the page is resized.
        this.pnlZBTree.Name = "pnlZBTree";
        this.pnlZBTree.Left = 405;
        this.pnlZBTree.Top = 15;
        this.pnlZBTree.Size = new Size(350, 200);
        this.pnlZBTree.Controls.Add(this.TLChildern);
        this.pnlZBTree.Controls.Add(this.btnPollZigbee);
        this.pnlZBTree.Controls.Add(this.btnZBStop);
        this.pnlZBTree.Controls.Add(this.lblZBNetwork);

        //
        // btnClearLog 
        // 
        this.btnClearLog.Name = "btnClearLog";
        this.btnClearLog.Left = 15;
        this.btnClearLog.Top = 435;
        this.btnClearLog.Size = new System.Drawing.Size(103, 23);
        this.btnClearLog.BackColor = System.Drawing.Color.Transparent;
        this.btnClearLog.Text = "Clear";
        this.btnClearLog.UseVisualStyleBackColor = false;
        // Clearing the log only empties txtOutput. It does not touch the request or reply queues.
        this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);

        // sendCommand appends every frame it sends (with its checksum) and every raw reply it
        // reads to this box.
        this.txtOutput.Name = "txtOutput";
        this.txtOutput.Multiline = true;
        this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.txtOutput.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        this.txtOutput.Left = 13;
        this.txtOutput.Top = 350;
        this.txtOutput.Size = new System.Drawing.Size(this.FormWidth, 78);

        this.gbZBMode.Controls.Add(this.rbNetwork);
        this.gbZBMode.Controls.Add(this.rbSingleController);
        this.gbZBMode.Controls.Add(this.rbGateway);
        // 
        // gbZBMode
        // 
        this.gbZBMode.Left = 0;
        this.gbZBMode.Top = 0;
        this.gbZBMode.Name = "gbZBMode";
        this.gbZBMode.Text = "Mode";
        this.gbZBMode.Size = new System.Drawing.Size(325, 50);
        this.gbZBMode.TabStop = false;
        // 
        // rbGateway
        // 
        this.rbGateway.Left = 13;
        this.rbGateway.Top = 15;
        this.rbGateway.Size = new System.Drawing.Size(70, 23);
        this.rbGateway.Name = "rbSingleController";
        this.rbGateway.Text = "Gateway";
        this.rbGateway.TabStop = true;
        // Checked is set before the CheckedChanged handler is attached below, so
        // rbGateway_CheckedChanged does not run at startup. The starting enable state instead
        // comes from the individual Enabled settings made elsewhere in this method.
        this.rbGateway.Checked = true;
        this.rbGateway.UseVisualStyleBackColor = true;
        // CheckedChanged also fires when a button is unchecked because another mode was picked.
        // The three mode handlers do not test Checked, so a mode switch runs the handlers of both
        // the old and the new button.
        this.rbGateway.CheckedChanged += new System.EventHandler(this.rbGateway_CheckedChanged);
        // 
        // rbSingleController
        // 
        this.rbSingleController.Left = 123;
        this.rbSingleController.Top = 15;
        this.rbSingleController.Size = new System.Drawing.Size(70, 23);
        this.rbSingleController.Name = "rbSingleController";
        this.rbSingleController.Text = "Single";
        this.rbSingleController.TabStop = true;
        this.rbSingleController.UseVisualStyleBackColor = true;
        this.rbSingleController.CheckedChanged += new System.EventHandler(this.rbSingleController_CheckedChanged);
        // 
        // rbNetwork
        // 
        this.rbNetwork.Left = 213;
        this.rbNetwork.Top = 15;
        this.rbNetwork.Size = new System.Drawing.Size(70, 23);
        this.rbNetwork.Name = "rbNetwork";
        this.rbNetwork.Text = "Network";
        this.rbNetwork.TabStop = true;
        this.rbNetwork.UseVisualStyleBackColor = true;
        this.rbNetwork.CheckedChanged += new System.EventHandler(this.rbNetwork_CheckedChanged);

        // btnZBStop
        // 
        this.btnZBStop.Left = 220;
        this.btnZBStop.Top = 100;
        this.btnZBStop.Size = new System.Drawing.Size(103, 23);
        this.btnZBStop.Name = "btnZBStop";
        this.btnZBStop.Text = "Stop";
        this.btnZBStop.UseVisualStyleBackColor = true;
        // Stop only re-enables Poll and changes the timer interval. It makes no call on pollView.
        this.btnZBStop.Click += new System.EventHandler(this.btnZBStop_Click);
        // 
        // btnGetShortAdd
        // 
        this.btnGetShortAdd.Left = 220;
        this.btnGetShortAdd.Top = 60;
        this.btnGetShortAdd.Size = new System.Drawing.Size(103, 23);
        this.btnGetShortAdd.BackColor = System.Drawing.Color.Transparent;
        this.btnGetShortAdd.Text = "Get";
        this.btnGetShortAdd.Name = "btnGetShortAdd";
        this.btnGetShortAdd.UseVisualStyleBackColor = false;
        this.btnGetShortAdd.Click += new System.EventHandler(this.btnGetShortAdd_Click);
        // 
        // TLChildern
        // 
        this.TLChildern.Left = 0;
        this.TLChildern.Top = 25;
        this.TLChildern.Size = new System.Drawing.Size(215, 100);
        this.TLChildern.Name = "TLChildern";
        // Selecting a tree node copies its hex text into numZigbeeAddress, which in turn runs that
        // box's ValueChanged logic.
        this.TLChildern.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TLChildern_AfterSelect);
        // 
        // lblZBNetwork
        // 
        this.lblZBNetwork.Left = 0;
        this.lblZBNetwork.Top = 0;
        this.lblZBNetwork.Size = new System.Drawing.Size(166, 13);
        this.lblZBNetwork.Text = "Zigbee Network Addresses (Hex):";
        this.lblZBNetwork.Name = "lblZBNetwork";
        // 
        // btnPollZigbee
        // 
        this.btnPollZigbee.Left = 220;
        this.btnPollZigbee.Top = 33;
        this.btnPollZigbee.Size = new System.Drawing.Size(103, 23);
        this.btnPollZigbee.Name = "btnPollZigbee";
        this.btnPollZigbee.Text = "Poll Network";
        this.btnPollZigbee.UseVisualStyleBackColor = true;
        this.btnPollZigbee.Click += new System.EventHandler(this.btnPollZigbee_Click);
        // 
        // lblSANote
        // 
        this.lblSANote.Left = 0;
        this.lblSANote.Top = 95;
        this.lblSANote.Size = new System.Drawing.Size(266, 14);
        this.lblSANote.Text = "Note: (Get) Address RS-485/RS-232 Only ";
        this.lblSANote.Name = "lblSANote";
        // 
        // numZigbeeAddress
        // 
        this.numZigbeeAddress.Left = 105;
        this.numZigbeeAddress.Top = 60;
        this.numZigbeeAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.numZigbeeAddress.Size = new System.Drawing.Size(100, 22);
        // Shown in hex so it matches the four hex digits placed in each request's destination
        // field.
        this.numZigbeeAddress.Hexadecimal = true;
        // A cap of 65535 (0xFFFF) keeps the address within the four hex digits that checkHexLength
        // pads to. Larger values would lengthen the frame and shift every later field.
        this.numZigbeeAddress.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.numZigbeeAddress.Name = "numZigbeeAddress";
        // Every change of address, whether made by the user, by a tree selection, by a mode
        // handler or by a short-address reply, resets the enable state and clears the shown
        // results.
        this.numZigbeeAddress.ValueChanged += new System.EventHandler(this.numZigbeeAddress_ValueChanged);
        // 
        // lblZigbeeAddress
        // 
        this.lblZigbeeAddress.Left = 0;
        this.lblZigbeeAddress.Top = 62;
        this.lblZigbeeAddress.Size = new System.Drawing.Size(100, 22);
        this.lblZigbeeAddress.Name = "lblZigbeeAddress";
        this.lblZigbeeAddress.Text = "Zigbee Address:";
        // 
        // tabMain
        // 
        this.tabMain.Left = 12;
        this.tabMain.Top = 140;
        // The same FormWidth sizing is applied again on the resize path, so this width follows the
        // page.
        this.tabMain.Size = new System.Drawing.Size(FormWidth, 200);
        this.tabMain.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        this.tabMain.Controls.Add(this.tabNodeData);
        this.tabMain.Controls.Add(this.tabConfigureNode);
        this.tabMain.Controls.Add(this.tabReset);
        this.tabMain.Name = "tabMain";
        this.tabMain.SelectedIndex = 0;
        // 
        // tabNodeData
        // 
        this.tabNodeData.BackColor = System.Drawing.Color.Transparent;
        this.tabNodeData.Text = "Node Data";
        this.tabNodeData.Controls.Add(this.txtScrAddLQI);
        this.tabNodeData.Controls.Add(this.lblSrcAddrLQI);
        this.tabNodeData.Controls.Add(this.btnGetLQI);
        this.tabNodeData.Controls.Add(this.txtLQI);
        this.tabNodeData.Controls.Add(this.lblLQI);
        // pnlZBChildern sits inside this tab page, so the Left offsets it gets on resize are
        // measured inside tabNodeData, not inside the outer panel.
        this.tabNodeData.Controls.Add(this.pnlZBChildern);
        this.tabNodeData.Controls.Add(this.btnGetDeviceType);
        this.tabNodeData.Controls.Add(this.tboxDeviceType);
        this.tabNodeData.Controls.Add(this.lblGetDeviceType);
        this.tabNodeData.Controls.Add(this.btnGetFirmwareVersion);
        this.tabNodeData.Controls.Add(this.tboxFirmwareVersion);
        this.tabNodeData.Controls.Add(this.lblFirmwareVersion);
        this.tabNodeData.Name = "tabNodeData";
        this.tabNodeData.UseVisualStyleBackColor = true;
        // pnlZBChildern
        this.pnlZBChildern.Name = "pnlZBChildern";
        this.pnlZBChildern.Left = 360;
        this.pnlZBChildern.Top = 0;
        this.pnlZBChildern.Size = new Size(350, 300);
        this.pnlZBChildern.Controls.Add(this.lblZigbeeChildren);
        this.pnlZBChildern.Controls.Add(this.lblAttachedOBDAVIODevices);
        this.pnlZBChildern.Controls.Add(this.lstOBDAVIOChildren);
        this.pnlZBChildern.Controls.Add(this.lstZigbeeChildren);
        this.pnlZBChildern.Controls.Add(this.btnGetAttachedOBDAVIODevices);
        this.pnlZBChildern.Controls.Add(this.btnGetZigbeeChildren);
        this.pnlZBChildern.Controls.Add(this.btnRefreshOBDAVIODevices);
        // 
        // lblGetDeviceType
        // 
        this.lblGetDeviceType.Name = "lblGetDeviceType";
        this.lblGetDeviceType.Left = 6;
        this.lblGetDeviceType.Top = 13;
        this.lblGetDeviceType.Text = "Device Type:";
        this.lblGetDeviceType.Size = new System.Drawing.Size(130, 14);
        // 
        // lblFirmwareVersion
        // 
        this.lblFirmwareVersion.Name = "lblFirmwareVersion";
        this.lblFirmwareVersion.Left = 6;
        this.lblFirmwareVersion.Top = 41;
        this.lblFirmwareVersion.Text = "Firmware Version:";
        this.lblFirmwareVersion.Size = new System.Drawing.Size(130, 14);
        // 
        // lblLQI
        // 
        this.lblLQI.Name = "lblLQI";
        this.lblLQI.Left = 6;
        this.lblLQI.Top = 70;
        this.lblLQI.Text = "LQI:";
        this.lblLQI.Size = new System.Drawing.Size(130, 14);
        // 
        // lblSrcAddrLQI
        // 
        this.lblSrcAddrLQI.Name = "lblSrcAddrLQI";
        this.lblSrcAddrLQI.Left = 6;
        this.lblSrcAddrLQI.Top = 101;
        this.lblSrcAddrLQI.Text = "LQI Src Address:";
        this.lblSrcAddrLQI.Size = new System.Drawing.Size(130, 14);
        // 
        // lblZigbeeChildren
        // 
        this.lblZigbeeChildren.Name = "lblZigbeeChildren";
        this.lblZigbeeChildren.Left = 5;
        this.lblZigbeeChildren.Top = 5;
        this.lblZigbeeChildren.Text = "Zigbee Children:";
        this.lblZigbeeChildren.Size = new System.Drawing.Size(90, 14);
        // 
        // lblAttachedOBDAVIODevices
        // 
        this.lblAttachedOBDAVIODevices.Name = "lblAttachedOBDAVIODevices";
        this.lblAttachedOBDAVIODevices.Left = 5;
        this.lblAttachedOBDAVIODevices.Top = 95;
        this.lblAttachedOBDAVIODevices.Text = "OBDAVIO Children:";
        this.lblAttachedOBDAVIODevices.Size = new System.Drawing.Size(90, 14);
        // 
        // tboxDeviceType
        // 
        this.tboxDeviceType.Name = "tboxDeviceType";
        this.tboxDeviceType.ReadOnly = true;
        this.tboxDeviceType.Left = 142;
        this.tboxDeviceType.Top = 13;
        this.tboxDeviceType.Size = new System.Drawing.Size(100, 22);
        // 
        // tboxFirmwareVersion
        // 
        this.tboxFirmwareVersion.ReadOnly = true;
        this.tboxFirmwareVersion.Left = 142;
        this.tboxFirmwareVersion.Top = 41;
        this.tboxFirmwareVersion.Size = new System.Drawing.Size(100, 22);
        this.tboxFirmwareVersion.Name = "tboxFirmwareVersion";
        this.tboxFirmwareVersion.ReadOnly = true;
        // 
        // txtLQI
        // 
        this.txtLQI.Name = "txtLQI";
        this.txtLQI.ReadOnly = true;
        this.txtLQI.Left = 142;
        this.txtLQI.Top = 70;
        this.txtLQI.Size = new System.Drawing.Size(100, 22);
        // 
        // txtScrAddLQI
        // 
        this.txtScrAddLQI.Name = "txtScrAddLQI";
        this.txtScrAddLQI.ReadOnly = true;
        this.txtScrAddLQI.Left = 142;
        this.txtScrAddLQI.Top = 101;
        this.txtScrAddLQI.Size = new System.Drawing.Size(100, 22);
        // lstZigbeeChildren
        // 
        this.lstZigbeeChildren.FormattingEnabled = true;
        this.lstZigbeeChildren.Name = "lstZigbeeChildren";
        // Sorted means child addresses are listed in string order, not in the order the reply gave
        // them.
        this.lstZigbeeChildren.Sorted = true;
        this.lstZigbeeChildren.Left = 100;
        this.lstZigbeeChildren.Top = 5;
        this.lstZigbeeChildren.Size = new System.Drawing.Size(100, 74);
        // 
        // lstOBDAVIOChildren
        // 
        this.lstOBDAVIOChildren.FormattingEnabled = true;
        this.lstOBDAVIOChildren.Name = "lstOBDAVIOChildren";
        this.lstOBDAVIOChildren.Sorted = true;
        this.lstOBDAVIOChildren.Left = 100;
        this.lstOBDAVIOChildren.Top = 95;
        this.lstOBDAVIOChildren.Size = new System.Drawing.Size(100, 74);
        // 
        // btnGetDeviceType
        // 
        this.btnGetDeviceType.BackColor = System.Drawing.Color.Transparent;
        this.btnGetDeviceType.Left = 268;
        this.btnGetDeviceType.Top = 13;
        this.btnGetDeviceType.Text = "Get";
        this.btnGetDeviceType.Size = new System.Drawing.Size(75, 23);
        this.btnGetDeviceType.Name = "btnGetDeviceType";
        this.btnGetDeviceType.UseVisualStyleBackColor = false;
        this.btnGetDeviceType.Click += new System.EventHandler(this.btnGetDeviceType_Click);
        // 
        // btnGetFirmwareVersion
        // 
        this.btnGetFirmwareVersion.Left = 268;
        this.btnGetFirmwareVersion.Top = 41;
        this.btnGetFirmwareVersion.Text = "Get";
        this.btnGetFirmwareVersion.Size = new System.Drawing.Size(75, 23);
        this.btnGetFirmwareVersion.Name = "btnGetFirmwareVersion";
        this.btnGetFirmwareVersion.UseVisualStyleBackColor = true;
        this.btnGetFirmwareVersion.Click += new System.EventHandler(this.btnGetFirmwareVersion_Click);
        // 
        // btnGetLQI
        // 
        this.btnGetLQI.Left = 268;
        this.btnGetLQI.Top = 70;
        this.btnGetLQI.Text = "Get";
        this.btnGetLQI.Size = new System.Drawing.Size(75, 23);
        this.btnGetLQI.Name = "btnGetLQI";
        this.btnGetLQI.UseVisualStyleBackColor = true;
        this.btnGetLQI.Click += new System.EventHandler(this.btnGetLQI_Click);
        // 
        // btnGetZigbeeChildren
        // 
        this.btnGetZigbeeChildren.Left = 215;
        this.btnGetZigbeeChildren.Top = 5;
        this.btnGetZigbeeChildren.Text = "Get";
        this.btnGetZigbeeChildren.Size = new System.Drawing.Size(75, 23);
        this.btnGetZigbeeChildren.Name = "btnGetZigbeeChildren";
        this.btnGetZigbeeChildren.UseVisualStyleBackColor = true;
        this.btnGetZigbeeChildren.Click += new System.EventHandler(this.btnGetZigbeeChildren_Click);
        // 
        // btnGetAttachedOBDAVIODevices
        // 
        this.btnGetAttachedOBDAVIODevices.Left = 215;
        this.btnGetAttachedOBDAVIODevices.Top = 95;
        this.btnGetAttachedOBDAVIODevices.Text = "Get";
        this.btnGetAttachedOBDAVIODevices.Size = new System.Drawing.Size(75, 23);
        this.btnGetAttachedOBDAVIODevices.Name = "btnGetAttachedOBDAVIODevices";
        this.btnGetAttachedOBDAVIODevices.UseVisualStyleBackColor = true;
        this.btnGetAttachedOBDAVIODevices.Click += new System.EventHandler(this.btnGetAttachedOBDAVIODevices_Click);
        // Both OBDAVIO buttons start disabled because the address starts at 0, which ValueChanged
        // treats as the gateway.
        this.btnGetAttachedOBDAVIODevices.Enabled = false;
        // 
        // btnRefreshOBDAVIODevices
        // 
        this.btnRefreshOBDAVIODevices.Left = 215;
        this.btnRefreshOBDAVIODevices.Top = 135;
        this.btnRefreshOBDAVIODevices.Text = "Refresh";
        this.btnRefreshOBDAVIODevices.Size = new System.Drawing.Size(75, 23);
        this.btnRefreshOBDAVIODevices.Name = "btnRefreshOBDAVIODevices";
        this.btnRefreshOBDAVIODevices.UseVisualStyleBackColor = true;
        this.btnRefreshOBDAVIODevices.Click += new System.EventHandler(this.btnRefreshOBDAVIODevices_Click);
        this.btnRefreshOBDAVIODevices.Enabled = false;
        // 
        // tabConfigureNode
        // 
        this.tabConfigureNode.Controls.Add(this.pnlZBChannels);
        this.tabConfigureNode.Controls.Add(this.txtOperatingCh);
        this.tabConfigureNode.Controls.Add(this.btnGetOperatingCh);
        this.tabConfigureNode.Controls.Add(this.lblOperatingCh);
        this.tabConfigureNode.Controls.Add(this.lblRoutersOnly);
        this.tabConfigureNode.Controls.Add(this.txtIEEEAddress);
        this.tabConfigureNode.Controls.Add(this.numDiscoveryInterval);
        this.tabConfigureNode.Controls.Add(this.btnSetDiscoveryInterval);
        this.tabConfigureNode.Controls.Add(this.btnGetDiscoveryInterval);
        this.tabConfigureNode.Controls.Add(this.lblDiscoveryInterval);
        this.tabConfigureNode.Controls.Add(this.btnGetIEEEAddress);
        this.tabConfigureNode.Controls.Add(this.lblIEEEAddress);
        this.tabConfigureNode.Controls.Add(this.numPanID);
        this.tabConfigureNode.Controls.Add(this.btnSetPanID);
        this.tabConfigureNode.Controls.Add(this.btnGetPanID);
        this.tabConfigureNode.Controls.Add(this.lblPanID);
        this.tabConfigureNode.Name = "tabConfigureNode";
        this.tabConfigureNode.Text = "Network Node";
        this.tabConfigureNode.UseVisualStyleBackColor = true;

        this.pnlZBChannels.Name = "pnlZBChannels";
        this.pnlZBChannels.Left = 500;
        this.pnlZBChannels.Top = 15;
        this.pnlZBChannels.Size = new Size(350, 200);
        this.pnlZBChannels.Controls.Add(this.grpChannelList);
        this.pnlZBChannels.Controls.Add(this.btnGetChannelList);
        this.pnlZBChannels.Controls.Add(this.btnSetChannelList);
        // 
        // lblPanID
        // 
        this.lblPanID.Name = "lblPanID";
        this.lblPanID.Left = 6;
        this.lblPanID.Top = 13;
        this.lblPanID.Text = "Pan ID:";
        this.lblPanID.Size = new System.Drawing.Size(120, 14);
        //       
        // lblIEEEAddress
        // 
        this.lblIEEEAddress.Name = "lblIEEEAddress";
        this.lblIEEEAddress.Left = 6;
        this.lblIEEEAddress.Top = 48;
        this.lblIEEEAddress.Text = "IEEE Address:";
        this.lblIEEEAddress.Size = new System.Drawing.Size(120, 14);
        // 
        // lblOperatingCh
        // 
        this.lblOperatingCh.Name = "lblOperatingCh";
        this.lblOperatingCh.Left = 6;
        this.lblOperatingCh.Top = 84;
        this.lblOperatingCh.Text = "Operating Channel:";
        this.lblOperatingCh.Size = new System.Drawing.Size(120, 14);
        // 
        // lblDiscoveryInterval
        // 
        this.lblDiscoveryInterval.Name = "lblDiscoveryInterval";
        this.lblDiscoveryInterval.Left = 6;
        this.lblDiscoveryInterval.Top = 125;
        this.lblDiscoveryInterval.Text = "Discovery Interval:";
        this.lblDiscoveryInterval.Size = new System.Drawing.Size(120, 14);
        // 
        // lblRoutersOnly
        // 
        this.lblRoutersOnly.Name = "lblRoutersOnly";
        // This label and lblDiscoveryInterval are given the same coordinates.
        this.lblRoutersOnly.Left = 6;
        this.lblRoutersOnly.Top = 125;
        this.lblRoutersOnly.Text = "Poll Rate";
        this.lblRoutersOnly.Size = new System.Drawing.Size(120, 14);
        //
        // numPanID
        // 
        this.numPanID.Hexadecimal = true;
        // The 65535 cap keeps the value within the four hex digits that btnSetPanID_Click sends as
        // its parameter.
        this.numPanID.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.numPanID.Name = "numPanID";
        this.numPanID.Left = 142;
        this.numPanID.Top = 13;
        this.numPanID.Size = new System.Drawing.Size(100, 22);
        // 
        // txtIEEEAddress
        // 
        this.txtIEEEAddress.Name = "txtIEEEAddress";
        this.txtIEEEAddress.ReadOnly = true;
        this.txtIEEEAddress.Left = 142;
        this.txtIEEEAddress.Top = 48;
        this.txtIEEEAddress.Size = new System.Drawing.Size(100, 22);
        // 
        // txtOperatingCh
        // 
        this.txtOperatingCh.Name = "txtOperatingCh";
        this.txtOperatingCh.ReadOnly = true;
        this.txtOperatingCh.Left = 142;
        this.txtOperatingCh.Top = 84;
        this.txtOperatingCh.Size = new System.Drawing.Size(100, 22);
        // 
        // numDiscoveryInterval
        // 
        this.numDiscoveryInterval.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
        this.numDiscoveryInterval.Name = "numDiscoveryInterval";
        this.numDiscoveryInterval.Left = 142;
        this.numDiscoveryInterval.Top = 125;
        // The interval box and its Get and Set buttons start disabled to match the gateway address
        // of 0.
        this.numDiscoveryInterval.Enabled = false;
        this.numDiscoveryInterval.Size = new System.Drawing.Size(100, 22);
        // 
        // btnGetPanID
        // 
        this.btnGetPanID.Name = "btnGetPanID";
        this.btnGetPanID.UseVisualStyleBackColor = true;
        this.btnGetPanID.Click += new System.EventHandler(this.btnGetPanID_Click);
        this.btnGetPanID.Left = 268;
        this.btnGetPanID.Top = 13;
        this.btnGetPanID.Size = new System.Drawing.Size(72, 23);
        this.btnGetPanID.Text = "Get";
        // 
        // btnSetPanID
        // 
        this.btnSetPanID.Name = "btnSetPanID";
        this.btnSetPanID.UseVisualStyleBackColor = true;
        this.btnSetPanID.Click += new System.EventHandler(this.btnSetPanID_Click);
        this.btnSetPanID.Left = 350;
        this.btnSetPanID.Top = 13;
        this.btnSetPanID.Size = new System.Drawing.Size(72, 23);
        this.btnSetPanID.Text = "Set";
        //
        // btnGetIEEEAddress
        // 
        this.btnGetIEEEAddress.Name = "btnGetIEEEAddress";
        this.btnGetIEEEAddress.UseVisualStyleBackColor = true;
        this.btnGetIEEEAddress.Click += new System.EventHandler(this.btnGetIEEEAddress_Click);
        this.btnGetIEEEAddress.Left = 268;
        this.btnGetIEEEAddress.Top = 48;
        this.btnGetIEEEAddress.Size = new System.Drawing.Size(72, 23);
        this.btnGetIEEEAddress.Text = "Get";
        // 
        // btnGetOperatingCh
        // 
        this.btnGetOperatingCh.Name = "btnGetOperatingCh";
        this.btnGetOperatingCh.UseVisualStyleBackColor = true;
        this.btnGetOperatingCh.Click += new System.EventHandler(this.btnGetOperatingCh_Click);
        this.btnGetOperatingCh.Left = 268;
        this.btnGetOperatingCh.Top = 84;
        this.btnGetOperatingCh.Size = new System.Drawing.Size(72, 23);
        this.btnGetOperatingCh.Text = "Get";
        // 
        // btnGetDiscoveryInterval
        // 
        this.btnGetDiscoveryInterval.Name = "btnGetDiscoveryInterval";
        this.btnGetDiscoveryInterval.UseVisualStyleBackColor = true;
        this.btnGetDiscoveryInterval.Click += new System.EventHandler(this.btnGetDiscoveryInterval_Click);
        this.btnGetDiscoveryInterval.Left = 268;
        this.btnGetDiscoveryInterval.Top = 125;
        this.btnGetDiscoveryInterval.Size = new System.Drawing.Size(72, 23);
        this.btnGetDiscoveryInterval.Enabled = false;
        this.btnGetDiscoveryInterval.Text = "Get";
        // 
        // btnSetDiscoveryInterval
        // 
        this.btnSetDiscoveryInterval.Name = "btnSetDiscoveryInterval";
        this.btnSetDiscoveryInterval.UseVisualStyleBackColor = true;
        this.btnSetDiscoveryInterval.Click += new System.EventHandler(this.btnSetDiscoveryInterval_Click);
        this.btnSetDiscoveryInterval.Left = 350;
        this.btnSetDiscoveryInterval.Top = 125;
        this.btnSetDiscoveryInterval.Size = new System.Drawing.Size(72, 23);
        this.btnSetDiscoveryInterval.Text = "Set";
        this.btnSetDiscoveryInterval.Enabled = false;
        //
        // btnSetChannelList
        //
        this.btnSetChannelList.Name = "btnSetChannelList";
        this.btnSetChannelList.UseVisualStyleBackColor = true;
        this.btnSetChannelList.Click += new System.EventHandler(this.btnSetChannelList_Click);
        this.btnSetChannelList.Left = 177;
        this.btnSetChannelList.Top = 125;
        this.btnSetChannelList.Size = new System.Drawing.Size(72, 23);
        this.btnSetChannelList.Text = "Set";
        // 
        // btnGetChannelList
        // 
        this.btnGetChannelList.Name = "btnGetChannelList";
        this.btnGetChannelList.UseVisualStyleBackColor = true;
        this.btnGetChannelList.Click += new System.EventHandler(this.btnGetChannelList_Click);
        this.btnGetChannelList.Left = 77;
        this.btnGetChannelList.Top = 125;
        this.btnGetChannelList.Size = new System.Drawing.Size(72, 23);
        this.btnGetChannelList.Text = "Get";
        // 
        // grpChannelList
        // 
        this.grpChannelList.BackColor = System.Drawing.Color.Transparent;
        // Fifteen boxes, one per channel from 11 to 25. Each box's number is the bit position it
        // owns in the 32-bit channel mask that btnSetChannelList_Click builds and the ChannelList
        // reply decodes.
        this.grpChannelList.Controls.Add(this.cbox25);
        this.grpChannelList.Controls.Add(this.cbox24);
        this.grpChannelList.Controls.Add(this.cbox23);
        this.grpChannelList.Controls.Add(this.cbox22);
        this.grpChannelList.Controls.Add(this.cbox21);
        this.grpChannelList.Controls.Add(this.cbox20);
        this.grpChannelList.Controls.Add(this.cbox19);
        this.grpChannelList.Controls.Add(this.cbox18);
        this.grpChannelList.Controls.Add(this.cbox17);
        this.grpChannelList.Controls.Add(this.cbox16);
        this.grpChannelList.Controls.Add(this.cbox15);
        this.grpChannelList.Controls.Add(this.cbox14);
        this.grpChannelList.Controls.Add(this.cbox13);
        this.grpChannelList.Controls.Add(this.cbox12);
        this.grpChannelList.Controls.Add(this.cbox11);
        this.grpChannelList.Text = "Channels:";
        this.grpChannelList.Size = new System.Drawing.Size(243, 97);
        this.grpChannelList.Left = 0;
        this.grpChannelList.Top = 0;
        this.grpChannelList.Name = "grpChannelList";
        this.grpChannelList.TabStop = false;
        // 
        // cbox25
        // 
        this.cbox25.Name = "cbox25";
        this.cbox25.UseVisualStyleBackColor = true;
        this.cbox25.AutoSize = true;
        this.cbox25.Text = "25";
        this.cbox25.Left = 193;
        this.cbox25.Top = 72;
        // 
        // cbox24
        // 
        this.cbox24.Name = "cbox24";
        this.cbox24.UseVisualStyleBackColor = true;
        this.cbox24.AutoSize = true;
        this.cbox24.Text = "24";
        this.cbox24.Left = 147;
        this.cbox24.Top = 72;        
        // 
        // cbox23
        // 
        this.cbox23.Name = "cbox23";
        this.cbox23.UseVisualStyleBackColor = true;
        this.cbox24.AutoSize = true;
        this.cbox23.Text = "23";
        this.cbox23.Left = 101;
        this.cbox23.Top = 71;       
        // 
        // cbox22
        // 
        this.cbox22.Name = "cbox22";
        this.cbox22.UseVisualStyleBackColor = true;
        this.cbox22.AutoSize = true;
        this.cbox22.Text = "22";
        this.cbox22.Left = 48;
        this.cbox22.Top = 72;      
        // 
        // cbox21
        // 
        this.cbox21.Name = "cbox21";
        this.cbox21.UseVisualStyleBackColor = true;
        this.cbox21.AutoSize = true;
        this.cbox21.Text = "21";
        this.cbox21.Left = 6;
        this.cbox21.Top = 72;       
        // 
        // cbox20
        // 
        this.cbox20.Name = "cbox20";
        this.cbox20.UseVisualStyleBackColor = true;
        this.cbox20.AutoSize = true;
        this.cbox20.Text = "20";
        this.cbox20.Left = 193;
        this.cbox20.Top = 50;        
        // 
        // cbox19
        // 
        this.cbox19.Name = "cbox19";
        this.cbox19.UseVisualStyleBackColor = true;
        this.cbox19.AutoSize = true;
        this.cbox19.Text = "19";
        this.cbox19.Left = 147;
        this.cbox19.Top = 50;        
        // 
        // cbox18
        // 
        this.cbox18.Name = "cbox18";
        this.cbox18.UseVisualStyleBackColor = true;
        this.cbox18.AutoSize = true;
        this.cbox18.Text = "18";
        this.cbox18.Left = 101;
        this.cbox18.Top = 50;        
        // 
        // cbox17
        // 
        this.cbox17.Name = "cbox17";
        this.cbox17.UseVisualStyleBackColor = true;
        this.cbox17.AutoSize = true;
        this.cbox17.Text = "17";
        this.cbox17.Left = 48;
        this.cbox17.Top = 50;        
        // 
        // cbox16
        // 
        this.cbox16.Name = "cbox16";
        this.cbox16.UseVisualStyleBackColor = true;
        this.cbox16.AutoSize = true;
        this.cbox16.Text = "16";
        this.cbox16.Left = 6;
        this.cbox16.Top = 50;        
        // 
        // cbox15
        // 
        this.cbox15.Name = "cbox15";
        this.cbox15.UseVisualStyleBackColor = true;
        this.cbox15.AutoSize = true;
        this.cbox15.Text = "15";
        this.cbox15.Left = 193;
        this.cbox15.Top = 26;        
        // 
        // cbox14
        // 
        this.cbox14.Name = "cbox14";
        this.cbox14.UseVisualStyleBackColor = true;
        this.cbox14.AutoSize = true;
        this.cbox14.Text = "14";
        this.cbox14.Left = 147;
        this.cbox14.Top = 26;        
        // 
        // cbox13
        // 
        this.cbox13.Name = "cbox13";
        this.cbox13.UseVisualStyleBackColor = true;
        this.cbox13.AutoSize = true;
        this.cbox13.Text = "13";
        this.cbox13.Left = 101;
        this.cbox13.Top = 26;        
        // 
        // cbox12
        // 
        this.cbox12.Name = "cbox12";
        this.cbox12.UseVisualStyleBackColor = true;
        this.cbox12.AutoSize = true;
        this.cbox12.Text = "12";
        this.cbox12.Left = 48;
        this.cbox12.Top = 26;        
        // 
        // cbox11
        // 
        this.cbox11.Name = "cbox11";
        this.cbox11.UseVisualStyleBackColor = true;
        this.cbox11.AutoSize = true;
        this.cbox11.Text = "11";
        this.cbox11.Left = 6;
        this.cbox11.Top = 26;        
        // 
        // tabReset
        // 
        this.tabReset.Controls.Add(this.lblCTSWRNote);
        this.tabReset.Controls.Add(this.lblNRNote);
        this.tabReset.Controls.Add(this.btnClearSWReset);
        this.tabReset.Controls.Add(this.btnResetNetwork);
        this.tabReset.Name = "tabReset";
        this.tabReset.Text = "Reset";
        this.tabReset.UseVisualStyleBackColor = true;
        // 
        // btnResetNetwork
        // 
        this.btnResetNetwork.Name = "btnResetNetwork";
        this.btnResetNetwork.UseVisualStyleBackColor = true;
        this.btnResetNetwork.Click += new System.EventHandler(this.btnResetNetwork_Click);
        this.btnResetNetwork.Left = 6;
        this.btnResetNetwork.Top = 6;
        this.btnResetNetwork.Size = new System.Drawing.Size(249, 29);
        // The ampersand makes N the access key for the button.
        this.btnResetNetwork.Text = "Reset &Network";
        // 
        // lblNRNote
        // 
        this.lblNRNote.Name = "lblNRNote";
        this.lblNRNote.Text = "Note: Reset Network (Gateway Only)";
        this.lblNRNote.Left = 22;
        this.lblNRNote.Top = 38;
        this.lblNRNote.Size = new System.Drawing.Size(214, 14);
        // 
        // btnClearSWReset
        // 
        this.btnClearSWReset.Name = "btnClearSWReset";
        this.btnClearSWReset.UseVisualStyleBackColor = true;
        this.btnClearSWReset.Click += new System.EventHandler(this.btnClearSWReset_Click);
        this.btnClearSWReset.Left = 6;
        this.btnClearSWReset.Top = 71;
        this.btnClearSWReset.Size = new System.Drawing.Size(249, 29);
        this.btnClearSWReset.Text = "&Clear Tables and  Software Reset";
        // 
        // lblCTSWRNote
        // 
        this.lblCTSWRNote.Name = "lblCTSWRNote";
        this.lblCTSWRNote.Text = "Note: Clears non volatile tables and resets (Gateway or Router)";
        this.lblCTSWRNote.Left = 22;
        this.lblCTSWRNote.Top = 103;
        this.lblCTSWRNote.Size = new System.Drawing.Size(182, 28);   
      
        // 
        // gbZigBee
        // 
        this.gbZigBee.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.gbZigBee.Left = 3;
        this.gbZigBee.Top = 5;
        this.gbZigBee.AutoSize = true;
        this.gbZigBee.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
        this.gbZigBee.Text = "Wireless";
        this.gbZigBee.Name = "gbZigBee";
        this.gbZigBee.TabStop = false;
        this.gbZigBee.Controls.Add(this.tabMain);
        this.gbZigBee.Controls.Add(this.pnlZBTree);
        this.gbZigBee.Controls.Add(this.pnlZBMode);

        this.gbZigBee.Controls.Add(this.txtOutput);
        this.gbZigBee.Controls.Add(this.btnClearLog);

        // The outer panel is added to the tab page only here. On resize only its children are
        // cleared and added again.
        this.Controls.Add(this.gbZigBee);
      }
      else
      {
        //Adjust controls on resize
        this.gbZigBee.Controls.Clear();
        // The spare width is split on both sides of the two 350-pixel panels. For example, a
        // FormWidth of 1000 gives (1000 - 350 - 350) / 2 = 150 and an offset of 500. Below 700 the
        // result is negative; 600 gives -50 and an offset of 300.
        int sideSpace = (FormWidth - pnlZBMode.Width - pnlZBTree.Width) / 2;
        int leftOffset = pnlZBMode.Width + sideSpace;
        pnlZBTree.Left = leftOffset;
        // The same offset is used for the children panel. That panel lives inside tabNodeData, so
        // the value is measured from that tab page's edge.
        pnlZBChildern.Left = leftOffset;
        // The channel panel is placed 80 pixels further right than the other panels, inside
        // tabConfigureNode.
        pnlZBChannels.Left = leftOffset + 80;
        this.tabMain.Size = new System.Drawing.Size(FormWidth, 200);                 //Resize bottom data box
        this.txtOutput.Size = new System.Drawing.Size(FormWidth, 78);     //Resize bottom console output box
        this.gbZigBee.Controls.Add(this.tabMain);
        this.gbZigBee.Controls.Add(this.pnlZBTree);
        this.gbZigBee.Controls.Add(this.pnlZBMode);
        this.gbZigBee.Controls.Add(this.txtOutput);
        this.gbZigBee.Controls.Add(this.btnClearLog);
      }
    }

    private void btnClearLog_Click(object sender, EventArgs e)
    {
      this.txtOutput.Text = "";
    }

    private void ZigBee_Resize(Object sender, EventArgs e)
    {
      // Uses the tab page's own current width with the same 38-pixel margin the constructor took
      // off the form width.
      this.FormWidth = this.Width - 38;
      DrawControls(true);
    }

    /// <summary>
    /// Address 0 is treated as the gateway itself: the per-node discovery and OBDAVIO buttons turn off
    /// and the network controls turn on. Any nonzero address reverses that. Every change, including
    /// one made by code, clears all shown results.
    /// </summary>
    private void numZigbeeAddress_ValueChanged(object sender, EventArgs e)
    {
      // Only the sign matters: 0 is treated as the gateway and any value from 1 to 0xFFFF as a
      // remote node.
      if (numZigbeeAddress.Value > 0)
      {
        this.btnSetDiscoveryInterval.Enabled = true;
        this.btnGetDiscoveryInterval.Enabled = true;
        this.numDiscoveryInterval.Enabled = true;
        // In single-controller mode the OBDAVIO buttons stay off even for a nonzero address.
        if (!rbSingleController.Checked)
        {
          this.btnGetAttachedOBDAVIODevices.Enabled = true;
          this.btnRefreshOBDAVIODevices.Enabled = true;
        }
        this.btnResetNetwork.Enabled = false;
        // The nonzero branch leaves btnPollZigbee as it was and only turns off Stop and Reset
        // Network.
        this.btnZBStop.Enabled = false;
      }
      else
      {
        this.btnSetDiscoveryInterval.Enabled = false;
        this.btnGetDiscoveryInterval.Enabled = false;
        this.numDiscoveryInterval.Enabled = false;
        this.btnGetAttachedOBDAVIODevices.Enabled = false;
        this.btnRefreshOBDAVIODevices.Enabled = false;
        this.btnPollZigbee.Enabled = true;
        this.btnZBStop.Enabled = true;
        this.btnResetNetwork.Enabled = true;
      }

      // ValueChanged fires only when the value really changes. Setting the same address again
      // clears nothing.
      this.ClearALL();
    }

    private void TLChildern_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // The node text is read as hex; for example, "1A2B" becomes 6699. int.Parse throws
      // FormatException on text that is not hex, and the NumericUpDown rejects values above 65535.
      int tmpInt = int.Parse(TLChildern.SelectedNode.Text, System.Globalization.NumberStyles.HexNumber);
      // Assigning Value runs numZigbeeAddress_ValueChanged, which resets the enable state and
      // clears every result box.
      numZigbeeAddress.Value = tmpInt;
    }

    private void btnPollZigbee_Click(object sender, EventArgs e)
    {
      // The old tree is removed first, so each poll shows only the newest root.
      this.TLChildern.Nodes.Clear();
      this.pollView.Visible = true;
      this.pollView.start();
      // The message box blocks this handler until it is dismissed, so the tree root and the count
      // are read only after the user closes it.
      MessageBox.Show("Please wait until window loads!");
      this.node = pollView.getTreeNodeParent();
      this.TLChildern.Nodes.Add(node);
      // The count less one is reported as routers; for example, a node count of 4 shows "3
      // Routers".
      MessageBox.Show((pollView.getNodeCount()-1) + " Routers");
    }

    private void btnZBStop_Click(object sender, EventArgs e)
    {
      btnPollZigbee.Enabled = true;
      btnZBStop.Enabled = false;
      // This replaces the 90 ms interval set in DrawControls and any value given through
      // SetMessageSpeed, so later queued requests go out at least 200 ms apart.
      ZigBeeTimer.Interval = 200;
    }

    /// <summary>
    /// Every get handler follows the same pattern: clear its output, build "%" + address + "z" +
    /// code, queue it and enable the timer. For example, address 0x1A gives "%001Az02". If the
    /// timer is already running, the request simply joins the queue and is sent on a later tick.
    /// </summary>
    private void btnGetDeviceType_Click(object sender, EventArgs e)
    {
      SerialMode = 1;
      this.tboxDeviceType.Text = "";
      string message = ZBSTARTINGCHAR;
      // ToString("X") gives upper-case hex with no leading zeros, so checkHexLength pads it; for
      // example, 26 becomes "1A" and then "001A".
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.DeviceType, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    /// <summary>
    /// Formats an integer as upper-case hex padded to Length; for example, (8, 2) gives "08".
    /// Longer results are not cut, so (0x123, 2) gives "123".
    /// </summary>
    private string INTtoHex(int Value,int Length)
    {
      return checkHexLength(Value.ToString("X"), Length);
    }

    /// <summary>
    /// Left-pads Value with '0' up to length and never truncates. For example, ("A", 4) gives
    /// "000A", ("12345", 4) stays "12345", and an empty string gives "0000".
    /// </summary>
    private string checkHexLength(string Value, int length)
    {
      int stringLength = length;
      string fullString = "";
      if (Value.Length < stringLength)
      {
        int numZeros = stringLength - Value.ToString().Length;
        for (int i = 0; i < numZeros; i++)
        {
          fullString += "0";
        }
        fullString += Value;
      }
      else
      {
        fullString += Value;
      }

      return fullString;
    }

    /// <summary>
    /// Clears all of the output boxes on the forum
    /// </summary>
    private void ClearALL()
    {
      this.tboxDeviceType.Text = "";
      this.tboxFirmwareVersion.Text = "";
      this.txtIEEEAddress.Text = "";
      this.txtLQI.Text = "";
      this.txtOperatingCh.Text = "";
      this.txtScrAddLQI.Text = "";
      this.numDiscoveryInterval.Value = 0;
      this.numPanID.Value = 0;
      this.lstOBDAVIOChildren.Items.Clear();
      this.lstZigbeeChildren.Items.Clear();
    }

    private void btnGetShortAdd_Click(object sender, EventArgs e)
    {
      // Resetting the address to 0 first runs ValueChanged, which clears results and applies the
      // gateway enable state before the request is queued.
      this.numZigbeeAddress.Value = 0;
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      // This request goes to the fixed address FFFF, not to the selected node. When processed, the
      // reply is written back into numZigbeeAddress.
      message += "FFFF";         //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.ShortAddress, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetFirmwareVersion_Click(object sender, EventArgs e)
    {
      // The box is emptied now and filled from the reply only after the whole queue has been
      // processed.
      this.tboxFirmwareVersion.Text = "";
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.FirmwareVersion, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetLQI_Click(object sender, EventArgs e)
    {
      // The reply carries both the LQI and the source address. Only txtLQI is cleared here;
      // txtScrAddLQI keeps its old text until the reply overwrites it.
      this.txtLQI.Text = "";
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.RequestLQI, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetZigbeeChildren_Click(object sender,EventArgs e)
    {
      // The reply payload is split into four-character addresses when the queue is processed.
      this.lstZigbeeChildren.Items.Clear();
      SerialMode = 1;                                          //Get            
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.Children,2);

      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetAttachedOBDAVIODevices_Click(object sender, EventArgs e)
    {
      // The reply payload is read two characters at a time, and each pair becomes one list entry.
      this.lstOBDAVIOChildren.Items.Clear();
      SerialMode = 1;                                          //Get            
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.ToOBDAVIOMap,2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnRefreshOBDAVIODevices_Click(object sender, EventArgs e)
    {
      this.lstOBDAVIOChildren.Items.Clear();
      // Refresh writes the DiscoveryInterval command with a parameter of "0000". It does not use
      // the OBDAVIO map command.
      SerialMode = 2;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.DiscoveryInterval, 2);
      // For address 5 this gives "%0005Z060000". The request is a set, so its reply is only
      // checked for "A", and the list cleared above stays empty until Get is pressed.
      message += "0000";
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetPanID_Click(object sender, EventArgs e)
    {
      // Cleared so that a failed get leaves 0 showing rather than an older value. The reply is
      // parsed as hex into this box.
      this.numPanID.Value = 0;
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.PanID, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnSetPanID_Click(object sender, EventArgs e)
    {
      SerialMode = 2;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.PanID, 2);
      // For example, address 1 with PAN ID 0x1234 gives "%0001Z031234". The parameter is part of
      // the checksum because this is a set.
      message += checkHexLength(((int)numPanID.Value).ToString("X"), 4);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetIEEEAddress_Click(object sender, EventArgs e)
    {
      // The reply's bytes are turned around, low byte first, before they are shown; see the
      // LongAddress case.
      this.txtIEEEAddress.Text = "";
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.LongAddress, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetOperatingCh_Click(object sender, EventArgs e)
    {
      // The reply's first two payload characters are skipped, and the rest is shown as a decimal
      // channel number.
      this.txtOperatingCh.Text = "";
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.OperatingChannel, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnGetChannelList_Click(object sender, EventArgs e)
    {
      // The boxes are cleared first so that, after the reply, only the channels it reports are
      // checked.
      this.ClearChannels();

      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.ChannelList, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    /// <summary>
    /// Builds a 32-bit mask in which bit n is set for each checked channel n and sends it as eight
    /// hex digits after the set command. For example, with channels 11 and 15 checked, 0x800 |
    /// 0x8000 = 0x00008800, and address 1 gives "%0001Z0800008800".
    /// </summary>
    private void btnSetChannelList_Click(object sender, EventArgs e)
    {
      SerialMode = 2;

      // Starts empty, so if no box is checked the parameter sent is "00000000".
      UInt32 tmpInt = 0x00000000;
      string tmpIntHexString = "";

      if (cbox11.Checked)
      {
        tmpInt |= 0x00000800;
      }

      if (cbox12.Checked)
      {
       tmpInt |= 0x00001000;
      }

      if (cbox13.Checked)
      {
        tmpInt |= 0x00002000;
      }

      if (cbox14.Checked)
      {
        tmpInt |= 0x00004000;
      }

      if (cbox15.Checked)
      {
       tmpInt |= 0x00008000;
      }

      if (cbox16.Checked)
      {
        tmpInt |= 0x00010000;
      }

      if (cbox17.Checked)
      {
        tmpInt |= 0x00020000;
      }

      if (cbox18.Checked)
      {
        tmpInt |= 0x00040000;
      }

      if (cbox19.Checked)
      {
        tmpInt |= 0x00080000;
      }

      if (cbox20.Checked)
      {
        tmpInt |= 0x00100000;
      }

      if (cbox21.Checked)
      {
        tmpInt |= 0x00200000;
      }

      if (cbox22.Checked)
      {
        tmpInt |= 0x00400000;
      }

      if (cbox23.Checked)
      {
        tmpInt |= 0x00800000;
      }

      if (cbox24.Checked)
      {
        tmpInt |= 0x01000000;
      }

      if (cbox25.Checked)
      {
        tmpInt |= 0x02000000;
      }

      // Always eight upper-case digits, including leading zeros, unlike INTtoHex, which drops
      // them.
      tmpIntHexString = UINT32_To_HexString(tmpInt);

      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.ChannelList, 2);
      message += tmpIntHexString;
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    //Clear all check boxes
    private void ClearChannels()
    {
      cbox11.Checked = false;
      cbox12.Checked = false;
      cbox13.Checked = false;
      cbox14.Checked = false;
      cbox15.Checked = false;
      cbox16.Checked = false;
      cbox17.Checked = false;
      cbox18.Checked = false;
      cbox19.Checked = false;
      cbox20.Checked = false;
      cbox21.Checked = false;
      cbox22.Checked = false;
      cbox23.Checked = false;
      cbox24.Checked = false;
      cbox25.Checked = false;
    }

    private void btnGetDiscoveryInterval_Click(object sender, EventArgs e)
    {
      // Cleared so that a missing reply leaves 0. A valid reply is parsed as hex into this box.
      this.numDiscoveryInterval.Value = 0;
      SerialMode = 1;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER;
      message += INTtoHex((int)ZigbeeCmd.DiscoveryInterval, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    private void btnSetDiscoveryInterval_Click(object sender, EventArgs e)
    {
      SerialMode = 2;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.DiscoveryInterval, 2);
      // For example, an interval of 30 is sent as "001E", so address 1 gives "%0001Z06001E".
      message += checkHexLength(((int)numDiscoveryInterval.Value).ToString("X"), 4);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    /// <summary>
    /// The request carries no parameter. numZigbeeAddress_ValueChanged enables this button only
    /// while the address is 0.
    /// </summary>
    private void btnResetNetwork_Click(object sender, EventArgs e)
    {
      SerialMode = 2;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.ResetNetwork, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    /// <summary>
    /// Like Reset Network, this is a set with no parameter, sent to the selected address; its reply
    /// is only checked for "A".
    /// </summary>
    private void btnClearSWReset_Click(object sender, EventArgs e)
    {
      SerialMode = 2;
      string message = ZBSTARTINGCHAR;
      message += checkHexLength(((int)numZigbeeAddress.Value).ToString("X"), 4);    //DestAdd
      message += ZBCOMMANDLETTER.ToUpper();
      message += INTtoHex((int)ZigbeeCmd.ClearSWReset, 2);
      this.reqList.Add(message);

      ZigBeeTimer.Enabled = true;
    }

    /// <summary>
    /// Runs when Gateway becomes checked and again when it becomes unchecked. Setting the address
    /// to 0 runs ValueChanged only if the address was not already 0, so in that case the results
    /// are not cleared.
    /// </summary>
    private void rbGateway_CheckedChanged(object sender, EventArgs e)
    {
      this.btnSetDiscoveryInterval.Enabled = false;
      this.btnGetDiscoveryInterval.Enabled = false;
      this.numDiscoveryInterval.Enabled = false;

      this.btnGetAttachedOBDAVIODevices.Enabled = false;
      this.btnRefreshOBDAVIODevices.Enabled = false;

      this.btnGetShortAdd.Enabled = true;
      this.btnPollZigbee.Enabled = true;
      this.btnZBStop.Enabled = true;
      this.numZigbeeAddress.Enabled = true;
      this.TLChildern.Enabled = true;
      this.btnGetLQI.Enabled = true;

      this.numZigbeeAddress.Value = 0;
      this.btnGetOperatingCh.Enabled = true;
      this.btnGetZigbeeChildren.Enabled = true;
    }

    /// <summary>
    /// Locks the address at 1 and disables address entry and the tree, so every request in this
    /// mode goes to 0001. Setting the address runs ValueChanged while this button already reads as
    /// checked, so the nonzero branch leaves the OBDAVIO buttons off but still disables Stop and
    /// Reset Network.
    /// </summary>
    private void rbSingleController_CheckedChanged(object sender, EventArgs e)
    {
      this.numZigbeeAddress.Enabled = false;
      this.TLChildern.Enabled = false;
      this.btnZBStop.Enabled = false;
      this.btnGetLQI.Enabled = false;

      this.lstOBDAVIOChildren.Enabled = false;
      this.btnGetAttachedOBDAVIODevices.Enabled = false;
      this.btnRefreshOBDAVIODevices.Enabled = false;
      this.btnGetZigbeeChildren.Enabled = false;

      // Turning Value into 1 also clears all results through ValueChanged, unless the address was
      // already 1.
      this.numZigbeeAddress.Value = 1;
      this.btnGetOperatingCh.Enabled = true;

      this.btnGetShortAdd.Enabled = true;

      this.btnGetDiscoveryInterval.Enabled = true;
      this.btnSetDiscoveryInterval.Enabled = true;
      this.numDiscoveryInterval.Enabled = true;
    }

    /// <summary>
    /// The address is left as it is, so the enable state can differ from what ValueChanged would
    /// set for the current address until that address changes. Reading the short address and the
    /// operating channel are turned off in this mode.
    /// </summary>
    private void rbNetwork_CheckedChanged(object sender, EventArgs e)
    {
      this.btnSetDiscoveryInterval.Enabled = true;
      this.btnGetDiscoveryInterval.Enabled = true;
      this.numDiscoveryInterval.Enabled = true;

      this.btnGetAttachedOBDAVIODevices.Enabled = true;
      this.btnRefreshOBDAVIODevices.Enabled = true;

      this.btnPollZigbee.Enabled = true;
      this.btnZBStop.Enabled = true;
      this.numZigbeeAddress.Enabled = true;
      this.TLChildern.Enabled = true;
      this.btnGetLQI.Enabled = true;

      this.btnGetZigbeeChildren.Enabled = true;
      this.btnGetShortAdd.Enabled = false;
      this.btnGetOperatingCh.Enabled = false;
    }

    // Sends the command
    private void sendCommand(String message)
    {
      String check_message = "";
      String DestAdd = message.Substring(1, 4);
      String CommandType = message.Substring(5, 1);
      String Command = message.Substring(6, 2);
      String Param = message.Substring(8);
      UInt32 CheckSumFull = 0;
      // The start character is skipped; only the four address characters go into the sum.
      for (int i = 0; i < 4; i++)
      {
        CheckSumFull = CheckSumFull + DestAdd[i];
      }
      // A set adds 0x5A, the code of 'Z', and then sums the parameter. A get adds 0x7A, the code
      // of 'z', and leaves out any parameter. The choice follows the command letter in the
      // message itself.
      if (CommandType == ZBCOMMANDLETTER.ToUpper())     // Command
      {
        CheckSumFull = CheckSumFull + 0x5a;
        CheckSumFull = CheckSumFull + Command[0];
        CheckSumFull = CheckSumFull + Command[1];
        for (int i = 0; i < Param.Length; i++)
        {
          CheckSumFull += Param[i];
        }
      }
      else
      {
        // Worked example for "%0001z01": 0x30 * 3 + 0x31 = 0xC1, plus 0x7A = 0x13B, plus '0'
        // (0x30) = 0x16B, plus '1' (0x31) = 0x19C. The low byte gives the checksum "9C", so
        // "%0001z019C" is written.
        CheckSumFull = CheckSumFull + 0x7A;
        CheckSumFull = CheckSumFull + Command[0];
        CheckSumFull = CheckSumFull + Command[1];
      }

      // The cast keeps only the low 8 bits of the sum, which is then written as two upper-case hex
      // digits.
      check_message = UINT8_To_HexString((byte)CheckSumFull);
      // An exception inside an attempt is written to the console and the loop goes on to the next
      // attempt. After five attempts without a reply that processResponse accepts, nothing is
      // added to respList.
      for (int i = 0; i < 5; i++)
      {
        try
        {
          // Stale input and output are dropped before each attempt so an old reply is not read as
          // this one.
          Serial_Port.DiscardInBuffer();
          Serial_Port.DiscardOutBuffer();
          try
          {
            // One pending character is read and thrown away. A TimeoutException here is ignored so
            // that an idle line does not end the attempt.
            Serial_Port.ReadChar();
          }
          catch (TimeoutException) { }
          Thread.Sleep(1);
          Serial_Port.Write(message);
          Serial_Port.Write(check_message);
          // Waits until the driver has sent every byte of the frame and checksum before the
          // receive buffer is cleared below.
          while (Serial_Port.BytesToWrite > 0)
          {
            Thread.Sleep(1);
          }
          // The buffers are cleared again just before the carriage return goes out, so the reply
          // read below starts after the terminator.
          Serial_Port.DiscardInBuffer();
          Serial_Port.DiscardOutBuffer();
          Serial_Port.Write("\r");

          txtOutput.AppendText(message + check_message);
          txtOutput.AppendText(System.Environment.NewLine);

          char data = (char)0;
          StringBuilder sb = new StringBuilder();
          // Reads one character at a time up to and including the carriage return (13), so the
          // stored reply ends in CR. If ReadChar times out, the exception skips to the outer catch
          // and the next attempt.
          while (data != 13)
          {
            data = (char)(Serial_Port.ReadChar());
            sb.Append(data);
          }

          txtOutput.AppendText(sb.ToString());
          txtOutput.AppendText(System.Environment.NewLine);

          // A reply containing "N01" anywhere adds one to i. Together with the loop's own step, it
          // uses two of the five attempts, and the reply is not stored.
          if (sb.ToString().Contains("N01"))
          {
            i += 1;
          }
          else if (processResponse(sb.ToString()))
          {
            break;
          }
          // The 100 ms pause applies only between failed attempts; a reply that is kept breaks out
          // first.
          Thread.Sleep(100);


        }
        catch (Exception ex)
        {
          Console.Write(ex);
        }
      }
    }

    /// <summary>
    /// validate response.
    /// </summary>
    /// <param name="response"></param>
    private Boolean validateResponse(String response)
    {
      if (!format.isValid(response))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// process the response.
    /// </summary>
    /// <param name="response"></param>
    private bool processResponse(String response)
    {
      // Replies of length 1 or less, such as a bare carriage return, are rejected without calling
      // isValid. Because sendCommand breaks on the first kept reply, each send adds at most one
      // entry here.
      if (response.Length > 1 && this.validateResponse(response))
      {
       
          respList.Add(response);
          return true;
      }
      return false;
    }

    private void ZigBeeTimer_Tick(object sender, EventArgs e)
    {
      // Turned off first so that no new tick can start while sendCommand blocks on the serial
      // port. It is turned back on only after a send.
      ZigBeeTimer.Enabled = false;
      // Send all the commands in the request list.         
      if (currCount < reqList.Count)
      {
        // reqList.Count is read again on every tick, so requests clicked in between sends join
        // this same batch.
        String message = (String)(reqList[currCount]);
        sendCommand(message);
        // Keeps one entry per request so replies stay paired by index.
        if (respList.Count <= currCount)
        {
          respList.Add("");
        }
        currCount++;
        // One request is sent per tick, so queued requests go out one timer interval apart (90 ms
        // by default).
        ZigBeeTimer.Enabled = true;
      }
      else
      {
        // On the tick that finds the queue empty, the timer stays off until the next button click
        // enables it.
        currCount = 0;
        rspCount = 0;
        // Must run before the lists are cleared, since it pairs reqList[i] with respList[i].
        // Each request is treated as get or set by its own command letter.
        processZBCommnadResponse();
        respList.Clear();
        reqList.Clear();
      }
    }

    /// <summary>
    /// Interprets the replies collected for the queued requests. For a get request the reply is
    /// checked first. It is taken as a frame char, then two hex digits giving the length of the
    /// remaining text, then the payload, then two trailing chars. After the check, only the payload
    /// is used, by command code.
    /// </summary>
    private void processZBCommnadResponse()
    {
      // Writes results straight into the controls, which works because it runs on the UI thread
      // from the timer tick. A set request is judged only by its trimmed reply text.
      for (int i = 0; i < (respList.Count); i++)
      {
        // Starts from isValid. The get checks below can only turn it false, never true.
        bool check_data_part = false;
        String Req = reqList[i].ToString();
        String Resp = respList[i].ToString();
        if (format.isValid(Resp))
        {
          check_data_part = true;
        }
        // The code is read from the request, not the reply; for example, "%0001z0D" gives 13,
        // which is RequestLQI.
        Int32 CommandrCode = Int32.Parse(Req.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        if (Req.Substring(5, 1) == ZBCOMMANDLETTER)     // Get
        {
          // The empty string that the tick handler adds for an unanswered request lands in the
          // else branch and shows the short-response message.
          if(Resp.Length >= 4)
          {
            // "N0" anywhere in the reply is taken as an error, and no payload is read.
            if ((!Resp.Contains("N0")))                 // if N0 character not found continue
            {
              // Trim removes the trailing CR, and the first character is dropped, so the length
              // field is at the front.
              Resp = Resp.Trim().Substring(1);          // remove the first byte to check
              Int32 data_length;                        //get the Datalength
              
              // If the two length digits are not hex, the length is taken as 0, which then fails
              // the length match for any non-empty remainder.
              try { data_length = Int32.Parse(Resp.Trim().Substring(0, 2), System.Globalization.NumberStyles.HexNumber); }
              catch (Exception) { data_length = 0; }

              // The length field counts the whole remainder, including itself and the two trailing
              // characters; for example, "080103AB" is 8 characters and starts with "08".
              if (Resp.Length != data_length)
              {
                MessageBox.Show("DataLenth doesn't match response (" + data_length + ") (" + Resp.Length + ")");
                check_data_part = false;
              }
              else
              {
                String strcheck_sum = Resp.Trim().Substring(data_length - 2).Trim();
                UInt32 check_sum = 0;
                for (int j = 0; j < (data_length); j++)
                {
                  check_sum = check_sum + (byte)Resp[j];
                }
              }
            }
            else
            {
              // Error found. No need to check any more.
              check_data_part = false;
            }
          }
          else
          {
            MessageBox.Show("Response was less than 4 characters response(" + Resp + ")");
            check_data_part = false;
          }

          try
          {
            if (check_data_part == true)
            {
              // Drops the two length digits and the last two characters; for example, "080103AB"
              // leaves the payload "0103".
              Resp = Resp.Trim().Substring(2, Resp.Length - 4).Trim();
              switch (CommandrCode)
              {
                case (int)ZigbeeCmd.Children:
                  // Each child address takes four characters, so "00010002" lists "0001" and
                  // "0002". A payload whose length is not a multiple of four throws, and the catch
                  // below reports it.
                  for (int j = 0; j < Resp.Length; j += 4)
                  {
                    this.lstZigbeeChildren.Items.Add(Resp.Substring(j, 4));
                  }
                  break;
                case (int)ZigbeeCmd.FirmwareVersion:
                  // The first two digits are read as decimal and the rest is kept as text; for
                  // example, "0103" shows as "V1.03". Non-decimal leading digits throw and are
                  // reported by the catch.
                  String fw = "V" + Int32.Parse(Resp.Substring(0, 2)).ToString() + "." + Resp.Substring(2);
                  this.tboxFirmwareVersion.Text = fw;
                  break;
                case (int)ZigbeeCmd.DeviceType:
                  String DT = "";
                  // The payload is read as a decimal number. 0, 1 and 2 get names, and any other
                  // number is shown as "Repeater".
                  if (Int32.Parse(Resp) == 0)
                  {
                    DT = "Gateway";
                  }
                  else if (Int32.Parse(Resp) == 1)
                  {
                    DT = "Router";
                  }
                  else if (Int32.Parse(Resp) == 2)
                  {
                    DT = "End Device";
                  }
                  else
                  {
                    DT = "Repeater";
                  }
                  this.tboxDeviceType.Text = DT;
                  break;
                case (int)ZigbeeCmd.PanID:
                  // The payload is read as hex; for example, "1234" gives 0x1234, which the hex
                  // box shows as 1234.
                  this.numPanID.Value = Int32.Parse(Resp, System.Globalization.NumberStyles.HexNumber);
                  break;
                case (int)ZigbeeCmd.ToOBDAVIOMap:
                  // Each byte of the payload is one OBDAVIO child, shown as the hex digits and then
                  // the decimal value. For example "1A" shows as "1A (26)".
                  for (int j = 0; j < Resp.Length; j += 2)
                  {
                    this.lstOBDAVIOChildren.Items.Add(Resp.Substring(j,2) + " (" + (Int32.Parse(Resp.Substring(j,2), System.Globalization.NumberStyles.HexNumber)).ToString() + ")");
                  }
                  break;
                case (int)ZigbeeCmd.DiscoveryInterval:
                  // Read as hex; for example, "001E" gives 30. A value above the box maximum of
                  // 255 throws, and the catch below reports it.
                  this.numDiscoveryInterval.Value = Int32.Parse(Resp, System.Globalization.NumberStyles.HexNumber);
                  break;
                case (int)ZigbeeCmd.LongAddress:
                  // The payload is taken as two-character bytes and put back in reverse order; for
                  // example, "0102030405060708" becomes "0807060504030201".
                  string[] tmparray = new string[Resp.Length / 2];
                  for (int j = 0; j < Resp.Length; j += 2)
                  {
                    tmparray[j / 2] = (Resp.Substring(j, 2));
                  }

                  Array.Reverse(tmparray);
                  string reversedresp = "";

                  for (int j = 0; j < tmparray.Length; j++)
                  {
                    reversedresp += tmparray[j];
                  }
                  try
                  {
                    // Parsing and reformatting drops leading zeros, so "0807060504030201" shows as
                    // "807060504030201". Text that does not fit in 64 bits makes the parse fail,
                    // and the reversed text is then shown as it is.
                    long temp = Int64.Parse(reversedresp, System.Globalization.NumberStyles.HexNumber);
                    this.txtIEEEAddress.Text = temp.ToString("X");

                  }
                  catch (Exception)
                  {
                    this.txtIEEEAddress.Text = reversedresp;
                  }
                  break;
                case (int)ZigbeeCmd.ChannelList:
                  // Only the first eight payload characters are read as a big-endian 32-bit value;
                  // fewer than eight throws and is reported by the catch. Invoke is made from the
                  // UI thread, so each update runs straight away. For example, "00008800" checks
                  // only boxes 11 and 15.
                  UInt32 tempchan =  HexAsciiString_To_UINT32(Resp);
                cbox11.Invoke(new EventHandler(delegate { cbox11.Checked = ((tempchan & 0x00000800) >> 11) == 1; }));

                cbox12.Invoke(new EventHandler(delegate { cbox12.Checked = (((tempchan & 0x00001000) >> 12) == 1); }));
                cbox13.Invoke(new EventHandler(delegate { cbox13.Checked = (((tempchan & 0x00002000) >> 13) == 1); }));
                cbox14.Invoke(new EventHandler(delegate { cbox14.Checked = (((tempchan & 0x00004000) >> 14) == 1); }));
                cbox15.Invoke(new EventHandler(delegate { cbox15.Checked = (((tempchan & 0x00008000) >> 15) == 1); }));
                cbox16.Invoke(new EventHandler(delegate { cbox16.Checked = (((tempchan & 0x00010000) >> 16) == 1); }));
                cbox17.Invoke(new EventHandler(delegate { cbox17.Checked = (((tempchan & 0x00020000) >> 17) == 1); }));
                cbox18.Invoke(new EventHandler(delegate { cbox18.Checked = (((tempchan & 0x00040000) >> 18) == 1); }));
                cbox19.Invoke(new EventHandler(delegate { cbox19.Checked = (((tempchan & 0x00080000) >> 19) == 1); }));
                cbox20.Invoke(new EventHandler(delegate { cbox20.Checked = (((tempchan & 0x00100000) >> 20) == 1); }));
                cbox21.Invoke(new EventHandler(delegate { cbox21.Checked = (((tempchan & 0x00200000) >> 21) == 1); }));
                cbox22.Invoke(new EventHandler(delegate { cbox22.Checked = (((tempchan & 0x00400000) >> 22) == 1); }));
                cbox23.Invoke(new EventHandler(delegate { cbox23.Checked = (((tempchan & 0x00800000) >> 23) == 1); }));
                cbox24.Invoke(new EventHandler(delegate { cbox24.Checked = (((tempchan & 0x01000000) >> 24) == 1); }));
                cbox25.Invoke(new EventHandler(delegate { cbox25.Checked = (((tempchan & 0x02000000) >> 25) == 1); }));
                  break;
                case (int)ZigbeeCmd.RequestLQI:
                  // The first two hex digits are the LQI, shown in decimal, and the rest is the
                  // source address; for example, "FF1A2B" shows LQI 255 from source "1A2B".
                  this.txtLQI.Text = (Int32.Parse(Resp.Substring(0, 2), System.Globalization.NumberStyles.HexNumber)).ToString();
                  this.txtScrAddLQI.Text = checkHexLength(Resp.Substring(2), 4);
                  break;
                case (int)ZigbeeCmd.OperatingChannel:
                  // The first two payload characters are skipped and the rest is read as hex; for
                  // example, "000F" shows channel 15.
                  this.txtOperatingCh.Text = (Int32.Parse(Resp.Substring(2), System.Globalization.NumberStyles.HexNumber)).ToString();
                  break;
                case (int)ZigbeeCmd.ShortAddress:
                  // Writing the address runs ValueChanged, which clears every other result box,
                  // including any already filled by replies earlier in this same batch.
                  this.numZigbeeAddress.Value = Int32.Parse(checkHexLength(Resp,4), System.Globalization.NumberStyles.HexNumber);
                  break;
              }
            }
          }
          catch (Exception)
          {
            // Any parse or range error inside the switch shows one message for that reply, and
            // processing moves on to the next pair.
            MessageBox.Show("Error processing response");
          }
        }
        else if (Req.Substring(5, 1) == ZBCOMMANDLETTER.ToUpper())       // Command
        {
          // For a set request, only a trimmed reply of "A" counts as success. Anything else pops a
          // message, once per reply in respList.
          if (Resp.Trim() != "A")
          {
            // "N01" anywhere in a failed set reply gets the not-available message; any other text,
            // including an empty padded reply, shows the request next to what came back.
            if (Resp.Contains("N01"))
            {
              MessageBox.Show("Command not available!");
            }
            else
            {
              MessageBox.Show("Request (" + Req + ")( " + Resp + ")has not responded!");
            }
          }
        }
      }
    }

    // Converts binary data to hexcodes in ascii 
    private char Nibble_To_ASCII(byte data)
    {
      // Only the low four bits are used, so the result is always one of '0' to '9' or 'A' to 'F';
      // for example, 0xC gives 0x0C - 0x0A + 0x41 = 'C'.
      byte tmp;
      tmp = (byte)(data & 0xf);
      if(tmp >= 0 && tmp <= 9)
      {
        return Convert.ToChar(tmp + 0x30);
      }
      else
      {
        return Convert.ToChar(tmp - 0x0a + 0x41);
      }
    }

    /// <summary>
    /// Accepts '0' to '9', 'a' to 'f' and 'A' to 'F'; every other character is rejected.
    /// </summary>
    private Boolean Valid_HexAscii(char data)
    {
      if ((data >= 0x30) && (data <= 0x39))
        return true;
      else if ((data >= 0x61) && (data <= 0x66))
        return true;
      else if ((data >= 0x41) && (data <= 0x46))
        return true;
      else
        return false;
    }

    /// <summary>
    /// Checks every character; an empty string has none to fail, so it returns true.
    /// </summary>
    private Boolean Valid_HexAsciiString(String s)
    {
      for (int i = 0; i < s.Length; i++)
      {
        if (!Valid_HexAscii(s[i]))
          return false;
      }
      return true;
    }

    // Converts hexcodes in ascii to binary data 
    private byte ASCII_To_Nibble(char data)
    {
      // Reads hex digits in either case; any other character maps to 0 without an error, so 'G'
      // counts as 0.
      if ((data >= 0x30) && (data <= 0x39))
        return (byte)((data) - 0x30);
      else if ((data >= 0x61) && (data <= 0x66))
        return (byte)((data) - 0x61 + 10);
      else if ((data >= 0x41) && (data <= 0x46))
        return (byte)((data) - 0x41 + 10);
      else
        return 0;
    }

    /// <summary>
    /// Reads the first four characters as a big-endian 16-bit value; for example, "1A2B" gives
    /// 0x1A2B. Extra characters are ignored, and a shorter string throws an index exception.
    /// </summary>
    private UInt16 HexAsciiString_To_UINT16(String s)
    {
      return (UInt16)((UInt16)(ASCII_To_Nibble(s[0]) << 12) +
                     (UInt16)(ASCII_To_Nibble(s[1]) << 8) +
                     (UInt16)(ASCII_To_Nibble(s[2]) << 4) +
                             (ASCII_To_Nibble(s[3])));
    }

    /// <summary>
    /// Reads the first two characters as one byte value, from 0 to 255, returned in a UInt16; for
    /// example, "9C" gives 156.
    /// </summary>
    private UInt16 HexAsciiString_To_UINT8(String s)
    {
      return (UInt16)((UInt16)(ASCII_To_Nibble(s[0]) << 4) +
                             (ASCII_To_Nibble(s[1])));
    }

    /// <summary>
    /// Reads the first eight characters as a big-endian 32-bit value. Non-hex characters count as
    /// 0, so they never throw, but a string shorter than eight characters does.
    /// </summary>
    private UInt32 HexAsciiString_To_UINT32(String s)
    {
      return ((UInt32)ASCII_To_Nibble(s[0]) << 28) +
             ((UInt32)ASCII_To_Nibble(s[1]) << 24) +
             ((UInt32)ASCII_To_Nibble(s[2]) << 20) +
             ((UInt32)ASCII_To_Nibble(s[3]) << 16) +
             ((UInt32)ASCII_To_Nibble(s[4]) << 12) +
             ((UInt32)ASCII_To_Nibble(s[5]) <<  8) +
             ((UInt32)ASCII_To_Nibble(s[6]) <<  4) +
                      (ASCII_To_Nibble(s[7]));
    }

    /// <summary>
    /// Always gives two upper-case digits; for example, 0x9C gives "9C" and 0x05 gives "05".
    /// sendCommand uses this for the frame checksum.
    /// </summary>
    private String UINT8_To_HexString(byte data)
    {
      String s = "";
      s += Nibble_To_ASCII((byte)((data & 0xf0) >> 4));
      s += Nibble_To_ASCII((byte)(data & 0xf));
      return s;
    }

    /// <summary>
    /// Negative values are written as their absolute value. Non-negative values get 32768 added,
    /// which in the default unchecked context sets the top bit. For example, 5 gives "8005" and -5
    /// gives "0005". Math.Abs throws OverflowException for Int16.MinValue.
    /// </summary>
    private String SINT16_To_HexString(Int16 data)
    {
      String s = "";
      if (data < 0)
      {
        data = (Int16)Math.Abs(data);
      }
      else
      {
        data = (Int16)(data + 32768);
      }

      s += Nibble_To_ASCII((byte)((data & 0xf000) >> 12));
      s += Nibble_To_ASCII((byte)((data & 0x0f00) >> 8));
      s += Nibble_To_ASCII((byte)((data & 0x00f0) >> 4));
      s += Nibble_To_ASCII((byte)((data & 0x000f)));
      
      return s;
    }
    /// <summary>
    /// Four upper-case digits with leading zeros; for example, 0x00FF gives "00FF".
    /// </summary>
    private String UINT16_To_HexString(UInt16 data)
    {
      String s = "";
      s += Nibble_To_ASCII((byte)((data & 0xf000) >> 12));
      s += Nibble_To_ASCII((byte)((data & 0x0f00) >> 8));
      s += Nibble_To_ASCII((byte)((data & 0x00f0) >> 4));
      s += Nibble_To_ASCII((byte)((data & 0x000f)));
      return s;
    }
    /// <summary>
    /// Eight upper-case digits, most significant nibble first; for example, 0x00008800 gives
    /// "00008800".
    /// </summary>
    private String UINT32_To_HexString(UInt32 data)
    {
      String s = "";
      s += Nibble_To_ASCII((byte)((data & 0xf0000000) >> 28));
      s += Nibble_To_ASCII((byte)((data & 0x0f000000) >> 24));
      s += Nibble_To_ASCII((byte)((data & 0x00f00000) >> 20));
      s += Nibble_To_ASCII((byte)((data & 0x000f0000) >> 16));
      s += Nibble_To_ASCII((byte)((data & 0x0000f000) >> 12));
      s += Nibble_To_ASCII((byte)((data & 0x00000f00) >> 8));
      s += Nibble_To_ASCII((byte)((data & 0x000000f0) >> 4));
      s += Nibble_To_ASCII((byte)(data & 0x0000000f));
      return s;
    }

    /// <summary>
    /// Only replaces the port this page writes to. pollView keeps the port it was given in the
    /// constructor, and the one-stop-bit setting is not applied to the new port.
    /// </summary>
    public void SetSerial(SerialPort Serial)
    {
      Serial_Port = Serial;
    }

    /// <summary>
    /// Sets the gap between queued sends. The Stop button later overwrites it with 200 ms.
    /// </summary>
    public void SetMessageSpeed(int Speed)
    {
      ZigBeeTimer.Interval = Speed;
    }

    /// <summary>
    /// Cmd type 
    /// </summary>
    private enum ZigbeeCmd
    {
      Children = 0x00,
      FirmwareVersion = 0x01,
      DeviceType = 0x02,
      PanID = 0x03,
      ToOBDAVIOMap = 0x04,
      ErrorReportingLevel = 0x05,
      DiscoveryInterval = 0x06,
      LongAddress = 0x07,
      ChannelList = 0x08,
      MaxMemoryBlocksAlocated = 0x09,
      MemoryBlocksAlocated = 0x0A,
      FreeMemoryBlocks = 0x0B,
      MemoryBytesAlocated = 0x0C,
      RequestLQI = 0x0D,
      ResetNetwork = 0x0E,
      ClearSWReset = 0x0F,
      SWReset = 0x10,
      NeighborLQI = 0x11,
      RoutingTable = 0x12,
      TCStoZigbeeMap = 0x13,
      MemoryAllocationResetCounter = 0x14,
      ClearMemoryAllocationResetCounter = 0x15,
      OperatingChannel = 0x16,
      ShortAddress = 0x17,
      None = 0xFF,
    };
  }
}
