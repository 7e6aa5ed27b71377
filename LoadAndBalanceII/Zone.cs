/*
 * Zone is a tab page that groups controllers which share serial ports. It keeps one PortManager
 * per port in portManagerTable, plus a thread for each manager it creates itself. A repeating
 * refresh timer queues each controller's monitor or full-read messages on its port's manager.
 * Responses arrive on the manager thread, are marshalled onto the UI thread and are dispatched to
 * the MessageHandler that queued them. Four override timers replay group overrides chosen on two
 * OverrideFunctions panels, one per monitor half, and a shared PID routine computes analog
 * outputs. Constructors open ports and build managers, but threads and polling begin only when
 * Start runs.
 */
using System;
using System.Xml;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace LoadAndBalanceII
{
    // Zone is a class that provides a way for a single serial port to be 
    // accesssed by more than one controller management tool. Zone extends
    // the base class TabPage so it can be embeded in a Tabed control.  
    // The Zone instantiates the port manager class (PortManager.cs ) which gives
    // it the methods to communicate with the serial port and its responses 
    // asynchronously using a timer thread.  

    class Zone : TabPage, MessageHandler
    {
        /// <summary>
        /// Host form for the PortMapper that is shown when a saved port cannot be opened; it is
        /// created once in init and hidden again after the ports are mapped.
        /// </summary>
        private Form popUpWindow;

        /// <summary>
        /// Raised by closeButton_Click after the zone has released its port managers and disabled
        /// its timers; that release happens only when this event has a subscriber.
        /// </summary>
        public event ClosePress CloseClick;

        /// <summary>
        /// Rubber-band state: down is set on mouse-down in a monitor half and cleared on mouse-up,
        /// and rx, ry hold the anchor corner, which MouseMove shifts when the pointer goes left of
        /// or above it.
        /// </summary>
        private bool down;
        private int rx, ry;
        private Pen myPen;
        /// <summary>
        /// Current selection rectangle in panel coordinates, reset to zero size and origin on every
        /// mouse-up.
        /// </summary>
        private Rectangle selRectangle;

        private Label groupPgmLabel;
        private Label controlTypeLabel;
        private ComboBox controllerSelect;
        private FlowLayoutPanel groupProgramPanel;
        private TabControl functionTabs;
        private TabPage monitorTab;
        private TabPage programTab;
        private TabPage overrideTab;

        /// <summary>
        /// The controller being dragged, set by a controller's mouse-down and cleared on mouse-up;
        /// while it is set, MouseMove moves it to the pointer.
        /// </summary>
        private Controller currPoint;
        private ArrayList controllerList;
        /// <summary>
        /// Maps each controller's hash code to the CheckBox, labelled with the controller's name,
        /// that selects it for group programming.
        /// </summary>
        private Hashtable controlCheckTable;
        /// <summary>
        /// Entries are added under the manager's own hash code but looked up everywhere by the port
        /// name's hash code, so every lookup relies on those two values being equal.
        /// </summary>
        private Hashtable portManagerTable;

        private Panel mainPanel;
        /// <summary>
        /// Panel ovrdFunctions (Index 0) drives the controllers in monitorPanel.Panel1 and the
        /// Group1 lists; ovrdFunctions2 (Index 1) drives Panel2 and the Group2 lists, and Index
        /// also selects the slot in the two-element arrays below.
        /// </summary>
        private OverrideFunctions ovrdFunctions;
        private OverrideFunctions ovrdFunctions2;

        /// <summary>
        /// Threads created for managers this zone opened; Start starts each one that is not alive.
        /// </summary>
        private ArrayList threadList;
        /// <summary>
        /// Controllers currently under override, one list per controller type and per override
        /// panel, filled when that panel switches on and cleared when it switches off.
        /// </summary>
        private ArrayList ovrd1025Group1;
        private ArrayList ovrd1018Group1;
        private ArrayList ovrd1143Group1;
        private ArrayList ovrd2182Group1;
        private ArrayList ovrd1025Group2;
        private ArrayList ovrd1018Group2;
        private ArrayList ovrd1143Group2;
        private ArrayList ovrd2182Group2;

        private ArrayList groupProgramList;
        private ArrayList buttonList;
        /// <summary>
        /// ProgramDisplaySections waiting for a group write to finish; ProcessWriteResponse
        /// dequeues the oldest on each write response addressed to the zone.
        /// </summary>
        private System.Collections.Queue writeAllQueue;

        /// <summary>
        /// refreshTimer drives polling, and each override timer re-runs its type's override for
        /// both panels on every tick while it is enabled.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.Timer ovrd1025Timer;
        private System.Windows.Forms.Timer ovrd1018Timer;
        private System.Windows.Forms.Timer ovrd1143Timer;
        private System.Windows.Forms.Timer ovrd2182Timer;

        private System.Windows.Forms.SplitContainer monitorPanel;
        private System.Windows.Forms.TabControl programPanel;

        /// <summary>
        /// Set by Pause; a refresh tick that sees it returns without restarting the timer.
        /// </summary>
        private bool paused;
        /// <summary>
        /// Layout cursor exposed through the CurrentController properties; this class only
        /// initializes it to 15, 15 and row 0.
        /// </summary>
        private int controlX, controlY;
        private int rows;

        /// <summary>
        /// Per-panel SZ1025B state indexed by OverrideFunctions.Index. UseSZ1025InternalPID mirrors
        /// the panel's setting on each pass, CommandJOverrideSent says the min/max CFM messages
        /// were already sent for the current type, and previous1025OvrdType detects a type change.
        /// </summary>
        private bool[] UseSZ1025InternalPID = { true, true };
        private bool[] CommandJOverrideSent = { false, false };
        private Override1025Type[] previous1025OvrdType = new Override1025Type[2];

        /// <summary>
        /// CommandJWrittenCurrently is set when the current pass actually queued min/max CFM
        /// messages, and CommandJLastTimeStamp records when, in getTimeStamp seconds.
        /// </summary>
        private bool[] CommandJWrittenCurrently = { false, false };
        private double[] CommandJLastTimeStamp = { 0.0, 0.0 };
        /// <summary>
        /// After 180 seconds the min/max CFM messages are sent again even when the override type
        /// has not changed.
        /// </summary>
        const double COMJ_OVERRIDE_SECONDS = 3 * 60; // 3 min * 60 secs

        /// <summary>
        /// Holds the writer last given to writeXML.
        /// </summary>
        private XmlWriter writer;
        #region Serial Port Instantiation

        // This constructor was used to add a serial port 
        // manager that contains 1 or more serial ports 
        // (typically 1 port contatins more than 1 controller)

        public Zone()
        {
            // Creates an empty zone with no port managers; nothing is polled until controllers and
            // managers are added and Start runs.
            init();
        }

        public Zone(ArrayList serialPortList)
        {
            // init must run first because it builds portManagerTable, threadList and the timers
            // used here.
            init();
            for (int i = 0; i < serialPortList.Count; i++ )
            {
                SerialPort portHandle = (SerialPort)serialPortList[i];
                // An already-open port is reused as is; Open can throw, and this constructor does
                // not catch it.
                if (!portHandle.IsOpen)
                {
                    portHandle.Open();
                }
                PortManager mgr = new PortManager(portHandle);
                portManagerTable.Add(mgr.GetHashCode(), mgr);
                // The thread is only created here and is launched by Start, so no port traffic
                // happens before Start.
                Thread thr = new Thread(new ThreadStart(mgr.StartPort));
                // Responses from every manager go to one handler, which marshals them onto the UI
                // thread.
                mgr.MessageReadyEvent += new ResponseListReady(myPortManager_MessageReadyEvent);
                threadList.Add(thr);
            }
        }

        // Injecting zone with pre-existing port nodes.
        // Each controller in a zone contains information about it's serial port.  
        // Controllers will either seek ports that are already managed or will create 
        // a new port manager for the port.
        public Zone(XmlNode zoneNode, string[] availablePorts)
        {
            // Reads the Name and Controllers children of a saved Zone element, the layout writeXML
            // produces, builds each controller through ControllerFactory, then makes sure every
            // controller's port has a manager.
            XmlNodeList nList = zoneNode.ChildNodes;
            ControllerFactory controlFact = ControllerFactory.Instance;
            init();

            foreach (XmlNode node in nList)
            {
                switch (node.Name)
                {
                    case "Name":
                        this.Text = node.InnerText;
                        break;
                    case "Controllers":
                        foreach (XmlNode cNode in node.ChildNodes)
                        {
                            if (cNode.Name.Equals("Panel1"))
                            {
                                foreach (XmlNode Panel1 in cNode.ChildNodes)
                                {
                                    // Under Panel1, only elements named Controller are built; any
                                    // other child is skipped.
                                    if (Panel1.Name.Equals("Controller"))
                                    {
                                        Controller control = controlFact.getController(Panel1);
                                        this.addController(control);
                                    }
                                }
                            }
                            else if (cNode.Name.Equals("Panel2"))
                            {
                                // Every Panel2 child is treated as a controller. addController
                                // first places it in Panel1, and adding it to Panel2 afterwards
                                // moves it, since a control has only one parent.
                                foreach (XmlNode Panel2 in cNode.ChildNodes)
                                {
                                    Controller control = controlFact.getController(Panel2);
                                    this.addController(control);
                                    monitorPanel.Panel2.Controls.Add(control);
                                }
                            }
                        }
                        break;
                }
            }
            // alert records whether any port failed to open; renaming collects, in first-seen
            // order, the names of all ports that had no manager yet, for the PortMapper.
            bool alert = false;
            ArrayList renaming = new ArrayList();
            foreach (Controller c in controllerList)
            {

                // A later controller on the same port finds the manager created for an earlier
                // one, so each distinct port gets one manager; three controllers on two ports
                // create two managers and two threads.
                if (!portManagerTable.ContainsKey(c.PortName.GetHashCode()))
                {
                    try
                    {
                        // The name is recorded before the port is opened, so it is listed even
                        // when its port then opens successfully.
                        if (!renaming.Contains(c.PortName))
                        {
                            renaming.Add(c.PortName);
                        }
                        SerialPort portHandle = new SerialPort(c.PortName);
                        if (!portHandle.IsOpen)
                        {
                            portHandle.Open();
                        }
                        PortManager mgr = new PortManager(portHandle);
                        portManagerTable.Add(mgr.GetHashCode(), mgr);
                        Thread thr = new Thread(new ThreadStart(mgr.StartPort));
                        mgr.MessageReadyEvent += new ResponseListReady(myPortManager_MessageReadyEvent);
                        threadList.Add(thr);
                    }
                    catch (Exception)
                    {
                        // A failed open only sets the flag, and the remaining controllers are
                        // still tried.
                        alert = true;
                    }
                }
            }
            // On any failure the zone waits for the user to remap ports, and map_OnPortsMapped
            // then creates the missing managers and calls Start; otherwise polling starts at once.
            if (alert)
            {
                PortMapper pm = new PortMapper((string[])renaming.ToArray(typeof(string)), availablePorts);
                pm.OnPortsMapped += new PortsMapped(map_OnPortsMapped);
                popUpWindow.StartPosition = FormStartPosition.CenterParent;
                popUpWindow.Controls.Add(pm);
                popUpWindow.Size = pm.Size;
                popUpWindow.Height = pm.Height + 40;
                popUpWindow.Show();
                popUpWindow.Focus();
                popUpWindow.TopMost = true;
            }
            else
            {
                Start();
            }
        }

        // This constructor is used with the Add Controller Tool when you want to add a controller
        // to a new port.
        public Zone(PortManager manager)
        {
            // Shares a manager already owned elsewhere. RefCount is raised so that closing this
            // zone does not stop the manager while other owners hold it, and no thread is added,
            // so Start does not start one for it.
            init();
            manager.RefCount++;
            portManagerTable.Add(manager.GetHashCode(), manager);
            manager.MessageReadyEvent += new ResponseListReady(myPortManager_MessageReadyEvent);
        }

        // ports have been renamed for each controller, fixed the controller, must also create 
        // the PortManager and start it.

        void map_OnPortsMapped(Dictionary<string, string> map)
        {
            // map is keyed by the trimmed old port name. A controller whose name is missing keeps
            // its name, shows a message box and gets no manager. Every other controller is renamed
            // and, unless a manager for the new name already exists, gets a new manager and
            // thread. Open failures show a message and the loop continues; Start runs in every
            // case.
            this.popUpWindow.Hide();
            foreach (Controller c in controllerList)
            {
                bool oldname = false;
                if (map.ContainsKey(c.PortName.Trim()))
                    c.PortName = map[c.PortName.Trim()];
                else
                {
                    MessageBox.Show("SerialPort not in list " + c.PortName);
                    oldname = true;
                }
                try
                {
                    if (!portManagerTable.ContainsKey(c.PortName.GetHashCode()) && !oldname)
                    {
                        SerialPort portHandle = new SerialPort(c.PortName);
                        if (!portHandle.IsOpen)
                        {
                            portHandle.Open();
                        }
                        PortManager mgr = new PortManager(portHandle);
                        portManagerTable.Add(mgr.GetHashCode(), mgr);
                        Thread thr = new Thread(new ThreadStart(mgr.StartPort));
                        mgr.MessageReadyEvent += new ResponseListReady(myPortManager_MessageReadyEvent);
                        threadList.Add(thr);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error initializing one or more serial ports " + "\r\n\r\n" + ex);
                }
            }
            Start();
        }

        /// <summary>
        /// Adds managers to the table only: RefCount is unchanged, MessageReadyEvent is not
        /// subscribed and no thread is queued. Hashtable.Add throws if an entry with the same hash
        /// code already exists.
        /// </summary>
        public void addPortManagerList(PortManager[] portManagers)
        {
            foreach (PortManager pm in portManagers)
            {
                portManagerTable.Add(pm.GetHashCode(), pm);
            }
        }
        #endregion

        #region  Initialization

        /// <summary>
        /// Shared setup for every constructor. InitializeComponent must run before anything touches
        /// functionTabs, monitorPanel or the override panels, and the timers must exist before
        /// addController, which lengthens refreshTimer.Interval. Layout is suspended for the whole
        /// setup and resumed at the end.
        /// </summary>
        private void init()
        {
            SuspendLayout();
            popUpWindow = new Form();
            down = false;
            myPen = new Pen(Color.Black);
            selRectangle = new Rectangle(0, 0, 0, 0);
            controlY = 15;
            controlX = 15;
            rows = 0;
            currPoint = null;
            this.InitializeComponent();
            this.Controls.Add(this.functionTabs);
            controllerList = new ArrayList();
            controlCheckTable = new Hashtable();
            portManagerTable = new Hashtable();
            threadList = new ArrayList();
            ovrd1025Group1 = new ArrayList();
            ovrd1018Group1 = new ArrayList();
            ovrd1143Group1 = new ArrayList();
            ovrd2182Group1 = new ArrayList();
            ovrd1025Group2 = new ArrayList();
            ovrd1018Group2 = new ArrayList();
            ovrd1143Group2 = new ArrayList();
            ovrd2182Group2 = new ArrayList();
            writeAllQueue = new System.Collections.Queue();
            groupProgramList = new ArrayList();
            buttonList = new ArrayList();

            // Refresh Timer- set refresh interval to 1000 millisecs
            // and start it.  After the read responses are handled, increment
            // it by 1 second add more time for more complicated updates.

            refreshTimer = new System.Windows.Forms.Timer();
            // Starting value only: addController adds 1000 ms per controller, and each refresh
            // tick recomputes the interval.
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Elapsed);

            // ovrd1025Timer = Simple timer to kick off a controller
            // set value to check then stop timer when overrides are complete.

            ovrd1025Timer = new System.Windows.Forms.Timer();
            // When an override is switched on, each override timer's interval is reset from
            // refreshTimer.Interval, so these 1000 ms values apply only until then.
            ovrd1025Timer.Interval = 1000;
            ovrd1025Timer.Tick += new EventHandler(onOvrd1025TimerElapsed);

            ovrd1018Timer = new System.Windows.Forms.Timer();
            ovrd1018Timer.Interval = 1000;
            ovrd1018Timer.Tick += new EventHandler(onOvrd1018TimerElapsed);

            ovrd1143Timer = new System.Windows.Forms.Timer();
            ovrd1143Timer.Interval = 1000;
            ovrd1143Timer.Tick += new EventHandler(onOvrd1143TimerElapsed);

            ovrd2182Timer = new System.Windows.Forms.Timer();
            ovrd2182Timer.Interval = 1000;
            ovrd2182Timer.Tick += new EventHandler(onOvrd2182TimerElapsed);

            monitorPanel.Panel1.AutoScroll = true;
            monitorPanel.Panel2.AutoScroll = true;

            //Initialize the monitor panel and add it.
            mainPanel.Height = this.Height - ovrdFunctions.Height;
            // The split monitor view becomes mainPanel's content and mainPanel joins the page.
            mainPanel.Controls.Add(monitorPanel);
            this.Controls.Add(mainPanel);

            // Right-click menu on the monitor view with two items: close the zone, or clear every
            // controller's check.
            this.monitorPanel.ContextMenu = new ContextMenu();
            MenuItem closeMenuItem = new MenuItem("Close Zone");
            closeMenuItem.Click += new EventHandler(this.closeButton_Click);
            monitorPanel.ContextMenu.MenuItems.Add(closeMenuItem);
            MenuItem deselect = new MenuItem("Unselect all controlls");
            deselect.Click += new EventHandler(this.deselectItem_Click);
            monitorPanel.ContextMenu.MenuItems.Add(deselect);
            //END init monitor panel
            this.HandleDestroyed += new EventHandler(ZoneTab_HandleDestroyed);

            // Both monitor halves share the same mouse handlers, which use sender to tell the
            // halves apart.
            this.monitorPanel.Panel1.MouseUp += new MouseEventHandler(Controller_MouseUp);
            this.monitorPanel.Panel2.MouseUp += new MouseEventHandler(Controller_MouseUp);

            this.monitorPanel.Panel1.MouseMove += new MouseEventHandler(monitorPanel_MouseMove);
            this.monitorPanel.Panel2.MouseMove += new MouseEventHandler(monitorPanel_MouseMove);
            this.controllerSelect.SelectedIndexChanged += new EventHandler(controllerSelect_SelectedIndexChanged);


            this.monitorPanel.Panel1.MouseDown += new MouseEventHandler(monitorPanel_MouseDown);
            this.monitorPanel.Panel2.MouseDown += new MouseEventHandler(monitorPanel_MouseDown);
            this.Resize += new EventHandler(Zone_Resize);


            //END init from InitializeComponent
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
                  AnchorStyles.Left | AnchorStyles.Right;
            paused = false;

            ResumeLayout();
            // No communications window exists yet; addComMessage creates one on demand.
            MessageWindow = null;
            MessageAlive = false;
        }

        #endregion

        #region Message Handling GUI
        /// <summary>
        /// The single window that collects bad-communication messages; MessageAlive says whether it
        /// is open.
        /// </summary>
        ComMsg MessageWindow;
        bool MessageAlive;


        /// <summary>
        /// Clears both fields so that the next addComMessage opens a fresh window.
        /// </summary>
        public void  setComMsgClosed()
	    {
 		    MessageAlive=false;
            MessageWindow = null;
	    }

        private void createMessageWindow()
        {

            if (!MessageAlive)
            {
                MessageWindow = new ComMsg(this);
                MessageAlive = true;
                MessageWindow.Show();
            }
        }

        /// <summary>
        /// Prefixes each message with the current local date and time, opening the window first if
        /// needed.
        /// </summary>
        public void addComMessage(string text)
        {
            if (!MessageAlive)
            {
                createMessageWindow();
            }
            MessageWindow.addMessage(DateTime.Now.ToString() + " : " + text);
        }
        #endregion

        #region Menus and Items handlers
        // Deselect all controllers that are checked - simple.

        private void deselectItem_Click(object sender, EventArgs e)
        {
            foreach (Controller c in controllerList)
                c.Checked = false;
        }

        // initializes the rubberband for multiple selection

        private void monitorPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the anchor corner; MouseMove grows the rectangle from here while down is
            // true.
            down = true;
            rx = e.X;
            ry = e.Y;
        }


        // handles moving the primary view (monitor)
        
        private void Zone_Resize(object sender, EventArgs e)
        {
            // Both views take the page size less the tab strip and a 10-pixel margin; a 1000 by
            // 600 page with a 140-pixel tab strip gives 990 by 450.
            this.monitorPanel.Size = new System.Drawing.Size(this.Width - 10, this.Height - (functionTabs.Height + 10));
            this.programPanel.Size = new System.Drawing.Size(this.Width - 10, this.Height - (functionTabs.Height + 10));
        }

        #endregion

        #region Controller Handling

        // The method to add a controller to the zone.
        //
        public void addController(Controller control)
        {
            // Every controller must pass through here: it joins Panel1, controllerList and
            // controlCheckTable, its read and write requests are routed to its port's manager, and
            // its close event removes it again. Its check box stays disabled until the override
            // tab is shown.
            control.OnMouseUp += new MouseButtonUp(Controller_MouseUp);
            control.OnMouseDown += new MouseButtonDown(myControler_MouseDown);
            monitorPanel.Panel1.Controls.Add(control);
            control.CheckEnabled = false;
            controllerList.Add(control);
            CheckBox cb = new CheckBox();
            cb.Text = control.ControllerName;
            controlCheckTable.Add(control.GetHashCode(), cb);
            control.SerialReadMessageRequest += new ReadMessageRequestReady(onControllerSerialReadMessageRequest);
            control.SerialWriteMessageRequest += new WriteMessageRequestReady(onControllerSerialWriteMessageRequest);
            control.ControlClosed += new ControllerClosed(control_ControlClosed);
            // Each controller lengthens the first refresh wait by one second, so three controllers
            // give 4000 ms; later ticks replace this value.
            refreshTimer.Interval += 1000;
        }

        public Controller[] getControllerList()
        {
            // Returns a new array, so changing it does not change the zone's list.
            return (Controller[])controllerList.ToArray(typeof(Controller));
        }

        #endregion
        #region  PID

        // get the time since 1/1/1970 8:00:00 AM
        private double getTimeStamp()
        {
            // Returns the seconds elapsed since the fixed moment parsed below, in local time;
            // callers use only differences between two stamps. The string is parsed with the
            // current culture's date rules.
            DateTime now = DateTime.Now;
            DateTime start = Convert.ToDateTime("1/1/1970 8:00:00 AM");
            return (now.Subtract(start)).TotalSeconds;
        }


        /**
         * 
         * Computes a correction value for the output of a controller based upon the
         * current error (proportional), the integral or sum of all errors over time,
         * and the derivative or slope of the error curve over time, using the three
         * saved error samples of the controller and the time since its last timestamp.
         * The errors are normalized by the given span and the integral is clamped
         * between -5 and 25.
         */
        public double doControllerPID(Controller c, double error, double span)
        {
            double sum, slope, area;
            // errors[0..2] are the three saved samples, which callers fill in index order, so
            // errors[2] is the newest. deltaTime is the seconds since c.TimeStamp, which callers
            // set when an override starts and after each completed step.
            double[] errors = c.getErrorArray();
            double deltaTime = getTimeStamp() - c.TimeStamp;
            double result;
            // A negative span is made positive and a zero span becomes 1.0, so the divisions by
            // span below stay finite.
            if (span < 0.0)
                span = -span;
            if (span == 0)
                span = 1.0;

            // sum is the mean error, slope is the three-point backward difference with step
            // deltaTime, and area is Simpson's rule over deltaTime. Example: errors 10, 20, 30
            // with deltaTime 2 and span 100 give mean 20, slope 5 and area 40, which become 0.2,
            // 0.025 and 0.024 after the gains below.
            sum = (errors[2] + errors[1] + errors[0]) / 3.0;
            slope = ((3.0 * errors[2]) - (4.0 * errors[1]) + errors[0]) / (2.0 * deltaTime);
            area = (errors[0] + 4.0 * errors[1] + errors[2]) * deltaTime / 6.0;

            sum = (1.0 * (sum / span)); // kp
            area = (0.06 * (area / span)); // ki
            slope = (0.5 * (slope / span)); // kd
            // Only the integral term builds up across calls, and it is stored on the controller;
            // callers seed it from the present output when an override starts.
            c.Integral += area;

            // The stored integral is held within -5 to 25 however long an error lasts. With the
            // example above and a previous Integral of 0, the result is 0.2 + 0.025 + 0.024 =
            // 0.249.
            if (c.Integral < -5.0)
                c.Integral = -5.0;
            if (c.Integral > 25.0)
                c.Integral = 25.0;

            result = (sum + slope + c.Integral);
            // Resets the reference time so that the next call's deltaTime is measured from this
            // step.
            c.TimeStamp = getTimeStamp();
            return result;
        }

        
        // clear the CFM Commandj 1025 Override

        private void clearCFM_ComJOverride(SZ1025B c, ArrayList ovrdMessageList, int GroupIndex)
        {
            // Queues the min/max CFM message for both values of the first flag with the second
            // flag false, and marks the group's messages unsent so the next SZ1025B pass sends
            // them again.
            ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(false, false));
            ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(true, false));
            CommandJOverrideSent[GroupIndex] = false;
        }

        private void override1025MinCFM(SZ1025B c, ArrayList ovrdMessageList, int GroupIndex)
        {
            // Queues only while CommandJOverrideSent is false for the group. It sends the
            // first-flag-true message with false and the first-flag-false message with true, and
            // override1025MaxCFM sends the mirror pair; CommandJWrittenCurrently records that
            // something was queued this pass.
            if (!CommandJOverrideSent[GroupIndex])
            {
                ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(true, false));
                ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(false, true));
                CommandJWrittenCurrently[GroupIndex] = true;
            }
        }

        private void override1025MaxCFM(SZ1025B c, ArrayList ovrdMessageList, int GroupIndex)
        {
            if (!CommandJOverrideSent[GroupIndex])
            {
                ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(false, false));
                ovrdMessageList.Add(c.getMinMaxCFMOverrideMessage(true, true));
                CommandJWrittenCurrently[GroupIndex] = true;
            }
        }

        private void doSZ1025Override(OverrideFunctions ovrdDisplay, ArrayList group, int GroupIndex)
        {
            // Runs one override pass for an SZ1025B group on one panel. AO modes write a fixed
            // analog output. CFM modes either send the min/max CFM messages (panel flag on) or run
            // this class's PID on the measured CFM (flag off), learning the output that holds the
            // setpoint. The per-group flags are updated after the loop, so every controller in the
            // group gets the messages in the same pass.
            bool useInternalPID = false;
            PortManager srlManager;
            double span = 1.0;
            Override1025Type ovrdType = ovrdDisplay.get1025OverrideType();
            UseSZ1025InternalPID[GroupIndex] = ovrdDisplay.getUseSZ1025InternalPID();
            ArrayList ovrdMessages = new ArrayList();
            bool m55OverrideSent = false;

            // The sent flag is cleared when the type changed or 180 seconds have passed since the
            // last write; with a stamp at t = 1000 s, messages are re-sent on any pass from t =
            // 1180 s.
            CommandJWrittenCurrently[GroupIndex] = false;
            if (ovrdType != previous1025OvrdType[GroupIndex] ||
                getTimeStamp()-CommandJLastTimeStamp[GroupIndex]>=COMJ_OVERRIDE_SECONDS)
                CommandJOverrideSent[GroupIndex] = false;

            foreach (SZ1025B c in group)
            {
                // A controller whose port has no manager ends the whole pass: later controllers in
                // the group are not handled and the per-group flags below are not updated.
                if (!portManagerTable.ContainsKey(c.PortName.GetHashCode()))
                {
                    return;
                }
                ovrdMessages.Clear();
                srlManager = (PortManager)portManagerTable[c.PortName.GetHashCode()];
                useInternalPID = false;
                switch (ovrdType)
                {
                    // The AO target is the span scaled by the max position percent. It is inverted
                    // against 20 for reverse-acting cooling or direct-acting heating, and
                    // otherwise offset by 4 for a 4-20 output. Example: span 16 and position 75
                    // give 12, which becomes 8 when inverted or 16 on an uninverted 4-20 output.
                    case Override1025Type.MaxAO:
                        span = c.getAO1Span();
                        span = span * c.AO1MaxPosition / 100.0;
                        if ((c.AO1AquastatAction == AnalogOutputAction.Reverse && c.AO1AquastControlType == AnalogControlType.Cooling)
                                || (c.AO1AquastatAction == AnalogOutputAction.Direct && c.AO1AquastControlType == AnalogControlType.Heating))
                        {
                            span = 20.0 - span;
                        }
                        else if(c.AO1Span == AnalogOutputSpan._4_20)
                        {
                            span += 4.0;
                        }
                        ovrdMessages.Add(c.getAO1OverrideMessage(span));
                        break;
                    case Override1025Type.MinAO:
                        span = c.getAO1Span();
                        span = span * c.AO1MinPosition / 100.0;
                        if ((c.AO1AquastatAction == AnalogOutputAction.Reverse && c.AO1AquastControlType == AnalogControlType.Cooling)
                                || (c.AO1AquastatAction == AnalogOutputAction.Direct && c.AO1AquastControlType == AnalogControlType.Heating))
                        {
                            span = 20.0 - span;
                        }
                        else if (c.AO1Span == AnalogOutputSpan._4_20)
                        {
                            span += 4.0;
                        }
                        ovrdMessages.Add(c.getAO1OverrideMessage(span));
                        break;
                    // With the panel flag off, this class closes the loop itself. When the
                    // setpoint is changing and a learned output exists (above -1), that output is
                    // written at once and also seeds Integral and AO1Value.
                    case Override1025Type.MaxCoolCFM:
                        if (!UseSZ1025InternalPID[GroupIndex])
                        {
                            if (c.CFMSetpoint != c.MaxCoolCFM && c.MaxCoolAO1 > -1)
                            {
                                ovrdMessages.Add(c.getAO1OverrideMessage(c.MaxCoolAO1));
                                // ErrorIndex restarts at -5, so eight samples rather than three
                                // pass before the next PID step, and setError is called with the
                                // negative indexes along the way.
                                c.ErrorIndex = -5;
                                c.Integral = c.MaxCoolAO1;
                                c.AO1Value = c.MaxCoolAO1;
                            }
                            useInternalPID = true;
                        }
                        // The PID span is max minus min CFM, or the max alone when the two are
                        // equal: 800 and 600 give 200, while 500 and 500 give 500. Spans under 100
                        // are raised to 100 before use.
                        c.CFMSetpoint = c.MaxCoolCFM;
                        if (c.MaxCoolCFM == c.MinCoolCFM)
                            span = c.MaxCoolCFM;
                        else
                            span = c.MaxCoolCFM - c.MinCoolCFM;
                        // With the panel flag on, the min/max CFM messages are queued instead, and
                        // the pass is marked so the group's sent flag is set after the loop.
                        if (UseSZ1025InternalPID[GroupIndex])
                        {
                            override1025MaxCFM(c, ovrdMessages, GroupIndex);
                            m55OverrideSent = true;
                        }
                        break;
                    // Same steps as MaxCoolCFM, using the min cool setpoint and learned output and
                    // ending in the min-CFM message pair.
                    case Override1025Type.MinCoolCFM:
                        if (!UseSZ1025InternalPID[GroupIndex])
                        {
                            if (c.CFMSetpoint != c.MinCoolCFM && c.MinCoolAO1 > -1)
                            {
                                ovrdMessages.Add(c.getAO1OverrideMessage(c.MinCoolAO1));
                                c.Integral = c.MinCoolAO1;
                                c.AO1Value = c.MinCoolAO1;
                                c.ErrorIndex = -5;
                            }
                            useInternalPID = true;
                        }
                        c.CFMSetpoint = c.MinCoolCFM;
                        if (c.MaxCoolCFM == c.MinCoolCFM)
                            span = c.MaxCoolCFM;
                        else
                            span = c.MaxCoolCFM - c.MinCoolCFM;
                        if (UseSZ1025InternalPID[GroupIndex])
                        {
                            override1025MinCFM(c, ovrdMessages, GroupIndex);
                            m55OverrideSent = true;
                        }
                        break;
                    // Heat modes take their span from the heat CFM limits; MaxHeatCFM sends the
                    // same message pair as MaxCoolCFM.
                    case Override1025Type.MaxHeatCFM:
                        if (!UseSZ1025InternalPID[GroupIndex])
                        {
                            if (c.CFMSetpoint != c.MaxHeatCFM && c.MaxHeatAO1 > -1)
                            {
                                ovrdMessages.Add(c.getAO1OverrideMessage(c.MaxHeatAO1));
                                c.Integral = c.MaxHeatAO1;
                                c.AO1Value = c.MaxHeatAO1;
                                c.ErrorIndex = -5;
                            }
                            useInternalPID = true;
                        }
                        c.CFMSetpoint = c.MaxHeatCFM;
                        if (c.MaxHeatCFM == c.MinHeatCFM)
                            span = c.MaxHeatCFM;
                        else
                            span = c.MaxHeatCFM - c.MinHeatCFM;
                        if (UseSZ1025InternalPID[GroupIndex])
                        {
                            override1025MaxCFM(c, ovrdMessages, GroupIndex);
                            m55OverrideSent = true;
                        }
                        break;
                    // MinHeatCFM mirrors MinCoolCFM with the heat limits and learned heat output.
                    case Override1025Type.MinHeatCFM:
                        if (!UseSZ1025InternalPID[GroupIndex])
                        {
                            if (c.CFMSetpoint != c.MinHeatCFM && c.MinHeatAO1 > -1)
                            {
                                ovrdMessages.Add(c.getAO1OverrideMessage(c.MinHeatAO1));
                                c.Integral = c.MinHeatAO1;
                                c.AO1Value = c.MinHeatAO1;
                                c.ErrorIndex = -5;
                            }
                            useInternalPID = true;
                        }
                        c.CFMSetpoint = c.MinHeatCFM;
                        if (c.MaxHeatCFM == c.MinHeatCFM)
                            span = c.MaxHeatCFM;
                        else
                            span = c.MaxHeatCFM - c.MinHeatCFM;
                        if (UseSZ1025InternalPID[GroupIndex])
                        {
                            override1025MinCFM(c, ovrdMessages, GroupIndex);
                            m55OverrideSent = true;
                        }
                       break;
                }
                if (useInternalPID)
                {
                        double error;
                        // The error sign follows the output action, so a positive error calls for
                        // more output: direct heating and reverse cooling use CFM minus setpoint,
                        // and the other pairs use setpoint minus CFM.
                        if ((c.AO1Action == AnalogOutputAction.Direct && c.AO1ControlType == AnalogControlType.Heating)
                                || (c.AO1Action == AnalogOutputAction.Reverse && c.AO1ControlType == AnalogControlType.Cooling))
                            error = c.CFM - c.CFMSetpoint;
                        else
                            error = c.CFMSetpoint - c.CFM;

                        // Save sample, increase error index to signal array fullness
                            c.setError(c.ErrorIndex++, error);
                            // CFM error signal has been saved three times
                            if (c.ErrorIndex == 3)
                            {
                                // Each third sample triggers a step and restarts the sample count.
                                c.ErrorIndex = 0;
                                if (span < 0.0)
                                    span = -span;
                                if (span < 100.0)
                                    span = 100.0;

                                // The PID runs only when the newest error exceeds 10 percent of
                                // the setpoint, and its result is clamped to 0 through 20 before
                                // being written. Example: setpoint 800 with CFM 700 gives an error
                                // of 100 against a threshold of 80, so the PID runs; CFM 750 gives
                                // 50, inside the band.
                                if (Math.Abs(error) > 0.1*c.CFMSetpoint)
                                {
                                    error = doControllerPID(c, error, span);
                                    if (error < 0.0) error = 0.0;
                                    if (error > 20.0) error = 20.0;
                                    c.AO1Value = error;
                                    ovrdMessages.Add(c.getAO1OverrideMessage(error));
                                }
                                else
                                {
                                    // Inside the band, the current output is stored as the learned
                                    // value for this override type and is written directly the
                                    // next time that setpoint is chosen.
                                    if (ovrdType == Override1025Type.MaxCoolCFM)
                                        c.MaxCoolAO1 = c.AO1Value;
                                    else if (ovrdType == Override1025Type.MinCoolCFM)
                                        c.MinCoolAO1 = c.AO1Value;
                                    else if (ovrdType == Override1025Type.MaxHeatCFM)
                                        c.MaxHeatAO1 = c.AO1Value;
                                    else if (ovrdType == Override1025Type.MinHeatCFM)
                                        c.MinHeatAO1 = c.AO1Value;
                                }
                                // The stamp is refreshed after every step, whether or not the PID
                                // ran.
                                c.TimeStamp = getTimeStamp();
                            }
                        }

                // All messages for one controller go out as one batch with id 0 and this zone as
                // handler, so their responses reach ProcessReadResponse, which ignores them.
                if (ovrdMessages.Count > 0)
                    srlManager.addMessageToQueue(this, (string[])ovrdMessages.ToArray(typeof(string)), 0);
            
            }
            // m55OverrideSent is true when any CFM mode ran with the panel flag on, and the sent
            // flag then stops repeats until a reset condition. The timestamp moves only when
            // messages were actually queued, so the 180-second clock counts from the last real
            // write. With the flag off, the sent flag is cleared so that switching back sends at
            // once.
            if (UseSZ1025InternalPID[GroupIndex])
            {
                if (m55OverrideSent)
                    CommandJOverrideSent[GroupIndex] = true;
                if (CommandJWrittenCurrently[GroupIndex])
                    CommandJLastTimeStamp[GroupIndex] = getTimeStamp();
            }
            else
                CommandJOverrideSent[GroupIndex] = false;
            // Stored so that the next pass can detect a type change.
            previous1025OvrdType[GroupIndex] = ovrdType;
        }

       
        /// <summary>
        /// One override pass for an SZ1143B group. InputSetpoint mode runs a PID on AI1 to drive
        /// AO1, and Percent mode writes a fixed share of the AO1 span; any other type queues
        /// nothing.
        /// </summary>
        private void doSZ1143Override(OverrideFunctions ovrdDisplay, ArrayList group)
        {
            double targetValue, errorValue, span;
            Override1143Type ovrdType = ovrdDisplay.get1143OverrideType();
            PortManager srlManager;
            ArrayList ovrdMessageList = new ArrayList();
            foreach (SZ1143B c in group)
                {
                    ovrdMessageList.Clear();
                    // An unmanaged port here yields a null manager, and then no message is
                    // queued.
                    srlManager = (PortManager)portManagerTable[c.PortName.GetHashCode()];
                    if (ovrdType == Override1143Type.InputSetpoint)
                    {
                        // The target is written back as the controller's AI1 setpoint on every
                        // pass.
                        targetValue = ovrdDisplay.get1143InputSetpoint();
                        c.AI1Setpoint = targetValue;
                        if (c.AO1Action == AnalogOutputAction.Direct)
                            errorValue = (double)c.AI1Value - targetValue;
                        else
                            errorValue = targetValue - (double)c.AI1Value;

                        // The input span is passed to doControllerPID as the normalizer, and
                        // doControllerPID makes a negative or zero span usable.
                        span = c.AI1HighSpan - c.AI1LowSpan;

                        // error value is in Fahrenheit or whatever resolution SZ1143 is
                        // N.B. this only works for temperature controllers
                        errorValue *= Math.Pow(10.0, (double)c.AI1NumDecimals);
                        // The error is converted to raw input units by the decimal count and then
                        // scaled by a third of the AO1 span. Example: with one decimal, a reading
                        // of 72.0, a target of 70.0 and direct action, 2.0 becomes 20, and an AO1
                        // span of 15 multiplies it by 5 to give 100.
                        errorValue *= c.getAO1Span() /3.0;

                        c.setError(c.ErrorIndex++, errorValue);
                        if (c.ErrorIndex == 3)
                        {
                            c.ErrorIndex = 0;
                            // The target gets the same decimal scaling before the 10 percent test,
                            // so 70.0 becomes 700 and the example error of 100 exceeds the
                            // threshold of 70.
                            targetValue *= Math.Pow(10.0, (double)c.AI1NumDecimals);

                            
                            if (Math.Abs(errorValue) > 0.1 * targetValue)
                            {
                                errorValue = doControllerPID(c, errorValue, span);
                                if (errorValue < 0.0) errorValue = 0.0;
                                if (errorValue > 20.0) errorValue = 20.0;
                                ovrdMessageList.Add(c.getAO1OverrideMessage(errorValue));
                            }
                        }                   
                    
                    }
                // Percent mode chooses inversion by the AO1 action and control type, where the
                // SZ1025B and SZ1018 passes use the aquastat fields; the arithmetic is otherwise
                // the same.
                if (ovrdType == Override1143Type.Percent)
                {
                    span = c.getAO1Span();
                    span = span * ovrdDisplay.get1143AO1OvrdPercent() / 100.0;
                    if ((c.AO1Action == AnalogOutputAction.Reverse && c.AO1ControlType == AnalogControlType.Cooling)
                            || (c.AO1Action == AnalogOutputAction.Direct && c.AO1ControlType == AnalogControlType.Heating))
                    {
                        span = 20.0 - span;
                    }
                    else if(c.AO1Span == AnalogOutputSpan._4_20)
                    {
                        span += 4.0;
                    }
                    ovrdMessageList.Add(c.getAO1OverrideMessage(span));

                 }
               
                    if (ovrdMessageList.Count > 0 && srlManager != null)
                    srlManager.addMessageToQueue(this, (string[])ovrdMessageList.ToArray(typeof(string)), 0);
            
            }
        
        }

            /// <summary>
            /// One override pass for an SZ2182 group. Mask bits select actions that can combine in
            /// one batch: 2 runs the AI4 pressure PID onto AO4 (volts inputs only), 4 forces the
            /// fan output, and 8 writes a fixed AO4 percentage. A mask of 12 queues the fan pair
            /// and the percent message together.
            /// </summary>
            private void doSZ2182Override(OverrideFunctions ovrdDisplay, ArrayList group)
            {
                double targetValue, errorValue, span;
                int ovrdMask = ovrdDisplay.get2182OverrideMask();
                ArrayList ovrdMessageList = new ArrayList();
                PortManager srlManager;
                foreach (SZ2182 c in group)
                {
                    ovrdMessageList.Clear();
                    srlManager = (PortManager)portManagerTable[c.PortName.GetHashCode()];
                    if ((ovrdMask & 2) == 2)
                    {
                        if (c.AI4Type == DualInputType.Volts)
                        {
                            targetValue = ovrdDisplay.get2182PressureSp();
                            span = c.AI4HighSpan - c.AI4LowSpan;
                            c.AI4Setpoint = targetValue;
                            if (c.AO4Action == AnalogOutputAction.Direct)
                                errorValue = (double)c.AI4Value - targetValue;
                            else
                                errorValue = targetValue - (double)c.AI4Value;

                            errorValue *= Math.Pow(10.0, (double)c.AI4NumDecimals);
                            errorValue *= c.getAO4Span() / 3.0;
                            c.setError(c.ErrorIndex++, errorValue);

                            // The target is scaled before the sample-count test but is used only
                            // inside that test.
                            targetValue *= Math.Pow(10.0, (double)c.AI4NumDecimals);

                            if (c.ErrorIndex == 3)
                            {
                                c.ErrorIndex = 0;
                                if (Math.Abs(errorValue) > 0.1 * targetValue)
                                {
                                    errorValue = doControllerPID(c, errorValue, span);
                                    if (errorValue < 0.0) errorValue = 0.0;
                                    if (errorValue > 20.0) errorValue = 20.0;
                                    ovrdMessageList.Add(c.getAO4OverrideMessage(errorValue));
                                }
                            }

                        }
                    }
                    
                    if((ovrdMask & 4) == 4)// mask for do4 value (value = 4)
                    {
                        // Each forcing message follows a cancel of the opposite forcing, and the
                        // pair is re-sent on every tick while bit 4 is set.
                        if (ovrdDisplay.isSZ2182FanOn())
                        {
                            ovrdMessageList.Add(c.getCancelDoOVrdOffMsg());
                            ovrdMessageList.Add(c.getOvrdFanOnMessage());
                        }
                        else
                        {
                            ovrdMessageList.Add(c.getCancelDoOvrdOnMsg());
                            ovrdMessageList.Add(c.getOvrdFanOffMessage());
                        }

                    }

                    if ((ovrdMask & 8) == 8)
                    {
                        span = c.getAO4Span();
                        span = span * ovrdDisplay.get2182AO4OvrdPercent() / 100.0;
                        if ((c.AO4Action == AnalogOutputAction.Reverse && c.AO4ControlType == AnalogControlType.Cooling)
                                || (c.AO4Action == AnalogOutputAction.Direct && c.AO4ControlType == AnalogControlType.Heating))
                        {
                            span = 20.0 - span;
                        }
                        else if (c.AO4Span == AnalogOutputSpan._4_20)
                        {
                            span += 4.0;
                        }
                        ovrdMessageList.Add(c.getAO4OverrideMessage(span));
                    }

                    if (ovrdMessageList.Count > 0 && srlManager != null)
                        srlManager.addMessageToQueue(this, (string[])ovrdMessageList.ToArray(typeof(string)), 0);
            
                }

            }

            /// <summary>
            /// Writes a fixed AO1 value for each SZ1018 in the group: the panel's percent, or the
            /// controller's own max or min position, scaled, inverted or offset as in the other AO
            /// passes. Any other override type sends nothing.
            /// </summary>
            private void doSZ1018Override(OverrideFunctions ovrdDisplay, ArrayList group)
            {
                double span;
                bool overrideSent = false;
                PortManager srlManager;
                ArrayList ovrdMessageList = new ArrayList();
                Override1018Type ovrdType = ovrdDisplay.get1018OverrideType();
                foreach (SZ1018 c in group)
                {
                    ovrdMessageList.Clear();
                    srlManager = (PortManager)portManagerTable[c.PortName.GetHashCode()];
                    span = c.getAO1Span();
                    overrideSent = false;
                    if (ovrdType == Override1018Type.Percent)
                    {
                        span = span * ovrdDisplay.get1018AO1OvrdPercent() / 100.0;
                        overrideSent = true;
                    }
                    else if (ovrdType == Override1018Type.Max)
                    {
                        span = span * c.AO1MaxPosition / 100.0;
                        overrideSent = true;
                    }
                    else if (ovrdType == Override1018Type.Min)
                    {
                        span = span * c.AO1MinPosition / 100.0;
                        overrideSent = true;
                    }
                    if (overrideSent)
                    {
                        if ((c.AO1AquastatAction == AnalogOutputAction.Reverse && c.AO1AquastControlType == AnalogControlType.Cooling)
                                || (c.AO1AquastatAction == AnalogOutputAction.Direct && c.AO1AquastControlType == AnalogControlType.Heating))
                        {
                            span = 20.0 - span;
                        }
                        else if (c.AO1Span == AnalogOutputSpan._4_20)
                        {
                            span += 4.0;
                        }
                        ovrdMessageList.Add(c.getAO1OverrideMessage(span));
                        // Each controller's message is queued on its own, and only when its port
                        // has a manager.
                        if (srlManager != null)
                            srlManager.addMessageToQueue(this, (string[])ovrdMessageList.ToArray(typeof(string)), 0);
                    }
                }
            }

            void onOvrd2182TimerElapsed(object sender, EventArgs e)
            {
                // The timer is stopped while both panels' passes run and started again afterwards,
                // so the next tick comes a full interval after the work ends. Each panel's pass
                // runs only while that panel's override for this type is active.
                ovrd2182Timer.Stop();
                if (ovrdFunctions.isOverrideActive(ControllerType.SZ2182))
                {
                    doSZ2182Override(ovrdFunctions, ovrd2182Group1);
                }
                if (ovrdFunctions2.isOverrideActive(ControllerType.SZ2182))
                {
                    doSZ2182Override(ovrdFunctions2, ovrd2182Group2);
                }
                ovrd2182Timer.Start();
            }

            void onOvrd1143TimerElapsed(object sender, EventArgs e)
            {
                ovrd1143Timer.Stop();

                if (ovrdFunctions.isOverrideActive(ControllerType.SZ1143B))
                {
                    doSZ1143Override(ovrdFunctions, ovrd1143Group1);
                }
                if (ovrdFunctions2.isOverrideActive(ControllerType.SZ1143B))
                {
                    doSZ1143Override(ovrdFunctions2, ovrd1143Group2);
                }
                ovrd1143Timer.Start();
            }

            // Simple timer that checks for changes in an override, and writes them to the controller.

            void onOvrd1018TimerElapsed(object sender, EventArgs e)
            {
                ovrd1018Timer.Stop();

                if (ovrdFunctions.isOverrideActive(ControllerType.SZ1018))
                {
                    doSZ1018Override(ovrdFunctions, ovrd1018Group1);
                }
                if (ovrdFunctions2.isOverrideActive(ControllerType.SZ1018))
                {
                    doSZ1018Override(ovrdFunctions2, ovrd1018Group2);
                }
                ovrd1018Timer.Start();
            }

            #region SZ-1025 Override
    // This is separated out so during large changes we
    // can still kick off the 1025 override without waiting until the timer ticks.
    //

            private void executeOverride1025()
            {
                // Group 1 uses array slot 0 and group 2 uses slot 1, matching the panels' Index
                // values.
                ovrd1025Timer.Stop();
                
                if (ovrdFunctions.isOverrideActive(ControllerType.SZ1025B))
                {
                    doSZ1025Override(ovrdFunctions, ovrd1025Group1, 0);
                }
                if (ovrdFunctions2.isOverrideActive(ControllerType.SZ1025B))
                {
                    doSZ1025Override(ovrdFunctions2, ovrd1025Group2, 1);
                }
                ovrd1025Timer.Start();
            }
            void onOvrd1025TimerElapsed(object sender, EventArgs e)
            {
                executeOverride1025();
            } 
            #endregion
        #endregion

        #region Control Thread Monitoring

        // Refresh timer -- this is the main kickoff for the PortManager processes.
        // We set this as we have more controllers added to the zone.

        private void refreshTimer_Elapsed(object sender, EventArgs e)
        {

            // The timer is restarted only at the end of a successful pass. A paused zone, a zone
            // with no controllers or managers, or an exception leaves it stopped until Start or
            // Resume.
            refreshTimer.Stop();
            if (paused)
                return;
            int refreshShort = 1;
            try
            {

                for (int i = 0; i < controllerList.Count; i++)
                {
                    Controller controller = (Controller)controllerList[i];
                    if (portManagerTable.ContainsKey(controller.PortName.GetHashCode()))
                    {
                        // A controller that needs a full read triggers ReadAllProgramming and adds
                        // 20 to the wait factor. Otherwise its monitor messages are queued with id
                        // 0, and the factor grows by its manager's RefCount.
                        if (controller.ReadRequired)
                        {
                            controller.ReadAllProgramming();
                            refreshShort += 20;
                            controller.ReadRequestSent = true;
                        }
                        else
                        {
                            PortManager portManager = (PortManager)portManagerTable[controller.PortName.GetHashCode()];
                            portManager.addMessageToQueue(controller, controller.getMonitorMessages(), 0);
                            refreshShort += portManager.RefCount;
                        }
                    }
                }
                if (controllerList.Count > 0 && portManagerTable.Keys.Count > 0)
                {
                    // The interval is 200 ms per factor unit plus 100, and never below 3 seconds.
                    // Example: three monitored controllers on one unshared port give a factor of
                    // 4, or 900 ms, raised to 3000; one full read instead gives 21, or 4300 ms.
                    refreshTimer.Interval = (200 * refreshShort) + 100;
                    int minimalRefreshRate = 3 * 1000;
                    if (refreshTimer.Interval < minimalRefreshRate)
                    {
                        refreshTimer.Interval = minimalRefreshRate;
                    }
                    refreshTimer.Start();
                }
                else if (controllerList.Count <= 0)
                {

                    MessageBox.Show("Zone " + this.Text + " has no controllers");
                }
                else if (portManagerTable.Keys.Count <= 0)
                {
                    MessageBox.Show("Zone " + this.Text + " has no serial port managers");
                }
            }
            catch (Exception ex)
            {
                //This catch gives us a way to get a message in the status screen
                // that something has happened.   You need to back out and see what has changed.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region SerialPort Management
        // Threading support


        private void myPortManager_MessageReadyEvent(object instigator, string[] responses, int messageId)
        {
            // Runs on a manager thread. Invoke blocks that thread until handleMessageReady has run
            // on the UI thread. If Invoke throws, for example once the page's handle is gone, an
            // instigator whose runtime type is exactly Controller is flagged for a full re-read on
            // the next refresh.
            object[] args = { instigator, responses, messageId };
            try
            {
                this.Invoke(new HandleMessageReady(handleMessageReady), args);
            }
            catch (Exception)
            {
                if (instigator.GetType() == typeof(Controller))
                {
                    ((Controller)instigator).ReadRequired = true;
                }

            }
        }
        // message handled here.  

        private void handleMessageReady(object instigator, string[] responses, int msgType)
        {
            // The instigator is whatever handler was passed to addMessageToQueue: a controller for
            // its own reads and writes, or this zone for overrides and group writes. The int id
            // given when queuing comes back here and chooses the dispatch.
            MessageHandler handler = (MessageHandler)instigator;
            switch ((MessageType)msgType)
            {
                case MessageType.ReadMessage:
                    handler.ProcessReadResponse(responses);
                    break;
                        case MessageType.WriteMessage:
                    handler.ProcessWriteResponse(responses);
                    break;
                    case MessageType.BadComMsg:
                    {
                        // Only the first response string is shown in the message window.
                        addComMessage(responses[0]);
                      break;
                    }
            }
        }

        // This handles the until close we try to close all the port handlers.  They should close
        // when the reference count = 0.  It is possible they won't die if the serial ports are open (in use)

        private void ZoneTab_HandleDestroyed(object sender, EventArgs e)
        {
            // Releases this zone's share of each manager and stops those no other owner still
            // holds. Clearing the table afterwards means a later close or destroy decrements
            // nothing more; any exception here is discarded.
            try
            {
                foreach (PortManager portM in portManagerTable.Values)
                {
                    portM.RefCount--;
                    if (portM.RefCount <= 0)
                    {
                        portM.StopPort();
                    }
                }
                portManagerTable.Clear();
            }
            catch (Exception)
            {
            }
        }

        // Start Zone

        public void Start()
        {
            // Starts each manager thread not already running, then polling, then a full
            // programming read of every controller; calling Start again leaves running threads
            // alone.
            for (int i = 0; i < threadList.Count; i++ )
            {
                Thread stThr = (Thread)threadList[i];
                if (!stThr.IsAlive)
                    stThr.Start();
            }

            refreshTimer.Start();
            paused = false;
            foreach (Controller c in controllerList)
                c.ReadAllProgramming();
        }

        /// <summary>
        /// Stops polling and pauses every manager; the paused flag also makes a tick already queued
        /// return without restarting the timer.
        /// </summary>
        public void Pause()
        {
            refreshTimer.Stop();
            foreach (PortManager pm in portManagerTable.Values)
                pm.Pause();
            paused = true;
        }

        /// <summary>
        /// Managers are resumed before polling restarts, so the first refresh tick queues to
        /// running managers.
        /// </summary>
        public void Resume()
        {
            foreach (PortManager pm in portManagerTable.Values)
                pm.Resume();
            refreshTimer.Start();
            paused = false;
        }

        #endregion

        #region Control Location Management
        public int CurrentControllerX
        {
            get { return controlX; }
            set { controlX = value; }
        }
        public int CurrentControllerY
        {
            get { return controlY; }
            set { controlY = value; }
        }
        public int CurrentControllerRow
        {
            get { return rows; }
            set { rows = value; }
        }
        #endregion

        #region Event Handlers
        private void closeButton_Click(object sender, EventArgs e)
        {
            // Polling stops at once, but the ports are released and the timers disabled only when
            // CloseClick has a subscriber; the event is raised last, after the table is cleared.
            refreshTimer.Stop();
            if (CloseClick != null)
            {
                foreach (PortManager c in portManagerTable.Values)
                {
                    c.RefCount--;
                    if (c.RefCount <= 0)
                    {
                        c.StopPort();
                    }
                }
                refreshTimer.Enabled = false;
                ovrd1025Timer.Enabled = false;
                ovrd1018Timer.Enabled = false;
                ovrd1143Timer.Enabled = false;
                ovrd2182Timer.Enabled = false;
                portManagerTable.Clear();
                CloseClick(this, e);
            }
        }

        // If a control is closed we need to remove it from our references.

        private void control_ControlClosed(object sender, EventArgs e)
        {
            // Removes the controller from the list and drops its check box entry, so refresh and
            // group programming stop using it.
            controllerList.Remove(sender);
            controlCheckTable.Remove(sender.GetHashCode());
        }

        // This internal object gets the requests from the control panels
        // that it has to write or read data.  It pushes (addMessageToQueue) the messages
        // into the waiting queue.
        //
        private void onControllerSerialWriteMessageRequest(object sender, string[] messages)
        {
            // Routes a controller's write request to its port's manager with id 1, so the response
            // returns to that controller's ProcessWriteResponse; a request for an unmanaged port
            // is dropped.
            MessageHandler handler = (MessageHandler)sender;
            if (portManagerTable.ContainsKey(handler.PortName.GetHashCode()))
            {
                ((PortManager)portManagerTable[handler.PortName.GetHashCode()]).addMessageToQueue(handler, messages, 1);
            }
        }

        private void onControllerSerialReadMessageRequest(object sender, string[] messages)
        {
            // Same routing with id 0, the read id.
            MessageHandler handler = (MessageHandler)sender;
            if (portManagerTable.ContainsKey(handler.PortName.GetHashCode()))
            {
                ((PortManager)portManagerTable[handler.PortName.GetHashCode()]).addMessageToQueue(handler, messages, 0);
            }
        }

        public PortManager getPortManager(string portName)
        {
            // Looks up by the port name's hash code, the same key every other lookup uses, and
            // returns null for an unmanaged port.
            if (portManagerTable.ContainsKey(portName.GetHashCode()))
                return (PortManager)(portManagerTable[portName.GetHashCode()]);
            return null;
        }

        public bool managesPort(string portName)
        {
            return portManagerTable.ContainsKey(portName.GetHashCode());
        }
        // shape the multiple selection rubberband (does nothing to functionality).
        private void Controller_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends both a drag and a rubber-band selection. Controllers are checked only when the
            // event comes from a monitor half (a SplitterPanel): each one overlapping the
            // rectangle is checked, none is unchecked, and all return to the normal colour.
            currPoint = null;
            this.down = false;

            if (sender.GetType() == monitorPanel.Panel1.GetType())
            {
                SplitterPanel panel = (SplitterPanel)sender;
                int x2 = selRectangle.X + selRectangle.Width;
                int y2 = selRectangle.Y + selRectangle.Height;
                foreach (Controller c in panel.Controls)
                {
                    bool doX = false;
                    bool doY = false;
                    // Overlap uses strict comparisons. With the rectangle at X 100 and width 50
                    // (x2 = 150), a controller at X 140 and width 30 reaches 170 and overlaps,
                    // while one ending exactly at 100 does not.
                    if ((c.Location.X + c.Width) > selRectangle.X)
                    {
                        if (c.Location.X < x2)
                            doX = true;
                    }
                    if ((c.Location.Y + c.Height) > selRectangle.Y)
                    {
                        if (c.Location.Y < y2)
                            doY = true;
                    }
                    if (doX && doY)
                    {
                        c.Checked = true;
                    }
                    c.BackColor = Color.WhiteSmoke;
                }
                // The repaint erases the rectangle that MouseMove painted.
                panel.Refresh();
            }
            // Zeroing the rectangle keeps its bounds from carrying into the next selection.
            selRectangle.Width = selRectangle.Height = 0;
            selRectangle.X = selRectangle.Y = 0;
        }

        // For control swapping when you move a controller

        private void myControler_MouseDown(object sender, MouseEventArgs e)
        {
            // Marks the pressed controller as the one MouseMove will drag.
            currPoint = (Controller)sender;
        }

        // manage the rubberband on multiple selection
        // and the swapping of controller panels
        private void monitorPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // During a drag, the controller's top-left follows the pointer, offset by one pixel,
            // in the coordinates of the half under the pointer. If that half is not its parent,
            // the controller is moved into it, which is how controllers change halves.
            if (currPoint != null)
            {
                SplitterPanel panel = (SplitterPanel)sender;
                currPoint.Left = e.X + 1;
                currPoint.Top = e.Y + 1;

                if (!panel.Contains(currPoint))
                    panel.Controls.Add(currPoint);
            }
            if (this.down)
            {
                SplitterPanel panel = (SplitterPanel)sender;
                SolidBrush brush = new SolidBrush(System.Drawing.Color.LightBlue);
                Graphics g = panel.CreateGraphics();
                int dx, dy;
                dx = e.X - rx;
                dy = e.Y - ry;
                // When the pointer goes left of or above the anchor, the anchor moves to the
                // pointer so width and height stay positive. Example: anchor (100,100) and pointer
                // (80,120) give a rectangle at (80,100) sized 20 by 20, and later moves grow from
                // (80,100).
                if (dx < 0)
                {
                    dx = -dx;
                    rx = e.X;
                }
                if (dy < 0)
                {
                    dy = -dy;
                    ry = e.Y;
                }
                selRectangle.X = rx;
                selRectangle.Y = ry;
                selRectangle.Width = dx;
                selRectangle.Height = dy;
                // The fill is drawn straight onto the panel and is not kept; the repaint on
                // mouse-up erases it.
                g.FillRectangle(brush, selRectangle);
                brush.Dispose();
                g.Dispose();
                int x2 = selRectangle.X + selRectangle.Width;
                int y2 = selRectangle.Y + selRectangle.Height;
                foreach (Controller c in panel.Controls)
                {
                    bool doX = false;
                    bool doY = false;
                    {

                        if (c.Location.X + c.Width > selRectangle.X)
                        {
                            if (c.Location.X < x2)
                                doX = true;
                        }
                        if (c.Location.Y + c.Height > selRectangle.Y)
                        {
                            if (c.Location.Y < y2)
                                doY = true;
                        }
                        // Overlapping controllers are only highlighted while dragging; checking
                        // happens on mouse-up.
                        if (doX && doY)
                        {
                            c.BackColor = Color.LightBlue;
                        }
                        else
                        {
                            c.BackColor = Color.WhiteSmoke;
                        }
                    }
                }
            }
        }

        // TabPage Control 
        // manages what mainPanel shows/hides
        // deals with controller checking
        private void functionTabs_TabIndexChanged(object sender, EventArgs e)
        {
            // Swaps mainPanel's content for the selected tab, matched by the tab page's Name. The
            // override tab also filters each monitor half to its panel's type and enables
            // checking, and the monitor tab disables checking and makes every controller visible
            // again.
            TabPage newPage = functionTabs.TabPages[functionTabs.SelectedIndex];
            mainPanel.Controls.Clear();
            mainPanel.Height = this.Height - (functionTabs.Height + 7);
            this.Controls.Add(this.functionTabs);
            // unhide/hide panel objects like monitorPanel,
            // programPanel, overridePanel etc
            switch (newPage.Name)
            {
                case "programTab":
                    this.programPanel.Size = new System.Drawing.Size(this.Width - 10, this.Height - (functionTabs.Height + 10));
                    this.mainPanel.Controls.Add(this.programPanel);
                    loadGroupProgramPanel(this.controllerSelect.Text);
                    break;
                case "overrideTab":
                    this.mainPanel.Controls.Add(this.monitorPanel);
                    loadGroupOverridePanel(ovrdFunctions);
                    loadGroupOverridePanel(ovrdFunctions2);
                    foreach (Controller c in controllerList)
                        c.CheckEnabled = true;
                    break;
                case "monitorTab":
                    this.mainPanel.Controls.Add(this.monitorPanel);
                    foreach (Controller c in controllerList)
                    {
                        c.CheckEnabled = false;
                        c.Visible = true;
                    }
                    break;
            }
        }

        private ControllerType textToControllerType(string text)
        {
            // Maps the combo box labels to types; any other text gives ControllerType.Base.
            switch (text)
            {
                case "SZ1025B": return ControllerType.SZ1025B;
                case "SZ1018": return ControllerType.SZ1018;
                case "SZ1143B": return ControllerType.SZ1143B;
                case "SZ2182": return ControllerType.SZ2182;
            }
            return ControllerType.Base;
        }

        #endregion
        #region Event Handlers
        private void loadGroupProgramPanel(string typeName)
        {
            // If no controller has the requested type, the first controller's type is used instead
            // and its ToString text goes into the combo box.
            ControllerType grpType = textToControllerType(typeName);
            bool groupFound = false;
            foreach (Controller c in controllerList)
            {
                if (c.getControllerType() == grpType)
                {
                    groupFound = true;
                    break;
                }
            }
            if (!groupFound && controllerList.Count > 0)
            {
                grpType = ((Controller)controllerList[0]).getControllerType();
                controllerSelect.Text = controllerList[0].ToString();
            }

            // The panel, program list, tabs and buttons are rebuilt from scratch on every call.
            groupProgramPanel.Controls.Clear();
            groupProgramList.Clear();
            programPanel.TabPages.Clear();
            buttonList.Clear();

            for (int i = 0; i < controllerList.Count; i++)
            {
                if (((Controller)controllerList[i]).getControllerType() == grpType)
                {
                    // Controllers of the type add their check box and join groupProgramList. The
                    // others are unchecked, lose any Write All button and get their own read/write
                    // buttons shown again.
                    groupProgramPanel.Controls.Add((CheckBox)controlCheckTable[((Controller)controllerList[i]).GetHashCode()]);
                    groupProgramList.Add(controllerList[i]);
                }
                else
                {
                    ((CheckBox)controlCheckTable[((Controller)controllerList[i]).GetHashCode()]).Checked = false;
                    foreach (ProgramDisplaySection pgmTab in ((Controller)controllerList[i]).getProgramTabs())
                    {
                        pgmTab.removeExternalButton();
                        pgmTab.hideReadWriteButtons(false);
                    }
                }
            }

            // The program tabs come from the controller named by the first check box, so that
            // controller's layout serves the whole group. Each tab gets a Write All button named
            // with the tab's hash code, and setting i to Count ends the search at the first match.
            if (groupProgramPanel.Controls.Count > 0)
            {
                CheckBox chkBox = (CheckBox)groupProgramPanel.Controls[0];
                programPanel.TabPages.Clear();
                for (int i = 0; i < controllerList.Count; i++)
                {
                    if (chkBox.Text == ((Controller)controllerList[i]).ControllerName)
                    {
                        foreach (ProgramDisplaySection progTab in ((Controller)controllerList[i]).getProgramTabs())
                        {
                            progTab.Autosize();
                            progTab.ShowCheckBoxes = true;
                            programPanel.TabPages.Add(progTab);
                            Button newButton = new Button();
                            newButton.Name = progTab.GetHashCode().ToString();
                            newButton.Text = "Write All";
                            newButton.Click += new EventHandler(this.onProgramDisplayWriteClick);
                            progTab.addExternalButton(newButton);
                            progTab.hideReadWriteButtons(true);
                        }
                        i = controllerList.Count;
                    }
                }
            }
        }

        private void onProgramDisplayWriteClick(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            int gHashCode = 0;
            // The button's name carries its tab's hash code, which identifies the tab to write
            // among the pages shown.
            if (int.TryParse(btn.Name, out gHashCode))
            {
                foreach (ProgramDisplaySection tab in programPanel.TabPages)
                {
                    if (gHashCode == tab.GetHashCode())
                    {
                        this.OnGroupWriteRequest(tab, null);
                    }
                }
            }

        }

        // this is essentially a timer context for managing write changes.

        private void OnGroupWriteRequest(object sender, EventArgs e)
        {
            // Sends one tab's write messages to every checked controller in the group. Each
            // message is framed with a leading '>', the controller's FakeAddress, a trailing '??'
            // and a carriage return, then queued with id 1 and this zone as handler so the
            // response reaches ProcessWriteResponse. Each checked controller is flagged
            // ReadRequired so the next refresh re-reads its programming.
            ProgramDisplaySection msgProgDisplay = (ProgramDisplaySection)sender;
            ArrayList msgList = new ArrayList();
            ArrayList dicStrList = new ArrayList();
            bool messageSent = false;
            msgProgDisplay.showProgressBox();

            writeAllQueue.Enqueue(msgProgDisplay);

            foreach (Controller ctrlr in groupProgramList)
            {
                if (controlCheckTable.ContainsKey(ctrlr.GetHashCode()) && ((CheckBox)controlCheckTable[ctrlr.GetHashCode()]).Checked)
                {
                    msgList.Clear();
                    // get the write list string from the messaging object
                    foreach (string msg in msgProgDisplay.getWriteMessageList())
                    {
                        msgList.Add(">" + ctrlr.FakeAddress() + msg + "??" + "\r");

                    }
                    if (portManagerTable.ContainsKey(ctrlr.PortName.GetHashCode()))
                    {
                        PortManager pm = (PortManager)portManagerTable[ctrlr.PortName.GetHashCode()];
                        messageSent = true;
                        pm.addMessageToQueue(this, (string[])msgList.ToArray(typeof(string)), 1);
                    }
                    ctrlr.ReadRequired = true;
                }
            }
            // When nothing was sent, no response will arrive to hide the progress box, so it is
            // hidden here.
            if (!messageSent)
            {
                msgProgDisplay.hideProgressBox();
            }
        }
        #endregion

        #region SZ-1025 Override panel Event Handles
        private void ovrdFunctions_OnControlTypeChanged(object sender, EventArgs e)
        {
            loadGroupOverridePanel((OverrideFunctions)sender);
        }

        private void ovrdFunctions_OnStatusChanged(object sender, EventArgs e)
        {
            // Handles either panel switching an override on or off for its active type; index 0
            // works on Panel1 and the Group1 lists, and index 1 on Panel2 and Group2. The panel's
            // SZ1025B sent flag is cleared first, so the next pass re-sends the min/max messages.
            OverrideFunctions ovrd = (OverrideFunctions)sender;

            bool status = ovrd.getActiveStatus();
            bool controlOverridesOff = false;
            bool sz1025doOverride = false;
            ControllerType type = ovrd.getActiveType();
            CommandJOverrideSent[ovrd.Index] = false;
            Control.ControlCollection controllers;
            if (ovrd.Index == 0)
            {
                controllers = monitorPanel.Panel1.Controls;
            }
            else
            {
                controllers = monitorPanel.Panel2.Controls;
            }

            // On switch-off, a type's timer is disabled only when neither panel still has that
            // type active, since both panels share one timer per type.
            if ((!ovrdFunctions.isOverrideActive(type)) && (!ovrdFunctions2.isOverrideActive(type)))
            {
                controlOverridesOff = true;
            }

            if (status)
            {
                foreach (Controller c in controllers)
                {
                    // Only checked controllers of the active type in this panel's half join the
                    // group.
                    if (c.getControllerType() == type && (c.Checked == true))
                    {
                        c.IsOverridden = true;
                        switch (type)
                        {
                            case ControllerType.SZ1018:
                                if (ovrd.Index == 0)
                                {
                                    ovrd1018Group1.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1018, ovrd1018Group1.Count);
                                }
                                else
                                {
                                    ovrd1018Group2.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1018, ovrd1018Group2.Count);
                                }
                                ovrd1018Timer.Enabled = true;
                                // Override intervals follow the refresh interval plus a per-type
                                // offset of 500, 400, 600 or 200 ms; a 3000 ms refresh gives 3500
                                // ms for SZ1018.
                                ovrd1018Timer.Interval = refreshTimer.Interval + 500; //500 offset s.t. rare reads occur and stop for a while
                                break;
                            case ControllerType.SZ1025B:
                                if (ovrd.Index == 0)
                                {
                                    ovrd1025Group1.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1025B, ovrd1025Group1.Count);
                                }
                                else
                                {
                                    ovrd1025Group2.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1025B, ovrd1025Group2.Count);

                                }
                                // Integral is seeded with the present output so the first PID step
                                // starts from where the controller already is; for SZ1025B this
                                // happens only for heating.
                                if (((SZ1025B)c).AO1ControlType == AnalogControlType.Heating)
                                    ((SZ1025B)c).Integral = ((SZ1025B)c).AO1Value;
                                ovrd1025Timer.Enabled = true;
                                ovrd1025Timer.Interval = refreshTimer.Interval + 400; //400 offset s.t. rare reads occur and stop for a while
                                sz1025doOverride = true;
                                break;
                            case ControllerType.SZ1143B:
                                if (ovrd.Index == 0)
                                {
                                    ovrd1143Group1.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1143B, ovrd1143Group1.Count);
                                }
                                else
                                {
                                    ovrd1143Group2.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ1143B, ovrd1143Group2.Count);
  
                                }
                                ((SZ1143B)c).Integral = ((SZ1143B)c).AO1Value;
                                ovrd1143Timer.Enabled = true;
                                ovrd1143Timer.Interval = refreshTimer.Interval + 600; //600 offset s.t. rare reads occur and stop for a while
                                break;
                            case ControllerType.SZ2182:
                                if (ovrd.Index == 0)
                                {
                                    ovrd2182Group1.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ2182, ovrd2182Group1.Count);
                                }
                                else
                                {
                                    ovrd2182Group2.Add(c);
                                    ovrd.setGroupItemsCount(ControllerType.SZ2182, ovrd2182Group2.Count);

                                }
                                ((SZ2182)c).Integral = ((SZ2182)c).AO4Value;
                                ovrd2182Timer.Enabled = true;
                                ovrd2182Timer.Interval = refreshTimer.Interval + 200; //200 offset s.t. rare reads occur and stop for a while
                                break;
                        }
                        // Stamping now makes the first deltaTime measure from the start of the
                        // override.
                        c.TimeStamp = getTimeStamp();
                    }
                }
            }
            else
            {
                switch (type)
                {
                    case ControllerType.SZ1018:
                        if (ovrd.Index == 0)
                        {
                            foreach (Controller c in ovrd1018Group1)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1018Group1.Clear();
                        }
                        else
                        {
                            foreach (Controller c in ovrd1018Group2)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1018Group2.Clear();
                        }
                        if (controlOverridesOff)
                        {
                            ovrd1018Timer.Enabled = false;
                        }
                        break;
                    case ControllerType.SZ1025B:
                        if (ovrd.Index == 0)
                        {
                            foreach (Controller c in ovrd1025Group1)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1025Group1.Clear();
                        }
                        else
                        {
                            foreach (Controller c in ovrd1025Group2)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1025Group2.Clear();
                        }
                        if (controlOverridesOff)
                        {
                            ovrd1025Timer.Enabled = false;
                        }
                        break;
                    case ControllerType.SZ1143B:
                        if (ovrd.Index == 0)
                        {
                            foreach (Controller c in ovrd1143Group1)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1143Group1.Clear();
                        }
                        else
                        {
                            foreach (Controller c in ovrd1143Group2)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd1143Group2.Clear();
                        }
                        if (controlOverridesOff)
                        {
                            ovrd1143Timer.Enabled = false;
                        }
                        break;
                    case ControllerType.SZ2182:
                        if (ovrd.Index == 0)
                        {
                            foreach (Controller c in ovrd2182Group1)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd2182Group1.Clear();
                        }
                        else
                        {
                            foreach (Controller c in ovrd2182Group2)
                            {
                                c.IsOverridden = false;
                            }
                            ovrd2182Group2.Clear();
                        }
                        if (controlOverridesOff)
                        {
                            ovrd2182Timer.Enabled = false;
                        }
                        break;

                }
            }
            // Switching on an SZ1025B override runs one pass immediately rather than waiting for
            // the first tick.
            if (sz1025doOverride)
            {
                executeOverride1025();
            }
        }

        private void loadGroupOverridePanel(OverrideFunctions sentOvrd)
        {

            // Shows only controllers of the panel's active type in its half. If that half has none
            // of the type, the panel switches to the first controller's type; an empty half is
            // left as it is.
            ControllerType sentType = sentOvrd.getActiveType();
            bool groupHasType = false;

            Control.ControlCollection controllers;
            if (sentOvrd.Index == 0)
            {
                controllers = monitorPanel.Panel1.Controls;
            }
            else
            {
                controllers = monitorPanel.Panel2.Controls;
            }

            foreach (Controller c in controllers)
            {
                if (c.getControllerType() == sentType)
                {
                    groupHasType = true;
                    break;
                }
            }
            if (!groupHasType && controllers.Count > 0)
            {
                sentOvrd.setOvrdControllerType(((Controller)controllers[0]).getControllerType());
                sentType = sentOvrd.getActiveType();
            }
            for (int i = 0; i < controllers.Count; i++)
            {
                if (((Controller)controllers[i]).getControllerType() == sentType)
                {
                    ((Controller)controllers[i]).Visible = true;
                }
                else
                {
                    ((Controller)controllers[i]).Visible = false;
                }
            }
        }

        private void controllerSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox selectedCB = (ComboBox)sender;
            loadGroupProgramPanel(selectedCB.Text);
        }
        #endregion
        #region MessageHandler Implementation

        /// <summary>
        /// Receives responses to messages the zone queued with id 0, which are the override
        /// batches, and ignores them.
        /// </summary>
        public bool ProcessReadResponse(string[] responses)
        {
            return false;
        }

        /// <summary>
        /// The zone itself never needs a full read, and setting this has no effect.
        /// </summary>
        public bool ReadRequired
        {
            get
            {
                return false;
            }
            set
            {

            }
        }
        /// <summary>
        /// Each write response addressed to the zone hides the progress box of the oldest pending
        /// group write; responses that arrive when the queue is empty are ignored.
        /// </summary>
        public void ProcessWriteResponse(string[] responses)
        {
            if (writeAllQueue.Count > 0)
            {
                ((ProgramDisplaySection)writeAllQueue.Dequeue()).hideProgressBox();
            }
        }
        /// <summary>
        /// Returns an empty name and ignores sets.
        /// </summary>
        public string PortName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        #endregion

        #region XML
        /// <summary>
        /// Writes Zone, Name, SerialPorts and Controllers with Panel1 and Panel2, the layout the
        /// XML constructor reads back; that constructor uses only Name and Controllers. An empty
        /// name is replaced by "___", which the zone keeps. Controllers are written in each half's
        /// current child order, so drag moves are saved.
        /// </summary>
        public void writeXML(XmlWriter givenWriter)
        {
            if (this.Text.ToString().Equals(""))
                this.Text = "___";
            writer = givenWriter;
            writer.WriteStartElement("Zone");
            writer.WriteElementString("Name", this.Text);
            writer.WriteStartElement("SerialPorts");
            foreach (PortManager pm in portManagerTable.Values)
            {
                writer.WriteElementString("SerialPort", pm.PortName);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Controllers");
            writer.WriteStartElement("Panel1");
            foreach (Controller c in monitorPanel.Panel1.Controls)
            {
                c.writeXML(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Panel2");
            foreach (Controller c in monitorPanel.Panel2.Controls)
            {
                c.writeXML(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        #endregion
        #region GUI Components
        /// <summary>
        /// Builds the designer layout: a bottom tab strip with Monitor, Group Program and Override
        /// pages, two override panels docked left and right with Index 0 and 1, the split monitor
        /// view and the program tab control. Both override panels share the same status and type
        /// handlers, which tell them apart by Index.
        /// </summary>
        private void InitializeComponent()
        {
            this.functionTabs = new System.Windows.Forms.TabControl();
            this.monitorTab = new System.Windows.Forms.TabPage();
            this.programTab = new System.Windows.Forms.TabPage();
            this.groupProgramPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.controllerSelect = new System.Windows.Forms.ComboBox();
            this.groupPgmLabel = new System.Windows.Forms.Label();
            this.overrideTab = new System.Windows.Forms.TabPage();
            this.ovrdFunctions = new LoadAndBalanceII.OverrideFunctions();
            this.ovrdFunctions2 = new LoadAndBalanceII.OverrideFunctions();
            this.monitorPanel = new System.Windows.Forms.SplitContainer();
            this.programPanel = new System.Windows.Forms.TabControl();
            this.controlTypeLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.functionTabs.SuspendLayout();
            this.programTab.SuspendLayout();
            this.overrideTab.SuspendLayout();
            this.monitorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // functionTabs
            // 
            this.functionTabs.Controls.Add(this.monitorTab);
            this.functionTabs.Controls.Add(this.programTab);
            this.functionTabs.Controls.Add(this.overrideTab);
            this.functionTabs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.functionTabs.Location = new System.Drawing.Point(3, 365);
            this.functionTabs.Name = "functionTabs";
            this.functionTabs.SelectedIndex = 0;
            this.functionTabs.Size = new System.Drawing.Size(1200, 140);
            this.functionTabs.TabIndex = 4;
            this.functionTabs.SelectedIndexChanged += new System.EventHandler(this.functionTabs_TabIndexChanged);
            // 
            // monitorTab
            // 
            this.monitorTab.Location = new System.Drawing.Point(4, 25);
            this.monitorTab.Name = "monitorTab";
            this.monitorTab.Size = new System.Drawing.Size(1192, 111);
            this.monitorTab.TabIndex = 0;
            this.monitorTab.Text = "Monitor";
            // 
            // programTab
            // 
            this.programTab.Controls.Add(this.groupProgramPanel);
            this.programTab.Controls.Add(this.controllerSelect);
            this.programTab.Controls.Add(this.groupPgmLabel);
            this.programTab.Location = new System.Drawing.Point(4, 25);
            this.programTab.Name = "programTab";
            this.programTab.Padding = new System.Windows.Forms.Padding(3);
            this.programTab.Size = new System.Drawing.Size(1192, 111);
            this.programTab.TabIndex = 0;
            this.programTab.Text = "Group Program";
            this.programTab.UseVisualStyleBackColor = true;
            // 
            // groupProgramPanel
            // 
            this.groupProgramPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupProgramPanel.BackColor = System.Drawing.Color.LightGray;
            this.groupProgramPanel.Location = new System.Drawing.Point(127, 10);
            this.groupProgramPanel.Name = "groupProgramPanel";
            this.groupProgramPanel.Size = new System.Drawing.Size(1625, 71);
            this.groupProgramPanel.TabIndex = 2;
            // 
            // controllerSelect
            // 
            this.controllerSelect.FormattingEnabled = true;
            this.controllerSelect.Items.AddRange(new object[] {
            "SZ1025B",
            "SZ1018",
            "SZ1143B",
            "SZ2182"});
            this.controllerSelect.Location = new System.Drawing.Point(16, 26);
            this.controllerSelect.Name = "controllerSelect";
            this.controllerSelect.Size = new System.Drawing.Size(76, 24);
            this.controllerSelect.TabIndex = 1;
            this.controllerSelect.Text = "SZ1025B";
            // 
            // groupPgmLabel
            // 
            this.groupPgmLabel.AutoSize = true;
            this.groupPgmLabel.Location = new System.Drawing.Point(19, 8);
            this.groupPgmLabel.Name = "groupPgmLabel";
            this.groupPgmLabel.Size = new System.Drawing.Size(106, 17);
            this.groupPgmLabel.TabIndex = 3;
            this.groupPgmLabel.Text = "Group Program";
            // 
            // overrideTab
            // 
            this.overrideTab.Controls.Add(this.ovrdFunctions);
            this.overrideTab.Controls.Add(this.ovrdFunctions2);
            this.overrideTab.Location = new System.Drawing.Point(4, 25);
            this.overrideTab.Name = "overrideTab";
            this.overrideTab.Size = new System.Drawing.Size(1192, 111);
            this.overrideTab.TabIndex = 1;
            this.overrideTab.Text = "Override";
            this.overrideTab.UseVisualStyleBackColor = true;
            // 
            // ovrdFunctions
            // 
            this.ovrdFunctions.AutoScroll = true;
            this.ovrdFunctions.AutoSize = true;
            this.ovrdFunctions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ovrdFunctions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ovrdFunctions.Dock = System.Windows.Forms.DockStyle.Left;
            this.ovrdFunctions.Index = 0;
            this.ovrdFunctions.Location = new System.Drawing.Point(0, 0);
            this.ovrdFunctions.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ovrdFunctions.Name = "ovrdFunctions";
            this.ovrdFunctions.Size = new System.Drawing.Size(553, 111);
            this.ovrdFunctions.TabIndex = 0;
            this.ovrdFunctions.OnStatusChanged += new LoadAndBalanceII.StatusChanged(this.ovrdFunctions_OnStatusChanged);
            this.ovrdFunctions.OnControlTypeChanged += new LoadAndBalanceII.ControlTypeChanged(this.ovrdFunctions_OnControlTypeChanged);
            // 
            // ovrdFunctions2
            // 
            this.ovrdFunctions2.AutoScroll = true;
            this.ovrdFunctions2.AutoSize = true;
            this.ovrdFunctions2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ovrdFunctions2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ovrdFunctions2.Dock = System.Windows.Forms.DockStyle.Right;
            this.ovrdFunctions2.Index = 1;
            this.ovrdFunctions2.Location = new System.Drawing.Point(639, 0);
            this.ovrdFunctions2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ovrdFunctions2.Name = "ovrdFunctions2";
            this.ovrdFunctions2.Size = new System.Drawing.Size(553, 111);
            this.ovrdFunctions2.TabIndex = 1;
            this.ovrdFunctions2.OnStatusChanged += new LoadAndBalanceII.StatusChanged(this.ovrdFunctions_OnStatusChanged);
            this.ovrdFunctions2.OnControlTypeChanged += new LoadAndBalanceII.ControlTypeChanged(this.ovrdFunctions_OnControlTypeChanged);
            // 
            // monitorPanel
            // 
            this.monitorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.monitorPanel.Location = new System.Drawing.Point(0, 0);
            this.monitorPanel.Name = "monitorPanel";
            // 
            // monitorPanel.Panel1
            // 
            this.monitorPanel.Panel1.AccessibleName = "1";
            // 
            // monitorPanel.Panel2
            // 
            this.monitorPanel.Panel2.AccessibleName = "2";
            this.monitorPanel.Size = new System.Drawing.Size(775, 348);
            this.monitorPanel.SplitterDistance = 387;
            this.monitorPanel.TabIndex = 0;
            // 
            // programPanel
            // 
            this.programPanel.Location = new System.Drawing.Point(7, 6);
            this.programPanel.Name = "programPanel";
            this.programPanel.SelectedIndex = 0;
            this.programPanel.Size = new System.Drawing.Size(725, 348);
            this.programPanel.TabIndex = 0;
            // 
            // controlTypeLabel
            // 
            this.controlTypeLabel.Location = new System.Drawing.Point(0, 0);
            this.controlTypeLabel.Name = "controlTypeLabel";
            this.controlTypeLabel.Size = new System.Drawing.Size(100, 23);
            this.controlTypeLabel.TabIndex = 0;
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.BackColor = System.Drawing.Color.AliceBlue;
            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainPanel.Location = new System.Drawing.Point(7, 6);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(725, 348);
            this.mainPanel.TabIndex = 0;
            // 
            // Zone
            // 
            this.functionTabs.ResumeLayout(false);
            this.programTab.ResumeLayout(false);
            this.programTab.PerformLayout();
            this.overrideTab.ResumeLayout(false);
            this.overrideTab.PerformLayout();
            this.monitorPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
