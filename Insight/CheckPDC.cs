using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Insight
{
    /// <summary>
    /// Check box bound to one controller parameter, identified by "param:pos", whose checked state
    /// maps to a "0" or "1" data value, optionally inverted.
    /// </summary>
    internal class CheckPDC : CheckBox, PDC
    {
        string pos; //The address of the param (i.e @l04)
        int colSpan; //How much space to use up in the 6x4 grid (1 indexed)
        private readonly string param; //Parameter Name (i.e tg)
        readonly ArrayList hidePoints;  // Table of PDCs that are hidden by this
        readonly private ValueFmtr format = new ValueFmtr();
        private PDCEvent controlEvent = null; 
        private bool hasHidePDC = false; // This PDC as the ability to hide other PDCs
        private bool causeRedraw = false;
        private bool invert = false;

        //Used by text based parser
        public CheckPDC(string input)
        {
            // Parses the text after the last '(' up to the first ')'. Fields are colSpan, param,
            // pos, label, then optional invert and causeRedraw flags.
            String pdc = input.Substring(input.LastIndexOf('(') + 1);
            pdc = pdc.Substring(0, pdc.IndexOf(')'));

            String[] vals = pdc.Split(',');

            Text = vals[3].Trim('\"');
            Font = new Font( Font.Name, 10);
            AutoSize = true;
            CheckedChanged += checked_event;

            this.causeRedraw = false;
            this.invert = false;
            this.controlEvent = null;
            // With six fields, field 4 is the invert flag and field 5 is the redraw flag. With
            // five fields only invert is given.
            if (vals.Length == 6)
            {
                if(vals[5].Contains("true"))
                {
                    this.causeRedraw = true;
                }
                if (vals[4].Contains("true"))
                {
                    this.invert = true;
                }
            }
            else if((vals.Length == 5) && (vals[4].Contains("true")))
            {
                this.invert = true;
            }

            //Sometimes the names are in "" ,so check for it and remove
            param = vals[1].Trim('\"');
            pos = vals[2];
            // Name matches ToString() except that ToString() also trims whitespace, so "tg, @l04"
            // gives Name "tg: @l04" but ToString() "tg:@l04".
            Name = (param+":"+pos).Trim('\"');
            
            hidePoints = new ArrayList();
            try
            {
                // A non-numeric span falls back to 1, so one bad entry only shows a message box
                // and the control is still built.
                this.colSpan = Int32.Parse(vals[0]);
            }
            catch (Exception)
            {
                // If we are unable to convert the given column span to a number, notify the user
                this.colSpan = 1;
                MessageBox.Show("Error Setting Column Span in CheckPDC");                
            }
        }

        //Used by annotation based Constructor
        public CheckPDC(int colSpan, string ParamName, Position position, string text)
        {
            this.colSpan = colSpan;
            this.param = ParamName;
            this.pos = position.ToString();
            this.hidePoints = new ArrayList();
            this.Text = text;
            this.Font = new Font(Font.Name, 10);
            AutoSize = true;  
        }

        public PDCType Type
        {
            get { return PDCType.CheckPDC; }
        }

        public bool CauseRedraw
        {
            get { return this.causeRedraw; }
            set { this.causeRedraw = value; }
        }

        public int getSpan()
        {
            return colSpan;
        }

        public string getWriteMsg()
        {
            // Write message is param, formatted position, the literal "800", then the
            // one-character data value.
            return param + format.getValue(pos) + "800" + getData();
        }

        public string getReadMsg()
        {
            // Read requests use the lower-cased parameter name, while writes keep its case.
            return param.ToLower() + format.getValue(pos);
        }

        /// <summary>
        /// Invert flips the mapping: checked gives "0" when invert is set.
        /// </summary>
        public string getData()
        {
            if (Checked)
            {
                if(!invert)
                    return "1";
                return "0";

            }
            if(!invert)
                return "0";
            return "1";
        }

        //Accepts model 8001 format as well as 0001, and 1 type data
        public void setData(string data)
        {
            // Any value other than "8001", "0001" or "1" counts as false, including "01", "true"
            // and the empty string.
            if (data.Equals("8001") || data.Equals("0001") ||data.Equals("1") ) //Accept the Binary value
            {
                if (!invert)
                    Checked = true;
                else
                    Checked = false;
            }
            else
            {
                if (!invert)
                    Checked = false;
                else
                    Checked = true;
            }
           
            // Setting Checked raises CheckedChanged only when the state changes. This call makes
            // sure the parent event fires even when the value is unchanged.
            this.checked_event(this, null);
        }
        
        //Accepts integer data. 0 is False, 1 is True
        public void setData(int intData)
        {
            if (intData == 1)
            {
                if (!invert)
                    Checked = true;
                else
                    Checked = false;
            }
            else
            {
                if (!invert)
                    Checked = false;
                else
                    Checked = true;
            }
        }

        public void refresh()
        {
        }

        public bool hasRange()
        {
            return false;  //Not a combobox PDC
        }

        public ArrayList getRangeList()
        {
            return null;
        }

        public void addInfo(String info)
        {
            if (info.Contains("new HidePDC"))
            {
                processHidePDC(info);
            }
        }

        public bool hasData()
        {
            return true;
        }

        //A Hide Relation is used when this PDC should display or hide other PDCs
        public void processHidePDC(String info)
        {
            // Keeps the '(' on the first field, which is why vars[0] drops its first character
            // below. Only the seven-field form trims the trailing ')'.
            info = info.Substring(info.LastIndexOf('(')).Trim();
            String[] vars = info.Split(',');
            HidePoint hide;

            if (vars.Length > 5)
                hide = new HidePoint(vars[0].Substring(1).Trim('\"'), vars[1], vars[2], vars[3], vars[4], vars[5], 
                                                                                 vars[6].Trim(')'));
            else
                hide = new HidePoint(vars[0].Substring(1).Trim('\"'), vars[1], vars[2], vars[3], vars[4]);
            hasHidePDC = true;
            hidePoints.Add(hide);
        }

        //Returns the HidePoint objects that hold all the 
        //relation info that this PDC has.
        public ArrayList getHideRelations()
        {
            return hidePoints;
        }

        //Determines if this PDC has the ability to hide other PDCs
        public bool hasHideRelation()
        {
            return hasHidePDC;
        }

        void checked_event(object sender, EventArgs e)
        {
            if (controlEvent != null)
            {
                // The id sent is the "param:pos" key, and its hash is the same value GetHashCode()
                // returns.
                controlEvent(this.ToString(), this.ToString().GetHashCode(), getData(), causeRedraw);
            }

        }

        public void setEventHandle(PDCEvent ParentEvent)
        {
            controlEvent = ParentEvent;
        }

        public bool redraw()
        {
            return causeRedraw;
        }

        public bool isVisible()
        {
            return Enabled;
        }

        /// <summary>
        /// Visibility is modelled as Enabled, so a "hidden" check box stays on screen but greyed
        /// out.
        /// </summary>
        public void setVisible(bool visible)
        {
            Enabled = visible;
        }

        //Used to uniquely identify a PDC
        public override string ToString()
        {
            return param.Trim()+":"+pos.Trim();
        }

        /// <summary>
        /// Hash follows ToString(), so two PDCs with the same param and position hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
