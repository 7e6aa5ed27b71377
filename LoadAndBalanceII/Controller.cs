using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace LoadAndBalanceII {
    /// <summary>
    /// A movable panel for one field controller. It holds monitor rows, program tabs, the shared
    /// data table that range modifiers read from, and it builds addressed serial messages.
    /// </summary>
    class Controller : FlowLayoutPanel, MessageHandler {

        /******* CONTROLLER STUFF *********/
        Button moveBtn;
        CheckBox nameCheck;
        /// <summary>
        /// Maps each DataPoint hash to its DataPoint; monitor points, PDCs and range modifiers all
        /// look up and store values through this one table.
        /// </summary>
        protected Hashtable dataTable;

        protected ControllerType myType;

        int currRow;
        string portName, address;
        int version;

        ArrayList tabList;
        ProgramDisplaySection currTab;
        ArrayList pdcList;

        ArrayList fullControls;

        /* ERROR ARRAYS */
        ArrayList monitorList;
        TableLayoutPanel monitorPanel;
        double[] errors;
        int errIndex;
        double integral, timeStamp;

        bool reqRefresh;
        bool readReqSent;

        MonitorPoint currPoint;

        bool ovrdActive;

        /* Event Handling */
        public event MouseButtonDown OnMouseDown;
        public event MouseButtonUp OnMouseUp;
        public event ControllerClosed ControlClosed;
        public event ProgramClick ProgrammingEvent;
        public event CheckChangedEvent CheckedChanged;
        public event ReadMessageRequestReady SerialReadMessageRequest;
        public event WriteMessageRequestReady SerialWriteMessageRequest;
                
        /// <summary>
        /// Basic creator is used as test, used instead when creating an object w/o options.
        /// </summary>
        public Controller() {
            // Layout stays suspended until every child control is added, so the layout handler
            // does not run on a half-built panel.
            this.SuspendLayout();
            currRow = 0;
            currPoint = null;
            portName = "";
            version = 0;
            integral = 0;
            timeStamp = 0;
            reqRefresh = true;
            readReqSent = false;

            fullControls = new ArrayList();
            ovrdActive = false;
            // Three slots; setError never writes slot 0.
            errors = new double[3];
            errIndex = 0;
            currTab = null;
            myType = ControllerType.Base;

            moveBtn = new Button();
            moveBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // A bare symbol is used as a drag handle on a 15 by 15 button.
            moveBtn.Text = '°'.ToString();
            moveBtn.FlatStyle = FlatStyle.Flat;
            moveBtn.FlatAppearance.BorderSize = 0;
            moveBtn.Size = new Size(15, 15);

            moveBtn.Cursor = Cursors.SizeAll;
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(moveBtn, "Move Controller");

            fullControls.Add(moveBtn);
            this.Controls.Add(moveBtn);

            nameCheck = new CheckBox();
            nameCheck.Name = "nameCheck";
            nameCheck.Text = "Controller";
            nameCheck.AutoSize = true;
            this.Controls.Add(nameCheck);
            fullControls.Add(nameCheck);
            nameCheck.CheckedChanged += new EventHandler(nameCheck_CheckedChanged);

            /* Monitor Panel */
            monitorPanel = new TableLayoutPanel();
            monitorPanel.SuspendLayout();
            monitorPanel.Name = "monitorPanel";
            monitorPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Outset;
            monitorPanel.ColumnCount = 2;
            monitorPanel.RowCount = 1;
            monitorPanel.AutoSize = true;
            
            this.Controls.Add(monitorPanel);
            fullControls.Add(monitorPanel);
            
            this.MinimumSize = new Size(100, 50);
            
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Size = new Size(185,50);

            this.BackColor = Color.WhiteSmoke;

            pdcList = new ArrayList();

            dataTable = new Hashtable();

            MenuItem removeItem = new MenuItem("Remove Controller");
            removeItem.Click += new EventHandler(onRemoveItemClick);

            MenuItem editItem = new MenuItem("Program Controller");
            editItem.Click += new EventHandler(monitorPanel_Click);
            
            this.ContextMenu = new ContextMenu();
            this.ContextMenu.MenuItems.Add(removeItem);
            this.ContextMenu.MenuItems.Add(editItem);

            /* Event Handling */
            moveBtn.MouseDown += new MouseEventHandler(moveBtn_MouseDown);
            moveBtn.MouseUp += new MouseEventHandler(moveBtn_MouseUp);

            monitorPanel.MouseUp += new MouseEventHandler(monitorPanel_MouseUp);
            this.MouseUp += new MouseEventHandler(Controller_MouseUp);

            // Both lists must exist before any addMonitorPoint or addProgramDisplaySection call;
            // subclasses may override these initialisers.
            initDisplayList();
            initMonitorList();
            
            // attached to modify controller size as necessary
            this.Layout += new LayoutEventHandler(Controller_Layout);
            
            this.ResumeLayout();
        }

        private void Controller_Layout(object sender, LayoutEventArgs e) {
            
            // The width is recalculated only when it differs from the target width, which keeps it
            // from being reset on every layout pass. The panel takes whichever is wider, the
            // monitor table or the header, plus 12 pixels of padding.
            int targetWidth = Math.Max(monitorPanel.Width, moveBtn.Width + nameCheck.Width) + 12;
            if (this.Width != targetWidth) {
                this.Width = targetWidth;
                this.Height = monitorPanel.Height + nameCheck.Height + 12;
                monitorPanel.ResumeLayout();

            }

            // Height is always the monitor table plus the header plus 12, even when the width is
            // left alone.
            if (this.Height != monitorPanel.Height + nameCheck.Height + 12) {
                this.Height = monitorPanel.Height + nameCheck.Height + 12;
               
            }
        }

        /**** Event Functions *******/
        private void Controller_MouseUp(object sender, MouseEventArgs e) {
            if (OnMouseUp != null)
                OnMouseUp(this, e);
        }

        private void monitorPanel_MouseUp(object sender, MouseEventArgs e) {
            if (OnMouseUp != null)
                OnMouseUp(this, e);
        }

        private void moveBtn_MouseUp(object sender, MouseEventArgs e) {
            if (OnMouseUp != null)
                OnMouseUp(this, e);
        }

        private void moveBtn_MouseDown(object sender, MouseEventArgs e) {
            if (OnMouseDown != null) {
                OnMouseDown(this, e);
                // Focus is taken only when a listener is there to handle the drag.
                this.Focus();
            }
        }

        private void onRemoveItemClick(object sender, EventArgs e) {
            if (ControlClosed != null)
                ControlClosed(this, e);
            // Listeners are told first, while the panel is still whole, and then it is disposed.
            this.Dispose();
        }

        private void nameCheck_CheckedChanged(object sender, EventArgs e) {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }
        
        private void monitorPanel_Click(Object sender, EventArgs e) {
            if (ProgrammingEvent != null)
                ProgrammingEvent(this, e);
        }

        /*** Setters and Getters ****/

        public virtual bool IsOverridden {
            get{return ovrdActive;}
            set{ovrdActive = value;}
        }

        public int ControllerVersion {
            get {
                return version;
            }
            set {
                version = value;
            }
        }

        public bool Checked {
            get { return nameCheck.Checked; }
            set { nameCheck.Checked = value; }
        }

        public bool CheckEnabled {
            get { return nameCheck.Enabled; }
            set { nameCheck.Enabled = value; }
        }

        public string ControllerName {
            get { return nameCheck.Text; }
            set { nameCheck.Text = value;
                this.Name = value;
            }
        }

        public string PortName {
            get { return portName; }
            set { portName = value;
            }
        }

        public string FakeAddress() {
            // Addresses are hex; any address below the count in MainForm.FakeContCount goes out as
            // "00". A non-hex or null address throws here.
            if (int.Parse(address, System.Globalization.NumberStyles.HexNumber) < MainForm.FakeContCount)
                return "00";
            else
                return address;
        }

        public string Address {
            get { return address; }
            set {
                address = value;
                // Pads a single hex digit to two characters, for example "A" becomes "0A"; longer
                // values are kept as they are. A null value throws.
                if (address.Length < 2)
                    address = "0" + address;
            }
        }

        public bool ReadRequired {
            get { 
                // Reading this property can latch reqRefresh to true when any tab still needs a
                // read; it never clears the flag.
                foreach (ProgramDisplaySection p in this.getProgramTabs()) {
                    if (p.ReadRequired) reqRefresh = true;
                }
                return reqRefresh; }
            set { reqRefresh = value; 
                // Setting it pushes the same value down to every tab.
                foreach (ProgramDisplaySection p in this.getProgramTabs()) {
                    p.ReadRequired = reqRefresh;
                }
            }
        }

        public bool ReadRequestSent {
            get { return readReqSent; }
            set { readReqSent = value; }
        }

        protected ControllerType Type {
            get {
                return myType;
            }
            set {
                myType = value;
            }
        }

        public ControllerType getControllerType() {
            return myType;
        }
        /********************************/

        /*** Public Functions ***/

        /// <summary>
        /// Used to add new messages to list of messages designated for monitoring
        /// </summary>
        /// <param name="name">The name/label associated with a monitor point (ie Supply Air Temp)</param>
        /// <param name="value">The label to display value (ie -----)</param>
        public virtual void addMonitorPoint(Label name, Label value) {
            name.AutoSize = true;
            value.AutoSize = true;

            monitorPanel.Controls.Add(name, 0, currRow);
            monitorPanel.Controls.Add(value, 1, currRow++);
        }

        public virtual void addMonitorPoint(MonitorPoint point) {
            // The point shares the controller's table so that variable ranges resolve against live
            // values.
            point.setPointTable(this.getPointTable());
            // Later PointModifier calls attach to this point, so modifiers must follow the point
            // they belong to.
            currPoint = point;
            Label name = new Label();
            name.Text = point.DisplayText;
            name.AutoSize = true;
            Label value = point.getDataLabel();
            value.AutoSize = true;
            monitorPanel.Controls.Add(name, 0, currRow);
            monitorPanel.Controls.Add(value, 1, currRow++);
            monitorList.Add(point);

            /* Add Data To Data Table */
            DataPoint d = new DataPoint(point.Parameter, point.Position);
            // Points that share a parameter and position share one DataPoint; a duplicate is not
            // added again.
            if (!dataTable.ContainsKey(d.GetHashCode()))
                dataTable.Add(d.GetHashCode(), d);
            
            /* Event Handling */
            name.MouseUp += new MouseEventHandler(monitorPanel_MouseUp);
            value.MouseUp += new MouseEventHandler(monitorPanel_MouseUp);
        }

        /// <summary>
        /// Used to add a point modifier to the current Monitor point which will change the color of the value label
        /// when certain conditions are met
        /// </summary>
        /// <param name="p"></param>
        public virtual void addMonitorPoint(PointModifier p) {
            if (currPoint != null)
                currPoint.addPointCondition(p);
        }

        /// <summary>
        /// Used to initialize monitoring for the controller.
        /// </summary>
        protected virtual void initMonitorList() {
            monitorList = new ArrayList();
        }

        /// <summary>
        /// Initializes a list that controllers can add parameter tabs to
        /// </summary>
        protected virtual void initDisplayList() {
            tabList = new ArrayList();
        }

        /// <summary>
        /// Returns an array of strings that have each been initialized as a message
        /// based on what monitor points exist in monitorList.
        /// </summary>
        /// <returns></returns>
        public virtual string[] getMonitorMessages() {
            string[] monitorMsgs = new string[monitorList.Count];
            for (int i = 0; i < monitorList.Count; ++i) {
                MonitorPoint point = (MonitorPoint)monitorList[i];
                // Each message is ">" plus the address, the point's read text and "??" plus a
                // carriage return. Their order matches monitorList, which ProcessReadResponse
                // relies on.
                monitorMsgs[i] = ">" + FakeAddress() + point.getOBDAVIOReadMsg() + "??\r";
            }
            return monitorMsgs;
        }
        
        /// <summary>
        /// Returns an array of all program tabs constructed. 
        /// </summary>
        /// <returns></returns>
        public virtual ProgramDisplaySection[] getProgramTabs() {
            // The array is a copy, so changes to it do not touch tabList.
            return (ProgramDisplaySection[])tabList.ToArray(typeof(ProgramDisplaySection));
        }

        /// <summary>
        /// Used to add a program tab to the controller in order to organize all data controls.
        /// </summary>
        /// <param name="myTab"></param>
        public void addProgramDisplaySection(ProgramDisplaySection myTab) {
            // Later addProgramDisplay calls go to this tab until another one is added.
            currTab = myTab;
            tabList.Add(myTab);
            myTab.OnReadRequest += new ReadRequest(ReadDisplay);
            myTab.OnWriteRequest += new WriteRequest(WriteDisplay);
            myTab.PortName = this.PortName;
        }

        public void ReadAllProgramming() {
            foreach (ProgramDisplaySection d in tabList) {
                ReadDisplay(d, null);
            }
            // Cleared after the requests are raised, not after responses come back.
            this.reqRefresh = false;
        }
        
        private void ReadDisplay(object sender, EventArgs e) {
            // With no listener, nothing is built and the tab's request is dropped.
            if (SerialReadMessageRequest != null) {
                ProgramDisplaySection tab = (ProgramDisplaySection)sender;
                // The tab takes the controller's current port in case it changed after the tab was
                // added.
                tab.PortName = this.PortName;
                string[] msgs = tab.getReadMessageList();
                for (int i = 0; i < msgs.Length; i++) {
                    // The same framing as the monitor messages; the tab's own message strings are
                    // replaced in place.
                    msgs[i] = ">" + FakeAddress() + msgs[i] + "??\r";
                }
                SerialReadMessageRequest(tab, msgs);
            }
                        
        }

        private void WriteDisplay(object sender, EventArgs e) {
            if (SerialWriteMessageRequest != null) {
                ProgramDisplaySection tab = (ProgramDisplaySection)sender;
                tab.PortName = this.PortName;
                string[] msgs = tab.getWriteMessageList();
                for (int i = 0; i < msgs.Length; i++) {
                    msgs[i] = ">" + FakeAddress() + msgs[i] + "??\r";
                }
                SerialWriteMessageRequest(tab, msgs);
            }
        }

        /// <summary>
        /// Generic Serial Write request to be used by derived class
        /// </summary>
        /// <param name="msgList"></param>
        protected void SendWriteRequest(string[] msgList) {
            if (SerialWriteMessageRequest != null)
                SerialWriteMessageRequest(this, msgList);
        }

        /// <summary>
        /// Used to add a PDC to the current active tab.
        /// </summary>
        /// <param name="pdc"></param>
        public void addProgramDisplay(PDC pdc) {
            if (currTab != null) {
                // PDCs go into pdcList only when a tab exists, so data-change handling never sees
                // a PDC that is not shown.
                pdcList.Add(pdc);/* List used for indexing PDC's with associated PointModifiers */
                currTab.addProgramDisplay(pdc);
                pdc.DataChanged += new DataChangeEvent(onPDCDataChanged);
                DataPoint d = new DataPoint(pdc.Parameter, pdc.Position);
                // Keyed the same way as monitor points, so a PDC and a monitor point for the same
                // parameter and position share one value.
                if (!dataTable.ContainsKey(d.GetHashCode())) {
                    dataTable.Add(d.GetHashCode(), d);
                }
            }
            else {
                MessageBox.Show("Trying to add data to null tab");
            }
        }

        /// <summary>
        /// Used to add a PointModifier to the current Display Tab. 
        /// </summary>
        /// <param name="mod"></param>
        public void addProgramDisplay(PointModifier mod) {
            if (currTab != null) {
                currTab.addProgramDisplay(mod);
                switch (mod.Type) {
                    case ModifierType.None:
                        break;
                    case ModifierType.Range:
                    case ModifierType.VarRange:
                    case ModifierType.CFMRange:
                        ((RangePDC)mod).setPointTable(dataTable);
                        break;
                    case ModifierType.Hide:
                        break;
                    default:
                        break;
                }
            }


        }

            
        private void onPDCDataChanged(object sender, EventArgs e) {
            /* Type cast the sender parameter to check if it is a PDC object. */
            PDC object1 = ((PDC)sender);
            /* retrieve the DataPoint for this point from the data table. */
            if (dataTable.ContainsKey(object1.GetHashCode())) {
                DataPoint d = (DataPoint)dataTable[object1.GetHashCode()];

                double data = object1.getData();
                // double.MaxValue marks input that could not be used; the field is highlighted and
                // the table is left unchanged.
                if (data == double.MaxValue) {
                    object1.HighLight(true);
                }
                else {
                    object1.HighLight(false);
                    /* Change the current value in the table. */
                    d.Data = data;

                    /* Loop through PDC's to check and see if any point modifiers need to be changed. */
                    foreach (PDC p in pdcList) {
                        /* See if the current PDC has point modifiers */
                        int hide_sum = 0;
                        foreach (HidePDC hp in p.getHidePoints()) {
                            // The variable d is reused, so after this loop it no longer points to
                            // the value that was just stored.
                            d = (DataPoint)dataTable[hp.GetHashCode()];
                            if (hp.GetHashCode() == d.GetHashCode()) {
                                // A hide condition counts when the value is inside [Min, Max], or
                                // outside it when inverted. Any single condition that counts hides
                                // the PDC.
                                if (d.Data >= hp.Min && d.Data <= hp.Max) {
                                    if (!hp.isInverted()) {
                                        hide_sum++; // increment sum since current data is within min and max
                                    }
                                }
                                else if (d.Data < hp.Min || d.Data > hp.Max) {
                                    if (hp.isInverted())
                                        hide_sum++;
                                }
                            }
                        }
                        if (hide_sum > 0) { // if any of the sums were >0, hide it since one of the conditions was true
                            p.IsVisible = false;
                        }
                        else {
                            p.IsVisible = true;
                        }

                        // hasRange is taken to mean the PDC is an EditPDC; the cast throws
                        // otherwise.
                        if (p.hasRange()) {
                            /* set current range pdc */
                            EditPDC editPDC = (EditPDC)p;
                            /* set so that you know which pdc is currently set */
                            bool wasSet = false;
                            /* loop through range list first */
                            foreach (RangePDC range in editPDC.getRangeList()) {
                                /* loop though individual condition settings within a range, if they are specified */
                                if (range.hasHidePoints()) {
                                    /* only set if the current range has one or more hide conditions specified, else there is no point in checking and setting */
                                    int rhide_sum = 0;
                                    foreach (HideRangePDC hp in range.getHidePoints()) {
                                        d = (DataPoint)dataTable[hp.GetHashCode()];
                                        if (d.Data >= hp.Min && d.Data <= hp.Max) {
                                            if (!hp.isInverted()) {
                                                rhide_sum++;
                                            }
                                        }
                                        else if (d.Data < hp.Min || d.Data >hp.Max) {
                                            if (hp.isInverted())
                                                rhide_sum++;
                                        }
                                    }
                                    /* check sum to see if this pdc needs to be displayed */
                                    if (rhide_sum <= 0) {
                                        // The first range in list order whose conditions all fail
                                        // to hide wins.
                                        wasSet = true;
                                        editPDC.setRange(range); // sets the PDC to the first matching range
                                    }
                                }
                                /* if we found a match , break out of loop */
                                if (wasSet)
                                    break;
                            }
                            // set to default value if no range settings were conditions
                            if (!wasSet) {
                                // Falls back to the default range when no conditional range
                                // matched.
                                editPDC.setDefaultRange(); 
                            }
                            // Runs on every data change so recomputed limits such as a CFM maximum
                            // appear at once.
                            editPDC.refresh();
                        }
                    }
                }
            }
            else {
                MessageBox.Show("Point not in datatable");
            }
        }

        /// <summary>
        /// Returns the data table that PDC controls can use to set their minimum values,
        /// max values, and decimals from current values.
        /// </summary>
        /// <returns></returns>
        public Hashtable getPointTable() {
            return dataTable;
        }

        public double[] getErrorArray() {
            return errors;
        }

        /// <summary>
        /// Stores a value in the error array if the index is within range.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void setError(int index, double value) {
            // Index 0 is never written, and indexes outside the array are ignored.
            if (index < errors.Length && index > 0) {
                errors[index] = value;
            }
        }

        public double TimeStamp {
            get {
                return timeStamp;
            }
            set {
                timeStamp = value;
            }
        }

        public int ErrorIndex {
            get {
                return errIndex;
            }
            set {
                errIndex = value;
            }
        }

        public double Integral {
            get {
                return integral;
            }
            set {
                integral = value;
            }
        }
       
        /// <summary>
        /// Stores message received over radio from current controller.
        /// </summary>
        /// <param name="responses"></param>
        public bool ProcessReadResponse(string[] responses) {
            int i = 0;
            bool fail = false;
            foreach (MonitorPoint mp in this.monitorList) {
                // Responses are matched to monitor points by position. A short response sets the
                // failure flag and is skipped; fewer responses than points also sets it.
                if (i >= responses.Length) {
                    fail = true;
                    break;
                }
                string s = responses[i];
                i += 1;
                if(s.Length > 4 ) {
                    // A response of 10 or more characters loses its first 4 characters. The point
                    // then gets 4 characters starting at offset 1.
                    if(s.Length >= 10)
                        s = s.Substring(4);
                    mp.processReadResponse(s.Substring(1, 4));
                }
                else
                    fail = true;
            }
            // Cleared even after a failed parse.
            ReadRequired = false;
            return !fail;
        }

        
        /// <summary>
        /// Place holder for derived class to process writes back to hardware.
        /// </summary>
        /// <param name="responses"></param>
        public virtual void ProcessMonitorResponse(string[] responses) {
        }

        /// <summary>
        /// Place holder for derived class to process Write responses back from Hardware
        /// </summary>
        /// <param name="responses"></param>
        public virtual void ProcessWriteResponse(string[] responses) {
        }

        /***** FILE IO FUNCTIONS ********/
        public void writeXML(XmlWriter givenWriter) {
            givenWriter.WriteStartElement("Controller");
            givenWriter.WriteElementString("Name", ControllerName);       
            givenWriter.WriteElementString("SerialPort", PortName);       
            givenWriter.WriteElementString("Address", Address);
            // The protected Type is written by its enum name.
            givenWriter.WriteElementString("Type", Type.ToString());
            givenWriter.WriteElementString("Location.X", Location.X.ToString());
            givenWriter.WriteElementString("Location.Y", Location.Y.ToString());
            givenWriter.WriteEndElement();
        }

        public override int GetHashCode() {
            // The hash comes from the name, so renaming a controller changes its hash while it is
            // stored in any hashed collection.
            return this.ControllerName.GetHashCode();
        }
    }
}
