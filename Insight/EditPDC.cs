using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Insight
{
    /// <summary>
    /// Implements an Edit Box that takes in numbers 
    /// //EDIT(number of columns = width of this control, parameter number, starting Position, "Label", "Units")
    /// </summary>
    class EditPDC: TableLayoutPanel, PDC, txtBoxPDC
    {
        private string pos;
        private int colSpan;
        private TextBox textbox;
        private Label label;
        private Label units;
        
        private string param;
        private ValueFmtr format;
        private string min;
        private string max;
        private string Smin;
        private string Smax;
        private int dec;
        
        private bool hasHidePDC;
        private PDCEvent controlEvent;
        private ArrayList hidePoints;
        private ArrayList rangeList;
        private bool causeRedraw;
        
        private PDCRange currRange;
        private PDCRange defRange;
        private PDCRange prevRange;
        private bool hasValidDefRange;
        /// <summary>
        /// Handler instance kept so the same delegate can later be unhooked from TextChanged.
        /// </summary>
        private EventHandler eHandler;  // this will keep track of the same responding event so that the event is safely unhooked

        
        /// <summary>
        /// Edit PDC constructor
        /// </summary>
        /// <param name="input">Information to build the PDC from Mimic file</param>
        public EditPDC(string input)
        {
            // Fields are split on commas after the last "(": span, parameter, position, label,
            // units, and an optional redraw flag. A comma inside the label or units text would
            // shift the fields.
            string[] temp = input.Substring(input.LastIndexOf("(")).Split(new char[]{','});
            controlEvent = null;
            format = new ValueFmtr();
            min="0";
            max="255";
            Smin="0";
            Smax="255";
            dec = 0;
            hidePoints = new ArrayList();
            rangeList = new ArrayList();
            
            textbox = new TextBox();
            label = new Label();
            units = new Label();
            
            eHandler = new EventHandler(this.edit_event);
            textbox.TextChanged += eHandler;
            
            this.ColumnCount = 3;
            this.RowCount = 1;

            this.textbox.Width = 50;
            this.Controls.Add(label, 0, 0);
            this.Controls.Add(textbox, 1, 0);
            this.Controls.Add(units, 2, 0);
            
            label.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            textbox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            units.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            
            this.Padding = Padding.Empty;
            
            causeRedraw = false;
            
            try
            {
                // temp[0] begins with "(", so it is skipped before parsing; an unreadable span
                // falls back to 1.
                colSpan = int.Parse(temp[0].Substring(1));
            }
            catch(Exception ex)
            {
                colSpan = 1;
                Console.Write(ex);
            }
            try
            {
                param = temp[1].Trim(new char[]{'\"'});
                pos = temp[2].Trim(new char[]{'\"'});
                temp[3] = temp[3].Trim(new char[]{'\"'});
                label.Text = temp[3].Trim();
                temp[4] = temp[4].Trim();
                // Units text is cut at its last quote so the trailing ");" and anything after it
                // are dropped.
                temp[4] = temp[4].Substring(0,temp[4].LastIndexOf('\"'));

                temp[4]=((string)(temp[4].Trim(new char[]{';'}))).Trim(new char[]{')'});
                units.Text = ((string)(temp[4].Trim(new char[]{')'}))).Trim(new char[]{'\"'});
                
                label.Font = new Font(label.Font.Name, 10);
                units.Font = new Font(units.Font.Name, 10);
                
                label.AutoSize = true;
                units.AutoSize = true;
                textbox.Height = label.Height;
                this.AutoSize = true;
                this.Height = textbox.Height + 7;
                
                // A sixth field containing "true" makes edits to this box ask for a page redraw.
                if (temp.Length == 6)
                {
                    if (temp[5].Contains("true")) {
                        causeRedraw = true;
                    }
                }
            }
            
            catch(Exception)
            {
                // On a malformed line the raw input is shown, and the fields parsed so far keep
                // their values.
                MessageBox.Show(input);
            }
        }
        
        /// <summary>
        /// Return this PDCType enum
        /// </summary>
        public PDCType Type 
        { 
            get { return PDCType.EditPDC; }
        }
        
        /// <summary>
        /// Returns the the starting column that this PDC controls
        /// </summary>
        public int getSpan()
        {
            return colSpan;
        }
        
        /// <summary>
        /// set the data of the textbox
        /// </summary>
        /// <param name="data"></param>
        public void setTxtBoxData(string data)
        {
            textbox.Text = data;
        }
        
        public void setData(int intData)
        {
            // Scales the raw integer from the scaled range into the display range of the current
            // PDCRange.
            textbox.Text = format.scale(intData, currRange.getScaleMin(), currRange.getScaleMax(), currRange.getMin(), currRange.getMax());
        }
        
        public void setRealData(double data)
        {
            double newdata = 0;
            newdata = format.realScale(data, currRange.getScaleMin(), currRange.getScaleMax(), currRange.getMin(), currRange.getMax(), currRange.getDecPlaces(), true, currRange.isDiff());
            textbox.Text = (newdata).ToString();
        }
        
        public void setData(string data)
        {
            double val, tol, cur;
            // The value arrives as a hex string; bit 15 acts as a sign flag: set means positive
            // and is cleared, clear means negative. For example "8005" gives 5 and "0005" gives
            // -5.
            int t = int.Parse(data, System.Globalization.NumberStyles.HexNumber);
            
            if ((t & 0x8000) == 0x8000)
            {
                t = t - 0x8000;
            }
            else
            {
                t = -t;
            }
            
            try
            {
                val = format.realScale(t, currRange.getScaleMin(), currRange.getScaleMax(), currRange.getMin(), currRange.getMax(), currRange.getDecPlaces(), true, currRange.isDiff());
                
                if (textbox.Text != "" && double.TryParse(textbox.Text, out cur))
                {
                    val = val - cur;
                    val = Math.Abs(val);
                    // Tolerance is half a unit in the last shown decimal place; with 2 decimals it
                    // is 5/10^3 = 0.005, so smaller differences leave the user's text alone.
                    tol = 5.0/Math.Pow(10,((double)(currRange.getDecPlaces()+1)));
                    if (val > tol)
                    {
                        this.setRealData((float)t);
                    }
                }
                else
                {
                    // An empty or non-numeric box is always filled from the controller value.
                    this.setRealData(t);
                }
            }
            catch(Exception)
            {
                MessageBox.Show("Error in EditPDC setData");
                // After a scaling error the range is replaced with one from this control's min and
                // max to 0-100 so a value can still be shown.
                currRange = new PDCRange(this.min, this.max, "0", "100");
                textbox.Text = format.scale(t.ToString(), currRange.getScaleMin(), currRange.getScaleMax(), currRange.getMin(), currRange.getMax(), false);
            }
        }
        
        /// <summary>
        /// refreshes the screen
        /// </summary>
        public void refresh()
        {
            ;
        }
        
        /// <summary>
        /// Sets the PDCRange to the Default Range
        /// </summary>
        public void setDefRange()
        {
            setPDCRange(defRange);
        }
        
        /// <summary>
        /// Returns the PDCRange to the Default Range
        /// </summary>
        public PDCRange getDefRange()
        {
            return defRange;
        }
        
        /// <summary>
        /// Sets the current PDCRange
        /// </summary>
        public void setPDCRange(PDCRange RangePDC)
        {
            // The previous range is kept so the earlier one can be restored after a range change.
            prevRange = currRange;
            currRange = RangePDC;
        }
        
        public void addInfo(string info)
        {
            // AdvVarRangePDC and VarRangePDC are checked before the plain RangePDC tests, since
            // "new RangePDC" is also part of "new HideRangePDC" and the order picks the most
            // specific match.
            if (info.Contains("new AdvVarRangePDC"))
            {
                processAdvVarRangePDC(info);
            }
            else if (info.Contains("new VarRangePDC")) {
                processVarRangePDC(info);
            }
            else if (info.Contains("new HideRangePDC"))
            {
                processHideRangePDC(info);
            }
            else if (info.Contains("new RangePDC"))
            {
                processRangePDC(info);
            }
            else if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
            else if (info.Contains("new CFMRangePDC")) {
                
                processCFMRangePDC(info);
            }
        }
        
        
        /// <summary>
        /// Get the data from the EditPDC
        /// </summary>
        /// <returns></returns>
        public string getData()
        {
            if(!textbox.Text.Equals(""))
            {
                return textbox.Text;
            }
            // An empty box reports "NaN" rather than an empty string.
            return "NaN";
        }
        /// <summary>
        /// check if this PDC has usable data
        /// </summary>
        /// <returns></returns>
        public bool hasData()
        {
            return true;
        }
        
        /// <summary>
        /// Is there a valid range?
        /// </summary>
        public bool hasRange()
        {
            return true;
        }
        
        /// <summary>
        /// return list of PDCRange in this EditPDC
        /// </summary>
        /// <returns></returns>
        public ArrayList getRangeList()
        {
            return rangeList;
        }
        
        /// <summary>
        /// Process a "new CFMRangePDC" string
        /// </summary>
        private void processCFMRangePDC(string info)
        {
            CFMRange r = new CFMRange(info);
            r.isCFMRange(true);
            currRange = r;
            
            // The first range read from the mimic file becomes the default.
            if (rangeList.Count == 0)
            {
                defRange = r;
            }
            rangeList.Add(r);
        }
        
        /// <summary>
        /// Process a "new RangePDC" string
        /// </summary>
        private void processRangePDC(string info)
        {
            PDCRange r = new PDCRange(info);
            currRange = r;
            
            if (rangeList.Count == 0)
            {
                defRange = r;
            }
            rangeList.Add(r);
        }
        
        /// <summary>
        /// Process a "new AdvVarRangePDC(stuff)" command
        /// </summary>
        public void processAdvVarRangePDC(string info)
        {
            AdvVarPDCRange r = new AdvVarPDCRange(info);
            currRange = r;
            
            if (rangeList.Count == 0)
            {
                defRange = r;
            }
            rangeList.Add(r);
        }
        
        /// <summary>
        /// Process a "new VarRangePDC(stuff)" command
        /// </summary>
        public void processVarRangePDC(string info)
        {
            VarPDCRange r = new VarPDCRange(info);
            currRange = r;
            
            if (rangeList.Count == 0)
            {
                defRange = r;
            }
            rangeList.Add(r);
        }
        
        /// <summary>
        /// Read the line of input for the HideRangePDC entries
        /// @param info input string from mimic file
        /// </summary>
        private void processHideRangePDC(string info)
        {
            try {
                // Add a new HideRangePDC to the latest RangePDC that was added
                currRange.addHideRangePDC(info);
            }
            catch (Exception) {
                MessageBox.Show("Error adding HideRangePDC to EditPDC");
            }
        }
        
        /// <summary>
        /// Set the default range to the last range without a hide relation
        /// </summary>
        private void checkDefaultRange()
        {
            // Because the loop keeps overwriting, the last range without a hide relation wins.
            foreach (PDCRange r in rangeList) {
                if (!r.hasHideRelation()) {
                    defRange = r;
                }
            }
        }
        
        /// <summary>
        /// Read the line of input for the HidePDC entries
        /// /// <param name="info">input from mimic file</param>
        /// </summary>
        public void processHidePDC(string info)
        {
            string[] temp = info.Substring(info.LastIndexOf("(")).Trim().Split(new char[]{','});
            HidePoint point;
            // Seven fields build a HidePoint with the two optional arguments; otherwise only the
            // first five are used.
            if (temp.Length > 5)
            {
                point = new HidePoint(((string)(temp[0].Substring(1).Trim(new char[]{'\"'}))), ((string)(temp[1])), ((string)(temp[2])), ((string)(temp[3])), ((string)(temp[4])), ((string)(temp[5])), ((string)(temp[6].Trim(new char[]{')'}))));
            }
            else
            {
                point = new HidePoint(((string)(temp[0].Substring(1).Trim(new char[]{'\"'}))), ((string)(temp[1])), ((string)(temp[2])), ((string)(temp[3])), ((string)(temp[4])));
            }
            this.hasHidePDC = true;
            this.hidePoints.Add(point);
        }

        /// <summary>
        /// return the hideRelations of points in this PDC
        /// </summary>
        /// <returns></returns>
        public ArrayList getHideRelations()
        {
            return this.hidePoints;
        }
        
        /// <summary>
        /// check is this PDC has HidePDC
        /// </summary>
        /// <returns></returns>
        public bool hasHideRelation()
        {
            return hasHidePDC;
        }

        private void edit_event(object sender, EventArgs e)
        {
            if (controlEvent != null)
            {
                // Change event identifies the control by its "param:pos" string and that string's
                // hash.
                controlEvent(this.ToString(), this.ToString().GetHashCode(), this.getData(), causeRedraw);
            }
        }
        
        /// <summary>
        /// set the PDCEvent for this pdc
        /// </summary>
        /// <param name="parentEvent"></param>
        public void setEventHandle(PDCEvent parentEvent)
        {
            this.controlEvent = parentEvent;
        }
        
        /// <summary>
        /// get the event handler for change events
        /// </summary>
        public PDCEvent getControlEvent()
        {
            return controlEvent;
        }
        
        public string getLabel()
        {
            return label.Text;
        }
        
        public bool isVisible()
        {
            // Visibility is modelled with Enabled, so a hidden PDC stays on screen but greyed out.
            return this.Enabled;
        }
        
        public bool redraw()
        {
            return this.causeRedraw;
        }
        
        public void redraw(bool redrawPage)
        {
            causeRedraw = redrawPage;
        }
        
        public void setVisible(bool visible)
        {
            this.Enabled = visible;
        }
        
        public string getRawData()
        {
            // Inverse of setData: display range back to the raw scaled range for sending.
            return format.scale(textbox.Text, currRange.getMin(), currRange.getMax(), currRange.getScaleMin(), currRange.getScaleMax(), true);
        }
        
        public string getReadMsg()
        {
            // Read messages use the lower-case parameter; write messages keep it as written.
            return (param.ToLower() + format.getValue(pos)).Trim(new char[]{'\"'});
        }
        
        public string getWriteMsg()
        {
            return param + format.getValue(pos) + format.scale(textbox.Text, currRange.getMin(), currRange.getMax(), currRange.getScaleMin(), currRange.getScaleMax(), true, false, currRange.isDiff());
        }
        
        public override string ToString()
        {
            return param.Trim() + ":" + pos.Trim();
        }
        
        public override int GetHashCode() 
        {
            return ToString().GetHashCode(); 
        }
    }
}
