/*
 * Hosts a tab control of ProgramDisplay pages and moves their PDC values to and from a controller
 * over a shared serial port. A Read or Write button, or the first paint of a page, fills msgList
 * with framed messages ('>' + controller address + message + checksum). msgTimer then sends one
 * message per tick, reads the reply up to a carriage return and stores it in the PDC at the same
 * index of activePDCList. When the queue is drained, the replies are applied again, HidePoints in
 * dataTable are updated, the buttons come back and updateDisplay recomputes visibility and value
 * ranges for currPD. drawPDCs must run first, because it creates the button arrays and dataTable.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Windows.Forms;

namespace Insight
{
    internal class ProgramTab : TabPage
    {
        /// <summary>
        /// Every ProgramDisplay passed to drawPDCs, in list order, including pages taken off the
        /// tab control. A button's Name is its index here.
        /// </summary>
        private System.Collections.ArrayList allTabs;
        /// <summary>
        /// PDCs of the transfer in progress. Reply i is written to entry i, so after readPage this
        /// list runs parallel to msgList.
        /// </summary>
        private System.Collections.ArrayList activePDCList;
        /// <summary>
        /// Outgoing framed messages. msgCount is the index of the next one to send.
        /// </summary>
        private System.Collections.ArrayList msgList;
        /// <summary>
        /// Replies with their header removed, in send order. They are consumed by proccessRspList
        /// once the queue is drained.
        /// </summary>
        private System.Collections.ArrayList rspList;
        /// <summary>
        /// HidePoint objects keyed by hash code. drawPDCs rebuilds it, so values held before a
        /// redraw are lost.
        /// </summary>
        private Hashtable dataTable;
        /// <summary>
        /// Page that updateDisplay works on. Painting a page or pressing its Read button makes it
        /// current.
        /// </summary>
        private ProgramDisplay currPD;
        private string controllerAddress;
        private int msgCount;
        /// <summary>
        /// Null until hideShowHandler first runs. Until then updateDisplay skips all per-PDC
        /// visibility and range work.
        /// </summary>
        private string currPDCName;
        /// <summary>
        /// readButton[i] and writeButton[i] belong to page i, and both arrays always have the same
        /// length.
        /// </summary>
        private Button[] readButton;
        private Button[] writeButton;
        private TabControl progTabControl;
        private ValueFmtr format;
        /// <summary>
        /// Only these characters pass dataIsOk.
        /// </summary>
        private string allowedChars = "-.0123456789";
        private Timer refreshTimer;
        private Timer msgTimer;
        private SerialPort serialPort1;
        /// <summary>
        /// Re-entry guard for readPage. It is set and cleared inside that method.
        /// </summary>
        private bool readingPDCs;

        /// <summary>
        /// Starts with no pages, a new unopened port and controller address "00".
        /// </summary>
        public ProgramTab() : this(new System.Collections.ArrayList(), new SerialPort(), "00")
        {
        }

        /// <summary>
        /// Keeps the caller's port object instead of opening one of its own, so every page shares
        /// one connection. The tab control has to exist and be docked before drawPDCs adds pages to
        /// it.
        /// </summary>
        public ProgramTab(System.Collections.ArrayList inPDList, SerialPort existingPort, string contAddress)
        {
            this.Text = "Programming";
            serialPort1 = existingPort;
            controllerAddress = contAddress;
            activePDCList = new System.Collections.ArrayList();
            msgList = new System.Collections.ArrayList();
            rspList = new System.Collections.ArrayList();
            format = new ValueFmtr();
            allTabs = new System.Collections.ArrayList();
            msgCount = 0;

            // Paces the transfer at one message per tick, 50 ms by default and changeable through
            // setMessageSpeed. A Forms timer starts disabled, so nothing is sent until a queue is
            // built.
            msgTimer = new Timer();
            msgTimer.Tick += new EventHandler(msgTimer_Tick);
            msgTimer.Interval = 50;

            // Acts as a one-shot timer: refresh_Tick stops it before doing anything, so each Start
            // gives at most one refresh.
            refreshTimer = new Timer();
            refreshTimer.Interval = 370;
            refreshTimer.Tick += new EventHandler(refresh_Tick);

            progTabControl = new TabControl();
            this.Controls.Add(progTabControl);
            progTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            drawPDCs(inPDList);
            // The wheel handler is attached to the tab control, not to each page, and scrolls
            // whichever page is current.
            progTabControl.MouseWheel += new MouseEventHandler(currPD_MouseWheel);
            refreshTimer.Enabled = true;
            readingPDCs = false;
        }

        public TabControl getTabControl()
        {
            return progTabControl;
        }

        /// <summary>
        /// Moves the current page's vertical scroll bar 10 units per wheel event. A downward turn
        /// (negative Delta) moves down while the value stays below Maximum. Any other case moves up
        /// while the value stays above 0. For example, at value 5 an upward turn does nothing,
        /// because 5 - 10 is not above 0.
        /// </summary>
        private void currPD_MouseWheel(object sender, MouseEventArgs e)
        {
            if (currPD != null)
            {
                currPD.getGrid();
                var vs = currPD.getVSB();
                if (e.Delta < 0 && vs.Value + 10 < vs.Maximum)
                {
                    vs.Value += 10;
                }
                else
                {
                    if (vs.Value - 10 > 0)
                    {
                        vs.Value -= 10;
                    }
                }
            }
        }

        /// <summary>
        /// Applies startup values by matching the hash of each PDC's ToString text against the
        /// command set. PDCs with the same text therefore get the same default, and PDCs with no
        /// match keep their data.
        /// </summary>
        public void initializeDefaults(InitialCommand defCmnds)
        {
            foreach (ProgramDisplay pd in allTabs)
            {
                foreach (PDC pc in pd.getPDCList())
                {
                    if (defCmnds.hasCommand(pc.ToString().GetHashCode()))
                    {
                        pc.setData(defCmnds.getCmndData(pc.ToString().GetHashCode()));
                    }
                }
            }
        }

        public void reDrawPDCs(System.Collections.ArrayList inPDList)
        {
            drawPDCs(inPDList);
        }

        public void setAddress(string address)
        {
            controllerAddress = address;
        }

        /// <summary>
        /// Relies on writeButton having the same length as readButton, which drawPDCs guarantees.
        /// </summary>
        private void reEnableButtons()
        {
            for (var i = 0; i < readButton.Length; i++)
            {
                readButton[i].Enabled = true;
                writeButton[i].Enabled = true;
            }
        }

        /// <summary>
        /// Sends one queued message and waits for its reply. The tick re-arms itself only after a
        /// valid reply, so messages go out strictly one at a time.
        /// </summary>
        private void msgTimer_Tick(object sender, EventArgs e)
        {
            string buff = "";
            // Turns the timer off first, because the blocking read below can outlast the interval
            // and would otherwise let ticks overlap.
            msgTimer.Enabled = false;
            string msg = "";
            // With the port closed, the queue and msgCount are left as they are and only the
            // buttons are restored.
            if (!serialPort1.IsOpen)
            {
                MessageBox.Show("Serial Port Not Open" + "\r\n" + " Click Read again");
                reEnableButtons();
                return;
            }

            if (msgCount < msgList.Count && serialPort1.IsOpen)
            {
                try
                {
                    msg = (string)msgList[msgCount];
                    // Some messages are rebuilt: the first character and the last two are dropped,
                    // the body is restored and then framed again with a checksum of the restored
                    // body. For example, ">01AB3F" gives the body "01AB".
                    if (ExtCmndSpecialFix.ShouldRestoreExtendedChar(msg, 3))
                    {
                        var msgLen = msg.Length;
                        var fixMsg = msg.Substring(1, msgLen - 3);
                        fixMsg = ExtCmndSpecialFix.RestoreExtendedChar(fixMsg, 2);
                        fixMsg = ">" + fixMsg + format.getCheckSum(fixMsg);
                        msg = fixMsg;
                    }
                    serialPort1.Write(msg);
                    // A carriage return ends every message.
                    serialPort1.Write("\r");
                    char currChar = (char)0x00;
                    // Reads one character at a time until the carriage return, which stays in
                    // buff. ReadChar blocks up to ReadTimeout, and a timeout lands in the catch
                    // below.
                    while (currChar != '\r')
                    {
                        currChar = (char)serialPort1.ReadChar();
                        buff += currChar.ToString();
                    }
                }
                catch (Exception ex)
                {
                    // Returns before the drain step, so msgList and rspList are not cleared here.
                    // The timer stays off until a new Read or Write resets msgCount.
                    MessageBox.Show("error reading serial port :" + msgCount.ToString() + "\r\n" +
                        " Click Read again");
                    msgCount = msgList.Count;
                    msgTimer.Enabled = false;
                    msgCount = msgList.Count + 1;
                    reEnableButtons();
                    return;
                }
            }
            // An invalid reply neither advances msgCount nor re-arms the timer, so the same
            // message is not sent again.
            if (format.isValid(buff))
            {
                // Replies of 10 or more characters lose their first four characters. For example,
                // "ABCD12345\r" becomes "12345\r", while shorter replies are kept whole.
                if (buff.Length >= 10)
                {
                    buff = buff.Substring(4);
                }
                // The reply is applied at once through processDSResponse. The untrimmed copy kept
                // in rspList is applied again during the drain.
                processDSResponse(buff.Trim(), msgCount);
                rspList.Add(buff);
                msgCount++;
                msgTimer.Enabled = true;
            }

            // An empty queue also arrives here straight away, because msgCount 0 is not below a
            // Count of 0.
            if (msgCount >= msgList.Count)
            {
                msgList.Clear();
                msgCount = 0;
                // Runs the same apply pass four times. Each pass ends in updateDisplay, so ranges
                // and visibility that depend on HidePoints updated by an earlier pass get
                // recomputed.
                for (int i = 0; i < 4; i++)
                {
                    proccessRspList();
                }

                rspList.Clear();
                for (int i = 0; i < readButton.Length; i++)
                {
                    readButton[i].Enabled = true;
                    writeButton[i].Enabled = true;
                }
                updateDisplay();
                // Asks for one more refresh once the transfer has finished.
                refreshTimer.Start();
            }
        }

        /// <summary>
        /// Stores one reply in activePDCList[index]. The acknowledgement "A" and any reply
        /// containing "N0" carry no value and are skipped.
        /// </summary>
        private void processDSResponse(string input, int index)
        {
            try
            {
                if (!input.Trim().Equals("A") && !input.Contains("N0"))
                {
                    PDC pdcitem = (PDC)activePDCList[index];

                    if (pdcitem.hasData())
                    {
                        // Replies longer than three characters lose their first character and
                        // their last two, so "X123CS" gives "123". Shorter ones lose only the
                        // first character, so "X12" gives "12".
                        if (input.Length > 3)
                        {
                            pdcitem.setData(input.Substring(1,
                                    input.Length - 3));
                        }
                        else
                        {
                            pdcitem.setData(input.Substring(1));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                msgTimer.Enabled = false;
                msgList.Clear();
            }
        }

        /// <summary>
        /// Pairs rspList[i] with activePDCList[i] up to the shorter of the two lists. The same
        /// reply rules as processDSResponse are applied, and the matching HidePoint is updated with
        /// the numeric value.
        /// </summary>
        private void proccessRspList()
        {
            for (int i = 0; i < rspList.Count && i < activePDCList.Count; i++)
            {
                PDC pdcitem = (PDC)activePDCList[i];
                string response = ((string)rspList[i]).Trim();
                HidePoint hp = null;
                Boolean exists = false;
                // Looks up the PDC's own hash code. If there is no entry, hp stays null and only
                // the PDC is updated.
                if (dataTable.ContainsKey(pdcitem.GetHashCode()))
                {
                    exists = true;
                    hp = (HidePoint)dataTable[pdcitem.GetHashCode()];
                }
                else
                {
                    exists = false;
                }

                double data = 0;
                if (!response.Trim().Equals("A") && !response.Contains("N0"))
                {
                    if (pdcitem.hasData() == true)
                    {
                        if (response.Length > 3)
                        {
                            pdcitem.setData(response.Substring(1, response.Length - 3));
                        }
                        else
                        {
                            pdcitem.setData(response.Substring(1));
                        }

                        // Only a value that parses as a double reaches the HidePoint. Anything
                        // else leaves its earlier value in place.
                        if (exists && Double.TryParse(pdcitem.getData(), out data))
                        {
                            hp.setData(data);
                        }
                    }
                }
            }
            updateDisplay();
        }

        /// <summary>
        /// Leaving a page during a transfer abandons it: the timer stops, both queues are emptied
        /// and unread port bytes are discarded, so a later transfer does not read stale replies.
        /// </summary>
        private void pd_Leave(object sender, EventArgs e)
        {
            if (msgTimer.Enabled)
            {
                msgTimer.Enabled = false;
                msgList.Clear();
                rspList.Clear();
                msgCount = 0;
                serialPort1.DiscardOutBuffer();
                serialPort1.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Rebuilds the pages, buttons and dataTable from tabList. Button and page names are the
        /// list index, which is how ReadWrite_Click finds the page again in allTabs.
        /// </summary>
        public void drawPDCs(System.Collections.ArrayList tabList)
        {
            dataTable = new Hashtable();

            // Removes any earlier pages so that pages are not added twice on a redraw.
            if (progTabControl.Controls.Count > 0)
            {
                progTabControl.Controls.Clear();
                allTabs.Clear();
            }
            readButton = new Button[tabList.Count];
            writeButton = new Button[tabList.Count];

            int i = 0;
            try
            {
                foreach (ProgramDisplay pd in tabList)
                {
                    progTabControl.Controls.Add(pd);

                    readButton[i] = new Button();
                    readButton[i].Name = i.ToString();
                    readButton[i].Text = "&Read Page";
                    readButton[i].UseMnemonic = true;

                    writeButton[i] = new Button();
                    writeButton[i].Name = i.ToString();
                    writeButton[i].Text = "&Write Page";
                    writeButton[i].UseMnemonic = true;

                    pd.Name = i.ToString();
                    pd.Paint += new PaintEventHandler(picture_Paint);
                    pd.Leave += new EventHandler(pd_Leave);
                    pd.drawDisplay();
                    allTabs.Add(pd);
                    // A page with no hide PDCs is removed from the tab control again. It still
                    // gets buttons and stays in allTabs, so later indexes stay aligned with the
                    // button names.
                    var tempList = pd.getHidePDCList();
                    if (tempList.Count == 0)
                    {
                        progTabControl.Controls.Remove(pd);
                    }

                    // Read goes in column 0 and Write in column 1 of the page's last row. Both
                    // buttons share one click handler.
                    pd.addComponent(readButton[i], pd.getLastRow(), 0);
                    writeButton[i].Click += new EventHandler(ReadWrite_Click);
                    pd.addComponent(writeButton[i], pd.getLastRow(), 1);
                    readButton[i].Click += new EventHandler(ReadWrite_Click);

                    foreach (PDC pdcItem in tempList)
                    {
                        // Each hide PDC reports changes through hideShowHandler. It gets a
                        // HidePoint built from its ToString text, and a HidePoint is added only
                        // for a hash code not yet in the table, so PDCs with the same text share
                        // one entry.
                        pdcItem.setEventHandle(new PDCEvent(hideShowHandler));
                        HidePoint hp = new HidePoint(pdcItem.ToString());
                        if (!dataTable.ContainsKey(hp.GetHashCode()))
                        {
                            dataTable.Add(hp.GetHashCode(), hp);
                        }
                        else
                        {
                            HidePoint old = (HidePoint)dataTable[hp.GetHashCode()];
                            hp.setData(old.getData());
                            old = hp;
                        }
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error drawing ProgramDisplay and adding event buttons " + i.ToString());
            }
        }

        /// <summary>
        /// Runs a read or write for the page whose index is in the button's Name. It tries to
        /// reopen a closed port first and does nothing if every attempt fails.
        /// </summary>
        private void ReadWrite_Click(object sender, EventArgs e)
        {
            Button currButton = (Button)sender;
            ProgramDisplay parent = (ProgramDisplay)allTabs[Int32.Parse(currButton.Name)];
            activePDCList = parent.getActivePDCList();
            msgList.Clear();
            rspList.Clear();
            msgCount = 0;
            var maxSerialOpenAttempts = 100;
            var portClosed = false;
            if (!serialPort1.IsOpen)
            {
                for (int i = 0; i < maxSerialOpenAttempts; ++i)
                {
                    // The loop breaks on the first success, so portClosed being true means every
                    // attempt failed.
                    portClosed = !IForm.reOpenPortSuccess(serialPort1, 10);
                    if (!portClosed)
                        break;
                }
                // The queues were already cleared above, so giving up here leaves no partial
                // transfer behind.
                if (portClosed)
                    return;
            }

            // The choice depends on the button text: "&Read Page" contains "Read" and "&Write
            // Page" contains "Write".
            if (currButton.Text.Contains("Read"))
            {
                currPD = parent;
                readPage();
            }
            else
            {
                if (currButton.Text.Contains("Write"))
                {
                    foreach (PDC pdc in activePDCList)
                    {
                        // Only visible PDCs that hold data are written. The checksum covers the
                        // address plus the message but not the leading '>'.
                        if (pdc.isVisible() && pdc.hasData())
                        {
                            string temp = controllerAddress + pdc.getWriteMsg();
                            msgList.Add(">" + temp + format.getCheckSum(temp));
                        }
                    }

                    // Every page's buttons are disabled until the transfer finishes or fails.
                    for (int i = 0; i < readButton.Length; i++)
                    {
                        writeButton[i].Enabled = false;
                        readButton[i].Enabled = false;
                    }
                    // Bytes left in the port buffers would otherwise be taken as the first reply.
                    serialPort1.DiscardInBuffer();
                    serialPort1.DiscardOutBuffer();
                    msgTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Queues one read message for each PDC of currPD that holds data. Each such PDC is added
        /// to activePDCList in the same order, so reply i belongs to PDC i.
        /// </summary>
        private void readPage()
        {
            if (readingPDCs == true)
            {
                return;
            }

            // Taken from currPD, so currPD must be set before this is called, as both of its
            // callers do.
            System.Collections.ArrayList tempList = currPD.getActivePDCList();

            activePDCList.Clear();
            rspList.Clear();
            msgTimer.Enabled = false;
            readingPDCs = true;
            foreach (PDC pdc in tempList)
            {
                if (pdc.hasData())
                {
                    string temp = controllerAddress + pdc.getReadMsg();
                    msgList.Add(">" + temp + format.getCheckSum(temp));
                    activePDCList.Add(pdc);
                }
            }

            for (int i = 0; i < readButton.Length; i++)
            {
                readButton[i].Enabled = false;
                writeButton[i].Enabled = false;
            }
            readingPDCs = false;
            serialPort1.DiscardInBuffer();
            serialPort1.DiscardOutBuffer();
            msgTimer.Enabled = true;
        }

        /// <summary>
        /// Sets the time between messages in milliseconds and lets each reply take up to twice that
        /// long. For example, 50 gives a 100 ms read timeout.
        /// </summary>
        public void setMessageSpeed(Int32 Speed)
        {
            msgTimer.Interval = Speed;
            serialPort1.ReadTimeout = Speed * 2;
        }

        /// <summary>
        /// Receives a new value for the HidePoint stored under hashCode and records which PDC sent
        /// it. Blank data leaves the HidePoint unchanged. The refresh is restarted only when
        /// setData accepts the value and redraw is true; otherwise it stays stopped.
        /// </summary>
        public void hideShowHandler(String name, Int32 hashCode, String data, bool redraw)
        {
            refreshTimer.Stop();
            HidePoint temp = (HidePoint)dataTable[hashCode];
            currPDCName = name;
            if (!data.Trim().Equals("") && temp.setData(data))
            {
                if (redraw)
                {
                    refreshTimer.Start();
                }
            }
        }

        /// <summary>
        /// Returns true only if every character is a digit, '-' or '.'. The order of characters is
        /// not checked, so "-1.5" and "1-." both pass, and an empty string passes.
        /// </summary>
        private bool dataIsOk(String data)
        {
            string tdata = data;

            for (int j = 0; j < tdata.Length; j++)
            {
                Char c = tdata[j];

                if (!(allowedChars.Contains(c.ToString())))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Redraws only when a page is current, is not being read and no transfer is running, so a
        /// refresh does not overwrite values in the middle of a transfer.
        /// </summary>
        private void refresh_Tick(object sender, EventArgs e)
        {
            refreshTimer.Stop();
            if (currPD != null && !currPD.isBeingRead() && !msgTimer.Enabled)
            {
                updateDisplay();
            }
        }

        private void picture_Paint(object sender, PaintEventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                return;
            }
            // Only another page's paint stops a transfer: Mono also repaints the page whose
            // transfer is running, when its buttons are disabled.
            bool otherPage = currPD != sender;
            // A painted page becomes the current page.
            currPD = (ProgramDisplay)sender;

            if (!(currPD.isBeingRead()))
            {
                refreshTimer.Start();
            }

            // Discards port buffers on every paint while the port is open, including paints that
            // happen during a transfer.
            if (serialPort1.IsOpen)
            {
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
            }

            // A transfer belonging to another page is stopped, so its replies cannot be written
            // into this page's PDCs.
            if (msgTimer.Enabled && otherPage)
            {
                msgTimer.Enabled = false;
                for (int i = 0; i < readButton.Length; i++)
                {
                    readButton[i].Enabled = true;
                    writeButton[i].Enabled = true;
                }
            }

            // All buttons end up enabled after any paint, whether or not a transfer was stopped.
            for (int i = 0; i < readButton.Length; i++)
            {
                writeButton[i].Enabled = true;
                readButton[i].Enabled = true;
            }

            // The first paint of a page starts an automatic read, and the page is then flagged so
            // that later paints do not read it again.
            if (!currPD.hasBeenRead())
            {
                readPage();
                currPD.hasBeenRead(true);
            }
            return;
        }

        /// <summary>
        /// Recomputes, for currPD, which hide PDCs are visible and which value range each text-box
        /// PDC uses, then lets every container on the page process. All of this is driven by the
        /// values held in dataTable.
        /// </summary>
        private void updateDisplay()
        {
            if (currPD == null)
            {
                return;
            }
            foreach (PDC p in currPD.getHidePDCList())
            {
                if (currPDCName != null)
                {
                    if (p.hasHideRelation())
                    {
                        System.Collections.ArrayList tempList = p.getHideRelations();

                        HidePoint temphp;
                        // Counts the relations that call for hiding. The PDC is hidden if any
                        // relation does.
                        int setNotVisible = 0;

                        foreach (HidePoint h in tempList)
                        {
                            if (dataTable.Contains(h.GetHashCode()))
                            {
                                temphp = (HidePoint)dataTable[h.GetHashCode()];

                                try
                                {
                                    // A relation votes to hide when the stored value lies within
                                    // its low and high limits. An inverted relation votes when the
                                    // value lies outside them. For example, with limits 0 to 5 and
                                    // no invert, a value of 3 hides the PDC and a value of 7 does
                                    // not.
                                    if (h.ToString().Equals(temphp.ToString()))
                                    {
                                        if (temphp.getData() >= h.getLowLimit() && temphp.getData() <= h.getHighLimit())
                                        {
                                            if (h.invert())
                                            {
                                                setNotVisible = setNotVisible + 0;
                                            }
                                            else
                                            {
                                                setNotVisible++;
                                            }
                                        }

                                        if (temphp.getData() < h.getLowLimit() || temphp.getData() > h.getHighLimit())
                                        {
                                            if (h.invert())
                                            {
                                                setNotVisible++;
                                            }
                                            else
                                            {
                                                setNotVisible = setNotVisible + 0;
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("HidePoint Error" + h.ToString());
                                }
                            }
                            else
                            {
                                // A relation missing from the table is reported and then added as
                                // a new HidePoint, so the next pass finds it. It casts no vote on
                                // this pass.
                                HidePoint hp = new HidePoint(h.ToString());
                                MessageBox.Show("Here-Hide" + h.ToString(), p.ToString());
                                if (!dataTable.ContainsKey(hp.GetHashCode()))
                                {
                                    dataTable.Add(hp.GetHashCode(), hp);
                                }
                            }
                        }
                        if (setNotVisible > 0)
                        {
                            p.setVisible(false);
                        }
                        else
                        {
                            p.setVisible(true);
                        }
                    }
                    else
                    {
                        // A PDC with no hide relations is always shown.
                        p.setVisible(true);
                    }

                    if (p.hasRange())
                    {
                        // Any PDC that reports a range is treated as a txtBoxPDC.
                        txtBoxPDC temptb = (txtBoxPDC)p;
                        System.Collections.ArrayList tempList = temptb.getRangeList();

                        Boolean redrawRange = false;
                        // The ranges are tried in order and the first one that applies is set. If
                        // none applies, the default range is used.
                        foreach (PDCRange pdcr in tempList)
                        {
                            if (pdcr.isCFMRange())
                            {
                                try
                                {
                                    // The six inputs are looked up with the range's command values
                                    // as keys. A missing key gives null, which fails below and
                                    // skips to the next range.
                                    CFMRange cfmr = (CFMRange)pdcr;
                                    HidePoint shape = (HidePoint)dataTable[cfmr.getShapeCmnd()];
                                    HidePoint diam = (HidePoint)dataTable[cfmr.getDiamCmnd()];
                                    HidePoint len = (HidePoint)dataTable[cfmr.getLenCmnd()];
                                    HidePoint wid = (HidePoint)dataTable[cfmr.getWidCmnd()];
                                    HidePoint j = (HidePoint)dataTable[cfmr.getJCmnd()];
                                    HidePoint k = (HidePoint)dataTable[cfmr.getKCmnd()];

                                    double shapeData = shape.getData();
                                    double area = 0;

                                    double jData = j.getData();
                                    double kData = k.getData();

                                    double cfmMax = 100;

                                    // A shape value of 0 gives a circle, pi * d * d / 4. Any other
                                    // value gives length * width.
                                    if (shapeData == 0)
                                    {
                                        double dia = diam.getData();
                                        area = Math.PI * dia * dia / 4;
                                    }
                                    else
                                    {
                                        double lenData = len.getData();
                                        double widData = wid.getData();
                                        area = lenData * widData;
                                    }

                                    // When j is 1, k is replaced by its reciprocal before it is
                                    // used.
                                    if (jData == 1)
                                    {
                                        kData = 1 / kData;
                                    }

                                    // Worked example: shape 0 and diameter 12 give an area of
                                    // about 113.1, and 4005 * 113.1 / 144 is about 3145.5. With k
                                    // = 4 the result is divided by 2, giving about 1572.8. A k of
                                    // 0 or less skips the division.
                                    cfmMax = 4005 * (area / 144);

                                    if (kData > 0)
                                    {
                                        cfmMax /= Math.Sqrt(kData);
                                    }

                                    // A non-negative result replaces the range with one built from
                                    // the CFM range's min and max, plus "0" and the computed
                                    // maximum, and the search stops. A negative result moves on to
                                    // the next range.
                                    if (cfmMax >= 0)
                                    {
                                        PDCRange tempRange = new PDCRange(cfmr.getMin().ToString(),
                                                cfmr.getMax().ToString(), "0", cfmMax.ToString());
                                        temptb.setPDCRange(tempRange);
                                        redrawRange = true;
                                        break;
                                    }
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("Problem with CFMRange in main code");

                                    continue;
                                }
                            }

                            if (pdcr.isAdvVarRange())
                            {
                                try
                                {
                                    // These are read before the set calls below, so they keep the
                                    // range's previous limits for the change check.
                                    var defScaleMin = pdcr.getScaleMin();
                                    var defScaleMax = pdcr.getScaleMax();
                                    var advRange = (AdvVarPDCRange)pdcr;
                                    double scaleMin;
                                    // Each limit comes from the HidePoint of its command when one
                                    // is configured, otherwise from the range's own value. The
                                    // result is stored back into the range.
                                    if (advRange.HasLowCmd())
                                    {
                                        scaleMin = ((HidePoint)dataTable[advRange.getLowCmnd()]).getData();
                                    }
                                    else
                                    {
                                        scaleMin = advRange.getScaleMin();
                                    }
                                    double scaleMax;
                                    if (advRange.HasHighCmd())
                                    {
                                        scaleMax = ((HidePoint)dataTable[advRange.getHighCmnd()]).getData();
                                    }
                                    else
                                    {
                                        scaleMax = advRange.getScaleMax();
                                    }
                                    advRange.setScaleMax(scaleMax);
                                    advRange.setScaleMin(scaleMin);
                                    if (advRange.HasDecCmd())
                                    {
                                        /*
                                         * don't allow changing of the number of decimal places, that could mess
                                         * with the scaling logic.  The protocol parser will already have dealt with
                                         * the decimal places, we don't need to do any extra.
                                         */
                                        if (dataTable.ContainsKey(advRange.getDecCmnd())
                                            && !advRange.getDecCmnd().ToString().Contains("Z"))
                                        {
                                            ((HidePoint)dataTable[advRange.getDecCmnd()]).getData();
                                        }
                                    }
                                    else
                                    {
                                        advRange.getDecPlaces();
                                    }
                                    // Each relation found in the table adds "true" or "false". A
                                    // value inside the limits adds "false" unless inverted, and a
                                    // value outside adds "true" unless inverted. Any "false"
                                    // rejects the range, while relations missing from the table
                                    // add nothing.
                                    if (pdcr.hasHideRelation())
                                    {
                                        System.Collections.ArrayList hideList = pdcr.getHideRelations();
                                        string showIt = "";
                                        foreach (HidePoint h in hideList)
                                        {
                                            if (dataTable.Contains(h.GetHashCode()))
                                            {
                                                HidePoint temphp = (HidePoint)dataTable[h.GetHashCode()];
                                                if (temphp.getData() >= h.getLowLimit()
                                                    && temphp.getData() <= h.getHighLimit())
                                                {
                                                    if (h.invert())
                                                    {
                                                        showIt += "true";
                                                    }
                                                    else
                                                    {
                                                        showIt += "false";
                                                    }
                                                }
                                                if (temphp.getData() < h.getLowLimit()
                                                    || temphp.getData() > h.getHighLimit())
                                                {
                                                    if (h.invert())
                                                    {
                                                        showIt += "false";
                                                    }
                                                    else
                                                    {
                                                        showIt += "true";
                                                    }
                                                }
                                            }
                                        }
                                        if (!showIt.Contains("false"))
                                        {
                                            // If the limits moved, the text-box value is rescaled
                                            // from the old limits to the new ones and the range is
                                            // applied. If they did not move, the loop still stops
                                            // but redrawRange stays false, so the default range is
                                            // set.
                                            if (defScaleMax != scaleMax
                                                || defScaleMin != scaleMin)
                                            {
                                                var newVal = format.scale(temptb.getData(),
                                                    scaleMin.ToString(),
                                                    scaleMax.ToString(),
                                                    defScaleMin.ToString(), defScaleMax.ToString());
                                                temptb.setTxtBoxData(newVal);
                                                redrawRange = true;
                                                temptb.setPDCRange(advRange);
                                            }
                                            break;
                                        }

                                    }

                                    // When the relations reject it, or when there are no
                                    // relations, the search moves on to the next range.
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("Problem in AdvVariableRange PDC code " );
                                    continue;
                                }

                            }
                            if (pdcr.isVarRange())
                            {
                                try
                                {
                                    double defMin = pdcr.getScaleMin();
                                    double defMax = pdcr.getScaleMax();

                                    VarPDCRange varr = (VarPDCRange)pdcr;

                                    // Both limits always come from HidePoints. A missing command
                                    // key gives null, and the failure moves on to the next range.
                                    double min = ((HidePoint)dataTable[varr.getLowCmnd()]).getData();
                                    varr.setScaleMin(min);
                                    double max = ((HidePoint)dataTable[varr.getHighCmnd()]).getData();
                                    varr.setScaleMax(max);

                                    varr.setIsDiff(pdcr.isDiff());

                                    // When a decimal-places command is present and its key text
                                    // has no "Z", the decimal places are taken from it. The limits
                                    // are then read back, because setting the decimal places may
                                    // change them.
                                    if (dataTable.ContainsKey(varr.getDecCmnd()) && !varr.getDecCmnd().ToString().Contains("Z"))
                                    {
                                        int numDec = (int)((HidePoint)dataTable[varr.getDecCmnd()]).getData();
                                        varr.setDecPlaces(numDec);
                                        min = varr.getScaleMin();
                                        max = varr.getScaleMax();
                                    }

                                    // Uses the same "true"/"false" vote as the advanced range
                                    // above. If the relations allow it, the value is rescaled when
                                    // the limits moved, and the range is applied and ends the
                                    // search.
                                    if (pdcr.hasHideRelation())
                                    {
                                        System.Collections.ArrayList hideList = pdcr.getHideRelations();
                                        string showIt = "";
                                        foreach (HidePoint h in hideList)
                                        {
                                            if (dataTable.Contains(h.GetHashCode()))
                                            {
                                                HidePoint temphp = (HidePoint)dataTable[h.GetHashCode()];
                                                if (temphp.getData() >= h.getLowLimit()
                                                    && temphp.getData() <= h.getHighLimit())
                                                {
                                                    if (h.invert())
                                                    {
                                                        showIt += "true";
                                                    }
                                                    else
                                                    {
                                                        showIt += "false";
                                                    }
                                                }
                                                if (temphp.getData() < h.getLowLimit()
                                                    || temphp.getData() > h.getHighLimit())
                                                {
                                                    if (h.invert())
                                                    {
                                                        showIt += "false";
                                                    }
                                                    else
                                                    {
                                                        showIt += "true";
                                                    }
                                                }
                                            }
                                        }
                                        if (showIt.Contains("false"))
                                        {
                                            continue;
                                        }
                                        if (defMax != max || defMin != min)
                                        {
                                            string tempData = format.scale(temptb.getData(),
                                                min, max, defMin, defMax, false, true, pdcr.isDiff());
                                            temptb.setTxtBoxData(tempData);
                                        }
                                        redrawRange = true;
                                        temptb.setPDCRange(varr);
                                        break;
                                    }
                                    // With no relations, a variable range is applied only when it
                                    // is the sole range and its limits moved. Otherwise the search
                                    // continues.
                                    if (tempList.Count == 1)
                                    {
                                        if (defMax != max || defMin != min)
                                        {
                                            string tempData = format.scale(temptb.getData(),
                                                min, max, defMin, defMax, false, true, pdcr.isDiff());
                                            temptb.setTxtBoxData(tempData);
                                            redrawRange = true;
                                            temptb.setPDCRange(varr);
                                        }
                                    }
                                    continue;
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("Problem in Variable Range PDC code " );
                                    continue;
                                }
                            }

                            // A plain range with relations is applied only when none of them
                            // matches. A relation matches when the value is inside its limits, or
                            // outside them if it is inverted, and the first match ends the check.
                            if (pdcr.hasHideRelation())
                            {
                                System.Collections.ArrayList hideList = pdcr.getHideRelations();
                                Boolean doit = false;
                                foreach (HidePoint h in hideList)
                                {
                                    Boolean match = false;
                                    if (dataTable.Contains(h.GetHashCode()))
                                    {
                                        HidePoint temphp = (HidePoint)dataTable[h.GetHashCode()];
                                        try
                                        {
                                            if (!h.invert())
                                            {
                                                match = (temphp.getData() >= h.getLowLimit()
                                                       && temphp.getData() <= h.getHighLimit());
                                            }
                                            else
                                            {
                                                match = (temphp.getData() < h.getLowLimit()
                                                        || temphp.getData() > h.getHighLimit());
                                            }
                                            doit |= match;
                                            if (doit)
                                            {
                                                break;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            MessageBox.Show("Range HidePoint Problem in main" + h.ToString());
                                        }
                                    }
                                }
                                if (!doit)
                                {
                                    temptb.setPDCRange(pdcr);
                                    redrawRange = true;
                                }
                            }
                            else
                            {
                                temptb.setPDCRange(pdcr);
                                redrawRange = true;
                            }

                            if (redrawRange)
                            {
                                break;
                            }
                        }
                        if (!redrawRange)
                        {
                            temptb.setDefRange();
                        }
                    }
                }
            }

            // Containers are processed on every call, even before currPDCName is set.
            foreach (ContainerPDC cpdc in currPD.getContainerList())
            {
                cpdc.process();
            }
        }
    }
}
