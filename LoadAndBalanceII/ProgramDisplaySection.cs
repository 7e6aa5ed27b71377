using System;
using System.Collections;
using System.Windows.Forms;

namespace LoadAndBalanceII
{
    /// <summary>
    /// A program tab of a controller: its PDCs laid out in the given number of columns, with Read
    /// and Write buttons that ask the controller to read or write them. For group programming it
    /// shows a check box by each value (only ticked values are written), an outside button in
    /// place of Read and Write, and a progress box while a write is under way.
    /// </summary>
    class ProgramDisplaySection : TabPage, MessageHandler
    {
        private TableLayoutPanel grid;
        private FlowLayoutPanel buttonPanel;
        private Button readButton, writeButton, externalButton;
        private ProgressBar progressBox;
        private ArrayList pdcList = new ArrayList();
        private ArrayList readList = new ArrayList();
        private ArrayList writeList = new ArrayList();
        private Hashtable checkTable = new Hashtable();
        private PDC lastPDC;
        private int column, row;
        private bool showCheckBoxes;

        public event ReadRequest OnReadRequest;
        public event WriteRequest OnWriteRequest;

        /// <param name="name">The section's name.</param>
        /// <param name="width">"FULL" or "HALF", as on the main window's data sheets.</param>
        /// <param name="title">The tab's text.</param>
        /// <param name="columns">The number of columns the PDCs are laid out in.</param>
        public ProgramDisplaySection(string name, string width, string title, int columns)
        {
            Name = name;
            Text = title;
            ReadRequired = true;
            AutoScroll = true;

            grid = new TableLayoutPanel();
            grid.ColumnCount = columns;
            grid.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            grid.AutoSize = true;

            readButton = new Button();
            readButton.Text = "Read";
            readButton.Click += new EventHandler(readButton_Click);
            writeButton = new Button();
            writeButton.Text = "Write";
            writeButton.Click += new EventHandler(writeButton_Click);
            progressBox = new ProgressBar();
            progressBox.Style = ProgressBarStyle.Marquee;
            progressBox.Visible = false;
            buttonPanel = new FlowLayoutPanel();
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(readButton);
            buttonPanel.Controls.Add(writeButton);
            buttonPanel.Controls.Add(progressBox);

            FlowLayoutPanel page = new FlowLayoutPanel();
            page.FlowDirection = FlowDirection.TopDown;
            page.AutoSize = true;
            page.Controls.Add(grid);
            page.Controls.Add(buttonPanel);
            Controls.Add(page);
        }

        public string PortName { get; set; }

        public bool ReadRequired { get; set; }

        /// <summary>
        /// Shows a check box by each value; while shown, only ticked values are written.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set
            {
                showCheckBoxes = value;
                foreach (CheckBox check in checkTable.Values)
                    check.Visible = value;
            }
        }

        /// <summary>
        /// Places the PDC in the next free cells; a PDC that does not fit in the row starts the next.
        /// </summary>
        public void addProgramDisplay(PDC pdc)
        {
            int span = Math.Max(1, Math.Min(pdc.ColumnSpan, grid.ColumnCount));
            if (column + span > grid.ColumnCount)
            {
                column = 0;
                row++;
            }
            Control cell = pdc;
            if (pdc.HasData)
            {
                CheckBox check = new CheckBox();
                check.Checked = true;
                check.AutoSize = true;
                check.Visible = showCheckBoxes;
                checkTable[pdc] = check;
                FlowLayoutPanel holder = new FlowLayoutPanel();
                holder.AutoSize = true;
                holder.Controls.Add(check);
                holder.Controls.Add(pdc);
                cell = holder;
            }
            grid.Controls.Add(cell, column, row);
            grid.SetColumnSpan(cell, span);
            column += span;
            pdcList.Add(pdc);
            lastPDC = pdc;
        }

        /// <summary>
        /// A modifier qualifies the PDC added just before it.
        /// </summary>
        public void addProgramDisplay(PointModifier mod)
        {
            if (lastPDC != null)
                lastPDC.addModifier(mod);
        }

        /// <summary>
        /// The read messages of the PDCs with data, without address or checksum.
        /// </summary>
        public string[] getReadMessageList()
        {
            readList.Clear();
            ArrayList msgs = new ArrayList();
            foreach (PDC pdc in pdcList)
            {
                if (pdc.HasData)
                {
                    readList.Add(pdc);
                    msgs.Add(pdc.getOBDAVIOReadMsg());
                }
            }
            return (string[])msgs.ToArray(typeof(string));
        }

        /// <summary>
        /// The write messages of the shown PDCs with data (only the ticked ones while check boxes
        /// show), without address or checksum.
        /// </summary>
        public string[] getWriteMessageList()
        {
            writeList.Clear();
            ArrayList msgs = new ArrayList();
            foreach (PDC pdc in pdcList)
            {
                if (pdc.HasData && pdc.IsVisible && (!showCheckBoxes || ((CheckBox)checkTable[pdc]).Checked))
                {
                    writeList.Add(pdc);
                    msgs.Add(pdc.getOBDAVIOWriteMsg());
                }
            }
            return (string[])msgs.ToArray(typeof(string));
        }

        /// <summary>
        /// Hands each reply's data word to the PDC it answers, in the order of the read list.
        /// </summary>
        public bool ProcessReadResponse(string[] responses)
        {
            bool fail = false;
            for (int i = 0; i < readList.Count && i < responses.Length; i++)
            {
                string s = responses[i];
                if (s.Length > 4 && !s.StartsWith("N"))
                {
                    // As for monitor replies, one of 10 or more characters loses its first 4.
                    if (s.Length >= 10)
                        s = s.Substring(4);
                    ((PDC)readList[i]).processOBDAVIOReadData(s.Substring(1, 4));
                }
                else
                    fail = true;
            }
            ReadRequired = false;
            return !fail;
        }

        public void ProcessWriteResponse(string[] responses)
        {
            for (int i = 0; i < writeList.Count && i < responses.Length; i++)
                ((PDC)writeList[i]).processOBDAVIOWriteData(responses[i]);
            hideProgressBox();
        }

        public void Autosize()
        {
            grid.AutoSize = true;
            AutoScroll = true;
        }

        public void addExternalButton(Button button)
        {
            removeExternalButton();
            externalButton = button;
            buttonPanel.Controls.Add(button);
        }

        public void removeExternalButton()
        {
            if (externalButton != null)
                buttonPanel.Controls.Remove(externalButton);
            externalButton = null;
        }

        public void hideReadWriteButtons(bool hide)
        {
            readButton.Visible = !hide;
            writeButton.Visible = !hide;
        }

        public void showProgressBox()
        {
            progressBox.Visible = true;
        }

        public void hideProgressBox()
        {
            progressBox.Visible = false;
        }

        private void readButton_Click(object sender, EventArgs e)
        {
            if (OnReadRequest != null)
                OnReadRequest(this, e);
        }

        private void writeButton_Click(object sender, EventArgs e)
        {
            if (OnWriteRequest != null)
                OnWriteRequest(this, e);
        }
    }
}
