/*
 * A labelled drop-down field, built from a text definition, that turns the chosen option into a
 * device write message and turns a device reply back into a selection. The string constructor
 * parses the column span, parameter code, position, label and value/display option pairs, fills
 * the ComboBox with selObj items, and sizes the split panels to fit. Choosing an item raises the
 * registered PDCEvent with the "param:position" key and the item's value. addInfo can attach hide
 * relations, which callers read back through getHideRelations.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace Insight
{
    /// <summary>
    /// The label sits in Panel1 and the ComboBox in Panel2, with the splitter fixed at the label's
    /// width.
    /// </summary>
    class SelectPDC : SplitContainer, PDC
    {
        private string position;
        private string param;
        private int colSpan;
        private ComboBox select;
        private Label label;
        private int width;
        private ValueFmtr format;
        private ArrayList hidePoints;
        public PDCEvent controlEvent;

        private bool causeRedraw;
        private bool hasHidePDC;

        /// <summary>
        /// Unlike the string constructor, this one creates no hide-point list and hooks no
        /// selection handler.
        /// </summary>
        public SelectPDC()
        {
            select = new ComboBox();
            label = new Label();
            this.Panel1.Controls.Add(label);
            this.Panel2.Controls.Add(select);
            format = new ValueFmtr();
        }

        public SelectPDC(string input)
        {
            select = new ComboBox();
            label = new Label();
            controlEvent = null;
            this.Panel1.Controls.Add(label);
            this.Panel2.Controls.Add(select);
            format = new ValueFmtr();
            hidePoints = new ArrayList();
            select.SelectedIndexChanged += new EventHandler(select_SelectedIndexChanged);

            // Takes the text between the last "(" and the next ")", then splits it on commas, so
            // no field may contain a parenthesis or a comma.
            string sp = input.Substring(input.LastIndexOf("(")+1);                       // remove first part       
            sp = sp.Substring(0, sp.IndexOf(')'));                                        // remove after ')'

            string[] tempsp = sp.Split(new Char[] { ',' });
            try
            {                
                // A non-numeric span falls back to 1 instead of aborting construction.
                colSpan = (int.Parse(tempsp[0]));
            }
            catch (Exception e)
            {
                colSpan = 1;
                Console.Write(e);
            }
            // The param, label and options fields are each the text between the first pair of
            // double quotes in their field.
            param = tempsp[1].Substring(tempsp[1].IndexOf('"') + 1);
            param = param.Substring(0, param.IndexOf('"'));
            position = tempsp[2];

            label.Text = tempsp[3].Substring(tempsp[3].IndexOf('"') + 1);
            label.Text = label.Text.Substring(0, label.Text.IndexOf('"'));
            string options = tempsp[4].Substring(tempsp[4].IndexOf('"') + 1);
            options = options.Substring(0, options.IndexOf('"'));
            causeRedraw = false;
            // An optional sixth field turns on redraw when it contains "true".
            if (tempsp.Length == 6)
            {
                if(tempsp[5].Contains("true")){
                    causeRedraw = true;
                }
            }

            // Options alternate value and display text. For example, "0|Off|1|On" yields an item
            // with value "0" shown as "Off" and an item with value "1" shown as "On".
            String[] optionsArray = options.Split(new Char[] { '|' });
            selObj temp;

            for (int i = 0; i < optionsArray.Length; i += 2)
            {
                temp = new selObj();
                temp.setValue(optionsArray[i]);
                temp.setDisplay(optionsArray[i + 1]);

                select.Items.Add(temp);
            }
            select.Width = 25;
            // The measured width is also what getWidth reports to the layout.
            width = findWidthForDropDown(select);
            select.Width = width;
            select.Text = optionsArray[1];

            label.Font = new System.Drawing.Font(label.Font.Name, 10);
            label.AutoSize = true;
            this.Height = label.Height;
            this.Width = label.Width + select.Width+25;
            this.SplitterDistance = label.Width;
            // Setting the selection fires SelectedIndexChanged, but controlEvent is still null
            // here, so no event reaches a parent during construction.
            select.SelectedItem = select.Items[0];
            this.IsSplitterFixed = true;
            this.BorderStyle = BorderStyle.None;
        }

        #region PDC Members

        public PDCType Type
        {
            get { return PDCType.SelectPDC; }
        }
        /// <summary>
        /// Returns the larger of the current DropDownWidth and the widest measured item text, plus
        /// 25 pixels. With a bound DataSource and DisplayMember, item text is read from a
        /// DataRowView column. Otherwise, as in this class, it is the item's ToString, which for
        /// selObj is the display text.
        /// </summary>
        private int findWidthForDropDown(ComboBox comboBox)
        {

            Boolean s = ((comboBox.DataSource != null) &&
                (comboBox.DisplayMember != null) &&
                (comboBox.DisplayMember != ""));

            int maxWidth = comboBox.DropDownWidth, temp = 0;
            String label;

            using (System.Drawing.Graphics g = comboBox.CreateGraphics())
            {

                for (int i = 0; i < comboBox.Items.Count; i++)
                {

                    if (s == true)
                    {
                        label =(String)((System.Data.DataRowView)comboBox.Items[i])[comboBox.DisplayMember];

                    }
                    else
                    {
                        label = comboBox.Items[i].ToString();
                    }

                    temp = (int)g.MeasureString(label, comboBox.Font).Width;

                    if (temp > maxWidth)
                    {
                        maxWidth = temp;
                    }
                }
            }

            return maxWidth + 25;
        }
        public void refresh()
        {

        }
        public int getWidth()
        {
            return width;
        }
        public bool CauseRedraw
        {
            get { return causeRedraw; }
            set { causeRedraw = value; }
        }
        public bool hasData()
        {
            return true;
        }
        public void setLabel(string text)
        {
            label.Text = text;
            label.Font = new System.Drawing.Font(label.Font.Name, 10);
            label.AutoSize = true;
            this.Height = label.Height;
            this.SplitterDistance = label.Width;
        }
        public void setSpan(int span)
        {
            colSpan = span;
        }
        public int getSpan()
        {
            return colSpan;
        }
        public string getWriteMsg()
        {
            selObj selected = (selObj)select.SelectedItem;
            // The message is param, then the formatted position, then "80", then the value in hex,
            // padded to two digits when below 16: value "10" gives "0A" and value "20" gives "14".
            string msg = param + format.getValue(position) + "80";
            try
            {
                int temp = int.Parse(selected.getValue());
                if (temp > 15)
                {
                    msg += temp.ToString("X");
                }
                else
                {
                    msg += "0" + temp.ToString("X");
                }
            }
            catch (Exception)
            {
                // A non-numeric value is used as text, and a single character is padded to two:
                // "A" becomes "0A", while "AB" stays "AB".
                if (selected.getValue().Length > 1)
                {
                    msg += selected.getValue();
                }
                else
                {
                    msg += "0" + selected.getValue();
                }
            }
            return msg.Trim('"');
        }
        public string getReadMsg()
        {
            // Read requests use the lower-cased parameter code followed by the same formatted
            // position.
            return (param.ToLower() + format.getValue(position)).Trim('"');
        }
        public virtual string  getData()
        {
            return ((selObj)select.SelectedItem).getValue();
        }
        /// <summary>
        /// Data is a hex reply word, and subtracting 32768 turns "8001" into 1. The item whose
        /// value equals either the raw text or that number is selected. With no match the selection
        /// is unchanged, with several matches the last one wins, and a non-hex reply shows an error
        /// box.
        /// </summary>
        public void setData(string Data)
        {
            try
            {
                int temp32 = int.Parse(Data, NumberStyles.HexNumber);
                temp32 -= 32768;
                foreach (selObj item in select.Items)
                {
                    if (item.getValue().Trim().Equals(Data.Trim()) || item.getValue().Trim().Equals(temp32.ToString() ?? ""))
                    {
                        select.SelectedItem = item;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Problem with SelectPDC in setData");
            }
        }
        /// <summary>
        /// Compares item values with the decimal text of intData; the last match wins, and no match
        /// leaves the selection unchanged.
        /// </summary>
        public void setData(int intData)
        {
            foreach (selObj item in select.Items)
            {
                if (item.getValue().Trim().Equals(intData.ToString() ?? ""))
                {
                    select.SelectedItem = item;
                }
            }
        }
        public void addInfo(string info)
        {
            // Only definitions containing "new HidePDC" are used; any other info is ignored.
            if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
        }
        public ArrayList getHideRelations()
        {
            return hidePoints;
        }
        public bool hasHideRelation()
        {
            return hasHidePDC;
        }
        public bool hasRange()
        {
            return false;
        }
        public ArrayList getRangeList()
        {
            return null;
        }
        private void processHidePDC(string info)
        {
            // Splits from the last "(" on commas, so sp[0] still begins with "(", which
            // Substring(1) removes below.
            string[] sp = info.Substring(info.LastIndexOf("(")).Trim().Split(new Char[] { ',' }); ;

            HidePoint point;
            // Chooses between the seven-field and five-field HidePoint constructors; in the
            // seven-field form the closing ")" is trimmed from the last field.
            if (sp.Length > 5)
            {
                point = new HidePoint(sp[0].Substring(1).Trim(new Char[] { '"' }),
                                                         sp[1],
                                                         sp[2],
                                                         sp[3],
                                                         sp[4],
                                                         sp[5],
                                                         sp[6].Trim(new Char[] { ')' }));
            }
            else
            {
                point = new HidePoint(sp[0].Substring(1).Trim(new Char[] { '"' }),
                                                         sp[1],
                                                         sp[2],
                                                         sp[3],
                                                         sp[4]);
            }
            // Hide relations accumulate across calls, and the flag stays true once any relation
            // has been added.
            hasHidePDC = true;
            hidePoints.Add(point);
        }

        void select_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (controlEvent != null)
            {
                // Passes the "param:position" key and its hash (the same values ToString and
                // GetHashCode give), the selected item's value and the redraw flag.
                controlEvent(this.ToString(), this.ToString().GetHashCode(), this.getData(), causeRedraw);
            }
        }
        public void setEventHandle(PDCEvent parentEvent)
        {
            controlEvent = parentEvent;
        }
        public PDCEvent getControlEvent()
        {
            return controlEvent;
        }
        /// <summary>
        /// Visibility is mapped to Enabled, so a hidden field stays on screen but cannot be used.
        /// </summary>
        public bool isVisible()
        {
            return this.Enabled;
        }
        public void setVisible(bool visible)
        {
            this.Enabled = visible;
        }
        public bool redraw()
        {
            return causeRedraw;
        }
        public void redraw(bool redrawPage)
        {
            causeRedraw = redrawPage;
        }

        public ComboBox getSelectBox()
        {
            return select;
        }
        #endregion

        public override string ToString()
        {
            return (param + ":" + position).Trim();
        }
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

    }

    class selObj
    {
        private string display;
        private string value;

        public selObj()
        {
            display = "";
            value = "";
        }
        public void setDisplay(string dsply){
            display = dsply;
        }
        public void setValue(string val){
            value = val;
        }
        public string getValue(){
            return value;
        }
        public override string ToString()
        {
            return display;
        }

    }
}
